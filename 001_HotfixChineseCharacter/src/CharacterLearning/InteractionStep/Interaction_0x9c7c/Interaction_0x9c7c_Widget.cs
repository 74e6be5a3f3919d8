/*
 * Finds the scene objects of this interaction by name and exposes them: the big fish, the
 * little-fish eating setup, the water, a near camera point and an effect parent.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9c7c
{
    public class Interaction_0x9c7c_Widget : InteractionBaseWidget
    {
        public const string AB = default;
        
        public GameObject BigFish { get; private set; }
        public GameObject EatLittleFish { get; private set; }
        public GameObject WaterPlane { get; private set; }
        public Transform NearCameraPont { get; private set; }
        public Transform CharacterEffectParent { get; private set; }


        protected Interaction_0x9c7c_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BigFish = BaseView.FindObject("BigFish",transform);
            EatLittleFish = BaseView.FindObject("EatLittleFish",transform);
            WaterPlane = BaseView.FindObject("Water",transform);
            NearCameraPont = BaseView.FindObject("NearCameraPoint",transform).transform;
            // Searched for under EatLittleFish, not under the root, so EatLittleFish must be found
            // first.
            CharacterEffectParent = BaseView.FindObject("鱼特效池",EatLittleFish.transform).transform;
        }
        
        
    }
}
