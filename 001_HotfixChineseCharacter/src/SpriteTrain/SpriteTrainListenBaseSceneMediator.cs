/*
 * Init plays the start-listen voice without awaiting it, shows the guide window and registers a
 * late-frame loop that runs word-audio and tip-audio updates until OnRemoved removes it. When the
 * voice finishes, the tip-audio flag and _isPlayingBeginVoice are cleared and
 * SpriteTrainCommonProxy.finishLoad is set. Wrong answers go through PlayErrorAudioFeedback, which
 * on the third error shows a click guide and holds the coroutine until CurLink leaves
 * WaitGuideComplete.
 */
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainListenBaseSceneMediator : SpriteTrainBaseSceneMediator
    {
        /// <summary>
        /// True from Init until the start voice's completion callback runs; protected so subclasses
        /// can check whether the opening voice is still playing.
        /// </summary>
        protected bool _isPlayingBeginVoice;
        /// <summary>
        /// Kept so OnRemoved can stop OnUpdate from running after the mediator is removed.
        /// </summary>
        private ITimeHandler _updateTimeHandler;
        private ITimeHandler _timeHandler;

        public SpriteTrainListenBaseSceneMediator(string mediatorName, object viewComponent = null) : base("Mediator", viewComponent)
        {
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            if (_updateTimeHandler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_updateTimeHandler);
            }
        }

        public override void Init()
        {
            base.Init();
            // Set before the voice starts; the voice's completion callback clears it together with
            // _isPlayingBeginVoice.
            _audioWidget.isPlayTipAudio = true;
            _isPlayingBeginVoice = true;
            PlayVoice();
            _updateTimeHandler = SGlobal.CurrentScene.Time.AddLateFrameLoop(SGlobal.CurrentScene, OnUpdate);
            AppCore.UI.ShowAsync(UIs.WndGuide);
        }

        private async UniTaskVoid PlayVoice()
        {
            await _audioWidget.PlayVoiceAsyncTask(_audioWidget.GetStartListenVoicePath(), 0.5f, () =>
            {
                _audioWidget.isPlayTipAudio = false;
                _isPlayingBeginVoice = false;
            });
            // Runs only after the voice task completes; a missing proxy is skipped.
            SpriteTrainCommonProxy spriteTrainCommonProxy = AppCore.Facade.GetProxy<SpriteTrainCommonProxy>("SpriteTrainCommonProxy");
            if (spriteTrainCommonProxy != null)
            {
                spriteTrainCommonProxy.finishLoad = true;
            }
        }

        private void OnUpdate(float time)
        {
            UpdateLoopPlayWordAudio();
            AutoPlayTipAudio();
        }

        protected override IEnumerator SelectedRight()
        {
            // Routes through SelectedRightStep so a subclass can override the step; a false
            // argument there skips the base right-answer sequence.
            yield return SelectedRightStep(true);
        }

        protected virtual IEnumerator SelectedRightStep(bool isRight)
        {
            if (isRight)
            {
                yield return base.SelectedRight();
            }
        }

        protected virtual IEnumerator PlayErrorAudioFeedback(Vector3 pos, System.Action waitGuideBeginCallback, bool isScenePosition = false)
        {
            // Waits one frame, then drops any pending _timeHandler timer so it cannot fire during
            // the feedback.
            yield return null;
            if (_timeHandler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_timeHandler);
            }

            _audioWidget.isPlayTipAudio = true;
            switch (_currentWrongCount)
            {
                case (int)WrongCountWithoutGuide.FIRST:
                case (int)WrongCountWithoutGuide.SECOND:
                    yield return _audioWidget.PlayListenErrorAudioFeedback(_currentWrongCount);
                    _audioWidget.isPlayTipAudio = false;
                    break;
                case (int)WrongCountWithGuide.THIRD:
                    // Set before the clip plays, so the loop below waits until other code moves
                    // CurLink off WaitGuideComplete.
                    CurLink = TrainingLinkType.WaitGuideComplete;
                    yield return _audioWidget.PlayListenErrorAudioFeedback(_currentWrongCount);
                    waitGuideBeginCallback?.Invoke();
                    // A scene position goes to the guide as given; otherwise a world point from
                    // the scene camera is projected to screen space and back into the UI camera's
                    // world space, with z forced to 0.
                    if (isScenePosition)
                    {
                        SendNotification("appcmd_show_click_guide", pos);
                    }
                    else
                    {
                        pos = lok.MainCamera_Camera.WorldToScreenPoint(pos);
                        pos = AppCore.UI.UICamera.ScreenToWorldPoint(pos);
                        pos.z = 0;
                        SendNotification("appcmd_show_click_guide", pos);
                    }

                    _audioWidget.isPlayTipAudio = false;
                    while (CurLink == TrainingLinkType.WaitGuideComplete)
                    {
                        yield return null;
                    }
                    SendNotification("appcmd_hide_click_guide");
                    break;
                default:
                    _audioWidget.isPlayTipAudio = false;
                    break;
            }
            // Runs after every branch, including the default for counts past the third.
            _audioWidget.playAudioLoopTime = 0;
        }
    }
}
