/*
 * Holds the contraption type enum, the binding-point rows read from the SettingGeneratePosData
 * table, and the name-to-widget dictionary that MapContraptionBlock fills. GetBindingConstraption
 * loads the table on its first call and keeps the rows with a non-empty ConstraptionType.
 * IsBindingContraption then matches a name against those values. ctpNameToWidget is created only
 * in OnRegistered, so it is null before registration.
 */
using PureMVC.Core;
using Hotfix.Table;
using System;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;
using static Hotfix.VehicleWorld.MapItemProxy;
using System.Linq;

namespace Hotfix.VehicleWorld
{
    public class MapContraptionProxy : BaseProxy
    {
        public const string NAME = "MapContraptionProxy";

        /// <summary>
        /// Object names are parsed against these member names by their prefix before '_', so
        /// renaming a member changes which scene objects get widgets.
        /// </summary>
        public enum ConstraptionType
        {
            None,
            CtpBridge,
            CtpLiftingPlatform,
            CtpRockerBroad,
            CtpWaterWheel,
            CtpTuyere,
            CtpDeformationStairs,
            CtpHotairballoon,
            CtpCloudBridge,
            CtpRollingBridge,
            CtpJumpPlatform,
            CtpPressurePlate,
            CtpWallBox,
            CtpWaterfall,
            StepButtonLiftPlatform,
            StepButtonElectricHouse,
            StepButtonHideCave,
            StepButtonLiftGate,
            CtpJumpBoard,
            CtpFlyHouse,
            CtpFloatBridge,
            StepButtonLifeUp,
            StepButtonDownBarriers,
            CtpPrick,
            CtpFist,
            CtpMatchShape,
            StepButtonElevator,
            CtpSpringboard,
            CtpPuzzle,
            CtpField,
            CtpPortal,
            CtpFlyGold,
            CtpCarport,
        }
        /// <summary>
        /// Rows whose ConstraptionType column is non-empty; they are appended only during the first
        /// table load and never removed.
        /// </summary>
        public List<SettingGeneratePosData> bingdingPointCtpList = new List<SettingGeneratePosData>();
        /// <summary>
        /// Null until GetBindingConstraption first runs; being non-null is what stops a second
        /// load.
        /// </summary>
        public IReadOnlyList<SettingGeneratePosData> posDataTable;

        public Dictionary<string, ContraptionWidget> ctpNameToWidget;
        public MapContraptionProxy() : base(NAME) { }
        protected override void OnRegistered()
        {
            ctpNameToWidget = new Dictionary<string, ContraptionWidget>();
        }

        protected override void OnRemoved()
        {

        }
        public void GetBindingConstraption()
        {
            // Once the table is set, later calls return without touching bingdingPointCtpList, so
            // rows are never added twice.
            if (posDataTable == null)
            {
                posDataTable = Finder.All<SettingGeneratePosData>();

                for (int i = 0; i < posDataTable.Count; i++)
                {
                    if (!string.IsNullOrEmpty(posDataTable[i].ConstraptionType))
                    {
                        bingdingPointCtpList.Add(posDataTable[i]);
                    }
                }
            }

        }
        /// <summary>
        /// 是否是绑定点位的可变建筑物
        /// </summary>
        public bool IsBindingContraption(string name)
        {
            // Linear, case-sensitive exact match of the column against the full object name;
            // before the table is loaded the list is empty and this returns false.
            for(int i = 0; i < bingdingPointCtpList.Count; i++)
            {
                if (bingdingPointCtpList[i].ConstraptionType.Equals(name))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
