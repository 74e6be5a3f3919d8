/*
 * Five-slot unlocked word board. InitFinder finds the index label, five word texts and an optional
 * flower. InitWord writes a lesson's type and first five words and turns the flower on or off from
 * HasFlower. HideFlower turns the flower off after the base hide. ShowRightUp moves the Vip object
 * right before handing over to the base display.
 */
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardUnlocked05Widget : WordBoardBaseWidget
    {
        public const string AB = "_com#storymap/prefab/wordboardunlocked05.prefab";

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
        public GameObject Flower { get; private set; }

        protected WordBoardUnlocked05Widget(Transform transform) : base(transform)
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
            Word05 = BaseView.FindObject("Word05", transform);
            Word05_TextMeshPro = Word05.GetComponent<TextMeshPro>();
            // Null when the prefab lacks this child; both flower methods check for that.
            Flower = transform.Find("描边小红花")?.gameObject;
        }

        /// <summary>
        /// Needs at least five entries in Words. Words[4] fills Word05, and anything after it is
        /// not displayed.
        /// </summary>
        public override void InitWord(LessonConfig lessonData)
        {
            Index_TextMeshPro.text = lessonData.LessonType;
            Word01_TextMeshPro.text = lessonData.Words[0];
            Word02_TextMeshPro.text = lessonData.Words[1];
            Word03_TextMeshPro.text = lessonData.Words[2];
            Word04_TextMeshPro.text = lessonData.Words[3];
            Word05_TextMeshPro.text = lessonData.Words[4];
            if (Flower != null)
            {
                Flower.SetActive(HasFlower(lessonData.ID));
            }
        }

        public override void ShowRightUp(bool isVip)
        {
            // Shifts Vip in world space, adding to wherever it already is, so each call moves it
            // another 0.32 to the right: two calls leave it 0.64 from its starting x. The locked
            // test board instead assigns a fixed local position.
            Vip.transform.position += new Vector3(0.32f, 0, 0);
            base.ShowRightUp(isVip);
        }

        public override void HideFlower()
        {
            // The base hide runs first, then the board's own flower is cleared if present.
            base.HideFlower();
            if (Flower != null)
            {
                Flower.SetActive(false);
            }
        }
    }
}
