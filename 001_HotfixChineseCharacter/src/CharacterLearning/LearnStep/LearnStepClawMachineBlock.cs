/*
 * Routes learn-step notifications to the claw machine widget. The widget arrives with
 * LEARN_INTERACTION_INIT and is kept in _clawMachineWidget. Start, step over and skip notices are
 * forwarded to it, and DISPLAY_PANEL_FINISH tells it the card display has finished. The block
 * registers no proxies or commands of its own.
 */
using System.Collections.Generic;
using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using App.Main;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class LearnStepClawMachineBlock : BlockMediator
    {
        public const string NAME = "LearnStepClawMachineBlock";

        /// <summary>
        /// 关卡页面
        /// </summary>
        private LearnStepClawMachineWidget _clawMachineWidget;

        public LearnStepClawMachineBlock() : base(NAME) { }

        /// <summary>
        /// Returning null means this block adds no proxies; RegisterCommandTypes below does the
        /// same for command types.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                LearnStepDisplayCmds.DISPLAY_PANEL_FINISH,
                LearnStepCmds.LEARN_INTERACTION_INIT,
                LearnStepCmds.LEARN_INTERACTION_START,
                LearnStepCmds.LEARN_STEP_OVER,
                LearnStepCmds.SKIP_LEARN_STEP,
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case LearnStepDisplayCmds.DISPLAY_PANEL_FINISH:
                    {
                        // There is no null check here, so DISPLAY_PANEL_FINISH relies on
                        // LEARN_INTERACTION_INIT having already supplied the widget.
                        _clawMachineWidget.DisplayCardFinish();
                    }
                    break;
                case LearnStepCmds.LEARN_INTERACTION_INIT:
                    {
                        // args[0] must be a LearnStepClawMachineWidget; a later init notice
                        // replaces the stored widget.
                        _clawMachineWidget = (LearnStepClawMachineWidget)args[0];
                    }
                    break;
                case LearnStepCmds.LEARN_INTERACTION_START:
                    {
                        _clawMachineWidget?.Start();
                    }
                    break;
                case LearnStepCmds.LEARN_STEP_OVER:
                // Step over and skip share one path: both call DoDestroy on the widget if one has
                // been set.
                case LearnStepCmds.SKIP_LEARN_STEP:
                    {
                        _clawMachineWidget?.DoDestroy();
                    }
                    break;
            }
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }
}
