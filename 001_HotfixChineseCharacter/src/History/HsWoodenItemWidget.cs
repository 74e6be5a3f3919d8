/*
 * A variant of the answer item that stays in place instead of scaling. Showing plays the effect
 * and enables clicks, hiding clears the text, and a wrong pick rotation-shakes the item before the
 * shared wrong-pick step.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWoodenItemWidget : HsGameItemBaseWidget
    {
        public GameObject ShowEffect => _showEffect;

        protected HsWoodenItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            IsInUILayer = false;
            CurrentTrans = transform;
            // Requires WordText to be found; the text's world position is stored as AnchorsOffest,
            // and the whole item becomes CurrentTrans.
            AnchorsOffest = WordText.transform.position;
        }

        public override void ShowItem()
        {
            if (_showEffect != null)
            {
                App.Main.EffectManager.PlayHolders(_showEffect.name, _showEffect);
            }
            SetCanClick(true);
        }

        public override void Hide()
        {
            SetCanClick(false);
            // Hiding clears the text instead of shrinking, so the item graphic stays on screen.
            WordText.text = "";
        }

        // <summary>
        // 这个方法是迷你平台在某个特殊题型下用到的，不是随便能通用的paly
        // </summary>
        public override void SpecialHide()
        {
            SetCanClick(false);
            WordText.text = "";
        }

        public override void SelectWrong(System.Action callback)
        {
            SetCanClick(false);
            // Rotates for 1 s with strength 40, vibrato 10, randomness 90 and fade-out, then
            // continues with SelectWrongNextStep.
            transform.DOShakeRotation(1, 40, 10, 90, true)
                      .SetLink(gameObject)
                      .OnComplete(() => SelectWrongNextStep(callback));
        }
    }
}
