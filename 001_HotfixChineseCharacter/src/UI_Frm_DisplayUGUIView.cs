/*
 * Window view for the video surface. InitFinder finds the _DisplayUGUI child and its DisplayUGUI
 * component, which the mediator attaches to a MediaPlayer and fades in on start. InitMediator
 * creates and registers that mediator.
 */
using RenderHeads.Media.AVProVideo;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class UI_Frm_DisplayUGUIView : WindowView
    {
        public const string AB = "startvideo.seg/prefab/ui_frm_displayugui.prefab";

        public GameObject DisplayUGUI{get;private set;}
        public DisplayUGUI DisplayUGUI_DisplayUGUI{get;private set;}

        protected override void InitMediator()
        {
            UI_Frm_DisplayUGUIMediator mediator = new UI_Frm_DisplayUGUIMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
			DisplayUGUI = BaseView.FindObject("_DisplayUGUI",this.transform);
            DisplayUGUI_DisplayUGUI = DisplayUGUI.GetComponent<DisplayUGUI>();
		}
    }
}
