/*
 * Holds the plain data objects of the age-based reading feature: a detail-panel payload, a
 * per-user local store, read-history entries and grade/module choices. AgeReadingLocalData owns
 * four ReadHistoryData lists plus search history and module choices. Its constructor creates them
 * all and CheckData recreates any that are null. ClearReadHistoryData empties the four history
 * lists, so it relies on those lists being non-null. ReadHistoryData and ModuleChooseData each
 * offer CheckIsSame, which matches entries on a subset of their fields rather than by reference.
 */
using System;
using App.Main;
using System.Collections.Generic;
namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// Carries one album's title, id, title audio, play module type and its audio or media items;
    /// nothing here creates the arrays, so either may be null.
    /// </summary>
    public class DetailPanelData
    {
        public string title;
        public string albumId;
        public string titleAudioUrl;
        public AgeReadingProxy.PlayModuleType moduleType;
        public AlbumAudioData[] albumAudioData;
        public AlbumMediaData[] albumMediaData;
    }
    
    public class AgeReadingLocalData
    {
        //搜索历史
        public List<string> searchHistoryLists;
        //最近阅读的数据
        public List<ReadHistoryData> lastReadHistoryData;
        public List<ReadHistoryData> mediaReadHistoryData;
        public List<ReadHistoryData> audioReadHistoryData;
        public List<ReadHistoryData> picbookReadHistoryData;
        
        /// <summary>
        /// Not set by the constructor, so a new instance starts at the enum's zero value.
        /// </summary>
        public AgeReadingProxy.AgeType currentAgeType;
        //是否是第一次点击切换了年级，如果是零，就弹出切换年级中的所有年级
        public int isFirstClickChangeAge;
        
        public List<ModuleChooseData> moduleChooseDatas;

        /// <summary>
        /// Creates every list empty so a fresh instance can be read and cleared without null
        /// checks.
        /// </summary>
        public AgeReadingLocalData()
        {
            searchHistoryLists = new List<string>();
            lastReadHistoryData = new List<ReadHistoryData>();
            mediaReadHistoryData = new List<ReadHistoryData>();
            audioReadHistoryData = new List<ReadHistoryData>();
            picbookReadHistoryData = new List<ReadHistoryData>();
            isFirstClickChangeAge = 0;
            moduleChooseDatas = new List<ModuleChooseData>();
        }
        /// <summary>
        /// 检查各列表数据是否存在，不存在则创建
        /// </summary>
        public void CheckData()
        {
            // Only null lists are replaced; existing lists keep their entries, and the value-type
            // fields are left unchanged.
            if (searchHistoryLists == null)
            {
                searchHistoryLists = new List<string>();
            }
            if (lastReadHistoryData == null)
            {
                lastReadHistoryData = new List<ReadHistoryData>();
            }
            if (mediaReadHistoryData == null)
            {
                mediaReadHistoryData = new List<ReadHistoryData>();
            }
            if (audioReadHistoryData == null)
            {
                audioReadHistoryData = new List<ReadHistoryData>();
            }
            if (picbookReadHistoryData == null)
            {
                picbookReadHistoryData = new List<ReadHistoryData>();
            }

            if (moduleChooseDatas == null)
            {
                moduleChooseDatas = new List<ModuleChooseData>();
            }
        }

        //登出时清除历史数据
        public void ClearReadHistoryData()
        {
            // Search history, module choices, age type and the first-click flag are kept. Each
            // history list must be non-null, so call CheckData first on an instance that may lack
            // one.
            lastReadHistoryData.Clear();
            mediaReadHistoryData.Clear();
            audioReadHistoryData.Clear();
            picbookReadHistoryData.Clear();
        }

    }
    
    [Serializable]
    public class ReadHistoryData
    {
        public AgeReadingProxy.PlayModuleType playModuleType;
        public string title;
        public string albumId;
        public string albumName;
        public string compositionId;
        public string coverPath;
        public bool isVip;
        
        //后增数据，来自于哪个照片剧
        public string from;
        public string fromModule;

        public ReadHistoryData()
        {
        }

        /// <summary>
        /// Copies field by field; strings are immutable, so changing the copy never alters data. A
        /// null data throws NullReferenceException.
        /// </summary>
        public ReadHistoryData(ReadHistoryData data)
        {
            this.playModuleType = data.playModuleType;
            this.title = data.title;
            this.albumId = data.albumId;
            this.albumName = data.albumName;
            this.compositionId = data.compositionId;
            this.coverPath = data.coverPath;
            this.isVip = data.isVip;
            this.from = data.from;
            this.fromModule = data.fromModule;
        }

        /// <summary>
        /// Leaves from and fromModule null; they are set separately when the entry's source is
        /// known.
        /// </summary>
        public ReadHistoryData(AgeReadingProxy.PlayModuleType type,string titleName, string albId,string alName, string id, string coPath,bool vip)
        {
            this.playModuleType = type;
            this.title = titleName;
            this.albumId = albId;
            this.albumName = alName;
            this.compositionId = id;
            this.coverPath = coPath;
            this.isVip = vip;
        }

        /// <summary>
        /// Matches on compositionId and playModuleType only. For example, the same composition
        /// saved with a new title or cover still counts as the same entry. Strings compare by
        /// content, and two null ids with equal types also match.
        /// </summary>
        public bool CheckIsSame(ReadHistoryData referData)
        {
            if (referData.compositionId == compositionId && referData.playModuleType == playModuleType)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads a stored entry. coverPath, from and fromModule are optional; every other key is
        /// indexed directly. title and albumName are never read and stay null.
        /// </summary>
        public ReadHistoryData(Babybus.Uno.BBJsonObject jsonObject)
        {
            var data = jsonObject.AsDictionary();
            // The stored int is cast to the enum without a range check, so an unknown number gives
            // an undefined enum value rather than an error.
            playModuleType = (AgeReadingProxy.PlayModuleType)data["playModuleType"].AsInt();
            compositionId = data["compositionId"].AsString();
           albumId = data["albumId"].AsString();
            if (data.TryGetValue("coverPath", out var cover))
            {
                coverPath = cover.AsString();
            }
            isVip = data["isVip"].AsBool();
            if (data.TryGetValue("from", out var fromValue))
            {
                from = fromValue.AsString();
            }
            if (data.TryGetValue("fromModule", out var fromModuleValue))
            {
                fromModule = fromModuleValue.AsString();
            }
        }
    }

    //年级和模块选择 
    [Serializable]
    public class ModuleChooseData
    {
        public AgeReadingProxy.AgeType ageType;
        public string moduleName;
        public bool hasChoose;

        public ModuleChooseData()
        {

        }

        public ModuleChooseData(AgeReadingProxy.AgeType age,string name)
        {
            this.ageType=age;
            this.moduleName = name;
            this.hasChoose = true;
        }

        /// <summary>
        /// 检查是否相同的数据
        /// </summary>
        public bool CheckIsSame(AgeReadingProxy.AgeType age, string name) {
            // hasChoose is not compared, so a chosen and an unchosen entry for the same age and
            // module still match.
            return this.ageType == age && this.moduleName == name;
        }

        public void UpdateHasChoose(bool hasC) {
            this.hasChoose = hasC;
        }

    }

  
}
