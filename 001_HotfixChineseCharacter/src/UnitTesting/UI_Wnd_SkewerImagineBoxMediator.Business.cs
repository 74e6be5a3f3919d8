/*
 * Plays the voices that answer prompts and taps: the current clip, the character clip, and the
 * reply after a judge answer. ClickPlayVoice and PlayCharacterVoice return the clip length in
 * seconds, or 0.5 when no clip is loaded, so callers can use the result directly as a DOTween
 * interval. DoTips routes hint requests either to PlayerCheck or straight to ClickPlayVoice.
 */
#region

using System;
using Hotfix.ChineseCharacter.Table;
using Hotfix.ChineseCharacter.UnitTesting.Args;
using Cysharp.Threading.Tasks;
using App.Main;
using static Hotfix.Audio;
using Babybus.Uno;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Aud;
using Random = UnityEngine.Random;

#endregion

namespace Hotfix.ChineseCharacter.UnitTesting
{
    // 业务逻辑
    public partial class UI_Wnd_SkewerImagineBoxMediator : ViewMediator
    {
        private void PlayJudgeAnswerCallBack()
        {
            // When the character the player read matches the current word, the current clip
            // replays at once. Otherwise a fixed voice plays first. After that voice's length,
            // _currentAudioClip is replaced by _characterAudioClip, so later replays also use that
            // clip.
            if (_readCharacter.Equals(_proxy.GetCurrentWord()))
                ClickPlayVoice();
            else
            {
                var seq = DOTween.Sequence();
                seq.AppendInterval(Audio.CharacterVoice
                    .Play("unittestingcommon.seg/audio/voice/vfx08019.ogg")
                    .Length)
                    .AppendCallback(() =>
                    {
                        _currentAudioClip = _characterAudioClip;
                        ClickPlayVoice();
                    })
                    .SetLink(_view.gameObject);
            }
        }

        private float ClickPlayVoice()
        {
            if (_currentAudioClip != null)
            {
                TryPlaySentenceStarJump();
                return Audio.CharacterVoice.Play(_currentAudioClip.name, _currentAudioClip)
                    .Length;
            }

            return 0.5f;
        }

        // 返回值表示音频时长 单位 秒
        private float PlayCharacterVoice()
        {
            if (_characterAudioClip != null)
                return Audio.CharacterVoice.Play(_characterAudioClip.name, _characterAudioClip)
                    .Length;

            return 0.5f;
        }

        private void DoTips()
        {
            switch (_proxy.GetCurrentQuestionTypes())
            {
                case AnswerQuestionType.听音辨字:
                case AnswerQuestionType.听音组词:
                case AnswerQuestionType.听音辫字判断:
                case AnswerQuestionType.看图填词:
                case AnswerQuestionType.听音填词:
                    // These five types go through PlayerCheck, which honours the _isPlaySound and
                    // _isFeedkBack gates; every other type plays the current clip directly with no
                    // gating.
                    PlayerCheck(_proxy.GetCurrentQuestionTypes());
                    break;
                default:
                    ClickPlayVoice();
                    break;
            }
        }
    }
}
