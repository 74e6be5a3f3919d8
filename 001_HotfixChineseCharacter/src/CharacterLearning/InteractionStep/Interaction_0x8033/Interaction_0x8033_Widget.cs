/*
 * Exposes the main scene objects of this interaction step by looking them up under its root
 * transform by name path.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8033
{
    public class Interaction_0x8033_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        public GameObject Human { get; private set; }
        /// <summary>
        /// 总容器 
        /// </summary>
        public GameObject CleanEar { get; private set; }
        /// <summary>
        /// 透视仪的容器
        /// </summary>
        public GameObject Contain { get; private set; }
        /// <summary>
        /// 镊子
        /// </summary>
        public GameObject Tweezer { get; private set; }
        /// <summary>
        /// 垃圾桶
        /// </summary>
        public GameObject Bin { get; private set; }
        /// <summary>
        /// 垃圾桶里的字
        /// </summary>
        public GameObject BinCharacter { get; private set; }
        /// <summary>
        /// 掉到桌子上的字
        /// </summary>
        public GameObject OutCharacter { get; private set; }

        protected Interaction_0x8033_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Every path is relative to this widget's transform. All lookups except the first fall
            // under the "[清理耳朵]" container, so a renamed or moved child in the scene breaks the
            // matching property.
            Human = BaseView.FindObject("人", transform);
            CleanEar = BaseView.FindObject("[清理耳朵]", transform);
            Contain = BaseView.FindObject("[清理耳朵]/透视仪 (1)/Contain", transform);
            Tweezer = BaseView.FindObject("[清理耳朵]/镊子", transform);
            Bin = BaseView.FindObject("[清理耳朵]/垃圾桶", transform);
            BinCharacter = BaseView.FindObject("[清理耳朵]/垃圾桶/耳字", transform);
            OutCharacter = BaseView.FindObject("[清理耳朵]/拔出耳字", transform);
        }
    }
}
