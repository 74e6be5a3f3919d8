/*
 * Plays a sprite character's animations through named Animator triggers. It also picks a scare
 * sound from spriteNum. The wash room widget sets spriteNum from its room number and hands its
 * door controller wrappers that call ScareSprite and PlayIdle.
 */
using UnityEngine;
using UnityEngine.UI;
using App.Main;
using Babybus.Evo.DrawMask;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98ce
{
    public class SpriteCtrl_Widget : BaseWidget
    {
        #region 属性对象

        public Animator Anim { get; private set; }

        public GameObject Shadow { get; private set; }

        #endregion

        #region 其他变量

        /// <summary>
        /// Selects the scare clip. Only values 1 to 4 have a clip.
        /// </summary>
        public int spriteNum = 1;

        #endregion

        protected SpriteCtrl_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Anim = gameObject.GetComponent<Animator>();
            Shadow = FindObject("影子", transform);
        }
        public void ScareSprite()
        {
            PlayScare();
            string audioPath = null;
            // A spriteNum outside 1 to 4, including 0, leaves audioPath null when it reaches the
            // sound player.
            switch(spriteNum)
            {
                case 1:
                    audioPath = "z_0x98ce.seg/audio/sound/sfxcgxzfeng05102.ogg";
                    break;
                case 2:
                    audioPath = "z_0x98ce.seg/audio/sound/sfxcgxzfeng05103.ogg";
                    break;
                case 3:
                    audioPath = "z_0x98ce.seg/audio/sound/sfxcgxzfeng05104.ogg";
                    break;
                case 4:
                    audioPath = "z_0x98ce.seg/audio/sound/sfxcgxzfeng05106.ogg";
                    break;
            }
            Audio.Sound.Play(audioPath, false);
        }

        public void PlayScare()
        {
            // Clears any idle trigger still pending, so it is not consumed right after the scare
            // state is entered. PlayHappy and PlayTalk do the same; PlaySuccess does not.
            Anim.ResetTrigger("idle");
            Anim.SetTrigger("scare");
        }

        public void PlayHappy()
        {
            Anim.ResetTrigger("idle");
            Anim.SetTrigger("happy");
            // Attaches the shared happy effect to this sprite's object.
            App.Main.EffectManager.ShowHolders("通用开心特效01", gameObject);
        }
        public void PlayTalk()
        {
            Anim.ResetTrigger("idle");
            Anim.SetTrigger("talk");
        }
        public void PlaySuccess()
        {
            Anim.SetTrigger("success");
        }
        public void PlayIdle()
        {
            Anim.SetTrigger("idle");
        }

        public void ShowShadow()
        {
            Shadow.SetActive(true);
            // Scales the just-activated shadow from its current scale to 1 over 0.2 seconds.
            Shadow.transform.DOScale(1, 0.2f).SetLink(Shadow.gameObject);
        }
        public void FindOutside(Transform outParent)
        {
        }
    }
}
