/*
 * Drives the supermarket scene camera by forwarding mediator notices to one camera widget. When
 * the block is registered, it builds that widget on the view's main camera object, initialises it
 * with the Camera component, and gives it to the supermarket proxy. Each listened notice then
 * becomes one widget call. Notices that arrive before registration would find no widget, because
 * the widget field is set only there.
 */
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketCameraBlock : BlockMediator
    {
        /// <summary>
        /// Passed to the base constructor as this block's name.
        /// </summary>
        public const string NAME = "HlSuperMarketCameraBlock";
        private HlSuperMarketCameraWidget _cameraWidget;
        private HomelandSuperMarketSceneView _view;
        public HlSuperMarketCameraBlock() : base(NAME)
        {

        }

        /// <summary>
        /// Null here and in RegisterCommandTypes means the block adds no proxies or commands of its
        /// own.
        /// </summary>
        public override List<IProxy> RegisterProxies()=> null;

        public override Dictionary<string, Type> RegisterCommandTypes()=> null;

        public override List<string> ListenNotices()
        {
            // A name listed here but missing from the switch in HandleNotices would be received
            // and silently ignored.
            return new List<string>
            {
                HlSuperMarketCameraCmds.OPEN_CAMERA_LOCK_STATE,
                HlSuperMarketCameraCmds.CLOSE_CAMERA_LOCK_STATE,
                HlSuperMarketCameraCmds.ENTER_CASHIER_CAMERA,
                HlSuperMarketCameraCmds.EXIT_CASHIER_CAMERA,
                HlSuperMarketCameraCmds.UPDATE_CAMERA_LIMIT,
                HlSuperMarketCameraCmds.RESET_CAMERA_POS,
                HlSuperMarketCameraCmds.ENTER_CASH_PART,
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // Both lock cases cast args[0] to string, so senders must pass a string first
                // argument; close passes false and open passes true.
                case HlSuperMarketCameraCmds.CLOSE_CAMERA_LOCK_STATE:
                    _cameraWidget.SetCamereLockState(false,(string)args[0]);
                    break;
                case HlSuperMarketCameraCmds.OPEN_CAMERA_LOCK_STATE:
                    _cameraWidget.SetCamereLockState(true, (string)args[0]);
                    break;
                case HlSuperMarketCameraCmds.ENTER_CASHIER_CAMERA:
                    _cameraWidget.EnterCashierCameraPart();
                    break;
                case HlSuperMarketCameraCmds.EXIT_CASHIER_CAMERA:
                    _cameraWidget.ExitCashierCameraPart();
                    break;
                case HlSuperMarketCameraCmds.UPDATE_CAMERA_LIMIT:
                    // Unboxing args[0] throws InvalidCastException unless it is exactly a
                    // SuperMarketLimitAreaType.
                    _cameraWidget.RefreshLimit((HlSuperMarketProxy.SuperMarketLimitAreaType)args[0]);
                    break;
                case HlSuperMarketCameraCmds.RESET_CAMERA_POS:
                    _cameraWidget.ResetCameraPos();
                    break;
                case HlSuperMarketCameraCmds.ENTER_CASH_PART:
                    _cameraWidget.MoveCameraToCashPart();
                    break;
            }
        }


        protected override void OnRegistered()
        {
            // If the view is another type, `as` yields null and the next line throws
            // NullReferenceException.
            _view = ViewComponent as HomelandSuperMarketSceneView;
            _cameraWidget = AddWidget<HlSuperMarketCameraWidget>(_view.Main_Camera.transform);
            _cameraWidget.InitCamera(_view.Main_Camera.GetComponent<Camera>());
            // The proxy gets the same widget instance, so code holding the proxy can drive this
            // camera too.
            Facade.GetProxy<HlSuperMarketProxy>(HlSuperMarketProxy.NAME).SetCurrentCameraWidget(_cameraWidget);
        }

        protected override void OnRemoved()
        {
        }
    }
}
