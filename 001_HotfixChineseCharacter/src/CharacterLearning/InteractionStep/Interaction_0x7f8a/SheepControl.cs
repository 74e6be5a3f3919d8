/*
 * Drives the sheep model. InitFinder takes the Animator from a named child, uses the widget's own
 * transform as SheepTransform, and finds the decoration effect. Show and Hide are scale tweens,
 * and the Play methods fire Animator triggers. PlayHappy also plays the decoration effect, binds
 * its skinned mesh to the sheep's skeleton, and starts a timed sound sequence. InitSheep must run
 * before TurnToOriginal so the starting rotation has been captured. OnDispose removes every
 * coroutine started on this object.
 */
using System.Collections;
using App.Main;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7f8a
{
    public class SheepControl : BaseWidgetWithSObject
    {
        public Animator SheepAnim { get; private set; }

        public Transform SheepTransform { get; private set; }

        public GameObject DecorateEffectObj { get; private set; }

        public GameObject DisappearEffectObj { get; private set; }

        public Vector3 localRightPos = new Vector3(1.69f, 0.41f, 0);

        /// <summary>
        /// Holds Vector3.zero until InitSheep records the real local rotation, so TurnToOriginal
        /// before InitSheep rotates to (0, 0, 0).
        /// </summary>
        private Vector3 _oriRot;
        
        protected SheepControl(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            SheepAnim = BaseView.FindObject("汉字新字教学@羊_NOani_0", transform).GetComponent<Animator>();
            SheepTransform = transform;
            DecorateEffectObj = BaseView.FindObject("展示特效", transform);
        }

        public void InitSheep()
        {
            _oriRot = SheepTransform.localEulerAngles;
        }
        
        public void Show()
        {
            // Scales the root transform to 1 with an overshoot; SetLink ties the tween's life to
            // this GameObject.
            transform.DOScale(1, 0.5f).SetLink(gameObject).SetEase(Ease.OutBack);
        }
        
        public void TurnStraight()
        {
            // Rotates to local Y -90 over 0.5 s; TurnToOriginal tweens back to the recorded
            // _oriRot.
            SheepTransform.DOLocalRotate(new Vector3(0, -90, 0), 0.5f).SetLink(SheepTransform.gameObject);
        }

        public void TurnToOriginal()
        {
            SheepTransform.DOLocalRotate(_oriRot, 0.5f).SetLink(SheepTransform.gameObject);
        }

        public void Hide()
        {
            // Shrinks only the animated model child to 0 in 0.15 s, leaving the root's scale as it
            // is.
            SheepAnim.transform.DOScale(0, 0.15f).SetLink(SheepAnim.gameObject);
        }

        public void PlayIdel()
        {
            SheepAnim.SetTrigger("Idle");
        }

        public void PlayTalk()
        {
            SheepAnim.SetTrigger("Talk");
        }
        
        public void PlayHappy()
        {
            SheepAnim.SetTrigger("Happy");
            EffectManager.PlayHolders("展示特效", DecorateEffectObj);
            // The effect's skinned mesh sits three levels down under DecorateEffectObj, first
            // child at each level. Its root bone and bone array are taken from the sheep's pelvis
            // and sheep_body renderer so the effect deforms with the sheep's animation.
            DecorateEffectObj.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>().rootBone
                = SheepAnim.transform.Find("pelvis");
            DecorateEffectObj.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>().bones =
                SheepAnim.transform.Find("sheep_body").GetComponent<SkinnedMeshRenderer>().bones;
            ChineseCharacterUtility.StartCor(RefSObject, HappySoundCor());
        }

        /// <summary>
        /// Plays sounds at 0.177 s, 0.657 s (0.177 + 0.48) and 1.657 s (0.657 + 1) after PlayHappy
        /// starts it.
        /// </summary>
        private IEnumerator HappySoundCor()
        {
            yield return Coro.Wait(0.177f);
            Audio.Sound.Play("z_0x7f8a.seg/audio/sound/sfxcgxzyang01106.ogg");
            yield return Coro.Wait(0.48f);
            Audio.Sound.Play("z_0x7f8a.seg/audio/sound/sfxcgxzyang01106.ogg");
            yield return Coro.Wait(1f);
            Audio.Sound.Play("z_0x7f8a.seg/audio/sound/sfxcgxzyang01107.ogg");
        }

        public void PlayFeedback1()
        {
            SheepAnim.SetTrigger("Feedback1");
            Audio.Sound.Play("z_0x7f8a.seg/audio/sound/sfxcgxzyang01105.ogg");
        }

        public void PlayFeedback2()
        {
            SheepAnim.SetTrigger("Feedback2");
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Also stops a HappySoundCor still in progress, since it runs on RefSObject.
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
