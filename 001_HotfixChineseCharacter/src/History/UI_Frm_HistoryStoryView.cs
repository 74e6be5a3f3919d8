/*
 * Unity window view for the history story. It builds its own mediator and looks up the play
 * button, the skip button and the end-effect object that the mediator controls.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_HistoryStoryView : WindowView
    {
        public const string AB = "historystory.seg/prefab/ui_frm_historystory.prefab";
        public Button Play_Button { get; private set; }
        public Button Skip_Button { get; private set; }
        public GameObject EndEffect { get; private set; }

        protected override void InitMediator()
        {
            //Init Hotfix UI_Frm_HistoryStoryMediator
            var mediator = new UI_Frm_HistoryStoryMediator(this);
            // The mediator's constructor casts this view, so it must be created here with the view
            // itself.
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    
        protected override void InitFinder()
        {
            // These paths must match the prefab's hierarchy.
            Play_Button = BaseView.FindObject("SafeArea1/右上角元素/PlayButton", transform).GetComponent<Button>();
            Skip_Button = BaseView.FindObject("SafeArea1/右上角元素/SkipButton", transform).GetComponent<Button>();
            EndEffect   = BaseView.FindObject("结算特效", transform);
        }
    }
}
