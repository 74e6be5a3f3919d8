/*
 * Tracks progress on the realize panel and reports it once through SharjahEventProxy as
 * StudyType.认识汉字. sharjaFinishIndex goes from 0 to 1 on the first tap of any play, term, sentence
 * or word button. It becomes 2 when a sentence, term or video finishes. hasSendSharja lets
 * SendSharjaOver send only the first report. For example, tapping Term1 sets the value to 1. If
 * PlayTerm1 then ends with the panel still active, the value becomes 2 and is sent. Switching tabs
 * before that point sends 1 instead.
 */
using System.Collections;
using Babybus;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StudyWindow
{
    public class WtStudyWindowRealizePanelWidget : StudyWindowRealizePanelWidget
    {
        public int sharjaFinishIndex = 0;
        public bool hasSendSharja = false;
        
        protected WtStudyWindowRealizePanelWidget(Transform transform) : base(transform)
        {
        }

        public override void RefreshPanel(string word)
        {
            // The reset runs before the base refresh, so the new word starts from 0 and can be
            // reported again.
            ResetSharja();
            base.RefreshPanel(word);
        }

        # region 播放朗读

        protected override IEnumerator PlaySentence()
        {
            yield return base.PlaySentence();
            // If the panel was hidden while the audio played, neither the value nor the report
            // changes.
            if (!gameObject.activeSelf)
            {
                yield break;
            }
            sharjaFinishIndex = 2;
            SendSharjaOver();
        }

        protected override IEnumerator PlayTerm1(bool isWait)
        {
            yield return base.PlayTerm1(isWait);
            if (!gameObject.activeSelf)
            {
                yield break;
            }
            sharjaFinishIndex = 2;
            SendSharjaOver();
        }

        protected override IEnumerator PlayTerm2()
        {
            yield return base.PlayTerm2();
            if (!gameObject.activeSelf)
            {
                yield break;
            }
            sharjaFinishIndex = 2;
            SendSharjaOver();
        }

        /// <summary>
        /// The end of the video counts as completion whatever the panel's active state.
        /// </summary>
        protected override void OnVideoPlayEnd(bool isWrong)
        {
            base.OnVideoPlayEnd(isWrong);
            sharjaFinishIndex = 2;
            SendSharjaOver();
        }

        public override void OnClickPlayButton()
        {
            // Only the first tap moves the value from 0 to 1; later taps never lower a 2.
            if (sharjaFinishIndex == 0)
            {
                sharjaFinishIndex = 1;
            }
            
            base.OnClickPlayButton();
        }

        public override void OnClickTerm1Button()
        {
            if (sharjaFinishIndex == 0)
            {
                sharjaFinishIndex = 1;
            }
            
            base.OnClickTerm1Button();
        }

        public override void OnClickTerm2Button()
        {
            if (sharjaFinishIndex == 0)
            {
                sharjaFinishIndex = 1;
            }
            
            base.OnClickTerm2Button();
        }

        public override void OnClickSentencePlayButton()
        {
            if (sharjaFinishIndex == 0)
            {
                sharjaFinishIndex = 1;
            }
            
            base.OnClickSentencePlayButton();
        }

        public override void OnClickWordButton()
        {
            if (sharjaFinishIndex == 0)
            {
                sharjaFinishIndex = 1;
            }
            
            base.OnClickWordButton();
        }
        #endregion

        public void SendSharjaOver()
        {
            if (hasSendSharja)
            {
                return;
            }
            
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendChinesetableChineseOver(StudyType.认识汉字, sharjaFinishIndex);
            hasSendSharja = true;
        }

        public void ResetSharja()
        {
            sharjaFinishIndex = 0;
            hasSendSharja = false;
        }
    }
}
