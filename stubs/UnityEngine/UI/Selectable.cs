// Stand-ins for UnityEngine.UI.Selectable with its ColorBlock, SpriteState, AnimationTriggers and Navigation.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }
        public static ColorBlock defaultColorBlock => new()
        {
            normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f),
            selectedColor = new Color(0.96f, 0.96f, 0.96f), disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f, fadeDuration = 0.1f,
        };
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite selectedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    [Serializable]
    public class AnimationTriggers
    {
        public string normalTrigger { get; set; } = "Normal";
        public string highlightedTrigger { get; set; } = "Highlighted";
        public string pressedTrigger { get; set; } = "Pressed";
        public string selectedTrigger { get; set; } = "Selected";
        public string disabledTrigger { get; set; } = "Disabled";
    }

    [Serializable]
    public struct Navigation
    {
        [Flags] public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
        public static Navigation defaultNavigation => new() { mode = Mode.Automatic };
    }

    /// <summary>Interactable state (own flag and the CanvasGroups above), selection and the pointer-driven state transitions.</summary>
    public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

        bool _interactable = true, _pointerDown, _pointerInside, _selected;

        public bool interactable
        {
            get => _interactable;
            set
            {
                if (_interactable == value) return;
                _interactable = value;
                if (!value && EventSystem.current && EventSystem.current.currentSelectedGameObject == gameObject) EventSystem.current.SetSelectedGameObject(null);
                DoStateTransition(currentSelectionState, false);
            }
        }
        public Transition transition { get; set; } = Transition.ColorTint;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public SpriteState spriteState { get; set; }
        public AnimationTriggers animationTriggers { get; set; } = new();
        public Navigation navigation { get; set; } = Navigation.defaultNavigation;
        public Graphic targetGraphic { get; set; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        public Animator animator => GetComponent<Animator>();

        /// <summary>Own flag and every CanvasGroup above up to one that ignores its parents.</summary>
        public virtual bool IsInteractable()
        {
            if (!_interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled) { if (!g.interactable) return false; if (g.ignoreParentGroups) break; }
            }
            return true;
        }

        protected SelectionState currentSelectionState =>
            !IsInteractable() ? SelectionState.Disabled : _pointerDown ? SelectionState.Pressed : _selected ? SelectionState.Selected
            : _pointerInside ? SelectionState.Highlighted : SelectionState.Normal;
        protected bool IsHighlighted() => IsActive() && IsInteractable() && _pointerInside && !_pointerDown;
        protected bool IsPressed() => IsActive() && IsInteractable() && _pointerDown;

        /// <summary>
        /// Only ColorTint and SpriteSwap change anything here; the Animation transition sets no
        /// animator trigger, unlike Unity, which fires the matching trigger from animationTriggers.
        /// </summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            if (!gameObject.activeInHierarchy) return;
            var c = colors;
            switch (transition)
            {
                case Transition.ColorTint when targetGraphic != null:
                    var tint = state switch
                    {
                        SelectionState.Highlighted => c.highlightedColor, SelectionState.Pressed => c.pressedColor,
                        SelectionState.Selected => c.selectedColor, SelectionState.Disabled => c.disabledColor, _ => c.normalColor,
                    };
                    targetGraphic.CrossFadeColor(tint * c.colorMultiplier, instant ? 0f : c.fadeDuration, true, true);
                    break;
                case Transition.SpriteSwap when image != null:
                    var s = spriteState;
                    image.overrideSprite = state switch
                    {
                        SelectionState.Highlighted => s.highlightedSprite, SelectionState.Pressed => s.pressedSprite,
                        SelectionState.Selected => s.selectedSprite, SelectionState.Disabled => s.disabledSprite, _ => null,
                    };
                    break;
            }
        }
        void Evaluate() { if (IsActive()) DoStateTransition(currentSelectionState, false); }

        public virtual void Select()
        {
            if (EventSystem.current && !EventSystem.current.alreadySelecting) EventSystem.current.SetSelectedGameObject(gameObject);
        }
        /// <summary>
        /// Returns the explicit navigation target in every mode. Unity searches for the nearest
        /// selectable in that direction when the mode is Automatic, Horizontal or Vertical.
        /// </summary>
        public virtual Selectable FindSelectableOnUp() => navigation.selectOnUp;
        public virtual Selectable FindSelectableOnDown() => navigation.selectOnDown;
        public virtual Selectable FindSelectableOnLeft() => navigation.selectOnLeft;
        public virtual Selectable FindSelectableOnRight() => navigation.selectOnRight;

        public virtual void OnMove(AxisEventData eventData)
        {
            var next = eventData.moveDir switch
            {
                MoveDirection.Up => FindSelectableOnUp(), MoveDirection.Down => FindSelectableOnDown(),
                MoveDirection.Left => FindSelectableOnLeft(), MoveDirection.Right => FindSelectableOnRight(), _ => null,
            };
            if (next != null && next.IsActive()) { eventData.selectedObject = next.gameObject; }
        }
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (IsInteractable() && navigation.mode != Navigation.Mode.None && EventSystem.current) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            _pointerDown = true; Evaluate();
        }
        public virtual void OnPointerUp(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) { _pointerDown = false; Evaluate(); } }
        public virtual void OnPointerEnter(PointerEventData eventData) { _pointerInside = true; Evaluate(); }
        public virtual void OnPointerExit(PointerEventData eventData) { _pointerInside = false; Evaluate(); }
        public virtual void OnSelect(BaseEventData eventData) { _selected = true; Evaluate(); }
        public virtual void OnDeselect(BaseEventData eventData) { _selected = false; Evaluate(); }

        protected override void OnEnable() { base.OnEnable(); DoStateTransition(currentSelectionState, true); }
        /// <summary>
        /// Clears the pointer flags but leaves _selected and the current tint or sprite unchanged.
        /// Unity also drops the selection flag and resets the visual state.
        /// </summary>
        protected override void OnDisable() { _pointerDown = _pointerInside = false; base.OnDisable(); }
    }
}
