/*
 * Finds the progress window's elements by path under its root and creates the window's mediator.
 * The mediator reads these properties when it builds its pip array, gets the panel depth and shows
 * the screen effect.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x524d
{
    using UnityEngine.UI;
    using UnityEngine;

    /// <summary>
    /// UI_Wnd_0x524d的界面元素查找类
    /// </summary>
    public class UI_Wnd_0x524dProgressView : WindowView
    {
        /// <summary>
        /// Asset path of this window's prefab.
        /// </summary>
        public new const string AB = "z_0x524d.seg/prefab/ui_wnd_0x524dprogress.prefab";

        public GameObject Progress { get; private set; }

        public GameObject Image { get; private set; }

        public Image Image_Image { get; private set; }

        public GameObject Image__1 { get; private set; }

        public Image Image__1_Image { get; private set; }

        public GameObject Image__2 { get; private set; }

        public Image Image__2_Image { get; private set; }

        public GameObject Image__3 { get; private set; }

        public Image Image__3_Image { get; private set; }

        public GameObject Image__4 { get; private set; }

        public Image Image__4_Image { get; private set; }

        public GameObject Za_xue_qiu_ping_mu_xiao_guo { get; private set; }

        protected override void InitMediator()
        {
            // The mediator gets this view as its view component and casts it back to read the
            // properties below.
            UI_Wnd_0x524dProgressMediator mediator = new UI_Wnd_0x524dProgressMediator(this);

            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            var root = transform;

            Progress = FindObject("Progress", root);
            // The five pips are siblings under the same parent and fill indexes 0 to 4 of the
            // mediator's array in this order.
            Image = FindObject("Progress/底/Image", root);
            Image_Image = Image.GetComponent<Image>();
            Image__1 = FindObject("Progress/底/Image (1)", root);
            Image__1_Image = Image__1.GetComponent<Image>();
            Image__2 = FindObject("Progress/底/Image (2)", root);
            Image__2_Image = Image__2.GetComponent<Image>();
            Image__3 = FindObject("Progress/底/Image (3)", root);
            Image__3_Image = Image__3.GetComponent<Image>();
            Image__4 = FindObject("Progress/底/Image (4)", root);
            Image__4_Image = Image__4.GetComponent<Image>();
            // The effect object is looked up directly under the root, outside Progress, so scaling
            // the panel does not affect it.
            Za_xue_qiu_ping_mu_xiao_guo = FindObject("砸雪球屏幕效果", root);
        }
    }
}
