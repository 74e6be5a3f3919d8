/*
 * Adds house behaviour to the generic tool base. It fetches the house proxy lazily, sets up the
 * camera, drag plane and input control used while dragging, and registers or removes the tool's
 * edge callback with the proxy by input name. During a drag the tool follows the pointer. When
 * hanging sprites are enabled, it raycasts for scene sprite detectors and passes their names
 * through the input control to the proxy. Input is refused when the proxy reports its maximum
 * reached and this tool's input is not among those it holds.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;


namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseToolBaseWidget : HlToolBaseWidget
    {
        private HlHouseProxy _houseProxy;

        /// <summary>
        /// 在最底层兼容红利屋和奇妙屋的代理
        /// </summary>
        public HlHouseProxy HouseProxy
        {
            get
            {
                // The proxy is looked up on first access and cached after that.
                if (_houseProxy == null)
                {
                    _houseProxy = AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy");
                }
                return _houseProxy;
            }
        }

        protected override void InitNormalData()
        {
            base.InitNormalData();
            _mainCamera = HouseProxy.mainCamera;
            // The plane faces along the camera's forward axis and passes through the drag
            // transform's position at init time.
            _dragPlane = new Plane(_mainCamera.transform.forward, _dragTrans.position);
            _inputControl = new HlHouseInputControl(); 
            // Only the drag and force-end callbacks are registered, keyed by the drag transform's
            // name.
            _inputControl.SetInputCallback(_dragTrans.name, null, OnDrag, null, ForceEndInputCallback);
        }

        /// <summary>
        /// 设置道具拖拽的区域类型
        /// </summary>
        /// <param name="limitAreaType"></param>
        public void SetInputLimit(HouseLimitAreaType limitAreaType = HouseLimitAreaType.默认)
        {
            ((HlHouseInputControl)_inputControl).SetInputLimit(limitAreaType);
        }

        protected override bool CheckCurrentAllInput()
        {
            // Once the limit is reached, a tool whose input the proxy already holds may still
            // proceed, while any other tool is logged and refused.
            if (HouseProxy.CheckIsMaxInput() && HouseProxy.CheckIsContainTargetInput(_inputControl.InputName) == false)
            {
                XPI.Log.Info($"{transform.name} CheckIsMaxInput：{HouseProxy.CheckIsMaxInput()}  CheckIsContainTargetInput：{HouseProxy.CheckIsContainTargetInput(_inputControl.InputName)}", Color.magenta);
                return false;
            }
            return true;
        }

        protected override void SetDragEdgCallback()
        {
            base.SetDragEdgCallback();
            //将当前道具注册到活动场景对象中检测回调
            HouseProxy.SetSceneObjDragEdgeCallback(_inputControl.InputName, InEdgeCallback);
        }

        protected override void RemoveDragEdgCallback()
        {
            base.RemoveDragEdgCallback();
            HouseProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName);

        }

        /// <summary>
        ///读取工具名字
        /// </summary>
        /// <param name="toolName">工具名字</param>
        protected float ReadToolName(string toolName)
        {
            // Asks the proxy for the name's float in the 精灵之家 building, with the holiday flag
            // separating holiday tools.
            return AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadToolName(toolName, HlBuildingType.精灵之家, _isHolidayTool);
        }

        //以下为通用逻辑
        protected override void OnDragAction(Vector3 pos)
        {
            // Drag events are ignored while dragging is disabled or no drag transform exists.
            if (_isCanDrag == false || _dragTrans == null)
            {
                return;
            }

            base.OnDragAction(pos);

            _dragTrans.position = GetPosition(pos);
            if (_isNeedHangingSptie)
            {
                _ray = _mainCamera.ScreenPointToRay(pos);
                _hits = Physics.RaycastAll(_ray);
                // The list is cleared on every drag event, so it holds only the detectors under
                // the pointer now.
                _tempHangingSptieName.Clear();
                for (int i = 0; i < _hits.Length; i++)
                {
                    // Every hit whose object name contains 场景精灵检测 counts, so two detectors under
                    // the pointer add two names.
                    if (_hits[i].transform.name.Contains("场景精灵检测"))
                    {
                        _tempHangingSptieName.Add(_hits[i].transform.name);
                    }
                }

                // The input control derives the hanging name from this list with the given
                // notification name, and the proxy gets the result.
                HouseProxy.CheckCurrentHanging(_inputControl.RefreshHangingSpriteName(_tempHangingSptieName, "hlhousespritecmds_enter_tool_hanging_state"));
            }
        }

        protected HlHouseToolBaseWidget(Transform transform) : base(transform)
        {
        }
    }
}
