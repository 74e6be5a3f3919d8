/*
 * Drives a boy character whose body animator (child 0) and prop animator (child 1) are kept in
 * step: each request clears every bool on both and sets one. Around those animations it shows or
 * hides glasses-ray effects, a happy effect and a disappear effect. FindOutside must run before
 * OnInit, because OnInit hides DisappearEF and reads the clip lengths. LookToTarget turns the boy
 * toward a grass position, lights the matching ray and returns the clip length so the caller can
 * wait, and a timer clears the ray afterwards. SetShakeHead plays a timed disappointed reaction
 * and then falls back to idle.
 */
using static Hotfix.AppCore;
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x770b
{
    public class KanBoyControl : BaseWidgetWithSObject
    {
        protected KanBoyControl(Transform transform) : base(transform) { }

        private Animator _anim;
        private Animator _toolAnim;
        private bool _isDisappointed;
        /// <summary>
        /// Clip lengths in seconds. The default of 1 applies only until OnInit replaces each one
        /// with the real clip length.
        /// </summary>
        private float _diappointedTime = 1;
        private float _lookLeftUpTime = 1;
        private float _lookLeftDownTime = 1;
        private float _lookRightUpTime = 1;
        private float _lookRightDownTime = 1;

        public GameObject HappyEF { get; private set; }
        public GameObject DisappearEF { get; private set; }
        /// <summary>
        /// One ray effect per grass position. The array index must equal the integer value of
        /// GrassPosType, because LookToTarget passes (int)posType as the index.
        /// </summary>
        public GameObject[] LayRayEFs { get; private set; }

        protected override void InitFinder()
        {
            base.InitFinder();
            HappyEF = BaseView.FindObject(@"汉字新字教学@新男孩2_蓝衣_NOani_0/角色开心", transform);
            LayRayEFs = new GameObject[]
            {
                BaseView.FindObject(@"汉字新字教学@新男孩2_蓝衣_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/眼镜光线特效_树右", transform),
                BaseView.FindObject(@"汉字新字教学@新男孩2_蓝衣_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/眼镜光线特效_树左", transform),
                BaseView.FindObject(@"汉字新字教学@新男孩2_蓝衣_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/眼镜光线特效_草丛01", transform),
                BaseView.FindObject(@"汉字新字教学@新男孩2_蓝衣_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/眼镜光线特效_草丛02", transform),
                BaseView.FindObject(@"汉字新字教学@新男孩2_蓝衣_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/眼镜光线特效_草丛03", transform),
                BaseView.FindObject(@"汉字新字教学@新男孩2_蓝衣_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/眼镜光线特效_草丛04", transform)
            };
        }

        public void FindOutside(Transform outParent)
        {
            DisappearEF = BaseView.FindObject(@"GameManage/牛消失特效 (2)", outParent);
        }

        public void OnInit()
        {
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _toolAnim = transform.GetChild(1).GetComponent<Animator>();
            _diappointedTime = ChineseCharacterUtility.GetAnimatorLength(_anim, "男童_汉字-看_失望");
            _lookLeftUpTime = ChineseCharacterUtility.GetAnimatorLength(_anim, "男童_汉字-看_向左看_1朝上");
            _lookLeftDownTime = ChineseCharacterUtility.GetAnimatorLength(_anim, "男童_汉字-看_向左看_2朝下");
            _lookRightUpTime = ChineseCharacterUtility.GetAnimatorLength(_anim, "男童_汉字-看_向右看_1朝上");
            _lookRightDownTime = ChineseCharacterUtility.GetAnimatorLength(_anim, "男童_汉字-看_向右看_2朝下");
            EffectManager.HideHolders(HappyEF.name, HappyEF);
            DisappearEF.SetActive(false);
            IsShowLayRayEF(false);
        }

        /// <summary>
        /// Hides every ray effect first. When isShow is true, it then plays the sound for the one
        /// at index, shows it and moves it to layer 13. The default index of -1 matches no element,
        /// so calling with false or -1 just hides them all.
        /// </summary>
        private void IsShowLayRayEF(bool isShow, int index = -1)
        {
            for (int i = 0; i < LayRayEFs.Length; i++)
            {
                EffectManager.HideHolders(LayRayEFs[i].name, LayRayEFs[i]);
                if (index == i)
                {
                    if (isShow)
                    {
                        Sound.Play("z_0x770b.seg/audio/sound/sfxcgxzkan15507.ogg");
                        EffectManager.ShowHolders(LayRayEFs[i].name, LayRayEFs[i]);
                        ChineseCharacterUtility.ChangeLayer(LayRayEFs[i].transform, 13);
                    }
                }
            }
        }

        public void ShowBoy()
        {
            SetBoolAnim("Speak");
        }

        public void SetBoyHappy()
        {
            SetBoolAnim("Speak");
            EffectManager.ShowHolders(HappyEF.name, HappyEF);
        }

        /// <summary>
        /// Hides the boy by scaling to zero rather than deactivating, so the object and its pending
        /// timers stay alive while the disappear effect plays in its place.
        /// </summary>
        public void HideBoy()
        {
            DisappearEF.SetActive(true);
            transform.localScale = Vector3.zero;
        }

        public void SetIdle()
        {
            SetBoolAnim("Idle");
        }

        /// <summary>
        /// The callback runs only if no other SetBoolAnim call happened during the clip, because
        /// any other animation clears _isDisappointed. For example, a LookToTarget call in the
        /// middle of the shake skips both the return to idle and the callback.
        /// </summary>
        public void SetShakeHead(TweenCallback callback = null)
        {
            SetBoolAnim("Disappointed");
            // Random.Range with int arguments excludes the upper bound, so this yields 0 or 1 and
            // each sound has an even chance.
            string audioPath = Random.Range(0, 2) == 0 ? "z_0x770b.seg/audio/sound/sfxcgxzkan15502.ogg" : "z_0x770b.seg/audio/sound/sfxcgxzkan15503.ogg";
            Sound.Play(audioPath);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                if (_isDisappointed)
                {
                    SetIdle();
                    callback?.Invoke();
                }
            }, _diappointedTime);
        }

        /// <summary>
        /// The grass the boy is currently looking at. It is told SetNotLook when the boy turns to a
        /// different grass, and it is cleared when the ray timer fires.
        /// </summary>
        KanGrassClickItem _curLookItem = null;
        ILRuntime.Redstone.ITimeHandler _waitToHideRay;
        public float LookToTarget(GrassPosType posType, KanGrassClickItem item)
        {
            if (_curLookItem != item)
            {
                if (_curLookItem != null) { _curLookItem.SetNotLook(); }
                _curLookItem = item;
            }
            // Cancels the ray-hide timer left by an earlier look, so it cannot hide the new ray
            // before this look's own delay ends.
            if (_waitToHideRay != null) ChineseCharacterUtility.CancelInvoke(_waitToHideRay);
            // Falls back to 1 second for any position not handled by the switch below.
            float waitTime = 1;
            IsShowLayRayEF(true, (int)posType);
            switch (posType)
            {
                case GrassPosType.LeftDown:
                    SetBoolAnim("LookLeftDown");
                    waitTime = _lookLeftDownTime;
                    break;
                case GrassPosType.LeftUp:
                    SetBoolAnim("LookLeftUp");
                    waitTime = _lookLeftUpTime;
                    break;
                case GrassPosType.RightDown:
                    SetBoolAnim("LookRightDown");
                    waitTime = _lookRightDownTime;
                    break;
                case GrassPosType.RightUp:
                    SetBoolAnim("LookRightUp");
                    waitTime = _lookRightUpTime;
                    break;
                // LeftDown1 and RightDown1 reuse the LeftDown and RightDown clips. Their rays
                // still differ, because the ray index comes from the enum value, not the clip.
                case GrassPosType.LeftDown1:
                    SetBoolAnim("LookLeftDown");
                    waitTime = _lookLeftDownTime;
                    break;
                case GrassPosType.RightDown1:
                    SetBoolAnim("LookRightDown");
                    waitTime = _lookRightDownTime;
                    break;
            }
            _waitToHideRay = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                IsShowLayRayEF(false);
                _curLookItem = null;
            }, waitTime);
            // Returns the clip length so the caller can wait for the look to finish. The ray and
            // _curLookItem are cleared after the same delay.
            return waitTime;
        }

        /// <summary>
        /// Clears all nine bools on both animators before setting the requested one, so only one
        /// state is requested at a time. _isDisappointed ends up true only for "Disappointed".
        /// </summary>
        public void SetBoolAnim(string animName)
        {
            ResetAnim();
            _anim.SetBool(animName, true);
            _toolAnim.SetBool(animName, true);
            _isDisappointed = false;
            if (animName == "Disappointed")
            {
                _isDisappointed = true;
            }
        }

        /// <summary>
        /// Any bool parameter not reset here keeps its previous value when SetBoolAnim turns on a
        /// new one.
        /// </summary>
        public void ResetAnim()
        {
            _anim.SetBool("Speak", false);
            _anim.SetBool("LookLeftUp", false);
            _anim.SetBool("LookLeftDown", false);
            _anim.SetBool("LookRightUp", false);
            _anim.SetBool("LookRightDown", false);
            _anim.SetBool("Disappointed", false);
            _anim.SetBool("Idle", false);
            _anim.SetBool("Walk", false);
            _anim.SetBool("Happy", false);

            _toolAnim.SetBool("Speak", false);
            _toolAnim.SetBool("LookLeftUp", false);
            _toolAnim.SetBool("LookLeftDown", false);
            _toolAnim.SetBool("LookRightUp", false);
            _toolAnim.SetBool("LookRightDown", false);
            _toolAnim.SetBool("Disappointed", false);
            _toolAnim.SetBool("Idle", false);
            _toolAnim.SetBool("Walk", false);
            _toolAnim.SetBool("Happy", false);
        }
    }
}
