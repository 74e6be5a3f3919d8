/*
 * Tweezers drag tool. The player drags it freely until TouchTarget snaps it onto a ClampTarget.
 * After that, vertical drag becomes pull progress: it deforms the target and moves the tool along
 * the pull direction until the target is pulled out or the pull is aborted. OnDown, OnDrag, OnUp
 * and the clamp coroutine share _clampedTarget, _isPullOut, _isClampReady and _pullDelta. The
 * expected order is TouchTarget, then the coroutine marks the clamp ready, then drags drive
 * OnPullEnough, then Drop clears the target. Every pointer handler returns early on TV.
 */
using System;
using System.Collections;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x722a
{
    /// <summary>
    /// 镊子工具
    /// </summary>
    public class TweezersTool : DragToolBaseWidget
    {
        #region 组件

        /// <summary>
        /// 镊子物体
        /// </summary>
        public GameObject TweezersObj { get; private set; }

        /// <summary>
        /// 镊子transform
        /// </summary>
        public Transform TweezersTrans { get; private set; }
        
        /// <summary>
        /// 镊子动画
        /// </summary>
        public Animator TweezersAnim { get; private set; }
        
        /// <summary>
        /// 相机
        /// </summary>
        public Camera sceneCamera;

        #endregion

        /// <summary>
        /// 当前夹取到的目标
        /// </summary>
        private ClampTarget _clampedTarget;

        /// <summary>
        /// 目标夹出去的距离
        /// </summary>
        private float _targetPullDis;

        /// <summary>
        /// 目标夹出去的方向
        /// </summary>
        private Vector3 _targetPullDir;

        /// <summary>
        /// 目标被夹出的offset距离
        /// </summary>
        private float _pullDelta;
        
        /// <summary>
        /// 目标是否已被夹出
        /// </summary>
        private bool _isPullOut;

        /// <summary>
        /// 目标被夹出的距离到多少算成功夹出
        /// </summary>
        public float pullDisFactor = 0.008f;

        /// <summary>
        /// 记录每次夹住的位置
        /// </summary>
        private Vector3 _clampPos;

        /// <summary>
        /// 夹出去了百分之多少
        /// </summary>
        private float _percent;
        
        /// <summary>
        /// 方向系数
        /// </summary>
        private int _factor;
        
        /// <summary>
        /// 夹出目标之后执行的回调
        /// </summary>
        private System.Action _pullOutCallback;
        
        /// <summary>
        /// 已经修改物体layer层级
        /// </summary>
        private bool _isTouchTarget;

        /// <summary>
        /// 夹取方向、距离和夹住位置是否已设置完成
        /// </summary>
        private bool _isClampReady;

        /// <summary>
        /// While true, drag guides are shown and hidden; the first pull-out, successful or not,
        /// sets it to false for good.
        /// </summary>
        public bool isNeedGuide = true;

        private System.Action _onDown;
        private System.Action _onUp;
        private System.Action _onClamp;
        /// <summary>
        /// 设置夹取物体的相关执行回调
        /// </summary>
        /// <param name="onDown"></param>
        /// <param name="onClamp"></param>
        /// <param name="onUp"></param>
        public void SetClampCallback(System.Action onDown, System.Action onClamp, System.Action onUp)
        {
            _onDown = onDown;
            _onClamp = onClamp;
            _onUp = onUp;
        }

        #region Override

        protected override void InitFinder()
        {
            base.InitFinder();
            
            TweezersObj = gameObject;
            // TweezersTrans and hintTrans are the same "中心" node, while dragTrans is the root, so
            // Auto* moves and drags move different transforms.
            TweezersTrans = BaseView.FindObject("中心", transform).transform;
            TweezersAnim = BaseView.FindObject("中心/镊子_NOani_0", transform).GetComponent<Animator>();
            
            dragTrans = transform;
            rayPoint = BaseView.FindObject("中心/镊子_NOani_0/镊子_1/镊子_2/射线点", transform).transform;
            hintTrans = BaseView.FindObject("中心", transform).transform;
        }
        
        private bool _isHit = true;

        protected TweezersTool(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _isTv= ChineseCharacterUtility.IsTV();
            // Used to project scene positions to screen space when placing the UI drag guide.
            sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
        }

        protected override void OnDown(DragEvent3D eventData)
        {
            if (isTv)
            {
                return;
            }
            // While a target is held but not pulled out, pressing does not start a normal drag; it
            // resets pull progress and enlarges the tool by 12% as feedback.
            if (_clampedTarget != null && _isPullOut == false)
            {
                _pullDelta = 0;
                // Kills running tweens so the scale-up does not fight a move or scale already in
                // progress.
                dragTrans.DOKill();
                dragTrans.DOScale(_oriScale * 1.12f, 0.1f).SetLink(gameObject);
                if (isNeedGuide)
                {
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                }
            }
            else
            {
                base.OnDown(eventData);
                _onDown?.Invoke();
            }
        }

        protected override void OnDrag(DragEvent3D eventData)
        {
            if (isTv)
            {
                return;
            }
            // SettHit only gates the base drag movement; the pull logic below still runs.
            if (_isHit)
            {
                base.OnDrag(eventData);
            }

            // _isClampReady blocks pulling until the clamp coroutine has stored the clamp position
            // and pull direction.
            if (_clampedTarget != null && _isPullOut == false && _isClampReady)
            {
                // Any leftward movement ends the pull as a failure before the vertical delta is
                // counted.
                if (eventData.PointerEventData.delta.x < 0)
                {
                    OnPullEnough(false);
                    return;
                }

                // _factor flips the sign, so that for a negative pullDis, downward drags add
                // progress.
                _pullDelta += eventData.PointerEventData.delta.y * _factor;
                if (_pullDelta > 0)
                {
                    // 当前目标被夹出的百分比
                    _percent = _pullDelta / _targetPullDis;
                    if (_percent > 1)
                    {
                        _percent = 1;
                    }
                    _clampedTarget.UpdateShape(_percent);

                    // Example: with a pull distance of 100 and a total delta of 20, the percent is
                    // 0.2, so the tool sits 100 × 0.008 × 0.2 = 0.16 units along the direction
                    // from _clampPos; at 1 it sits 0.8 units away.
                    dragTrans.position = _clampPos + _targetPullDir * _targetPullDis * pullDisFactor * _percent;

                    if (_percent >= 1)
                    {
                        OnPullEnough();
                        return;
                    }
                }
                else
                {
                    // A net pull of zero or less ends the pull as a failure, and this includes a
                    // first frame with no vertical movement.
                    OnPullEnough(false);
                }
            }
        }
        
        protected override void OnUp(DragEvent3D eventData)
        {
            if (isTv)
            {
                return;
            }
            base.OnUp(eventData);
            // Releasing mid-pull resets progress, snaps the tool back to the clamp point in 0.1 s
            // and restores the target's shape.
            if (_clampedTarget != null && _isPullOut == false)
            {
                _pullDelta = 0;
                dragTrans.DOMove(_clampPos, 0.1f).SetLink(gameObject).OnComplete(() =>
                {
                    if (isNeedGuide)
                    {
                        // Converts the scene position to UI world space through screen space; z is
                        // zeroed to put it on the UI plane, and the arrow ends 2 units along the
                        // pull direction.
                        var uiPos = AppCore.UI.uiCamera.ScreenToWorldPoint(sceneCamera.WorldToScreenPoint(dragTrans.position));
                        uiPos.z = 0;

                        var dstPos = AppCore.UI.uiCamera.ScreenToWorldPoint(sceneCamera.WorldToScreenPoint(dragTrans.position + _targetPullDir * 2));
                        dstPos.z = 0;
                        AppCore.Facade.SendNotification("guidecmds_show_drag_guide", new object[] {uiPos, dstPos, true});
                    }
                });
                _clampedTarget.ResetShape();
            }

            // While holding a target, a release only stops the hint; _onUp fires only when nothing
            // is held.
            if (_isTouchTarget)
            {
                StopHint();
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
        #endregion
        
        /// <summary>
        /// 夹住目标
        /// </summary>
        /// <param name="target"></param>
        /// <param name="callback">夹出目标之后执行的回调</param>
        public void TouchTarget(ClampTarget target, Action callback = null)
        {
            // Resets the pull state before the coroutine runs; _isClampReady stays false until the
            // coroutine finishes.
            _isTouchTarget = true;
            _isClampReady = false;
            _pullOutCallback = callback;
            _isPullOut = false;
            _pullDelta = 0;
            _clampedTarget = target;
            
            ChineseCharacterUtility.StartCor(RefSObject, ClampTarget(target));
        }

        private bool _isTv = false;
        IEnumerator ClampTarget(ClampTarget target)
        {
            _onClamp?.Invoke();
            // Paired with the StartUpdatePosition call at the end of this coroutine, so the tool
            // does not follow the pointer while it snaps.
            StopUpdatePosition();
            Audio.Sound.Play("z_0x722a.seg/audio/sound/sfxcgxzzhua16102.ogg");
            TweezersAnim.SetTrigger("Play");

            if (_isTv == false)
            {
                dragTrans.DOKill();
                dragTrans.DOMove(target.ClampPoint.position, 0.1f).SetEase(Ease.Linear).SetLink(dragTrans.gameObject);
            }

            // Waits the same 0.1 s as the snap tween, so _clampPos records the snapped position.
            yield return Coro.Wait(0.1f);
            _clampPos = dragTrans.position;
            // Parenting to the center node makes the target move with the tweezers.
            _clampedTarget.Target.SetParent(TweezersTrans);

            if (isTv == false)
            {
                _clampedTarget.Target.localPosition =  new Vector3(0.8f,-0.12f,0.1f);
                // A target whose first grandchild's name contains "4" gets its own offset and a
                // 0.6 scale; OnPullEnough later resets the scale to one.
                if (_clampedTarget.Target.transform.GetChild(0).GetChild(0).name.Contains("4"))
                {
                    _clampedTarget.Target.localPosition = new Vector3(0.966f, -0.238f, 0.011f);
                    _clampedTarget.Target.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                }

            }
            // Layer 12 is the same layer the tweezers are moved to on pull-out.
            ChineseCharacterUtility.ChangeLayer(_clampedTarget.gameObject.transform, 12);
            _targetPullDir = _clampedTarget.PullDir.normalized;
            _targetPullDis = _clampedTarget.pullDis;
            // Stores the magnitude and keeps the sign in _factor. For example, a pullDis of -100
            // gives a distance of 100 and a factor of -1.
            if (_targetPullDis < 0)
            {
                _targetPullDis = -_targetPullDis;
                _factor = -1;
            }
            else
            {
                _factor = 1;
            }
            _isClampReady = true;

            // The guide is shown only if the player is not already pressing.
            if (isNeedGuide && !isDowning)
            {
                var uiPos = AppCore.UI.UICamera.ScreenToWorldPoint(sceneCamera.WorldToScreenPoint(dragTrans.position));
                uiPos.z = 0;

                var dstPos = AppCore.UI.UICamera.ScreenToWorldPoint(sceneCamera.WorldToScreenPoint(dragTrans.position + _targetPullDir * 2));
                dstPos.z = 0;
                AppCore.Facade?.SendNotification("guidecmds_show_drag_guide", new object[] {uiPos, dstPos, true});
            }
            StartUpdatePosition();
        }

        /// <summary>
        /// Ends the clamp on both success and failure; pullRight is false for aborted pulls, yet
        /// _pullOutCallback still runs.
        /// </summary>
        private void OnPullEnough(bool pullRight = true)
        {
            if (isNeedGuide)
            {
                isNeedGuide = false;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }
            Audio.Sound.Play("z_0x722a.seg/audio/sound/sfxcgxzzhua16103.ogg");
            _isPullOut = true;
            // _isPullOut makes OnDrag and OnUp ignore the target from here on, until Drop clears
            // it.
            _clampedTarget.ResetShape();
            if (pullRight)
            {
                // Moves the target the full pull offset, for example 100 × 0.008 = 0.8 units.
                _clampedTarget.Target.Translate(_targetPullDir * _targetPullDis * pullDisFactor, Space.World);
            }
            _clampedTarget.Target.SetParent(TweezersTrans);
            _clampedTarget.Target.localScale = Vector3.one;
            _clampedTarget.PlayPullOut(pullRight);

            // 将镊子都修改一下layer
            ChineseCharacterUtility.ChangeLayer(TweezersObj.transform, 12);
            StartUpdatePosition();
            
            _pullOutCallback?.Invoke();
        }

        public void Drop(Action callback = null)
        {
            _clampedTarget = null;
            // Clearing _clampedTarget and _isTouchTarget returns OnDown and OnUp to plain dragging
            // and _onUp.
            TweezersAnim.SetTrigger("Play");
            _isTouchTarget = false;
        }

        public void AutoPullOut()
        {
            // Runs the success path after 0.15 s, without any drag input.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                OnPullEnough();
            }, 0.15f);
        }

        public void AutoToBin(Vector3 pos)
        {
            // Moves the center node, not the drag root, over 0.5 s.
            TweezersTrans.DOMove(pos, 0.5f).SetLink(gameObject).SetEase(Ease.Linear);
        }

        public void AutoMoveNext(Vector3 pos, Action callback)
        {
            // A zero-length tween, so the callback runs on completion rather than inside this
            // call.
            TweezersTrans.DOMove(pos, 0f).SetLink(gameObject).SetEase(Ease.Linear).OnComplete(() =>
            {
                callback?.Invoke();
            });
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
