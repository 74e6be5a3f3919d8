/*
 * Mediator for the scarecrow-hit UI frame; notice listing and handling pass straight through to
 * the base class. LoadOtherUI loads the listen-button prefab asynchronously, puts an instance
 * under the safe area and wraps it as a widget before the base version runs.
 */
using System.Collections.Generic;
using App.Main;
using UnityEngine;
using static XPI.Res;

// ReSharper disable once CheckNamespace
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_ScarecrowHitMediator : UI_Frm_SpriteTrainListenBaseMediator
    {
        public new const string NAME = "UI_Frm_ScarecrowHitMediator";

        private readonly UI_Frm_ScarecrowHitView _view;

        private ListenButtonWidget _listenButton;

        public UI_Frm_ScarecrowHitMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_ScarecrowHitView;
        }

        public override List<string> ListenNotices()
        {
            return base.ListenNotices();
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
        }


        protected override async void LoadOtherUI()
        {
            IRes<GameObject> res =
                await AppCore.Res.LoadAsync<GameObject>("commonsegaddition.seg/prefab/listenbutton.prefab", Token);
            // The mediator can be destroyed while the load is awaited, so an instance is only
            // created if it is still alive and the load returned a result.
            if (Destroyed || res == null)
            {
                return;
            }

            var root = Object.Instantiate(res.Result, _view.SafeArea_Transform.transform);
            _listenButton = AddWidget<ListenButtonWidget>(root.transform);
            // Runs last, so the base version sees the listen button in place, and it does not run
            // at all when the load is abandoned.
            base.LoadOtherUI();
        }
    }
}
