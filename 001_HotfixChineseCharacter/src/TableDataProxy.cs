/*
 * Answers read-only lookups over configuration tables through Finder: the word library, lessons,
 * sprites and the tool tables of the home areas. It turns row fields into what callers use: plain
 * values, filtered lists, space- or bar-split arrays, asset paths, ToolGetType values and random
 * picks. Most methods fetch a single row by key. The rest scan a whole table with Finder.All and
 * filter it in table order. The only state is _comUtilityPorxy, set in OnRegistered, and _lesson,
 * which every lesson-word call overwrites. GetToolShowNameVoicePath sends each tool name to one of
 * the per-table voice-key getters lower in the class.
 */
using System.Collections.Generic;
using Hotfix.Table;
using Hotfix.ChineseCharacter.Table;
using XPI;
using UnityEngine;
using App.Main;
using System.Linq;

namespace Hotfix.ChineseCharacter
{
    public class TableDataProxy : BaseProxy
    {
        #region 属性

        /// <summary>
        /// Passed to the BaseProxy constructor as this proxy's name.
        /// </summary>
        public const string NAME = "TableDataProxy";
        /// <summary>
        /// Holds the lesson row most recently read by GetLessonWords or GetLessonWordList; each
        /// call replaces it, so its value depends on call order.
        /// </summary>
        private Table.LessonConfig _lesson;
        private ComUtilityPorxy _comUtilityPorxy;

        #endregion

        #region 生命周期

        public TableDataProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            // Resolved once, when the proxy is registered with AppCore.Facade, under the name
            // string "ComUtilityPorxy".
            _comUtilityPorxy = AppCore.Facade.GetProxy<ComUtilityPorxy>("ComUtilityPorxy");
        }

        protected override void OnRemoved()
        {
        }

        #endregion

        #region 公开方法

        /// <summary>
        /// 获取指定字的数据
        /// </summary>
        public Table.WordLibrary GetWordData(string word)
        {
            return Finder.Get<Table.WordLibrary>(word);
        }

        public Table.WordLibrary[] GetWordsData(string[] words)
        {
            // The result is parallel to the input: slot i holds the row for words[i]. Each key is
            // looked up on its own, so duplicate words give duplicate entries.
            Table.WordLibrary[] datas = new Table.WordLibrary[words.Length];
            for (int i = 0; i < words.Length; i++)
            {
                datas[i] = Finder.Get<Table.WordLibrary>(words[i]);
            }

            return datas;
        }

        /// <summary>
        /// Terms and TermPinyins are parallel columns. The index of the first term equal to term
        /// picks the pinyin, e.g. Terms ["a","b"] with term "b" returns TermPinyins[1]. If no term
        /// matches, the result is string.Empty.
        /// </summary>
        public string GetWordTermPinyin(string word, string term)
        {
            Table.WordLibrary data = Finder.Get<Table.WordLibrary>(word);
            string[] terms = data.Terms;
            string res = string.Empty;
            for (int i = 0; i < terms.Length; i++)
            {
                if (terms[i].Equals(term))
                {
                    res = data.TermPinyins[i];
                    break;
                }
            }

            return res;
        }

        public List<string> GetWordTerms(string word)
        {
            Table.WordLibrary data = Finder.Get<Table.WordLibrary>(word);
            List<string> temp = new List<string>();
            for (int i = 0; i < data.Terms.Length; i++)
            {
                // Null or empty cells in the Terms column are dropped, so the list can be shorter
                // than the column.
                if (string.IsNullOrEmpty(data.Terms[i]) == false)
                {
                    temp.Add(data.Terms[i]);
                }
            }
            
            return temp;
        }

        /// <summary>
        /// Same index matching as GetWordTermPinyin. The matched pinyin string is split on single
        /// spaces, so "xx yy" gives ["xx","yy"]. When no term matches, it falls back to the first
        /// term's pinyin rather than returning empty.
        /// </summary>
        public string[] GetTermPinyins(string word, string term)
        {
            Table.WordLibrary data = Finder.Get<Table.WordLibrary>(word);
            string[] terms = data.Terms;
            for (int i = 0; i < terms.Length; i++)
            {
                if (terms[i].Equals(term))
                {
                    return data.TermPinyins[i].Split(" ");
                }
            }

            return data.TermPinyins[0].Split(" ");
        }

        /// <summary>
        /// Same as the overload above, but takes an already fetched row, which skips the Finder
        /// lookup.
        /// </summary>
        public string[] GetTermPinyins(Table.WordLibrary data, string term)
        {
            string[] terms = data.Terms;
            for (int i = 0; i < terms.Length; i++)
            {
                if (terms[i].Equals(term))
                {
                    return data.TermPinyins[i].Split(" ");
                }
            }

            return data.TermPinyins[0].Split(" ");
        }

        public List<string> GetWordSentences(string word)
        {
            Table.WordLibrary data = Finder.Get<Table.WordLibrary>(word);
            List<string> temp = new List<string>();
            // Null or empty sentence cells are skipped, as in GetWordTerms.
            for (int i = 0; i < data.Sentences.Length; i++)
            {
                if (string.IsNullOrEmpty(data.Sentences[i]) == false)
                {
                    temp.Add(data.Sentences[i]);
                }
            }

            return temp;
        }

        public string[] GetWordStrokes(string word)
        {
            Table.WordLibrary data = Finder.Get<Table.WordLibrary>(word);
            // The length comes from StrokesCount, not from Strokes.Length. Strokes must hold at
            // least StrokesCount entries, and any entries past that count are left out.
            string[] res = new string[data.StrokesCount];
            for (int i = 0; i < res.Length; i++)
            {
                res[i] = data.Strokes[i];
            }

            return res;
        }

        /// <summary>
        /// 获取所有的字
        /// </summary>
        public List<string> GetAllWord()
        {
            List<string> result = new List<string>();
            // Words come back in table row order, one per WordLibrary row.
            var tables = Finder.All<Table.WordLibrary>();
            for (int i = 0; i < tables.Count; i++)
            {
                result.Add(tables[i].WORD);
            }

            return result;
        }

        /// <summary>
        /// 获取指定课程
        /// </summary>
        public Table.LessonConfig GetLesson(int lesson)
        {
            return Finder.Get<Table.LessonConfig>(lesson);
        }

        /// <summary>
        /// 截至到指定课程的汉字分类数目统计
        /// </summary>
        public LessonClassifyData GetLessonClassifyCount(int lesson)
        {
            // The scan stops at the first row whose ID is at or above lesson, so it relies on rows
            // being sorted by ID. With IDs 1,2,3 and lesson 3, only lessons 1 and 2 are counted;
            // the target lesson itself is excluded.
            var tables = Finder.All<Table.LessonConfig>();
            LessonClassifyData lessonClassifyData = new LessonClassifyData();
            for (int i = 0; i < tables.Count; i++)
            {
                if (tables[i].ID >= lesson)
                {
                    break;
                }

                // Each of the five Classify labels raises its own counter. A row with any other
                // label is counted nowhere.
                switch (tables[i].Classify)
                {
                    case "象形字":
                        lessonClassifyData.type1++;
                        break;
                    case "形近字":
                        lessonClassifyData.type2++;
                        break;
                    case "结构字":
                        lessonClassifyData.type3++;
                        break;
                    case "偏旁字":
                        lessonClassifyData.type4++;
                        break;
                    case "同音字":
                        lessonClassifyData.type5++;
                        break;
                }
            }


            return lessonClassifyData;
        }

        /// <summary>
        /// 获取某课的所有字
        /// </summary>
        public string[] GetLessonWords(int lesson)
        {
            // Lesson numbers of zero or below are clamped to lesson 1. The array overload and
            // GetLessonWordList do no such clamping.
            if (lesson <= 0)
            {
                lesson = 1;
            }

            // Side effect: _lesson now refers to this lesson's row.
            _lesson = GetLesson(lesson);
            string[] res = new string[_lesson.Words.Length];
            for (int i = 0; i < res.Length; i++)
            {
                res[i] = _lesson.Words[i];
            }

            return res;
        }

        /// <summary>
        /// 获取某课的所有字
        /// </summary>
        public string[] GetLessonWords(int[] lesson)
        {
            // Words from all listed lessons are concatenated in argument order, with no
            // de-duplication. _lesson ends up holding the last lesson in the array.
            List<string> resList = new List<string>();
            for (int i = 0; i < lesson.Length; i++)
            {
                _lesson = GetLesson(lesson[i]);
                for (int j = 0; j < _lesson.Words.Length; j++)
                {
                    resList.Add(_lesson.Words[j]);
                }
            }

            return resList.ToArray();
        }

        /// <summary>
        /// 获取两个课程有的总字数
        /// </summary>
        public int GetLessonsWords(int min, int max)
        {
            int result = 0;
            // Both bounds are inclusive: min 2 and max 4 add the word counts of lessons 2, 3 and
            // 4. If min > max, the loop never runs and the result is 0.
            for (int i = min; i <= max; i++)
            {
                result += GetLesson(i).Words.Length;
            }

            return result;
        }

        /// <summary>
        /// 获取某课的所有字
        /// </summary>
        public List<string> GetLessonWordList(int lesson)
        {
            _lesson = GetLesson(lesson);
            List<string> resList = new List<string>();
            for (int i = 0; i < _lesson.Words.Length; i++)
            {
                resList.Add(_lesson.Words[i]);
            }

            return resList;
        }


        /// <summary>
        /// 获取指定精灵的资源路径
        /// </summary>
        public string GetSpriteResDefaultPrefabPath(string spriteId)
        {
            // Sprite keys are lower-cased before lookup, so callers may pass any casing. This and
            // GetSpriteResLowPrefabPath read the SpriteResData table; the methods further down
            // read SpriteData.
            return Finder.Get<Hotfix.ChineseCharacter.Table.SpriteResData>(spriteId.ToLower()).ResPath;
        }

        public string GetSpriteResLowPrefabPath(string spriteId)
        {
            return Finder.Get<Hotfix.ChineseCharacter.Table.SpriteResData>(spriteId.ToLower()).LowResPath;
        }

        /// <summary>
        /// 获取指定精灵的资源typeID
        /// </summary>
        public string GetSpriteTypeID(string spriteId)
        {
            // The TypeID value is lower-cased as well, not just the key.
            return Finder.Get<Hotfix.ChineseCharacter.Table.SpriteResData>(spriteId.ToLower()).TypeID.ToLower();
        }

        /// <summary>
        /// 获取指定精灵的TypeName
        /// </summary>
        public string GetSpriteTypeName(string spriteId)
        {
            return Finder.Get<Table.SpriteData>(spriteId.ToLower()).Type;
        }

        /// <summary>
        /// 获取指定精灵恢复界面的大小倍率
        /// </summary>
        public float GetSpriteRecoverSpriteSize(string spriteId)
        {
            return Finder.Get<Table.SpriteData>(spriteId.ToLower()).RecoverSpriteSize;
        }

        /// <summary>
        /// 获取指定精灵战斗界面缩放
        /// </summary>
        public float GetStoryCombatSpriteSize(string spriteId)
        {
            return Finder.Get<Table.SpriteData>(spriteId.ToLower()).StoryCombatSpriteSize;
        }

        /// <summary>
        /// 获取指定精灵的名称
        /// </summary>
        public string GetSpriteName(string spriteId)
        {
            return Finder.Get<Table.SpriteData>(spriteId.ToLower()).Name;
        }

        /// <summary>
        /// 获取指定精灵的最大体力
        /// </summary>
        public int GetSpriteMaxHp(string spriteId)
        {
            return Finder.Get<Table.SpriteData>(spriteId.ToLower()).Hp;
        }

        public int GetSpriteSex(string spriteId)
        {
            return Finder.Get<Table.SpriteData>(spriteId.ToLower()).Sex;
        }


        public List<string> GetWordList(List<string> excludeList)
        {
            List<string> wordList = new List<string>();
            string word;
            // Walks the grades from GradeType.识字启蒙 up to the grade whose integer value is 3, and
            // reads that grade's StageWordsNumLimit row for each one.
            for (GradeType grade = GradeType.识字启蒙; (int)grade <= 3; grade++)
            {
                //获取该阶段设定的字库
                string words = Finder.Get<Table.StageWordsNumLimit>((int)grade).GetWords((int)grade);
                // The grade's words come back as one string, and each character becomes one entry.
                // A character that appears in several grades is added once per grade.
                for (int j = 0; j < words.Length; j++)
                {
                    word = words[j].ToString();
                    // A null excludeList means nothing is excluded.
                    if (excludeList == null || !excludeList.Contains(word))
                    {
                        wordList.Add(word);
                    }
                }
            }

            return wordList;
        }

        public List<string> GetWordListExcludeSamePinYin(List<string> excludeList)
        {
            List<string> result = new List<string>();
            List<string> excludeLibraryPinyin = new List<string>();

            // Collects the pinyin of every excluded word. Any library word whose whole Pinyin
            // field equals one of these is dropped too, not only the excluded words themselves.
            for (int i = 0; excludeList != null && i < excludeList.Count; i++)
            {
                excludeLibraryPinyin.Add(GetWordData(excludeList[i]).Pinyin);
            }

            var tables = Finder.All<WordLibrary>();
            for (int i = 0; i < tables.Count; i++)
            {
                WordLibrary data = tables[i];
                // With excludeList null, the whole library is returned. Otherwise a word must
                // match neither an excluded word nor an excluded pinyin.
                if (excludeList == null || (!excludeList.Contains(data.WORD) && !excludeLibraryPinyin.Contains(data.Pinyin)))
                {
                    result.Add(data.WORD);
                }
            }

            return result;
        }

        /// <summary>
        /// 取得变化之后的题库字库
        /// </summary>
        /// <param name="oriWord">在单字游戏中原本的单字</param>
        public string GetReuseWord(string oriWord)
        {
            // When the lookup yields null, the original word is returned unchanged, so unmapped
            // words pass straight through.
            var wordConfig = Finder.Get<ReuseInteractionConfig>(oriWord);
            if (wordConfig == null)
            {
                return oriWord;
            }

            return wordConfig.ReuseWord;
        }

        public string[] GetReuseWords(string[] oriWords)
        {
            var reuses = new string[oriWords.Length];
            for (var i = 0; i < reuses.Length; i++)
            {
                // Element-wise GetReuseWord, so the output keeps the input's length and order.
                reuses[i] = GetReuseWord(oriWords[i]);
            }

            return reuses;
        }
        

        /// <summary>
        /// 取得字库中是否是象形字
        /// </summary>
        public bool GetisXiangXing(string word)
        {
            return Finder.Get<Table.WordLibrary>(word).Xiangxing;
        }


        /// <summary>
        /// 获取单个字的课程Id，
        /// 根据课程类型来配置lessonid，
        /// 课堂课程：1000 + 课程号，例如：1001，
        /// 生词课程：2000 + 课程号，生词课程号只有1节课，例如：2001
        /// 分类课程：3000 + 课程号，例如：3001，
        /// 拓展课程：4000 + 课程号，例如：4001，
        /// 后续有其他课程，再以此类推。
        /// </summary>
        public int GetLessonId(string word)
        {
            var data = Finder.Get<Table.WordLibrary>(word);
            // The row computes its own lesson id from its Lesson column. GetWordLessonNum returns
            // that raw column instead.
            return data.GetLessonId(data.Lesson);
        }

        /// <summary>
        /// 字所在的课
        /// </summary>
        public int GetWordLessonNum(string word)
        {
            return Finder.Get<Table.WordLibrary>(word).Lesson;
        }

        /// <summary>
        /// The term a word's description addition puts before it (宫内 in 宫内的黑); empty for a
        /// word without one.
        /// </summary>
        public string GetWordAdditionTerm(string word)
        {
            var addition = GetWordDescriptionAddition(word);
            // Returns the first WordList entry, or empty when the lookup yields null or the list
            // is empty.
            return addition == null || addition.WordList.Length == 0 ? string.Empty : addition.WordList[0];
        }

        /// <summary>
        /// 取得字库中汉字的描写附加
        /// </summary>
        public WordDescriptionAddition GetWordDescriptionAddition(string word)
        {
            return Finder.Get<WordDescriptionAddition>(word);
        }

        /// <summary>
        /// 按照课程表拼接课程取出课程数据
        /// </summary>
        /// <param name="lessonId">3000/4000+课程号</param>
        public ConnectingCoursesData GetCourseData(int lessonId)
        {
            return Finder.Get<ConnectingCoursesData>(lessonId);
        }

        #region 精灵之家

        /// <summary>
        /// The first matching substring decides the voice folder and the table the key comes from,
        /// so the check order matters. A name containing both 公园 and 衣柜 goes to the park branch.
        /// </summary>
        public string GetToolShowNameVoicePath(string toolName)
        {
            string voicePath;
            if (toolName.Contains("公园"))
            {
                // Park, holiday, wardrobe and default keys are lower-cased before the path is
                // built. The cake shop and candy park branches use the key as stored.
                string key = ParkToolGeShowToolNameVoiceKey(toolName).ToLower();
                voicePath = "homelandaudio.seg/homelandpark/audio/voice/" + key + ".ogg";
            }
            else if (toolName.Contains("蛋糕店"))
            {
                string key = HomelandToolGeShowToolNameVoiceKey(toolName);
                voicePath = "homelandaudio.seg/homelandcakesprite/audio/voice/" + key + ".ogg";
            }
            else if (toolName.Contains("糖果乐园"))
            {
                string key = HomelandToolGeShowToolNameVoiceKey(toolName);
                voicePath = "homelandaudio.seg/homelandcandysprite/audio/voice/" + key + ".ogg";
            }
            else if (toolName.Contains("衣柜"))
            {
                // Inside the wardrobe branch, the two holiday names read HlFestivalTool and get
                // their own folders. Every other wardrobe name reads HlWardrobeTool.
                if (toolName.Contains("端午限定"))
                {
                    string key = HolidayToolGetToolNameVoiceKey(toolName).ToLower();
                    voicePath = "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/" + key + ".ogg";
                }
                else if (toolName.Contains("游泳比赛"))
                {
                    string key = HolidayToolGetToolNameVoiceKey(toolName).ToLower();
                    voicePath = "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/" + key + ".ogg";
                }
                else
                {
                    string key = ToolGetWardrobeShowToolNameVoiceKey(toolName).ToLower();
                    voicePath = "homelandaudio.seg/homelandwardrobe/audio/voice/" + key + ".ogg";
                }
            }
            else
            {
                // Any name matching none of the area substrings is treated as a sprite-house tool
                // and read from HlSpriteHouseTool.
                var key = ToolGeShowToolNameVoiceKey(toolName).ToLower();
                voicePath = "homelandaudio.seg/homelandspritehouse/audio/voice/" + key + ".ogg";
            }

            return voicePath;
        }

        public string GetToolLoadPath(string toolName)
        {
            string path = "";
            // Only names containing 衣柜 get a texture path. Any other name logs an error and
            // returns an empty string.
            if (toolName.Contains("衣柜"))
            {
                path = "homelandtool.seg/ui/wardrobe/" + toolName + ".png";
            }
            else
            {
                Log.Error("传入未配置type:" + toolName + " 检查检查");
            }

            return path;
        }


        public ToolGetType ChangeToolGetType(int type)
        {
            // Maps the integer ToolGetType column of the tool tables, 0 to 5, onto the enum.
            switch (type)
            {
                case 0:
                    return ToolGetType.默认解锁;
                case 1:
                    return ToolGetType.小红花解锁;
                case 2:
                    return ToolGetType.礼物盒解锁;
                case 3:
                    return ToolGetType.挑战塔解锁;
                case 4:
                    return ToolGetType.测试解锁;
                case 5:
                    return ToolGetType.幼小衔接;
                // Any other value logs an error and falls back to ToolGetType.挑战塔解锁.
                default:
                    Log.Error("表格未发现目标道具名：");
                    return ToolGetType.挑战塔解锁;
            }
        }

        /// <summary>
        /// 获取一次性词库的数据
        /// </summary>
        public HlTongYinZiXingJinZi GetHlTongYinZiXingJinZiData(string word)
        {
            return Finder.Get<HlTongYinZiXingJinZi>(word);
        }

        #region 小屋

        /// <summary>
        /// 奖励配置-小屋道具
        /// </summary>
        public HlSpriteHouseTool ToolGetHouseTool(string toolName)
        {
            return Finder.Get<HlSpriteHouseTool>(toolName);
        }


        /// <summary>
        /// 小屋道具解锁方案
        /// </summary>
        public ToolGetType HouseToolGetType(string toolName)
        {
            int type = Finder.Get<HlSpriteHouseTool>(toolName).ToolGetType;
            return ChangeToolGetType(type);
        }

        /// <summary>
        /// 是否可以重复解锁
        /// </summary>
        public bool ToolIsUnlockRepeat(string toolName)
        {
            // Only the value 1 means repeatable; 0, 2 or any other number returns false.
            if (Finder.Get<HlSpriteHouseTool>(toolName).IsUnlockRepeat != 1)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// 获取小屋道具价格
        /// </summary>
        public int ToolGetPrice(string toolName)
        {
            return Finder.Get<HlSpriteHouseTool>(toolName).Price;
        }

        public string ToolGeHouseArea(string toolName)
        {
            return Finder.Get<HlSpriteHouseTool>(toolName).Area;
        }

        public string ToolGetSuperMarketArea(string toolName)
        {
            return Finder.Get<HlSuperMarketTool>(toolName).Area;
        }

        /// <summary>
        /// 任务时长
        /// </summary>
        public int ToolGetProgressTime(string toolName)
        {
            return Finder.Get<HlSpriteHouseTool>(toolName).MissionProgressLength;
        }


        ///< summary >
        /// 小精灵任务文本
        /// </ summary >
        public string ToolGetMissionContent(string toolName)
        {
            // MissionContent holds "|"-separated alternatives. Random.Range with int bounds
            // excludes the upper bound, so each alternative is equally likely, e.g. "a|b|c" gives
            // index 0, 1 or 2.
            var missionContents = Finder.Get<HlSpriteHouseTool>(toolName).MissionContent.Split("|");
            return missionContents[Random.Range(0, missionContents.Length)];
        }


        /// < summary >
        /// 获取引导选中时的语音KEy
        /// </ summary >
        public string ToolGeVoiceKey(string toolName)
        {
            return Finder.Get<HlSpriteHouseTool>(toolName).VoiceKey;
        }

        /// <summary>
        /// Reads the same HlFestivalTool column as HolidayToolGetToolNameVoiceKey.
        /// </summary>
        public string HolidayToolGeVoiceKey(string toolName)
        {
            return Finder.Get<HlFestivalTool>(toolName).ToolNameVoiceKey;
        }


        /// < summary >
        /// 获取小屋道具显示的名称
        /// </ summary >
        public string ToolGeShowToolName(string toolName)
        {
            return Finder.Get<HlSpriteHouseTool>(toolName).ToolName;
        }


        /// < summary >
        /// 获取小屋道具显示的名称语音
        /// </ summary >
        public string ToolGeShowToolNameVoiceKey(string toolName)
        {
            return Finder.Get<HlSpriteHouseTool>(toolName).ToolNameVoiceKey;
        }

        /// <summary>
        /// 获取衣柜工具显示名字的语音
        /// </summary>
        public string ToolGetWardrobeShowToolNameVoiceKey(string id)
        {
            return Finder.Get<HlWardrobeTool>(id).TooShowVoiceKey;
        }


        public string ToolGetWardrobeTooShowName(string id)
        {
            return Finder.Get<HlWardrobeTool>(id).TooShowName;
        }

        public string HolidayToolGeShowName(string id)
        {
            return Finder.Get<HlFestivalTool>(id).TooShowName;
        }


        /// <summary>
        /// 获取小屋道具语音文本
        /// </summary>
        public string ToolGetVoiceContent(string toolName)
        {
            return Finder.Get<HlSpriteHouseTool>(toolName).VoiceContent;
        }

        /// <summary>
        /// 获取小屋道具标签语音
        /// </summary>
        public string ToolGeTagVoiceKey(string toolName)
        {
            return Finder.Get<HlSpriteHouseTool>(toolName).TagVoiceKey;
        }

        /// <summary>
        /// 端午活动工具名字语音 
        /// </summary>
        public string HolidayToolGetToolNameVoiceKey(string toolName)
        {
            return Finder.Get<HlFestivalTool>(toolName).ToolNameVoiceKey;
        }

        /// <summary>
        /// 获取小屋道具标签
        /// </summary>
        public string ToolGeTag(string toolName)
        {
            return Finder.Get<HlSpriteHouseTool>(toolName).Tag;
        }

        /// <summary>
        /// 获取节日道具名称
        /// </summary>
        public string HolidayToolGeTag(string toolName)
        {
            return Finder.Get<HlFestivalTool>(toolName).ToolName;
        }

        public string ToolGeMissionVoiceKey(string toolName, int sex)
        {
            string voiceStrings = string.Empty;
            // sex 1 selects the boy column; every other value, including 0, selects the girl
            // column.
            if (sex == 1)
            {
                voiceStrings = Finder.Get<HlSpriteHouseTool>(toolName).MissionVoiceKeyBoy;
            }
            else
            {
                voiceStrings = Finder.Get<HlSpriteHouseTool>(toolName).MissionVoiceKeyGirl;
            }

            // An empty column logs an error and returns empty. Otherwise the keys are lower-cased,
            // split on "|", and one is picked at random.
            if (voiceStrings == string.Empty)
            {
                Log.Error(toolName + " 不存在任务语音 检查");
                return string.Empty;
            }

            var missionContents = voiceStrings.ToLower().Split("|");
            return missionContents[Random.Range(0, missionContents.Length)];
        }

        #endregion





        #region 材料成菜

        public string FinishFoodGetVoiceContent(string finishToolType)
        {
            return Finder.Get<HlSpriteHouseFinishFood>(finishToolType).VoiceContent;
        }

        public string FinishFoodGetVoiceKey(string finishToolType)
        {
            // Unlike the other finish-food getter, this one returns a full asset path in the
            // sprite-house voice folder, not just the key.
            var key = Finder.Get<HlSpriteHouseFinishFood>(finishToolType).VoiceKey.ToLower();
            return "homelandaudio.seg/homelandspritehouse/audio/voice/" + key + ".ogg";
        }

        #endregion


        /// <summary>
        /// 取得可以使用的种子
        /// </summary>
        public List<HlToolDes> ToolGetSpriteHouseSeed()
        {
            List<HlToolDes> seedIds = new List<HlToolDes>();
            // Walks the HlToolDes enum from the corn seed member to the fig seed member,
            // inclusive. That depends on the seed members being declared in one contiguous block,
            // since every value in between is included.
            for (var id = HlToolDes.种植区_种子道具_玉米; id <= HlToolDes.种植区_种子道具_无花果; id++)
            {
                Log.Info(string.Format("可供选择种子：{0}", id));
                seedIds.Add(id);
            }

            return seedIds;
        }

        /// <summary>
        /// 取得花样图鉴内容
        /// </summary>
        public List<FinishFoodBookData> AllBookFinishFood()
        {
            List<FinishFoodBookData> data = new List<FinishFoodBookData>();
            var tables = Finder.All<HlSpriteHouseFinishFood>();
            for (int i = 0; i < tables.Count; i++)
            {
                // Only rows flagged IsShowInBook == 1 are listed. Their ingredient column is split
                // on "|" into the book entry.
                if (tables[i].IsShowInBook == 1)
                {
                    data.Add(new FinishFoodBookData(tables[i].ID,
                        tables[i].FoodIngredients.Split("|")
                            .ToArray()));
                }
            }

            return data;
        }

        #endregion

        #region 公园
        /// <summary>
        /// 奖励配置-公园道具
        /// </summary>
        public HlParkTool ToolGetParkTool(string toolName)
        {
            return Finder.Get<HlParkTool>(toolName);
        }

        /// <summary>
        /// 公园道具解锁方案
        /// </summary>
        public ToolGetType ParkToolGetType(string toolName)
        {
            int type = Finder.Get<HlParkTool>(toolName).ToolGetType;
            return ChangeToolGetType(type);
        }

        /// <summary>
        /// 是否重复解锁
        /// </summary>
        public bool ParkToolIsUnlockRepeat(string toolName)
        {
            if (Finder.Get<HlParkTool>(toolName).IsUnlockRepeat != 1)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// 获取公园道具价格
        /// </summary>
        public int ParkToolGetPrice(string toolName)
        {
            return Finder.Get<HlParkTool>(toolName).Price;
        }

        /// <summary>
        /// 获取公园道具所在区域
        /// </summary>
        public string ParkToolGeHouseArea(string toolName)
        {
            // Logs the requested tool name in green on every call, before the lookup.
            Log.Info("ParkToolGeHouseArea" + toolName, Color.green);
            return Finder.Get<HlParkTool>(toolName).Area;
        }

        /// <summary>
        /// 任务时长
        /// </summary>
        public int ParkToolGetProgressTime(string toolName)
        {
            return Finder.Get<HlParkTool>(toolName).MissionProgressLength;
        }


        /// <summary>
        /// 小精灵任务文本
        /// </summary>
        public string ParkToolGetMissionContent(string toolName)
        {
            return Finder.Get<HlParkTool>(toolName).MissionContent;
        }


        /// <summary>
        /// 获取引导选中时的语音KEy
        /// </summary>
        public string ParkToolGeVoiceKey(string toolName)
        {
            return Finder.Get<HlParkTool>(toolName).VoiceKey;
        }


        /// <summary>
        /// 获取公园道具显示的名称
        /// </summary>
        public string ParkToolGeShowToolName(string toolName)
        {
            return Finder.Get<HlParkTool>(toolName).ToolName;
        }


        /// <summary>
        /// 获取公园道具显示的名称语音
        /// </summary>
        public string ParkToolGeShowToolNameVoiceKey(string toolName)
        {
            return Finder.Get<HlParkTool>(toolName).ToolNameVoiceKey;
        }

        /// <summary>
        /// 获取公园道具语音文本
        /// </summary>
        public string ParkToolGetVoiceContent(string toolName)
        {
            return Finder.Get<HlParkTool>(toolName).VoiceContent;
        }

        /// <summary>
        /// 获取公园道具标签
        /// </summary>
        public string ParkToolGeTag(string toolName)
        {
            return Finder.Get<HlParkTool>(toolName).Tag;
        }

        /// <summary>
        /// 获取公园道具标签语音
        /// </summary>
        public string ParkToolGeTagVoiceKey(string toolName)
        {
            return Finder.Get<HlParkTool>(toolName).TagVoiceKey;
        }

        public string ParkToolGeMissionVoiceKey(string toolName, int sex)
        {
            string[] missionContents;
            // The boy and girl columns are chosen by sex as in ToolGeMissionVoiceKey, but here the
            // split happens first. The chosen cell is lower-cased, split on "|", and one key is
            // picked at random.
            if (sex == 1)
            {
                missionContents = Finder.Get<HlParkTool>(toolName).MissionVoiceKeyBoy.ToLower().Split("|");
            }
            else
            {
                missionContents = Finder.Get<HlParkTool>(toolName).MissionVoiceKeyGirl.ToLower().Split("|");
            }

            if (missionContents == null || missionContents.Length == 0)
            {
                Log.Error(toolName + " 不存在任务语音 检查");
                return string.Empty;
            }

            return missionContents[Random.Range(0, missionContents.Length)];
        }


        #endregion

        #region 小超市

        /// <summary>
        /// 小超市道具解锁方案
        /// </summary>
        public ToolGetType SuperMarketToolGetType(string toolName)
        {
            int type = Finder.Get<HlSuperMarketTool>(toolName).ToolGetType;
            return ChangeToolGetType(type);
        }

        public List<string> SuperMarketToolGeMissionVoiceKey(string toolName, int sex)
        {
            // The list always starts with a fixed lower-cased voice key, followed by the tool's
            // own lower-cased name voice key. Callers receive both in that order.
            var resList = new List<string>();
            resList.Add("vJLD07134".ToLower());
            resList.Add(Finder.Get<HlSuperMarketTool>(toolName).ToolNameVoiceKey.ToLower());

            if (resList == null || resList.Count == 0)
            {
                Log.Error(toolName + " 不存在任务语音 检查");
                return null;
            }

            return resList;
        }


        /// <summary>
        /// 获取小超市道具显示的名称
        /// </summary>
        public string SuperMarketToolGeShowToolName(string toolName)
        {
            // The displayed name comes from the Tag column of HlSuperMarketTool.
            return Finder.Get<HlSuperMarketTool>(toolName).Tag;
        }

        #endregion

        /// <summary>
        /// 获取这个房间的常驻道具
        /// </summary>
        public List<string> GetHlWardrobeToolNormalUnlockTools()
        {
            var resList = new List<string>();
            var tables = Finder.All<Table.HlWardrobeTool>();
            for (var i = 0; i < tables.Count; i++)
            {
                var data = tables[i];
                // ToolGetType 0 is the value ChangeToolGetType maps to 默认解锁, so these are the
                // wardrobe tools that start unlocked.
                if (data.ToolGetType == 0)
                {
                    resList.Add(data.ID);
                }
            }

            return resList;
        }

        /// <summary>
        /// 有哪些衣柜道具需要绘制 
        /// </summary>
        public List<string> GetHlNeedDrawWardrobeTool()
        {
            var resList = new List<string>();
            var tables = Finder.All<Table.HlWardrobeTool>();
            for (var i = 0; i < tables.Count; i++)
            {
                var data = tables[i];
                // Rows with Ignore equal to 0 are the ones returned; any other value excludes the
                // row.
                if (data.Ignore == 0)
                {
                    resList.Add(data.ID);
                }
            }

            return resList;
        }

        public string HomelandToolGeShowToolNameVoiceKey(string toolName)
        {
            // Used by GetToolShowNameVoicePath for the cake shop and candy park, reading
            // HlToolData.
            return Finder.Get<HlToolData>(toolName).ToolNameVoiceKey;
        }

        #endregion
    }
}
