using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// Auto generate by XPI Tools, please do not edit.
    /// 绑定类代码
    /// 子物体层级关系: 0-CSMenu/CSMenuItem/Self_Button/底板; 0-CSMenu/CSMenuItem/Self_Button/选中; 0-CSMenu/CSMenuItem/Self_Button/Title;
    /// </summary>
    public class CSMenuItemWidget : BaseWidget
    {
        public const string AB = "storymapuiaddition.seg/prefab/customerservice/csmenuitem.prefab";
        public string MenuTitle { get; private set; }

        private bool _isChoose;

        private readonly Color32 _defaultColor = new Color32(152, 158, 190, 255);
        private readonly Color32 _selectedColor = new Color32(112, 144, 255, 255);

        private Action<CSMenuItemWidget> _onClickCallback;

        /// <summary>
        /// 初始加载调用一次
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            Self_Button.onClick.AddListener(OnClick);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            Self_Button.onClick.RemoveAllListeners();
        }

        public void Init(string title, Action<CSMenuItemWidget> action)
        {
            MenuTitle = title;
            Title_TextMeshProUGUI.text = title;
            _onClickCallback = action;
        }

        public void SetChoose(bool isChoose)
        {
            _isChoose = isChoose;
            UnSelect.SetActive(!isChoose);
            Selected.SetActive(isChoose);
            Title_TextMeshProUGUI.color = isChoose ? _selectedColor : _defaultColor;
            Title_TextMeshProUGUI.fontStyle = isChoose ? FontStyles.Bold : FontStyles.Normal;
        }

        public void OnClick()
        {
            _onClickCallback?.Invoke(this);
        }

        #region XPI

        public Button Self_Button { get; private set; }
        public GameObject UnSelect { get; private set; }
        public GameObject Selected { get; private set; }
        public GameObject Title { get; private set; }
        public TextMeshProUGUI Title_TextMeshProUGUI { get; private set; }

        protected CSMenuItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Self_Button = transform.GetComponent<Button>();
            UnSelect = FindObject("底板", transform);
            Selected = FindObject("选中", transform);
            Title = FindObject("Title", transform);
            Title_TextMeshProUGUI = Title.GetComponent<TextMeshProUGUI>();
        }

        #endregion
    }
}
