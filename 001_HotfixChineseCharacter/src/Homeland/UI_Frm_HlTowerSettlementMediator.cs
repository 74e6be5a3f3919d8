/*
 * Shows the challenge tower's end-of-run settlement panel when the end notice arrives. When a
 * share for the settlement type is shown, it tells the end widget to load its share button. The
 * widget is attached in OnInitData, and the panel is laid out inside the view's safe-area
 * container.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
	public class UI_Frm_HlTowerSettlementMediator : ViewMediator
	{
		public const string NAME = "UI_Frm_HlTowerSettlementMediator";
		private UI_Frm_HlTowerSettlementView _view;
		private HlTowerEndWidget _endWidget;
		private bool _isEnd;

		public UI_Frm_HlTowerSettlementMediator(object viewComponent): base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Frm_HlTowerSettlementView;
		}

		public override List<string> ListenNotices()
		{
			List<string> noticeList = new List<string>();
			noticeList.Add("shareinformationcmds_show_share");
			noticeList.Add("homelandchallengetowercmds_show_end_settlement_panel");
			return noticeList;
		}

		public override void HandleNotices(string name, object[] args)
		{
			switch (name)
			{
				case "shareinformationcmds_show_share":
					if (!Destroyed && (ShareType)args[0] == ShareType.挑战塔结算)
					{
						_endWidget.LoadShareButton();
					}
					break;
				case "homelandchallengetowercmds_show_end_settlement_panel":
					ShowEndPanel();
					break;
				default:
					break;
			}
		}

		public override void OnInitData()
		{
			_endWidget = AddWidget<HlTowerEndWidget>(_view.EndPanel.transform);
		}

		public override void OnInitWidget()
		{

		}

		protected override void OnRegistered()
		{
		}

		protected override void OnRemoved()
		{
		}

		private void ShowEndPanel()
		{
			// _isEnd is never cleared, so repeated end notices are ignored and the panel is shown
			// at most once per mediator instance.
			if (_isEnd)
			{
				return;
			}
			_isEnd = true;
			_endWidget.Show(_view.SafeAreaAdaptiveContainer);
		}
	}
}
