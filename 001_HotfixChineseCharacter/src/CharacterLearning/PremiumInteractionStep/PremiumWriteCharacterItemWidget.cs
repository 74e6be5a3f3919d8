using static Hotfix.AppCore;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
#if UNITY_EDITOR
	[GenCode(false)]
#endif
    public class PremiumWriteCharacterItemWidget : BaseWidget
    {
        public void SetInitWord(string character, string pinyin)
        {
            Text_TextMeshProUGUI.text = character;
            Pinyin_TextMeshProUGUI.text = pinyin;
        }

        public void Show(bool isWrite)
        {
            Line.SetActive(isWrite);
            Bg_Image.enabled = !isWrite;
            if (Bg_Image.enabled)
            {
                Bg_Image.color = Color.white;
            }
            Text.SetActive(!isWrite);
            
            
        }

        public void ChangeBg(bool isSnap = false)
        {
            if (isSnap)
            {
                Bg_Image.DOKill();
                var color = Bg_Image.color;
                color.a = 1;
                Bg_Image.color = color;
            }
            else
            {
                Bg_Image.DOKill();
                Bg_Image.DOFade(1, 0.5f).SetLink(Bg).OnComplete(() =>
                {
                    
                });
            }
        }
        
        
        #region Component

        public GameObject Bg { get; private set; }
        public Image Bg_Image { get; private set; }
        public GameObject Line { get; private set; }
        public GameObject Pinyin { get; private set; }
        public TextMeshProUGUI Pinyin_TextMeshProUGUI { get; private set; }
        public GameObject Text { get; private set; }
        public TextMeshProUGUI Text_TextMeshProUGUI { get; private set; }
        #endregion Component

        #region Life

        protected PremiumWriteCharacterItemWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Bg = FindObject("bg", transform);
            Bg_Image = Bg.GetComponent<Image>();
            Line = FindObject("bg/line", transform);
            Pinyin = FindObject("pinyinBg/拼音tmp", transform);
            Pinyin_TextMeshProUGUI = Pinyin.GetComponent<TextMeshProUGUI>();
            Text = FindObject("Text", transform);
            Text_TextMeshProUGUI = Text.GetComponent<TextMeshProUGUI>();
        }

        #endregion Life
    }
}
