/*
 * Defines the window view loaded from the prefab at AB. It looks up three cake and three biscuit
 * dotted-line objects under SafeArea and keeps each one with its Image component. It creates and
 * registers the UI_Wnd_0x4e2dMediator that shows and hides those images.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e2d
{
    public class UI_Wnd_0x4e2dView : WindowView
    {
        /// <summary>
        /// Hides the base AB with the window prefab's asset path.
        /// </summary>
        public new const string AB = "z_0x4e2d.seg/prefab/ui_wnd_0x4e2d.prefab";

        #region View层控件

        public GameObject CakeLine0 { get; private set; }
        public Image CakeLine0_Image { get; private set; }
        public GameObject CakeLine1 { get; private set; }
        public Image CakeLine1_Image { get; private set; }
        public GameObject CakeLine2 { get; private set; }
        public Image CakeLine2_Image { get; private set; }
        public GameObject BiscuitLine0 { get; private set; }
        public Image BiscuitLine0_Image { get; private set; }
        public GameObject BiscuitLine1 { get; private set; }
        public Image BiscuitLine1_Image { get; private set; }
        public GameObject BiscuitLine2 { get; private set; }
        public Image BiscuitLine2_Image { get; private set; }

        #endregion

        #region 界面初始化

        protected override void InitMediator()
        {
            // The mediator receives this view and casts it back to UI_Wnd_0x4e2dView to reach the
            // line images.
            UI_Wnd_0x4e2dMediator Mediator = new UI_Wnd_0x4e2dMediator(this);
            PureMVCUtil.InitViewMediator(this, Mediator);
        }

        protected override void InitFinder()
        {
            CakeLine0 = FindObject("SafeArea/蛋糕虚线00", transform);
            CakeLine0_Image = CakeLine0.GetComponent<Image>();
            CakeLine1 = FindObject("SafeArea/蛋糕虚线01", transform);
            CakeLine1_Image = CakeLine1.GetComponent<Image>();
            CakeLine2 = FindObject("SafeArea/蛋糕虚线02", transform);
            CakeLine2_Image = CakeLine2.GetComponent<Image>();
            BiscuitLine0 = FindObject("SafeArea/饼干虚线", transform);
            BiscuitLine0_Image = BiscuitLine0.GetComponent<Image>();
            BiscuitLine1 = FindObject("SafeArea/饼干虚线 (1)", transform);
            BiscuitLine1_Image = BiscuitLine1.GetComponent<Image>();
            BiscuitLine2 = FindObject("SafeArea/饼干虚线 (2)", transform);
            BiscuitLine2_Image = BiscuitLine2.GetComponent<Image>();
        }

        #endregion
    }
}
