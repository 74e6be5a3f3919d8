/*
 * Turns one word-type tab into a selectable button. InitFinder looks up the "选中" marker child, the
 * Button on this transform and the TMP_Text under "Title". Init takes the type from the object
 * name and wires clicks to pass that type to the callback set by SetClickCallback. Select and
 * Unselect switch the marker, interactability and bold title together, so the look always matches
 * _isSelected.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.WordTable
{
    public class AutoTableTypeButtonWidget : BaseWidget
    {
        public WordType wordType;
        private bool _isSelected;
        private Action<WordType> _clickCallback;

        private GameObject _selectedObj;
        private Button _typeButton;
        private TMP_Text _titleText;

        protected override void OnDispose()
        {
            // Returns early once the Unity object compares as null, so listeners are only removed
            // from a live button.
            if (gameObject == null)
            {
                return;
            }
            _typeButton.onClick.RemoveAllListeners();
        }

        public void Init()
        {
            // Takes the first type, in enum order from 全部 to 已跳过, whose name appears in the object
            // name; with no match wordType stays at its default.
            for (var wt = WordType.全部; wt <= WordType.已跳过; wt++)
            {
                if (transform.name.Contains(wt.ToString()))
                {
                    wordType = wt;
                    break;
                }
            }
            
            // Uses _typeButton, so InitFinder must already have filled it; calling Init twice adds
            // ButtonOnClick twice and a click then fires the callback twice.
            _typeButton.onClick.AddListener(ButtonOnClick);
        }

        public void SetClickCallback(Action<WordType> clickcallback)
        {
            _clickCallback = clickcallback;
        }

        private void ButtonOnClick()
        {
            // With no callback set yet, the click is dropped.
            _clickCallback?.Invoke(wordType);
        }

        public void Select()
        {
            // The _isSelected guard turns a repeated Select or Unselect into a no-op, so the style
            // is applied once per change.
            if (_isSelected)
            {
                return;
            }
            _isSelected = true;
            // The selected tab is made non-interactable, so clicking the current type again does
            // nothing.
            _typeButton.interactable = false;
            _selectedObj.SetActive(true);
            _titleText.fontStyle = FontStyles.Bold;
        }

        public void Unselect()
        {
            if (!_isSelected)
            {
                return;
            }
            _isSelected = false;
            _typeButton.interactable = true;
            _selectedObj.SetActive(false);
            _titleText.fontStyle = FontStyles.Normal;
        }

        protected AutoTableTypeButtonWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            _selectedObj = BaseView.FindObject("选中", transform);
            _typeButton = transform.GetComponent<Button>();
            _titleText = BaseView.FindObject("Title", transform).GetComponent<TMP_Text>();
        }
    }
}
