// Stand-in for Unity's uGUI components (Unity is the host and is not rebuilt): nothing is drawn; each holds what is set on it, and its events call their listeners.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
        public float fillAmount { get; set; } = 1;
    }

    // No font is rendered here, so the preferred size is a plain measure: each character half the font size wide,
    // each line the font size high.
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public FontStyle fontStyle { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public Color color { get; set; } = new Color(0.196f, 0.196f, 0.196f, 1);

        public float preferredWidth => text.Split('\n').Max(line => line.Length) * fontSize * 0.5f;
        public float preferredHeight => text.Split('\n').Length * fontSize;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick { get; private set; } = new UnityEvent();
        public bool interactable { get; set; } = true;
        public SpriteState spriteState { get; set; }

        // A copy starts without the listeners code added at run time, as in Unity.
        internal override Component CloneFor(GameObject owner)
        {
            var copy = (Button)base.CloneFor(owner);
            copy.onClick = new UnityEvent();
            return copy;
        }
    }

    public class InputField : Behaviour
    {
        public string text { get; set; } = "";
        public int caretPosition { get; set; }
        public UnityEvent<string> onEndEdit { get; private set; } = new UnityEvent<string>();

        // There is no keyboard focus here.
        public void Select() { }

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (InputField)base.CloneFor(owner);
            copy.onEndEdit = new UnityEvent<string>();
            return copy;
        }
    }

    public class Toggle : Behaviour
    {
    }

    public class Slider : Behaviour
    {
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float scaleFactor { get; set; } = 1;
    }
}

namespace UnityEngine.EventSystems
{
    using System.Collections.Generic;

    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerExit = 1,
        BeginDrag = 13,
        EndDrag = 14
    }

    public class BaseEventData
    {
    }

    // Holds entries; the pointer never moves here, so nothing fires them unless code invokes their callbacks.
    public class EventTrigger : MonoBehaviour
    {
        public List<Entry> triggers { get; private set; } = new List<Entry>();

        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (EventTrigger)base.CloneFor(owner);
            copy.triggers = new List<Entry>();
            return copy;
        }
    }
}
