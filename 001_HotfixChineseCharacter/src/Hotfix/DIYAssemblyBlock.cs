/*
 * Sets up the DIY assembly area when an ENTER_AREA notice names the 组装区 area, and tears it down on
 * removal. OnRegistered must run first, because it caches the widget, proxies and scene area that
 * EnterToAssembly and OnRemoved use. On entry the shared vehicle entity is reparented under the
 * widget. Coming from another area, the UI and interaction are set up at once. Otherwise all parts
 * are loaded, a delayed voice is scheduled and the lift-platform timeline plays, and its stopped
 * event then calls StartInteractive. OnRemoved undoes the timeline hook, the pending voice, the
 * cancellation source and the assembly window.
 */
using Babybus;
using DG.Tweening;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.Playables;
using static Hotfix.VehicleWorld.GameProxy;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// DIYAssemblyBlock 模块
    /// </summary>
    public class DIYAssemblyBlock : BlockMediator
    {
        /// <summary>
        /// Passed to the base constructor as this mediator's registration name.
        /// </summary>
        public const string NAME = "DIYAssemblyBlock";

        private DIYAssemblyAreaWidget _widget;

        /// <summary>
        /// 创作区载具实体
        /// </summary>
        private DIYVehicleEntityWidget _vehicleEntityWidget;
        /// <summary>
        /// 开关
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Both proxies are fetched from the facade in OnRegistered and are null before then.
        /// </summary>
        private DIYWorkshopProxy _proxy;
        private ResManagerProxy _resProxy;

        /// <summary>
        /// Assigned only on the full entry path in EnterToAssembly, so it stays null when the block
        /// is entered from another area; OnRemoved checks for that.
        /// </summary>
        public PlayableDirector assemblyLiftPlatform_PlayableDirector;

        private XPI.Res.IRes<GameObject> _uiRes;
        private XPI.Res.IRes<GameObject> _confirmRes;
        /// <summary>
        /// DIY组装区场景区
        /// </summary>
        private SArea _area;
        /// <summary>
        /// Handle returned by _area.Time.AddTimeout, kept so OnRemoved can remove a voice that has
        /// not played yet.
        /// </summary>
        private ILRuntime.Redstone.ITimeHandler _waitPlayVoiceTimeout;
        /// <summary>
        /// 构造模块
        /// </summary>
        public DIYAssemblyBlock() : base(NAME)
        {

        }

        #region Override
        /// <summary>
        /// 注册Proxy
        /// </summary>
        /// <returns></returns>
        public override List<IProxy> RegisterProxies()
        {
            return new List<IProxy>
            {
                new DIYAssemblyProxy()
            };
        }

        /// <summary>
        /// 注册命令
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// 注册消息监听
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                DIYWorkshopCmds.ENTER_AREA,
                DIYWorkshopCmds.EXIST_AREA,
                DIYAssemblyCmds.GENERATE_UNSELECTED_SHELL,
                DIYAssemblyCmds.GENERATE_UNSELECTED_WHEEL,
            };
        }

        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="name"></param>
        /// <param name="args"></param>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case DIYWorkshopCmds.ENTER_AREA:
                    // Expected argument layout: [0] area enum, [1] VehicleData, [2] entity widget,
                    // [3] bool. The hard casts throw if [0] or [3] has another type, while "as"
                    // turns a wrong [2] into null, which then fails on the first call in
                    // EnterToAssembly.
                    if ((DIYWorkshopProxy.WorkshopArea)args[0] == DIYWorkshopProxy.WorkshopArea.组装区)
                    {
                        EnterToAssembly((VehicleData)args[1], args[2] as DIYVehicleEntityWidget, (bool)args[3]);
                    }
                    break;
                default:
                    break;
            }
        }

        #endregion
        /// <summary>
        /// 进入DIY组装区
        /// </summary>
        /// <param name="vehicleData">需要编辑的数据载具</param>
        void EnterToAssembly(VehicleData vehicleData, DIYVehicleEntityWidget vehicleEntityWidget, bool isEnterFormOtherArea)
        {
            _vehicleEntityWidget = vehicleEntityWidget;
            _vehicleEntityWidget.LoadAphlaShellMatiral();
            _vehicleEntityWidget.LoadAphlaWheelMatiral();
            _vehicleEntityWidget.transform.SetParent(_widget.CarParentTrans.transform);

            // Parts are not reloaded here and the lift animation is skipped. Only the assembly
            // window is created, not the step confirm button that StartInteractive also adds.
            if (isEnterFormOtherArea)
            {
                InstanceAssemblyUI();
                _vehicleEntityWidget.ChangeWheelParent(false);
                _widget.InitInteraction(_vehicleEntityWidget.transform, true);
                _vehicleEntityWidget.transform.localPosition = Vector3.zero;
                SendNotification(CamerasCmds.ENABLE_PROP_CAM);
                _widget.InitCheckTargetName(_vehicleEntityWidget);
                return;
            }
            //加载所有车壳部件和装饰物
            _vehicleEntityWidget.LoadAllShellPath(_proxy.CurrentDiyVehicle.type);
            //加载所有轮子
            _vehicleEntityWidget.LoadAllWhellPath();
            _vehicleEntityWidget.transform.localPosition = Vector3.zero;
            _vehicleEntityWidget.transform.localRotation = Quaternion.identity;
            _vehicleEntityWidget.gameObject.SetActive(true);

            //延迟1.2s播放提示音
            _waitPlayVoiceTimeout = _area.Time.AddTimeout(_area, () =>
            {
                Audio.Voice.Play("$voice/vs6902008.ogg");
            }, 1.2f);
            _widget.ChageCamera(null);
            assemblyLiftPlatform_PlayableDirector = _widget.AssemblyLiftPlatform_PlayableDirector;
            // Subscribed before Play so that the end of the timeline starts interaction;
            // StartInteractive removes itself from the event afterwards.
            assemblyLiftPlatform_PlayableDirector.stopped += StartInteractive;
            assemblyLiftPlatform_PlayableDirector.Play();
            Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903020.ogg");
        }

        /// <summary>
        /// async void, so the caller does not wait for it. The Destroyed check after the await
        /// keeps a load that finishes after removal from binding a window.
        /// </summary>
        private async void InstanceAssemblyUI()
        {
            _uiRes = await _resProxy.diyResManager.LoadAsync<GameObject>("vehicleworld/prefab/diyworkshop/assembly/ui_wnd_diyassemblyvehicle.prefab", releasePolicy: XPI.Res.ReleasePolicy.Level1);

            if (_uiRes != null && !Destroyed)
            {
                UIManager.BindUI(GameObject.Instantiate(_uiRes.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform, typeof(UI_Wnd_DIYAssemblyVehicleView), UIs.WndDIYAssemblyVehical);
            }
        }

        private async void InstanceChangeStepUI()
        {
            _confirmRes = await _resProxy.diyResManager.LoadAsync<GameObject>("vehicleworld/prefab/diyworkshop/assembly/ui_wnd_diycommonconfirmbtn.prefab", releasePolicy: XPI.Res.ReleasePolicy.Level1);

            if (_confirmRes != null && !Destroyed)
            {
                UIManager.BindUI(GameObject.Instantiate(_confirmRes.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform, typeof(UI_Wnd_DIYCommonConfirmBtnView), UIs.WndDIYCommonConfirmBtn);
            }
        }

        /// <summary>
        /// Caches the references that every later method relies on; a notice handled before this
        /// would find them null.
        /// </summary>
        protected override void OnRegistered()
        {
            _widget = ViewComponent as DIYAssemblyAreaWidget;
            _cancellationTokenSource = new CancellationTokenSource();
            _proxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>(DIYWorkshopProxy.NAME);
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>(ResManagerProxy.NAME);
            // The area is looked up by name in the current scene and supplies the timer used for
            // the delayed voice.
            _area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");
        }

        protected override void OnRemoved()
        {
            // If this clip is playing, it is restarted after the purge so it keeps sounding; in
            // every other case all sounds are purged.
            var info = Audio.Sound.GetInfo("vehicleworld/audio/sound/common/sfxs6900006.ogg");
            if (info != null && info.IsPlaying)
            {
                Audio.Sound.Purge();
                Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900006.ogg");
            }
            else
            {
                Audio.Sound.Purge();
            }

            // Pausing and unhooking here keeps StartInteractive from running on a mediator that
            // has already been removed.
            if (assemblyLiftPlatform_PlayableDirector != null)
            {
                assemblyLiftPlatform_PlayableDirector.Pause();
                assemblyLiftPlatform_PlayableDirector.stopped -= StartInteractive;
            }

            // The source is cancelled, disposed and set to null; the null-conditional calls make a
            // second removal harmless.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = null;
            AppCore.UI.Close(UIs.WndDIYAssemblyVehical);

            // Removes the pending voice timeout if one was scheduled; the field itself keeps its
            // value.
            if(_waitPlayVoiceTimeout != null)
            {
                _area.Time.Remove(_waitPlayVoiceTimeout);
            }
        }

        /// <summary>
        /// Stopped-event handler that runs after the lift timeline. It creates both UI windows,
        /// enables interaction and the prop camera, then unsubscribes so another stop of the same
        /// director does not repeat the setup.
        /// </summary>
        void StartInteractive(PlayableDirector pd)
        {
            InstanceAssemblyUI();
            InstanceChangeStepUI();
            _widget.InitInteraction(_vehicleEntityWidget.transform, true);
            SendNotification(CamerasCmds.ENABLE_PROP_CAM);
            _widget.InitCheckTargetName(_vehicleEntityWidget);
            pd.stopped -= StartInteractive;
        }
    }
}
