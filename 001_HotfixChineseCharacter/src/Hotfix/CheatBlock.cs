/*
 * Builds a debug cheat menu for the vehicle world. When the mediator is registered it looks up
 * four named cheat groups and fills them with buttons, and when it is removed it clears those
 * groups again. Each button calls a handler here that does one of three things: changes save data
 * through SaveDataProxy, sends a facade notification for a command to act on, or writes a tuning
 * field on a proxy such as CarProxy or GuideRoadProxy. The mediator registers no proxies or
 * commands and listens to no notices, so it only acts when a button is pressed.
 */
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using static XPI.Cheat;


namespace Hotfix.VehicleWorld
{
    public class CheatBlock : BlockMediator
    {
        public new const string NAME = "CheatBlock";

        /// <summary>
        /// Save proxy fetched under the key "SaveProxy". Only the handlers that call instance
        /// methods use it; the others call static SaveDataProxy members. It is set in OnRegistered,
        /// before any button exists.
        /// </summary>
        private SaveDataProxy _saveDataProxy;

        /// <summary>
        /// Handles to the four cheat groups. They stay null until OnRegistered, so OnRemoved and
        /// AddDIYCheat both depend on registration having run first.
        /// </summary>
        private ICheatGroup _diyCheat;
        private ICheatGroup _mapCheat;
        private ICheatGroup _gameCheat;
        private ICheatGroup _guideChangeCarCheat;

        public CheatBlock() : base(NAME)
        {
        }

        /// <summary>
        /// Returning null from this hook and the next two means the block brings no proxies,
        /// commands or notice subscriptions of its own.
        /// </summary>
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
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        protected override void OnRegistered()
        {
            _saveDataProxy = AppCore.Facade.GetProxy<SaveDataProxy>("SaveProxy");

            // All four handles are assigned before AddDIYCheat runs, because that method adds
            // entries to every group, not only the DIY one.
            _diyCheat = Cheat.GetGroup("DIY");
            _mapCheat = Cheat.GetGroup("Map");
            _gameCheat = Cheat.GetGroup("Game");
            _guideChangeCarCheat = Cheat.GetGroup("Guide Change Car");

            AddDIYCheat();
        }

        protected override void OnRemoved()
        {
            // Empties each group that AddDIYCheat filled at registration.
            _diyCheat.Clear();
            _mapCheat.Clear();
            _gameCheat.Clear();
            _guideChangeCarCheat.Clear();
        }

        private void AddDIYCheat()
        {
            // Each entry pairs a label with a handler. The bracketed number is part of the shown
            // text and is not read anywhere in this code.
            _diyCheat.AddCheat(Cheat.Entry.Button("[1] 进入车库", EnterGarage));
            _diyCheat.AddCheat(Cheat.Entry.Button("[2] 进入DIY", EnterDIY));
            _diyCheat.AddCheat(Cheat.Entry.Button("[3] 上一个DIY步骤", LastDIYArea));
            _diyCheat.AddCheat(Cheat.Entry.Button("[4] 下一个DIY步骤", NextDIYArea));
            _diyCheat.AddCheat(Cheat.Entry.Button("[5] 重置组装区引导解锁", ResetGuideAssably));
            _diyCheat.AddCheat(Cheat.Entry.Button("[6] 重置车型解锁", ResetUnlockVehicle));
            _diyCheat.AddCheat(Cheat.Entry.Button("[7] 增加10金币", Add10Coins));
            _diyCheat.AddCheat(Cheat.Entry.Button("[8] 足够金币", AddEnough10Coins));
            _diyCheat.AddCheat(Cheat.Entry.Button("[9] 清空金币", ClearCoins));

            _mapCheat.AddCheat(Cheat.Entry.Button("[1] 重置所有道具解锁", ResetAllPropUnlock));
            // Button [2] passes true to UnlockAllProp through UnlockGameUseAllProp, while button
            // [3] makes the parameterless call.
            _mapCheat.AddCheat(Cheat.Entry.Button("[2] 解锁所有道具[本次版本]", UnlockGameUseAllProp));
            _mapCheat.AddCheat(Cheat.Entry.Button("[3] 解锁所有道具", UnlockAllProp));
            _mapCheat.AddCheat(Cheat.Entry.Button("[4] 解锁非金币道具", UnlockNotCoinProp));
            _mapCheat.AddCheat(Cheat.Entry.Button("[5] 解锁所有工具", UnlockAllTools));
            _mapCheat.AddCheat(Cheat.Entry.Button("[5] 重置所有工具解锁", ResetAllTools));
            _mapCheat.AddCheat(Cheat.Entry.Button("[6] 重置所有地块", ResetAllArea));
            _mapCheat.AddCheat(Cheat.Entry.Button("[7] 解锁所有地块", UnlockAllArea));
            _mapCheat.AddCheat(Cheat.Entry.Button("[8] 重置完成首次障碍引导", ResetCompleteGuideObstacle));
            // The values 121 and 3 are written unchanged to GuideRoadProxy.coolingTime by
            // SetGuideCoolingTime.
            _mapCheat.AddCheat(Cheat.Entry.Button("[9] 设置引导倒计时正常", () => { SetGuideCoolingTime(121); }));
            _mapCheat.AddCheat(Cheat.Entry.Button("[10] 设置引导倒计时3秒", () => { SetGuideCoolingTime(3); }));

            // These two buttons move CarProxy.updateNavMeshInterval up or down by 0.1 per press,
            // and SetUpdateNavMeshIntervalTime keeps it from dropping below zero.
            _mapCheat.AddCheat(Cheat.Entry.Button("[11] 延长异步烘焙等待时间0.1",
                () => { SetUpdateNavMeshIntervalTime(0.1f); }));

            _mapCheat.AddCheat(Cheat.Entry.Button("[12] 缩短异步烘焙等待时间0.1",
                () => { SetUpdateNavMeshIntervalTime(-0.1f); }));

            _mapCheat.AddCheat(Cheat.Entry.Button("[13] 开启同时烘焙测试", () => { SetUpdateNavMeshTest(true); }));
            _mapCheat.AddCheat(Cheat.Entry.Button("[14] 关闭同时烘焙测试", () => { SetUpdateNavMeshTest(false); }));

            _mapCheat.AddCheat(Cheat.Entry.Button("[15] 开启同时烘焙崩溃测试",
                () => { SetUpdateNavMeshCrashTest(true); }));

            _mapCheat.AddCheat(Cheat.Entry.Button("[16] 关闭同时烘焙崩溃测试",
                () => { SetUpdateNavMeshCrashTest(false); }));

            _gameCheat.AddCheat(Cheat.Entry.Button("[1] 清除车数据", ClearVehicleData));
            _gameCheat.AddCheat(Cheat.Entry.Button("[2] 清除所有数据", ClearAllData));
            _gameCheat.AddCheat(Cheat.Entry.Button("[3] 复制10辆车数据", CopyCarDatas));
            // These buttons set Unity's global Time.timeScale, so they affect everything driven by
            // scaled time, not just one object.
            _gameCheat.AddCheat(Cheat.Entry.Button("[4] 正常倍速", () => { SetTimeScale(1); }));
            _gameCheat.AddCheat(Cheat.Entry.Button("[5] 2倍速", () => { SetTimeScale(2); }));
            _gameCheat.AddCheat(Cheat.Entry.Button("[6] 3倍速", () => { SetTimeScale(3); }));

            // Each guide button passes one obstacle type. GuideChangeCar maps that type to the
            // tool that clears it and chooses which guide flow to start.
            _guideChangeCarCheat.AddCheat(Cheat.Entry.Button("[1] 触发动物障碍",
                () => { GuideChangeCar(MapItemProxy.ObstacleType.小狗); }));

            _guideChangeCarCheat.AddCheat(Cheat.Entry.Button("[2] 触发土堆障碍",
                () => { GuideChangeCar(MapItemProxy.ObstacleType.土堆); }));

            _guideChangeCarCheat.AddCheat(Cheat.Entry.Button("[3] 触发火苗障碍",
                () => { GuideChangeCar(MapItemProxy.ObstacleType.火苗); }));

            _guideChangeCarCheat.AddCheat(Cheat.Entry.Button("[4] 触发喷泉障碍",
                () => { GuideChangeCar(MapItemProxy.ObstacleType.喷泉); }));

            _guideChangeCarCheat.AddCheat(Cheat.Entry.Button("[5] 触发石块障碍",
                () => { GuideChangeCar(MapItemProxy.ObstacleType.石块); }));

            _guideChangeCarCheat.AddCheat(Cheat.Entry.Button("[6] 触发木箱障碍",
                () => { GuideChangeCar(MapItemProxy.ObstacleType.木箱); }));

            _guideChangeCarCheat.AddCheat(Cheat.Entry.Button("[7] 触发垃圾堆障碍",
                () => { GuideChangeCar(MapItemProxy.ObstacleType.垃圾堆); }));

            _guideChangeCarCheat.AddCheat(Cheat.Entry.Button("[8] 触发蜘蛛网障碍",
                () => { GuideChangeCar(MapItemProxy.ObstacleType.蜘蛛网); }));

            _guideChangeCarCheat.AddCheat(Cheat.Entry.Button("[9] 触发破纸障碍",
                () => { GuideChangeCar(MapItemProxy.ObstacleType.破纸); }));
        }

        private void ClearAllData()
        {
            // Clears both the save data and the event statistics, whereas ClearVehicleData clears
            // only vehicle data.
            SaveDataProxy.ClearAllData();
            EventStatisticsProxy.ClearAllData();
        }

        private void ClearVehicleData()
        {
            SaveDataProxy.ClearVehicleData();
        }

        private void ResetGuideAssably()
        {
            // Resets the three assembly-area guide completion flags so those guide steps count as
            // not done.
            SaveDataProxy.SetCompleteInstallShellGuide(false);
            SaveDataProxy.SetCompleteInstallWheelGuide(false);
            SaveDataProxy.SetCompleteClickNextStepGuide(false);
        }

        private void EnterGarage()
        {
            Log.Info("进入车库");
            // Only sends the notification; the scene change itself is left to whatever command
            // handles this name.
            SendNotification("vehicleworldcmds_enter_garage");
        }

        private void EnterDIY()
        {
            Log.Info("进入DIY");
            SendNotification("vehicleworldcmds_enter_diy");
        }

        private void LastDIYArea()
        {
            Log.Info("上一个DIY步骤");
        }


        private void NextDIYArea()
        {
            Log.Info("下一个DIY步骤");
            SendNotification("diyworkshopcmds_change_to_next_area");
        }

        private void ResetAllPropUnlock()
        {
            Log.Info("重置所有道具解锁");
            _saveDataProxy.ResetAllPropData();
        }

        private void UnlockAllProp()
        {
            Log.Info("解锁所有道具");
            _saveDataProxy.UnlockAllProp();
        }

        private void UnlockNotCoinProp()
        {
            Log.Info("解锁所有道具");
            _saveDataProxy.UnlockNeedFindProp();
        }

        private void UnlockGameUseAllProp()
        {
            Log.Info("解锁所有道具(本次版本)");
            // Passing true selects the variant bound to button [2]; the parameterless call in
            // UnlockAllProp serves button [3].
            _saveDataProxy.UnlockAllProp(true);
        }

        private void UnlockAllTools()
        {
            Log.Info("解锁所有工具");
            // MapItemProxy is fetched on each press. Its gameUseToolType is passed to the generic
            // unlock, with ToolType as the prop category.
            var mapItemProxy = AppCore.Facade.GetProxy<MapItemProxy>("MapItemProxy");
            _saveDataProxy.UnlockAllOnePropType<LoadAssetsDataProxy.ToolType>(mapItemProxy.gameUseToolType);
        }

        private void ResetAllTools()
        {
            Log.Info("重置所有工具解锁");
            // Resets the find-all-props flag as well as every ToolType prop record.
            SaveDataProxy.SetFindAllProps(false);
            SaveDataProxy.ResetProp<LoadAssetsDataProxy.ToolType>();
        }

        private void UnlockAllArea()
        {
            Log.Info("解锁所有地块");
            _saveDataProxy.UnLockAllArea();
        }

        private void ResetAllArea()
        {
            Log.Info("重置解锁所有地块");
            _saveDataProxy.ResetAllArea();
        }

        public void ResetCompleteGuideObstacle()
        {
            Log.Info("重置完成首次障碍引导");
            SaveDataProxy.SetCompleteGuideObstacle(false);
        }

        public void ResetUnlockVehicle()
        {
            Log.Info("重置解锁车型，默认解锁车型");
            SaveDataProxy.ResetUnlockAndShowOverVehicleType();
        }

        public void Add10Coins()
        {
            Log.Info("增加10金币");
            // Coin changes go through the app-level coin command instead of writing the balance
            // directly; the false argument is passed through to that command unchanged.
            AppCore.Facade.SendNotification("appcmd_get_coin", 10, false);
        }

        public void AddEnough10Coins()
        {
            Log.Info("足够金币");
            // Requests exactly the amount that lifts the balance to 99999. For example, with 120
            // coins the request is 99999 - 120 = 99879.
            AppCore.Facade.SendNotification("appcmd_get_coin", 99999 - SaveDataProxy.Coins, false);
        }

        public void ClearCoins()
        {
            Log.Info("清空金币");
            // Asks the minus-coin command to remove the whole current balance; with 350 coins it
            // sends 350.
            AppCore.Facade.SendNotification("appcmd_minus_coin", SaveDataProxy.Coins, false);
        }

        private void ChangeCarMoveMode(int mode)
        {
            var carProxy = AppCore.Facade.GetProxy<CarProxy>("CarProxy");
            carProxy.moveCarMode = mode;

            Log.Info("切换拖车模式为 " + mode);
        }

        private void UpdateCarSpeed(float v)
        {
            var carProxy = AppCore.Facade.GetProxy<CarProxy>("CarProxy");
            carProxy.carNormalSpeed += v;

            ((VehicleWorldSceneView) ViewComponent).CarWidget.UpdateCarSpeed();

            XPI.Log.Info("------------当前车速为: " + carProxy.carNormalSpeed);
        }

        private void SetGuideCoolingTime(int t)
        {
            var grp = AppCore.Facade.GetProxy<GuideRoadProxy>("GuideRoadProxy");
            // Overwrites the guide cooldown on GuideRoadProxy. The buttons use 121 for the normal
            // setting and 3 for a short one.
            grp.coolingTime = t;
        }

        private void SetUpdateNavMeshIntervalTime(float offset)
        {
            var carProxy = AppCore.Facade.GetProxy<CarProxy>("CarProxy");
            // Adds the signed offset, then clamps at zero. For example, from 0.05 the shorten
            // button gives 0.05 - 0.1 = -0.05, which is stored as 0.
            carProxy.updateNavMeshInterval += offset;
            if (carProxy.updateNavMeshInterval < 0)
            {
                carProxy.updateNavMeshInterval = 0;
            }

            Log.Info("-------当前烘焙间隔------- " + carProxy.updateNavMeshInterval);
        }

        private void SetUpdateNavMeshTest(bool isTest)
        {
            var carProxy = AppCore.Facade.GetProxy<CarProxy>("CarProxy");
            // Only sets the flag on CarProxy; what the test does is decided wherever
            // isTestUpdateMesh is read.
            carProxy.isTestUpdateMesh = isTest;

            Log.Info("-------当前同时烘焙测试状态------- " + carProxy.isTestUpdateMesh);
        }

        private void SetUpdateNavMeshCrashTest(bool isTest)
        {
            var carProxy = AppCore.Facade.GetProxy<CarProxy>("CarProxy");
            carProxy.isTestUpdateMeshCrash = isTest;

            Log.Info("-------当前同时烘焙测试状态------- " + carProxy.isTestUpdateMeshCrash);
        }

        private void CopyCarDatas()
        {
            Log.Info("--------正在拷贝-------");
            // Runs the copy as a coroutine on the current scene, so the half-second waits between
            // copies happen across frames instead of inside this call.
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, CopyDataCor());
        }

        private System.Collections.IEnumerator CopyDataCor()
        {
            // The source is the vehicle stored under key "1" in VehicleDataDic, together with its
            // texture file named after its uniId.
            GameProxy.VehicleData data = AppCore.Facade.GetProxy<GameProxy>("GameProxy").VehicleDataDic["1"];
            string path = AppCore.Facade.GetProxy<CarProxy>("CarProxy").CarTexSavePath;

            int count = 0;
            var t2d = TextureSaveTool.LoadTexture(path, data.uniId + ".png") as Texture2D;

            // There is one 0.5 s wait after loading the texture and one after each of the 10
            // copies, so a full run spans about 5.5 s of waits.
            yield return Coro.Wait(0.5f);

            while (count < 10)
            {
                // Each copy starts from the same source data and gets a fresh ID from
                // SaveDataProxy. It is saved through the save-vehicle command, and the source
                // texture is written again under the new ID, so every copy gets its own picture
                // file.
                GameProxy.VehicleData newData = new GameProxy.VehicleData(data);
                newData.uniId = SaveDataProxy.GetNewVehicleID();
                SendNotification("appcmd_save_vehicle_data", newData, true);

                TextureSaveTool.SaveTex(t2d, path, newData.uniId + ".png");

                count++;
                yield return Coro.Wait(0.5f);
            }

            Log.Info("--------拷贝完成-------");
        }

        private void SetTimeScale(float scale)
        {
            // Sets the global scale: 1 is normal speed, while 2 and 3 make scaled time run that
            // many times faster.
            Time.timeScale = scale;
        }

        private void GuideChangeCar(MapItemProxy.ObstacleType type)
        {
            var m = AppCore.Facade.GetProxy<MapItemProxy>("MapItemProxy");
            var g = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            // Finds the tool type that resolves the chosen obstacle.
            LoadAssetsDataProxy.ToolType t = m.toolResloveObstacleDic[type];

            // Both targets are written to GameProxy before the notification is scheduled, so they
            // are already set when it fires one second later.
            g.targeteToolType = t;
            g.targetObstacleType = type;

            // If a vehicle carrying that tool already exists, the change-car guide is sent;
            // otherwise the quick-assemble guide is sent. Either way it goes out after a 1 s
            // timeout on the current scene.
            if (g.HasToolVehicle(t))
            {
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    AppCore.Facade.SendNotification("mapcmds_guide_change_car");
                }, 1f);
            }
            else
            {
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    AppCore.Facade.SendNotification("mapcmds_guide_quick_assemble");
                }, 1f);
            }

        }
    }
}
