/*
 * Attaches corner camera widgets to map objects and routes car trigger events to them. When the
 * map reports that its corner cameras are instantiated, the block first loads per-camera blend
 * times from CornerCameraProxy. It then walks the children of the given parent and adds a widget
 * of the type named by each child's name prefix, giving each one the main camera's field of view
 * and its enter and exit times. Widgets are kept by full object name. Car trigger notices are
 * forwarded to the widget that raised them, while collider and map-entry notices reset the
 * widgets' counters and cameras.
 */
using Cinemachine;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Hotfix.VehicleWorld
{
    public class CornerCameraBlock : BlockMediator
    {
        public new const string NAME = "CornerCameraBlock";

        /// <summary>
        /// Cached in OnRegistered together with _view. HandleNotices and AddCornerCameraWidget use
        /// both without a null check, so they rely on registration having run.
        /// </summary>
        CornerCameraProxy _proxy;

        VehicleWorldSceneView _view;

        /// <summary>
        /// Widgets keyed by the child's full name, for example "CornerCam_01". Dictionary.Add
        /// throws if two children share the same name.
        /// </summary>
        Dictionary<string, CornerCamWidget> _ccNameToWidget = new Dictionary<string, CornerCamWidget>();

        public CornerCameraBlock() : base(NAME)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            var _proxys = new List<IProxy>();

            // The block registers its own CornerCameraProxy, which OnRegistered later fetches by
            // CornerCameraProxy.NAME.
            _proxys.Add(new CornerCameraProxy());

            return _proxys;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            var notices = new List<string>();

            notices.Add("mapcmds_corner_cams_instantiated");
            notices.Add("cornercameracmds_trigger_enter");
            notices.Add("cornercameracmds_trigger_exit");
            notices.Add("movecarcmds_set_car_collider");
            notices.Add("movecarcmds_add_update_with_car_move");
            notices.Add("vehicleworldcmds_enter_map");

            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "mapcmds_corner_cams_instantiated":

                    // Blend times are loaded before any widget is added because SetWidgetTime
                    // reads the proxy's dictionary. ReadExcelTimes loads only on its first call.
                    _proxy.ReadExcelTimes();

                    var cornerParent = args[0] as Transform;
                    AddAllCornerCamWidget(cornerParent);

                    break;

                case "cornercameracmds_trigger_enter":

                    // args[1] is the other collider's transform, and only objects whose name
                    // contains "Car" (case-sensitive) pass. args[0] is the widget whose trigger
                    // fired.
                    Transform otherCamParent = args[1] as Transform;
                    if (otherCamParent.name.Contains("Car"))
                    {
                        (args[0] as CornerCamWidget).TriggerEnterPerform(otherCamParent);
                    }
                    break;

                case "cornercameracmds_trigger_exit":

                    otherCamParent = args[1] as Transform;
                    if (otherCamParent.name.Contains("Car"))
                    {
                        (args[0] as CornerCamWidget).TriggerExitPerform(otherCamParent);
                    }
                    break;

                case "movecarcmds_set_car_collider":

                    // Only a false argument does anything here; true goes straight to break.
                    bool useCam = (bool)args[0];
                    if (!useCam)
                    {
                        // With no active virtual camera the handler returns without resetting any
                        // widget.
                        if (_view.MainCameraBrain.ActiveVirtualCamera == null)
                        {
                            return;
                        }

                        Transform ccParent = (_view.MainCameraBrain.ActiveVirtualCamera.VirtualCameraGameObject
                            .transform.parent);
                        // The widget whose transform is the parent of the live virtual camera only
                        // resets its counter and keeps its camera. Every other widget resets both
                        // counter and camera.
                        foreach (var ccWidget in _ccNameToWidget.Values)
                        {
                            if (ccWidget.transform == ccParent)
                            {
                                ccWidget.ResetNum();
                            }
                            else
                            {
                                ccWidget.ResetNumAndCam();
                            }
                        }
                    }

                    break;

                case "vehicleworldcmds_enter_map":

                    // Entering the map resets every widget, then sets the camera blend time to 0.7
                    // s through a notification.
                    foreach (var ccWidget in _ccNameToWidget.Values)
                    {
                        ccWidget.ResetNumAndCam();
                    }
                    AppCore.Facade.SendNotification("camerascmds_set_cam_blend_time", 0.7f);
                    break;
            }
        }

        void AddAllCornerCamWidget(Transform cornerParent)
        {
            for (int i = 0; i < cornerParent.childCount; i++)
            {
                Transform cc = cornerParent.GetChild(i);

                // The type is the text before the first underscore, so "SlopeCornerCam_02" gives
                // "SlopeCornerCam". Children whose prefix is not an enum name are skipped.
                string n = cc.name.Split('_')[0];

                if (Utility.IsDefinedEnumType<CornerCameraProxy.CornerCameraType>(n))
                {
                    AddCornerCameraWidget(cc);
                }
            }
        }

        void AddCornerCameraWidget(Transform cc)
        {
            CornerCameraProxy.CornerCameraType ccT;

            CornerCamWidget ccWidget = null;

            string n = cc.name.Split('_')[0];

            ccT = (CornerCameraProxy.CornerCameraType)Enum.Parse(typeof(CornerCameraProxy.CornerCameraType), n);

            // A prefix of None parses but matches no case, so ccWidget stays null and the method
            // returns before storing anything.
            switch (ccT)
            {
                case CornerCameraProxy.CornerCameraType.CornerCam:

                    ccWidget = AddWidget<CornerCamWidget>(cc);

                    break;

                case CornerCameraProxy.CornerCameraType.SlopeCornerCam:

                    ccWidget = AddWidget<SlopeCornerCamWidget>(cc);

                    break;

                case CornerCameraProxy.CornerCameraType.MoveInZAxisCornerCam:

                    ccWidget = AddWidget<MoveInZAxisCornerCamWidget>(cc);

                    break;
            }

            if (ccWidget == null)
            {
                return;
            }

            //设置相机的FOV值
            ccWidget.SetVirCamFieldOfView(_view.MainCamera_Camera.fieldOfView);

            //设置widget中的进入和退出时间
            SetWidgetTime(cc.name, ccWidget);

            if (ccWidget != null)
            {
                _ccNameToWidget.Add(cc.name, ccWidget);
            }
        }

        public void SetWidgetTime(string ccName, CornerCamWidget cornerCamWidget)
        {
            // Names are lowercased before lookup while the proxy keeps table keys as written, so
            // only lowercase keys can match. When nothing matches, both times default to 0.7 s.
            ccName = ccName.ToLower();
            if (_proxy.ccNameBlendTimeDic.ContainsKey(ccName))
            {
                float et = _proxy.ccNameBlendTimeDic[ccName].enterTime;
                float exit = _proxy.ccNameBlendTimeDic[ccName].exitTime;
                cornerCamWidget.enterTime = et;
                cornerCamWidget.exitTime = exit;
            }
            else
            {
                cornerCamWidget.enterTime = 0.7f;
                cornerCamWidget.exitTime = 0.7f;
            }
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as VehicleWorldSceneView;

            _proxy = AppCore.Facade.GetProxy<CornerCameraProxy>(CornerCameraProxy.NAME);
        }

        protected override void OnRemoved()
        {
        }
    }
}
