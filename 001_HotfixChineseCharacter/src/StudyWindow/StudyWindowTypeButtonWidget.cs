/*
 * A single study-type tab button that reports its StudyType through a callback when clicked.
 * Select and Unselect switch a "选中" highlight child and make the button non-interactable while
 * selected, so a selected tab ignores further clicks.
 */
using System;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.StudyWindow
{
    public class StudyWindowTypeButtonWidget : BaseWidget
    {
        public StudyType buttonType = StudyType.认识汉字;
        public Button typeButton;
        
        private GameObject _selectedObj;
        
        private Action<StudyType> _clickCallback;
        
        protected StudyWindowTypeButtonWidget(Transform transform) : base(transform)
        {
            
        }
        
        protected override void Initialize()
        {
            _selectedObj = FindObject("选中", this.transform);
            typeButton = this.transform.GetComponent<Button>();
            
            typeButton.onClick.AddListener(ButtonOnClick);

            // The type comes from the GameObject's name: "写写汉字" and "巩固练习" map to their StudyType
            // values, and any other name, including a misspelt one, falls back to StudyType.认识汉字.
            if (this.transform.name == "写写汉字")
                buttonType = StudyType.写写汉字;
            else if (this.transform.name == "巩固练习")
                buttonType = StudyType.巩固练习;
            else
                buttonType = StudyType.认识汉字;
        }

        protected override void OnDispose()
        {
            
            if (gameObject == null)
                return;

            typeButton.onClick.RemoveAllListeners();
        }

        public void Select()
        {
            typeButton.interactable = false;
            _selectedObj.SetActive(true);
        }
        
        public void Unselect()
        {
            typeButton.interactable = true;
            _selectedObj.SetActive(false);
        }

        private void ButtonOnClick()
        {
            // A tab made non-interactable by Select is treated as already active, so clicking it
            // again does not re-run the owner's switch logic.
            if(!typeButton.interactable)
                return;
            
            _clickCallback?.Invoke(buttonType);
        }

        public void SetClickCallback(Action<StudyType> callback)
        {
            // Only one callback is kept; a later call replaces the earlier one, and before any
            // call clicks do nothing.
            _clickCallback = callback;
        }
    }
}
