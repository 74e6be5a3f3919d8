/*
 * Controls the slide shelter, whose door is driven by animator clips. Tips and an empty tap run
 * OpenAndCloseTwice as a coroutine whose id is kept in _doorCor. Each new start removes the
 * running coroutine first, so two door sequences do not overlap. A tap on a hiding child goes to
 * DoChildAction instead, which cancels any door coroutine, opens the door, moves the child to
 * _slidePoint and plays the slide, then runs the catch action and closes the door. A rabbit waits
 * at its own point, _ribbitHidingPoint.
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
    public class SlipperySlideShelterCtrl : ShelterCtrl
    {
        public Animator _animator;
        private CoroutineID _doorCor;
        private Transform _slidePoint;
        private float _openAnimationTime;
        public Transform _ribbitHidingPoint;

        protected SlipperySlideShelterCtrl(Transform trans) : base(trans)
        {
        }

        protected override void Load()
        {
            ShelterType = ShelterType.滑滑梯;
            _animator = gameObject.GetComponent<Animator>();
            // Children 0 to 2 are not read here, and the points use indices 3 to 8.
            TipsPoint = transform.GetChild(3);
            HidingPoint = transform.GetChild(4); 
            RunAwayPoint = transform.GetChild(5);
            _slidePoint = transform.GetChild(6);
            _ribbitHidingPoint = transform.GetChild(7);
            OverShowTf = transform.GetChild(8);
            _openAnimationTime = ChineseCharacterUtility.GetAnimatorLength(_animator, "滑滑梯_汉字-人_开门");
        }

        public override void SetKakurenboRabbit(RabbitCtrl rabbit)
        {
            _currentRabbit = rabbit;
            _currentRabbit.transform.position = _ribbitHidingPoint.position;
        }

        public override void DoChildAction()
        {
            _removeCanHideShelter?.Invoke(this);
            if (_doorCor != null)
            {
                ILRuntime.Redstone.ILRSTunnel.CurrentScene.Coroutine.Remove(_doorCor);
            }

            CurrentKakurenboChild.SetCatched();
            // Cleared here because the tip coroutine that would clear it was just removed.
            _isTips = false;
            // Toggling the animator off and on, then playing 关好门, restarts it from the closed-door
            // state before the opening clip plays.
            _animator.enabled = false;
            _animator.enabled = true;
            _animator.Play("关好门");
            //开门
            _animator.Play("滑滑梯_汉字-人_开门");
            Audio.Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00107.ogg", Token, false);
            // Matches the child to the hiding pose while the door opens.
            CurrentKakurenboChild.transform.localScale = HidingPoint.localScale;
            CurrentKakurenboChild.transform.localEulerAngles = HidingPoint.localEulerAngles;
            // Starts 0.3 s before the opening clip ends, so with a 1.0 s clip the child moves to
            // the slide at 0.7 s.
            DOTween.Sequence().AppendInterval(_openAnimationTime-0.3f).AppendCallback(() =>
            {
                // These checks cover state that changes during the wait, such as a reset that
                // clears CurrentKakurenboChild.
                if (_slidePoint != null && CurrentKakurenboChild != null)
                {
                    CurrentKakurenboChild.transform.position = _slidePoint.position;
                    CurrentKakurenboChild.transform.localEulerAngles = Vector3.zero;
                    CurrentKakurenboChild.transform.localScale = _slidePoint.localScale;

                    CurrentKakurenboChild.PlaySlide(_slidePoint.position, () =>
                    {
                        if (RunAwayPoint != null && CurrentKakurenboChild != null)
                        {
                            // The fourth argument is false here, where the other shelters pass
                            // true.
                            CurrentKakurenboChild.DoCatchAction(() => { ActionOver(); }, null,
                                RunAwayPoint.position, false, 1.2f);
                            Audio.Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00108.ogg", Token, false);
                            _animator.Play("关门");
                        }
                    });
                }
            }).SetLink(gameObject).SetLink(CurrentKakurenboChild.gameObject).SetLink(_slidePoint.gameObject).SetLink(RunAwayPoint.gameObject);
        }

        public override void PlayShelterAnimation(Action callback)
        {
            _removeCanHideShelter?.Invoke(this);
            if (_doorCor != null)
            {
                ILRuntime.Redstone.ILRSTunnel.CurrentScene.Coroutine.Remove(_doorCor);
            }

            // Runs one pass only (twice is false), and callback runs at the end of the coroutine.
            _doorCor = ILRuntime.Redstone.ILRSTunnel.CurrentScene.Coroutine.Add(RefSObject,OpenAndCloseTwice(false, callback));
        }
        public override void PlayTipsAnimation()
        {
            _isTips = true;
            if (_doorCor != null)
            {
                ILRuntime.Redstone.ILRSTunnel.CurrentScene.Coroutine.Remove(_doorCor);
            }

            // In the tip variant the door opens and closes twice, and _isTips clears only after
            // the second close.
            _doorCor = ILRuntime.Redstone.ILRSTunnel.CurrentScene.Coroutine.Add(RefSObject,OpenAndCloseTwice(true));
        }
        private IEnumerator OpenAndCloseTwice(bool twice = true, Action callback = null)
        {
            _animator.enabled = false;
            _animator.enabled = true;
            _animator.Play("关好门");
            //开门
            _animator.Play("滑滑梯_汉字-人_开门");
            Audio.Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00107.ogg", Token, false);
            // The same wait object is yielded after each step, and each wait is built from
            // _openAnimationTime.
            var wait = Coro.Wait(_openAnimationTime);
            yield return wait;
            //关门
            _animator.Play("关门");
            Audio.Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00108.ogg", Token, false);
            yield return wait;
            if (twice)
            {
                _animator.Play("滑滑梯_汉字-人_开门");
                Audio.Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00107.ogg", Token, false);
                yield return wait;
                _animator.Play("关门");
                Audio.Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00108.ogg", Token, false);
            }

            // Cleared only at the end, so while a tip runs, CheckHindingChild reports no tappable
            // child unless isLast is passed.
            _isTips = false;
            callback?.Invoke();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Removes a door coroutine that is still running when the widget goes away.
            ChineseCharacterUtility.RemoveCor(_doorCor);
        }
    }
}
