/*
 * Fills a locked story-map board with an index label and three word labels from a lesson config.
 * InitFinder resolves the labels after the lock base class has found its icon, and InitWord writes
 * LessonType and the first three words into them. Lock and VIP display come from
 * WordBoardLockBaseWidget.
 */
using UnityEngine;
using TMPro;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardLocked03Widget : WordBoardLockBaseWidget
    {
        public const string AB = "_com#storymap/prefab/wordboardlocked03.prefab";

        /// <summary>
        /// Needs at least three entries in Words; any entries past the third are ignored.
        /// </summary>
        public override void InitWord(Table.LessonConfig lessonData)
        {
            Index_TextMeshPro.text = lessonData.LessonType;
            Word01_TextMeshPro.text = lessonData.Words[0];
            Word02_TextMeshPro.text = lessonData.Words[1];
            Word03_TextMeshPro.text = lessonData.Words[2];
        }

        public GameObject Index { get; private set; }
        public TextMeshPro Index_TextMeshPro { get; private set; }
        public GameObject Word01 { get; private set; }
        public TextMeshPro Word01_TextMeshPro { get; private set; }
        public GameObject Word02 { get; private set; }
        public TextMeshPro Word02_TextMeshPro { get; private set; }
        public GameObject Word03 { get; private set; }
        public TextMeshPro Word03_TextMeshPro { get; private set; }
        /// <summary>
        /// Protected, so instances cannot be created with new from outside the class hierarchy.
        /// </summary>
        protected WordBoardLocked03Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Index comes from the nested "已解锁编号/Index" path; each word label is a direct name
            // lookup.
            Index = BaseView.FindObject("已解锁编号/Index", this.transform);
            Index_TextMeshPro = Index.GetComponent<TextMeshPro>();
            Word01 = BaseView.FindObject("Word01", this.transform);
            Word01_TextMeshPro = Word01.GetComponent<TextMeshPro>();
            Word02 = BaseView.FindObject("Word02", this.transform);
            Word02_TextMeshPro = Word02.GetComponent<TextMeshPro>();
            Word03 = BaseView.FindObject("Word03", this.transform);
            Word03_TextMeshPro = Word03.GetComponent<TextMeshPro>();
        }
    }
}
