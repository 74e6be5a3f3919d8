#if !LOGIC_SERVER

using System;
using App.Main.Effects;
using DG.Tweening;
using UnityEngine;
using XPI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlBoatSettlementPanelWidget : BaseWidget
    {
        private HlBoatFailPanelWidget _failPanelWidget;

        private HlBoatSuccessPanelWidget _successPanelWidget;

        protected override void Initialize()
        {
            base.Initialize();
            
            _failPanelWidget = AddWidget<HlBoatFailPanelWidget>(BaseView.FindObject("再试一次", transform).transform);
            _successPanelWidget = AddWidget<HlBoatSuccessPanelWidget>(BaseView.FindObject("成功结算", transform).transform);
        }

        public void ShowSettlement(EffectPlayer effectPlayer,bool isSuccess)
        {
            Log.Info(string.Format("开始进行ui结算表现:{0}", isSuccess), Color.green);

            if (isSuccess)
            { 
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ResetPlayerLoseCount();
                
                _successPanelWidget.ShowSuccessPanel(effectPlayer);
            }
            else
            {
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").UpdatePlayerLoseCount();
                
                _failPanelWidget.ShowFailPanel();
            }
        }

        public void ReStartGameState()
        {
            _successPanelWidget.HideSuccessPanel();
            
            _failPanelWidget.HideFailPanel();
        }

        public void SetSpriteButtonTrans(Transform trans)
        {
            _successPanelWidget.SetSpriteButtonTrans(trans); 
        }
        
        protected HlBoatSettlementPanelWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
#endif
