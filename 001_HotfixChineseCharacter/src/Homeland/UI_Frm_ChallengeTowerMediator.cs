/*
 * Drives the challenge tower window between floors: a run of prize turntable spins, the revive
 * choice after a failed floor, the boss progress bar and a black mask. Work starts from notices
 * routed through HandleNotices, and results go out as notices. StartSuccess sets the spin counters
 * that CompleteTurnTable advances. Both revive widgets report through the one CheckReBorn
 * callback, and its answers can lead back into CheckEndOrRestart.
 */
using System.Collections.Generic;
using App.Main;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
using DG.Tweening;
using static XPI.Aud;
using ILRuntime.Redstone;
using Hotfix.ChineseCharacter;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class UI_Frm_ChallengeTowerMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_ChallengeTowerMediator";
        private UI_Frm_ChallengeTowerView _view;
        private HlTowerTurnTableWidget _turnTableWidget;
        private HlTowerRebornWidget _rebornWidget;
        private HlTowerShareRebornWidget _shareRebornWidget;
        private TowerBossBarWidget _towerBossBarWidget;
        private int _turnTableCount;
        private int _maxTurnTableCount;
        private GameObject _showEffect;
        private HlChallengeTowerProxy _towerProxy;
        /// <summary>
        /// Set when a spin starts and cleared by its first completion notice, so a repeated notice
        /// cannot count one spin twice.
        /// </summary>
        private bool _isInTurntable;
        /// <summary>
        /// Flower price of a paid revive: shown by the revive widget, checked by CheckReBoneCost
        /// and deducted in CheckReBorn.
        /// </summary>
        private readonly int _rebornCost = 10;

        public UI_Frm_ChallengeTowerMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_ChallengeTowerView;
        }

        protected override void OnRegistered()
        {
            Init();
        }

        public override List<string> ListenNotices()
        {
            List<string> noticeList = new List<string>();
            noticeList.Add("homelandchallengetowercmds_start_turntable");
            noticeList.Add("homelandchallengetowercmds_fail_settlement");
            noticeList.Add("homelandchallengetowercmds_complete_turntable");
            noticeList.Add("homelandchallengetowercmds_cheat");
            noticeList.Add("homelandchallengetowercmds_update_boss_bar");
            noticeList.Add("homelandchallengetowercmds_hide_boss_bar");
            noticeList.Add("homelandchallengetowercmds_show_boss_fly_ui_bar_effect");
            noticeList.Add("homelandchallengetowercmds_show_finish_effect");
            noticeList.Add("homelandchallengetowercmds_black_mask_switch");
            noticeList.Add("shareinformationcmds_show_share");
            noticeList.Add("shareinformationcmds_hide_share");
            noticeList.Add("shareinformationcmds_share_information_success");
            return noticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "homelandchallengetowercmds_start_turntable":
                    StartSuccess();
                    break;
                case "homelandchallengetowercmds_fail_settlement":
                    CheckEndOrRestart();
                    break;
                case "homelandchallengetowercmds_complete_turntable":
                    CompleteTurnTable();
                    break;
                case "homelandchallengetowercmds_cheat":
                    _turnTableWidget.CheatItemName = (string)args[0];
                    break;
                case "shareinformationcmds_show_share":
                    if (!Destroyed && (ShareType)args[0] == ShareType.挑战塔复活)
                    {
                        ShowShareReBornWindow();
                    }
                    break;
                case "shareinformationcmds_hide_share":
                    if (!Destroyed && (ShareType)args[0] == ShareType.挑战塔复活)
                    {
                        // Closing the share offer counts as giving it up, and the player falls
                        // back to the flower-cost revive window.
                        AppCore.Facade.SendNotification("shareinformationcmds_give_up_share", ShareType.挑战塔复活);
                        ShowReBornWindow();
                    }
                    break;
                case "shareinformationcmds_share_information_success":
                    if ((ShareType)args[0] == ShareType.挑战塔复活)
                    {
                        _shareRebornWidget.Close(true);
                    }
                    break;
                case "homelandchallengetowercmds_update_boss_bar":
                    _towerBossBarWidget?.UpProgress();
                    break;
                case "homelandchallengetowercmds_hide_boss_bar":
                    _towerBossBarWidget?.Hide();
                    break;
                case "homelandchallengetowercmds_show_finish_effect":
                    GameObject go = _view.FinishEffect;
                    App.Main.EffectManager.ShowHolders(go.name, go);
                    break;
                case "homelandchallengetowercmds_show_boss_fly_ui_bar_effect":
                    _towerBossBarWidget?.ShowBossFlyUiBarEffect((int)args[0]);
                    break;
                case "homelandchallengetowercmds_black_mask_switch":
                    BlackMaskSwitch((bool)args[0]);
                    break;
                default:
                    break;
            }
        }

        private void Init()
        {
            // Runs from OnRegistered; every widget is attached to a child object the view found in
            // InitFinder.
            _towerProxy = AppCore.Facade.GetProxy<HlChallengeTowerProxy>("HlChallengeTowerProxy");
            _turnTableWidget = AddWidget<HlTowerTurnTableWidget>(_view.TurnTable.transform);
            _towerBossBarWidget = AddWidget<TowerBossBarWidget>(_view.BossBar.transform);
            _showEffect = _view.Effect.transform.Find("抽奖展示特效01_Holder").gameObject;

            _rebornWidget = AddWidget<HlTowerRebornWidget>(_view.ReBorn.transform);
            _rebornWidget.Init(CheckReBorn);
            _shareRebornWidget = AddWidget<HlTowerShareRebornWidget>(_view.ShareReBorn.transform);
            _shareRebornWidget.Init(CheckReBorn);
        }

        //开始抽奖阶段
        private void StartSuccess()
        {
            // Moving the window to the first sibling makes its parent draw it beneath the other
            // sibling windows.
            _view.transform.SetAsFirstSibling();
            BlackMaskSwitch(true);
            _turnTableCount = 0;
            // Even a count of 0 gets one spin: StartTurnTable runs unconditionally, and the first
            // completion makes the count 1, which is not below 0.
            _maxTurnTableCount = _towerProxy.GetTurnTableCount();
            StartTurnTable();
        }

        //开始新的一轮转盘
        private void StartTurnTable()
        {
            _isInTurntable = true;
            _turnTableWidget.InitTurnTable();
            // The widget scales up over 0.125 seconds and only then takes input, with the spin
            // index and total; SetLink kills the tween if the widget's GameObject is destroyed.
            _turnTableWidget.transform
            .DOScale(1f, 0.125f)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                _turnTableWidget.StartInteractive(_turnTableCount, _maxTurnTableCount);
            })
            .SetLink(_turnTableWidget.gameObject);
            App.Main.EffectManager.ShowHolders(_showEffect.name, _showEffect);
        }

        //完成一轮转盘
        private void CompleteTurnTable()
        {
            if (!_isInTurntable)
            {
                return;
            }
            _isInTurntable = false;
            //获得礼物
            HlTowerGiftData giftData = _turnTableWidget.GetCurrentGiftData();
            // Only the 换题 gift type is acted on here, by forwarding its count in a notice.
            if (giftData.giftType == HlTowerTurnTableGiftType.换题)
            {
                AppCore.Facade.SendNotification("homelandchallengetowercmds_add_change_question_count", giftData.count);
            }
            _turnTableCount++;
            //抽的次数不够
            if (_turnTableCount < _maxTurnTableCount)
            {
                _turnTableWidget.ClearTurnTable();
                StartTurnTable();
                return;
            }
            //次数到了，结束转盘
            BlackMaskSwitch(false);
            _turnTableWidget.CompleteTurnTable();
            // The next floor is requested only after the last spin, once the mask is off and the
            // widget has finished.
            AppCore.Facade.SendNotification("homelandchallengetowercmds_start_next_floor_after_turntable");
        }

        private void ShowReBornWindow()
        {
            BlackMaskSwitch(true);
            _rebornWidget?.Show(_rebornCost);
        }

        private void ShowShareReBornWindow()
        {
            BlackMaskSwitch(true);
            _shareRebornWidget?.Show();
        }

        /// <summary>
        /// Called by both revive widgets with whether the player accepted and whether the share
        /// widget answered; the mask that either window opened is cleared first.
        /// </summary>
        private void CheckReBorn(bool isReBron, bool isShareReborn)
        {
            BlackMaskSwitch(false);
            if (isReBron)
            {
                if (isShareReborn)
                {
                    AppCore.Facade.SendNotification("homelandchallengetowercmds_share_reborn_contiune_game");
                    return;
                }
                // A paid revive defers the flower deduction and the title icon notice by 0.6
                // seconds on the current scene's timer.
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    AppCore.Facade.SendNotification("homelandcmds_reduce_flower_title_flower_count", _rebornCost);
                    AppCore.Facade.SendNotification("homelandcmds_get_flower_title_icon_trans", "挑战塔复活");
                }, 0.6f, true);
                return;
            }
            // Declining the share re-runs the failure check with isShareClose set, which skips the
            // share branch, so the paid window or the free fast revive follows.
            if (isShareReborn)
            {
                CheckEndOrRestart(true);
                return;
            }
            AppCore.Facade.SendNotification("homelandchallengetowercmds_show_end_settlement_panel");
        }

        /// <summary>
        /// With enough flowers, the share offer comes first when the boss index is 3 or more, the
        /// account is logged in and no share was just declined; otherwise the paid window opens.
        /// Without enough flowers a fast revive notice goes out. Example: boss index 3, logged in,
        /// enough flowers for 10: share offer, then the paid window, then the settlement panel
        /// after a second refusal.
        /// </summary>
        private void CheckEndOrRestart(bool isShareClose = false)
        {
            if (CheckReBoneCost())
            {
                if (!isShareClose && _towerProxy.GetCurrentBossIndex() >= 3 
                && AppCore.Facade.GetProxy<GameProxy>("GameProxy").IsLoginAccount())
                {
                    // The share widget itself opens later, when a show_share notice for this share
                    // type reaches HandleNotices.
                    AppCore.Facade.SendNotification("shareinformationcmds_init_share", ShareType.挑战塔复活);
                    return;
                }
                ShowReBornWindow();
                return;
            }
            //免费复活
            AppCore.Facade.SendNotification("homelandchallengetowercmds_fast_reborn");
        }

        private bool CheckReBoneCost()
        {
            return AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCheckFlowerIsEnough(_rebornCost);
        }

        /// <summary>
        /// Each window this mediator opens turns the mask on, and each exit path turns it off.
        /// </summary>
        private void BlackMaskSwitch(bool enable)
        {
            if (_view.Mask != null)
            {
                _view.Mask.SetActive(enable);
            }
        }
    }
}
