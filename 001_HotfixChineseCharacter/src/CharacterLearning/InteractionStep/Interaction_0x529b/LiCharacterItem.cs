/*
 * Wraps the Animator on a character object. Init must run before any animation call, because it
 * fetches the Animator and stores the force manager. SetAnim works on the nine listed bool
 * parameters: it clears them all and then sets one, so only the chosen one stays on. The two rope
 * methods pass straight through to the stored LiForceManager.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x529b
{
    public class LiCharacterItem : BaseWidgetWithSObject
    {
        public Animator anim;
        private LiForceManager _forceManage;

        protected LiCharacterItem(Transform transform) : base(transform)
        {
        }

        public void Init(LiForceManager forceManage)
        {
            anim = transform.GetComponent<Animator>();
            _forceManage = forceManage;
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void ShowDepressedEF()
        {
        }

        public void ShowSweatEF()
        {
        }

        public void ShowHappyEF()
        {
        }

        public void ShowDragEF(bool isShow)
        {
        }

        /// <summary>
        /// For example, SetAnim("Pull") sets all nine bools to false and then sets Pull to true;
        /// any name outside the reset list is set without ever being cleared here.
        /// </summary>
        public void SetAnim(string actName)
        {
            ResetAllAnim();
            anim.SetBool(actName, true);
        }

        /// <summary>
        /// Uses a trigger rather than a bool, so ResetAllAnim has nothing to clear for Talk.
        /// </summary>
        public void PlayTalk()
        {
            anim.SetTrigger("Talk");
        }

        /// <summary>
        /// Sets Idle directly, without the reset that SetAnim does, so any other bool already set
        /// stays on.
        /// </summary>
        public void PlayIdle()
        {
            anim.SetBool("Idle", true);
        }

        public void ResetAllAnim()
        {
            anim.SetBool("Idle", false);
            anim.SetBool("UseForce", false);
            anim.SetBool("Pull", false);
            anim.SetBool("Walk", false);
            anim.SetBool("WalkBack", false);
            anim.SetBool("Vectory", false);
            anim.SetBool("VectoryFeedBack", false);
            anim.SetBool("Failed", false);
            anim.SetBool("FailedFeedBack", false);
        }

        /// <summary>
        /// SetIsMoveRopeFalse calls SetLeftUFRopeMove, and SetIsMoveRopeTrue calls
        /// ResetLeftUFRopeMove on the manager given to Init.
        /// </summary>
        public void SetIsMoveRopeFalse()
        {
            _forceManage.SetLeftUFRopeMove();
        }
        
        public void SetIsMoveRopeTrue()
        {
            _forceManage.ResetLeftUFRopeMove();
        }
    }
}
