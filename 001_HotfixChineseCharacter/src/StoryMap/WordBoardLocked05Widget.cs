/*
 * Locked word board with an index label and five word slots. InitFinder finds the label and the
 * TextMeshPro of each slot in the prefab hierarchy. InitWord then copies a lesson's type and first
 * five words into them. InitWord relies on the component references InitFinder stored, so it only
 * works after that lookup has run.
 */
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardLocked05Widget : WordBoardLockBaseWidget
    {
        /// <summary>
        /// Asset key for the prefab this widget binds to. Each sibling board widget keeps its own
        /// key of the same form.
        /// </summary>
        public const string AB = "_com#storymap/prefab/wordboardlocked05.prefab";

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
        public GameObject Word05 { get; private set; }
        public TextMeshPro Word05_TextMeshPro { get; private set; }

        protected WordBoardLocked05Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The index label sits under a parent node, so this lookup uses a slash path, while
            // the word slots use bare names.
            Index = BaseView.FindObject("已解锁编号/Index", transform);
            Index_TextMeshPro = Index.GetComponent<TextMeshPro>();
            Word01 = BaseView.FindObject("Word01", transform);
            Word01_TextMeshPro = Word01.GetComponent<TextMeshPro>();
            Word02 = BaseView.FindObject("Word02", transform);
            Word02_TextMeshPro = Word02.GetComponent<TextMeshPro>();
            Word03 = BaseView.FindObject("Word03", transform);
            Word03_TextMeshPro = Word03.GetComponent<TextMeshPro>();
            Word04 = BaseView.FindObject("Word04", transform);
            Word04_TextMeshPro = Word04.GetComponent<TextMeshPro>();
            Word05 = BaseView.FindObject("Word05", transform);
            Word05_TextMeshPro = Word05.GetComponent<TextMeshPro>();
        }

        /// <summary>
        /// Fills the label from LessonType and slots 1 to 5 from Words[0] to Words[4]. Words must
        /// hold at least five entries or the indexing throws. Entries past the fifth are not shown.
        /// </summary>
        public override void InitWord(LessonConfig lessonData)
        {
            Index_TextMeshPro.text = lessonData.LessonType;
            Word01_TextMeshPro.text = lessonData.Words[0];
            Word02_TextMeshPro.text = lessonData.Words[1];
            Word03_TextMeshPro.text = lessonData.Words[2];
            Word04_TextMeshPro.text = lessonData.Words[3];
            Word05_TextMeshPro.text = lessonData.Words[4];
        }
    }
}
