/*
 * Wires the auto-page prefab to UI_Frm_TrainAutoPageMediator. InitFinder looks up both panels, the
 * mask and the two title objects by path under this view, and InitMediator creates the mediator
 * with this view as its component.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public partial class UI_Frm_TrainAutoPageView : WindowView
    {
        public const string AB = "trainmodule.seg/prefab/ui_frm_trainautopage.prefab";
        
        public Transform QuestionPanel_Transform { get; private set; }
        public Transform WordPanel_Transform { get; private set; }
        public GameObject Mask { get; private set; }
        public GameObject TitleObj { get; private set; }
        public GameObject TitleSelectedObj { get; private set; }


        protected override void InitMediator()
        {
            var mediator = new UI_Frm_TrainAutoPageMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
        protected override void InitFinder()
        {
            // Paths are relative to this transform; the mediator reads these panels in
            // OnInitWidget and during its tweens.
            QuestionPanel_Transform =  FindObject("内容/选题型", this.transform).transform;
            WordPanel_Transform = FindObject("内容/选汉字", this.transform).transform;
            Mask = FindObject("内容/间隔", this.transform);
            TitleObj = FindObject("标题", this.transform);
            TitleSelectedObj = FindObject("手动标题", this.transform);
        }
    }
}
