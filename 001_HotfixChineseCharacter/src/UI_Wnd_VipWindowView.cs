/*
 * View for the VIP window that holds the prefab's asset path and looks up the window's panels,
 * buttons and images by child path, attaching a video widget through its mediator.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
	public class UI_Wnd_VipWindowView : WindowView 
	{
        /// <summary>
        /// Asset path of this window's prefab.
        /// </summary>
        public const string AB = "comaddition.seg/prefab/ui_wnd_vipwindow.prefab";

        public Button MaskButton { get; private set; }


        public Button CloseButton { get; private set; }


        public Button BuyButton { get; private set; }


        public GameObject BuyScale { get; private set; }


        public Button NorLoginBtn { get; private set; }


        public GameObject Default { get; private set; }


        public GameObject ConfigSet { get; private set; }


        public Image ConfigSet_Image { get; private set; }
        public Image ConfigPageImage { get; private set; }


        public Button ConfigBuyButton { get; private set; }


        public GameObject ConfigScale { get; private set; }


        public Button DefaultButton { get; private set; }


        public Button ConfigSetButton { get; private set; }
        
        public VideoPopWidget VideoPopWidget { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_VipWindowMediator(this);
            // The video widget is added to the mediator before PureMVCUtil registers the mediator
            // with this view.
            VideoPopWidget = mediator.AddWidget<VideoPopWidget>(FindObject("VideoPop", transform).transform);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Default = FindObject("Default", transform);
            ConfigSet = FindObject("ConfigSet", transform);
            // Needs ConfigSet to be found first; DefaultButton and ConfigSetButton below depend on
            // Default and ConfigSet in the same way.
            ConfigSet_Image = ConfigSet.GetComponent<Image>();
            // The mask button is the Button on the "Back" object.
            MaskButton = FindObject("Back", transform).GetComponent<Button>();
            CloseButton = FindObject("SafeArea/关闭", transform).GetComponent<Button>();
            NorLoginBtn = FindObject("SafeArea/登录", transform).GetComponent<Button>();
            // Each panel has its own buy button nested inside a scaling parent, and that parent is
            // kept separately as BuyScale or ConfigScale.
            BuyButton = FindObject("Default/立即购买缩放/立即购买", transform).GetComponent<Button>();
            BuyScale = FindObject("Default/立即购买缩放", transform);
            ConfigBuyButton = FindObject("ConfigSet/立即购买缩放/立即购买", transform).GetComponent<Button>();
            ConfigScale = FindObject("ConfigSet/立即购买缩放", transform);
            ConfigPageImage = FindObject("ConfigSet/Page", transform).GetComponent<Image>();
            // Default and ConfigSet each act as a button as well as a container for their buy
            // controls.
            DefaultButton = Default.GetComponent<Button>();
            ConfigSetButton = ConfigSet.GetComponent<Button>();
        }
    }
}
