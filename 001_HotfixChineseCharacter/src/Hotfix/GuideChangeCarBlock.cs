/*
 * Runs a scripted guide that changes the player's vehicle on the map, either by asking the player
 * to pick a vehicle from a window or by flying a guide character to the garage position. Notices
 * drive it: Start or StartLeadToDIY open WndGuideChangeCar through LoadPanel and launch one
 * coroutine in the "MapArea" area, held in _curCor; the select-option notice swaps that coroutine
 * for PlayChangeCar or PlayWrong, and "appcmd_back" calls Stop. The flags _isPanelLoaded,
 * _isChangingCar and _isCarInNormalLayer connect the async-void loaders to the coroutines that
 * wait on them. PlayChangeCar, PlayToDIY and Stop each end by restoring the car's layer, cameras,
 * menus and movement state and sending a finish notice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using static XPI.Aud;
using Hotfix;
using UnityEngine;


namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// Mediator built with NAME and no view; OnRegistered casts ViewComponent to
    /// VehicleWorldSceneView, whose CarWidget the change flow reinitialises.
    /// </summary>
    public class GuideChangeCarBlock : BlockMediator
    {
        public const string NAME = "GuideChangeCarBlock";

        /// <summary>
        /// Parent for the GuideChangeCarWidget; set by "mapcmds_guide_change_car_instantiated" and
        /// read when Start or StartLeadToDIY first creates the widget, so that notice has to arrive
        /// before them.
        /// </summary>
        public UnityEngine.Transform transform;

        VehicleWorldSceneView             _view;
        /// <summary>
        /// Set by LoadPanel once the window has shown; Play and PlayToDIY poll it every 0.1 s
        /// before showing options or talking. Start clears it before each load.
        /// </summary>
        bool                              _isPanelLoaded;
        GuideChangeCarWidget              _widget;
        /// <summary>
        /// Handle of the guide coroutine running in MapArea; the select-option notice and Stop
        /// remove it first, so a new answer cancels the running sequence instead of overlapping it.
        /// </summary>
        ILRuntime.Redstone.ILRSCoroutine.CoroutineID     _curCor;
        /// <summary>
        /// True from Start or StartLeadToDIY until PlayChangeCar, PlayToDIY or Stop finishes;
        /// "appcmd_back" calls Stop only while it is set.
        /// </summary>
        bool                              _isPlaying;

        /// <summary>
        /// True when GetOptions returned more than one id; then Play asks the per-obstacle question
        /// and PlayChangeCar plays the right-answer reaction before the change.
        /// </summary>
        bool _isMultiOptions;
        /// <summary>
        /// Set in OnRemoved; LoadPanel and ChangeCar check it after their awaits so they stop
        /// touching state once the mediator is removed.
        /// </summary>
        bool _isRemoved;
        /// <summary>
        /// False while the car sits on layer 8 for the close-up, true once it is back on
        /// CarProxy.CARMAPLAYER; ChangeCar reads it to decide whether a finished load should put
        /// the car on layer 8 again.
        /// </summary>
        bool _isCarInNormalLayer;


        /// <summary>
        /// Sound for Stop to halt; PlayChangeCar stores the right-answer voice and then the change
        /// sound effect here.
        /// </summary>
        XPI.Aud.IAudioPlaybackInfo        _curSound;


        /// <summary>
        /// Set by PlayChangeCar just before ChangeCar and cleared by ChangeCar after InitCar
        /// completes; PlayChangeCar's wait loop spins on it.
        /// </summary>
        bool _isChangingCar;

        public GuideChangeCarBlock() : base(NAME, null)
        {
        }

        /// <summary>
        /// Registers a fresh GuideChangeCarProxy, which Start later looks up by
        /// GuideChangeCarProxy.NAME to build the options.
        /// </summary>
        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            List<PureMVC.Interfaces.IProxy> proxies = new List<PureMVC.Interfaces.IProxy>();
            proxies.Add(new GuideChangeCarProxy());
            return proxies;
        }

        /// <summary>
        /// Binds notice names to command types that the framework runs when those notices are sent;
        /// neither name appears in ListenNotices.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            Dictionary<string, Type> noticeCommands = new Dictionary<string, Type>();
            noticeCommands.Add("guidechangecarcmds_click_guide_change_car_option", typeof(Hotfix.VehicleWorld.ClickGuideChangeCarOptionCmd));
            noticeCommands.Add("guidechangecarcmds_change_car", typeof(Hotfix.ChangeCarCmd));
            return noticeCommands;
        }

        /// <summary>
        /// Notices dispatched in HandleNotices; this list and the switch there must stay in step.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add("mapcmds_guide_change_car_instantiated");
            notices.Add("guidechangecarcmds_start_guide_change_car");
            notices.Add("guidechangecarcmds_lead_to_diy");
            notices.Add("guidechangecarcmds_select_car_option");
            notices.Add("appcmd_back");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "mapcmds_guide_change_car_instantiated":
                    // Only stores the parent; the widget itself is created lazily by Start or
                    // StartLeadToDIY.
                    transform = (args[0] as UnityEngine.Transform);
                    break;
                case "guidechangecarcmds_start_guide_change_car":
                    // args[0] is the car transform the guide frames and args[1] a camera.
                    Start(args[0] as UnityEngine.Transform, args[1] as UnityEngine.Camera);
                    break;
                case "guidechangecarcmds_lead_to_diy":
                    // Same argument layout; PlayToDIY uses the camera to turn the garage screen
                    // point into a world point.
                    StartLeadToDIY(args[0] as UnityEngine.Transform, args[1] as UnityEngine.Camera);
                    break;
                case "guidechangecarcmds_select_car_option":
                    SArea area = SGlobal.CurrentScene.GetArea("MapArea");
                    // Cancels whatever sequence is running, the question flow or an earlier
                    // reaction, before reacting to this pick.
                    if (_curCor != null)
                        area.Coroutine.Remove(_curCor);
                    // args[0] says whether the pick was right; args[1] holds the chosen vehicle id
                    // and is used only on the right path.
                    if ((bool)args[0])
                    {
                        _curCor = area.Coroutine.Add(area, PlayChangeCar(args[1] as string));
                        EventStatisticsTool.EventStatisticsCount("YXQC0012", null, null);
                    }
                    else
                    {
                        _curCor = area.Coroutine.Add(area, PlayWrong());
                    }
                    break;
                case "appcmd_back":
                    // Back aborts only a running guide; otherwise this mediator ignores it.
                    if(_isPlaying)
                        Stop();
                    break;
            }
        }

        /// <summary>
        /// Wrong-pick reaction: wrong animation, one of three voices chosen at random, a wait for
        /// that voice, then idle; it does not hide the option panel.
        /// </summary>
        IEnumerator PlayWrong()
        {
            _widget.PlayWrong();

            // Integer Random.Range excludes the max, so index is 0, 1 or 2, and the default branch
            // covers 2.
            int index = UnityEngine.Random.Range(0, 3);

            IAudioPlaybackInfo audioInfo;
            switch (index)
            {
                case 0:
                    audioInfo = Audio.Voice.Play("$voice/vs6905022.ogg", false);
                    break;
                case 1:
                    audioInfo = Audio.Voice.Play("$voice/vs6905023.ogg", false);
                    break;
                default:
                    audioInfo = Audio.Voice.Play("$voice/vs6905024.ogg", false);
                    break;
            }

            // Guide voices bypass reverb zones; the same setting is applied to the other guide
            // voices below.
            if(audioInfo != null && null != audioInfo.Source)
            {
                audioInfo.Source.bypassReverbZones = true;
            }

            yield return Coro.Wait(audioInfo.Length);

            _widget.PlayIdle();
        }

        /// <summary>
        /// Right-pick sequence: passes the target obstacle type to AddGuideObstacle, optionally
        /// plays the right-answer reaction, hides the options, animates the change while ChangeCar
        /// loads the chosen vehicle, then zooms out and hands control back to the map.
        /// </summary>
        IEnumerator PlayChangeCar(string id)
        {
            GameProxy gp = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            gp.AddGuideObstacle(gp.targetObstacleType);

            IAudioPlaybackInfo audioInfo;


            if(_isMultiOptions)
            {
                _widget.PlayRight();
                audioInfo = Audio.Voice.Play("$voice/vs6905021.ogg", false);
                if (audioInfo != null && null != audioInfo.Source)
                {
                    audioInfo.Source.bypassReverbZones = true;
                    _curSound = audioInfo;
                }
                // Waits for the whole voice, then 0.3 s more after returning to idle.
                yield return Coro.Wait(audioInfo.Length);

                _widget.PlayIdle();

                yield return Coro.Wait(0.3f);
            }
            

            SendNotification("guidechangecarcmds_hide_car_option_panel");

            _widget.PlayChange();

            _curSound =  Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902043.ogg", false);

            // The change animation leads the effect by 2.7 s in total: 0.6 s before the voice
            // starts and 2.1 s after.
            yield return Coro.Wait(0.6f);

            audioInfo = Audio.Voice.Play("$voice/vs6905025.ogg", false);
            audioInfo.Source.bypassReverbZones = true;

            yield return Coro.Wait(2.1f);

            _widget.ShowChangeCarEffect();
            // Set before calling ChangeCar so the loop below cannot miss a load that finishes
            // immediately.
            _isChangingCar = true;
            ChangeCar(id);

            _widget.HideGuider();

            float waitTime = 0;
            // Polls every 0.1 s and exits only when the load has finished and roughly 0.8 s have
            // passed; e.g. a 0.3 s load still waits the full 0.8 s, a 1.5 s load waits until the
            // next tick after it ends.
            do
            {
                yield return Coro.Wait(0.1f);
                waitTime += 0.1f;
            } while( _isChangingCar || !(waitTime >= 0.8f));

            _widget.PlayZoom();

            _view.CarWidget.PlayChangeShow();

            yield return Coro.Wait(1f);

            // Shorter 0.2 s blend for the return to the map camera, against 0.3 s on the way in.
            SendNotification("camerascmds_set_cam_blend_time", 0.2f);
            SendNotification("camerascmds_disable_prop_cam");
            _widget.DisableCam();

            SendNotification("mapcmds_hide_mask");

            // Moves the car back to the map layer and sets the flag so a late ChangeCar will not
            // push it back to layer 8.
            Utility.ChangeLayer(_view.CarWidget.transform, CarProxy.CARMAPLAYER);
            _isCarInNormalLayer = true;

            AppCore.UI.Close(UIs.WndGuideChangeCar);

            // The window closes first; its asset is unloaded 0.5 s later.
            yield return Coro.Wait(0.5f);

            AppCore.Res.Unload(UIs.WndGuideChangeCar.assetName);

            // Re-enables what Start disabled: car collider and movement limit, then the menu and
            // task display.
            SendNotification("movecarcmds_set_car_collider", true);
            SendNotification("vehicleworldcmds_car_move_limit", true);
            SendNotification("mapcmds_show_map_menu");
            SendNotification("mapcmds_set_show_task", true);
            SendNotification("guidechangecarcmds_finish_guide_change_car");
            // Sets isMapBackToPlay back after Start cleared it; the widget is reset last so it is
            // ready for the next run.
            gp.isMapBackToPlay = true;
            _isPlaying = false;

            _widget.Reset();
        }

        /// <summary>
        /// Aborts a running guide on the back notice: removes the coroutine and undoes the changes
        /// both flows make (layer, prop camera, window, mask, menus, collider, movement, input
        /// shielding, sound), whichever step had been reached.
        /// </summary>
        void Stop()
        {
            SArea area = SGlobal.CurrentScene.GetArea("MapArea");
            if (_curCor != null)
                area.Coroutine.Remove(_curCor);

            GameProxy gp = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            gp.isMapBackToPlay = true;

            _widget.Reset();

            Utility.ChangeLayer(_view.CarWidget.transform, CarProxy.CARMAPLAYER);
            _isCarInNormalLayer = true;

            SendNotification("camerascmds_disable_prop_cam");

            AppCore.UI.Close(UIs.WndGuideChangeCar);

            SendNotification("mapcmds_hide_mask");
            SendNotification("mapcmds_show_map_menu");
            SendNotification("mapcmds_set_show_task", true);

            // The collider is set false and then true, leaving it enabled.
            SendNotification("movecarcmds_set_car_collider", false);
            SendNotification("movecarcmds_set_car_collider", true);
            SendNotification("vehicleworldcmds_car_move_limit", true);
            // Cancels the operation shielding PlayToDIY turns on during its fly-out, in case Stop
            // interrupts it there.
            SendNotification("appcmd_cancel_shielding_all_operation");

            SendNotification("guidechangecarcmds_finish_guide_change_car");

            _isPlaying = false;

            // Stops all voices, then the stored sound if it is still playing, and clears the
            // reference.
            Audio.Voice.StopAll(false, true);
            if (_curSound != null)
            {
                if (_curSound.IsPlaying)
                    _curSound.Stop(false, true);
                _curSound = null;
            }
        }

        /// <summary>
        /// Sets the chosen vehicle as current in GameProxy and initialises the scene car widget
        /// with it; being async void, it signals completion to PlayChangeCar only by clearing
        /// _isChangingCar.
        /// </summary>
        async void ChangeCar(string id)
        {
            GameProxy gp = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            var vehicleData = gp.GetVehicleDataById(id);
            gp.SetCurrentVehicleData(vehicleData);
            await _view.CarWidget.InitCar(vehicleData, false);
            
            // Leaves layers and flags alone if the mediator was removed while InitCar was pending.
            if (_isRemoved)
                return;
            
            // The close-up keeps the car on layer 8; this re-applies it after InitCar unless the
            // flow has already moved the car back to CARMAPLAYER.
            if (!_isCarInNormalLayer)
                Utility.ChangeLayer(_view.CarWidget.transform, 8);
            _isChangingCar = false;
        }

        /// <summary>
        /// Resets the flags and caches the view, so a re-registered mediator starts clean.
        /// </summary>
        protected override void OnRegistered()
        {
            _isRemoved = false;
            _view = ViewComponent as VehicleWorldSceneView;
            _isPlaying = false;
        }

        protected override void OnRemoved()
        {
            _isRemoved = true;
        }

        /// <summary>
        /// Question flow entry: disables car collision and movement, loads the options into the
        /// window, creates the widget once, and launches Play in MapArea while hiding the map menu
        /// and task.
        /// </summary>
        public void Start(UnityEngine.Transform target, UnityEngine.Camera cam)
        {
            _isPlaying = true;
            SendNotification("movecarcmds_set_car_collider", false);
            SendNotification("vehicleworldcmds_car_move_limit", false);

            GuideChangeCarProxy gccp = AppCore.Facade.GetProxy<GuideChangeCarProxy>(GuideChangeCarProxy.NAME);
            // Cleared before LoadPanel so Play waits for this load and not an earlier one.
            _isPanelLoaded = false;

            var options = gccp.GetOptions();
            // LoadPanel returns at its first await, so Play has to poll _isPanelLoaded.
            LoadPanel(options);
            // A single option occurs when GetOptions found no wrong candidates; e.g. three ids
            // give true, one id gives false.
            _isMultiOptions = options.Length > 1;

            // The widget is created on the first run and reused afterwards; each flow's Reset call
            // prepares it for the next one.
            if (_widget == null)
                _widget = AddWidget<GuideChangeCarWidget>(transform);

            AppCore.Facade.GetProxy<GameProxy>("GameProxy").isMapBackToPlay = false;

            SendNotification("movecarcmds_set_car_collider", false);
            SendNotification("vehicleworldcmds_car_move_limit", false);

            SArea area = SGlobal.CurrentScene.GetArea("MapArea");
            _curCor = area.Coroutine.Add(area, Play(target, cam));

            SendNotification("mapcmds_hide_map_menu");
            SendNotification("mapcmds_set_show_task", false);

            EventStatisticsTool.EventStatisticsCount("YXQC0011", "答题", null);
        }

        /// <summary>
        /// Lead flow entry: like Start but with no options (LoadPanel(null)) and no collider or
        /// movement notices, then PlayToDIY runs in MapArea.
        /// </summary>
        public void StartLeadToDIY(UnityEngine.Transform t, UnityEngine.Camera c)
        {
            _isPlaying = true;
            if (_widget == null)
                _widget = AddWidget<GuideChangeCarWidget>(transform);

            AppCore.Facade.GetProxy<GameProxy>("GameProxy").isMapBackToPlay = false;

            SendNotification("mapcmds_hide_map_menu");
            SendNotification("mapcmds_set_show_task", false);

            LoadPanel(null);
            SArea area = SGlobal.CurrentScene.GetArea("MapArea");
            _curCor = area.Coroutine.Add(area, PlayToDIY(t, c));

            EventStatisticsTool.EventStatisticsCount("YXQC0011", "快速安装", null);
        }

        /// <summary>
        /// Question flow: frames the target on layer 8 through the prop camera, introduces the
        /// guide, waits for the window, explains the obstacle unless it was guided before, shows
        /// the options and asks; it then ends in idle until the select notice starts the next
        /// sequence.
        /// </summary>
        IEnumerator Play(UnityEngine.Transform target, UnityEngine.Camera cam)
        {
            _widget.SetCarmeraTarget(target);

            SendNotification("camerascmds_enable_prop_cam");

            Utility.ChangeLayer(target, 8);

            // The 0.3 s turn to 220 degrees about Y matches the camera blend time and the wait
            // below.
            target.DORotate(Vector3.up * 220, 0.3f);
            _isCarInNormalLayer = false;

            SendNotification("camerascmds_set_cam_blend_time", 0.3f);
            yield return Coro.Wait(0.3f);

            _widget.EnableCam();

            yield return Coro.Wait(0.3f);

            _widget.ShowGuider();

            _widget.PlayCoolTalk();
            IAudioPlaybackInfo info  = Audio.Voice.Play("$voice/vs6905002.ogg", false);
            info.Source.bypassReverbZones = true;

            yield return Coro.Wait(info.Length);

            // Keeps the option panel from being shown before ShowAsync has finished.
            while (!_isPanelLoaded)
                yield return Coro.Wait(0.1f);

            GameProxy gp = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            // The obstacle explanation plays only for types IsGuideObstacleType does not report,
            // i.e. not yet passed to AddGuideObstacle.
            if (!gp.IsGuideObstacleType(gp.targetObstacleType))
            {
                _widget.PlayTalk();

                SendNotification("guidechangecarcmds_show_bubble", false);
                // Waits for the returned voice length; unlisted types return 0, giving a zero
                // wait.
                yield return Coro.Wait(PlayObstacleTalk(gp.targetObstacleType));
            }

            _widget.TakeOut();

            SendNotification("guidechangecarcmds_show_car_option_panel");

            yield return Coro.Wait(0.5f);

            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902044.ogg", false);
            yield return Coro.Wait(0.5f);

            SendNotification("guidechangecarcmds_hide_bubble");

            yield return Coro.Wait(1.7f);

            _widget.PlayTalk();
            // With several options the per-obstacle question is asked; a single option gets a
            // fixed voice instead.
            if (_isMultiOptions)
                yield return Coro.Wait(PlayAskTalk(gp.targetObstacleType));
            else
            {
                info = Audio.Voice.Play("$voice/vs6901006.ogg", false);
                info.Source.bypassReverbZones = true;
                yield return Coro.Wait(info.Length);
            }

            _widget.PlayIdle();
        }

        /// <summary>
        /// Lead flow: same close-up and intro as Play, then a tool-specific line, after which the
        /// guider flies to the garage position while input is shielded, and the map state is
        /// restored.
        /// </summary>
        IEnumerator PlayToDIY(UnityEngine.Transform target, UnityEngine.Camera cam)
        {
            _widget.SetCarmeraTarget(target);

            SendNotification("camerascmds_enable_prop_cam");

            Utility.ChangeLayer(target, 8);
            _isCarInNormalLayer = false;

            target.DORotate(Vector3.up * 220, 0.3f);

            SendNotification("camerascmds_set_cam_blend_time", 0.3f);
            yield return Coro.Wait(0.3f);

            _widget.EnableCam();

            yield return Coro.Wait(0.3f);

            MapProxy mp = AppCore.Facade.GetProxy<MapProxy>("MapProxy");

            _widget.ShowGuider();

            _widget.PlayCoolTalk();
            IAudioPlaybackInfo info = Audio.Voice.Play("$voice/vs6905002.ogg", false);
            info.Source.bypassReverbZones = true;

            yield return Coro.Wait(info.Length);

            while (!_isPanelLoaded)
                yield return Coro.Wait(0.1f);

            _widget.PlayTalk();

            GameProxy gp = AppCore.Facade.GetProxy<GameProxy>("GameProxy");

            SendNotification("guidechangecarcmds_show_bubble", true);
            yield return Coro.Wait(PlayGoTalk(gp.targeteToolType, gp.targetObstacleType));

            _widget.PlayIdle();
            SendNotification("guidechangecarcmds_hide_bubble");

            yield return Coro.Wait(0.3f);

            // Projects the garage position through the UI camera to a screen point, converts it
            // back to a world point near the guider using cam, then lowers it 0.3 units as the fly
            // target.
            Vector3 ep = AppCore.UI.uiCamera.WorldToScreenPoint(mp.garagePos);
            ep = Utility.GetScreenPos2WorldPos(_widget.guider.position, ep, cam);
            ep.y -= 0.3f;

            _widget.PlayFly();

            // The window closes as the fly animation starts; the move begins 0.8 s later and lasts
            // 0.7 s, matching the wait that follows.
            AppCore.UI.Close(UIs.WndGuideChangeCar);

            yield return Coro.Wait(0.8f);
            _widget.FlyToPoint(ep, 0.7f);

            // Input stays shielded from the start of the move until 0.4 s after the car returns to
            // the map layer.
            SendNotification("appcmd_shielding_all_operation");
            SendNotification("mapcmds_enter_map_menu_goto_btn");

            yield return Coro.Wait(0.7f);

            _widget.flyEffect.transform.SetParent(_widget.transform);

            _widget.ResetGuide();

            SendNotification("mapcmds_show_guide_fly_to_garage_btn_effect");
            yield return Coro.Wait(0.6f);

            _widget.Reset();

            Utility.ChangeLayer(target, CarProxy.CARMAPLAYER);
            _isCarInNormalLayer = true;
            SendNotification("camerascmds_disable_prop_cam");

            yield return Coro.Wait(0.4f);

            SendNotification("appcmd_cancel_shielding_all_operation");

            SendNotification("guidechangecarcmds_lead_to_diy_complete");
            SendNotification("mapcmds_show_map_menu");

            // Unlike PlayChangeCar, this flow leaves the task display hidden at the end.
            SendNotification("mapcmds_set_show_task", false);

            gp.isMapBackToPlay = true;

            _isPlaying = false;
        }

        /// <summary>
        /// Shows WndGuideChangeCar with the option ids (null for the lead flow) and flags
        /// completion; it is async void, so callers cannot await it and poll _isPanelLoaded
        /// instead.
        /// </summary>
        async void LoadPanel(string[] ids)
        {
            await AppCore.UI.ShowAsync(UIs.WndGuideChangeCar, ids);
            if (_isRemoved)
                return;
            _isPanelLoaded = true;
        }

        /// <summary>
        /// Plays the obstacle explanation voice for the type and returns its length for the caller
        /// to wait on; types sharing a case share one clip, and unlisted types play nothing and
        /// return 0.
        /// </summary>
        float PlayObstacleTalk(MapItemProxy.ObstacleType tp)
        {
            switch (tp)
            {
                case MapItemProxy.ObstacleType.土堆:
                    IAudioPlaybackInfo info0 = Audio.Voice.Play("$voice/vs6905006.ogg", false);
                    info0.Source.bypassReverbZones = true;
                    return info0.Length;
                case MapItemProxy.ObstacleType.石块:
                    IAudioPlaybackInfo info1 = Audio.Voice.Play("$voice/vs6905009.ogg", false);
                    info1.Source.bypassReverbZones = true;
                    return info1.Length;
                case MapItemProxy.ObstacleType.木箱:
                    IAudioPlaybackInfo info2 = Audio.Voice.Play("$voice/vs6905012.ogg", false);
                    info2.Source.bypassReverbZones = true;
                    return info2.Length;
                case MapItemProxy.ObstacleType.火苗:
                case MapItemProxy.ObstacleType.喷泉:
                    IAudioPlaybackInfo info3 = Audio.Voice.Play("$voice/vs6905003.ogg", false);
                    info3.Source.bypassReverbZones = true;
                    return info3.Length;
                case MapItemProxy.ObstacleType.小鸡:
                case MapItemProxy.ObstacleType.小狗:
                case MapItemProxy.ObstacleType.牛:
                    IAudioPlaybackInfo info4 = Audio.Voice.Play("$voice/vs6905015.ogg", false);
                    info4.Source.bypassReverbZones = true;
                    return info4.Length;
                case MapItemProxy.ObstacleType.垃圾堆:
                case MapItemProxy.ObstacleType.蜘蛛网:
                case MapItemProxy.ObstacleType.破纸:
                    IAudioPlaybackInfo info5 = Audio.Voice.Play("$voice/vs6905018.ogg", false);
                    info5.Source.bypassReverbZones = true;
                    return info5.Length;
                case MapItemProxy.ObstacleType.宝箱:
                    IAudioPlaybackInfo info6 = Audio.Voice.Play("$voice/vs6905040.ogg", false);
                    info6.Source.bypassReverbZones = true;
                    return info6.Length;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Same grouping and contract as PlayObstacleTalk, with a question clip for each group.
        /// </summary>
        float PlayAskTalk(MapItemProxy.ObstacleType tp)
        {
            switch (tp)
            {
                case MapItemProxy.ObstacleType.土堆:
                    IAudioPlaybackInfo info0 = Audio.Voice.Play("$voice/vs6905007.ogg", false);
                    info0.Source.bypassReverbZones = true;
                    return info0.Length;
                case MapItemProxy.ObstacleType.石块:
                    IAudioPlaybackInfo info1 = Audio.Voice.Play("$voice/vs6905010.ogg", false);
                    info1.Source.bypassReverbZones = true;
                    return info1.Length;
                case MapItemProxy.ObstacleType.木箱:
                    IAudioPlaybackInfo info2 = Audio.Voice.Play("$voice/vs6905013.ogg", false);
                    info2.Source.bypassReverbZones = true;
                    return info2.Length;
                case MapItemProxy.ObstacleType.火苗:
                case MapItemProxy.ObstacleType.喷泉:
                    IAudioPlaybackInfo info3 = Audio.Voice.Play("$voice/vs6905004.ogg", false);
                    info3.Source.bypassReverbZones = true;
                    return info3.Length;
                case MapItemProxy.ObstacleType.小鸡:
                case MapItemProxy.ObstacleType.小狗:
                case MapItemProxy.ObstacleType.牛:
                    IAudioPlaybackInfo info4 = Audio.Voice.Play("$voice/vs6905016.ogg", false);
                    info4.Source.bypassReverbZones = true;
                    return info4.Length;
                case MapItemProxy.ObstacleType.垃圾堆:
                case MapItemProxy.ObstacleType.蜘蛛网:
                case MapItemProxy.ObstacleType.破纸:
                    IAudioPlaybackInfo info5 = Audio.Voice.Play("$voice/vs6905019.ogg", false);
                    info5.Source.bypassReverbZones = true;
                    return info5.Length;
                case MapItemProxy.ObstacleType.宝箱:
                    IAudioPlaybackInfo info6 = Audio.Voice.Play("$voice/vs6905041.ogg", false);
                    info6.Source.bypassReverbZones = true;
                    return info6.Length;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Chooses the guide line by tool type; ToolType.大炮 also checks the obstacle, with one clip
        /// for ObstacleType.木箱 and another for all other obstacles. Unlisted tools play nothing and
        /// return 0.
        /// </summary>
        float PlayGoTalk(LoadAssetsDataProxy.ToolType tp, MapItemProxy.ObstacleType otp)
        {
            switch (tp)
            {
                case LoadAssetsDataProxy.ToolType.警笛:
                    IAudioPlaybackInfo info0 = Audio.Voice.Play("$voice/vs6905017.ogg", false);
                    info0.Source.bypassReverbZones = true;
                    return info0.Length;
                case LoadAssetsDataProxy.ToolType.挖掘臂:
                    IAudioPlaybackInfo info1 = Audio.Voice.Play("$voice/vs6905008.ogg", false);
                    info1.Source.bypassReverbZones = true;
                    return info1.Length;
                case LoadAssetsDataProxy.ToolType.水枪:
                    IAudioPlaybackInfo info3 = Audio.Voice.Play("$voice/vs6905005.ogg", false);
                    info3.Source.bypassReverbZones = true;
                    return info3.Length;
                case LoadAssetsDataProxy.ToolType.吸尘器:
                    IAudioPlaybackInfo info4 = Audio.Voice.Play("$voice/vs6905020.ogg", false);
                    info4.Source.bypassReverbZones = true;
                    return info4.Length;
                case LoadAssetsDataProxy.ToolType.大炮:
                    if(otp == MapItemProxy.ObstacleType.木箱)
                    {
                        IAudioPlaybackInfo info2 = Audio.Voice.Play("$voice/vs6905014.ogg", false);
                        info2.Source.bypassReverbZones = true;
                        return info2.Length;
                    }
                    else
                    {
                        IAudioPlaybackInfo info5 = Audio.Voice.Play("$voice/vs6905011.ogg", false);
                        info5.Source.bypassReverbZones = true;
                        return info5.Length;
                    }
                default:
                    return 0;
            }
        }
    }
}
