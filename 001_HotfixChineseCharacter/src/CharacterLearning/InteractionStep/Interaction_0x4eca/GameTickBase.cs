/*
 * Runs the shared flow of a lesson mini-game. Init must run first: it creates the tween list,
 * stores the finish callback and attaches an AudioHintManagerWidget to the same transform, and
 * every other member uses those fields. Pointer down stops guidance, and pointer up calls Guidance
 * with a null voice. Guidance either plays the voice and the finger cue at once and then starts
 * the repeating hint, or only starts the repeating hint. GameFinish and OnDisable both kill every
 * tween collected in _tweenList, and GameFinish then invokes the stored callback.
 */
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eca
{
    public class GameTickBase : InteractionBaseWidget
    {
        /// <summary>
        /// Subclasses add their tweens here so that GameFinish and OnDisable can kill them
        /// together. The list is null until Init runs.
        /// </summary>
        protected List<Tween> _tweenList;
        private System.Action _finishCallBack;
        private AudioHintManagerWidget _audioHint;

        public virtual void Init(System.Action finishCallBack)
        {
            _tweenList = new List<Tween>();
            _finishCallBack = finishCallBack;
            _audioHint = AddWidget<AudioHintManagerWidget>(transform);
        }

        public virtual void OnDownCallBack()
        {
            StopGuidance();
        }

        public virtual void OnUpCallBack()
        {
            Guidance(false, null);
        }
        
        public virtual void GameFinish()
        {
            // Calling GameFinish before Init throws, because _tweenList is only created in Init.
            for (int i = 0; i < _tweenList.Count; i++)
            {
                _tweenList[i].Kill();
            }
            // The callback runs after the tweens are killed, so none of the collected tweens are
            // still running when it fires.
            _finishCallBack?.Invoke();
        }

        public virtual void Finger()
        {

        }

        /// <summary>
        /// With isHintOnce, the voice plays and Finger runs immediately, before StartHint.
        /// Otherwise nothing plays now, and Finger is only handed over as the hint callback. When
        /// isNeedFinger is false, SetHintCallback is not called at all.
        /// </summary>
        public virtual void Guidance(bool isHintOnce, string guidanceVoice, bool isNeedFinger = true)
        {
            if (isHintOnce)
            {
                // A null voice is only logged; the finger cue and StartHint still run with the
                // null value.
                if (guidanceVoice == null)
                {
                    XPI.Log.Info("需要传入引导语音,目前参数为" + guidanceVoice);
                }
                else
                {
                    Audio.Voice.Play(guidanceVoice);
                }
                
                if (isNeedFinger)
                {
                    Finger();
                    // Finger has already run once here; registering it gives the audio hint
                    // manager the same cue to call on later hints.
                    _audioHint.SetHintCallback(Finger);
                }
                _audioHint.StartHint(guidanceVoice);
            }
            else
            {
                _audioHint.StartHint(guidanceVoice);
                if (isNeedFinger)
                {
                    _audioHint.SetHintCallback(Finger);
                }
            }
        }
        
        public virtual void StopGuidance()
        {
            // Hides the guide and halts the repeating hint, so OnDownCallBack stops both when the
            // player touches.
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHint.StopHint();
        }

        protected void ChangeBGM(string bgmName)
        {

        }

        protected virtual void OnDisable()
        {
            // The null check covers a disable that happens before Init has created the list.
            if (_tweenList != null && _tweenList.Count > 0)
            {
                for (int i = 0; i < _tweenList.Count; i++)
                {
                    _tweenList[i].Kill();
                }
            }
        }

        public enum ClassState
        {
            她,
            说,
            木,
            红
        }
        /// <summary>
        /// This is a value type, so Init must be called on the stored instance itself. A copy taken
        /// before Init holds a null dictionary, while copies taken after Init share the same
        /// dictionary.
        /// </summary>
        public struct ShotData
        {
            public Dictionary<int, int> _stateData;
            public void Init()
            {
                _stateData = new Dictionary<int, int>();
            }
            /// <summary>
            /// Inserts a new key or overwrites an existing one, so a repeated caterNum keeps only
            /// its latest state. For example, SetShotData(2, 1) followed by SetShotData(2, 3)
            /// leaves {2: 3}.
            /// </summary>
            public void SetShotData(int caterNum, int state)
            {
                if (_stateData.ContainsKey(caterNum))
                {
                    _stateData[caterNum] = state;
                }
                else
                {
                    _stateData.Add(caterNum, state);
                }
            }
            /// <summary>
            /// Returns true only when no key currently holds the given state. With {2: 3},
            /// CheckShotData(3) is false and CheckShotData(1) is true; an empty map gives true for
            /// any state.
            /// </summary>
            public bool CheckShotData(int state)
            {
                if (_stateData.ContainsValue(state))
                {
                    return false;
                }
                return true;
            }
        }

        protected GameTickBase(Transform transform) : base(transform)
        {
        }
    }
}
