/*
 * Item widget that holds a scene item's meat, coin and vanish-effect children and switches between
 * showing the meat and showing the coins.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsMengMu0302ItemWidget: HsGameItemBaseWidget
    {
        public Transform  Meat { get; private set; }
        public Transform Coins { get; private set; }
        public GameObject Effect { get; private set; }

        private Vector3 _coinOriPos;
        /// <summary>
        /// Starts true so the first ShowItem drops the meat in; ShowCoin sets it again so the next
        /// ShowItem repeats the drop.
        /// </summary>
        private bool _isShowCoins = true;
        protected HsMengMu0302ItemWidget(Transform transform) : base(transform)
        {

        }

        public void SetItem(Transform item)
        {
            Meat = item.Find("肉");
            Coins = item.Find("铜钱");
            Effect = item.Find("帐篷消失特效").gameObject;
            _coinOriPos = Coins.localPosition;
            // Meat starts hidden and is the node the base class shakes.
            Meat.localScale = Vector3.zero;
            _shakeTran = Meat;
        }

        public override void ShowItem()
        {
            _canClick = false;
            if (_isShowCoins)
            {
                Meat.localScale = Vector3.one;
                // From() drops the meat from world y 2 to its placed height with an overshoot.
                Meat.DOMoveY(2, 0.5f).From().SetEase(Ease.OutBack, 1.2f).
                    SetLink(Meat.gameObject);

                _isShowCoins = false;
            }
            // The coins are reset to their recorded local position and hidden on every show,
            // undoing the flight tween.
            Coins.localPosition = _coinOriPos;
            Coins.localScale = Vector3.zero;
            base.ShowItem();
        }

        public void ShowCoin()
        {
            _isShowCoins = true;
            transform.localScale = Vector3.one;
            App.Main.EffectManager.PlayHolders(Effect.name, Effect);
            Meat.localScale = Vector3.zero;
            Coins.localScale = Vector3.one*1;
        }

        public void PlayEffect()
        {
            App.Main.EffectManager.PlayHolders(Effect.name, Effect);
            Meat.localScale = Vector3.zero;
        }
    }
}
