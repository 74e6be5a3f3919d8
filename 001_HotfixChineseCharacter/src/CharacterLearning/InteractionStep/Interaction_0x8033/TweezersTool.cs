/*
 * Drives the tweezer drag tool: it is dragged onto a target, clamps it, and is then dragged along
 * the target's pull axis until the target comes out. TouchTarget starts the clamp coroutine, which
 * snaps the tweezer to ClampPoint and records the pull parameters. OnDrag then accumulates pointer
 * movement into a pull percent that deforms the target and moves the tweezer. Reaching 100
 * percent, moving left, or reversing below zero calls OnPullEnough, which attaches the target to
 * the tweezer. OnUp reports through the touch callback whether the pull finished, and Drop clears
 * the clamp state for the next target. SetClampCallback must run before dragging starts, because
 * it records the resting Z and sets the ray point.
 */
using System;
using System.Collections;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;
using XPI;
using Random = UnityEngine.Random;
using App.Main;
using ILRuntime.Redstone;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8033

{
    /// <summary>
    /// 镊子
    /// </summary>
    public class TweezersTool : DragToolBaseWidget
    {
        public GameObject TweezersObj { get; private set; }
        public Transform TweezersTrans { get; private set; }
        public Animator TweezersAnim { get; private set; }
        public Transform DragTrans { get; private set; }
        public Transform RayPoint { get; private set; }
        public Transform HintTrans { get; private set; }
        public GameObject DropHint { get; private set; }
        private float _oriFloatZ;
        private float _outFloatZ;
        /// <summary>
        /// Set only once the clamp has finished, either at the end of the clamp coroutine or inside
        /// OnPullEnough; while it is null, dragging moves only the tweezer.
        /// </summary>
        private ClampTarget _clampedTarget; //成功夹取目标
        private ClampTarget _touchedTarget; //刚接触那个目标
        private float _targetPullDis; //目标向后拉多少距离
        private Vector3 _targetPullDir; //目标向后拉的方向

        /// <summary>
        /// Pull progress in pointer-delta units, already flipped by _factor, so that movement in
        /// the pull direction counts as positive.
        /// </summary>
        private float _pullDelta;
        private bool _isPullOut;
        private Vector3 _clampPos;
        private float _percent;
        /// <summary>
        /// Either +1 or -1, taken from the sign of the target's pullDis, so a negative pullDis
        /// makes downward pointer motion count as pulling.
        /// </summary>
        private int _factor;
        private Action _pullOutCallback;
        /// <summary>
        /// Scales the pull distance, which is measured in pointer-delta units, into world movement
        /// of the tweezer.
        /// </summary>
        public float pullDisFactor = 0.008f;
        public bool isNeedGuide = true;
        private bool _isTouchTarget;
        private Action _onDown;
        private Action _onUp;
        private Action _onClamp;
        private ISObject _refObj;
        private Action<bool> _touchToothAndUpCallback;
        private ILRSCoroutine.CoroutineID _clampCor;
        /// <summary>
        /// Guards the clamp sound, animation trigger and move, so a second TouchTarget before Drop
        /// does not replay them.
        /// </summary>
        private bool _isClamp;
        /// <summary>
        /// Target position minus tweezer position at clamp time; it is used to carry the pulled
        /// target along with the tweezer at a fixed offset.
        /// </summary>
        private Vector3 _offset;
        /// <summary>
        /// When cleared through SettHit, the base drag handling is skipped, while the pull logic in
        /// OnDrag still runs.
        /// </summary>
        private bool _isHit = true;

        protected TweezersTool(Transform transform) : base(transform)
        {
        }

        #region life

        protected override void Initialize()
        {
            // The base class is pointed at the root transform for both dragging and hints before
            // its own initialization runs.
            dragTrans = transform;
            hintTrans = transform;
            base.Initialize();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            TweezersObj = gameObject;
            TweezersTrans = BaseView.FindObject("中心", transform).transform;
            TweezersAnim = BaseView.FindObject("中心/镊子_NOani_0", transform).GetComponent<Animator>();
            DragTrans = transform;
            RayPoint = BaseView.FindObject("中心/镊子_NOani_0/镊子_1/镊子_2/射线点", transform).transform;
            HintTrans = BaseView.FindObject("中心", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
            DropHint = BaseView.FindObject("[清理耳朵]/通用放置提示", outParent);
        }

        #endregion

        public void SetClampCallback(Action onDown, Action onClamp, Action onUp, Action<bool> onTouch)
        {
            _onDown = onDown;
            _onClamp = onClamp;
            _onUp = onUp;
            _touchToothAndUpCallback = onTouch;
            _dragCtrl.SetPositionLimit(100, 30, 50, 30);
            rayPoint = RayPoint;
            isAutoHint = true;

            // Records the resting Z of the centre, which OnDown restores after OnPullEnough has
            // pushed it to _outFloatZ.
            _oriFloatZ = TweezersTrans.localPosition.z;
            //出去的值比较小，不容易被切换遮挡
            _outFloatZ = -0.7f;
        }

        protected override void OnDown(DragEvent3D eventData)
        {
            // Every press restores the centre's resting Z, undoing the pushed-out Z that
            // OnPullEnough set.
            TweezersTrans.localPosition = new Vector3(TweezersTrans.localPosition.x,
                TweezersTrans.localPosition.y, _oriFloatZ);

            if (_clampedTarget != null)
            {
                _clampedTarget.transform.ChangeLayer(14);
            }

            TweezersObj.transform.ChangeLayer(14);
            //如果是接下拉那就回归默认
            if (_clampedTarget != null && !_isPullOut)
            {
                _pullDelta = 0;
                DragTrans.DOKill(false);
                DragTrans.DOScale(_oriScale * 1.12f, 0.1f).SetLink(DragTrans.gameObject);
                if (isNeedGuide)
                {
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                }

                return;
            }

            base.OnDown(eventData);
            _onDown?.Invoke();
        }


        protected override void OnDrag(DragEvent3D eventData)
        {
            if (_isHit)
            {
                base.OnDrag(eventData);
            }

            if (_clampedTarget == null)
            {
            }
            else
            {
                if (_isPullOut)
                {
                    // After pull-out, the target simply follows the tweezer, keeping the offset
                    // recorded at clamp time.
                    _clampedTarget.Target.position = _offset + DragTrans.position;
                }
                else
                {
                    // Any leftward pointer movement during the pull ends it at once, with
                    // pullRight set to false.
                    if (eventData.PointerEventData.delta.x < 0)
                    {
                        OnPullEnough(false);
                        return;
                    }

                    // Worked example: with pullDis = -3, _targetPullDis becomes 3 and _factor
                    // becomes -1, so two frames of delta.y = -1.5 give _pullDelta = 3 and _percent
                    // = 1. At _percent 0.5, the tweezer sits 3 × 0.008 × 0.5 = 0.012 units from
                    // _clampPos along the pull direction.
                    _pullDelta += eventData.PointerEventData.delta.y * _factor;

                    if (_pullDelta >= 0)
                    {
                        _percent = _pullDelta / _targetPullDis;
                        _clampedTarget.UpdateShape(_percent);
                        DragTrans.position =
                            _clampPos + _targetPullDir * (_targetPullDis * pullDisFactor * _percent);

                        if (_percent >= 1)
                        {
                            OnPullEnough(true);
                        }
                    }
                    else
                    {
                        // Pulling back past the clamp point, so that progress drops below zero,
                        // also counts as finishing, with pullRight set to false.
                        OnPullEnough(false);
                    }
                }
            }
        }

        protected override void OnUp(DragEvent3D eventData)
        {
            TweezersObj.transform.ChangeLayer(13);
            // Broadcasts the layer change back to 13 so other parts of the step can move their
            // objects as well, matching the tweezer's own reset.
            AppCore.Facade.SendNotification("interaction_0x8033cmds_change_layers", 13);
            base.OnUp(eventData);
            // Once a target has been touched, release goes to the touch callback with whether the
            // pull finished; otherwise the plain onUp callback runs.
            if (_isTouchTarget)
            {
                StopHint();
                Log.Info("_touchToothAndUpCallback");
                _touchToothAndUpCallback?.Invoke(_isPullOut);
            }
            else
            {
                _onUp?.Invoke();
            }
        }

        public void SettHit(bool isHit)
        {
            _isHit = isHit;
        }

        /// <summary>
        /// Resets pull progress and the pulled-out flag for the new target before clamping. The
        /// coroutine runs on a private SObject created on first use.
        /// </summary>
        public void TouchTarget(ClampTarget target, Action callback = null)
        {
            _isTouchTarget = true;
            _pullOutCallback = callback;
            _isPullOut = false;
            _pullDelta = 0;
            _touchedTarget = target;
            if (_refObj == null)
            {
                _refObj = new SObjectInternal();
            }

            _clampCor = _refObj.StartCor(ClampTarget(target));
        }

        IEnumerator ClampTarget(ClampTarget target)
        {
            if (!_isClamp)
            {
                _onClamp?.Invoke();
                StopUpdatePosition();
                Audio.Sound.Play("z_0x8033.seg/audio/sound/sfxcgxzer01601.ogg");
                TweezersAnim.SetTrigger("Play");
                DragTrans.DOMove(target.ClampPoint.position, 0.1f).SetEase(Ease.Linear).SetLink(DragTrans.gameObject);
                _isClamp = true;
            }

            // Waits 0.5 s for the clamp animation; the 0.1 s move tween has long finished when the
            // position is set exactly to ClampPoint.
            yield return ILRuntime.Redstone.Coro.Wait(0.5f);

            DragTrans.position = target.ClampPoint.position;
            _clampPos = DragTrans.position;

            _clampedTarget = target;
            _offset = _clampedTarget.Target.position - DragTrans.position;
            // If the finger is still down, the clamped target and the tool go to layer 14, as they
            // would in OnDown.
            if (isDowning)
            {
                _clampedTarget.transform.ChangeLayer(14);
                TweezersObj.transform.ChangeLayer(14);
            }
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


            // The drag guide is shown only when the tool has been released. It runs from the
            // tweezer's on-screen point to a point 2 world units along the pull direction, both
            // mapped into the UI camera's space with z flattened to 0.
            if (isNeedGuide && !isDowning)
            {
                var from = AppCore.UI.uiCamera.ScreenToWorldPoint(_eventCam.WorldToScreenPoint(DragTrans.position));
                from.z = 0;
                var to = AppCore.UI.uiCamera.ScreenToWorldPoint(
                    _eventCam.WorldToScreenPoint(DragTrans.position + _targetPullDir * 2f));
                to.z = 0;
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", from, to, true);
            }
        }

        public void OnPullEnough(bool pullRight = true)
        {
            // When called before the clamp coroutine has assigned _clampedTarget, this cancels
            // that coroutine and performs the same clamp setup immediately from _touchedTarget, so
            // _touchedTarget must already be set by TouchTarget.
            if (_clampedTarget == null)
            {
                if (_clampCor != null)
                    ChineseCharacterUtility.RemoveCor(_clampCor);
                if (!_isClamp)
                {
                    _onClamp?.Invoke();
                    StopUpdatePosition();
                    Audio.Sound.Play("z_0x8033.seg/audio/sound/sfxcgxzer01601.ogg");
                    TweezersAnim.SetTrigger("Play");
                    _isClamp = true;
                    DragTrans.position = _touchedTarget.ClampPoint.position;
                    DragTrans.position = _touchedTarget.ClampPoint.position;
                }


                _clampPos = DragTrans.position;

                _clampedTarget = _touchedTarget;
                _offset = _clampedTarget.Target.position - DragTrans.position;
                _clampedTarget.transform.ChangeLayer(14);
                TweezersObj.transform.ChangeLayer(14);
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


            StopUpdatePosition();
            if (isNeedGuide)
            {
                // The guide is cleared and turned off permanently after the first pull-out.
                isNeedGuide = false;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }

            Audio.Sound.Play("z_0x8033.seg/audio/sound/sfxcgxzer01602.ogg");
            _isPullOut = true;
            _clampedTarget.ResetShape();
            // Only a completed pull snaps the target to the clamp offset; a pull ended early
            // leaves it where it is before it is reparented.
            if (pullRight)
            {
                _clampedTarget.Target.position = _offset + DragTrans.position;
            }
            // Reparenting the target under the tweezer centre makes it move with the tool from now
            // on, including the Z push below.
            _clampedTarget.Target.SetParent(TweezersTrans);
            _clampedTarget.PlayPullOut(pullRight);
            App.Main.EffectManager.ShowHolders("通用放置提示", DropHint);
            App.Main.EffectManager.PlayHolders("通用放置提示", DropHint);
            DropHint.transform.ChangeLayer(13);
            TweezersTrans.localPosition = new Vector3(TweezersTrans.localPosition.x,
                TweezersTrans.localPosition.y, _outFloatZ);
            TweezersObj.transform.ChangeLayer(13);
            // Position updating, stopped during the clamp, is restarted so the tool follows the
            // pointer again while carrying the target.
            StartUpdatePosition();

            _pullOutCallback?.Invoke();
        }

        private IEnumerator StickPos()
        {
            while (_clampedTarget != null)
            {
                _clampedTarget.Target.position = _offset + DragTrans.position;
                yield return ILRuntime.Redstone.Coro.Wait(Time.deltaTime);
            }
        }

        public void Drop(Action callback = null)
        {
            // Clears the clamp and touch state so the next TouchTarget starts fresh. _isPullOut is
            // left set here and is reset by TouchTarget instead.
            _clampedTarget = null;
            _touchedTarget = null;
            TweezersAnim.SetTrigger("Play");
            _isTouchTarget = false;
            _isClamp = false;
            App.Main.EffectManager.HideHolders("通用放置提示", DropHint);
        }

        #region 对象池使用、释放

        protected override void OnDispose()
        {
            base.OnDispose();
            // Stops any clamp coroutine still running on the private SObject before disposing it;
            // both calls are skipped if TouchTarget was never called.
            _refObj?.RemoveAllCor();
            _refObj?.Dispose();
        }

        #endregion
    }
}
