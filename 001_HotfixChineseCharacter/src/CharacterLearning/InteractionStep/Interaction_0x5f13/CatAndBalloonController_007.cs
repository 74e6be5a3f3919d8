/*
 * Controls the cat hanging from a balloon. InitFinder locates the balloon, the cat, its animator,
 * its shadow, the burst effect and the two tear effects by hierarchy path. Init grows the root to
 * scale 1.6 over 0.3 s and plays a sound when done; Init must run before Hide, since only Init
 * sets _thisTrans. PlayFall hides the tears, shows the burst, hides the balloon mesh and triggers
 * "Fall". It then drops the cat to world Y 0, grows the shadow in, triggers "Happy" and calls
 * back.
 */
using System;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f13
{
    public class CatAndBalloonController_007 : BaseWidgetWithSObject
    {
        /// <summary>
        /// 猫的动画组件
        /// </summary>
        public Animator Anim { get; private set; }

        /// <summary>
        /// 气球物体
        /// </summary>
        public GameObject Balloon { get; private set; }

        /// <summary>
        /// 猫的位置
        /// </summary>
        public Transform Cat { get; private set; }

        /// <summary>
        /// 气球爆炸特效
        /// </summary>
        public GameObject BoomEffect { get; private set; }

        /// <summary>
        /// 猫的影子
        /// </summary>
        public GameObject Shadow { get; private set; }

        /// <summary>
        /// 猫的眼泪特效
        /// </summary>
        public GameObject[] ScareEffects { get; private set; }

        /// <summary>
        /// Length in seconds of the cat's drop in PlayFall.
        /// </summary>
        public float downTime = 0.7f;

        /// <summary>
        /// Easing for that drop. This class never assigns it.
        /// </summary>
        public Ease easeType;

        protected CatAndBalloonController_007(Transform transform) : base(transform)
        {
        }

        private Transform _thisTrans;

        public void Init()
        {
            _thisTrans = transform;
            // SetLink ties the tween to the GameObject, so DOTween kills the tween when the object
            // is destroyed.
            _thisTrans.DOScale(1.6f, 0.3f).SetEase(Ease.Linear).SetLink(_thisTrans.gameObject).OnComplete(delegate
            {
                Audio.Sound.Play("z_0x5f13.seg/audio/sound/sfxcgxzgong09101.ogg", false);
            });
        }

        public void Hide()
        {
            _thisTrans.gameObject.SetActive(false);
        }

        public void PlayFall(Action callBack)
        {
            // Effects are toggled through EffectManager by object name, not with SetActive.
            foreach (var t in ScareEffects)
            {
                App.Main.EffectManager.HideHolders(t.name, t);
            }

            App.Main.EffectManager.ShowHolders(BoomEffect.name, BoomEffect);

            var skinnedMeshRenderer = BaseView.FindObject("气球/汉字新字教学@气球_NOani_0/气球", transform)
                .GetComponent<SkinnedMeshRenderer>();

            // Only the balloon mesh renderer is switched off. The Balloon object stays active, so
            // the burst effect under it can still play.
            skinnedMeshRenderer.enabled = false;

            Anim.SetTrigger("Fall");
            // Moves the cat in world space to Y 0, wherever it starts.
            Cat.DOMoveY(0, downTime)
                .SetEase(easeType).SetLink(Cat.gameObject).OnComplete(delegate
                {
                    // The shadow starts at zero scale, so it grows in over 0.2 s as the cat lands.
                    Shadow.transform.localScale = Vector3.zero;
                    Shadow.SetActive(true);
                    Shadow.transform.DOScale(1, 0.2f).SetLink(Shadow.gameObject);
                    Anim.SetTrigger("Happy");
                    callBack?.Invoke();
                });
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BoomEffect = BaseView.FindObject("气球/汉字新字教学@气球_NOani_0/气球_1/气球_2/气球_5/气球_9/通用气球爆炸01", transform);
            Shadow = BaseView.FindObject("猫/TrainingShadow", transform);
            Cat = BaseView.FindObject("猫", transform).transform;
            Balloon = BaseView.FindObject("气球", transform);
            Anim = BaseView.FindObject("猫/汉字新字教学@猫_NOani_0", transform)
                .GetComponent<Animator>();
            // One tear effect per eye, left first, then right.
            ScareEffects = new[]
            {
                BaseView.FindObject("猫/汉字新字教学@猫_NOani_0/pelvis/Spine2/Spine3/ribcage/Neck2/head/yan_L/eye_base_L/eye_front_L/左眼泪", transform),
                BaseView.FindObject("猫/汉字新字教学@猫_NOani_0/pelvis/Spine2/Spine3/ribcage/Neck2/head/yan_R/eye_base_L001/eye_front_L001/右眼泪", transform)
            };
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
