/*
 * Base mediator for the writing training scenes. Notices track the writing state: whether the
 * child is writing, whether the write process and the completion effect have ended, and whether
 * word creation is still pending. Init registers a late-frame loop that runs the automatic tip
 * audio only while no writing is in progress, and OnRemoved unregisters it. PlayWriteAudioVoice
 * plays the write instructions only before the first finished exam, then forces the current word's
 * audio. It sends the writing-complete notice around that audio.
 */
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
    //精灵学会写的基类
    public class SpriteTrainWriteBaseSceneMediator : SpriteTrainBaseSceneMediator
    {
        /// <summary>
        /// Set from the first argument of the set-is-writing notice. While it is true, the frame
        /// loop skips the tip audio.
        /// </summary>
        protected bool _isWriting;
        /// <summary>
        /// This class only ever clears it, through the finish-create-word notice.
        /// </summary>
        protected bool _isWaitingCreateWord;
        /// <summary>
        /// Becomes true on the finish-write-process notice, and nothing in this class sets it back.
        /// </summary>
        protected bool _isFinishWriteProcess;
        /// <summary>
        /// Cleared by the completion-effect-end notice. Nothing in this class sets it true.
        /// </summary>
        protected bool _isPlayingCompleteEffect;

        private ITimeHandler _updateTimeHandler;

        public SpriteTrainWriteBaseSceneMediator(string mediatorName, object viewComponent = null) : base("Mediator", viewComponent) { }

        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            
            notices.Add("spritetraincommoncmds_set_is_writing");
            notices.Add("spritetraincommoncmds_write_end");
            notices.Add("spritetraincommoncmds_finish_write_process");
            notices.Add("spritetraincommoncmds_write_complete_effect_end");
            notices.Add(SpriteTrainCommonCmds.FINISH_CREATE_WORD);
            // HandleNotices below has no case for this notice, so only the base handler acts on
            // it.
            notices.Add(SpriteTrainCommonCmds.PLAY_WORD_APPEAR_EFFECT);
            
            notices.AddRange(base.ListenNotices());

            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // The base handler sees every notice before the writing flags here are updated.
            base.HandleNotices(name, args);
            switch (name)
            {
                case "spritetraincommoncmds_set_is_writing":
                {
                    // The first argument must be a boxed bool. Any other type makes the cast throw
                    // an InvalidCastException.
                    _isWriting = (bool)args[0];
                    break;
                }
                case "spritetraincommoncmds_write_end":
                {
                    // Puts the audio widget's loop timer back to zero when a stroke of writing
                    // ends.
                    _audioWidget.playAudioLoopTime = 0;
                    break;
                }
                case "spritetraincommoncmds_finish_write_process":
                {
                    _isFinishWriteProcess = true;
                    break;
                }
                case "spritetraincommoncmds_write_complete_effect_end":
                {
                    _isPlayingCompleteEffect = false;
                    break;  
                }
                case SpriteTrainCommonCmds.FINISH_CREATE_WORD:
                {
                    _isWaitingCreateWord = false;
                    break;
                }
            }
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
            
            {
                // The handle is kept so that OnRemoved can remove this loop from the current
                // scene's timer.
                _updateTimeHandler = SGlobal.CurrentScene.Time.AddLateFrameLoop(SGlobal.CurrentScene, OnUpdate, true);
            }
        }

        private void OnUpdate(float time)
        {
            if (!_isWriting)
            {
                AutoPlayTipAudio();
            }
        }

        public IEnumerator PlayWriteAudioVoice()
        {
            // Only when no exam has been finished yet: the writing-complete notice is sent with
            // true, the start-write voice plays, and then the word is forced.
            if (_spriteTrainCommonProxy.FinishExamCount == 0)
            {
                SendNotification(SpriteTrainCommonCmds.SET_IS_WRITING_COMPLETE,true);
                // The callback that sets the proxy's finishLoad is handed to the voice call, and
                // the coroutine waits for that voice before forcing the word.
                yield return _audioWidget.PlayVoiceCoroutineID(_audioWidget.GetStartWriteVoicePath(), () =>
                {
                    SpriteTrainCommonProxy proxy = AppCore.Facade.GetProxy<SpriteTrainCommonProxy>(SpriteTrainCommonProxy.NAME);
                    if (proxy != null)
                    {
                        proxy.finishLoad = true;
                    }
                });
                _audioWidget.ForcePlayWord(_currentWord,true);
            }
            else
            {
                // Later exams skip both the instruction voice and the true notice, and only force
                // the word.
                _audioWidget.ForcePlayWord(_currentWord,true);
            }

            // Sent on both paths, so the coroutine always ends by sending false, even when no true
            // was sent before it.
            SendNotification(SpriteTrainCommonCmds.SET_IS_WRITING_COMPLETE,false);
        }
    }

}
