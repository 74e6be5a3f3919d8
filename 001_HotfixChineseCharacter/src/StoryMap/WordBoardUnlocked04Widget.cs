/*
 * Four-slot unlocked word board. InitFinder finds the index label, four word texts and an optional
 * flower. InitWord copies a lesson's type and first four words into them, and shows the flower
 * when HasFlower is true for the lesson ID. HideFlower forces the flower off after the base hide.
 * InitWord and HideFlower both depend on the references InitFinder stored.
 */
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardUnlocked04Widget : WordBoardBaseWidget
    {
        public const string AB = "_com#storymap/prefab/wordboardunlocked04.prefab";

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
        public GameObject Flower { get; private set; }

        protected WordBoardUnlocked04Widget(Transform transform) : base(transform)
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
            Word03 = BaseView.FindObject("Word03", transform);
            Word03_TextMeshPro = Word03.GetComponent<TextMeshPro>();
            Word04 = BaseView.FindObject("Word04", transform);
            Word04_TextMeshPro = Word04.GetComponent<TextMeshPro>();
            // Flower stays null when the prefab has no such child; InitWord and HideFlower check
            // for that.
            Flower = transform.Find("描边小红花")?.gameObject;
        }

        /// <summary>
        /// Words[0] to Words[3] fill the four slots, so the lesson needs at least four words. Extra
        /// words are ignored.
        /// </summary>
        public override void InitWord(LessonConfig lessonData)
        {
            Index_TextMeshPro.text = lessonData.LessonType;
            Word01_TextMeshPro.text = lessonData.Words[0];
            Word02_TextMeshPro.text = lessonData.Words[1];
            Word03_TextMeshPro.text = lessonData.Words[2];
            Word04_TextMeshPro.text = lessonData.Words[3];
            if (Flower != null)
            {
                Flower.SetActive(HasFlower(lessonData.ID));
            }
        }
        
        public override void HideFlower()
        {
            base.HideFlower();
            // Unity's bool conversion gives the same result here as the != null checks elsewhere:
            // false for a missing or destroyed object.
            if (Flower)
            {
                Flower.SetActive(false);
            }
        }
    }
}
