/*
 * Reveals one settlement word: ShowWord sets its text and state sprite and activates it. It then
 * fades the text, state icon and background to full opacity over 0.3 seconds and pops the scale to
 * 1.1 and back to 1.
 */
using App.Main;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class SettlementWordWidget : BaseWidget
    {
        public Image state;
        public Image selfImage;
        private TMP_Text _text;

        protected SettlementWordWidget(UnityEngine.Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            selfImage = transform.GetComponent<Image>();
            // Needs children named Text and 状态 on this transform; Find returns null otherwise and
            // the GetComponent call then throws.
            _text = transform.Find("Text").GetComponent<TMP_Text>();
            state = transform.Find("状态").GetComponent<Image>();
        }

        public void ShowWord(string word, UnityEngine.Sprite sprite)
        {
            _text.text = word;
            state.sprite = sprite;
            gameObject.SetActive(true);
            _text.DOFade(1, 0.3f).SetLink(_text.gameObject);
            state.DOFade(1, 0.3f).SetLink(state.gameObject);
            selfImage.DOFade(1, 0.3f).SetLink(selfImage.gameObject);
            transform.DOScale(1.1f, 0.2f).SetLink(gameObject).OnComplete(() => { transform.DOScale(1f, 0.1f).SetLink(gameObject); });
        }
    }
}
