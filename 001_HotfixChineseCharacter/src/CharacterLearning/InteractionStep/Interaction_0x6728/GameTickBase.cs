/*
 * Base class for the step's game logic. Init stores the tween list and a finish callback.
 * GameFinish kills the tracked tweens, sends the finish-effect notification and runs that
 * callback. Guidance hooks can be overridden: on press, guidance stops; on release, guidance is
 * requested again with isHintOnce false. ShotData is a small state map in which callers record a
 * state per number and then ask whether a state is absent.
 */
using System.Collections.Generic;
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6728
{
    public class GameTickBase : BaseWidgetWithSObject
    {
        protected List<Tween> _tweenList;
        private System.Action _finishCallBack;
        /// <summary>
        /// As a struct, copies of ShotData still share one dictionary, since the dictionary is a
        /// reference type. Init must run before any other member, or _stateData is null.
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
            /// Returns true only when no recorded number currently holds the given state. For
            /// example, with {1:0, 2:1}, state 2 gives true and state 1 gives false.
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

        public virtual void Init(System.Action finishCallBack)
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

        /// <summary>
        /// Kill(false) stops each tween where it is, without jumping to its end values, before the
        /// finish notification and callback.
        /// </summary>
        public virtual void GameFinish()
        {
            for (var i = 0; i < _tweenList.Count; i++)
            {
                _tweenList[i].Kill(false);
            }

            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            _finishCallBack?.Invoke();
        }

        public virtual void Finger()
        {
        }

        /// <summary>
        /// In this base class, only a one-time hint with isNeedFinger set does anything, which is
        /// to call Finger. The guidanceVoice argument is not used here.
        /// </summary>
        public virtual void Guidance(bool isHintOnce, string guidanceVoice, bool isNeedFinger = true)
        {
            if (isHintOnce)
            {
                if (isNeedFinger)
                {
                    Finger();
                }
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
            // The list is null if Init never ran, so it is checked before the tweens are killed.
            if(_tweenList is { Count: > 0 })
            {
                for (var i = 0; i < _tweenList.Count; i++)
                {
                    _tweenList[i].Kill(false);
                }
            }
        }

        protected GameTickBase(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
