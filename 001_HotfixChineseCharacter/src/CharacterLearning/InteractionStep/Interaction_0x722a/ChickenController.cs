/*
 * Wraps the chicken character's Animator, which InitFinder finds by name under the root. Init
 * grows the chicken to full scale over 0.3s and enables the animator. StopAnim freezes it and
 * StartAnim resumes it and fires the "Happy" trigger. SetDis hides the whole object.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x722a
{
    public class ChickenController : BaseWidgetWithSObject
    {
        private Transform _thisTrans;

        public GameObject DisEffect { get; private set; }

        public Animator Anim { get; private set; }

        public Animator BoyAmin { get; private set; }
        public Transform BoyTrans { get; private set; }
        public GameObject HappyEffectObj { get; private set; }
        public GameObject DisappearEffectObj { get; private set; }

        public GameObject EyesBlingEffect { get; private set; }
        public SkinnedMeshRenderer HeadRenderer { get; private set; }
        public SkinnedMeshRenderer TeethRenderer { get; private set; }
        public GameObject Prefab { get; private set; }

        protected ChickenController(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Anim = BaseView.FindObject("汉字新字教学@公鸡_NOani_0", transform).GetComponent<Animator>();
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void StopAnim()
        {
            // Speed 0 holds the current frame without disabling the Animator, so StartAnim resumes
            // from the same state.
            Anim.speed = 0f;
        }

        public void SetDis()
        {
            gameObject.SetActive(false);
        }

        public void StartAnim()
        {
            Anim.speed = 1f;
            // Speed is restored before the trigger, so a chicken that StopAnim froze plays the
            // "Happy" transition.
            Anim.SetTrigger("Happy");
        }

        public void Init()
        {
            _thisTrans = transform;
            // Tweens uniform scale from whatever it currently is up to 1.
            _thisTrans.DOScale(1f, 0.3f).SetLink(gameObject);
            Anim.enabled = true;
        }
    }
}
