/*
 * Binds the single-message tip prefab. InitFinder caches two close buttons, the title text, and
 * the confirm button with its label, all found by path under the window transform. InitMediator
 * creates the mediator that fills them from the show arguments.
 */
using UnityEngine.UI;
using TMPro;
using UnityEngine;
namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_MessageTipView : WindowView
    {
        /// <summary>
        /// This is the asset path of the prefab that this view wraps.
        /// </summary>
        public const string AB = "_com/prefab/ui_wnd_messagetip.prefab";
        public GameObject Close { get; private set; }
        public Button Close_Button { get; private set; }
        /// <summary>
        /// This second close button is shown only when the mediator receives a true eighth
        /// argument. It is not added to the remote-control manifest.
        /// </summary>
        public GameObject Close2 { get; private set; }
        public Button Close2_Button { get; private set; }
        public GameObject Title { get; private set; }
        public TextMeshProUGUI Title_TextMeshProUGUI { get; private set; }
        public GameObject Confirm { get; private set; }
        public Button Confirm_Button { get; private set; }
        public GameObject Confirm_info { get; private set; }
        public TextMeshProUGUI Confirm_info_TextMeshProUGUI { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_MessageTipMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// Paths must match the prefab. Here the confirm button sits directly under the window, not
        /// under a shared button group.
        /// </summary>
        protected override void InitFinder()
        {
            Close = BaseView.FindObject("Close", transform);
            Close_Button = Close.GetComponent<Button>();
            Close2 = BaseView.FindObject("Close2", transform);
            Close2_Button = Close2.GetComponent<Button>();
            Title = BaseView.FindObject("title", transform);
            Title_TextMeshProUGUI = Title.GetComponent<TextMeshProUGUI>();
            Confirm = BaseView.FindObject("确定按钮", transform);
            Confirm_Button = Confirm.GetComponent<Button>();
            Confirm_info = BaseView.FindObject("确定按钮/btn_title", transform);
            Confirm_info_TextMeshProUGUI = Confirm_info.GetComponent<TextMeshProUGUI>();
        }

    }
}
