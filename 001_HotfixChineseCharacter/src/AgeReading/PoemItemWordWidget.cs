/*
 * Shows one character and its pinyin in two TextMeshPro texts: the widget's own text and the child
 * named pinyin, both cached in InitFinder. Each setter takes a pair of values and applies the
 * first to the character and the second to the pinyin.
 */
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 选词的小组件
    /// </summary>
    public class PoemItemWordWidget : BaseWidget
    {
        public TextMeshProUGUI Self_TextMeshProUGUI { get; private set; }
        public GameObject Pinyin { get; private set; }
        public TextMeshProUGUI Pinyin_TextMeshProUGUI { get; private set; }


        public const string AB = "agereading.seg/prefab/audioplayview/poemitemword.prefab";


        protected PoemItemWordWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Self_TextMeshProUGUI = transform.GetComponent<TextMeshProUGUI>();
            Pinyin = FindObject("pinyin", transform);
            Pinyin_TextMeshProUGUI = Pinyin.GetComponent<TextMeshProUGUI>();
        }


        public bool IsActive
        {
            get => gameObject.activeSelf;
            set
            {
                // Skips SetActive when the object is already in the requested state.
                if (value == gameObject.activeSelf) return;

                gameObject.SetActive(value);
            }
        }

        public void SetWord(ArPoemWord poemWord)
        {
            Self_TextMeshProUGUI.text = poemWord.word;
            Pinyin_TextMeshProUGUI.text = poemWord.pinyin;
        }

        public void SetEmptyWord()
        {
            // Clears both texts without changing whether the widget is active.
            Self_TextMeshProUGUI.text = "";
            Pinyin_TextMeshProUGUI.text = "";
        }

        public void SetWordSize(float wordSize, float pinyinSize)
        {
            Self_TextMeshProUGUI.fontSize = wordSize;
            Pinyin_TextMeshProUGUI.fontSize = pinyinSize;
        }

        public void SetWordColor(Color wordColor, Color pinyinColor)
        {
            Self_TextMeshProUGUI.color = wordColor;
            Pinyin_TextMeshProUGUI.color = pinyinColor;
        }

        public void SetWordBold(bool isWordBold, bool isPinyinBlod)
        {
            // Each flag picks Bold or Normal, and the assignment replaces any other font style the
            // text had.
            Self_TextMeshProUGUI.fontStyle = isWordBold ? FontStyles.Bold : FontStyles.Normal;
            Pinyin_TextMeshProUGUI.fontStyle = isPinyinBlod ? FontStyles.Bold : FontStyles.Normal;
        }
    }
}
