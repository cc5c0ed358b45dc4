using UnityEngine;

/// <summary>
/// Receives the current joystick data; subscribers share the same instance per call.
/// </summary>
public delegate void JoystickMoveDelegate(JoystickData data);
