/*
 * Sets up one character cell in a horizontal progress row. InitFinder resolves the text label, the
 * bubble with its flower point and the dividing line under the widget's own transform. Init then
 * writes the character, shows or hides the divider and places the cell, and IsShowBubble toggles
 * the bubble afterwards.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class PremiumCharacterProgressItemWidget : BaseWidget
    {
        /// <summary>
        /// 预制体
        /// </summary>
        public const string AB = "characterlearningpremiummanager.seg/prefab/premiumcharacterprogressitem.prefab";
        public GameObject Text { get; private set; }
        public TextMeshProUGUI Text_TextMeshProUGUI { get; private set; }
        public GameObject Bubble { get; private set; }
        public Image Bubble_Image { get; private set; }
        public GameObject FlowerPoint { get; private set; }
        public GameObject PartingLine { get; private set; }
        public Image PartingLine_Image { get; private set; }

        /// <summary>
        /// The transform passed in is the root that InitFinder searches, so its children must
        /// include _Text, _Bubble, _Bubble/flowerPoint and 字分割线.
        /// </summary>
        protected PremiumCharacterProgressItemWidget(Transform transform)
            : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            Text = BaseView.FindObject("_Text", transform);
            Text_TextMeshProUGUI = Text.GetComponent<TextMeshProUGUI>();
            Bubble = BaseView.FindObject("_Bubble", transform);
            Bubble_Image = Bubble.GetComponent<Image>();
            FlowerPoint = BaseView.FindObject("_Bubble/flowerPoint", transform);
            PartingLine = BaseView.FindObject("字分割线", transform);
            PartingLine_Image = PartingLine.GetComponent<Image>();
        }

        #region 接口

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="character"></param>
        /// <param name="x"></param>
        /// <param name="isShowLine"></param>
        public void Init(string character,float x, bool isShowLine)
        {
            Text_TextMeshProUGUI.text = character;
            PartingLine.SetActive(isShowLine);

            // Only the x coordinate comes from the caller and y is forced to 0, so all cells share
            // one line of their parent and x alone spaces them. Init reads fields set by
            // InitFinder, so it must run after that lookup.
            var rectTransform = transform.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(x,0);
        }

        /// <summary>
        /// 当前细胞是否显示泡泡
        /// </summary>
        /// <param name="isShow"></param>
        public void IsShowBubble(bool isShow)
        {
            Bubble.SetActive(isShow);
        }

        #endregion
    }

}
