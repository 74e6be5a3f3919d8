/*
 * Base class for park tools, built on HlToolBaseWidget. It adds a lazily fetched HlParkProxy, an
 * HlParkInputControl, and a rule that a tool's input is refused when the park is at its input
 * limit. It also registers drag-edge callbacks with the proxy, and during a drag it moves the
 * object with the pointer and reports scene sprites under it. InitNormalData reads _dragTrans, so
 * the drag transform must exist before it runs.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using XPI;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 公园工具基类
    /// </summary>
    public class HlParkToolBaseWidget : HlToolBaseWidget
    {

        #region 属性

        private HlParkProxy _parkProxy;

        public HlParkProxy ParkProxy
        {
            get
            {
                // Fetched on first use and cached; this field is separate from the subclass's own
                // _parkProxy.
                if (_parkProxy == null)
                {
                    _parkProxy = AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy");
                }
                return _parkProxy;
            }
        }

        #endregion

        #region 初始化

        protected HlParkToolBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitNormalData()
        {
            base.InitNormalData();
           
            _mainCamera = ParkProxy.mainCamera;
            // The drag plane faces along the camera's forward axis and passes through the object's
            // position at init time.
            _dragPlane = new Plane(_mainCamera.transform.forward, _dragTrans.position);
            _inputControl =new HlParkInputControl();
            // Callbacks are keyed by the drag transform's name; that name is also the InputName
            // used by the edge-callback registration.
            _inputControl.SetInputCallback(_dragTrans.name, null, OnDrag, null, ForceEndInputCallback);
        }

        public void SetInputLimit(LimitAreaType limitAreaType = LimitAreaType.默认)
        {
           ((HlParkInputControl)_inputControl).SetInputLimit(limitAreaType);
        }

        #endregion
        #region 工具方法

        /// <summary>
        /// 判断当前场景所有物体状态,继续：退出
        /// 公园工具都是只有1个，判断其他有没有输入，有则退出
        /// </summary>
        /// <returns></returns>
        protected override bool CheckCurrentAllInput()
        {
            //工具都是只有1个，判断其他有没有输入，有则退出
            if (ParkProxy.CheckIsMaxInput() &&
                !ParkProxy.CheckIsContainTargetInput(_inputControl.InputName))
            {
                XPI.Log.Info(
                    $"{transform.name} CheckIsMaxInput：{ParkProxy.CheckIsMaxInput()}  " +
                    $"CheckIsContainTargetInput：{ParkProxy.CheckIsContainTargetInput(_inputControl.InputName)}",
                    Color.magenta);
                // Refused only when the limit is reached and this tool's input is not already
                // among the active ones.
                return false;
            }


            return true;
        }

        /// <summary>
        /// 拖拽有边缘提示,外部逻辑判断
        /// </summary>
        protected override void SetDragEdgCallback()
        {
            base.SetDragEdgCallback();
            ParkProxy.SetSceneObjDragEdgeCallback(_inputControl.InputName, InEdgeCallback);
        }

        protected override void RemoveDragEdgCallback()
        {
            base.RemoveDragEdgCallback();
            ParkProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName);
        }

        protected  void ReadToolName(string toolName)
        {
            AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadToolName(toolName,HlBuildingType.公园,false);
        }



        #endregion
        #region 拖拽处理

        protected override void OnDragAction(Vector3 pos)
        {
            // A non-draggable tool or a missing drag transform ignores pointer movement.
            if (!_isCanDrag || _dragTrans == null)
            {
                return;
            }
             base.OnDragAction(pos);

            //设置拖拽物位置
            _dragTrans.position = GetPosition(pos);

            //射线检测场景中精灵物体
            _ray = _mainCamera.ScreenPointToRay(pos);
            // Replaces the subclass's buffer with a fresh array on every drag event.
            _hits = Physics.RaycastAll(_ray);
            // The name list is rebuilt on each event, so it holds only the sprites under the
            // pointer at this moment.
            _tempHangingSptieName.Clear();
            for (int i = 0; i < _hits.Length; i++)
            {
                if (_hits[i].transform.name.Contains("场景精灵检测"))
                {
                    _tempHangingSptieName.Add(_hits[i].transform.name);
                }
            }
            ParkProxy.CheckCurrentHanging(_inputControl.RefreshHangingSpriteName(_tempHangingSptieName,"hlparkspritecmds_enter_tool_hanging_state"));

        }
        #endregion
    }
}
