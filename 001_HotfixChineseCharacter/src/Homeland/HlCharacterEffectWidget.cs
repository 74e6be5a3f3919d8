/*
 * Shows a single word on a world-space TextMeshPro and restarts the effect on each call by
 * switching the object off and on again. The material is styled once, on the first ShowEffect
 * call, under the _isInit guard. Later calls only replace the text.
 */
using UnityEngine;
using DG.Tweening;
using static Hotfix.Audio;
using TMPro;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlCharacterEffectWidget : BaseWidget
    {
        private TextMeshPro _textMeshPro;
        private bool _isInit;

        public void ShowEffect(string word)
        {
            // Turning the object off and then on restarts any component that reacts to being
            // enabled, even when the effect is already visible.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
            if (!_isInit)
            {
                // The lookup and styling run once, so later calls reuse the cached _textMeshPro.
                // Reading fontMaterial gives this text its own material instance, so these
                // settings don't reach other texts that share the font.
                _textMeshPro = BaseView.FindObject("Word", transform).GetComponent<TextMeshPro>();
                _textMeshPro.fontMaterial.SetColor(ShaderUtilities.ID_FaceColor, new Color(0.913099f, 0.1274377f, 0.1274377f, 1f));
                _textMeshPro.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, 0.82f);
                _textMeshPro.fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, new Color(255f / 255f, 255f / 255f, 255f / 255f));
                _textMeshPro.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineWidth, 0.4f);

                _isInit = true;
            }
            _textMeshPro.text = word;
        }

        public void HideEffect()
        {
            gameObject.SetActive(false);
        }

        protected HlCharacterEffectWidget(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
