/*
 * Wraps the elephant model. InitFinder finds its Animator, a disappear effect and an EffectHolder
 * deep in the head bones, and the public methods turn, move or hide the model or set animator
 * triggers by name. InitElePhant must run before TurnToOriRot, because it records the rotation
 * that call tweens back to.
 */
using DG.Tweening;
using UnityEngine;
using App.Main;
using ILRuntime.Redstone;
using UnityEngine.Animations;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8c61
{
    public class ElephantControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Local target position used by MoveToRight.
        /// </summary>
        public Vector3 localRightPos = new Vector3(1.38f, 0.77f, -1.18f);

        public Animator ElephantAnim { get; private set; }
        public Transform ElephantTransform { get; private set; }
        public GameObject BreathEffectObj { get; private set; }
        public GameObject DisappearEffectObj { get; private set; }
        public EffectHolder SprayToScrennEffectObj { get; private set; }
        private Vector3 _oriRot;

        protected ElephantControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The Animator lives on the 汉字新字教学@象_NOani_0 child rather than on this widget's own
            // object.
            ElephantAnim = BaseView.FindObject("汉字新字教学@象_NOani_0", transform).GetComponent<Animator>();
            ElephantTransform = transform;
            DisappearEffectObj = BaseView.FindObject("牛消失特效", transform);
            // This path must match the rig's bone hierarchy exactly, or the lookup fails.
            SprayToScrennEffectObj = BaseView.FindObject(
                    "汉字新字教学@象_NOani_0/Tail1/Spine1/Spine2/Spine3/ribcage/Neck1/head/bizibn_01/bizibn_02/bizibn_03/bizibn_04/bizibn_05/bizibn_06/bizibn_07/大象喷水",
                    transform)
                .GetComponent<EffectHolder>();
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void InitElePhant()
        {
            _oriRot = ElephantTransform.eulerAngles;
        }

        /// <summary>
        /// Each turn tween lasts 0.3 s and is linked to this object, so it ends when the object is
        /// destroyed.
        /// </summary>
        public void TurnToRot(Vector3 rot)
        {
            ElephantTransform.DOLocalRotate(rot, 0.3f).SetLink(gameObject);
        }

        public void TurnToOriRot()
        {
            ElephantTransform.DOLocalRotate(_oriRot, 0.3f).SetLink(gameObject);
        }

        public void StopBreathEffect()
        {
        }
        
        /// <summary>
        /// Passes layer 0 (Unity's Default layer) to ChangeLayer before the 0.5 s move.
        /// </summary>
        public void MoveToRight()
        {
            ElephantTransform.ChangeLayer(0);
            ElephantTransform.DOLocalMove(localRightPos, 0.5f).SetLink(gameObject);
        }

        /// <summary>
        /// Turns off the model object and activates the disappear effect in its place.
        /// </summary>
        public void Hide()
        {
            ElephantAnim.gameObject.SetActive(false);
            DisappearEffectObj.SetActive(true);
        }

        public void SprayWaterToScreen()
        {
            SprayToScrennEffectObj.Play();
        }

        /// <summary>
        /// Each Play method only sets the named trigger; the Animator controller decides the
        /// transition.
        /// </summary>
        public void PlaySitIdle()
        {
            ElephantAnim.SetTrigger("SitIdle");
        }

        public void PlaySitTalk()
        {
            ElephantAnim.SetTrigger("SitTalk");
        }

        public void PlayStandUp()
        {
            ElephantAnim.SetTrigger("StandUp");
        }

        public void PlayIdle()
        {
            ElephantAnim.SetTrigger("Idle");
        }

        public void PlaySpray()
        {
            ElephantAnim.SetTrigger("Spray");
        }

        public void PlayHappy()
        {
            ElephantAnim.SetTrigger("Happy");
        }

        public void PlayExplain()
        {
            ElephantAnim.SetTrigger("Explain");
        }
    }
}
