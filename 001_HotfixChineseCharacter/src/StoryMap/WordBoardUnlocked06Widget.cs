/*
 * Fills an unlocked word board that has a number label and six word slots. InitFinder binds each
 * child object and its TextMeshPro; the properties stay null until it runs. InitWord then writes
 * the lesson's type label and first six words and shows or hides the optional flower. ShowRightUp
 * and HideFlower extend the base behaviour for this layout.
 */
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardUnlocked06Widget : WordBoardBaseWidget
    {
        public const string AB = "_com#storymap/prefab/wordboardunlocked06.prefab";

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
        public GameObject Word06 { get; private set; }
        public TextMeshPro Word06_TextMeshPro { get; private set; }
        public GameObject Flower { get; private set; }
        
        /// <summary>
        /// Words needs at least six entries, or indexing fails; entries after the sixth are
        /// ignored.
        /// </summary>
        public override void InitWord(LessonConfig lessonData)
        {
            Index_TextMeshPro.text = lessonData.LessonType;
            Word01_TextMeshPro.text = lessonData.Words[0];
            Word02_TextMeshPro.text = lessonData.Words[1];
            Word03_TextMeshPro.text = lessonData.Words[2];
            Word04_TextMeshPro.text = lessonData.Words[3];
            Word05_TextMeshPro.text = lessonData.Words[4];
            Word06_TextMeshPro.text = lessonData.Words[5];
            // The flower child is optional on this prefab, so a missing one is skipped instead of
            // failing.
            if (Flower != null)
            {
                Flower.SetActive(HasFlower(lessonData.ID));
            }
        }

        public override void ShowRightUp(bool isVip)
        {
            // The offset is added to the world position before the base runs, so each call moves
            // it again, e.g. two calls shift it 0.64.
            Vip.transform.position += new Vector3(0.32f, 0, 0);
            base.ShowRightUp(isVip);
        }

        public override void HideFlower()
        {
            // Base hiding runs first, then this board's own flower, if present.
            base.HideFlower();
            if (Flower != null)
            {
                Flower.SetActive(false);
            }
        }

        protected WordBoardUnlocked06Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The number label sits under a parent path, unlike the word slots, which are looked
            // up by name alone.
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
            Word06 = BaseView.FindObject("Word06", transform);
            Word06_TextMeshPro = Word06.GetComponent<TextMeshPro>();
            // The null-conditional makes a missing flower child give null instead of throwing.
            Flower = transform.Find("描边小红花")?.gameObject;
        }
    }
}
