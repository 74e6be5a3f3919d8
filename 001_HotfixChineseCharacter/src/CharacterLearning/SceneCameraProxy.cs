/*
 * Holds and drives the main scene camera. SceneCameraBlock registers SceneCameraProxy and takes a
 * MainCameraWidget as its view component. It stores that widget in the proxy and then initialises
 * the widget. After that, each camera notice the block listens for becomes one widget call, and
 * the proxy supplies the original position and rotation used by the reset and move-to-origin
 * notices.
 */
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class SceneCameraProxy : BaseProxy
    {
        public new const string NAME = "SceneCameraProxy";
        /// <summary>
        /// Set by SetCameraParemer. SceneCamera, PropCamera and IsInOriPos all read through this
        /// field, so they need the block's Init to have run first.
        /// </summary>
        public MainCameraWidget mainCameraWidget;

        public Camera SceneCamera => mainCameraWidget.Self_Camera;

        public Camera PropCamera => mainCameraWidget.UpUI_Cam_Camera;

        public Vector3 OriPosition { get; private set; }
        public Vector3 OriRotation { get; private set; }

        public SceneCameraProxy() : base(NAME)
        {

        }

        public void SetCameraParemer(MainCameraWidget widget)
        {
            mainCameraWidget = widget;
        }

        protected override void OnRegistered()
        {
            // Assigned on registration, so both values stay the zero vector until the proxy is
            // registered.
            OriPosition = new Vector3(0f, -0.2761228f, 3.797174f);
            OriRotation = Vector3.zero;
        }



        /// <summary>
        /// Compares squared distances against 0.0001, which is a tolerance of 0.01 units. An offset
        /// of 0.005 on one axis gives 0.000025 and passes, while 0.01 gives exactly 0.0001 and
        /// fails because the test is strict. Rotation is compared as local Euler angles.
        /// </summary>
        public bool IsInOriPos()
        {
            return Vector3.SqrMagnitude(mainCameraWidget.transform.localPosition - OriPosition) < 0.0001f
                && Vector3.SqrMagnitude(mainCameraWidget.transform.localEulerAngles - OriRotation) < 0.0001f;
        }

        protected override void OnRemoved()
        {

        }
    }

    /// <summary>
    /// Routes camera notices to the MainCameraWidget it was given as its view component.
    /// </summary>
    public class SceneCameraBlock : BlockMediator
    {
        public new const string NAME = "SceneCameraBlock";

        SceneCameraProxy _sceneCameraProxy;
        MainCameraWidget _mainCameraW;

        public SceneCameraBlock() : base(NAME)
        {

        }

        public override System.Collections.Generic.List<IProxy> RegisterProxies()
        {
            System.Collections.Generic.List<IProxy> list = new System.Collections.Generic.List<IProxy>();
            // This is the proxy that OnRegistered later fetches through the facade by
            // SceneCameraProxy.NAME.
            list.Add(new SceneCameraProxy());
            return list;
        }
        public override System.Collections.Generic.Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override System.Collections.Generic.List<string> ListenNotices()
        {
            // Each of the nineteen names here has a matching case in HandleNotices, so a name
            // added to one list must be added to the other.
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            list.Add("scenecameracmds_set_to_point");
            list.Add("scenecameracmds_set_to_pos_and_rotation");
            list.Add("scenecameracmds_move_to_point");
            list.Add("scenecameracmds_shack_camera");
            list.Add("scenecameracmds_enable_main_camera");
            list.Add("scenecameracmds_disable_main_camera");
            list.Add("scenecameracmds_enable_prop_camera");
            list.Add("scenecameracmds_disable_prop_camera");
            list.Add("scenecameracmds_enable_up_ui_camera");
            list.Add("scenecameracmds_disable_up_ui_camera");
            list.Add("scenecameracmds_show_mask");
            list.Add("scenecameracmds_hide_mask");
            list.Add("scenecameracmds_move_to_ori_point");
            list.Add("scenecameracmds_set_to_ori_point");
            list.Add("scenecameracmds_move_to_zero_point");
            list.Add("scenecameracmds_set_up_ui_camera_under_ui");
            list.Add("scenecameracmds_set_up_ui_camera_up_ui");
            list.Add("scenecameracmds_set_follow_something");
            list.Add("scenecameracmds_cancel_follow_something");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "scenecameracmds_set_to_point":
                    {
                        // The as cast passes null to SetPoint when the argument is not a
                        // Transform.
                        _mainCameraW.SetPoint(args[0] as Transform);
                        break;
                    }

                case "scenecameracmds_move_to_point":
                    {
                        // With one argument the move takes the default 0.5 seconds, and with two
                        // the second gives the duration; any other count does nothing.
                        if (args.Length == 1)
                            _mainCameraW.MoveToPoint(args[0] as Transform, 0.5f);
                        else if (args.Length == 2)
                            _mainCameraW.MoveToPoint(args[0] as Transform, (float)args[1]);
                        break;
                    }

                case "scenecameracmds_shack_camera":
                    {
                        // Without arguments the shake uses 0.45. Otherwise the first argument must
                        // be a boxed float, since unboxing a boxed int or double throws
                        // InvalidCastException.
                        if (args == null || args.Length == 0)
                            _mainCameraW.ShakeCamera(0.45f);
                        else
                            _mainCameraW.ShakeCamera((float)args[0]);
                        break;
                    }

                case "scenecameracmds_enable_main_camera":
                    {
                        _mainCameraW.EnableMainCamera();
                        break;
                    }

                case "scenecameracmds_disable_main_camera":
                    {
                        _mainCameraW.DisableMainCamera();
                        break;
                    }

                case "scenecameracmds_enable_prop_camera":
                    {
                        _mainCameraW.EnablePropCamera();
                        break;
                    }

                case "scenecameracmds_disable_prop_camera":
                    {
                        _mainCameraW.DisablePropCamera();
                        break;
                    }

                case "scenecameracmds_enable_up_ui_camera":
                    {
                        _mainCameraW.EnableUpUICamera();
                        break;
                    }

                case "scenecameracmds_disable_up_ui_camera":
                    {
                        _mainCameraW.DisableUpUICamera();
                        break;
                    }

                case "scenecameracmds_show_mask":
                    {
                        _mainCameraW.ShowMask();
                        break;
                    }

                case "scenecameracmds_hide_mask":
                    {
                        _mainCameraW.HideMask();
                        break;
                    }

                case "scenecameracmds_move_to_ori_point":
                    {
                        // An optional first argument gives the duration, otherwise 0.5 seconds;
                        // both branches use the proxy's stored origin as the target.
                        if (args.Length != 0)
                            _mainCameraW.MoveToOriPoint(_sceneCameraProxy.OriPosition, _sceneCameraProxy.OriRotation, (float)args[0]);
                        else
                            _mainCameraW.MoveToOriPoint(_sceneCameraProxy.OriPosition, _sceneCameraProxy.OriRotation, 0.5f);
                        break;
                    }

                case "scenecameracmds_set_to_pos_and_rotation":
                    {
                        // Expects two Vector3 arguments, the position first and the rotation
                        // second.
                        _mainCameraW.SetToPoint((Vector3)args[0], (Vector3)args[1]);
                        break;
                    }

                case "scenecameracmds_set_to_ori_point":
                    {
                        _mainCameraW.SetToPoint(_sceneCameraProxy.OriPosition, _sceneCameraProxy.OriRotation);
                        break;
                    }

                case "scenecameracmds_move_to_zero_point":
                    {
                        _mainCameraW.MoveToZeroPoint(0.5f);
                        break;
                    }

                case "scenecameracmds_set_up_ui_camera_under_ui":
                    {
                        // The under-UI and up-UI notices differ only in the depth they pass, 1 or
                        // 3.
                        _mainCameraW.SetUpUiCameraDepth(1);
                        break;
                    }

                case "scenecameracmds_set_up_ui_camera_up_ui":
                    {
                        _mainCameraW.SetUpUiCameraDepth(3);
                        break;
                    }

                case "scenecameracmds_set_follow_something":
                    {
                        // This is a direct cast, unlike the as cast for set_to_point, so it throws
                        // when the argument is not a Transform.
                        _mainCameraW.SetConstraint((Transform)args[0]);
                        break;
                    }

                case "scenecameracmds_cancel_follow_something":
                    {
                        _mainCameraW.RemoveConstraint();
                        break;
                    }
            }
        }

        protected override void OnRegistered()
        {
            // ViewComponent is the MainCameraWidget that the scene mediator passed to
            // RegisterBlock.
            _mainCameraW = ViewComponent as MainCameraWidget;
            _sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>(SceneCameraProxy.NAME);
            Init();
        }

        void Init()
        {
            // The widget is stored in the proxy before it is initialised, so readers of the proxy
            // see the same widget that the notices act on.
            _sceneCameraProxy.SetCameraParemer(_mainCameraW);
            _mainCameraW.Init();
        }

        protected override void OnRemoved()
        {

        }
    }
}
