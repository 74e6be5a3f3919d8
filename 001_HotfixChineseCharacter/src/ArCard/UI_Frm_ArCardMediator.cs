/*
 * Mediator for the full-screen ArCard frame. On widget init it shows the AR entrance widget with
 * the big-map entry type. Its back button ends the AR game through ArCardCommonProxy with false.
 * The click listener is added when the mediator is registered and cleared when it is removed.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using XPI;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using App.Main;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class UI_Frm_ArCardMediator : ViewMediator
    {
        public new const string NAME = "UI_Frm_ArCardMediator";
        private readonly UI_Frm_ArCardView _view;

        public UI_Frm_ArCardMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_ArCardView;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }
        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
            _view.AREntrance_Widget.ShowEntry(null, null, ArEntryType.大地图);
        }

        protected override void OnRegistered()
        {
            _view.Back_Button.onClick.AddListener(OnClickBack);
        }

        protected override void OnRemoved()
        {
            _view.Back_Button.onClick.RemoveAllListeners();
        }

        public override void OnShowed()
        {
            base.OnShowed();
        }

        private void OnClickBack()
        {
            // The proxy is looked up on each click rather than cached, so it must already be
            // registered with the facade when the button is pressed.
            ArCardCommonProxy arCardCommonProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>(ArCardCommonProxy.NAME);
            arCardCommonProxy.FinishArGame(false);
        }

        private bool OnPressEscape()
        {
            this.OnClickBack();
            return true;
        }
    }
}
