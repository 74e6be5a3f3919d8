/*
 * Shows a story-map word board with an index label and five word labels filled from a lesson, and
 * pulses its scale while shown. InitFinder resolves the child objects once, InitWord writes lesson
 * text into them, and OnShowEnd and OnHideBegin start and stop the looping tween kept in _tweener.
 * No layout record or layout change is overridden here.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardCurrent05Widget : WordBoardBaseWidget
    {
        public const string AB = "_com#storymap/prefab/wordboardcurrent05.prefab";

        /// <summary>
        /// Reads Words by index 0 to 4, so the lesson needs at least five entries; LessonType goes
        /// to the index label.
        /// </summary>
        public override void InitWord(Table.LessonConfig lessonData)
        {
            Index_TextMeshPro.text = lessonData.LessonType;
            Word01_TextMeshPro.text = lessonData.Words[0];
            Word02_TextMeshPro.text = lessonData.Words[1];
            Word03_TextMeshPro.text = lessonData.Words[2];
            Word04_TextMeshPro.text = lessonData.Words[3];
            Word05_TextMeshPro.text = lessonData.Words[4];
        }

        protected override void OnShowEnd()
        {
            base.OnShowEnd();
            // Endless Yoyo tween of local scale toward 0.9 over 0.5 seconds per leg, tied by
            // SetLink to this GameObject's lifetime.
            _tweener = transform.DOScale(0.9f, 0.5f);
            _tweener.SetLoops(-1, LoopType.Yoyo);
            _tweener.SetLink(gameObject);
        }

        protected override void OnHideBegin()
        {
            base.OnHideBegin();
            // Stops the pulse when hiding; null-conditional because no tween exists if OnShowEnd
            // never ran.
            _tweener?.Kill();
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
        public GameObject Word05 { get; private set; }
        public TextMeshPro Word05_TextMeshPro { get; private set; }

        protected WordBoardCurrent05Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The index label sits under the "已解锁编号" child, while each word label is looked up by
            // its own name.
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
            Word05 = BaseView.FindObject("Word05", this.transform);
            Word05_TextMeshPro = Word05.GetComponent<TextMeshPro>();
        }
    }
}
