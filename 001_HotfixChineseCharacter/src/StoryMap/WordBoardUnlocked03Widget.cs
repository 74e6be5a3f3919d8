/*
 * Three-slot unlocked word board. InitFinder finds the index label, three word texts and an
 * optional flower child. InitWord fills the texts from a lesson and sets the flower's visibility
 * from HasFlower for that lesson's ID. HideFlower clears the flower after the base class's own
 * hide.
 */
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardUnlocked03Widget : WordBoardBaseWidget
    {
        public const string AB = "_com#storymap/prefab/wordboardunlocked03.prefab";

        public GameObject Index { get; private set; }
        public TextMeshPro Index_TextMeshPro { get; private set; }
        public GameObject Word01 { get; private set; }
        public TextMeshPro Word01_TextMeshPro { get; private set; }
        public GameObject Word02 { get; private set; }
        public TextMeshPro Word02_TextMeshPro { get; private set; }
        public GameObject Word03 { get; private set; }
        public TextMeshPro Word03_TextMeshPro { get; private set; }
        public GameObject Flower { get; private set; }

        protected WordBoardUnlocked03Widget(Transform transform) : base(transform)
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
            // Found with Transform.Find and ?. so that a prefab without the flower child leaves
            // Flower null instead of failing here.
            Flower = transform.Find("描边小红花")?.gameObject;
        }

        /// <summary>
        /// Words needs at least three entries. The flower is checked again on every call, so a
        /// lesson without a flower hides one left over from an earlier lesson.
        /// </summary>
        public override void InitWord(LessonConfig lessonData)
        {
            Index_TextMeshPro.text = lessonData.LessonType;
            Word01_TextMeshPro.text = lessonData.Words[0];
            Word02_TextMeshPro.text = lessonData.Words[1];
            Word03_TextMeshPro.text = lessonData.Words[2];
            if (Flower != null)
            {
                Flower.SetActive(HasFlower(lessonData.ID));
            }
        }
        
        /// <summary>
        /// Works on prefabs that lack the flower child, since the null check skips the SetActive.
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
