/*
 * A click gesture that runs onDownAction on each press, with IsCanGestureUpdate returning
 * isCanClick so callers can switch handling on or off through that field.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6765
{
    public class LaiComeClickGesture : MonoUpdateGesture
    {
        public bool isCanClick;
        public Action onDownAction;
        protected LaiComeClickGesture(Transform transform) : base(transform)
        {
            
        }

        protected override bool IsCanGestureUpdate() => isCanClick;

        protected override void OnDown()
        {
            onDownAction?.Invoke();
        }
        
    }
}
