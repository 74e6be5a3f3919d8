/*
 * Controls the tyre shelter through animator clips: the _1 clip opens it, and the _2 clip is
 * played to finish, either by the coroutine or in the catch callback. PlayShelterAnimation starts
 * OpenAndClose only when _actionCor is null. The coroutine clears _actionCor at its end, so a tap
 * during a run starts nothing new.
 */
using System;
using System.Collections;
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eba
{
    public class TyreShelterCtrl : ShelterCtrl
    {
        public Animator _animator;
        private float _openAnimationTime;
        private CoroutineID _actionCor;

        protected TyreShelterCtrl(Transform trans) : base(trans)
        {
        }

        protected override void Load()
        {
            ShelterType = ShelterType.轮胎;
            _animator = gameObject.GetComponent<Animator>();
            // Children 0 and 1 are not read here, and the points use indices 2 to 5.
            TipsPoint = transform.GetChild(2);
            HidingPoint = transform.GetChild(3);
            RunAwayPoint = transform.GetChild(4);
            OverShowTf = transform.GetChild(5);
            _openAnimationTime = ChineseCharacterUtility.GetAnimatorLength(_animator, "轮胎_汉字-人_开门_1");
        }

        public override void DoChildAction()
        {
            CurrentKakurenboChild.DoCatchAction(() => { ActionOver(); }, () =>
            {
                if (XPI.Sys.Perf.Overall != XPI.Sys.PerfLevel.Mediocre)
                {
                    Audio.Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00103.ogg", Token, false);
                }

                // Runs in the second callback given to DoCatchAction, after a sound that is
                // skipped on the Mediocre performance level.
                _animator.Play("轮胎_汉字-人_开门_2");
            }, RunAwayPoint.position, true, 1f);
        }

        public override void PlayShelterAnimation(Action callback)
        {
            _removeCanHideShelter?.Invoke(this);
            if (_actionCor == null)
            {
                _actionCor = ILRuntime.Redstone.ILRSTunnel.CurrentScene.Coroutine.Add(RefSObject,OpenAndClose(callback));
            }
        }

        private IEnumerator OpenAndClose(Action callback)
        {
            // Playing 关好 first resets the tyre to its closed state, so the _1 clip starts from its
            // beginning.
            _animator.Play("关好");
            _animator.Play("轮胎_汉字-人_开门_1");
            Audio.Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00102.ogg", Token, false);
            yield return Coro.Wait(_openAnimationTime);
            // With a child hiding, the coroutine ends after opening and DoChildAction plays the _2
            // clip. Callback is invoked only on the empty path.
            if (CurrentKakurenboChild == null)
            {
                // Timing on the empty path: with a 0.8 s clip, callback runs about 0.8 + 1 + 0.8 =
                // 2.6 s after the tap.
                yield return Coro.Wait(1);
            if (XPI.Sys.Perf.Overall != XPI.Sys.PerfLevel.Mediocre)
            {
                
                    Audio.Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00103.ogg", Token, false);
            }
                _animator.Play("轮胎_汉字-人_开门_2");
                yield return Coro.Wait(_openAnimationTime);
                callback?.Invoke();
            }

            _actionCor = null;
        }

        protected override void OnDispose()
        {
            // Stops any coroutine that is still running before the base disposes.
            ILRuntime.Redstone.ILRSTunnel.CurrentScene.Coroutine.Remove(_actionCor);
            base.OnDispose();
        }
    }

}
