// Stand-in for DOTween Pro's TextMesh Pro shortcuts (DOTweenTextMeshPro): text and font size tweens (colour and fade come from the Graphic ones).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenTextMeshPro
    {
        /// <summary>Scales the text's transform uniformly.</summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this TMP_Text target, float endValue, float duration) =>
            target.transform.DOScale(endValue, duration).Targeted(target);

        public static TweenerCore<float, float, FloatOptions> DOFontSize(this TMP_Text target, float endValue, float duration) =>
            DOTween.To(() => target.fontSize, x => target.fontSize = x, endValue, duration).Targeted(target);

        /// <summary>Writes endValue out over the duration, replacing the current text from the left; with richTextEnabled a tag is written whole.</summary>
        public static TweenerCore<string, string, StringOptions> DOText(this TMP_Text target, string endValue, float duration, bool richTextEnabled = true)
        {
            var t = DOTween.To(() => target.text, x => target.text = x, endValue, duration).Targeted(target);
            t.plugOptions.richTextEnabled = richTextEnabled;
            return t;
        }
    }
}
