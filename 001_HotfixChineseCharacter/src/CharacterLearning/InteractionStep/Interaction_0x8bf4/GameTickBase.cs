/*
 * Base for this interaction's mini-game widget. Init stores the finish callback, creates the tween
 * list and attaches an AudioHintManagerWidget, and it must run before any guidance or finish call,
 * because those calls use the list and the hint widget. A press stops guidance and a release
 * restarts the repeating hint. GameFinish kills every tween in _tweenList, posts the finish-effect
 * notification and then runs the stored callback; OnDisable also kills the tweens if any were
 * registered.
 */
using XPI;
using static XPI.Aud;
using static XPI.Log;
using static Hotfix.AppCore;
using static XPI.Res;
using UnityEngine;
using DG.Tweening;
using Babybus.Evo.Caching;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using Hotfix.ChineseCharacter;
using System.Collections.Generic;
using System;
using ILRuntime.Redstone;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8bf4
{
    public class GameTickBase  : InteractionBaseWidget
    {
        /// <summary>
        /// Subclasses register their tweens here so GameFinish and OnDisable can kill them
        /// together; it stays null until Init runs, which is why OnDisable checks for null.
        /// </summary>
        protected List<Tween> _tweenList;
        private Action _finishCallBack;

        public AudioHintManagerWidget audioHintManagerWidget;


        public virtual void Init(Action finishCallBack)
        { 
            _tweenList = new List<Tween>();

            _finishCallBack = finishCallBack;

            audioHintManagerWidget = AddWidget<AudioHintManagerWidget>(transform);
        }

  
        public virtual void OnDownCallBack()
        {
            StopGuidance();
        }

        public virtual void OnUpCallBack() {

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

        #region 引导
        public virtual void Finger() { }
    
        /// <summary>
        /// With isHintOnce the voice plays at once; when a finger is wanted, Finger runs
        /// immediately and is also set as the hint callback before the hint starts. Otherwise only
        /// the repeating hint starts, with Finger as its callback when wanted. On the immediate
        /// path a null voice is only logged and not played.
        /// </summary>
        public virtual void Guidance(bool isHintOnce, string guidanceVoice, bool isNeedFinger = true)
        {
            if (isHintOnce)
            {
                if (guidanceVoice == null)
                {
                    Log.Info("需要传入引导语音,目前参数为" + guidanceVoice);
                }
                else
                {
                    Audio.Voice.Play(guidanceVoice);
                }
                if(isNeedFinger)
                {
                  Finger();
                  audioHintManagerWidget.SetHintCallback(Finger, false);  
                }
                audioHintManagerWidget.StartHint(guidanceVoice);
            }
            else
            {
                audioHintManagerWidget.StartHint(guidanceVoice);
                if(isNeedFinger)
                {
                  audioHintManagerWidget.SetHintCallback(Finger, false);  
                }
            }
        }

        /// <summary>
        /// Hides any on-screen guide through the notification and stops the hint widget, so both
        /// kinds of guidance end together.
        /// </summary>
        public virtual void StopGuidance()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            audioHintManagerWidget.StopHint();
        }
        #endregion

        #region BGM
        protected void ChangeBGM(string bgmName)
        {
        }
        #endregion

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



        protected GameTickBase(Transform transform) : base(transform) { }
    }
}
