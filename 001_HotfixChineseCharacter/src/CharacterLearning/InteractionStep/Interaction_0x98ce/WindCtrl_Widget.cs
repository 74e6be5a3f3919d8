/*
 * Animates one wind creature with idle and talk triggers plus a happy bool. DestroyWind tears it
 * down in two steps: its wind part hides at once, and the whole object is destroyed 1.2 seconds
 * later.
 */
using UnityEngine;
using UnityEngine.UI;
using App.Main;
using Babybus.Evo.DrawMask;
using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98ce
{
    public class WindCtrl_Widget : BaseWidgetWithSObject
    {
        #region 属性对象

        public Animator Anim { get; private set; }

        public GameObject WindPart { get; private set; }

        #endregion

        protected WindCtrl_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // Requires at least two children; the second one is the wind part.
            WindPart = transform.GetChild(1).gameObject;
            Anim = gameObject.GetComponent<Animator>();
        }
        
        public void PlayIdle()
        {
            Anim.SetTrigger("idle");
        }

        public void PlayTalk()
        {
            Anim.SetTrigger("talk");
            // Talking clears the happy bool, which only PlayHappy sets back.
            Anim.SetBool("happy", false);
        }
        public void PlayHappy()
        {
            Anim.SetBool("happy", true);
        }

        public void DestroyWind()
        {
            WindPart.SetActive(false);
            // The delay runs through RefSObject and destroys the whole wind object.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                UnityEngine.Object.Destroy(gameObject);
            }, 1.2f);
        }
        public void FindOutside(Transform outParent)
        {
        }
    }
}
