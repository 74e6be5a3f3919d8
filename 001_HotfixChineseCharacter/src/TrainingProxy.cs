/*
 * Keeps the state of a character-training session and starts its scenes. The Enter*TrainScene
 * methods resolve a scene name and segment list, set CurrentSpriteTrainingType and load the scene.
 * Their success callbacks set reviewType and then fill questionCount and trainWords from course
 * words, a room review range or an auto item. Query methods read TrainingGameData rows from the
 * table finder and match enum names against the rows' string columns. ReSetGame and ReSet clear
 * per-game fields between sessions, and GetFlowers turns a score into a flower count.
 */
using static Hotfix.AppCore;
using System.Collections.Generic;
using System.Linq;
using XPI;
using TrainingGameData = Hotfix.ChineseCharacter.Table.TrainingGameData;

namespace Hotfix.ChineseCharacter
{
    public class TrainingProxy : BaseProxy
    {
        /// <summary>
        /// Registration key, passed to the base class by the constructor.
        /// </summary>
        public const string NAME = "TrainingProxy";

        /// <summary>
        /// 当前识字训练项目
        /// </summary>
        public TrainingItemType CurrentSpriteTrainingType { get; private set; }
        /// <summary>
        /// tvitem名字
        /// </summary>
        public string tvItemName;
        /// <summary>
        /// 趣味训练场
        /// </summary>
        public TrainExerciseRoomData trainExerciseRoom;
        /// <summary>
        /// 自选数据
        /// </summary>
        public TrainAutoData autoData;
        /// <summary>
        /// 进入分阶段
        /// </summary>
        public bool isCheatSprite;
        /// <summary>
        /// 测试用作弊精灵(9宫格选出来的精灵)
        /// </summary>
        public string cheatSpriteId = "t01";
        /// <summary>
        /// 出题次数(默认3次)
        /// </summary>
        public int questionCount = 3;
        /// <summary>
        /// 完成自选
        /// </summary>
        public bool hasEnterAuto;
        /// <summary>
        /// 完成分阶段
        /// </summary>
        public bool hasEnterStage;
        /// <summary>
        /// 复习来源
        /// </summary>
        public TrainingReviewType reviewType = TrainingReviewType.汉字复习练习库;
        /// <summary>
        /// 训练字
        /// </summary>
        public List<string> trainWords = new();
        /// <summary>
        /// 连续点赞数量用于庆祝粒子奖励
        /// </summary>
        public int continueLikesNum;
        

        public TrainingProxy():base(NAME)
        {

        }
        protected override void OnRegistered()
        {
            
        }

        protected override void OnRemoved()
        {
            
        }



        /// <summary>
        /// 重置
        /// </summary>
        public void ReSet()
        {
            // Clears the per-game state first, then the two entry flags, which ReSetGame alone
            // leaves set.
            ReSetGame();
            hasEnterAuto = false;
            hasEnterStage = false;
        }
        /// <summary>
        /// 重置游戏
        /// </summary>
        public void ReSetGame() 
        { 
            // Drops the per-game objects and restores the default review source; trainWords,
            // questionCount and continueLikesNum keep their values.
            trainExerciseRoom = null;
            tvItemName = null;
            autoData = null;
            ReSetReviewType();
        }

        /// <summary>
        /// 重置复习来源
        /// </summary>
        public void ReSetReviewType()
        {
            reviewType = TrainingReviewType.汉字复习练习库;
        }

        /// <summary>
        /// 获取免费游戏类型列表
        /// </summary>
        /// <returns></returns>
        public List<TrainingItemType> GetFreeTrainingItem() {
            // Collects the item type of every row marked free, in table order; each row's EName is
            // converted with GetEnumByString into a TrainingItemType.
            List<TrainingItemType> list = new List<TrainingItemType>();
            var res = Hotfix.Table.Finder.All<TrainingGameData>();
            for (int i = 0; i < res.Count; i++)
            {
                if (res[i].IsFree)
                {
                    list.Add(res[i].EName.GetEnumByString<TrainingItemType>());
                }
            }
            return list;
        }

        /// <summary>
        /// 获取课程/自选/分阶段的训练类型分类字典
        /// </summary>
        /// <returns></returns>
        public Dictionary<PlayType, List<TrainingItemType>> GetTrainingItemOrderDic(bool isContainFree=true)
        {
            // Groups item types by play type, keeping table order inside each group. With
            // isContainFree true every row is taken; with false only free rows are.
            Dictionary<PlayType, List<TrainingItemType>> dic = new();
            var res = Hotfix.Table.Finder.All<TrainingGameData>();
            for (int i = 0; i < res.Count; i++)
            {
                if (isContainFree || res[i].IsFree)
                {
                    TrainingItemType itemType = res[i].EName.GetEnumByString<TrainingItemType>();
                    PlayType playType = res[i].PlayType.GetEnumByString<PlayType>();
                    if (dic.ContainsKey(playType))
                    {
                        // Replaces a key that maps to null with a fresh list before adding.
                        if(dic[playType]==null) dic[playType] = new List<TrainingItemType>();
                        dic[playType].Add(itemType);
                    }
                    else
                    {
                        dic.Add(playType, new List<TrainingItemType>() { itemType }) ;
                    }
                }
            }
            return dic;
        }

        /// <summary>
        /// 根据游戏玩法和限定次数获取允许出现的游戏类型(包含免费游戏)
        /// </summary>
        /// <param name="playType"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public List<TrainingItemType> GetTrainingItemByPlayTypeAndCount(PlayType playType,int count)
        {
            // Keeps rows whose MaxCount is strictly greater than count and whose PlayType text
            // equals the enum name; e.g. count 6 excludes a row with MaxCount 6.
            List<TrainingItemType> list = new List<TrainingItemType>();
            var res = Hotfix.Table.Finder.All<TrainingGameData>();
            for (int i = 0; i < res.Count; i++)
            {
                //游戏玩法最大次数大于要求的次数且游戏玩法一致
                if (res[i].MaxCount > count && res[i].PlayType == playType.ToString())
                {
                    TrainingItemType itemType = res[i].EName.GetEnumByString<TrainingItemType>();
                    //踢球游戏如果超过6次会出现点击无效的问题 暂不抽它
                    if(playType == PlayType.Look && itemType == TrainingItemType.KickTheBall && count > 6)
                    {
                        Log.Info("踢球互动适配有问题 暂时不抽它");
                        continue;
                    }
                    list.Add(itemType);
                }
            }
            return list;
        }

        /// <summary>
        /// 获取实验室精灵课程列表
        /// </summary>
        /// <returns></returns>
        public List<TrainingCourseInfo> GetTrainingCourseListByRoomType(SpriteRoomTrainingType type)
        {
            List<TrainingCourseInfo> res = new List<TrainingCourseInfo>();

            return res;
        }

        /// <summary>
        /// 实验室游戏列表
        /// </summary>
        /// <returns></returns>
        public List<TrainingGameInfo> GetTrainingGameListByRoomType(SpriteRoomTrainingType type)
        {
            // Builds one info per row whose RoomType text equals the enum name, carrying the row
            // itself as data so callers can read its other columns.
            var dataArray = Hotfix.Table.Finder.All<TrainingGameData>();
            List<TrainingGameInfo> list = new();
            for (int i = 0; i < dataArray.Count; i++)
            {
                if (dataArray[i].RoomType.Equals(type.ToString()))
                {
                    TrainingGameInfo game = new TrainingGameInfo
                    {
                        itemType = dataArray[i].EName.GetEnumByString<TrainingItemType>(),
                        playType = dataArray[i].PlayType.GetEnumByString<PlayType>(), 
                        data= dataArray[i]
                    };
                    list.Add(game);
                }
            }
            return list;
        }

        /// <summary>
        /// 根据类型获取训练游戏信息
        /// </summary>
        /// <param name="itemType"></param>
        /// <returns></returns>
        public TrainingGameInfo GetTrainingGameInfo(TrainingItemType itemType)
        {
            // Rows are keyed by the lower-cased enum name. A missing row yields a default info,
            // whose itemType is RoastChicken rather than the requested type.
            var res = Hotfix.Table.Finder.Get<TrainingGameData>(itemType.ToString().ToLower());
            if (res == null)
                return new TrainingGameInfo();
            else
                return new TrainingGameInfo
                {
                    itemType = res.EName.GetEnumByString<TrainingItemType>(),
                    playType = res.PlayType.GetEnumByString<PlayType>(), 
                    data = res
                };
        }


        /// <summary>
        /// 是否是房间单元免费项目
        /// </summary>
        /// <param name="unitType"></param>
        /// <returns></returns>
        public bool IsRoomUnitItemFree(RoomStageTrainType unitType)
        {
            // Only 烤串 counts as free; every other unit type returns false.
            if (unitType == RoomStageTrainType.烤串)
                return true;
            return false;
        }

        /// <summary>
        /// 获取每个游戏类型进入测试界面时选择的场景类型
        /// </summary>
        /// <param name="unitType"></param>
        /// <returns></returns>
        public List<SceneType> GetUnitTestSceneTypes(RoomStageTrainType unitType)
        {
            // Maps each unit type to the scenes offered for its test; some types give three
            // scenes, others one, and types not listed here give an empty list.
            List<SceneType> res = new List<SceneType>();

            if (unitType == RoomStageTrainType.射击)
            {
                res.Add(SceneType.MagicPotion_dessert);
                res.Add(SceneType.MagicPotion_grass);
                res.Add(SceneType.MagicPotion_ocean);
            }
            else if (unitType == RoomStageTrainType.找食物)
            {
                res.Add(SceneType.FindRabbit_dessert);
                res.Add(SceneType.FindRabbit_park);
                res.Add(SceneType.FindRabbit_toy);
            }
            else if (unitType == RoomStageTrainType.烤串)
            {
                res.Add(SceneType.Skewers);
            }
            else if (unitType == RoomStageTrainType.打地精)
            {
                res.Add(SceneType.CatchGoblin);
            }
            else if (unitType == RoomStageTrainType.钓鱼)
            {
                res.Add(SceneType.CatchFish);
            }
            else if (unitType == RoomStageTrainType.冰淇淋机)
            {
                res.Add(SceneType.IceCreamMechine);
            }
            else if (unitType == RoomStageTrainType.极速飞车)
            {
                res.Add(SceneType.DrivingCar_dessert);
                res.Add(SceneType.DrivingCar_small);
                res.Add(SceneType.DrivingCar_firework);
            }
            else if (unitType == RoomStageTrainType.海底抓鱼)
            {
                res.Add(SceneType.UnderSeaFish);
            }
            return res;
        }

        /// <summary>
        /// 获取限制学习禁用的限定项目
        /// </summary>
        /// <param name="unitType"></param>
        /// <returns></returns>
        public List<TrainingItemType> GetLimitLearndSceneTypes(LearnedLimitType unitType)
        {
            // Each listed limit type maps to exactly one item type; any other value yields an
            // empty list.
            List<TrainingItemType> res = new List<TrainingItemType>();
            if (unitType == LearnedLimitType.钓鱼)
            {
                res.Add(TrainingItemType.CatchFish);
            }
            else if (unitType == LearnedLimitType.打靶)
            {
                res.Add(TrainingItemType.Archery);
            }
            else if (unitType == LearnedLimitType.打稻草人)
            {
                res.Add(TrainingItemType.ScarecrowHit);
            }
            else if (unitType == LearnedLimitType.摘水果)
            {
                res.Add(TrainingItemType.PickFruit);
            }
            else if (unitType == LearnedLimitType.过河)
            {
                res.Add(TrainingItemType.RiverCrossing);
            }
            else if (unitType == LearnedLimitType.敲鼓)
            {
                res.Add(TrainingItemType.PlayDrum);
            }
            return res;
        }

        /// <summary>
        /// 进入房间学习(点击房间启动)
        /// </summary>
        public void EnterRoomScene(AssetUtilityProxy assetUtility=null,SegmentProxy segmentProxy=null) {
            // Either proxy can be passed in; a null argument is looked up from the facade by its
            // name.
            if (assetUtility == null)
                assetUtility = Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            if(segmentProxy == null)
                segmentProxy = Facade.GetProxy<SegmentProxy>("SegmentProxy");

            // On success only the review source is reset; on failure LoadReviewFail switches to
            // the story map scene instead.
            assetUtility.LoadScene("trainmodule.seg/trainmodule.unity", segmentProxy.GetTrainModuleSegmentName().ToArray(), ProjectID.Main, ReSetReviewType, LoadReviewFail);
            continueLikesNum = 0;
        }

        /// <summary>
        /// 进入精灵复习失败返回
        /// </summary>
        private void LoadReviewFail()
        {
            Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadDefaultScene("storymap01/storymap01.unity");
        }

        /// <summary>
        /// 从课程进入训练
        /// </summary>
        /// <param name="itemType"></param>
        /// <param name="courseIndex"></param>
        public void CourseEnterTrainScene(int lessonId,TrainingItemType itemType, List<string> courseWords,System.Action successCallback=null, System.Action failCallback=null)
        {
           
            // Source is 随堂练习. This success callback runs after the scene loads and after
            // EnterTrainScene has set reviewType.
            EnterTrainScene(itemType, TrainingReviewType.随堂练习, () =>
            {
                // Records the lesson as the current course exercise checkpoint before the words
                // are prepared.
                Facade.GetProxy<GameProxy>("GameProxy").SetCourseExerciseCheckpoint(lessonId);
               
                // The row's MaxCount sets the question count: above 3 gives 6 questions, otherwise
                // 3. It must be set before SetCourseExerciseWords, which sizes the word list to
                // questionCount.
                if (Hotfix.Table.Finder.Get<TrainingGameData>(itemType.ToString().ToLower()).MaxCount > 3)
                    questionCount = 6;
                else questionCount = 3;
                SetCourseExerciseWords(courseWords);
                successCallback?.Invoke();
            }, () => {
                // On failure all per-game state is cleared before the caller's callback runs.
                ReSetGame();
                failCallback?.Invoke();
            });
            // Reset once EnterTrainScene returns, whatever the load outcome.
            continueLikesNum = 0;
        }

        /// <summary>
        ///  从房间进入训练
        /// </summary>
        /// <param name="itemType"></param>
        /// <param name="failCallback"></param>
        public void RoomEnterTrainScene(TrainingItemType itemType, TrainingGameData data, System.Action failCallback=null)
        {
            EnterTrainScene(itemType, TrainingReviewType.汉字复习练习库, () =>
            {
                // The room path takes the question count from the row's TrainCount, then draws
                // words with SetRoomTrainWords, which relies on that count.
                questionCount = data.TrainCount;
                SetRoomTrainWords();
            }, () => { 
                ReSetGame();
                failCallback?.Invoke();
            }) ;
            continueLikesNum = 0;
        }

        /// <summary>
        /// 从自选进入训练
        /// </summary>
        public void AutoEnterTrainScene(TrainAutoItemData data,System.Action failCallback = null)
        {
            // A null item fails at once, without loading any scene.
            if (data == null) {
                ReSetGame();
                failCallback?.Invoke();
                return;
            }
            EnterTrainScene(data.itemType, TrainingReviewType.汉字复习自选, () => {
                // One question per word in the item; trainWords is replaced by the item's words in
                // their order, with no padding or trimming.
                questionCount = data.words.Length;
                trainWords.Clear();
                trainWords.AddRange(data.words);
                hasEnterAuto = true;
            }, () => { 
                ReSetGame();
                failCallback?.Invoke();
            });
            
        }
        /// <summary>
        /// 进入训练游戏
        /// </summary>
        /// <param name="itemType"></param>
        /// <param name="reType"></param>
        /// <param name="successCallback"></param>
        /// <param name="failCallback"></param>
        public void EnterTrainScene(TrainingItemType itemType, TrainingReviewType reType, System.Action successCallback=null, System.Action failCallback = null)
        {
            // Only the 学习限制 source resets the likes streak here; other sources keep it.
            if (reType == TrainingReviewType.学习限制)
                continueLikesNum = 0;
            // Both proxies are looked up by name on every call.
            AssetUtilityProxy assetUtility = Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            SegmentProxy segmentProxy = Facade.GetProxy<SegmentProxy>("SegmentProxy");

            string sceneName = GetTrainSceneName(itemType);
            // Set before loading, so it holds the requested type even if the load fails;
            // EnterAgainLearn reloads this type.
            CurrentSpriteTrainingType = itemType;
            // Loads only the segments of this item type; failCallback is handed to the loader
            // unchanged.
            assetUtility.LoadScene(sceneName, segmentProxy.GetSpriteTrainSegmentName(new TrainingItemType[] { itemType }).ToArray(), ProjectID.Main, () => {
                // reviewType changes only on success and before successCallback, so the callback
                // already sees the new source.
                reviewType = reType;
                successCallback?.Invoke();
            }, failCallback);
        }

        /// <summary>
        /// 进入训练游戏(附带额外segment)
        /// </summary>
        /// <param name="itemType"></param>
        /// <param name="reType"></param>
        /// <param name="successCallback"></param>
        /// <param name="failCallback"></param>
        public void EnterTrainSceneFromLimit(TrainingItemType itemType, TrainingReviewType reType,List<string> segs, System.Action successCallback = null, System.Action failCallback = null)
        {
            if (reType == TrainingReviewType.学习限制)
                continueLikesNum = 0;
            AssetUtilityProxy assetUtility = Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            SegmentProxy segmentProxy = Facade.GetProxy<SegmentProxy>("SegmentProxy");

            string sceneName = GetTrainSceneName(itemType);
            CurrentSpriteTrainingType = itemType;
            // The item type's segments come first and the extra segs follow; Distinct drops
            // repeats, so each segment name is passed once.
            var newSeg = segmentProxy.GetSpriteTrainSegmentName(new TrainingItemType[] { itemType });
            newSeg.AddRange(new List<string>(segs));
            newSeg = newSeg.Distinct().ToList();
            assetUtility.LoadScene(sceneName, newSeg.ToArray(), ProjectID.Main , () => {
                reviewType = reType;
                successCallback?.Invoke();
            }, failCallback);
        }

        /// <summary>
        /// 获取场景名字
        /// </summary>
        /// <param name="itemType"></param>
        private string GetTrainSceneName(TrainingItemType itemType)
        {
            // Types without a case keep this roast-chicken scene as the default.
            string sceneName = "spritetrainroastchicken.seg/spritetrainroastchicken.unity";
            switch (itemType)
            {
                case TrainingItemType.Archery:
                    sceneName = "spritetrainarchery.seg/spritetrainarchery.unity";
                    break;
                case TrainingItemType.BalloonHit:
                    sceneName = "spritetrainballoonhit.seg/spritetrainballoonhit.unity";
                    break;
                case TrainingItemType.BridgeCrossing:
                    sceneName = "spritetrainbridgecrossing.seg/spritetrainbridgecrossing.unity";
                    break;
                case TrainingItemType.CatchFish:
                    sceneName = "spritetraincatchfish.seg/spritetraincatchfish.unity";
                    break;
                case TrainingItemType.ClimbTree:
                    sceneName = "spritetrainclimbtree.seg/spritetrainclimbtree.unity";
                    break;
                case TrainingItemType.DigTreasures:
                    sceneName = "spritetraindigtreasures.seg/spritetraindigtreasures.unity";
                    break;
                case TrainingItemType.FruitString:
                    sceneName = "spritetrainfruitstring.seg/spritetrainfruitstring.unity";
                    break;
                case TrainingItemType.GenerateThing:
                    sceneName = "spritetraingeneratething.seg/spritetraingeneratething.unity";
                    break;
                case TrainingItemType.HideSeek:
                    sceneName = "spritetrainhideseek.seg/spritetrainhideseek.unity";
                    break;
                case TrainingItemType.JumpCloud:
                    sceneName = "spritetrainjumpcloud.seg/spritetrainjumpcloud.unity";
                    break;
                case TrainingItemType.KickTheBall:
                    sceneName = "spritetrainkicktheball.seg/spritetrainkicktheball.unity";
                    break;
                case TrainingItemType.LightLantern:
                    sceneName = "spritetrainlightlantern.seg/spritetrainlightlantern.unity";
                    break;
                case TrainingItemType.OpenDoor:
                    sceneName = "spritetrainopendoor.seg/spritetrainopendoor.unity";
                    break;
                case TrainingItemType.OpenGit:
                    sceneName = "spritetrainopengit.seg/spritetrainopengit.unity";
                    break;
                case TrainingItemType.PickFruit:
                    sceneName = "spritetrainpickfruit.seg/spritetrainpickfruit.unity";
                    break;
                case TrainingItemType.PlayDrum:
                    sceneName = "spritetrainplaydrum.seg/spritetrainplaydrum.unity";
                    break;
                case TrainingItemType.RepairWall:
                    sceneName = "spritetrainrepairwall.seg/spritetrainrepairwall.unity";
                    break;
                case TrainingItemType.RiverCrossing:
                    sceneName = "spritetrainrivercrossing.seg/spritetrainrivercrossing.unity";
                    break;
                case TrainingItemType.RoastChicken:
                    sceneName = "spritetrainroastchicken.seg/spritetrainroastchicken.unity";
                    break;
                case TrainingItemType.ScarecrowHit:
                    sceneName = "spritetrainscarecrowhit.seg/spritetrainscarecrowhit.unity";
                    break;
                case TrainingItemType.Unlocking:
                    sceneName = "spritetrainunlocking.seg/spritetrainunlocking.unity";
                    break;
                case TrainingItemType.Zither:
                    sceneName = "spritetrainzither.seg/spritetrainzither.unity";
                    break;
            }
            return sceneName;
        }

        /// <summary>
        /// 获取弹出提示的语音
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetTitleVoicePath(TrainingItemType type)
        {
            // Types without a case return null, so they have no title voice.
            switch (type) {
                case TrainingItemType.Archery:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01006.ogg";
                case TrainingItemType.BalloonHit:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01003.ogg";
                case TrainingItemType.BridgeCrossing:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01009.ogg";
                case TrainingItemType.CatchFish:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01007.ogg";
                case TrainingItemType.FruitString:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01010.ogg";
                case TrainingItemType.GenerateThing:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01002.ogg";
                case TrainingItemType.OpenGit:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01011.ogg";
                case TrainingItemType.PickFruit:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01004.ogg";
                case TrainingItemType.RiverCrossing:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01005.ogg";
                case TrainingItemType.ScarecrowHit:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01001.ogg";
                case TrainingItemType.KickTheBall:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01008.ogg";
                case TrainingItemType.RoastChicken:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01013.ogg";
                case TrainingItemType.Unlocking:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01014.ogg";
                case TrainingItemType.JumpCloud:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01015.ogg";
                case TrainingItemType.LightLantern:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01016.ogg";
                case TrainingItemType.RepairWall:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01017.ogg";
                case TrainingItemType.OpenDoor:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01018.ogg";
                case TrainingItemType.Zither:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01019.ogg";
                case TrainingItemType.PlayDrum:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01020.ogg";
                case TrainingItemType.HideSeek:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01021.ogg";
                case TrainingItemType.DigTreasures:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01022.ogg";
                case TrainingItemType.ClimbTree:
                    return "spritetraincommon.seg/audio/traintitlevoice/vfx01023.ogg";
            }
            return null;
        }


        /// <summary>
        /// 设置本次训练的课程练习新学汉字
        /// </summary>
        public void SetCourseExerciseWords(List<string> word)
        {
            // Replaces trainWords with the course words, then makes the count exactly
            // questionCount.
            trainWords.Clear();
            trainWords.AddRange(word);
            trainWords.OutOfOrder();
            if (trainWords.Count < questionCount)
            {
                // E.g. 2 words a b with questionCount 6: 4 words are appended and the list grows
                // as it is read, giving a b a b a b.
                int addDelCount = questionCount - trainWords.Count;

                int wordIndex = 0;
                for (int i = 0; i < addDelCount; i++)
                {
                    trainWords.Add(trainWords[wordIndex]);
                    wordIndex++;
                }
            }
            else if (trainWords.Count > questionCount)
            {
                // Drops random entries until questionCount remain; the upper bound of Random.Range
                // is exclusive, so each index is valid.
                int addDelCount = trainWords.Count - questionCount;
                for (int i = 0; i < addDelCount; i++)
                {
                    trainWords.RemoveAt(UnityEngine.Random.Range(0, trainWords.Count));
                }
            }
        }

        /// <summary>
        /// 设置本次训练的汉字复习
        /// </summary>
        public void SetRoomTrainWords()
        {
            trainWords.Clear();
            //先使用已经学习过的字
            List<string> reviewWords = null;
            // The stored room range picks the source: all learned words, or the words of the most
            // recent 1 to 3 recorded lessons.
            var reRange = Facade.GetProxy<StorageTrainDataProxy>("StorageTrainDataProxy").TrainData.roomRange;
   
            var learndWords = Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").LearnedWords;
            if(reRange == RoomWordRange.所有已学字)
            {
                reviewWords = new List<string>();
                reviewWords.AddRange(learndWords);
            }
            else if (reRange != RoomWordRange.所有已学字)
            {
                // Zero entries are removed from the returned list before it is read.
                var record = Facade.GetProxy<StorageExtensionDataProxy>("StorageExtensionDataProxy").LessonAccuracys;
                record.RemoveAll(x => (x == 0));
                reviewWords = new List<string>();
                if (record.Count > 0)
                {
                    var tableData = Facade.GetProxy<TableDataProxy>("TableDataProxy");
                    int currentIndex = 0;
                    // needIndex is how many lessons to take, counted from the end of the record
                    // list; a range not matched below keeps 1.
                    int needIndex = 1;
                    if (reRange == RoomWordRange.最近3课)
                        needIndex = 3;
                    else if (reRange == RoomWordRange.最近2课)
                        needIndex = 2;
                    else if (reRange == RoomWordRange.最近1课)
                        needIndex = 1;
                    // Walks backward from the latest entry and passes each value to
                    // GetLessonWords; e.g. record [4, 7, 9] with 最近2课 collects the words of 9,
                    // then 7.
                    for (int i = record.Count - 1; i >= 0; i--)
                    {
                        reviewWords.AddRange(tableData.GetLessonWords(record[i]));
                        currentIndex++;
                        if (currentIndex >= needIndex) break;
                    }
                }
                // Keeps only words the player has learned, so lesson words not yet learned are
                // never asked.
                reviewWords.RemoveAll(x => !learndWords.Contains(x));
            }
            //再次过滤跳字字库
            List<string> resReviewWords = new();
            // Drops skip words, but only into a separate list that replaces reviewWords when
            // something remains.
            var comProxy = Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            for (int i = 0; i < reviewWords.Count; i++)
            {
                if (!comProxy.IsSkipWord(reviewWords[i]))
                    resReviewWords.Add(reviewWords[i]);
            }
            // If every word is a skip word, the unfiltered list is kept instead of an empty one.
            if (resReviewWords.Count > 0)
                reviewWords = new List<string>(resReviewWords);
            //用包内字补充不足的字
            DrawWord drawWord = new DrawWord();
            if (reviewWords.Count > 0)
            {
                // FillWordList picks from the review words into trainWords, and ReuseTrainWords
                // repeats those until the count reaches questionCount.
                drawWord.FillWordList(questionCount, reviewWords, ref trainWords);
                ReuseTrainWords(questionCount);
            }
   
            // ReuseTrainWords always reaches questionCount unless trainWords is empty, so the
            // package words are used only when no review word was placed.
            if (trainWords.Count < questionCount)
            {
                drawWord.FillWordListFromPackage(questionCount, ref trainWords);
                ReuseTrainWords(questionCount);
            }
            trainWords.OutOfOrder();
            PrintDebug("要考的字:", trainWords);
        }

        /// <summary>
        /// 设置本次训练的限制汉字，最近的5课
        /// </summary>
        /// <param name="lessonId"></param>
        public void SetLearnedLimitWords(int lessonId)
        {
            trainWords.Clear();
            //先使用已经学习过的字
            List<string> reviewWords = new List<string>();
            var tableData = Facade.GetProxy<TableDataProxy>("TableDataProxy");
            // Covers lessonId and the four lessons before it, skipping ids below 1; e.g. lessonId
            // 3 reads lessons 3, 2 and 1.
            for (int i = lessonId; i > lessonId - 5; i--)
            {
                if(i > 0)
                    reviewWords.AddRange(tableData.GetLessonWords(i));
            }
            //用包内字补充不足的字
            DrawWord drawWord = new DrawWord();
            // Same fill order as SetRoomTrainWords, but with no learned-word or skip-word
            // filtering.
            if (reviewWords.Count > 0)
            {
                drawWord.FillWordList(questionCount, reviewWords, ref trainWords);
                ReuseTrainWords(questionCount);
            }
            if (trainWords.Count < questionCount)
            {
                drawWord.FillWordListFromPackage(questionCount, ref trainWords);
                ReuseTrainWords(questionCount);
            }
            trainWords.OutOfOrder();
            PrintDebug("要考的字:", trainWords);
        }

        /// <summary>
        /// 进入再来一次学习
        /// </summary>
        public void EnterAgainLearn()
        {
            // Opens the waiting UI here; in this method only the failure callback closes it.
            Facade.SendNotification("appcmd_open_waiting_ui");
            // Reloads the scene of the last started type under 学习限制, which also resets the likes
            // streak.
            EnterTrainScene(CurrentSpriteTrainingType, TrainingReviewType.学习限制, null, () => { 
                Facade.SendNotification("appcmd_close_waiting_ui");
            });
        }

        public void PrintDebug(string title, List<string> words)
        {
            // Joins the title and each word with single spaces; e.g. title T with words a and b
            // gives "T a b".
            string d = title;
            for (int i = 0; i < words.Count; i++)
            {
                d += " " + words[i];
            }
            Log.Info("zed " + d, UnityEngine.Color.green);
        }

        /// <summary>
        /// 未满足数量就循环添加
        /// </summary>
        /// <param name="sum"></param>
        private void ReuseTrainWords(int sum)
        {
            // Repeats trainWords from the front until it holds sum entries. E.g. [a, b] with sum
            // 5: 3 missing exceeds 2, so the whole list is appended to give [a, b, a, b], and the
            // recursive call appends one more, giving [a, b, a, b, a].
            int missingCount = sum - trainWords.Count;
            // An empty list returns at once, so the recursion cannot run forever; a list already
            // at or above sum is left unchanged.
            if (missingCount <= 0 || trainWords.Count == 0)
                return;
            if (missingCount <= trainWords.Count)
            {
                trainWords.AddRange(trainWords.GetRange(0, missingCount));
            }
            else
            {
                trainWords.AddRange(trainWords.GetRange(0, trainWords.Count));
                ReuseTrainWords(sum);
            }
        }

        /// <summary>
        /// 设置花（2-6）
        /// </summary>
        /// <param name="rightSum"></param>
        /// <param name="total"></param>
        public int GetFlowers(int rightSum,int total) {

            // Ratio bands: below 0.34 gives 2, below 0.61 gives 4, below 0.91 gives 5, otherwise
            // 6. E.g. 1/3 ≈ 0.333 gives 2, 3/6 = 0.5 gives 4 and 2/3 ≈ 0.667 gives 5. When total
            // and rightSum are both 0 the ratio is NaN, every test fails and 0 is returned.
            float per = (float)rightSum / total;
            if (per < 0.34f)
            {
                return 2;
            }
            else if (per >= 0.34f && per < 0.61f)
            {
                return 4;
            }
            else if (per >= 0.61f && per < 0.91f)
            {
                return 5;
            }
            else if (per >= 0.91f)
            {
                return 6;
            }
            return 0;
        }
    }
}
