// Stand-in for the engine's Selectable, Button and Toggle: interactable state, and clicks that invoke onClick or flip the toggle.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public enum Transition
        {
            None = 0,
            ColorTint = 1,
            SpriteSwap = 2,
        }

        Graphic _targetGraphic;

        /// <summary>
        /// Clicks test only this flag; Unity's IsInteractable also requires enclosing CanvasGroups
        /// to allow interaction.
        /// </summary>
        public bool interactable { get; set; } = true;
        public Transition transition { get; set; } = Transition.ColorTint;

        public Image image
        {
            get => _targetGraphic as Image;
            set => _targetGraphic = value;
        }

        public virtual void Select()
        {
            // Unity returns when EventSystem.current is null or already selecting; this stub has
            // no such check, so a missing event system throws.
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        /// <summary>A left click on an active, interactable control.</summary>
        protected bool Accepts(PointerEventData eventData) => eventData.button == PointerEventData.InputButton.Left && IsActive() && interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (Accepts(eventData))
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool _isOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (Accepts(eventData))
            {
                isOn = !isOn;
            }
        }
    }
}
