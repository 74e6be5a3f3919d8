/*
 * Runs the DIY workshop as a sequence of area stages around one vehicle entity. On registration it
 * loads the workshop root and the vehicle entity, then either creates a new vehicle with a fresh
 * uniId or takes the selected saved vehicle. It builds the area order (one quick-assembly stage or
 * four normal stages) and loads the first area prefab together with its child block. The next-area
 * notice loads and binds the following stage. The current area widget then moves the vehicle
 * across, and only then are the old widget and block torn down and replaced. OnRemoved closes the
 * workshop windows, disposes the scene area and unloads everything loaded through diyResManager.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.Playables;
using XPI;
using static XPI.Aud;
using static XPI.Res;


namespace Hotfix.VehicleWorld
{
    public class DIYWorkshopBlock : BlockMediator
    {
        public new const string NAME = "DIYWorkshopBlock";
        
        // 判断是否进入快速组装区域
        public bool isQuickAssmeble;
        
        // widget
        private DIYWorkshopWidget _widget;
        
        // 区域
        private DIYAreaBaseWidget _areaWidget;
        
        // 当前block
        private string _currentBlock;
        /// <summary>
        /// Name returned by RegisterBlock for the block bound to the vehicle entity widget; set in
        /// LoadVehicleEntity.
        /// </summary>
        private string _vehicleBlock;
        
        // view
        private VehicleWorldSceneView _view;
        
        // DIYWorkshopProxy
        private DIYWorkshopProxy _proxy;
        
        // ResManagerProxy
        private ResManagerProxy _resProxy;
        
        // EventStatisticsProxy
        private EventStatisticsProxy _eventStatisticsProxy;
        
        // 用户选择的车辆
        private DIYVehicleEntityWidget _vehicleEntityWidget;

        // 进度顺序
        private DIYWorkshopProxy.WorkshopArea[] _areaProcess;
        // 当前时期阶段
        private int _currentAreaIndex;

        // 车辆种类选择的UI
        private GameObject _choiceTypeUI; 
        
        public DIYWorkshopBlock() : base(NAME)
        {
        }
        
        /// <summary>
        /// OnRegistered looks DIYWorkshopProxy up from the facade by its NAME rather than keeping
        /// the instance created here.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> proxies = new List<IProxy>();
            
            // 注册相关Proxy
            proxies.Add(new DIYWorkshopProxy());
            proxies.Add(new ToolItemUIInfoProxy());

            return proxies;
        }
        
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            Dictionary<string, Type> types = new Dictionary<string, Type>();
            // Maps the notice name to the command type run for it.
            types.Add("diyworkshopcmds_save_car_texture", typeof(SaveCarTextureCmd));
            return types;
        }

        public override List<string> ListenNotices()
        {
            // Each name here has a matching case in HandleNotices; a name listed without a case
            // would be ignored there, since the switch has no default.
            List<string> notice = new List<string>();
            notice.Add("diyworkshopcmds_change_to_next_area");
            notice.Add("diyworkshopcmds_start_diy");
            notice.Add("diyworkshopcmds_save_diy_vehicle_data");
            notice.Add("diyworkshopcmds_select_vehicle_type");
            notice.Add("diyworkshopcmds_destroy_whole_workshop");
            notice.Add("diyworkshopcmds_save_car_texture_complete");
            notice.Add("diyworkshopcmds_update_current_vehicle");
            return notice;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "diyworkshopcmds_change_to_next_area":
                {
                    ChangeArea();
                    break;
                }
                case "diyworkshopcmds_start_diy":
                {
                    // A type still has to be chosen only in normal mode while the entity widget
                    // has nothing loaded; then the gold bar is hidden and the type choice window
                    // is requested instead of entering the area.
                    if (isQuickAssmeble == false && _vehicleEntityWidget.isLoaded == false)
                    {
                        SendNotification("appcmd_hide_gold_bar");
                        SendNotification("diyworkshopcmds_choice_vehicle_ui_show");
                    }
                    else
                    {
                        // The trailing false is the last argument of diyworkshopcmds_enter_area
                        // here; VehicleMoveToOtherArea sends true after an area change.
                        SendNotification("diyworkshopcmds_enter_area", _areaProcess[_currentAreaIndex],_proxy.CurrentDiyVehicle, _vehicleEntityWidget, false);    
                    }


                    // The BGM check runs for every start_diy notice once
                    // GameProxy.isGetTheFirstCar is set, whichever branch ran above.
                    var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
                    if (gameProxy.isGetTheFirstCar)
                    {
                        var bgmInf = Audio.Bgm.GetInfo("vehicleworld/audio/bgm/bgms6900005.ogg");
                        // The property pattern is false for a null info as well as for a stopped
                        // track, so the loop starts in both cases while a track already playing is
                        // not restarted.
                        if (!(bgmInf is { IsPlaying: true }))
                        {
                            Audio.Bgm.PlayAsync("vehicleworld/audio/bgm/bgms6900005.ogg", new PlayOptions()
                            {
                                Loop = true,
                                FadeOptions = new FadeOptions(0f, 1, 1)
                            });
                        }
                    }
                   
                    break;
                }
                case "diyworkshopcmds_save_diy_vehicle_data":
                {
                    _proxy.SaveVehicleData();

                    break;
                }
                case "diyworkshopcmds_select_vehicle_type":
                {
                    // args[0] must be a boxed VehicleType; OnRegistered sends 小汽车 this way for a
                    // new car, so the default type also goes through InstanceUnSelectedVehicle.
                    InstanceUnSelectedVehicle((LoadAssetsDataProxy.VehicleType)args[0]);
                    break;
                }
                case "diyworkshopcmds_destroy_whole_workshop":
                {
                    _widget.DestroyAll();
                    break;
                }
                case "diyworkshopcmds_save_car_texture_complete":
                {
                    _proxy.isBackToLastScene = true;
                    break;
                }
                case "diyworkshopcmds_update_current_vehicle":
                {
                    // The edited vehicle becomes GameProxy's current vehicle only when
                    // isUpdateVehicleData is set, both vehicles exist and their uniId values
                    // match; editing any other car leaves the current vehicle as it is.
                    if (_proxy.isUpdateVehicleData)
                    {
                        var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
                        if(_proxy.CurrentDiyVehicle != null && gameProxy.CurVehicleData != null && _proxy.CurrentDiyVehicle.uniId == gameProxy.CurVehicleData.uniId)
                        {
                            gameProxy.SetCurrentVehicleData(_proxy.CurrentDiyVehicle);

                            SendNotification("appcmd_update_current_vehicle", _vehicleEntityWidget);
                        }
                    }
                }
                    break;
            }
        }

        protected override async void OnRegistered()
        {
            // async void: the caller does not wait for this setup, so _widget,
            // _vehicleEntityWidget and _areaProcess are set only as the awaits below complete.
            _view = ViewComponent as VehicleWorldSceneView;

            // Registered under the same name as DIYWorkshopProxy.DIYWORKSHOPAREANAME; OnRemoved
            // finds it by this name and stops teardown if it is missing.
            SGlobal.CurrentScene.AddArea("DIYWorkShopArea");

            // A zero default blend time makes Cinemachine cut between cameras instead of blending;
            // ChangeArea and OnRemoved set it the same way.
            _view.MainCameraBrain.m_DefaultBlend.m_Time = 0;

            _proxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>(DIYWorkshopProxy.NAME);
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>(ResManagerProxy.NAME);
            _eventStatisticsProxy = AppCore.Facade.GetProxy<EventStatisticsProxy>(EventStatisticsProxy.NAME);
            
            // The workshop root must load first, because LoadVehicleEntity and LoadArea parent
            // their instances under _widget.
            await LoadWidget();
            await LoadVehicleEntity();
            
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            isQuickAssmeble = gameProxy.isQuickAssemble;

            // No selected vehicle means a new car: a fresh uniId is allocated and isNewCar true is
            // stored, which SaveVehicleData later forwards with the vehicle.
            if (gameProxy.SelectVehicleID == null)
            {
                GameProxy.VehicleData data = new GameProxy.VehicleData()//new车，没有选择车辆
                {
                    uniId = SaveDataProxy.GetNewVehicleID()
                };

                _proxy.SetCurrentDiyVehicle(data, true);
                await InitAssemblyArea();
                
                if (!isQuickAssmeble)
                {
                    SendNotification("appcmd_show_gold_bar");
                    // In normal mode the default type is applied by sending a notice this block
                    // itself listens to, so the placeholder shell and wheel load through
                    // InstanceUnSelectedVehicle.
                    SendNotification("diyworkshopcmds_select_vehicle_type", LoadAssetsDataProxy.VehicleType.小汽车);
                }

            }
            else
            {
                // For an existing car the area is built before the vehicle data is set, and the
                // saved vehicle is loaded into the entity widget afterwards.
                await InitAssemblyArea();

                GameProxy.VehicleData data = SaveDataProxy.GetVehicleDataCopy(gameProxy.SelectVehicleID);

                _proxy.SetCurrentDiyVehicle(data, false);
                
                //正常进DIY，可储存出现选择定制和继续定制
                await _vehicleEntityWidget.LoadVehicle(_proxy.CurrentDiyVehicle, false, true);
            }
            
            // Sent once after either path finishes; with isUpdateVehicleData cleared,
            // diyworkshopcmds_update_current_vehicle does nothing until the flag is set again.
            SendNotification("diyworkshopcmds_diy_ready");
            _proxy.isBackToLastScene = true;
            _proxy.isUpdateVehicleData = false;
        }

        /// <summary>
        /// Teardown returns early, leaving everything in place, when the workshop area is no longer
        /// registered in the current scene or the view has no map.
        /// </summary>
        protected override void OnRemoved()
        {
            var scene = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");

            if (scene == null)
            {
                return;
            }

            if (null == _view.Map)
            {
                return;
            }

            _proxy.isBackToLastScene = false;

            SendNotification("appcmd_cancel_shielding_all_operation");
            SendNotification("vehicleworldcmds_car_move_limit", true);

            _view.MainCameraBrain.m_DefaultBlend.m_Time = 0;

            
            // A failure while closing the windows is only logged, so the scene, widgets and
            // resources below are still released.
            try
            {
                if (AppCore.UI != null)
                {
                    AppCore.UI.Close(UIs.WndDIYChoiceVehicleType);
                    AppCore.UI.Close(UIs.WndDIYCommonConfirmBtn);
                    AppCore.UI.Close(UIs.WndToolItemInfo);
                }
            }
            catch (Exception)
            {
                Log.Warning("关闭UI出错");
            }



            if (scene != null)
            {
                scene.Dispose();
            }
            
            // Each area prefab is parented under a container of _widget, so the area widget is
            // removed before the workshop root is destroyed.
            if (_areaWidget != null)
            {
                RemoveWidget(_areaWidget, false);
                UnityEngine.Object.Destroy(_areaWidget.gameObject);
            }

            UnityEngine.Object.Destroy(_widget.gameObject);
            RemoveWidget(_widget, false);

            AppCore.Res.Unload(UIs.WndToolItemInfo.assetName);
            // Releases everything loaded through diyResManager, which includes the workshop root,
            // area and vehicle entity prefabs loaded by this block.
            _resProxy.diyResManager.UnloadAll(ReleasePolicy.Auto);
        }

        private async Task LoadWidget()
        {
            var res = await _resProxy.diyResManager.LoadAsync<GameObject>("vehicleworld/prefab/diyworkshop/diyworkshop.prefab", releasePolicy: ReleasePolicy.Auto);

            // Returns with _widget unset when loading fails or the block was destroyed during the
            // await.
            if (res == null || res.Result == null || Destroyed)
            {
                return;
            }
            
            var obj = UnityEngine.Object.Instantiate(res.Result);
            _widget = AddWidget<DIYWorkshopWidget>(obj.transform);
        }
        
        /// <summary>
        /// 初始化
        /// </summary>
        public async Task InitAssemblyArea()
        {
            // Quick assembly uses a one-stage order; normal mode records the DIY entry for
            // statistics and uses the four-stage order. In both cases index 0 is loaded, given the
            // main camera, placed at its initial camera and bound to its block, whose name goes
            // into _currentBlock.
            if (isQuickAssmeble)
            {
                _areaProcess = new DIYWorkshopProxy.WorkshopArea[1]
                {
                    DIYWorkshopProxy.WorkshopArea.快速组装区
                };
            }
            else
            {
                _eventStatisticsProxy.SendCollectEnterDiy();
                _eventStatisticsProxy.ResetEnter();

                // 正常进DIY流程
                _areaProcess = new DIYWorkshopProxy.WorkshopArea[4]
                {
                    DIYWorkshopProxy.WorkshopArea.组装区,
                    DIYWorkshopProxy.WorkshopArea.工具区,
                    DIYWorkshopProxy.WorkshopArea.装饰区,
                    DIYWorkshopProxy.WorkshopArea.展示区
                };
            }


            _currentAreaIndex = 0;

            _areaWidget = await LoadArea(_areaProcess[_currentAreaIndex]);

            _areaWidget.SetMainCamera(_view.MainCamera_Camera, _view.MainCameraBrain);
            _areaWidget.SetInitCamera();
            _currentBlock = BindArea(_areaProcess[_currentAreaIndex], _areaWidget);

            await Task.Delay(100);
        }

        private async void ChangeArea()
        {
            // The input shield sent here is lifted only by the exit callback in
            // VehicleMoveToOtherArea.
            _view.MainCameraBrain.m_DefaultBlend.m_Time = 0;

            SendNotification("appcmd_shielding_all_operation");

            // With the four-stage order the index moves 0→1→2→3; at 3, or at 0 in the one-stage
            // quick order, the condition is false and no area changes.
            if (_currentAreaIndex < _areaProcess.Length - 1)
            {
                _currentAreaIndex++;
                // Arriving at the last stage hides the confirm button, and the exit callback also
                // skips showing it there.
                if (_currentAreaIndex == _areaProcess.Length - 1)
                {
                    SendNotification("diyworkshopcmds_show_confirm_btn", false);
                }

                var newArea = await LoadArea(_areaProcess[_currentAreaIndex]);
                newArea.SetMainCamera(_view.MainCamera_Camera, _view.MainCameraBrain);
                var block = BindArea(_areaProcess[_currentAreaIndex], newArea);

                // The new area widget and its block are loaded and registered before the old area
                // starts its exit.
                VehicleMoveToOtherArea(newArea, block, _currentAreaIndex);
            }
        }

        public void VehicleMoveToOtherArea(DIYAreaBaseWidget targetWidget, string block, int index)
        {
            SendNotification("diyworkshopcmds_show_confirm_btn", false);

            // ExitThisArea on the current widget receives the vehicle, the target widget, the
            // completion callback, the target index and true.
            _areaWidget.ExitThisArea(_vehicleEntityWidget, targetWidget, () =>
            {
                // The notice carries the area at index, that is, the stage being entered.
                SendNotification("diyworkshopcmds_exist_area", _areaProcess[index]);

                // Only after the exit finishes is the old widget removed and destroyed and its
                // block unregistered; then the target widget and block become current.
                RemoveWidget(_areaWidget, false);
                UnityEngine.Object.Destroy(_areaWidget.gameObject);

                RemoveBlock(_currentBlock);

                _areaWidget = targetWidget;
                _currentBlock = block;
                
                SendNotification("appcmd_cancel_shielding_all_operation");
                if (_currentAreaIndex != _areaProcess.Length - 1)
                {
                    SendNotification("diyworkshopcmds_show_confirm_btn", true);
                }

                // Index 2 is 装饰区 in the four-stage order, the only order long enough to reach it.
                if (_currentAreaIndex == 2)
                {
                    SendNotification("diydecorationcmds_enter_decoration");
                }
                
                SendNotification("diyworkshopcmds_enter_area", _areaProcess[_currentAreaIndex],
                    _proxy.CurrentDiyVehicle, _vehicleEntityWidget, true);

            }, index, true);
        }

        private async Task<DIYAreaBaseWidget> LoadArea(DIYWorkshopProxy.WorkshopArea area)
        {
            // An area not listed below leaves path empty and parent null before loading.
            string path = string.Empty;
            Transform parent = null;

            switch (area)
            {
                case DIYWorkshopProxy.WorkshopArea.组装区:
                {
                    path = "vehicleworld/prefab/diyworkshop/assembly/diyassemblyarea.prefab";
                    parent = _widget.AssemblyArea.transform;
                }
                    break;
                case DIYWorkshopProxy.WorkshopArea.工具区:
                {
                    path = "vehicleworld/prefab/diyworkshop/crafting/diycraftingarea.prefab";
                    parent = _widget.CraftingArea.transform;
                }
                    break;
                case DIYWorkshopProxy.WorkshopArea.装饰区:
                {
                    path = "vehicleworld/prefab/diyworkshop/decoration/diydecorationarea.prefab";
                    parent = _widget.DecorationArea.transform;
                }
                    break;
                case DIYWorkshopProxy.WorkshopArea.展示区:
                {
                    path = "vehicleworld/prefab/diyworkshop/display/diydisplayarea.prefab";
                    parent = _widget.DisplayArea.transform;
                }
                    break;
                case DIYWorkshopProxy.WorkshopArea.快速组装区:
                {
                    path = "vehicleworld/prefab/diyworkshop/quickassemble/diyquickassemblearea.prefab";
                    parent = _widget.QuickAssembleArea.transform;
                }
                    break;
            }
            
            var res = await _resProxy.diyResManager.LoadAsync<GameObject>(path, releasePolicy: ReleasePolicy.Auto);
            DIYAreaBaseWidget widget = null;
            // Returns null when the load fails or the block was destroyed meanwhile; callers use
            // the result directly for SetMainCamera.
            if (res != null && res.Result != null && !Destroyed)
            {
                var obj = UnityEngine.Object.Instantiate(res.Result, parent);

                // Each area gets its own DIYAreaBaseWidget subclass, matching the block type that
                // BindArea registers for the same area.
                switch (area)
                {
                    case DIYWorkshopProxy.WorkshopArea.组装区:
                    {
                        widget = AddWidget<DIYAssemblyAreaWidget>(obj.transform);
                    }
                        break;
                    case DIYWorkshopProxy.WorkshopArea.工具区:
                    {
                        widget = AddWidget<DIYCraftingAreaWidget>(obj.transform);
                    }
                        break;
                    case DIYWorkshopProxy.WorkshopArea.装饰区:
                    {
                        widget = AddWidget<DIYDecorationAreaWidget>(obj.transform);
                    }
                        break;
                    case DIYWorkshopProxy.WorkshopArea.展示区:
                    {
                        widget = AddWidget<DIYDisplayAreaWidget>(obj.transform);
                    }
                        break;
                    case DIYWorkshopProxy.WorkshopArea.快速组装区:
                    {
                        widget = AddWidget<DIYQuickAssembleAreaWidget>(obj.transform);
                    }
                        break;
                }
            }

            return widget;
        }

        private string BindArea(DIYWorkshopProxy.WorkshopArea area, DIYAreaBaseWidget widget)
        {
            // The returned block name is what RemoveBlock receives when the area is left; an
            // unlisted area returns an empty string.
            string block = string.Empty;
            switch (area)
            {
                case DIYWorkshopProxy.WorkshopArea.组装区:
                {
                    block = RegisterBlock<DIYAssemblyBlock>(widget);
                }
                    break;
                case DIYWorkshopProxy.WorkshopArea.工具区:
                {
                    block = RegisterBlock<DIYCraftingBlock>(widget);
                }
                    break;
                case DIYWorkshopProxy.WorkshopArea.装饰区:
                {
                    block = RegisterBlock<DIYDecorationBlock>(widget);
                }
                    break;
                case DIYWorkshopProxy.WorkshopArea.展示区:
                {
                    block = RegisterBlock<DIYDisplayBlock>(widget);
                }
                    break;
                case DIYWorkshopProxy.WorkshopArea.快速组装区:
                {
                    block = RegisterBlock<DIYQuickAssembleBlock>(widget);
                }
                    break;
            }

            return block;
        }

        private async Task LoadVehicleEntity()
        {
            var res = await _resProxy.diyResManager.LoadAsync<GameObject>("vehicleworld/prefab/diyworkshop/diyvehicleentity.prefab", releasePolicy: ReleasePolicy.Auto);

            if (res != null && !Destroyed)
            {

                // The entity is instantiated inactive under the workshop root.
                var obj = UnityEngine.Object.Instantiate(res.Result, _widget.transform);
                obj.SetActive(false);

                _vehicleEntityWidget = AddWidget<DIYVehicleEntityWidget>(obj.transform);
                // This DIYVehicleBlock is registered once here, and area changes do not remove it,
                // unlike the area blocks.
                _vehicleBlock = RegisterBlock<DIYVehicleBlock>(_vehicleEntityWidget);

                Utility.ChangeLayer(_vehicleEntityWidget.transform, 30);
            }
        }

        private async Task InstanceChoiceUIAsync() {
            var res = await _resProxy.diyResManager.LoadAsync<GameObject>("vehicleworld/prefab/diyworkshop/assembly/ui_wnd_diychoicevehicletype.prefab", releasePolicy: ReleasePolicy.Auto);

            if (res != null && !Destroyed)
            {
                // Instantiates the vehicle type choice window under the UI window layer, binds it
                // to UI_Wnd_DIYChoiceVehicleTypeView as UIs.WndDIYChoiceVehicleType and leaves it
                // hidden.
                _choiceTypeUI = UnityEngine.Object.Instantiate(res.Result,AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer));
                UIManager.BindUI(_choiceTypeUI.transform, typeof(UI_Wnd_DIYChoiceVehicleTypeView), UIs.WndDIYChoiceVehicleType);
                _choiceTypeUI.SetActive(false);
            }
        }

        /// <summary>
        /// 实例化未选择的车辆
        /// </summary>
        /// <param name="type"></param>
        private async void InstanceUnSelectedVehicle(LoadAssetsDataProxy.VehicleType type)
        {
            // The chosen type is stored and the choice window closed before any loading.
            _proxy.SetDIYVehicleType(type);
            AppCore.UI.Close(UIs.WndDIYChoiceVehicleType);
            
            // Shell is set to -1 and wheel to None, replacing any earlier part choices for this
            // vehicle.
            _proxy.SetDIYVehicleShell(-1);
            _proxy.SetDIYVehicleWheel(LoadAssetsDataProxy.WheelType.None);
            // 实例化车壳

            await _vehicleEntityWidget.LoadUnselectedShell(type);
            // Shell then wheel are loaded in sequence before the current area is entered, with
            // false as the last argument as in start_diy.
            await _vehicleEntityWidget.LoadUnselectedWheel(type);
            
            SendNotification("diyworkshopcmds_enter_area", _areaProcess[_currentAreaIndex], _proxy.CurrentDiyVehicle,
                _vehicleEntityWidget,false);
        }
    }
}
