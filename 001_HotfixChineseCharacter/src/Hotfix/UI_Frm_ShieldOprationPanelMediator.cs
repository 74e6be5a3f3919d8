/*
 * Turns a blocking background on for the shield notice and off for the cancel notice. A tap on
 * that background logs a statistics event, but only while EventStatisticsProxy reports the
 * prop-get performance. The proxy is fetched in OnRegistered and the click is wired in
 * OnInitWidget.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Babybus.Evo.Gestures;
using Object = UnityEngine.Object;


namespace Hotfix.VehicleWorld
{
    // 遮罩界面
    public class UI_Frm_ShieldOprationPanelMediator : ViewMediator
    {

        public new const string NAME = "UI_Frm_ShieldOprationPanelMediator"; 
        private readonly UI_Frm_ShieldOprationPanelView _view;

        private EventStatisticsProxy _eventStatisticsProxy;

        public UI_Frm_ShieldOprationPanelMediator (object viewComponent) : base(NAME, viewComponent) 
        {
            _view = viewComponent as UI_Frm_ShieldOprationPanelView;
        }

        protected override void OnRegistered()
        {
            _eventStatisticsProxy = AppCore.Facade.GetProxy<EventStatisticsProxy>();
        }

        protected override void OnRemoved()
        {
        }

        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add("appcmd_shielding_all_operation");
            list.Add("appcmd_cancel_shielding_all_operation");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_shielding_all_operation":
                    // Only the show branch checks the transform before moving the panel to first
                    // sibling; the cancel branch uses Bg directly.
                    if (null != _view.transform)
                    {
                        _view.transform.SetAsFirstSibling();
                        _view.Bg.SetActive(true);
                    }
                    break;
                case "appcmd_cancel_shielding_all_operation":
                    _view.Bg.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Dereferences the proxy set in OnRegistered.
        /// </summary>
        public void ClickInGetPropShow()
        {
            if(_eventStatisticsProxy.isGetPropPerform)
                EventStatisticsTool.EventStatisticsCount("YXQC0022");
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
            // A tap on the shielding background routes to ClickInGetPropShow.
            _view.Bg.OnClick(ClickInGetPropShow);
        }
    }
}
