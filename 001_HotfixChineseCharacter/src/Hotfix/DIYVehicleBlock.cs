/*
 * Connects the DIY vehicle entity widget to workshop notices and keeps DIYWorkshopProxy's current
 * vehicle record in step with what the widget shows. Change notices for shells and wheels first
 * write the proxy, then load the part and start it blinking. Install notices stop the blink,
 * switch the part to its normal material and play an effect. Uninstall notices either clear the
 * part and load the unselected placeholder, or reload the given part without blinking. Dragging
 * the widget rotates it; the drag handler is added in OnRegistered and removed in OnRemoved with
 * the same `_data` object.
 */
using System;
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using ILRuntime.Redstone.UGUIProxies;

namespace Hotfix.VehicleWorld
{
    public class DIYVehicleBlock : BlockMediator
    {
        public const string NAME = "DIYVehicleBlock";

        private DIYVehicleEntityWidget _widget;
        private DIYWorkshopProxy _workshopProxy;
        /// <summary>
        /// Kept so that OnRemoved can unregister the exact handler object registered in
        /// OnRegistered.
        /// </summary>
        private UGUIEventHandleData _data;

        public DIYVehicleBlock() : base(NAME)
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
                "diyvehiclecmds_install_select_shell",
                "diyvehiclecmds_uninstall_select_shell",
                "diyvehiclecmds_install_select_wheel",
                "diyvehiclecmds_uninstall_select_wheel",
                "diyvehiclecmds_blink_tool",
                "diyassemblycmds_change_and_blink_shell",
                "diyassemblycmds_change_and_blink_wheel",
                "diycraftingcmds_select_vehicle_tool",
                "diydecorationcmds_save_decal_data",
                "diydecorationcmds_enter_decoration",
                "diydecorationcmds_leave_decoration",
                "diyvehiclecmds_judge_show_step_btn",
                "diyvehiclecmds_fade_tool",
                "diyvehiclecmds_revert_fade_tool",
                "diyworkshopcmds_diy_back"
            };
        }

        /// <summary>
        /// change_and_blink_shell carries the prop type and a boxed shell index. blink_tool carries
        /// a bool: true starts blinking, false stops it. Leaving decoration and going back both
        /// stop auto-rotation.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "diyassemblycmds_change_and_blink_shell":
                    ChangeAndBlinkShell((MapItemProxy.AllPropType)args[0], args[1]);
                    break;
                case "diyvehiclecmds_install_select_shell":
                    InstallSelectShell((MapItemProxy.AllPropType)args[0]);
                    break;
                case "diyvehiclecmds_uninstall_select_shell":
                    UnInstallSelectShell(args);
                    break;
                case "diyassemblycmds_change_and_blink_wheel":
                    ChangeAndBlinkWheel((LoadAssetsDataProxy.WheelType)args[0]);
                    break;
                case "diyvehiclecmds_install_select_wheel":
                    InstallSelectWheel();
                    break;
                case "diyvehiclecmds_uninstall_select_wheel":
                    UnInstallSelectWheel((LoadAssetsDataProxy.WheelType)args[0]);
                    break;
                case "diyvehiclecmds_blink_tool":
                    if ((bool)args[0])
                        BlinkTool();
                    else
                        StopBlinkTool();
                    break;
                case "diycraftingcmds_select_vehicle_tool":
                    ChangeTool((LoadAssetsDataProxy.ToolType)args[0]);
                    break;
                case "diydecorationcmds_save_decal_data":
                    SaveDecalData(args[0] as List<GameProxy.DecalInfo>);
                    break;
                case "diydecorationcmds_enter_decoration":
                    _widget.AutoRotate();
                    break;
                case "diydecorationcmds_leave_decoration":
                case "diyworkshopcmds_diy_back":
                    _widget.StopAutoRotate();
                    break;
                case "diyvehiclecmds_judge_show_step_btn":
                    IsShowStepBtn();
                    break;
                case "diyvehiclecmds_fade_tool":
                    _widget.FadeTool();
                    break;
                case "diyvehiclecmds_revert_fade_tool":
                    _widget.RevertFadeTool();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _widget = ViewComponent as DIYVehicleEntityWidget;
            _workshopProxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>("DIYWorkshopProxy");
            // Only drag events are handled, each routed to RotateVehicle.
            _data = new UGUIEventHandleData(UGUIEventName.Drag, RotateVehicle);
            _widget.gameObject.HandleUGUIEvent(_data);
        }


        protected override void OnRemoved()
        {
            _widget.gameObject.UnHandleUGUIEvent(_data);
        }

        /// <summary>
        /// Only the horizontal pointer delta is used, so the vehicle turns around a single axis.
        /// </summary>
        private void RotateVehicle(PointerEventData eventData)
        {
            _widget.RotateVehicle(eventData.delta.x);
        }

        /// <summary>
        /// The proxy is updated before the await, so the record already holds the new index while
        /// the model loads. The blink starts only after loading completes, and also for prop types
        /// that load nothing.
        /// </summary>
        private async void ChangeAndBlinkShell(MapItemProxy.AllPropType shellType, object shellIndex)
        {
            _workshopProxy.SetDIYVehicleShell((int)shellIndex);
            switch (shellType)
            {
                case MapItemProxy.AllPropType.小汽车车壳:
                    await _widget.LoadCarShell((LoadAssetsDataProxy.CarShellType)shellIndex, true,false);
                    break;
                case MapItemProxy.AllPropType.卡车车壳:
                    // Only truck shells record a holding index; install and uninstall both reset
                    // it to -1.
                    _widget.holdingShellIndex = (int)shellIndex;
                    await _widget.LoadTruckShell((LoadAssetsDataProxy.TruckShellType)shellIndex, true,false);
                    break;
            }

            BlinkShell();
        }

        /// <summary>
        /// Any shell type other than the car shell makes the vehicle a truck, and that type is
        /// written to both the widget and the proxy.
        /// </summary>
        private void InstallSelectShell(MapItemProxy.AllPropType shellType)
        {
            _workshopProxy.SetDIYInstalledShellType(shellType);
            _widget.StopBlinkShell();
            _widget.ChangeShellNormalMat(true);
            _widget.PlayShellChangedEffect();
            _widget.vehicleType = shellType == MapItemProxy.AllPropType.小汽车车壳
                ? LoadAssetsDataProxy.VehicleType.小汽车
                : LoadAssetsDataProxy.VehicleType.卡车;
            _workshopProxy.SetDIYVehicleType(_widget.vehicleType);
            _widget.holdingShellIndex = -1;
        }

        /// <summary>
        /// Takes the vehicle type from the stored shell type, keeping the proxy's type for other
        /// shells. args[0] == -1 clears the shell and loads the unselected placeholder; any other
        /// value reloads that shell.
        /// </summary>
        private async void UnInstallSelectShell(object[] args)
        {
            _widget.StopBlinkShell();

            var vehicleType = _workshopProxy.CurrentDiyVehicle.type;
            MapItemProxy.AllPropType shellType = _workshopProxy.CurrentDiyVehicle.shellType;
            switch (shellType)
            {
                case MapItemProxy.AllPropType.小汽车车壳:
                    vehicleType = LoadAssetsDataProxy.VehicleType.小汽车;
                    break;
                case MapItemProxy.AllPropType.卡车车壳:
                    vehicleType = LoadAssetsDataProxy.VehicleType.卡车;
                    break;
            }

            if ((int)args[0] == -1)
            {
                _workshopProxy.SetDIYVehicleShell(-1);
                await _widget.LoadUnselectedShell(vehicleType);
            }
            else
            {
                // RecoverShell is async void and not awaited, so the holding index is reset before
                // that reload finishes.
                RecoverShell(shellType, args[0]);
            }

            _widget.holdingShellIndex = -1;
        }

        /// <summary>
        /// Reloads a shell with the blink flag false, and writes the index to the proxy first.
        /// </summary>
        private async void RecoverShell(MapItemProxy.AllPropType shellType, object shellIndex)
        {
            _workshopProxy.SetDIYVehicleShell((int)shellIndex);
            switch (shellType)
            {
                case MapItemProxy.AllPropType.小汽车车壳:
                    await _widget.LoadCarShell((LoadAssetsDataProxy.CarShellType)shellIndex, false,false);
                    break;
                case MapItemProxy.AllPropType.卡车车壳:
                    await _widget.LoadTruckShell((LoadAssetsDataProxy.TruckShellType)shellIndex, false,false);
                    break;
            }
        }

        /// <summary>
        /// The proxy gets the wheel before the load; the blink starts after the load.
        /// </summary>
        private async void ChangeAndBlinkWheel(LoadAssetsDataProxy.WheelType wheelType)
        {
            _workshopProxy.SetDIYVehicleWheel(wheelType);
            await _widget.LoadWheel(wheelType, true,false);
            BlinkWheel();
        }

        private void InstallSelectWheel()
        {
            _widget.StopBlinkWheel();
            _widget.ChangeWheelNormalMat(true);
            _widget.PlayWheelChangeEffect();
        }

        /// <summary>
        /// WheelType.None clears the wheel and loads the placeholder for the current vehicle type;
        /// any other type reinstalls that wheel.
        /// </summary>
        private async void UnInstallSelectWheel(LoadAssetsDataProxy.WheelType type)
        {
            _widget.StopBlinkWheel();
            if (type == LoadAssetsDataProxy.WheelType.None)
            {
                _workshopProxy.SetDIYVehicleWheel(LoadAssetsDataProxy.WheelType.None);
                await _widget.LoadUnselectedWheel(_workshopProxy.CurrentDiyVehicle.type);
            }
            else
            {
                InstallWheel(type);
            }
        }

        /// <summary>
        /// Unlike ChangeAndBlinkWheel, this passes false and true to LoadWheel.
        /// </summary>
        private async void InstallWheel(LoadAssetsDataProxy.WheelType wheelType)
        {
            _workshopProxy.SetDIYVehicleWheel(wheelType);
            await _widget.LoadWheel(wheelType, false,true);
        }

        /// <summary>
        /// Sends the confirm-button notice only when assembly is over. Example: an unloaded vehicle
        /// whose guide flag is not yet saved gets the extra true argument once, and the flag is
        /// then persisted so later calls send only true.
        /// </summary>
        private void IsShowStepBtn()
        {
            var over = _widget.IsAssemblyVehicleOver();
            if (over)
            {
                var issGuide = _widget.isLoaded ? false : !SaveDataProxy.GetCompleteClickNextStepGuide();
                if (issGuide)
                {
                    SaveDataProxy.SetCompleteClickNextStepGuide(true);
                    SendNotification("diyworkshopcmds_show_confirm_btn", true, true);
                }
                else
                {
                    SendNotification("diyworkshopcmds_show_confirm_btn", true);
                }
            }
        }

        private async void ChangeTool(LoadAssetsDataProxy.ToolType toolType)
        {
            _workshopProxy.SetDIYVehicleTool(toolType);
            await _widget.LoadTool(toolType);
        }

        private void SaveDecalData(List<GameProxy.DecalInfo> data)
        {
            _workshopProxy.SaveDecalData(data);
        }

        private void BlinkShell()
        {
            _widget.BlinkShell();
        }

        private void BlinkWheel()
        {
            _widget.BlinkWheel();
        }

        private void BlinkTool()
        {
            _widget.BlinkTool();
        }

        private void StopBlinkTool()
        {
            _widget.StopBlinkTool();
        }
    }
}
