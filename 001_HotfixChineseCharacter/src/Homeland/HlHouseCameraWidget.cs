/*
 * Drives the house scene camera on top of the shared base camera widget and reports its state to
 * the house proxy. InitCamera must run first: it stores the proxy, builds the table of horizontal
 * limits for each limit area type and applies the 默认 limit. The drag, edge and input overrides
 * each call the base first, then update the proxy's drag flag and broadcast CAMERA_DRAGING or
 * CAMERA_DRAG_OVER. A press on the sprite placement object, when no excluded object was also hit,
 * sends the sprite there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseCameraWidget : HlCameraBaseWidget
    {
        private HlHouseProxy _houseProxy;
        /// <summary>
        /// Maps each limit area type to its horizontal limits: x becomes the left edge and y the
        /// right edge in RefleshLimit.
        /// </summary>
        private Dictionary<HouseLimitAreaType, Vector2> _areaLimitEdge;

        protected HlHouseCameraWidget(Transform transform) : base(transform)
        {
        }

        public override void InitCamera(Camera camera)
        {
            base.InitCamera(camera);
            _houseProxy = AppCore.Facade.GetProxy<HlHouseProxy>();
            _houseProxy.mainCamera = camera;
            // The table has to be built before RefleshLimit runs below, because RefleshLimit reads
            // from it.
            _areaLimitEdge = new Dictionary<HouseLimitAreaType, Vector2>
            {
                {HouseLimitAreaType.默认, new Vector2(-0.4f,48f)},
                {HouseLimitAreaType.厨房限制区, new Vector2(-0.4f,0.6f)},
                {HouseLimitAreaType.客厅限制区, new Vector2(6.32f,8f)},
                {HouseLimitAreaType.卫生间限制区, new Vector2(13.56f,19.3f)},
                {HouseLimitAreaType.厨房客厅限制区, new Vector2(-0.4f,8f)},
                {HouseLimitAreaType.卧室限制区, new Vector2(19.3f,32f)},
                {HouseLimitAreaType.花园种植限制区, new Vector2(38f,39.5f)},
                {HouseLimitAreaType.花园限制区, new Vector2(38f,48f)},
                {HouseLimitAreaType.气球限制区, new Vector2(-0.4f,32f)},
            };
            // With the garden closed, the 默认 right bound drops from 48 to 32. This happens before
            // RefleshLimit, so the first limit applied already uses the smaller bound.
            if (_houseProxy.isCloseGarden)
            {
                _areaLimitEdge[HouseLimitAreaType.默认] = new Vector2(-0.4f, 32f);
            }
            RefleshLimit(HouseLimitAreaType.默认);
        }

        /// <summary>
        /// Replaces the base-class edge fields with the table entry. A type with no entry throws
        /// KeyNotFoundException.
        /// </summary>
        public void RefleshLimit(HouseLimitAreaType areaType)
        {
            _leftEdge = _areaLimitEdge[areaType].x;
            _rightEdge = _areaLimitEdge[areaType].y;
            XPI.Log.Info($"修正当前限制区块:{areaType}  _leftEdge:{_leftEdge}  _rightEdge:{_rightEdge}",Color.magenta);
        }

        protected override void ForceSetCameraEndDrag(bool isStopSlowMotion)
        {
            base.ForceSetCameraEndDrag(isStopSlowMotion);
            // The proxy is told only when the state actually changes, so repeated forced ends
            // don't report again.
            if (_cameraState != CameraState.EndDrag)
            {
                _cameraState = CameraState.EndDrag;
                _houseProxy.UpdateDragCameraState(false);
            }

            if (isStopSlowMotion)
            {
                // AutoStopCameraEnd also clears the proxy drag flag and sends CAMERA_DRAG_OVER.
                AutoStopCameraEnd();
            }
        }

        protected override bool CheckIsIgnoreInput()
        {
            return _houseProxy.CheckIsMaxInput();
        }

        protected override void SetCameraAreaType()
        {
            base.SetCameraAreaType();
            // Picks the area from the camera's x by checking thresholds in ascending order. For
            // example, x = 12 fails < 5.5 and < 11 but passes < 19.3, so the area is 卫生间.
            if (transform.position.x < 5.5f)
            {
                _houseProxy.UpdateCameraAreaType(HouseAreaType.厨房);
            }
            else if (transform.position.x < 11f)
            {
                _houseProxy.UpdateCameraAreaType(HouseAreaType.客厅);
            }
            else if (transform.position.x < 19.3f)
            {
                _houseProxy.UpdateCameraAreaType(HouseAreaType.卫生间);
            }
            else if (transform.position.x < 30.35f)
            {
                _houseProxy.UpdateCameraAreaType(HouseAreaType.卧室);
            }
            else
            {
                _houseProxy.UpdateCameraAreaType(HouseAreaType.花园);
            }
        }

        protected override void DragItemEdgeCallback(Touch touch)
        {
            base.DragItemEdgeCallback(touch);
            if (!_houseProxy.IsDragCamera)
            {
                _houseProxy.UpdateDragCameraState(true);
            }
            // Only touches already tracked in _touchDic report an edge position, along with their
            // InputName.
            if (_touchDic.ContainsKey(touch.fingerId))
            {
                _houseProxy.UpdateCameraEdgePos(touch.position, _touchDic[touch.fingerId].InputName);
            }
        }

        protected override void AutoStopCameraEnd()
        {
            base.AutoStopCameraEnd();
            _houseProxy.UpdateDragCameraState(false);
            AppCore.Facade.SendNotification(HlHouseCameraCmds.CAMERA_DRAG_OVER);
        }

        protected override void BeginDragCamera(Touch touch)
        {
            base.BeginDragCamera(touch);
            // The drag flags are set before the hit checks, so they are set even when the method
            // returns early.
            _houseProxy.UpdateDragCameraState(true);
            _houseProxy.SetIsDragCameraInInputControl(true);
            // The exclusion pass scans every hit before any placement check. One excluded hit
            // anywhere blocks the sprite move, whatever order the hits come in.
            for (int i = 0; i < _hits.Length; i++)
            {
                if (_hits[i].transform.name.Contains("场景精灵检测"))
                {
                    return;
                }
                if (_hits[i].transform.name.Contains("地形填空区"))
                {
                    return;
                }
            }
            for (int i = 0; i < _hits.Length; i++)
            {
                // This is an exact name match, and only the first matching hit's point is sent.
                if (_hits[i].transform.name == "精灵之家-精灵放置区")
                {
                    AppCore.Facade.SendNotification(HlHouseSpriteCmds.FORCE_SPRITE_MOVE_TO_TARGET_POINT,_hits[i].point);
                    return;
                }
            }

        }
        
        protected override void OnDragCamera(Touch touch)
        {
            base.OnDragCamera(touch);
            AppCore.Facade.SendNotification(HlHouseCameraCmds.CAMERA_DRAGING);
        }

        protected override void EndDragCamera(Touch touch)
        {
            base.EndDragCamera(touch);
            _houseProxy.UpdateDragCameraState(false);
            _houseProxy.SetIsDragCameraInInputControl(false);
            AppCore.Facade.SendNotification(HlHouseCameraCmds.CAMERA_DRAG_OVER);
        }

        protected override void DragItemEdge()
        {
            base.DragItemEdge();
            if (!_houseProxy.IsDragCamera)
            {
                _houseProxy.UpdateDragCameraState(true);
            }
            // Uses the mouse position instead of a tracked touch, for the mouse-driven path.
            _houseProxy.UpdateCameraEdgePos(Input.mousePosition, "");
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
                if (_hits[i].transform.name.Contains("地形填空区"))
                {
                    return;
                }
            }
            for (int i = 0; i < _hits.Length; i++)
            {
                if (_hits[i].transform.name == "精灵之家-精灵放置区")
                {
                    AppCore.Facade.SendNotification(HlHouseSpriteCmds.FORCE_SPRITE_MOVE_TO_TARGET_POINT,_hits[i].point);
                    // Unlike BeginDragCamera, input control is set here only when the placement
                    // object was hit.
                    _houseProxy.SetIsDragCameraInInputControl(true);
                    return;
                }
            }
        }

        protected override void OnBeginDragCalculate()
        {
            base.OnBeginDragCalculate();
            _houseProxy.UpdateDragCameraState(true);
        }

        protected override void OnDragCalculate()
        {
            base.OnDragCalculate();
            AppCore.Facade.SendNotification(HlHouseCameraCmds.CAMERA_DRAGING);
        }

        protected override void OnEndDragCalculate()
        {
            base.OnEndDragCalculate();
            _houseProxy.UpdateDragCameraState(false);
            AppCore.Facade.SendNotification(HlHouseCameraCmds.CAMERA_DRAG_OVER);
        }

        protected override void ResetCameraTouchState()
        {
            base.ResetCameraTouchState();
            // The proxy's input is reset only once no touches remain, and never when running in
            // the editor.
            if (Input.touchCount == 0 && !XPI.Sys.Info.IsEditor) 
            {
                _houseProxy.ResetInput();
            }
        }
    }
}
