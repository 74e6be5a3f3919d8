/*
 * Base for mini-game controllers. It owns an audio hint manager, a list of tweens that are killed
 * when the game finishes or the object is disabled, and a finish callback. Initialize creates the
 * hint manager and hooks the disable event, and Init creates the tween list and stores the
 * callback. The input callbacks pause and resume guidance around each touch.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x513f
{
    using DG.Tweening;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class GameTickBase : BaseWidgetWithSObject
    {
        protected AudioHintManagerWidget _audioHintManager;
        protected List<Tween> _tweenList;

        /// <summary>
        /// ShotData is a struct holding a dictionary reference, so copies share one dictionary.
        /// Init must be called before SetShotData or CheckShotData.
        /// </summary>
        public struct ShotData
        {
            public Dictionary<int, int> _stateData;

            public void Init()
            {
                _stateData = new Dictionary<int, int>();
            }

            public void SetShotData(int caterNum, int state)
            {
                // Inserts a new state for the number or overwrites the existing one.
                if (_stateData.ContainsKey(caterNum))
                {
                    _stateData[caterNum] = state;
                    return;
                }
                _stateData.Add(caterNum, state);
            }

            public bool CheckShotData(int state)
            {
                // True when no entry holds the given state. Example: with {1:0, 2:1},
                // CheckShotData(0) is false; after SetShotData(1, 1) it becomes true.
                return !_stateData.ContainsValue(state);
            }
        }

        private Action _finishCallBack;

        protected override void Initialize()
        {
            base.Initialize();
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
            gameObject.HandleOnDisableEvent(OnDisable);
        }

        public virtual void Init(System.Action finishCallBack)
        {
            // Subclasses add their tweens here so that GameFinish and OnDisable can kill them.
            _tweenList = new List<Tween>();
            _finishCallBack = finishCallBack;
        }

        public virtual void OnDownCallBack()
        {
            StopGuidance();
        }

        public virtual void OnUpCallBack()
        {
            // Restarts the repeating hint with no voice key and with Finger as its callback.
            Guidance(false, null);
        }


        public virtual void GameFinish()
        {
            for (int i = 0; i < _tweenList.Count; i++)
            {
                _tweenList[i].Kill();
            }
            // The tweens are killed before the finish effect and callback, so none keeps animating
            // afterwards.
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            _finishCallBack?.Invoke();
        }

        public virtual void Finger()
        {

        }

        public virtual void Guidance(bool isHintOnce, string guidanceVoice, bool isNeedFinger = true)
        {
            if (isHintOnce)
            {
                if (guidanceVoice == null)
                {
                    XPI.Log.Info("需要传入引导语音,目前参数为" + guidanceVoice);
                }

                // The hint-once path shows the finger immediately; the other path only registers
                // Finger as the repeating hint's callback.
                if (isNeedFinger)
                {
                    Finger();
                    _audioHintManager.SetHintCallback(Finger);
                }

                _audioHintManager.StartHint(guidanceVoice);
                return;
            }
            _audioHintManager.StartHint(guidanceVoice);
            if (isNeedFinger)
            {
                _audioHintManager.SetHintCallback(Finger);
            }
        }

        public virtual void StopGuidance()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHintManager.StopHint();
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

        protected GameTickBase(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
