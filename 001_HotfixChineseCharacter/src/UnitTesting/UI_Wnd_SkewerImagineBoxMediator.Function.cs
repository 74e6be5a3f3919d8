/*
 * Holds the timed audio and visual feedback shared by the question boxes. PlayTitleVoice chains
 * three voices on a cancellable token, PlaySpeakerAnimation blinks the two speaker-wave objects of
 * the open box while the current clip plays, and ShowFinishTerm swaps the pinyin-marked text for
 * the plain term. They read the _currentSpeakerObjs, _currentAudioClip, _currentText and
 * _currentTerm that the Show…Box loaders set.
 */
#region

using System;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Hotfix.ChineseCharacter.UnitTesting
{
    // 规则功能代码
    public partial class UI_Wnd_SkewerImagineBoxMediator : ViewMediator
    {
        /// <summary>
        /// Stops the guide tips and all sound and voice, then plays a fixed voice, the current clip
        /// and a second fixed voice in turn, each await lasting that clip's length. The guide tips
        /// come back only after the last one. With no current clip the middle wait is zero.
        /// </summary>
        private async void PlayTitleVoice()
        {
            SendNotification("unittestingskewercmds_stop_guide_tips", false);
            _audioIcon?.Stop();
            _audioIcon?.Play(2.5f);
            Audio.Sound.StopAll(false, true);
            Audio.Voice.StopAll(false, true);
            // Each run gets a fresh source from AppCore; the previous one is terminated first, the
            // same call HideBox makes when the box closes.
            _titleVoiceTokenSource?.Terminate();
            _titleVoiceTokenSource = null;
            _titleVoiceTokenSource = AppCore.CreateTokenSource();
            await UniTask.Delay(
                TimeSpan.FromSeconds(
                    Audio.Voice.Play("unittestingcommon.seg/audio/voice/vboss01028.ogg")
                        .Length), cancellationToken: _titleVoiceTokenSource.Token);

            //动作1
            var voiceLength = 0f;
            if (_currentAudioClip != null)
                voiceLength = Audio.CharacterVoice.Play(_currentAudioClip.name, _currentAudioClip).Length;
            await UniTask.Delay(TimeSpan.FromSeconds(voiceLength),
                cancellationToken: _titleVoiceTokenSource.Token);

            //动作2
            await UniTask.Delay(TimeSpan.FromSeconds(
                    Audio.Voice.Play("unittestingcommon.seg/audio/voice/vboss01029.ogg")
                        .Length),
                cancellationToken: _titleVoiceTokenSource
                    .Token);
            SendNotification("unittestingskewercmds_stop_guide_tips", true);
        }

        private float PlaySpeakerAnimation()
        {
            _speakerSeq?.Kill();
            SendNotification("unittestingskewercmds_stop_guide_tips", false);
            // With no view left the blink is skipped and 0 is returned, which PlayerCheck then
            // uses as a zero-length interval.
            if (_view == null || _view.gameObject == null)
                return 0;
            _speakerSeq = DOTween.Sequence();
            //动作1
            _speakerSeq.SetLink(_view.gameObject).AppendCallback(() =>
                    {
                        if (_currentSpeakerObjs == null)
                            return;
                        if (_currentSpeakerObjs[0] != null)
                            _currentSpeakerObjs[0].SetActive(false);
                        if (_currentSpeakerObjs[1] != null)
                            _currentSpeakerObjs[1].SetActive(false);
                    })
                    .AppendInterval(0.2f)
                    .AppendCallback(() =>
                    {
                        if (_currentSpeakerObjs != null && _currentSpeakerObjs[0] != null)
                            _currentSpeakerObjs[0].SetActive(true);
                    })
                    .AppendInterval(0.2f)
                    .AppendCallback(() =>
                    {
                        if (_currentSpeakerObjs != null && _currentSpeakerObjs[1] != null)
                            _currentSpeakerObjs[1].SetActive(true);
                    })
                    .AppendInterval(0.2f)
                    .AppendCallback(() =>
                    {
                        if (_currentSpeakerObjs == null)
                            return;
                        if (_currentSpeakerObjs[0] != null)
                            _currentSpeakerObjs[0].SetActive(false);
                        if (_currentSpeakerObjs[1] != null)
                            _currentSpeakerObjs[1].SetActive(false);
                    })
                    .AppendInterval(0.2f)
                    .AppendCallback(() =>
                    {
                        if (_currentSpeakerObjs == null)
                            return;
                        if (_currentSpeakerObjs[0] != null)
                            _currentSpeakerObjs[0].SetActive(true);
                        if (_currentSpeakerObjs[1] != null)
                            _currentSpeakerObjs[1].SetActive(true);
                    })
                ;
            // The blink runs on its own; the value returned is the clip length from
            // ClickPlayVoice, not the 0.8 s of the blink.
            return ClickPlayVoice();
        }

        private void ShowFinishTerm()
        {
            _starAnimationWidget?.SetActiveFalse();
            // Nothing is written when no text or term is set, as after HideBox clears both.
            if (_currentText != null && _currentTerm != string.Empty && _currentTerm != null)
                _currentText.text = _currentTerm;
        }
    }
}
