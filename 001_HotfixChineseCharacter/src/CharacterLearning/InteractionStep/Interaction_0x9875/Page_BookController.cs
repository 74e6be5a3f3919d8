/*
 * Controls the book opening. It freezes the book clip on its first frame at setup, then Init plays
 * it with the wind effect and, after 3.5 s, hides the effect and disables the Animator.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9875
{
    public partial class Page_BookController : BaseWidgetWithSObject
    {
        public GameObject Effect { get; private set; }
        public GameObject Book { get; private set; }
        public Animator Anim { get; private set; }

        protected override void Initialize()
        {
            base.Initialize();

            // Speed 0 holds the clip on frame 0 until Init sets the speed to 1.
            Anim.Play("书本_汉字-页_吹飞", 0, 0);
            Anim.speed = 0;
        }

        public void Init()
        {
            Book.SetActive(true);
            Effect.SetActive(true);
            Anim.speed = 1;
            ChineseCharacterUtility.Invoke(RefSObject, 3.5f, () =>
            {
                Effect.SetActive(false);
                // Disabling the Animator stops it from driving the book any further.
                Anim.enabled = false;
            });
        }
    }
}
