/*
 * Resolves the objects this interaction needs from its prefab by fixed paths under the widget's
 * transform: two stand-position groups, the camera point and the mini-game root.
 * Interaction_0x9ec4_Block reads them to build the position list, move the camera and attach
 * YellowGameControl.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9ec4
{
    public class Interaction_0x9ec4_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public GameObject StandPos { get; private set; }
        public GameObject StandPos1 { get; private set; }
        public GameObject CameraPoint { get; private set; }

        public GameObject Huang__xiao_you_xi { get; private set; }


        protected Interaction_0x9ec4_Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>初始化界面</summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            StandPos = BaseView.FindObject($"PageItems/新字教学-第11课场景-汉字黄-土块L/StandPos", transform);
            StandPos1 = BaseView.FindObject($"PageItems/新字教学-第11课场景-汉字黄-土块R/StandPos", transform);
            CameraPoint = BaseView.FindObject($"CameraPoint", transform);
            Huang__xiao_you_xi = BaseView.FindObject($"黄_小游戏", transform);
        }
    }
}
