/*
 * Registers a park input with HlParkProxy for the span between StartInput and EndInput, and
 * records the LimitAreaType chosen by SetInputLimit. SetInputCallback must be called first,
 * because it fetches the proxy that StartInput and EndInput use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 乐园场景响应者
    /// </summary>
    public class HlParkInputControl : HlInputControlBase
    {
        HlParkProxy _parkProxy;

        public LimitAreaType LimitAreaType { get; private set; }


        public override void SetInputCallback(
            string inputName,
            System.Action startInputCallback,
            System.Action<Touch> onInputCallback,
            System.Action endInputCallback,
            System.Action forceEndInpuCallback)
        {
            base.SetInputCallback(inputName,startInputCallback,onInputCallback,endInputCallback,forceEndInpuCallback);

            _parkProxy = AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy");
        }

        /// <summary>
        /// 设置自己的限制类型
        /// </summary>
        public void SetInputLimit(LimitAreaType limitAreaType)
        {
            LimitAreaType = limitAreaType;
        }

        public override void StartInput(Transform parent = null, bool isOnlyClick = false, Vector3 startPos = new Vector3())
        {
            base.StartInput(parent,isOnlyClick,startPos);

            _parkProxy.AddInputControl(this,parent,false);
        }

        public override void EndInput()
        {
            base.EndInput();

            _parkProxy.RemoveInputControl(this);

            // The hanging names are copied into the reusable removal list, and the hanging list is
            // emptied before the proxy checks them, so this control holds no hanging names
            // afterwards. The removal list is cleared again after the call.
            _removeSpriteName.Clear();
            _removeSpriteName.AddRange(_hangingSpriteName);
            _hangingSpriteName.Clear();
            _parkProxy.CheckCurrentHanging(_removeSpriteName);
            _removeSpriteName.Clear();
        }
    }
}
