/*
 * Locked word board that shows two words, each with a glyph image. InitFinder finds the title, the
 * index, two text slots and two sprite renderers. InitWord fills the texts, widens the title for
 * longer lesson types and starts two sprite loads in the background. Each load finishes on its own
 * and writes its sprite only if the widget is not disposed and the asset was found.
 */
using System;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardLockedWidget : WordBoardBaseWidget
    {
        public const string AB = "_com#storymap/prefab/b/wordboardlocked.prefab";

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

        protected WordBoardLockedWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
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
        }

        public override void InitWord(LessonConfig lessonData)
        {
            Index_TextMeshPro.text = lessonData.LessonType;
            Word01_TextMeshPro.text = lessonData.Words[0];
            Word02_TextMeshPro.text = lessonData.Words[1];
            // Both loads are fire-and-forget. InitWord returns before either sprite arrives, and
            // the two loads may complete in either order.
            LoadWordImage(lessonData.Words[0], Zi_tu1_SpriteRenderer).Forget();
            LoadWordImage(lessonData.Words[1], Zi_tu2_SpriteRenderer).Forget();
            // The title's x scale grows by 0.14 for each character beyond two. For a
            // four-character LessonType, delta is 2 and scale.x is multiplied by 1.28.
            if (lessonData.LessonType.Length > 2)
            {
                var delta = lessonData.LessonType.Length - 2;
                var scale = Title.transform.localScale;
                scale.x *= 1 + 0.14f * delta;
                Title.transform.localScale = scale;
            }
        }

        private async UniTaskVoid LoadWordImage(string word, SpriteRenderer spriteRenderer)
        {
            // The asset path is built from the word itself plus a fixed suffix. The widget's Token
            // is passed so the load can be cancelled through it.
            var image = await AppCore.Res.LoadAsync<Sprite>("_com#storymap/ui/wordimage/" + word + "_字形" + ".png", Token);
            // Returns without touching the renderer if the widget was disposed while waiting or no
            // sprite came back, so the renderer keeps whatever sprite it already had.
            if (IsDisposed || image.Result == null)
            {
                return;
            }

            spriteRenderer.sprite = image.Result;
        }
    }
}
