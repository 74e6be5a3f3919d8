/*
 * Mediator that links the bumper-car step's notices to a BumperCarWidget. In debug builds or the
 * editor it also exposes the proxy's physics values as live cheat fields. The widget arrives with
 * the interaction-init notice and is then told to start, check for finish and destroy itself. The
 * proxy is created in RegisterProxies, and the cheat group added on registration is cleared on
 * removal.
 */
using System;
using System.Collections.Generic;
using Babybus.CodingTools;
using PureMVC.Patterns.Mediator;
using static XPI.Cheat;
using static XPI.Sys; 

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class LearnStepBumperCarBlock : BlockMediator
    {
        public const string NAME = "LearnStepBumperCarBlock";
        private BumperCarWidget _bumperCarWidget;
        private LearnStepBumperCarProxy _bumperCarProxy;
        private ICheatGroup _iCheatGroup;

        public LearnStepBumperCarBlock() : base(NAME, null)
        {
        }

        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            _bumperCarProxy = new LearnStepBumperCarProxy();
            return new List<PureMVC.Interfaces.IProxy> {_bumperCarProxy};
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // Returns null because this block registers no commands.
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                "learnstepdisplaycmds_display_panel_finish",
                "learnstepcmds_learn_interaction_init",
                "learnstepcmds_learn_interaction_start",
                "learnstepcmds_learn_step_over",
                "learnstepcmds_skip_learn_step",
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "learnstepdisplaycmds_display_panel_finish":
                    _bumperCarWidget.CheckFinish();
                    break;

                case "learnstepcmds_learn_interaction_init":
                    // This notice must arrive before the finish and start notices, which call the
                    // widget without a null check. Only the step-over and skip cases cope with a
                    // widget that was never set.
                    _bumperCarWidget = (BumperCarWidget) args[0];
                    break;

                case "learnstepcmds_learn_interaction_start":
                    _bumperCarWidget.Start();
                    break;

                case "learnstepcmds_learn_step_over":
                case "learnstepcmds_skip_learn_step":
                    _bumperCarWidget?.DoDestroy();
                    break;

                default:
                    break;
            }
        }

        protected override void OnRegistered()
        {
            if (Info.IsDebugBuild || Info.IsEditor)
            {
                AddCheat();
            }
        }

        private void AddCheat()
        {
            // Without a proxy from RegisterProxies there are no values to bind. No group is
            // created, and OnRemoved then finds _iCheatGroup null.
            if (_bumperCarProxy == null)
            {
                return;
            }

            _iCheatGroup = global::XPI.Cheat.GetGroup("碰碰车数值作弊");
            // Each float field starts from the proxy's current value and writes edits straight
            // back to the proxy. The button calls UpdateCarInfo on the widget, but only if a
            // widget has been set.
            Entry[] entries =
            {
                Entry.FloatField("障碍物给力", _bumperCarProxy.obstaclePower,
                    delegate(float value) { _bumperCarProxy.obstaclePower = value; }),
                Entry.FloatField("自身主动撞反作用力", _bumperCarProxy.normalPower,
                    delegate(float value) { _bumperCarProxy.normalPower = value; }),
                Entry.FloatField("其他碰撞给力", _bumperCarProxy.otherPower,
                    delegate(float value) { _bumperCarProxy.otherPower = value; }),
                Entry.FloatField("拖拽惯性", _bumperCarProxy.inertia,
                    delegate(float value) { _bumperCarProxy.inertia = value; }),
                Entry.FloatField("跟手速度", _bumperCarProxy.followSpeed,
                    delegate(float value) { _bumperCarProxy.followSpeed = value; }),
                Entry.Button("更新参数", delegate { _bumperCarWidget?.UpdateCarInfo(); }),
                
            };
            _iCheatGroup.AddCheats(entries);
        }

        protected override void OnRemoved()
        {
            if (Info.IsDebugBuild || Info.IsEditor)
            {
                // Skips cleanup when AddCheat returned early or never ran.
                if (_iCheatGroup == null)
                {
                    return;
                }

                _iCheatGroup.Clear();
                global::XPI.Cheat.RemoveGroup(_iCheatGroup);
            }
        }
    }
}
