/*
 * Looks up two scene objects under a caller-supplied parent, the "PlayCameraPoint" transform and
 * the Camera on "UICamera", and exposes them as read-only properties.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e6
{
 
    public class Dan_Dawn_Interaction : BaseWidgetWithSObject
    {
        public Transform CameraTrans  { get; private set; }
        public Camera UICamera  { get; private set; }

        protected Dan_Dawn_Interaction(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
        }
        
        /// <summary>
        /// Call this before reading either property; until then both stay null. It fails if either
        /// named object is not found under outParent.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            CameraTrans = BaseView.FindObject("PlayCameraPoint", outParent).transform;
            UICamera = BaseView.FindObject("UICamera", outParent).GetComponent<Camera>();

        }
    }
}
