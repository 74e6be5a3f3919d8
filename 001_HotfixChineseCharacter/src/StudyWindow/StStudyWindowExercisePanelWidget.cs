/*
 * Limits the exercise panel to three questions: each question start raises _count, and the call
 * after the third sends the next-step notification instead of a new question. While _count is at
 * three, per-frame updates from the base panel stop.
 */
using DG.Tweening;
using static Hotfix.AppCore;
using UnityEngine;
using TMPro;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using UnityEngine.UI;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.StudyWindow
{
	public class StStudyWindowExercisePanelWidget: StudyWindowExercisePanelWidget
    {
        private int _count;
        protected StStudyWindowExercisePanelWidget(Transform transform) : base(transform)
        {
        }

        public override void OnShow()
        {
            // Reset before the base panel shows, so each showing allows three questions again.
            _count = 0;
            base.OnShow();
        }

        protected override void StartNextQuestion()
        {
            // With _count at 0, 1 and 2 a question starts; the fourth call sees 3 and reports
            // StudyStep.下一个.
            if (_count >= 3)
            {
                AppCore.Facade.SendNotification("studywindowcmds_next_step", StudyStep.下一个);
                return;
            }

            _count++;
            base.StartNextQuestion();
        }

        protected override void OnUpdate(float time)
        {
            if (_count >= 3)
                return;
            base.OnUpdate(time);
        }
    }
}
