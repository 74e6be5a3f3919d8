using System.Collections.Generic;
using static Hotfix.AppCore;
using Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
#if UNITY_EDITOR
    [GenCode(false)]
#endif
    public class InteractionPremiumBaseWidget : TimelineAndInteractionBaseWidget
    {
        #region Member
        
        private List<string> _learnCharacters;
        
        public List<string> LearnCharacters { get =>  _learnCharacters ?? new List<string>(); set => _learnCharacters = value; }
        
        #endregion Member

        protected override void Init()
        {
            base.Init();
            Facade.SendNotification("scenecameracmds_enable_main_camera");
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            Facade.SendNotification("characterlearningpremiumcmds_show_character_progress_bar");
            Facade.SendNotification("scenecameracmds_cancel_follow_something");
            Facade.SendNotification("scenecameracmds_disable_prop_camera");
            Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            UI.Close(UIs.FrmScreenDownCheck); 
            UI.Close(UIs.WndPlayerInput);
        }

        public override void Finish()
        {
            base.Finish();
            if (LearnCharacters != null && LearnCharacters.Count > 0)
            {
                Facade.SendNotification("characterlearningpremiumcmds_add_exercise_count", LearnCharacters);
            }
            
            if (StepProxy.GetCurPrefabStepState() == StepState.练)
            {
                DravedexEventProxy.SendLearnStoryOver(PremiumProxy.CurLessonIndex, $"练习{StepProxy.exerciseNum:D2}", SharjahEventProxy.FinishInfo.完成);
            }
            else
            {
                DravedexEventProxy.SendLearnStoryOver(PremiumProxy.CurLessonIndex, $"互动{StepProxy.gameNum:D2}", SharjahEventProxy.FinishInfo.完成);
            }

            Facade.SendNotification("premiuminteractionbasecmds_interaction_or_timeline_complete", false);
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            
            if (StepProxy.GetCurPrefabStepState() == StepState.练)
            {
                DravedexEventProxy.SendLearnStoryOver(PremiumProxy.CurLessonIndex, $"练习{StepProxy.exerciseNum:D2}", SharjahEventProxy.FinishInfo.跳过);
            }
            else
            {
                DravedexEventProxy.SendLearnStoryOver(PremiumProxy.CurLessonIndex, $"互动{StepProxy.gameNum:D2}", SharjahEventProxy.FinishInfo.跳过);
            }
            
            Facade.SendNotification("premiuminteractionbasecmds_interaction_or_timeline_complete", true);
        }

        #region Component

        public Transform CameraPoint { get; private set; }
        public Transform GameMgr { get; private set; }
        #endregion Component

        #region Life


        
        
        
        protected InteractionPremiumBaseWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = FindObject("CameraPoint", transform).transform;
            GameMgr = FindObject("GameMgr", transform).transform;
        }

        #endregion Life
    }
}
