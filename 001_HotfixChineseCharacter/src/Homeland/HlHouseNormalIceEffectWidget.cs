/*
 * An ice block that reacts to exactly one tap each time it is shown. ShowEffect stores a callback,
 * turns clicking on and shows the block. The first accepted press runs the callback once and turns
 * clicking off. HideEffect hides the block and turns on the separate break effect.
 */
using System;
using App;
using static Hotfix.AppCore;
using UnityEngine;
using UnityEngine.EventSystems;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 冰块
    /// </summary>
    public class HlHouseNormalIceEffectWidget : HlHouseNormalClickToolBaseWidget
    {
        private bool _hasInitEffect;

        private GameObject _iceBreakEffect;

        private Action _clickDownCallback;

        public void ShowEffect(Action clickDownCallback)
        {
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01154.ogg", false);
            // One-time setup: effect holders are shown, and the break effect is moved under the
            // block's parent. Without the move, deactivating the block would also hide the break
            // effect.
            if (!_hasInitEffect)
            {
                App.Main.EffectManager.ShowHolders(transform.name, gameObject);
                _iceBreakEffect = BaseView.FindObject("冰块破碎特效_Holder", transform);
                App.Main.EffectManager.ShowHolders(_iceBreakEffect.name, _iceBreakEffect);
                _iceBreakEffect.transform.SetParent(transform.parent);
                _hasInitEffect = true;
            }

            _iceBreakEffect.SetActive(false);
            _clickDownCallback = clickDownCallback;
            SetIsCanClick(true);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Expects ShowEffect to have run at least once, because _iceBreakEffect is assigned there.
        /// </summary>
        public void HideEffect()
        {
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01155.ogg", false);
            SetIsCanClick(false);
            gameObject.SetActive(false);
            _clickDownCallback = null;
            _iceBreakEffect.SetActive(true);
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            _isClicking = true;
            _clickDownCallback?.Invoke();
            // Clearing the callback and disabling clicks make each ShowEffect good for a single
            // tap. The release still ends input because _isClicking stays set.
            _clickDownCallback = null;

            SetIsCanClick(false);
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking) return;
            _isClicking = false;
            base.ClickUp(data);
        }

        protected HlHouseNormalIceEffectWidget(Transform transform) : base(transform)
        {
        }
    }
}
