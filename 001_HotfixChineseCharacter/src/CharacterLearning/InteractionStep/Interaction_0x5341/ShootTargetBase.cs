/*
 * Base for pooled shooting targets. A Target transform scales up to appear and then becomes
 * clickable. To disappear it flattens on y and is then returned to the pool. InitTarget stores the
 * owner's callbacks for show, press, start-of-hide and recycle, and must run before Show, because
 * Show calls onShow without a null check. Show can schedule an automatic Hide. PlayHit turns off
 * input and triggers the hit animation, then hides after 0.4 s unless isOnHorse is set. ResetItem
 * moves Target back under OriParent and clears the flags so the target can be reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5341
{
    public class ShootTargetBase : ItemInPoolBaseWidget
    {
        public ShootTargetType shootType;

        public Animator Anim { get; set; }

        public Collider Coll { get; set; }

        public Transform ArrowPoint { get; set; }

        public Transform Target { get; set; }

        public Transform OriParent { get; set; }

        /// <summary>
        /// When true, PlayHit does not hide the target, so hiding is left to the caller. ResetItem
        /// clears it.
        /// </summary>
        public bool isOnHorse = false;

        /// <summary>
        /// Show schedules an automatic Hide only while this is true. ResetItem sets it back to
        /// true.
        /// </summary>
        public bool autoHide = true;

        public bool isMarkHit = false;

        /// <summary>
        /// Handle of the pending auto-hide from Show. It is stopped and cleared on each new Show
        /// and in StopAutoHideCor.
        /// </summary>
        private ITimeHandler _waitToHideCor;

        private Action<ShootTargetBase> _onShow;
        private Action<ShootTargetBase> _onDown;

        protected Action<ShootTargetBase> _onStartHide;
        protected Action<ShootTargetBase> _onRecycle;

        protected ShootTargetBase(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public virtual void OnAwake(Transform parent)
        {

        }

        public virtual void InitTarget(Camera cam, Action<ShootTargetBase> onShow, Action<ShootTargetBase> onDown,
            Action<ShootTargetBase> onStartHide, Action<ShootTargetBase> onRecycle)
        {
            _onDown = onDown;
            _onStartHide = onStartHide;
            _onRecycle = onRecycle;
            _onShow = onShow;
            gameObject.OnDown(OnDown);
            Anim.enabled = true;
        }

        public void SetPoint(Transform p)
        {
            // Moves Target under p and zeroes its local position and rotation; ResetItem later
            // returns it to OriParent.
            Target.SetParent(p);
            Target.localPosition = Vector3.zero;
            Target.localEulerAngles = Vector3.zero;
        }

        public void Show(float d)
        {
            Target.DOScale(new Vector3(1, 1, 1), 0.3f).OnComplete(() =>
            {
                // The collider is turned on and onShow fires only if the widget is still alive and
                // active when the 0.3 s grow ends.
                if (!IsDisposed && gameObject != null && gameObject.activeSelf)
                {
                    SetInteractable(true);
                    _onShow.Invoke(this);
                }
            }).SetLink(Target.gameObject);

            // Cancels any earlier auto-hide, so a target that is shown again is not hidden on the
            // old timer.
            if (_waitToHideCor != null)
            {
                _waitToHideCor.Stop();
                _waitToHideCor = null;
            }

            // With d = 2 and autoHide true, Hide(false) runs 2 s after this call; a d of 0 or less
            // schedules no hide.
            if (d > 0 && autoHide == true)
            {
                _waitToHideCor = ChineseCharacterUtility.Invoke(RefSObject,()=>
                {
                    Hide(false);
                },d);
            }
        }

        public virtual void Hide(bool isSnap = false)
        {
            SetInteractable(false);
            // A snap hide flattens the target at once. It fires neither onStartHide nor onRecycle
            // and does not return the target to the pool.
            if (isSnap)
            {
                Target.localScale = new Vector3(1, 0, 1);
            }
            else
            {
                _onStartHide?.Invoke(this);
                Target.DOScale(new Vector3(1, 0, 1), 0.3f).OnComplete(() =>
                {
                    // Calls onRecycle and Recycle only if the widget is still alive and active
                    // when the 0.3 s flatten ends.
                    if (!IsDisposed && gameObject != null && gameObject.activeSelf)
                    {
                        _onRecycle?.Invoke(this);
                        Recycle();
                    }
                }).SetLink(Target.gameObject);
            }
        }

        public void HideArrow()
        {
            // Only the first child of ArrowPoint is shrunk and deactivated; nothing happens if
            // there are no children.
            if (ArrowPoint.childCount > 0)
            {
                ArrowPoint.GetChild(0).localScale = Vector3.zero;
                ArrowPoint.GetChild(0).gameObject.SetActive(false);
            }
        }

        public virtual void StopAutoHideCor()
        {
            if (_waitToHideCor != null)
            {
                _waitToHideCor.Stop();
                _waitToHideCor = null;
            }
        }

        public override void ResetItem()
        {
            base.ResetItem();
            Target.SetParent(OriParent);
            Target.localPosition = Vector3.zero;
            // Anim is turned off while the target sits in the pool; InitTarget turns it back on.
            Anim.enabled = false;
            autoHide = true;
            SetInteractable(false);
            isOnHorse = false;
            isMarkHit = false;
        }

        public void SetInteractable(bool isInteractable)
        {
            Coll.enabled = isInteractable;
        }

        public void OnDown()
        {
            _onDown?.Invoke(this);
        }

        public virtual void PlayHit()
        {
            SetInteractable(false);
            Anim.SetTrigger("Play");
            if (!isOnHorse)
            {
                ChineseCharacterUtility.StartCor(RefSObject,HitAndWaitToHide());
            }
        }

        private IEnumerator HitAndWaitToHide()
        {
            yield return Coro.Wait(0.4f);
            Hide();
        }

        protected CoroutineID WaitToFireAciton(float d, Action ac)
        {
            // Runs ac after d seconds on a coroutine tied to RefSObject; the returned id
            // identifies that coroutine.
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }

        private IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }
    }
}
