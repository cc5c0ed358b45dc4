// Stand-in for Unity's UI system: UnityEngine.Events (UnityEvent, UnityAction), UnityEngine.EventSystems
// (the click handler interface and its event data) and UnityEngine.UI (Graphic, Text, Image, RawImage,
// Button, GraphicRaycaster). Values are real (Text.text, Image.fillAmount, Button.onClick as a UnityEvent
// you can Invoke); drawing and pointer ray tests are not done: a test clicks by invoking Button.onClick
// or calling a handler's OnPointerClick.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        // Readonly: listeners added at run time are not copied by Instantiate, as in Unity.
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerClickHandler { }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public virtual void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float _fillAmount = 1f;
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }

        // A blank sprite has no size to take.
        public override void SetNativeSize()
        {
            if (sprite != null && sprite.rect.width > 0f) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;

        // A blank texture has no size to take.
        public override void SetNativeSize()
        {
            if (texture != null && texture.width > 0) rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
        }
    }

    public class Button : MonoBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class GraphicRaycaster : MonoBehaviour { }
}
