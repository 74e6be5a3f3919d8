/*
 * Fills a two-word unlocked board. InitFinder binds the title, number label, word texts, glyph
 * sprite renderers and optional flower. InitWord writes the texts, toggles the flower, starts
 * loading a glyph image for each word and widens the title for longer lesson type strings. The
 * image loads finish later and are dropped if the widget is disposed first.
 */
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardUnlockedWidget : WordBoardLockBaseWidget
    {
        public const string AB = "_com#storymap/prefab/b/wordboardunlocked.prefab";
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
        public GameObject Flower { get; private set; }
        
        public override void InitWord(LessonConfig lessonData)
        {
            Index_TextMeshPro.text = lessonData.LessonType;
            Word01_TextMeshPro.text = lessonData.Words[0];
            Word02_TextMeshPro.text = lessonData.Words[1];
            if (Flower != null)
            {
                Flower.SetActive(HasFlower(lessonData.ID));
            }

            // Both loads are fire-and-forget, so InitWord returns before the sprites appear, and
            // they may finish in either order.
            LoadWordImage(lessonData.Words[0], Zi_tu1_SpriteRenderer).Forget();
            LoadWordImage(lessonData.Words[1], Zi_tu2_SpriteRenderer).Forget();

            // Only the x scale grows, by 14% of 0.89 per character over two, e.g. length 4 gives
            // 0.89 × 1.28 = 1.1392; lengths of 2 or less leave the current x scale as it is.
            if (lessonData.LessonType.Length > 2)
            {
                var offect = lessonData.LessonType.Length - 2;
                var baseValue = 0.89f * (1 + 0.14f * offect);
                Title.transform.localScale =
                    new Vector3(baseValue, Title.transform.localScale.y, Title.transform.localScale.z);
            }
        }
        
        private async UniTaskVoid LoadWordImage(string word, SpriteRenderer spriteRenderer)
        {
            // The image path is built from the word itself, and the widget's Token is passed so
            // the load can be cancelled.
            var res = await AppCore.Res.LoadAsync<Sprite>($"_com#storymap/ui/wordimage/{word}_字形.png", Token);
            // Disposal during the await or a missing sprite leaves the renderer's previous sprite
            // in place.
            if (IsDisposed || null == res.Result)
            {
                return;
            }

            spriteRenderer.sprite = res.Result;
        }
        
        public override void HideFlower()
        {
            base.HideFlower();
            if (Flower != null)
            {
                Flower.SetActive(false);
            }
        }

        protected WordBoardUnlockedWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Title and Index are found separately here, so the title can be scaled without
            // touching the label.
            Title = BaseView.FindObject("已解锁编号", transform);
            Index = BaseView.FindObject("Index", transform);
            Index_TextMeshPro = Index.GetComponent<TextMeshPro>();
            Word01 = BaseView.FindObject("Word01", transform);
            Word01_TextMeshPro = Word01.GetComponent<TextMeshPro>();
            Word02 = BaseView.FindObject("Word02", transform);
            Word02_TextMeshPro = Word02.GetComponent<TextMeshPro>();
            Zi_tu1 = BaseView.FindObject("字图1", transform);
            Zi_tu1_SpriteRenderer = Zi_tu1.GetComponent<SpriteRenderer>();
            Zi_tu2 = BaseView.FindObject("字图2", transform);
            Zi_tu2_SpriteRenderer = Zi_tu2.GetComponent<SpriteRenderer>();
            // The flower child is optional, so it stays null when the prefab lacks it.
            Flower = transform.Find("描边小红花")?.gameObject;
        }
    }
}
