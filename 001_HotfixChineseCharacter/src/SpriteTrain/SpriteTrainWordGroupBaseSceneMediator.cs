/*
 * Base mediator for the word-group training scenes, built on the common sprite-train mediator.
 * Init starts the opening voice in the background and registers a late-frame loop that plays the
 * looping word audio and the automatic tip audio every frame. OnRemoved unregisters that loop.
 * When the opening voice finishes, the shared proxy's finishLoad flag is set. Wrong answers go
 * through PlayErrorAudioFeedback, and on the third miss it shows a click guide and waits until the
 * training link leaves its waiting state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.ScriptEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    //精灵学作词语的基类
    public class SpriteTrainWordGroupBaseSceneMediator : SpriteTrainBaseSceneMediator
    {
        /// <summary>
        /// Set true in Init and cleared only by the completion callback of the opening voice.
        /// </summary>
        protected bool _isPlayingBeginVoice;

        private ITimeHandler _updateTimeHandler;

        public SpriteTrainWordGroupBaseSceneMediator(string mediatorName, object viewComponent = null) : base("Mediator", viewComponent) { }

        protected override void OnRemoved()
        {
            base.OnRemoved();

            if (null != _updateTimeHandler)
            {
                SGlobal.CurrentScene.Time.Remove(_updateTimeHandler);
            }
        }

        public override void Init()
        {
            base.Init();

            // The tip flag is raised before the opening voice starts and stays true until the
            // callback in PlayVoice clears it.
            _audioWidget.isPlayTipAudio = true;
            _isPlayingBeginVoice = true;
            // Fire-and-forget, so Init carries on while the voice plays.
            PlayVoice().Forget();

            {
                // The handle is kept so that OnRemoved can take this loop out of the current
                // scene's timer.
                _updateTimeHandler = SGlobal.CurrentScene.Time.AddLateFrameLoop(SGlobal.CurrentScene, OnUpdate, true);
            }
            AppCore.UI.ShowAsync(UIs.WndGuide);

        }

        private async UniTaskVoid PlayVoice()
        {
            // The callback clears both flags. finishLoad on the proxy is set only after the
            // awaited voice task returns.
            await _audioWidget.PlayVoiceAsyncTask(_audioWidget.GetStartWordGroupVoicePath(), 0.5f, () =>
            {
                _audioWidget.isPlayTipAudio = false;
                _isPlayingBeginVoice = false;
            });
            SpriteTrainCommonProxy proxy = AppCore.Facade.GetProxy<SpriteTrainCommonProxy>(SpriteTrainCommonProxy.NAME);
            // The proxy lookup can come back null, and then no flag is set.
            if (proxy != null)
            {
                proxy.finishLoad = true;
            }
        }

        private void OnUpdate(float time)
        {
            UpdateLoopPlayWordAudio();
            AutoPlayTipAudio();
        }

        /// <summary>
        /// The base right-answer step goes through the virtual SelectedRightStep so that subclasses
        /// can change or skip it.
        /// </summary>
        protected override IEnumerator SelectedRight()
        {
            yield return SelectedRightStep();
        }

        /// <summary>
        /// With isRight false nothing runs and the coroutine ends at once. Only true hands over to
        /// the base SelectedRight.
        /// </summary>
        protected virtual IEnumerator SelectedRightStep(bool isRight = true)
        {
            if (isRight)
            {
                yield return base.SelectedRight();
            }
        }

        protected virtual IEnumerator PlayErrorAudioFeedback(Vector3 pos, Action waitGuideBeginCallback, bool isScenePosition = false)
        {
            // Waits one frame before any feedback starts.
            yield return null;
            _audioWidget.isPlayTipAudio = true;
            // Only counts 1, 2 and 3 have a case, and any other count plays no feedback.
            switch (_currentWrongCount)
            {
                case 1:
                case 2:
                {
                    yield return _audioWidget.PlayWordGroupErrorAudioFeedback(_currentWrongCount);
                    _audioWidget.isPlayTipAudio = false;
                    break;
                }
                case 3:
                {
                    // The link must be set before the audio plays, because the wait loop below
                    // polls it. Code outside this method has to change CurLink to end the wait.
                    CurLink = TrainingLinkType.WaitGuideComplete;
                    yield return _audioWidget.PlayWordGroupErrorAudioFeedback(_currentWrongCount);

                    waitGuideBeginCallback?.Invoke();

                    if (isScenePosition)
                    {
                        SendNotification("appcmd_show_click_guide", pos);
                    }
                    else
                    {
                        // A world position seen by the main camera is mapped to screen space and
                        // then into the UI camera's world space, with z flattened to 0. This puts
                        // the guide over the same spot on the UI layer, while scene positions are
                        // sent as they are.
                        pos = lok.MainCamera_Camera.WorldToScreenPoint(pos);
                        pos = AppCore.UI.UICamera.ScreenToWorldPoint(pos);
                        pos.z = 0;
                        SendNotification("appcmd_show_click_guide", pos);
                    }

                    // Polls once per frame. The guide is hidden and the tip flag lowered only
                    // after the link changes.
                    while (CurLink == TrainingLinkType.WaitGuideComplete)
                    {
                        yield return null;
                    }

                    SendNotification("appcmd_hide_click_guide");
                    _audioWidget.isPlayTipAudio = false;
                    break;
                }
            }
        }
    }
}
