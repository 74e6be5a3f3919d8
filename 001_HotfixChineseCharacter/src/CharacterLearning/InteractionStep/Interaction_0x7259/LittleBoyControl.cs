/*
 * Controls the boy character: it fires Animator triggers for each pose, tweens him into view, and
 * switches his teeth and cheek appearance through materials and a shader parameter. The happy
 * reaction layers a sound, a delayed particle effect and a second sound. Renderers and the
 * animator are found by child index in InitFinder, so every other method depends on that hierarchy
 * staying fixed. Delayed callbacks are keyed to RefSObject so OnDispose can cancel them.
 */
using Babybus.Evo.SubAppSys;
using DG.Tweening;
using XPI;
using static XPI.Res;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7259
{
    public class LittleBoyControl : BaseWidgetWithSObject
    {
        public Animator BoyAmin { get; private set; }

        public Transform BoyTrans { get; private set; }

        public GameObject HappyEffectObj { get; private set; }
        public GameObject DisappearEffectObj { get; private set; }

        public GameObject EyesBlingEffect { get; private set; }

        public SkinnedMeshRenderer HeadRenderer { get; private set; }

        public SkinnedMeshRenderer TeethRenderer { get; private set; }

        public GameObject Prefab { get; private set; }

        public GameObject HappyEffect { get; private set; }

        public Material redCheekMat;
        protected override void Initialize()
        {
            base.Initialize();
            // The load is synchronous because it reads .Result directly, and it uses the realtime
            // release policy.
            redCheekMat = AppCore.Res.Load<Material>("z_0x7259.seg/material/redmat.mat", ReleasePolicy.RealtimeRelease).Result;


            // Registers the empty OnDisable handler for the GameObject's disable event.
            gameObject.HandleOnDisableEvent(OnDisable);
        }

        public void Show()
        {
            // The scale tweens to 1 over 0.5 seconds with an overshoot ease. SetLink ties the
            // tween to the GameObject, so destroying the object kills the tween.
            transform.DOScale(1f, 0.5f).SetLink(gameObject).SetEase(Ease.OutBack);
        }
        /// <summary>
        /// Holds the teeth renderer's material instance, fetched once by SetTeeth and reused on
        /// later calls.
        /// </summary>
        Material _teethMat;
        /// <summary>
        /// Sets the shader float "_Degree" to 5 when isBlack is true and to 0 otherwise. Reading
        /// Renderer.material gives this renderer its own material instance, so the change does not
        /// reach other objects that share the asset.
        /// </summary>
        public void SetTeeth(bool isBlack = false)
        {
            if (_teethMat == null)
            {
                _teethMat = TeethRenderer.material;
            }

            _teethMat.SetFloat("_Degree", isBlack ? 5 : 0);
        }

        /// <summary>
        /// Setting speed to 0 freezes the current animator pose in place. The null guard lets this
        /// run before InitFinder has found the animator.
        /// </summary>
        public void StopAnim()
        {
            if (null != BoyAmin)
            {
                BoyAmin.speed = 0.0f;
            }
        }

        /// <summary>
        /// Unlike StopAnim, there is no null guard here, so this needs BoyAmin to have been found
        /// already.
        /// </summary>
        public void StartAnim()
        {
            BoyAmin.speed = 1.0f;
        }

        /// <summary>
        /// This is async void, so callers cannot await it; the cheek changes whenever the load
        /// finishes. The IsDisposed check after the await stops a disposed widget from being
        /// touched. The material is assigned only when the load reports IsLoaded.
        /// </summary>
        public async void SetNormalCheek()
        {
            var loadRes = await AppCore.Res.LoadAsync<Material>("z_0x7259.seg/material/goodmat.mat",
                                                             Token, ReleasePolicy.RealtimeRelease);
            if (IsDisposed)
            {
                return;
            }
            if (loadRes.IsLoaded)
            {
                HeadRenderer.material = loadRes.Result;
            }
        }


        public void Hide()
        {
            BoyAmin.gameObject.SetActive(false);
            // Needs a direct child named "影子"; without one, Find returns null and this line
            // throws.
            transform.Find("影子").localScale = Vector3.zero;
        }

        public void PlayToothIdle()
        {
            BoyAmin.SetTrigger("ToothIdle");
        }

        public void PlayToothTalk()
        {
            BoyAmin.SetTrigger("ToothTalk");
        }

        public void PlayToothOpenMouth()
        {
            BoyAmin.SetTrigger("ToothOpenMouth");
        }

        /// <summary>
        /// Fires the "Happy" trigger and a sound right away. After 0.35 seconds the shared happy
        /// effect plays on HappyEffect along with a second sound. Returns the fixed value 2.1
        /// whatever the animation's length.
        /// </summary>
        public float PlayHappy()
        {
            BoyAmin.SetTrigger("Happy");
            Audio.Sound.Play("z_0x7259.seg/audio/sound/sfxcgxzya01509.ogg");
            ChineseCharacterUtility.Invoke(RefSObject, 0.35f, () =>
            {
                App.Main.EffectManager.PlayHolders("通用开心特效", HappyEffect);
                Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty150.ogg");
            });
            return 2.1f;
        }

        public void PlayHealthyIdle()
        {
            BoyAmin.SetTrigger("HealthyIdle");
        }

        public void PlayHealthyTalk()
        {
            BoyAmin.SetTrigger("HealthyTalk");
        }

        private void OnDisable()
        {

        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Cancels any pending delayed call, such as PlayHappy's 0.35-second callback, so it
            // cannot run after disposal.
            ChineseCharacterUtility.CancelAllInvoke(RefSObject);
        }

        protected LittleBoyControl(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            BoyTrans = transform;
            // Uses a fixed layout: child 0 holds the Animator, and that child's children at
            // indices 2 and 4 hold the head and teeth renderers. Reordering these children breaks
            // every method that touches them.
            BoyAmin = transform.GetChild(0).GetComponent<Animator>();

            HeadRenderer = transform.GetChild(0).GetChild(2).GetComponent<SkinnedMeshRenderer>();
            TeethRenderer = transform.GetChild(0).GetChild(4).GetComponent<SkinnedMeshRenderer>();

            HappyEffect = BoyAmin.transform.Find("通用开心特效").gameObject;
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
