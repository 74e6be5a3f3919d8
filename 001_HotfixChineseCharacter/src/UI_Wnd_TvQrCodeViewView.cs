/*
 * Window view for the service QR-code screen: it finds the phone number text and the close button
 * in the prefab, then creates the mediator, which fills in the phone text and handles closing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_TvQrCodeViewView : WindowView
    {
        /// <summary>
        /// Asset path of the window's prefab.
        /// </summary>
        public const string AB = "_com/prefab/ui_wnd_tvqrcodeview.prefab";
        /// <summary>
        /// Phone
        /// </summary>
        public GameObject Phone { get; private set; }
        /// <summary>
        /// Phone_TextMeshProUGUI
        /// </summary>
        public TextMeshProUGUI Phone_TextMeshProUGUI { get; private set; }
        /// <summary>
        /// Close
        /// </summary>
        public GameObject Close { get; private set; }
        /// <summary>
        /// Close_Button
        /// </summary>
        public Button Close_Button { get; private set; }
        protected override void InitMediator()
        {
            UI_Wnd_TvQrCodeViewMediator mediator = new UI_Wnd_TvQrCodeViewMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // These non-ASCII child paths must match the prefab exactly, and each GetComponent
            // call reads the object found on the line before it.
            this.Phone = FindObject("客服电话/phone", transform);
            this.Phone_TextMeshProUGUI = this.Phone.GetComponent<TextMeshProUGUI>();
            // Close is also the button the mediator registers with the TV manifest and selects by
            // default.
            this.Close = FindObject("关闭", transform);
            this.Close_Button = this.Close.GetComponent<Button>();
        }
    }
}
