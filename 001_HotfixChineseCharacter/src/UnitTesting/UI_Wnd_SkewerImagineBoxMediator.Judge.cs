/*
 * Opens and closes a single question box and gates the feedback played when the player taps it.
 * ShowBox resets the clip and the box scale, registers the question type with the proxy and hands
 * off to the loader for that type. PlayerCheck plays one feedback run at a time, guarded by
 * _isPlaySound and _isFeedkBack. HideBox clears the per-question state and scales the box away.
 */
#region

using System;
using Babybus.Evo.Gestures;
using Babybus.Uno;
using Hotfix.ChineseCharacter.UnitTesting.Args;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

#endregion

namespace Hotfix.ChineseCharacter.UnitTesting
{
    //界面装饰流程
    public partial class UI_Wnd_SkewerImagineBoxMediator : ViewMediator
    {
        private void ShowBox(Action callback)
        {
            _characterAudioClip = null;
            // The previous box has its tweens killed and is snapped to zero scale, so the next
            // question does not start from a half-finished scale tween.
            if (_currentBox != null)
            {
                _currentBox.DOKill();
                _currentBox.localScale = Vector3.zero;
            }
            AnswerQuestionType questType = _proxy.GetCurrentQuestionTypes();
            
            _proxy.UnitTestMainReviewEnter(questType);
            _proxy.SetCurrentQuest(questType);
            switch (questType)
            {
                case AnswerQuestionType.听音辨字:
                    ShowCharacterBox(callback);
                    break;
                case AnswerQuestionType.看图识字:
                    ShowImageBox(callback);
                    break;
                case AnswerQuestionType.听音组词:
                    ShowTermVoiceBox(callback);
                    break;
                case AnswerQuestionType.看图填词:
                    ShowLookAndFillBox(callback);
                    break;
                case AnswerQuestionType.听音填词:
                    ShowListenAndFillBox(callback);
                    break;
                case AnswerQuestionType.听音辫字判断:
                    ShowListenAndJudgeBox(callback);
                    break;
                case AnswerQuestionType.选字填句:
                    ShowSentenceVoiceBox(callback).Forget();
                    break;
                // These types have no loader here, so no box opens and callback is not invoked.
                case AnswerQuestionType.其他:
                case AnswerQuestionType.象形字:
                case AnswerQuestionType.看图选词:
                case AnswerQuestionType.听音选词:
                    break;
            }
        }

        #region 玩家正确动作触发

        private void PlayerCheck(AnswerQuestionType type)
        {
            // Ignored while a feedback run is still playing or after the answer state was set;
            // HideBox clears both flags.
            if (_isPlaySound || _isFeedkBack)
                return;
            _isPlaySound = true;
            switch (type)
            {
                case AnswerQuestionType.听音辨字:
                case AnswerQuestionType.听音组词:
                case AnswerQuestionType.听音填词:
                case AnswerQuestionType.选字填句:
                {
                    var seq = DOTween.Sequence();
                    // The interval is the clip length returned by PlaySpeakerAnimation (0.5 s
                    // without a clip), so _isPlaySound clears and the guide tips resume when the
                    // voice ends. SetLink ties the sequence to the view object.
                    seq.AppendInterval(PlaySpeakerAnimation())
                        .AppendCallback(() =>
                        {
                            _isPlaySound = false;
                            SendNotification("unittestingskewercmds_stop_guide_tips", true);
                        })
                        .SetLink(_view.gameObject);
                    break;
                }
                case AnswerQuestionType.看图识字:
                case AnswerQuestionType.看图填词:
                {
                    SendNotification("unittestingskewercmds_stop_guide_tips", false);
                    var seq = DOTween.Sequence();
                    seq.AppendInterval(ClickPlayVoice())
                        .AppendCallback(() =>
                        {
                            _isPlaySound = false;
                            SendNotification("unittestingskewercmds_stop_guide_tips", true);
                        })
                        .SetLink(_view.gameObject);
                    break;
                }
                // Here the flag clears after a fixed 2.5 s, the same length given to the audio
                // icon in PlayTitleVoice, not after the whole three-voice chain.
                case AnswerQuestionType.听音辫字判断:
                {
                    PlayTitleVoice();
                    var seq = DOTween.Sequence();
                    seq.AppendInterval(2.5f)
                        .AppendCallback(() =>
                        {
                            _isPlaySound = false;
                            SendNotification("unittestingskewercmds_stop_guide_tips", true);
                        })
                        .SetLink(_view.gameObject);
                    break;
                }
            }
        }
    
        #endregion

        #region 关闭单题

        /// <summary>
        /// Expects a box opened by ShowBox, since _currentBox is used without a null check.
        /// </summary>
        private void HideBox(bool isPlayAudio = true)
        {
            var currentBox = _currentBox;
            _isFeedkBack = false;
            currentBox.DOKill();
            _currentTerm = string.Empty;
            _currentText = null;
            _titleVoiceTokenSource?.Terminate();
            _titleVoiceTokenSource = null;
            _audioIcon?.Stop();
            // Turning off raycasts stops taps on the closing box during its 0.5 s scale-out.
            _showBoxImage.raycastTarget = false;
            _isPlaySound = false;

            currentBox.DOScale(Vector3.zero, 0.5f).SetLink(currentBox.gameObject);
            // With isPlayAudio the current clip replays once more, except for 听音辫字判断 questions.
            if (isPlayAudio)
            {
                if (_proxy.GetCurrentQuest() == AnswerQuestionType.听音辫字判断)
                    return;
                ClickPlayVoice();
            }
        }

        #endregion
        
    }
}
