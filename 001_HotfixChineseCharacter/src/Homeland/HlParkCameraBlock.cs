/*
 * Binds the park scene's main camera to an HlParkCameraWidget and passes camera notices on to it.
 * OnRegistered attaches the widget to the view's Main_Camera, initializes it and hands it to
 * HlParkProxy, so HandleNotices depends on registration having happened first.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkCameraBlock:BlockMediator
    {
        public const string NAME = "HlParkCameraBlock";
        private HomelandParkSceneView _view;
        private HlParkCameraWidget _cameraWidget;
        public HlParkCameraBlock() : base(NAME)
        {
        }
        public override List<IProxy> RegisterProxies() => null;
        public override Dictionary<string, Type> RegisterCommandTypes() => null;

        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add("hlparkcameracmds_open_camera_lock_state");
            notices.Add("hlparkcameracmds_close_camera_lock_state");
            notices.Add("hlparkcameracmds_update_camera_limit");
            return notices;
        }
        public override void HandleNotices(string name, params object[] args)
        {
            switch (name)
            {
                case "hlparkcameracmds_open_camera_lock_state":
                    // args[0] is cast straight to string and is only a text label, such as the
                    // kite machine's "风筝机 ClickKiteBtn"; any other runtime type throws
                    // InvalidCastException.
                    _cameraWidget.SetCamereLockState(true, (string)args[0]);
                    break;
                case "hlparkcameracmds_close_camera_lock_state":
                    _cameraWidget.SetCamereLockState(false, (string)args[0]);
                    break;
                case "hlparkcameracmds_update_camera_limit":
                    // The sender must pass a boxed LimitAreaType value here, not a plain int.
                    _cameraWidget.RefleshLimit((LimitAreaType)args[0]);
                    break;
            }
        }
        
        protected override void OnRegistered()
        {
            // The as cast yields null when ViewComponent is not a HomelandParkSceneView, and the
            // next line would then throw.
            _view = ViewComponent as HomelandParkSceneView;
            _cameraWidget = AddWidget<HlParkCameraWidget>(_view.Main_Camera.transform);
            _cameraWidget.InitCamera(_view.Main_Camera_Camera);
            HlParkProxy hlParkProxy = AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy");
            hlParkProxy.SetCurrentCameraWidget(_cameraWidget);
        }
        protected override void OnRemoved(){}
    }
}
