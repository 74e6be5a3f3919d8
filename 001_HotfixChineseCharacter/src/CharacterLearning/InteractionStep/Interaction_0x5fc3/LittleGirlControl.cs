/*
 * Wraps the girl model's Animator. Each Play method sets one animator trigger. StartAnim and
 * StopAnim resume or freeze the animator through its speed, and Hide deactivates the animated
 * object. Init grows the widget root to scale 1.8. PlayHappy also shows a shared effect and a
 * sound, and returns the duration callers should wait.
 */
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5fc3
{
    public class LittleGirlControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Found in InitFinder; every method except Init and HideHappyEffect goes through it.
        /// </summary>
        public Animator GirlAmin { get; private set; }
        public Transform GirlTrans { get; private set; }
        public GameObject DisappearEffectObj { get; private set; }
        public SkinnedMeshRenderer HeadRenderer { get; private set; }
        public GameObject HappyEffectObj { get; private set; }
        public GameObject BandageObj { get; private set; }

        public GameObject Prefab { get; private set; }

        private Material _redMouthMat;
        private Material _redEarMat;
        private Material _faceMat;


        public void Init()
        {
            // Scale reaches 1.8 over 0.5 s after a 0.5 s delay, so it ends 1.0 s after the call.
            // SetLink kills the tween if gameObject is destroyed.
            transform.DOScale(1.8f, 0.5f).SetDelay(0.5f).SetLink(gameObject);
        }
        public void Hide()
        {
            GirlAmin.gameObject.SetActive(false);
        }

        public void HideHappyEffect()
        {
        }

        public float PlayHappy()
        {
            GirlAmin.SetTrigger("Happy");
            App.Main.EffectManager.ShowHolders("通用开心特效", gameObject);
            ChineseCharacterUtility.Invoke(RefSObject, HideHappyEffect, 3.6f);
            Audio.Sound.Play("z_0x5fc3.seg/audio/sound/sfxcgxzxin04103.ogg", false);
            // Matches the 3.6 s delay scheduled above, so a caller waiting on this value resumes
            // when that call fires.
            return 3.6f;
        }

        public void PlayHealthyIdle()
        {
            GirlAmin.SetTrigger("HealthyIdle");
        }

        public void PlayHealthyTalk()
        {
            GirlAmin.SetTrigger("HealthyTalk");
        }

        public void PlayHeartIdle()
        {
            GirlAmin.SetTrigger("HeartIdle");
        }
        public void PlayHeartTalk()
        {
            GirlAmin.SetTrigger("HeartTalk");
        }
        public void StartAnim()
        {
            GirlAmin.speed = 1;
        }
        public void StopAnim()
        {
            // Speed 0 freezes the current pose. SplicingHeartController freezes the girl during
            // the fluoroscopy and restores speed 1 after the heart scaling.
            GirlAmin.speed = 0;
        }

        protected LittleGirlControl(Transform transform)
            : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            GirlAmin = BaseView.FindObject("汉字新字教学@新患者女口起泡_NOani_0", transform).GetComponent<Animator>();
            GirlTrans = transform;
        }
    }
}
