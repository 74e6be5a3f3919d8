// Stand-in for DOTween's sprite and audio shortcuts (DOTweenModuleSprite/DOTweenModuleAudio): colour, fade and volume tweens.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleSprite
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            DOTween.To(() => target.color, x => target.color = x, endValue, duration).Targeted(target);

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            var t = DOTween.To(() => target.color, x => target.color = x, new Color(0f, 0f, 0f, endValue), duration).Targeted(target);
            t.plugOptions.alphaOnly = true;
            return t;
        }
    }

    public static class DOTweenModuleAudio
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this AudioSource target, float endValue, float duration) =>
            DOTween.To(() => target.volume, x => target.volume = x, endValue < 0f ? 0f : endValue > 1f ? 1f : endValue, duration).Targeted(target);
    }
}
