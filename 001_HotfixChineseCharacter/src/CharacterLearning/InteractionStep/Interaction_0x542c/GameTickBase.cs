/*
 * Common base for timed mini-games in this interaction. It manages spoken guidance, a repeating
 * hint and a finger cue through an AudioHintManagerWidget, and it tracks tweens so they can be
 * killed together. Init must run before the other members, since it creates the tween list, the
 * hint widget and the stored finish callback. Subclasses override Finger to show their cue;
 * GameFinish ends play and passes control back to the caller's callback.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using UnityEngine;
using Log = XPI.Log;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x542c
{
    public class GameTickBase : InteractionBaseWidget
    {
        protected List<Tween> _tweenList;
        
        private System.Action _finishCallBack;
        
        public AudioHintManagerWidget audioHintManagerWidget;

        protected GameTickBase(Transform transform) : base(transform)
        {
        }

        public virtual void Init(System.Action finishCallBack)
        {
            _tweenList = new List<Tween>();
            _finishCallBack = finishCallBack;
            audioHintManagerWidget = this.AddWidget<AudioHintManagerWidget>(transform);
        }

        //游戏重载
        public virtual void OnDownCallBack()
        {
            // A press ends the current guidance, the hint and the on-screen guide, so the hint
            // doesn't fire while the player is interacting.
            StopGuidance();
        }
        //游戏重载
        public virtual void OnUpCallBack()
        {
            // Release restarts the repeating hint with no voice path and with the finger cue.
            // Nothing is played immediately.
            Guidance(false,null);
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

        public virtual void Finger(){}

        /// <summary>
        /// When isHintOnce is true, the voice and the finger cue run immediately and then the
        /// repeating hint starts. Otherwise only the repeating hint is started and the finger
        /// callback is registered after it. A null voice is only logged and is still passed to
        /// StartHint.
        /// </summary>
        public virtual void Guidance(bool isHintOnce,string guidanceVoice,bool isNeedFinger = true)
        {
            if (isHintOnce)
            {
                if (null == guidanceVoice)
                {
                    Log.Info("需要传入引导语音,目前参数为" + guidanceVoice);
                }
                else
                {
                    Audio.Voice.Play(guidanceVoice);
                }
                if (isNeedFinger)
                {
                    Finger();
                    // The callback is registered before StartHint here, but after it in the other
                    // branch.
                    audioHintManagerWidget.SetHintCallback(Finger);
                }
                audioHintManagerWidget.StartHint(guidanceVoice,0);
            }
            else
            {
                audioHintManagerWidget.StartHint(guidanceVoice,0);
                if (isNeedFinger)
                {
                    audioHintManagerWidget.SetHintCallback(Finger);
                }
            }
        }

        public virtual void StopGuidance()
        {
            audioHintManagerWidget.StopHint(false);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// Guards against being disabled before Init has created the list.
        /// </summary>
        protected virtual void OnDisable()
        {
            if (null == _tweenList) return;
            if (_tweenList.Count <= 0) return;
            for (int i = 0; i < _tweenList.Count; i++)
            {
                _tweenList[i].Kill();
            }
        }

    }
}
