/*
 * Runs the toy city hide points, reading the type from the GameObject's name in Initialize and
 * taking each type's Animator and BoxCollider from fixed child indexes. EnterMethod plays a
 * one-time sound for most types and shows or swaps children and effects for some. Each type then
 * calls EnterCallBack with its own arguments. ExitMethod only closes the car again, the one type
 * with a separate animator opened on entry.
 */
using System;
using DG.Tweening;
using UnityEngine;
using static XPI.Aud;
using App.Main;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class ToyCityHidePointWidget : HidePointBaseWidget
    {
        public enum ToyCityHidePointType
        {
            小汽车,
            飞机,
            桥洞,
            礼物盒,
            水桶,
            风车房
        }


        protected ToyCityHidePointType _type;
        /// <summary>
        /// A second Animator, used by 小汽车, on child 2. It is opened on enter and closed on exit,
        /// separately from _animator on child 0.
        /// </summary>
        private Animator _carAnimator;

        protected override void Initialize()
        {
            // Enum.Parse throws if the name is not one of the six members.
            _type = (ToyCityHidePointType)Enum.Parse(typeof(ToyCityHidePointType), this.gameObject.name, true);
            switch (_type)
            {
                case ToyCityHidePointType.小汽车:
                    this._animator = this.transform.GetChild(0).GetComponent<Animator>();
                    this._boxCollider = this.transform.GetChild(1).GetComponent<BoxCollider>();
                    this._carAnimator = this.transform.GetChild(2).GetComponent<Animator>();
                    break;
                case ToyCityHidePointType.飞机:
                case ToyCityHidePointType.礼物盒:
                case ToyCityHidePointType.水桶:
                case ToyCityHidePointType.风车房:
                    // These four types share one layout: the Animator on child 0 and the
                    // BoxCollider on child 1.
                    this._animator = this.transform.GetChild(0).GetComponent<Animator>();
                    this._boxCollider = this.transform.GetChild(1).GetComponent<BoxCollider>();
                    break;
                case ToyCityHidePointType.桥洞:
                    // 桥洞 has only a collider on child 0 and gets no Animator here.
                    this._boxCollider = this.transform.GetChild(0).GetComponent<BoxCollider>();
                    break;
            }
            base.Initialize();
        }

        public override void EnterMethod()
        {
            switch (_type)
            {
                case ToyCityHidePointType.小汽车:
                {
                    // The sound plays only while _isPlayOnce is true. Clearing the flag makes
                    // repeat entries skip it.
                    if (_isPlayOnce)
                    {
                        Audio.Sound.Play(R.Main.UnitTesting.unittestingfindrabbittoycity_seg.audio.sound.sfxcgcs077_ogg, false);
                        _isPlayOnce = false;
                    }
                    _carAnimator.SetBool("Open", true);
                    EnterCallBack(false, null, 0.8f, false);
                    break;
                }
                case ToyCityHidePointType.飞机:
                {
                    if (_isPlayOnce)
                    {
                        Audio.Sound.Play(R.Main.UnitTesting.unittestingfindrabbittoycity_seg.audio.sound.sfxcgcs080_ogg, false);
                        _isPlayOnce = false;
                    }
                    EnterCallBack(false,null, 0.8f);
                    break;
                }
                case ToyCityHidePointType.礼物盒:
                {
                    if (_isPlayOnce)
                    {
                        // Uses the same sound as 小汽车.
                        Audio.Sound.Play(R.Main.UnitTesting.unittestingfindrabbittoycity_seg.audio.sound.sfxcgcs077_ogg, false);
                        _isPlayOnce = false;
                    }
                    EnterCallBack(false,null, 0.8f);
                    break;
                }
                case ToyCityHidePointType.水桶:
                {
                    if (_isPlayOnce)
                    {
                        Audio.Sound.Play(R.Main.UnitTesting.unittestingfindrabbittoycity_seg.audio.sound.sfxcgcs079_ogg, false);
                        _isPlayOnce = false;
                    }
                    // The lambda passed to EnterCallBack activates child 2 and deactivates child
                    // 3, swapping which one is shown.
                    EnterCallBack(false,()=>
                    {
                        transform.GetChild(2).gameObject.SetActive(true);
                        transform.GetChild(3).gameObject.SetActive(false);
                    },  0.8f);
                    break;
                }
                case ToyCityHidePointType.风车房:
                {
                    // Shows child 2's effect and activates child 3 before the sound and the
                    // callback, in the same order as 蘑菇房 in the magic park hide point.
                    _effect = transform.GetChild(2).gameObject;
                    EffectManager.ShowHolders(_effect.name, _effect);
                    this.transform.GetChild(3).gameObject.SetActive(true);
                    if (_isPlayOnce)
                    {
                        Audio.Sound.Play(R.Main.UnitTesting.unittestingfindrabbitbase_seg.audio.sound.sfxcgcs081_ogg, false);
                        _isPlayOnce = false;
                    }
                    EnterCallBack(true, null, 0.8f);
                    break;
                }
                case ToyCityHidePointType.桥洞:
                    // 桥洞 plays no sound and passes 0 where every other type passes 0.8.
                    EnterCallBack(true,null, 0f);
                    break;
            }
        }

        public override void ExitMethod()
        {
            // Only 小汽车 has state to undo; for the other types this does nothing.
            switch (_type)
            {
                case ToyCityHidePointType.小汽车:
                {
                    _carAnimator.SetBool("Open", false);
                    break;
                }
            }
        }
        protected ToyCityHidePointWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder() => base.InitFinder();
    }
}
