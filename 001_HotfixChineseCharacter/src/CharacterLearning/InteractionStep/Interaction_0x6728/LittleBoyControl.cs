/*
 * Controls the boy character. Init instantiates the boy prefab under this widget's transform and
 * copies the animator, renderers and happy effect from the GirlBoyInfo wrapper. Every Play method
 * and the look setters depend on those references, so Init must come first. Play methods set
 * Animator triggers or bools by name. The look setters swap the head material between a cached
 * original and red variants, or set the teeth shader's _Degree value.
 */
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Serialization;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6728
{
    public class LittleBoyControl : BaseWidgetWithSObject
    {
        public string name = "男孩头";
        public Animator BoyAmin { get; private set; }
        public Transform BoyTrans { get; private set; }
        public Material redEyeMat;
        public Material redCheekMat;
        public GameObject HappyEffectObj { get; private set; }
        public GameObject EyesBlingEffect { get; private set; }

        public SkinnedMeshRenderer HeadRenderer { get; private set; }

        public SkinnedMeshRenderer TeethRenderer { get; private set; }

        public GirlBoyInfo info;

        /// <summary>
        /// BoyTrans is set in InitFinder to this widget's own transform, so the prefab becomes its
        /// child.
        /// </summary>
        public void Init()
        {
            var obj = GameObject.Instantiate(AppCore.Res.Load<GameObject>("z_0x6728.seg/prefab/interaction_0x6728_boy.prefab").Result, BoyTrans);
            info = AddWidget<GirlBoyInfo>(obj.transform);
            BoyAmin = info.anim;
            HeadRenderer = info.HeadRenderer;
            HappyEffectObj = info.HappyEffectObj;
            TeethRenderer = info.TeethRenderer;
        }

        private Material _teethMat;

        /// <summary>
        /// Renderer.material gives a per-renderer material instance, which is cached on first use.
        /// _Degree is set to 5 for black teeth and 0 otherwise.
        /// </summary>
        public void SetTeeth(bool isBlack = false)
        {
            if (_teethMat == null)
            {
                _teethMat = TeethRenderer.material;
            }

            _teethMat.SetFloat("_Degree", isBlack ? 5 : 0);
        }

        private Material _headMat;

        /// <summary>
        /// On first use, the head's current material is cached as the original. Passing false
        /// restores it. SetCheek shares the same cache, so red eyes and red cheeks replace each
        /// other rather than combining.
        /// </summary>
        public void SetEye(bool isRed = false)
        {
            if (_headMat == null)
            {
                _headMat = HeadRenderer.material;
            }

            HeadRenderer.material = isRed ? redEyeMat : _headMat;
        }

        public void StopAnim()
        {
            if (null != BoyAmin)
            {
                BoyAmin.speed = 0;
            }
        }

        public void StartAnim()
        {
            BoyAmin.speed = 1;
        }

        public void SetCheek(bool isRed = false)
        {
            if (_headMat == null)
            {
                _headMat = HeadRenderer.material;
            }

            HeadRenderer.material = isRed ? redCheekMat : _headMat;
        }

        public void Hide()
        {
            BoyAmin.gameObject.SetActive(false);
        }

        public void ShowEyesBlingEffect(bool isShow = true)
        {
            EyesBlingEffect.SetActive(isShow);
        }

        public void HideHappyEffect()
        {
            HappyEffectObj.SetActive(false);
            _countDown = null;
        }

        public void PlayEyeIdle()
        {
            BoyAmin.SetTrigger("EyeIdle");
            HappyEffectObj.SetActive(false);
        }

        public void PlayEyeTalk()
        {
            BoyAmin.SetTrigger("EyeTalk");
        }
        
        public void PlayEyeCureIdle()
        {
            BoyAmin.SetTrigger("EyeCureIdle");
        }
        
        public void PlayEyeWink()
        {
            BoyAmin.SetTrigger("EyeWink");
        }
        
        public void PlayToothIdle()
        {
            BoyAmin.SetTrigger("ToothIdle");
            HappyEffectObj.SetActive(false);
        }

        public void PlayToothTalk()
        {
            BoyAmin.SetTrigger("ToothTalk");
        }
        
        public void PlayToothOpenMouth()
        {
            BoyAmin.SetTrigger("ToothOpenMouth");
        }

        public void PlayHeadTalk()
        {
            BoyAmin.SetTrigger("HeadTalk");
        }

        /// <summary>
        /// Clears HeadVertigo first, so the idle transition isn't held in the vertigo state.
        /// </summary>
        public void PlayHeadIdle()
        {
            BoyAmin.SetBool("HeadVertigo", false);
            BoyAmin.SetTrigger("HeadIdle");
        }

        /// <summary>
        /// Resets any pending HeadIdle trigger, so a queued idle can't cut the jump short.
        /// </summary>
        public void PlayHeadJump()
        {
            BoyAmin.SetTrigger("HeadJump");
            BoyAmin.ResetTrigger("HeadIdle");
        }

        public void PlayHeadVertigo()
        {
            BoyAmin.SetBool("HeadVertigo", true);
        }

        public void PlayFeetIdle()
        {
            BoyAmin.SetTrigger("FeetIdle");
        }

        public void PlayFeetTalk()
        {
            BoyAmin.SetTrigger("FeetTalk");
        }

        /// <summary>
        /// Returns 2.1, the number of seconds the happy effect stays visible before HideHappyEffect
        /// runs, so callers can wait for it.
        /// </summary>
        public float PlayHappy()
        {
            BoyAmin.SetTrigger("Happy");
            HappyEffectObj.SetActive(true);
            _countDown = ChineseCharacterUtility.Invoke(RefSObject, HideHappyEffect, 2.1f);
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

        private ITimeHandler _countDown;

        /// <summary>
        /// Cancels a pending happy-effect hide, so it can't run after disposal.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_countDown != null)
            {
                ChineseCharacterUtility.CancelInvoke(_countDown);
                _countDown = null;
            }
        }

        #region UI生成

        protected LittleBoyControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BoyTrans = transform;
        }

        public void FindOutside(Transform outParent)
        {
        }

        #endregion
    }
}
