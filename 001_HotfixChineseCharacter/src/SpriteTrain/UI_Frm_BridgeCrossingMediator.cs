/*
 * Bridge-crossing frame mediator: it adds the "complete_ui" notice to the base's list, and its
 * handler shows or hides the Complete object from the bool first argument.
 */
using ILRuntime.Redstone.UGUIProxies;
using static XPI.Res;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Hotfix;
using UnityEngine;
using Random = System.Random;
using Transform = UnityEngine.Transform;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_BridgeCrossingMediator : UI_Frm_SpriteTrainWordSentenceBaseMediator
    {
        public new const string NAME = "UI_Frm_BridgeCrossingMediator";
        private readonly UI_Frm_BridgeCrossingView _view;

        public UI_Frm_BridgeCrossingMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_BridgeCrossingView;
        }
        
        public override List<string> ListenNotices()
        {
            List<string> lst = new List<string>()
            {
                "spritetrainbridgecrossingcmds_complete_ui",
            };
            
            // The base notices are appended, so the base handler still gets everything it listens
            // for.
            lst.AddRange(base.ListenNotices());
            
            return lst;
        }
        
        public override void HandleNotices(string name, object[] args)
        {
            // The base handles every notice first; this class only adds the complete toggle.
            base.HandleNotices(name, args);
            
            switch (name)
            {
                case "spritetrainbridgecrossingcmds_complete_ui":
                    _view.Complete_Object.SetActive((bool)args[0]);
                    break;
            }
        }
    }
}
