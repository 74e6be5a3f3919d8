/*
 * Keeps the supermarket proxy aware of which input controls are active: SetInputCallback looks up
 * the proxy, StartInput registers this control with it, and EndInput unregisters it.
 * SetInputCallback must therefore run before StartInput or EndInput, because until then
 * _superMarketProxy is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketInputControl : HlInputControlBase
    {
        private HlSuperMarketProxy _superMarketProxy;

        /// <summary>
        /// Set only through SetInputLimit; nothing in this class reads it.
        /// </summary>
        public HlSuperMarketProxy.SuperMarketLimitAreaType LimitAreaType { get; private set; }

        public override void SetInputCallback(string inputName, Action startInputCallback, Action<Touch> onInputCallback, Action endInputCallback, Action forceEndInputCallback)
        {
            base.SetInputCallback(inputName, startInputCallback, onInputCallback, endInputCallback, forceEndInputCallback);
            _superMarketProxy = AppCore.Facade.GetProxy<HlSuperMarketProxy>("HlSuperMarketProxy");
        }

        public void SetInputLimit(HlSuperMarketProxy.SuperMarketLimitAreaType limitAreaType)
        {
            LimitAreaType = limitAreaType;
        }

        public override void StartInput(Transform parent = null, bool isOnlyClick = false, Vector3 startPos = default(Vector3))
        {
            base.StartInput(parent, isOnlyClick, startPos);
            // Registers only after the base input has started, passing the same parent transform.
            _superMarketProxy.AddInputControl(this, parent, false);
        }

        public override void EndInput()
        {
            base.EndInput();
            _superMarketProxy.RemoveInputControl(this);

            // Once input ends, both sprite-name lists are left empty.
            _removeSpriteName.Clear();
            _removeSpriteName.AddRange(_hangingSpriteName);
            _hangingSpriteName.Clear();
            _removeSpriteName.Clear();
        }

    }
}
