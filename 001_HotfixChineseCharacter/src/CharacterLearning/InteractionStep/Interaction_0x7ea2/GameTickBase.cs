/*
 * Base class for this interaction's game managers: it holds the tweens a subclass creates and a
 * callback to run when the game ends. Init must run before GameFinish, which kills every tween,
 * sends the finish-effect notification and calls the callback. OnDispose kills the tweens again if
 * the list exists. Pointer down hides the guide; pointer up calls Guidance with isHintOnce false,
 * which does nothing in this base.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7ea2
{
    public class GameTickBase : BaseWidgetWithSObject
    {
        /// <summary>
        /// Maps a key to a state. Init must be called before SetShotData, and copies of the struct
        /// share the same dictionary.
        /// </summary>
        public struct ShotData
        {
            public Dictionary<int, int> _stateData;

            public void Init()
            {
                _stateData = new Dictionary<int, int>();
            }

            /// <summary>
            /// Adds the key or overwrites its state, so each key holds exactly one state.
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
            /// True only when no key holds the given state. With {1:0, 2:1}, CheckShotData(1) is
            /// false and CheckShotData(2) is true.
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

        private Action _finishCallBack;
        protected List<Tween> _tweenList;

        public virtual void Init(Action finishCallBack)
        {
            _tweenList = new List<Tween>();
            _finishCallBack = finishCallBack;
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
            for (var i = 0; i < _tweenList.Count; i++)
            {
                _tweenList[i].Kill();
            }
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            _finishCallBack?.Invoke();
        }

        public virtual void Finger()
        {

        }

        public virtual void Guidance(bool isHintOnce, string guidanceVoice, bool isNeedFinger = true)
        {
            // Finger runs only when both isHintOnce and isNeedFinger are true.
            if (isHintOnce)
            {
                if (isNeedFinger)
                    Finger();
            }
        }

        public virtual void StopGuidance()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }
        
        protected void ChangeBGM(string bgmName)
        {
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The null check covers disposal before Init has created the list.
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
