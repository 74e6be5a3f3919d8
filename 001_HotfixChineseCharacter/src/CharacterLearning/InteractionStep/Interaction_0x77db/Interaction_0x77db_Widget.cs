/*
 * Page widget for the spear interaction. It caches the CameraPoint object used as the camera
 * target and attaches a CameraShadowWidget to the page item at the bracketed path under PageItems.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77db
{
    public class Interaction_0x77db_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public GameObject CameraPoint { get; private set; }

        protected Interaction_0x77db_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            AddWidget<CameraShadowWidget>(BaseView.FindObject("PageItems/木棍/[矛-实时相机投影]", transform).transform);
        }
    }
}
