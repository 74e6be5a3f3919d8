/*
 * Word board for lessons unlocked on another map page. Init looks up the chapter's StoryMapConfig
 * and writes the lesson range it covers into the Lessons text. InitFinder must have found that
 * text first.
 */
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using TMPro;
using UnityEngine;

/*
 * 单词板-他页解锁状态
 * 只有这种需要和具体第几页产生运算
 */
namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardOtherMapUnlockedWidget : WordBoardBaseWidget
    {
        public const string AB = "_com#storymap/prefab/wordboardothermapunlocked.prefab";
        
        public GameObject Lessons { get; private set; }
        
        public TextMeshPro Lessons_TextMeshPro { get; private set; }
        
        protected WordBoardOtherMapUnlockedWidget(Transform transform) : base(transform)
        {
        }
        
        /// <summary>
        /// 根据章节ID校正文本内容
        /// </summary>
        /// <param name="chapter"></param>
        public void Init(int chapter)
        {
            var mapConfig = Finder.Get<StoryMapConfig>(chapter);
            // The range is inclusive: BeginLessonId 11 with LearningPointCount 5 shows 11-15关.
            Lessons_TextMeshPro.text = $"{mapConfig.BeginLessonId}-{mapConfig.BeginLessonId + mapConfig.LearningPointCount-1}关";
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            Lessons = BaseView.FindObject("Lessons", transform);
            Lessons_TextMeshPro = Lessons.GetComponent<TextMeshPro>();
        }

        /// <summary>
        /// Left empty so this board shows nothing of the base top-right display.
        /// </summary>
        public override void ShowRightUp(bool isVip)
        {
        }
    }
}
