/*
 * Shows one character on a TextMeshPro child and can flash it between black and red. Initialize
 * caches that text component and the two colors, so it must run before SetCharacter, Shine or
 * StopShine. SetCharacter writes the text and resets it to black. Shine starts a color sequence on
 * the text, and StopShine kills it and restores black.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class CompareCardItemWidget : BaseWidget
    {
        private TextMeshPro _textTmp;

        private Color _defaultColor;

        private Color _shineColor;

        private string _character;

        public const string AB = "learnstep.seg/prefab/comparecarditem.prefab";
        
        protected override void Initialize()
        {
            base.Initialize();
            _defaultColor = Color.black;
            _shineColor = Color.red;
            // The text is taken from the first child, so the prefab must keep a TextMeshPro there.
            _textTmp = transform.GetChild(0).GetComponent<TextMeshPro>();
        }
    
        public void SetCharacter(string word)
        {
            _character = word;
            _textTmp.text = _character;
            _textTmp.color = _defaultColor;
        }
    
        public void SetPosition(Transform parent)
        {
            transform.SetParent(parent);
            // Resets local position, rotation and scale so the card sits exactly on the parent's
            // origin, whatever transform it had before.
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
            transform.localScale = Vector3.one;
        }

        public void Shine()
        {
            // Timeline: red over 0.3s, hold 0.15s, black over 0.3s, hold 0.15s, red over 0.3s, so
            // 1.2s in total, ending red.
            DOTween.Sequence()
                .Append(_textTmp.DOColor(_shineColor, 0.3f).SetEase(Ease.Linear).SetLink(gameObject))
                .AppendInterval(0.15f)
                .Append(_textTmp.DOColor(_defaultColor, 0.3f).SetEase(Ease.Linear).SetLink(gameObject))
                .AppendInterval(0.15f)
                .Append(_textTmp.DOColor(_shineColor, 0.3f).SetEase(Ease.Linear).SetLink(gameObject))
                .SetTarget(_textTmp)
                .SetLink(gameObject);
        }

        public void StopShine()
        {
            _textTmp.DOKill();
            // A killed tween leaves whatever color it had reached, so black is set again by hand.
            _textTmp.color = _defaultColor;
        }

        protected CompareCardItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

    }
}
