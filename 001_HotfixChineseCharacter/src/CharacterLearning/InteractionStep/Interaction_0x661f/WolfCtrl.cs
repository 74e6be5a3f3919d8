/*
 * Animator wrapper for the wolf character: the methods fire the "talk", "happy" and "idle"
 * triggers, and Init activates the wolf object. The host widget calls Init once the dog has
 * shifted, then plays happy before hiding the wolf again.
 */
using ILRuntime.Redstone;
using UnityEngine;
using static ILRuntime.Redstone.Coro;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x661f
{
    /// <summary>
    /// 奎木狼的控制器
    /// </summary>
    public class WolfCtrl : BaseWidgetWithSObject
    {
        public GameObject HappyEffect { get; private set; }
        public Animator Anim { get; private set; }

        public void PlayTalk()
        {
            // Each call sets an Animator trigger by name, so the controller must define matching
            // "talk", "happy" and "idle" triggers.
            Anim.SetTrigger("talk");
        }

        public void PlayHappy()
        {
            Anim.SetTrigger("happy");
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("idle");
        }

        public void Init()
        {
            // The wolf stays inactive until this is called, which is what makes it appear.
            gameObject.SetActive(true);
        }
        public void ShowHappyEffect()
        {

        }

        protected WolfCtrl(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            // The Animator must be on the same object as this widget's transform.
            Anim = gameObject.GetComponent<Animator>();

        }
        public void FindOutside(Transform outParent)
        {
        }
    }
}
