/*
 * Wraps a character whose first child carries its Animator. It plays named triggers on it and
 * looks up a hand object whose path is chosen by this object's own name.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6211
{
    public class SpriteController_025 : BaseWidgetWithSObject
    {
        public Animator Anim { get; private set; }
        
        public GameObject HandGo{ get; private set; }
        protected SpriteController_025(Transform transform) : base(transform)
        {
        }

        public void Init()
        {
            
        }
        
        /// <summary>
        /// Clears the Air trigger before setting the requested one, so a still-pending Air trigger
        /// cannot fire alongside the new state.
        /// </summary>
        public void PlayAnimState(string stateName)
        {
            Anim.ResetTrigger("Air");
            Anim.SetTrigger(stateName);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // GetChild(0) requires at least one child under this transform.
            Anim = transform.GetChild(0).GetComponent<Animator>();
            string path = null;
            // Only four names map to a path. For any other name, path stays null, and that null is
            // what FindObject receives.
            switch (transform.name)
            {
                case "毕月乌":
                {
                    path = "汉字新字教学@毕月乌_甜甜圈_NOani_0";
                    break;
                }
                case "天狗":
                {
                    path = "汉字新字教学@汉字_我_泡泡机_NOani_0";
                    break;
                }
                case "立春":
                {
                    path = "汉字新字教学@汉字_我_魔法杖_NOani_0";
                    break;
                }
                case "寒露":
                {
                    path = "汉字新字教学@汉字_我_球_NOani_0";
                    break;
                }
            }
            HandGo = FindObject(path, transform);
        }
        public void FindOutside(Transform outParent)
        {
        }
    }
}
