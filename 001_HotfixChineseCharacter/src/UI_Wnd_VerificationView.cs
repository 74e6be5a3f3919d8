/*
 * Window view for the verification gate. InitFinder finds the activity area, the content block,
 * the verification container and the debug skip button. InitMediator creates the mediator,
 * attaches a VerificationWidget to the verification container through it, and then registers the
 * pair.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_VerificationView : WindowView
    {
        /// <summary>
        /// Asset path of the window's prefab.
        /// </summary>
        public const string AB = "_com/prefab/ui_wnd_verification.prefab";
        /// <summary>
        /// 活动配置区
        /// </summary>
        public GameObject ActivityObj { get; private set; }
        /// <summary>
        /// Content
        /// </summary>
        public GameObject Content { get; private set; }
        /// <summary>
        /// Content_RectTransform
        /// </summary>
        public RectTransform Content_RectTransform { get; private set; }
        /// <summary>
        /// Verification
        /// </summary>
        public GameObject Verification { get; private set; }
        /// <summary>
        /// Verification_Widget
        /// </summary>
        public VerificationWidget Verification_Widget { get; private set; }
        /// <summary>
        /// Skip
        /// </summary>
        public GameObject Skip { get; private set; }
        /// <summary>
        /// Skip_Button
        /// </summary>
        public Button Skip_Button { get; private set; }
        protected override void InitMediator()
        {
            UI_Wnd_VerificationMediator mediator = new UI_Wnd_VerificationMediator(this);
            // This reads Verification, which InitFinder sets, so the finder must have run before
            // this. The widget is assigned before the mediator is registered, because the
            // mediator's OnRegistered sets its callbacks.
            this.Verification_Widget = mediator.AddWidget<VerificationWidget>(Verification.transform);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // The activity area's non-ASCII name must match the prefab exactly. Verification and
            // Skip are looked up under Content, whose position the mediator shifts.
            this.ActivityObj = FindObject("活动配置区", transform);
            this.Content = FindObject("Content", transform);
            this.Content_RectTransform = this.Content.GetComponent<RectTransform>();
            this.Verification = FindObject("Content/Verification", transform);
            this.Skip = FindObject("Content/Skip", transform);
            this.Skip_Button = this.Skip.GetComponent<Button>();
        }
    }
}
