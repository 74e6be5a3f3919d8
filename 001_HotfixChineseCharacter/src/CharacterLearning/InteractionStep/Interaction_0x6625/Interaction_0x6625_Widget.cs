/*
 * Widget for the interaction prefab; it finds the camera point, the character-effect holder and
 * the mini-game root by child name so the block can use them.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6625
{
    public class Interaction_0x6625_Widget : InteractionBaseWidget
    {
        /// <summary>
        /// Asset bundle name constant; nothing in this widget reads it.
        /// </summary>
        public const string AB = "0x6625.ab";

        public GameObject CameraPoint
        {
            get;
            private set;
        }
        public GameObject Zi_te_xiao
        {
            get;
            private set;
        }
        public GameObject Chun__xiao_you_xi
        {
            get;
            private set;
        }

        protected Interaction_0x6625_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            Zi_te_xiao = BaseView.FindObject("字特效", transform);
            Chun__xiao_you_xi = BaseView.FindObject("春_小游戏", transform);
        }
    }
}
