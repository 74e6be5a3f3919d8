/*
 * Drives a tweezers tool that the player drags onto a ClampTarget and then pulls. TouchTarget
 * starts a clamp: the tweezers move to the target's clamp point and, after 0.5 s, take the target
 * as a child and record its pull direction and distance. Vertical drag then builds a pull fraction
 * that reshapes the target and slides the tweezers along the pull direction. Reaching the full
 * distance, dragging left or pulling back calls OnPullEnough, which completes any unfinished
 * clamp, plays the pull-out and fires the callback. Drop clears the target so the next touch
 * starts again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.CodingTools;
using Babybus.Evo.DrawMask;
using Babybus.Evo.Gestures;
using Babybus.Evo.InformationSave;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8db3
{
    public class TweezersTool : DragToolBaseWidget
    {
        public GameObject TweezersObj { get; private set; }
        public Transform TweezersTrans { get; private set; }
        public Animator TweezersAnim { get; private set; }
        public Camera UICam { get; set; }
        public Transform DragTrans { get; private set; }
        public Transform RayPoint { get; private set; }
        public Transform HintTrans { get; private set; }


        /// <summary>
        /// Converts pull distance into a world offset: with pullDis 50 at half pull, the tweezers
        /// move 50 × 0.008 × 0.5 = 0.2 units from the clamp position.
        /// </summary>
        public float pullDisFactor = 0.008f;

        /// <summary>
        /// When false, drags no longer move the tool through the base class, though pulling still
        /// works.
        /// </summary>
        private bool _isHit = true;
        /// <summary>
        /// Cleared on the first pull-out, so the drag guide is shown only up to that point.
        /// </summary>
        public bool isNeedGuide = true;

        /// <summary>
        /// Set only once a clamp completes, in ClampTarget or in OnPullEnough; a non-null value
        /// switches OnDown and OnDrag into pull mode.
        /// </summary>
        private ClampTarget _clampedTarget;

        /// <summary>
        /// Set as soon as TouchTarget is called, before the clamp finishes, so OnPullEnough can
        /// complete the clamp early.
        /// </summary>
        private ClampTarget _touchedTarget;

        private float _targetPullDis;
        private Vector3 _targetPullDir;
        private float _pullDelta;
        private bool _isPullOut = false;
        private Vector3 _clampPos;
        private float _percent;
        /// <summary>
        /// −1 when the target's pullDis is negative, so that target is pulled by dragging down
        /// instead of up.
        /// </summary>
        private int _factor = 1;
        private Action _pullOutCallback;
        protected TweezersTool(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Each tool owns its own SObjectInternal, which holds its delayed calls and
            // coroutines.
            _refSObject = new SObjectInternal();
        }

        public void AutoMoveNext(Vector3 pos)
        {
            // SetLink ties the tween to the GameObject, so it is killed if the object is
            // destroyed.
            TweezersTrans.DOMove(pos,0.5f).SetEase(Ease.Linear).SetLink(gameObject);
        }

        public void AutoPullOut()
        {
            // After 0.15 s this ends the pull as a rightward pull-out, without any drag.
            ChineseCharacterUtility.Invoke(_refSObject, () =>
            {
                OnPullEnough();
            }, 0.15f);
        }

        public void AutoToBin(Vector3 pos)
        {
            TweezersTrans.DOMove(pos, 0.5f).SetEase(Ease.Linear).SetLink(gameObject);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ChineseCharacterUtility.RemoveCor(_coroutine);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The base drag transform and DragTrans both point at the root; TweezersTrans and
            // HintTrans are both the "中心" child.
            dragTrans = transform;
            TweezersObj = gameObject;
            TweezersTrans = FindObject("中心", transform).transform;
            TweezersAnim = FindObject("中心/镊子_NOani_0", transform).GetComponent<Animator>();
            DragTrans = transform;
            RayPoint = FindObject("中心/镊子_NOani_0/镊子_1/镊子_2/射线点", transform).transform;
            rayPoint = RayPoint;
            HintTrans = FindObject("中心", transform).transform;
            hintTrans = HintTrans;
        }

        public void FindOutside(Transform outParent)
        {
            UICam = FindObject("UICamera", outParent).GetComponent<Camera>();
        }

        private Action _onDown;
        private Action _onUp;

        private Action _onClamp;

        /// <summary>
        /// onTouch is used only on release after a TouchTarget call and receives whether the target
        /// was pulled out; otherwise release calls onUp.
        /// </summary>
        public void SetClampCallback(Action onDown, Action onClamp, Action onUp, Action<bool> onTouch)
        {
            _onDown = onDown;
            _onClamp = onClamp;
            _onUp = onUp;
            _touchToothAndUpCallback = onTouch;
        }

        SObjectInternal _refSObject;
        ILRSCoroutine.CoroutineID _coroutine;

        bool _isTv = false;

        /// <summary>
        /// While clamped and not yet pulled out, a press resets the pull and enlarges the tweezers
        /// to 1.12 times the original scale without starting a base drag. DOKill first stops any
        /// running tween on DragTrans so the scale tween does not overlap it.
        /// </summary>
        protected override void OnDown(DragEvent3D eventData)
        {
            if (_isTv)
            {
                StopHint();
                return;
            }

            if (_clampedTarget != null && !_isPullOut)
            {
                _pullDelta = 0;
                DragTrans.DOKill();

                DragTrans.DOScale(_oriScale * 1.12f, 0.1f).SetLink(gameObject);
                if(isNeedGuide)
                {
                    StopHint();
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                }
            }
            else
            {
                base.OnDown(eventData);
                _onDown?.Invoke();
            }
        }

        /// <summary>
        /// In pull mode any leftward movement ends the pull as a failed pull-out. Otherwise
        /// vertical movement builds _pullDelta: with pullDis 40 and four drag frames of +10, the
        /// fraction goes 0.25, 0.5, 0.75, 1 and the last frame calls OnPullEnough. A negative
        /// running total also ends the pull as a failed pull-out.
        /// </summary>
        protected override void OnDrag(DragEvent3D eventData)
        {
            if (_isTv)
            {
                return;
            }

            if (_isHit)
            {
                base.OnDrag(eventData);
            }

            if (_clampedTarget != null && !_isPullOut)
            {
                if (eventData.PointerEventData.delta.x < 0)
                {
                    OnPullEnough(false);
                    return;
                }

                _pullDelta += eventData.PointerEventData.delta.y * _factor;
                if (_pullDelta >= 0)
                {
                    _percent = _pullDelta / _targetPullDis;
                    if (_percent > 1)
                    {
                        _percent = 1;
                    }

                    _clampedTarget.UpdateShape(_percent);
                    // Placed from the recorded clamp position each frame rather than moved step by
                    // step, so the offset always matches the fraction.
                    DragTrans.position = _clampPos + _targetPullDir * _targetPullDis * pullDisFactor * _percent;
                    if (_percent >= 1)
                    {
                        OnPullEnough();
                    }
                }
                else
                {
                    OnPullEnough(false);
                }
            }
        }

        private bool _isTouchTarget = false;
        private Action<bool> _touchToothAndUpCallback;
        /// <summary>
        /// A release after TouchTarget reports the pull result; any other release calls _onUp. The
        /// hint restarts in both cases.
        /// </summary>
        protected override void OnUp(DragEvent3D eventData)
        {
            if (_isTv)
            {
                StartHint();
                return;
            }
            base.OnUp(eventData);

            if (_isTouchTarget)
            {
                XPI.Log.Info("_touchToothAndUpCallback");
                _touchToothAndUpCallback?.Invoke(_isPullOut);
            }
            else
                _onUp?.Invoke();
            StartHint();
        }

        public void SettHit(bool isHit)
        {
            _isHit = isHit;
        }

        ILRSCoroutine.CoroutineID _clampCor = null;

        bool _isClamp = false;

        /// <summary>
        /// Resets the pull state for the new target, then runs the clamp as a coroutine, keeping
        /// its ID so OnPullEnough can cancel it.
        /// </summary>
        public void TouchTarget(ClampTarget target, Action callback = null)
        {
            _isTouchTarget = true;
            _pullOutCallback = callback;
            _isPullOut = false;
            _pullDelta = 0;
            _touchedTarget = target;
            _clampCor = ChineseCharacterUtility.StartCor(_refSObject, ClampTarget(target));
        }

        /// <summary>
        /// _isClamp lets the clamp animation and move play only once until Drop. The fixed 0.5 s
        /// wait lets the 0.1 s move and the animation run before the position is snapped to the
        /// exact clamp point and the target is reparented, given the local transform saved under
        /// its name and moved to layer 14. A negative pullDis is stored as its size, with _factor
        /// set to −1.
        /// </summary>
        private IEnumerator ClampTarget(ClampTarget target)
        {
            if (!_isClamp)
            {
                _onClamp?.Invoke();
                StopUpdatePosition();
                TweezersAnim.SetTrigger("Play");

                DragTrans.DOMove(target.ClampPoint.position, 0.1f).SetEase(Ease.Linear).SetLink(DragTrans.gameObject);

                _isClamp = true;
            }

            yield return Coro.Wait(0.5f);
            DragTrans.position = target.ClampPoint.position;
            _clampPos = DragTrans.position;
            _clampedTarget = target;
            _clampedTarget.Target.SetParent(TweezersTrans);

            _clampedTarget.Target.SetLocalTransformInfo(_clampedTarget.Target.name);

            ChineseCharacterUtility.ChangeLayer(_clampedTarget.gameObject.transform, 14);
            _targetPullDir = _clampedTarget.PullDir.normalized;
            _targetPullDis = _clampedTarget.pullDis;
            if (_targetPullDis < 0)
            {
                _targetPullDis = -_targetPullDis;
                _factor = -1;
            }
            else
            {
                _factor = 1;
            }

            // The guide arrow runs from the tweezers to 2 units along the pull direction. Each end
            // is projected to screen space by the event camera and back into the UI camera's
            // world, with z set to 0.
            if (isNeedGuide && !isDowning)
            {
                Vector3 fromVec = AppCore.UI.UICamera.ScreenToWorldPoint(_eventCam.WorldToScreenPoint(DragTrans.position));
                Vector3 toVec = AppCore.UI.UICamera.ScreenToWorldPoint(_eventCam.WorldToScreenPoint(DragTrans.position + _targetPullDir * 2));
                fromVec.z = 0;
                toVec.z = 0;
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", fromVec, toVec, true);
            }
        }

        /// <summary>
        /// If the clamp coroutine has not finished, it is cancelled and the clamp is completed at
        /// once from _touchedTarget, so TouchTarget must have been called first. The guide is
        /// hidden only the first time. After this, _isPullOut makes later presses and drags skip
        /// pull mode, and the tool follows the pointer again.
        /// </summary>
        public void OnPullEnough(bool pullRight = true)
        {
            if (_clampedTarget == null)
            {
                if(_clampCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_clampCor);
                }
                if (!_isClamp)
                {
                    _isClamp = true;
                    _onClamp?.Invoke();
                    StopUpdatePosition();
                    TweezersAnim.SetTrigger("Play");
                    DragTrans.position = _touchedTarget.ClampPoint.position;
                }

                _clampPos = DragTrans.position;
                _clampedTarget = _touchedTarget;
                _clampedTarget.Target.SetParent(TweezersTrans);
                _clampedTarget.Target.SetLocalTransformInfo(_clampedTarget.Target.name);

                ChineseCharacterUtility.ChangeLayer(_clampedTarget.gameObject.transform, 14);
                _targetPullDir = _clampedTarget.PullDir.normalized;
                _targetPullDis = _clampedTarget.pullDis;
                if (_targetPullDis < 0)
                {
                    _targetPullDis = -_targetPullDis;
                    _factor = -1;
                }
                else
                {
                    _factor = 1;
                }
            }

            if (isNeedGuide)
            {
                isNeedGuide = false;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }
            _isPullOut = true;
            _clampedTarget.ResetShape();
            _clampedTarget.PlayPullOut(pullRight);
            ChineseCharacterUtility.ChangeLayer(TweezersObj.transform, 14);

            StartUpdatePosition();

            _pullOutCallback?.Invoke();
        }

        /// <summary>
        /// Clears the targets and the clamp flag, so the next release calls _onUp and the next
        /// touch plays the clamp animation again. _isPullOut is left as it is until TouchTarget
        /// resets it.
        /// </summary>
        public void Drop(Action callback = null)
        {
            _clampedTarget = null;
            _touchedTarget = null;
            TweezersAnim.SetTrigger("Play");
            _isTouchTarget = false;
            _isClamp = false;
        }
    }

}
