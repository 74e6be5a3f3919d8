/*
 * Six-slot variant of the locked word board. InitFinder finds an index label and six word slots
 * together with their TextMeshPro components. InitWord writes a lesson's type and first six words
 * into them. Both steps use the same stored component references, so InitWord assumes the lookup
 * has already run.
 */
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardLocked06Widget : WordBoardLockBaseWidget
    {
        /// <summary>
        /// Asset key of the six-slot locked prefab. Its hierarchy must contain the Index path and
        /// Word01 to Word06, which InitFinder looks up.
        /// </summary>
        public const string AB = "_com#storymap/prefab/wordboardlocked06.prefab";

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
        public GameObject Word06 { get; private set; }
        public TextMeshPro Word06_TextMeshPro { get; private set; }


        protected WordBoardLocked06Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Each GetComponent call here expects the found object to carry a TextMeshPro. The
            // text setters in InitWord use these references directly, with no null checks.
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
            Word06 = BaseView.FindObject("Word06", transform);
            Word06_TextMeshPro = Word06.GetComponent<TextMeshPro>();
        }

        /// <summary>
        /// Maps Words by position: Words[0] goes to Word01, through Words[5] to Word06. A lesson
        /// with fewer than six words makes the indexing throw partway, after the earlier slots were
        /// already updated. For example, with five words, Index and Word01 to Word05 are filled
        /// before Words[5] fails.
        /// </summary>
        public override void InitWord(LessonConfig lessonData)
        {
            Index_TextMeshPro.text = lessonData.LessonType;
            Word01_TextMeshPro.text = lessonData.Words[0];
            Word02_TextMeshPro.text = lessonData.Words[1];
            Word03_TextMeshPro.text = lessonData.Words[2];
            Word04_TextMeshPro.text = lessonData.Words[3];
            Word05_TextMeshPro.text = lessonData.Words[4];
            Word06_TextMeshPro.text = lessonData.Words[5];
        }
    }
}
