/*
 * Base widget for a mini-game step that drives audio hints, a pointer "finger", and cleanup of
 * tweens when the game ends. Init must run first: it creates the tween list that subclasses fill
 * and stores the finish callback. A pointer press stops guidance, and a release restarts the
 * repeating hint through Guidance. GameFinish kills every tween in the list and then invokes the
 * callback. OnDisable kills the same tweens if the object is disabled before the game finishes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5988
{
    public class GameTickBase : BaseWidgetWithSObject
    {
        /// <summary>
        /// Call Init before SetShotData, because a default struct holds a null dictionary.
        /// </summary>
        public struct ShotData
        {
            public Dictionary<int, int> _stateData;

            public void Init()
            {
                _stateData = new Dictionary<int, int>();
            }

            /// <summary>
            /// Adds or updates an entry, so a later call for the same caterNum overwrites the
            /// earlier state.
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
            /// Returns true only when no entry holds this state. For example, with {1:0, 2:1},
            /// CheckShotData(1) is false and CheckShotData(2) is true; an empty dictionary always
            /// gives true.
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

        public enum ClassState
        {
            她,
            说,
            木,
            红,
        }

        protected AudioHintManagerWidget _audioHintManager;
        protected List<Tween> _tweenList;
        private Action _finishCallBack;

        protected GameTickBase(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
            // Registers OnDisable so that tweens are killed when the GameObject is disabled.
            this.gameObject.HandleOnDisableEvent(OnDisable);
        }

        public virtual void Init(Action finishCallBack)
        {
            // GameFinish reads this list without a null check, so Init must be called before
            // GameFinish.
            _tweenList = new List<Tween>();
            _finishCallBack = finishCallBack;
        }

        public virtual void OnDownCallBack() 
        {
            StopGuidance();
        }

        public virtual void OnUpCallBack()
        {
            // Restarts the repeating hint with a null voice name and attaches the finger callback.
            Guidance(false, null);
        }

        public virtual void GameFinish()
        {
            for (int i = 0; i < _tweenList.Count; i++)
            {
                _tweenList[i].Kill();
            }
            _finishCallBack?.Invoke();
        }

        /// <summary>
        /// 生成小手 这部分是用户根据规范需求进行实现
        /// </summary>
        public virtual void Finger()
        {

        }

        public virtual void Guidance(bool isHintOnce, string guidanceVoice, bool isNeedFinger = true)
        {
            // In one-shot mode the finger is shown at once and the callback is set before the hint
            // starts. Otherwise the hint starts first and the finger appears only through the
            // callback.
            if (isHintOnce)
            {
                if (null == guidanceVoice)
                {
                    // A null voice is only logged; the hint still starts with null.
                    XPI.Log.Info("需要传入引导语音,目前参数为" + guidanceVoice);
                }

                if (isNeedFinger)
                {
                    Finger();
                    _audioHintManager.SetHintCallback(Finger);
                }

                _audioHintManager.StartHint(guidanceVoice);
            }
            else
            {
                _audioHintManager.StartHint(guidanceVoice);
                if (isNeedFinger)
                {
                    _audioHintManager.SetHintCallback(Finger);
                }               
            }
        }

        public virtual void StopGuidance()
        {
            // Hides the visual guide by notification, then stops the audio hint.
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHintManager.StopHint();
        }

        protected void ChangeBGM(string bgmName)
        {
        }

        protected virtual void OnDisable()
        {
            // Checks for null because the object can be disabled before Init has created the list.
            if (_tweenList != null && _tweenList.Count > 0)
            {
                for (int i = 0; i < _tweenList.Count; i++)
                {
                    _tweenList[i].Kill();
                }               
            }
        }

    }
}
