/*
 * Init plays the start-look voice through Forget, shows the guide window and registers a
 * late-frame loop that OnRemoved removes. The voice callback clears only _isPlayingBeginVoice, and
 * once the voice task completes SpriteTrainCommonProxy.finishLoad is set. Each frame the tip-audio
 * loop time is reset whenever CurLink is anything but StartTraining, then AutoPlayTipAudio runs.
 */
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainLookBaseSceneMediator : SpriteTrainBaseSceneMediator
    {
        protected bool _isPlayingBeginVoice;
        /// <summary>
        /// Kept so OnRemoved can stop OnUpdate after the mediator is removed.
        /// </summary>
        private ITimeHandler _updateTimeHandler;

        public SpriteTrainLookBaseSceneMediator(string mediatorName, object viewComponent = null) : base("Mediator", viewComponent)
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
            _isPlayingBeginVoice = true;
            PlayVoice().Forget();
            _updateTimeHandler = SGlobal.CurrentScene.Time.AddLateFrameLoop(SGlobal.CurrentScene, OnUpdate);
            AppCore.UI.ShowAsync(UIs.WndGuide);


        }

        private async UniTaskVoid PlayVoice()
        {
            await _audioWidget.PlayVoiceAsyncTask(_audioWidget.GetStartLookVoicePath(), 0, () =>
            {
                _isPlayingBeginVoice = false;
            });
            SpriteTrainCommonProxy spriteTrainCommonProxy = AppCore.Facade.GetProxy<SpriteTrainCommonProxy>("SpriteTrainCommonProxy");
            if (spriteTrainCommonProxy != null)
            {
                spriteTrainCommonProxy.finishLoad = true;
            }
        }

        /// <summary>
        /// Virtual so subclasses can replace the per-frame tip logic.
        /// </summary>
        protected virtual void OnUpdate(float time)
        {
            if (CurLink != TrainingLinkType.StartTraining)
            {
                _audioWidget.ResetPlayTipAudioLoopTime();
            }
            AutoPlayTipAudio();
        }

        protected override IEnumerator SelectedRight()
        {
            // Routes through SelectedRightStep so a subclass can override the step; a false
            // argument skips the base right-answer sequence.
            yield return SelectedRightStep(true);
        }

        protected virtual IEnumerator SelectedRightStep(bool isRight)
        {
            if (isRight)
            {
                yield return base.SelectedRight();
            }
        }
    }
}
