/*
 * Looks up the CameraPoint and GameManage children of the interaction root. The block uses
 * GameManage as the parent for its force manager and CameraPoint as the target of its closing
 * camera move. Initialize also attaches a CameraShadowWidget to a named child of GameManage.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x529b
{
    public class Interaction_0x529b_Widget : InteractionBaseWidget
    {
        public GameObject CameraPoint { get; private set; }
        public GameObject GameManage { get; private set; }

        public const string AB = null;

        protected Interaction_0x529b_Widget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            AddWidget<CameraShadowWidget>(BaseView.FindObject("GameManage/[力-实时相机投影] (1)", transform).transform);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            GameManage = BaseView.FindObject("GameManage", transform);
        }
    }
}
