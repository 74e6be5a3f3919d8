/*
 * Shows the swimming race result and updates the player's lose count on HomelandProxy. A win
 * resets the count and opens the success panel with the caller's EffectPlayer; a loss updates the
 * count and opens the retry panel. ReStartGameState hides both panels, and the other public
 * methods pass straight through to the success panel.
 */
using App.Main.Effects;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 游泳比赛结算界面
    /// </summary>
    public class HlSwimmingGameSettlementPanelWidget : BaseWidget
    {
        //失败界面
        private HlSwimmingGameFailPanelWidget _failPanelWidget;
        //成功界面
        private HlSwimmingGameSuccessPanelWidget _successPanelWidget;

        protected HlSwimmingGameSettlementPanelWidget(Transform transform)
                : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Both child panels are bound by object name here, so every other method depends on
            // Initialize having run.
            _failPanelWidget = AddWidget<HlSwimmingGameFailPanelWidget>(BaseView.FindObject("再试一次", transform).transform);
            _successPanelWidget = AddWidget<HlSwimmingGameSuccessPanelWidget>(BaseView.FindObject("成功结算", transform).transform);
        }

        public void ShowSettlement(EffectPlayer effectPlayer,bool isSuccess)
        {
            Log.Info($"开始进行ui结算表现:{isSuccess}", Color.green);
            if (isSuccess)
            {
                // The lose count is reset on a win and updated on a loss before the matching panel
                // is shown.
                AppCore.Facade.GetProxy<HomelandProxy>().ResetPlayerLoseCount();
                _successPanelWidget.ShowSuccessPanel(effectPlayer);
            }
            else
            {
                AppCore.Facade.GetProxy<HomelandProxy>().UpdatePlayerLoseCount();
                _failPanelWidget.ShowFailPanel();
            }
        }
        

        public void ReStartGameState()
        {
            // Hides both panels whichever one was shown, so a restart leaves neither visible.
            _successPanelWidget.HideSuccessPanel();
            _failPanelWidget.HideFailPanel();
        }

        public void SetSpriteButtonTrans(Transform trans)
        {
            _successPanelWidget.SetSpriteButtonTrans(trans);
        }

        public void AllSettlementEnd()
        {
            _successPanelWidget.AllSettlementEnd();
        }

        public void OpenSettlementCheck()
        {
            _successPanelWidget.OpenSettlementCheck();
        }

        public void CloseSettlementCheck()
        {
            _successPanelWidget.CloseSettlementCheck();
        }
    }
}
