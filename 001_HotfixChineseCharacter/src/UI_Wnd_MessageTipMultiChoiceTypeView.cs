/*
 * Binds the multi-choice tip prefab to code. InitFinder looks up the close button, the title, and
 * the confirm and cancel buttons with their label texts by path under the window transform, and
 * caches both the GameObjects and their components. InitMediator creates the mediator, which reads
 * these properties to fill in text, toggle the close button and attach click listeners.
 */
using UnityEngine.UI;
using TMPro;
using UnityEngine;
namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_MessageTipMultiChoiceTypeView : WindowView
    {
        /// <summary>
        /// This is the asset path of the prefab that this view wraps.
        /// </summary>
        public const string AB = "_com/prefab/ui_wnd_messagetipmultichoicetype.prefab";
        public GameObject CloseButton { get; private set; }
        public Button CloseButton_Button { get; private set; }
        public GameObject Title { get; private set; }
        public TextMeshProUGUI Title_TextMeshProUGUI { get; private set; }
        public GameObject ConfirmButton { get; private set; }
        public Button ConfirmButton_Button { get; private set; }
        public GameObject ConfirmButtonTitle { get; private set; }
        public TextMeshProUGUI ConfirmButtonTitle_TextMeshProUGUI { get; private set; }
        public GameObject CancelButton { get; private set; }
        public Button CancelButton_Button { get; private set; }
        public GameObject CancelButtonTitle { get; private set; }
        public TextMeshProUGUI CancelButtonTitle_TextMeshProUGUI { get; private set; }

        /// <summary>
        /// Passes this view and a new mediator to PureMVCUtil, which links them.
        /// </summary>
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_MessageTipMultiChoiceTypeMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// Paths are relative to this window's transform and must match the prefab hierarchy.
        /// Confirm and cancel share a parent node, and each label sits under its button. Every
        /// GetComponent call depends on the lookup just before it.
        /// </summary>
        protected override void InitFinder()
        {
            CloseButton = BaseView.FindObject("Close", transform);
            CloseButton_Button = CloseButton.GetComponent<Button>();
            Title = BaseView.FindObject("title", transform);
            Title_TextMeshProUGUI = Title.GetComponent<TextMeshProUGUI>();
            ConfirmButton = BaseView.FindObject("双按钮/确定按钮", transform);
            ConfirmButton_Button = ConfirmButton.GetComponent<Button>();
            ConfirmButtonTitle = BaseView.FindObject("双按钮/确定按钮/btn_title", transform);
            ConfirmButtonTitle_TextMeshProUGUI = ConfirmButtonTitle.GetComponent<TextMeshProUGUI>();
            CancelButton = BaseView.FindObject("双按钮/取消按钮", transform);
            CancelButton_Button = CancelButton.GetComponent<Button>();
            // The cancel label is cached here, but its mediator never sets its text, so the
            // prefab's own text is what shows.
            CancelButtonTitle = BaseView.FindObject("双按钮/取消按钮/btn_title", transform);
            CancelButtonTitle_TextMeshProUGUI = CancelButtonTitle.GetComponent<TextMeshProUGUI>();
        }

    }
}
