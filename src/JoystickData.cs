/*
 * Declares the joystick move callback type and its empty payload class.
 */
using UnityEngine;

public delegate void JoystickMoveDelegate(JoystickData data);

/// <summary>
/// 摇杆数据，随JoystickMoveDelegate传给订阅者
/// </summary>
public class JoystickData
{
}
