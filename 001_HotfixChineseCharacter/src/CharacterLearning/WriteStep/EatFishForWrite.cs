/*
 * Plays the fish feedback for the writing step: the character is hidden and a duck shown for
 * duckPlayDuration seconds, then the character returns and the transform effect replays before
 * finish is called. InitFinder finds the duck and fish under this item. ChangeEffect sits under a
 * separate parent, so FindOutside has to run before ResetItem or Feedback use it.
 */
using System.Collections;
using UnityEngine;
using static Hotfix.Audio;
using ILRuntime.Redstone;
using App.Main;
using DG.Tweening;
using XPI;
using UnityEngine.UI;
using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class EatFishForWrite : EatItemForWriteBase
    {
        public GameObject Duck { get; private set; }
        public GameObject ChangeEffect { get; private set; }

        /// <summary>
        /// Seconds the duck stays visible; public so the scene can tune it.
        /// </summary>
        public float duckPlayDuration = 2.1f;

        public override void ResetItem()
        {
            base.ResetItem();
            Duck.SetActive(false);
            if (null != SpriteTrans) SpriteTrans.gameObject.SetActive(true);
            ChangeEffect.SetActive(false);
        }

        protected override IEnumerator Feedback(Action finish)
        {
            Duck.SetActive(true);
            SpriteTrans.gameObject.SetActive(false);
            EatEffect.SetActive(false);
            ChangeEffect.SetActive(true);
            Sound.Play("globalassets.seg/audio/sound/sfxcgxzty029.ogg");
            Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty041.ogg");
            yield return Coro.Wait(duckPlayDuration);
            Duck.SetActive(false);
            if (null != SpriteTrans) SpriteTrans.gameObject.SetActive(true) ;
            ChangeEffect.SetActive(false);
            // Turning the effect off and on again re-runs its enable handling, so the transform
            // effect plays anew as the character reappears.
            ChangeEffect.SetActive(true);
            Sound.Play("globalassets.seg/audio/sound/sfxcgxzty029.ogg");
            finish();
            // Checked after finish, so the character idles only if that call did not end the step.
            if (!isFinish && null != SpriteAnimator) SpriteAnimator.SetTrigger("Idle");
        }

        protected EatFishForWrite(Transform transform) : base(transform)
        {

        }
        protected override void InitFinder()
        {
            base.InitFinder();
            Duck = BaseView.FindObject("汉字新字教学@小鸭子21_06_NOani_0 (1)", transform);
            EatItem = BaseView.FindObject("小鱼",transform);
        }

        public override void FindOutside(Transform outParent)
        {
            ChangeEffect = BaseView.FindObject("通用变身效果01_场景层", outParent);
        }
    }
}
