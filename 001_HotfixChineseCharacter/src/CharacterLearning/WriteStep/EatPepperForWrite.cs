/*
 * Pepper reaction for the eating step. After the base class has emptied the bowls into the
 * character's mouth, Feedback attaches a fire effect to that mouth and places it from stored
 * transform data picked by character name. It then plays a character-specific sound and waits
 * clipDuratin before calling finish. ResetItem takes the effect back from the mouth and hides it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class EatPepperForWrite : EatItemForWriteBase
    {
        #region 组件
        public GameObject FireEffect { get; private set; }
        #endregion

        protected EatPepperForWrite(Transform transform) : base(transform)
        {

        }

        #region 初始化 / 帧循环 / 检视Inspector
        /// <summary>
        /// 赋值
        /// </summary>
        public override void Init(Animator sa, float eatD, Transform st, Camera cam, GameObject de, GameObject ee)
        {
            base.Init(sa, eatD, st, cam, de, ee);
        }
        /// <summary>
        /// 初始化控件
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            // The fire effect and the pepper template are both looked up under this widget's own
            // transform.
            FireEffect = BaseView.FindObject("辣椒喷火特效", this.transform);
            EatItem = BaseView.FindObject("辣椒", this.transform);
        }
        #endregion

        #region 业务逻辑

        #region 重置物体
        public override void ResetItem()
        {
            base.ResetItem();
            // Feedback leaves the effect under _mouth, so it is reparented here before hiding.
            FireEffect.transform.SetParent(this.transform);
            FireEffect.SetActive(false);
        }

        #endregion

        #region 反馈动画

        protected override IEnumerator Feedback(Action finish)
        {
            if (null != (SpriteAnimator))
            {
                SpriteAnimator.SetTrigger("PlaySpit");
            }
            // Relies on _mouth, which EatBowlFood sets before PlayFeedback starts this coroutine.
            FireEffect.transform.SetParent(this._mouth);
            // The default entry is looked up by its full key string; names containing 心月狐 or 太一
            // switch to their own entries, and the chosen placement is applied as local values
            // under the mouth.
            var transInfo = FireEffect.GetComponent<App.Main.EffectIdentity>().GetTransformInfo("房日兔  . 猛豹 .冬至");
            if (this.SpriteTrans.name.Contains("心月狐"))
            {
                transInfo = FireEffect.GetComponent<App.Main.EffectIdentity>().GetTransformInfo("心月狐");
            }
            else if (this.SpriteTrans.name.Contains("太一"))
            {
                transInfo = FireEffect.GetComponent<App.Main.EffectIdentity>().GetTransformInfo("太一");
            }
            FireEffect.transform.localPosition = transInfo.localPosition;
            FireEffect.transform.localEulerAngles = transInfo.eulerAngles;
            FireEffect.transform.localScale = transInfo.localScale;
            // The sound is chosen by the first matching name in this order, with a fallback for
            // any other name.
            if (this.SpriteTrans.name.Contains("太一"))
            {
                Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty186.ogg", false);
            }
            else if (this.SpriteTrans.name.Contains("心月狐"))
            {
                Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty180.ogg", false);
            }
            else if (this.SpriteTrans.name.Contains("房日兔"))
            {
                Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty157.ogg", false);
            }
            else if (this.SpriteTrans.name.Contains("猛豹"))
            {
                Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty183.ogg", false);
            }
            else
            {
                Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty190.ogg", false);
            }

            // Turning the effect off before on makes it re-enable even if it was still active from
            // an earlier run.
            FireEffect.SetActive(false);
            FireEffect.SetActive(true);
            yield return Coro.Wait(clipDuratin);
            // finish is called before the Idle trigger, so the next step starts in the same frame
            // the character is sent back to Idle; with isFinish set, Idle is skipped.
            finish();
            if (!isFinish && null != (SpriteAnimator))
            {
                SpriteAnimator.SetTrigger("Idle");
            }
        }
        #endregion

        #endregion

        #region 界面回调
        #endregion
        #region 代码响应
        #endregion

    }
}
