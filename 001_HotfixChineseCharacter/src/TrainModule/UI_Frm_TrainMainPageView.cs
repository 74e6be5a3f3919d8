/*
 * View for the train main page. InitFinder looks up the exercise button, AR entrance, self-part
 * and stage-part objects by path under this transform, and InitMediator creates the page mediator
 * and registers it through PureMVCUtil.
 */
using App.Main;
using Babybus.Evo.RemoteControl;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class UI_Frm_TrainMainPageView : WindowView
    {
        public const string AB= "trainmodule.seg/prefab/ui_frm_trainmainpage.prefab";
        
        public Button Exrecise_Button { get; private set; }
        public GameObject AREntrance { get; private set;} 
        public GameObject SelfPart { get; private set;}
        public GameObject StagePart { get; private set;}
        protected override void InitMediator()
        {
            UI_Frm_TrainMainPageMediator mediator = new UI_Frm_TrainMainPageMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
        
        protected override void InitFinder()
        {
            // Paths are relative to the prefab root and must match its hierarchy; the exercise
            // button also needs a Button component.
            this.Exrecise_Button = BaseView.FindObject("SafeArea/练习库Button",this.transform).GetComponent<Button>();
            this.SelfPart = BaseView.FindObject("自选复习",this.transform);
            this.StagePart = BaseView.FindObject("阶段复习", this.transform);
            this.AREntrance = BaseView.FindObject("SafeArea/AREntrance", this.transform);
        }
    }
}
