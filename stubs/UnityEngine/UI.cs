// A plain stand-in for the Unity engine, not the engine: the UI controls and the event system hold
// their state; the host turns typed commands into their clicks, drags and typing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    /// <summary>
    /// Holds the UI controls' values and the event system's selection as plain fields that tests
    /// and the host read and set directly; ExecuteEvents hands an event to the nearest handling
    /// object up the hierarchy.
    /// </summary>
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        float m_Value;

        /// <summary>Stays within minValue..maxValue.</summary>
        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
        }
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text) { this.text = text; }

            public override string ToString() { return text; }
        }

        public List<OptionData> options = new List<OptionData>();
        public string captionText = "";
        int m_Value;

        /// <summary>Stays within the options, and the caption shows the option set.</summary>
        public int value
        {
            get { return m_Value; }
            set
            {
                m_Value = Math.Max(0, Math.Min(value, options.Count - 1));
                RefreshShownValue();
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            value = 0;
        }

        /// <summary>The caption shows the chosen option.</summary>
        public void RefreshShownValue()
        {
            captionText = value >= 0 && value < options.Count ? options[value].text : "";
        }
    }

    /// <summary>Its text is shown by its textComponent.</summary>
    public class InputField : Selectable
    {
        public Text textComponent;
        public int caretPosition;
        string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? "";
                if (textComponent)
                    textComponent.text = m_Text;
            }
        }

        /// <summary>
        /// The shift argument is ignored and the caret just moves to the end, whereas Unity with
        /// shift held extends the selection to the end.
        /// </summary>
        public void MoveTextEnd(bool shift) { caretPosition = m_Text.Length; }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }

    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }

        public InputButton button;
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    /// <summary>The scene's one event system; it remembers the selected object.</summary>
    public class EventSystem
    {
        /// <summary>
        /// Exists from the start as a plain static instance, unlike Unity, where current is null
        /// until an EventSystem component in the scene is enabled.
        /// </summary>
        public static EventSystem current = new EventSystem();

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// The pointer argument is ignored and no select or deselect events are sent, unlike Unity.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { currentSelectedGameObject = selected; }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        /// <summary>Runs on the nearest object, from the given one up its parents, that has the handler.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (Transform t = root ? root.transform : null; t != null; t = t.parent)
            {
                T[] handlers = t.GetComponents<T>();
                if (handlers.Length == 0)
                    continue;
                foreach (T handler in handlers)
                    callbackFunction(handler, eventData);
                return t.gameObject;
            }
            return null;
        }
    }
}
