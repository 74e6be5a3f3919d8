/*
 * Holds references to scene objects that sit outside this widget's own transform: the UI camera,
 * the walk path's end point and the default water ripple effect. InitFinder looks up nothing
 * extra, so FindOutside must be called with the parent that holds them before these properties are
 * read.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7532
{
    public class First_GameTick : BaseWidgetWithSObject
    {
        public Camera UIcamera { get; private set; }  //UI相机
        public Transform ChickenCoop { get; private set; }   //鸡棚的位置
        public GameObject RippleEffect { get; private set;}  //水波纹特效
        
        protected First_GameTick(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
            UIcamera = BaseView.FindObject("UICamera", outParent).GetComponent<Camera>();
            ChickenCoop = BaseView.FindObject("WalkPart/终点", outParent).transform;
            RippleEffect = BaseView.FindObject("水面默认效果", outParent);
        }
    }
}
