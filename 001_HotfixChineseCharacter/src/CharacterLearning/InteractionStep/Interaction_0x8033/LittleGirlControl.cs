/*
 * Controls the girl character in this step: Animator triggers and speed for her animations,
 * switching her head material between the original and a red-ear material, and scale or rotation
 * tweens for showing and turning her. Init must run before any method that touches GirlAmin or
 * HeadRenderer, because only Init assigns them.
 */
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8033
{
    public class LittleGirlControl : BaseWidgetWithSObject
    {
        public Animator GirlAmin { get; private set; }
        public Transform GirlTrans { get; private set; }
        public Material redEarMat;
        private Material _faceMat;
        public GameObject DisappearEffectObj { get; private set; }

        public SkinnedMeshRenderer HeadRenderer { get; private set; }
        public GameObject HappyEffectObj { get; private set; }
        public GameObject Prefab { get; private set; }

        protected LittleGirlControl(Transform transform) : base(transform)
        {
        }

        public void Init()
        {
            // Depends on hierarchy order: the Animator sits on the first child, and the head
            // renderer is the seventh child (index 6) under it.
            GirlAmin = transform.GetChild(0).GetComponent<Animator>();
            HeadRenderer = GirlAmin.transform.GetChild(6).GetComponent<SkinnedMeshRenderer>();
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            GirlTrans = transform;
            // Only GirlTrans and HappyEffectObj come from the finder; the Animator and renderer
            // are left for Init.
            HappyEffectObj = BaseView.FindObject("汉字新字教学@新患者女红耳朵_NOani_0/通用开心特效", transform);
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void SetEar(bool isRed = false)
        {
            // Caches the head's starting material on the first call, so a later call with false
            // can restore it after the red one was applied.
            if (_faceMat == null)
            {
                _faceMat = HeadRenderer.material;
            }

            if (isRed)
            {
                if (redEarMat == null)
                {
                    // The red material is loaded once, with a permanent release policy; the code
                    // blocks on Result, and later calls reuse the cached field.
                    redEarMat = AppCore.Res.Load<Material>(
                        "z_0x8033.seg/material/新汉字-新字教学-第1课角色-女患者-耳朵.mat",
                        XPI.Res.ReleasePolicy.Permanent).Result;
                }

                HeadRenderer.material = redEarMat;
            }
            else
            {
                HeadRenderer.material = _faceMat;
            }
        }

        public void Show()
        {
            // SetLink ties the tween to the GameObject, so destroying her also stops the scale-in.
            transform.DOScale(1, 0.5f).SetLink(gameObject).SetEase(Ease.OutBack);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }


        public void TurnStraight()
        {
            GirlAmin.transform.DOLocalRotate(new Vector3(0, 180, 0), 0.3f, RotateMode.FastBeyond360).SetLink(GirlAmin.gameObject);
        }

        //隐藏开心特效
        public void HideHappyEffect()
        {
            HappyEffectObj.SetActive(false);
        }

        public void PlayEarIdle()
        {
            GirlAmin.SetTrigger("EarIdle");
        }

        public void PlayEarTalk()
        {
            GirlAmin.SetTrigger("EarTalk");
        }

        public float PlayHappy()
        {
            GirlAmin.SetTrigger("Happy");
            App.Main.EffectManager.PlayHolders("通用开心特效", HappyEffectObj);
            Audio.Sound.Play("z_0x8033.seg/audio/sound/sfxcgxzer01604.ogg");
            // Returns a fixed 3.6 s for callers to wait on, regardless of the clip and animation
            // lengths.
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

        public void StartAnim()
        {
            GirlAmin.speed = 1;
        }

        public void StopAnim()
        {
            // Setting speed to 0 freezes the Animator in its current pose; StartAnim resumes it at
            // normal speed.
            GirlAmin.speed = 0;
        }

        private void OnDisable()
        {
        }
    }
}
