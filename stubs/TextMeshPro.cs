// Stand-in for TextMeshPro (TMPro): a text with its colour, and a dropdown of options.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text = "";
        public Color color = new Color(1f, 1f, 1f);
    }

    public class TMP_Dropdown : Component
    {
        public List<OptionData> options = new List<OptionData>();
        private int _value;

        public UnityEvent<int> onValueChanged { get; } = new UnityEvent<int>();

        public int value
        {
            get => _value;
            set
            {
                value = Math.Clamp(value, 0, options.Count - 1);
                if (value != _value)
                {
                    _value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; }
        }
    }
}
