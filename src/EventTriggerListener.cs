using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public enum EnumTouchEventType
{
    OnClick
}

/// <summary>
/// Click listener put on a UI object: a panel gives it one handler per touch event, and a click
/// calls that handler with the object.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
    private Dictionary<EnumTouchEventType, OnTouchEventHandle> handles = new Dictionary<EnumTouchEventType, OnTouchEventHandle>();

    /// <summary>
    /// The listener on go, added if it has none.
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    /// <summary>
    /// Replaces the handler of that event type.
    /// </summary>
    public void SetEventHandle(EnumTouchEventType type, OnTouchEventHandle handle)
    {
        handles[type] = handle;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnTouchEventHandle handle;
        if (handles.TryGetValue(EnumTouchEventType.OnClick, out handle) && handle != null)
        {
            handle(gameObject, null);
        }
    }
}
