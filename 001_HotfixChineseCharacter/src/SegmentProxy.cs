/*
 * Builds the lists of asset segment names that scenes, lessons, review games, homeland buildings
 * and course screens need before they load. Names come from fixed lists, from formatted ids
 * (lesson numbers padded to three digits, character codes as four hex digits) and from lookups in
 * TableDataProxy, ConfigProxy, GameProxy and stored player data fetched from AppCore.Facade.
 * Larger builders reuse smaller ones; for example, GetCheckpointSegment pulls in the learn, write,
 * read, consolidation and age-reading segments. Many builders take a flag that, when set and a
 * SegmentDownloadProxy is registered, passes the finished list to CheckPlayableSegment and returns
 * that list instead. OnRegistered must run before the table- and config-based methods are called,
 * because it fills the cached proxy fields they read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Text.RegularExpressions;
using XPI;
using static Hotfix.AppCore;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using Hotfix.ChineseCharacter.CharacterLearning;


namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 片段模块，管理片段逻辑操作
    /// </summary>
    public class SegmentProxy : BaseProxy
    {
        /// <summary>
        /// Name this proxy is registered and looked up under. GetWordsLearnSegments uses it to
        /// reach the registered instance through the facade.
        /// </summary>
        public const string NAME = "SegmentProxy";
        /// <summary>
        /// Segment name added to several lists below: challenge tower, holiday entrances, the word
        /// table and the story map sprite entry.
        /// </summary>
        public readonly string pronunciation = "pronunciation";
        public readonly string homeland = "homeland";
        public readonly string des = "des";

        /// <summary>
        /// Registers under the same string as NAME, so a lookup with either value reaches this
        /// proxy.
        /// </summary>
        public SegmentProxy() : base("SegmentProxy") { }

        /// <summary>
        /// 卡片组表
        /// </summary>
        private TableDataProxy _tableDataProxy;
        /// <summary>
        /// Filled in OnRegistered from the proxy registered as "CommonProxy". It supplies learn,
        /// write and read types, checkpoint game data, lesson and chapter limits and unit test data
        /// to most builders here.
        /// </summary>
        private ConfigProxy _configProxy;
        /// <summary>
        /// Backing field for DownloadProxy. It stays null until a proxy named
        /// "SegmentDownloadProxy" is found in the facade.
        /// </summary>
        private Download.SegmentDownloadProxy _downloadProxy;
        /// <summary>
        /// Fetched lazily by GetLearnStepSegment and then reused, so repeated learn step lookups
        /// ask the facade only once.
        /// </summary>
        private GameProxy _gameProxy;

        /// <summary>
        /// 片段下载模块
        /// </summary>
        public Download.SegmentDownloadProxy DownloadProxy
        {
            get
            {
                // While the field is null the facade is asked again on every access. The property
                // therefore returns null until the download proxy is registered, and after that it
                // keeps the first instance found. Callers test for null before calling
                // CheckPlayableSegment on it.
                if (_downloadProxy == null)
                {
                    _downloadProxy = AppCore.Facade.GetProxy<Download.SegmentDownloadProxy>("SegmentDownloadProxy");
                }
                return _downloadProxy;
            }
        }

        /// <summary>
        /// Caches the table and config proxies. Any method that reads _tableDataProxy or
        /// _configProxy depends on this having run first, otherwise it fails on a null field.
        /// </summary>
        protected override void OnRegistered()
        {

            _tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
        }

        protected override void OnRemoved() { }

        /// <summary>
        /// 获取家长中心的片段列表
        /// </summary>
        /// <returns>家长中心片段</returns>
        public List<string> GetParentCenterSegs()
        {
            // A new list is built on every call, so a caller can add to or change it without
            // affecting later calls.
            List<string> parentCenterSegandName = new List<string>();
            parentCenterSegandName.Add("parentcenter");
            parentCenterSegandName.Add("skiptable");
            parentCenterSegandName.Add("comaddition");
            parentCenterSegandName.Add("dynamicfont");
            return parentCenterSegandName;
        }

        /// <summary>
        /// 获取精灵片段名
        /// </summary>
        public string[] GetSpriteSegmentName(string spriteId)
        {
            // The segment of a sprite is its type id from the sprite table, lowercased and wrapped
            // in a one-element array.
            string[] segName = new string[] { _tableDataProxy.GetSpriteTypeID(spriteId).ToLower() };
            return segName;
        }

        /// <summary>
        /// 获取片段精灵名称列表，不需要对应关系。
        /// </summary>
        /// <param name="spriteIds"></param>
        /// <returns></returns>
        public List<string> GetSpriteSegmentNames(List<string> spriteIds)
        {
            // Null input returns an empty list. Sprites that share a type id produce one segment
            // name, in first-seen order: ids whose types are A, B, A give [a, b].
            List<string> segmentNameList = new List<string>();
            if (spriteIds == null)
                return segmentNameList;

            string segmentName;
            for (int i = 0; i < spriteIds.Count; i++)
            {
                segmentName = _tableDataProxy.GetSpriteTypeID(spriteIds[i]).ToLower();
                if (!segmentNameList.Contains(segmentName))
                    segmentNameList.Add(segmentName);
            }
            return segmentNameList;
        }

        /// <summary>
        /// 获取精灵片段片名称
        /// </summary>
        /// <param name="spriteId"></param>
        /// <returns></returns>
        public string GetSpriteSegmentCatalogName(string spriteId)
        {
            // Same value as GetSpriteSegmentName, returned as a plain string instead of an array.
            return _tableDataProxy.GetSpriteTypeID(spriteId).ToLower();
        }

        /// <summary>
        /// 获得所有已获得的精灵片段名
        /// </summary>
        /// <returns>拥有的精灵分段名称</returns>
        public List<string> GetAllGotSpritSegmentNames(bool isNeedUpdateSegment = true)
        {
            // Reads the sprites the player owns from StorageCommonDataProxy.GotSprites and keeps
            // one segment per distinct sprite type.
            List<string> segmentNameList = new List<string>();
            var spriteInfos = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").GotSprites;

            string segmentName;
            for (int i = 0; i < spriteInfos.Count; i++)
            {
                string spriteId = spriteInfos[i].spriteID;
                segmentName = GetSpriteSegmentCatalogName(spriteId);
                if (!segmentNameList.Contains(segmentName))
                    segmentNameList.Add(segmentName);
            }

            // With isNeedUpdateSegment false, or with no download proxy, the raw list is returned.
            // Otherwise the list returned by CheckPlayableSegment is used instead. Calling with
            // the default true also runs the DownloadProxy getter, which fills _downloadProxy as a
            // side effect.
            if (!isNeedUpdateSegment || DownloadProxy == null)
            {
                return segmentNameList;
            }
            else
            {
                return DownloadProxy.CheckPlayableSegment(segmentNameList);
            }
        }

        /// <summary>
        /// 获取记忆大陆场景的片段名 增加对应精灵片段
        /// </summary>
        /// <returns>记忆大陆片段名</returns>
        public string[] GetAgeReadingSegmentName()
        {
            // Fixed segment set for the age reading scene. GetCheckpointSegment (after lesson 1)
            // and the story map extracurricular entry both append it.
            string[] segName = new string[] {  "agereading", "agereadingextra", "comaddition", "studywindow", "historystoryvideo", "dynamicnotofont" };
            return segName;
        }

        /// <summary>
        /// 获取地图片段名
        /// </summary>
        /// <param name="mapId">地图id</param>
        /// <returns>地图片段名</returns>
        public string GetMapSegmentName(int mapId)
        {
            // D2 pads to at least two digits: map 3 gives "storymap03" and map 12 gives
            // "storymap12". Longer ids are not truncated.
            return string.Format("storymap{0:D2}", mapId);
        }

        /// <summary>
        /// 获取课程片段名
        /// </summary>
        /// <param name="lesson">课程id</param>
        /// <returns>课程片段名</returns>
        public string[] GetLessonSegmentName(int lesson)
        {
            // D3 pads to three digits, so lesson 7 gives "lesson007". The same format string is
            // repeated inline in several builders below, so any change to the naming must be made
            // in each of them.
            string[] segName = new string[] { string.Format("lesson{0:D3}", lesson) };
            return segName;
        }

        /// <summary>
        /// 获取课程片段片名
        /// </summary>
        /// <param name="lesson"></param>
        /// <returns></returns>
        public string GetLessonSegmentCatalogName(int lesson)
        {
            return string.Format("lesson{0:D3}", lesson);
        }

        /// <summary>
        /// 获得所有课程片段片名
        /// </summary>
        /// <returns></returns>
        public string[] GetAllLessonSegmentCatalogName()
        {
            // Builds lesson001 up to the configured maxLesson inclusive. A maxLesson below 1 gives
            // an empty array. No download check is applied here.
            List<string> segmentNameList = new List<string>();
            int max = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").maxLesson;
            for (int i = 1; i <= max; i++)
            {
                segmentNameList.Add(GetLessonSegmentCatalogName(i));
            }
            return segmentNameList.ToArray();
        }

        /// <summary>
        /// 获得课程片段片名
        /// </summary>
        /// <param name="lessons"></param>
        /// <returns></returns>
        public string[] GetRangeLessonSegmentCatalogName(int[] lessons)
        {
            // Keeps the order and any duplicates of the input ids: [9, 8, 7] gives lesson009,
            // lesson008, lesson007. When a download proxy exists, the list then goes through
            // CheckPlayableSegment.
            List<string> segmentNameList = new List<string>();

            for (int i = 0; i < lessons.Length; i++)
            {
                string segmentName = GetLessonSegmentCatalogName(lessons[i]);
                segmentNameList.Add(segmentName);
            }

            return (DownloadProxy == null ? segmentNameList : DownloadProxy.CheckPlayableSegment(segmentNameList)).ToArray();
        }

        /// <summary>
        /// 获得课程片段片名
        /// </summary>
        /// <param name="lessons"></param>
        /// <returns></returns>
        public List<string> GetLessonSegment(List<int> lessons)
        {
            // Same naming as GetRangeLessonSegmentCatalogName, but returns a list and applies no
            // download check.
            List<string> segmentNameList = new List<string>();

            for (int i = 0; i < lessons.Count; i++)
            {
                string segmentName = GetLessonSegmentCatalogName(lessons[i]);
                segmentNameList.Add(segmentName);
            }
            return segmentNameList;
        }

        /// <summary>
        /// 获取课程片段片名
        /// </summary>
        /// <param name="itemType">游戏类型</param>
        /// <returns>片段路径</returns>
        public string GetSpriteTrainCatalogName(TrainingItemType itemType)
        {
            // The enum member name is lowercased and placed after the "spritetrain" prefix.
            return "spritetrain" + itemType.ToString().ToLower();
        }

        /// <summary> 
        /// 关注度巩固及训练馆通用片段名
        /// </summary>
        /// <param name="itemType">训练面板上的图标选项</param>
        /// <returns>训练面板上的图标对应的游戏名</returns>
        public List<string> GetSpriteTrainSegmentName(TrainingItemType[] itemTypes)
        {
            // Adds one segment per item type in array order, keeping duplicates, then five shared
            // segments that the training games load together.
            List<string> segName = new List<string>();
            for (int i = 0; i < itemTypes.Length; i++)
            {
                segName.Add(GetSpriteTrainCatalogName(itemTypes[i]));
            }
            segName.Add("settlement");
            segName.Add("spritetraincommon");
            segName.Add("commonsegaddition");
            segName.Add("commoneffectaddition");
            segName.Add("t01");
            return segName;
        }

        /// <summary>
        /// 获取训练模块片段名
        /// </summary>
        /// <returns>训练模块片段名</returns>
        public List<string> GetTrainModuleSegmentName()
        {
            // Fixed segment set for the training module. GetStoryMapUIEntryTrainingSegment wraps
            // it with the download check.
            List<string> segmentNameList = new List<string>();
            segmentNameList.Add("dynamicfont");
            segmentNameList.Add("trainmodule");
            segmentNameList.Add("t01");
            segmentNameList.Add("storymapuiaddition");
            segmentNameList.Add("spritetraincommon");
            segmentNameList.Add("studywindow");
            segmentNameList.Add("settlement");
            return segmentNameList;
        }

        /// <summary>
        /// 按照文件夹存放绘本
        /// </summary>
        public string GetPicBookCatalogName(int index)
        {
            // No zero padding here, unlike lesson and map names: index 3 gives "picbook3".
            return string.Format("picbook{0}", index);
        }

        /// <summary>
        /// 获取内容片段名称
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public string GetTargetWordSegmentName(string word)
        {
            // Maps a word to the lesson that teaches it and returns that lesson's segment name.
            // The word must exist in the word table, because the result is read without a null
            // check.
            WordLibrary wordData = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetWordData(word);
            return GetLessonSegmentCatalogName(wordData.Lesson);
        }

        /// <summary>
        /// 获取全部的内容片段名称（倒退游戏用）
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public List<string> GetWordSegmentName(string[] words, bool isNeedUpdateSegment = true)
        {
            // Null or empty input returns an empty list before any table lookup or download check.
            List<string> segmentNameList = new List<string>();

            if (words == null || words.Length == 0)
            {
                return segmentNameList;
            }

            // Records lessons already added, so several words from one lesson produce a single
            // lesson segment. Output order follows the first word seen for each lesson.
            List<int> insertedLesson = new List<int>();

            TableDataProxy tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            for (int i = 0; i < words.Length; i++)
            {
                WordLibrary wordData = tableDataProxy.GetWordData(words[i]);

                // A word missing from the table is logged as an error with the word itself and
                // skipped, so the rest of the list is still built.
                if (wordData == null)
                {
                    Debug.LogError(words[i]);
                    continue;
                }

                if (!insertedLesson.Contains(wordData.Lesson))
                {
                    insertedLesson.Add(wordData.Lesson);
                    segmentNameList.Add(GetLessonSegmentCatalogName(wordData.Lesson));
                }
            }

            if (DownloadProxy == null || !isNeedUpdateSegment)
            {
                return segmentNameList;
            }
            else
            {
                return DownloadProxy.CheckPlayableSegment(segmentNameList);
            }
        }



        /// <summary>
        /// 获取全部的内容 包括当前课程的加载当前课程的对应词片段 词附加片段
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public List<string> GetWordAllSegmentName(string[] words, bool isNeedUpdateSegment = true)
        {
            // Same as GetWordSegmentName, except that each new lesson also brings its word
            // addition segments.
            List<string> segmentNameList = new List<string>();

            if (words == null || words.Length == 0)
            {
                return segmentNameList;
            }

            List<int> insertedLesson = new List<int>();

            TableDataProxy tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            for (int i = 0; i < words.Length; i++)
            {
                WordLibrary wordData = tableDataProxy.GetWordData(words[i]);

                if (wordData == null)
                {
                    Debug.LogError(words[i]);
                    continue;
                }

                // For a lesson seen for the first time, its lesson segment is followed directly by
                // its word addition segments, when GetLessonWordAdditionAssets returns any.
                if (!insertedLesson.Contains(wordData.Lesson))
                {
                    insertedLesson.Add(wordData.Lesson);
                    segmentNameList.Add(GetLessonSegmentCatalogName(wordData.Lesson));
                    var lessonAdditionAssets = GetLessonWordAdditionAssets(wordData.Lesson);
                    if (lessonAdditionAssets != null)
                    {
                        segmentNameList.AddRange(lessonAdditionAssets);
                    }
                }
            }

            if(DownloadProxy == null || !isNeedUpdateSegment)
            {
                return segmentNameList;
            }else
            {
                return DownloadProxy.CheckPlayableSegment(segmentNameList);
            }
            
        }

        /// <summary>
        /// 获取附加卡片资源名
        /// </summary>
        /// <param name="lessonId">课程id</param>
        /// <returns>附加卡片资源名</returns>
        private string[] GetLessonWordAdditionAssets(int lessonId)
        {
            // Returns null, not an empty array, for puzzle-type lessons or lessons without a
            // feedback prop, so callers test for null before AddRange. Otherwise it returns one
            // addition segment per lesson word, as built by GetWordAdditionAssets.
            if (_configProxy.GetLearnType(lessonId) == CharacterLearning.LearnStep.LearnType.拼图 || !AppCore.Facade.GetProxy<GameProxy>("GameProxy").IsLessonWithFeedbackProp(lessonId))
            {
                return null;
            }
            else
            {
                return GetWordAdditionAssets(lessonId);
            }
        }



        /// <summary>
        /// 获取词表已学的词汇片段
        /// </summary>
        /// <param name="isNeedUpdateSegment"></param>
        /// <returns></returns>
        public List<string> GetAllLearnedWordSegmentName(bool isNeedUpdateSegment = true)
        {
            // Reduces the stored list of learned words to one lesson segment per distinct lesson,
            // in first-seen order.
            List<string> segmentNameList = new List<string>();

            List<int> insertedLesson = new List<int>();

            List<string> learnedWords = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").LearnedWords;

            TableDataProxy tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            for (int i = 0; i < learnedWords.Count; i++)
            {
                // Each learned word is read from the table and its Lesson used directly. Unlike
                // GetWordSegmentName, there is no branch that skips a word without table data.
                WordLibrary wordData = tableDataProxy.GetWordData(learnedWords[i]);

                if (!insertedLesson.Contains(wordData.Lesson))
                {
                    insertedLesson.Add(wordData.Lesson);
                    string segmentName = GetLessonSegmentCatalogName(wordData.Lesson);

                    segmentNameList.Add(segmentName);
                }
            }
            if (DownloadProxy == null || !isNeedUpdateSegment)
            {
                return segmentNameList;
            }
            else
            {
                return DownloadProxy.CheckPlayableSegment(segmentNameList);
            }
        }

        /// <summary>
        /// 获取历史人物片段名字
        /// </summary>
        /// <param name="minCheckpoint">最低学习关卡</param>
        /// <returns></returns>
        public List<string> GetHistoryCharacterSegmentName(int minCheckpoint)
        {
            // Starts with the two shared history story segments. It then probes the history prefab
            // table over five consecutive checkpoints from minCheckpoint, with three game types
            // each, so fifteen keys are tried.
            List<string> segmentNameList = new List<string>() { "historystory", "historystoryvideo" };

            HistoryPrefabData prefabData;
            bool isPreloadGame = false;
            for (int checkPoint = 0; checkPoint < 5; checkPoint++)
            {
                for (AnswerQuestionType gameType = 0; gameType < (AnswerQuestionType)3; gameType++)
                {
                    // Keys have the form "checkpoint_type", with the type counted from 1.
                    // minCheckpoint + checkPoint is added as integers before "_" is joined, so
                    // minCheckpoint 10, checkPoint 2 and gameType 0 give the key "12_1".
                    prefabData = Hotfix.Table.Finder.Get<HistoryPrefabData>(minCheckpoint + checkPoint + "_" + ((int)gameType + 1));
                    if (prefabData != null)
                    {
                        // Only the first prefab found adds a game segment. Later matches add only
                        // their scene segments, and those are deduplicated.
                        if (!isPreloadGame)
                        {
                            segmentNameList.Add(GetHistoryStoryGameCatalogName(prefabData.PrefabName));
                            isPreloadGame = true;
                        }

                        string sceneCatalogName = GetHistoryStorySceneCatalogName(prefabData.ScenePrefabName);

                        if (sceneCatalogName != null)
                        {
                            if (!segmentNameList.Contains(sceneCatalogName))
                            {
                                segmentNameList.Add(sceneCatalogName);
                            }
                        }
                    }
                }
            }

            return segmentNameList;
        }

        /// <summary>
        /// 获取历史人物闪卡游戏片段名
        /// </summary>
        /// <param name="checkpoint">关卡</param>
        /// <param name="gameType"></param>
        /// <returns></returns>
        public List<string> GetHistoryStorySegmentName(int checkpoint, AnswerQuestionType gameType)
        {
            // Single-key version: checkpoint 4 with gameType 1 looks up "4_2". Without a matching
            // row, only "historystory" is returned.
            List<string> segmentNameList = new List<string>() { "historystory" };

            HistoryPrefabData prefabData = Hotfix.Table.Finder.Get<HistoryPrefabData>(checkpoint + "_" + ((int)gameType + 1));
            if (prefabData != null)
            {
                segmentNameList.Add(GetHistoryStoryGameCatalogName(prefabData.PrefabName));

                string sceneCatalogName = GetHistoryStorySceneCatalogName(prefabData.ScenePrefabName);

                if (sceneCatalogName != null)
                {
                    segmentNameList.Add(sceneCatalogName);
                }
            }

            return segmentNameList;
        }

        /// <summary>
        /// 获取闪卡历史人物片段名
        /// </summary>
        /// <param name="prefabName">prefab名字</param>
        /// <returns>片段路径</returns>
        public string GetHistoryStoryGameCatalogName(string prefabName)
        {
            // Removes every digit, then every underscore, then lowercases. "Abc_12" becomes
            // "Abc_", then "Abc", then "hscharacterabc".
            prefabName = Regex.Replace(prefabName, @"\d", "");
            return "hscharacter" + prefabName.Replace("_", "").ToLower();
        }

        /// <summary>
        /// 获取历史故事场景片段名
        /// </summary>
        /// <param name="sceneName">历史场景名</param>
        /// <returns>片段路径</returns>
        public string GetHistoryStorySceneCatalogName(string sceneName)
        {
            // A null or empty scene name gives null, and both history builders skip a null result.
            if (string.IsNullOrEmpty(sceneName)) return null;
            string[] splitNames = sceneName.Split("_");
            if (splitNames == null || splitNames.Length < 1)
            {
                return null;
            }

            // Only the text before the first underscore is kept: "Forest_02" gives "hsmapforest".
            return "hsmap" + splitNames[0].ToLower();
        }

        /// <summary>
        /// 古诗复习游戏用的片段
        /// </summary>
        /// <returns>片段名</returns>
        public List<string> GetOldReviewSeg(OldWordGameType oldWordGame, bool isAR = false)
        {
            // Four shared review segments, the AR pair when isAR is set, then one segment for the
            // chosen game. A game type not named in the switch adds nothing more.
            List<string> segmentNameList = new List<string>()
            {
                "settlement","commoneffectaddition", "oldwordreviewcommon", "commonsegaddition"
            };
            if (isAR)
            {
                segmentNameList.Add("arquestionaddition");
                segmentNameList.Add("arcard");
            }
            switch (oldWordGame)
            {
                case OldWordGameType.救小滴答:
                    segmentNameList.Add("oldwordreviewrescue");
                    break;

                case OldWordGameType.跳沙地:
                    segmentNameList.Add("oldwordreviewjumpsandpit");
                    break;

                case OldWordGameType.爬梯踩怪:
                    segmentNameList.Add("oldwordreviewtreadmonster");
                    break;

                case OldWordGameType.躲避小熊:
                    segmentNameList.Add("oldwordreviewavoidbears");
                    break;
            }
            return segmentNameList;
        }

        /// <summary>
        /// 获取反馈建筑物所需片段名
        /// </summary>
        /// <param name="buildingType">建筑物类型</param>
        /// <returns>片段名</returns>
        public List<string> GetTargetBuildingSegments(HlBuildingType buildingType)
        {
            // Five segments shared by the feedback buildings. The switch adds the building's own
            // segments, and a building type not listed gets only these five.
            List<string> segmentNames = new List<string>()
            {
                "storymapfloatingframeui","commoneffectaddition","homelandaudio","homelandtool","homelandholiday"
            };

            switch (buildingType)
            {
                case HlBuildingType.精灵之家:
                    segmentNames.AddRange(new List<string>() { "homelandspritehouse", "homelandwardrobe" });
                    break;

                case HlBuildingType.超市:
                    segmentNames.AddRange(new List<string>() { "homelandsupermarket", "homelandcandysprite" });
                    break;

                case HlBuildingType.挑战塔:
                    segmentNames.AddRange(new List<string>() { "homelandchallengetower", pronunciation, });
                    break;

                case HlBuildingType.公园:
                    segmentNames.AddRange(new List<string>() { "homelandpark", "homelandcakesprite" });
                    break;

                case HlBuildingType.节日入口:
                    // For the holiday entrance, the segments depend on the holiday that
                    // HomelandCommonProxy reports now. Any holiday other than the two handled adds
                    // nothing beyond the shared five.
                    switch (AppCore.Facade.GetProxy<HomelandCommonProxy>("HomelandCommonProxy").GetCurrentHolidayType(false))
                    {
                        case HolidayType.端午节:
                            segmentNames.AddRange(new List<string>() { "homelanddragonboat", pronunciation,"settlement", });
                            break;

                        case HolidayType.游泳比赛:
                            segmentNames.AddRange(new List<string>() { "homelandswimminggame", pronunciation, "settlement" });
                            break;
                    }

                    break;
            }
            return segmentNames;
        }

        public List<string> GethomelandchallengetowerSegments()
        {
            // Fixed challenge tower set, then one segment per owned sprite type.
            // GetAllGotSpritSegmentNames applies its own download check with its default argument.
            // Names that appear in both parts are not removed.
            List<string> segmentNames = new List<string>()
            {
                "storymapfloatingframeui","commoneffectaddition","homelandaudio","homelandtool","homelandholiday","homelandchallengetower","dynamicfont", "homeland", "homelandmainland", "homelandspeiteatlas","homelandspritehouse", pronunciation
            };

            segmentNames.AddRange(GetAllGotSpritSegmentNames());

            return segmentNames;
        }

        public List<string> GetWardrobeSegments() 
        {

            // Fixed wardrobe set with no download check.
            List<string> segmentNames = new List<string>()
            {

                "homeland","homelandaudio","homelandtool","homelandwardrobe"
            };
            return segmentNames;
        }

        /// <summary>
        /// 获得家园节日片段名
        /// </summary>
        /// <param name="isJudgeNeedDownload"></param>
        /// <param name="holidayType"></param>
        /// <returns></returns>
        public string[] GetHolidaySegments(bool isJudgeNeedDownload = false, HolidayType holidayType = HolidayType.无)
        {
            // HolidayType.无 means no holiday was passed in, so the current holiday is read from
            // HomelandCommonProxy.
            if (holidayType == HolidayType.无)
            {
                holidayType = AppCore.Facade.GetProxy<HomelandCommonProxy>("HomelandCommonProxy").GetCurrentHolidayType(false);
            }
          
            List<string> segmentNames = new List<string>()
            {
                "storymapfloatingframeui","commoneffectaddition","homeland","homelandaudio","homelandtool","homelandholiday","dynamicfont",pronunciation,"settlement"
            };

            // The owned sprite segments and the recent lesson word segments are already passed
            // through the download check inside their builders when a download proxy exists.
            segmentNames.AddRange(GetAllGotSpritSegmentNames());

            segmentNames.AddRange(GetHomelandWordSegments());

            switch (holidayType)
            {                
                case HolidayType.端午节:
                    segmentNames.Add("homelanddragonboat");
                    break;
                case HolidayType.游泳比赛:
                    segmentNames.Add("homelandswimminggame");
                    break;
            }

            // Passes the whole combined list through CheckPlayableSegment. This path calls the
            // DownloadProxy property without a null check, so a caller passing true needs the
            // download proxy to be registered.
            if (isJudgeNeedDownload)
            {
                segmentNames = DownloadProxy.CheckPlayableSegment(segmentNames);
            }

            
            return segmentNames.ToArray();
        }

        /// <summary>
        /// 获取教学段所需片段名
        /// </summary>
        /// <param name="lessonId">课程id</param>
        /// <param name="isAR">是否跟拼卡相关</param>
        /// <returns>教学段拼卡片段名</returns>
        public List<string> GetLearnStepSegment(int lessonId, bool isAR = false)
        {
            // Every learn step list starts with "learnstep". The rest depends on the learn type
            // that ConfigProxy assigns to the lesson.
            List<string> segmentNameList = new List<string>();
            segmentNameList.Add("learnstep");

            // 避免每个游戏都读取 gameProxy
            if (_gameProxy == null)
            {
                _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            }

            switch (_configProxy.GetLearnType(lessonId))
            {
                case CharacterLearning.LearnStep.LearnType.碰碰车:
                    segmentNameList.Add("learnstepbumpercar");
                    segmentNameList.Add("learnstepdisplaypanel");

                    // For bumper car lessons up to 3 outside AR, one themed track is loaded:
                    // lesson 2 gets ice, lesson 3 gets grass, and any other value gets candy. Term
                    // lesson segments are added only for lessons 2 and 3.
                    if (lessonId <= 3 && !isAR)
                    {
                        switch (lessonId)
                        {
                            case 2:
                                segmentNameList.Add("learnstepbumpercarice");
                                segmentNameList.AddRange(GetLessonLearnStepTermAllWordLessonAssets(lessonId));
                                break;

                            case 3:
                                segmentNameList.Add("learnstepbumpercargrass");
                                segmentNameList.AddRange(GetLessonLearnStepTermAllWordLessonAssets(lessonId));
                                break;

                            default:
                                segmentNameList.Add("learnstepbumpercarcandy");
                                break;
                        }
                    }
                    else
                    {
                        // Later or AR bumper car lessons load all three themes plus the term
                        // lessons. This branch also saves lessonId through
                        // StorageLocalBabyConfigProxy.UpdateSave and removes
                        // "LearnStepBumperCarProxy" from the facade. It does so whenever it runs,
                        // including when reached from the delete and connecting course builders.
                        segmentNameList.AddRange(GetLessonLearnStepTermAllWordLessonAssets(lessonId));
                        AppCore.Facade.GetProxy<StorageLocalBabyConfigProxy>("StorageLocalBabyConfigProxy").UpdateSave(lessonId);

                        segmentNameList.Add("learnstepbumpercargrass");
                        segmentNameList.Add("learnstepbumpercarice");
                        segmentNameList.Add("learnstepbumpercarcandy");
                        AppCore.Facade.RemoveProxy("LearnStepBumperCarProxy");

                    }

                    // Bumper car, maze, angling and claw machine lessons add word additions only
                    // when GameProxy says the lesson fills card images. Puzzle and collect-cards
                    // lessons add them unconditionally.
                    if (_gameProxy.IsLessonFillCardImage(lessonId))
                    {
                        segmentNameList.AddRange(GetWordAdditionAssets(lessonId));
                    }

                    break;

                case CharacterLearning.LearnStep.LearnType.拼图:
                    segmentNameList.Add("learnsteppuzzle");
                    segmentNameList.Add("interferenceaddition");
                    segmentNameList.AddRange(GetWordAdditionAssets(lessonId));
                    break;

                case CharacterLearning.LearnStep.LearnType.收集卡片:
                    segmentNameList.Add("learnstepcollectcards");
                    segmentNameList.Add("interferenceaddition");
                    segmentNameList.Add("learnstepdisplaypanel");
                    segmentNameList.AddRange(GetWordAdditionAssets(lessonId));
                    break;

                case CharacterLearning.LearnStep.LearnType.迷宫虚影:
                    segmentNameList.Add("learnstepmaze");
                    segmentNameList.Add("learnstepdisplaypanel");
                    segmentNameList.Add("globalassets");
                    if (_gameProxy.IsLessonFillCardImage(lessonId))
                    {
                        segmentNameList.AddRange(GetWordAdditionAssets(lessonId));
                    }

                    break;

                case CharacterLearning.LearnStep.LearnType.钓鱼机:
                    segmentNameList.Add("learnstepanglingmachine");
                    segmentNameList.Add("learnstepdisplaypanel");
                    if (_gameProxy.IsLessonFillCardImage(lessonId))
                    {
                        segmentNameList.AddRange(GetWordAdditionAssets(lessonId));
                    }
                    break;

                // Freeze card lessons, and the default drag card case, add a single game segment
                // and no word additions.
                case CharacterLearning.LearnStep.LearnType.敲冰块:
                    segmentNameList.Add("learnstepfreezecard");
                    break;

                case CharacterLearning.LearnStep.LearnType.娃娃机:
                    segmentNameList.Add("learnstepclawmachine");
                    segmentNameList.Add("learnstepdisplaypanel");
                    segmentNameList.Add("globalassets");
                    if (_gameProxy.IsLessonFillCardImage(lessonId))
                    {
                        segmentNameList.AddRange(GetWordAdditionAssets(lessonId));
                    }
                    break;

                default:
                    segmentNameList.Add("learnstepdragcard");
                    break;
            }
            return segmentNameList;
        }

        /// <summary>
        /// 获取已学词汇的所需片段
        /// </summary>
        /// <param name="words"></param>
        /// <param name="isAR"></param>
        /// <returns></returns>
        public List<string> GetWordsLearnSegments(string[] words, bool isAR = false)
        {
            // GetLearnStepSegment is called on the instance registered under NAME, fetched from
            // the facade.
            SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(NAME);
            TableDataProxy tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");

            // Each word's lesson id comes from WordLibrary.GetLessonId. The learn step lists are
            // merged with duplicates removed, in first-seen order. Because GetLearnStepSegment can
            // save progress and remove a proxy for bumper car lessons, this method carries those
            // effects as well.
            WordLibrary[] wordDatas = tableDataProxy.GetWordsData(words);
            List<string> segmentNameList = new List<string>();
            for (int i = 0; i < wordDatas.Length; i++)
            {
                List<string> wordNames = segmentProxy.GetLearnStepSegment(wordDatas[i].GetLessonId(wordDatas[i].Lesson), isAR);
                for (int j = 0; j < wordNames.Count; j++)
                {
                    var wordName = wordNames[j];
                    if (!segmentNameList.Contains(wordName))
                    {
                        segmentNameList.Add(wordName);
                    }
                }
            }


            return segmentNameList;
        }

        /// <summary>
        /// 根据课程id获取书写段写字类型
        /// </summary>
        /// <param name="lessonId">课程id</param>
        /// <returns>书写游戏片段名称</returns>
        private string GetLessonWriteStep(int lessonId)
        {
            // Maps the lesson's configured writing interaction to its write game segment.
            // Interaction types not listed fall back to "writestep_makecake". The returned names
            // keep their spelling exactly as written here.
            switch (_configProxy.GetWriteType(lessonId))
            {
                case WritingInteractionType.MakeCake:
                    return "writestep_makecake";

                case WritingInteractionType.Fishing:
                    return "writestep_fishing";

                case WritingInteractionType.EatFood:
                    return "writestep_eatfood";

                case WritingInteractionType.PlayGift:
                    return "writestep_playgift";

                case WritingInteractionType.AssemblyToy:
                    return "writestep_assamblytoy";

                case WritingInteractionType.MakeDrink:
                    return "writestep_makedrink";

                case WritingInteractionType.AssemblyToy_Modify:
                    return "writestep_assamblytoymodify";

                case WritingInteractionType.PlayGift_Modify:
                    return "writestep_playgiftmodify";

                case WritingInteractionType.Painting:
                    return "writestep_painting";

                case WritingInteractionType.Embroider:
                    return "writestep_embroider";

                case WritingInteractionType.DigSand:
                    return "writestep_digsand";

                case WritingInteractionType.MagicLiquid:
                    return "writestep_magicliquid";

                case WritingInteractionType.IceCream:
                    return "writestep_icecream";

                case WritingInteractionType.Supermarket:
                    return "writestep_shopping";
                default:
                    break;
            }
            return "writestep_makecake";
        }

        /// <summary>
        /// 根据课程id获取阅读段阅读演示类型
        /// </summary>
        /// <param name="lessonId">课程id</param>
        /// <returns>阅读游戏片段名称</returns>
        private string GetLessonReadStep(int lessonId)
        {

            // Same mapping for reading interactions: anything not listed returns
            // "readsteptugofwar".
            switch (_configProxy.GetReadType(lessonId))
            {
                case CharacterLearning.ReadStep.ReadInteractionType.TugOfWar:
                    return "readsteptugofwar";

                case CharacterLearning.ReadStep.ReadInteractionType.OpenFlower:
                    return "readstepopenflower";

                case CharacterLearning.ReadStep.ReadInteractionType.LayEggs:
                    return "readsteplayeggs";

                case CharacterLearning.ReadStep.ReadInteractionType.MakeJuice:
                    return "readstepmakejuice";

                case CharacterLearning.ReadStep.ReadInteractionType.Firework:
                    return "readstepfirework";

                case CharacterLearning.ReadStep.ReadInteractionType.PlayJet:
                    return "readstepplayjet";

                case CharacterLearning.ReadStep.ReadInteractionType.EggTwistingMachine:
                    return "readstepeggtwistingmachine";

                case CharacterLearning.ReadStep.ReadInteractionType.CottonCandyMachine:
                    return "readstepcottoncandymachine";

                case CharacterLearning.ReadStep.ReadInteractionType.Balloon:
                    return "readstepballoon";

                case CharacterLearning.ReadStep.ReadInteractionType.Fishing:
                    return "readstepfishing";

                case CharacterLearning.ReadStep.ReadInteractionType.Camera:
                    return "readstepcamera";

                case CharacterLearning.ReadStep.ReadInteractionType.MagicMirror:
                    return "readstepmagicmirror";
                default:
                    break;
            }

            return "readsteptugofwar";
        }

        /// <summary>
        /// 获取GetCharacterUsingSegment 人物使用
        /// </summary>
        /// <returns>人物的表情聆听以及表情使用</returns>
        public string GetCharacterUsingSegment()
        {
            return "characterusingmanager";
        }

        /// <summary>
        /// 获取巩固游戏所需片段名
        /// </summary>
        /// <returns>巩固片段名</returns>
        public List<string> GetConsolidationSegment(int lessonId, bool isDelete = false)
        {
            // Starts with "characterconsolidate". The switch adds the segments for the lesson's
            // checkpoint game type, and a type not named adds nothing more.
            List<string> segmentNameList = new List<string>();
            CheckpointGameType checkpointGameType = _configProxy.GetCheckpointGameType(lessonId);
            segmentNameList.Add("characterconsolidate");

            // Checks the player's stored current lesson, not the lessonId argument. The progress
            // pause segment is therefore added whenever the player is on lesson 1, whatever lesson
            // is asked about.
            if (AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").CurrentLessonId == 1)
            {
                segmentNameList.Add("pauseshowprogress");
            }

            switch (checkpointGameType)
            {
                case CheckpointGameType.开礼物1:
                    segmentNameList.Add("opengiftcommon");
                    segmentNameList.Add("commoneffectaddition");
                    segmentNameList.Add("opengiftsplicecard");
                    break;

                case CheckpointGameType.开礼物2:
                    segmentNameList.Add("opengiftcommon");
                    segmentNameList.Add("opengiftremembercard");
                    break;

                case CheckpointGameType.开礼物3:
                    segmentNameList.Add("opengiftcommon");
                    segmentNameList.Add("opengiftbuildbridge");
                    break;

                case CheckpointGameType.开礼物4:
                    segmentNameList.Add("opengiftcommon");
                    segmentNameList.Add("opengiftmoveblocks");
                    break;
                case CheckpointGameType.开礼物5:
                    segmentNameList.Add("opengiftcommon");
                    segmentNameList.Add("opengiftshootingpolo");
                    break;
                case CheckpointGameType.开礼物6:
                    segmentNameList.Add("opengiftcommon");
                    segmentNameList.Add("opengiftmap");
                    break;

                case CheckpointGameType.开礼物9:
                    segmentNameList.Add("opengiftcommon");
                    segmentNameList.Add("opengiftsquarejump");
                    break;

                case CheckpointGameType.打精灵_草原:
                    segmentNameList.Add("commonsegaddition");
                    segmentNameList.Add("commoneffectaddition");
                    segmentNameList.Add("storycombatbase");
                    segmentNameList.Add("storycombatgrassland");
                    break;

                case CheckpointGameType.打精灵_沙漠:
                    segmentNameList.Add("commonsegaddition");
                    segmentNameList.Add("commoneffectaddition");
                    segmentNameList.Add("storycombatbase");
                    segmentNameList.Add("storycombatdesert");
                    break;

                case CheckpointGameType.打精灵_雪地:
                    segmentNameList.Add("commonsegaddition");
                    segmentNameList.Add("commoneffectaddition");
                    segmentNameList.Add("storycombatbase");
                    segmentNameList.Add("storycombatsnowfield");
                    break;

                case CheckpointGameType.粘纸片精灵:
                    segmentNameList.Add("recoversprite");
                    break;
                default:
                    break;
            }

            // Gift games (enum names containing "开礼物") at or beyond FirstToolGiftLevel also need
            // the homeland tool and audio segments. isDelete leaves them out, so the delete list
            // from GetDeleteCheckpointSegment does not include them.
            if (!isDelete && Enum.GetName(typeof(CheckpointGameType), checkpointGameType).Contains("开礼物") && lessonId >= _configProxy.FirstToolGiftLevel)
            {
                segmentNameList.Add("homelandtool");
                segmentNameList.Add("homelandaudio");
            }

            return segmentNameList;
        }

        /// <summary>
        /// 获取单元测试场景所需片段名
        /// </summary>
        /// <returns>测试场景片段名</returns>
        public List<string> GetUnitTestingCatalogPath(SceneType type, bool isAR = false)
        {
            // Seven shared unit test segments, the AR pair when requested, then the scene's own
            // segments. The three driving car variants share one segment, and only the
            // fish-catching scene adds t01.
            List<string> segmentNameList = new List<string>();

            segmentNameList.Add("studywindow");
            segmentNameList.Add("settlement");
            segmentNameList.Add("commonsegaddition");
            segmentNameList.Add("unittestingcommon");
            segmentNameList.Add("commoneffectaddition");
            segmentNameList.Add("homelandtool");
            segmentNameList.Add("homelandaudio");
            if (isAR)
            {
                segmentNameList.Add("arquestionaddition");
                segmentNameList.Add("arcard");
            }

            switch (type)
            {
                case SceneType.FindRabbit_dessert:
                    segmentNameList.Add("unittestingfindrabbitbase");
                    segmentNameList.Add("unittestingfindrabbitdessertworld");
                    break;

                case SceneType.FindRabbit_park:
                    segmentNameList.Add("unittestingfindrabbitbase");
                    segmentNameList.Add("unittestingfindrabbitmagicpark");
                    break;

                case SceneType.FindRabbit_toy:
                    segmentNameList.Add("unittestingfindrabbitbase");
                    segmentNameList.Add("unittestingfindrabbittoycity");
                    break;

                case SceneType.MagicPotion_ocean:
                    segmentNameList.Add("unittestingmagicpotionbase");
                    segmentNameList.Add("unittestingmagicpotionocean");
                    break;

                case SceneType.MagicPotion_dessert:
                    segmentNameList.Add("unittestingmagicpotionbase");
                    segmentNameList.Add("unittestingmagicpotiondessert");
                    break;

                case SceneType.MagicPotion_grass:
                    segmentNameList.Add("unittestingmagicpotionbase");
                    segmentNameList.Add("unittestingmagicpotiongrass");
                    break;

                case SceneType.CatchGoblin:
                    segmentNameList.Add("unittestingcatchgoblin");
                    break;

                case SceneType.CatchFish:
                    segmentNameList.Add("unittestingcatchfish");
                    segmentNameList.Add("t01");
                    break;

                case SceneType.Skewers:
                    segmentNameList.Add("unittestingskewer");
                    break;

                case SceneType.IceCreamMechine:
                    segmentNameList.Add("unittestingicecreammechine");
                    break;

                case SceneType.DrivingCar_small:
                    segmentNameList.Add("unittestingdriving");
                    break;

                case SceneType.DrivingCar_firework:
                    segmentNameList.Add("unittestingdriving");
                    break;

                case SceneType.DrivingCar_dessert:
                    segmentNameList.Add("unittestingdriving");
                    break;

                case SceneType.UnderSeaFish:
                    segmentNameList.Add("unittestingunderseafishing");
                    break;
                default:
                    break;
            }
            return segmentNameList;
        }

        /// <summary>
        /// 通过关卡id找到所需的关卡学习所需片段，
        /// </summary>
        /// <param name="lessonId"></param>
        /// <param name="includeGame"></param>
        /// <param name="isDownload"></param>
        /// <returns></returns>
        public string[] GetStoryMapCheckpointSegment(int lessonId, bool includeGame, bool isDownload)
        {
            // Array form of GetCheckpointSegment with the same arguments.
            return GetCheckpointSegment(lessonId, includeGame, isDownload).ToArray();
        }

        public List<string> GetCheckpointSegment(int lessonId, bool includeGame, bool isDownload)
        {
            // Lessons beyond maxLesson return an empty list before any table access.
            if (lessonId > _configProxy.maxLesson)
            {
                return new List<string>();
            }

            // 高级关卡
            bool isPremiumLesson = false;

            // A positive PremiumLessonID marks a premium lesson. It uses the premium manager and
            // interaction segments, replaces the learn and write steps with word additions, and
            // adds its own p_ segments instead of per-word z_ segments.
            int premiumLessonId = _configProxy.GetCheckpointGame(lessonId).PremiumLessonID;

            // 是否为高级关卡，高级关卡，去掉分块片段，并添加高级关卡特有的 前缀为p 的片段
            if (premiumLessonId > 0)
            {
                isPremiumLesson = true;
            }

            List<string> segmentNameList = new List<string>();
            segmentNameList.Add(string.Format("lesson{0:D3}", lessonId));

            if (isPremiumLesson)
            {
                segmentNameList.Add("characterlearningpremiummanager");
                segmentNameList.Add("premiuminteractionstep");
            }
            else
            {
                segmentNameList.Add("characterlearningmanager");
                segmentNameList.Add("interactionstep");
            }

            // The join part segment is left out when running in the editor.
            if (!Sys.Info.IsEditor)
            {
                segmentNameList.Add("characterlearningjoinpart");
            }


            if (isDownload)
            {
                segmentNameList.Add("dynamicfont");
            }

            // Non-premium order: the learn step list, then the shared "writestep", then the
            // lesson's write game. The read step pair follows for both kinds of lesson.
            if (!isPremiumLesson)
            {
                segmentNameList.AddRange(GetLearnStepSegment(lessonId));
                segmentNameList.Add("writestep");
                segmentNameList.Add(GetLessonWriteStep(lessonId));
            }
            else
            {
                segmentNameList.AddRange(GetWordAdditionAssets(lessonId));
            }

            segmentNameList.Add("readstep");
            segmentNameList.Add(GetLessonReadStep(lessonId));


            // Story map, boss and common UI segments are added only after lesson 1. Lesson 1 also
            // skips the age reading set near the end.
            if (lessonId > 1)
            {
                segmentNameList.Add("learnbgmaudio");
                segmentNameList.Add("storymapuiaddition");
                segmentNameList.Add("storymapboss");
                segmentNameList.Add("storymapaddition");
                segmentNameList.Add("t01");
                segmentNameList.Add("commonsegaddition");
                segmentNameList.Add("globalassets");
            }

            if (AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").CurrentLessonId == 1)
            {
                segmentNameList.Add("pauseshowprogress");
            }

            if (isPremiumLesson)
            {
                // Premium id 5 gives "p_005". Ids of 2 or more also add "p_005_tl" and
                // "p_005_game".
                segmentNameList.Add(string.Format("p_{0:D3}", premiumLessonId).ToLower());
                if(premiumLessonId >= 2)
                {
                    //添加特殊课程游戏资源片段到预加载组中
                    segmentNameList.Add(string.Format("p_{0:D3}_tl", premiumLessonId).ToLower());
                    segmentNameList.Add(string.Format("p_{0:D3}_game", premiumLessonId).ToLower());
                }
                
                segmentNameList.Add(GetCharacterUsingSegment());
            }
            else
            {
                // Non-premium lessons add one segment per reuse word, named from the word's first
                // character as four hex digits and then lowercased. A character with code 0x4E00
                // gives "z_0x4e00"; any further characters of the word are ignored.
                string[] words = _tableDataProxy.GetLessonWords(lessonId);

                words = _tableDataProxy.GetReuseWords(words);
                for (int i = 0; i < words.Length; i++)
                {
                    segmentNameList.Add(string.Format("z_0x{0:X4}", (int)words[i][0]).ToLower());
                }
            }
            if (includeGame)
            {
                segmentNameList.AddRange(GetConsolidationSegment(lessonId));
            }

            if (lessonId > 1)
            {
                segmentNameList.AddRange(GetAgeReadingSegmentName());
            }
            // The list is not deduplicated: "commonsegaddition", for example, can come both from
            // the lesson part and from a combat consolidation type. With isDownload set and a
            // download proxy present, it goes to CheckPlayableSegment with a second argument of
            // true.
            if (isDownload && DownloadProxy != null)
            {
                return DownloadProxy.CheckPlayableSegment(segmentNameList, true);
            }
            else
            {
                return segmentNameList;
            }
        }

        /// <summary>
        /// 获得课程需要重复使用的资源
        /// </summary>
        /// <param name="lessonId"></param>
        /// <returns></returns>
        public string[] GetLessonWordAssets(int lessonId)
        {
            // Returns the lesson's reuse words, the same set that GetCheckpointSegment turns into
            // z_ segments.
            string[] words = _tableDataProxy.GetLessonWords(lessonId);
            words = _tableDataProxy.GetReuseWords(words);
            return words;
        }

        /// <summary>
        /// 课程需加载的附加拼卡aar名称
        /// </summary>
        /// <param name="lessonId">课程id</param>
        /// <returns>附加片段名</returns>
        public string[] GetWordAdditionAssets(int lessonId)
        {
            // Adds one addition segment per lesson word (not per reuse word), taken from the first
            // character: code 0x4E00 gives "z_0x4e00_addition".
            List<string> segmentNameList = new List<string>();
            string[] words = _tableDataProxy.GetLessonWords(lessonId);
            for (int i = 0; i < words.Length; i++)
            {
                segmentNameList.Add(string.Format("z_0x{0:X4}_addition", (int)words[i][0]).ToLower());
            }

            return segmentNameList.ToArray();
        }

        /// <summary>
        /// 单个词的附加拼卡aar名称
        /// </summary>
        public string GetWordAdditionAssets(string word)
        {
            // Single-word form of the same name, built from the word's first character.
            return string.Format("z_0x{0:X4}_addition", (int)word[0]).ToLower();
        }


        /// <summary>
        /// Finds the lessons that teach the characters used in the first two terms of each lesson
        /// word, so the bumper car learn step can load those lesson segments.
        /// </summary>
        public string[] GetLessonLearnStepTermAllWordLessonAssets(int lessonId)
        {
            List<string> segmentNameList = new List<string>();

            List<string> termWord = new List<string>();
            LessonConfig lessonData = _tableDataProxy.GetLesson(lessonId);

            foreach (var wordData in _tableDataProxy.GetWordsData(lessonData.Words))
            {
                string[] terms = wordData.Terms;
                // Only terms[0] and terms[1] are read, so every word of the lesson needs at least
                // two entries in Terms.
                for (int i = 0; i < 2; i++)
                {
                    var term = terms[i];
                    for (int j = 0; j < term.Length; j++)
                    {
                        // Each term is split into single characters, collected without repeats
                        // across all the words.
                        var key = term[j];
                        string str = key.ToString();

                        if (!termWord.Contains(str))
                        {
                            termWord.Add(str);
                        }
                    }
                }
            }

            for (int i = 0; i < termWord.Count; i++)
            {
                string key = termWord[i];
                // Any exception while finding a character's lesson is caught and logged in red
                // with the character, and that character is skipped. The result lists each lesson
                // segment once.
                try
                {
                    string str = string.Format("lesson{0:D3}", _tableDataProxy.GetWordData(termWord[i]).Lesson);
                    if (!segmentNameList.Contains(str))
                    {
                        segmentNameList.Add(str);
                    }
                }
                catch (Exception)
                {
                    Log.Info("字库里没找到字：" + key, Color.red);
                }

            }

            return segmentNameList.ToArray();
        }

        public bool CheckNeedUpdateSegment(string[] segArray)
        {
            // Returns true at the first segment the download proxy reports as needing an update.
            // An empty array returns false. DownloadProxy is used here without a null check.
            for (int i = 0; i < segArray.Length; i++)
            {
                var segName = segArray[i];
                if (DownloadProxy.CheckNeedUpdateSegment(segName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获得关卡所需删除的片段
        /// </summary>
        /// <param name="lessonId">课程编号</param>
        /// <param name="isCharacterAssets">是否包含角色资源</param>
        /// <returns>关卡片段</returns>
        public List<string> GetDeleteCheckpointSegment(int lessonId, bool isCharacterAssets)
        {

            // Lesson 1 and lessons beyond maxLesson give an empty delete list.
            if (lessonId == 1 || lessonId > _configProxy.maxLesson)
            {
                return new List<string>();
            }

            List<string> segmentNameList = new List<string>();

            bool isPremiumLesson = false;

            // Premium detection matches GetCheckpointSegment, so the p_ and z_ segments listed
            // here are the ones that method adds for the same lesson, apart from the premium _tl
            // and _game extras.
            int premiumLessonId = _configProxy.GetCheckpointGame(lessonId).PremiumLessonID;

            // 是否为高级关卡，高级关卡，去掉分块片段，并添加高级关卡特有的 前缀为p 的片段
            if (premiumLessonId > 0)
            {
                isPremiumLesson = true;
            }

            if (isPremiumLesson)
            {
                segmentNameList.Add(string.Format("p_{0:D3}", premiumLessonId).ToLower());
                segmentNameList.Add(GetCharacterUsingSegment());
            }
            else
            {
                string[] words = _tableDataProxy.GetLessonWords(lessonId);

                words = _tableDataProxy.GetReuseWords(words);
                for (int i = 0; i < words.Length; i++)
                {
                    segmentNameList.Add(string.Format("z_0x{0:X4}", (int)words[i][0]).ToLower());
                }
            }

            // With isCharacterAssets set, only the premium or per-word character segments are
            // returned.
            if (isCharacterAssets)
            {
                return segmentNameList;
            }

            // Otherwise the read and write game segments and the learn step list are added.
            // Building the learn step list can trigger the bumper car side effects of
            // GetLearnStepSegment.
            segmentNameList.Add(GetLessonReadStep(lessonId));
            segmentNameList.Add(GetLessonWriteStep(lessonId));
            segmentNameList.AddRange(GetLearnStepSegment(lessonId));

            if (lessonId > 1)
            {
                segmentNameList.Add("learnbgmaudio");
            }


            // isDelete keeps the homeland tool and audio segments out, since other homeland scenes
            // load them too.
            segmentNameList.AddRange(GetConsolidationSegment(lessonId, isDelete: true));

            // Unit test lessons also add the scene segments configured for their unit test.
            if (_configProxy.CheckIsUnitTest(lessonId))
            {
                segmentNameList.AddRange(GetUnitTestSegment(lessonId));
            }

            return segmentNameList;
        }

        /// <summary>
        /// 获取地图自身的片段名
        /// </summary>
        /// <param name="mapID"></param>
        /// <returns></returns>
        public string[] GetStoryMapSegment(int mapID, bool isDownload)
        {
            List<string> segmentNameList = new List<string>();

            // Map 1 has no segments of its own, so an empty array is returned before any flag is
            // checked.
            if(mapID == 1)
            {
                return segmentNameList.ToArray();
            }

            segmentNameList.Add("dynamicfont");

            segmentNameList.Add(string.Format("storymap{0:D2}", mapID));
            segmentNameList.Add("storymapaddition");
            segmentNameList.Add("storymapboss");
            segmentNameList.Add("storymapuiaddition");
            segmentNameList.Add("combatsuit");
            // On TV builds, the map list also includes the final fight set.
            if (ChineseCharacterUtility.IsTV())
            {
                segmentNameList.AddRange(GetFinalFightSegment());
            }

            if (mapID == 2)
            {
                segmentNameList.Add("vipboss");
            }

            segmentNameList.Add("storymapfloatingframeui");

            // Adds the segments of the chapter's configured sprites, skipping names already
            // present in the list.
            List<string> bossIDsName = GetSpriteSegmentNames(_configProxy.GetChapterSprites(mapID));
            if (bossIDsName != null)
            {
                for (int i = 0; i < bossIDsName.Count; i++)
                {
                    if (!segmentNameList.Contains(bossIDsName[i]))
                    {
                        segmentNameList.Add(bossIDsName[i]);
                    }
                }
            }

            if (!isDownload || DownloadProxy == null)
            {
                return segmentNameList.ToArray();
            }else
            {
                return DownloadProxy.CheckPlayableSegment(segmentNameList).ToArray();
            }
        }

        /// <summary>
        /// 获取最近3个课程的片段
        /// </summary>
        /// <returns></returns>
        public string[] GetLesson3Segment(int lessonId)
        {
            List<string> segmentNameList = new List<string>();

            // Uses the lesson before the player's current one, capped at maxLesson. With current
            // lesson 10 the last lesson is 9, and the lessons are [9, 8, 7]. With current lesson 3
            // the last lesson is 2, and the lessons are [1, 2]. The lessonId argument does not
            // enter this calculation.
            int lastLessonId = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").CurrentLessonId - 1;
            if (lastLessonId >= _configProxy.maxLesson)
            {
                lastLessonId = _configProxy.maxLesson;
            }

            if (lastLessonId <= 3)
            {
                int[] lessons = new int[lastLessonId];
                for (int i = 1; i <= lastLessonId; i++)
                {
                    lessons[i - 1] = i;
                    Log.Info(string.Format("GetLesson3Segment 获取课程数据片段：{0}", i));
                }
                // Both branches go through GetRangeLessonSegmentCatalogName, so the download check
                // applies when a download proxy exists.
                segmentNameList.AddRange(GetRangeLessonSegmentCatalogName(lessons));
            }
            else
            {
                int[] lessons = new int[3];
                for (int i = 0; i < lessons.Length; i++)
                {
                    lessons[i] = lastLessonId;
                    lastLessonId--;
                    Log.Info(string.Format("GetLesson3Segment 获取课程数据片段：{0}", lessons[i]));


                }
                segmentNameList.AddRange(GetRangeLessonSegmentCatalogName(lessons));
            }


            return segmentNameList.ToArray();
        }

        /// <summary>
        /// 获取故事地图界面的课外片段
        /// </summary>
        /// <returns></returns>
        public string[] GetStoryMapUIEntryExtracurricularSegment()
        {
            // Extracurricular entry set: four UI segments plus the age reading set, checked
            // against downloads when possible.
            List<string> segmentNameList = new List<string>();
             segmentNameList.Add("dynamicfont");
            segmentNameList.Add("historystoryvideo");
            segmentNameList.Add("storymapuiaddition");
            segmentNameList.Add("studywindow");
            segmentNameList.AddRange(GetAgeReadingSegmentName());
            return (DownloadProxy == null ? segmentNameList : DownloadProxy.CheckPlayableSegment(segmentNameList)).ToArray();
        }

        public string[] GetEnterMainlandSegment()
        {
            // Fixed mainland set with no download check.
            return new string[] {
                "homeland","homelandmainland","homelandspeiteatlas","homelandaudio","homelandtool","commoneffectaddition","homelandholiday",
            };
        }

        /// <summary>
        /// 获取故事地图界面的精灵数据的片段
        /// </summary>
        /// <returns>所有精灵片段</returns>
        public string[] GetStoryMapUIEntrySpriteSegment(bool isCheckDownload = true)
        {

            // Fixed homeland entry set, followed by owned sprite segments and recent lesson word
            // segments.
            List<string> segmentNamesList = new List<string>()
            {
                "dynamicfont","homeland","homelandtool","homelandholiday","homelandmainland", "homelandspeiteatlas", "homelandspritehouse", "homelandaudio","homelandchallengetower",
                "commoneffectaddition","storymapfloatingframeui","homelandwardrobe", pronunciation,
            };

            segmentNamesList.AddRange(GetAllGotSpritSegmentNames());

            segmentNamesList.AddRange(GetHomelandWordSegments());


            // Reads the _downloadProxy field directly. GetAllGotSpritSegmentNames, called above
            // with its default true, has already run the DownloadProxy getter, so the field is
            // filled if the download proxy is registered.
            if (_downloadProxy == null || !isCheckDownload) { return segmentNamesList.ToArray(); };
            segmentNamesList = DownloadProxy.CheckPlayableSegment(segmentNamesList);
            return segmentNamesList.ToArray();
        }

        /// <summary>
        /// 课程较多的情况下加载最近5课的词片段
        /// </summary>
        /// <returns></returns>
        public List<string> GetHomelandWordSegments()
        {
            List<string> segmentNameList = new List<string>();
            // Same window as GetLesson3Segment but five lessons wide. Current lesson 20 gives [19,
            // 18, 17, 16, 15]; current lesson 4 gives [1, 2, 3].
            int lastLessonId = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").CurrentLessonId - 1;
            if (lastLessonId >= _configProxy.maxLesson)
            {
                lastLessonId = _configProxy.maxLesson;
            }

            int[] lessons;
            if (lastLessonId <= 5)
            {

                lessons = new int[lastLessonId];
                for (int i = 1; i <= lastLessonId; i++)
                {
                    lessons[i - 1] = i;
                }

                segmentNameList.AddRange(GetRangeLessonSegmentCatalogName(lessons));
            }
            else
            {
                lessons = new int[5];
                for (int i = 0; i < lessons.Length; i++)
                {
                    lessons[i] = lastLessonId;
                    lastLessonId--;
                }

                segmentNameList.AddRange(GetRangeLessonSegmentCatalogName(lessons));
                // Preinstalled builds with more than five finished lessons also add lessons 1 and
                // 2. These are added without the download check and without word additions.
                if (ChineseCharacterUtility.IsPreinstall())
                {
                    segmentNameList.Add(GetLessonSegmentCatalogName(1));
                    segmentNameList.Add(GetLessonSegmentCatalogName(2));
                }
            }



            // Word additions are added only for lessons in the window, using the null-returning
            // GetLessonWordAdditionAssets. They are not passed through the download check.
            for (int i = 0; i < lessons.Length; i++)
            {
                string[] additionAssets = GetLessonWordAdditionAssets(lessons[i]);
                if (additionAssets != null)
                {
                    segmentNameList.AddRange(additionAssets);
                }
            }
            return segmentNameList;
        }

        /// <summary>
        /// 获取故事地图界面的训练模块片段
        /// </summary>
        /// <returns></returns>
        public string[] GetStoryMapUIEntryTrainingSegment()
        {
            // Wraps the training module set with the download check when a download proxy exists.
            List<string> segmentNameList = GetTrainModuleSegmentName();
            return (DownloadProxy == null ? segmentNameList : DownloadProxy.CheckPlayableSegment(segmentNameList)).ToArray();
        }

        /// <summary>
        /// 获取词堂的片段
        /// </summary>
        /// <returns></returns>
        public List<string> GetWordTableSegment()
        {
            List<string> segmentNameList = new List<string>();
            segmentNameList.Add("dynamicfont");
            segmentNameList.Add("wordtable");
            segmentNameList.Add("skiptable");
            segmentNameList.Add("studywindow");
            segmentNameList.Add("comaddition");
            segmentNameList.Add(pronunciation);
            return segmentNameList;
        }

        /// <summary>
        /// 获取故事地图界面的词库片段
        /// </summary>
        /// <returns></returns>
        public string[] GetStoryMapUIEntryWordLibrarySegment()
        {
            // Wraps the word table set with the download check when a download proxy exists.
            List<string> segmentNameList = GetWordTableSegment();
            return (DownloadProxy == null ? segmentNameList : DownloadProxy.CheckPlayableSegment(segmentNameList)).ToArray();
        }

        /// <summary>
        /// 获取故事地图章节模块按钮的片段
        /// </summary>
        /// <param name="lessonId"></param>
        /// <returns></returns>
        public string[] GetStoryMapTestingSegment(int lessonId, bool isDownload)
        {
            // Builds the segments for a unit test node: the configured test scene set, then each
            // tested lesson followed by its word additions when GetLessonWordAdditionAssetsIsHas
            // is true.
            List<string> segmentNameList = new List<string>();

            //获取测试场景片段名
            List<string> testingSceneNameList = GetUnitTestSegment(lessonId);

            for (int i = 0; i < testingSceneNameList.Count; i++)
            {
                string segmentName = testingSceneNameList[i];
                segmentNameList.Add(segmentName);
            }

            //获取课程片段名
            List<int> lessons = _configProxy.GetUnitTestLesson(lessonId);
            for (int i = 0; i < lessons.Count; i++)
            {
                string segmentName = string.Format("lesson{0:D3}", lessons[i]);
                segmentNameList.Add(segmentName);

                if (GetLessonWordAdditionAssetsIsHas(lessons[i]))
                {
                    var wordaddition = GetWordAdditionAssets(lessons[i]).ToList();

                    for (int j = 0; j < wordaddition.Count; j++)
                    {
                        segmentNameList.Add(wordaddition[j]);
                    }
                }
            }

            if (isDownload)
            {
                segmentNameList.Add("dynamicfont");
            }

            segmentNameList.Add("storymapuiaddition");
            segmentNameList.Add("t01");
            // On TV, a unit test that finishes a chapter also loads the final fight set.
            if (ChineseCharacterUtility.IsTV() && _configProxy.CheckIsChapterFinishUnitTest(lessonId))
            {
                segmentNameList.AddRange(GetFinalFightSegment());
            }

            if (!isDownload || DownloadProxy == null)
            {
                return segmentNameList.ToArray();
            }
            else
            {
                return DownloadProxy.CheckPlayableSegment(segmentNameList).ToArray();
            }
        }


        /// <summary>
        /// 老师拼卡是否存在
        /// </summary>
        /// <param name="lessonId"></param>
        /// <returns></returns>
        public bool GetLessonWordAdditionAssetsIsHas(int lessonId)
        {
            // Same condition as GetLessonWordAdditionAssets, returned as a bool. It logs the
            // lesson id and learn type on every call.
            var learnType = _configProxy.GetLearnType(lessonId);
            Log.Info(string.Format("课程id：{0} 课程类型：{1}", lessonId, learnType));
            if (learnType != CharacterLearning.LearnStep.LearnType.拼图 && AppCore.Facade.GetProxy<GameProxy>("GameProxy").IsLessonWithFeedbackProp(lessonId))
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// 通过lesson 获取对应资源包名
        /// </summary>
        /// <param name="lessonIds"></param>
        /// <returns></returns>
        public string[] GetStoryMapTestingSegment(int[] lessonIds, SceneType sceneType)
        {
            // Scene segments are checked against downloads in
            // GetStoryMapTestingSegment(SceneType), and lesson segments are checked separately in
            // GetRangeLessonSegmentCatalogName.
            List<string> segmentNameList = new List<string>();
            segmentNameList.AddRange(GetStoryMapTestingSegment(sceneType));
            segmentNameList.AddRange(GetRangeLessonSegmentCatalogName(lessonIds));
            return segmentNameList.ToArray();
        }

        public List<string> GetStoryMapTestingSegment(SceneType sceneType)
        {
            List<string> segmentNameList = new List<string>();
            //获取测试场景片段名
            List<string> testingSceneNameList = GetUnitTestingCatalogPath(sceneType);

            for (int i = 0; i < testingSceneNameList.Count; i++)
            {
                string segmentName = testingSceneNameList[i];
                segmentNameList.Add(segmentName);
            }

            // This overload calls CheckPlayableSegment with no null check on DownloadProxy.
            return DownloadProxy.CheckPlayableSegment(segmentNameList);
        }

        /// <summary>
        /// 获取配置表中对应单元测试的片段名
        /// </summary>
        /// <param name="lessonId"></param>
        /// <returns></returns>
        private List<string> GetUnitTestSegment(int lessonId)
        {
            // The test scene comes from the config for the lesson and is expanded with the default
            // non-AR unit test set.
            SceneType sceneType = _configProxy.GetUnitTestScene(lessonId);
            return GetUnitTestingCatalogPath(sceneType);
        }

        /// <summary>
        /// 获取最终关卡的片段名
        /// </summary>
        /// <returns></returns>
        public List<string> GetFinalFightSegment()
        {
            // A new list on every call, so GetFinalFightSegment(int, bool) can copy it and extend
            // the copy safely.
            List<string> segmentNameList = new List<string>() {
                "unitexam","unlockingmaploading","storycombatbase","storymapboss","storymapuiaddition" ,"commonsegaddition","commoneffectaddition","combatsuit","awardencouragement",
                "awardencouragementextra",
                "shareinformation"
            };
            return segmentNameList;
        }

        /// <summary>
        /// 获取章节最终关卡的片段名 包括了背景与考试的资源
        /// </summary>
        /// <param name="mapID"></param>
        /// <param name="isDownload"></param>
        /// <returns></returns>
        public string[] GetFinalFightSegment(int mapID, bool isDownload)
        {
            // Copies the shared final fight list and adds the lessons of the previous chapter,
            // taken from GetChapterMinCheckpoint and GetChapterMaxCheckpoint for mapID - 1. The
            // map's own segments follow when mapID is within maxChapter.
            List<string> segmentNameList = new List<string>(GetFinalFightSegment());
            if (isDownload)
                segmentNameList.Add("dynamicfont");
            string[] t1 = GetCurrentMapLessonSegment(_configProxy.GetChapterMinCheckpoint(mapID - 1), _configProxy.GetChapterMaxCheckpoint(mapID - 1));//取上一张地图下包含的lesson
            segmentNameList.AddRange(t1);
            if (mapID <= _configProxy.maxChapter)
                segmentNameList.AddRange(GetStoryMapSegment(mapID, isDownload));
            if (!isDownload || DownloadProxy == null)
            {
                return segmentNameList.ToArray();
            }
            else
                return DownloadProxy.CheckPlayableSegment(segmentNameList).ToArray();
        }

        /// <summary>
        /// 获取当前地图下的课程段片段 地图区间为左开右闭(__,__]
        /// </summary>
        /// <param name="min">最小上一课</param>
        /// <param name="max">当前课</param>
        /// <returns></returns>
        public string[] GetCurrentMapLessonSegment(int min, int max)
        {
            // The loop includes both min and max: min 5 and max 8 give lesson005 through
            // lesson008, each followed by its word additions when the lesson is not a puzzle type
            // and has a feedback prop.
            List<string> segmentNameList = new List<string>();
            for (int i = min; i <= max; i++)
            {
                segmentNameList.Add(string.Format("lesson{0:D3}", i));
                if (_configProxy.GetLearnType(i) != CharacterLearning.LearnStep.LearnType.拼图 && AppCore.Facade.GetProxy<GameProxy>("GameProxy").IsLessonWithFeedbackProp(i))
                {
                    segmentNameList.AddRange(GetWordAdditionAssets(i).ToList());
                }
            }
            return segmentNameList.ToArray();
        }

        /// <summary>
        /// 获取当前地图下的课程段片段 全量课程 编辑器下使用
        /// </summary>
        /// <param name="isDownload"></param>
        /// <returns></returns>
        public string[] GetAllFinalFightSegment(bool isDownload)
        {
            List<string> segmentNameList = new List<string>(GetFinalFightSegment());
            if (isDownload)
                segmentNameList.Add("dynamicfont");
            // Walks maps 2 through 42, adding each preceding chapter's lessons and, for maps
            // within maxChapter, the map's segments. Shared names such as storymapboss repeat many
            // times in the result.
            for (int i = 2; i < 43; i++)
            {
                string[] t1 = GetCurrentMapLessonSegment(_configProxy.GetChapterMinCheckpoint(i - 1), _configProxy.GetChapterMaxCheckpoint(i - 1));//取上一张地图下包含的lesson
                segmentNameList.AddRange(t1);
                if (i <= _configProxy.maxChapter)
                    segmentNameList.AddRange(GetStoryMapSegment(i, isDownload));
            }
            if (!isDownload || DownloadProxy == null)
                return segmentNameList.ToArray();
            else
                return DownloadProxy.CheckPlayableSegment(segmentNameList).ToArray();
        }

        public List<string> GetStartVideoSegments()
        {
            // Fixed start video set.
            List<string> segments = new List<string>();
            segments.Add("dynamicfont");
            segments.Add("startvideo");
            return segments;
        }

        public List<string> GetMapUIAdditionSegments()
        {
            // Fixed map UI addition set.
            List<string> segments = new List<string>();
            segments.Add("storymapuiaddition");
            segments.Add("dynamicfont");
            segments.Add("skiptable");

            return segments;
        }

        /// <summary>
        /// 获取故事地图界面的衔接课程片段
        /// </summary>
        /// <returns></returns>
        public string[] GetStoryMapUIEntryCourseSegment()
        {
            // Wraps the connecting course scene set with the download check when a download proxy
            // exists.
            List<string> segmentNameList = GetCourseScenseSegmentName();
            return (DownloadProxy == null ? segmentNameList : DownloadProxy.CheckPlayableSegment(segmentNameList)).ToArray();
        }

        /// <summary>
        /// 获取衔接课程场景的片段名
        /// </summary>
        /// <returns></returns>
        public List<string> GetCourseScenseSegmentName()
        {
            // Fixed scene set for connecting courses, shared by the entry and story map builders.
            List<string> segmentNameList = new List<string>();
            segmentNameList.AddRange(new List<string>()
            {
                "dynamicfont","connectingcourses","comaddition","characterlearningjoinpart","storymapuiaddition","awardencouragementextra"
            });
            return segmentNameList;
        }

        /// <summary>
        /// 获取进入衔接课程所需片段
        /// </summary>
        /// <returns></returns>
        public List<string> GetEntryCourseSegment()
        {
            List<string> segmentNameList = new List<string>();
            segmentNameList.AddRange(GetCourseScenseSegmentName());
            // Row 1 of the connecting courses table supplies the lessons and words for the first
            // course, which is loaded with the download check on.
            ConnectingCoursesData coursesData = Hotfix.Table.Finder.Get<ConnectingCoursesData>(1);
            segmentNameList.AddRange(GetConnectingCoursesSegment(coursesData.Lesson, 1, true, coursesData.Word));
            return segmentNameList;
        }

        /// <summary>
        /// 获取衔接课程单元测试所需片段
        /// </summary>
        /// <param name="lessonList">课程列表</param>
        /// <param name="type">测试场景类型</param>
        /// <param name="isDownload"></param>
        /// <returns></returns>
        public List<string> GetConnectingUnittestSegment(int[] lessonList, SceneType type, bool isDownload)
        {
            // Adds the test scene set, then each lesson with its word additions when
            // GetLessonWordAdditionAssetsIsHas is true, then the map UI and t01.
            List<string> segmentNameList = new List<string>();
            segmentNameList.AddRange(GetUnitTestingCatalogPath(type));

            for (int i = 0; i < lessonList.Length; i++)
            {
                string segmentName = string.Format("lesson{0:D3}", lessonList[i]);
                segmentNameList.Add(segmentName);

                if (GetLessonWordAdditionAssetsIsHas(lessonList[i]))
                {
                    var wordaddition = GetWordAdditionAssets(lessonList[i]).ToList();

                    for (int j = 0; j < wordaddition.Count; j++)
                    {
                        segmentNameList.Add(wordaddition[j]);
                    }
                }
            }

            segmentNameList.Add("storymapuiaddition");
            segmentNameList.Add("t01");

            if (!isDownload || DownloadProxy == null)
            {
                return segmentNameList;
            }
            else
            {
                return DownloadProxy.CheckPlayableSegment(segmentNameList);
            }
        }

        /// <summary>
        /// 获取衔接课程古诗片段
        /// </summary>
        /// <param name="isDownload"></param>
        /// <returns></returns>
        public List<string> GetConnectingPoetrySegment(bool isDownload)
        {
            List<string> segmentNameList = new List<string>();
            // Single poetry segment, passed through the download check when requested and
            // possible.
            segmentNameList.Add("connectingcoursespoetry");

            if (!isDownload || DownloadProxy == null)
            {
                return segmentNameList;
            }
            else
            {
                return DownloadProxy.CheckPlayableSegment(segmentNameList);
            }
        }

        /// <summary>
        /// 获取衔接课程所需片段
        /// </summary>
        /// <param name="lessonIdlist">课程列表</param>
        /// <param name="entryIndex">衔接课程序号</param>
        /// <param name="isDownload"></param>
        /// <param name="words">学习的字</param>
        /// <returns></returns>
        public List<string> GetConnectingCoursesSegment(int[] lessonIdlist, int entryIndex, bool isDownload, string[] words)
        {
            // Ten shared course segments, then consolidation segments looked up with entryIndex
            // passed as the lesson id.
            List<string> segmentNameList = new List<string>();
            segmentNameList.Add("characterlearningmanager");
            segmentNameList.Add("interactionstep");
            segmentNameList.Add("writestep");
            segmentNameList.Add("readstep");
            segmentNameList.Add("globalassets");
            segmentNameList.Add("characterlearningjoinpart");
            segmentNameList.Add("learnbgmaudio");
            segmentNameList.Add("storymapuiaddition");
            segmentNameList.Add("t01");
            segmentNameList.Add("commonsegaddition");
            segmentNameList.AddRange(GetConsolidationSegment(entryIndex));

            for (int i = 0; i < lessonIdlist.Length; i++)
            {
                int lessonId = lessonIdlist[i];
                segmentNameList.Add(string.Format("lesson{0:D3}", lessonId));
                // When isDownload is set, "dynamicfont" is appended once per lesson, so it can
                // appear several times before the download check.
                if (isDownload)
                {
                    segmentNameList.Add("dynamicfont");
                }

                segmentNameList.AddRange(GetLearnStepSegment(lessonId));
                segmentNameList.Add(GetLessonWriteStep(lessonId));
                segmentNameList.Add(GetLessonReadStep(lessonId));

                string[] lessonWords = _tableDataProxy.GetLessonWords(lessonId);
                for (int j = 0; j < lessonWords.Length; j++)
                {
                    // Only lesson words that also appear in words get segments. The name is built
                    // from the first character of the word's reuse form, with an _addition variant
                    // when the lesson is not a puzzle type and has a feedback prop.
                    if (words.Contains(lessonWords[j]))
                    {
                        string reuseWord = _tableDataProxy.GetReuseWord(lessonWords[j]);
                        segmentNameList.Add(string.Format("z_0x{0:X4}", (int)reuseWord[0]).ToLower());
                        if (_configProxy.GetLearnType(lessonId) != CharacterLearning.LearnStep.LearnType.拼图 && AppCore.Facade.GetProxy<GameProxy>("GameProxy").IsLessonWithFeedbackProp(lessonId))
                        {
                            segmentNameList.Add(string.Format("z_0x{0:X4}_addition", (int)reuseWord[0]).ToLower());
                        }
                    }
                }
            }

            segmentNameList.Add("connectingcourseswrite");
            // Courses after index 2 load the stroke segment and the write game named by the course
            // table's EwriteInteraction. Courses 1 and 2 load the write video instead.
            if (entryIndex > 2)
            {
                segmentNameList.Add("connectingcoursesstroke");
                segmentNameList.Add(GetCourseWriteStep(Hotfix.Table.Finder.Get<ConnectingCoursesData>(entryIndex).EwriteInteraction));
            }
            else
            {
                segmentNameList.Add("ccourseswritevideo");
            }

            if (!isDownload || DownloadProxy == null)
            {
                return segmentNameList;
            }
            else
            {
                return DownloadProxy.CheckPlayableSegment(segmentNameList);
            }
        }

        /// <summary>
        /// 获取衔接课程书写所需片段
        /// </summary>
        /// <param name="entryIndex">衔接课程序号</param>
        /// <param name="isDownload"></param>
        /// <returns></returns>
        public List<string> GetWriteCoursesSegment(int entryIndex, bool isDownload = false)
        {
            // Write-only subset of the connecting course segments, with the same entryIndex rule
            // for stroke or video.
            List<string> segmentNameList = new List<string>();
            segmentNameList.Add("writestep");
            segmentNameList.Add("globalassets");
            segmentNameList.Add("characterlearningmanager");
            segmentNameList.Add("learnbgmaudio");
            segmentNameList.Add("storymapuiaddition");
            segmentNameList.Add("t01");
            segmentNameList.Add("commonsegaddition");
            segmentNameList.Add("characterlearningjoinpart");
            segmentNameList.Add("connectingcourseswrite");

            if (entryIndex > 2)
            {
                segmentNameList.Add("connectingcoursesstroke");
                segmentNameList.Add(GetCourseWriteStep(Hotfix.Table.Finder.Get<ConnectingCoursesData>(entryIndex).EwriteInteraction));
            }
            else
            {
                segmentNameList.Add("ccourseswritevideo");
            }

            if (!isDownload || DownloadProxy == null)
            {
                return segmentNameList;
            }
            else
            {
                return DownloadProxy.CheckPlayableSegment(segmentNameList);
            }
        }

        /// <summary>
        /// 根据书写类型名获取衔接课程书写游戏片段名
        /// </summary>
        /// <param name="type">书写类型名</param>
        /// <returns>书写游戏片段名称</returns>
        public string GetCourseWriteStep(string type)
        {
            // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not a
            // WritingInteractionType member. Members listed in GetLessonWriteStep but not here,
            // such as MagicLiquid, IceCream and Supermarket, fall to "writestep_makecake".
            WritingInteractionType writeType = (WritingInteractionType)Enum.Parse(typeof(WritingInteractionType), type);
            switch (writeType)
            {
                case WritingInteractionType.MakeCake:
                    return "writestep_makecake";

                case WritingInteractionType.Fishing:
                    return "writestep_fishing";

                case WritingInteractionType.EatFood:
                    return "writestep_eatfood";

                case WritingInteractionType.PlayGift:
                    return "writestep_playgift";

                case WritingInteractionType.AssemblyToy:
                    return "writestep_assamblytoy";

                case WritingInteractionType.MakeDrink:
                    return "writestep_makedrink";

                case WritingInteractionType.AssemblyToy_Modify:
                    return "writestep_assamblytoymodify";

                case WritingInteractionType.PlayGift_Modify:
                    return "writestep_playgiftmodify";

                case WritingInteractionType.Painting:
                    return "writestep_painting";

                case WritingInteractionType.Embroider:
                    return "writestep_embroider";

                case WritingInteractionType.DigSand:
                    return "writestep_digsand";

                default:
                    return "writestep_makecake";
            }
        }

        /// <summary>
        /// 获取进入衔接课程的片段，去除重复项
        /// </summary>
        /// <param name="lessonIdlist">课程列表</param>
        /// <param name="words">学习的字</param>
        /// <returns></returns>
        public List<string> GetConnectingCoursesEnterCatalog(int[] lessonIdlist, string[] words)
        {
            // Like GetConnectingCoursesSegment, but without consolidation, dynamic font, the
            // course write segments or the download check. Repeated names are removed by Distinct
            // at the end.
            List<string> segmentNameList = new List<string>();
            segmentNameList.Add("characterlearningmanager");
            segmentNameList.Add("interactionstep");
            segmentNameList.Add("writestep");
            segmentNameList.Add("readstep");
            segmentNameList.Add("globalassets");
            segmentNameList.Add("learnbgmaudio");
            segmentNameList.Add("storymapuiaddition");
            segmentNameList.Add("t01");
            segmentNameList.Add("commonsegaddition");
            segmentNameList.Add("characterlearningjoinpart");

            for (int i = 0; i < lessonIdlist.Length; i++)
            {
                int lessonId = lessonIdlist[i];
                segmentNameList.Add(string.Format("lesson{0:D3}", lessonId));
                segmentNameList.AddRange(GetLearnStepSegment(lessonId));
                segmentNameList.Add(GetLessonWriteStep(lessonId));
                segmentNameList.Add(GetLessonReadStep(lessonId));

                string[] lessonWords = _tableDataProxy.GetLessonWords(lessonId);
                for (int j = 0; j < lessonWords.Length; j++)
                {
                    if (words.Contains(lessonWords[j]))
                    {
                        string reuseWord = _tableDataProxy.GetReuseWord(lessonWords[j]);
                        segmentNameList.Add(string.Format("z_0x{0:X4}", (int)reuseWord[0]).ToLower());
                        if (_configProxy.GetLearnType(lessonId) != CharacterLearning.LearnStep.LearnType.拼图 && AppCore.Facade.GetProxy<GameProxy>("GameProxy").IsLessonWithFeedbackProp(lessonId))
                        {
                            segmentNameList.Add(string.Format("z_0x{0:X4}_addition", (int)reuseWord[0]).ToLower());
                        }
                    }
                }
            }

            segmentNameList = segmentNameList.Distinct().ToList();
            return segmentNameList;
        }
    }
}
