/*
 * One pop-up wool tuft. Show flattens it on z and tweens it back to its original scale with an
 * elastic ease. It re-enables the collider after 0.3 s and, when given a positive time, starts a
 * coroutine that hides it later. Hide first runs the before-hide callback and stops that timer. It
 * then either snaps the scale to zero or tweens flat and then to zero, clears isShow, disables the
 * collider and runs the hide callback. The two callbacks are supplied by the owner through
 * SetHideCallback.
 */
using static ILRuntime.Redstone.ILRSCoroutine;
using System;
using System.Collections;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7f8a
{
    public class SheepHair : BaseWidgetWithSObject
    {
        public Transform HairTrans { get; private set; }

        public GameObject Hair { get; private set; }

        public Collider Coll { get; private set; }

        public bool isShow;

        public int index;
        
        /// <summary>
        /// Captured in Initialize; both the show and hide animations are built from it.
        /// </summary>
        private Vector3 _oriScale;

        /// <summary>
        /// A value of 0 or below means no automatic hide; Show overwrites it on every call.
        /// </summary>
        private float _showTime = -1;

        /// <summary>
        /// Handle of the WaitToHide coroutine used by StopWait and OnDispose to cancel it.
        /// </summary>
        private CoroutineID _waitToHideCor;

        private Action<SheepHair>   _hideCallback;
        
        private Action<SheepHair>  _beforeHideCallback;
        
        protected SheepHair(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Hair = gameObject;
            HairTrans = this.transform;
            Coll = transform.GetChild(0).GetComponent<Collider>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _oriScale = HairTrans.localScale;
        }

        public void SetIndex(int sheepIndex)
        {
            index = sheepIndex;
        }

        public void SetHideCallback(Action<SheepHair> hideCallback,Action<SheepHair> beforeHideCallback)
        {
            _hideCallback = hideCallback;
            _beforeHideCallback = beforeHideCallback;
        }

        public void SetToPoint(Transform point)
        {
            HairTrans.SetParent(point);
            HairTrans.localPosition = Vector3.zero;
            HairTrans.localEulerAngles = Vector3.zero;
        }

        public void Show(float showTime = -1, Action callback = null)
        {
            // The collider stays off for the first 0.3 s of the pop-in, so the tuft cannot be hit
            // before it has visibly appeared.
            Coll.enabled = false;
            // DOKill(true) completes any running tween, so a pending hide's OnComplete runs now.
            // That includes its hide callback and isShow = false, which is why isShow is set to
            // true only after this line.
            HairTrans.DOKill(true);
            ChineseCharacterUtility.Invoke(RefSObject, 0.3f, () =>
            {
                Coll.enabled = true;
            });
            isShow = true;
            // Starting from zero depth makes the tuft grow outward only along z.
            HairTrans.localScale = new Vector3(_oriScale.x, _oriScale.y, 0);
            HairTrans.DOScale(_oriScale, 0.5f).SetEase(Ease.OutElastic).SetLink(HairTrans.gameObject).OnComplete(() =>
            {
                callback?.Invoke();
            });
            _showTime = showTime;
            // Example: Show(2f) hides the tuft 2 s later; the default of -1 leaves it up until
            // Hide is called.
            if (_showTime > 0)
            {
                StartWait();
            }
        }

        /// <summary>
        /// Cancels any earlier timer first, so the full _showTime is counted again from now.
        /// </summary>
        public void StartWait()
        {
            StopWait();
            _waitToHideCor = ChineseCharacterUtility.StartCor(RefSObject, WaitToHide());
        }

        public void StopWait()
        {
            if (_waitToHideCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToHideCor);
            }
        }

        private IEnumerator WaitToHide()
        {
            yield return Coro.Wait(_showTime);
            Hide();
        }

        public void Hide(bool isSnap = false)
        {
            // Runs before any scale change, so the owner can drop this tuft from its bookkeeping
            // before the animation starts.
            _beforeHideCallback?.Invoke(this);
            StopWait();
            HairTrans.DOKill(true);
            // The snap path runs the hide callback before clearing isShow and the collider. The
            // tween path runs it after both, so the callback sees a different isShow on each path.
            if (isSnap)
            {
                HairTrans.localScale = Vector3.zero;
                _hideCallback?.Invoke(this);
                isShow = false;
                Coll.enabled = false;
            }
            else
            {
                // Flattens on z over 0.32 s, then sets the scale to zero so nothing stays visible.
                HairTrans.DOScale(new Vector3(_oriScale.x, _oriScale.y, 0), 0.32f).SetEase(Ease.InBack).SetLink(HairTrans.gameObject).OnComplete(() =>
                {
                    HairTrans.localScale = Vector3.zero;
                    isShow = false;
                    Coll.enabled = false;
                    _hideCallback?.Invoke(this);
                });
            }
        }

        public void ScaleHair(int loopTime = -1)
        {
            // With the default of -1, DOTween loops forever, stretching z to 1.5× and back every
            // 0.2 s. The loop ends only when Show or Hide kills the tweens.
            HairTrans.DOScale(new Vector3(_oriScale.x, _oriScale.y, _oriScale.z * 1.5f), 0.2f).SetEase(Ease.Linear)
                .SetLoops(loopTime, LoopType.Yoyo).SetLink(HairTrans.gameObject);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_waitToHideCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToHideCor);
            }
            // Also drops a pending collider re-enable from Show.
            ChineseCharacterUtility.CancelAllInvoke(RefSObject);
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
