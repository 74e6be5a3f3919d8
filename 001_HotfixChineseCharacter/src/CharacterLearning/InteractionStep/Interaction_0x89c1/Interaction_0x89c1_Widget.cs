/*
 * Finds the MeetGirl root and the camera target point under the interaction prefab. On
 * initialisation it attaches a CameraShadowWidget to the live-camera projection object under
 * MeetGirl.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x89c1
{
    // Prefab：Interaction_0x89c1
    public partial class Interaction_0x89c1_Widget : InteractionBaseWidget
    {
        public new const string AB = null;
        public GameObject meetGirl; // 见面游戏
        public GameObject cameraPoint; // 相机移到拍照点

        protected override void Initialize()
        {
            base.Initialize();
            var camShadow = BaseView.FindObject("MeetGirl/[实时相机投影]", transform).transform;
            this.AddWidget<CameraShadowWidget>(camShadow);
        }

        protected Interaction_0x89c1_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            meetGirl = BaseView.FindObject("MeetGirl", transform);
            // The block moves the scene camera to this point at the end of the step.
            cameraPoint = BaseView.FindObject("CameraPoint", transform);
        }
    }
}
