/*
 * Reports when a fruit's trigger enters named zones. Init attaches a BoxTriggerWidget and stores
 * the enter and exit callbacks, and OnTriggerEnter picks which one to call by the other collider's
 * name.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5207
{
    public class MoveFruitController_041 : BaseWidget
    {
        private Action _enter;
        private Action _exit;

        protected MoveFruitController_041(Transform trans) : base(trans)
        {
        }

        public void Init(Action enter, Action exit)
        {
            _enter = enter;
            _exit = exit;
            var eventWidget = this.AddWidget<BoxTriggerWidget>(transform);
            eventWidget.Init(OnTriggerEnter, null, null);
        }

        private void OnTriggerEnter(Collider other)
        {
            // A name containing 不可切位置 also contains 可切位置, so such a collider invokes _enter and
            // then _exit.
            if (other.gameObject.name.Contains("可切位置"))
            {
                _enter?.Invoke();
            }

            if (other.gameObject.name.Contains("不可切位置"))
            {
                _exit?.Invoke();
            }
        }
    }
}
