/*
 * Widget for this interaction's prefab. When its finder runs, it looks up three child objects by
 * name under its own transform and exposes them read-only. They are a camera point, the 站_小游戏
 * holder that the block attaches its game tick to, and the point the camera moves to for play.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7ad9
{
    public class Interaction_0x7ad9_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        #region 寻址
        public GameObject CameraPoint { get; private set; }
        public GameObject Zhan__xiao_you_xi { get; private set; }
        public GameObject PlayCameraPoint { get; private set; }

        protected Interaction_0x7ad9_Widget(Transform transform) : base(transform)
        {

        }
        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            Zhan__xiao_you_xi = BaseView.FindObject("站_小游戏", transform);
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);
        }
        #endregion
    }
}
