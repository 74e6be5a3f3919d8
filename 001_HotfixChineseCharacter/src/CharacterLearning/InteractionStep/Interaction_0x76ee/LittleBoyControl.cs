/*
 * Drives the boy in the eyedrop step: animation triggers, eyeball tracking through
 * UpdateEyeBallLookAt, happy effects, and the two RedEyeControl widgets that DropEyedropsControl
 * shares. Initialize builds the red eyes. Init finds the head renderer and animator, adds the
 * eyeball widget and loads the red-eye material, and it must run before any animation or eyeball
 * call. Delayed effect calls run on RefSObject and are cancelled on dispose.
 */
using App.Main;
using Babybus.CodingTools;
using Babybus.Evo.Product;
using DG.Tweening;
using UnityEngine;
using static XPI.Aud;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x76ee
{
    public class LittleBoyControl : BaseWidgetWithSObject
    {
        public UpdateEyeBallLookAt updateEyeballs;
        public Material redEyeMat;
        public RedEyeControl[] redEyes;
        
        public Animator BoyAmin { get; private set; }
        public Transform BoyTrans  { get; private set; }
        
        public GameObject HappyEffectObj { get; private set; }
        public GameObject DisappearEffectObj { get; private set; }
        
        public GameObject EyesBlingEffect { get; private set; }
        
        
        public SkinnedMeshRenderer HeadRenderer { get; private set; }
        
        public GameObject Prefab { get; private set; }

        private Material _headMat;
        
        protected override void Initialize()
        {
            base.Initialize();
            
            // The eyes come from children 1 and 3 of the first child.
            // DropEyedropsControl.InitEyedropsTool reads this array, so this must run first.
            redEyes = new RedEyeControl[2];
            var par = transform.GetChild(0);
            redEyes[0] = AddWidget<RedEyeControl>(par.GetChild(1));
            redEyes[0].FindOutside(par);
            redEyes[1] = AddWidget<RedEyeControl>(par.GetChild(3));
            redEyes[1].FindOutside(par);

        }

        public void Init()
        {
            // The same child 1 also hosts redEyes[0].
            HeadRenderer = transform.GetChild(0).GetChild(1).GetComponent<SkinnedMeshRenderer>();
            BoyAmin = transform.GetChild(0).GetComponent<Animator>();
            updateEyeballs = AddWidget<UpdateEyeBallLookAt>(transform);
            redEyeMat = AppCore.Res.Load<Material>( $"{AB}/material/新汉字-新字教学-第1课角色-男患者1-红眼眶.mat", ReleasePolicy.Retained).Result;
        }

        

        public void Show()
        {
            // Scales up to 1 over 0.5 s with an overshoot. The tween is linked to gameObject so it
            // ends with it.
            transform.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetLink(gameObject);
        }

        public void SetEye(bool isRed = false)
        {
        }

        public void Hide()
        {
            BoyAmin.gameObject.SetActive(false);
            // Hides child 1 by zero scale. Show only scales the root, so it does not undo this.
            transform.GetChild(1).localScale = Vector3.zero;
        }
        
        public void HideHappyEffect()
        {
            EffectManager.StopHolders("通用开心特效", HappyEffectObj);
        }

        public void InitEyeballsFollow()
        {
            updateEyeballs.InitFollow();
        }

        /// <summary>
        /// DropEyedropsControl turns following on while the tool is held and off on release or
        /// finish.
        /// </summary>
        public void SetEyeballFollow(bool isFollow)
        {
            updateEyeballs.isUpdate = isFollow;
        }

        public void ResetEyeballs()
        {
            updateEyeballs.ResetEyeball();
        }
        
        public  void PlayEyeIdle()
        {
            BoyAmin.SetTrigger("EyeIdle");
            EffectManager.StopHolders("通用开心特效", HappyEffectObj);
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

        /// <summary>
        /// The effect starts at 0.35 s and stops at 2.1 s. The returned 2.1 lets callers wait out
        /// the whole reaction.
        /// </summary>
        public float PlayHappy()
        {
            BoyAmin.SetTrigger("Happy");
            Audio.Sound.Play($"{AB}/audio/sound/sfxcgxzmu04003.ogg");
            
            ChineseCharacterUtility.Invoke(RefSObject, 0.35f, () =>
            {
                EffectManager.PlayHolders("通用开心特效", HappyEffectObj);
            });
            ChineseCharacterUtility.Invoke(RefSObject, 2.1f, () =>
            {
                HideHappyEffect();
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
            // Cancels pending happy-effect calls so they cannot fire after dispose.
            ChineseCharacterUtility.CancelAllInvoke(RefSObject);
        }

        protected LittleBoyControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            
            BoyTrans = transform;
            HappyEffectObj = BaseView.FindObject("汉字新字教学@新男孩2_蓝衣_NOani_0/通用开心特效", transform);
            
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
