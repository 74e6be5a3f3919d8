// Stand-in for the engine's Slider and Scrollbar: the value is kept within its range; the slider tells onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        const float MinValue = 0f;
        const float MaxValue = 1f;

        float _value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public RectTransform handleRect { get; set; }

        public virtual float value
        {
            get => _value;
            set
            {
                var clamped = Mathf.Clamp(value, MinValue, MaxValue);
                if (_value == clamped)
                {
                    return;
                }
                _value = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        float _value;

        public float value
        {
            get => _value;
            // Clamps like Unity, but raises no event; Unity's Scrollbar invokes onValueChanged
            // when the value changes.
            set => _value = Mathf.Clamp01(value);
        }
    }
}
