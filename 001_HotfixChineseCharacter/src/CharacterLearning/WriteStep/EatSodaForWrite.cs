/*
 * Soda reaction for the eating step: Feedback makes the character dizzy with a character-specific
 * sound and triggers a separate scale Animator found outside this widget. It then returns the
 * character to Idle and calls finish after 3.2 s. FindOutside must run before ResetItem or
 * Feedback, since both use ScaleAnimator, and Init must run before ResetItem so that Shadow is
 * found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class EatSodaForWrite : EatItemForWriteBase
    {
        protected EatSodaForWrite(Transform transform) : base(transform)
        {

        }

        #region 组件
        #endregion

        #region 初始化 / 帧循环 / 检视Inspector
        /// <summary>
        /// 赋值
        /// </summary>
        public override void Init(Animator sa, float eatD, Transform st, Camera cam, GameObject de, GameObject ee)
        {
            base.Init(sa, eatD, st, cam, de, ee);
            // Finds TrainingShadow anywhere under the sprite by depth-first search; it is null if
            // there is none.
            Shadow = GetTransform(SpriteTrans, "TrainingShadow");
        }
        /// <summary>
        /// 初始化控件
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            EatItem = BaseView.FindObject("汽水", this.transform);
        }

        /// <summary>
        /// 外钻组件设置
        /// </summary>
        /// <param name="outParent"></param>
        public override void FindOutside(Transform outParent)
        {
            // Takes the Animator on the SpritePoint object under outParent, which lies outside
            // this widget's own transform.
            this.ScaleAnimator = BaseView.FindObject("SpritePoint", outParent).GetComponent<Animator>();
        }
        #endregion

        #region 业务逻辑
        #region 重置物体
        public override void ResetItem()
        {
            base.ResetItem();
            // Disabling the animator stops it from driving the scale, so the 2.2 set next stays in
            // place until Feedback enables it again.
            this.ScaleAnimator.enabled = false;
            this.ScaleAnimator.transform.localScale = Vector3.one * 2.2f;

            if (null != SpriteTrans)
            {
                // Puts the shadow back under the sprite whenever a sprite is set.
                Shadow.SetParent(this.SpriteTrans);
            }
        }
        #endregion

        #region 反馈动画

        protected override IEnumerator Feedback(Action finish)
        {
            if (null != (SpriteAnimator))
            {
                SpriteAnimator.SetTrigger("PlayDizzy");
                // The dizzy sound plays only when there is an animator, since it sits inside the
                // same check.
                this.PlayDizzyAudio();
            }
            Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty039.ogg", false);
            this.ScaleAnimator.enabled = true;
            this.ScaleAnimator.SetTrigger("Play");
            // Timing: 2.7 s of dizzy and scale animation, then Idle, then 0.5 s more before
            // finish, 3.2 s in total.
            yield return Coro.Wait(2.7f);
            if (null != (SpriteAnimator))
            {
                SpriteAnimator.SetTrigger("Idle");
            }

            yield return Coro.Wait(0.5f);
            finish();
        }

        public void PlayDizzyAudio()
        {
            if (this.SpriteTrans.name.Contains("太一"))
            {
                Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty160.ogg", false);
            }
            else if (this.SpriteTrans.name.Contains("心月狐"))
            {
                Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty168.ogg", false);
            }
            else if (this.SpriteTrans.name.Contains("房日兔"))
            {
                Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty164.ogg", false);
            }
            else if (this.SpriteTrans.name.Contains("猛豹"))
            {
                Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty172.ogg", false);
            }
            else
            {
                Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty176.ogg", false);
            }
        }
        #endregion

        #endregion

        #region 界面回调
        #endregion
        #region 代码响应
        #endregion

        /// <summary>
        /// Set by FindOutside; ResetItem disables it and Feedback enables it again.
        /// </summary>
        public Animator ScaleAnimator { get; private set; }
        /// <summary>
        /// Set by Init from the sprite's children and reparented under the sprite by ResetItem.
        /// </summary>
        public Transform Shadow { get; private set; }
    }
}
