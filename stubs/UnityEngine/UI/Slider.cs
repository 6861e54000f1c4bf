// Stand-ins for UnityEngine.UI.Slider and Scrollbar: a clamped value with a change event.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        float _value, _min, _max = 1f;
        bool _whole;

        public RectTransform fillRect { get; set; }
        public RectTransform handleRect { get; set; }
        public Direction direction { get; set; }
        public float minValue { get => _min; set { _min = value; Set(_value); } }
        public float maxValue { get => _max; set { _max = value; Set(_value); } }
        public bool wholeNumbers { get => _whole; set { _whole = value; Set(_value); } }
        public virtual float value { get => _whole ? Mathf.Round(_value) : _value; set => Set(value); }
        public float normalizedValue
        {
            get => Mathf.Approximately(_min, _max) ? 0f : Mathf.InverseLerp(_min, _max, value);
            set => this.value = Mathf.Lerp(_min, _max, value);
        }
        public SliderEvent onValueChanged { get; set; } = new();
        public virtual void SetValueWithoutNotify(float input) => Set(input, false);

        /// <summary>
        /// Changes only the stored value: fillRect and handleRect are never resized, unlike Unity,
        /// which updates both visuals.
        /// </summary>
        protected virtual void Set(float input, bool sendCallback = true)
        {
            var v = Mathf.Clamp(input, _min, _max);
            if (_whole) v = Mathf.Round(v);
            if (_value == v) return;
            _value = v;
            if (sendCallback) onValueChanged.Invoke(v);
        }

        /// <summary>
        /// Empty here, unlike Unity, where dragging moves the value to the pointer.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) => eventData.useDragThreshold = false;
    }

    public class Scrollbar : Selectable, IBeginDragHandler, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        [Serializable] public class ScrollEvent : UnityEvent<float> { }

        float _value, _size = 0.2f;
        public Direction direction { get; set; }
        public RectTransform handleRect { get; set; }
        public int numberOfSteps { get; set; }
        public float size { get => _size; set => _size = Mathf.Clamp01(value); }
        public float value
        {
            get => numberOfSteps > 1 ? Mathf.Round(_value * (numberOfSteps - 1)) / (numberOfSteps - 1) : _value;
            set => Set(value, true);
        }
        public ScrollEvent onValueChanged { get; set; } = new();
        public virtual void SetValueWithoutNotify(float input) => Set(input, false);
        void Set(float input, bool sendCallback)
        {
            var v = Mathf.Clamp01(input);
            if (_value == v) return;
            _value = v;
            if (sendCallback) onValueChanged.Invoke(value);
        }

        public virtual void OnBeginDrag(PointerEventData eventData) { }
        /// <summary>
        /// Empty here, unlike Unity, where dragging moves the handle and value.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) => eventData.useDragThreshold = false;
    }
}
