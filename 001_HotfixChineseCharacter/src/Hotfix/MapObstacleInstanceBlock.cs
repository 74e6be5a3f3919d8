/*
 * Spawns obstacle prefabs at map positions, tracks which obstacle area the car is in, and runs the
 * car-and-tool animation that clears one obstacle piece. Spawning runs GenerateObstacles, then the
 * async GetObstaclePrefab load, then AddWidgetByObstacleType, and finally files the widget in
 * _allObstacleDic by position name. Three special positions are also filed in _dictionaryForProp.
 * Entering an area sets _curObstacleItemWidget. A piece's down callback checks the tool, picks a
 * target point and asks the car to move there. The later car-reach-target notice runs
 * ShowDownResult, and Check lifts the move limit once both animation flags are true. OnRegistered
 * must run before any notice, because it fetches the proxies and creates both dictionaries.
 */
using System;
using PureMVC.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// Mediator block that registers no proxies or commands of its own and reacts only to the
    /// notices returned by ListenNotices.
    /// </summary>
    public class MapObstacleInstanceBlock : BlockMediator
    {
        /// <summary>
        /// Hides the base NAME and is passed to the base constructor.
        /// </summary>
        public new const string NAME = "MapObstacleInstanceBlock";

        private LoadAssetsDataProxy _loadAssetsDataProxy;

        private ResManagerProxy _resProxy;

        private EventStatisticsProxy _eventStatisticsProxy;

        private GuideRoadProxy _guideRoadProxy;

        private CarProxy _carProxy;

        VehicleWorldSceneView _view;

        /// <summary>
        /// Obstacle whose area box the car is currently inside. It is set on the enter-area notice
        /// and cleared on exit only when args[0] is non-null, so most handlers null-check it first.
        /// </summary>
        private ObstacleItemWidget _curObstacleItemWidget;

        /// <summary>
        /// Obstacle the route guide has entered. It is set by the guider-enter notice and cleared
        /// by guider exit, by stop guide road, or after AutoResolve runs.
        /// </summary>
        private ObstacleItemWidget _curGuideEnterObstacleItemWidget;

        /// <summary>
        /// Piece passed to the last accepted down callback; ShowDownResult reads its position and
        /// hands it to DownAction.
        /// </summary>
        private SingleObstacleWidget _curSingleObstacleWidget;

        /// <summary>
        /// True for 小狗, 小鸡 and 牛. The car then stays where it is, and ShowDownResult waits through
        /// a one-second honk before setting _isCarAnimOver.
        /// </summary>
        private bool _isAnimal;

        /// <summary>
        /// Both animation flags start true. A down callback is ignored while either is false, and
        /// Check lifts the move limit only when both are true.
        /// </summary>
        private bool _isCarAnimOver = true;

        private bool _isCarToolAnimOver = true;

        /// <summary>
        /// Honk sequence from ShowDownResult; it is killed in OnRemoved so its completion callback
        /// cannot fire after removal.
        /// </summary>
        private Tween _carPlayAnimT;

        /// <summary>
        /// Distance from the car's target point to the piece. The tool action receives it as is,
        /// and DownAction receives it divided by 5.5. For 土堆 the target is 1.8 from the piece, so
        /// DownAction gets about 0.327.
        /// </summary>
        private float _dis;

        /// <summary>
        /// Trigger passed to ToolWidgetAction; each accepted down callback resets it to "on", then
        /// sets "up" for 喷泉 and "openwind" for 破纸 and 蜘蛛网.
        /// </summary>
        private string _enterTriggerName = "on";

        /// <summary>
        /// True while the chose-car window is shown; it suppresses the guide icon when the car
        /// enters an obstacle with the wrong tool.
        /// </summary>
        private bool _isChoseUIOpen;

        /// <summary>
        /// Keys 挖掘臂, 水枪 and 大炮 point to the obstacles whose position names contain A_CZF_1, A_CZF_2
        /// and C_CZF_1.
        /// </summary>
        Dictionary<string, ObstacleItemWidget> _dictionaryForProp;

        /// <summary>
        /// Every spawned obstacle keyed by posName. The value is null when the prefab failed to
        /// load.
        /// </summary>
        Dictionary<string, ObstacleItemWidget> _allObstacleDic;

        /// <summary>
        /// Set true by the up callback and false by an accepted down callback. If it is still true
        /// when ShowDownResult runs, UpAction is replayed right away, so an up that arrived while
        /// the car was moving still takes effect.
        /// </summary>
        bool _isUp;

        public MapObstacleInstanceBlock() : base(NAME)
        {
        }

        /// <summary>
        /// Returns null because this block registers nothing here; the same holds for
        /// RegisterCommandTypes.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// Each name listed here has a matching case in HandleNotices.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var listenList = new List<string>
            {
                "mapobstacleinstancecmds_spawn_map_obstacle",
                "mapobstacleinstancecmds_enter_obstacle_area",
                "mapobstacleinstancecmds_exit_obstacle_area",
                "mapobstacleinstancecmds_enter_check_box",
                "mapobstacleinstancecmds_exit_check_box",
                "mapobstacleinstancecmds_get_obstacle_relation_prop",
                "mapobstacleinstancecmds_set_expect_guide_obstacle_enable",
                "mapobstacleinstancecmds_set_expect_guide_obstacle_disable",
                "mapobstacleinstancecmds_change_obstacle_gold_to_prop",
                "movecarcmds_car_reach_target",
                "mapcmds_chose_car_wnd_show",
                "mapcmds_chose_car_wnd_closed",
                "mapobstacleinstancecmds_auto_resolve_obstacle",
                "mapobstacleinstancecmds_guider_enter_obstacle",
                "mapobstacleinstancecmds_hide_current_obstacle_guideicon",
                "mapcmds_leave_map",
                "areaunlockcmds_unlock_area",
                "areaunlockcmds_unlock_area_ready",
                "guideroadcmds_stop_guide_road",
                "guideroadcmds_guider_exit_obstacle",
                "mappropinstancecmds_find_all_props_show_ui"
            };

            return listenList;
        }

        /// <summary>
        /// The current vehicle's tool must equal the tool mapped to the obstacle type in
        /// toolResloveObstacleDic; 宝箱 is instead checked through CanOpenTreasureChest.
        /// </summary>
        bool IsRightTool(MapItemProxy.ObstacleType obstacleType)
        {
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            var mapItemProxy = AppCore.Facade.GetProxy<MapItemProxy>("MapItemProxy");
            if (obstacleType == MapItemProxy.ObstacleType.宝箱)
            {
                return mapItemProxy.CanOpenTreasureChest(gameProxy.CurVehicleData.tool);
            }

            return mapItemProxy.toolResloveObstacleDic[obstacleType] == gameProxy.CurVehicleData.tool;
        }

        /// <summary>
        /// Arguments are positional and cast directly per notice, so a notice sent with a different
        /// argument layout throws InvalidCastException.
        /// </summary>
        public override void HandleNotices(string name, params object[] args)
        {
            switch (name)
            {
                case "mapobstacleinstancecmds_spawn_map_obstacle":
                {
                    // GenerateObstacles is async void, so this case returns before the prefab has
                    // loaded and before the widget appears in the dictionaries.
                    var posWidget = (ElementWidget) args[0];
                    var posData = (MapItemProxy.PosData) args[1];

                    GenerateObstacles(posWidget, posData);
                    break;
                }

                case "mapobstacleinstancecmds_enter_obstacle_area": //确定进入障碍的碰撞体区域（地图初始化后便会有）
                {
                    // Marks the car as inside an obstacle on CarProxy; the exit case clears it.
                    _carProxy.isInObstacle = true;
                    var itemWidget = (ObstacleItemWidget) args[0];
                    _curObstacleItemWidget = itemWidget;
                    _curObstacleItemWidget.EnterAreaBox(Camera.main);
                    _isCarToolAnimOver = true;
                    var result = IsRightTool(itemWidget.ObstacleType);
                    // Statistics key is the grandparent name, a dash and the obstacle name, with
                    // Unity's "(Clone)" suffix stripped. For example, "Road1" and "Stone(Clone)"
                    // give "Road1-Stone".
                    var allRoad = _curObstacleItemWidget.transform.parent.parent.name + "-" +
                                  _curObstacleItemWidget.transform.name;
                    allRoad = allRoad.Replace("(Clone)", "");
                    // The second argument is true when the tool is wrong.
                    _eventStatisticsProxy.SendCollectEnterObstacle(allRoad, !result);
                    if (result)
                    {
                        AppCore.Facade.SendNotification("camerascmds_disable_prop_cam");
                        itemWidget.HideGuideIcon(true, _view.MainCamera.transform.position);
                        SendNotification("mapcmds_hide_change_car_btn");
                        SendNotification("appcmd_cancel_shielding_all_operation");
                        SendNotification("mapcmds_hide_map_menu_guide_btn");
                        // With the right tool, 喷泉, 蜘蛛网 and 破纸 stop here, so they send no camera
                        // enter notice; the other types do.
                        if (itemWidget.ObstacleType == MapItemProxy.ObstacleType.喷泉 ||
                            itemWidget.ObstacleType == MapItemProxy.ObstacleType.蜘蛛网 ||
                            itemWidget.ObstacleType == MapItemProxy.ObstacleType.破纸)
                        {
                            break;
                        }
                        else if (itemWidget.ObstacleType == MapItemProxy.ObstacleType.火苗)
                        {
                            // True when the obstacle's x is greater than the car's; it goes with
                            // the obstacle transform to the camera notice.
                            var isCarOnRight = itemWidget.transform.position.x > _view.Car.transform.position.x;
                            AppCore.Facade.SendNotification(
                                "camerascmds_enter_obstacle", itemWidget.transform, isCarOnRight);
                        }
                        else
                        {
                            AppCore.Facade.SendNotification("camerascmds_enter_obstacle");
                        }
                    }
                    else
                    {
                        // Wrong tool: the guide icon is shown unless the chose-car window is open,
                        // and the prop camera is enabled.
                        if (!_isChoseUIOpen)
                            itemWidget.ShowGuideIcon(_view.MainCamera.transform.position);

                        SendNotification("camerascmds_enable_prop_cam");
                    }

                    break;
                }

                case "mapobstacleinstancecmds_exit_obstacle_area": //离开道具碰撞体区域
                {
                    _carProxy.isInObstacle = false;
                    // Exit statistics are sent only if an obstacle was current; the camera and
                    // button notices below are sent either way.
                    if (_curObstacleItemWidget != null)
                    {
                        var allRoad = _curObstacleItemWidget.transform.parent.parent.name + "-" +
                                      _curObstacleItemWidget.transform.name;
                        allRoad = allRoad.Replace("(Clone)", "");
                        _eventStatisticsProxy.SendCollectExitObstacle(allRoad);
                    }

                    SendNotification("camerascmds_exit_obstacle");
                    SendNotification("mapcmds_show_change_car_btn");
                    SendNotification("mapcmds_show_map_menu_guide_btn");
                    SendNotification("camerascmds_disable_prop_cam");
                    // args[0] is the obstacle, args[1] says whether to remove it now, and args[2]
                    // is its posName key. A null obstacle stops after the notices and leaves
                    // _curObstacleItemWidget set.
                    var isRightObstacle = (ObstacleItemWidget) args[0];
                    var isPutawayImmedialtely = (bool) args[1];
                    if (isRightObstacle == null)
                    {
                        break;
                    }

                    _curObstacleItemWidget = null;
                    // Immediate removal drops the obstacle from _allObstacleDic, removes the
                    // widget, stops the tool and lifts the move limit. Otherwise the tool is
                    // stopped and the obstacle only leaves its area box.
                    if (isPutawayImmedialtely)
                    {
                        _allObstacleDic.Remove(args[2] as string);
                        RemoveWidget(isRightObstacle);
                        _view.CarWidget.StopToolWidgetAction();
                        AppCore.Facade.SendNotification("appcmd_cancel_shielding_all_operation");
                        SendNotification("vehicleworldcmds_car_move_limit", true);
                    }
                    else
                    {
                        _view.CarWidget.StopToolWidgetAction();
                        isRightObstacle.ExitAreaBox();
                    }

                    break;
                }

                case "mapobstacleinstancecmds_get_obstacle_relation_prop":
                {
                    // Names are matched by substring, in the order 挖掘臂, 水枪, 大炮, so a name
                    // containing several keywords hits only the first. The indexer needs the key
                    // to have been added by GenerateObstacles.
                    var propNames = (List<String>) args[0];
                    for (int i = 0; i < propNames.Count; i++)
                    {
                        if (propNames[i].Contains("挖掘臂"))
                        {
                            _dictionaryForProp["挖掘臂"].SetConstGuideIcon();
                        }
                        else if (propNames[i].Contains("水枪"))
                        {
                            _dictionaryForProp["水枪"].SetConstGuideIcon();
                            // Only the 水枪 match also saves the learned state to the guide road
                            // proxy.
                            _guideRoadProxy.SaveLearnedToGuideRoad();
                        }
                        else if (propNames[i].Contains("大炮"))
                        {
                            _dictionaryForProp["大炮"].SetConstGuideIcon();
                        }
                    }
                    break;
                }

                case "mapobstacleinstancecmds_set_expect_guide_obstacle_enable":
                {
                    // The nav mesh update notice is sent before the obstacles are re-enabled.
                    SendNotification("mapcmds_update_nav_mesh");
                    SetObstacleEnable(true);
                }
                    break;

                case "mapobstacleinstancecmds_set_expect_guide_obstacle_disable":
                {
                    SetObstacleEnable(false);
                }
                    break;

                case "movecarcmds_car_reach_target":
                {
                    // Reached after the move requested by OnSingleObstacleDownCallBack finishes.
                    ShowDownResult();
                }

                    break;

                case "mapcmds_chose_car_wnd_show":
                {
                    _isChoseUIOpen = true;
                    if (_curObstacleItemWidget == null)
                    {
                        break;
                    }

                    // Opening the window hides the icon and calls RemoveDel; closing it calls
                    // AddDel. The same pair is used for leaving the map, area unlock and the
                    // find-all-props UI.
                    _curObstacleItemWidget.HideGuideIcon(false, _view.MainCamera.transform.position);
                    _curObstacleItemWidget.RemoveDel();
                    break;
                }

                case "mapcmds_chose_car_wnd_closed":
                {
                    _isChoseUIOpen = false;
                    if (_curObstacleItemWidget == null)
                    {
                        break;
                    }

                    _curObstacleItemWidget.AddDel();
                    // Re-evaluates the tool against the current vehicle data and sends the enter
                    // statistic again. The guide icon is shown only when the tool is wrong.
                    var result = IsRightTool(_curObstacleItemWidget.ObstacleType);
                    var allRoad = _curObstacleItemWidget.transform.parent.parent.name + "-" +
                                  _curObstacleItemWidget.transform.name;
                    allRoad = allRoad.Replace("(Clone)", "");
                    _eventStatisticsProxy.SendCollectEnterObstacle(allRoad, !result);
                    if (IsRightTool(_curObstacleItemWidget.ObstacleType))
                    {
                        break;
                    }

                    _curObstacleItemWidget.ShowGuideIcon(_view.MainCamera.transform.position);
                    break;
                }

                case "mapobstacleinstancecmds_change_obstacle_gold_to_prop":
                {
                    // If the obstacle for this posName exists, its widget generates the prop.
                    // Otherwise the data is forwarded as a prop-reward update notice, which also
                    // covers an obstacle whose prefab is still loading.
                    var widget = args[0] as ElementWidget;
                    var posData = args[1] as MapItemProxy.PosData;
                    if (_allObstacleDic.ContainsKey(posData.posName))
                    {
                        _allObstacleDic[posData.posName].GenerateObstacleProp(widget, posData);
                    }
                    else
                    {
                        SendNotification("mapitemelementcmds_update_prop_reward_obstacle", posData);
                    }
                }

                    break;

                case "mapobstacleinstancecmds_auto_resolve_obstacle":
                {
                    // Only the guide-entered obstacle is auto-resolved, and it is cleared
                    // afterwards, so a repeated notice does nothing.
                    if (_curGuideEnterObstacleItemWidget != null)
                    {
                        _curGuideEnterObstacleItemWidget.AutoResolve();
                        _curGuideEnterObstacleItemWidget = null;
                    }
                }

                    break;

                case "mapobstacleinstancecmds_guider_enter_obstacle":
                {
                    _curGuideEnterObstacleItemWidget = args[0] as ObstacleItemWidget;
                }

                    break;

                case "guideroadcmds_guider_exit_obstacle":
                {
                    _curGuideEnterObstacleItemWidget = null;
                }

                    break;

                case "guideroadcmds_stop_guide_road":
                {
                    _curGuideEnterObstacleItemWidget = null;
                }
                    break;

                case "mapobstacleinstancecmds_hide_current_obstacle_guideicon":
                {
                    _curObstacleItemWidget?.HideGuideIcon();
                }

                    break;

                case "mapcmds_leave_map":
                {
                    _curObstacleItemWidget?.RemoveDel();
                }

                    break;

                case "areaunlockcmds_unlock_area":
                {
                    _curObstacleItemWidget?.RemoveDel();
                }

                    break;

                case "areaunlockcmds_unlock_area_ready":
                {
                    _curObstacleItemWidget?.AddDel();
                }

                    break;
                case "mappropinstancecmds_find_all_props_show_ui":
                {
                    // args[0] true calls RemoveDel on the current obstacle, and false calls
                    // AddDel.
                    if ((bool) args[0])
                    {
                        _curObstacleItemWidget?.RemoveDel();
                    }
                    else
                    {
                        _curObstacleItemWidget?.AddDel();
                    }
                }
                    break;
            }
        }

        /// <summary>
        /// Iterates over a snapshot of the keys. Positions containing the three prop keys are
        /// skipped, so they keep their active state. The null checks use Unity's equality, so
        /// destroyed objects count as null.
        /// </summary>
        void SetObstacleEnable(bool isEnable)
        {
            var keys = _allObstacleDic.Keys.ToList();
            for (int i = 0; i < keys.Count; i++)
            {
                if (keys[i].Contains("A_CZF_1") || keys[i].Contains("A_CZF_2") || keys[i].Contains("C_CZF_1"))
                {
                    continue;
                }
                
                if (_allObstacleDic.ContainsKey(keys[i]) && _allObstacleDic[keys[i]] != null && _allObstacleDic[keys[i]].gameObject != null)
                {
                    _allObstacleDic[keys[i]].gameObject.SetActive(isEnable);
                }
                
            }
        }

        /// <summary>
        /// Adds the widget component that matches the obstacle type to the instantiated transform;
        /// a type with no case returns null.
        /// </summary>
        ObstacleItemWidget AddWidgetByObstacleType(MapItemProxy.ObstacleType type, Transform trans)
        {
            ObstacleItemWidget widget = null;
            switch (type)
            {
                case MapItemProxy.ObstacleType.喷泉:
                {
                    widget = AddWidget<FountainWidget>(trans);
                }
                    break;

                case MapItemProxy.ObstacleType.土堆:
                {
                    widget = AddWidget<MimamoundWidget>(trans);
                }
                    break;

                case MapItemProxy.ObstacleType.垃圾堆:
                {
                    widget = AddWidget<GarbageWidget>(trans);
                }
                    break;

                case MapItemProxy.ObstacleType.小狗:
                {
                    widget = AddWidget<DogWidget>(trans);
                }
                    break;

                case MapItemProxy.ObstacleType.小鸡:
                {
                    widget = AddWidget<ChickenWidget>(trans);
                }
                    break;

                case MapItemProxy.ObstacleType.木箱:
                {
                    widget = AddWidget<WoodenBoxWidget>(trans);
                }
                    break;

                case MapItemProxy.ObstacleType.火苗:
                {
                    widget = AddWidget<CampFireWidget>(trans);
                }
                    break;

                case MapItemProxy.ObstacleType.牛:
                {
                    widget = AddWidget<CattleWidget>(trans);
                }
                    break;

                case MapItemProxy.ObstacleType.石块:
                {
                    widget = AddWidget<StoneWidget>(trans);
                }
                    break;

                case MapItemProxy.ObstacleType.破纸:
                {
                    widget = AddWidget<PaperWidget>(trans);
                }
                    break;

                case MapItemProxy.ObstacleType.蜘蛛网:
                {
                    widget = AddWidget<SpiderWebWidget>(trans);
                }
                    break;

                case MapItemProxy.ObstacleType.宝箱:
                {
                    widget = AddWidget<TreasureChestWidget>(trans);
                }
                    break;
            }

            return widget;
        }

        /// <summary>
        /// 创建障碍物
        /// </summary>
        private async void GenerateObstacles(ElementWidget posWidget, MapItemProxy.PosData posData)
        {
            ObstacleItemWidget obstacleWidget = null;
            // A non-empty bindingModle asks for the bound model before the prefab load starts.
            if (!String.IsNullOrEmpty(posData.bindingModle))
            {
                SendNotification("mapcmds_find_bind_model", posData.posName, posData.bindingModle);
            }

            // Names containing "CZ", which includes the A_CZF_1, A_CZF_2 and C_CZF_1 positions,
            // only get an area name. Other positions get props or gold instead.
            if (posData.posName.Contains("CZ"))
            {
                var prefab = await GetObstaclePrefab(posData.posName, posData.obstacleName, posData.obstacleNum);
                if (prefab)
                {
                    var generatedObject = GameObject.Instantiate(prefab, posWidget.ObstacleParentTrans);
                    obstacleWidget = AddWidgetByObstacleType((MapItemProxy.ObstacleType) Enum.Parse(
                            typeof(MapItemProxy.ObstacleType),
                            posData.obstacleName),
                        generatedObject.transform);

                    obstacleWidget.SetObstacleType(posWidget.transform,
                        (MapItemProxy.ObstacleType) Enum.Parse(
                            typeof(MapItemProxy.ObstacleType),
                            posData.obstacleName),
                        posData.posName, OnSingleObstacleDownCallBack, OnSingleObstacleUpCallBack);

                    obstacleWidget.SetAreaName(posData.bindingArea);
                }
            }
            else
            {
                var prefab = await GetObstaclePrefab(posData.posName, posData.obstacleName, posData.obstacleNum);
                if (prefab)
                {
                    var generatedObject = GameObject.Instantiate(prefab, posWidget.ObstacleParentTrans);

                    obstacleWidget = AddWidgetByObstacleType((MapItemProxy.ObstacleType) Enum.Parse(
                            typeof(MapItemProxy.ObstacleType),
                            posData.obstacleName),
                        generatedObject.transform);

                    obstacleWidget.SetObstacleType(posWidget.transform,
                        (MapItemProxy.ObstacleType) Enum.Parse(
                            typeof(MapItemProxy.ObstacleType),
                            posData.obstacleName),
                        posData.posName, OnSingleObstacleDownCallBack, OnSingleObstacleUpCallBack);

                    // A non-empty prop list generates props. Otherwise gold is generated, using
                    // timeGoldPointTrans and true for 计时_1 and 计时_2, or goldPointTrans and false
                    // for the rest.
                    if (posData.propNameList != null && posData.propNameList.Count > 0)
                    {
                        obstacleWidget.GenerateObstacleProp(posWidget, posData);
                    }
                    else
                    {
                        if (posData.goldShowType == MapItemProxy.GoldShowType.计时_1 ||
                            posData.goldShowType == MapItemProxy.GoldShowType.计时_2)
                        {
                            obstacleWidget.GenerateObstacleGold(posWidget.timeGoldPointTrans, posData, true);
                        }
                        else
                        {
                            obstacleWidget.GenerateObstacleGold(posWidget.goldPointTrans, posData, false);
                        }
                    }
                }
            }

            // Dictionary.Add throws if a second spawned position contains the same substring.
            if (posData.posName.Contains("A_CZF_1"))
            {
                _dictionaryForProp.Add("挖掘臂", obstacleWidget);
            }

            if (posData.posName.Contains("A_CZF_2"))
            {
                _dictionaryForProp.Add("水枪", obstacleWidget);
            }

            if (posData.posName.Contains("C_CZF_1"))
            {
                _dictionaryForProp.Add("大炮", obstacleWidget);
            }

            // Registration happens only after the await. Add throws on a duplicate posName, and
            // null is stored here when the prefab did not load.
            _allObstacleDic.Add(posData.posName, obstacleWidget);
        }

        /// <summary>
        /// Enum.Parse throws ArgumentException for a name that is not an ObstacleType. The asset
        /// name comes from LoadAssetsDataProxy, and a null load result logs a warning and returns
        /// null.
        /// </summary>
        async Task<GameObject> GetObstaclePrefab(string posName, string obstcleName, int num)
        {
            GameObject obstaclePrefab = null;
            MapItemProxy.ObstacleType obstacleType =
                (MapItemProxy.ObstacleType) Enum.Parse(typeof(MapItemProxy.ObstacleType), obstcleName);

            var assetName = _loadAssetsDataProxy.GetObstacleAssetsName(posName, obstacleType, num);
            var result = await _resProxy.mapObstacleResManager
                .LoadAsync<GameObject>(assetName, releasePolicy: XPI.Res.ReleasePolicy.Type_B);
            if (result != null)
            {
                obstaclePrefab = result.Result;
            }
            else
            {
                XPI.Log.Warning("！！！资源：" + obstcleName + "，不存在！！！");
            }

            return obstaclePrefab;
        }

        /// <summary>
        /// The guards run in order. With no current obstacle, nothing happens. If the current
        /// obstacle is the guide-entered one while the road is being guided, nothing happens. A
        /// wrong tool calls CallAssemblyCar. If either animation is still running, nothing happens,
        /// and _isUp has already been reset by then.
        /// </summary>
        void OnSingleObstacleDownCallBack(ObstacleItemWidget itemWidget, SingleObstacleWidget obj)
        {
            if (_curObstacleItemWidget == null)
            {
                return;
            }

            if (_curObstacleItemWidget == _curGuideEnterObstacleItemWidget && _guideRoadProxy.isGuidingRoad)
            {
                return;
            }

            if (!IsRightTool(itemWidget.ObstacleType))
            {
                itemWidget.CallAssemblyCar();
                return;
            }

            _isUp = false;
            if (_isCarAnimOver == false || _isCarToolAnimOver == false)
            {
                return;
            }

            _curSingleObstacleWidget = obj;
            // The target defaults to the piece's own position; the cases below adjust it per
            // obstacle type.
            var endPos = obj.transform.position;
            var dir = Vector3.zero;
            var c = _view.Car.transform.position;

            _enterTriggerName = "on";
            _isAnimal = false;
            _isCarAnimOver = false;
            _isCarToolAnimOver = false;
            switch (_curObstacleItemWidget.ObstacleType)
            {
                case MapItemProxy.ObstacleType.喷泉:
                    var isTriggerLeft = false;
                    var fountainPos = _curObstacleItemWidget.transform.position;
                    // Half of the fountain collider's z size. For example, with a fountain at z 10
                    // and size 4, a car at z 7.5 is below 8, so isTriggerLeft is true and the
                    // camera does not rotate.
                    var fountainSizeHalf = ((BoxCollider)_curObstacleItemWidget.transform.GetComponent(typeof(BoxCollider))).bounds.size.z * 0.5f;
                    if (_view.Car.transform.position.z < fountainPos.z - fountainSizeHalf)
                    {
                        isTriggerLeft = true;
                    }

                    var isCarOnRight = obj.transform.position.x > _view.Car.transform.position.x;
                    // Only 喷泉 sends this move-limit notice before the car moves; the other types
                    // rely on ShowDownResult sending it.
                    AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
                    if (!isTriggerLeft)
                    {
                        //调摄像机俯视
                        AppCore.Facade.SendNotification("camerascmds_rotate_y_value",
                            isCarOnRight ? 18f : -18f, 0f);
                    }

                    _enterTriggerName = "up";
                    break;
                case MapItemProxy.ObstacleType.土堆:
                    // Target is 1.8 units from the piece toward the car, so _dis becomes 1.8.
                    dir = _view.Car.transform.position - obj.transform.position;
                    dir.Normalize();
                    endPos = obj.transform.position + dir * 1.8f;
                    break;
                case MapItemProxy.ObstacleType.火苗:
                    // The piece is raised to the car's height for the distance test. If the car is
                    // farther than 2.5, the target is 2.5 from the piece toward the car; a car 4
                    // away moves 1.5 closer.
                    if (Vector3.Distance(new Vector3(endPos.x, c.y, endPos.z), c) > 2.5f)
                    {
                        dir = c - endPos;
                        dir.Normalize();
                        endPos = obj.transform.position + dir * 2.5f;
                    }
                    break;
                case MapItemProxy.ObstacleType.小狗:
                    _isAnimal = true;
                    break;
                case MapItemProxy.ObstacleType.小鸡:
                    _isAnimal = true;
                    break;
                case MapItemProxy.ObstacleType.牛:
                    _isAnimal = true;
                    break;
                case MapItemProxy.ObstacleType.木箱:
                    // 木箱, 石块 and 宝箱 keep the car's x and z, so the car does not move in the plane,
                    // and _dis is the horizontal distance to the piece.
                    endPos = new Vector3(c.x, obj.transform.position.y, c.z);
                    break;
                case MapItemProxy.ObstacleType.石块:
                    endPos = new Vector3(c.x, obj.transform.position.y, c.z);
                    break;
                case MapItemProxy.ObstacleType.破纸:
                    // 破纸 and 蜘蛛网 target the piece itself, which makes _dis zero.
                    _enterTriggerName = "openwind";
                    endPos = obj.transform.position;
                    break;
                case MapItemProxy.ObstacleType.蜘蛛网:
                    _enterTriggerName = "openwind";
                    endPos = obj.transform.position;
                    break;
                case MapItemProxy.ObstacleType.宝箱:
                    endPos = new Vector3(c.x, obj.transform.position.y, c.z);
                    break;
            }

            // Measured before the target height is changed below.
            _dis = Vector3.Distance(endPos, obj.transform.position);

            if (_isAnimal == false)
            {
                endPos = new Vector3(endPos.x, c.y, endPos.z); //保证车在XZ平面
            }
            else
            {
                // Animals keep the car at its current position.
                endPos = c;
            }

            // The second argument is the piece position; reaching the target triggers
            // movecarcmds_car_reach_target.
            SendNotification("movecarcmds_move_car_to", endPos, obj.transform.position);
        }

        void ShowDownResult()
        {
            // With no current obstacle, only the car flag is set and nothing plays.
            if (_curObstacleItemWidget == null)
            {
                _isCarAnimOver = true;
                return;
            }
            else
            {
                if (_curObstacleItemWidget.ObstacleType == MapItemProxy.ObstacleType.火苗)
                {
                    // 火苗 recomputes _dis from where the car actually ended up, because the target
                    // may have been the piece itself.
                    _dis = Vector3.Distance(_view.CarWidget.transform.position, _curSingleObstacleWidget.transform.position);
                }
            }

            SendNotification("vehicleworldcmds_car_move_limit", false);

            if (_isAnimal)
            {
                // Animals wait one second after the honk before setting the car flag and calling
                // Check; other types set it at once.
                var honkSeq = DOTween.Sequence();
                SendNotification("movecarcmds_play_car_honk");
                honkSeq.AppendInterval(1).OnComplete(() =>
                {
                    _isCarAnimOver = true;
                    Check();
                });

                _carPlayAnimT = honkSeq;
            }
            else
            {
                _isCarAnimOver = true;
            }

            //车工具播放动画
            _view.CarWidget.ToolWidgetAction(_enterTriggerName, () =>
            {
                _isCarToolAnimOver = true;
                Check();
            }, _dis);
            //道具播放动画
            _curObstacleItemWidget.DownAction(_curSingleObstacleWidget, _view.CarWidget, _dis / 5.5f);

            // 破纸 and 蜘蛛网 send no resolve statistic.
            if (_curObstacleItemWidget.ObstacleType != MapItemProxy.ObstacleType.破纸
                && _curObstacleItemWidget.ObstacleType != MapItemProxy.ObstacleType.蜘蛛网)
            {
                var allRoad = _curObstacleItemWidget.transform.parent.parent.name + "-" +
                              _curObstacleItemWidget.transform.name;
                allRoad = allRoad.Replace("(Clone)", "");
                _eventStatisticsProxy.SendCollectResolveObstacle(allRoad);
            }

            // Replays an up that arrived during the move, using the same stop rule as
            // OnSingleObstacleUpCallBack.
            if (_isUp)
            {
                if (_curObstacleItemWidget.ObstacleType == MapItemProxy.ObstacleType.破纸
                    || _curObstacleItemWidget.ObstacleType == MapItemProxy.ObstacleType.蜘蛛网
                    || _curObstacleItemWidget.ObstacleType == MapItemProxy.ObstacleType.垃圾堆)
                {
                    _view.CarWidget.StopToolWidgetAction();
                }

                _curObstacleItemWidget.UpAction();
            }
        }

        /// <summary>
        /// Lifts the move limit only once both the car animation and the tool animation are done.
        /// </summary>
        void Check()
        {
            if (_isCarAnimOver && _isCarToolAnimOver)
            {
                SendNotification("vehicleworldcmds_car_move_limit", true);
            }
        }


        /// <summary>
        /// Sets _isUp even when no obstacle is current. For 破纸, 蜘蛛网 and 垃圾堆 the tool action is
        /// stopped before UpAction.
        /// </summary>
        void OnSingleObstacleUpCallBack(ObstacleItemWidget itemWidget, SingleObstacleWidget obj)
        {
            _isUp = true;
            if (_curObstacleItemWidget != null)
            {
                if (_curObstacleItemWidget.ObstacleType == MapItemProxy.ObstacleType.破纸
                    || _curObstacleItemWidget.ObstacleType == MapItemProxy.ObstacleType.蜘蛛网
                    || _curObstacleItemWidget.ObstacleType == MapItemProxy.ObstacleType.垃圾堆)
                {
                    _view.CarWidget.StopToolWidgetAction();
                }

                _curObstacleItemWidget.UpAction();
            }
        }


        protected override void OnRegistered()
        {
            // The view is cast with as, so it is null if ViewComponent is not a
            // VehicleWorldSceneView.
            _view = ViewComponent as VehicleWorldSceneView;
            this._loadAssetsDataProxy = AppCore.Facade.GetProxy<LoadAssetsDataProxy>("LoadAssetsDataProxy");
            this._resProxy = AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
            this._eventStatisticsProxy = AppCore.Facade.GetProxy<EventStatisticsProxy>("EventStatisticsProxy");
            this._guideRoadProxy = AppCore.Facade.GetProxy<GuideRoadProxy>("GuideRoadProxy");
            this._carProxy = AppCore.Facade.GetProxy<CarProxy>("CarProxy");
            _dictionaryForProp = new Dictionary<string, ObstacleItemWidget>();
            _allObstacleDic = new Dictionary<string, ObstacleItemWidget>();
        }

        protected override void OnRemoved()
        {
            // Only the honk tween is killed here; the tool animation is left running.
            _carPlayAnimT?.Kill();
        }
    }
}
