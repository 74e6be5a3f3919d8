/*
 * Drives the bow. The arrows are the children of one node and are used in turn, round-robin.
 * ApplyArrow loads the next arrow at the shoot point and sets isReady once the pull animation and
 * draw sound have started. ShootTarget and ShootNothing clear isReady, aim the bow and fire the
 * loaded arrow, either into a target's ArrowPoint or at a world point, then reload if isAutoApply
 * is set. The expected call order is Init, then InitBow, Show and ApplyArrow, while ReturnArrow
 * takes back arrows that targets release.
 */
using System;
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5341
{
    public class ShootBowControl : BaseWidgetWithSObject
    {
        public Transform Bow { get; private set; }
        public Animator Anim { get; private set; }
        public Transform ArrowParent { get; private set; }
        public Transform ShootArrowPoint { get; private set; }
        public Transform ShootNothingParent { get; private set; }
        public Transform[] Arrows { get; private set; }

        /// <summary>
        /// Cleared at the start of every shot and set only at the end of the reload coroutine, so
        /// callers that check it cannot fire while an arrow is in flight or still loading.
        /// </summary>
        public bool isReady;
        /// <summary>
        /// When false, ApplyArrow does nothing, so the last shot leaves the bow empty.
        /// </summary>
        public bool isAutoApply = true;
        /// <summary>
        /// Index of the arrow to load next; it wraps to 0, so with three arrows it runs 0, 1, 2, 0.
        /// </summary>
        private int _currentArrowIndex;
        private Action<ShootTargetBase> _onShootTarget;
        private Vector3 _arrowHidePos;
        /// <summary>
        /// Replaced on every reload, so both shot coroutines copy it into a local before their
        /// first wait.
        /// </summary>
        private Transform _currentArrow;
        private XPI.Aud.IAudioPlaybackInfo _audioEff;

        protected ShootBowControl(Transform transform) : base(transform)
        {
        }

        public void Init()
        {
            gameObject.SetActive(false);
            // The parent for missed arrows is looked up two levels above the bow.
            FindOutside(transform.parent.parent);
            for (int i = 0; i < Arrows.Length; i++)
            {
                Arrows[i].gameObject.SetActive(false);
            }
        }

        public void InitBow(Action<ShootTargetBase> onShootTarget)
        {
            for (int i = 0; i < Arrows.Length; i++)
            {
                // Moves each arrow 1.8 units back along its own forward axis.
                Arrows[i].Translate(Vector3.forward * (-1.8f), Space.Self);
            }
            // Arrows[0], after that offset, gives the position ReturnArrow uses, so Arrows must
            // hold at least one element here.
            _arrowHidePos = Arrows[0].localPosition;
            _onShootTarget = onShootTarget;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            // From() makes the bow start 2.5 units back and slide into its current place over 0.3
            // seconds.
            Bow.DOBlendableMoveBy(Vector3.forward * -2.5f, 0.3f).SetLink(Bow.gameObject).From();
        }

        public void Hide()
        {
            Bow.DOBlendableMoveBy(Vector3.forward * -2.5f, 0.3f)
                .SetLink(Bow.gameObject)
                .OnComplete(() =>
                {
                    // Undoes the 2.5-unit move once the tween ends, so the next Show slides in to
                    // the same resting place.
                    Bow.position += Vector3.forward * 2.5f;
                    if (gameObject.activeSelf)
                    {
                        gameObject.SetActive(false);
                    }
                });
        }
        
        public void ShootTarget(ShootTargetBase target)
        {
            isReady = false;
            // Marked before the 0.1-second aim, so code that skips targets marked as hit ignores
            // this one at once.
            target.isMarkHit = true;
            ChineseCharacterUtility.StartCor(RefSObject,AnimAndShootTarget(target));
        }

        IEnumerator AnimAndShootTarget(ShootTargetBase target)
        {
            Transform arrow = _currentArrow;
            // Keeps the target from hiding on its own while the arrow is on its way.
            target.StopAutoHideCor();
            Bow.DOLookAt(target.ArrowPoint.position, 0.1f).SetEase(Ease.Linear).SetLink(Bow.gameObject);
            yield return Coro.Wait(0.1f);
            StopDrawBowEff();
            Anim.SetTrigger("Shoot");
            Audio.Sound.Play("z_0x5341.seg/audio/sound/sfxcgxzshi03102.ogg");
            // Parenting to ArrowPoint makes the arrow ride with the target, and lets the target's
            // hide handler find it as ArrowPoint's first child.
            arrow.SetParent(target.ArrowPoint);
            arrow.DOLocalMove(Vector3.zero, 0.1f).SetEase(Ease.Linear).SetLink(arrow.gameObject);
            arrow.DOScale(0.8f, 0.1f).SetEase(Ease.Linear).SetLink(arrow.gameObject);
            target.PlayHit();
            yield return Coro.Wait(0.1f);
            _onShootTarget(target);
            ApplyArrow();
        }

        public void ShootNothing(Vector3 p)
        {
            isReady = false;
            ChineseCharacterUtility.StartCor(RefSObject,AnimAndShootNothing(p));
        }

        IEnumerator AnimAndShootNothing(Vector3 p)
        {
            Transform curArrow = _currentArrow;
            Bow.DOLookAt(p, 0.1f).SetEase(Ease.Linear).SetLink(Bow.gameObject);
            yield return Coro.Wait(0.1f);
            StopDrawBowEff();
            Anim.SetTrigger("Shoot");
            Audio.Sound.Play("z_0x5341.seg/audio/sound/sfxcgxzshi03103.ogg");
            // A missed arrow flies for 0.2 seconds, shrinks to zero during the last 0.1 of them,
            // then is deactivated; the reload resets its parent, scale, rotation and position when
            // it is used again.
            curArrow.SetParent(ShootNothingParent);
            curArrow.DOMove(p, 0.2f).SetEase(Ease.Linear).SetLink(curArrow.gameObject);
            curArrow.DOScale(0,0.1f).SetEase(Ease.Linear).SetDelay(0.1f).SetLink(curArrow.gameObject);
            yield return Coro.Wait(0.2f);
            curArrow.gameObject.SetActive(false);
            ApplyArrow();
        }

        public void ApplyArrow()
        {
            if (isAutoApply)
            {
                ChineseCharacterUtility.StartCor(RefSObject,ApplayArrowCor());
            }
        }

        IEnumerator ApplayArrowCor()
        {
            // The chosen arrow may still be tweening or stuck in a target, so its tweens are
            // killed and its transform reset before reuse.
            _currentArrow = Arrows[_currentArrowIndex];
            if (DOTween.IsTweening(_currentArrow))
            {
                DOTween.Kill(_currentArrow);
            }
            _currentArrow.gameObject.SetActive(true);
            _currentArrow.SetParent(ShootArrowPoint);
            _currentArrow.localScale = Vector3.one;
            _currentArrow.localEulerAngles = Vector3.zero;
            _currentArrow.localPosition = Vector3.zero;
            // From() slides the arrow in from 1.8 units back to the shoot point over 0.05 seconds.
            _currentArrow.DOLocalMove(Vector3.forward * -1.8f, 0.05f).SetLink(_currentArrow.gameObject).From();
            _currentArrowIndex++;
            if (_currentArrowIndex >= Arrows.Length)
            {
                _currentArrowIndex = 0;
            }
            yield return Coro.Wait(0.05f);
            Anim.SetTrigger("Pull");
            PlayDrawBowEff();
            yield return Coro.Wait(0.05f);
            // The bow becomes ready 0.1 seconds after the reload starts.
            isReady = true;
        }

        public void ReturnArrow(Transform arrow)
        {
            arrow.SetParent(transform.parent);
            arrow.localPosition = _arrowHidePos;
            arrow.gameObject.SetActive(false);
        }

        public void FindOutside(Transform outParent)
        {
            ShootNothingParent = BaseView.FindObject("Shoot", outParent).transform;
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Bow = transform;
            Anim = BaseView.FindObject("汉字新字教学@弓_NOani_0", transform).GetComponent<Animator>();
            ArrowParent = BaseView.FindObject("箭父物体", transform).transform;
            ShootArrowPoint =
                BaseView.FindObject("汉字新字教学@弓_NOani_0/弓01/弓17/发射点", transform).transform;
            // Arrows holds every direct child of the arrow parent, in sibling order.
            Arrows = new Transform[ArrowParent.childCount];
            for (int i = 0; i < Arrows.Length; i++)
            {
                Arrows[i] = ArrowParent.GetChild(i);
            }
        }

        #region 音效

        public void PlayDrawBowEff()
        {
            // Stopping first keeps only one draw sound alive.
            StopDrawBowEff();
            _audioEff = Audio.Sound.Play("z_0x5341.seg/audio/sound/sfxcgxzshi03101.ogg");
            // Clears the handle when the sound ends by itself, so StopDrawBowEff skips it.
            _audioEff.PlaybackComplete.AddListener((aud) => { _audioEff = null; });
        }

        public void StopDrawBowEff()
        {
            _audioEff?.Stop(stopEvents: true);
            _audioEff = null;
        }

        #endregion
    }
}
