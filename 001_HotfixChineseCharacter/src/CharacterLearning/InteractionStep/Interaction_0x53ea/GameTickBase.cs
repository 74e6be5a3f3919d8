/*
 * Base class for the mini-game flow. Init must run first: it creates the tween list and the hint
 * widget and stores the finish callback. A pointer press stops guidance, and releasing restarts a
 * looping hint with no voice. GameFinish kills the tracked tweens, requests the finish effect and
 * invokes the callback. Subclasses override Finger to choose where the finger points.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53ea
{
    public class GameTickBase : BaseWidgetWithSObject
    {
        /// <summary>
        /// Tweens that subclasses add here are killed by GameFinish and OnDisable.
        /// </summary>
        protected List<Tween> _tweenList;
        private Action _finishCallBack;

        //语音手指引导管理器
        public AudioHintManagerWidget audioHintManagerWidget;

        /// <summary>
        /// 通过方法1、Ability挂载、方法2、热修复挂载（先SO，动态组件热修） 这两种方式挂载该文件会进行初始化；
        /// 当该页面挂载完毕时，通过方法3、该方法传入回调事件，来启动这个小游戏流程；
        /// </summary>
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
        public virtual void OnUpCallBack()
        {
            Guidance(false, null);
        }
        /// <summary>
        /// 结束事件流程
        /// 关卡游戏结束
        /// </summary>
        public virtual void GameFinish()
        {
            for (int i = 0; i < _tweenList.Count; i++)
            {
                _tweenList[i].Kill(false);
            }
            
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            _finishCallBack?.Invoke();
        }

        /// <summary>
        /// 手指引导
        /// </summary>
        public virtual void Finger()
        {
        }

        /// <summary>
        /// 语音引导
        /// </summary>
        /// <param name="isHintOnce">引导是否只出现一次 true为只出现一次false为循环，引导语音仅在复读引导逻辑中生效</param>
        /// <param name="guidanceVoice">引导语音 如果需要循环且需要手指，那么需要传引导语音播放，如果需要手指不需要语音 则不需要传语音</param>
        /// <param name="isNeedFinger">是否需要手指，不需要语音则需要传false</param>
        public virtual void Guidance(bool isHintOnce, string guidanceVoice, bool isNeedFinger = true)
        {
            // In once mode the finger shows immediately and is also registered as the hint
            // callback before the hint starts. A null voice is only logged, and the hint still
            // starts with null.
            if (isHintOnce)
            {
                if (guidanceVoice == null)
                {
                    XPI.Log.Info("需要传入引导语音,目前参数为" + guidanceVoice);
                }
                if (isNeedFinger)
                {
                    Finger();
                    audioHintManagerWidget.SetHintCallback(Finger,false);
                }
                audioHintManagerWidget.StartHint(guidanceVoice);
            }
            else
            {
                // In loop mode the hint starts first, and the finger appears only through the
                // callback, never immediately.
                audioHintManagerWidget.StartHint(guidanceVoice);
                if (isNeedFinger)
                {
                    audioHintManagerWidget.SetHintCallback(Finger,false);
                }
            }
        }

        /// <summary>
        /// 停止引导
        /// </summary>
        public virtual void StopGuidance()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            audioHintManagerWidget.StopHint(false);
        }

        protected void ChangeBGM(string bgmName)
        {
        }

        protected virtual void OnDisable()
        {
            // The null check covers the case where OnDisable runs before Init has created the
            // list.
            if (_tweenList != null && _tweenList.Count > 0)
            {
                for (int i = 0; i < _tweenList.Count; i++)
                {
                    _tweenList[i].Kill(false);
                }
            }
        }

        protected GameTickBase(Transform transform) : base(transform)
        {
        }
    }
}
