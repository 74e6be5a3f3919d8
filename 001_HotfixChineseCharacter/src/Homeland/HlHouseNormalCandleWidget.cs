/*
 * Kitchen candle that switches between a lit effect and an extinguished effect on each completed
 * click. InitTool finds and shows the lit holder. The first release also finds the extinguish
 * holder and turns off a glow child under the lit effect. _isOpen starts false, so the first
 * release lights the candle and plays its sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Coro = ILRuntime.Redstone.Coro;
using ILRSCoroutine = ILRuntime.Redstone.ILRSCoroutine;
using ITimeHandler = ILRuntime.Redstone.ITimeHandler;
using SGlobal = ILRuntime.Redstone.SGlobal;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseNormalCandleWidget : HlHouseNormalClickToolBaseWidget
    {
        private BoxCollider _boxCollider;
        
        private bool _isOpen;
        private GameObject _lightOnEffect;
        private GameObject _lightOffEffect;
        public override void InitTool()
        {
            base.InitTool();
            _boxCollider = gameObject.GetComponent<BoxCollider>();
            _lightOnEffect = FindObject("蜡烛点亮效果_Holder", transform);
            App.Main.EffectManager.ShowHolders(_lightOnEffect.name, _lightOnEffect);
        }
        
        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }
            base.ClickDown(data);
            _isClicking = true;
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
        }

        protected override void ClickUp(PointerEventData data)
        {
            // A release counts only after a press that passed the interactive check.
            if (!_isClicking)
            {
                return;
            }
            _isClicking = false;
            base.ClickUp(data);
            
            HouseProxy.SendHideTrigger("厨房_蜡烛");
            // Runs once; later releases only toggle the two holders.
            if (_lightOffEffect == null)
            {
                _lightOffEffect = FindObject("蜡烛熄灭效果_Holder", transform);
                App.Main.EffectManager.ShowHolders(_lightOffEffect.name, _lightOffEffect);
                // Hides this glow child a single time, alongside the first lookup of the
                // extinguish holder.
                FindObject("蜡烛点亮效果(Clone)/eff_glow add", _lightOnEffect.transform).SetActive(false);
            }
            // Lit goes to extinguished; unlit goes to lit and plays the lighting sound.
            if (_isOpen)
            {
                _lightOnEffect.SetActive(false);
                _lightOffEffect.SetActive(true);
                _isOpen = false;
            }
            else
            {
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01073.ogg");
                _lightOnEffect.SetActive(true);
                _lightOffEffect.SetActive(false);
                _isOpen = true;
            }
        }

        protected HlHouseNormalCandleWidget(Transform transform) : base(transform)
        {
        }
    }
}
