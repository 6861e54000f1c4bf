// Stand-in for UnityEngine.UI.ScrollRect: the normalized position moves the content within the viewport; no inertia.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public float elasticity { get; set; } = 0.1f;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1f;
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new();

        RectTransform View => viewport ? viewport : (RectTransform)transform;

        /// <summary>0 at the left/bottom of the content, 1 at the right/top; from the content's offset in the viewport.</summary>
        public Vector2 normalizedPosition
        {
            get => new(horizontalNormalizedPosition, verticalNormalizedPosition);
            set { SetAxis(value.x, 0); SetAxis(value.y, 1); }
        }
        public float horizontalNormalizedPosition { get => GetAxis(0); set => SetAxis(value, 0); }
        public float verticalNormalizedPosition { get => GetAxis(1); set => SetAxis(value, 1); }

        float Hidden(int axis) => content ? content.rect.size[axis] - View.rect.size[axis] : 0f;
        float ContentMin(int axis) => content.localPosition[axis] + content.rect.min[axis] - View.rect.min[axis];
        float GetAxis(int axis)
        {
            var hidden = Hidden(axis);
            if (!content || hidden <= 0f) return ContentMinOrZero(axis) < -0.001f ? 1f : 0f;
            return -ContentMin(axis) / hidden;
        }
        float ContentMinOrZero(int axis) => content ? ContentMin(axis) : 0f;
        void SetAxis(float value, int axis)
        {
            if (!content) return;
            var hidden = Hidden(axis);
            var offset = -value * hidden - ContentMin(axis);
            var p = content.localPosition;
            if (Mathf.Abs(offset) < 0.0001f) return;
            p[axis] += offset;
            content.localPosition = p;
            onValueChanged.Invoke(normalizedPosition);
        }

        public virtual void StopMovement() => velocity = Vector2.zero;
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) => velocity = Vector2.zero;
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        /// <summary>
        /// Adds the raw pointer delta with no clamping or elastic pull, whatever movementType says,
        /// unlike Unity, which bounds the content by movement type.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!content) return;
            var d = eventData.delta;
            content.anchoredPosition += new Vector2(horizontal ? d.x : 0f, vertical ? d.y : 0f);
            onValueChanged.Invoke(normalizedPosition);
        }
        public virtual void OnScroll(PointerEventData data)
        {
            if (!content) return;
            var d = data.scrollDelta * scrollSensitivity;
            content.anchoredPosition += new Vector2(horizontal ? d.x : 0f, vertical ? -d.y : 0f);
            onValueChanged.Invoke(normalizedPosition);
        }
    }
}
