/*
 * Drives the boy character in the coin interaction: it finds his animator and shadow, scales him
 * in, turns, walks and moves him with DOTween tweens, and plays a jump on request. Jump blocks
 * re-entry through IsJump until a delayed coroutine clears the flag and calls the finish callback,
 * so InitBoy must have supplied both callbacks before the first jump or trigger contact. Trigger
 * contacts on the object are passed to the hit callback as the other collider's GameObject.
 * AutoRun picks between the higher jump ending in the walk trigger and the normal jump ending in
 * the idle trigger.
 */
using System;
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Events;
using CoroutineID = ILRuntime.Redstone.ILRSCoroutine.CoroutineID;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5143
{
    public class BoyRunToGetCoin : BaseWidgetWithSObject
    {
        public Transform Boy { get; private set; }
        public Transform Shadow { get; private set; }
        public Animator Anim { get; private set; }
        /// <summary>
        /// Shadow follower created in Initialize; it only starts tracking the boy once Show's
        /// scale-in has completed.
        /// </summary>
        private UpdateShadowWidget _shadowCtrl;
        /// <summary>
        /// _jumpHight and _jumpDuration are the working values for the current jump; Jump
        /// overwrites both from the higher or normal pair below before each tween.
        /// </summary>
        private float _jumpHight = 0.8f;
        private float _jumpDuration = 0.15f;
        private float _jumpHigher = 1.2f;
        private float _jumpHigherDuration = 0.18f;
        private float _jumpNormal = 0.8f;
        private float _jumpNormalDuration = 0.15f;
        /// <summary>
        /// Ground height read in Initialize; Jump snaps the boy back to it before each jump.
        /// </summary>
        private float _oriPositionY;
        private Action<GameObject> _onHitPiggy;
        private Action _onJumpFinish;
        /// <summary>
        /// True selects the 1.2 height over 0.18 s and the walk trigger after landing; false
        /// selects 0.8 over 0.15 s and the idle trigger.
        /// </summary>
        public bool AutoRun { get; set; } = true;
        /// <summary>
        /// Stays true for the whole jump, including the trailing 0.1 s delay; Jump calls made
        /// meanwhile are ignored.
        /// </summary>
        public bool IsJump { get; set; }
        /// <summary>
        /// The ground height is read before the scale is zeroed, and the shadow is told to follow
        /// the boy but does not start until Show completes.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _shadowCtrl = this.AddWidget<UpdateShadowWidget>(Shadow);
            _oriPositionY = Boy.position.y;
            Boy.localScale = Vector3.zero;
            _shadowCtrl.transform.GetComponent<Renderer>().material.renderQueue = 3001;
            _shadowCtrl.SetFollowTarget(Boy);
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        /// <summary>
        /// The trigger handler is only removed while the GameObject still exists; once it is
        /// destroyed the Unity null check returns early.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (null == gameObject)
            {
                return;
            }
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        public void InitBoy(Action<GameObject> onHitPiggy, Action onJumpFinish)
        {
            _onHitPiggy = onHitPiggy;
            _onJumpFinish = onJumpFinish;
        }

        public void Show()
        {
            // Grows from the zero scale set in Initialize to full size over 0.3 s; SetLink ties
            // the tween to the boy's GameObject lifetime.
            Boy.DOScale(1f, 0.3f).SetLink(Boy.gameObject).OnComplete(() => { _shadowCtrl.StartFollow(); });
        }

        public void TurnToRight()
        {
            // Rotates to an absolute local Y angle of 90 over 0.3 s; TurnToLookForward does the
            // same with 180.
            Boy.DOLocalRotate(new Vector3(0, 90, 0), 0.3f, RotateMode.FastBeyond360).SetLink(Boy.gameObject);
        }
        public void TurnToLookForward()
        {
            Boy.DOLocalRotate(new Vector3(0, 180, 0), 0.3f, RotateMode.FastBeyond360).SetLink(Boy.gameObject);
        }
        public void StartWalk()
        {
            Anim.SetTrigger("Walk");
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void Jump()
        {
            if (!IsJump)
            {
                Anim.SetTrigger("Jump");
                // The integer overload of Random.Range excludes the upper bound, so each of the
                // three sounds has equal odds.
                switch (UnityEngine.Random.Range(0, 3))
                {
                    case 0:
                        Audio.Sound.Play("z_0x5143.seg/audio/sound/sfxcgxzyuan10102.ogg");
                        break;
                    case 1:
                        Audio.Sound.Play("z_0x5143.seg/audio/sound/sfxcgxzyuan10103.ogg");
                        break;
                    case 2:
                        Audio.Sound.Play("z_0x5143.seg/audio/sound/sfxcgxzyuan10104.ogg");
                        break;
                }
                IsJump = true;
                // DOKill(true) completes any running tween on the boy, such as a MoveToPos move,
                // before the height is reset and the jump begins.
                Boy.DOKill(true);
                Boy.position = new Vector3(Boy.position.x, _oriPositionY, Boy.position.z);
                if (AutoRun)
                {
                    _jumpHight = _jumpHigher;
                    _jumpDuration = _jumpHigherDuration;
                }
                else
                {
                    _jumpHight = _jumpNormal;
                    _jumpDuration = _jumpNormalDuration;
                }
                // Two Yoyo loops rise by the height and come back down, so the jump lasts twice
                // the duration, e.g. 2 × 0.18 = 0.36 s with AutoRun.
                Boy.DOBlendableMoveBy(Vector3.up * _jumpHight, _jumpDuration).SetEase(Ease.OutSine).SetLoops(2, LoopType.Yoyo).SetLink(Boy.gameObject);
                // The animation switches 0.1 s before landing, at 0.26 s for the higher jump, and
                // the flag clears and the finish callback fires 0.1 s later, at the landing time.
                WaitToFireAciton(_jumpDuration * 2 - 0.1f, () =>
                {
                    if (AutoRun)
                    {
                        Anim.SetTrigger("Walk");
                    }
                    else
                    {
                        Anim.SetTrigger("Idle");
                    }
                    WaitToFireAciton(0.1f, () =>
                    {
                        IsJump = false;
                        _onJumpFinish();
                    });

                });
            }
        }

        public void PlayHappy()
        {
            Anim.SetTrigger("Happy");
        }
        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        /// <summary>
        /// The argument is cast straight to Collider; the hit callback receives the other
        /// collider's GameObject.
        /// </summary>
        void OnTriggerEnter(object other)
        {
            var gameObj = ((Collider)other).gameObject;
            if (gameObj != null)
            {
                _onHitPiggy(gameObj);
            }
        }
        /// <summary>
        /// Moves in world space at constant speed over d seconds; a Jump during the move completes
        /// it at once through DOKill(true).
        /// </summary>
        public void MoveToPos(Vector3 pos, float d)
        {
            Boy.DOMove(pos, d).SetEase(Ease.Linear).SetLink(Boy.gameObject);
        }
        public void Hide()
        {
            Anim.gameObject.SetActive(false);
        }
        /// <summary>
        /// Runs the action after d seconds on the RefSObject coroutine runner.
        /// </summary>
        CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return RefSObject.StartCor(WaitToActon(d, ac));
        }
        IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }
#pragma warning disable format
        /// <summary>
        /// Boy is this widget's own transform; the animator and the shadow are found by path
        /// beneath it.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Boy = transform;
            Anim = BaseView.FindObject("汉字新字教学@新男孩1_红衣_NOani_0", transform).GetComponent<Animator>();
            Shadow = BaseView.FindObject("汉字新字教学@新男孩1_红衣_NOani_0/影子", transform).transform;
        }
#pragma warning restore format
        public void FindOutside(Transform outParent) { }
        protected BoyRunToGetCoin(Transform transform) : base(transform) { }
    }
}
