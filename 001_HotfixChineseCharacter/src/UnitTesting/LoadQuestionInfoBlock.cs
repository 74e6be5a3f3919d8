/*
 * A block mediator registered under NAME that adds no proxies and listens to no notices. Its one
 * role is to map the command key "unittestingbasecmds_load_sentence_voice_info" to
 * LoadSentenceVoiceInfoCmd so the command can be run by that name. RegisterProxies and
 * ListenNotices return null rather than empty lists, and the notice handler and lifecycle hooks
 * are empty.
 */
using Babybus.Evo.ScriptEngine;

using PureMVC.Interfaces;
using System;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class LoadQuestionInfoBlock : BlockMediator
    {
        public const string NAME = "LoadQuestionInfoBlock";

        public LoadQuestionInfoBlock() : base(NAME, null)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            Dictionary<string, Type> list = new Dictionary<string, Type>();
            list.Add("unittestingbasecmds_load_sentence_voice_info", typeof(LoadSentenceVoiceInfoCmd));
            return list;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }
}
