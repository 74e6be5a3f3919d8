/*
 * Unlocked board with two word slots and an optional flower marker. InitFinder finds the index,
 * the words and the flower. InitWord writes the lesson's type and first two words, and shows the
 * flower when HasFlower reports one for the lesson ID. HideFlower turns it off again.
 */
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardUnlocked02Widget : WordBoardBaseWidget
    {
        public const string AB = "_com#storymap/prefab/wordboardunlocked02.prefab";

        public GameObject Index { get; private set; }
        public TextMeshPro Index_TextMeshPro { get; private set; }
        public GameObject Word01 { get; private set; }
        public TextMeshPro Word01_TextMeshPro { get; private set; }
        public GameObject Word02 { get; private set; }
        public TextMeshPro Word02_TextMeshPro { get; private set; }
        public GameObject Flower { get; private set; }

        protected WordBoardUnlocked02Widget(Transform transform) : base(transform)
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
            // The flower is optional: Transform.Find returns null when there is no child "描边小红花",
            // and the ?. keeps that null. InitWord and HideFlower both skip the flower in that
            // case.
            Flower = transform.Find("描边小红花")?.gameObject;
        }

        public override void InitWord(LessonConfig lessonData)
        {
            Index_TextMeshPro.text = lessonData.LessonType;
            Word01_TextMeshPro.text = lessonData.Words[0];
            Word02_TextMeshPro.text = lessonData.Words[1];
            if (Flower != null)
            {
                Flower.SetActive(HasFlower(lessonData.ID));
            }
        }
        
        /// <summary>
        /// Runs the base hide first, then also deactivates this board's own flower node if the
        /// prefab has one.
        /// </summary>
        public override void HideFlower()
        {
            base.HideFlower();
            if (Flower != null)
            {
                Flower.SetActive(false);
            }
        }
    }
}
