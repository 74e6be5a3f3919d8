/*
 * Drives a toggle button for one RoomWordRange. It swaps the label colour and image sprite between
 * an unselected look and a selected look. The unselected look is captured from the prefab in
 * Initialize; the selected look arrives later through SetSelectedStyle. A click only forwards the
 * range to the callback given to Init, so the caller must decide whether to call Select or
 * Unselect.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class TrainRangeToggleWidget : BaseWidget
    {
        public RoomWordRange rangeType;

        public bool isSelected;
        
        private Sprite _selectSprite;
        private Sprite _unSelectSprite;
        
        private Color _selectColor;
        private Color _unSelectColor;

        private Button _button;
        private TMP_Text _text;
        private Image _buttonImage;
        
        private Action<RoomWordRange> _clickCallback;

        protected TrainRangeToggleWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            _button = transform.GetComponent<Button>();
            _text = BaseView.FindObject("Text", transform).GetComponent<TMP_Text>();
            _buttonImage = BaseView.FindObject("Image", transform).GetComponent<Image>();
        }

        #region Unity Event

        protected override void Initialize()
        {
            // Whatever sprite and colour the prefab starts with become the unselected look that
            // Unselect restores. Changing the visuals before Initialize runs would therefore
            // change what "unselected" means.
            _unSelectSprite = _buttonImage.sprite;
            _unSelectColor = _text.color;
            
            _button.onClick.AddListener(OnClickButton);
        }

        protected override void OnDispose()
        {
            // Returns early when the GameObject is already gone, so no listener removal is
            // attempted.
            if(gameObject == null)
                return;
            
            _button.onClick.RemoveAllListeners();
        }

        #endregion

        public void Init(RoomWordRange rangeType, Action<RoomWordRange> clickCallback)
        {
            this.rangeType = rangeType;
            // The label shows the enum member name exactly as declared.
            _text.text = rangeType.ToString();

            _clickCallback = clickCallback;
        }

        /// <summary>
        /// If the toggle is already selected, the new style is applied at once. Otherwise it is
        /// only stored until the next Select call.
        /// </summary>
        public void SetSelectedStyle(Color color, Sprite sprite)
        {
            _selectSprite = sprite;
            _selectColor = color;

            if (isSelected)
            {
                _text.color = _selectColor;
                _buttonImage.sprite = _selectSprite;
            }
        }

        public virtual void OnClickButton()
        {
            // Selection state is not changed here. Before Init runs, the callback is null and the
            // click is ignored.
            _clickCallback?.Invoke(rangeType);
        }

        public void Select()
        {
            if(isSelected)
                return;

            // If no selected sprite has been supplied yet, Select only sets the flag and disables
            // the button. A later SetSelectedStyle call then applies the look, because isSelected
            // is already true.
            if (_selectSprite != null)
            {
                _text.color = _selectColor;
                _buttonImage.sprite = _selectSprite;
            }
            
            // Disabling the button stops the selected range from being clicked again; Unselect
            // re-enables it.
            _button.interactable = false;
            isSelected = true;
        }

        public void Unselect()
        {
            if(!isSelected)
                return;
            
            _text.color = _unSelectColor;
            _buttonImage.sprite = _unSelectSprite;
            
            _button.interactable = true;
            isSelected = false;
        }
    }
}
