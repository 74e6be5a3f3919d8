/*
 * Eat item whose feedback shows a cat in place of the bone sprite for catPlayDuration seconds,
 * with a change effect and sounds. Afterwards it swaps the sprite back, replays the change effect,
 * and calls the finish callback. ChangeEffect is found under an outside parent by FindOutside, so
 * that call must come before ResetItem or Feedback uses it.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class EatBoneForWrite : EatItemForWriteBase
    {
        /// <summary>
        /// 变身特效
        /// </summary>
        public GameObject ChangeEffect { get; private set; }

        public GameObject Cat { get; private set; }

        /// <summary>
        /// Seconds the cat stays shown during Feedback before the sprite returns.
        /// </summary>
        public float catPlayDuration = 4.1f;

        protected EatBoneForWrite(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Cat = FindObject("汉字新字教学@猫_NOani_0", transform);
            EatItem = FindObject("鱼骨", transform);
        }

        public override void ResetItem()
        {
            base.ResetItem();
            // A reset returns to the sprite-visible state, with the cat and the change effect off.
            Cat.SetActive(false);
            if (null != SpriteTrans)
            {
                SpriteTrans.gameObject.SetActive(true);
            }
            ChangeEffect.SetActive(false);
        }

        protected override IEnumerator Feedback(System.Action finish)
        {
            Cat.SetActive(true);
            // Swaps the sprite for the cat and stops the eat effect while the change effect plays.
            SpriteTrans.gameObject.SetActive(false);
            EatEffect.SetActive(false);
            ChangeEffect.SetActive(true);
            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty029.ogg", false);
            Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty040.ogg", false);
            yield return ILRuntime.Redstone.Coro.Wait(catPlayDuration);
            Cat.SetActive(false);
            SpriteTrans.gameObject.SetActive(true);
            ChangeEffect.SetActive(false);
            // Off then on restarts the change effect for the swap back.
            ChangeEffect.SetActive(true);
            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty029.ogg", false);
            finish();
            // The Idle trigger is set after finish runs, and only while isFinish is false and an
            // animator exists.
            if (!isFinish && null != SpriteAnimator)
            {
                SpriteAnimator.SetTrigger("Idle");
            }
        }

        public override void FindOutside(Transform outParent)
        {
            ChangeEffect = FindObject("通用变身效果01_场景层", outParent);
        }
    }
}
