/*
 * Binds the confirm/cancel dialog prefab. InitFinder resolves the close button, the title label,
 * and the confirm and cancel buttons with their labels by fixed paths, caching each GameObject
 * together with its Button or TextMeshProUGUI component. InitMediator attaches
 * UI_Wnd_SettingViewMediator, which fills these from the show data.
 */
using static Hotfix.AppCore;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// UI_Wnd_SettingView
    /// </summary>
    public class UI_Wnd_SettingViewView : WindowView
    {
        public const string AB = "_com/prefab/ui_wnd_settingview.prefab";

        /// <summary>
        /// Activated or deactivated per show from data[3]. Its Button closes the dialog the same
        /// way Cancel does.
        /// </summary>
        public GameObject Close { get; private set; }

        public Button Close_Button { get; private set; }

        public GameObject Title { get; private set; }

        /// <summary>
        /// Receives the caller's message and font size on each show. Its prefab font size is the
        /// default the mediator restores.
        /// </summary>
        public TextMeshProUGUI Title_TextMeshProUGUI { get; private set; }

        public GameObject Confirm { get; private set; }

        public Button Confirm_Button { get; private set; }

        public GameObject Confirm_title { get; private set; }

        /// <summary>
        /// Receives data[4], or the default label, as the confirm button text.
        /// </summary>
        public TextMeshProUGUI Confirm_title_TextMeshProUGUI { get; private set; }

        public GameObject Cancel { get; private set; }

        public Button Cancel_Button { get; private set; }

        public GameObject Cancel_title { get; private set; }

        public TextMeshProUGUI Cancel_title_TextMeshProUGUI { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_SettingViewMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Close = FindObject("Close", transform);
            Close_Button = Close.GetComponent<Button>();

            Title = FindObject("title", transform);
            Title_TextMeshProUGUI = Title.GetComponent<TextMeshProUGUI>();

            // Both buttons live under one shared parent node, so their paths differ only in the
            // last segment.
            Confirm = FindObject("双按钮/确定按钮", transform);
            Confirm_Button = Confirm.GetComponent<Button>();

            Confirm_title = FindObject("双按钮/确定按钮/confirm_title", transform);
            Confirm_title_TextMeshProUGUI = Confirm_title.GetComponent<TextMeshProUGUI>();

            Cancel = FindObject("双按钮/取消按钮", transform);
            Cancel_Button = Cancel.GetComponent<Button>();

            // Resolved like the confirm label, though the mediator sets only the confirm label's
            // text.
            Cancel_title = FindObject("双按钮/取消按钮/cancel_title", transform);
            Cancel_title_TextMeshProUGUI = Cancel_title.GetComponent<TextMeshProUGUI>();
        }  
    }
}
