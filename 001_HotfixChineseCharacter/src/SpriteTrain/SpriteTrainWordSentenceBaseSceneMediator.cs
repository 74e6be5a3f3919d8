/*
 * Base mediator for the sentence-building training scenes. It listens for the sentence confirm
 * button and sends that notice to the empty virtual OnClickSureButton. It plays an opening voice
 * chosen by training type. Its late-frame loop runs the automatic tip audio and the timed replay
 * of the current sentence's audio, and OnRemoved unregisters that loop. After the opening voice,
 * the shared proxy's finishLoad flag is set.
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
    //精灵学作句子的基类
    public class SpriteTrainWordSentenceBaseSceneMediator : SpriteTrainBaseSceneMediator
    {
        protected bool _isPlayingBeginVoice;

        private ITimeHandler _updateTimeHandler;

        public SpriteTrainWordSentenceBaseSceneMediator(string mediatorName, object viewComponent = null) : base("Mediator", viewComponent)
        {

        }

        /// <summary>
        /// The confirm-button notice is added before the base notices are appended, so the base
        /// list is kept in full.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();

            notices.Add(SpriteTrainCommonCmds.CLICK_SENTENCE_SURE_BUTTON);

            notices.AddRange(base.ListenNotices());

            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // Base handling runs first for every notice, and only then does the confirm-button
            // notice reach OnClickSureButton.
            base.HandleNotices(name, args);
            switch (name)
            {
                case SpriteTrainCommonCmds.CLICK_SENTENCE_SURE_BUTTON:
                {
                    OnClickSureButton();
                    break;  
                }
            }
        }

        /// <summary>
        /// Empty hook that sentence subclasses override to react to the confirm button.
        /// </summary>
        protected virtual void OnClickSureButton()
        {
        }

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

            // The tip flag stays true from here until the opening voice's callback clears it.
            // LoopPlaySentenceAudio returns early while it is set.
            _audioWidget.isPlayTipAudio = true;
            _isPlayingBeginVoice = true;
            PlayVoice().Forget();

            {
                _updateTimeHandler = SGlobal.CurrentScene.Time.AddLateFrameLoop(SGlobal.CurrentScene,OnUpdate, true);
            }
        }

        private async UniTaskVoid PlayVoice()
        {
            // FruitString training plays the fruit opening voice, and every other training type
            // plays the stone one.
            await _audioWidget.PlayVoiceAsyncTask(_trainingType == TrainingItemType.FruitString ? _audioWidget.GetStartSentenceFruitVoicePath() : _audioWidget.GetStartSentenceStoneVoicePath(), 0.5f, () =>
            {
                _audioWidget.isPlayTipAudio = false;
                _isPlayingBeginVoice = false;
            }); 
            SpriteTrainCommonProxy proxy = AppCore.Facade.GetProxy<SpriteTrainCommonProxy>(SpriteTrainCommonProxy.NAME);
            if (proxy != null)
            {
                proxy.finishLoad = true;
            }
        }

        private void OnUpdate(float time)
        {
            // Tip audio runs before the sentence replay check in the same frame.
            AutoPlayTipAudio();
            LoopPlaySentenceAudio();
        }
        
        protected override IEnumerator SelectedRight()
        {
            yield return SelectedRightStep();
        }

        protected virtual IEnumerator SelectedRightStep(bool isRight = true)
        {
            if (isRight)
            {
                yield return base.SelectedRight();
            }
        }

        protected virtual void LoopPlaySentenceAudio()
        {
            // No time builds up while audio is not allowed or tip audio is playing, so the replay
            // timer pauses instead of running on.
            if (IsCanPlayAudio() == false || _audioWidget.isPlayTipAudio)
            {
                return;
            }

            // Each frame's delta is added to the counter. If _voiceLoopTime were 5, then at 60
            // frames per second the replay would come after about 300 counted frames.
            _audioWidget.playAudioLoopTime+= Time.deltaTime;
            if (_audioWidget.playAudioLoopTime < _voiceLoopTime)
            {
                return;
            }

            // The counter is left alone here once the threshold is reached, and PlayWordsAudio is
            // called for the current word group or sentence.
            this.PlayWordsAudio(_curWordGroupOrSentence);
        }

        protected IEnumerator PlayErrorAudioFeedback()
        {
            yield return null;
            
            // Only the third miss moves the link to WaitGuideComplete, and this method shows no
            // click guide itself. The error audio plays for every count.
            if (_currentWrongCount == 3)
            {
                CurLink = TrainingLinkType.WaitGuideComplete;
            }
            yield return _audioWidget.PlaySentenceErrorAudioFeedback(_currentWrongCount);
        }
    }
}
