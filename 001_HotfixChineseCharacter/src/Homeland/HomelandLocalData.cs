/*
 * Holds the Homeland state that is kept locally so that it survives leaving and re-entering the
 * game. HomelandLocalData is the root record: it has int flags that use 0 for not done and 1 for
 * done, timestamps, counters, and lists of fruit, fishing-goods, per-building scene-tool and
 * sprite-wardrobe records, plus one holiday record. Its constructor fills every list and the
 * holiday record. CheckData replaces any of them that are null, for example after an instance was
 * filled by something other than that constructor. The Complete methods only ever raise flags to
 * 1. HlBuildingSceneToolData carries a daily record that CheckIsSameDay either keeps or resets.
 */
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Placement of one fruit: the soil it grows on, its seed type, its big and picked states, and
    /// its position, rotation and scale.
    /// </summary>
    [Serializable]
    public class HouseSpriteFruitData
    {
        public string soilName;
        public HlHouseProxy.PlantingSeedType seedType;
        public string fruitName;
        public bool isBig;
        public bool isPickOff;
        public Vector3 fruitPos;
        public Vector3 fruitEulerAngles;
        public Vector3 fruitScale;
    }
    /// <summary>
    /// Placement of one fishing item under the named parent, with its type, position, rotation and
    /// scale.
    /// </summary>
    [Serializable]
    public class HParkFishingGoodsData
    {
        public string parentName;
        public NormalFishingGoodsType goodsType;
        public string goodsName;
        public Vector3 goodsPos;
        public Vector3 goodsEulerAngles;
        public Vector3 goodsScale;
    }
    /// <summary>
    /// Daily state for one building. enterTime is the day stamp from
    /// ChineseCharacterUtility.GetCurrentDateTimeInt, and questionCount starts at 2 for each new
    /// day.
    /// </summary>
    [Serializable]
    public class HlBuildingSceneToolData
    {
        public int enterTime;
        public int questionCount;
        public HlBuildingType hlBuildingType;
        public List<HlSceneToolData> sceneToolDataLists;

        /// <summary>
        /// Leaves sceneToolDataLists null and enterTime 0, unlike the typed constructor below.
        /// </summary>
        public HlBuildingSceneToolData() { }

        public HlBuildingSceneToolData(HlBuildingType buildingType)
        {
            this.hlBuildingType = buildingType;
            this.enterTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
            this.questionCount = 2;
            this.sceneToolDataLists = new List<HlSceneToolData>();
        }

        /// <summary>
        /// Both tests and updates the record. If enterTime is today per IsToday, it logs and
        /// returns true with every field untouched. Otherwise it restarts the day by setting
        /// questionCount back to 2, enterTime to now and an empty tool list, and returns false.
        /// hlBuildingType is never changed. The same-day log reads sceneToolDataLists.Count, so the
        /// list must be set on that path.
        /// </summary>
        public bool CheckIsSameDay()
        {
            if (ChineseCharacterUtility.IsToday(enterTime))
            {
                XPI.Log.Info($"这是同一天 继承旧数据咯：hlBuildingType:{hlBuildingType}  questionCount:{questionCount}   sceneToolDataLists.count:{sceneToolDataLists.Count}", Color.green);

                return true;
            }
            else
            {
                XPI.Log.Info($"这是新的一天 刷新数据咯", Color.green);

                this.questionCount = 2;
                this.enterTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
                this.sceneToolDataLists = new List<HlSceneToolData>();
                return false;
            }
        }
    }

    /// <summary>
    /// One scene tool of a given type at a named spawn point, with a count.
    /// </summary>
    [Serializable]
    public class HlSceneToolData
    {
        public SceneToolType sceneToolType;
        public string bornPointName;
        public int number;

        public HlSceneToolData() { }
        public HlSceneToolData(SceneToolType toolType, string name, int count)
        {
            this.sceneToolType = toolType;
            this.bornPointName = name;
            this.number = count;
        }
    }

    /// <summary>
    /// The tool names applied to one decorate part type.
    /// </summary>
    public class PartWardrobeTool
    {
        public DecoratePartType decoratePartType;
        public List<string> wardrobeTools;
    }
    /// <summary>
    /// Wardrobe state for one sprite, found by spriteID.
    /// </summary>
    public class SpriteWardrobeData
    {
        public string spriteID;
        public List<SpriteWardrobeStickerData> stickerData;  // 已装饰的贴纸
        public byte[] stickerTextureBytes;   // 可装饰的贴纸
        public string headdress;    // 已装饰的额部
        public string hat;    // 已装饰的帽子
        public List<PartWardrobeTool> partWardrobeTool; // 已装饰的部位装饰

        /// <summary>
        /// Only the two lists are created here. stickerTextureBytes, headdress and hat stay null
        /// until they are assigned.
        /// </summary>
        public SpriteWardrobeData()
        {
            stickerData = new List<SpriteWardrobeStickerData>();
            partWardrobeTool = new List<PartWardrobeTool>();
        }

        /// <summary>
        /// Creates the part list if it is null, then uses the first entry for this part type,
        /// adding a new empty entry when none exists. A name is added only if it is absent, so
        /// calling this twice with "x" for the same part leaves one "x".
        /// </summary>
        public void AddWardrobeTool(DecoratePartType decoratePartType, string toolName)
        {
            if (partWardrobeTool == null)
            {
                partWardrobeTool = new List<PartWardrobeTool>();
            }
            PartWardrobeTool curPartWardrobeTool = partWardrobeTool.Find(info => info.decoratePartType == decoratePartType);
            if (curPartWardrobeTool == null)
            {
                curPartWardrobeTool = new PartWardrobeTool
                {
                    decoratePartType = decoratePartType,
                    wardrobeTools = new List<string>()
                };
                partWardrobeTool.Add(curPartWardrobeTool);
            }

            if (!curPartWardrobeTool.wardrobeTools.Contains(toolName))
            {
                curPartWardrobeTool.wardrobeTools.Add(toolName);
            }
        }

        /// <summary>
        /// Does nothing when the list is null or no entry exists for this part type. Find returns
        /// null in that case, which fails the type pattern. Removing the last tool leaves that
        /// part's entry in the list with an empty name list.
        /// </summary>
        public void RemoveWardrobeTool(DecoratePartType decoratePartType, string toolName)
        {
            if (partWardrobeTool == null)
                return;
            if (partWardrobeTool.Find(info => info.decoratePartType == decoratePartType) is not PartWardrobeTool curPartWardrobeTool)
                return;

            if (curPartWardrobeTool.wardrobeTools.Contains(toolName))
            {
                curPartWardrobeTool.wardrobeTools.Remove(toolName);
            }
        }
    }
    /// <summary>
    /// One placed sticker: its name, id and the vectors of where and how it was placed.
    /// </summary>
    public class SpriteWardrobeStickerData
    {
        public Vector3 stickerPositions;
        public Vector3 spawnPointNormal;
        public Vector3 spawnPoint;
        public string stickerName;  // 贴纸名称
        public Vector3 point;
        public Vector3 origin;
        public int id;
    }
    /// <summary>
    /// Holiday state. Every int field is a 0 or 1 flag except playerLoseCount, which is a count.
    /// </summary>
    public class HlHolidayData
    {
        /// <summary>
        /// 当前节日
        /// </summary>
        public HolidayType holidayType;
        /// <summary>
        /// 是否存在节日数据
        /// </summary>
        public int hasHolidayData;
        /// <summary>
        /// 已预览节日
        /// </summary>
        public int hasPreviewHoliday;
        /// <summary>
        /// 已展示节日
        /// </summary>
        public int hasShowHoliday;
        /// <summary>
        /// 玩家当次节日失败次数
        /// </summary>
        public int playerLoseCount;
        /// <summary>
        /// Sets the same values as ResetHlHolidayData, so keep the two in step when adding fields.
        /// </summary>
        public HlHolidayData()
        {
            this.holidayType = HolidayType.无;
            this.hasHolidayData = 0;
            this.hasPreviewHoliday = 0;
            this.hasShowHoliday = 0; 
            this.playerLoseCount = 0;
        }

        /// <summary>
        /// Returns the record to its constructed state: no holiday, all flags 0 and the lose count
        /// 0.
        /// </summary>
        public void ResetHlHolidayData()
        {
            this.holidayType = HolidayType.无;
            this.hasHolidayData = 0;
            this.hasPreviewHoliday = 0;
            this.hasShowHoliday = 0;
            this.playerLoseCount = 0;
        }
    }
    /// <summary>
    /// 家园本地数据 用于保存 退去游戏重新进入保持住
    /// </summary>
    public class HomelandLocalData
    {
        #region  ---- 玩家行为 
        /// <summary>
        /// Set to 0 by the constructor and not otherwise used in this class.
        /// </summary>
        public int enterTime; 
        public int hasOpenSpriteAtlas;  // 是否打开过精灵列表
        public List<SpriteWardrobeData> spriteWardrobeDataList;  // 存储精灵装扮信息
        public List<HlBuildingSceneToolData> buildingSceneToolDataLists;  // 存储场景出现代换搜索物的物体列表
        #endregion
        #region  ---- 阿布小屋 
        /// <summary>
        /// Like parkEnterTime, only initialised to 0 here.
        /// </summary>
        public int houseEnterTime;   // 进入小屋时间
        public int houseRubbishCount; // 桌上垃圾个数
        public int hasAutoSpray;  // 是否老师自动喷水指导
        public List<HouseSpriteFruitData> _fruitDatas; 
        public int potCookCount;     // 锅中煮水果次数 
        public int hasOpenBook;  // 是否打开过阿布图书推荐
        public int hasTubWashGuide;  // 是否完成过浴缸清洗指导
        public int hasPlantingGuide;  // 是否完成过种植指导
        #endregion

        #region  ---- 阿布公园
        public int hasFirstClickTelevision;   // 第一次点击电视
        public int hasFirstClickBubble;  // 第一次点击泡泡机
        public int hasFirstClickBalloonMachine;  // 第一次点击气球机
        public int parkEnterTime;      // 进入公园时间
        public int parkRubbishCount;     // 公园垃圾个数
        public int hasFirstClickKiteMachine;   // 第一次点击风筝机
        public int hasFirstClickFishShadow;   // 第一次点击鱼影
        public List<HParkFishingGoodsData> _fishingGoodsDatas; 
        #endregion

        #region 节日元素
        public HlHolidayData holidayData;   // 节日数据
        #endregion

        #region 谷穗的迪迦奥特曼装扮  
        /// <summary>
        /// Declared as long, unlike the int enterTime fields.
        /// </summary>
        public long useMulanTime;  // 最近一次使用谷穗变身迪迦的时间戳，每次使用都更新
        #endregion

        /// <summary>
        /// Sets every flag and counter to 0 and creates every list and the holiday record, so a new
        /// instance needs no CheckData.
        /// </summary>
        public HomelandLocalData()
        {
            this.enterTime = 0;
            this.houseEnterTime = 0;
            this.houseRubbishCount = 0;
            this.hasOpenSpriteAtlas = 0;
            this.buildingSceneToolDataLists =  new List<HlBuildingSceneToolData>();
            this.hasAutoSpray = 0;
            this.hasTubWashGuide = 0;
            this.hasPlantingGuide = 0;
            this.potCookCount = 0;
            this.hasOpenBook = 0;
            this.parkEnterTime = 0;
            this.parkRubbishCount = 0;
            this.hasFirstClickKiteMachine = 0;
            this.hasFirstClickFishShadow = 0;
            this.hasFirstClickTelevision = 0;
            this.hasFirstClickBubble = 0;
            this.hasFirstClickBalloonMachine = 0;
            this._fruitDatas = new List<HouseSpriteFruitData>();
            this._fishingGoodsDatas = new List<HParkFishingGoodsData>();
            this.spriteWardrobeDataList =  new List<SpriteWardrobeData>();
            this.holidayData = new HlHolidayData();
            this.useMulanTime = 0;
        }

        /// <summary>
        /// Replaces only null members with new empty ones and keeps existing data. It does not
        /// check nested lists inside each building or wardrobe record, nor the fields inside
        /// holidayData.
        /// </summary>
        public void CheckData()
        {
            // 检查buildingSceneToolDataLists是否为null
            if (this.buildingSceneToolDataLists == null)
                this.buildingSceneToolDataLists = new List<HlBuildingSceneToolData>();
            // 检查_fruitDatas是否为null
            if (this._fruitDatas == null)
                this._fruitDatas = new List<HouseSpriteFruitData>();
            // 检查_fishingGoodsDatas是否为null
            if (this._fishingGoodsDatas == null)
                this._fishingGoodsDatas = new List<HParkFishingGoodsData>();
            // 检查spriteWardrobeDataList是否为null
            if (this.spriteWardrobeDataList == null)
                this.spriteWardrobeDataList = new List<SpriteWardrobeData>();
            // 检查holidayData是否为null
            if (this.holidayData == null)
                this.holidayData = new HlHolidayData();
        }

        /// <summary>
        /// Each Complete method sets its own flag to 1. Repeat calls change nothing, and this class
        /// has no way to clear these flags.
        /// </summary>
        public void CompleteAutoSpray()
        {
            this.hasAutoSpray = 1;
        }
        public void CompleteTubWashGuide()
        {
            this.hasTubWashGuide = 1;
        }
        public void CompletePlantingGuide()
        {
            this.hasPlantingGuide = 1;
        }
        public void CompleteFirstClickTelevision()
        {
            this.hasFirstClickTelevision = 1;
        }
        public void CompleteFirstClickBubble()
        {
            this.hasFirstClickBubble = 1;
        }
        public void CompleteFirstClickBalloonMachine()
        {
            this.hasFirstClickBalloonMachine = 1;
        }
        public void CompleteOpenSpriteAtlas()
        {
            this.hasOpenSpriteAtlas = 1;
        }
        public void CompleteOpenBook()
        {
            this.hasOpenBook = 1;
        }
        public void CompleteFirstClickFishShadow()
        {
            this.hasFirstClickFishShadow = 1;
        }
        public void CompleteFirstClickKiteMachine()
        {
            this.hasFirstClickKiteMachine = 1;
        }

        /// <summary>
        /// Also sets hasHolidayData, so a preview alone marks that holiday data exists. It needs
        /// holidayData to be non-null, which the constructor or CheckData ensures.
        /// </summary>
        public void CompletePreviewHoliday()
        {
            this.holidayData.hasHolidayData = 1;
            this.holidayData.hasPreviewHoliday = 1;
        }

        /// <summary>
        /// Like the preview case, it sets hasHolidayData along with hasShowHoliday.
        /// </summary>
        public void CompleteShowHoliday()
        {
            this.holidayData.hasHolidayData = 1;
            this.holidayData.hasShowHoliday = 1;
        }
    }
}
