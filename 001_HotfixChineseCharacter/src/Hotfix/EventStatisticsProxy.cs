/*
 * Reports analytics events through EventStatisticsTool.EventStatisticsCount for garage, DIY,
 * car-show and obstacle activity, and keeps two lost-prop counters in save storage. Repeat reports
 * are held back at two levels. Boolean keys in the save region stop an event for good until
 * ClearAllData wipes the region. Instance flags stop it only until ResetEnter clears them.
 * Obstacles go through an enter, exit and resolve sequence keyed by a hyphenated name string, with
 * per-key state in _itemOpObstacleDic, and GetName turns a prop category plus enum member name
 * into a report label through per-category helpers that share the _s field.
 */
using System.Collections.Generic;
using XPI;

namespace Hotfix.VehicleWorld
{
    public class EventStatisticsProxy : BaseProxy
    {
        public new const string NAME = "EventStatisticsProxy";

        /// <summary>
        /// Save region for the current sub-app, assigned in OnRegistered. Every static member reads
        /// it, so all of them need the proxy registered first or they dereference null.
        /// </summary>
        private static XPI.Save.IRegion _region;
        
        /// <summary>
        /// Instance-level once flags: each one is set true when its event is first sent and cleared
        /// again by ResetEnter, so these events repeat once per reset rather than once per save.
        /// </summary>
        public bool isGetPropPerform;
        public bool isEnterGarage;
        public bool isEnterInstallShell;
        public bool isEnterInstallWheel;
        public bool isEnterBrushOption;
        public bool isEnterStampOption;
        public bool isEnterDecalOption;
        /// <summary>
        /// Whether the last accepted SendCollectEnterObstacle call came with the wrong tool. It is
        /// shared across all obstacle keys, cleared on any exit, and left untouched by ResetEnter.
        /// </summary>
        private bool _isEnterObstacleWithWrongTool;
        private bool _isEnterDIYDisplay;
        private bool _isEnterDIYCrafting;

        /// <summary>
        /// Per obstacle key, holds the remaining resolve count and which resolve events were
        /// already sent. An entry lives from the first enter until its count reaches zero in
        /// SendCollectResolveObstacle.
        /// </summary>
        private Dictionary<string, ObstacleStruct> _itemOpObstacleDic = new Dictionary<string, ObstacleStruct>();
        
        public EventStatisticsProxy() : base(NAME) { }

        /// <summary>
        /// The static region is bound here to whatever AppCore.SubAppID selects at registration
        /// time, and the static methods use it from then on.
        /// </summary>
        protected override void OnRegistered()
        {
            _region = XPI.Save.Regions[AppCore.SubAppID];
        }

        protected override void OnRemoved() { }

        /// <summary>
        /// Clears the session flags, including the two private DIY flags, so the YXQC0014 and
        /// YXQC0017 reports can fire again; isGetPropPerform and _isEnterObstacleWithWrongTool keep
        /// their values.
        /// </summary>
        public void ResetEnter()
        {
            isEnterGarage = false;
            isEnterInstallShell = false;
            isEnterInstallWheel = false;
            isEnterBrushOption = false;
            isEnterStampOption = false;
            isEnterDecalOption = false;
            _isEnterDIYCrafting = false;
            _isEnterDIYDisplay = false;
        }

        /// <summary>
        /// Wipes every key in the region, including the persistent once flags, so every persisted
        /// once-only report can fire again and GetNum returns 0 afterwards.
        /// </summary>
        public static void ClearAllData()
        {
            ClearNum();
            // Key names are copied into a list before any Delete, so the loop walks a fixed set of
            // names while the region shrinks.
            var keys = new List<string>(Utility.ToList(_region.Keys));
            for (int i = keys.Count - 1; i >= 0; i--)
            {
                _region.Delete(keys[i]);
            }
        }
        
        /// <summary>
        /// Increments one of two saved counters: isFind true selects "FindLosePropNum" and false
        /// selects "LosePropNum". A missing key is created at 0 first, so the first call leaves it
        /// at 1 and the third at 3.
        /// </summary>
        public static void AddNum(bool isFind = false)
        {
            var key = isFind ? "FindLosePropNum" : "LosePropNum";
            if (!_region.Has(key))
            {
                _region.IntValue[key] = 0;
            }
            _region.IntValue[key] += 1;
        }
        
        /// <summary>
        /// Reads without creating the key; a missing key gives 0, the same value AddNum starts
        /// from.
        /// </summary>
        public static int GetNum(bool isFind = false)
        {
            var key = isFind ? "FindLosePropNum" : "LosePropNum";
            if (!_region.Has(key))
            {
                return 0;
            }
            
            return _region.IntValue[key];
        }

        /// <summary>
        /// Writes zeros instead of deleting, so afterwards both keys exist and Has reports them.
        /// </summary>
        public static void ClearNum()
        {
            _region.IntValue["FindLosePropNum"] = 0;
            _region.IntValue["LosePropNum"] = 0;
        }
        
        /// <summary>
        /// Returns true only after SetIsFirstEnter has stored the key, and an absent key reads as
        /// false. Callers therefore send their event when this returns false and then set the flag.
        /// </summary>
        public static bool GetIsFirstEnter(string keyName)
        {
            if (!_region.Has(keyName))
            {
                return false;
            }
            return  _region.BoolValue[keyName];
        }

        /// <summary>
        /// Only ever stores true; the flag goes back to absent solely through ClearAllData.
        /// </summary>
        public static void SetIsFirstEnter(string keyName)
        {
            _region.BoolValue[keyName] = true;
        }
        
        /// <summary>
        /// Persistent once-only report: the first call for a keyName sends YXQC0005 with stepName
        /// and stores the flag, so later calls send nothing, even after a restart, until
        /// ClearAllData.
        /// </summary>
        public void SendCollectEnterGarage(string keyName, string stepName)
        {
            if (!GetIsFirstEnter(keyName))
            {
                SetIsFirstEnter(keyName);
                EventStatisticsTool.EventStatisticsCount("YXQC0005", stepName);
            }
        }
        
        /// <summary>
        /// Persistent once-only YXQC0005 for the first click on a part type. The event carries key
        /// itself, while the stored flag is chosen from it; key must not be null, since Equals is
        /// called on it.
        /// </summary>
        public void SendCollectIsFirstClickType(string key)
        {
            var keyName = "DIYShell";
            // Only the exact string "车轮" picks the DIYWheel flag. Every other key shares DIYShell,
            // so two different non-wheel keys hold each other back.
            if (key.Equals("车轮"))
            {
                keyName = "DIYWheel";
            }
            if (!GetIsFirstEnter(keyName))
            {
                SetIsFirstEnter(keyName);
                EventStatisticsTool.EventStatisticsCount("YXQC0005", key);
            }
        }

        /// <summary>
        /// Same pattern as SendCollectEnterGarage; both report YXQC0005 and use the same flag keys,
        /// so passing one keyName to both sends only one report.
        /// </summary>
        public void SendCollectEnterDIYArea(string keyName, string stepName)
        {
            if (!GetIsFirstEnter(keyName))
            {
                SetIsFirstEnter(keyName);
                EventStatisticsTool.EventStatisticsCount("YXQC0005", stepName);
            }
        }

        /// <summary>
        /// Sends YXQC0015 on every call, with no once check. Only the two matched assembly types
        /// report; any other type sends nothing.
        /// </summary>
        public void SendCollectChangeItem(DIYAssemblyProxy.AssemblyItemType assemblyType)
        {
            if (assemblyType == DIYAssemblyProxy.AssemblyItemType.车壳)
            {
                EventStatisticsTool.EventStatisticsCount("YXQC0015", "车壳");
            }
            else if (assemblyType == DIYAssemblyProxy.AssemblyItemType.轮子)
            {
                EventStatisticsTool.EventStatisticsCount("YXQC0015", "车轮");
            }
        }

        /// <summary>
        /// Every-call YXQC0015 for a decoration tool change; Spray and any unlisted type send
        /// nothing.
        /// </summary>
        public void SendCollectChangeItem(DIYDecorationToolBarProxy.DecorationType dt)
        {
            switch (dt)
            {
                case DIYDecorationToolBarProxy.DecorationType.Brush:
                    EventStatisticsTool.EventStatisticsCount("YXQC0015", "车漆");
                    break;
                case DIYDecorationToolBarProxy.DecorationType.Stamp:
                    EventStatisticsTool.EventStatisticsCount("YXQC0015", "印章");
                    break;
                case DIYDecorationToolBarProxy.DecorationType.Decal:
                    EventStatisticsTool.EventStatisticsCount("YXQC0015", "贴贴纸");
                    break;
                case DIYDecorationToolBarProxy.DecorationType.Spray:
                    break;
            }
        }
        
        /// <summary>
        /// Session-once YXQC0014 for the shell install part; it is sent again only after ResetEnter
        /// clears isEnterInstallShell.
        /// </summary>
        public void SendCollectEnterIShellPart()
        {
            if (!isEnterInstallShell)
            {
                isEnterInstallShell = true;
                EventStatisticsTool.EventStatisticsCount("YXQC0014", "车壳");
            }
        }
        
        public void SendCollectEnterIWheelPart()
        {
            if (!isEnterInstallWheel)
            {
                isEnterInstallWheel = true;
                EventStatisticsTool.EventStatisticsCount("YXQC0014", "车轮");
            }
        }
        
        /// <summary>
        /// Session-once YXQC0014 per decoration type. Each type has its own flag, so entering Brush
        /// does not hold back Stamp or Decal, and Spray is ignored.
        /// </summary>
        public void SendCollectEnterDecorationPart(DIYDecorationToolBarProxy.DecorationType dt)
        {
            switch (dt)
            {
                case DIYDecorationToolBarProxy.DecorationType.Brush:
                    if (!isEnterBrushOption)
                    {
                        isEnterBrushOption = true;
                        EventStatisticsTool.EventStatisticsCount("YXQC0014", "车漆");
                    }
                    break;
                case DIYDecorationToolBarProxy.DecorationType.Stamp:
                    if (!isEnterStampOption)
                    {
                        isEnterStampOption = true;
                        EventStatisticsTool.EventStatisticsCount("YXQC0014", "印章");
                    }
                    break;
                case DIYDecorationToolBarProxy.DecorationType.Decal:
                    if (!isEnterDecalOption)
                    {
                        isEnterDecalOption = true;
                        EventStatisticsTool.EventStatisticsCount("YXQC0014", "贴贴纸");
                    }
                    break;
                case DIYDecorationToolBarProxy.DecorationType.Spray:
                    break;
            }
        }

        /// <summary>
        /// Two independent checks, both labelled "工具": YXQC0005 once per save via the region flag,
        /// and YXQC0014 once per ResetEnter cycle. A first visit sends both; a visit after
        /// ResetEnter in the same save sends only YXQC0014.
        /// </summary>
        public void SendCollectEnterCrafting()
        {
            if (!GetIsFirstEnter("工具"))
            {
                SetIsFirstEnter("工具");
                EventStatisticsTool.EventStatisticsCount("YXQC0005", "工具");
            }

            if (!_isEnterDIYCrafting)
            {
                _isEnterDIYCrafting = true;
                EventStatisticsTool.EventStatisticsCount("YXQC0014", "工具");
            }
        }

        /// <summary>
        /// Persistent once-only YXQC0005 for entering DIY, keyed and labelled by the same string.
        /// </summary>
        public void SendCollectEnterDiy()
        {
            if (!GetIsFirstEnter("进入diy"))
            {
                SetIsFirstEnter("进入diy");
                EventStatisticsTool.EventStatisticsCount("YXQC0005", "进入diy");
            }
        }
        
        /// <summary>
        /// Works like SendCollectEnterCrafting: persistent once-only YXQC0005, then YXQC0017 with
        /// no label once per ResetEnter cycle via _isEnterDIYDisplay.
        /// </summary>
        public void SendCollectEnterDisplay()
        {
            if (!GetIsFirstEnter("汽车秀"))
            {
                SetIsFirstEnter("汽车秀");
                EventStatisticsTool.EventStatisticsCount("YXQC0005", "汽车秀");
            }
            if (!_isEnterDIYDisplay)
            {
                _isEnterDIYDisplay = true;
                EventStatisticsTool.EventStatisticsCount("YXQC0017");
            }
        }

        /// <summary>
        /// Sends on every call, with no once check.
        /// </summary>
        public void SendCollectSkipCarDisplay()
        {
            EventStatisticsTool.EventStatisticsCount("YXQC0018");
        }

        /// <summary>
        /// Every-call YXQC0015 labelled "工具", unlike SendCollectEnterCrafting, which sends once.
        /// </summary>
        public void SendCollectChangeDiyTool()
        {
            EventStatisticsTool.EventStatisticsCount("YXQC0015", "工具");
        }

        /// <summary>
        /// Called on entering an obstacle. itemAndObstacle needs a '-' with the obstacle kind as
        /// the second '_' field after it, and its fifth '_' field overall must parse as an int. For
        /// "A_CZF_1-Ob_Stone_2" the hyphen parts are "A_CZF_1" and "Ob_Stone_2", and the underscore
        /// fields are A, CZF, 1-Ob, Stone, 2, so the count is 2 and the kind is Stone. Shorter
        /// shapes throw on indexing or int.Parse.
        /// </summary>
        public void SendCollectEnterObstacle(string itemAndObstacle, bool isWithWrongTool)
        {
            var nameArray = itemAndObstacle.Split('-');
            var propsArray = SaveDataProxy.GetProps<LoadAssetsDataProxy.ToolType>();
            // Inputs whose item part names one of the three listed items are dropped entirely,
            // with no entry, event or flag update, when the matching tool is not among the saved
            // props.
            if ((nameArray[0].Contains("A_CZF_1") && !propsArray.Contains(LoadAssetsDataProxy.ToolType.挖掘臂)) ||
                (nameArray[0].Contains("A_CZF_2") && !propsArray.Contains(LoadAssetsDataProxy.ToolType.水枪)) ||
                (nameArray[0].Contains("C_CZF_1") && !propsArray.Contains(LoadAssetsDataProxy.ToolType.大炮)))
            {
                return;
            }
            // Only the first enter for a key creates its entry and sends YXQC0008 with the
            // obstacle label; re-entering before the count runs out sends nothing here.
            if (!_itemOpObstacleDic.ContainsKey(itemAndObstacle))
            {
                _itemOpObstacleDic.Add(itemAndObstacle, new ObstacleStruct()
                {
                    needDesNum = int.Parse(itemAndObstacle.Split('_')[4])
                });
                var obstacleType = GetObstacleName(itemAndObstacle);
                // The entry was already added when an unknown kind returns here, so later enters
                // for the same key skip this block, and the wrong-tool flag is left as it was.
                if (obstacleType.Equals(string.Empty))
                {
                    Log.Error("字段比较出错，排查采集点");
                    return;
                }
                EventStatisticsTool.EventStatisticsCount("YXQC0008", obstacleType);
            }
            // A wrong-tool enter followed by a right-tool enter, with no exit call between them,
            // marks this key as car-changed, which SendCollectResolveObstacle turns into YXQC0010.
            // Because the flag is shared, the earlier wrong-tool enter may have been for a
            // different key.
            if (_isEnterObstacleWithWrongTool && !isWithWrongTool)
            {
                _itemOpObstacleDic[itemAndObstacle].isChangeCarInObstacle = true;
            }
            // Remembers this call's tool state for the next enter, even when the key was already
            // tracked.
            _isEnterObstacleWithWrongTool = isWithWrongTool;
        }

        /// <summary>
        /// Any exit clears the shared wrong-tool flag and this key's car-changed mark, so the
        /// wrong-tool-then-right-tool sequence counts only when no exit comes between the two
        /// enters. An unknown key just clears the shared flag.
        /// </summary>
        public void SendCollectExitObstacle(string itemAndObstacle)
        {
            _isEnterObstacleWithWrongTool = false;
            if (_itemOpObstacleDic.ContainsKey(itemAndObstacle))
            {
                _itemOpObstacleDic[itemAndObstacle].isChangeCarInObstacle = false;
            } 
        }

        /// <summary>
        /// Only keys entered earlier are affected; an unknown key sends nothing and changes
        /// nothing.
        /// </summary>
        public void SendCollectResolveObstacle(string itemAndObstacle)
        {
            // YXQC0010 at most once per entry lifetime, and only if the entry was marked
            // car-changed since its last exit.
            if (_itemOpObstacleDic.ContainsKey(itemAndObstacle) &&
                _itemOpObstacleDic[itemAndObstacle].isChangeCarInObstacle &&
                !_itemOpObstacleDic[itemAndObstacle].hasSendWrongToolResolveMes)
            {
                EventStatisticsTool.EventStatisticsCount("YXQC0010");
                _itemOpObstacleDic[itemAndObstacle].hasSendWrongToolResolveMes = true;
            }

            // YXQC0009 with the label once per entry lifetime; a new entry created after removal
            // can send it again.
            if (_itemOpObstacleDic.ContainsKey(itemAndObstacle) &&
                !_itemOpObstacleDic[itemAndObstacle].hasSendResolveMes)
            {
                var obstacleType = GetObstacleName(itemAndObstacle);
                // Returning here also skips the count-down below, so an entry with an unknown kind
                // is never removed by resolving.
                if (obstacleType.Equals(string.Empty))
                {
                    Log.Error("字段比较出错，排查采集点");
                    return;
                }
                EventStatisticsTool.EventStatisticsCount("YXQC0009", obstacleType);
                _itemOpObstacleDic[itemAndObstacle].hasSendResolveMes = true;
            }

            // Each resolve spends one of the counts parsed on enter. With 2, the first call leaves
            // 1 and the second removes the entry, so the next enter sends YXQC0008 again. A
            // starting count of 0 or less steps past 0 and the entry stays.
            if (_itemOpObstacleDic.ContainsKey(itemAndObstacle))
            {
                _itemOpObstacleDic[itemAndObstacle].needDesNum--;
                if (_itemOpObstacleDic[itemAndObstacle].needDesNum == 0)
                {
                    _itemOpObstacleDic.Remove(itemAndObstacle);
                }
            }
        }

        /// <summary>
        /// Maps the obstacle kind to a report label; unmatched kinds give string.Empty, which both
        /// callers log as an error before stopping.
        /// </summary>
        private string GetObstacleName(string itemAndObstacle)
        {
            var obstacleType = string.Empty;
            var nameArray = itemAndObstacle.Split('-');
            switch (nameArray[1].Split('_')[1])
            {
                case "CampFire":
                    obstacleType = "火灾";
                    break;

                // Three animal kinds share one label.
                case "Cattle":
                case "Chicken":
                case "Dog":
                    obstacleType = "动物";
                    break;

                case "Fountain":
                    obstacleType = "喷泉";
                    break;

                case "Paper":
                    obstacleType = "破纸";
                    break;

                case "SpiderWeb":
                    obstacleType = "蜘蛛网";
                    break;

                case "Garbage":
                    obstacleType = "垃圾堆";
                    break;

                case "WoodenBox":
                    obstacleType = "箱子";
                    break;

                case "Stone":
                    obstacleType = "石头";
                    break;

                case "Mimamound":
                    obstacleType = "土堆";
                    break;

                case "TreasureChest":
                    obstacleType = "宝箱";
                    break;
            }

            return obstacleType;
        }
        /// <summary>
        /// A class rather than a struct, so its fields can be changed in place through the
        /// dictionary indexer, as the obstacle methods do.
        /// </summary>
        public class ObstacleStruct
        {
            public int needDesNum;
            public bool isChangeCarInObstacle;
            public bool hasSendResolveMes;
            public bool hasSendWrongToolResolveMes;
        }

        /// <summary>
        /// Scratch result shared by GetName and every helper. Each helper resets it to "" first, so
        /// GetName returns whatever the called helper last wrote.
        /// </summary>
        private string _s = "";
        
        /// <summary>
        /// Picks a helper by prop category and returns its label, or "" for 喷漆, 其他配件 and any
        /// unmatched category. propName must be the exact member name of that category's enum,
        /// because each helper uses Enum.Parse, which throws for unknown names.
        /// </summary>
        public string GetName(MapItemProxy.AllPropType propType, string propName)
        {
            _s = "";
            switch (propType)
            {
                case MapItemProxy.AllPropType.工具:
                    _s = GetToolUmeng(propName);
                    break;
                case MapItemProxy.AllPropType.小汽车车壳:
                    _s = GetCarShellUmeng(propName);
                    break;
                case MapItemProxy.AllPropType.卡车车壳:
                    _s = GetTruckShellUmeng(propName);
                    break;
                case MapItemProxy.AllPropType.车轮:
                    _s = GetWheelUmeng(propName);
                    break;
                case MapItemProxy.AllPropType.贴纸:
                    _s = GetDecalUmeng(propName);
                    break;
                case MapItemProxy.AllPropType.印章:
                    _s = GetStampUmeng(propName);
                    break;
                case MapItemProxy.AllPropType.刷子:
                    _s = GetBrushUmeng(propName);
                    break;
                case MapItemProxy.AllPropType.喷漆:
                    break;
                case MapItemProxy.AllPropType.其他配件:
                    break;
            }

            return _s;
        }

        private string GetToolUmeng(string propName)
        {
            _s = "";
            // Enum.Parse here is case-sensitive and also accepts a numeric string, mapping it to
            // the member with that value. Members without a case, such as None, give "".
            var type = (LoadAssetsDataProxy.ToolType)System.Enum.Parse(typeof(LoadAssetsDataProxy.ToolType), propName);
            switch (type)
            {
                case LoadAssetsDataProxy.ToolType.挖掘臂:
                    _s = "16挖臂";
                    break;
                case LoadAssetsDataProxy.ToolType.水枪:
                    _s = "17水枪";
                    break;
                case LoadAssetsDataProxy.ToolType.吸尘器:
                    _s = "18吸尘器";
                    break;
                case LoadAssetsDataProxy.ToolType.大炮:
                    _s = "19大炮";
                    break;
            }

            return _s;
        }
        
        private string GetCarShellUmeng(string propName)
        {
            _s = "";
            // Only five shell types produce a label; 车壳05, 车壳07 and 车壳09 are listed with no label
            // and, like any other member, return "".
            var type = (LoadAssetsDataProxy.CarShellType)System.Enum.Parse(typeof(LoadAssetsDataProxy.CarShellType), propName);
            switch (type)
            {
                case LoadAssetsDataProxy.CarShellType.车壳01:
                    _s = "1橙车";
                    break;
                case LoadAssetsDataProxy.CarShellType.车壳04:
                    _s = "2黄车";
                    break;
                case LoadAssetsDataProxy.CarShellType.车壳06:
                    _s = "3圣诞车";
                    break;
                case LoadAssetsDataProxy.CarShellType.车壳08:
                    _s = "4雪糕车";
                    break;
                case LoadAssetsDataProxy.CarShellType.车壳10:
                    _s = "5火龙车";
                    break;
                case LoadAssetsDataProxy.CarShellType.车壳05:
                case LoadAssetsDataProxy.CarShellType.车壳07:
                case LoadAssetsDataProxy.CarShellType.车壳09:
                    break;
            }
            return _s;

        }
        
        private string GetTruckShellUmeng(string propName)
        {
            _s = "";
            // Parsed against TruckShellType rather than CarShellType, so GetName must route by
            // category before the name is parsed; unlisted members return "".
            var type = (LoadAssetsDataProxy.TruckShellType)System.Enum.Parse(typeof(LoadAssetsDataProxy.TruckShellType), propName);
            switch (type)
            {
                case LoadAssetsDataProxy.TruckShellType.车壳01:
                    _s = "6消防车";
                    break;
                    
                case LoadAssetsDataProxy.TruckShellType.车壳03:
                    _s = "7大炮车";
                    break;
                
                case LoadAssetsDataProxy.TruckShellType.车壳04:
                    _s = "8迷彩车";
                    break;

                case LoadAssetsDataProxy.TruckShellType.车壳05:
                    _s = "9冰淇淋车";
                    break;
                
                case LoadAssetsDataProxy.TruckShellType.车壳07:
                    _s = "10皮卡涂色车";
                    break;
                
                case LoadAssetsDataProxy.TruckShellType.车壳08:
                    _s = "11牛奶车";
                    break;
                
                case LoadAssetsDataProxy.TruckShellType.车壳09:
                    _s = "12恐龙车";
                    break;
            }
            return _s;
        }
        
        private string GetWheelUmeng(string propName)
        {
            _s = "";
            // Only three wheel types get a label; any other member, including None, returns "".
            var type = (LoadAssetsDataProxy.WheelType)System.Enum.Parse(typeof(LoadAssetsDataProxy.WheelType), propName);
            switch (type)
            {
                case LoadAssetsDataProxy.WheelType.车轮02:
                    _s = "13美味西瓜胎";
                    break;
                    
                case LoadAssetsDataProxy.WheelType.车轮04:
                    _s = "14蓝色箭头胎";
                    break;
                
                case LoadAssetsDataProxy.WheelType.车轮05:
                    _s = "15波浪胎";
                    break;
            }

            return _s;
        }
        
        private string GetDecalUmeng(string propName)
        {
            _s = "";
            // Six decal types get a label; any other DecalType member returns "".
            var type = (LoadAssetsDataProxy.DecalType)System.Enum.Parse(typeof(LoadAssetsDataProxy.DecalType), propName);
            switch (type)
            {
                case LoadAssetsDataProxy.DecalType.贴纸01:
                    _s = "27警徽";
                    break;
                case LoadAssetsDataProxy.DecalType.贴纸02:
                    _s = "119";
                    break;
                case LoadAssetsDataProxy.DecalType.贴纸05:
                    _s = "29老虎";
                    break;
                case LoadAssetsDataProxy.DecalType.贴纸08:
                    _s = "30篮球";
                    break;
                case LoadAssetsDataProxy.DecalType.贴纸09:
                    _s = "31奥特曼";
                    break;
                case LoadAssetsDataProxy.DecalType.贴纸10:
                    _s = "32笑脸";
                    break;
            }
            return _s;
        }
        
        private string GetStampUmeng(string propName)
        {
            _s = "";
            // Two stamp types get a label; any other member returns "".
            var type = (LoadAssetsDataProxy.StampType)System.Enum.Parse(typeof(LoadAssetsDataProxy.StampType), propName);
            switch (type)
            {
                case LoadAssetsDataProxy.StampType.印章01:
                    _s = "25皇冠";
                    break;
                    
                case LoadAssetsDataProxy.StampType.印章06:
                    _s = "26四叶草";
                    break;
            }

            return _s;
        }
        
        private string GetBrushUmeng(string propName)
        {
            _s = "";
            // Six brush types get a label; any other BrushType member returns "".
            var type = (LoadAssetsDataProxy.BrushType)System.Enum.Parse(typeof(LoadAssetsDataProxy.BrushType), propName);
            switch (type)
            {
                case LoadAssetsDataProxy.BrushType.刷子01:
                    _s = "20红刷";
                    break;
                case LoadAssetsDataProxy.BrushType.刷子02:
                    _s = "21黄刷";
                    break;
                case LoadAssetsDataProxy.BrushType.刷子03:
                    _s = "24绿刷";
                    break;
                case LoadAssetsDataProxy.BrushType.刷子04:
                    _s = "23紫刷";
                    break;
                case LoadAssetsDataProxy.BrushType.刷子05:
                    _s = "22粉刷";
                    break;
                case LoadAssetsDataProxy.BrushType.刷子07:
                    _s = "33橙刷";
                    break;
            }

            return _s;
        }
    }
}
