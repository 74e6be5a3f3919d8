/*
 * Widget that only exposes a camera, found by the name UICamera under a parent supplied from
 * outside.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x76fe
{
    public class Dun_Shield_Interaction : BaseWidgetWithSObject
    {
        public Camera UICamera { get;private set; }
        protected Dun_Shield_Interaction(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
            // UICamera stays null until FindOutside has been called.
            UICamera = BaseView.FindObject("UICamera",outParent).GetComponent<Camera>();
        }
    }
}
