/*
 * Passes each collision-stay callback on its game object on to the eatEvent subscriber, if there
 * is one.
 */
using ILRuntime.Redstone;
using System;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5305
{
    public class BaoEatAI : BaseWidgetWithSObject
    {
        public Action<object> eatEvent;
        protected override void Initialize()
        {
            base.Initialize();
            // Registered at initialization, so eatEvent receives each collision-stay object
            // unfiltered.
            gameObject.HandleOnCollisionStayEvent(OnCollisionStay);
        }

        public void OnCollisionStay(object obj)
        {
            eatEvent?.Invoke(obj);
        }
        protected BaoEatAI(Transform transform) : base(transform)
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
