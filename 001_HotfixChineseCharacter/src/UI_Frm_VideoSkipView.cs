/*
 * Window view for the skip overlay. InitFinder looks up _Mask and SafaArea/SkipBtn under this
 * window and takes a Button from each. InitMediator creates and registers the mediator that wires
 * their clicks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Frm_VideoSkipView : WindowView
    {
        public const string AB = "startvideo.seg/prefab/ui_frm_videoskip.prefab";

        public GameObject Mask{get;private set;}
        public Button Mask_Button{get;private set;}
        public GameObject SkipBtn{get;private set;}
        public Button SkipBtn_Button{get;private set;}

        protected override void InitMediator()
        {
            UI_Frm_VideoSkipMediator mediator = new UI_Frm_VideoSkipMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
			Mask = BaseView.FindObject("_Mask",this.transform);
            Mask_Button = Mask.GetComponent<Button>();
			SkipBtn = BaseView.FindObject("SafaArea/SkipBtn",this.transform);
            SkipBtn_Button = SkipBtn.GetComponent<Button>();
		}
    }
}
