// Stand-in for Unity's UI package (UnityEngine.UI) and its events: buttons with click listeners,
// images and texts, as state with no drawing.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { _listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in _listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        /// <summary>A click is onClick.Invoke(), as the host makes it.</summary>
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>Sizes the RectTransform to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            RectTransform rect = transform as RectTransform;
            if (null != rect && null != sprite)
            {
                rect.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
