/*
 * Drives the dragon boat UI container. OnInitData builds the question panel, back panel, sprite
 * bar and settlement panel widgets, and HandleNotices routes game notices to them. Opening the
 * question panel hides the global back button, and closing it shows the button again.
 * SHOW_CHEAT_BACK_PANEL, which the scene mediator sends on BACK, closes the scene when all tools
 * are done, or otherwise shows the back panel with the next tool.
 */
using Hotfix.ChineseCharacter.Main;
using PureMVC.Interfaces;
using System.Collections.Generic;
using XPI;
using static XPI.Res;
using GameObject = UnityEngine.GameObject;
using Image = UnityEngine.UI.Image;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class UI_Frm_DragonBoatUiContainerMediator : ViewMediator
    {
        public new const string NAME = "UI_Frm_DragonBoatUiContainerMediator";
        private readonly UI_Frm_DragonBoatUiContainerView _view;
        
        /// <summary>
        /// These widget fields are set in OnInitData. Apart from the sprite bar reset, the handlers
        /// use them without null checks, so those notices have to arrive after initialisation.
        /// </summary>
        private HlHolidaySpriteBarWidget _spriteBarWidget;
        private HlHolidayCheatBackPanelWidget _cheatBackPanel;
        private HlHolidayQuestionPanelWidget _questionPanel;
        
        private HlBoatSettlementPanelWidget _settlementPanel;

        public UI_Frm_DragonBoatUiContainerMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_DragonBoatUiContainerView;
        }


        #region 命令
        
        /// <summary>
        /// 列出需要关注得命令
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            var list = new List<string>()
            {
                HomelandCmds.RESET_SPRITE_TO_UI_BAR,
                HomelandCmds.SHOW_SPRITEBAR,
                HomelandCmds.HIDE_SPRITEBAR,
                HomelandDragonBoatCmds.CLICK_MASK_SWITCH,
                HomelandDragonBoatCmds.START_GAME_BOAT,
                HomelandDragonBoatCmds.RE_START_GAME_DURING_MASK,
                HomelandDragonBoatCmds.SHOW_QUESTION_PANEL,
                HomelandDragonBoatCmds.HIDE_QUESTION_PANEL,
                HomelandDragonBoatCmds.START_SETTLEMENT_UI,
                HomelandDragonBoatCmds.SEND_SPRITE_UI,
                HomelandDragonBoatCmds.SHOW_CHEAT_BACK_PANEL,
            };

            return list;
        }
        
        /// <summary>
        /// 处理命令(当关注命令集合中的值被推送时会执行)
        /// </summary>
        /// <param name="name"></param>
        /// <param name="args"></param>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
             
                case HomelandCmds.RESET_SPRITE_TO_UI_BAR:
                    if (_spriteBarWidget != null)
                    {
                        // Casts args[0] and args[1] to string and args[2] to bool; any other
                        // payload throws InvalidCastException.
                        _spriteBarWidget.ResetSpriteToUiBar((string)args[0],(string)args[1],(bool)args[2]);
                    }
                    break;
                case HomelandCmds.HIDE_SPRITEBAR:
                    HideSpriteBar();
                    break;
                case HomelandCmds.SHOW_SPRITEBAR:
                    ShowSpriteBar();
                    break;
                case HomelandDragonBoatCmds.CLICK_MASK_SWITCH:
                    // args[0] is a bool that turns the click mask on or off.
                    _view.ClickMask.SetActive((bool)args[0]);
                    break;
                case HomelandDragonBoatCmds.START_GAME_BOAT:
                    _questionPanel.StartGameState();
                    break;
                case HomelandDragonBoatCmds.RE_START_GAME_DURING_MASK:
                    // A restart resets both the question panel and the settlement panel.
                    _questionPanel.ReStartGameState();
                    _settlementPanel.ReStartGameState();
                    break;
                case HomelandDragonBoatCmds.SHOW_QUESTION_PANEL:
                    // The back button stays hidden while the question is open and comes back in
                    // HIDE_QUESTION_PANEL.
                    AppCore.Facade.SendNotification(AppCmd.HIDE_BACK);
                    _questionPanel.ShowQuestion((Vector3)args[0]);
                    break;
                case HomelandDragonBoatCmds.HIDE_QUESTION_PANEL:
                    _questionPanel.HideQuestionPanel();
                    AppCore.Facade.SendNotification(AppCmd.SHOW_BACK);
                    break;
                case HomelandDragonBoatCmds.START_SETTLEMENT_UI:
                    // Looks up the EffectPlayer component on each call and passes args[0] on as a
                    // bool.
                    _settlementPanel.ShowSettlement(_view.EffectPlayer.GetComponent<App.Main.Effects.EffectPlayer>(),(bool)args[0]);
                    break;
                case HomelandDragonBoatCmds.SEND_SPRITE_UI:
                    _settlementPanel.SetSpriteButtonTrans((UnityEngine.Transform)args[0]);
                    break;
                case HomelandDragonBoatCmds.SHOW_CHEAT_BACK_PANEL:
                    // When every dragon boat tool is done, the scene closes without the panel.
                    // Otherwise the back button is hidden and the panel shows the next tool for
                    // HolidayType.端午节.
                    if (AppCore.Facade.GetProxy<GameProxy>().CheckIsFinishAllDragonBoatTool())
                    {
                        Log.Info("获得了全部的道具 不出现挽留弹窗了");
                        AppCore.Facade.SendNotification(HomelandDragonBoatCmds.CLOSE_DRAGON_BOAT_SCENE);
                    }
                    else
                    {
                        AppCore.Facade.SendNotification(AppCmd.HIDE_BACK);
                        Log.Info("道具没有全部获得 触发挽留弹窗");
                        _cheatBackPanel.ShowCheatPanel(HolidayType.端午节,AppCore.Facade.GetProxy<GameProxy>().GetDragonBoatNextTool(),false,"");
                    }
                    break;
            }
        }
        
        #endregion
        
        #region 初始化数据

        /// <summary>
        /// 内存数据初始化,
        /// </summary>
        public override void OnInitData()
        {
            // Shows the guide window before the widgets are built.
            AppCore.UI.Show(UIs.WndGuide);
           
            var f = AppCore.Res.Load<GameObject>("homelandholiday.seg/prefab/game/questionpanel.prefab", ReleasePolicy.InScene);
            // The question panel prefab is loaded with scene-scoped release, instantiated under
            // the view and set up for HolidayType.端午节.
            _questionPanel = AddWidget<HlHolidayQuestionPanelWidget>(AddWidget<HlHolidayQuestionPanelWidget>(Object.Instantiate(f.Result, _view.transform).transform));
            _questionPanel.InitQuestionPanelData(HolidayType.端午节);
                
            var g = AppCore.Res.Load<GameObject>("homelandholiday.seg/prefab/game/backpanel.prefab", ReleasePolicy.InScene);
            _cheatBackPanel = AddWidget<HlHolidayCheatBackPanelWidget>(AddWidget<HlHolidayCheatBackPanelWidget>(Object.Instantiate(g.Result, _view.transform).transform));
            // The back panel is instantiated under the view and then moved to the guide layer.
            _cheatBackPanel.transform.SetParent(AppCore.UI.GetLayerTransform(ViewLayer.GuideLayer));

            // The sprite bar and settlement panel wrap objects already in the view instead of new
            // prefabs.
            _spriteBarWidget = AddWidget<HlHolidaySpriteBarWidget>(_view.SpriteBarMove.transform);
            _spriteBarWidget.Init(HolidayType.端午节,_view.ButtonLeftEdge.transform,_view.transform);

            _settlementPanel = AddWidget<HlBoatSettlementPanelWidget>(AddWidget<HlBoatSettlementPanelWidget>(_view.SettlementPanel.transform));
        }

        /// <summary>
        /// 展示精灵栏
        /// </summary>
        private void ShowSpriteBar()
        {
            // Reactivates the bar's GameObject before showing it. HideSpriteBar only calls the
            // widget and leaves the object active.
            _spriteBarWidget.gameObject.SetActive(true);
            _spriteBarWidget.ShowSpriteBar();
        }

        /// <summary>
        /// 隐藏精灵栏
        /// </summary>
        private void HideSpriteBar()
        {
            _spriteBarWidget.HideSpriteBar();
        }

        #endregion
        
        #region 初始化组件数据

        /// <summary>
        /// 组件数据初始化,处理组件状态,事件等
        /// </summary>
        public override void OnInitWidget()
        {

        }
        
        #endregion

        /// <summary>
        /// Registering and removing this mediator need no extra steps here.
        /// </summary>
        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

    }
}
