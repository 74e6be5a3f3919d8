/*
 * Fills a locked story-map board with an index label and four word labels from a lesson config,
 * taking the lock icon and VIP toggling from WordBoardLockBaseWidget. InitFinder must have
 * resolved the labels before InitWord writes to them. Unlike the current four-word board, this
 * class records no layout and runs no scale pulse.
 */
using UnityEngine;
using TMPro;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardLocked04Widget : WordBoardLockBaseWidget
    {
        public const string AB = "_com#storymap/prefab/wordboardlocked04.prefab";

        /// <summary>
        /// Words is read by index 0 to 3, so a lesson with fewer than four entries fails partway,
        /// and the later labels keep their old text.
        /// </summary>
        public override void InitWord(Table.LessonConfig lessonData)
        {
            Index_TextMeshPro.text = lessonData.LessonType;
            Word01_TextMeshPro.text = lessonData.Words[0];
            Word02_TextMeshPro.text = lessonData.Words[1];
            Word03_TextMeshPro.text = lessonData.Words[2];
            Word04_TextMeshPro.text = lessonData.Words[3];
        }

        public GameObject Index { get; private set; }
        public TextMeshPro Index_TextMeshPro { get; private set; }
        public GameObject Word01 { get; private set; }
        public TextMeshPro Word01_TextMeshPro { get; private set; }
        public GameObject Word02 { get; private set; }
        public TextMeshPro Word02_TextMeshPro { get; private set; }
        public GameObject Word03 { get; private set; }
        public TextMeshPro Word03_TextMeshPro { get; private set; }
        public GameObject Word04 { get; private set; }
        public TextMeshPro Word04_TextMeshPro { get; private set; }

        /// <summary>
        /// Protected constructor, so outside code cannot build this widget with new.
        /// </summary>
        protected WordBoardLocked04Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            // Runs the lock base lookup first, so Lock is already set when these labels are found.
            base.InitFinder();
            Index = BaseView.FindObject("已解锁编号/Index", this.transform);
            Index_TextMeshPro = Index.GetComponent<TextMeshPro>();
            Word01 = BaseView.FindObject("Word01", this.transform);
            Word01_TextMeshPro = Word01.GetComponent<TextMeshPro>();
            Word02 = BaseView.FindObject("Word02", this.transform);
            Word02_TextMeshPro = Word02.GetComponent<TextMeshPro>();
            Word03 = BaseView.FindObject("Word03", this.transform);
            Word03_TextMeshPro = Word03.GetComponent<TextMeshPro>();
            Word04 = BaseView.FindObject("Word04", this.transform);
            Word04_TextMeshPro = Word04.GetComponent<TextMeshPro>();
        }
    }
}
