/*
 * Wraps a dog model's Animator, taken from the first child, together with a named position found
 * outside the widget.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x72ac
{
    public class QuanDogItem_Widget : BaseWidget
    {
        Animator _anim;

        void Init() {
            _anim = transform.GetChild(0).GetComponent<Animator>();
        }

        /// <summary>
        /// Fires an Animator trigger by name; _anim stays null until FindOutside has run Init.
        /// </summary>
        public void SetAnim(string actName) {
            _anim.SetTrigger(actName);
        }
        
        public Transform GetBonePos { get; private set; }

        protected QuanDogItem_Widget(Transform transform) : base(transform) {

        }

        protected override void InitFinder() {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent) {

        // Init runs only here, after the position lookup under outParent.
        GetBonePos = BaseView.FindObject("GetBoneDogPos", outParent).transform; 

        Init();
    
        }
    }
}
