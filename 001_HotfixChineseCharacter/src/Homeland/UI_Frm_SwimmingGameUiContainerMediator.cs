/*
 * Drives the swimming game's UI container. OnInitData shows the guide window, instantiates the
 * question and cheat-back panel prefabs, and wraps the sprite bar and settlement panel in widgets.
 * HandleNotices then routes scene notifications to those widgets and toggles the click mask and
 * the back button. _cheatBackRetryCmd is the one piece of state carried between notices: a failed
 * settlement sets it, while a success or a restart during the mask clears it, and the cheat-back
 * panel receives it when shown. Handlers other than RESET_SPRITE_TO_UI_BAR use the panels without
 * null checks, so they assume OnInitData has run.
 */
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
        /// Retry command handed to the cheat-back panel. It is null until the first settlement or
        /// restart notice, RE_START_GAME_STAGE after a failed settlement, and empty otherwise.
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
				HomelandCmds.RESET_SPRITE_TO_UI_BAR,
                HomelandCmds.SHOW_SPRITEBAR,
                HomelandCmds.HIDE_SPRITEBAR,
                HomelandSwimmingGameCmds.CLICK_MASK_SWITCH,
                HomelandSwimmingGameCmds.START_GAME_STAGE,
                HomelandSwimmingGameCmds.RE_START_GAME_DURING_MASK,
                HomelandSwimmingGameCmds.SHOW_QUESTION_PANEL,
                HomelandSwimmingGameCmds.HIDE_QUESTION_PANEL,
                HomelandSwimmingGameCmds.START_SETTLEMENT_UI,
                HomelandSwimmingGameCmds.SEND_SPRITE_UI,
                HomelandSwimmingGameCmds.SHOW_CHEAT_BACK_PANEL,
                "_segmentsettlementcmds_all_settlement_end",
                HomelandHolidayCmds.OPEN_ALL_SETTLEMENT_CHECK,
                HomelandHolidayCmds.CLOSE_ALL_SETTLEMENT_CHECK
			};
			return results;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case HomelandCmds.RESET_SPRITE_TO_UI_BAR:
                    // Null-conditional, so a reset that arrives before OnInitData has created the
                    // bar is dropped. The args are cast in order as two strings and a bool.
                    _spriteBarWidget?.ResetSpriteToUiBar((string)args[0], (string)args[1],(bool)args[2]);
                    break;
                case HomelandCmds.HIDE_SPRITEBAR:
                    HideSpriteBar();
                    break;
                case HomelandCmds.SHOW_SPRITEBAR:
                    ShowSpriteBar();
                    break;
                case HomelandSwimmingGameCmds.CLICK_MASK_SWITCH:
                    // args[0] is a bool that sets whether the click mask is active.
                    _view.ClickMask.SetActive((bool)args[0]);
                    break;
                case HomelandSwimmingGameCmds.START_GAME_STAGE:
                    _questionPanel.StartGameState();
                    break;
                case HomelandSwimmingGameCmds.RE_START_GAME_DURING_MASK:
                    _questionPanel.ReStartGameState();
                    _settlementPanel.ReStartGameState();
                    // Clearing the retry command here means the cheat-back panel gets no retry
                    // until the next failed settlement.
                    _cheatBackRetryCmd = "";
                    break;
                case HomelandSwimmingGameCmds.SHOW_QUESTION_PANEL:
                    // The back button is hidden while a question is up and shown again in
                    // HIDE_QUESTION_PANEL. args[0] is the Vector3 passed to ShowQuestion.
                    AppCore.Facade.SendNotification(AppCmd.HIDE_BACK);
                    _questionPanel.ShowQuestion((Vector3)args[0]);
                    break;
                case HomelandSwimmingGameCmds.HIDE_QUESTION_PANEL:
                    AppCore.Facade.SendNotification(AppCmd.SHOW_BACK);
                    _questionPanel.HideQuestionPanel();
                    break;
                case HomelandSwimmingGameCmds.START_SETTLEMENT_UI:
                    bool isSuccess = (bool)args[0];
                    // For example, args[0] == false stores RE_START_GAME_STAGE, so a later BACK
                    // shows the panel with that retry, while true stores an empty string.
                    if (!isSuccess)
                    {
                        _cheatBackRetryCmd = HomelandSwimmingGameCmds.RE_START_GAME_STAGE;
                    }
                    else
                    {
                        _cheatBackRetryCmd = "";
                    }
                    _questionPanel.HideProgress();
                    // The settlement panel gets the EffectPlayer component from the view's
                    // EffectPlayer object.
                    _settlementPanel.ShowSettlement(_view.EffectPlayer.GetComponent<App.Main.Effects.EffectPlayer>(), isSuccess);
                    break;
                case HomelandSwimmingGameCmds.SEND_SPRITE_UI:
                    Transform target = (Transform)args[0];
                    _settlementPanel.SetSpriteButtonTrans(target);
                    break;
                case HomelandSwimmingGameCmds.SHOW_CHEAT_BACK_PANEL:
                    AppCore.Facade.SendNotification(AppCmd.HIDE_BACK);
                    GameProxy proxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
                    bool isGetAllTool = proxy.CheckIsFinishAllSwimmingGameTool();
                    bool todayMax = proxy.CheckGetToolTodayIsMax();
                    bool isLastDay = AppCore.Facade.GetProxy<HomelandCommonProxy>(HomelandCommonProxy.NAME).GetDurationEndDay() == 1;
                    // For example, with no full tool set and today's maximum reached, isShowFlower
                    // is false when GetDurationEndDay() returns 1 and true when it returns 3.
                    // Having all tools makes it true on any day.
                    bool isShowFlower = isGetAllTool || (todayMax && !isLastDay);
                    XPI.Log.Info($"触发挽留弹窗 isGetAllTool:{isGetAllTool}   isGetToolTodayIsMax:{todayMax}   isLastDay:{isLastDay}  isShowFlower:{isShowFlower}");
                    int swimmingGameFinishCount = proxy.GetSwimmingGameFinishCount();
					// The next tool type is looked up from the current finish count through
					// HomelandProxy.
					_cheatBackPanel.ShowCheatPanel(HolidayType.游泳比赛, AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).GetSwimmingGameNextToolType(swimmingGameFinishCount), isShowFlower, _cheatBackRetryCmd);
                    break;
                case "_segmentsettlementcmds_all_settlement_end":
                    _settlementPanel.AllSettlementEnd();
                    break;
                case HomelandHolidayCmds.OPEN_ALL_SETTLEMENT_CHECK:
                    _settlementPanel.OpenSettlementCheck();
                    break;
                case HomelandHolidayCmds.CLOSE_ALL_SETTLEMENT_CHECK:
                    _settlementPanel.CloseSettlementCheck();
                    break;
            }

        }

        public override void OnInitData()
		{
            AppCore.UI.Show(UIs.WndGuide);
            // Reads the load handle's Result and instantiates the prefab under this window's
            // transform.
            var panelQuestionObj = AppCore.Res.Load<GameObject>("homelandholiday.seg/prefab/game/questionpanel.prefab");
            _questionPanel = AddWidget<HlHolidayQuestionPanelWidget>(AddWidget<HlHolidayQuestionPanelWidget>(GameObject.Instantiate(panelQuestionObj.Result, _view.transform).transform));
            _questionPanel.InitQuestionPanelData(HolidayType.游泳比赛);
            var backPanelObj = AppCore.Res.Load<GameObject>("homelandholiday.seg/prefab/game/backpanel.prefab");
            _cheatBackPanel = AddWidget<HlHolidayCheatBackPanelWidget>(AddWidget<HlHolidayCheatBackPanelWidget>(GameObject.Instantiate(backPanelObj.Result, _view.transform).transform));
            // The cheat-back panel is reparented to GuideLayer after it is instantiated under the
            // window.
            _cheatBackPanel.transform.SetParent(AppCore.UI.GetLayerTransform(ViewLayer.GuideLayer));
            _spriteBarWidget = AddWidget<HlHolidaySpriteBarWidget>(_view.SpriteBarMove.transform);
            // The sprite bar is set up with the left-edge button and the window transform.
            _spriteBarWidget.Init(HolidayType.游泳比赛, _view.ButtonLeftEdge.transform, _view.transform);
            _settlementPanel = AddWidget<HlSwimmingGameSettlementPanelWidget>(AddWidget<HlSwimmingGameSettlementPanelWidget>(_view.SettlementPanel.transform));
        }

        private async void ShowSpriteBar()
        {
            // Polls every 0.02 s and logs each wait until the sprite bar reports HasInitEnd. Only
            // then is it activated and shown.
            while (!_spriteBarWidget.HasInitEnd)
            {
                XPI.Log.Info("等待SpriteBar加载");
                await UniTask.DelaySeconds(0.02f);
                // Checked after each delay, so the loop ends without touching the bar once the
                // mediator is destroyed.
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
