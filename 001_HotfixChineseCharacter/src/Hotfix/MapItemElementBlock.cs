/*
 * Places gold, obstacles, reward obstacles and props on the named child points of map areas, as a
 * mediator block that reacts to scene notices. As each area arrives, every child point is
 * registered as an ElementWidget in the proxy's pointInfoDic and sorted by the type code in its
 * name. Fixed elements and one random obstacle are then collected; once the whole map has
 * instantiated, random gold, reward obstacles and props are added. Each chosen point gets its
 * PosData in a coroutine, one per frame. Paired "all" and "use" lists track which points exist and
 * which are taken; collection notices free a point and spawn a replacement elsewhere.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using DG.Tweening;
using Hotfix.Table;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// Registers a MapItemProxy and no commands; all behaviour runs through HandleNotices and the
    /// helpers below, on state kept here and in that proxy.
    /// </summary>
    public class MapItemElementBlock : BlockMediator
    {
        public const string NAME = nameof(MapItemElementBlock);
        
        /// <summary>
        /// Filled in OnRegistered; almost every notice handler reads the proxy's pointInfoDic and
        /// lists, so both fields must be set before notices arrive.
        /// </summary>
        private MapItemProxy _mapItemProxy;
        private VehicleWorldSceneView _view;

        /// <summary>
        /// Area element parents in the order their notices arrived; GetPosArea, GetSelectAreas,
        /// GetLessItemArea and AddOneNormalProp search only these.
        /// </summary>
        private List<Transform> _curAreaElementParentList = new List<Transform>();
        /// <summary>
        /// The eight "all" lists hold every registered point name, grouped by the second
        /// underscore-separated segment of the name; AddAllTypePos keeps each name at most once.
        /// </summary>
        private List<string> _propRPos = new List<string>();
        private List<string> _propFPos = new List<string>();
        private List<string> _goldRPos = new List<string>();
        private List<string> _goldFPos = new List<string>();
        private List<string> _obstacleRPos = new List<string>();
        private List<string> _obstacleFPos = new List<string>();
        private List<string> _rewardObstacleRPos = new List<string>();
        private List<string> _rewardObstacleFPos = new List<string>();

        /// <summary>
        /// The eight "use" lists mark points that already hold or are reserved for data; random
        /// pickers skip these names, AddUseTypePos fills them and RemoveUseTypePos frees them.
        /// </summary>
        private List<string> _usePropRPos = new List<string>();
        private List<string> _usePropFPos = new List<string>();
        private List<string> _useGoldRPos = new List<string>();
        private List<string> _useGoldFPos = new List<string>();
        private List<string> _useObstacleRPos = new List<string>();
        private List<string> _useObstacleFPos = new List<string>();
        private List<string> _useRewardObstacleFPos = new List<string>();
        private List<string> _useRewardObstacleRPos = new List<string>();

        /// <summary>
        /// Collects fixed data from areas announced by "mapcmds_add_area_element_data"; nothing is
        /// placed until "mapcmds_map_element_instantiated" adds random data and instances the whole
        /// list.
        /// </summary>
        private List<MapItemProxy.PosData> _curUsePosDataList = new List<MapItemProxy.PosData>();
        
        public MapItemElementBlock() : base(NAME)
        {
            
        }

        /// <summary>
        /// OnRegistered later fetches this proxy from the facade under the name "MapItemProxy".
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return new List<IProxy>() {
                new MapItemProxy(),
            };
        }

        /// <summary>
        /// Null means this block registers no command types.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// Each string here must match a case label in HandleNotices, or that notice is never
        /// handled.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>() { 
                "mapcmds_add_area_element_data",
                "mapcmds_one_area_element_instantiated",
                "mapcmds_map_element_instantiated",
                "mapcmds_update_goldelement",
                "mapitemelementcmds_update_props",
                "mapitemelementcmds_update_reward_obstacle",
                "mapitemelementcmds_update_prop_reward_obstacle",
                "mapitemelementcmds_show_perform_over",
            };
        }

        /// <summary>
        /// Each case reads its payload from args[0]; a payload of the wrong type becomes null
        /// through "as" and fails on first use with a NullReferenceException.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name){
                case "mapcmds_add_area_element_data":
                {
                    // The proxy's game parameters are reset on every such notice, before this
                    // area's points are registered.
                    _mapItemProxy.InitGameParamer();
                    var areaElementParent = args[0] as Transform;
                    _curAreaElementParentList.Add(areaElementParent);
                    var fixedElementData = GetOneAreaFixedElement(areaElementParent);
                    // Deferred: these entries are instanced only when the map-instantiated notice
                    // arrives.
                    _curUsePosDataList.AddRange(fixedElementData);
                }
                    break;
                // Handles an area that loads after the map is up: its fixed elements and any
                // appointed props that belong to it are instanced at once.
                case "mapcmds_one_area_element_instantiated":
                {
                    var areaElementParent = args[0] as Transform;
                    _curAreaElementParentList.Add(areaElementParent);
                    var fixedElementData = GetOneAreaFixedElement(areaElementParent);
                    // Both proxy calls refresh its lists, so appointPosDataList is current before
                    // the loop reads it.
                    _mapItemProxy.GetNoPriceUnlockProp();
                    _mapItemProxy.GetAppointPropData();
                    var elementPos = new List<string>();
                    for (int i = 0; i < _mapItemProxy.appointPosDataList.Count; i++)
                    {
                        var posDate = _mapItemProxy.appointPosDataList[i];
                        var areaName = GetAreaName(posDate.posName);
                        // An appointed point belongs to this area when the area's parent name ends
                        // with the point's first name segment; e.g. point "A3_DR_1" gives "A3",
                        // which matches a parent whose name ends in "A3". elementPos stops a point
                        // listed twice from being handled twice.
                        if (areaElementParent.parent.name.EndsWith((areaName))&&!elementPos.Contains(posDate.posName))
                        {
                            elementPos.Add(posDate.posName);
                            
                            // ZF points already carry obstacle data from
                            // GetRewardGoldObstacleFixed, so the prop is merged into that entry;
                            // if the point was filtered out there, no entry matches and nothing is
                            // added for it.
                            if (GetTypePosName(posDate.posName).Equals("ZF"))
                            {
                                for (int j = 0; j < fixedElementData.Count; j++)
                                {
                                    if (fixedElementData[j].posName.Equals(posDate.posName))
                                    {
                                        fixedElementData[j].SetProp(fixedElementData[j].posName, posDate.propAssetsNameList,
                                            posDate.propTypeList, posDate.propNameList, posDate.posInMapName);
                                        _mapItemProxy.propPointInfoList.Add(fixedElementData[j]);
                                    }
                                }
                            }
                            else
                            {
                                // Any other type of appointed point gets its own entry, is marked
                                // used and is recorded as a prop point.
                                fixedElementData.Add(posDate);
                                AddUseTypePos(posDate.posName);
                                _mapItemProxy.propPointInfoList.Add(posDate);
                            }
                        }
                    }
                    
                    // The coroutine yields one frame per entry, spreading widget creation across
                    // frames.
                    SGlobal.CurrentScene.Coroutine.Add(this, InstanceElement(fixedElementData));
                }
                    break;
                case "mapcmds_map_element_instantiated":
                {
                    // When all props are found, the save proxy unlocks the props that must be
                    // found before random elements are generated.
                    if (SaveDataProxy.GetFindAllProps())
                    {
                        AppCore.Facade.GetProxy<SaveDataProxy>("SaveProxy").UnlockNeedFindProp();
                    }
                    // Adds random gold, reward obstacles and props to the accumulated list, then
                    // instances every entry; points already holding data are skipped by
                    // InstanceElement.
                    GenenrateRandomElementItems(ref _curUsePosDataList);
                    if (_curUsePosDataList.Count > 0)
                    {
                        SGlobal.CurrentScene.Coroutine.Add(this, InstanceElement(_curUsePosDataList));
                    }
                }
                    break;
                //奖励更新金币
                case "mapcmds_update_goldelement":
                {
                    // args[0] is the collected point's name; if it is null nothing happens, and a
                    // name missing from pointInfoDic throws KeyNotFoundException.
                    var posName = args[0] as string;
                    var isCanGetGold = false;
                    if (posName != null)
                    {
                        // The bool from SetGetCoinNum decides whether the point is cleared and
                        // refilled; when it is false the gold stays in place.
                        isCanGetGold = _mapItemProxy.pointInfoDic[posName].SetGetCoinNum();
                    }

                    if (isCanGetGold)
                    {
                        // Clearing posData first lets the freed point accept new data later;
                        // RemoveUseTypePos below also clears it.
                        _mapItemProxy.pointInfoDic[posName].posData = null;
                        var gold = _mapItemProxy.pointInfoDic[posName].transform;
                        //重新生成
                        if (posName.Contains("QR"))
                        {
                            // Only QR points are refilled; AddOneGold gets the point's grandparent
                            // and leaves that transform out of the areas it scans.
                            AddOneGold(gold.parent.parent);
                        }
                        RemoveUseTypePos(gold);
                    }
                }
                    break;
                //奖励更新属性
                case "mapitemelementcmds_update_props":
                {
                    // args[0] is the collected prop's point; AddOneProp runs before
                    // RemoveUseTypePos, so the collected entry is still in propPointInfoList while
                    // AddOneProp counts, which is why it subtracts one.
                    var poolTransform = args[0] as Transform;
                    AddOneProp(poolTransform.parent.parent);
                    RemoveUseTypePos(poolTransform);
                }
                    break;
                //奖励更新奖励障碍物
                case "mapitemelementcmds_update_reward_obstacle":
                {
                    // The new reward obstacle is chosen while the collected point is still in the
                    // use list, so the same point cannot be picked again at once.
                    var poolTransform = args[0] as Transform;
                    AddOneRewardObstacle(poolTransform);
                    RemoveUseTypePos(poolTransform);
                }
                    break;
                case "mapitemelementcmds_update_prop_reward_obstacle":
                {
                    // args[0] is the prop PosData to reuse; its posName must be a key in
                    // pointInfoDic.
                    var propData = args[0] as MapItemProxy.PosData;
                    //先销毁 再生产
                    RemoveUseTypePos(_mapItemProxy.pointInfoDic[propData.posName].transform);
                    // RemoveUseTypePos has just nulled the widget's posData, so InstanceElement
                    // accepts the rebuilt data at the same point.
                    AddOnePropRewardObstarcle(propData);
                    
                }
                    break;
                case "mapitemelementcmds_show_perform_over":
                    // isShowTaskLoseProps is set by GenenrateRandomElementItems in the
                    // all-props-found branch; either condition starts the failure prop display,
                    // otherwise the find-prop hint is registered.
                    if (_mapItemProxy.isShowTaskLoseProps || SaveDataProxy.GetFindAllProps())
                    {
                        LosePropStartShow();
                    }
                    else
                    {
                        SendNotification("mapcmds_register_find_prop_hint");
                    }
                    
                    break;
            }
        }
        
        /// <summary>
        /// Looks up the proxy registered by RegisterProxies and casts the view component; a view of
        /// another type leaves _view null, and GetFarPos would then fail when it reads the car.
        /// </summary>
        protected override void OnRegistered()
        {
            _mapItemProxy = AppCore.Facade.GetProxy<MapItemProxy>("MapItemProxy");
            _view = ViewComponent as VehicleWorldSceneView;
        }

        /// <summary>
        /// Registers every child of the area in pointInfoDic by name; Dictionary.Add throws
        /// ArgumentException on a repeated key, so child names must be unique across all areas and
        /// an area must not be passed twice. Each builder below marks its points used, so the
        /// random obstacle can't land on a point already taken.
        /// </summary>
        private List<MapItemProxy.PosData> GetOneAreaFixedElement(Transform elementParent)
        {
            for (int i = 0; i < elementParent.childCount; i++)
            {
                var itemTrans = elementParent.GetChild(i);
                _mapItemProxy.pointInfoDic.Add(itemTrans.name, this.AddWidget<ElementWidget>(itemTrans));
                AddAllTypePos(itemTrans.name);
            }
            var fixedElementData = new List<MapItemProxy.PosData>();
            //金币
            fixedElementData.AddRange(GetFixedGoldPosInfo(elementParent));
            //障碍物
            fixedElementData.AddRange(GetFixedObstaclePosInfo(elementParent));
            //奖励障碍物
            fixedElementData.AddRange(GetRewardGoldObstacleFixed(elementParent));
            
            //随机障碍物（现在是1个区域只生成一个随机障碍物）
            var randomObstacle = GetAreaRandomOneObstacle(elementParent);
            // Empty when the area has no CZR point or none passes the unlock and in-use checks.
            if (randomObstacle.Count > 0)
            {
                fixedElementData.AddRange(randomObstacle);
            }
            
            return fixedElementData;
        }

        /// <summary>
        /// Appends to the caller's list in place: three random gold points, two random reward
        /// obstacles, then props from one of two branches.
        /// </summary>
        private void GenenrateRandomElementItems(ref List<MapItemProxy.PosData> usePosDataList)
        {
            //金币
            usePosDataList.AddRange(GetRandomGoldPosInfo(3));
            //奖励障碍物
            usePosDataList.AddRange(GetRandomRewardObstaclePosInfo(2));
            // Refreshes the unlocked prop data before the branch on whether all props are found.
            _mapItemProxy.GetNoPriceUnlockProp();
            
            if (SaveDataProxy.GetFindAllProps())
            {
                // Read later by the "mapitemelementcmds_show_perform_over" handler to start the
                // failure prop display.
                _mapItemProxy.isShowTaskLoseProps = true;
                //失败后
                usePosDataList.AddRange(AddLoseProp());
                // Increments the stored counter, then reports the new count under the given event
                // id.
                EventStatisticsProxy.AddNum();
                EventStatisticsTool.EventStatisticsCount(
                    "YXQC0020",
                    EventStatisticsProxy.GetNum().ToString());
            }
            else
            {
                //属性--生成属性已经替换为后续生成
                SetPropPosInfo();
                if (_mapItemProxy.propPointInfoList.Count > 0)
                {
                    // Reward-obstacle prop entries are passed to Utility.GetExpect as the second
                    // array, and the loop below handles them by merging into entries already in
                    // the list.
                    usePosDataList.AddRange(Utility.GetExpect(_mapItemProxy.propPointInfoList.ToArray(),
                        _mapItemProxy.rewardPropObsPosInfoList.ToArray()));
                }
                // For each reward-obstacle prop point, every entry in usePosDataList with that
                // name gets the prop set on it; the list is scanned backwards but nothing is
                // removed.
                for (int i = 0; i < _mapItemProxy.rewardPropObsPosInfoList.Count; i++)
                {
                    var posName = _mapItemProxy.rewardPropObsPosInfoList[i].posName;
                    for (int j = usePosDataList.Count-1; j >= 0; j--)
                    {
                        if (usePosDataList[j].posName.Equals(posName))
                        {
                            usePosDataList[j].SetProp(posName,
                                _mapItemProxy.rewardPropObsPosInfoList[i].propAssetsNameList,
                                _mapItemProxy.rewardPropObsPosInfoList[i].propTypeList,
                                _mapItemProxy.rewardPropObsPosInfoList[i].propNameList,
                                _mapItemProxy.rewardPropObsPosInfoList[i].posInMapName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks at most one CZR point in the area that passes the unlock check and is not in use;
        /// with exactly one candidate, GetRandomPos returns it as is.
        /// </summary>
        private List<MapItemProxy.PosData> GetAreaRandomOneObstacle(Transform area)
        {
            var posData = new List<MapItemProxy.PosData>();
            var posResultPosList = GetTypePosList(area, "CZR");
            
            if (posResultPosList.Count > 0)
            {
                var canGeneratePosList = GetCanGenerateObstaclePos(posResultPosList, _useObstacleRPos);
                var posList = GetRandomPos(canGeneratePosList, 1);
                posData.AddRange(GetObstaclePosData(posList));
            }
            return posData;
        }
        
        /// <summary>
        /// 生成元素
        /// </summary>
        /// <param name="posDatas"></param>
        IEnumerator InstanceElement(List<MapItemProxy.PosData> posDatas)
        {
          
            // Count is reread each time, so entries appended to the same list while the coroutine
            // runs are also handled. An entry is applied only if its point is registered and has
            // no data yet, so the first data given to a point wins and later data for it is
            // dropped.
            for (int i = 0; i < posDatas.Count; i++)
            {
                yield return null;
                var posName = posDatas[i].posName;
                if (_mapItemProxy.pointInfoDic.ContainsKey(posName)&&
                    _mapItemProxy.pointInfoDic[posName].posData == null)
                {
                    _mapItemProxy.pointInfoDic[posName].posData = posDatas[i];
                    _mapItemProxy.pointInfoDic[posName].GenerateElement();
                }
            }
        }
        
        /// <summary>
        /// 添加全部点位信息到对应的点位类别中
        /// </summary>
        /// <param name="posName"></param>
        private void AddAllTypePos(string posName)
        {
            // Sorts a name into its "all" list by type code; unknown codes are ignored, and a name
            // without an underscore throws IndexOutOfRangeException in GetTypePosName. E.g.
            // "A1_CZR_2" goes to _obstacleRPos.
            if (GetTypePosName(posName).Equals("QR") && !_goldRPos.Contains(posName))
            {
                _goldRPos.Add(posName);
            }
            else if (GetTypePosName(posName).Equals("QF") && !_goldFPos.Contains(posName))
            {
                _goldFPos.Add(posName);
            }
            else if (GetTypePosName(posName).Equals("DR") && !_propRPos.Contains(posName))
            {
                _propRPos.Add(posName);
            }
            else if (GetTypePosName(posName).Equals("DF") && !_propFPos.Contains(posName))
            {
                _propFPos.Add(posName);
            }
            else if (GetTypePosName(posName).Equals("CZR") && !_obstacleRPos.Contains(posName))
            {
                _obstacleRPos.Add(posName);
            }
            else if (GetTypePosName(posName).Equals("CZF") && !_obstacleFPos.Contains(posName))
            {
                _obstacleFPos.Add(posName);
            }
            else if (GetTypePosName(posName).Equals("ZF") && !_rewardObstacleFPos.Contains(posName))
            {
                _rewardObstacleFPos.Add(posName);
            }
            else if(GetTypePosName(posName).Equals("ZR") && !_rewardObstacleRPos.Contains(posName))
            {
                _rewardObstacleRPos.Add(posName);
            }
        }
        
        /// <summary>
        /// 添加使用点位信息到对应的点位类别中
        /// </summary>
        /// <param name="posName"></param>
        private void AddUseTypePos(string posName)
        {
            // Same sorting as AddAllTypePos but into the "use" lists; called as soon as a point is
            // chosen, before its element is instanced, so later picks in the same pass skip it.
            if (GetTypePosName(posName).Equals("QR") && !_useGoldRPos.Contains(posName))
            {
                _useGoldRPos.Add(posName);
            }
            else if (GetTypePosName(posName).Equals("QF") && !_useGoldFPos.Contains(posName))
            {
                _useGoldFPos.Add(posName);
            }
            else if (GetTypePosName(posName).Equals("DR") && !_usePropRPos.Contains(posName))
            {
                _usePropRPos.Add(posName);
            }
            else if (GetTypePosName(posName).Equals("DF") && !_usePropFPos.Contains(posName))
            {
                _usePropFPos.Add(posName);
            }
            else if (GetTypePosName(posName).Equals("CZR") && !_useObstacleRPos.Contains(posName))
            {
                _useObstacleRPos.Add(posName);
            }
            else if (GetTypePosName(posName).Equals("CZF") && !_useObstacleFPos.Contains(posName))
            {
                _useObstacleFPos.Add(posName);
            }
            else if (GetTypePosName(posName).Equals("ZF") && !_useRewardObstacleFPos.Contains(posName))
            {
                _useRewardObstacleFPos.Add(posName);
            }
            else if(GetTypePosName(posName).Equals("ZR") && !_useRewardObstacleRPos.Contains(posName))
            {
                _useRewardObstacleRPos.Add(posName);
            }
        }

        private void RemoveUseTypePos(Transform pointPos)
        {
            // Frees the point in its "use" list; for DR and DF it also drops matching entries from
            // propPointInfoList, and for ZF from both propPointInfoList and
            // rewardPropObsPosInfoList. The lists are walked backwards so RemoveAt does not skip
            // entries.
            var posName = (pointPos).name;
               if (GetTypePosName(posName).Equals("QR") && _useGoldRPos.Contains(posName))
                {
                    _useGoldRPos.Remove(posName);
                }
                else if (GetTypePosName(posName).Equals("QF") && _useGoldFPos.Contains(posName))
                {
                    _useGoldFPos.Remove(posName);
                }
                else if (GetTypePosName(posName).Equals("DR") && _usePropRPos.Contains(posName))
                {
                    _usePropRPos.Remove(posName);
                    for (int j = _mapItemProxy.propPointInfoList.Count-1; j >= 0; j--)
                    {
                        if (_mapItemProxy.propPointInfoList[j].posName.Equals(posName))
                        {
                            _mapItemProxy.propPointInfoList.RemoveAt(j);
                        }
                    }
                }
                else if (GetTypePosName(posName).Equals("DF") && _usePropFPos.Contains(posName))
                {
                    _usePropFPos.Remove(posName);
                    for (int j = _mapItemProxy.propPointInfoList.Count-1; j >= 0; j--)
                    {
                        if (_mapItemProxy.propPointInfoList[j].posName.Equals(posName))
                        {
                            _mapItemProxy.propPointInfoList.RemoveAt(j);
                        }
                    }
                }
                else if (GetTypePosName(posName).Equals("CZR") && _useObstacleRPos.Contains(posName))
                {
                    _useObstacleRPos.Remove(posName);
                }
                else if (GetTypePosName(posName).Equals("CZF") && _useObstacleFPos.Contains(posName))
                {
                    _useObstacleFPos.Remove(posName);
                }
                else if (GetTypePosName(posName).Equals("ZF") && _useRewardObstacleFPos.Contains(posName))
                {
                    _useRewardObstacleFPos.Remove(posName);
                    for (int j = _mapItemProxy.propPointInfoList.Count-1; j >= 0; j--)
                    {
                        if (_mapItemProxy.propPointInfoList[j].posName.Equals(posName))
                        {
                            _mapItemProxy.propPointInfoList.RemoveAt(j);
                        }
                    }
                    for (int j = _mapItemProxy.rewardPropObsPosInfoList.Count-1; j >= 0; j--)
                    {
                        if (_mapItemProxy.rewardPropObsPosInfoList[j].posName.Equals(posName))
                        {
                            _mapItemProxy.rewardPropObsPosInfoList.RemoveAt(j);
                        }
                    }
                }
                else if(GetTypePosName(posName).Equals("ZR") && _useRewardObstacleRPos.Contains(posName))
                {
                    _useRewardObstacleRPos.Remove(posName);
                }
               // Runs for any type, even a name that was not in a use list, so the widget is
               // always left empty; the name must be a key in pointInfoDic.
               _mapItemProxy.pointInfoDic[posName].posData = null;
        }

        /// <summary>
        /// Returns the first area, in arrival order, whose name contains the point's first name
        /// segment, or null when none does.
        /// </summary>
        private Transform GetPosArea(string posData)
        {
            Transform postArea = null;
            var posAreaName = GetAreaName(posData);
            for (int i = 0; i < _curAreaElementParentList.Count; i++)
            {
                if (_curAreaElementParentList[i].name.Contains(posAreaName))
                {
                    postArea = _curAreaElementParentList[i];
                    break;
                }
            }

            return postArea;
        }
        
        /// <summary>
        /// With areaList null every known area is a candidate; otherwise the candidates come from
        /// Utility.GetExpect over all areas and areaList. When there are fewer candidates than
        /// exNum, all of them are taken and the shortfall is passed to Utility.RepeatMultiRange
        /// over all areas; e.g. 3 candidates and exNum 4 take the 3 plus RepeatMultiRange(all, 1).
        /// </summary>
        private List<Transform> GetSelectAreas(List<Transform> areaList, int exNum)
        {
            var areaElement = new List<Transform>();
            if (areaList != null)
            {
                areaElement = Utility.GetExpect(_curAreaElementParentList.ToArray(),areaList.ToArray());
            }
            else
            {
                areaElement = _curAreaElementParentList;
            }
            var result = new List<Transform>();
            if (areaElement.Count < exNum)
            {
                result.AddRange(areaElement);
                result.AddRange(Utility.RepeatMultiRange(_curAreaElementParentList.ToArray(), (exNum - areaElement.Count)));
            }
            else
            {
                result.AddRange(Utility.MultiRange(areaElement.ToArray(), exNum));
            }

            // Always a new list, so GetPropPos can consume it with RemoveAt without touching
            // _curAreaElementParentList.
            return result;
        }

        /// <summary>
        /// Leaves the given area out; if no other area remains, the given area is returned in all
        /// three slots. For each other area it counts the children with no data among QR, CZR and
        /// ZR points, and each slot keeps the area with the highest count. The ZR slot is Item3,
        /// which AddOneRewardObstacle uses, and AddOneGold uses Item1.
        /// </summary>
        private (Transform, Transform,Transform) GetLessItemArea(Transform area)
        {
            //找出可以用来生成点位元素最少的区域
            var elementListExceptCurArea = Utility.GetExpect(_curAreaElementParentList.ToArray(), new Transform[]{area});
            if (elementListExceptCurArea.Count == 0)
            {
                return (area, area, area);
            }
            var goldLessDataList = new List<int[]>();
            for (int i = 0; i < elementListExceptCurArea.Count; i++)
            {
                var goldExpectCounts = new int[3];
                for (int j = 0; j < elementListExceptCurArea[i].childCount; j++)
                {
                    var posName = elementListExceptCurArea[i].GetChild(j).name;
                    // Every child name must be a key in pointInfoDic, or this lookup throws.
                    if (_mapItemProxy.pointInfoDic[posName].posData==null)
                    {
                        var name = GetTypePosName(posName);
                        if (name.Equals("QR"))
                        {
                            goldExpectCounts[0] += 1;
                        }else if (name.Equals("CZR"))
                        {
                            goldExpectCounts[1] += 1;
                        }else if (name.Equals("ZR"))
                        {
                            goldExpectCounts[2] += 1;
                        } 
                    }
                }
                goldLessDataList.Add(goldExpectCounts);
            }
            
            var goldResult = 0;
            var propResult = 0;
            var obstacleResult = 0;
            var goldIndex = 0;
            var propIndex = 0;
            var obstalceIndex = 0;
            // Strict > keeps the earlier area on ties and index 0 when all counts are zero; e.g.
            // counts [2,0,1] and [3,1,1] give the second area for Item1 and Item2, and the first
            // for Item3.
            for (int i = 0; i < goldLessDataList.Count; i++)
            {
                if (goldLessDataList[i][0] > goldResult)
                {
                    goldResult = goldLessDataList[i][0];
                    goldIndex = i;
                }

                if (goldLessDataList[i][1] > propResult)
                {
                    propResult = goldLessDataList[i][1];
                    propIndex = i;
                }
                
                if (goldLessDataList[i][2] > obstacleResult)
                {
                    obstacleResult = goldLessDataList[i][2];
                    obstalceIndex = i;
                }
            }
            return (elementListExceptCurArea[goldIndex],elementListExceptCurArea[propIndex],elementListExceptCurArea[obstalceIndex]);
        }

        /// <summary>
        /// Returns the area's children whose type code exactly equals name, in child order.
        /// </summary>
        private List<string> GetTypePosList(Transform area, string name)
        {
            var results = new List<string>();
            for (int i = 0; i < area.childCount; i++)
            {
                var posName = area.GetChild(i).name;
                if (GetTypePosName(posName).Equals(name))
                {
                    results.Add(posName);
                }
            }

            return results;
        }

        /// <summary>
        /// E.g. "A1_QR_3" gives "A1"; a name without '_' gives the whole name.
        /// </summary>
        public string GetAreaName(string posData)
        {
            return posData.Split('_')[0];
        }

        /// <summary>
        /// E.g. "A1_QR_3" gives "QR"; a name without '_' throws IndexOutOfRangeException.
        /// </summary>
        public string GetTypePosName(string posData)
        {
            return posData.Split('_')[1];
        }

        /// <summary>
        /// 获取随机位置列表
        /// </summary>
        /// <param name="canGeneratePosList">可以用来生成随机数据的列表</param>
        /// <param name="num">随机生成的个数</param>
        /// <returns></returns>
        private List<string> GetRandomPos(List<string> canGeneratePosList, int num)
        {
            // Returns a new empty list for no candidates and the caller's own list when it has no
            // more than num entries. Otherwise it removes each pick from canGeneratePosList, so
            // the caller's list is changed.
            var resultPosList = new List<string>();
                
            if (canGeneratePosList.Count == 0)
            {
                return resultPosList;
            }
            else if (canGeneratePosList.Count <= num)
            {
                return canGeneratePosList;
            }
            var canGenerateAreaList = GetCanGenerateAreaList(canGeneratePosList);
            // Area names come from Utility.RepeatMultiRange over the distinct areas present, and
            // one point is drawn per returned name.
            var areas = Utility.RepeatMultiRange(canGenerateAreaList.ToArray(), num);
            for (int i = 0; i < areas.Count; i++)
            {
                var expetPosList = new List<string>();
                for (int j = 0; j < canGeneratePosList.Count; j++)
                {
                    // A substring match on the area name; if no remaining point contains it, the
                    // draw falls back to every remaining candidate.
                    if (canGeneratePosList[j].Contains(areas[i]))
                    {
                        expetPosList.Add(canGeneratePosList[j]);
                    }
                }
            
                if (expetPosList.Count == 0)
                {
                    expetPosList = canGeneratePosList;
                }
                //随机一个位置
                var pos = expetPosList[UnityEngine.Random.Range(0, expetPosList.Count)];
                resultPosList.Add(pos);
                //删除可以删除的位置
                canGeneratePosList.Remove(pos);
            }
            
            return resultPosList;
        }
        
        /// <summary>
        /// 获取还可以生成数据的区域列表
        /// </summary>
        /// <returns></returns>
        private List<string> GetCanGenerateAreaList(List<string> resultPosList)
        {
            // Distinct first name segments in first-seen order; e.g. "A1_QR_1", "A2_QR_4",
            // "A1_QR_2" give "A1", "A2".
            var canGenerateAreaList = new List<string>();
            if (resultPosList.Count != 0)
            {
                for (int i = 0; i < resultPosList.Count; i++)
                {
                    var areaName = GetAreaName(resultPosList[i]);
                    if (!canGenerateAreaList.Contains(areaName))
                    {
                        canGenerateAreaList.Add(areaName);
                    }
                }
            }
    
            return canGenerateAreaList;
        }

        /// <summary>
        /// 设置属性显示位置信息：
        /// 1、可生成的属性数量小于生成数量-->自动设置到对应点位，生产结束
        /// 2、可生成的属性数量大于生成数量
        ///  2-1)指定点位>可以生成的---》指定点位属性全部生成
        ///  2-2)指定点位<可以生成的---》剩余需要生成数量>可以生成的数量：生成属性数量=可以生成的数量
        ///                             剩余需要生成数量》可以生成的数量》指定点位数：生成属性数量=生成属性数量-指定点位数
        public void SetPropPosInfo()
        {
            //可以用来生成属性的点位
            var canGeneratePropPos = _mapItemProxy.GetCanRandomProp();
            // Total free prop slots, summed over the groups the proxy returns; zero skips random
            // props entirely.
            var canGeneratePropPosCount = 0;
            for (int i = 0; i < canGeneratePropPos.Count; i++)
            {
                canGeneratePropPosCount += canGeneratePropPos[i].Count;
            }
            //需要生成数量
            var generateNum = _mapItemProxy.GetGeneratePropNum();
            _mapItemProxy.GetAppointPropData();
            
            var useAreas = new List<Transform>();
            // Appointed points are used first. If they cover generateNum, only that many are
            // placed and the rest stay queued; e.g. generateNum 2 with 3 appointed places 2 and
            // leaves 1.
            if (generateNum <= _mapItemProxy.appointPosDataList.Count)
            {
                useAreas = SetGenerateAppointPos(generateNum);
                return;
            }
            else
            {
                useAreas = SetGenerateAppointPos(_mapItemProxy.appointPosDataList.Count);
            }

            // Caps random props at the number still unfound; e.g. generateNum 5, 1 appointed
            // placed, 10 needed and 7 unlocked give lastNum 3, so 3 - 1 = 2 random props instead
            // of 4.
            var lastNum = _mapItemProxy.allNeedFindPropNum - _mapItemProxy.curUnlockPropNum;
            var generateRandomPropNum = generateNum - useAreas.Count;
            if (generateNum > lastNum)
            {
                generateRandomPropNum = lastNum - useAreas.Count;
            }
            if (canGeneratePropPosCount != 0)
            {
                // Random props go to areas other than those holding appointed props, one DR point
                // per selected area.
                var selectAreas = GetSelectAreas(useAreas,generateRandomPropNum);
                var propPos = GetPropPos(selectAreas);
                MapItemProxy.GeneratePropData group;
                // With fewer free slots than needed, the proxy is asked for generateRandomPropNum
                // names; otherwise for one per chosen point.
                if (canGeneratePropPosCount < generateRandomPropNum)
                {
                    group = _mapItemProxy.GetGeneratePropName(generateRandomPropNum);
                }
                else
                {
                    group = _mapItemProxy.GetGeneratePropName(propPos.Count);
                }
                // The result is not kept; AddPropPosData records each prop in propPointInfoList.
                AddPropPosData(propPos, group);
            }
        }

        /// <summary>
        /// Pairs the i-th point with the i-th entry of each group list, so every group list needs
        /// at least posNameList.Count entries. Each point is marked used and added to
        /// propPointInfoList before being returned.
        /// </summary>
        private List<MapItemProxy.PosData> AddPropPosData(List<string> posNameList, MapItemProxy.GeneratePropData group)
        {
            var resultPropPos = new List<MapItemProxy.PosData>();
            var assetsNameList = group.assetsNameList;
            var propTypeList = group.propTypeList;
            var typeList = group.typeList;
            
            for (int i = 0; i < posNameList.Count; i++)
            {
                var posName = posNameList[i];
                // Settings rows are looked up by the lowercased point name.
                var bindCtpName = Finder.Get<SettingGeneratePosData>(posName.ToLower()).ConstraptionType;
                var inMapName = Finder.Get<SettingGeneratePosData>(posName.ToLower()).PosInMapName;
                MapItemProxy.PosData pos = new MapItemProxy.PosData(posName);
                pos.SetProp(posName, new List<string>() {assetsNameList[i]},
                    new List<MapItemProxy.AllPropType>() {propTypeList[i]},
                    new List<string>() { typeList[i] }, inMapName);
                
                pos.SetBindingContraption(bindCtpName);
                AddUseTypePos(posName);
                _mapItemProxy.propPointInfoList.Add(pos);
                resultPropPos.Add(pos);
            }
            return resultPropPos;
        }

        /// <summary>
        /// Takes the head of appointPosDataList num times, so num must not exceed its count or
        /// RemoveAt throws; SetPropPosInfo passes at most that count. Heads on ZF points are also
        /// listed as reward-obstacle props. The returned area can be null when GetPosArea finds no
        /// match.
        /// </summary>
        private List<Transform> SetGenerateAppointPos(int num)
        {
            var useArea = new List<Transform>();
            for (int i = 0; i < num; i++)
            {
                //如果生成属性的点位是奖励获得属性的点位（该判断为自适应地图时使用）
                for (int j = 0; j < _rewardObstacleFPos.Count; j++)
                {
                    if (_mapItemProxy.appointPosDataList[0].posName.Equals(_rewardObstacleFPos[j]))
                    {
                        _mapItemProxy.rewardPropObsPosInfoList.Add(_mapItemProxy.appointPosDataList[0]);
                        break;
                    }
                }
                _mapItemProxy.propPointInfoList.Add(_mapItemProxy.appointPosDataList[0]);
                AddUseTypePos(_mapItemProxy.appointPosDataList[0].posName);
                useArea.Add(GetPosArea(_mapItemProxy.appointPosDataList[0].posName));
                _mapItemProxy.appointPosDataList.RemoveAt(0);
            }

            return useArea;
        }
        
        /// <summary>
        /// Moves at most one appointed entry, the first that is not already a prop point, whose
        /// prop is not yet unlocked and whose point is registered; entries that fail stay queued.
        /// It returns an empty list when nothing qualifies.
        /// </summary>
        private List<Transform> SetGenerateOneAppointPos()
        {
            var useArea = new List<Transform>();
            var usePostInfoList = new List<string>();
            for (int i = 0; i < _mapItemProxy.propPointInfoList.Count; i++)
            {
                usePostInfoList.Add(_mapItemProxy.propPointInfoList[i].posName);
            }
            
            for (int i = 0; i < _mapItemProxy.appointPosDataList.Count; i++)
            {
                var isContain = false;
                var appointPosName = _mapItemProxy.appointPosDataList[i].posName;
                for (int j = 0; j < usePostInfoList.Count; j++)
                {
                    if (usePostInfoList[j].Equals(appointPosName))
                    {
                        isContain = true;
                    }
                }

                if (!isContain)
                {
                    var appointPropPosName = _mapItemProxy.appointPosDataList[i].posName;
                    // Only the first prop type and name are checked, so propTypeList and
                    // propNameList must be non-empty.
                    var appointPropType= _mapItemProxy.appointPosDataList[i].propTypeList[0];
                    var appointPropName= _mapItemProxy.appointPosDataList[i].propNameList[0];
                    if (!_mapItemProxy.UnLockPropIsContains(appointPropType, appointPropName)
                        && _mapItemProxy.pointInfoDic.ContainsKey(appointPropPosName))
                    {
                        //如果生成属性的点位是奖励获得属性的点位（该判断为自适应地图时使用）
                        for (int j = 0; j < _rewardObstacleFPos.Count; j++)
                        {
                            if (appointPosName.Equals(_rewardObstacleFPos[j]))
                            {
                                _mapItemProxy.rewardPropObsPosInfoList.Add(_mapItemProxy.appointPosDataList[i]);
                                break;
                            }
                        }
                        _mapItemProxy.propPointInfoList.Add(_mapItemProxy.appointPosDataList[i]);
                        AddUseTypePos(_mapItemProxy.appointPosDataList[i].posName);
                        useArea.Add(GetPosArea(_mapItemProxy.appointPosDataList[i].posName));
                        _mapItemProxy.appointPosDataList.RemoveAt(i);
                        
                        // Stopping right after RemoveAt(i) avoids reading past the shifted list.
                        break;
                    }
                }
            }

            return useArea;
        }
        
        /// <summary>
        /// 从当前选中的点位里面选择点位
        /// </summary>
        /// <param name="selectArea">带生成的区域</param>
        /// <returns></returns>
        private List<string> GetPropPos(List<Transform> selectArea)
        {
            // Empties selectArea as it goes. For each area it picks a random free DR point there,
            // or else any free DR point on the map, and marks it used so later areas cannot reuse
            // it. At least one free DR point must exist for the fallback, or indexing the empty
            // list throws.
            var result = new List<string>();
            while (selectArea.Count > 0)
            {
                var canGeneratePos = new List<string>();
                for (int i = 0; i < selectArea[0].childCount; i++)
                {
                    var posName = selectArea[0].GetChild(i).name;
                    if (GetTypePosName(posName).Equals("DR")&&!_usePropRPos.Contains(posName))
                    {
                        canGeneratePos.Add(posName);
                    }
                }
                //如果当前区域内可以生成属性的点位小于0，则随机取一个大点位的数据
                if (canGeneratePos.Count>0)
                {
                    var canGeneratePropPos = canGeneratePos[UnityEngine.Random.Range(0, canGeneratePos.Count)];
                    result.Add(canGeneratePropPos);
                    AddUseTypePos(canGeneratePropPos);
                }
                else
                {
                    var expectPos = Utility.GetExpect(_propRPos.ToArray(), _usePropRPos.ToArray());
                    var canGeneratePropPos = expectPos[UnityEngine.Random.Range(0, expectPos.Count)];
                    result.Add(canGeneratePropPos);
                    AddUseTypePos(canGeneratePropPos);
                }

                selectArea.RemoveAt(0);
            }

            return result;
        }

        //奖励更新属性
        public void AddOneProp(Transform area)
        {
            //补充可以生成的属性点位
            _mapItemProxy.GetNoPriceUnlockProp();
            
            if (SaveDataProxy.GetFindAllProps())
            {
                return;
            }
           
            var generateNum = _mapItemProxy.GetGeneratePropNum();
            // The collected prop is still listed here, hence the -1; e.g. generateNum 3 with 3
            // listed entries gives 3 - 2 = 1 new prop.
            var num = generateNum-( _mapItemProxy.propPointInfoList.Count-1);
            for (int i = 0; i < num; i++)
            {  _mapItemProxy.GetAppointPropData();
                //===添加新的点位（指定点位）
                if (_mapItemProxy.appointPosDataList.Count>0)
                {
                    // An appointed prop is preferred; when none qualifies the loop falls back to a
                    // normal random prop.
                    var useArea = SetGenerateOneAppointPos();
                    if (useArea.Count==0)
                    {
                        AddOneNormalProp(area);
                    }
                    else
                    {
                        //此时获得的是点位数据
                        var newAddProp = _mapItemProxy.propPointInfoList[_mapItemProxy.propPointInfoList.Count - 1];
                        if (_mapItemProxy.rewardPropObsPosInfoList.Contains(newAddProp))
                        {
                            // On a reward-obstacle point the existing obstacle is switched from
                            // gold to this prop by notification instead of instancing a new
                            // element.
                            AppCore.Facade.SendNotification("mapobstacleinstancecmds_change_obstacle_gold_to_prop",_mapItemProxy.pointInfoDic[newAddProp.posName], newAddProp);
                        }
                        else
                        {
                            SGlobal.CurrentScene.Coroutine.Add(this, InstanceElement(new List<MapItemProxy.PosData>(){newAddProp}));
                        }
                    }
                }
                else
                { AddOneNormalProp(area);
                }
            }
        }

        /// <summary>
        /// Places one random prop on a free DR point in an area other than the given one, chosen
        /// near the far end from the car; if that area has no free DR point, the search widens to
        /// every area. Nothing happens when the proxy returns no prop name or no free DR point
        /// exists.
        /// </summary>
        private void AddOneNormalProp( Transform area)
        {
            var group = _mapItemProxy.GetGeneratePropName(1);
            if (group.assetsNameList.Count==0)
            {
                return;
            }
            // If excluding the given area leaves nothing, GetSelectAreas refills from all areas,
            // so the given area can still come back.
            var areas = GetSelectAreas(new List<Transform>() { area }, 1);
            var canGeneratePos = new List<Transform>();
            for (int j = 0; j < areas[0].childCount; j++)
            {
                var posName = areas[0].GetChild(j).name;
                if (GetTypePosName(posName).Equals("DR") && !_usePropRPos.Contains(posName))
                {
                    canGeneratePos.Add(areas[0].GetChild(j));
                }
            }
            
            if (canGeneratePos.Count==0)
            {
                foreach (var areaItem in _curAreaElementParentList)
                {
                    for (int j = 0; j < areaItem.childCount; j++)
                    {
                        var posName = areaItem.GetChild(j).name;
                        if (GetTypePosName(posName).Equals("DR") && !_usePropRPos.Contains(posName))
                        {
                            canGeneratePos.Add(areaItem.GetChild(j));
                        }
                    }
                }    
            }

            if (canGeneratePos.Count!=0)
            {
                var pos = GetRandomFarPos(canGeneratePos);
                SGlobal.CurrentScene.Coroutine.Add(this, InstanceElement(AddPropPosData(new List<string>(){(pos).name}, group)));
            }
        }
        
        /// <summary>
        /// 获取固定位置的信息
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        public List<MapItemProxy.PosData> GetFixedGoldPosInfo(Transform area)
        {
            // Takes every QF child of the area without checking the use lists; AddGoldPointData
            // then marks them used.
            var fixedPosList = GetTypePosList(area, "QF");

            return AddGoldPointData(fixedPosList);
        }
        
        /// <summary>
        /// 获取随机生成的金币点位信息
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public List<MapItemProxy.PosData> GetRandomGoldPosInfo(int num)
        {
            // Draws num free QR points from every registered area, spread across areas by
            // GetRandomPos.
            var canGeneratePosList = GetCanGenerateGoldPos(_goldRPos);
            var resultPosList = GetRandomPos(canGeneratePosList, num);
       
            return AddGoldPointData(resultPosList);
        }

        /// <summary>
        /// 获取可以生成的金币点位列表
        /// </summary>
        /// <param name="goldRPos"></param>
        /// <returns></returns>
        private List<string> GetCanGenerateGoldPos(List<string> goldRPos)
        {
            // Keeps the names not in _useGoldRPos, in their original order.
            var result = new List<string>();
            for (int i = 0; i < goldRPos.Count; i++)
            {
                if (!_useGoldRPos.Contains(goldRPos[i]))
                {
                    result.Add(goldRPos[i]);
                }
            }
            

            return result;
        }

        /// <summary>
        /// Builds gold data from the settings row of each point. Enum.Parse throws
        /// ArgumentException when GoldType or GoldDisType does not name an enum member exactly;
        /// each point is marked used before it is returned.
        /// </summary>
        private List<MapItemProxy.PosData> AddGoldPointData(List<string> canGenerateList)
        {
            var generatePosData = new List<MapItemProxy.PosData>();
            for (int j = 0; j < canGenerateList.Count; j++)
            {
                var goldPosName = canGenerateList[j];
                var goldPosData = Finder.Get<SettingGeneratePosData>(goldPosName.ToLower());
                var bindCtpName = goldPosData.ConstraptionType;
                var goldType = (MapItemProxy.GoldShowType)Enum.Parse(typeof(MapItemProxy.GoldShowType), goldPosData.GoldType);
                var disType = (MapItemProxy.GoldDisType)Enum.Parse(typeof(MapItemProxy.GoldDisType), goldPosData.GoldDisType);
                MapItemProxy.PosData posData = new MapItemProxy.PosData(goldPosName);
                posData.SetGold(goldType, disType);
                posData.SetBindingContraption(bindCtpName);
                AddUseTypePos(goldPosName);
                generatePosData.Add(posData);
            }
            return generatePosData;
        }

        /// <summary>
        /// 奖励更新金币
        /// </summary>
        private void AddOneGold(Transform area)
        {
            //找出可以用来生成属性最少的区域
            var goldArea = GetLessItemArea(area).Item1;
            //找到地图待生成的点位
            var canGeneratePosList = new List<Transform>();
            for (int j = 0; j < goldArea.childCount; j++)
            {
                var posName = goldArea.GetChild(j).name;
                if (GetTypePosName(posName).Equals("QR")&&!_useGoldRPos.Contains(posName))
                {
                    canGeneratePosList.Add(goldArea.GetChild(j));
                }
            }

            if (canGeneratePosList.Count == 0)
            {
                return;
            }
            var canGeneratePos = GetRandomFarPos(canGeneratePosList);
            //随机生成一个元素
            SGlobal.CurrentScene.Coroutine.Add(this, InstanceElement( AddGoldPointData(new List<string>(){(canGeneratePos).name})));
        }

        /// <summary>
        /// Takes the up to three candidates farthest from the car and returns one of them at
        /// random; e.g. distances 10, 40, 25, 5, 30 give 40, 30 and 25. The picks are removed from
        /// the caller's list, and an empty list throws, so callers check the count first.
        /// </summary>
        private Transform GetRandomFarPos(List<Transform> disCanGeneratePos)
        {
            var farList = new List<Transform>();
            var num = 3;
            if (disCanGeneratePos.Count<num)
            {
                num = disCanGeneratePos.Count;
            }
            
            for (int i = 0; i < num; i++)
            {
                var index =GetFarPos(disCanGeneratePos);
                farList.Add(disCanGeneratePos[index]);
                disCanGeneratePos.RemoveAt(index);
            }

            return farList[UnityEngine.Random.Range(0,num)];
        }

        /// <summary>
        /// Returns the index of the candidate farthest from the car; &gt;= lets a later equal
        /// distance win. The list must be non-empty.
        /// </summary>
        private int GetFarPos(List<Transform> disCanGeneratePos)
        {
           var dis= Vector3.Distance(disCanGeneratePos[0].position, _view.Car.transform.position);
           var disNext = dis;
           var index = 0;
            for (int i = 0; i < disCanGeneratePos.Count; i++)
            {
                disNext=Vector3.Distance(disCanGeneratePos[i].position, _view.Car.transform.position);
                if (disNext>=dis)
                {
                    dis = disNext;
                    index = i;
                }
            }

            return index;
        }
        
        /// <summary>
        /// 获取固定障碍物数据
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        public List<MapItemProxy.PosData> GetFixedObstaclePosInfo(Transform area)
        {
            // Points listed by the save as unlocked bind-area CZF points are passed to
            // Utility.GetExpect with the area's CZF points. Unlike random obstacles, these are not
            // filtered by unlock tool or use lists.
            var resultPosList = GetTypePosList(area, "CZF");
            var bindAreaPosList = SaveDataProxy.GetUnlockBindAreaCZFPos();
            var tempList = Utility.GetExpect(resultPosList.ToArray(),bindAreaPosList.ToArray());
            
            var generatePosData = new List<MapItemProxy.PosData>();
            for (int i = 0; i < tempList.Count; i++)
            {
                var posName = tempList[i];
                var posData = Finder.Get<SettingGeneratePosData>(posName.ToLower());
                // ObstacleType must hold a name and a count separated by '_', e.g. "rock_2" gives
                // "rock" and 2; int.Parse throws FormatException on a non-numeric count.
                var obstacleTypeData = posData.ObstacleType.Split('_');
                var generateNum = int.Parse(obstacleTypeData[1]);
                generatePosData.Add(AddObstaclePosData(posName, obstacleTypeData[0], generateNum, posData.ObstacleModelName, posData.AreaModelName, posData.ConstraptionType));
            }
            return generatePosData;
        }

        private List<MapItemProxy.PosData> GetObstaclePosData(List<string> resultPosList)
        {
            var generatePosData = new List<MapItemProxy.PosData>();
            for (int j = 0; j < resultPosList.Count; j++)
            {
                var posName = resultPosList[j];
                // The obstacle's name and count come from the proxy for each point rather than
                // from the settings row.
                var obstacle =_mapItemProxy.GetPosGenerateObstacle(posName);
                var posData = Finder.Get<SettingGeneratePosData>(posName.ToLower());
                generatePosData.Add(AddObstaclePosData(posName, obstacle.name, obstacle.num, posData.ObstacleModelName, posData.AreaModelName, posData.ConstraptionType));
            }
            return generatePosData;
        }

        /// <summary>
        /// Wraps obstacle data for one point and marks the point used as a side effect.
        /// </summary>
        private MapItemProxy.PosData AddObstaclePosData(string posName, string obstacleName, int num, string modelName, string areaName, string bindCtpName)
        {
            MapItemProxy.PosData posData = new MapItemProxy.PosData(posName);
            posData.SetObstacle(obstacleName, num, modelName, areaName);
            posData.SetBindingContraption(bindCtpName);
            AddUseTypePos(posName);
            return posData;
        }
        
        //障碍部分属性
        private List<string> GetCanGenerateObstaclePos(List<string> canGenerateObstaclePos, List<string> usePosList)
        {
            // Keeps the candidates for which the proxy's IsContainUnlockTool is true and that are
            // not in the given use list, in their original order.
            var result = new List<string>();
            for (int i = 0; i < canGenerateObstaclePos.Count; i++)
            {
                if (_mapItemProxy.IsContainUnlockTool(canGenerateObstaclePos[i]))
                {
                    if (!usePosList.Contains(canGenerateObstaclePos[i]))
                    {
                        result.Add(canGenerateObstaclePos[i]);
                    }
                }
            }
            return result;
        }

//奖励金币的障碍物
        /// <summary>
        /// 获取固定生成的奖励金币障碍物
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        public List<MapItemProxy.PosData> GetRewardGoldObstacleFixed(Transform area)
        {
            // ZF points in the area that pass the unlock and in-use checks; SetGenerateAppointPos
            // and the area-loaded handler later merge props into these entries.
            var fixedPosList = GetTypePosList(area, "ZF");
            var canGenerateList = GetCanGenerateObstaclePos(fixedPosList, _useRewardObstacleFPos);
                

            return AddGoldObstaclePointData(canGenerateList);
        }
        
        public List<MapItemProxy.PosData> GetRandomRewardObstaclePosInfo(int num)
        {
            // Searches all registered ZR points, not one area, then spreads num picks across
            // areas.
            var canGeneratePosList = GetCanGenerateObstaclePos(_rewardObstacleRPos, _useRewardObstacleRPos);
            var resultPosList = GetRandomPos(canGeneratePosList, num);

            return AddGoldObstaclePointData(resultPosList);
        }

        /// <summary>
        /// Each entry carries both obstacle and gold data, with an empty area model name; every
        /// point is marked used.
        /// </summary>
        private List<MapItemProxy.PosData> AddGoldObstaclePointData(List<string> resultPosList)
        {
            var generatePosData = new List<MapItemProxy.PosData>();
            for (int j = 0; j < resultPosList.Count; j++)
            {
                var posName = resultPosList[j];
                var obstacle =_mapItemProxy.GetPosGenerateObstacle(posName);
                var posData = Finder.Get<SettingGeneratePosData>(posName.ToLower());
                var goldType = (MapItemProxy.GoldShowType)Enum.Parse(typeof(MapItemProxy.GoldShowType), posData.GoldType);
                var disType = (MapItemProxy.GoldDisType)Enum.Parse(typeof(MapItemProxy.GoldDisType), posData.GoldDisType);
                MapItemProxy.PosData pos = new MapItemProxy.PosData(posName);
                pos.SetObstacle(obstacle.name, obstacle.num, posData.ObstacleModelName, "");
                pos.SetGold(goldType, disType);
                pos.SetBindingContraption(posData.ConstraptionType);
                AddUseTypePos(posName);
                generatePosData.Add(pos);
            }
            return generatePosData;
        }

        /// <summary>
        ///随机更新奖励障碍物
        /// </summary>
        /// <param name="area"></param>
        public void AddOneRewardObstacle(Transform area)
        {
            //找出可以用来生成属性最少的区域
            var goldArea = GetLessItemArea(area).Item3;
         
            //找到地图待生成的点位
            for (int j = 0; j < goldArea.childCount; j++)
            {
                var posName = goldArea.GetChild(j).name;
                var isUnlock = _mapItemProxy.IsContainUnlockTool(posName);
                if (GetTypePosName(posName).Equals("ZR") & isUnlock&&!_useRewardObstacleRPos.Contains(posName))
                {
                    var posData =  Finder.Get<SettingGeneratePosData>(posName.ToLower());
                    var obstacle =_mapItemProxy.GetPosGenerateObstacle(posName);
                    MapItemProxy.PosData pos = AddObstaclePosData(posName, obstacle.name, obstacle.num, posData.ObstacleModelName, posData.AreaModelName, posData.ConstraptionType);
                    SGlobal.CurrentScene.Coroutine.Add(this, InstanceElement(new List<MapItemProxy.PosData>(){ pos }));
                    break;
                }
            }
        }

        /// <summary>
        /// 属性刷新障碍物
        /// </summary>
        /// <param name="pd"></param>
        public void AddOnePropRewardObstarcle(MapItemProxy.PosData pd)
        {
            // Reuses the given PosData, adding an obstacle with empty model and area names; it is
            // added to propPointInfoList unless the list already contains it.
            var obstacle =_mapItemProxy.GetPosGenerateObstacle(pd.posName);
            pd.SetObstacle(obstacle.name, obstacle.num, "", "");
            AddUseTypePos(pd.posName);
            if (!_mapItemProxy.propPointInfoList.Contains(pd))
            {
                _mapItemProxy.propPointInfoList.Add(pd);
            }
            SGlobal.CurrentScene.Coroutine.Add(this, InstanceElement(new List<MapItemProxy.PosData>(){ pd })); 
        }
        

        /// <summary>
        /// 随机生成案板上的4个属性
        /// 找属性失败后，在舞台随机生成奖励属性
        /// 先在远离的区域找到可以生成的点位列，在选择点位列中随机一个点生成属性
        /// 在生成时会分为两类，1类是可以生成的数量大于所需要生成的数量
        /// </summary>
        public List<MapItemProxy.PosData> AddLoseProp()
        {
            //随机区域并找出属性点位，在属性列表中随机出订单中的4个属性
            var selectArea = GetSelectAreas(null,4);
            var propPos = GetPropPos(selectArea);
            // Fills generatePropDatas; the i-th point gets the i-th group, so at least
            // propPos.Count groups must be present.
            _mapItemProxy.GetLoseProp(4);
            for (int i = 0; i < propPos.Count; i++)
            {
                AddPropPosData(new List<string>() { propPos[i] }, _mapItemProxy.generatePropDatas[i]);
            }
            // Returns the proxy's own list, not a copy.
            return _mapItemProxy.propPointInfoList;
        }

        /// <summary>
        /// 失败后的属性表现
        /// </summary>
        void LosePropStartShow()
        {
            // Collects the first prop type and name of each prop point, so every entry needs
            // non-empty propTypeList and propNameList.
            var types = new List<MapItemProxy.AllPropType>();
            var names = new List<string>();
            for (int j = 0; j < _mapItemProxy.propPointInfoList.Count; j++)
            {
                types.Add(_mapItemProxy.propPointInfoList[j].propTypeList[0]);
                names.Add(_mapItemProxy.propPointInfoList[j].propNameList[0]);
            }
            
            AppCore.UI.Show(UIs.WndFindAllProp);
            AppCore.UI.Show(UIs.WndTask);
            
            // The type and name lists are sent first, and the last-prop flag notification follows.
            SendNotification("mapitemelementcmds_generate_task_props", types, names);

            SendNotification("mappropinstancecmds_set_find_laster_prop_info", true);
        }

        /// <summary>
        /// Nothing is released here; widgets and the shared proxy lists are left as they are.
        /// </summary>
        protected override void OnRemoved()
        {
        }
    }
}
