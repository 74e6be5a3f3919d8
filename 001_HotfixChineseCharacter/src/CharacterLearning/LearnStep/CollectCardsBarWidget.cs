/*
 * A five-slot progress bar for collected cards. Initialize reads every child's Image and greys it
 * out. Each call to UpPresent claims the next slot: it shrinks the given object as it flies to
 * that slot, then hides it and fires the callback. It then highlights the slot, plays a sound and
 * shows the slot's effect for one second. Show and Hide pop the whole bar in and out by scale.
 */
using Babybus.CodingTools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class CollectCardsBarWidget : BaseWidget
    {
        /// <summary>
        /// Starts at -1 because UpPresent increments before indexing, so the first call fills slot
        /// 0.
        /// </summary>
        private int _fillNum = -1;

        /// <summary>
        /// Highest slot index accepted. The sixth and later calls to UpPresent return without doing
        /// anything.
        /// </summary>
        private readonly int _maxFillNum = 4;
        private Image[] _gridImages;

        private Color _highLightColor;
        private Color _normalColor;

        protected override void Initialize()
        {
            _highLightColor = new Color(1f, 0.78f, 0.286f, 1.0f);
            _normalColor = new Color(0.96f, 0.91f, 0.85f, 1.0f);
            // Every direct child is taken as one slot and must carry an Image. Its first child is
            // the slot's effect object.
            var childCount = transform.childCount;
            _gridImages = new Image[childCount];
            for (var i = 0; i < childCount; i++)
            {
                var image = transform.GetChild(i).GetComponent<Image>();
                image.color = _normalColor;
                _gridImages[i] = image;
            }
        }

        public void UpPresent(GameObject moveObj, float delay, System.Action callback)
        {
            _fillNum++;
            if (_fillNum > _maxFillNum)
                return;

            var image = _gridImages[_fillNum];
            var effect = image.transform.GetChild(0).gameObject;
            // Timeline: the fly and shrink start at once, the callback and highlight run after 0.5
            // s, and the effect is hidden 1 s later. Linking to all four objects kills the
            // sequence if any of them is destroyed.
            DOTween.Sequence().AppendCallback(() =>
                {
                    moveObj.transform.DOScale(Vector3.one * 0.1f, 0.2f).SetDelay(delay).SetLink(moveObj);
                    CurveMover.Move(moveObj, image.transform.position, 0.5f);
                })
                .AppendInterval(0.5f).AppendCallback(() =>
                {
                    callback?.Invoke();
                    moveObj.SetActive(false);
                    image.DOColor(_highLightColor, 0.3f).SetLink(image.gameObject);;
                    Audio.Sound.PlayAsync("learnstepcollectcards.seg/audio/sound/sfxxzxue024.ogg", Token);
                    App.Main.EffectManager.ShowHolders(effect.name, effect);
                })
                .AppendInterval(1).AppendCallback(() =>
                {
                    App.Main.EffectManager.HideHolders(effect.name, effect);
                })
                .SetLink(moveObj).SetLink(image.gameObject).SetLink(effect).SetLink(this.gameObject);
        }

        public void Show()
        {
            // The bar is reset to zero scale before activating, so every Show grows from nothing
            // even if a Hide tween was cut short.
            transform.localScale = Vector3.zero;
            gameObject.SetActive(true);
            transform.DOScale(1, 0.3f).SetEase(Ease.OutBack).SetLink(gameObject);
        }

        public void Hide()
        {
            // Deactivation waits for the shrink to finish, so the bar stays active during the 0.3
            // s tween.
            transform.DOScale(0, 0.3f).SetEase(Ease.InBack).OnComplete(() => { gameObject.SetActive(false); })
                .SetLink(gameObject);
        }

        protected CollectCardsBarWidget(Transform transform) : base(transform)
        {
        }
    }
}
