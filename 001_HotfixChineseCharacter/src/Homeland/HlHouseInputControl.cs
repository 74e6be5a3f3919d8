using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 房间输入控制
    /// </summary>
    public class HlHouseInputControl : HlInputControlBase
    {
        /// <summary>
        /// 房间代理
        /// </summary>
        private HlHouseProxy _houseProxy;
        /// <summary>
        /// 限制地点类型 回头切换成功后然后移动上去 0 都不限制 1只限制当前摆放地点的 2 限制 正在移动的 三个类型
        /// </summary>
        public HouseLimitAreaType LimitAreaType { get; private set; }

        /// <summary>
        /// 设置输入回调
        /// </summary>
        /// <param name="inputName"></param>
        /// <param name="startInputCallback"></param>
        /// <param name="onInputCallback"></param>
        /// <param name="endInputCallback"></param>
        /// <param name="forceEndInpuCallback"></param>
        public override void SetInputCallback(string inputName, System.Action startInputCallback, System.Action<UnityEngine.Touch> onInputCallback, System.Action endInputCallback, System.Action forceEndInpuCallback)
        {
            base.SetInputCallback(inputName, startInputCallback, onInputCallback, endInputCallback, forceEndInpuCallback);

            _houseProxy = AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy");
        }

        /// <summary>
        /// 设置输入检查  0 都不限制 1只限制当前摆放地点的 2 限制 正在移动的 三个类型
        /// </summary>
        /// <param name="limitAreaType"></param>
        public void SetInputLimit(HouseLimitAreaType limitAreaType)
        {
            LimitAreaType = limitAreaType;
        }

        /// <summary>
        /// 开始输入
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="isOnlyClick"></param>
        public override void StartInput(Transform parent = null, bool isOnlyClick = false, Vector3 startPos = default)
        {
            base.StartInput(parent, isOnlyClick, startPos);
            // Registering with the house proxy lets the room data see this control while input is
            // active; EndInput undoes it.
            _houseProxy.AddInputControl(this, parent, false);
        }

        /// <summary>
        /// 输入结束
        /// </summary>
        public override void EndInput()
        {
            base.EndInput();
            _houseProxy.RemoveInputControl(this);
            // Hanging names are moved to a separate list before clearing, so the proxy gets the
            // names that were hanging while _hangingSpriteName is already empty.
            _removeSpriteName.Clear();
            _removeSpriteName.AddRange(_hangingSpriteName);
            _hangingSpriteName.Clear();
            _houseProxy.CheckCurrentHanging(_removeSpriteName);
            // The scratch list is emptied again so no names carry over into the next EndInput.
            _removeSpriteName.Clear();
        }
    }
}
