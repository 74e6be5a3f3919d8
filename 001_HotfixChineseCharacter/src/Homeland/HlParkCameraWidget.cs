/*
 * Drives the park scene camera on top of HlCameraBaseWidget and overrides its drag lifecycle hooks
 * to keep HlParkProxy informed. InitCamera must run first: it fetches the proxy, hands it the
 * camera, and sets the horizontal edge limits that RefleshLimit later swaps. There are two
 * parallel sets of hooks, one taking a Touch and one without; the parameterless edge hook reads
 * Input.mousePosition. Both sets toggle the proxy's drag flag and broadcast dragging and drag-over
 * notifications, and the begin and down hooks route hits on the sprite placement area into a
 * sprite move notification. Any drag update clears the guide state set by SetGuideState.
 */
using System.Collections.Generic;
using UnityEngine;
using XPI;
using System.Linq;
using ILRuntime.Redstone;
using System;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    ///乐园镜头控制Widget
    /// </summary>
    public class HlParkCameraWidget : HlCameraBaseWidget
    {
        HlParkProxy _parkProxy;


        /// <summary>
        /// 限制相机X轴方向区域设置
        /// </summary>
        private Dictionary<LimitAreaType, Vector2> _areaLimitEdge;

        /// <summary>
        /// 是否处于引导拖动相机状态
        /// </summary>
        bool _isInGuideState;
        /// <summary>
        /// Set true only by SetGuideState and reset by the next drag update in OnDragCamera or
        /// OnDragCalculate, so it stays true only until the player actually drags.
        /// </summary>
        public bool IsInGuideState => _isInGuideState;

        public override void InitCamera(Camera camera)
        {
            base.InitCamera(camera);

            // The proxy must be fetched before the next line and before any drag hook runs, since
            // most overrides dereference _parkProxy.
            _parkProxy = AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy");

            // Publishing the camera on the proxy is what lets HlParkNormalRubbishWidget.ShowFlower
            // project world positions to the screen.
            _parkProxy.mainCamera = camera;

            // Only two area types have entries, so RefleshLimit with any other value throws
            // KeyNotFoundException from the dictionary indexer. Both entries share the right edge
            // 3.22, so switching to the second area only raises the left edge from -3.44 to 2.78.
            _areaLimitEdge = new Dictionary<LimitAreaType, Vector2>()
            {
                { LimitAreaType.默认 ,new Vector2(-3.44f, 3.22f) },
                { LimitAreaType.烧烤区 ,new Vector2(2.78f, 3.22f) },
            };

            // Applies the default bounds so the camera is limited before any drag begins.
            RefleshLimit(LimitAreaType.默认);
        }

        /// <summary>
        /// 刷新当前限制区块
        /// </summary>
        /// <param name="areaType"></param>
        public void RefleshLimit(LimitAreaType areaType)
        {
            // Example: the default entry gives _leftEdge -3.44 and _rightEdge 3.22.
            _leftEdge = _areaLimitEdge[areaType].x;
            _rightEdge = _areaLimitEdge[areaType].y;

            Log.Info($"修正当前限制区块  _leftEdge:{_leftEdge}  _rightEdge:{_rightEdge}", Color.magenta);
        }


        /// <summary>
        /// 开启引导拖动状态
        /// </summary>
        public void SetGuideState()
        {
            _isInGuideState = true;
        }


        protected override void ForceSetCameraEndDrag(bool isStopSlowMotion)
        {
            base.ForceSetCameraEndDrag(isStopSlowMotion);

            // The state check makes repeated forced ends idempotent: the proxy is told once that
            // the drag stopped, not on every call.
            if (_cameraState != CameraState.EndDrag)
            {
                _cameraState = CameraState.EndDrag;
                _parkProxy.UpdateDragCameraState(false);
            }
        }

        /// <summary>
        /// 检测是否满指忽略镜头拖动
        /// </summary>
        /// <returns></returns>
        protected override bool CheckIsIgnoreInput()
        {
            // Camera drags are ignored whenever the proxy reports its input maximum, so input
            // already held elsewhere blocks panning.
            if (_parkProxy.CheckIsMaxInput())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        protected override void SetCameraAreaType()
        {
            base.SetCameraAreaType();

            //公园到达区域修正
            if (transform.position.x < 3.22f)
            {
                _parkProxy.UpdateCameraAreaType(ParkAreaType.小岛1);
            }
        }

        protected override void DragItemEdgeCallback(Touch touch)
        {
            base.DragItemEdgeCallback(touch);

            // Edge dragging of an item can start without BeginDragCamera, so the drag flag is
            // raised here if it is not already set.
            if (!_parkProxy.IsDragCamera)
            {
                _parkProxy.UpdateDragCameraState(true);
            }

            // A finger missing from _touchDic would make the indexer throw, so its edge position
            // is skipped instead.
            if (_touchDic.ContainsKey(touch.fingerId))
            {
                _parkProxy.UpdateCameraEdgePos(touch.position, _touchDic[touch.fingerId].InputName);
            }
        }

        protected override void AutoStopCameraEnd()
        {
            base.AutoStopCameraEnd();

            _parkProxy.UpdateDragCameraState(false);

            AppCore.Facade.SendNotification("hlparkcameracmds_camera_drag_over");
        }

        protected override void BeginDragCamera(Touch touch)
        {
            base.BeginDragCamera(touch);

            // Both flags are raised before the hit checks, so they stay set even when the loops
            // below return early.
            _parkProxy.UpdateDragCameraState(true);
            _parkProxy.SetIsDragCameraInInputControl(true);

            // The marker scan covers every hit before the placement scan starts. A marker hit
            // anywhere in _hits therefore suppresses the sprite move, even when the placement area
            // comes earlier in the array.
            for (int i = 0; i < _hits.Length; i++)
            {
                if (_hits[i].transform.name.Contains("场景精灵检测"))
                {
                    return;
                }
                else if (_hits[i].transform.name.Contains("地形填空区"))
                {
                    return;
                }
            }

            for (int i = 0; i < _hits.Length; i++)
            {

                // This is an exact name match, unlike the substring checks above; only the first
                // matching hit's world point is sent as the sprite's target.
                if (_hits[i].transform.name == "公园-精灵放置区")
                {
                    AppCore.Facade.SendNotification("hlparkspritecmds_force_sprite_move_to_target_point", _hits[i].point);
                    return;
                }
            }
        }

        protected override void OnDragCamera(Touch touch)
        {
            base.OnDragCamera(touch);

            //引导状态下，会强制停止引导
            if (_isInGuideState)
            {
                _isInGuideState = false;
            }

            AppCore.Facade.SendNotification("hlparkcameracmds_camera_draging");
        }

        protected override void EndDragCamera(Touch touch)
        {
            base.EndDragCamera(touch);

            // Clears both flags raised in BeginDragCamera, so a finished touch drag leaves the
            // proxy idle.
            _parkProxy.UpdateDragCameraState(false);
            _parkProxy.SetIsDragCameraInInputControl(false);

            AppCore.Facade.SendNotification("hlparkcameracmds_camera_drag_over");
        }

        protected override void DragItemEdge()
        {
            base.DragItemEdge();

            if (!_parkProxy.IsDragCamera)
            {
                _parkProxy.UpdateDragCameraState(true);
            }

            // The mouse path has no finger entry, so it passes an empty input name where the touch
            // variant passes the finger's InputName.
            _parkProxy.UpdateCameraEdgePos(Input.mousePosition, "");
        }

        protected override void OnDownDragCalculate()
        {
            base.OnDownDragCalculate();
            
            for (int i = 0; i < _hits.Length; i++)
            {
                if (_hits[i].transform.name.Contains("场景精灵检测"))
                {
                    return;
                }
                else if (_hits[i].transform.name.Contains("地形填空区"))
                {
                    return;
                }
            }

            for (int i = 0; i < _hits.Length; i++)
            {

                if (_hits[i].transform.name == "公园-精灵放置区")
                {
                    AppCore.Facade.SendNotification("hlparkspritecmds_force_sprite_move_to_target_point", _hits[i].point);
                    // Unlike BeginDragCamera, this path raises the input-control flag only when
                    // the placement area was hit, and OnEndDragCalculate clears only the drag
                    // flag.
                    _parkProxy.SetIsDragCameraInInputControl(true);
                    return;
                }
            }
        }

        protected override void OnBeginDragCalculate()
        {
            base.OnBeginDragCalculate();

            _parkProxy.UpdateDragCameraState(true);
        }

        protected override void OnDragCalculate()
        {
            base.OnDragCalculate();

            //引导状态下，会强制停止引导
            if (_isInGuideState)
            {
                _isInGuideState = false;
            }

            AppCore.Facade.SendNotification("hlparkcameracmds_camera_draging");
        }

        protected override void OnEndDragCalculate()
        {
            base.OnEndDragCalculate();

            _parkProxy.UpdateDragCameraState(false);
            AppCore.Facade.SendNotification("hlparkcameracmds_camera_drag_over");
        }

        protected override void ResetCameraTouchState()
        {
            base.ResetCameraTouchState();

            // The proxy's input is reset only when no touches remain and the game is not running
            // in the editor.
            if (Input.touchCount == 0 && !Sys.Info.IsEditor)
            {
                _parkProxy.ResetInput();
            }
        }

        protected HlParkCameraWidget(Transform transform) : base(transform)
        {
        }
    }
}
