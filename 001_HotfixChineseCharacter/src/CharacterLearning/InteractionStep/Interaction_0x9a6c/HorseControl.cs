/*
 * Drives the horse's Animator. Each Play method sets a trigger, and the step variants also start
 * the grass-stain effect and two sounds at the same moment. Show plays a sound and grows the root
 * to full scale. Hide deactivates only the animated model.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9a6c
{
    public class HorseControl : BaseWidgetWithSObject
    {
        public Transform Horse { get; private set; }

        public Animator Anim { get; private set; }

        public GameObject StepEffectObj { get; private set; }

        protected HorseControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Horse = transform;
            // The animator and the stain effect are both found under the same model object, so
            // Hide hides the effect along with the model.
            Anim = BaseView.FindObject("汉字新字教学@马_NOani_0", transform).GetComponent<Animator>();
            StepEffectObj = BaseView.FindObject("汉字新字教学@马_NOani_0/青草渍", transform);
        }

        public void FindOutside(Transform outParent)
        {
        }
        
        public void Show()
        {
            Audio.Sound.Play("z_0x9a6c.seg/audio/sound/sfxcgxzsi01704.ogg", false);
            // OutBack overshoots scale 1 slightly before it settles, over 0.5 s.
            transform.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetLink(gameObject);
        }

        public void Hide()
        {
            Anim.gameObject.SetActive(false);
        }

        public void SetIsDragGrass(bool isDrag)
        {
            // Unlike the triggers, this bool stays set until it is called again with false.
            Anim.SetBool("IsDragGrass", isDrag);
        }

        public void PlayScream()
        {
            Anim.SetTrigger("Scream");
            Audio.Sound.Play("z_0x9a6c.seg/audio/sound/sfxcgxzma01201.ogg", false);
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        public void PlayStep()
        {
            Anim.SetTrigger("Step");
            Audio.Sound.Play("z_0x9a6c.seg/audio/sound/sfxcgxzma01205.ogg", false);
            Audio.Sound.Play("z_0x9a6c.seg/audio/sound/sfxcgxzma01202.ogg", false);
            App.Main.EffectManager.PlayHolders("青草渍", StepEffectObj);
        }

        public void PlayStep1()
        {
            Anim.SetTrigger("Step1");
            App.Main.EffectManager.PlayHolders("青草渍", StepEffectObj);
            Audio.Sound.Play("z_0x9a6c.seg/audio/sound/sfxcgxzma01202.ogg", false);
            Audio.Sound.Play("z_0x9a6c.seg/audio/sound/sfxcgxzma01206.ogg", false);
        }

        public void PlayStep2()
        {
            Anim.SetTrigger("Step2");
            App.Main.EffectManager.PlayHolders("青草渍", StepEffectObj);
            Audio.Sound.Play("z_0x9a6c.seg/audio/sound/sfxcgxzma01202.ogg", false);
            Audio.Sound.Play("z_0x9a6c.seg/audio/sound/sfxcgxzma01207.ogg", false);
        }
    }
}
