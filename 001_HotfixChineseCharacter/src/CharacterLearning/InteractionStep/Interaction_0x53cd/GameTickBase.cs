/*
 * Base for this step's mini-games: it holds the tween list, the finish callback and the audio hint
 * widget. Init must run first, because it creates the list and the hint widget that the other
 * methods use. GameFinish and OnDisable both kill every tween in _tweenList, and GameFinish then
 * invokes the finish callback. A touch down stops guidance and a touch up restarts it in looping
 * mode with no voice path. Subclasses add their tweens to _tweenList and override Finger.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using XPI;
using Debug = UnityEngine.Debug;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53cd
{
    public class GameTickBase : InteractionBaseWidget //游戏父级
    {
        protected List<Tween> _tweenList; //存放当前Tween的集合
        public AudioHintManagerWidget audioHintManagerWidget;//语音引导
        private Action _finishCallBack;//游戏完成回调处理
        /// <summary>
        /// 父级初始化
        /// </summary>
        public virtual void Init(Action finishCallBack)
        {
             _tweenList= new List<Tween>();//存放当前Tween的集合
             _finishCallBack = finishCallBack;
             // The hint widget is created here, so Guidance and StopGuidance throw if Init has not
             // run.
             audioHintManagerWidget = AddWidget<AudioHintManagerWidget>(transform);
        }
      
        /// <summary>
        /// 触摸按下回调（主要用于屏幕点击）
        /// </summary>
        public virtual void OnDownCallBack() //触摸按下回调（主要用于屏幕点击）
        {
            StopGuidance();
        }
        /// <summary>
        /// 触摸抬起回调（主要用于屏幕点击）
        /// </summary>
        public virtual void OnUpCallBack() //触摸抬起回调（主要用于屏幕点击）
        {
            Guidance(false,null);
        }
        /// <summary>
        /// 完成游戏
        /// </summary>
        public virtual void GameFinish()
        {
            // _tweenList is null until Init runs, so GameFinish before Init throws. The list is
            // not cleared after the kill.
            for (int i = 0; i < _tweenList.Count; i++) //将存在的Tween全部Kill
            {
                _tweenList[i].Kill(false);
            }
            _finishCallBack?.Invoke();
        }
        /// <summary>
        /// 手指手势
        /// </summary>
        public virtual void Finger() { } //手指手势

        /// <summary>
        /// 游戏父级的引导
        /// </summary>
        /// <param name="isHintOnce">只引导一次</param>
        /// <param name="guidanceVoice">引导语音,需传入路径</param>
        /// <param name="isNeedFinger">是否需要手指手势</param>
        public virtual void Guidance(bool isHintOnce, string guidanceVoice, bool isNeedFinger = true) //游戏父级的引导
        {
            // In the once branch the voice plays immediately and Finger runs straight away. The
            // same voice path is then handed to StartHint.
            if (isHintOnce)
            {
                if (guidanceVoice == null)
                {
                    // A null voice only logs and skips playback, but it is still passed to
                    // StartHint below.
                    Log.Info("需要传入引导语音,目前参数为" + guidanceVoice);
                }
                else //引导语音
                {
                    Audio.Voice.Play(guidanceVoice);
                }

                if (isNeedFinger) //需要手指手势
                {
                    //手指手势          
                    Finger();
                    audioHintManagerWidget.SetHintCallback(Finger, false);// 手指提示回调               
                }

                audioHintManagerWidget.StartHint(guidanceVoice);
            }
            else
            {
                // In the looping branch no voice plays right away, and Finger runs only through
                // the hint callback.
                audioHintManagerWidget.StartHint(guidanceVoice); //循环引导
                if (isNeedFinger) //需要手指手势
                {
                    audioHintManagerWidget.SetHintCallback(Finger, false);// 手指提示回调
                    
                }
            }
        }
        /// <summary>
        /// 停止游戏父级的引导
        /// </summary>
        public virtual void StopGuidance() //停止游戏父级的引导
        {
            // The guide is hidden by notification before the hint stops, so both the on-screen
            // gesture and the voice prompt end on touch down.
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            audioHintManagerWidget.StopHint(false);//暂停提示
        }

        protected virtual void OnDisable() //对象在即将失活时，把当前的Tween全部Kill
        {
            // The null check covers a disable that comes before Init has created the list.
            if (_tweenList!=null && _tweenList.Count>0)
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
