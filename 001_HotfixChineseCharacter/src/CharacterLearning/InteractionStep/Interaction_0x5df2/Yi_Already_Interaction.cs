/*
 * Holds a camera point and a UI camera that FindOutside looks up under a parent supplied by the
 * caller. InitFinder finds nothing itself, so both properties stay null until FindOutside has run.
 */
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5df2;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5df2
{
    public class Yi_Already_Interaction : BaseWidgetWithSObject
    {

        public Transform PlayCameraTrans { get; private set; }
        public Camera UICamera { get; private set; }

        protected Yi_Already_Interaction(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
            PlayCameraTrans = BaseView.FindObject("PlayCameraPoint", outParent).transform;
            UICamera = BaseView.FindObject("UICamera", outParent).GetComponent<Camera>();
        }

    }
}
