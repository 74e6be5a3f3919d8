/*
 * Word board for a lesson showing an index label and two words. InitFinder binds the child text
 * objects, InitWord fills them from the LessonConfig, and OnShowEnd starts an endless scale pulse
 * that OnHideBegin kills. The layout methods let an edit mode snapshot the two words' positions
 * and scales, move them to fixed spots, restore the snapshot, or hide the words and replace the
 * index text.
 */
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;
using App.Main;
using ArabicSupport;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardCurrent02Widget : WordBoardBaseWidget
    {
        public const string AB = "_com#storymap/prefab/wordboardcurrent02.prefab";

        public GameObject Index { get; private set; }
        public TextMeshPro Index_TextMeshPro { get; private set; }
        public GameObject Word01 { get; private set; }
        public TextMeshPro Word01_TextMeshPro { get; private set; }
        public GameObject Word02 { get; private set; }
        public TextMeshPro Word02_TextMeshPro { get; private set; }


        #region 生命周期

        protected WordBoardCurrent02Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Index = BaseView.FindObject("已解锁编号/Index", transform);
            Index_TextMeshPro = Index.GetComponent<TextMeshPro>();
            Word01 = BaseView.FindObject("Word01", transform);
            Word01_TextMeshPro = Word01.GetComponent<TextMeshPro>();
            Word02 = BaseView.FindObject("Word02", transform);
            Word02_TextMeshPro = Word02.GetComponent<TextMeshPro>();
        }

        #endregion

        #region 业务逻辑

        public override void InitWord(LessonConfig lessonData)
        {
            Index_TextMeshPro.text = lessonData.LessonType;
            // Words must hold at least two entries; any entries past the second are ignored.
            Word01_TextMeshPro.text = lessonData.Words[0];
            Word02_TextMeshPro.text = lessonData.Words[1];
        }

        protected override void OnShowEnd()
        {
            base.OnShowEnd();
            // The pulse is skipped only when both hold: the first-unlock flag is set and the app
            // is not a preinstall. With a preinstall the board pulses even on first unlock.
            if (AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy").isAppFirstUnlock
                && !ChineseCharacterUtility.IsPreinstall())
            {
                return;
            }

            // Killing the previous tween keeps repeated OnShowEnd calls, such as from PlayShowAni,
            // from stacking pulses.
            _tweener?.Kill();
            _tweener = transform.DOScale(0.95f, SCALEDURATION);
            // -1 loops forever; Yoyo goes from the current scale, normally 1 after Show, to 0.95
            // in 0.5 s and back, so one full pulse takes 1 s. SetLink kills it along with the game
            // object.
            _tweener.SetLoops(-1, LoopType.Yoyo);
            _tweener.SetLink(gameObject);
        }

        protected override void OnHideBegin()
        {
            base.OnHideBegin();
            _tweener?.Kill();
        }


        #endregion

        #region 编辑模式

        public override void ChangeLayOut()
        {
            base.ChangeLayOut();
            // The two words sit symmetrically 0.6 either side of center at the same height and
            // scale.
            Word01.transform.localPosition = new Vector3(-0.6f, 0.517f, -0.01f);
            Word02.transform.localPosition = new Vector3(0.6f, 0.517f, -0.01f);
            Word01.transform.localScale = Word02.transform.localScale = new Vector3(0.6875f, 0.6875f, 0.6875f);
        }

        public override void ResetLayOut()
        {
            base.ResetLayOut();
            // Needs RecordWordData to have run first; before that _wordDatas is null.
            Word01.transform.localPosition = _wordDatas[0].localpos;
            Word01.transform.localScale = _wordDatas[0].localscale;

            Word02.transform.localPosition = _wordDatas[1].localpos;
            Word02.transform.localScale = _wordDatas[1].localscale;
        }

        public override void RecordWordData()
        {
            base.RecordWordData();
            // WordStruct is a value type, so each Add stores a copy and reusing temp for the
            // second word leaves the first entry unchanged.
            WordStruct temp;
            _wordDatas = new List<WordStruct>();
            temp.localpos = Word01.transform.localPosition;
            temp.localscale = Word01.transform.localScale;
            _wordDatas.Add(temp);
            temp.localpos = Word02.transform.localPosition;
            temp.localscale = Word02.transform.localScale;
            _wordDatas.Add(temp);
        }

        public override void ClearLayOut()
        {
            base.ClearLayOut();
            // ResetLayOut restores only position and scale, not this active state.
            Word01.SetActive(false);
            Word02.SetActive(false);
            Index_TextMeshPro.text = "单元考";
        }

        #endregion
    }
}
