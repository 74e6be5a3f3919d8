/*
 * Two-option camera setting window: a front toggle with index 1 and a back toggle with index 0.
 * The toggle matching ArCardCommonProxy's camera state is highlighted, and clicks move the
 * highlight. Showing the window sends arcardcmds_pause_scan and records the current choice.
 * Closing by button or escape stores the choice and closes the window. It then sends
 * arcardcmds_change_camera if the choice differs from what was recorded, or
 * arcardcmds_unpause_scan if not.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using XPI;
using UnityEngine.UI;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class UI_Wnd_ArCardCameraSetMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_ArCardCameraSetMediator";
        private readonly UI_Wnd_ArCardCameraSetView _view;
        private ArCardCommonProxy _arCardCommonProxy;
        private CameraSetTogWidget _lastTogWidget;
        private int _lastCamera = 0;

        public UI_Wnd_ArCardCameraSetMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ArCardCameraSetView;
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
            _arCardCommonProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>(ArCardCommonProxy.NAME);
        }

        public override void OnInitWidget()
        {
            var widget1 = this.AddWidget<CameraSetTogWidget>(_view.Toggle_f.transform);
            widget1.Init(1, OnClickTogItem);
            var widget2 = this.AddWidget<CameraSetTogWidget>(_view.Toggle_b.transform);
            widget2.Init(0, OnClickTogItem);

            _lastCamera = _arCardCommonProxy.GetCameraState();
            // Any state other than 0 selects the front toggle, so 1 and 2 both highlight Toggle_f.
            _lastTogWidget = _lastCamera == 0 ? widget2 : widget1;
            _lastTogWidget.SetState(true);
        }

        protected override void OnRegistered()
        {
            _view.Close_Button.onClick.AddListener(OnClickBackBtn);
        }

        protected override void OnRemoved()
        {
            _view.Close_Button.onClick.RemoveAllListeners();

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        public override void OnShowed()
        {
            base.OnShowed();
            SendNotification("arcardcmds_pause_scan");

            if(_lastTogWidget != null)
            {
                // Recorded on each show, so OnClickBackBtn compares against the choice when the
                // window opened, not at first init.
                _lastCamera = _lastTogWidget.Index;
            }

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        private void OnClickBackBtn()
        {
            // Stays -1 when nothing is highlighted. In that case nothing is stored and any
            // recorded camera counts as a change.
            int curIndex = -1;
            if (_lastTogWidget != null)
            {
                curIndex = _lastTogWidget.Index;
                _arCardCommonProxy.SetCameraState(curIndex);
            }
            AppCore.UI.Close(Main.UIs.WndArCardCameraSet);

            if (_lastCamera != curIndex)
            {
                SendNotification("arcardcmds_change_camera");
            }
            else
            {
                SendNotification("arcardcmds_unpause_scan");
            }

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private bool OnPressEscape()
        {
            this.OnClickBackBtn();
            return true;
        }

        private void OnClickTogItem(CameraSetTogWidget tog)
        {
            // There is no check for the same toggle. Clicking the highlighted one turns it off and
            // back on, so it stays selected.
            _lastTogWidget?.SetState(false);
            tog.SetState(true);
            _lastTogWidget = tog;
        }
    }
}
