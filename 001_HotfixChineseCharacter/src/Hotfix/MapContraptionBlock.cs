/*
 * Turns the children of a map's contraption root into widgets and routes map notices to them. The
 * widgets are stored in the proxy's ctpNameToWidget, keyed by object name. On
 * CONTRAPTION_INSTANTIATED the proxy first loads its binding-point rows. A coroutine then walks
 * the children, adds a widget for each child whose name prefix passes the type check, and hides
 * binding contraptions while remembering them in _bindingPointCtps. A later SHOWBINDINGCTP reveals
 * one of those and gives the point widget its prop, obstacle and gold anchors. Trigger notices
 * reach a widget only for colliders whose name contains "Car", ENTER_MAP resets every widget, and
 * CAR_LANDED makes the remembered fly-house tuyere fall.
 */
using Hotfix;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;
using static Hotfix.VehicleWorld.MapContraptionProxy;
using System.Collections;
using System.Linq;
using static XPI.Res;

namespace Hotfix.VehicleWorld
{
    public class MapContraptionBlock : BlockMediator
    {
        public const string NAME = "MapContraptionBlock";
        /// <summary>
        /// Set only in OnRegistered from the facade, so any notice handled before registration
        /// would find it null.
        /// </summary>
        private MapContraptionProxy _contraptionProxy;
        /// <summary>
        /// Transforms of contraptions tied to generate points, filled by InitAreaConstraptions and
        /// searched by exact name in ShowContraption; the Contains guard keeps each transform in it
        /// once.
        /// </summary>
        private List<Transform> _bindingPointCtps = new List<Transform>();
        /// <summary>
        /// The tuyere whose name contains "CtpTuyere_A1", set in AddCtpWidget; it stays null when
        /// no such child exists, and CAR_LANDED then does nothing.
        /// </summary>
        private CtpTuyereWidget _flyHouseCtpTuyere = null;
        public MapContraptionBlock() : base(NAME)
        {
        }

        /// <summary>
        /// The MapContraptionProxy created here is the one OnRegistered later fetches by NAME.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            var proxies = new List<IProxy>();
            proxies.Add(new MapContraptionProxy());

            return proxies;
        }
        /// <summary>
        /// This block registers no commands.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }
        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add(MapCmds.CONTRAPTION_INSTANTIATED);
            notices.Add(MapContraptionCmds.SHOWBINDINGCTP);
            notices.Add(MapContraptionCmds.TRIGGER_ENTER);
            notices.Add(MapContraptionCmds.TRIGGER_EXIT);
            notices.Add(MapContraptionCmds.ADDCTPBINDINGCTP);
            notices.Add(VehicleWorldCmds.ENTER_MAP);
            notices.Add(MapCmds.CAR_LANDED);

            return notices;
        }
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case MapCmds.CONTRAPTION_INSTANTIATED:
                    // This must run before the coroutine starts, because IsBindingContraption
                    // reads the list it fills; repeated calls do not reload the table.
                    _contraptionProxy.GetBindingConstraption();

                    // args[0] is the root whose direct children are the contraption objects.
                    Transform constraptions = args[0] as Transform;
                    // The coroutine is added with this block as owner, so the children are
                    // processed over several frames rather than all at once.
                    SGlobal.CurrentScene.Coroutine.Add(this,InitAreaConstraptions(constraptions));
                    break;
                case MapContraptionCmds.SHOWBINDINGCTP:
                    ElementWidget pointWidget = args[0] as ElementWidget;
                    ShowContraption(pointWidget);
                    break;
                case MapContraptionCmds.TRIGGER_ENTER:
                    // args[0] is the contraption widget and args[1] the entering transform; only
                    // transforms whose name contains "Car", such as "Car_01", are passed on.
                    Transform enter_tf = args[1] as Transform;
                    if (enter_tf.name.Contains("Car"))
                    {
                        (args[0] as ContraptionWidget).TriggerEnterPerform(enter_tf);
                    }
                    break;
                case MapContraptionCmds.TRIGGER_EXIT:
                    Transform exit_tf = args[1] as Transform;
                    // Exit mirrors enter: the same "Car" name filter decides whether the widget
                    // hears about it.
                    if (exit_tf.name.Contains("Car"))
                    {
                        (args[0] as ContraptionWidget).TriggerExitPerform(exit_tf);
                    }
                    break;
                case MapContraptionCmds.ADDCTPBINDINGCTP:
                    // This path calls AddCtpWidget directly, without the prefix check the
                    // coroutine applies first.
                    AddCtpWidget(args[0] as Transform);
                    break;
                case VehicleWorldCmds.ENTER_MAP:
                    ResetEnterMap();
                    break;
                case MapCmds.CAR_LANDED:  
                        // The null-conditional call skips this when no "CtpTuyere_A1" child was
                        // found.
                        _flyHouseCtpTuyere?.Fall();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Each child whose prefix passes the check costs one yielded frame before its widget is
        /// added. The binding check runs for every child, and a binding name must already have a
        /// widget, or the dictionary lookup throws.
        /// </summary>
        IEnumerator InitAreaConstraptions(Transform constraptions)
        {
            for(int i = 0; i < constraptions.childCount; i++)
            {
                Transform ctp = constraptions.GetChild(i);
                // Splitting "CtpTuyere_A1" at '_' gives "CtpTuyere"; a name without '_' is checked
                // whole.
                if (Utility.IsDefinedEnumType<ConstraptionType>(ctp.name.Split('_')[0]))
                {
                    yield return null;
                    AddCtpWidget(ctp);
                }
                // Compares the full child name, for example "CtpTuyere_A1", with the
                // ConstraptionType column of the binding rows.
                if (_contraptionProxy.IsBindingContraption(ctp.name))
                {
                    // Binding contraptions start hidden until ShowContraption reveals them for a
                    // point.
                    _contraptionProxy.ctpNameToWidget[ctp.name].SetContraptionShowStatus(false);
                    if (!_bindingPointCtps.Contains(ctp))
                    {
                        _bindingPointCtps.Add(ctp);
                    }
                }
            }
        }
        //初始化Widget
        public void AddCtpWidget(Transform ctp)
        {
            // Enum.Parse throws ArgumentException when the prefix matches no ConstraptionType
            // member, so callers must pass only transforms whose names start with a valid type.
            ConstraptionType ctpType;
            ContraptionWidget ctpWidget = null;
            string ctpTypeStr = ctp.name.Split('_')[0];
            ctpType = (ConstraptionType)Enum.Parse(typeof(ConstraptionType), ctpTypeStr);
            // The parsed type picks the widget class. None, CtpBridge, CtpWaterWheel,
            // CtpRollingBridge and StepButtonElectricHouse have no case here, so ctpWidget stays
            // null and nothing is recorded for them.
            switch (ctpType)
            {
                case ConstraptionType.CtpLiftingPlatform:
                    ctpWidget = AddWidget<CtpLiftingPlatformWidget>(ctp);
                    break;
                case ConstraptionType.CtpRockerBroad:
                    ctpWidget = AddWidget<CtpRockerBroadWidget>(ctp);
                    break;
                case ConstraptionType.CtpTuyere:
                    ctpWidget = AddWidget<CtpTuyereWidget>(ctp);
                    // Contains also matches longer names such as "CtpTuyere_A12"; if several
                    // children match, the last one processed is kept and flagged as the fly house.
                    if (ctp.name.Contains("CtpTuyere_A1"))
                    {
                        _flyHouseCtpTuyere = ctpWidget as CtpTuyereWidget;
                        _flyHouseCtpTuyere.isFlyHouse = true;
                    }
                    break;
                case ConstraptionType.CtpDeformationStairs:
                    ctpWidget = AddWidget<CtpDeformationStairsWidget>(ctp);
                    break;
                case ConstraptionType.CtpHotairballoon:
                    ctpWidget = AddWidget<CtpHotairballoonWidget>(ctp);
                    break;
                case ConstraptionType.CtpCloudBridge:
                    ctpWidget = AddWidget<CtpCloudBridgeWidget>(ctp);
                    break;
                case ConstraptionType.CtpJumpPlatform:
                    ctpWidget = AddWidget<CtpJumpPlatformWidget>(ctp);
                    break;
                case ConstraptionType.StepButtonLiftPlatform:
                    ctpWidget = AddWidget<StepButtonLiftPlatformWidget>(ctp);
                    break;
                case ConstraptionType.StepButtonHideCave:
                    ctpWidget = AddWidget<StepButtonHideCaveWidget>(ctp);
                    break;
                case ConstraptionType.CtpPressurePlate:
                    ctpWidget = AddWidget<CtpPressurePlateWidget>(ctp);
                    break;
                case ConstraptionType.StepButtonLiftGate:
                    ctpWidget = AddWidget<StepButtonLiftGateWidget>(ctp);
                    break;
                case ConstraptionType.CtpJumpBoard:
                    ctpWidget = AddWidget<CtpJumpBoardWidget>(ctp);
                    break;
                case ConstraptionType.CtpFlyHouse:
                    ctpWidget = AddWidget<CtpFlyHouseWidget>(ctp);
                    break;
                case ConstraptionType.CtpWallBox:
                    ctpWidget = AddWidget<CtpWallBoxWidget>(ctp);
                    break;
                case ConstraptionType.CtpWaterfall:
                    ctpWidget = AddWidget<CtpWaterfallWidget>(ctp);
                    break;
                case ConstraptionType.CtpFloatBridge:
                    ctpWidget = AddWidget<CtpFloatBridgeWidget>(ctp);
                    break;
                case ConstraptionType.StepButtonLifeUp:
                    ctpWidget = AddWidget<StepButtonLifeUpWidget>(ctp);
                    break;
                case ConstraptionType.StepButtonDownBarriers:
                    ctpWidget = AddWidget<StepButtonDownBarriersWidget>(ctp);
                    break;
                case ConstraptionType.CtpPrick:
                    ctpWidget = AddWidget<CtpPrickWidget>(ctp);
                    break;
                case ConstraptionType.CtpFist:
                    ctpWidget = AddWidget<CtpFistWidget>(ctp);
                    break;
                case ConstraptionType.CtpMatchShape:
                    ctpWidget = AddWidget<CtpMatchShapeWidget>(ctp);
                    break;
                case ConstraptionType.StepButtonElevator:
                    ctpWidget = AddWidget<StepButtonElevatorWidget>(ctp);
                    break;
                case ConstraptionType.CtpSpringboard:
                    ctpWidget = AddWidget<CtpSpringboardWidget>(ctp);
                    break;
                case ConstraptionType.CtpPuzzle:
                    ctpWidget = AddWidget<CtpPuzzleWidget>(ctp);
                    break;
                case ConstraptionType.CtpField:
                    ctpWidget = AddWidget<CtpFieldWidget>(ctp);
                    break;
                case ConstraptionType.CtpPortal:
                    ctpWidget = AddWidget<CtpPortalWidget>(ctp);
                    break;
                case ConstraptionType.CtpFlyGold:
                    ctpWidget = AddWidget<CtpFlyGoldWidget>(ctp);
                    break;   
                case ConstraptionType.CtpCarport:
                    ctpWidget = AddWidget<CtpCarportWidget>(ctp);
                    break;
                case ConstraptionType.None:
                default:
                    break;
            }
            // Dictionary.Add throws on a name already present, so the same transform must not
            // reach this twice, for example once from the coroutine and once from
            // ADDCTPBINDINGCTP.
            if (ctpWidget != null)
            {
                _contraptionProxy.ctpNameToWidget.Add(ctp.name, ctpWidget);
            }
        }
        /// <summary>
        /// 显示一个绑定的可变建筑物
        /// </summary>
        public void ShowContraption(ElementWidget pointWidget)
        {
            // Only names recorded in _bindingPointCtps are revealed; an unknown contraptionName
            // falls through the loop and does nothing.
            string contraptionName = pointWidget.posData.contraptionName;
            for (int i = 0; i < _bindingPointCtps.Count; i++)
            {
                if (_bindingPointCtps[i].name.Equals(contraptionName))
                {
                    _contraptionProxy.ctpNameToWidget[contraptionName].SetContraptionShowStatus(true);
                    InstanceElement(pointWidget);
                    return;
                }
            }
        }
        /// <summary>
        /// Resets the contraption's widget, records the point on it, and copies the widget's prop,
        /// obstacle and gold anchors onto the point before asking the point to generate its
        /// element.
        /// </summary>
        public void InstanceElement(ElementWidget pointWidget)
        {
            string contraptionName = pointWidget.posData.contraptionName;
            ContraptionWidget widget = _contraptionProxy.ctpNameToWidget[contraptionName];
            widget.ResetConstraption();
            widget.bindingPosWidget.Add(pointWidget);

            if (widget.propParent != null)
            {
                // The prop parent is handed over only when the point lists props, so points
                // without props keep whatever parent they had.
                if (pointWidget.posData != null && pointWidget.posData.propNameList != null)
                {
                    pointWidget.PropParentTrans = widget.propParent;
                }
            }
            if (widget.obstacleParent != null)
            {
                // The obstacle parent is applied only when the point has an obstacle name.
                if (pointWidget.posData != null && !string.IsNullOrEmpty(pointWidget.posData.obstacleName))
                {
                    pointWidget.ObstacleParentTrans = widget.obstacleParent;
                }
            }
            var goldPointList = widget.goldPointList;
            // A null or empty gold list leaves the point's goldPointTrans untouched instead of
            // replacing it with nothing.
            if (goldPointList != null && goldPointList.Count > 0)
            {
                pointWidget.goldPointTrans = goldPointList;
            }
            
            // This comes last so generation sees every anchor assigned above.
            pointWidget.JudgeGenerateElement();
        }
        //回到地图重置
        public void ResetEnterMap()
        {
            // The values are copied into a list before each widget's ResetEnterMap is called; with
            // no widgets the method returns at once.
            List<ContraptionWidget> list = _contraptionProxy.ctpNameToWidget.Values.ToList();
            if (list.Count == 0)
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                list[i].ResetEnterMap();
            }
        }

        protected override void OnRegistered()
        {
            // The proxy is looked up by NAME, so it must be the one registered in RegisterProxies.
            _contraptionProxy = AppCore.Facade.GetProxy<MapContraptionProxy>(MapContraptionProxy.NAME);
        }
        protected override void OnRemoved()
        {
        }
    }
}
