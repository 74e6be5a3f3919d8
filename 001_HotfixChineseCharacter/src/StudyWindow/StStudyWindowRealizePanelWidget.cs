/*
 * Chains the recognition panel's steps by sending a next-step notification when each base stage
 * finishes: video end leads to 词1, term one to 词2, term two to 句子, and the sentence to 写字按钮. The
 * three coroutine stages notify only if the panel is still active after the base stage, so a
 * hidden panel stops the chain.
 */
using System.Collections.Generic;
using DG.Tweening;
using static Hotfix.AppCore;
using UnityEngine;
using System.Collections;
using TMPro;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.StudyWindow
{
	public class StStudyWindowRealizePanelWidget: StudyWindowRealizePanelWidget
    {
        protected StStudyWindowRealizePanelWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Set after base.Initialize so it overrides whatever the base panel set.
            _isAutoPlayAfterAni = false;
        }

        protected override void OnVideoPlayEnd(bool isWrong)
        {
            base.OnVideoPlayEnd(isWrong);
            AppCore.Facade.SendNotification("studywindowcmds_next_step", StudyStep.词1);
        }

        protected override IEnumerator PlayTerm1(bool isWait)
        {
            yield return base.PlayTerm1(isWait);
            // Skipped when the panel was hidden during playback.
            if (!gameObject.activeSelf)
                yield break;
            AppCore.Facade.SendNotification("studywindowcmds_next_step", StudyStep.词2);
        }

        protected override IEnumerator PlayTerm2()
        {
            yield return base.PlayTerm2();
            if (!gameObject.activeSelf)
                yield break;
            AppCore.Facade.SendNotification("studywindowcmds_next_step", StudyStep.句子);
        }

        protected override IEnumerator PlaySentence()
        {
            yield return base.PlaySentence();
            if (!gameObject.activeSelf)
                yield break;
            AppCore.Facade.SendNotification("studywindowcmds_next_step", StudyStep.写字按钮);
        }
    }
}
