/*
 * Runs the quick-assemble area of the DIY workshop. When the workshop reports entry into this
 * area, it parents the vehicle entity under the area's car anchor, loads a default shell, wheel
 * and tool, opens the options window and sends each part's icon sprite to it. Each option
 * selection shows that part's normal material. Once two selections are made in the first-car
 * guide, or three otherwise, it saves the car texture and vehicle data. It then either hands off
 * to the guide or lifts the platform and polls until it can switch the game to the map state.
 * OnRegistered must run before Enter because it picks the default parts, and `_isRemoved` is
 * checked after the awaits so removed instances stop their pending work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine.Rendering;
using static XPI.Res;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    ///     载具diy快速组装区域 场景逻辑。
    /// </summary>
    public class DIYQuickAssembleBlock : BlockMediator
    {
        public const string NAME = "DIYQuickAssembleBlockBlock";

        /// <summary>
        /// View component cast in OnRegistered; it supplies the camera, show point, car anchor and
        /// the guider and platform animations.
        /// </summary>
        private DIYQuickAssembleAreaWidget _widget;
        private DIYWorkshopProxy _workshopProxy;
        private ResManagerProxy _resProxy;
        private DIYVehicleEntityWidget _vehicleEntityWidget;
        private LoadAssetsDataProxy _loadAssetsDataProxy;
        /// <summary>
        /// Default parts chosen in OnRegistered and read by ShowVehicle, SetShell, SetWheels and
        /// SetTool.
        /// </summary>
        private LoadAssetsDataProxy.VechicleAssbleDefaultTypes _defaultType;
        private bool _isGuideFirst; //是否正在引导第一台车
        /// <summary>
        /// Counts option selections (calls, not distinct options); SelectOption compares it with 2
        /// or 3.
        /// </summary>
        private int _selectCount;
        /// <summary>
        /// Set by OnRemoved; async continuations check it and return early so they don't touch a
        /// removed block.
        /// </summary>
        private bool _isRemoved;
        /// <summary>
        /// Handle of the polling coroutine; CheckFinish removes any previous one before adding, so
        /// only one WaitToFinish runs.
        /// </summary>
        private CoroutineID _waitToFinishCor;
        private bool _isPanelShow; //选项面板是否显示了

        public DIYQuickAssembleBlock() : base(NAME)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                "diyworkshopcmds_enter_area",
                "diyworkshopcmds_exist_area",
                "diyquickassembleblockcmds_take_out_finish",
                "diyquickassemblecmds_select_assemble_options",
                "guidefirstcmds_play_guide_item",
                "guidefirstcmds_guide_first_car_goto_map"
            };
        }

        /// <summary>
        /// Argument layouts by notice: enter_area carries the area in args[0] and the vehicle
        /// widget in args[2]; select_assemble_options carries the option index in args[0].
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "diyworkshopcmds_enter_area":
                    // Entry notices for other workshop areas are ignored.
                    if ((DIYWorkshopProxy.WorkshopArea)args[0] != DIYWorkshopProxy.WorkshopArea.快速组装区)
                        break;
                    Enter(args[2] as DIYVehicleEntityWidget);
                    break;
                case "diyworkshopcmds_exist_area":
                    var area = (DIYWorkshopProxy.WorkshopArea)args[0];
                    break;
                case "diyquickassembleblockcmds_take_out_finish":
                    // The options window is given the show point converted to screen space, plus
                    // the guide flag.
                    SendNotification("diyquickassemblecmds_show_assemble_options",
                        _widget.MainCamera.WorldToScreenPoint(_widget.showPoint.position), _isGuideFirst);
                    break;
                case "diyquickassemblecmds_select_assemble_options":
                    SelectOption((int)args[0]);
                    break;
                case "guidefirstcmds_play_guide_item":
                    // In the guide the car anchor was hidden by Enter; this notice reveals it and
                    // opens the options.
                    _widget.CarParentTrans.gameObject.SetActive(true);
                    SendNotification("diyquickassemblecmds_show_assemble_options",
                        _widget.MainCamera.WorldToScreenPoint(_widget.showPoint.position), _isGuideFirst);
                    break;
                case "guidefirstcmds_guide_first_car_goto_map":
                    // The guide's goto-map notice uses the same lift-up and finish path as
                    // PlayEndTalk.
                    PlayLiftUp();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _isRemoved = false;

            _loadAssetsDataProxy = AppCore.Facade.GetProxy<LoadAssetsDataProxy>("LoadAssetsDataProxy");
            _workshopProxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>("DIYWorkshopProxy");
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
            _widget = ViewComponent as DIYQuickAssembleAreaWidget;
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            // The guide path is taken when GameProxy reports that the first car has not been
            // obtained yet.
            _isGuideFirst = !gameProxy.isGetTheFirstCar;

            // Guide: car, shell index 0, wheel 车轮01, no tool. Otherwise, use the configured
            // defaults for the target tool type if present; if not, use a value built from that
            // tool type alone.
            if (_isGuideFirst)
                _defaultType = new LoadAssetsDataProxy.VechicleAssbleDefaultTypes(
                    LoadAssetsDataProxy.VehicleType.小汽车,
                    0,
                    LoadAssetsDataProxy.WheelType.车轮01,
                    LoadAssetsDataProxy.ToolType.None);
            else if (_loadAssetsDataProxy.defaultVehicleConfig.ContainsKey(gameProxy.targeteToolType))
                _defaultType = _loadAssetsDataProxy.defaultVehicleConfig[gameProxy.targeteToolType];
            else
                _defaultType = new LoadAssetsDataProxy.VechicleAssbleDefaultTypes(gameProxy.targeteToolType);

            // The selection count restarts at zero for each registration.
            _selectCount = 0;
        }

        private async Task LoadOptionPanel()
        {
            // The flag is set before the await, so OnRemoved closes the window even if removal
            // happens while it is still loading.
            _isPanelShow = true;
            await AppCore.UI.ShowAsync(UIs.WndQuickAssembleOptions);
        }

        /// <summary>
        /// async void, so the caller does not wait. The order is: place the vehicle, load its
        /// parts, show the options window, then push the three icons.
        /// </summary>
        private async void Enter(DIYVehicleEntityWidget vehicleEntityWidget)
        {
            _vehicleEntityWidget = vehicleEntityWidget;
            // The entity is reset to the anchor's origin and orientation so it sits exactly on the
            // platform.
            _vehicleEntityWidget.transform.SetParent(_widget.CarParentTrans.transform);
            _vehicleEntityWidget.transform.localPosition = Vector3.zero;
            _vehicleEntityWidget.transform.localRotation = Quaternion.identity;
            Utility.ChangeLayer(_vehicleEntityWidget.transform, 30);
            // The guide keeps the car hidden until the play_guide_item notice arrives.
            if (_isGuideFirst)
                _widget.CarParentTrans.gameObject.SetActive(false);

            await ShowVehicle();

            if (_isRemoved)
                return;

            if (!_isGuideFirst)
                _widget.ShowGuider();

            await LoadOptionPanel();

            if (_isRemoved)
                return;

            // The three icon loads run in parallel; each posts its own sprite to the options
            // window.
            await Task.WhenAll(SetShell(), SetWheels(), SetTool());

            if (_isRemoved)
                return;

            // Outside the guide the take-out animation plays; in the guide only the guider is
            // hidden.
            if (!_isGuideFirst)
                _widget.PlayTakeOut();
            else
                _widget.HideGuider();
        }

        /// <summary>
        ///     显示载具
        /// </summary>
        private async Task ShowVehicle()
        {
            // A new vehicle record with a fresh ID becomes the workshop's current DIY vehicle
            // before any parts are recorded.
            var vehicleData = new GameProxy.VehicleData
            {
                uniId = SaveDataProxy.GetNewVehicleID()
            };
            _workshopProxy.SetCurrentDiyVehicle(vehicleData, true);
            _workshopProxy.SetDIYVehicleType(_defaultType.vehicleType);

            // Only the car and truck types load a shell. For the other types tasks[0] stays null
            // and is replaced by a completed task before Task.WhenAll.
            var tasks = new Task[3];
            switch (_defaultType.vehicleType)
            {
                case LoadAssetsDataProxy.VehicleType.小汽车:
                    tasks[0] = _vehicleEntityWidget.LoadCarShell((LoadAssetsDataProxy.CarShellType)_defaultType.shellTypeIndex, false, false);
                    break;
                case LoadAssetsDataProxy.VehicleType.卡车:
                    tasks[0] =
                        _vehicleEntityWidget.LoadTruckShell((LoadAssetsDataProxy.TruckShellType)_defaultType.shellTypeIndex, false, false);
                    break;
                case LoadAssetsDataProxy.VehicleType.面包车:
                    break;
                case LoadAssetsDataProxy.VehicleType.赛车:
                    break;
                case LoadAssetsDataProxy.VehicleType.武装车:
                    break;
                case LoadAssetsDataProxy.VehicleType.火车头:
                    break;
                case LoadAssetsDataProxy.VehicleType.工程车:
                    break;
            }

            // Wheel and tool always load, whatever the vehicle type.
            tasks[1] = _vehicleEntityWidget.LoadWheel(_defaultType.wheelType, false, false);
            tasks[2] = _vehicleEntityWidget.LoadTool(_defaultType.toolType);
            if (tasks[0] == null)
                tasks[0] = Task.FromResult(0);
            // Wait for all parts, and return if removed meanwhile.
            await Task.WhenAll(tasks);
            if (_isRemoved)
                return;
            // The unselected materials are loaded only after the parts exist, then applied below.
            await _vehicleEntityWidget.LoadUnselectMats();
            if (_isRemoved)
                return;

            // Parts are recorded in the workshop proxy. The tool is skipped in the guide, matching
            // SetTool and the two-selection limit.
            _workshopProxy.SetDIYVehicleShell(_defaultType.shellTypeIndex);
            _workshopProxy.SetDIYVehicleWheel(_defaultType.wheelType);
            if (!_isGuideFirst) _workshopProxy.SetDIYVehicleTool(_defaultType.toolType);
            _vehicleEntityWidget.SetShellUnselectedMat();
            _vehicleEntityWidget.SetWheelUnselectedMat();
            if (!_isGuideFirst) _vehicleEntityWidget.SetToolUnselectedMat();
            // The entity is activated only after its parts and materials are in place.
            _vehicleEntityWidget.gameObject.SetActive(true);
        }

        /// <summary>
        /// Loads the shell icon for the vehicle type and posts it to the options window as option
        /// 1, the shell slot in SelectOption.
        /// </summary>
        private async Task SetShell()
        {
            var name = "";
            switch (_defaultType.vehicleType)
            {
                case LoadAssetsDataProxy.VehicleType.小汽车:
                    name = _loadAssetsDataProxy.GetUICarShellAssetsName((LoadAssetsDataProxy.CarShellType)_defaultType.shellTypeIndex);
                    break;
                case LoadAssetsDataProxy.VehicleType.卡车:
                    name = _loadAssetsDataProxy.GetUITruckShellAssetsName((LoadAssetsDataProxy.TruckShellType)_defaultType.shellTypeIndex);
                    break;
                case LoadAssetsDataProxy.VehicleType.面包车:
                    break;
                case LoadAssetsDataProxy.VehicleType.赛车:
                    break;
                case LoadAssetsDataProxy.VehicleType.武装车:
                    break;
                case LoadAssetsDataProxy.VehicleType.火车头:
                    break;
                case LoadAssetsDataProxy.VehicleType.工程车:
                    break;
            }

            IRes<Sprite> carShellSelectItem = await _resProxy.diyResManager.LoadAsync<Sprite>(name);
            if (_isRemoved)
                return;
            // The sprite is sent only when the load returned a result.
            if (carShellSelectItem != null)
                SendNotification("diyquickassemblecmds_set_assemble_options", 1, carShellSelectItem.Result);
        }

        /// <summary>
        /// Loads the default wheel's icon and posts it as option 0, the wheel slot.
        /// </summary>
        private async Task SetWheels()
        {
            IRes<Sprite> carWheel01Item = await _resProxy.diyResManager.LoadAsync<Sprite>(
                _loadAssetsDataProxy.GetUIWheelAssetsName(_defaultType.wheelType));
            if (_isRemoved)
                return;
            if (carWheel01Item != null)
                SendNotification("diyquickassemblecmds_set_assemble_options", 0, carWheel01Item.Result);
        }

        /// <summary>
        /// Posts the tool icon as option 2. Nothing is sent in the guide, where the tool is not
        /// part of the selection.
        /// </summary>
        private async Task SetTool()
        {
            if (_isGuideFirst)
                return;
            var name = "";
            switch (_defaultType.toolType)
            {
                case LoadAssetsDataProxy.ToolType.警笛:
                    name = "vehicleworld/ui/diyworkspace/tool/tool01.png[tool01]";
                    break;
                case LoadAssetsDataProxy.ToolType.挖掘臂:
                    name = "vehicleworld/ui/diyworkspace/tool/tool02.png[tool02]";
                    break;
                case LoadAssetsDataProxy.ToolType.水枪:
                    name = "vehicleworld/ui/diyworkspace/tool/tool03.png[tool03]";
                    break;
                case LoadAssetsDataProxy.ToolType.吸尘器:
                    name = "vehicleworld/ui/diyworkspace/tool/tool04.png[tool04]";
                    break;
                case LoadAssetsDataProxy.ToolType.大炮:
                    name = "vehicleworld/ui/diyworkspace/tool/tool05.png[tool05]";
                    break;
                case LoadAssetsDataProxy.ToolType.None:
                    break;
            }

            IRes<Sprite> toolItem = await _resProxy.diyResManager.LoadAsync<Sprite>(name);
            if (_isRemoved)
                return;
            if (toolItem != null)
                SendNotification("diyquickassemblecmds_set_assemble_options", 2, toolItem.Result);
        }

        /// <summary>
        /// Index 0 reveals the wheel, 1 the shell and 2 the tool, each with its effect and sound;
        /// other indices only raise the count. Example: outside the guide, the third call reaches 3
        /// ≥ 3 and finishes; in the guide, the second call reaches 2 ≥ 2.
        /// </summary>
        private void SelectOption(int index)
        {
            switch (index)
            {
                case 0: //轮子
                    _vehicleEntityWidget.SetWheelNormalMat();
                    _vehicleEntityWidget.PlayWheelChangeEffect();
                    Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903007.ogg", false);
                    break;
                case 1: //车壳
                    _vehicleEntityWidget.SetShellNormalMat();
                    _vehicleEntityWidget.PlayShellChangedEffect();
                    Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903006.ogg", false);
                    break;
                case 2: //工具
                    _vehicleEntityWidget.SetToolNormalMat();
                    _vehicleEntityWidget.PlayToolChangedEffect();
                    Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903011.ogg", false);
                    break;
            }

            ++_selectCount;
            var compareCount = _isGuideFirst ? 2 : 3;
            if (_selectCount >= compareCount)
            {
                AppCore.UI.Close(UIs.WndQuickAssembleOptions);
                _isPanelShow = false;
                var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
                // Order: snapshot request, decal reset, then SaveVehicleData, so the saved record
                // has empty decals.
                SaveCarTex();
                UpdateCarDeco();
                _workshopProxy.SaveVehicleData();
                // The guide stores the vehicle as current, marks the first car obtained and hands
                // control to the guide commands.
                if (_isGuideFirst)
                {
                    gameProxy.SetCurrentVehicleData(_workshopProxy.CurrentDiyVehicle);
                    gameProxy.SetGetFirstCar();
                    SendNotification("guidefirstcmds_get_first_car");
                }
                else
                    PlayEndTalk();
            }
        }

        /// <summary>
        ///     开始播放结束的对话
        /// </summary>
        private void PlayEndTalk()
        {
            // Hides the widget and lifts the platform with a voice clip; CheckFinish is passed as
            // the callback.
            _widget.Hide();
            _widget.LiftUpPlatform("$voice/vs6902027.ogg", CheckFinish);
        }

        private void PlayLiftUp()
        {
            _widget.Hide();
            _widget.LiftUpPlatform("$voice/vs6902027.ogg", CheckFinish);
        }

        /// <summary>
        /// Requests the car snapshot with the entity widget, the vehicle ID and false.
        /// </summary>
        private void SaveCarTex()
        {
            SendNotification("diyworkshopcmds_save_car_texture", _vehicleEntityWidget,
                _workshopProxy.CurrentDiyVehicle.uniId, false);
        }

        /// <summary>
        ///     更新车的贴花。删除之前保存的车图
        /// </summary>
        private void UpdateCarDeco()
        {
            // A new car starts with no decals, and any decoration image saved under `<uniId>.png`
            // is deleted.
            _workshopProxy.CurrentDiyVehicle.decals = new List<GameProxy.DecalInfo>(); //车身贴花数据
            TextureSaveTool.DeleteFile(AppCore.Facade.GetProxy<CarProxy>("CarProxy").CarDecorationTexSavePath,
                _workshopProxy.CurrentDiyVehicle.uniId + ".png");
        }

        /// <summary>
        /// Finishes at once if isBackToLastScene is already set. Otherwise it restarts a polling
        /// coroutine on the DIYWorkShopArea area. SaveCarTextureCmd clears that flag when a
        /// snapshot starts.
        /// </summary>
        private void CheckFinish()
        {
            if (_workshopProxy.isBackToLastScene)
            {
                FinishQuickAssemble();
                return;
            }

            var area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");
            if (_waitToFinishCor != null)
            {
                area.Coroutine.Remove(_waitToFinishCor);
                _waitToFinishCor = null;
            }

            _waitToFinishCor = area.Coroutine.Add(area, WaitToFinish());
        }

        /// <summary>
        /// Checks every 0.1 s; the do-while always waits once before the first check.
        /// </summary>
        private IEnumerator WaitToFinish()
        {
            do
            {
                yield return Coro.Wait(0.1f);
            } while (!_workshopProxy.isBackToLastScene);

            FinishQuickAssemble();
        }

        /// <summary>
        /// The guide already set the current vehicle in SelectOption, so only the normal path sets
        /// it here before the update notice and the switch to the map state.
        /// </summary>
        private void FinishQuickAssemble()
        {
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            if (!_isGuideFirst) gameProxy.SetCurrentVehicleData(_workshopProxy.CurrentDiyVehicle);
            SendNotification("appcmd_update_current_vehicle", _vehicleEntityWidget);
            gameProxy.SetGameState(GameProxy.GameSate.Map);
        }

        /// <summary>
        /// Setting `_isRemoved` stops pending async steps. The window is closed only if it was
        /// shown, the view is not destroyed and this is not the guide.
        /// </summary>
        protected override void OnRemoved()
        {
            _isRemoved = true;
            if (_isPanelShow && !Destroyed && !_isGuideFirst)
                AppCore.UI.Close(UIs.WndQuickAssembleOptions);
        }
    }
}
