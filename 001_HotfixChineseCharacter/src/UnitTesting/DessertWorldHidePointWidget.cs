/*
 * Hide-point props for the dessert world. Initialize turns the GameObject name into one of four
 * prop kinds and takes that kind's animator, collider and effect from fixed child indices before
 * the base setup runs. EnterMethod plays a kind-specific sound only while the shared _isPlayOnce
 * flag is set, and clears the flag after playing. It also shows the castle's extra child and
 * effect, then hands a per-kind flag and delay to the base EnterCallBack.
 */
using System;
using App.Main;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Serialization;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class DessertWorldHidePointWidget : HidePointBaseWidget
    {
        /// <summary>
        /// Member names double as GameObject names, because Initialize parses gameObject.name into
        /// this enum.
        /// </summary>
        public enum DessertWorldHidePointType
        {
            小容器,
            咖啡杯,
            奶油蛋糕,
            城堡
        }

        protected DessertWorldHidePointType _type;

        protected override void Initialize()
        {
            // Parsing ignores case and also accepts a numeric string, so an object named "2"
            // becomes 奶油蛋糕. A name matching no member, such as one with a copy suffix, throws
            // ArgumentException.
            _type = (DessertWorldHidePointType)Enum.Parse(typeof(DessertWorldHidePointType), gameObject.name, true);
            switch (_type)
            {
                case DessertWorldHidePointType.城堡:
                    _animator = transform.GetComponent<Animator>();
                    // The castle layout needs at least four children: the collider on child 2,
                    // child 3 shown on entry, and the effect on the second-to-last child.
                    _boxCollider = transform.GetChild(2).GetComponent<BoxCollider>();
                    _effect = transform.GetChild(transform.childCount - 2).gameObject;
                    break;
                case DessertWorldHidePointType.小容器:
                case DessertWorldHidePointType.奶油蛋糕:
                    _animator = transform.GetChild(0).GetComponent<Animator>();
                    _boxCollider = transform.GetChild(1).GetComponent<BoxCollider>();
                    break;
                // The coffee cup assigns no animator here.
                case DessertWorldHidePointType.咖啡杯:
                    _boxCollider = transform.GetChild(1).GetComponent<BoxCollider>();
                    break;
            }

            // Base setup runs last, so it sees the components chosen above.
            base.Initialize();
        }

        public override void EnterMethod()
        {
            switch (_type)
            {
                case DessertWorldHidePointType.城堡:
                    transform.GetChild(3).gameObject.SetActive(true);
                    EffectManager.ShowHolders(_effect.name, _effect);
                    if (_isPlayOnce)
                    {
                        Audio.Sound.Play("unittestingfindrabbitbase.seg/audio/sound/sfxcgcs081.ogg", false);
                        _isPlayOnce = false;
                    }

                    // Only the castle passes true as the first argument. The coffee cup is the one
                    // kind with a zero delay instead of 0.8.
                    EnterCallBack(true, null, 0.8f, true);
                    break;
                case DessertWorldHidePointType.小容器:
                    if (_isPlayOnce)
                    {
                        Audio.Sound.Play("unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs058.ogg", false);
                        _isPlayOnce = false;
                    }

                    EnterCallBack(false, null, 0.8f, true);
                    break;
                case DessertWorldHidePointType.奶油蛋糕:
                    if (_isPlayOnce)
                    {
                        Audio.Sound.Play("unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs069.ogg", false);
                        _isPlayOnce = false;
                    }

                    EnterCallBack(false, null, 0.8f, true);
                    break;
                case DessertWorldHidePointType.咖啡杯:
                    if (_isPlayOnce)
                    {
                        Audio.Sound.Play("unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs069.ogg", false);
                        _isPlayOnce = false;
                    }

                    EnterCallBack(false, null, 0f, true);
                    break;
            }
        }

        protected DessertWorldHidePointWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
