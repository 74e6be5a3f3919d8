/*
 * Mediator for the open-door UI frame; it adds nothing to its read-training base except its own
 * registration name and the view cast to UI_Frm_OpenDoorView.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using PureMVC;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_OpenDoorMediator : UI_Frm_SpriteTrainReadBaseMediator
    {
        public new const string NAME = "UI_Frm_OpenDoorMediator";
        private readonly UI_Frm_OpenDoorView _view;

        public UI_Frm_OpenDoorMediator(object viewComponent) : base(NAME, viewComponent)
        {
            this._view = viewComponent as UI_Frm_OpenDoorView;
        }
    }
}
