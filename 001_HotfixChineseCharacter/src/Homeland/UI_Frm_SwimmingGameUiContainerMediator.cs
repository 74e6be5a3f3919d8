using System;
using System.Collections.Generic;
using UnityEngine;
using Hotfix.ChineseCharacter.Main;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.Homeland
{
	/// <summary>
	/// UI_Frm_SwimmingGameUiContainerMediator
	/// </summary>
	public class UI_Frm_SwimmingGameUiContainerMediator : ViewMediator
	{
		public new const string NAME = "UI_Frm_SwimmingGameUiContainerMediator";
		private readonly UI_Frm_SwimmingGameUiContainerView _view;
        private HlHolidaySpriteBarWidget _spriteBarWidget;
        private HlHolidayCheatBackPanelWidget _cheatBackPanel;
        private HlHolidayQuestionPanelWidget _questionPanel;
        private HlSwimmingGameSettlementPanelWidget _settlementPanel;
        /// <summary>
        /// Notice the stay-or-leave prompt's retry action sends; it is empty after a win or a
        /// restart, so the prompt offers no retry then.
        /// </summary>
        private string _cheatBackRetryCmd;

        public UI_Frm_SwimmingGameUiContainerMediator(object viewComponent) : base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Frm_SwimmingGameUiContainerView;
		}

		public override List<string> ListenNotices()
		{
			var results = new List<string>()
			{
				DominoEvent.homelandcmds_reset_sprite_to_ui_bar,
                DominoEvent.homelandcmds_show_sprite_bar,
                DominoEvent.homelandcmds_hide_sprite_bar,
                DominoEvent.homelandswimminggamecmds_click_mask_switch,
                DominoEvent.homelandswimminggamecmds_start_game_stage,
                DominoEvent.homelandswimminggamecmds_re_start_game_during_mask,
                DominoEvent.homelandswimminggamecmds_show_question_panel,
                DominoEvent.homelandswimminggamecmds_hide_question_panel,
                DominoEvent.homelandswimminggamecmds_start_settlement_ui,
                DominoEvent.homelandswimminggamecmds_send_sprite_ui,
                DominoEvent.homelandswimminggamecmds_show_cheat_back_panel,
                "_segmentsettlementcmds_all_settlement_end",
                DominoEvent.homelandholidaycmds_open_all_settlement_check,
                DominoEvent.homelandholidaycmds_close_all_settlement_check
			};
			return results;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case DominoEvent.homelandcmds_reset_sprite_to_ui_bar:
                    // Args are sprite id, a second string and a flag. The bar may not exist yet,
                    // so the call is skipped when it is null.
                    _spriteBarWidget?.ResetSpriteToUiBar((string)args[0], (string)args[1],(bool)args[2]);
                    break;
                case DominoEvent.homelandcmds_hide_sprite_bar:
                    HideSpriteBar();
                    break;
                case DominoEvent.homelandcmds_show_sprite_bar:
                    ShowSpriteBar();
                    break;
                case DominoEvent.homelandswimminggamecmds_click_mask_switch:
                    _view.ClickMask.SetActive((bool)args[0]);
                    break;
                case DominoEvent.homelandswimminggamecmds_start_game_stage:
                    _questionPanel.StartGameState();
                    break;
                case DominoEvent.homelandswimminggamecmds_re_start_game_during_mask:
                    _questionPanel.ReStartGameState();
                    _settlementPanel.ReStartGameState();
                    // A restart clears the retry notice until the next lost settlement sets it
                    // again.
                    _cheatBackRetryCmd = "";
                    break;
                case DominoEvent.homelandswimminggamecmds_show_question_panel:
                    AppCore.Facade.SendNotification(DominoEvent.appcmd_hide_back);
                    _questionPanel.ShowQuestion((Vector3)args[0]);
                    break;
                case DominoEvent.homelandswimminggamecmds_hide_question_panel:
                    AppCore.Facade.SendNotification(DominoEvent.appcmd_show_back);
                    _questionPanel.HideQuestionPanel();
                    break;
                case DominoEvent.homelandswimminggamecmds_start_settlement_ui:
                    bool isSuccess = (bool)args[0];
                    // Only a lost race arms the retry notice for the prompt.
                    if (!isSuccess)
                    {
                        _cheatBackRetryCmd = DominoEvent.homelandswimminggamecmds_re_start_game_stage;
                    }
                    else
                    {
                        _cheatBackRetryCmd = "";
                    }
                    _questionPanel.HideProgress();
                    _settlementPanel.ShowSettlement(_view.EffectPlayer.GetComponent<App.Main.Effects.EffectPlayer>(), isSuccess);
                    break;
                case DominoEvent.homelandswimminggamecmds_send_sprite_ui:
                    Transform target = (Transform)args[0];
                    _settlementPanel.SetSpriteButtonTrans(target);
                    break;
                case DominoEvent.homelandswimminggamecmds_show_cheat_back_panel:
                    AppCore.Facade.SendNotification(DominoEvent.appcmd_hide_back);
                    GameProxy proxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
                    bool isGetAllTool = proxy.CheckIsFinishAllSwimmingGameTool();
                    bool todayMax = proxy.CheckGetToolTodayIsMax();
                    // A duration end day of 1 is treated as the last day of the event.
                    bool isLastDay = AppCore.Facade.GetProxy<HomelandCommonProxy>(HomelandCommonProxy.NAME).GetDurationEndDay() == 1;
                    // Flowers are shown when all tools are collected, or when today's tool limit
                    // is reached and further days remain; on the last day only full collection
                    // shows them.
                    bool isShowFlower = isGetAllTool || (todayMax && !isLastDay);
                    XPI.Log.Info($"触发挽留弹窗 isGetAllTool:{isGetAllTool}   isGetToolTodayIsMax:{todayMax}   isLastDay:{isLastDay}  isShowFlower:{isShowFlower}");
                    int swimmingGameFinishCount = proxy.GetSwimmingGameFinishCount();
					_cheatBackPanel.ShowCheatPanel(HolidayType.游泳比赛, AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).GetSwimmingGameNextToolType(swimmingGameFinishCount), isShowFlower, _cheatBackRetryCmd);
                    break;
                case "_segmentsettlementcmds_all_settlement_end":
                    _settlementPanel.AllSettlementEnd();
                    break;
                case DominoEvent.homelandholidaycmds_open_all_settlement_check:
                    _settlementPanel.OpenSettlementCheck();
                    break;
                case DominoEvent.homelandholidaycmds_close_all_settlement_check:
                    _settlementPanel.CloseSettlementCheck();
                    break;
            }

        }

        public override void OnInitData()
		{
            AppCore.UI.Show(UIs.WndGuide);
            var panelQuestionObj = AppCore.Res.Load<GameObject>("homelandholiday.seg/prefab/game/questionpanel.prefab");
            // The widget is added twice: the inner call wraps the new instance and the outer call
            // adds it again from that widget.
            _questionPanel = AddWidget<HlHolidayQuestionPanelWidget>(AddWidget<HlHolidayQuestionPanelWidget>(GameObject.Instantiate(panelQuestionObj.Result, _view.transform).transform));
            _questionPanel.InitQuestionPanelData(HolidayType.游泳比赛);
            var backPanelObj = AppCore.Res.Load<GameObject>("homelandholiday.seg/prefab/game/backpanel.prefab");
            _cheatBackPanel = AddWidget<HlHolidayCheatBackPanelWidget>(AddWidget<HlHolidayCheatBackPanelWidget>(GameObject.Instantiate(backPanelObj.Result, _view.transform).transform));
            // The prompt is moved to the guide layer after creation so it draws above the game UI.
            _cheatBackPanel.transform.SetParent(AppCore.UI.GetLayerTransform(ViewLayer.GuideLayer));
            _spriteBarWidget = AddWidget<HlHolidaySpriteBarWidget>(_view.SpriteBarMove.transform);
            _spriteBarWidget.Init(HolidayType.游泳比赛, _view.ButtonLeftEdge.transform, _view.transform);
            _settlementPanel = AddWidget<HlSwimmingGameSettlementPanelWidget>(AddWidget<HlSwimmingGameSettlementPanelWidget>(_view.SettlementPanel.transform));
        }

        /// <summary>
        /// Waits in 20 ms steps until the bar finishes its own loading, and stops if this mediator
        /// is destroyed meanwhile so it does not touch released objects.
        /// </summary>
        private async void ShowSpriteBar()
        {
            while (!_spriteBarWidget.HasInitEnd)
            {
                XPI.Log.Info("等待SpriteBar加载");
                await UniTask.DelaySeconds(0.02f);
                if (Destroyed)
                {
                    return;
                }
            }
            _spriteBarWidget.gameObject.SetActive(true);
            _spriteBarWidget.ShowSpriteBar();
        }

        private void HideSpriteBar()
        {
            _spriteBarWidget.HideSpriteBar();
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
	}
}
