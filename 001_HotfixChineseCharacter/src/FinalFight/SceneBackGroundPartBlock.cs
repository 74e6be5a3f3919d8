/*
 * Forwards background notices to a SceneBackGroundPartWidget. INIT_SCENE_BACK_GROUND must arrive
 * first, because every other case uses _backGroundPart and that field is assigned only in Init.
 * The widget is filled from the current level data held by FinalFightDataProxy. The timed and
 * untimed position effects are shown and hidden through separate notices, and an enemy death
 * resets the whole background.
 */
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.FinalFight
{
    public class SceneBackGroundPartBlock : BlockMediator
    {
        public const string NAME = "SceneBackGroundPartBlock";

        private FinalFightDataProxy _dataProxy;

        private SceneBackGroundPartWidget _backGroundPart;

        public SceneBackGroundPartBlock() : base(NAME, null) {}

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
            List<string> notice = new List<string>();
            notice.Add(SceneBackGroundPartCmds.INIT_SCENE_BACK_GROUND);
            notice.Add(SceneBackGroundPartCmds.DOWN_TURTLE_SHELL);
            notice.Add(FinalFightCmds.FINAL_FIGHT_ENEMY_DIE_CALL_BACK);
            notice.Add(SceneBackGroundPartCmds.SHOW_POS_EFFECT);
            notice.Add(SceneBackGroundPartCmds.SHOW_POS_EFFECT_WITHOUT_TIME_LIMIT);
            notice.Add(SceneBackGroundPartCmds.HIDE_POS_EFFECT_WITHOUT_TIME_LIMIT);
            return notice;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case SceneBackGroundPartCmds.INIT_SCENE_BACK_GROUND:
                    // args[0] must be the background root Transform; anything else becomes null
                    // under the "as" cast.
                    Init(args[0] as Transform);
                    break;
                case SceneBackGroundPartCmds.DOWN_TURTLE_SHELL:
                    _backGroundPart.DownTurtleShell();
                    break;
                case FinalFightCmds.FINAL_FIGHT_ENEMY_DIE_CALL_BACK:
                    // An enemy death returns every background element to its start state.
                    _backGroundPart.ResetAll();
                    break;
                case SceneBackGroundPartCmds.SHOW_POS_EFFECT:
                {
                    // This is an unboxing cast, so args[0] must be a boxed float; a boxed double
                    // or int throws InvalidCastException.
                    float hideTime = (float) args[0];
                    _backGroundPart.ShowPosEffect(hideTime);
                    break;
                }
                case SceneBackGroundPartCmds.SHOW_POS_EFFECT_WITHOUT_TIME_LIMIT:
                    // Shows the effect with no timeout. It stays until
                    // HIDE_POS_EFFECT_WITHOUT_TIME_LIMIT arrives.
                    _backGroundPart.ShowPosEffect();
                    break;
                case SceneBackGroundPartCmds.HIDE_POS_EFFECT_WITHOUT_TIME_LIMIT:
                    _backGroundPart.HidePosEffect();
                    break;
            }
        }

        private void Init(Transform transform)
        {
            // The proxy is looked up at init time, so FinalFightDataProxy must already be
            // registered by then.
            _dataProxy = AppCore.Facade.GetProxy<FinalFightDataProxy>(FinalFightDataProxy.NAME);
            // transform.transform is the same Transform as transform.
            _backGroundPart = this.AddWidget<SceneBackGroundPartWidget>(transform.transform);
            _backGroundPart.Init(_dataProxy.CurrentLevelData);
        }

        protected override void OnRegistered() { }

        protected override void OnRemoved() { }
    }
}
