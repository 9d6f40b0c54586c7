// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): events, buttons, sliders, texts, images, a scroll rect and the event system, plus the host's Click and Slide.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added while a scene or prefab is composed are persistent (copied by Instantiate, kept by RemoveAllListeners); others are runtime ones.</summary>
    public abstract class UnityEventBase<TCall> where TCall : Delegate
    {
        List<TCall> persistent = new List<TCall>();
        [NonSerialized] List<TCall> runtime;
        List<TCall> Runtime { get { return runtime ?? (runtime = new List<TCall>()); } }
        public void AddListener(TCall call) { (Host.deferDepth > 0 ? persistent : Runtime).Add(call); }
        public void RemoveAllListeners() { Runtime.Clear(); }
        protected List<TCall> Calls { get { return persistent.Concat(Runtime).ToList(); } }
    }

    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { foreach (var c in Calls) c(); }
    }

    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (var c in Calls) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        /// <summary>The last enabled EventSystem on an active object; null when none.</summary>
        public static EventSystem current { get { return FindObjectsOfType<EventSystem>().LastOrDefault(e => e.enabled); } }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        string m_Text = "";
        public string text
        {
            get { return m_Text; }
            set { m_Text = value; Host.Write("[text] " + gameObject.name + ": " + value); }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        float m_Value;
        public float minValue;
        public float maxValue = 1f;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float value
        {
            get { return m_Value; }
            set
            {
                var v = System.Math.Max(minValue, System.Math.Min(maxValue, value));
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public MovementType movementType = MovementType.Elastic;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        bool dragging;
        Vector2 prevPosition;

        /// <summary>The content width beyond the scroll rect's own width.</summary>
        float Scrollable
        {
            get
            {
                var view = transform as RectTransform;
                return content.sizeDelta.x - (view != null ? view.sizeDelta.x : 0f);
            }
        }

        /// <summary>0 with the content's left edge at the view, 1 scrolled fully right; follows -content.anchoredPosition.x.</summary>
        public float horizontalNormalizedPosition
        {
            get { var w = Scrollable; return w > 0f ? -content.anchoredPosition.x / w : 0f; }
            set
            {
                var w = Scrollable;
                if (w <= 0f) return;
                content.anchoredPosition = new Vector2(-value * w, content.anchoredPosition.y);
                Changed();
            }
        }

        void Changed()
        {
            if (content.anchoredPosition == prevPosition) return;
            prevPosition = content.anchoredPosition;
            onValueChanged.Invoke(new Vector2(horizontalNormalizedPosition, 0f));
        }

        protected virtual void LateUpdate()
        {
            if (!content) return;
            if (!dragging && velocity != Vector2.zero)
            {
                var dt = Time.deltaTime;
                content.anchoredPosition += velocity * dt;
                var v = velocity * (float)System.Math.Pow(0.135, dt);
                if (System.Math.Abs(v.x) < 1f) v.x = 0f;
                if (System.Math.Abs(v.y) < 1f) v.y = 0f;
                velocity = v;
            }
            Changed();
        }

        public virtual void OnBeginDrag(PointerEventData eventData) { dragging = true; velocity = Vector2.zero; }
        public virtual void OnEndDrag(PointerEventData eventData) { dragging = false; }
    }
}

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Clicks the active, enabled, interactable Button on the object of this name, then runs a frame; false (and nothing done) when there is none or no enabled EventSystem.</summary>
        public static bool Click(string objectName)
        {
            var b = Control<Button>(objectName);
            if (!b) return false;
            b.onClick.Invoke();
            Frame();
            return true;
        }

        /// <summary>Sets the value of the active, enabled, interactable Slider on the object of this name, then runs a frame; false as Click.</summary>
        public static bool Slide(string sliderName, float value)
        {
            var s = Control<Slider>(sliderName);
            if (!s) return false;
            s.value = value;
            Frame();
            return true;
        }

        /// <summary>The active, enabled, interactable control on the object of this name; null without an enabled EventSystem.</summary>
        static T Control<T>(string objectName) where T : Selectable
        {
            if (!EventSystem.current) return null;
            return Object.FindObjectsOfType<T>().FirstOrDefault(x => x.gameObject.name == objectName && x.enabled && x.interactable);
        }
    }
}
