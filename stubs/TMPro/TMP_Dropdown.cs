// Stands in for TextMesh Pro's TMP_Dropdown: options and the chosen one; a change of value (kept within the options) fires onValueChanged.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        int _value;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get => _value;
            set
            {
                if (value == _value || options.Count == 0) return;
                _value = System.Math.Clamp(value, 0, options.Count - 1);
                onValueChanged.Invoke(_value);
            }
        }

        /// <summary>Shows the chosen option's text in the caption; nothing is drawn here.</summary>
        public void RefreshShownValue() { }

        public class OptionData
        {
            public OptionData(string text) => this.text = text;

            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int> { }
    }
}
