/*
 * Hanging flower lamp that sprays drinks. A completed click sends a hide trigger and calls
 * PullDrink, but only if none of the tea cup, tea pot or lamp pouring flags is set. PullDrink sets
 * the lamp's pouring flag in HouseProxy, plays the sound and animation, and passes the current
 * drink to the callback. After 0.533 s, PlayEffect shows that drink's effect and moves on to the
 * next drink.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary> 花花吊灯控制挂件 </summary>
    public class HlHouseTopFlowerWidget : HlHouseNormalClickToolBaseWidget
    {
        private Animator _animator;
        /// <summary> 倒饮料的回调 </summary>
        private Action<TeaTableDrinkEffectType> _pouringCallback;

        /// <summary> 饮料特效 </summary>
        private TeaTableDrinkEffectType _drinkEffectType;

        private GameObject _poruEffect_Kele;
        private GameObject _poruEffect_Cheng;
        private GameObject _poruEffect_Xuebi;
        
        public override void InitTool()
        {
            base.InitTool();
            // The animator is taken from the first child.
            _animator = transform.GetChild(0).GetComponent<Animator>();
            // The drink cycle starts again at 可乐 on every InitTool.
            _drinkEffectType = TeaTableDrinkEffectType.可乐;
        }

        public void SetTopFlowerPouringCallback(Action<TeaTableDrinkEffectType> pouringCallback)
        {
            _pouringCallback = pouringCallback;
        }

        public void SetNormalState()
        {
            // Makes the lamp clickable again and shows it.
            _isCanClick = true;
            gameObject.SetActive(true);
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
            if (!_isClicking) return;
            _isClicking = false;
            base.ClickUp(data);
            // A click during any pour is dropped; PullDrink sets the lamp's own flag, so this
            // blocks repeat presses.
            if (HouseProxy.IsTeaCupPouring || HouseProxy.IsTeaPotPouring || HouseProxy.IsTopFlowerPouring)
            {
                return;
            }
            
            HouseProxy.SendHideTrigger("客厅_反馈道具_花花吊灯");
            PullDrink();
        }

        /// <summary>
        /// Public, so it can start a pour without going through the click checks.
        /// </summary>
        public void PullDrink()
        {
            HouseProxy.UpdateTopFlowerPouring(true);
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01018.ogg");
            _animator.SetTrigger("喷饮料");
            // The callback gets the drink before PlayEffect advances it, so the callback and the
            // effect match.
            _pouringCallback?.Invoke(_drinkEffectType);
            // The effect plays 0.533 s after the animation trigger.
            ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddTimeout(ILRuntime.Redstone.SGlobal.CurrentScene, PlayEffect, 0.533f);
        }

        private void PlayEffect()
        {
            switch (_drinkEffectType)
            {
                case TeaTableDrinkEffectType.可乐:
                    // Each holder is found and shown once; turning it off then on restarts it on
                    // each pour.
                    if (_poruEffect_Kele == null)
                    {
                        _poruEffect_Kele = FindObject("汉字@花花吊灯_NOani_0/Point002/饮料花_64/饮料花_13/饮料花_9/饮料花_7/饮料花_12/饮料花_8/Bone001/吊灯滋饮料特效_可乐_Holder", transform);
                        App.Main.EffectManager.ShowHolders("吊灯滋饮料特效_可乐_Holder", _poruEffect_Kele);
                    }
                    _poruEffect_Kele.SetActive(false);
                    _poruEffect_Kele.SetActive(true);
                    break;
                case TeaTableDrinkEffectType.橙:
                    if (_poruEffect_Cheng == null)
                    {
                        _poruEffect_Cheng = FindObject("汉字@花花吊灯_NOani_0/Point002/饮料花_64/饮料花_13/饮料花_9/饮料花_7/饮料花_12/饮料花_8/Bone001/吊灯滋饮料特效_橙_Holder", transform);
                        App.Main.EffectManager.ShowHolders("吊灯滋饮料特效_橙_Holder", _poruEffect_Cheng);
                    }
                    _poruEffect_Cheng.SetActive(false);
                    _poruEffect_Cheng.SetActive(true);
                    break;
                // Every value other than 可乐 and 橙 uses the 雪碧 holder.
                default:
                    if (_poruEffect_Xuebi == null)
                    {
                        _poruEffect_Xuebi = FindObject("汉字@花花吊灯_NOani_0/Point002/饮料花_64/饮料花_13/饮料花_9/饮料花_7/饮料花_12/饮料花_8/Bone001/吊灯滋饮料特效_雪碧_Holder", transform);
                        App.Main.EffectManager.ShowHolders("吊灯滋饮料特效_雪碧_Holder", _poruEffect_Xuebi);
                    }
                    _poruEffect_Xuebi.SetActive(false);
                    _poruEffect_Xuebi.SetActive(true);
                    break;
            }

            // Steps the enum's underlying value by one and wraps back to 可乐 on reaching 茶. The
            // cycle therefore covers the values from 可乐 up to just before 茶.
            _drinkEffectType += 1;
            if (_drinkEffectType == TeaTableDrinkEffectType.茶)
            {
                _drinkEffectType = TeaTableDrinkEffectType.可乐;
            }
        }

        private void StopEffect()
        {
            // The null checks skip holders that were never created because that drink never
            // played.
            _poruEffect_Kele?.SetActive(false);
            _poruEffect_Cheng?.SetActive(false);
            _poruEffect_Xuebi?.SetActive(false);
        }

        protected HlHouseTopFlowerWidget(Transform transform) : base(transform)
        {
        }
    }
}
