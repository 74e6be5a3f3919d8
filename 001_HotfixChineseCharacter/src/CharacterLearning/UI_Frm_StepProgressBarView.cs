/*
 * Holds the scene references for the step progress bar prefab. InitFinder looks up the bar, plus
 * the two bubbles and their buttons under SafeArea; it activates SafeArea and hides both bubbles
 * so they start invisible. InitMediator attaches a UI_Frm_StepProgressBarMediator that reads these
 * properties.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class UI_Frm_StepProgressBarView : WindowView
    {


        public const string AB = "characterlearningmanager.seg/prefab/ui_frm_stepprogressbar.prefab";
        public RectTransform Bar { get; private set; }
        public GameObject InfoBubble { get; private set; }
        public Button InfoBubble_Button { get; private set; }
        public GameObject PermissionBubble { get; private set; }
        public Button PermissionBubble_Button { get; private set; }

        protected override void InitMediator()
        {
            // The mediator receives this view and casts it back to reach Bar and the bubbles.
            UI_Frm_StepProgressBarMediator mediator = new UI_Frm_StepProgressBarMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Bar = BaseView.FindObject("Bar", transform).GetComponent<RectTransform>();

            BaseView.FindObject("SafeArea", transform).SetActive(true);

            PermissionBubble = BaseView.FindObject("SafeArea/PermissionBubble", transform);
            PermissionBubble.SetActive(false);
            PermissionBubble_Button = PermissionBubble.GetComponent<Button>();

            InfoBubble = BaseView.FindObject("SafeArea/InfoBubble", transform);
            InfoBubble.SetActive(false);
            InfoBubble_Button = InfoBubble.GetComponent<Button>();
        }
    }
}
