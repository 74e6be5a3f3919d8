/*
 * Pops a box widget in and out with scale tweens. Show activates it and grows it from zero to full
 * size with an overshooting ease, and can also play its effect holders and a sound. Hide either
 * switches it off at once or shrinks it to zero over 0.3 seconds while leaving it active.
 */
using App.Main;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class SpriteBoxWidget : BaseWidget
    {
        public const string AB = "_com#storymap/prefab/spritebox.prefab";

        public void Show(bool isShowEffect)
        {
            // Any running tween is killed first, so a half-finished Hide shrink cannot keep
            // fighting the new grow tween.
            transform.DOKill();
            if (gameObject.activeSelf == false) gameObject.SetActive(true);
            transform.localScale = Vector3.zero;
            transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetLink(gameObject);
            if (isShowEffect == false) return;
            // Reads the holder found in InitFinder, so InitFinder must have run before Show is
            // called with effects on.
            App.Main.EffectManager.PlayHolders(Self_EffectHolder.name, gameObject);
            Audio.Sound.PlayAsync("_com#storymap/audio/sound/sfxcgdt01015.ogg", Token, false);
        }

        public void Hide(bool isImmediately)
        {
            transform.DOKill();
            if (isImmediately)
            {
                gameObject.SetActive(false);
                return;
            }

            // Only the immediate path deactivates the object; here it stays active at scale zero.
            transform.DOScale(Vector3.zero, 0.3f).SetLink(gameObject);
        }

        /// <summary>
        /// self
        /// </summary>
        public App.Main.EffectHolder Self_EffectHolder { get; private set; }


        protected SpriteBoxWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Self_EffectHolder = transform.GetComponent<App.Main.EffectHolder>();
        }
    }
}
