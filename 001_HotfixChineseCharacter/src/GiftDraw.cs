/*
 * Picks and records the reward for a checkpoint: either a number of 小红花 or one tool the player has
 * not yet unlocked, taken from buildings that are unlocked. BeginDrawGift makes the choice at most
 * once until SetHasDraw(false), and fills currentGiftType plus either flowerSum or currentGiftStr.
 * GetPropName reads that choice. SaveData applies it, toggles the stored giftIndex, records the
 * recent tool types, and persists. Tools are pooled by gift type from several tables, fixed items
 * get priority, and otherwise a random type is taken, avoiding a type that was drawn on both
 * recorded previous tool draws.
 */
using App.Main;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 礼物抽取
    /// </summary>
    public class GiftDraw
    {
        /// <summary>
        /// 是否抽过礼物
        /// </summary>
        private bool _hasDraw;
        /// <summary>
        /// Exposes the guard that BeginDrawGift sets on success and SaveData requires.
        /// </summary>
        public bool HasDraw { get { return _hasDraw; } }
        /// <summary>
        /// 本局礼物类型
        /// </summary>
        public GiftToolType currentGiftType;
        /// <summary>
        /// 本局小红花数量
        /// </summary>
        public int flowerSum;
        /// <summary>
        /// 本局获得的道具
        /// </summary>
        public string currentGiftStr;

        /// <summary>
        /// 已解锁的建筑
        /// </summary>
        private List<string> _unLockedBuildings;
        /// <summary>
        /// 存储抽取道具的字典
        /// </summary>
        private Dictionary<GiftToolType, List<string>> _toolDictionary;

        /// <summary>
        /// 当前关卡
        /// </summary>
        private int _checkpoint;
        /// <summary>
        /// All four proxies are resolved once in the constructor and reused by every draw and save.
        /// </summary>
        private GameProxy _gameProxy;
        private StorageCommonDataProxy _commonDataProxy;
        private StorageGameDataProxy _gameDataProxy;
        private ConfigProxy _configProxy;

        public GiftDraw()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            _gameDataProxy = AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy");
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
        }

        /// <summary>
        /// 设置小红花奖励状态
        /// </summary>
        public void SetHasDraw(bool isDraw)
        {
            // A successful draw leaves the flag true, so it must be reset to false before the next
            // BeginDrawGift can draw again.
            _hasDraw = isDraw;
        }

        /// <summary>
        /// 开始抽取奖励
        /// </summary>
        /// <param name="checkpoint"></param>
        /// <returns></returns>
        public bool BeginDrawGift(int checkpoint)
        {
            if (_hasDraw)
            {
                return false;
            }
            // A missing config, a checkpoint that is not a gift, or a checkpoint the game proxy
            // will not display all return false and leave all state unchanged.
            var checkpointConfig = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").GetCheckpointGame(checkpoint);
            if (checkpointConfig == null)
            {
                return false;
            }
            if (!checkpointConfig.IsGift())
            {
                return false;
            }
            if (!_gameProxy.IsDisplay(checkpointConfig))
            {
                XPI.Log.Info("xyz礼物已抽过或是课程号小于CurrentLearnCheckpoint,不抽奖", Color.yellow);
                return false;
            }
            // The stored checkpoint is read later by CheckBathtub and SaveData to compare against
            // FirstToolGiftLevel.
            _checkpoint = checkpoint;
            // Resetting to Null lets the check below tell whether CheckBathtub found a priority
            // item.
            currentGiftType = GiftToolType.Null;
            if (IsFlowerGift(_checkpoint))
            {
                currentGiftType = GiftToolType.小红花;
                flowerSum = DrawFlowerSum();
                XPI.Log.Info($"xyz本关是小红花礼物+flowerSum:{flowerSum}", Color.yellow);
            }
            else
            {
                //抽取道具

                //先检索已解锁的建筑
                _unLockedBuildings = GetUnLockedBuildings();
                //存储所有未获得的礼物道具数据
                GetTools();
                //优先获取浴缸奖励
                CheckBathtub();

                if (currentGiftType == GiftToolType.Null)
                {
                    // No priority item applied, so a random type is chosen. It may be 小红花 when the
                    // pool is empty.
                    currentGiftType = GetDrawRandomGift();
                    if (currentGiftType == GiftToolType.小红花)
                    {
                        flowerSum = DrawFlowerSum();
                        XPI.Log.Info($"xyz抽取礼物类型:{currentGiftType}+ 道具:{flowerSum}", Color.yellow);
                    }
                    else
                    {
                        // Shuffling and taking index 0 picks a random tool of the chosen type.
                        // Every list in the pool was created with at least one ID, so the list is
                        // not empty.
                        ChineseCharacterUtility.OutOfOrder(_toolDictionary[currentGiftType]);
                        currentGiftStr = _toolDictionary[currentGiftType][0];
                        XPI.Log.Info($"xyz抽取礼物类型:{currentGiftType}+ 道具:{currentGiftStr}", Color.yellow);
                    }
                }
                else
                {
                    XPI.Log.Info($"xyz抽取礼物类型 ELSE :{currentGiftType}+ 道具:{currentGiftStr}", Color.yellow);
                }
            }

            // The assignment sets the guard and returns true in one step.
            return _hasDraw = true;
        }

        /// <summary>
        /// 获取已解锁的建筑物
        /// </summary>
        private List<string> GetUnLockedBuildings()
        {
            var buildingIDs = new List<string>();
            // A false lock state means the building is unlocked. The enum name is stored so it can
            // be compared with GetBuildNameByGiftTypeEnum's strings.
            if (!_gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.精灵之家))
            {
                buildingIDs.Add(HlBuildingType.精灵之家.ToString());
            }
            if (!_gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.公园))
            {
                buildingIDs.Add(HlBuildingType.公园.ToString());
            }
            if (!_gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.超市))
            {
                buildingIDs.Add(HlBuildingType.超市.ToString());
            }
            for (int i = 0; i < buildingIDs.Count; i++)
            {
                XPI.Log.Info("已解锁建筑：" + buildingIDs[i], Color.yellow);
            }
            return buildingIDs;
        }

        /// <summary>
        /// 获取除小红花的所有礼物表
        /// </summary>
        private void GetTools()
        {
            // The pool is rebuilt on every draw, so previously unlocked tools drop out.
            _toolDictionary = new Dictionary<GiftToolType, List<string>>();
            var giftTable = Finder.All<HlToolData>();

            #region 普通建筑 
            for (int i = 0; i < giftTable.Count; i++)
            {
                if (giftTable[i].IsGiftTool)
                {
                    // Tools already in UnlockToolDatas are skipped. The match compares the enum
                    // name of each unlocked entry with the table ID.
                    if (!_commonDataProxy.UnlockToolDatas.Exists(x => x.toolEnum.ToString() == giftTable[i].ID))
                    {
                        var key = GetGiftTypeEnumByString(giftTable[i].ToolType);
                        // A generic tool enters the pool only if its mapped building is unlocked:
                        // 蛋糕店道具 needs 公园, and 糖果屋道具 needs 超市.
                        if (_unLockedBuildings.Contains(GetBuildNameByGiftTypeEnum(key)))
                        {
                            if (_toolDictionary.ContainsKey(key))
                            {
                                _toolDictionary[key].Add(giftTable[i].ID);
                            }
                            else
                            {
                                _toolDictionary.Add(key, new List<string> { giftTable[i].ID });
                            }
                        }
                    }
                }
            }
            #endregion

            #region 特殊建筑
            // The early returns nest the special sections. Park tools are considered only when
            // 精灵之家 is unlocked, and supermarket tools only when 公园 is unlocked as well.
            if (!_unLockedBuildings.Contains(HlBuildingType.精灵之家.ToString()))
            {
                return;
            }
            var tableHouse = Finder.All<HlSpriteHouseTool>();
            var toolKey = GiftToolType.精灵之家道具;
            var isShop = _gameProxy.CheckIsGotTool(HlToolDes.种植区_新家具_种子车);

            for (int i = 0; i < tableHouse.Count; i++)
            {
                // Only rows with Ignore 0 and ToolGetType 2 are eligible from each special table.
                if (tableHouse[i].Ignore == 0 && tableHouse[i].ToolGetType == 2)
                {
                    if (!_commonDataProxy.UnlockToolDatas.Exists(x => x.toolEnum.ToString() == tableHouse[i].ID))
                    {
                        // Unless 种植区_新家具_种子车 is already owned, 种植区_种植道具_肥料 and 种植区_种植道具_剪刀 are
                        // kept out of the pool.
                        if (isShop || (tableHouse[i].ID != HlToolDes.种植区_种植道具_肥料.ToString() && tableHouse[i].ID != HlToolDes.种植区_种植道具_剪刀.ToString()))
                        {
                            if (_toolDictionary.ContainsKey(toolKey))
                            {
                                _toolDictionary[toolKey].Add(tableHouse[i].ID);
                            }
                            else
                            {
                                _toolDictionary.Add(toolKey, new List<string> { tableHouse[i].ID });
                            }
                        }
                    }
                }
            }
            if (!_unLockedBuildings.Contains(HlBuildingType.公园.ToString()))
            {
                return;
            }
            var tablePark = Finder.All<HlParkTool>();
            toolKey = GiftToolType.公园道具;
            for (int i = 0; i < tablePark.Count; i++)
            {
                if (tablePark[i].Ignore == 0 && tablePark[i].ToolGetType == 2)
                {
                    if (!_commonDataProxy.UnlockToolDatas.Exists(x => x.toolEnum.ToString() == tablePark[i].ID))
                    {
                        if (_toolDictionary.ContainsKey(toolKey))
                        {
                            _toolDictionary[toolKey].Add(tablePark[i].ID);
                        }
                        else
                        {
                            _toolDictionary.Add(toolKey, new List<string> { tablePark[i].ID });
                        }
                    }
                }
            }
            if (!_unLockedBuildings.Contains(HlBuildingType.超市.ToString()))
            {
                return;
            }
            var tableSuperMarket = Finder.All<HlSuperMarketTool>();
            toolKey = GiftToolType.超市道具;
            for (int i = 0; i < tableSuperMarket.Count; i++)
            {
                if (tableSuperMarket[i].Ignore == 0 && tableSuperMarket[i].ToolGetType == 2)
                {
                    if (!_commonDataProxy.UnlockToolDatas.Exists(x => x.toolEnum.ToString() == tableSuperMarket[i].ID))
                    {
                        if (_toolDictionary.ContainsKey(toolKey))
                        {
                            _toolDictionary[toolKey].Add(tableSuperMarket[i].ID);
                        }
                        else
                        {
                            _toolDictionary.Add(toolKey, new List<string> { tableSuperMarket[i].ID });
                        }
                    }
                }
            }
            #endregion
            // Builds a one-line dump of the pool for the log only.
            string s = "";
            foreach (var kv in _toolDictionary)
            {
                s += $"{kv.Key}:";
                for (int i = 0; i < kv.Value.Count; i++)
                {
                    s += kv.Value[i] + ",";
                }
                s += "/n";
            }
            XPI.Log.Info("xyz " + s, Color.yellow);
        }

        /// <summary>
        /// 获取奖励的名称
        /// </summary>
        public string GetPropName()
        {
            string idKey;
            // Each tool type reads its name from its own table by currentGiftStr. Any other type,
            // including 小红花 and Null, falls through to the fixed literal.
            switch (currentGiftType)
            {
                case GiftToolType.精灵之家道具:
                    idKey = Finder.Get<HlSpriteHouseTool>(currentGiftStr).ToolName;
                    break;
                case GiftToolType.蛋糕店道具:
                case GiftToolType.糖果屋道具:
                    idKey = Finder.Get<HlToolData>(currentGiftStr).ToolName;
                    break;
                case GiftToolType.公园道具:
                    idKey = Finder.Get<HlParkTool>(currentGiftStr).ToolName;
                    break;
                case GiftToolType.超市道具:
                    idKey = Finder.Get<HlSuperMarketTool>(currentGiftStr).ToolName;
                    break;
                default:
                    idKey = "浴缸";
                    break;
            }
            return idKey;
        }

        /// <summary>
        /// 优先检验浴缸是否在奖池
        /// </summary>
        private void CheckBathtub()
        {
            // Below FirstToolGiftLevel, or with 精灵之家 locked, no priority item is chosen and the
            // random draw decides.
            if (_checkpoint < _configProxy.FirstToolGiftLevel)
            {
                return;
            }
            if (!_unLockedBuildings.Contains(HlBuildingType.精灵之家.ToString()))
            {
                return;
            }
            if (_toolDictionary.ContainsKey(GiftToolType.精灵之家道具))
            {
                // The bathtub wins whenever it is still in the pool, before any other priority
                // item.
                if (_toolDictionary[GiftToolType.精灵之家道具].Contains(HlToolDes.洗澡区_家具_浴缸.ToString()))
                {
                    currentGiftType = GiftToolType.精灵之家道具;
                    currentGiftStr = HlToolDes.洗澡区_家具_浴缸.ToString();
                    XPI.Log.Info("xyz浴缸先抽", Color.yellow);
                    return;
                }
            }
            // A coin flip sets the order. With true, only the listed house items are tried. With
            // false, 公园_烧烤区 is tried first, then the house items. If the first call finds nothing,
            // the opposite order is tried.
            bool random = UnityEngine.Random.Range(0, 2) == 1;
            FirstGetPropType(random);
            if (currentGiftType == GiftToolType.Null)
            {
                FirstGetPropType(!random);
            }
        }


        /// <summary>
        /// 随机获得两个部分之一的道具
        /// </summary>
        /// <param name="isHomelandFirst">是否在精灵之家中有限抽取</param>
        private void FirstGetPropType(bool isHomelandFirst)
        {
            if (!isHomelandFirst)
            {
                //获得与精灵之家无关道具
                if (_toolDictionary.ContainsKey(GiftToolType.公园道具))
                {
                    if (_toolDictionary[GiftToolType.公园道具].Contains(HlToolDes.公园_烧烤区.ToString()))
                    {
                        currentGiftType = GiftToolType.公园道具;
                        currentGiftStr = HlToolDes.公园_烧烤区.ToString();
                        XPI.Log.Info("优先抽了公园道具：" + currentGiftStr, Color.yellow);
                        return;
                    }
                }
            }

            if (_toolDictionary.TryGetValue(GiftToolType.精灵之家道具, out var propList))
            {
                // The fixed list is shuffled, so whichever of these items are still in the pool,
                // the first one met is random among them.
                var sortEnum = new[] { HlToolDes.客厅_家具_双人沙发, HlToolDes.客厅_反馈道具_泡泡机, HlToolDes.玩耍区_家具_滑滑梯, HlToolDes.玩耍区_玩耍道具_球, HlToolDes.玩耍区_玩耍道具_拳击沙袋 };
                ListExtension.OutOfOrder(sortEnum);
                for (int k = 0; k < sortEnum.Length; k++)
                {
                    string s = sortEnum[k].ToString();
                    if (propList.Contains(s))
                    {
                        currentGiftType = GiftToolType.精灵之家道具;
                        currentGiftStr = s;
                        XPI.Log.Info("优先抽了精灵之家道具：" + s, Color.yellow);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 得到表内随机类型礼物(增加互斥逻辑)
        /// 特殊建筑暂定两次都可以抽到
        /// </summary>
        private GiftToolType GetDrawRandomGift()
        {
            if (_toolDictionary.Count > 0)
            {
                // With more than one type in the pool, a type recorded on both of the last two
                // tool draws is removed. Example: records 公园道具 and 公园道具 with pool {公园道具, 超市道具}
                // leaves only 超市道具. With no such repeat, the key stays Null and Remove changes
                // nothing.
                if (_toolDictionary.Count != 1)
                {
                    var gift = GiftToolType.Null;
                    var twiceGifts = _gameDataProxy.GameData.playerGiftData.twiceGifts;
                    if (twiceGifts.Count == 2)
                    {
                        if (twiceGifts[0] == twiceGifts[1])
                        {
                            gift = twiceGifts[0];
                        }
                    }
                    _toolDictionary.Remove(gift);
                }
            }
            // An empty pool falls back to a 小红花 reward.
            if (_toolDictionary.Count == 0)
            {
                XPI.Log.Info("xyz要抽的道具都没有抽小红花", Color.yellow);
                return GiftToolType.小红花;
            }
            var keyList = new List<GiftToolType>();
            foreach (var item in _toolDictionary)
            {
                keyList.Add(item.Key);
            }
            if (keyList.Count == 1)
            {
                return keyList[0];
            }
            // The key list is shuffled and its first entry taken, so each remaining type has an
            // equal chance whatever its number of tools.
            ChineseCharacterUtility.OutOfOrder(keyList);
            return keyList[0];
        }

        /// <summary>
        /// 抽取小红花数量
        /// </summary>
        /// <returns></returns>
        private int DrawFlowerSum()
        {
            var lesson = _commonDataProxy.CurrentLessonId;
            var flowerCount = _gameProxy.HlGetFlowerCount();
            // Used only for logging when neither building-price rule applies.
            var price = 15;
            XPI.Log.Info($"==1=当前学到的课程号：{lesson}=当前的花朵数量：{flowerCount}===", Color.yellow);
            XPI.Log.Info($"==2=当前是否解锁过公园：=={_gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.公园)}==超市：={_gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.超市)}", Color.yellow);
            // A true lock state means the building is still locked. Between the second and third
            // force-unlock checkpoints with 公园 locked, the reward is exactly the shortfall.
            // Example: price 40 with 25 flowers gives 15. If flowers already cover the price, the
            // random amount is used.
            if (lesson >= _gameProxy.secondForceUnlockBuildingCheckPoint && _gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.公园) && lesson < _gameProxy.thirdForceUnlockBuildingCheckPoint)
            {
                price = _gameProxy.HlGetBuildingPrice(HlBuildingType.公园);
                if (flowerCount < price)
                {
                    return (int)(price - flowerCount);
                }
            }
            else if (lesson >= _gameProxy.thirdForceUnlockBuildingCheckPoint && _gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.超市))
            {
                price = _gameProxy.HlGetBuildingPrice(HlBuildingType.超市);
                if (flowerCount < price)
                {
                    return (int)(price - flowerCount);
                }
            }

            // Gives 3, 5 or 7 with weights 2, 3 and 1 out of 6. The shuffle before the random
            // index does not change these odds.
            int[] values = { 3, 3, 5, 5, 5, 7 };
            ChineseCharacterUtility.OutOfOrder(values);
            return values[UnityEngine.Random.Range(0, values.Length)];
        }

        /// <summary>
        /// 保存素材
        /// </summary>
        public void SaveData(bool isSave = true)
        {
            // Nothing is applied unless a draw succeeded.
            if (!_hasDraw)
            {
                return;
            }
            XPI.Log.Info("GiftDraw 保存发送小红花数据");
            //点击发放之后添加小红花或者建筑物信息，调用存储
            if (currentGiftType == GiftToolType.小红花)
            {
                _gameDataProxy.AddSpriteBall(flowerSum, false);
            }
            else
            {
                // The tool is unlocked under the homeland type mapped from currentGiftType.
                _gameProxy.AddUnlockToolData(currentGiftStr, GetHomelandToolType(), false, true, true);
            }
            //获得礼物之后切换抽奖模式
            if (_checkpoint >= _configProxy.FirstToolGiftLevel)
            {
                // giftIndex toggles between 0 and 1 only from FirstToolGiftLevel on. IsFlowerGift
                // treats a nonzero value as a flower round, so from that level on, tool-eligible
                // and flower rounds alternate.
                var sInt = _gameDataProxy.GameData.playerGiftData.giftIndex;
                sInt++;
                if (sInt > 1)
                {
                    sInt = 0;
                }
                _gameDataProxy.GameData.playerGiftData.giftIndex = sInt;
            }
            if (currentGiftType != GiftToolType.小红花)
            {
                //小红花不进列表
                //记录两次抽取的结果
                if (_gameDataProxy.GameData.playerGiftData.twiceGifts.Count >= 2)
                {
                    _gameDataProxy.GameData.playerGiftData.twiceGifts.RemoveAt(0);
                }
                _gameDataProxy.GameData.playerGiftData.twiceGifts.Add(currentGiftType);
            }
            // With isSave false, the changes stay in memory and nothing is persisted or sent.
            if (!isSave)
            {
                return;
            }
            _gameDataProxy.Save();
            //道具
            if (currentGiftType != GiftToolType.小红花)
            {
                // The common data is saved only for tools, since only tools change its unlock
                // list.
                _commonDataProxy.Save();
            }
            AppCore.Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
        }

        private HlToolType GetHomelandToolType()
        {
            switch (currentGiftType)
            {
                case GiftToolType.蛋糕店道具:
                    return HlToolType.蛋糕碗类;
                case GiftToolType.糖果屋道具:
                    return HlToolType.糖果乐园球类;
                case GiftToolType.精灵之家道具:
                    return HlToolType.精灵之家道具;
                case GiftToolType.公园道具:
                    return HlToolType.公园道具;
                case GiftToolType.超市道具:
                    return HlToolType.超市道具;
                default:
                    break;
            }
            // Any unmatched type, including 小红花, maps to 精灵之家道具.
            return HlToolType.精灵之家道具;
        }

        /// <summary>
        /// 判断抽中的是不是红花
        /// </summary>
        public bool IsFlowerGift(int checkpoint)
        {
            XPI.Log.Info($"==0=判断是否抽取的是小红花：{checkpoint < _configProxy.FirstToolGiftLevel}=={_gameDataProxy.GameData.playerGiftData.giftIndex != 0}=");
            // Below FirstToolGiftLevel, and whenever giftIndex is nonzero, the round is always a
            // 小红花 round.
            if (checkpoint < _configProxy.FirstToolGiftLevel)
            {
                return true;
            }
            //玩家礼物抽奖类型
            //暂定长度为2，0抽取花朵  1 抽取真实道具
            if (_gameDataProxy.GameData.playerGiftData.giftIndex != 0)
            {
                return true;
            }
            var lesson = _commonDataProxy.CurrentLessonId;
            _gameProxy.HlGetFlowerCount();
            // On TV, a tool round is allowed even when the next building is still locked.
            if (ChineseCharacterUtility.IsTV())
            {
                return false;
            }
            // These are the same ranges DrawFlowerSum uses. While the building due to unlock next
            // is still locked, the round gives flowers, so DrawFlowerSum can top the count up to
            // its price.
            if (lesson >= _gameProxy.secondForceUnlockBuildingCheckPoint && _gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.公园) && lesson < _gameProxy.thirdForceUnlockBuildingCheckPoint)
            {
                return true;
            }
            else if (lesson >= _gameProxy.thirdForceUnlockBuildingCheckPoint && _gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.超市))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 根据字符获得类型
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private GiftToolType GetGiftTypeEnumByString(string str)
        {
            // Only these two strings are recognised, and anything else maps to 糖果屋道具.
            switch (str)
            {
                case "糖果乐园球类":
                    return GiftToolType.糖果屋道具;
                case "蛋糕碗类":
                    return GiftToolType.蛋糕店道具;
                default:
                    break;
            }
            return GiftToolType.糖果屋道具;
        }

        /// <summary>
        /// 根据类型获得建筑名称
        /// </summary>
        /// <param name="giftTypeEnum"></param>
        /// <returns></returns>
        private string GetBuildNameByGiftTypeEnum(GiftToolType giftTypeEnum)
        {
            // Cake-shop and park tools depend on 公园, candy-house and supermarket tools on 超市, and
            // every other type on 精灵之家.
            switch (giftTypeEnum)
            {
                case GiftToolType.蛋糕店道具:
                case GiftToolType.公园道具:
                    return HlBuildingType.公园.ToString();
                case GiftToolType.糖果屋道具:
                case GiftToolType.超市道具:
                    return HlBuildingType.超市.ToString();
                default:
                    break;
            }
            return HlBuildingType.精灵之家.ToString();
        }
    }
}
