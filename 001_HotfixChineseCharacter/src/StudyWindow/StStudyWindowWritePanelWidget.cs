/*
 * Sends the next-step notification for StudyStep.练习 after the base writing panel finishes a
 * character.
 */
using DG.Tweening;
using static Hotfix.AppCore;
using UnityEngine;
using TMPro;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.StudyWindow;

namespace Hotfix.ChineseCharacter.StudyWindow
{
	public class StStudyWindowWritePanelWidget: StudyWindowWritePanelWidget
    {
        protected StStudyWindowWritePanelWidget(Transform transform) : base(transform)
        {
        }

        protected override void WriteWordFinish()
        {
            base.WriteWordFinish();
            AppCore.Facade.SendNotification("studywindowcmds_next_step", StudyStep.练习);
        }
    }
}
