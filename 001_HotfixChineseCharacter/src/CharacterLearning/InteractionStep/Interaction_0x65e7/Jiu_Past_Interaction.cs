/*
 * Widget that holds a camera target point and a UI camera, both found under a parent passed in
 * from outside rather than under its own transform. InitFinder adds no lookups, so FindOutside
 * must be called before PlayCamPoint or UICamera is read.
 */
using ILRuntime.Redstone;
using UnityEngine;
using static ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e7
{
    public class Jiu_Past_Interaction : BaseWidgetWithSObject
    {
        public Transform PlayCamPoint { get; private set; }
        public Camera UICamera { get; private set; }

        protected Jiu_Past_Interaction(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            
        }

        public void FindOutside(Transform outParent)
        {
            // Both names are searched under outParent. The UI camera object must carry a Camera
            // component, or UICamera ends up null.
            PlayCamPoint = BaseView.FindObject("互动镜头", outParent).transform;
            UICamera = BaseView.FindObject("UICamera", outParent).GetComponent<Camera>();

        }
    }
}
