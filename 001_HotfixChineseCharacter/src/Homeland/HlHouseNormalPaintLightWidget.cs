/*
 * A clickable lamp that splashes paint on each tap. Every release shows the effect for the current
 * PaintEffectType, triggers the animation, and tells sprites to react. After 1.8 seconds it hides
 * that effect and steps on to the next colour. Effect holders are found and preloaded lazily, then
 * cached per type in _paintEffectDic. The collider is off for the whole cycle, so taps cannot
 * overlap.
 */
using System.Collections.Generic;
using System.Data.Common;
using App.Main;
using UnityEngine;
using UnityEngine.EventSystems;
using ILRuntime.Redstone;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseNormalPaintLightWidget : HlHouseNormalClickToolBaseWidget
    {
        private Animator _animator;
        private PaintEffectType _paintEffectType;
        private BoxCollider _boxCollider;
        /// <summary>
        /// Caches one effect holder per paint type once it has been used.
        /// </summary>
        private Dictionary<PaintEffectType, GameObject> _paintEffectDic;
        private GameObject _lightEffect;

        public override void InitTool()
        {
            base.InitTool();
            _animator = BaseView.FindObject("汉字@路灯_公园_NOani_0", transform).GetComponent<Animator>();
            _boxCollider = gameObject.GetComponent<BoxCollider>();
            // The colour cycle always starts from 蓝 after InitTool.
            _paintEffectType = PaintEffectType.蓝;
            _paintEffectDic = new Dictionary<PaintEffectType, GameObject>();
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            _isClicking = true;
            // 播放音效 
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking)
            {
                return;
            }
            _isClicking = false;
            base.ClickUp(data);
            // Turning the collider off blocks new taps until the timeout below turns it back on.
            // The shown effect and the current type therefore cannot change in the middle of a
            // cycle.
            _boxCollider.enabled = false;
            ShowEffect();
            _animator.SetTrigger("泼油漆");
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01159.ogg", false);
            // The current colour goes out with the notification before the timeout moves the type
            // on, so listeners get the colour that is being shown.
            AppCore.Facade.SendNotification("hlhousespritecmds_set_sprite_to_paint", _paintEffectType, 0.370f);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                // The effect for the colour just shown is hidden before the type changes, because
                // the dictionary key is read from _paintEffectType.
                _paintEffectDic[_paintEffectType].SetActive(false);
                if (_paintEffectType == PaintEffectType.紫)
                {
                    _paintEffectType = PaintEffectType.蓝;
                }
                else
                {
                    // The type moves to the next enum value by adding one. At 紫 it wraps back to
                    // 蓝, so the cycle has no end.
                    _paintEffectType = _paintEffectType + 1;
                }

                _boxCollider.enabled = true;
            }, 1.8f);
        }


        private void ShowEffect()
        {
            // The first use of each type finds its holder and preloads it. Later uses only
            // activate the cached object.
            if (!_paintEffectDic.ContainsKey(_paintEffectType))
            {
                _paintEffectDic.Add(_paintEffectType, GetTargetEffectObj(_paintEffectType));
                // 特效预加载
                EffectManager.ShowHolders(_paintEffectDic[_paintEffectType].name,
                    _paintEffectDic[_paintEffectType]);
            }

            _paintEffectDic[_paintEffectType].SetActive(true);
        }

        private GameObject GetTargetEffectObj(PaintEffectType effectType)
        {
            switch (effectType)
            {
                case PaintEffectType.蓝:
                    return BaseView.FindObject("汉字@路灯_公园_NOani_0/藤曼灯_1/藤曼灯_2/藤曼灯_3/藤曼灯_4/藤曼灯_5/藤曼灯_6/藤曼灯_7/藤曼灯_8/藤曼灯_9/藤曼灯_10/藤曼灯_11/TX_油漆挂点/路灯变色特效_蓝_Holder", transform);
                case PaintEffectType.绿:
                    return BaseView.FindObject("汉字@路灯_公园_NOani_0/藤曼灯_1/藤曼灯_2/藤曼灯_3/藤曼灯_4/藤曼灯_5/藤曼灯_6/藤曼灯_7/藤曼灯_8/藤曼灯_9/藤曼灯_10/藤曼灯_11/TX_油漆挂点/路灯变色特效_绿_Holder", transform);
                case PaintEffectType.桔红:
                    return BaseView.FindObject("汉字@路灯_公园_NOani_0/藤曼灯_1/藤曼灯_2/藤曼灯_3/藤曼灯_4/藤曼灯_5/藤曼灯_6/藤曼灯_7/藤曼灯_8/藤曼灯_9/藤曼灯_10/藤曼灯_11/TX_油漆挂点/路灯变色特效_桔红_Holder", transform);
                case PaintEffectType.紫:
                // 紫 shares a path with default, so any value without its own case also gets the 紫
                // holder.
                default:
                    return BaseView.FindObject("汉字@路灯_公园_NOani_0/藤曼灯_1/藤曼灯_2/藤曼灯_3/藤曼灯_4/藤曼灯_5/藤曼灯_6/藤曼灯_7/藤曼灯_8/藤曼灯_9/藤曼灯_10/藤曼灯_11/TX_油漆挂点/路灯变色特效_紫_Holder", transform);
            }
        }

        protected HlHouseNormalPaintLightWidget(Transform transform) : base(transform)
        {
        }
    }
}
