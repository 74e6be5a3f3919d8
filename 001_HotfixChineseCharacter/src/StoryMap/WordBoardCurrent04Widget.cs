/*
 * Fills and lays out a story-map word board with an index label and four word labels, and pulses
 * its scale while shown. InitFinder looks up the child objects, and InitWord then writes lesson
 * text into them. OnShowEnd starts an endless scale tween, and OnHideBegin stops it.
 * RecordWordData snapshots each word's local position and scale into _wordDatas, ChangeLayOut
 * moves the four words into a fixed row, and ResetLayOut puts the snapshot back, so RecordWordData
 * must run before ChangeLayOut for a reset to restore the earlier layout.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardCurrent04Widget : WordBoardBaseWidget
    {
        public const string AB = "_com#storymap/prefab/wordboardcurrent04.prefab";

        /// <summary>
        /// Words must hold at least four entries, read by index 0 to 3 into Word01 to Word04;
        /// indexing past its end fails after the earlier labels are already set.
        /// </summary>
        public override void InitWord(Table.LessonConfig lessonData)
        {
            Index_TextMeshPro.text = lessonData.LessonType;
            Word01_TextMeshPro.text = lessonData.Words[0];
            Word02_TextMeshPro.text = lessonData.Words[1];
            Word03_TextMeshPro.text = lessonData.Words[2];
            Word04_TextMeshPro.text = lessonData.Words[3];
        }

        protected override void OnShowEnd()
        {
            base.OnShowEnd();
            // Tweens the board's local scale to 0.95 over 0.5 seconds; with Yoyo and -1 loops it
            // swings between its start scale and 0.95 without end, and SetLink ties the tween to
            // this GameObject's lifetime.
            _tweener = transform.DOScale(0.95f, 0.5f);
            _tweener.SetLoops(-1, LoopType.Yoyo);
            _tweener.SetLink(gameObject);
        }

        protected override void OnHideBegin()
        {
            base.OnHideBegin();
            // Null-conditional because the tween exists only once OnShowEnd has run.
            _tweener?.Kill();
        }

        public override void ChangeLayOut()
        {
            base.ChangeLayOut();
            // Four slots 0.6 apart, symmetric about x = 0 and all at the same height.
            Word01.transform.localPosition = new Vector3(-0.9f, 0.38f, -0.01f);
            Word02.transform.localPosition = new Vector3(-0.3f, 0.38f, -0.01f);
            Word03.transform.localPosition = new Vector3(0.3f, 0.38f, -0.01f);
            Word04.transform.localPosition = new Vector3(0.9f, 0.38f, -0.01f);
            // The chained assignment gives all four words the same Vector3 value, shrinking x and
            // y while keeping z at 1.
            Word01.transform.localScale = Word02.transform.localScale = Word03.transform.localScale = Word04.transform.localScale = new Vector3(0.48125f, 0.48125f, 1f);
        }

        public override void ResetLayOut()
        {
            base.ResetLayOut();
            // Entries 0 to 3 match Word01 to Word04 in the order RecordWordData added them.
            Word01.transform.localPosition = _wordDatas[0].localpos;
            Word01.transform.localScale = _wordDatas[0].localscale;

            Word02.transform.localPosition = _wordDatas[1].localpos;
            Word02.transform.localScale = _wordDatas[1].localscale;

            Word03.transform.localPosition = _wordDatas[2].localpos;
            Word03.transform.localScale = _wordDatas[2].localscale;

            Word04.transform.localPosition = _wordDatas[3].localpos;
            Word04.transform.localScale = _wordDatas[3].localscale;
        }

        public override void RecordWordData()
        {
            base.RecordWordData();

            // Replaces any earlier snapshot instead of appending to it, so the list holds exactly
            // four entries.
            _wordDatas = new();
            _wordDatas.Add(new WordStruct(){ localpos = Word01.transform.localPosition, localscale = Word01.transform.localScale});
            _wordDatas.Add(new WordStruct(){ localpos = Word02.transform.localPosition, localscale = Word02.transform.localScale});
            _wordDatas.Add(new WordStruct(){ localpos = Word03.transform.localPosition, localscale = Word03.transform.localScale});
            _wordDatas.Add(new WordStruct(){ localpos = Word04.transform.localPosition, localscale = Word04.transform.localScale});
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

        protected WordBoardCurrent04Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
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
