/*
 * View for the step progress bar prefab at AB. InitFinder finds Bar, the BgMask inside it, the
 * step strip under BgMask and the permission bubble under SafeArea, each with the component the
 * mediator drives. InitMediator creates the mediator and registers it through PureMVCUtil.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class UI_Wnd_StepProgressPremiumBarView : WindowView
    {
        /// <summary>
        /// 预制体
        /// </summary>
        public const string AB = "characterlearningpremiummanager.seg/prefab/ui_wnd_stepprogresspremiumbar.prefab";
        #region 控件
        /// <summary>
        /// 进度条
        /// </summary>
        public GameObject Bar { get; private set; }

        public RectTransform Bar_RectTransform { get; private set; }

        public GameObject BgMask { get; private set; }

        public Image BgMask_Image { get; private set; }

        public GameObject StepSlider { get; private set; }

        public RectTransform StepSlider_RectTransform { get; private set; }
        /// <summary>
        /// 操作提示
        /// </summary>
        public GameObject PermissionBubble { get; private set; }

        public Button PermissionBubble_Button { get; private set; }
        #endregion
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_StepProgressPremiumBarMediator(this);
            PureMVCUtil. InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Bar = BaseView.FindObject("Bar", transform);
            Bar_RectTransform = Bar.GetComponent<RectTransform>();
            BgMask = BaseView.FindObject("Bar/BgMask", transform);
            BgMask_Image = BgMask.GetComponent<Image>();
            // The strip is a child of BgMask under Bar, so moving Bar up or down carries the strip
            // with it.
            StepSlider = BaseView.FindObject("Bar/BgMask/字条", transform);
            StepSlider_RectTransform = StepSlider.GetComponent<RectTransform>();
            // The bubble sits under SafeArea rather than Bar, so Show and Hide tweens on Bar do
            // not move it.
            PermissionBubble = BaseView.FindObject("SafeArea/PermissionBubble", transform);
            PermissionBubble_Button = PermissionBubble.GetComponent<Button>();
        }
    }
}
