/*
 * Fills a locked story-map board with an index label and two words, taking lock and VIP icon
 * handling from WordBoardLockBaseWidget; it sets up no tween of its own.
 */
using UnityEngine;
using TMPro;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardLocked02Widget : WordBoardLockBaseWidget
    {
        public const string AB = "_com#storymap/prefab/wordboardlocked02.prefab";

        /// <summary>
        /// Words must hold at least two entries; only the first two are read.
        /// </summary>
        public override void InitWord(Table.LessonConfig lessonData)
        {
            Index_TextMeshPro.text = lessonData.LessonType;
            Word01_TextMeshPro.text = lessonData.Words[0];
            Word02_TextMeshPro.text = lessonData.Words[1];
        }

        public GameObject Index { get; private set; }
        public TextMeshPro Index_TextMeshPro { get; private set; }
        public GameObject Word01 { get; private set; }
        public TextMeshPro Word01_TextMeshPro { get; private set; }
        public GameObject Word02 { get; private set; }
        public TextMeshPro Word02_TextMeshPro { get; private set; }
        protected WordBoardLocked02Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            // base.InitFinder runs first, so Lock is set before these labels are looked up; the
            // index label is nested under "已解锁编号".
            base.InitFinder();
            Index = BaseView.FindObject("已解锁编号/Index", this.transform);
            Index_TextMeshPro = Index.GetComponent<TextMeshPro>();
            Word01 = BaseView.FindObject("Word01", this.transform);
            Word01_TextMeshPro = Word01.GetComponent<TextMeshPro>();
            Word02 = BaseView.FindObject("Word02", this.transform);
            Word02_TextMeshPro = Word02.GetComponent<TextMeshPro>();
        }
    }
}
