/*
 * Drives the role's own Animator and a second Animator found by name under the role's parent.
 * Idle, In and Back fire the same trigger on both so they move together, while Speak animates the
 * role alone.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e0b
{
    public class Xia_Role:BaseWidgetWithSObject
    {
        public Animator RolaAnimator { get; private set; }
        public Animator MachineAnimator { get; private set; }

        protected Xia_Role(Transform transform) : base(transform){}

        protected override void InitFinder()
        {
            base.InitFinder();
            RolaAnimator = gameObject.GetComponent<Animator>();
            FindOutside(transform.parent);
        }

        public void FindOutside(Transform outParent)
        {
            // InitFinder passes the parent transform, so the lookup searches the role's
            // surroundings rather than the role itself. MachineAnimator must be found before any
            // trigger method is used.
            MachineAnimator = BaseView.FindObject("汉字新字教学@男童_汉字-下_伸绳子_dj", outParent).GetComponent<Animator>();
        }

        public void Idle()
        {
            RolaAnimator.SetTrigger("Idle");
            MachineAnimator.SetTrigger("Idle");
        }

        public void In()
        {
            RolaAnimator.SetTrigger("In");
            MachineAnimator.SetTrigger("In");
        }

        public void Back()
        {
            RolaAnimator.SetTrigger("Back");
            MachineAnimator.SetTrigger("Back");
        }

        public void Speak()
        {
            RolaAnimator.SetTrigger("Speak");
        }
    }
}
