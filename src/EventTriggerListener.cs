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
    private OnTouchEventHandle onClick;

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
    /// Replaces the handler; OnClick is the only touch event type.
    /// </summary>
    public void SetEventHandle(EnumTouchEventType type, OnTouchEventHandle handle)
    {
        onClick = handle;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject, null);
        }
    }
}
