/*
 * Drives the boy character for the interaction. Init finds the Animator and the teeth renderer,
 * after which the Play methods fire Animator triggers or set bools, and the Set methods swap or
 * adjust materials. StopAnim freezes playback by setting the Animator speed to 0, and StartAnim
 * resumes it at 1. PlayHappy plays a sound, fires "Happy" and schedules HideHappyEffect through a
 * timer that OnDispose cancels.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8db3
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

        public Material redEyeMat;
        public Material redCheekMat;

        private Material _teethMat;
        private Material _headMat;

        public GameObject Prefab { get; private set; }

        public string name = "足";

        protected LittleBoyControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BoyTrans = transform;
        }

        private ITimeHandler _timer;

        public void Init()
        {
            // Must run before any method that uses BoyAmin or TeethRenderer.
            // GetComponentInChildren takes the first Animator found under the boy.
            BoyAmin = transform.GetComponentInChildren<Animator>();
            TeethRenderer = transform
                .Find("汉字新字教学@新男孩1_红衣_NOani_0/牙齿")
                .GetComponent<SkinnedMeshRenderer>();
        }

        public void HideCi()
        {
            // Deactivates an object at a fixed bone path in the rig; renaming any node on that
            // path breaks the lookup.
            transform.Find("汉字新字教学@新男孩1_红衣_NOani_0/pelvis/LHip/LThigh/LCalf/LFoot/LF_middle1/刺群").gameObject
                .SetActive(false);
        }

        public void SetTeeth(bool isBlack = false)
        {
            // Renderer.material returns a per-renderer copy, so the copy is cached once and reused
            // on every call.
            if (_teethMat == null)
            {
                _teethMat = TeethRenderer.material;
            }

            // isBlack sets _Degree to 5, otherwise to 0.
            _teethMat.SetFloat("_Degree", isBlack ? 5 : 0);
        }

        public void SetEye(bool isRed = false)
        {
            // SetEye and SetCheek share _headMat, and the first call of either caches the head's
            // own material. Passing false restores that material, and a red eye and red cheeks
            // cannot show together because each call replaces the whole material.
            if (_headMat == null)
            {
                _headMat = HeadRenderer.material;
            }

            HeadRenderer.material = (isRed ? redEyeMat : _headMat);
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

            HeadRenderer.material = (isRed ? redCheekMat : _headMat);
        }

        public void Hide()
        {
            BoyAmin.gameObject.SetActive(false);
        }

        public void ShowEyesBlingEffect(bool isShow = true)
        {
        }
        
        public void HideHappyEffect()
        {
        }

        public void InitEyeballsFollow()
        {
        }

        public void SetEyeballFollow(bool isFollow)
        {
        }

        public void ResetEyeballs()
        {
        }

        //眨眼
        public void PlayEyeIdle() => BoyAmin.SetTrigger("EyeIdle");

        //说话
        public void PlayEyeTalk() => BoyAmin.SetTrigger("EyeTalk");

        //治疗
        public void PlayEyeCureIdle() => BoyAmin.SetTrigger("EyeCureIdle");

        //眨眼眼皮也动
        public void PlayEyeWink() => BoyAmin.SetTrigger("EyeWink");

        //牙齿待机
        public void PlayToothIdle() => BoyAmin.SetTrigger("ToothIdle");

        //牙齿说话
        public void PlayToothTalk() => BoyAmin.SetTrigger("ToothTalk");

        //牙齿张大嘴巴
        public void PlayToothOpenMouth() => BoyAmin.SetTrigger("ToothOpenMouth");

        //脸说话
        public void PlayHeadTalk() => BoyAmin.SetTrigger("HeadTalk");

        //脸待机
        public void PlayHeadIdle()
        {
            // Clears the bool set by PlayHeadVertigo before triggering idle, so the dizzy state
            // does not persist.
            BoyAmin.SetBool("HeadVertigo", false);
            BoyAmin.SetTrigger("HeadIdle");
        }

        //脸被拔牙时弹走
        public void PlayHeadJump()
        {
            BoyAmin.SetTrigger("HeadJump");
            // Clears any pending HeadIdle trigger so it cannot follow straight after the jump.
            BoyAmin.ResetTrigger("HeadIdle");
        }

        //拔牙眩晕
        public void PlayHeadVertigo() => BoyAmin.SetBool("HeadVertigo", true);

        //脚待机
        public void PlayFeetIdle() => BoyAmin.SetTrigger("FeetIdle");

        //脚说话
        public void PlayFeetTalk() => BoyAmin.SetTrigger("FeetTalk");

        //小男孩开心时动画
        public float PlayHappy()
        {
            Audio.Sound.Play("z_0x8db3.seg/audio/sound/sfxcgxzzu05905.ogg");
            BoyAmin.SetTrigger("Happy");
            // The returned 2.1 s matches the scheduled delay, so callers can wait exactly as long
            // as the happy animation runs.
            _timer = ChineseCharacterUtility.Invoke(RefSObject, HideHappyEffect, 2.1f);
            return 2.1f;
        }
        
        //健康待机
        public void PlayHealthyIdle() => BoyAmin.SetTrigger("HealthyIdle");
        
        //健康说话
        public void PlayHealthyTalk() => BoyAmin.SetTrigger("HealthyTalk");

        protected override void OnDispose()
        {
            base.OnDispose();
            ChineseCharacterUtility.CancelInvoke(_timer);
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
