/*
 * Base for the mini-game widgets of this step. Init stores the finish callback, creates _tweenList
 * and adds the audio hint widget. Guidance, StopGuidance and GameFinish all use these fields, so
 * Init must run first. Subclasses put their tweens in _tweenList so that GameFinish and OnDisable
 * can kill them. Finger is an empty hook that subclasses override to show a finger guide during
 * hints.
 */
using System;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53cc
{
    public class GameTickBase : BaseWidgetWithSObject
    {
        /// <summary>
        /// Owned by this widget; every tween in it is killed on GameFinish and on OnDisable.
        /// </summary>
        protected List<Tween> _tweenList;
        private Action _finishCallBack;
        public AudioHintManagerWidget audioHintManagerWidget;

        protected GameTickBase(Transform transform) : base(transform)
        {
        }
        public virtual void Init(Action finishCallBack)
        {
            _tweenList = new List<Tween>();
            _finishCallBack = finishCallBack;
            audioHintManagerWidget = AddWidget<AudioHintManagerWidget>(transform);
        }
        /// <summary>
        /// A press stops any guidance; a release starts a repeating hint again with no voice.
        /// </summary>
        public virtual void OnDownCallBack()
        {
            StopGuidance();
        }
        public virtual void OnUpCallBack()
        {
            Guidance(false, null);

        }
        /// <summary>
        /// Tweens are killed before the finish notification and callback, so looping tweens such as
        /// a card spawner stop when the game ends.
        /// </summary>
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
        /// <summary>
        /// With isHintOnce, the finger is shown at once and then registered as the hint callback
        /// before the hint starts. Otherwise the hint starts first and the finger is only
        /// registered, so it does not appear immediately.
        /// </summary>
        public virtual void Guidance(bool isHintOnce, string guidanceVoice, bool isNeedFinger = true)
        {
            if (isHintOnce)
            {
                if (guidanceVoice == null)
                {
                    // A null voice is only logged; the hint still starts with it.
                    Log.Info("需要传入引导语音,目前参数为" + guidanceVoice);
                }
                if (isNeedFinger)
                {
                    Finger();
                    audioHintManagerWidget.SetHintCallback(Finger);
                }
                audioHintManagerWidget.StartHint(guidanceVoice, 0);

            }
            else
            {
                audioHintManagerWidget.StartHint(guidanceVoice, 0);
                if (isNeedFinger)
                {
                    audioHintManagerWidget.SetHintCallback(Finger);
                }
            }

        }

        public virtual void StopGuidance()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            audioHintManagerWidget.StopHint(false);

        }
        protected void ChangeBGM(string bgmName)
        {

        }

        /// <summary>
        /// The null check covers the case where the widget is disabled before Init has created the
        /// list.
        /// </summary>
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
    }
}
