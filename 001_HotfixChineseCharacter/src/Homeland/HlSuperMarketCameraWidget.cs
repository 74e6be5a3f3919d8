/*
 * Adapts the shared homeland camera widget to the supermarket scene. It keeps a table of left and
 * right camera edges for each limit area, copies drag state into HlSuperMarketProxy, and sends
 * drag notifications through Facade. InitCamera has to run first, because it fetches the proxy,
 * hands it the camera and builds the edge table that the other methods read. The phone (touch) and
 * PC (mouse) overrides follow the same path: call the base method, update the proxy's drag flags,
 * then send CAMERA_DRAGING or CAMERA_DRAG_OVER. The cashier methods snap or tween the camera to
 * fixed poses.
 */
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cinemachine;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketCameraWidget : HlCameraBaseWidget
    {
        private HlSuperMarketProxy _hlSuperMarketProxy;
        /// <summary>
        /// Filled once in InitCamera. For each area, x becomes _leftEdge and y becomes _rightEdge
        /// when RefreshLimit picks that area.
        /// </summary>
        private Dictionary<HlSuperMarketProxy.SuperMarketLimitAreaType, Vector2> _areaLimitEdge;
        /// <summary>
        /// The camera passed to InitCamera. The cashier methods move its transform directly.
        /// </summary>
        private Camera _mainCam;


        public override void InitCamera(Camera camera)
        {
            // The base call runs before the aspect read below, which uses the base class's
            // _mainCamera field.
            base.InitCamera(camera);

            // Scales drag speed to the screen shape, with 1.7777778 being 16:9. A 16:9 screen
            // gives 1 × 0.005 = 0.005, and a 4:3 screen (aspect 1.333) gives 0.75 × 0.005 =
            // 0.00375.
            _dragScale = _mainCamera.aspect / 1.7777778f * 0.005f;

            _hlSuperMarketProxy = Facade.GetProxy<HlSuperMarketProxy>(HlSuperMarketProxy.NAME);
            _mainCam = camera;
            // Gives the proxy a reference to the same camera.
            _hlSuperMarketProxy.mainCamera = camera;

            // Example: 玩具限制区 sets _leftEdge to -16.7 and _rightEdge to -12.9. 默认 is the widest
            // range, from -25.3 to 16.
            _areaLimitEdge = new Dictionary<HlSuperMarketProxy.SuperMarketLimitAreaType, Vector2>
            {
                { HlSuperMarketProxy.SuperMarketLimitAreaType.默认, new Vector2(-25.3f, 16f) },
                { HlSuperMarketProxy.SuperMarketLimitAreaType.室内限制区, new Vector2(-25.3f, 11.7f) },
                { HlSuperMarketProxy.SuperMarketLimitAreaType.果蔬限制区, new Vector2(-25.3f, -22.8f) },
                { HlSuperMarketProxy.SuperMarketLimitAreaType.玩具限制区, new Vector2(-16.7f, -12.9f) },
                { HlSuperMarketProxy.SuperMarketLimitAreaType.生鲜限制区, new Vector2(-6.57f, -3.84f) },
                { HlSuperMarketProxy.SuperMarketLimitAreaType.零食限制区, new Vector2(2.3f, 5f) },
                { HlSuperMarketProxy.SuperMarketLimitAreaType.收银限制区, new Vector2(11.3f, 11.7f) },
                { HlSuperMarketProxy.SuperMarketLimitAreaType.户外限制区, new Vector2(14.5f, 16f) },
            };

            // Sets a valid edge pair before any area is chosen.
            RefreshLimit(HlSuperMarketProxy.SuperMarketLimitAreaType.默认);
        }

        // 修改摄像头边界
        public void RefreshLimit(HlSuperMarketProxy.SuperMarketLimitAreaType areaType)
        {
            // The dictionary indexer throws KeyNotFoundException for an area type missing from the
            // table. Calling this before InitCamera throws, because the table is still null.
            _leftEdge = _areaLimitEdge[areaType].x;
            _rightEdge = _areaLimitEdge[areaType].y;
            Log.Info($"修正当前限制区块  _leftEdge:{_leftEdge}  _rightEdge:{_rightEdge}", Color.magenta);
        }

        protected override void ForceSetCameraEndDrag(bool isStopSlowMotion)
        {
            base.ForceSetCameraEndDrag(isStopSlowMotion);
            // The state changes, and the proxy flag clears, only on the first call. Repeated calls
            // do not update the proxy again.
            if (_cameraState != CameraState.EndDrag)
            {
                _cameraState = CameraState.EndDrag;
                _hlSuperMarketProxy.UpdateDragCameraState(false);
            }

            if (isStopSlowMotion)
            {
                // AutoStopCameraEnd also clears the proxy drag flag and sends CAMERA_DRAG_OVER.
                AutoStopCameraEnd();
            }
        }

        /// <summary>
        /// Returns the proxy's CheckIsMaxInput result unchanged.
        /// </summary>
        protected override bool CheckIsIgnoreInput()
        {
            //检测是否有UI输入
            if (_hlSuperMarketProxy.CheckIsMaxInput())
            {
                return true;
            }

            return false;
        }

        #region 场景信息

        /// <summary>
        /// 设置UIType属性类型
        /// </summary>
        protected override void SetCameraAreaType()
        {
            // Adds nothing to the base behaviour.
            base.SetCameraAreaType();
        }

        #endregion


        #region 手机

        protected override void DragItemEdgeCallback(Touch touch)
        {
            base.DragItemEdgeCallback(touch);

            // The proxy is marked as dragging only if it is not already.
            if (!_hlSuperMarketProxy.IsDragCamera)
            {
                _hlSuperMarketProxy.UpdateDragCameraState(true);
            }

            // Only fingers tracked in _touchDic forward their screen position and their stored
            // input name.
            if (_touchDic.ContainsKey(touch.fingerId))
            {
                _hlSuperMarketProxy.UpdateCameraEdgePos(touch.position, _touchDic[touch.fingerId].InputName);
            }
        }

        protected override void AutoStopCameraEnd()
        {
            base.AutoStopCameraEnd();
            _hlSuperMarketProxy.UpdateDragCameraState(false);
            Facade.SendNotification(HlHouseCameraCmds.CAMERA_DRAG_OVER);
        }

        protected override void BeginDragCamera(Touch touch)
        {
            base.BeginDragCamera(touch);

            // Both proxy flags are set before the hit scan, so they stay set even when the method
            // returns early.
            _hlSuperMarketProxy.UpdateDragCameraState(true);
            _hlSuperMarketProxy.SetIsDragCameraInInputControl(true);
            // This pass runs over all hits before the placement check. A hit whose name contains
            // "WheelBarrowAndSprite" or "地形填空区" ends the method even if a "超市-精灵放置区" hit is also
            // present.
            for (int i = 0; i < _hits.Length; i++)
            {
                if (_hits[i].transform.name.Contains("WheelBarrowAndSprite"))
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
                // This is an exact name match, unlike the Contains checks above. Only the first
                // matching hit's world point is sent.
                if (_hits[i].transform.name == "超市-精灵放置区")
                {
                    Facade.SendNotification(HlSuperMarketSpriteCmds.FORCE_SPRITE_MOVE_TO_TARGET_POINT, _hits[i].point);
                    return;
                }
            }
        }


        protected override void OnDragCamera(Touch touch)
        {
            base.OnDragCamera(touch);
            Facade.SendNotification(HlHouseCameraCmds.CAMERA_DRAGING);
        }

        protected override void EndDragCamera(Touch touch)
        {
            base.EndDragCamera(touch);
            // Clears both flags that BeginDragCamera set.
            _hlSuperMarketProxy.UpdateDragCameraState(false);
            _hlSuperMarketProxy.SetIsDragCameraInInputControl(false);
            Facade.SendNotification(HlHouseCameraCmds.CAMERA_DRAG_OVER);
        }

        #endregion

        #region PC

        protected override void DragItemEdge()
        {
            base.DragItemEdge();
            if (!_hlSuperMarketProxy.IsDragCamera)
            {
                _hlSuperMarketProxy.UpdateDragCameraState(true);
            }

            // The mouse has no finger id, so the input name is an empty string.
            _hlSuperMarketProxy.UpdateCameraEdgePos(Input.mousePosition, "");
        }

        /// <summary>
        /// PC counterpart of the hit scan in BeginDragCamera. Here the input-control flag is set
        /// only when the placement area is hit, and drag state is set later in
        /// OnBeginDragCalculate.
        /// </summary>
        protected override void OnDownDragCalculate()
        {
            base.OnDownDragCalculate();
            for (int i = 0; i < _hits.Length; i++)
            {
                if (_hits[i].transform.name.Contains("WheelBarrowAndSprite"))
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
                if (_hits[i].transform.name == "超市-精灵放置区")
                {
                    Facade.SendNotification(HlSuperMarketSpriteCmds.FORCE_SPRITE_MOVE_TO_TARGET_POINT, _hits[i].point);
                    _hlSuperMarketProxy.SetIsDragCameraInInputControl(true);
                    return;
                }
            }
        }

        protected override void OnBeginDragCalculate()
        {
            base.OnBeginDragCalculate();
            _hlSuperMarketProxy.UpdateDragCameraState(true);
        }

        protected override void OnDragCalculate()
        {
            base.OnDragCalculate();
            Facade.SendNotification(HlHouseCameraCmds.CAMERA_DRAGING);
        }

        protected override void OnEndDragCalculate()
        {
            base.OnEndDragCalculate();
            // Clears only the drag state. The input-control flag from OnDownDragCalculate is not
            // reset here.
            _hlSuperMarketProxy.UpdateDragCameraState(false);
            Facade.SendNotification(HlHouseCameraCmds.CAMERA_DRAG_OVER);
        }

        #endregion

        protected override void ResetCameraTouchState()
        {
            base.ResetCameraTouchState();

            // Proxy input is reset only when no touches remain and the app is not running in the
            // editor.
            if (Input.touchCount == 0 && !XPI.Sys.Info.IsEditor)
            {
                _hlSuperMarketProxy.ResetInput();
            }
        }

        #region 进入收银和退出收银镜头移动

        public void EnterCashierCameraPart()
        {
            Facade.SendNotification(HomelandSuperMarketCmds.SHOW_CLICK_MASK);
            // An instant snap, so the mask is shown and hidden within the same call.
            _mainCam.transform.localPosition = new Vector3(11.65f, 3.78f, -8.97f);
            Facade.SendNotification(HomelandSuperMarketCmds.HIDE_CLICK_MASK);
        }

        public void ExitCashierCameraPart()
        {
            // Kills any running MoveCameraToCashPart tweens so they cannot overwrite this fixed
            // pose afterwards. DOKill without completing does not run their OnComplete, so
            // isPrePareFinish is left as it was.
            _mainCam.transform.DOKill();
            Facade.SendNotification(HomelandSuperMarketCmds.SHOW_CLICK_MASK);
            _mainCam.transform.localEulerAngles = new Vector3(16, 0, 0);
            _mainCam.transform.localPosition = new Vector3(13.37f, 4.88f, -14.42f);
            Facade.SendNotification(HomelandSuperMarketCmds.HIDE_CLICK_MASK);
        }

        /// <summary>
        /// The camera x comes from the guide sprite, the mission sprite, or the last entry of
        /// spriteList, clamped to [-25.2, 15]. Y and z are fixed. Example: a sprite at x 20 puts
        /// the camera at x 15.
        /// </summary>
        public void ResetCameraPos()
        {
            Facade.SendNotification(HomelandSuperMarketCmds.SHOW_CLICK_MASK);
            if (_hlSuperMarketProxy.isFirstInGuide)
            {
                var wheelBarrow = _hlSuperMarketProxy.GetOneBuyMissionSprite();
                // If no guide sprite is found, the camera falls back to the left clamp limit.
                float x = -25.2f;
                if (wheelBarrow != null)
                {
                    x = wheelBarrow.transform.position.x;
                }
                else
                {
                    Log.Error("又找不到一个购物任务的精灵了");
                }

                x = Mathf.Clamp(x, -25.2f, 15f);

                _mainCam.transform.localPosition = new Vector3(x, 5.93f, -17.3f);
            }
            else
            {
                var sprite = _hlSuperMarketProxy.GetMissionSprite();
                if (sprite == null || null == sprite.transform)
                {
                    if (_hlSuperMarketProxy.spriteList != null && _hlSuperMarketProxy.spriteList.Count > 0)
                    {
                        // Uses the last element of the list.
                        var newSprite = _hlSuperMarketProxy.spriteList[_hlSuperMarketProxy.spriteList.Count - 1];
                        float x = newSprite.transform.position.x;
                        x = Mathf.Clamp(x, -25.2f, 15f);
                        _mainCam.transform.localPosition = new Vector3(x, 5.93f, -17.3f);
                    }
                    else
                    {
                        // With no sprite at all, the camera does not move, but the mask is still
                        // hidden and cashier clicks are re-enabled below.
                        Log.Error("场景sprite为空");
                    }
                }
                else
                {
                    float x = sprite.transform.position.x;
                    x = Mathf.Clamp(x, -25.2f, 15f);

                    _mainCam.transform.localPosition = new Vector3(x, 5.93f, -17.3f);
                }
            }
            
            Facade.SendNotification(HomelandSuperMarketCmds.HIDE_CLICK_MASK);

            // Runs on every path through this method.
            _hlSuperMarketProxy._cashierWidget.SetCanClick(true);
        }

        public void MoveCameraToCashPart()
        {
            // Both tweens last 0.3 s. SetLink ties them to the camera's GameObject.
            // isPrePareFinish becomes true only when the rotation completes.
            _mainCam.transform.DOMove(new Vector3(12f, 5f, -4.5f), 0.3f).SetLink(_mainCam.gameObject);
            _mainCam.transform.DORotate(new Vector3(36, 0, 0), 0.3f).SetLink(_mainCam.gameObject).OnComplete(() =>
            {
                _hlSuperMarketProxy.isPrePareFinish = true;
            });
        }

        #endregion

        protected HlSuperMarketCameraWidget(Transform transform) : base(transform)
        {
        }
    }
}
