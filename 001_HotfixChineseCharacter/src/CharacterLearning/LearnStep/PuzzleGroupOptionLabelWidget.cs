/*
 * Builds a label that shows one tile per character of a term by cloning the first tile under the
 * widget. The tiles fade in and out alongside the base class's scale tween. The first tile's text
 * can be swapped for a numeral and recoloured, and the tiles' current texts are joined into the
 * key used to look up the label's voice clip.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class PuzzleGroupOptionLabelWidget : PuzzleOptionLabelBaseWidget
    {
        public Image[] _images;
        public TextMeshProUGUI[] _wordTexts;

        /// <summary>
        /// The first child is a template tile, and it is reused as the tile for character 0. For
        /// "大象", the template shows "大" and one clone shows "象". An empty term makes term[0] throw.
        /// </summary>
        public override void Init(string term)
        {
            base.Init(term);
            int len = term.Length;
            _images = new Image[len];
            _wordTexts = new TextMeshProUGUI[len];

            Transform targetTf = transform.GetChild(0);
            var wordText = targetTf.GetChild(0).GetComponent<TextMeshProUGUI>();
            wordText.text = term[0].ToString();
            _wordTexts[0] = wordText;
            _images[0] = targetTf.GetComponent<Image>();

            // The loop starts at 1 because index 0 is the template itself, which is already
            // filled.
            for (int i = 1; i < len; i++)
            {
                // Clones are parented to this widget, not to the template, so they sit beside it
                // as siblings. Each clone copies the template's Image and text child.
                Transform targetTF = Object.Instantiate(targetTf.gameObject, this.transform).transform;
                _images[i] = targetTF.GetComponent<Image>();
                wordText = targetTF.GetChild(0).GetComponent<TextMeshProUGUI>();
                wordText.text = term[i].ToString();
                _wordTexts[i] = wordText;
            }
        }

        /// <summary>
        /// Show and Hide read the arrays that Init fills, so Init must run first. SetLink stops
        /// each fade when its object is destroyed.
        /// </summary>
        public override void Show(float duration = 0.5f)
        {
            base.Show(duration);
            for (int i = 0; i < _images.Length; i++)
            {
                var image = _images[i];
                var text = _wordTexts[i];
                image.DOFade(1, duration).SetLink(image.gameObject);
                text.DOFade(1, duration).SetLink(text.gameObject);
            }
        }

        public override void Hide(float duration = 0.5f)
        {
            base.Hide(duration);
            for (int i = 0; i < _images.Length; i++)
            {
                var image = _images[i];
                var text = _wordTexts[i];
                image.DOFade(0, duration).SetLink(image.gameObject);
                text.DOFade(0, duration).SetLink(text.gameObject);
            }
        }

        /// <summary>
        /// Only 1 to 9 map to a numeral. Any other value returns early and leaves the first
        /// character unchanged.
        /// </summary>
        public void SetNumber(int number)
        {
            string numStr = string.Empty;
            switch (number)
            {
                case 1: numStr = "一"; break;
                case 2: numStr = "两"; break;
                case 3: numStr = "三"; break;
                case 4: numStr = "四"; break;
                case 5: numStr = "五"; break;
                case 6: numStr = "六"; break;
                case 7: numStr = "七"; break;
                case 8: numStr = "八"; break;
                case 9: numStr = "九"; break;
            }

            if (numStr == string.Empty)
            {
                return;
            }

            // Only the first tile changes. Because GetLabelVoiceKey reads the tiles' texts, the
            // voice key changes with it.
            _wordTexts[0].text = numStr;
        }

        public void SetFirstWordColor(Color color)
        {
            _wordTexts[0].color = color;
        }

        /// <summary>
        /// Builds the key from the displayed texts rather than the term passed to Init. A term
        /// "个苹果" after SetNumber(3) gives the key "三苹果".
        /// </summary>
        public override string GetLabelVoiceKey()
        {
            string key = string.Empty;
            for (int i = 0; i < _wordTexts.Length; i++)
            {
                key += _wordTexts[i].text;
            }

            return key;
        }

        protected PuzzleGroupOptionLabelWidget(Transform transform) : base(transform)
        {
        }
    }
}
