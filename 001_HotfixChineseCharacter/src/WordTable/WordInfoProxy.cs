/*
 * Answers layout and range questions about the word table from config rows fetched through Finder.
 * It picks the 9-per-line or 8-per-line columns according to lineWordSum. Registration asks the
 * game config to load the word table, and the lookups rely on that load. Init picks the variant,
 * GetLinePos and IsLineContainWord read a single table line, and FillTableInfo gathers a grade's
 * line range, grade words and chapter range into a TableInfo using the word-table and config
 * proxies.
 */
using Hotfix.ChineseCharacter.Table;
using static Hotfix.ChineseCharacter.WordTable.WordTableProxy;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.WordTable
{
    public class WordInfoProxy : BaseProxy
    {
        public const string NAME = "WordInfoProxy";
        public readonly float itemHeight = 169;
        public readonly float chapterLinrHeight = 90;


        /// <summary>
        /// Only exactly 9 selects the 9-per-line columns; any other value falls through to the
        /// 8-per-line columns in every lookup below.
        /// </summary>
        public int lineWordSum = 9;
        public int itemPreSum = 10;
        public int itemChapterPreSum = 5;


        public WordInfoProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            AppCore.Facade.GetProxy<GameProxy>("GameProxy").Config.LoadWordTable();
        }

        protected override void OnRemoved()
        {
        }

        public void Init(int aLineWordSum = 9)
        {
            lineWordSum = aLineWordSum;
        }

        public float GetLinePos(int row)
        {
            var lineConfig = Finder.Get<WordTableLine>(row);
            if (lineConfig == null)
            {
                // A row with no config yields position 0 rather than an error.
                return 0;
            }

            return lineWordSum == 9 ? lineConfig.PosY9 : lineConfig.PosY8;
        }

        /// <summary>
        /// 是否在某行出现过某个字
        /// </summary>
        /// <param name="line">行号</param>
        /// <param name="word">字</param>
        public bool IsLineContainWord(int line, string word)
        {
            var lineConfig = Finder.Get<WordTableLine>(line);
            if (lineConfig == null)
            {
                return false;
            }

            if (lineWordSum == 9)
            {
                // A null or empty word string counts as not containing the word, which also keeps
                // Contains from running on null.
                if (string.IsNullOrEmpty(lineConfig.GetWords9(line)))
                {
                    return false;
                }

                // string.Contains is a substring test, so a multi-character word matches only
                // where it appears contiguously in the line's text.
                return lineConfig.GetWords9(line).Contains(word);
            }
            else
            {
                if (string.IsNullOrEmpty(lineConfig.GetWords8(line)))
                {
                    return false;
                }

                return lineConfig.GetWords8(line).Contains(word);
            }
        }

        public void FillTableInfo(GradeType grade, ref TableInfo info)
        {
            var stageLineInfo = Finder.Get<StageLineInfo>((int)grade);
            if (stageLineInfo != null)
            {
                info.minline = lineWordSum == 9 ? stageLineInfo.MinLine9 : stageLineInfo.MinLine8;
            }
            else
            {
                info.minline = 1;
            }

            if (stageLineInfo != null)
            {
                info.maxline = lineWordSum == 9 ? stageLineInfo.MaxLine9 : stageLineInfo.MaxLine8;
            }
            else
            {
                var all = Finder.All<WordTableLine>();
                info.maxline = all.Count;
            }

            info.gradeWord = AppCore.Facade.GetProxy<WordTableProxy>(WordTableProxy.NAME).GetGradeWord(grade);

            var config = Finder.Get<StageWordsNumLimit>((int)grade);
            var configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            // Checkpoint limits from the grade's config are turned into chapter numbers by the
            // shared config proxy.
            info.minChapter = configProxy.ConvertToChapter(config.MinCheckpoint);
            info.maxChapter = configProxy.ConvertToChapter(config.MaxCheckpoint);
        }
    }

    /// <summary>
    /// Plain data carrier filled by FillTableInfo, which never sets wordType.
    /// </summary>
    public class TableInfo
    {
        public WordType wordType;

        public int maxline;
        public int minline;
        public GradeWord gradeWord;
        public int maxChapter;
        public int minChapter;
    }
}
