/*
 * Shows the current story-map board with two words, each with a text label and a sprite loaded by
 * the word, plus a title that widens with the lesson label. InitWord fills the text, starts both
 * image loads without awaiting them and scales the title. OnShowEnd starts a looping scale pulse
 * unless the proxy flag and preinstall check say to skip it, and OnHideBegin stops it.
 * RecordWordData, ChangeLayOut, ResetLayOut and ClearLayOut snapshot, rearrange, restore or hide
 * the two word labels.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardCurrentWidget : WordBoardBaseWidget
    {
        public const string AB = "_com#storymap/prefab/b/wordboardcurrent.prefab";

        public GameObject Title { get; private set; }
        public GameObject Index { get; private set; }
        public TextMeshPro Index_TextMeshPro { get; private set; }
        public GameObject Word01 { get; private set; }
        public TextMeshPro Word01_TextMeshPro { get; private set; }
        public GameObject Word02 { get; private set; }
        public TextMeshPro Word02_TextMeshPro { get; private set; }
        public GameObject Zi_tu1 { get; private set; }
        public SpriteRenderer Zi_tu1_SpriteRenderer { get; private set; }
        public GameObject Zi_tu2 { get; private set; }
        public SpriteRenderer Zi_tu2_SpriteRenderer { get; private set; }

        public override void InitWord(Table.LessonConfig lessonData)
        {
            Index_TextMeshPro.text = lessonData.LessonType;
            Word01_TextMeshPro.text = lessonData.Words[0];
            Word02_TextMeshPro.text = lessonData.Words[1];
            // Both loads run without being awaited and may finish in either order; each one writes
            // only its own renderer.
            LoadWordImage(lessonData.Words[0], Zi_tu1_SpriteRenderer).Forget();
            LoadWordImage(lessonData.Words[1], Zi_tu2_SpriteRenderer).Forget();
            // Labels of up to two characters leave the title as is. Example: a four-character
            // LessonType gives addLen 2 and multiplies the x scale by 1.28, applied to whatever x
            // scale Title has when this runs.
            if (lessonData.LessonType.Length > 2)
            {
                int addLen = lessonData.LessonType.Length - 2;
                var scale = Title.transform.localScale;
                scale.x *= 1.0f + 0.14f * addLen;
                Title.transform.localScale = scale;
            }
        }

        /// <summary>
        /// Builds the asset path from the word and waits on AppCore.Res with the widget's Token.
        /// </summary>
        private async UniTaskVoid LoadWordImage(string word, SpriteRenderer spriteRenderer)
        {
            var res = await AppCore.Res.LoadAsync<Sprite>($"_com#storymap/ui/wordimage/{word}_字形.png", Token);
            // The widget may have been disposed during the await, and a failed load gives a null
            // Result; in either case the renderer keeps its current sprite.
            if (!IsDisposed && null != res.Result)
            {
                spriteRenderer.sprite = res.Result;
            }
        }

        protected override void OnShowEnd()
        {
            base.OnShowEnd();
            // When isAppFirstUnlock is set and IsPreinstall returns false, no pulse starts and any
            // existing tween is left as it is.
            if (AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy").isAppFirstUnlock && !ChineseCharacterUtility.IsPreinstall())
            {
                return;
            }
            // Killing first keeps a repeated show from stacking a second endless loop on the same
            // transform.
            _tweener?.Kill();
            _tweener = transform.DOScale(0.95f, 0.5f);
            _tweener.SetLoops(-1, LoopType.Yoyo);
            _tweener.SetLink(gameObject);
        }

        protected override void OnHideBegin()
        {
            base.OnHideBegin();
            _tweener?.Kill();
        }

        public override void ChangeLayOut()
        {
            base.ChangeLayOut();
            Word01.transform.localPosition = new Vector3(-0.6f, 0.517f, -0.01f);
            Word02.transform.localPosition = new Vector3(0.6f, 0.517f, -0.01f);
            // Both words get one uniform scale, z included.
            Word01.transform.localScale = Word02.transform.localScale = new Vector3(0.6875f, 0.6875f, 0.6875f);
        }

        public override void ResetLayOut()
        {
            base.ResetLayOut();
            // RecordWordData must have run first, with Word01 at entry 0 and Word02 at entry 1.
            Word01.transform.localPosition = _wordDatas[0].localpos;
            Word01.transform.localScale = _wordDatas[0].localscale;

            Word02.transform.localPosition = _wordDatas[1].localpos;
            Word02.transform.localScale = _wordDatas[1].localscale;
        }

        public override void RecordWordData()
        {
            base.RecordWordData();
            _wordDatas = new();
            _wordDatas.Add(new WordStruct() { localpos = Word01.transform.localPosition, localscale = Word01.transform.localScale });
            _wordDatas.Add(new WordStruct() { localpos = Word02.transform.localPosition, localscale = Word02.transform.localScale });
        }

        public override void ClearLayOut()
        {
            base.ClearLayOut();
            Word01.SetActive(false);
            Word02.SetActive(false);
            // This overwrites the index text, so the lesson label appears again only when InitWord
            // runs.
            Index_TextMeshPro.text = "单元考";
        }

        protected WordBoardCurrentWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Title = BaseView.FindObject("已解锁编号", this.transform);
            // Index is found directly by name here, not under the "已解锁编号/Index" path the other
            // boards use.
            Index = BaseView.FindObject("Index", this.transform);
            Index_TextMeshPro = Index.GetComponent<TextMeshPro>();
            Word01 = BaseView.FindObject("Word01", this.transform);
            Word01_TextMeshPro = Word01.GetComponent<TextMeshPro>();
            Word02 = BaseView.FindObject("Word02", this.transform);
            Word02_TextMeshPro = Word02.GetComponent<TextMeshPro>();
            Zi_tu1 = BaseView.FindObject("字图1", this.transform);
            Zi_tu1_SpriteRenderer = Zi_tu1.GetComponent<SpriteRenderer>();
            Zi_tu2 = BaseView.FindObject("字图2", this.transform);
            Zi_tu2_SpriteRenderer = Zi_tu2.GetComponent<SpriteRenderer>();
        }
    }
}
