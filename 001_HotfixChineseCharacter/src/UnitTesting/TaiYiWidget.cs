/*
 * Drives a scene character. InitFinder locates its GameObject and Animator, and
 * InitializeTaiyiPosition places it off to the left and hides it. EnterScene then shows it, walks
 * it in with a tween and switches it to idle, while RotateAndEat turns it around and starts the
 * eating animation. Animation changes are only Animator triggers, so what plays depends on the
 * controller's transitions.
 */
using System;
using System.Collections;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class TaiYiWidget : BaseWidget
    {
        // 太一相关常量
        private const float TAIYI_ENTER_X_POSITION = -12.98f;
        /// <summary>
        /// World x that EnterScene moves to; the enter position -12.98 lies to its left, so the
        /// walk moves along +x.
        /// </summary>
        private const float TAIYI_TARGET_X_POSITION = -1.3f;
        private const float TAIYI_MOVE_DURATION = 1.5f;
        
        // 太一相关属性
        public GameObject Tai_yi { get; private set; }
       
        public Animator Tai_yi_Animator { get; private set; }
        
        // 多宝相关属性
        
        public Animator NewDuoBao_Animator { get; private set; }

        public TaiYiWidget(Transform transform) : base(transform)
        {
        }

        protected TaiYiWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Path under this widget's transform. Tai_yi and its Animator stay null until
            // InitFinder runs; InitializeTaiyiPosition checks for that, but the other methods do
            // not.
            Tai_yi = FindObject("太一/太一_NOani_0");
            Tai_yi_Animator = Tai_yi.GetComponent<Animator>();
        }

        /// <summary>
        /// 播放太一走路动画
        /// </summary>
        public void PlayWalkAnimation()
        {
            // 播放太一入场动画
            Tai_yi.SetActive(true);
            // Activates the object that InitializeTaiyiPosition hid before setting the Walk
            // trigger.
            Tai_yi_Animator.SetTrigger("Walk");
        }

        public IEnumerator DelayedPlayVoice(float delay)
        {
            // After Coro.Wait(delay), both sounds are started back to back, so they play together.
            yield return Coro.Wait(delay);
            Audio.Sound.Play("unittestingicecreammechine.seg/audio/sfxcgcs119.ogg");
            Audio.Sound.Play("unittestingicecreammechine.seg/audio/sfxcgcs120.ogg");
        }

        /// <summary>
        /// 播放太一idle动画
        /// </summary>
        public void PlayIdleAnimation()
        {
            Tai_yi_Animator.SetTrigger("Idle");
        }

        /// <summary>
        /// 播放太一吃冰淇淋动画
        /// </summary>
        public void PlayEatAnimation()
        {
            Tai_yi_Animator.SetTrigger("Eat");
        }
        
        /// <summary>
        /// 太一入场
        /// </summary>
        /// <param name="onComplete">入场完成回调</param>
        public void EnterScene(Action onComplete)
        {
            // 播放太一走路动画
            PlayWalkAnimation();
            
            // 移动太一到目标位置
            Tai_yi.transform.DOMoveX(TAIYI_TARGET_X_POSITION, TAIYI_MOVE_DURATION)
                .SetEase(Ease.OutQuad)
                .OnComplete(() =>
                {
                    // 到达后播放IDLE动画
                    PlayIdleAnimation();
                    
                    // Runs only after the 1.5 s OutQuad move finishes and the Idle trigger is set.
                    onComplete?.Invoke();
                });
        }

        /// <summary>
        /// 旋转太一并播放吃冰淇淋动画
        /// </summary>
        /// <param name="onComplete">动画完成回调</param>
        public void RotateAndEat(Action onComplete)
        {
            // 旋转太一180度
            Tai_yi.transform.DORotate(new Vector3(0, 180, 0), 0.5f)
                .SetEase(Ease.OutQuad)
                .OnComplete(() =>
                {
                    // 播放吃冰淇淋动画
                    PlayEatAnimation();
                    
                    // DORotate targets absolute angles, so a second call leaves the facing at y
                    // 180 rather than turning again. The callback fires as soon as Eat is
                    // triggered, not when the eating animation ends.
                    onComplete?.Invoke();
                });
        }

        /// <summary>
        /// 初始化太一位置
        /// </summary>
        public void InitializeTaiyiPosition()
        {
            // Only x changes; the y and z of the current world position are kept, and the object
            // stays hidden until EnterScene shows it.
            if (Tai_yi != null)
            {
                var pos = Tai_yi.transform.position;
                pos.x = TAIYI_ENTER_X_POSITION;
                Tai_yi.transform.position = pos;
                Tai_yi.SetActive(false);
            }
        }
    }
}
