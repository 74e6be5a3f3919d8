using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SkipTable
{
    /// <summary>
    /// Menu tab of the skip table page (all characters or the skipped ones); a tap hands its word
    /// type to the page, which selects it.
    /// </summary>
    public class SkipTableTypeButtonWidget : BaseWidget
    {
        public WordType wordType;
        private readonly Color32 _selectColor = new Color32(88, 134, 75, 255);
        private readonly Color32 _unselectColor = new Color32(195, 252, 219, 255);
        private bool _isSelected;
        private Action<WordType> _clickCallback;
        private GameObject _selectedObj;
        private Button _typeButton;
        private TMP_Text _titleText;

        protected SkipTableTypeButtonWidget(Transform transform) : base(transform) { }

        protected override void OnDispose()
        {
            if (gameObject == null) return;
            _typeButton.onClick.RemoveAllListeners();
        }

        public void Init(WordType type, Action<WordType> clickCallback)
        {
            wordType = type;
            _clickCallback = clickCallback;
            _typeButton.onClick.AddListener(OnClickButton);
        }

        private void OnClickButton()
        {
            _clickCallback?.Invoke(wordType);
        }

        public void Select()
        {
            if (_isSelected) return;
            _isSelected = true;
            _selectedObj.SetActive(true);
            _titleText.color = _selectColor;
        }

        public void Unselect()
        {
            // Also runs on the first call, when _isSelected is still false, so a tab starts with
            // its highlight off.
            _isSelected = false;
            _selectedObj.SetActive(false);
            _titleText.color = _unselectColor;
        }

        protected override void InitFinder()
        {
            _selectedObj = BaseView.FindObject("选中", transform);
            _typeButton = transform.GetComponent<Button>();
            _titleText = transform.GetComponentInChildren<TMP_Text>();
        }
    }
}
