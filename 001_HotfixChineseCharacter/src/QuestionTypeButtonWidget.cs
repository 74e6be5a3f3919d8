/*
 * A question-type tab button that maps its GameObject's name to a PlayType and switches between a
 * selected and an unselected look. InitFinder looks up the Button, the selection marker, the icon
 * and the text. Initialize wires the click to the callback stored by Init, which hands this widget
 * back so the owner decides which button is selected. Colors from SetColor are applied only when
 * Select or UnSelect runs, so SetColor should come before the first state change.
 */
using Babybus.CodingTools;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    ///     提问类型按钮
    /// </summary>
    public class QuestionTypeButtonWidget : BaseWidget
    {
        public PlayType buttonPlayType;

        /// <summary>
        ///     文字色彩
        /// </summary>
        Color32 _selectedTextColor;

        /// <summary>
        ///     图标色彩
        /// </summary>
        Color32 _selectedIconColor;
        
        /// <summary>
        ///     文字色彩
        /// </summary>
        Color32 _unselectedTextColor;

        /// <summary>
        ///     图标色彩
        /// </summary>
        Color32 _unselectedIconColor;

        /// <summary>
        ///     是否被选中
        /// </summary>
        bool _isSelected;

        /// <summary>
        /// The setter acts only on a change. Select and UnSelect write _isSelected themselves, so
        /// calling them directly skips this check and reapplies the colors.
        /// </summary>
        public bool IsSelected
        {
            set
            {
                if (_isSelected != value)
                {
                    OnSelectedStateChange(value);
                }
            }
            get => _isSelected;
        }

        /// <summary>
        ///     单机回调
        /// </summary>
        System.Action<QuestionTypeButtonWidget> _clickCallback;

        TMP_Text       _text;
        GameObject     _selectObj;
        Image          _iconImage;
        Button         _button;

        protected override void Initialize()
        {
            // _button is the Button on this transform found in InitFinder.
            _button.onClick.AddListener(OnClickButton);
        }

        protected override void OnDispose()
        {
            // A destroyed GameObject compares equal to null in Unity, and its Button goes with it,
            // so there is no listener left to remove.
            if (gameObject == null)
                return;

            _button.onClick.RemoveAllListeners();
        }

        /// <summary>
        ///     初始化提问按钮
        /// </summary>
        public void Init(System.Action<QuestionTypeButtonWidget> callback)
        {
            // A name not listed here leaves buttonPlayType at its default or at the value set by
            // an earlier Init.
            switch (transform.name)
            {
                case "听音辨字":
                    buttonPlayType = PlayType.Listen;
                    break;
                case "看字辨音":
                    buttonPlayType = PlayType.Look;
                    break;
                case "跟读":
                    buttonPlayType = PlayType.Read;
                    break;
                case "组词":
                    buttonPlayType = PlayType.WordGroup;
                    break;
                case "写字":
                    buttonPlayType = PlayType.Write;
                    break;
                case "造句":
                    buttonPlayType = PlayType.WordStone;
                    break;
            }

            // Replaces any earlier callback rather than adding to it.
            _clickCallback = callback;
        }
        
        public void SetColor(Color32 selectedTextColor, Color32 selectedIconColor, Color32 unselectedTextColor, Color32 unselectedIconColor)
        {
            _selectedTextColor        = selectedTextColor;
            _selectedIconColor        = selectedIconColor;
            _unselectedTextColor = unselectedTextColor;
            _unselectedIconColor = unselectedIconColor;
        }

        void OnSelectedStateChange(bool isSelected)
        {
            if (isSelected)
            {
                Select();
            }
            else
            {
                UnSelect();
            }
        }

        /// <summary>
        /// If SetColor was never called, the Color32 fields are (0,0,0,0), so the text and icon
        /// become fully transparent black.
        /// </summary>
        public void Select()
        {
            _isSelected = true;
            _selectObj.SetActive(true);
            _text.color  = _selectedTextColor;
            _iconImage.color  = _selectedIconColor;
        }

        public void UnSelect()
        {
            _isSelected = false;
            _selectObj.SetActive(false);
            _text.color        = _unselectedTextColor;
            _iconImage.color   =  _unselectedIconColor;
        }

        void OnClickButton()
        {
            // Before Init stores a callback, clicks do nothing.
            _clickCallback?.Invoke(this);
        }

        protected QuestionTypeButtonWidget(Transform transform) : base(transform){}

        protected override void InitFinder()
        {
            this._button     = transform.GetComponent<Button>();
            this._selectObj  = BaseView.FindObject("选中", transform);
            this._iconImage  = BaseView.FindObject("Icon", transform).GetComponent<Image>();
            this._text       = BaseView.FindObject("Text", transform).GetComponent<TMP_Text>();
        }
    }
}
