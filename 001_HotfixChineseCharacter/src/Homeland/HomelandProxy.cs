/*
 * Keeps the homeland's cross-scene state: one-off hand-offs between scenes go through TempData
 * keys, while lasting progress lives in a HomelandLocalData object kept in a per-child save region
 * and written back by Save after each change. Registration opens that region, loads or seeds the
 * data and then copies the wardrobe list, and the data-backed methods assume this has run. Sprite
 * assets load through a private resource manager and are tracked per sprite type; when a type's
 * last sprite is released its assets move to a pending-unload set, which is unloaded in batches.
 * Other methods build lesson word lists, map holiday finish counts to rewards and voice paths, and
 * chain voice lines in a scene coroutine.
 */
using App.Main;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using static XPI.Save;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HomelandProxy : BaseProxy
    {
        /// <summary>
        /// Every load that passes Token gets the default token, which never signals cancellation.
        /// Those loads therefore run to completion, and the Destroyed checks after each await are
        /// what stop a result from being used once the proxy has been torn down.
        /// </summary>
        private CancellationToken Token => default;
        
        public const int CHECK_IGNORE_CLICK_DELTA = 30;
        public const string SPRITE_UI_BAR_BG_NAME = "大底板";
        public const string SPRITE_UI_ITEM_HIT_NAME = "射线检测区";
        
        
        /// <summary>
        /// A JSON-serialisable snapshot of one sprite in the shop and candy flow. It is written to
        /// TempData as a list by SetEnterCandySpriteData and read back by GetCandySpriteData.
        /// Because it is a struct, every element read from the list is a copy, so changes to it
        /// must be written back to be kept.
        /// </summary>
        public struct spriteData
        {
            public string spriteId;
            public bool isCashierMission;
            public bool isFinishShopCashierMission;
            public bool isCarMission;
            public bool isShopMission;
            public List<string> missionToolList;
            public int carMissionToolName;
            public bool[] missionFinish;
            public bool isOutSide;
            public List<string> goodsList;
            public int wheelBarrowType;
            public Vector3 pos;
            public bool isGoodInBag;//词语链接场景中 该精灵是否已经在购物袋中..
        }

        /// <summary>
        /// This string is both the proxy name passed to the base constructor and the key under
        /// which HomelandLocalData is stored inside the typed save region, in both Load and Save.
        /// </summary>
        public const string NAME = "HomelandProxy";

        /// <summary>
        /// This is the per-child save region opened by CheckLocalData. Load and Save read and write
        /// through it, so it must be set before either runs, and CloseDataSave disposes it when the
        /// proxy is removed.
        /// </summary>
        private IRegion _dataSave;
        private HomelandLocalData _homelandLocalData;

        /// <summary>
        /// Lazy accessor for the persistent data. If nothing is loaded yet it calls Load, which
        /// reads from _dataSave, so it can only fill the data once CheckLocalData has opened the
        /// region. The other methods use the _homelandLocalData field directly and skip this guard.
        /// </summary>
        public HomelandLocalData HomelandLocalData
        {
            get
            {
                if (_homelandLocalData == null)
                {
                    Load();
                }
                return _homelandLocalData;
            }
        }

        /// <summary>
        /// 退出精灵岛 强制跳回精灵地图
        /// </summary>
        private bool _isForceReturnToMap = false;
        /// <summary>
        /// 待卸载资源类型达到该数量时开始卸载
        /// </summary>
        public int clearCount = 5;

        /// <summary>
        /// Holds the handle of the last timeout started by ReadSpriteNameName. Each new call
        /// overwrites it, so it only ever refers to the most recent timeout.
        /// </summary>
        private ITimeHandler _currentTimeHandle;
        /// <summary>
        /// Holds the sprite ids whose name voice is playing now. A repeat read of the same sprite
        /// is ignored until its timeout removes the id, or until ClearSpriteName empties the whole
        /// list.
        /// </summary>
        private List<string> _currentReadSpriteIds;

        public HomelandProxy() : base(NAME)
        {

        }

        private CancellationTokenSource _tokenSource;
        /// <summary>
        /// Loop flag shared by PlayCombineVoiceCor and StopCombineVoice. Setting it to false ends
        /// the coroutine's while loop after the clip it is waiting on.
        /// </summary>
        private bool _isPlaying;
        /// <summary>
        /// Handle of the running chained-voice coroutine, or null. PlayCombineVoice reads it to
        /// decide whether a non-interrupting request should be dropped. The coroutine sets it back
        /// to null when it ends on its own.
        /// </summary>
        private CoroutineID _combineVoiceCor;

        /// <summary>
        /// Teardown for the data side: any pending token source is cancelled before it is disposed,
        /// and the save region is closed last. Asset unloading happens separately in OnRemove.
        /// </summary>
        protected override void OnRemoved()
        {
            // Cancel runs only when cancellation has not already been requested, so an
            // already-cancelled source goes straight to Dispose.
            if (_tokenSource != null && !_tokenSource.IsCancellationRequested)
            {
                _tokenSource.Cancel();
            }

            _tokenSource?.Dispose();

            CloseDataSave();
        }

        /// <summary>
        /// The order matters. CheckLocalData must create or load _homelandLocalData before
        /// InitSpriteWardrobeData copies its wardrobe list, or the copy would read a null object.
        /// </summary>
        protected override void OnRegistered()
        {
            CheckLocalData();
            // InitSpriteWardrobeData is async void and is not awaited, so registration returns
            // before the shared sprite material has finished loading.
            InitSpriteWardrobeData();
        }

        /// <summary>
        /// 设置回精灵岛原册（为了让名誉值显示先出来）
        /// </summary>
        public void SetNotEnoughBackToLand(bool isNotEnough)
        {
            // Stored in TempData rather than in the persistent save. ReadFlowerNotEnoughTool sets
            // this flag, and ClickBackButton clears it on the path that returns to the map.
            TempData.SetBool("NotEnoughBackToLand", isNotEnough);
        }

        public bool GetNotEnoughBackToLand()
        {
            // If the key was never set, this reads the default value that TempData.GetBool
            // returns.
            return TempData.GetBool("NotEnoughBackToLand");
        }
        
        // 是否已经显示大的精灵保存的tips
        public void SetShowSaveSpriteBigPop(bool hasShow)
        {
            // This flag only lives in TempData, so it does not survive into the persistent
            // homeland save.
            TempData.SetBool("ShowSaveSpriteBigPop", hasShow);
        }
        
        public bool GetShowSaveSpriteBigPop()
        {
            return TempData.GetBool("ShowSaveSpriteBigPop");
        }

        #region 从地图带回精灵岛显示精灵介绍
        /// <summary>
        /// Paired with GetTempSpriteId: a sprite id is parked here before a scene change so the
        /// next scene can pick it up.
        /// </summary>
        public void SetTempSpriteId(string spriteId)
        {
            TempData.SetString("homelandSetTempSpriteId", spriteId);
        }

        /// <summary>
        /// By default the read also deletes the key, so the id is consumed once: a second call
        /// returns whatever TempData gives for a missing key. Pass false to peek without consuming
        /// it.
        /// </summary>
        public string GetTempSpriteId(bool isAutoRemove = true)
        {
            string spriteId = TempData.GetString("homelandSetTempSpriteId");
            if (isAutoRemove)
            {
                RemoveTempSpriteId();
            }
            return spriteId;
        }

        public void RemoveTempSpriteId()
        {
            TempData.Remove("homelandSetTempSpriteId");
        }
        #endregion

        #region 任务模式 吃饱饭 送货物的逻辑

        /// <summary>
        /// 设置暂时存储的设置是否从二级互动进入精灵岛
        /// </summary>
        /// <param name="isFromInteractive"></param>
        public void SetTempIsFormInteractiveScene(int isFromInteractive)
        {
            //正常来说 精灵岛二级开门后会立刻复原 置为0 万一意外退出了应用 有了这个数值就可以判断是从二级返回精灵岛了
            Log.Info("设置否从精灵岛二级跳出到精灵岛" + isFromInteractive, Color.green);
            // ClickBackButton writes 1 before it reloads the mainland scene and 0 before it opens
            // the map, and RemoveTargetMission writes 1. GetTempBuildingMission uses 1 to reuse
            // the stored mission list instead of building a new one.
            TempData.SetInt("homelandTempIsFormInteractive", isFromInteractive);
        }

        /// <summary>
        /// 获取暂时存储的设置是否从二级互动进入精灵岛
        /// </summary>
        /// <returns></returns>
        public int GetTempIsFormInteractiveScene()
        {
            // Defaults to 0 when the key is missing, which GetTempBuildingMission treats as
            // entering from outside and so generates a fresh mission list.
            return TempData.GetInt("homelandTempIsFormInteractive", 0);
        }

        /// <summary>
        /// 刷新所有可以做的任务建筑
        /// </summary>
        private List<BuildingMissionData> SetTempBuildingMission()
        {
            // The unlocked buildings are reordered by OutOfOrder before the loop, so the mission
            // list that is stored keeps whatever order that call leaves.
            var buildingsList = AppCore.Facade.GetProxy<GameProxy>().HlGetAllUnlockBuildingData();
            buildingsList.OutOfOrder();

            List<BuildingMissionData> tempData = new List<BuildingMissionData>();
            for (int i = 0; i < buildingsList.Count; i++)
            {
                //需要判断下载
                bool isNeedDownload = AppCore.Facade.GetProxy<SegmentDownloadProxy>()
                    .CheckNeedUpdateSegmentAll(AppCore.Facade.GetProxy<SegmentProxy>()
                        .GetTargetBuildingSegments(buildingsList[i].type));
                if (isNeedDownload)
                {
                    Log.Info($"备选任务建筑：{buildingsList[i].type}还没有下载 跳过", Color.green);
                    continue;
                }

                Log.Info($"新增任务建筑：{buildingsList[i].type}", Color.green);
                BuildingMissionData buildingMissionData = new BuildingMissionData();
                buildingMissionData.buildingType = buildingsList[i].type;
                tempData.Add(buildingMissionData);
            }
            // The fresh list replaces the stored one. Later reads while the interactive flag is 1
            // get this list back until RemoveTargetMission or RefreshBuildingMissionDstas changes
            // it.
            TempData.SetJson("homelandTempBuildingMission", tempData);
            return tempData;
        }

        /// <summary>
        /// 获取暂时存储的任务
        /// </summary>
        public List<BuildingMissionData> GetTempBuildingMission()
        {
            // The holiday state is read first, but it is applied after the list is chosen, so a
            // holiday overrides both the stored list and a freshly built one.
            bool isShowHolidayMission = AppCore.Facade.GetProxy<HlMainLandProxy>().IsShowHolidayMission;

            List<BuildingMissionData> tempData = new List<BuildingMissionData>();
            // The value 1 means the player came back from a second-level interactive scene. In
            // that case the stored list, with its removed entries, is reused so completed missions
            // do not reappear.
            if (GetTempIsFormInteractiveScene() == 1)
            {
                Log.Info("从二级互动进入精灵岛 读取旧任务数据", Color.green);
                var json = TempData.GetJson("homelandTempBuildingMission");
                if (json == null)
                {
                    Log.Info("旧数据为空== 没有待选建筑任务咯", Color.green);
                    tempData = new List<BuildingMissionData>();
                }
                else
                {
                    List<BuildingMissionData> tmepjasonList = json.AsList<BuildingMissionData>();
                    for (int i = 0; i < tmepjasonList.Count; i++)
                    {
                        Log.Info($"剩下任务数据：{tmepjasonList[i].buildingType} {tmepjasonList[i].spriteId}", Color.green);
                    }

                    tempData = tmepjasonList;
                }
            }
            else
            {
                Log.Info("从外界进入精灵岛 重新刷新任务数据", Color.green);
                // Any other value rebuilds the list from the currently unlocked and downloaded
                // buildings, and that rebuild also overwrites the stored copy.
                tempData = SetTempBuildingMission();
            }

            // When a holiday mission is active, the result is replaced by a single entry for
            // HlBuildingType.節日入口. Because this list is not written back, the stored ordinary
            // missions survive for when the holiday ends.
            if (isShowHolidayMission)
            {
                Log.Info("有节日任务 清除所有任务 只保留节日任务", Color.green);
                tempData.Clear();
                BuildingMissionData buildingMissionData = new BuildingMissionData();
                buildingMissionData.buildingType = HlBuildingType.节日入口;
                tempData.Insert(0, buildingMissionData);
            }
            return tempData;
        }

        /// <summary>
        /// 移除已经完成的任务数据
        /// </summary>
        /// <param name="buildingType"></param>
        public void RemoveTargetMission(HlBuildingType buildingType)
        {
            // The flag is forced to 1 first so that the following GetTempBuildingMission reads the
            // stored list. Without it the call could rebuild the list and bring back missions that
            // were already done.
            SetTempIsFormInteractiveScene(1);
            var datas = GetTempBuildingMission();
            // GetTempBuildingMission always returns a list object, so this null branch does not
            // run for the lists built in this class.
            if (datas == null)
            {
                Log.Info("没有建筑数据却完成任务 检查", Color.red);
                return;
            }
            // Only the first match is removed and the list is saved at once, unless it is the
            // holiday-only override. If no building matches, nothing is saved.
            for (int i = 0; i < datas.Count; i++)
            {
                if (buildingType == datas[i].buildingType)
                {
                    Log.Info($"完成任务：{buildingType}", Color.green);
                    datas.RemoveAt(i);
                    if (!AppCore.Facade.GetProxy<HlMainLandProxy>().IsShowHolidayMission)
                    {
                        TempData.SetJson("homelandTempBuildingMission", datas);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// 更新建筑任务数据
        /// </summary>
        /// <param name="datas"></param>
        public void RefreshBuildingMissionDstas(List<BuildingMissionData> datas)
        {
            // Overwrites the stored mission list with the caller's list as given. Nothing is
            // checked or filtered.
            TempData.SetJson("homelandTempBuildingMission", datas);
        }
 
        #endregion

        #region 任务模式 烘培相关的逻辑

        /// <summary>
        /// 设置任务靠背车 送到烘焙屋的精灵id
        /// </summary>
        /// <param name="spriteId"></param>
        public void SetTempParkSpriteToCakeSprite(string spriteId)
        {
            // Parked in TempData under its own key, so it survives the scene change that carries
            // the sprite to the next building.
            TempData.SetString("TempParkSpriteToCakeSprite", spriteId);
        }
        /// <summary>
        /// 获取任务靠背车 送到烘焙屋的精灵id
        /// </summary>
        public string GetTempParkSpriteToCakeSprite()
        {
            return TempData.GetString("TempParkSpriteToCakeSprite");
        }

        /// <summary>
        /// 记录从超市跳转到糖果屋的精灵
        /// </summary>
        /// <param name="spriteId"></param>
        public void SetTempSuperMarketToCandySprite(string spriteId)
        {
            TempData.SetString("TempSuperMarketToCandySprite", spriteId);
        }
        /// <summary>
        /// 获取从超市跳转到糖果屋的精灵
        /// </summary>
        public string GetTempSuperMarketToCandySprite()
        {
            return TempData.GetString("TempSuperMarketToCandySprite");
        }
        #endregion

        #region 任务模式 糖果屋相关 
        /// <summary>
        /// 设置任务模式下从糖果屋回到总超市
        /// </summary>
        /// <param name="isCandyToSuperMarket"></param>
        public void SetTempCandyBackToSuperMarket(bool isCandyToSuperMarket)
        {
            // This is a plain TempData flag. Nothing here clears it, so the caller must reset it
            // when it is no longer needed.
            TempData.SetBool("TempCandyBackToSuperMarket", isCandyToSuperMarket);
        }

        /// <summary>
        /// 获取任务模式下从糖果屋回到总超市
        /// </summary>
        /// <returns></returns>
        public bool GetTempCandyBackToSuperMarket()
        {
            return TempData.GetBool("TempCandyBackToSuperMarket");
        }

        /// <summary>
        /// 设置从任务模式下的糖果走出
        /// </summary>
        /// <param name="num"></param>
        public void SetTempCandyMission(int num)
        {
            // TempData stores the count, and GetTempCandyMission reads it back with a default of 0
            // if it was never set.
            TempData.SetInt("TempCandyBackMission", num);
        }

        /// <summary>
        /// 记录从超市得到的精灵排名 UI层展示使用
        /// </summary>
        /// <param name="num"></param>
        public void SetCandyRanking(int num)
        {
            TempData.SetInt("TempCandyRanking", num);
        }

        public int GetCandyRanking()
        {
            // If no ranking was recorded, this returns whatever TempData.GetInt yields by default.
            return TempData.GetInt("TempCandyRanking");
        }

        /// <summary>
        /// 获取从任务模式下的糖果走出 备选的所有糖果屋精灵
        /// </summary>
        public int GetTempCandyMission()
        {
            return TempData.GetInt("TempCandyBackMission", 0);
        }

        /// <summary>
        /// The whole list is serialised as JSON under one key, and each call replaces the previous
        /// list completely.
        /// </summary>
        public void SetEnterCandySpriteData(List<spriteData> spriteList)
        {
            TempData.SetJson("EnterCandySpriteData", spriteList);
        }

        /// <summary>
        /// A missing key gives a new empty list rather than null, so callers can iterate the result
        /// without a null check.
        /// </summary>
        public List<spriteData>  GetCandySpriteData()
        {
            var json = TempData.GetJson("EnterCandySpriteData");
            if (json == null)
            {
                Log.Info("旧数据为空== 没有精灵", Color.green);
                return new List<spriteData>();
            }
            return json.AsList<spriteData>();
        }

        /// <summary>
        /// Keys are ints on the way in, but the getter below reads a string-keyed dictionary, so a
        /// key of 3 written here is read back as "3".
        /// </summary>
        public void SetEnterCandyOutBagData(Dictionary<int, List<string>> outBagDic)
        {
            TempData.SetJson("EnterCandyOutBagData", outBagDic);
        }
        /// <summary>
        /// Returns an empty dictionary when nothing was stored. Keys come back as strings whatever
        /// key type was written.
        /// </summary>
        public Dictionary<string, List<string>> GetCandyOutBagData()
        {
            var json = TempData.GetJson("EnterCandyOutBagData");
            if (json == null)
            {
                Log.Info("旧数据为空== 没有外部购物袋", Color.green);
                return new Dictionary<string, List<string>>();
            }
            return json.AsDictionary<List<string>>();
        }

        #endregion

        #region 词语

        /// <summary>
        /// 默认第一册第一课的词语列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetDefaultWordLists()
        {
            List<string> wordsList = new List<string>();
            // These are the words bundled with the package, taken from ConfigProxy. Other word
            // methods fall back on this list when lesson data gives them nothing.
            string[] defaultWords = AppCore.Facade.GetProxy<ConfigProxy>().GetWordsInPackage();
            wordsList.AddRange(defaultWords);
            return wordsList;
        }
        /// <summary>
        /// 默认第一册第一课 这是一首 精灵岛任务句子的的词语列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetDefaultDownloadWordLists()
        {
            List<string> wordsList = new List<string>();
            int currentLessonID = AppCore.Facade.GetProxy<StorageCommonDataProxy>().CurrentLessonId;
            // The current lesson is not yet learned, so the words come from the lessons before it.
            // The result is clamped to maxLesson at the top and to 1 at the bottom, so lesson 1
            // always contributes at least.
            int lessonID = currentLessonID - 1;
            if (lessonID >= AppCore.Facade.GetProxy<ConfigProxy>().maxLesson)
            {
                lessonID = AppCore.Facade.GetProxy<ConfigProxy>().maxLesson;
            }

            if (lessonID <= 1)
            {
                lessonID = 1;
            }

            int[] lessonArr;
            // Up to five lessons are taken. With CurrentLessonId 3, lessonID is 2 and the array is
            // [1,2]. With CurrentLessonId 9, lessonID is 8 and the array counts down as
            // [8,7,6,5,4]. With CurrentLessonId 1, the clamp gives [1].
            if (lessonID <= 5)
            {
                lessonArr = new int[lessonID];
                for (int i = 1; i <= lessonID; i++)
                {
                    lessonArr[i - 1] = i;
                }
            }
            else
            {
                lessonArr = new int[5];
                for (int i = 0; i < lessonArr.Length; i++)
                {
                    lessonArr[i] = lessonID;
                    lessonID--;
                }
            }
            
            wordsList.AddRange(AppCore.Facade.GetProxy<TableDataProxy>().GetLessonWords(lessonArr));

            // If the lesson table returns no words for those lessons, the packaged default list is
            // used, so the result is never empty unless the package list is empty too.
            if (wordsList.Count == 0)
            {
                wordsList = GetDefaultWordLists();
            }
            return wordsList;
        }

        /// <summary>
        /// 获取所有让精灵能发出声音的所在词语 不传当前课数 则取已经学习的词语
        /// </summary>
        /// <returns></returns>
        public List<string> GetLearnedWordLists(bool isGetQuestionState = true)
        {
            var learnedWords = AppCore.Facade.GetProxy<StorageCommonDataProxy>().LearnedWords;
            // An empty learned list only falls back to the packaged defaults when
            // isGetQuestionState is true. Passing false returns the empty learned list itself.
            if (learnedWords.Count == 0 && isGetQuestionState)
            {
                return this.GetDefaultWordLists();
            }
            return learnedWords;
        }

        /// <summary>
        /// 获得让精灵们在精灵岛里发出声音陌生的词语
        /// </summary>
        /// <returns></returns>
        public List<string> GetNewWordLists()
        {
            List<string> appearWords = new List<string>();
            List<string> allWords = AppCore.Facade.GetProxy<TableDataProxy>().GetAllWord();
            List<string> learnedWords = AppCore.Facade.GetProxy<StorageCommonDataProxy>().LearnedWords;

            // Each table word is checked against the learned list with a linear Exists. The cost
            // grows with the product of the two list sizes, and the result keeps table order.
            for (int i = 0; i < allWords.Count; i++)
            {
                bool isLearned = learnedWords.Exists(x => x == allWords[i]);
                if (!isLearned)
                {
                    appearWords.Add(allWords[i]);
                }
            }
            return appearWords;
        }

        /// <summary>
        /// 传入课数 获取当前课能看到的往上几课的词语
        /// </summary>
        /// <param name="lesson"></param>
        /// <returns></returns>
        public List<string> GetPreviousLessonWord(int lesson = 5)
        {
            int currentLessonID = AppCore.Facade.GetProxy<StorageCommonDataProxy>().CurrentLessonId;
            int lessonID = currentLessonID - 1;
            TableDataProxy tableGeter = AppCore.Facade.GetProxy<TableDataProxy>();
            List<string> wordsList = new List<string>();

            // Unlike GetDefaultDownloadWordLists, lessonID is not clamped here. With
            // CurrentLessonId 1, lessonID is 0, the loop adds nothing and the method falls back to
            // the learned words. With CurrentLessonId 9 and lesson 5, lessons 8, 7, 6, 5 and 4 are
            // taken.
            if (lessonID <= lesson)
            {
                //只能看到之前的课
                for (int i = 1; i <= lessonID; i++)
                {
                    wordsList.AddRange(tableGeter.GetLessonWords(i).ToList());
                }
            }
            else
            {
                for (int i = 0; i < lesson; i++)
                {
                    wordsList.AddRange(tableGeter.GetLessonWords(lessonID - i).ToList());
                }
            }

            // An empty result falls through to GetLearnedWordLists(true), which itself falls back
            // to the packaged defaults when nothing has been learned yet.
            if (wordsList.Count == 0)
            {
                return this.GetLearnedWordLists(true);
            }

            return wordsList;
        }
        #endregion

        #region 加载单例公共静态资源
        /// <summary>
        /// 从词语表加载图片
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public async UniTask<Texture2D> LoadWordTex(string word)
        {
            Log.Info("=====加载图片：" + word);
            // SuppressCancellationThrow turns a cancelled load into a tuple with the flag set and
            // a default result, so a cancelled load returns null instead of throwing. The flag
            // itself is not inspected.
            var (isCanceled, textrue) = await AppCore.Facade.GetProxy<ResourceUtilityProxy>().LoadWordHintTexture(word).SuppressCancellationThrow();
            // The proxy may have been removed while the load was pending. Returning null stops a
            // finished asset from being handed to callers of a torn-down proxy.
            if (Destroyed)
            {
                return null;
            }

            return textrue;
        }

        /// <summary>
        /// 直接加载精灵岛内的道具图片 如果有字的话
        /// </summary>
        /// <param name="word"></param>
        /// <param name="term"></param>
        /// <returns></returns>
        public async UniTask<Sprite> GetTermSprite(string word, string term)
        {
            // The catalog name comes from the UTF-16 code of the word's first character, as four
            // uppercase hex digits that are then lowercased. A word beginning with 'A' (0x41)
            // gives "z_0x0041_addition". An empty word throws when word[0] is indexed.
            string catalogName = string.Format("z_0x{0:X4}_addition", (int)word[0]).ToLower();
            // The segment catalog must be loaded before the asset path inside it can be resolved,
            // which is why this is awaited before LoadAsync.
            await AppCore.Facade.GetProxy<AssetUtilityProxy>().LoadSegmentCatalog(catalogName, ProjectID.CharacterLearning).SuppressCancellationThrow();
            if (Destroyed)
            {
                return null;
            }
            // The sprite path is the catalog name followed by ".seg/normal/ui/", the term and
            // ".png". A load that fails, or a proxy removed meanwhile, yields null.
            string path = catalogName + ".seg/normal/ui/" + term + ".png";
            var resSprite = await AppCore.Res.LoadAsync<Sprite>(path, Token);
            if (Destroyed || resSprite == null || !resSprite.IsLoaded)
            {
                return null;
            }
            
            return resSprite.Result;
        }

        /// <summary>
        /// 加载读音
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public async UniTask<AudioClip> LoadWordAudio(string word)
        {
            Log.Info("=====加载读音：" + word);
            var (isCanceled, textrue) = await AppCore.Facade.GetProxy<ResourceUtilityProxy>().LoadWordAudio(word).SuppressCancellationThrow();
            if (Destroyed)
            {
                return null;
            }

            return textrue;
        }

        /// <summary>
        /// 加载读音 单词 + 术语
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public async UniTask<AudioClip> LoadWordTermAudio(string word, string wordTerm, bool isCombine = false)
        {
            Log.Info("=====加载读音：" + word + " + " + wordTerm);
            // isCombine selects the combined word-plus-term clip, while the default path loads the
            // word-term clip. Both end with the same Destroyed check.
            if (isCombine)
            {
                var (isCanceled2, textrue2) = await AppCore.Facade.GetProxy<ResourceUtilityProxy>().LoadWordCombineTermAudio(word, wordTerm).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return null;
                }
                return textrue2;
            }
            var (isCanceled, textrue) = await AppCore.Facade.GetProxy<ResourceUtilityProxy>().LoadWordTermAudio(word, wordTerm).SuppressCancellationThrow();
            if (Destroyed)
            {
                return null;
            }

            return textrue;
        }

        /// <summary>
        /// 加载术语表中的Example句子
        /// </summary>
        /// <param name="word"></param>
        /// <param name="sentence"></param>
        /// <returns></returns>
        public async UniTask<AudioClip> LoadWordSentenceAudio(string word, string sentence)
        {
            Log.Info("=====加载读音：" + word + " + " + sentence);
            var (isCanceled, textrue) = await AppCore.Facade.GetProxy<ResourceUtilityProxy>().LoadWordSentenceAudio(word, sentence).SuppressCancellationThrow();
            if (Destroyed)
            {
                return null;
            }

            return textrue;
        }
        #endregion

        #region 工具方法
        /// <summary>
        /// 判断是否为横向拖动
        /// </summary>
        /// <param name="deltaSize"></param>
        /// <returns></returns>
        public bool IsDragScroll(PointerEventData data, float deltaSize = 1.5f)
        {
            return IsDragScroll(data.delta, deltaSize);
        }
        /// <summary>
        /// 判断是否为横向拖动
        /// </summary>
        /// <param name="deltaSize"></param>
        /// <returns></returns>
        public bool IsDragScroll(Vector2 delta, float deltaSize = 1.5f)
        {
            // The move counts as horizontal only when |x| exceeds |y| multiplied by deltaSize.
            // With the default 1.5, a delta of (3,1) gives 1.5 < 3 and is horizontal, while (2,2)
            // gives 3 < 2 and is not.
            if (Mathf.Abs(delta.y) * deltaSize < Mathf.Abs(delta.x))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Turns a screen position into a position for a dragged item. The way it is computed
        /// depends on the canvas render mode.
        /// </summary>
        public Vector3 GetDragItemPos(Vector3 screenPosition, Transform trans, bool isForceZ = true)
        {
            Vector3 pos;
            // In overlay mode there is no canvas camera, so the point is only pixel-snapped with
            // RectTransformUtility. In every other mode the canvas camera projects it into world
            // space.
            if (AppCore.UI.UICanvas.renderMode == RenderMode.ScreenSpaceOverlay)
            {
                pos = RectTransformUtility.PixelAdjustPoint(screenPosition, trans, AppCore.UI.uiCanvas);
            }
            else
            {
                pos = AppCore.UI.UICanvas.worldCamera.ScreenToWorldPoint(screenPosition);
            }
            
            // By default z is forced to 0 so the dragged item stays on the UI plane whatever depth
            // the conversion produced.
            if (isForceZ)
            {
                pos.z = 0;
            }

            return pos;
        }

        public Tween DoPathToTargetPos(Transform tf, Vector3 endPos, float rate = 0.5f, float upHeight = 1.5f, float time = 0.5f, TweenCallback complete = null, Ease ease = Ease.Linear, PathType pathType = PathType.CatmullRom)
        {
            Vector3[] paths = new Vector3[3];
            paths[0] = tf.position;
            paths[2] = endPos;
            // The middle control point sits part-way along the straight line and is raised by
            // upHeight, which makes the arc. From (0,0,0) to (4,0,0) with rate 0.5 and upHeight
            // 1.5, the control point is (2,1.5,0).
            paths[1] = (paths[2] - paths[0]) * rate + paths[0] + Vector3.up * upHeight;

            // SetLink ties the tween's life to the transform's GameObject, so destroying that
            // object kills the tween, and the completion callback does not run after that.
            return tf.DOPath(paths, time, pathType).SetEase(ease).OnComplete(() =>
            {
                complete?.Invoke();
            }).SetLink(tf.gameObject);
        }
        
        /// <summary>
        /// 是否为方屏
        /// </summary>
        /// <returns></returns>
        public bool IsSquareScreen()
        {
            // The check passes whenever the width-to-height ratio is below 1.7. A 1024x768 screen
            // (1.33) counts as square, while a 1920x1080 screen (1.78) does not.
            var radio = (float) Screen.width/Screen.height;
            if (radio - 1.6f < 0.1f)
            {
                return true;
            }
            return false;
        }
        #endregion  

        #region 资源管理
        /// <summary>
        /// Resolved in OnRegister. GetToolUiPath also fetches it on demand in case it is still null
        /// when that method runs.
        /// </summary>
        private ResourceUtilityProxy _resourceUtility;
        /// <summary>
        /// A dedicated resource manager owned by this proxy. Every sprite asset tracked below is
        /// loaded and unloaded through it, so unloading it does not touch assets loaded through
        /// AppCore.Res.
        /// </summary>
        private IResourceManager _spriteRes;
        /// <summary>
        /// Maps a sprite type to the ids currently using it, one entry per main-prefab load, so
        /// duplicates act as a reference count. A type's assets may be released only once its list
        /// is empty.
        /// </summary>
        private Dictionary<string, List<string>> _spriteTypeUsingCountDic;
        /// <summary>
        /// Holds the ids that are fully released and whose segment catalogs are unloaded by
        /// Clear(true). UsingAssetsAdd takes an id back out if it is loaded again before that
        /// happens.
        /// </summary>
        private List<string> _removeSpriteId;
        
        /// <summary>
        /// Asset paths per sprite type that are in use. A type appears in only one of these two
        /// dictionaries at a time, because the move helpers remove it from the source before adding
        /// it to the target.
        /// </summary>
        private Dictionary<string, List<string>> _spriteUsingAssets;
        /// <summary>
        /// Asset paths per sprite type that are waiting to be unloaded. Clear empties it once the
        /// number of types reaches clearCount, or when everything is cleared at teardown.
        /// </summary>
        private Dictionary<string, List<string>> _spriteClearAssets;
        public override void OnRegister()
        {
            base.OnRegister();
            // The manager is opened with the name "HomelandProxySpriteResLoad" under the current
            // sub-app id. It and the tracking collections exist only from this point on, so the
            // loaders below must not run before OnRegister.
            _spriteRes = Res.GetManager("HomelandProxySpriteResLoad", true, AppCore.SubAppID);
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>();
            _spriteTypeUsingCountDic = new Dictionary<string, List<string>>();
            _removeSpriteId = new List<string>();
            _spriteUsingAssets = new Dictionary<string, List<string>>();
            _spriteClearAssets = new Dictionary<string, List<string>>();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Teardown unloads every tracked sprite asset, including segment catalogs, through
            // ClearAllAsset.
            ClearAllAsset();
        }

        /// <summary>
        /// 当字典里已经加载的Clear下的内容需要回退到using 因为使用到了
        /// </summary>
        /// <param name="spriteType"></param>
        private void ClearAssetsToUsingAssets(string spriteType)
        {
            // Moves a type back from pending unload to in use when it is needed again before Clear
            // has run, so its assets are not unloaded under a live sprite.
            if (string.IsNullOrEmpty(spriteType))
            {
                return;
            }

            if (!_spriteClearAssets.ContainsKey(spriteType))
            {
                return;
            }

            List<string> clearAssets = _spriteClearAssets[spriteType];
            _spriteClearAssets.Remove(spriteType);
            // If the type already has in-use paths, the pending ones are merged in without
            // duplicates. Otherwise the pending list object itself becomes the in-use list.
            if (_spriteUsingAssets.ContainsKey(spriteType))
            {
                for (int i = 0; i < clearAssets.Count; i++)
                {
                    if (!_spriteUsingAssets[spriteType].Contains(clearAssets[i]))
                    {
                        _spriteUsingAssets[spriteType].Add(clearAssets[i]);
                    }
                }
            }
            else
            {
                _spriteUsingAssets.Add(spriteType, clearAssets);
            }
        }

        /// <summary>
        /// 当字典里已经加载的Using下的内容需要退出到Clear 因为没有使用了
        /// </summary>
        /// <param name="spriteType"></param>
        private void UsingAssetsToClearAssets(string spriteType)
        {
            // This is the mirror of ClearAssetsToUsingAssets. A type with no in-use entry is left
            // alone, and existing pending paths are merged without duplicates.
            if (string.IsNullOrEmpty(spriteType))
            {
                return;
            }

            if (!_spriteUsingAssets.ContainsKey(spriteType))
            {
                return;
            }

            List<string> usingAssets = _spriteUsingAssets[spriteType];
            _spriteUsingAssets.Remove(spriteType);
            if (_spriteClearAssets.ContainsKey(spriteType))
            {
                for (int i = 0; i < usingAssets.Count; i++)
                {
                    if (!_spriteClearAssets[spriteType].Contains(usingAssets[i]))
                    {
                        _spriteClearAssets[spriteType].Add(usingAssets[i]);
                    }
                }
            }
            else
            {
                _spriteClearAssets.Add(spriteType, usingAssets);
            }
        }

        /// <summary>
        /// 外部调用Clear方法 此时清除有两种 一种是正在使用的
        /// 一种是已经存在的 此时Do的时机是要先移除
        /// </summary>
        public void ClearAllAsset()
        {
            // The keys are copied first because UsingAssetsToClearAssets removes entries from
            // _spriteUsingAssets, and changing a dictionary while enumerating it throws.
            var keys = new List<string>();
            foreach (KeyValuePair<string,List<string>> keyValuePair in _spriteUsingAssets)
            {
                keys.Add(keyValuePair.Key);
            }

            for (int i = 0; i < keys.Count; i++)
            {
                UsingAssetsToClearAssets(keys[i]);
            }
            
            // Clear(true) also unloads the segment catalogs of the ids queued in _removeSpriteId.
            // The collections are emptied and the manager is told to unload all scene-policy
            // assets afterwards.
            Clear(true);

            _spriteUsingAssets.Clear();
            _spriteClearAssets.Clear();
            _spriteTypeUsingCountDic.Clear();
            _removeSpriteId.Clear();
            _spriteRes.UnloadAll(ReleasePolicy.Scene);
        }

        /// <summary>
        /// Unloads every path pending in _spriteClearAssets through the sprite manager, then
        /// empties it and asks Unity to free unused assets. With isRemoveCatalog true, the segment
        /// catalogs of released sprites are unloaded first.
        /// </summary>
        public void Clear(bool isRemoveCatalog = false)
        {
            // With nothing pending, the method returns at once, so neither catalogs nor
            // Resources.UnloadUnusedAssets are touched on this call.
            if (_spriteClearAssets.Count == 0)
            {
                return;
            }
            Log.Info($"卸载当前_spriteClearAssets对象 _spriteClearAssets数量：{_spriteClearAssets.Count}" +
                $"  _spriteUsingAssets数量：{_spriteUsingAssets.Count}， 是否卸载catalog：{isRemoveCatalog}");
            if (isRemoveCatalog)
            {
                var assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>();
                var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>();
                // Catalog names come from SegmentProxy per released sprite id. _removeSpriteId is
                // not cleared here, so the same ids stay queued until ClearAllAsset empties the
                // list.
                for (int i = 0; i < _removeSpriteId.Count; i++)
                {
                    assetUtilityProxy.UnloadSegmentCatalog(segmentProxy.GetSpriteSegmentCatalogName(_removeSpriteId[i]));
                }

                foreach (KeyValuePair<string, List<string>> keyValuePair in _spriteClearAssets)
                {
                    for (int i = 0; i < keyValuePair.Value.Count; i++)
                    {
                        Log.Info("卸载 sprite:" + keyValuePair.Key + "  path：" + keyValuePair.Value[i]);
                        _spriteRes.Unload(keyValuePair.Value[i]);
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<string, List<string>> keyValuePair in _spriteClearAssets)
                {
                    for (int i = 0; i < keyValuePair.Value.Count; i++)
                    {
                        Log.Info("卸载 sprite:" + keyValuePair.Key + "  path：" + keyValuePair.Value[i]);
                        _spriteRes.Unload(keyValuePair.Value[i]);
                    }
                }
            }
            _spriteClearAssets.Clear();
            // Resources.UnloadUnusedAssets is asynchronous in Unity and can be costly, which is
            // one reason unloading is batched through clearCount.
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// This is called when a sprite stops using its assets. It drops one usage of the id and,
        /// when the type has no users left, moves the type's paths to pending unload.
        /// </summary>
        public void ClearAssetsAdd(string spriteId)
        {
            if (string.IsNullOrEmpty(spriteId))
            {
                return;
            }
            string spriteType = GetSpriteType(spriteId);
            Log.Info("ClearAssetsAdd 添加:" +
                "  spriteType：" + spriteType + "  spriteId：" + spriteId, Color.magenta);
            if (_spriteTypeUsingCountDic.ContainsKey(spriteType))
            {
                // Only one occurrence is removed. With the list [a, a], the first call leaves [a]
                // and a is not queued for catalog removal. The second call leaves [] and queues a.
                if (_spriteTypeUsingCountDic[spriteType].Contains(spriteId))
                {
                    _spriteTypeUsingCountDic[spriteType].Remove(spriteId);
                    
                    if (_spriteTypeUsingCountDic[spriteType].Contains(spriteId))
                    {
                        Log.Info($"spriteType:{spriteType} 里面还包含了一个同精灵id：{spriteId} 先不加入移除链表队列_removeSpriteId", Color.magenta);
                    }
                    else
                    {
                        _removeSpriteId.Add(spriteId);
                    }
                }
            }
            else
            {
                // An unknown type is logged and the method returns, so nothing moves to pending
                // unload for an id that was never loaded as a main prefab.
                Log.Error("_spriteTypeCountDic不包含类型：" +
                    "spriteType：" + spriteType +
                    "  spriteId:" + spriteId +
                    "  检查检查");
                return;
            }
            Log.Info($"当前类型 spriteType:{spriteType} 当前类型缓存精灵数量：{_spriteTypeUsingCountDic[spriteType].Count} "+
                $"usingAsset数量：{_spriteUsingAssets.Count}   移除asset数量：{_spriteClearAssets.Count}", Color.magenta);
            if (_spriteUsingAssets.ContainsKey(spriteType))
            {
                //判断该类型的正在使用的精灵数量是否为空 如果为空 就移除
                if (_spriteTypeUsingCountDic[spriteType].Count == 0)
                {
                    Log.Info("移除字典新增ClearAssetsAdd spriteType:" + spriteType + " spriteId:" + spriteId + " 已经在using中 移出来", Color.magenta);
                    UsingAssetsToClearAssets(spriteType);
                    if (_spriteClearAssets.Count >= clearCount)
                    {
                        Log.Info($"_spriteClearAssets 数量大于等于{clearCount}  ------ 开始清除asset -------", Color.magenta);
                        Clear(false);
                    }
                }
            }
            else
            {
                Log.Error("ClearAssetsAdd,但是使用的字典里不包含：" +
                    " spriteType：" + spriteType +
                    " spriteId:" + spriteId +
                    " 检查检查");
            }
            
        }

        /// <summary>
        /// This runs before every tracked load so the path is counted as in use while the load is
        /// pending. A null or empty id or path is ignored, so such loads are not tracked at all.
        /// </summary>
        private void UsingAssetsAdd(string spriteId, string path, bool isMainPrefab = false)
        {
            if (string.IsNullOrEmpty(spriteId))
            {
                return;
            }

            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            string spriteType = GetSpriteType(spriteId);
            // Only main-prefab loads add a user to the type's count. Audio, textures and clips
            // attach their paths to the type but do not keep it alive by themselves.
            if (isMainPrefab)
            {
                if (_spriteTypeUsingCountDic.ContainsKey(spriteType))
                {
                    _spriteTypeUsingCountDic[spriteType].Add(spriteId);
                }
                else
                {
                    _spriteTypeUsingCountDic.Add(spriteType, new List<string>() { spriteId });
                }
            }

            // A re-used id is taken off the catalog removal queue so Clear(true) does not unload
            // the catalog it now needs.
            if (_removeSpriteId.Contains(spriteId))
            {
                _removeSpriteId.Remove(spriteId);
            }

            // If the type was pending unload, its earlier paths are moved back to in use before
            // the new path is added, so one call revives the whole type.
            if (_spriteClearAssets.ContainsKey(spriteType))
            {
                ClearAssetsToUsingAssets(spriteType);
                Log.Info("正在使用字典新增UsingAssetsAdd spriteType:" + spriteType + " spriteId:" + spriteId + " 已经在clear中 移出来", Color.magenta);

            }

            if (_spriteUsingAssets.ContainsKey(spriteType))
            {
                if (!_spriteUsingAssets[spriteType].Contains(path))
                {
                    _spriteUsingAssets[spriteType].Add(path);
                }
            }
            else
            {
                _spriteUsingAssets.Add(spriteType, new List<string>() { path });
            }

            Log.Info($"正在使用字典新增UsingAssetsAdd isMainPrefab：{isMainPrefab}  spriteType:{spriteType} spriteId:{spriteId}   " +
                $"path:{path} _spriteUsingAssets数量：{_spriteUsingAssets.Count} 该类型using数量：{_spriteUsingAssets[spriteType].Count}", Color.green);
        }

        public string GetSpriteType(string spriteId)
        {
            // Every tracking dictionary is keyed by this type id from the table, not by sprite id,
            // so sprites that share a type share their asset bookkeeping.
            return AppCore.Facade.GetProxy<TableDataProxy>().GetSpriteTypeID(spriteId);
        }

        /// <summary>
        /// 加载精灵默认预制体
        /// </summary>
        /// <param name="spriteId"></param>
        /// <returns></returns>
        public async UniTask<GameObject> LoadSpriteDefaultPrefab(string spriteId)
        {
            // The path is registered as a main prefab before the load starts, which adds one user
            // for this sprite's type. A later ClearAssetsAdd with the same id is needed to release
            // it.
            UsingAssetsAdd(spriteId, _resourceUtility.GetSpriteResDefaultPrefabPath(spriteId), true);
            return await _resourceUtility.LoadSpriteDefaultPrefab(spriteId, _spriteRes);
        }

        /// <summary>
        /// 加载精灵低配置的预制体
        /// </summary>
        /// <param name="spriteId"></param>
        /// <returns></returns>
        public async UniTask<GameObject> LoadSpriteLowPrefab(string spriteId)
        {
            // This mirrors the default prefab load but uses the low-spec path, and it counts the
            // same way toward the type's users.
            UsingAssetsAdd(spriteId, _resourceUtility.GetSpriteResLowPrefabPath(spriteId), true);
            return await _resourceUtility.LoadSpriteLowPrefab(spriteId, _spriteRes);
        }

        /// <summary>
        /// 读取精灵名字
        /// </summary>
        /// <param name="spriteId"></param>
        public async void ReadSpriteNameName(string spriteId)
        {
            // The list is created on first use, so ClearSpriteName can be called before any name
            // has been read.
            if (_currentReadSpriteIds == null)
            {
                _currentReadSpriteIds = new List<string>();
            }

            // A sprite whose name is still playing is ignored, which stops repeated taps from
            // stacking the same voice.
            if (_currentReadSpriteIds.Contains(spriteId))
            {
                return;
            }
            // The path is captured now because the timeout below unloads it from the sprite
            // manager once playback ends. GetSpriteNameVoiceAudioClip also records the path as in
            // use for the sprite's type.
            var path = _resourceUtility.GetSpriteNameVoiceAudioClipPath(spriteId);
            var clip = await GetSpriteNameVoiceAudioClip(spriteId);
            if (Destroyed || clip == null)
            {
                return;
            }

            // The timeout delay is the clip length plus 0.1 seconds. If Play returns null, the
            // null-conditional chain falls back to 0.1. A 1.2 second clip gives a delay of 1.3.
            float delay = Audio.Sound.Play(clip.name, clip)?.Length + 0.1f ?? 0.1f;
            _currentReadSpriteIds.Add(spriteId);
            // When it fires, the timeout frees the sprite for another read and unloads its name
            // clip. It is scheduled on the current scene, with the final argument passed as true.
            _currentTimeHandle = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _currentReadSpriteIds.Remove(spriteId);
                _spriteRes.Unload(path);
            }, delay,  true);
        }
        
        /// <summary>
        /// 剪切当前点击精灵的话 （场景切换的时候 立马切走该精灵的说话）
        /// </summary>
        public void ClearSpriteName()
        {
            // Only the guard list is emptied. Any pending timeouts still fire later and unload
            // their clips, but the same sprite can be read again immediately.
            if (_currentReadSpriteIds != null)
            {
                _currentReadSpriteIds.Clear();
            }
        }

        /// <summary>
        /// 角色表演的音效
        /// </summary>
        /// <param name="spriteId"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public async UniTask<AudioClip> GetSpriteAnimationSoundAudioClip(string spriteId, SpriteAnimationType type)
        {
            // The final argument is false, so this clip only attaches its path to the sprite's
            // type. It does not count as a user of that type.
            UsingAssetsAdd(spriteId, _resourceUtility.GetSpriteAnimationSoundAudioClipPath(spriteId, type), false);
            return await _resourceUtility.GetSpriteAnimationSoundAudioClip(spriteId, type, _spriteRes);
        }

        /// <summary>
        /// 精灵名字的读音
        /// </summary>
        /// <param name="spriteId"></param>
        /// <returns></returns>
        public async UniTask<AudioClip> GetSpriteNameVoiceAudioClip(string spriteId)
        {
            UsingAssetsAdd(spriteId, _resourceUtility.GetSpriteNameVoiceAudioClipPath(spriteId), false);
            return await _resourceUtility.GetSpriteNameVoiceAudioClip(spriteId, _spriteRes);
        }

        /// <summary>
        /// 精灵描述话的读音
        /// </summary>
        /// <param name="spriteId"></param>
        /// <returns></returns>
        public async UniTask<AudioClip> GetSpriteDescribeVoiceAudioClip(string spriteId)
        {
            UsingAssetsAdd(spriteId, _resourceUtility.GetSpriteDescribeVoiceAudioClipPath(spriteId), false);
            return await _resourceUtility.GetSpriteDescribeVoiceAudioClip(spriteId, _spriteRes);
        }

        /// <summary>
        /// 精灵动画模型
        /// </summary>
        /// <param name="spriteId"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public AnimationClip LoadSpriteAnimationClip(string spriteId, string path)
        {
            // The path is registered before the synchronous load, so it stays tracked even if the
            // load fails and null is returned.
            UsingAssetsAdd(spriteId, path, false);
            var resource = _spriteRes.Load<AnimationClip>(path);
            if (resource != null && resource.IsLoaded)
            {
                return resource.Result;
            }
            return null;
        }

        /// <summary>
        /// 加载精灵头饰装扮
        /// </summary>
        /// <param name="spriteId"></param>
        /// <returns></returns>
        public async UniTask<GameObject> LoadSpriteWardrobeHeadPrefab(string spriteId)
        {
            // The head prefab path is built from the lowercased id, so an id of "Abc" maps to
            // ".../head/abc-head.prefab" in the homeland segment.
            string spritePath =
                "homeland.seg/prefab/spritedecorative/head/" + spriteId.ToLower() + "-head.prefab";
            UsingAssetsAdd(spriteId, spritePath, false);
            var resource = await _spriteRes.LoadAsync<GameObject>(spritePath, Token);
            if (resource != null && resource.IsLoaded)
            {
                return resource.Result;
            }
            return null;
        }

        /// <summary>
        /// 加载精灵眼睛遮罩
        /// </summary>
        /// <param name="spriteId"></param>
        /// <returns></returns>
        public Texture2D LoadSpriteEyeMaskTexture(string spriteId)
        {
            string path = _resourceUtility.GetSpriteEyeMaskPath(spriteId);
            UsingAssetsAdd(spriteId, path, false);
            var resource = _spriteRes.Load<Texture2D>(path);
            if (resource.IsLoaded)
            {
                return resource.Result;
            }
            return null;
        }

        /// <summary>
        /// 加载精灵Idle状态的Mesh
        /// </summary>
        /// <param name="spriteId"></param>
        /// <returns></returns>
        public GameObject LoadSpriteIdleMeshModel(string spriteId, bool hasHair = true)
        {
            string path = _resourceUtility.GetSpriteIdleMeshPath(spriteId, hasHair);
            UsingAssetsAdd(spriteId, path, false);
            var resource = _spriteRes.Load<GameObject>(path);
            if (resource.IsLoaded)
            {
                return resource.Result;
            }
            return null;
        }
        #endregion

        #region 衣柜数据存储
        private List<SpriteWardrobeData> _spriteWardrobeDataList;

        private async void InitSpriteWardrobeData()
        {
            // The wardrobe list is copied into a new list. The entries stay the same objects, but
            // additions are only seen by the saved data once SaveSpriteWardrobeData assigns the
            // list back.
            _spriteWardrobeDataList = new List<SpriteWardrobeData>(_homelandLocalData.spriteWardrobeDataList);
            //贴纸材质球加载
            await GetSpriteMaterial().SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
        }

        /// <summary>
        /// 获得指定精灵的衣柜数据
        /// </summary>
        /// <param name="spriteId"></param>
        /// <returns></returns>
        public SpriteWardrobeData GetSpriteWardrobeData(string spriteId)
        {
            // This is a linear search by spriteID. The first match is returned, and when there is
            // none a default entry is added to the working list without being saved.
            for (int i = 0; i < _spriteWardrobeDataList.Count; i++)
            {
                SpriteWardrobeData spriteWardrobeData = _spriteWardrobeDataList[i];
                if (spriteWardrobeData.spriteID.Equals(spriteId))
                {
                    XPI.Log.Info("衣柜 精灵" + spriteId + "存在数据!");
                    //兼容下老版本的数据 这个只是记录的单个装饰类型～ 带到新版本中 去加载新的类型方法中去～
                    if (!string.IsNullOrEmpty(spriteWardrobeData.hat))
                    {
                        XPI.Log.Info("残留旧版本数据:" + spriteWardrobeData.hat + " 直接去除掉 换到新的类型方法中去");
                        spriteWardrobeData.partWardrobeTool = new List<PartWardrobeTool>();
                        spriteWardrobeData.partWardrobeTool.Add(new PartWardrobeTool()
                        {
                            decoratePartType = DecoratePartType.头,
                            wardrobeTools = new List<string> { spriteWardrobeData.hat }
                        });

                        spriteWardrobeData.hat = string.Empty;
                    }
                    return spriteWardrobeData;
                }
            }

            var data = new SpriteWardrobeData { spriteID = spriteId };
            _spriteWardrobeDataList.Add(data);
            XPI.Log.Info("衣柜 精灵" + spriteId + "不存在数据，新增!");
            return data;
        }

        /// <summary>
        /// 设置指定精灵的衣柜数据
        /// </summary>
        /// <param name="spriteWardrobeData"></param>
        public void SetSpriteWardrobeData(SpriteWardrobeData spriteWardrobeData)
        {
            // Every entry with a matching spriteID is replaced. An unknown spriteID is not added,
            // and nothing is saved until SaveSpriteWardrobeData runs.
            for (int i = 0; i < _spriteWardrobeDataList.Count; i++)
            {
                if (_spriteWardrobeDataList[i].spriteID.Equals(spriteWardrobeData.spriteID))
                {
                    _spriteWardrobeDataList[i] = spriteWardrobeData;
                    XPI.Log.Info("修改设置衣柜数据 sprite:" + _spriteWardrobeDataList[i].spriteID +
                        $"--stickerDataCount:{_spriteWardrobeDataList[i].stickerData.Count}" +
                        "--headdress:" + _spriteWardrobeDataList[i].headdress  +
                        "--hat:" + _spriteWardrobeDataList[i].hat );
                    if (_spriteWardrobeDataList[i].partWardrobeTool != null)
                    {
                        for (int y = 0; y < _spriteWardrobeDataList[i].partWardrobeTool.Count; y++)
                        {
                            XPI.Log.Info($"--decoratePartType：{_spriteWardrobeDataList[i].partWardrobeTool[y].decoratePartType}");
                            if (_spriteWardrobeDataList[i].partWardrobeTool[y].wardrobeTools != null)
                            {
                                for (int o = 0; o < _spriteWardrobeDataList[i].partWardrobeTool[y].wardrobeTools.Count; o++)
                                {
                                    XPI.Log.Info("--wardrobeTools：" + _spriteWardrobeDataList[i].partWardrobeTool[y].wardrobeTools[o]);
                                }
                            }
                        }
                    }
                    
                }
            }
        }

        public void SaveSpriteWardrobeData()
        {
            // The working list becomes the list held by the save object, and the logging below is
            // followed by Save, which writes it to the region.
            _homelandLocalData.spriteWardrobeDataList = _spriteWardrobeDataList;
            for (int i = 0; i < _spriteWardrobeDataList.Count; i++)
            {
                XPI.Log.Info("保存衣柜数据 sprite:" + _spriteWardrobeDataList[i].spriteID +
                    $"--stickerDataCount:{_spriteWardrobeDataList[i].stickerData.Count}" +
                        "--headdress:" + _spriteWardrobeDataList[i].headdress +
                        "--hat:" + _spriteWardrobeDataList[i].hat);
                if (_spriteWardrobeDataList[i].partWardrobeTool != null)
                {
                    for (int y = 0; y < _spriteWardrobeDataList[i].partWardrobeTool.Count; y++)
                    {
                        XPI.Log.Info($"--decoratePartType：{_spriteWardrobeDataList[i].partWardrobeTool[y].decoratePartType}");
                        if (_spriteWardrobeDataList[i].partWardrobeTool[y].wardrobeTools != null)
                        {
                            for (int o = 0; o < _spriteWardrobeDataList[i].partWardrobeTool[y].wardrobeTools.Count; o++)
                            {
                                XPI.Log.Info("--wardrobeTools：" + _spriteWardrobeDataList[i].partWardrobeTool[y].wardrobeTools[o]);
                            }
                        }
                    }
                }
            }
            Save();
        }
        #endregion

        #region 精灵道具材质球
        private Material _spriteMat;
        public async UniTask<Material> GetSpriteMaterial()
        {
            // The material is loaded once and cached. A failed load or a removed proxy returns
            // null and leaves the cache empty, so the next call tries again.
            if (_spriteMat == null)
            {
                var resSprite = await AppCore.Res.LoadAsync<Material>("homeland.seg/material/spritemat.mat", Token);
                if (Destroyed || resSprite == null || !resSprite.IsLoaded)
                {
                    return null;
                }
                
                _spriteMat = resSprite.Result;
            }
            return _spriteMat;
            
        }
        #endregion

        #region 数据存储
        public void CloseDataSave()
        {
            _dataSave?.Dispose();
        }

        private void CheckLocalData()
        {
            // The region is named after the current baby id, as "{BabyId}_HomelandLocalData", so
            // each child profile has its own homeland save.
            string regionName = string.Format("{0}_{1}", AppCore.Facade.GetProxy<StorageBabyInfoProxy>().BabyId, "HomelandLocalData");
            var isNew = true;
            var regions = Regions.RegionNames;
            // The existing region names are scanned before the region is indexed below. The isNew
            // result is decided first, so a region seen for the first time is seeded by InitData
            // rather than read.
            foreach (var region in regions)
            {
                if (region == regionName)
                {
                    isNew = false;
                    break;
                }
            }

            _dataSave = Regions[regionName];
            // Encryption follows the app configuration and is set before any read or write through
            // the region.
            _dataSave.Encrypt = AppCore.Facade.GetProxy<ConfigProxy>().IsEncrypt;

            if (isNew)
            {
                InitData();
            }
            else
            {
                Load();
            }
        }

        private void InitData()
        {
            _homelandLocalData = new HomelandLocalData();
            // A new region gets a default HomelandLocalData, and it is saved straight away so the
            // next start loads it instead of creating it again.
            Save();
        }

        private void Load()
        {
            // If the stored value is missing or not a HomelandLocalData, a new default object is
            // used. CheckData then runs on whichever object was chosen.
            _homelandLocalData = (_dataSave.TValue(typeof(HomelandLocalData))[NAME] as HomelandLocalData) ?? new HomelandLocalData();
            _homelandLocalData.CheckData();
        }

        public void Save()
        {
            // Every public setter in this class ends by calling this, so the stored object in the
            // region always refers to the current _homelandLocalData.
            _dataSave.TValue(typeof(HomelandLocalData))[NAME] = _homelandLocalData;
        }
        #endregion

        #region 精灵岛种植区数据保存
        /// <summary>
        /// 添加 该种植区播放果实
        /// </summary>
        /// <param name="data"></param>
        public void AddCurSceneFruitWidgets(HouseSpriteFruitData data)
        {
            if (data == null)
            {
                Log.Info("=精灵之家种植区==添加 场景中的果实数据为==", Color.red);
                return;
            }

            // Duplicates are detected with List.Contains, which uses the type's equality. An entry
            // that is already present is not added or saved again.
            if (_homelandLocalData._fruitDatas.Contains(data))
            {
                Log.Info("=精灵之家种植区==添加 场景中的果实数据已存在==", Color.red);
                return;
            }
            _homelandLocalData._fruitDatas.Add(data);
            Save();
        }

        public void RemoveCurSceneFruitWidgets(HouseSpriteFruitData data)
        {
            if (data == null)
            {
                Log.Info("=精灵之家种植区==移除 场景中的果实数据 为空=====", Color.red);
                return;
            }
            for (int i = 0; i < _homelandLocalData._fruitDatas.Count; i++)
            {
                // Matching uses reference equality, so only the same object that was added earlier
                // is removed. The list is saved only when something was actually removed.
                if (_homelandLocalData._fruitDatas[i] == data)
                {
                    _homelandLocalData._fruitDatas.Remove(data);
                    Save();
                    break;
                }
            }
        }

        public void UpdateFruitDatas(HouseSpriteFruitData data, bool isPickOff, Transform tf)
        {
            if (data == null)
            {
                Log.Info("=精灵之家种植区==更改 场景中的果实数据 为空=====", Color.red);
                return;
            }

            for (int i = 0; i < _homelandLocalData._fruitDatas.Count; i++)
            {
                // The matched record takes the transform's world position, local scale and world
                // euler angles, then the data is saved.
                if (_homelandLocalData._fruitDatas[i] == data)
                {
                    _homelandLocalData._fruitDatas[i].isPickOff = isPickOff;
                    _homelandLocalData._fruitDatas[i].fruitPos = tf.position;
                    _homelandLocalData._fruitDatas[i].fruitScale = tf.localScale;
                    _homelandLocalData._fruitDatas[i].fruitEulerAngles = tf.eulerAngles;
                    Save();
                    break;
                }
            }
        }

        public List<HouseSpriteFruitData> GetFruitDatas()
        {
            // The live list from the save object is returned, so changes made by callers go into
            // the data that the next Save writes.
            return _homelandLocalData._fruitDatas;
        }

        /// <summary>
        /// 检查版本 如果大于等于980 的版本号 要清除苹果梨子 樱桃 剩下的档
        /// </summary>
        public void CheckVirsonAndClearFruitData()
        {
            // The cleanup runs only once the stored homeland data version is 980 or higher. It
            // removes fruit records whose seedType is not a defined HlHouseProxy.PlantingSeedType.
            if (AppCore.Facade.GetProxy<StorageNewHomelandDataProxy>().NewHomelandData.virsion >= 980)
            {
                bool isClear = false;
                List<HouseSpriteFruitData> tmepDatas = _homelandLocalData._fruitDatas;
                // The loop walks backwards so RemoveAt does not shift entries that have not been
                // checked yet. Save runs only if at least one record was removed.
                for (int i = tmepDatas.Count - 1; i >= 0; i--)
                {
                    if (!Enum.IsDefined(typeof(HlHouseProxy.PlantingSeedType), tmepDatas[i].seedType))
                    {
                        isClear = true;
                        _homelandLocalData._fruitDatas.RemoveAt(i);
                    }
                }
                if (isClear)
                {
                    Save();
                }
            }
        }
        #endregion

        #region 获取指定建筑里的可交互生成游戏物体 数据
        /// <summary>
        /// 根据建筑类型 拿到指定建筑的场景内的游戏物体数据
        /// </summary>
        /// <param name="buildingType"></param>
        /// <returns></returns>
        public HlBuildingSceneToolData GetSceneToolData(HlBuildingType buildingType)
        {
            for (int i = 0; i < _homelandLocalData.buildingSceneToolDataLists.Count; i++)
            {
                if (_homelandLocalData.buildingSceneToolDataLists[i].hlBuildingType == buildingType)
                {
                    //判断获取的数据是否为当天的数据
                    if (!_homelandLocalData.buildingSceneToolDataLists[i].CheckIsSameDay())
                    {
                        Save();
                    }
                    
                    return _homelandLocalData.buildingSceneToolDataLists[i];
                }
            }

            //如果没有这个数据，就去新建一个
            var newData = new HlBuildingSceneToolData(buildingType);
            _homelandLocalData.buildingSceneToolDataLists.Add(newData);
            Save();
            return newData;
        }

        /// <summary>
        /// 修改更新精灵岛内建筑的工具数据
        /// </summary>
        /// <param name="data"></param>
        public void UpdateBuildingSceneToolData(HlBuildingSceneToolData data)
        {
            for (int i = 0; i < _homelandLocalData.buildingSceneToolDataLists.Count; i++)
            {
                // Every entry for the building type is replaced, with a save after each
                // replacement. An unknown type is not added.
                if (_homelandLocalData.buildingSceneToolDataLists[i].hlBuildingType == data.hlBuildingType)
                {
                    _homelandLocalData.buildingSceneToolDataLists[i] = data;
                    Save();
                }
            }
        }
        #endregion

        #region 精灵岛钓场物品保存
        /// <summary>
        /// 移除全部的钓场物品的数据
        /// </summary>
        public void RemoveAllFishingGoodsWidgets()
        {
            // A null or already empty list returns without saving.
            if (_homelandLocalData._fishingGoodsDatas == null || _homelandLocalData._fishingGoodsDatas.Count < 1)
            {
                return;
            }

            for (int i = _homelandLocalData._fishingGoodsDatas.Count - 1; i >= 0; i--)
            {
                _homelandLocalData._fishingGoodsDatas.RemoveAt(i);
            }
            _homelandLocalData._fishingGoodsDatas.Clear();
            Save();
        }

        /// <summary>
        /// 添加 钓场物品的数据
        /// </summary>
        /// <param name="data"></param>
        public void AddFishingGoodsWidgets(HParkFishingGoodsData data)
        {
            if (data == null)
            {
                return;
            }

            // Adding uses List.Contains to skip duplicates, while removing and updating match by
            // goodsName.
            if (_homelandLocalData._fishingGoodsDatas.Contains(data))
            {   
                return;
            }
            _homelandLocalData._fishingGoodsDatas.Add(data);
            Save();
        }

        public void RemoveFishingGoodsWidgets(HParkFishingGoodsData data)
        {
            if (data == null)
            {
                return;
            }
            // This scans from the end and removes only the last entry whose goodsName matches,
            // then saves.
            for (int i = _homelandLocalData._fishingGoodsDatas.Count - 1; i >= 0; i--)
            {
                if (_homelandLocalData._fishingGoodsDatas[i].goodsName.Equals(data.goodsName))
                {
                    _homelandLocalData._fishingGoodsDatas.RemoveAt(i);
                    Save();
                    break;
                }
            }
        }

        public void UpdateFishingGoodsDatas(HParkFishingGoodsData data, Transform tf)
        {
            if (data == null)
            {
                return;
            }

            for (int i = 0; i < _homelandLocalData._fishingGoodsDatas.Count; i++)
            {
                // This updates the first entry whose goodsName matches with the transform's world
                // position, local scale and euler angles.
                if (_homelandLocalData._fishingGoodsDatas[i].goodsName.Equals(data.goodsName))
                {
                    _homelandLocalData._fishingGoodsDatas[i].goodsPos = tf.position;
                    _homelandLocalData._fishingGoodsDatas[i].goodsScale = tf.localScale;
                    _homelandLocalData._fishingGoodsDatas[i].goodsEulerAngles = tf.eulerAngles;
                    Save();
                    break;
                }
            }
        }

        public List<HParkFishingGoodsData> GetFishingGoodsDatas()
        {
            List<HParkFishingGoodsData> def = new List<HParkFishingGoodsData>();
            bool needClear = false;
            // A null stored list is replaced by an empty one and an empty result is returned. The
            // replacement is not saved here.
            if (_homelandLocalData._fishingGoodsDatas == null)
            {
                _homelandLocalData._fishingGoodsDatas = new List<HParkFishingGoodsData>();
                return def;
            }

            for (int i = 0; i < _homelandLocalData._fishingGoodsDatas.Count; i++)
            {
                // The range checks rely on the enum order of NormalFishingGoodsType. A guide-board
                // type is kept only if its name contains "GuideBoard", so a record typed
                // Decoration_GuideBoard_2 but named with "FlowerPot" is dropped.
                if (_homelandLocalData._fishingGoodsDatas[i].goodsType >= NormalFishingGoodsType.Decoration_GuideBoard_1 && _homelandLocalData._fishingGoodsDatas[i].goodsType <= NormalFishingGoodsType.Decoration_GuideBoard_3)
                {
                    if (_homelandLocalData._fishingGoodsDatas[i].goodsName.Contains("GuideBoard"))
                    {
                        def.Add(_homelandLocalData._fishingGoodsDatas[i]);
                    }
                    else
                    {
                        needClear = true;
                    }
                }
                else if (_homelandLocalData._fishingGoodsDatas[i].goodsType >= NormalFishingGoodsType.Decoration_FlowerPot_1 && _homelandLocalData._fishingGoodsDatas[i].goodsType <= NormalFishingGoodsType.Decoration_FlowerPot_3)
                {
                    if (_homelandLocalData._fishingGoodsDatas[i].goodsName.Contains("FlowerPot"))
                    {
                        def.Add(_homelandLocalData._fishingGoodsDatas[i]);
                    }
                    else
                    {
                        needClear = true;
                    }
                }
                else
                {
                    def.Add(_homelandLocalData._fishingGoodsDatas[i]);
                }
            }
            // If any record was dropped, the stored list is replaced by a copy of the kept ones.
            // The change is not saved here, so it reaches the region on the next Save.
            if (needClear)
            {
                _homelandLocalData._fishingGoodsDatas.Clear();
                _homelandLocalData._fishingGoodsDatas = new List<HParkFishingGoodsData>(def);
            }
            return def;
        }
        #endregion

        #region 获取和保存 精灵岛首页 新手引导相关的状态
        /// <summary>
        /// 第一次点击电视
        /// </summary>
        /// <returns></returns>
        public bool HasFirstClickTelevision()
        {
            // Unlike HasOpenSpriteAtlas below, this returns true while the flag is still 0, which
            // means the first click has not happened yet.
            if (_homelandLocalData.hasFirstClickTelevision == 0)
            {
                return true;
            }
            return false;
        }
        public void CompleteFirstClickTelevision()
        {
            _homelandLocalData.CompleteFirstClickTelevision();
            Save();
        }

        /// <summary>
        /// 第一次点击大球泡泡
        /// </summary>
        /// <returns></returns>
        public bool HasFirstClickBubble()
        {
            if (_homelandLocalData.hasFirstClickBubble == 0)
            {
                return true;
            }
            return false;
        }
        public void CompleteFirstClickBubble()
        {
            _homelandLocalData.CompleteFirstClickBubble();
            Save();
        }

        /// <summary>
        /// 第一次点击球球制作器
        /// </summary>
        /// <returns></returns>
        public bool HasFirstClickBalloonMachine()
        {
            if (_homelandLocalData.hasFirstClickBalloonMachine == 0)
            {
                return true;
            }
            return false;
        }
        public void CompleteFirstClickBalloonMachine()
        {
            _homelandLocalData.CompleteFirstClickBalloonMachine();
            Save();
        }

        /// <summary>
        /// 是否已经打开过精灵图鉴
        /// </summary>
        /// <returns></returns>
        public bool HasOpenSpriteAtlas()
        {
            // This returns true only once the flag is non-zero, the opposite sense to
            // HasFirstClickTelevision.
            if (_homelandLocalData.hasOpenSpriteAtlas == 0)
            {
                return false;
            }
            return true;
        }
        public void CompleteOpenSpriteAtlas()
        {
            // The flag is only set if it is not set already, so a repeated call does not trigger
            // another save.
            if (HasOpenSpriteAtlas())
            {
                return;
            }
            _homelandLocalData.CompleteOpenSpriteAtlas();
            Save();
        }

        /// <summary>
        /// 是否已经自动喷洒过
        /// </summary>
        /// <returns></returns>
        public bool HasAutoSpray()
        {
            if (_homelandLocalData.hasAutoSpray == 0)
            {
                return false;
            }
            return true;
        }
        public void CompleteAutoSpray()
        {
            _homelandLocalData.CompleteAutoSpray();
            Save();
        }

        /// <summary>
        /// 锅具烹饪次数
        /// </summary>
        /// <returns></returns>
        public int GetPotCookCount()
        {
            return _homelandLocalData.potCookCount;
        }
        public int RefleshPotCookCount()
        {
            // The counter is increased and saved before it is returned, so the first call on fresh
            // data returns 1.
            _homelandLocalData.potCookCount++;
            Save();
            return _homelandLocalData.potCookCount;
        }

        /// <summary>
        /// 是否已经打开了正版写字书的弹窗
        /// </summary>
        /// <returns></returns>
        public bool HasOpenBook()
        {
            if (_homelandLocalData.hasOpenBook == 0)
            {
                return false;
            }
            return true;
        }
        public void CompleteOpenBook()
        {
            _homelandLocalData.CompleteOpenBook();
            Save();
        }

        /// <summary>
        /// 洗澡的指导手指 只会提示一次
        /// </summary>
        /// <returns></returns>
        public bool HasTubWashGuide()
        {
            if (_homelandLocalData.hasTubWashGuide == 0)
            {
                return false;
            }
            return true;
        }
        public void CompleteTubWashGuide()
        {
            _homelandLocalData.CompleteTubWashGuide();
            Save();
        }

        /// <summary>
        /// 是否播放过第一次种植引导
        /// </summary>
        /// <returns></returns>
        public bool HasPlantingGuide()
        {
            if (_homelandLocalData.hasPlantingGuide == 0)
            {
                return false;
            }
            return true;
        }
        public void CompletePlantingGuide()
        {
            _homelandLocalData.CompletePlantingGuide();
            Save();
        }

        /// <summary>
        /// 第一次点击结束去咸鱼
        /// </summary>
        /// <returns></returns>
        public bool IsFirstClickFishShadow()
        {
            // This returns true while the flag is still 0, which means the fish-shadow click has
            // not happened yet.
            if (_homelandLocalData.hasFirstClickFishShadow == 0)
            {
                return true;
            }
            return false;
        }
        public void CompleteFirstClickFishShadow()
        {
            _homelandLocalData.CompleteFirstClickFishShadow();
            Save();
        }
        public void ResetFirstClickFishShadow()
        {
            // This writes the flag back to 0 directly, so IsFirstClickFishShadow reports true
            // again.
            _homelandLocalData.hasFirstClickFishShadow = 0;
            Save();
        }

        /// <summary>
        /// 第一次点击风车龙岩
        /// </summary>
        /// <returns></returns>
        public bool HasFirstClickKiteMachine()
        {
            if (_homelandLocalData.hasFirstClickKiteMachine == 0)
            {
                return true;
            }
            return false;
        }
        public void CompleteFirstClickKiteMachine()
        {
            _homelandLocalData.CompleteFirstClickKiteMachine();
            Save();
        }

        public void ResetFirstClickKiteMachine()
        {
            // After this reset, HasFirstClickKiteMachine returns true again.
            _homelandLocalData.hasFirstClickKiteMachine = 0;
            Save();
        }

        /// <summary>
        /// 更新节日数据
        /// </summary>
        /// <param name="holidayType"></param>
        public void UpdateHolidayData(HolidayType holidayType)
        {
            // Holiday progress is wiped only when the holiday type changes, and the new type is
            // recorded. Calling again with the same type does nothing.
            if (_homelandLocalData.holidayData.holidayType != holidayType)
            {
                _homelandLocalData.holidayData.ResetHlHolidayData();
                _homelandLocalData.holidayData.holidayType = holidayType;
                Save();
            }
        }

        /// <summary>
        /// 校验是否预览过节日
        /// </summary>
        /// <returns></returns>
        public bool HasPreviewHoliday()
        {
            return _homelandLocalData.holidayData.hasPreviewHoliday == 1;
        }

        /// <summary>
        /// 完成节日预览
        /// </summary>
        public void CompletePreviewHoliday()
        {
            _homelandLocalData.CompletePreviewHoliday();
            Save();
        }

        /// <summary>
        /// 校验是否显示过节日任务
        /// </summary>
        public bool HasShowHoliday()
        {
            return _homelandLocalData.holidayData.hasShowHoliday == 1;
        }

        public void CompleteShowHoliday()
        {
            _homelandLocalData.CompleteShowHoliday();
            Save();
        }

        public void ResetHolidayData(HolidayType holidayType)
        {
            // Holiday data is reset only when it was stored for a different holiday and
            // hasHolidayData is 1. Unlike UpdateHolidayData, the new type is not recorded.
            if (_homelandLocalData.holidayData.holidayType != holidayType &&
                _homelandLocalData.holidayData.hasHolidayData == 1)
            {
                _homelandLocalData.holidayData.ResetHlHolidayData();
                Save();
            }
        }

        public int GetPlayerLoseCount()
        {
            return _homelandLocalData.holidayData.playerLoseCount;
        }

        public void UpdatePlayerLoseCount()
        {
            // The count stops at 2. Successive calls from 0 give 1, then 2, then stay at 2 without
            // another save.
            if (_homelandLocalData.holidayData.playerLoseCount < 2)
            {
                _homelandLocalData.holidayData.playerLoseCount += 1;
                Save();
            }
        }
        public void ResetPlayerLoseCount()
        {
            // The value is saved only when it changes from a positive number back to 0.
            if (_homelandLocalData.holidayData.playerLoseCount > 0)
            {
                _homelandLocalData.holidayData.playerLoseCount = 0;
                Save();
            }
        }

        /// <summary>
        /// 获得龙舟节下次可以获取的道具
        /// </summary>
        /// <param name="finishCount"></param>
        /// <returns></returns>
        public HlToolDes GetTargetDragonBoatTool(int finishCount)
        {
            // A reward exists only for exactly 1, 4 or 8 finishes. Any other count, 5 for example,
            // returns HlToolDes.空位.
            switch (finishCount)
            {
                case 1:
                    return HlToolDes.衣柜_帽子_帽子_端午限定_粽子帽子;
                case 4:
                    return HlToolDes.衣柜_帽子_帽子_端午限定_艾草花环;
                case 8:
                    return HlToolDes.衣柜_贴贴纸_贴纸_端午限定_龙舟贴贴纸;
                default:
                    return HlToolDes.空位;
            }
        }

        /// <summary>
        /// 获得游泳比赛下次可以获取的道具 参数为完成的次数
        /// </summary>
        /// <param name="finishCount"></param>
        /// <returns></returns>
        public HlToolDes GetTargetSwimmingGameTool(int finishCount)
        {
            // The thresholds use <=, so the reward that matches a count is the one reached at or
            // above it. A count of 5 returns the 8-finish reward, and a count above 40 returns the
            // last reward.
            if (finishCount <= 1)
            {
                return HlToolDes.衣柜_帽子_头套_游泳比赛_彩色发套;
            }
            if (finishCount <= 4)
            {
                return HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_恐龙贴纸;
            }
            if (finishCount <= 8)
            {
                return HlToolDes.衣柜_帽子_头套_游泳比赛_奶茶头套;
            }
            if (finishCount <= 12)
            {
                return HlToolDes.衣柜_帽子_发夹_游泳比赛_蛋糕发夹;
            }
            if (finishCount <= 17)
            {
                return HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_花花贴纸;
            }
            if (finishCount <= 22)
            {
                return HlToolDes.衣柜_帽子_帽子_游泳比赛_鸡腿帽子;
            }
            if (finishCount <= 28)
            {
                return HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_小鸡贴纸;
            }
            if (finishCount <= 34)
            {
                return HlToolDes.衣柜_帽子_发夹_游泳比赛_太阳发夹;
            }
            if (finishCount <= 40)
            {
                return HlToolDes.衣柜_帽子_帽子_游泳比赛_小猪帽子;
            }
            return HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_胡萝卜贴纸;
        }

        #endregion

        #region 精灵岛节日游戏类道具
        /// <summary>
        /// 获得木兰游戏的使用时间
        /// </summary>
        /// <returns></returns>
        public long GetUseMulanTime()
        {
            return _homelandLocalData.useMulanTime;
        }

        public void UpdateUseMulanTime(long time)
        {
            _homelandLocalData.useMulanTime = time;
            Save();
        }

        /// <summary>
        /// 游泳比赛的 读数应该为 剩下X天  
        /// 这个和 H5的游戏不一致 h5的游戏 写死了 5-0 减号
        /// </summary>
        /// <returns></returns>
        public string GetSwimmingGameLessDayVoiceKey(int lessDay)
        {
            // Only 0 to 4 days have their own clip. Negative values and values above 4 share the
            // default clip.
            switch (lessDay)
            {
                case 0:
                    return "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10016.ogg";
                case 1:
                    return "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10015.ogg";
                case 2:
                    return "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10014.ogg";
                case 3:
                    return "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10013.ogg";
                case 4:
                    return "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10012.ogg";
                default:
                    return "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10011.ogg";
            }
        }

        /// <summary>
        /// 游泳比赛比赛的 读数为 还差X次可以获得XXX命名的帽子
        /// 龙舟比赛那边的 读数为 还差X次可以获得XXX的帽子
        /// </summary>
        /// <param name="finishCount"></param>
        /// <returns></returns>
        public (string, string) GetSwimmingGameDeltaCountVoiceKey(int finishCount)
        {
            //先判定游戏完成数量得到需要完成第几次有道具了
            string dayKey = string.Empty;
            string deltaToolKey = string.Empty;
            // The next reward and the number of finishes still needed are both derived from
            // finishCount. With 5 finishes, the next reward is the one at 8, so the delta is 3,
            // and both keys come from that pair.
            HlToolDes needTriggerToolType = GetSwimmingGameNextToolType(finishCount);

            //再结合目标次数 计算差额 和 需要获取的装扮类型
            int targetFinishCount = GetTargetToolFinishCount(needTriggerToolType);
            // For any finishCount from 0 to 45 the delta stays between 1 and 6, which is the range
            // GetDayKey covers. From 46 upward the delta is zero or negative, so GetDayKey logs an
            // error and returns an empty string.
            int deltaCount = targetFinishCount - finishCount;

            Log.Info($"当前完成次数：{finishCount} 下一个道具是:{needTriggerToolType} " +
                $"目标次数：{targetFinishCount} 还差：{deltaCount} 次才能获得道具");
            dayKey = GetDayKey(deltaCount);
            deltaToolKey = GetDeltaToolKey(needTriggerToolType);
            return (dayKey, deltaToolKey);
        }

        private string GetDayKey(int delta)
        {
            // Deltas 1 to 4 use clips from the dragon boat folder, while 5 and 6 use clips from
            // the swimming folder. Any other value logs an error and gives an empty path.
            switch (delta)
            {
                case 1:
                    return "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09020.ogg";
                case 2:
                    return "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09021.ogg";
                case 3:
                    return "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09022.ogg";
                case 4:
                    return "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09029.ogg";
                case 5:
                    return "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10020.ogg";
                case 6:
                    return "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10021.ogg";
                default:
                    Log.Error($"输入不匹配对象：{delta} 跳出");
                    return string.Empty;
            }
        }

        private string GetDeltaToolKey(HlToolDes type)
        {
            // Each swimming reward maps to its own clip. An unknown type logs an error and falls
            // back to the last reward's clip instead of an empty path.
            switch (type)
            {
                case HlToolDes.衣柜_帽子_头套_游泳比赛_彩色发套:
                    return "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10022.ogg";
                case HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_恐龙贴纸:
                    return "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10023.ogg";
                case HlToolDes.衣柜_帽子_头套_游泳比赛_奶茶头套:
                    return "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10024.ogg";
                case HlToolDes.衣柜_帽子_发夹_游泳比赛_蛋糕发夹:
                    return "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10025.ogg";
                case HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_花花贴纸:
                    return "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10026.ogg";
                case HlToolDes.衣柜_帽子_帽子_游泳比赛_鸡腿帽子:
                    return "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10027.ogg";
                case HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_小鸡贴纸:
                    return "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10028.ogg";
                case HlToolDes.衣柜_帽子_发夹_游泳比赛_太阳发夹:
                    return "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10029.ogg";
                case HlToolDes.衣柜_帽子_帽子_游泳比赛_小猪帽子:
                    return "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10030.ogg";
                case HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_胡萝卜贴纸:
                    return "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10031.ogg";
                default:
                    Log.Error($"输入不匹配对象：{type} 跳出");
                    return "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10031.ogg";
            }
        }

        public HlToolDes GetSwimmingGameNextToolType(int finishCount)
        {
            // The thresholds here use <, unlike GetTargetSwimmingGameTool, so a count that sits
            // exactly on a threshold already points at the next reward. At 4 finishes this returns
            // the reward earned at 8.
            if (finishCount < 1)
            {
                return HlToolDes.衣柜_帽子_头套_游泳比赛_彩色发套;
            }
            if (finishCount < 4)
            {
                return HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_恐龙贴纸;
            }
            if (finishCount < 8)
            {
                return HlToolDes.衣柜_帽子_头套_游泳比赛_奶茶头套;
            }
            if (finishCount < 12)
            {
                return HlToolDes.衣柜_帽子_发夹_游泳比赛_蛋糕发夹;
            }
            if (finishCount < 17)
            {
                return HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_花花贴纸;
            }
            if (finishCount < 22)
            {
                return HlToolDes.衣柜_帽子_帽子_游泳比赛_鸡腿帽子;
            }
            if (finishCount < 28)
            {
                return HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_小鸡贴纸;
            }
            if (finishCount < 34)
            {
                return HlToolDes.衣柜_帽子_发夹_游泳比赛_太阳发夹;
            }
            if (finishCount < 40)
            {
                return HlToolDes.衣柜_帽子_帽子_游泳比赛_小猪帽子;
            }
            if (finishCount < 46)
            {
                return HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_胡萝卜贴纸;
            }
            // At 46 finishes or more, the final reward is still returned after a log, so callers
            // always get a defined tool.
            Log.Info($"传入了个奇怪的数值 如果不是挽留弹窗触发 需要检查一下：{finishCount}", Color.red);
            return HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_胡萝卜贴纸;
        }

        private int GetTargetToolFinishCount(HlToolDes toolDes)
        {
            // These are the finish counts at which each swimming reward is earned, matching the
            // thresholds in GetSwimmingGameNextToolType. An unmatched tool logs an error and
            // returns 46.
            switch (toolDes)
            {
                case HlToolDes.衣柜_帽子_头套_游泳比赛_彩色发套:
                    return 1;
                case HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_恐龙贴纸:
                    return 4;
                case HlToolDes.衣柜_帽子_头套_游泳比赛_奶茶头套:
                    return 8;
                case HlToolDes.衣柜_帽子_发夹_游泳比赛_蛋糕发夹:
                    return 12;
                case HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_花花贴纸:
                    return 17;
                case HlToolDes.衣柜_帽子_帽子_游泳比赛_鸡腿帽子:
                    return 22;
                case HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_小鸡贴纸:
                    return 28;
                case HlToolDes.衣柜_帽子_发夹_游泳比赛_太阳发夹:
                    return 34;
                case HlToolDes.衣柜_帽子_帽子_游泳比赛_小猪帽子:
                    return 40;
                case HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_胡萝卜贴纸:
                    return 46;
                default:
                    Log.Error($"输入不匹配对象：{toolDes} 跳出");
                    return 46;
            }
        }

        #endregion

        #region 海盐
        public string GetToolUiPath(string toolName)
        {
            // The utility is fetched on demand so path lookups work even if this runs before
            // OnRegister has filled the field.
            if (_resourceUtility == null)
            {
                _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>();
            }
            return _resourceUtility.GetToolUiPath(toolName);
        }

        public Sprite LoadToolSprint(string name)
        {
            // This is a synchronous load through the shared AppCore.Res, not the tracked sprite
            // manager, so the sprite is not counted by the per-type asset bookkeeping.
            return AppCore.Res.Load<Sprite>(GetToolUiPath(name)).Result;
        }

        /// <summary>
        /// 使用名称加载道具图片 异步
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public async UniTask<Sprite> LoadToolSprintAsync(string name)
        {
            var resSprite = await AppCore.Res.LoadAsync<Sprite>(GetToolUiPath(name), Token);
            if (Destroyed || resSprite == null || !resSprite.IsLoaded)
            {
                return null;
            }
            
            return resSprite.Result;
        }

        public string GetToolTagName(string toolName, HlBuildingType buildingType, bool isHolidayTool = false)
        {
            // Only the 公园 and 精灵之家 building types have tag tables. For 精灵之家, holiday tools use a
            // separate table. Any other building gives an empty string.
            switch (buildingType)
            {
                case HlBuildingType.公园:
                    {
                        return AppCore.Facade.GetProxy<TableDataProxy>().ParkToolGeTag(toolName);
                    }
                case HlBuildingType.精灵之家:
                    {
                        if (isHolidayTool)
                        {
                            return AppCore.Facade.GetProxy<TableDataProxy>().HolidayToolGeTag(toolName);
                        }
                        else
                        {
                            return AppCore.Facade.GetProxy<TableDataProxy>().ToolGeTag(toolName);
                        }
                    }
            }
            return string.Empty;
        }

        /// <summary>
        /// 读取导航名词（规则听导航名词表格）
        /// </summary>
        /// <param name="toolName">道具名称</param>
        /// <param name="buildingType">所在建筑类型</param>
        /// <param name="isHolidayTool">是否分支路的道具</param>
        /// <returns></returns>
        public float ReadToolName(string toolName, HlBuildingType buildingType, bool isHolidayTool = false)
        {
            // The voice key from the table is lowercased and placed inside the building's audio
            // folder. The return value is the clip length in seconds, and unsupported building
            // types return 0 without playing anything.
            switch (buildingType)
            {
                case HlBuildingType.公园:
                    {
                        string voiceKey = AppCore.Facade.GetProxy<TableDataProxy>().ParkToolGeVoiceKey(toolName).ToLower();
                        return Audio.Voice.Play("homelandaudio.seg/homelandpark/audio/voice/" + voiceKey + ".ogg").Length;
                    }
                case HlBuildingType.精灵之家:
                    {
                        string voiceKey;
                        if (isHolidayTool)
                        {
                            voiceKey = AppCore.Facade.GetProxy<TableDataProxy>().HolidayToolGeVoiceKey(toolName).ToLower();
                        }
                        else
                        {
                            voiceKey = AppCore.Facade.GetProxy<TableDataProxy>().ToolGeVoiceKey(toolName).ToLower();
                        }

                        var path = "homelandaudio.seg/homelandspritehouse/audio/voice/" + voiceKey + ".ogg";
                        return Audio.Voice.Play(path).Length;
                    }
            }
            return 0;
        }

        /// <summary>
        /// 读取导航名词（规则听导航名词表格）
        /// </summary>
        /// <param name="toolName">道具名称</param>
        /// <param name="buildingType">所在建筑类型</param>
        /// <param name="isHolidayTool">是否分支路的道具</param>
        /// <returns></returns>
        public float ReadToolTagName(string toolName, HlBuildingType buildingType, bool isHolidayTool = false)
        {
            // This follows the same routing as ReadToolName but reads the tag voice keys. Holiday
            // tools in 精灵之家 use HolidayToolGetToolNameVoiceKey.
            switch (buildingType)
            {
                case HlBuildingType.公园:
                    {
                        string voiceKey = AppCore.Facade.GetProxy<TableDataProxy>().ParkToolGeTagVoiceKey(toolName).ToLower();
                        return Audio.Voice.Play("homelandaudio.seg/homelandpark/audio/voice/" + voiceKey + ".ogg").Length;
                    }
                case HlBuildingType.精灵之家:
                    {
                        string voiceKey;
                        if (isHolidayTool)
                        {
                            voiceKey = AppCore.Facade.GetProxy<TableDataProxy>().HolidayToolGetToolNameVoiceKey(toolName).ToLower();
                        }
                        else
                        {
                            voiceKey = AppCore.Facade.GetProxy<TableDataProxy>().ToolGeTagVoiceKey(toolName).ToLower();
                        }

                        var path = "homelandaudio.seg/homelandspritehouse/audio/voice/" + voiceKey + ".ogg";
                        return Audio.Voice.Play(path).Length;
                    }
            }
            return 0;
        }

        public float ReadToolShowName(string toolName, bool isNeedMultiple = false)
        {
            string path = AppCore.Facade.GetProxy<TableDataProxy>().GetToolShowNameVoicePath(toolName);
            // A tool without a show-name voice returns 0 and plays nothing.
            if (path.IsNullOrEmpty())
            {
                return 0;
            }
            if (isNeedMultiple)
            {
                // isNeedMultiple plays the clip with PlayPolicy.Respectively instead of the
                // default play options.
                var po = new PlayOptions() { PlayPolicy = PlayPolicy.Respectively };
                return Audio.Voice.Play(path, po).Length;
            }

            return Audio.Voice.Play(path).Length;
        }

        public float ReadHouseFinishFoodName(string foodName)
        {
            // The table value is used as the full audio path without lowercasing or a folder
            // prefix, unlike ReadToolName.
            string path = AppCore.Facade.GetProxy<TableDataProxy>().FinishFoodGetVoiceKey(foodName);
            return Audio.Voice.Play(path).Length;
        }
        #endregion

        #region 返回与语音播放
        /// <summary>
        /// 道具不足时的提示语音 并按需显示返回引导
        /// </summary>
        /// <param name="isCheckFlowerGuide"></param>
        public void ReadFlowerNotEnoughTool(bool isCheckFlowerGuide = true)
        {
            Audio.Voice.Play("homeland.seg/audio/voice/vjld03003.ogg");
            // The back-button guide is shown only when checking is requested and the flower guide
            // has not been completed. In that case the next ClickBackButton is also forced to go
            // to the map.
            if (isCheckFlowerGuide && !AppCore.Facade.GetProxy<GameProxy>().HlHasFlowerNotEnouthGuide())
            {
                AppCore.Facade.SendNotification("appcmd_show_back_click_guide", true);
                _isForceReturnToMap = true;
            }
            else
            {
                AppCore.Facade.SendNotification("appcmd_show_back_click_guide", false);
            }

            // The flag is set only if it is not already on. ClickBackButton clears it again on the
            // path that returns to the map.
            if (!GetNotEnoughBackToLand())
            {
                SetNotEnoughBackToLand(true);
            }
        }

        public void SetForceReturnToMap()
        {
            _isForceReturnToMap = true;
        }

        /// <summary>
        /// 点击返回按钮 回到精灵地图或精灵岛主场景
        /// </summary>
        public void ClickBackButton()
        {
            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>();
            // The game-data notification is sent on both exits, before any navigation decision is
            // made.
            SendNotification("nativeloginmanagercmds_check_send_game_data");
            // The map route is taken when a return is forced or the free checkpoint is unfinished.
            // It marks the module finished, completes the flower guide when the return was forced,
            // and resets the interactive flag to 0 so the next island visit builds fresh missions.
            if (_isForceReturnToMap || !gameProxy.IsFinishFreeCheckpoint())
            {
                if (GetNotEnoughBackToLand())
                {
                    SetNotEnoughBackToLand(false);
                }

                AppCore.Facade.GetProxy<SharjahEventProxy>().SendFinishModule(SharjahEventProxy.ModuleType.精灵岛);
                if (_isForceReturnToMap)
                {
                    gameProxy.HlCompleteFlowerNotEnouthGuide();
                }

                SetTempIsFormInteractiveScene(0);
                SendNotification("appcmd_open_map");
                return;
            }

            // Otherwise the flag is set to 1 before the mainland scene reloads, so
            // GetTempBuildingMission reuses the stored mission list. The segment catalogs are kept
            // loaded during the load.
            SetTempIsFormInteractiveScene(1);
            AppCore.Facade.GetProxy<AssetUtilityProxy>().LoadSceneNotUnloadSegmentCatalog("homelandmainland.seg/homelandmainland.unity");
        }

        public float PlayVoice(string key)
        {
            // Any chained voice is stopped first so two voice lines do not overlap. The return
            // value is the new clip's length in seconds.
            StopCombineVoice();
            return Audio.Voice.Play(key).Length;
        }

        /// <summary>
        /// 播放拼接语音
        /// </summary>
        /// <param name="voiceKeys"></param>
        /// <param name="isLoop">是否循环</param>
        /// <param name="isBreakLast">是否打断上一个拼接语音</param>
        /// <param name="firstDelay">首次延迟</param>
        /// <param name="duration">循环间隔</param>
        public void PlayCombineVoice(string[] voiceKeys, bool isLoop = false, bool isBreakLast = true, float firstDelay = 0f, float duration = 0f)
        {
            for (int i = 0; i < voiceKeys.Length; i++)
            {
                Log.Info("播放拼接语音：" + voiceKeys[i]);
            }
            Log.Info($"voiceKeys.Length:{voiceKeys.Length}  isLoop:{isLoop}   isBreakLast:{isBreakLast}   firstDelay:{firstDelay}  duration:{duration} ");

            // With isBreakLast false, a chain that is still running wins and the new request is
            // dropped. The check relies on the coroutine resetting _combineVoiceCor to null when
            // it ends.
            if (!isBreakLast && _combineVoiceCor != null)
            {
                Log.Info("不打断上一个拼接语音 直接跳出");
                return;
            }

            // The previous chain is stopped before _isPlaying is set to true again, so the old
            // coroutine cannot pick up the new flag and keep looping.
            StopCombineVoice();
            _isPlaying = true;
            _combineVoiceCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayCombineVoiceCor(voiceKeys, isLoop, firstDelay, duration));
        }

        private IEnumerator PlayCombineVoiceCor(string[] voiceKeys, bool isLoop, float firstDelay, float duration)
        {
            // Each clip is waited on for its own length, so the keys play back to back. With
            // firstDelay 0.5, clips a (1s) and b (2s) and a loop interval of 3, a starts at 0.5, b
            // at 1.5, and a again at 6.5.
            yield return Coro.Wait(firstDelay);
            while (_isPlaying)
            {
                for (int i = 0; i < voiceKeys.Length; i++)
                {
                    yield return Coro.Wait(Audio.Voice.Play(voiceKeys[i]).Length);
                }

                // A non-looping chain clears the flag after one pass, while a looping chain waits
                // duration seconds and then starts the pass again.
                if (!isLoop)
                {
                    _isPlaying = false;
                }
                else
                {
                    yield return Coro.Wait(duration);
                }
            }
            _combineVoiceCor = null;
        }

        public void StopCombineVoice()
        {
            // Clearing the flag makes any loop check fail, and removing the coroutine from the
            // scene stops it at once, even in the middle of a clip wait.
            _isPlaying = false;
            if (_combineVoiceCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_combineVoiceCor);
                _combineVoiceCor = null;
            }
        }
        #endregion

    }
}
