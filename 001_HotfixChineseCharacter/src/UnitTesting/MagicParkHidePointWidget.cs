/*
 * Runs a magic park hide point whose behaviour is chosen by its GameObject's name, which
 * Initialize parses into MagicParkHidePointType. Initialize picks the Animator and the BoxCollider
 * child for that type before calling base.Initialize. EnterMethod later plays a one-time sound.
 * For 蘑菇房 it also shows an extra child and an effect. Each type then calls EnterCallBack with its
 * own arguments.
 */
using System;
using DG.Tweening;
using UnityEngine;
using static XPI.Aud;
using App.Main;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class MagicParkHidePointWidget : HidePointBaseWidget
    {
        public enum MagicParkHidePointType
        {
            蘑菇房,
            蘑菇
        }

        protected MagicParkHidePointType _type;

        protected override void Initialize()
        {
            // Enum.Parse throws if the object's name matches no member, so each hide point object
            // must be named exactly after one of the two members.
            _type = (MagicParkHidePointType)Enum.Parse(typeof(MagicParkHidePointType), this.gameObject.name, true);
            switch (_type)
            {
                case MagicParkHidePointType.蘑菇房:
                    this._animator = this.transform.GetComponent<Animator>();
                    // The collider sits on child 2 for 蘑菇房 and on child 4 for 蘑菇. GetChild throws
                    // if the hierarchy has fewer children.
                    this._boxCollider = this.transform.GetChild(2).GetComponent<BoxCollider>();
                    break;
                case MagicParkHidePointType.蘑菇:
                    this._animator = this.transform.GetComponent<Animator>();
                    this._boxCollider = this.transform.GetChild(4).GetComponent<BoxCollider>();
                    break;
            }
            base.Initialize();
        }

        public override void EnterMethod()
        {
            switch (_type)
            {
                case MagicParkHidePointType.蘑菇房:
                    // The sound plays only while _isPlayOnce is true. Clearing the flag makes
                    // later entries skip straight to the visuals.
                    if (_isPlayOnce)
                    {
                        Audio.Sound.Play(R.Main.UnitTesting.unittestingfindrabbitbase_seg.audio.sound.sfxcgcs081_ogg, false);
                        _isPlayOnce = false;
                    }

                    this.transform.GetChild(3).gameObject.SetActive(true);
                    _effect = transform.GetChild(4).gameObject;
                    EffectManager.ShowHolders(_effect.name, _effect);
                    EnterCallBack(true, null, 0.8f);
                    break;
                case MagicParkHidePointType.蘑菇:
                    if (_isPlayOnce)
                    {
                        Audio.Sound.Play(R.Main.UnitTesting.unittestingfindrabbitmagicpark_seg.audio.sound.sfxcgcs085_ogg, false);
                        _isPlayOnce = false;
                    }
                    EnterCallBack(false, null, 1f);

                    break;
            }
        }

        protected MagicParkHidePointWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder() => base.InitFinder();
    }
}
