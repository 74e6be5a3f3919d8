// Stand-in for the engine's InputField: the text is kept; there is no keyboard, so nobody types and it is never focused.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        string _text = "";

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public bool isFocused => false;

        /// <summary>No soft keyboard opens here.</summary>
        public TouchScreenKeyboard touchScreenKeyboard => null;

        public string text
        {
            get => _text;
            set => _text = value ?? "";
        }
    }
}
