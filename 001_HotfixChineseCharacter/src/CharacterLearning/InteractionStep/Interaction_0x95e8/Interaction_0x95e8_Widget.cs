/*
 * Scene root of this interaction: after the base lookups, InitFinder finds six named objects under
 * its transform and exposes them through properties with private setters. These are a shadow, the
 * door, a disappearing effect, a broken door, the door-making node and a boy.
 */
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x95e8
{
    public class Interaction_0x95e8_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        /// <summary>
        /// 影子
        /// </summary>
        public Transform Shadow { get; private set; }
        /// <summary>
        /// 门
        /// </summary>
        public GameObject DoorObj { get; private set; }
        /// <summary>
        /// 牛消失特效
        /// </summary>
        public GameObject DisapearEffectObj { get; private set; }
        /// <summary>
        /// 破坏门
        /// </summary>
        public GameObject BrokenDoor { get; private set; }
        /// <summary>
        /// 锯门锁
        /// </summary>
        public GameObject MakeDoorObj { get; private set; }

        /// <summary>
        /// 男孩
        /// </summary>
        public GameObject Boy { get; private set; }



        protected Interaction_0x95e8_Widget(Transform transform) : base(transform) { }

        /// <summary>
        /// Each property is set only here, so each one is valid only after InitFinder has run, and
        /// the names must match the scene hierarchy exactly.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Shadow = BaseView.FindObject("影子 (4)", transform).transform;
            DoorObj = BaseView.FindObject("门", transform);
            DisapearEffectObj = BaseView.FindObject("牛消失特效 (1)", transform);
            BrokenDoor = BaseView.FindObject("新字教学-门-坏门", transform);
            MakeDoorObj = BaseView.FindObject("MakeDoor", transform);
            Boy = BaseView.FindObject("男孩 (1)", transform);
        }
    }
}
