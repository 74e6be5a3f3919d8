/*
 * Builds the camera control widget when the mediator is registered, then hands it to the house
 * proxy so other code can reach it. After that it forwards lock, unlock and limit-refresh notices
 * to that widget. Every case calls _cameraWidget, which only OnRegistered sets.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 操控多个子相机
    /// </summary>
    public class HlHouseCameraBlock : BlockMediator
    {
        public new const string NAME = "HlHouseCameraBlock";
        
        /// <summary>
        /// ViewComponent cast to the scene view; it supplies the main camera objects.
        /// </summary>
        private HomelandSpriteHouseSceneView _view; //场景父插件
        private HlHouseCameraWidget _cameraWidget; //相机控制插件
        
        public HlHouseCameraBlock() : base(NAME) { }
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("hlhousecameracmds_open_camera_lock_state");  // 开启相机锁定
            list.Add("hlhousecameracmds_close_camera_lock_state"); // 关闭相机锁定
            list.Add("hlhousecameracmds_update_camera_limit"); // 重置相机范围
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "hlhousecameracmds_open_camera_lock_state":
                    // The string arg is passed through with the lock flag; lock and unlock differ
                    // only in the bool.
                    _cameraWidget.SetCamereLockState(true, (string)args[0]);
                    break; 
                case "hlhousecameracmds_close_camera_lock_state":
                    _cameraWidget.SetCamereLockState(false, (string)args[0]);
                    break; 
                case "hlhousecameracmds_update_camera_limit":
                    // args[0] must be a HouseLimitAreaType; unboxing any other type throws.
                    _cameraWidget.RefleshLimit((HouseLimitAreaType)args[0]);
                    break;
            }
        }
        protected override void OnRegistered()
        {
            //场景插件
            _view = ViewComponent as HomelandSpriteHouseSceneView;
                
            //相机控制插件
            _cameraWidget = AddWidget<HlHouseCameraWidget>(_view.Main_Camera.transform);
            // The widget is attached to the main camera's transform, then given that camera's
            // Camera component, so InitCamera follows AddWidget.
            _cameraWidget.InitCamera(_view.Main_Camera_Camera);
            var proxy = AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy");
            // HlHouseProxy must already be registered under that name for this lookup to return
            // it.
            proxy.SetCurrentCameraWidget(_cameraWidget);
        }
        
        protected override void OnRemoved()
        {
            
        }

    }
}
