/*
 * Drives one cell of the word progress bar. InitFinder caches the root Button and Image, plus the
 * _Text, _Bubble, _Bubble/flowerPoint and _Check children found under the cell's transform. The
 * public methods then use those cached references to set the word label, the background and text
 * colors, and to reveal the check mark. Because the methods read the cached fields, InitFinder
 * must run before any of them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class ProgressItemWidget : BaseWidget
    {
        /// <summary>
        /// Asset path that the word-step mediator loads once and instantiates for every word.
        /// </summary>
        public new const string AB = "wordstepprogressbar.seg/prefab/progressitem.prefab";
        public Button Self_Button { get; private set; }
        public Image Self_Image { get; private set; }
        public GameObject Text { get; private set; }
        public TextMeshProUGUI Text_TextMeshProUGUI { get; private set; }
        public GameObject Bubble { get; private set; }
        public Image Bubble_Image { get; private set; }
        public GameObject FlowerPoint { get; private set; }
        public GameObject Check { get; private set; }
        public Image Check_Image { get; private set; }

        protected ProgressItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Self_Button = this.transform.GetComponent<Button>();
            Self_Image = this.transform.GetComponent<Image>();
            Text = FindObject("_Text", transform);
            Text_TextMeshProUGUI = Text.GetComponent<TextMeshProUGUI>();
            Bubble = FindObject("_Bubble", transform);
            Bubble_Image = Bubble.GetComponent<Image>();
            // Found by path through _Bubble, so the bubble must contain a child with this exact
            // name.
            FlowerPoint = FindObject("_Bubble/flowerPoint", transform);
            Check = FindObject("_Check", transform);
            Check_Image = Check.GetComponent<Image>();
        }

        public void Init(string word)
        {
            Text_TextMeshProUGUI.text = word;
        }

        public void SetBgColor(Color color)
        {
            Self_Image.color = color;
        }

        public void SetTextColor(Color color)
        {
            Text_TextMeshProUGUI.color = color;
        }

        /// <summary>
        /// Only activates the mark; nothing in this widget hides it again.
        /// </summary>
        public void ShowCheckIcon()
        {
            Check.SetActive(true);
        }

    }
}
