/*
 * A download menu tab that stores its DownloadMenu type and passes each click on to an owner
 * callback. The owner decides which tab is selected and calls SelectedItem to redraw it. A
 * selected tab has a white title and icon and shows BackgroundSe. An unselected tab uses the tint
 * in _unSelectColor and shows BackgroundNor.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class DownloadMenuItemWidget : BaseWidget
    {
        public GameObject BackgroundNor { get; private set; }
        public GameObject BackgroundSe { get; private set; }
        public GameObject IconObj { get; private set; }
        public Image Icon_Image { get; private set; }
        public GameObject TitleObj { get; private set; }
        public TextMeshProUGUI Title_Text { get; private set; }
        public Button Item_Button { get; private set; }
        
        /// <summary>
        /// This tint is applied to both the title text and the icon when the tab is not selected.
        /// </summary>
        private readonly Color _unSelectColor = new Color32(106, 165, 95, 255);
        
        public DownloadMenu menuType;
        private Action<DownloadMenuItemWidget> _onClickCallback;

        protected DownloadMenuItemWidget(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            Item_Button.onClick.AddListener(OnClickItemBtn);
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            Item_Button.onClick.RemoveAllListeners();
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Item_Button = transform.GetComponent<Button>();
            BackgroundNor = BaseView.FindObject("背景灰", transform);
            BackgroundSe = BaseView.FindObject("背景黄", transform);
            IconObj = BaseView.FindObject("Icon", transform);
            Icon_Image = IconObj.GetComponent<Image>();
            TitleObj = BaseView.FindObject("Title", transform);
            Title_Text = TitleObj.GetComponent<TextMeshProUGUI>();
        }
        
        /// <summary>
        /// Until Init is called, clicks and DefaultSelected do nothing, because the callback is
        /// still null.
        /// </summary>
        public void Init(DownloadMenu menu, Action<DownloadMenuItemWidget> clickAction)
        {
            menuType = menu;
            _onClickCallback = clickAction;
        }

        /// <summary>
        /// This goes through the same callback as a real click, so the owner handles the initial
        /// selection in the same way as a user choice.
        /// </summary>
        public void DefaultSelected()
        {
            _onClickCallback?.Invoke(this);
        }

        public void SelectedItem(bool selected)
        {
            Title_Text.color = selected ? Color.white : _unSelectColor;
            Icon_Image.color = selected ? Color.white : _unSelectColor;
        
            // The two background objects are toggled in opposite directions, so exactly one of
            // them is visible after this call.
            BackgroundNor.SetActive(!selected);
            BackgroundSe.SetActive(selected);
        }

        private void OnClickItemBtn()
        {
            _onClickCallback?.Invoke(this);
        }
    }
}
