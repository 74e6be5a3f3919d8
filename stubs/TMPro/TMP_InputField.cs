// Stand-in for TextMesh Pro's input field: the text is kept; there is no keyboard, so nobody types.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        string _text = "";

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public int characterLimit { get; set; }

        public string text
        {
            get => _text;
            set
            {
                var input = value ?? "";
                if (characterLimit > 0 && input.Length > characterLimit)
                {
                    input = input.Substring(0, characterLimit);
                }
                _text = input;
            }
        }
    }
}
