/*
 * Resolves this interaction's two camera points and its mini-game root by name, and in Initialize
 * wraps the named projection child in a CameraShadowWidget.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53cc
{
    public class Interaction_0x53cc_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        #region 生成组件

        public GameObject CameraPoint { get; private set; }
        public GameObject Shuang__xiao_you_xi { get; private set; }
        public GameObject PlayCameraPoint { get; private set; }

        #endregion

        protected override void Initialize()
        {
            base.Initialize();
            // The shadow widget is added only after base.Initialize has finished its own setup.
            AddWidget<CameraShadowWidget>(BaseView.FindObject("[实时相机投影]", transform).transform);
        }

        protected Interaction_0x53cc_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("CameraPoint", transform);

            Shuang__xiao_you_xi = BaseView.FindObject("双_小游戏", transform);

            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);
        }
    }
}
