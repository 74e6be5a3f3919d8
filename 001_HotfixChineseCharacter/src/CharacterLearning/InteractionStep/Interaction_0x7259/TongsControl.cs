/*
 * Drives the drag tool used as tongs for pulling a tooth. TouchTooth starts ClampTooth, which
 * moves the tongs onto the tooth's ClampPoint, records that position and marks the tooth as
 * clamped; SetClamped skips that animation and snaps the tongs into place instead. While a tooth
 * is clamped and not yet out, upward pointer drags build a pull percent that stretches the tooth
 * and slides the tongs back. When the pull is complete, OnPullEnough moves the tooth onto
 * PullTargetPoint, shows the drop hint and resumes free movement. Drop clears the clamp state for
 * the next tooth. FindOutside must be called before the drop hint is used.
 */
using App.Main;
using Babybus.Evo.Gestures;
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7259;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using System;
using System.Collections;
using UnityEngine;
using XPI;
using Log = XPI.Log;
using static Hotfix.AppCore;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7259
{
    /// <summary>
    /// 钳子控制器
    /// </summary>
    public class TongsControl : DragToolBaseWidget
    {
        /// <summary>
        /// Created on the first TouchTooth call. Clamp coroutines are registered under this object,
        /// and OnDispose removes them through it.
        /// </summary>
        private ISObject _refObj;

        /// <summary>
        /// 钳子的物体
        /// </summary>
        public GameObject TongsObj { get; private set; }
        /// <summary>
        /// 钳子的动画
        /// </summary>
        public Animator TongsAnim { get; private set; }
        /// <summary>
        /// 牙齿拔出来的点
        /// </summary>
        public Transform PullTargetPoint { get; private set; }

        /// <summary>
        /// 拖拽的物体
        /// </summary>
        public Transform DragTrans { get; private set; }
        /// <summary>
        /// 中间位置
        /// </summary>
        private Transform _centerTrans;
        /// <summary>
        /// 检测射线的点
        /// </summary>
        public Transform RayPoint { get; private set; }
        /// <summary>
        /// 提示物体挂载的位置
        /// </summary>
        public Transform HintTrans { get; private set; }
        /// <summary>
        /// 初始插入牙的Z轴
        /// </summary>
        private float _oriZ;
        /// <summary>
        /// 拔出牙的Z轴
        /// </summary>
        private float _outZ;
        /// <summary>
        /// 拔出牙齿的距离
        /// </summary>
        public float pullOutDistance = 122f;
        /// <summary>
        /// 钳子拔出牙的位移
        /// </summary>
        public float tongsPullDis = -0.55f;

        /// <summary>
        /// 拖拽得到的距离
        /// </summary>
        private float _pullDelta = 0;
        /// <summary>
        /// 是否已拔出牙
        /// </summary>
        private bool _isPullOut = false;
        /// <summary>
        /// 目前夹住的牙齿,没有为空
        /// </summary>
        private ToothItem _clampedTooth;
        /// <summary>
        /// 所点击的目标牙齿，没有为空
        /// </summary>
        private ToothItem _touchedTooth;

        /// <summary>
        /// 钳子吸住牙的坐标
        /// </summary>
        private Vector3 _tongsClampPos;
        /// <summary>
        /// 拔出牙后的回调
        /// </summary>
        private Action _pullOutCallback;
        /// <summary>
        /// 百分比
        /// </summary>
        float _percent;

        /// <summary>
        /// 放置点
        /// </summary>
        public GameObject DropHint { get; private set; }
        /// <summary>
        /// 是否触摸目标
        /// </summary>
        private bool _isTouchTarget;

        /// <summary>
        /// 按下回调
        /// </summary>
        private Action _onDown;
        /// <summary>
        /// 抬起回调
        /// </summary>
        private Action _onUp;
        /// <summary>
        /// 夹住的回调
        /// </summary>
        private Action _onClamp;
        /// <summary>
        /// 触摸牙齿后抬起的回调
        /// </summary>
        private Action<bool> _touchToothAndUpCallback;

        /// <summary>
        /// 夹的协程
        /// </summary>
        CoroutineID _clampCor;

        /// <summary>
        /// 是否夹住
        /// </summary>
        private bool _isClamp;

        protected TongsControl(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            dragTrans = transform;
            // Fixed start position in the parent's local space. It is applied every time the
            // widget initialises.
            transform.localPosition = new Vector3(3.752457f, 1.05f, 2.62f);
            _centerTrans = transform.GetChild(0);
            // The centre child's starting depth is recorded here so that Drop can restore it after
            // OnPullEnough has moved it to _outZ.
            _oriZ = _centerTrans.localPosition.z;
            base.Initialize();
        }

        public override void InitTool(Camera eventCamera, string targetName, bool isUseTvInput, Action<Collider> hitCallback)
        {
            base.InitTool(eventCamera, targetName, isUseTvInput, hitCallback);
            // The drag plane faces along the camera's forward axis and passes through the tool's
            // current position. The drag controller uses it, and so do CheckOffset and
            // UpdatePosition.
            _plane = new Plane(_eventCam.transform.forward, transform.position);
            _dragCtrl.SetPlane(_plane);
        }

        /// <summary>
        /// 设置夹住的回调
        /// </summary>
        public void SetClampCallback(Action onDown, Action onClamp, Action onUp, Action<bool> onTouch)
        {
            _onDown = onDown;
            _onClamp = onClamp;
            _onUp = onUp;
            _touchToothAndUpCallback = onTouch;
            // The screen position limits are only applied once this method has been called.
            _dragCtrl.SetPositionLimit(80, 30, 25, 80, ScreenAdapterType.UIOperationArea);
        }

        /// <summary>
        /// 吸住牙齿
        /// </summary>
        /// <param name="tooth">吸住的牙齿</param>
        /// <param name="callback">拔出牙后的触发事件</param>
        public void TouchTooth(ToothItem tooth, Action callback = null)
        {
            _isTouchTarget = true;
            _touchedTooth = tooth;
            _pullOutCallback = callback;
            // Pull progress is reset for each new tooth. Drop does not clear _isPullOut, so this
            // is the place where it returns to false.
            _isPullOut = false;
            _pullDelta = 0;
            if (_refObj == null)
            {
                _refObj = new SObjectInternal();
            }
            // The coroutine id is kept so that SetClamped can stop the animation if it snaps the
            // tongs into place first.
            _clampCor = ChineseCharacterUtility.StartCor(_refObj, ClampTooth(tooth));
        }

        /// <summary>
        /// 是否需要引导
        /// </summary>
        public bool isNeedGuide = true;

        protected override void OnDown(DragEvent3D eventData)
        {
            // CheckOffset runs only on the first press, because _isSetOffset is never cleared. The
            // grab offset therefore comes from that first touch.
            CheckOffset();
            isDowning = true;
            StopHint();
            if (_isClamp == false)
            {
                ChineseCharacterUtility.ChangeLayer(transform, 14);
            }
            // 钳子夹住牙齿后，拖拽拔出牙齿
            if (_clampedTooth != null && _isPullOut == false)
            {
                // Each new press starts the pull from zero, so the tongs and tooth go back toward
                // the clamp pose as soon as the next upward drag is processed.
                _pullDelta = 0;
                DragTrans.DOKill();
                // The tongs grow by 12% over 0.1 s to show that the press took hold. Any earlier
                // scale tween is stopped first so the two do not fight.
                DragTrans.DOScale(_oriScale * 1.12f, 0.1f).SetLink(DragTrans.gameObject);
                if (isNeedGuide)
                {
                    Facade.SendNotification("guidecmds_hide_guide");
                }
            }
            else
            {
                // 如果是拖拽牙齿则判断是否命中
                base.OnDown(eventData);
            }
            _onDown?.Invoke();
        }

        protected override void OnDrag(DragEvent3D eventData)
        {
            // The base drag, which moves the tool, runs only while SettHit has left _isHit true.
            if (_isHit)
            {
                base.OnDrag(eventData);
            }
            // 钳子夹住牙齿后，拖拽拔出牙齿
            if (_clampedTooth != null && _isPullOut == false)
            {
                if (eventData.PointerEventData.delta.y > 0)
                {
                    // Only upward pointer movement counts toward the pull. For example, with
                    // pullOutDistance 122, a total of 61 px gives a percent of 0.5, and the tongs
                    // move 0.5 × 0.55 = 0.275 along -up from _tongsClampPos.
                    _pullDelta += eventData.PointerEventData.delta.y;
                    _percent = _pullDelta / pullOutDistance;
                    if (_percent > 1)
                    {
                        _percent = 1;
                    }
                    _clampedTooth.UpdateShape(_percent);
                    DragTrans.DOMove(_tongsClampPos + DragTrans.up * tongsPullDis * _percent, Time.deltaTime)
                        .SetLink(DragTrans.gameObject);
                    if (_percent >= 1)
                    {
                        OnPullEnough();
                    }
                }
                else
                {
                    // A drag event with zero or downward y delta ends the pull at once, whatever
                    // percent has been reached.
                    OnPullEnough();
                }
            }
        }

        bool _isHit = true;
        public void SettHit(bool isHit)
        {
            _isHit = isHit;
        }

        /// <summary>
        /// 设置为夹住状态
        /// </summary>
        public void SetClamped()
        {
            // Nothing happens once a tooth is clamped. The method relies on TouchTooth having
            // already set _touchedTooth.
            if (_clampedTooth == null)
            {
                // 优化协程占用
                if (_clampCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_clampCor);
                }

                // If ClampTooth is still running, it has already set _isClamp. In that case the
                // callback, sound and trigger are skipped, and the tongs are just snapped to the
                // clamp point below.
                if (_isClamp == false)
                {
                    _isClamp = true;
                    _onClamp?.Invoke();
                    StopUpdatePosition();
                    Audio.Sound.Play("z_0x7259.seg/audio/sound/sfxcgxzya01501.ogg");
                    DragTrans.position = _touchedTooth.ClampPoint.position + DragTrans.up * -0.1f;
                    TongsAnim.SetTrigger("Clamp");
                }

                ChineseCharacterUtility.ChangeLayer(TongsObj.transform, 13);
                DragTrans.position = _touchedTooth.ClampPoint.position;
                _tongsClampPos = DragTrans.position;
                _clampedTooth = _touchedTooth;
            }
        }

        /// <summary>
        /// 拔出牙齿够了
        /// </summary>
        public void OnPullEnough()
        {
            if (isNeedGuide)
            {
                // The guide is hidden and turned off after the first pull, so later pulls show no
                // drag guide.
                isNeedGuide = false;
                Facade.SendNotification("guidecmds_hide_guide");
            }
            Audio.Sound.Play("z_0x7259.seg/audio/sound/sfxcgxzya01506.ogg");
            // Setting this first stops OnDrag from re-entering the pull, so the rest of this
            // method runs once per clamped tooth.
            _isPullOut = true;
            _clampedTooth.MoveToPoint(PullTargetPoint);
            _clampedTooth.SetToothState(ToothState.蛀牙带牙根);
            _clampedTooth.PlayPullOut();
            EffectManager.ShowHolders(EffectHolderName.通用放置提示, DropHint); //放置点环绕
            EffectManager.PlayHolders(EffectHolderName.通用放置提示, DropHint); //放置点环绕
            ChineseCharacterUtility.ChangeLayer(DropHint.transform, 13);
            ChineseCharacterUtility.ChangeLayer(TongsObj.transform, 14);
            _centerTrans.localPosition = new Vector3(_centerTrans.localPosition.x, _centerTrans.localPosition.y, _outZ);
            // Free position updates, stopped when clamping began, resume here so the tongs can
            // carry the tooth to the drop point.
            StartUpdatePosition();
            _pullOutCallback?.Invoke();
            Log.Info("拔出");
        }

        /// <summary>
        /// 计算偏移
        /// </summary>
        private void CheckOffset()
        {
            if (_isSetOffset == false)
            {
                _isSetOffset = true;
                Ray ray = _eventCam.ScreenPointToRay(Input.mousePosition);
                _plane.Raycast(ray, out float distance);
                // The offset between the tool and the point under the pointer on the drag plane.
                // UpdatePosition adds it back so the tool keeps the same grab point instead of
                // jumping its origin under the finger.
                _offset = transform.position - ray.GetPoint(distance);
            }
        }

        /// <summary>
        /// 位置发生变化的平面
        /// </summary>
        private Plane _plane;
        /// <summary>
        /// 按下时得到的偏移值
        /// </summary>
        private Vector3 _offset;

        private bool _isSetOffset;

        /// <summary>
        /// 刷新位置
        /// </summary>
        public void UpdatePosition()
        {
            Ray ray = _eventCam.ScreenPointToRay(Input.mousePosition);
            _plane.Raycast(ray, out float distance);
            transform.position = ray.GetPoint(distance) + _offset;
        }

        protected override void OnUp(DragEvent3D eventData)
        {
            ChineseCharacterUtility.ChangeLayer(transform, 14);
            base.OnUp(eventData);
            if (_isTouchTarget)
            {
                // The callback is told whether the tooth came out. A release without a touched
                // tooth restarts the hint instead.
                _touchToothAndUpCallback?.Invoke(_isPullOut);
            }
            else
            {
                StartHint();
            }
            _onUp?.Invoke();
            // The drop hint is hidden on every release, so it stays visible only while the finger
            // is held down after a pull.
            EffectManager.HideHolders(EffectHolderName.通用放置提示, DropHint);
        }

        /// <summary>
        /// 夹住牙齿的动画
        /// </summary>
        IEnumerator ClampTooth(ToothItem tooth)
        {
            // Timeline: the tongs move 0.1 along -up from the clamp point over 0.1 s, then to the
            // clamp point itself over 0.2 s. The clamped state is recorded 0.5 s after the start.
            _isClamp = true;
            _onClamp?.Invoke();
            StopUpdatePosition();
            Audio.Sound.Play("z_0x7259.seg/audio/sound/sfxcgxzya01501.ogg");
            DragTrans.DOMove(tooth.ClampPoint.position + DragTrans.up * -0.1f, 0.1f).SetEase(Ease.Linear)
                .SetLink(DragTrans.gameObject);
            TongsAnim.SetTrigger("Clamp");
            yield return Coro.Wait(0.2f);
            ChineseCharacterUtility.ChangeLayer(TongsObj.transform, 13);
            DragTrans.DOMove(tooth.ClampPoint.position, 0.2f).SetEase(Ease.Linear).SetLink(DragTrans.gameObject);
            yield return Coro.Wait(0.3f);
            // The position is recorded after the last wait rather than read from the tooth, so
            // pulls are measured from where the tongs actually stopped.
            _tongsClampPos = DragTrans.position;
            _clampedTooth = tooth;

            // The drag guide is shown only if the finger has already lifted. Both ends are mapped
            // from the event camera into UI camera space, and z is flattened to 0.
            if (isNeedGuide && isDowning == false)
            {
                Vector3 dragPos = UI.uiCamera.ScreenToWorldPoint(_eventCam.WorldToScreenPoint(DragTrans.position));
                dragPos.z = 0;
                // The guide's end point lies 2 units along -up, the same direction the tongs
                // travel while pulling.
                Vector3 endPos = UI.uiCamera.ScreenToWorldPoint(_eventCam.WorldToScreenPoint(DragTrans.position - DragTrans.up * 2));
                endPos.z = 0;
                Facade.SendNotification("guidecmds_show_drag_guide", dragPos, endPos, true);
            }

            Log.Info($"夹住");
        }

        /// <summary>
        /// 丢弃
        /// </summary>
        public void Drop()
        {
            // Clamp state and tooth references are cleared so the next TouchTooth starts fresh,
            // and the centre child goes back to its starting depth.
            _isClamp = false;
            TongsAnim.SetTrigger("Drop");
            _clampedTooth = null;
            _touchedTooth = null;
            _isTouchTarget = false;
            EffectManager.HideHolders(EffectHolderName.通用放置提示, DropHint); //放置点环绕
            _centerTrans.localPosition = new Vector3(_centerTrans.localPosition.x, _centerTrans.localPosition.y, _oriZ);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // TongsObj and DragTrans both point at this widget's own object.
            TongsObj = gameObject;
            TongsAnim = BaseView.FindObject("中心/汉字新字教学@钳子_NOani_0", transform).GetComponent<Animator>();
            PullTargetPoint = BaseView.FindObject("中心/汉字新字教学@钳子_NOani_0/拔牙钳_1/拔牙钳_2/拔牙钳_3/牙齿点", transform).transform;
            DragTrans = transform;
            RayPoint = BaseView.FindObject("中心/汉字新字教学@钳子_NOani_0/拔牙钳_1/拔牙钳_2/拔牙钳_3/RayPoint", transform).transform;
            HintTrans = BaseView.FindObject("中心", transform).transform;
        }

        /// <summary>
        /// 外部节点查找
        /// </summary>
        /// <param name="outParent">外部节点父节点</param>
        public void FindOutside(Transform outParent)
        {
            DropHint = BaseView.FindObject("[拔牙]/通用放置提示", outParent);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // This stops any clamp coroutine still running under _refObj.
            ChineseCharacterUtility.RemoveAllCor(_refObj);
        }
    }
}
