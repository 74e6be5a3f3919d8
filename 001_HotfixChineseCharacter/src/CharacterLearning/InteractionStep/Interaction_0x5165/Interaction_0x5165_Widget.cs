/*
 * Looks up three named child objects under the widget's transform after the base finder runs: a
 * camera point, a play camera point that the block moves the camera to, and the object the block
 * parents its mini-game tick under.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5165
{
    public class Interaction_0x5165_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public GameObject CameraPoint { get; private set; }

        public GameObject PlayCameraPoint { get; private set; }

        public GameObject Ru__xiao_you_xi { get; private set; }

        protected Interaction_0x5165_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);
            Ru__xiao_you_xi = BaseView.FindObject("[入_小游戏]", transform);
        }
    }
}
