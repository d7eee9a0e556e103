// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent with runtime and data-given listeners),
// UnityEngine.EventSystems, UnityEngine.UI (state-keeping widgets; Button/Toggle react to clicks) and
// UnityEngine.Assertions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        /// <summary>A listener given by the scene data: a method of a target component, with an optional fixed argument.</summary>
        internal sealed class PersistentCall
        {
            public Object target; public string method; public object argument; public bool hasArgument;
        }
        internal List<PersistentCall> persistent = new List<PersistentCall>();

        internal void InvokePersistent(object dynamicArg, bool hasDynamic)
        {
            foreach (var call in persistent.ToArray())
            {
                if (call.target == null) continue;
                var targets = call.target is GameObject go ? go.components.Cast<object>().Prepend(go) : new object[] { call.target };
                bool done = false;
                foreach (var t in targets)
                {
                    foreach (var m in t.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(x => x.Name == call.method))
                    {
                        var ps = m.GetParameters();
                        object[] args = ps.Length == 0 ? null
                            : ps.Length == 1 && call.hasArgument ? new[] { Convert(call.argument, ps[0].ParameterType) }
                            : ps.Length == 1 && hasDynamic ? new[] { dynamicArg } : null;
                        if (ps.Length != 0 && args == null) continue;
                        try { m.Invoke(t, args); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                        done = true; break;
                    }
                    if (done) break;
                }
                if (!done) Debug.LogWarning($"UnityEvent: no method '{call.method}' on '{call.target.name}'.");
            }
        }

        static object Convert(object value, Type type) =>
            value is Newtonsoft.Json.Linq.JToken tok ? tok.ToObject(type) : value == null || type.IsInstanceOfType(value) ? value : System.Convert.ChangeType(value, type);

        internal UnityEventBase Clone(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var c in persistent)
                copy.persistent.Add(new PersistentCall
                {
                    target = c.target != null && map.TryGetValue(c.target, out var t) ? (Object)t : c.target,
                    method = c.method, argument = c.argument, hasArgument = c.hasArgument
                });
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (var l in listeners.ToArray()) l();
        }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
            foreach (var l in listeners.ToArray()) l(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        internal static bool pointerOverUi;
        /// <summary>
        /// All instances share one static flag in this stub, while Unity asks its input module
        /// whether the pointer is over a raycast UI object.
        /// </summary>
        public bool IsPointerOverGameObject() => pointerOverUi;
        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform)), RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        Color _color = Color.white;
        public virtual Color color { get => _color; set => _color = value; }
        public RectTransform rectTransform => transform as RectTransform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
        /// <summary>Sets the alpha at once; nothing is drawn.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // The event data is ignored, so any click counts; Unity's Button reacts only to the
            // left button.
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool _isOn;
        ToggleGroup _group;

        public ToggleGroup group
        {
            get => _group;
            set { _group?.toggles.Remove(this); _group = value; if (value != null && !value.toggles.Contains(this)) value.toggles.Add(this); }
        }

        /// <summary>Setting a new value fires onValueChanged; turning on a toggle of a group turns the others off.</summary>
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                if (value && _group != null)
                    foreach (var t in _group.toggles.ToArray()) if (t != this && t) t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !interactable) return;
            if (_isOn && _group != null && !_group.allowSwitchOff) return;
            isOn = !isOn;
        }

        void OnEnable() { if (_group != null && !_group.toggles.Contains(this)) _group.toggles.Add(this); }
    }

    public class ToggleGroup : UIBehaviour
    {
        [NonSerialized] internal readonly List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }
    }

    public class Slider : Selectable
    {
        float _value;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        /// <summary>
        /// This stub raises no onValueChanged, and a later change to minValue or maxValue leaves
        /// the value as is, whereas Unity fires the event and clamps the value again.
        /// </summary>
        public float value { get => _value; set => _value = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        [NonSerialized] float _preferredWidth;
        public virtual void CalculateLayoutInputHorizontal()
        {
            var kids = transform.children.Where(c => c.gameObject.activeSelf).ToList();
            float spacing = this is HorizontalLayoutGroup h ? h.spacing : 0f;
            // Width is the sum of the active children's sizeDelta.x plus spacing between them, or
            // the widest child for a vertical or grid group; unlike Unity, padding, child layout
            // elements and grid cell size are not counted.
            _preferredWidth = kids.Sum(c => c is RectTransform r ? r.sizeDelta.x : 0f) + Math.Max(0, kids.Count - 1) * spacing;
            if (this is VerticalLayoutGroup || this is GridLayoutGroup)
                _preferredWidth = kids.Select(c => c is RectTransform r ? r.sizeDelta.x : 0f).DefaultIfEmpty(0).Max();
        }
        public float preferredWidth => _preferredWidth;
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : LayoutGroup { }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        /// <summary>
        /// Both overloads throw a plain Exception on failure, where Unity throws an
        /// AssertionException.
        /// </summary>
        public static void IsTrue(bool condition) { if (!condition) throw new Exception("Assertion failed. Value was False"); }
        public static void IsTrue(bool condition, string message) { if (!condition) throw new Exception("Assertion failed. " + message); }
    }
}
