// Stand-in for UnityEngine.UI.InputField: text with change and end-edit events, focus and caret; no keyboard.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, ISubmitHandler, IPointerClickHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class EndEditEvent : UnityEvent<string> { }

        string _text = "";
        bool _focused;
        int _caret;

        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public ContentType contentType { get; set; }
        public LineType lineType { get; set; }
        public InputType inputType { get; set; }
        public CharacterValidation characterValidation { get; set; }
        public int characterLimit { get; set; }
        public bool readOnly { get; set; }
        public bool shouldHideMobileInput { get; set; }
        public OnValidateInput onValidateInput { get; set; }
        public OnChangeEvent onValueChanged { get; set; } = new();
        public SubmitEvent onEndEdit { get; set; } = new();
        public SubmitEvent onSubmit { get; set; } = new();
        public bool isFocused => _focused;
        public bool multiLine => lineType != LineType.SingleLine;
        public int caretPosition { get => _caret; set => _caret = Mathf.Clamp(value, 0, _text.Length); }
        public int selectionAnchorPosition { get; set; }
        public int selectionFocusPosition { get; set; }

        public string text { get => _text; set => SetText(value, true); }
        public void SetTextWithoutNotify(string input) => SetText(input, false);

        /// <summary>
        /// Only characterLimit is applied here; Unity also strips newlines and tabs from
        /// single-line fields and passes each character through characterValidation or
        /// onValidateInput.
        /// </summary>
        void SetText(string value, bool sendCallback)
        {
            value ??= "";
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (_text == value) return;
            _text = value;
            _caret = Mathf.Min(_caret, _text.Length);
            if (textComponent != null) textComponent.text = value;
            if (sendCallback) onValueChanged.Invoke(_text);
        }

        public void ActivateInputField() { if (IsActive() && IsInteractable()) { _focused = true; _caret = _text.Length; } }
        /// <summary>Leaves the field; onEndEdit fires if it had focus.</summary>
        public void DeactivateInputField()
        {
            if (!_focused) return;
            _focused = false;
            onEndEdit.Invoke(_text);
        }
        public void MoveTextEnd(bool shift) => _caret = _text.Length;
        public void MoveTextStart(bool shift) => _caret = 0;
        public void ForceLabelUpdate() { if (textComponent != null) textComponent.text = _text; }

        /// <summary>
        /// Unity's InputField.OnSubmit only activates a field that lacks focus and does not invoke
        /// onSubmit itself; here it invokes onSubmit and then ends the edit.
        /// </summary>
        public virtual void OnSubmit(BaseEventData eventData) { if (IsActive() && IsInteractable()) { onSubmit.Invoke(_text); DeactivateInputField(); } }
        public virtual void OnPointerClick(PointerEventData eventData) => ActivateInputField();
        public override void OnSelect(BaseEventData eventData) { base.OnSelect(eventData); ActivateInputField(); }
        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); }
        protected override void OnDisable() { DeactivateInputField(); base.OnDisable(); }
    }
}
