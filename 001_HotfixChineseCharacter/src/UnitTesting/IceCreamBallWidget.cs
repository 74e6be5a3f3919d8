/*
 * Wraps the ice-cream ball prefab whose path is AB. In InitFinder it looks up one drop object,
 * four drop-effect objects and a quick effect among the children of the widget's own transform.
 * Each result is exposed through a property with a private setter.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class IceCreamBallWidget : BaseWidget
    {
        /// <summary>
        /// Asset path of the ball prefab, held as a compile-time constant.
        /// </summary>
        public const string AB = "unittestingicecreammechine.seg/prefab/icecreamball.prefab";
        public GameObject IceCreamDrop { get; private set; }
        public GameObject IceCreamDropEffectBrown { get; private set; }
        public GameObject IceCreamDropEffectWhite { get; private set; }
        public GameObject IceCreamDropEffectPink { get; private set; }
        public GameObject IceCreamDropEffectPurple { get; private set; }
        public GameObject IceCreamQuickEffect { get; private set; }

        public IceCreamBallWidget(Transform transform) : base(transform)
        {
        }

        protected IceCreamBallWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        /// <summary>
        /// Every lookup passes transform as the search root, so the names resolve within this ball
        /// only.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            IceCreamDrop = FindObject("汉字主版本_测试_冰淇淋机_冰淇淋滴落", transform);
            IceCreamDropEffectBrown = FindObject("冰淇淋球棕色特效", transform);
            IceCreamDropEffectWhite = FindObject("冰淇淋球白色特效", transform);
            IceCreamDropEffectPink = FindObject("冰淇淋球粉色特效", transform);
            IceCreamDropEffectPurple = FindObject("冰淇淋球紫色特效", transform);
            IceCreamQuickEffect = FindObject("冰淇淋答对快速展示特效", transform);
        }
    }
}
