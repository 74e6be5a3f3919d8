/*
 * Starts the star-jump animation on the 选字填句 sentence when that question type is current, creating
 * the StarAnimationWidget on first use. It reads _originSentenceText and
 * _loadSentenceVoiceInfoArgs, which ShowSentenceVoiceBox fills, so it only works after that load;
 * ClickPlayVoice calls it whenever it plays the current clip.
 */
#region

using Hotfix.ChineseCharacter.UnitExam;
using Hotfix.ChineseCharacter.UnitTesting.Args;
using Cysharp.Threading.Tasks;
using App.Main;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public partial class UI_Wnd_SkewerImagineBoxMediator : ViewMediator
    {
        private void TryPlaySentenceStarJump()
        {
            if (_proxy == null || _proxy.GetCurrentQuestionTypes() != AnswerQuestionType.选字填句)
                return;
            if (_starAnimationWidget == null)
            {
                var topRoot = _view.transform.Find("选字填句/背景/背景图/题目");
                _starAnimationWidget = AddWidget<StarAnimationWidget>(topRoot.Find("跟读星星/跟读星星"));
            }

            // A jump already in progress is left running rather than restarted.
            if (_starAnimationWidget.IsPlayingStarJump)
                return;
            _starAnimationWidget.PlayJump(_originSentenceText, _loadSentenceVoiceInfoArgs).Forget();
        }
    }
}
