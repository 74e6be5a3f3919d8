/*
 * Base class for the rhythm mini-game's tick logic. Initialize adds the audio hint manager and
 * hooks OnDisable, and Init must then run to create the tween list and store the finish callback.
 * Derived games register tweens in _tweenList, which GameFinish and OnDisable kill. The guidance
 * helpers pair a repeating voice hint with Finger, which subclasses override. ChangeBGM switches
 * music without restarting a track that is already playing.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5973
{
    public class GameTickBase : BaseWidgetWithSObject
    {
        protected AudioHintManagerWidget _audioHintManager;
        /// <summary>
        /// This stays null until Init runs. OnDisable checks for null, but GameFinish does not, so
        /// GameFinish needs Init first.
        /// </summary>
        protected List<Tween> _tweenList;

        private System.Action _finishCallBack;

        /// <summary>
        /// Maps a key to a state. Init must be called before Set or Check, because the dictionary
        /// starts out null, and copies of the struct share the same dictionary.
        /// </summary>
        public struct ShotData
        {
            public Dictionary<int, int> stateData;
            public void Init()
            {
                stateData = new Dictionary<int, int>();
            }
            
            /// <summary>
            /// This is an upsert: a repeated key overwrites its state.
            /// </summary>
            public void SetShotData(int caterNum,int state)
            {
                if (stateData.ContainsKey(caterNum))
                {
                    stateData[caterNum] = state;
                }
                else
                {
                    stateData.Add(caterNum,state);
                }
            }

            /// <summary>
            /// Returns true only when no key holds this state. An empty map returns true for any
            /// state.
            /// </summary>
            public bool CheckShotData(int state)
            {
                if (stateData.ContainsValue(state))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform); 
            // Tweens are killed whenever the object is disabled, not only when the game finishes.
            GameObjectExtensions.HandleOnDisableEvent(gameObject, OnDisable);
        }

        public virtual void Init(System.Action finishCallBack, string character)
        {
            _tweenList = new List<Tween>();
            _finishCallBack = finishCallBack;
        }

        public virtual void OnDownCallBack()
        {
            // Pressing down hides the guide and stops the hint.
            StopGuidance();
        }

        public virtual void OnUpCallBack()
        {
            // Releasing restarts the repeating hint with no voice and with Finger as the callback.
            Guidance(false, null);
        }

        public virtual void GameFinish()
        {
            for (int i = 0; i < _tweenList.Count; i++)
            {
                _tweenList[i].Kill();
            }
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            _finishCallBack?.Invoke();
        }

        public virtual void Finger()
        {
        }

        public virtual void Guidance(bool isHintOnce, string guidanceVoice,bool isNeedFinger = true)
        {
            if (isHintOnce)
            {
                // A null voice is only logged, and StartHint still receives null.
                if (guidanceVoice == null)
                {
                    Log.Info("需要传入引导语音,目前参数为" + guidanceVoice);
                }
                if (isNeedFinger)
                {
                    // In the once mode, Finger runs immediately and is then registered for later
                    // hints. In the other mode, the hint starts first and Finger runs only from
                    // the callback.
                    Finger();
                    _audioHintManager.SetHintCallback(Finger, false);
                }
                _audioHintManager.StartHint(guidanceVoice);
            }
            else
            {
                _audioHintManager.StartHint(guidanceVoice);
                if (isNeedFinger)
                {
                    _audioHintManager.SetHintCallback(Finger, false);
                }
            }
        }
        public virtual void StopGuidance()
        {
            AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
            _audioHintManager.StopHint(false);
        }

        protected void ChangeBGM(string bgmName)
        {
            // Both null and empty hand music back to the default track through a notification.
            if (string.IsNullOrEmpty(bgmName))
            {
                AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
            }
            else
            {
                // The track is played only if it isn't loaded or isn't playing, so calling this
                // again does not restart music that is already running.
                if (Audio.Bgm.GetInfo(bgmName) == null)
                {
                    Audio.Bgm.Play(bgmName);
                }
                else
                {
                    if (!Audio.Bgm.GetInfo(bgmName).IsPlaying)
                    {
                        Audio.Bgm.Play(bgmName);
                    }
                }
            }
            
        }

        protected virtual void OnDisable()
        {
            if (_tweenList != null && _tweenList.Count > 0)
            {
                for (int i = 0; i < _tweenList.Count; i++)
                {
                    _tweenList[i].Kill();
                }
            }
        }
        
        protected GameTickBase(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
