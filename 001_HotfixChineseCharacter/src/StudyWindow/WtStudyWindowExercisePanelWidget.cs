/*
 * Adds a one-shot report to the exercise panel. SendSharjaOver passes sharjaFinishIndex to
 * SharjahEventProxy.SendChinesetableChineseOver for StudyType.巩固练习 at most once, until ResetSharja
 * clears the flag. RefreshPanel clears both fields after the base refresh for each new word.
 */
using Babybus;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StudyWindow
{
    public class WtStudyWindowExercisePanelWidget : StudyWindowExercisePanelWidget
    {
        public int sharjaFinishIndex = 0;
        public bool hasSendSharja = false;
        
        protected WtStudyWindowExercisePanelWidget(Transform transform) : base(transform)
        {
        }

        public override void RefreshPanel(string word)
        {
            base.RefreshPanel(word);
            ResetSharja();
        }

        public void SendSharjaOver()
        {
            if (hasSendSharja)
            {
                return;
            }
            
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendChinesetableChineseOver(StudyType.巩固练习, sharjaFinishIndex);
            hasSendSharja = true;
        }

        public void ResetSharja()
        {
            sharjaFinishIndex = 0;
            hasSendSharja = false;
        }
    }
}
