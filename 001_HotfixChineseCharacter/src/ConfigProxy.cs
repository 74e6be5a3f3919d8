using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Hotfix.Table;
using Hotfix.ChineseCharacter.Table;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.LearnStep;
using Hotfix.ChineseCharacter.CharacterLearning.ReadStep;
using UnityEngine.SceneManagement;
using XPI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 汉字课程配置：chapters (story maps) and their lessons from the StoryMapConfig sheet, each
    /// lesson's games from the CheckpointGame sheet, the scene of each game and test, the award
    /// certificates and the fixed settings of the course.
    /// Registered under "CommonProxy", the name every caller looks it up by.
    /// </summary>
    public class ConfigProxy : BaseProxy
    {
        public new const string NAME = "CommonProxy";

        #region 固定配置

        /// <summary>
        /// Key of the click curve in AppCore.ComplexData.
        /// </summary>
        public readonly string clickCurve = "click";
        /// <summary>
        /// Sprite ID of 太一 (its segment is t01).
        /// </summary>
        public readonly string taiyi = "T01";
        /// <summary>
        /// The platform's scene shown between two scenes.
        /// </summary>
        public readonly string loadingSceneName = "__Loading__";
        /// <summary>
        /// Words taught in one lesson; a daily speed in words divided by it gives lessons.
        /// </summary>
        public readonly int wordsCountEachLesson = 6;
        /// <summary>
        /// From this lesson on, a gift game alternates homeland tools with flowers.
        /// </summary>
        public readonly int FirstToolGiftLevel = 4;
        /// <summary>
        /// Default homeland play and rest time in minutes, for a baby that has set none.
        /// </summary>
        public readonly int homelandDuration = 15;
        public readonly int homelandRestDuration = 5;
        /// <summary>
        /// Maps below displayBenBenMapId have the bear boss (Benben), the rest the turtle (Daidai).
        /// The bear shows plain below TypeOne, in the sky below TypeTwo and big below TypeThree.
        /// </summary>
        public readonly int displayBenBenTypeOneMapId = 6;
        public readonly int displayBenBenTypeTwoMapId = 11;
        public readonly int displayBenBenTypeThreeMapId = 16;
        public readonly int displayBenBenMapId = 16;

        /// <summary>
        /// Saved regions are encrypted; a debug build may switch it off to read them as they are.
        /// </summary>
        public bool IsEncrypt { get; set; } = true;
        /// <summary>
        /// Channel builds (Tmall Genie, Fenvi TV) that leave out recording and some reports.
        /// </summary>
        public bool isTianMao { get; set; }
        public bool isFenviTor { get; set; }
        public bool IsHideReportButton { get; set; }

        #endregion

        private readonly Dictionary<int, CheckpointConfigData> _checkpointGames = new Dictionary<int, CheckpointConfigData>();
        private int _maxChapter = -1;

        public ConfigProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
            _checkpointGames.Clear();
        }

        #region 章节与课程

        /// <summary>
        /// 章节（地图）总数
        /// </summary>
        public int maxChapter
        {
            get
            {
                if (_maxChapter < 0)
                {
                    var maps = Finder.All<StoryMapConfig>();
                    _maxChapter = 0;
                    for (int i = 0; i < maps.Count; i++)
                    {
                        _maxChapter = Math.Max(_maxChapter, maps[i].MAPID);
                    }
                }
                return _maxChapter;
            }
        }

        /// <summary>
        /// 最后一课
        /// </summary>
        public int maxLesson => GetChapterMaxCheckpoint(maxChapter);

        /// <summary>
        /// Lessons up to here may hold records from before the daily tasks; every lesson of the
        /// course does.
        /// </summary>
        public int maxHistorylesson => maxLesson;

        /// <summary>
        /// 是否已到最后一课
        /// </summary>
        public bool IsMaxLesson(int lessonId)
        {
            return lessonId >= maxLesson;
        }

        /// <summary>
        /// 章节的第一课
        /// </summary>
        public int GetChapterMinCheckpoint(int chapter)
        {
            var map = Finder.Get<StoryMapConfig>(chapter);
            return map == null ? 0 : map.BeginLessonId;
        }

        /// <summary>
        /// 章节的最后一课
        /// </summary>
        public int GetChapterMaxCheckpoint(int chapter)
        {
            var map = Finder.Get<StoryMapConfig>(chapter);
            return map == null ? 0 : map.BeginLessonId + map.LearningPointCount - 1;
        }

        /// <summary>
        /// The chapter a lesson belongs to: the last chapter that begins at or before it, so a
        /// lesson past the end gives the last chapter and one before the first gives 0.
        /// </summary>
        public int ConvertToChapter(int lessonId)
        {
            int chapter = 0;
            for (int i = 1; i <= maxChapter; i++)
            {
                var map = Finder.Get<StoryMapConfig>(i);
                if (map != null && map.BeginLessonId <= lessonId)
                {
                    chapter = i;
                }
            }
            return chapter;
        }

        /// <summary>
        /// The chapter of a lesson as the server's old records count it: ten lessons a chapter.
        /// </summary>
        public int OldConvertCheckpointToChapter(int checkpoint)
        {
            if (checkpoint < 1)
            {
                return 1;
            }
            return (checkpoint - 1) / 10 + 1;
        }

        /// <summary>
        /// 章节内精灵（非礼物盒）的ID
        /// </summary>
        public List<string> GetChapterSprites(int chapter)
        {
            var sprites = new List<string>();
            int max = GetChapterMaxCheckpoint(chapter);
            for (int i = GetChapterMinCheckpoint(chapter); i <= max; i++)
            {
                var data = GetCheckpointGame(i);
                if (data == null || string.IsNullOrEmpty(data.SpriteOrGiftID) || data.IsGift())
                {
                    continue;
                }
                if (!sprites.Contains(data.SpriteOrGiftID))
                {
                    sprites.Add(data.SpriteOrGiftID);
                }
            }
            return sprites;
        }

        /// <summary>
        /// 整合包（包内）的字：the words of the first lesson, which ship with the app.
        /// </summary>
        public string[] GetWordsInPackage()
        {
            return AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME).GetLessonWords(1);
        }

        #endregion

        #region 关卡玩法

        /// <summary>
        /// The lesson's row of the CheckpointGame sheet, or null for a lesson without one. The
        /// same copy is returned every time, so changes made to it last.
        /// </summary>
        public CheckpointConfigData GetCheckpointGame(int lessonId)
        {
            if (_checkpointGames.TryGetValue(lessonId, out var data))
            {
                return data;
            }
            var row = Finder.Get<CheckpointGame>(lessonId);
            if (row == null)
            {
                return null;
            }
            data = new CheckpointConfigData(row);
            _checkpointGames[lessonId] = data;
            return data;
        }

        /// <summary>
        /// 巩固玩法；None when the lesson has none
        /// </summary>
        public CheckpointGameType GetCheckpointGameType(int lessonId)
        {
            var data = GetCheckpointGame(lessonId);
            if (data != null && Enum.TryParse(data.GameType, out CheckpointGameType type))
            {
                return type;
            }
            return CheckpointGameType.None;
        }

        /// <summary>
        /// 巩固的游戏关卡个数
        /// </summary>
        public int GetGameCheckpointCount(int lessonId)
        {
            return GetCheckpointGameType(lessonId) == CheckpointGameType.None ? 0 : 1;
        }

        /// <summary>
        /// 学环节玩法；None when the lesson names none
        /// </summary>
        public LearnType GetLearnType(int lessonId)
        {
            var data = GetCheckpointGame(lessonId);
            if (data != null && Enum.TryParse(data.LearnType, out LearnType type))
            {
                return type;
            }
            return LearnType.None;
        }

        /// <summary>
        /// 写环节玩法；MakeCake when the lesson names none
        /// </summary>
        public WritingInteractionType GetWriteType(int lessonId)
        {
            var data = GetCheckpointGame(lessonId);
            if (data != null && Enum.TryParse(data.WriteInteractionType, out WritingInteractionType type))
            {
                return type;
            }
            return WritingInteractionType.MakeCake;
        }

        /// <summary>
        /// 读环节玩法；TugOfWar when the lesson names none
        /// </summary>
        public ReadInteractionType GetReadType(int lessonId)
        {
            var data = GetCheckpointGame(lessonId);
            if (data != null && Enum.TryParse(data.ReadInteractionType, out ReadInteractionType type))
            {
                return type;
            }
            return ReadInteractionType.TugOfWar;
        }

        /// <summary>
        /// 巩固游戏的场景
        /// </summary>
        public string GetExerciseScenePath(CheckpointGameType type)
        {
            switch (type)
            {
                case CheckpointGameType.开礼物1:
                    return "opengiftsplicecard.seg/opengiftsplicecard.unity";
                case CheckpointGameType.开礼物2:
                    return "opengiftremembercard.seg/opengiftremembercard.unity";
                case CheckpointGameType.开礼物3:
                    return "opengiftbuildbridge.seg/opengiftbuildbridge.unity";
                case CheckpointGameType.开礼物4:
                    return "opengiftmoveblocks.seg/opengiftmoveblocks.unity";
                case CheckpointGameType.开礼物5:
                    return "opengiftshootingpolo.seg/opengiftshootingpolo.unity";
                case CheckpointGameType.开礼物6:
                    return "opengiftmap.seg/opengiftmap.unity";
                case CheckpointGameType.开礼物9:
                    return "opengiftsquarejump.seg/opengiftsquarejump.unity";
                case CheckpointGameType.打精灵_草原:
                    return "storycombatgrassland.seg/storycombatgrassland.unity";
                case CheckpointGameType.打精灵_沙漠:
                    return "storycombatdesert.seg/storycombatdesert.unity";
                case CheckpointGameType.打精灵_雪地:
                    return "storycombatsnowfield.seg/storycombatsnowfield.unity";
                case CheckpointGameType.粘纸片精灵:
                    return "recoversprite.seg/recoversprite.unity";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 旧字复习玩法的场景
        /// </summary>
        public string GetOldReviewScenePath(OldWordGameType type)
        {
            switch (type)
            {
                case OldWordGameType.救小滴答:
                    return "oldwordreviewrescue.seg/oldwordreviewrescue.unity";
                case OldWordGameType.跳沙地:
                    return "oldwordreviewjumpsandpit.seg/oldwordreviewjumpsandpit.unity";
                case OldWordGameType.爬梯踩怪:
                    return "oldwordreviewtreadmonster.seg/oldwordreviewtreadmonster.unity";
                case OldWordGameType.躲避小熊:
                    return "oldwordreviewavoidbears.seg/oldwordreviewavoidbears.unity";
                default:
                    return string.Empty;
            }
        }

        #endregion

        #region 测试

        /// <summary>
        /// A unit test follows the lesson when its row names one.
        /// </summary>
        public bool CheckIsUnitTest(int lessonId)
        {
            var data = GetCheckpointGame(lessonId);
            return data != null && !string.IsNullOrEmpty(data.UnitTestStr);
        }

        /// <summary>
        /// A unit test after the last lesson of its chapter.
        /// </summary>
        public bool CheckIsChapterFinishUnitTest(int lessonId)
        {
            return CheckIsUnitTest(lessonId) && lessonId == GetChapterMaxCheckpoint(ConvertToChapter(lessonId));
        }

        /// <summary>
        /// A test covers its lesson and the two before it.
        /// </summary>
        public List<int> GetUnitTestLesson(int lessonId)
        {
            var lessons = new List<int>();
            for (int i = lessonId - 2; i <= lessonId; i++)
            {
                if (i >= 1)
                {
                    lessons.Add(i);
                }
            }
            return lessons;
        }

        /// <summary>
        /// The test game the lesson's row names, matched against the descriptions of SceneType
        /// (for example 海底抓鱼, or 开车 for the first driving track).
        /// </summary>
        public SceneType GetUnitTestScene(int lessonId)
        {
            var data = GetCheckpointGame(lessonId);
            var testName = data == null ? string.Empty : data.UnitTestStr;
            SceneType? partly = null;
            foreach (SceneType type in Enum.GetValues(typeof(SceneType)))
            {
                var description = GetDescription(type);
                if (description == testName)
                {
                    return type;
                }
                if (partly == null && !string.IsNullOrEmpty(testName) &&
                    (description.Contains(testName) || testName.Contains(description)))
                {
                    partly = type;
                }
            }
            if (partly == null)
            {
                Log.Error($"第{lessonId}课没有配置测试玩法：{testName}");
            }
            return partly ?? default;
        }

        public string GetUnitTestScenePath(int lessonId)
        {
            return GetUnitTestScenePath(GetUnitTestScene(lessonId));
        }

        /// <summary>
        /// 测试玩法的场景
        /// </summary>
        public string GetUnitTestScenePath(SceneType type)
        {
            switch (type)
            {
                case SceneType.MagicPotion_ocean:
                    return "unittestingmagicpotionocean.seg/unittestingmagicpotionocean.unity";
                case SceneType.MagicPotion_grass:
                    return "unittestingmagicpotiongrass.seg/unittestingmagicpotiongrass.unity";
                case SceneType.MagicPotion_dessert:
                    return "unittestingmagicpotiondessert.seg/unittestingmagicpotiondessert.unity";
                case SceneType.FindRabbit_toy:
                    return "unittestingfindrabbittoycity.seg/unittestingfindrabbittoycity.unity";
                case SceneType.FindRabbit_dessert:
                    return "unittestingfindrabbitdessertworld.seg/unittestingfindrabbitdessertworld.unity";
                case SceneType.FindRabbit_park:
                    return "unittestingfindrabbitmagicpark.seg/unittestingfindrabbitmagicpark.unity";
                case SceneType.CatchGoblin:
                    return "unittestingcatchgoblin.seg/unittestingcatchgoblin.unity";
                case SceneType.Skewers:
                    return "unittestingskewer.seg/unittestingskewer.unity";
                case SceneType.CatchFish:
                    return "unittestingcatchfish.seg/unittestingcatchfish.unity";
                case SceneType.IceCreamMechine:
                    return "unittestingicecreammechine.seg/unittestingicecreammechine.unity";
                case SceneType.DrivingCar_small:
                    return "unittestingdriving#small/unittestingdriving#small.unity";
                case SceneType.DrivingCar_firework:
                    return "unittestingdriving#firework/unittestingdriving#firework.unity";
                case SceneType.DrivingCar_dessert:
                    return "unittestingdriving#desert/unittestingdriving#desert.unity";
                case SceneType.UnderSeaFish:
                    return "unittestingunderseafishing.seg/unittestingunderseafishing.unity";
                default:
                    return string.Empty;
            }
        }

        private static string GetDescription(SceneType type)
        {
            var field = typeof(SceneType).GetField(type.ToString());
            var attribute = field?.GetCustomAttribute<DescriptionAttribute>();
            return attribute == null ? type.ToString() : attribute.Description;
        }

        #endregion

        #region 当前场景

        public string GetActiveSceneName()
        {
            return SceneManager.GetActiveScene().name;
        }

        /// <summary>
        /// 是否在loading场景
        /// </summary>
        public bool CheckIsInLoadong()
        {
            return GetActiveSceneName() == loadingSceneName;
        }

        /// <summary>
        /// 是否在故事地图
        /// </summary>
        public bool IsMapScene()
        {
            var sceneName = GetActiveSceneName();
            return !string.IsNullOrEmpty(sceneName) && sceneName.StartsWith("StoryMap", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The parent centre opens inside the story map; elsewhere the map has to be loaded first.
        /// </summary>
        public bool HasParentCenter()
        {
            return IsMapScene();
        }

        /// <summary>
        /// The offline tip pauses the game only in a game scene, not on the launch, loading,
        /// welcome or map scenes.
        /// </summary>
        public bool CheckCurrentSceneOffLinePause()
        {
            var sceneName = GetActiveSceneName();
            return !CheckIsInLoadong() && !IsMapScene() && sceneName != "__Launch__" && sceneName != "Welcome";
        }

        #endregion

        #region 精灵

        /// <summary>
        /// Scale factor of a sprite shown in a globe, by its sprite ID.
        /// </summary>
        public float GetSpriteSizeInGlobe(string spriteId)
        {
            var sprite = Finder.Get<SpriteData>(spriteId.ToLower());
            return GetSpriteSizeInGlobeByType(sprite == null ? string.Empty : sprite.Type);
        }

        /// <summary>
        /// Scale factor of a sprite shown in a globe, by its sprite type; every type is drawn at
        /// the globe's own size.
        /// </summary>
        public float GetSpriteSizeInGlobeByType(string spriteType)
        {
            return 1f;
        }

        #endregion

        #region 弹窗与分享

        /// <summary>
        /// The server's pop-up config names a module by the member name.
        /// </summary>
        public string GetPopUpTypeString(PopUpType type)
        {
            return type.ToString();
        }

        public string GetShareTypeString(ShareType type)
        {
            return type.ToString();
        }

        #endregion

        #region 分包内的表格

        /// <summary>
        /// The history story sheets ship in the agereading segment; they are read into Finder
        /// before the history scenes use them.
        /// </summary>
        public void LoadHistoryTable()
        {
            LoadSegmentTable<HistoryAnimationData>("agereading.seg/table/historyanimationdata.bytes");
            LoadSegmentTable<HistoryPrefabData>("agereading.seg/table/historyprefabdata.bytes");
            LoadSegmentTable<HistorySceneFogData>("agereading.seg/table/historyscenefogdata.bytes");
            LoadSegmentTable<HistoryStoryData>("agereading.seg/table/historystorydata.bytes");
            LoadSegmentTable<HistoryTalkingData>("agereading.seg/table/historytalkingdata.bytes");
        }

        /// <summary>
        /// The word table's sheets ship in the wordtable segment.
        /// </summary>
        public void LoadWordTable()
        {
            LoadSegmentTable<StageLineInfo>("wordtable.seg/table/stagelineinfo.bytes");
            LoadSegmentTable<WordTableChapter>("wordtable.seg/table/wordtablechapter.bytes");
            LoadSegmentTable<WordTableLine>("wordtable.seg/table/wordtableline.bytes");
        }

        /// <summary>
        /// A sheet Finder already holds is kept, so each sheet is read once.
        /// </summary>
        private void LoadSegmentTable<T>(string path) where T : BaseSheet
        {
            if (Finder.GetSheet<T>(false) != null)
            {
                return;
            }
            var res = AppCore.Res.Load<UnityEngine.TextAsset>(path, XPI.Res.ReleasePolicy.Application);
            if (res.IsLoaded)
            {
                Finder.Append<T>(res.Result.bytes);
            }
            else
            {
                Log.Error($"表格加载失败：{path}");
            }
        }

        #endregion

        #region 奖状

        /// <summary>
        /// Certificate 0 is for the first lesson, certificate n for the n-th chapter.
        /// </summary>
        public string GetAwardInfo(int type)
        {
            if (type <= 0)
            {
                return "在汉字学习中表现优秀，顺利完成了第<size=48>1</size>课的学习，特发此状，以资鼓励！";
            }
            int words = 0;
            var tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
            int max = GetChapterMaxCheckpoint(type);
            for (int i = 1; i <= max; i++)
            {
                var lesson = tableDataProxy.GetLesson(i);
                if (lesson != null)
                {
                    words += lesson.Words.Length;
                }
            }
            return $"在汉字学习中表现优秀，顺利完成了第<size=48>{type}</size>张地图的学习，共学会了<size=48>{words}</size>个汉字，特发此状，以资鼓励！";
        }

        public string GetAwardSprite(int type)
        {
            if (type <= 0)
            {
                return "awardencouragement.seg/ui/award/0.png";
            }
            return $"awardencouragementextra.seg/ui/{type:D2}.png";
        }

        /// <summary>
        /// Title line of a certificate: vdt00055 for the first lesson, then one line a chapter
        /// from vdt00062 on.
        /// </summary>
        public string GetAwardTitleAudioKey(int type)
        {
            if (type <= 0)
            {
                return "awardencouragement.seg/audio/voice/vdt00055.ogg";
            }
            return $"awardencouragementextra.seg/audio/voice/awardtitle/vdt{61 + type:D5}.ogg";
        }

        /// <summary>
        /// The lessons-learned line spoken before a chapter certificate's title, in the order of
        /// the award segment's voice files; later chapters share the general line.
        /// </summary>
        public string GetLessonCountAudioKey(int type)
        {
            int index = type - 1;
            if (index >= 0 && index < _lessonCountVoices.Length)
            {
                return $"awardencouragement.seg/audio/voice/vdt{_lessonCountVoices[index]:D5}.ogg";
            }
            return "awardencouragementextra.seg/audio/voice/vdt00056.ogg";
        }

        private readonly int[] _lessonCountVoices =
        {
            103, 104, 107, 108, 109, 110, 111, 112, 113, 114, 115, 116, 117, 118, 119, 120, 121, 122,
            123, 124, 125, 126
        };

        /// <summary>
        /// The baby's nickname as saved (callers show 宝宝 when the nickname is hidden).
        /// </summary>
        public string GetAwardBabyName()
        {
            return AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy").NickName;
        }

        /// <summary>
        /// Like GetAwardBabyName, with 宝宝 for a baby without a nickname.
        /// </summary>
        public string GetAwardBabyNameFix()
        {
            var name = GetAwardBabyName();
            return string.IsNullOrEmpty(name) ? "宝宝" : name;
        }

        #endregion
    }
}
