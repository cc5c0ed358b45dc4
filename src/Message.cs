/*
 * Declares delegate types for message delivery, number changes, touch events and object state
 * changes, each returning nothing.
 */
using UnityEngine;

/// <summary>
/// 消息
/// </summary>
public delegate void MessageEvent(Message message);

public delegate void NumberChangedEvent(object sender,object newNumber,object oldNumber);
public delegate void OnTouchEventHandle(GameObject _listener, object _args, params object[] _params);
public delegate void StateChangedEvent(object sender,EnumObjectState newState, EnumObjectState oldState);
