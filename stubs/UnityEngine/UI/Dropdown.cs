// Stand-in for UnityEngine.UI.Dropdown: a list of options, the chosen index and its change event; the list is never shown.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable]
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) => this.text = text;
            public OptionData(Sprite image) => this.image = image;
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
            public string text { get; set; }
            public Sprite image { get; set; }
        }
        [Serializable] public class OptionDataList { public List<OptionData> options { get; set; } = new(); }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        int _value;
        public RectTransform template { get; set; }
        public Text captionText { get; set; }
        public Image captionImage { get; set; }
        public Text itemText { get; set; }
        public Image itemImage { get; set; }
        public List<OptionData> options { get; set; } = new();
        public DropdownEvent onValueChanged { get; set; } = new();
        public float alphaFadeSpeed { get; set; } = 0.15f;
        public int value { get => _value; set => Set(value, true); }
        public void SetValueWithoutNotify(int input) => Set(input, false);

        void Set(int v, bool sendCallback)
        {
            if (Application.isPlaying && (v == _value || options.Count == 0)) return;
            _value = Mathf.Clamp(v, 0, options.Count - 1);
            RefreshShownValue();
            if (sendCallback) onValueChanged.Invoke(_value);
        }

        public void RefreshShownValue()
        {
            var data = _value >= 0 && _value < options.Count ? options[_value] : new OptionData();
            if (captionText != null) captionText.text = data.text ?? "";
            if (captionImage != null) { captionImage.sprite = data.image; captionImage.enabled = data.image != null; }
        }
        public void AddOptions(List<OptionData> data) { options.AddRange(data); RefreshShownValue(); }
        public void AddOptions(List<string> data) { foreach (var s in data) options.Add(new OptionData(s)); RefreshShownValue(); }
        public void AddOptions(List<Sprite> data) { foreach (var s in data) options.Add(new OptionData(s)); RefreshShownValue(); }
        public void ClearOptions() { options.Clear(); _value = 0; RefreshShownValue(); }
        /// <summary>
        /// Show and Hide do nothing here, so no option list is ever built or shown; Unity creates
        /// the list from the template when Show runs.
        /// </summary>
        public void Show() { }
        public void Hide() { }

        public virtual void OnPointerClick(PointerEventData eventData) => Show();
        public virtual void OnSubmit(BaseEventData eventData) => Show();
        public virtual void OnCancel(BaseEventData eventData) => Hide();
    }
}
