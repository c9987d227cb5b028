// Stand-in for Unity's UI, event system and UnityEvent types: plain components that hold what the
// game sets and fire their change events, written for this project's host, not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    /// <summary>
    /// Keeps scene-style (persistent) and added listeners and fires the persistent ones first; UI
    /// components keep the values the game sets; CloneWith copies persistent listeners with
    /// remapped targets.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners set up as a scene does (target, method name and maybe a fixed argument) follow the
    // target into clones.
    public abstract class UnityEventBase
    {
        protected readonly List<(Object target, string method, object argument)> persistent = new List<(Object, string, object)>();

        public void AddPersistentListener(Object target, string methodName, object argument = null) => persistent.Add((target, methodName, argument));

        // Whether a listener calls this method of a script on the object (with this argument, if one is named).
        public bool Calls(GameObject owner, string methodName, object argument) =>
            persistent.Any(p => p.target is Component c && c != null && c.gameObject == owner && p.method == methodName && (argument == null || Equals(argument, p.argument)));

        internal UnityEventBase CloneWith(Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var (target, method, argument) in persistent) copy.persistent.Add((remap(target), method, argument));
            return copy;
        }

        protected void InvokePersistent(object arg, bool hasArg)
        {
            foreach (var (target, method, argument) in persistent.ToArray())
            {
                if (target is MonoBehaviour mb && mb != null) Engine.Call(mb, method, argument ?? arg, hasArg || argument != null);
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        private UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;

        public void Invoke()
        {
            InvokePersistent(null, false);
            calls?.Invoke();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private UnityAction<T0> calls;
        public void AddListener(UnityAction<T0> call) => calls += call;

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
            calls?.Invoke(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 delta;
        public Camera pressEventCamera;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public enum EventTriggerType { PointerUp }

    // Calls the entries' events for the pointer events it gets, as scenes use it on sliders.
    public class EventTrigger : MonoBehaviour, IPointerUpHandler
    {
        [Serializable]
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        private void Fire(EventTriggerType type, BaseEventData data)
        {
            foreach (Entry e in triggers.Where(e => e.eventID == type)) e.callback.Invoke(data);
        }

        /// <summary>
        /// Only pointer-up entries can fire here, unlike Unity's EventTrigger, which forwards every
        /// event type its entries list.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData) => Fire(EventTriggerType.PointerUp, eventData);
    }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera argument is ignored and the result is always true here, unlike Unity,
            // which casts a ray from the camera onto the rectangle's plane and returns false when
            // the ray misses it.
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? worldPoint : cam.WorldToScreenPoint(worldPoint);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform => transform as RectTransform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        /// <summary>
        /// Sets the alpha at once and ignores duration and ignoreTimeScale, unlike Unity, which
        /// fades the alpha over the given time.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Outline : Behaviour
    {
        public Color effectColor = Color.black;
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    public class HorizontalLayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution = new Vector2(1080, 1920);
    }

    public class Scrollbar : Behaviour
    {
        public float value;
    }

    public class Slider : Behaviour
    {
        [Serializable]
        public class SliderEvent : Events.UnityEvent<float> { }

        public float minValue;
        public float maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();
        private float current;

        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Toggle : Behaviour
    {
        [Serializable]
        public class ToggleEvent : Events.UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        private bool on;

        public bool isOn
        {
            get => on;
            set
            {
                if (value == on) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
