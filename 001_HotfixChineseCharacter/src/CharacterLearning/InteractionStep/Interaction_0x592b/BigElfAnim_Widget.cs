/*
 * Drives an Animator through boolean parameters so that only one named flag is on at a time. Init
 * caches the Animator from the widget's own transform and must run before SetAnim or ResetAllAnim.
 * SetAnim clears all eight known flags through ResetAllAnim and then raises the one requested.
 */
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using static Hotfix.AppCore;
using DG.Tweening.Core;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x592b
{
    public class BigElfAnim_Widget : BaseWidget
    {
        private Animator _anim;
        public void Init()
        {
            _anim = transform.GetComponent<Animator>();
        }
        public void SetAnim(string actName)
        {
            ResetAllAnim();
            // A name outside the eight flags cleared above is still set, but later ResetAllAnim
            // calls never clear it.
            _anim.SetBool(actName,true);
        }

        public void ResetAllAnim()
        {
            _anim.SetBool("Idle",false);
            _anim.SetBool("Speak",false);
            _anim.SetBool("Walk",false);
            _anim.SetBool("Happy",false);
            _anim.SetBool("Scare",false);
            _anim.SetBool("AmazeIdle",false);
            _anim.SetBool("GetBone",false);
            _anim.SetBool("Smash",false);
        }
        protected BigElfAnim_Widget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }  

        public void FindOutside(Transform outParent)
        {

        }
    }
}
