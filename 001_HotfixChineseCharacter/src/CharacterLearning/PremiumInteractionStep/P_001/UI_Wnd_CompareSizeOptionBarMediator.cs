/*
 * Runs the option bar of the size-comparison game. It pairs each of three cake cards with the line
 * slot at the same child index, reveals the cards one at a time, and finishes the game once all
 * three are placed. Progress arrives as notices sent by the card widgets, and _putNum counts
 * placements and picks the card to show next.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class UI_Wnd_CompareSizeOptionBarMediator: ViewMediator
    {
        public new  const string NAME = "UI_Wnd_CompareSizeOptionBarMediator";
        private readonly UI_Wnd_CompareSizeOptionBarView _view;
        
        
        private CompareSizeGameWidget _compareSizeGameWidget;
        private CompareSizeCakeItemWidget[] _cardItems;
        private Transform[] _lineTransforms;
        private int _putNum = 0;
        
        public UI_Wnd_CompareSizeOptionBarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // as gives null when the view component is of another type.
            _view = viewComponent as UI_Wnd_CompareSizeOptionBarView;
        }
	    
        public override List<string> ListenNotices() {
            return new List<string>() {
                "comparesizegamecmds_match_card",
                "comparesizegamecmds_match_tip",
                "comparesizegamecmds_stop_match_tip",
            };
        }

        public override void HandleNotices(string name, object[] args) {
            switch (name) {
                case "comparesizegamecmds_match_card":
                    AddPutNum();
                    break;
                case "comparesizegamecmds_match_tip":
                    ShowLineTip();
                    break;
                case "comparesizegamecmds_stop_match_tip":
                    StopLineTip();
                    break;
            }
        }

        public override void OnInitData()
        {
            // The cast throws if data[0] is not a CompareSizeGameWidget.
            _compareSizeGameWidget = (CompareSizeGameWidget)_view.data[0];
        }
	    
        public override void OnInitWidget()
        {
            // LineParent and CardParent each need at least three children, and card i gets line i
            // as its only valid target.
            _lineTransforms = new Transform[3];
            for (int i = 0; i < _lineTransforms.Length; i++)
            {
                _lineTransforms[i] = _view.LineParent.transform.GetChild(i);
            }
            
            _cardItems = new CompareSizeCakeItemWidget[3];
            for (int i = 0; i < _cardItems.Length; i++)
            {
                _cardItems[i] = AddWidget<CompareSizeCakeItemWidget>(_view.CardParent.transform.GetChild(i));
                _cardItems[i].Init(_lineTransforms[i],_view.EffectPlayer);
            }
        }
        
        protected override void OnRegistered()
        {
            // Reveals card 0; _cardItems must already be filled by OnInitWidget.
            _cardItems[_putNum].Show();
        }

        private void AddPutNum()
        {
            // After the first match _putNum becomes 1 and card 1 is shown. The third match makes
            // it 3, which reaches _cardItems.Length, so FinishGame runs instead of an out-of-range
            // Show.
            _putNum++;

            if (_putNum>=_cardItems.Length)
            {
                _compareSizeGameWidget.FinishGame();
            }
            else
            {
                _cardItems[_putNum].Show();
            }
        }

        private void ShowLineTip()
        {
        }
        
        private void ShowLight(Transform lineTransform)
        {
        }

        private void StopLineTip()
        {
        }

        protected override void OnRemoved()
        {
            
        }
    }
}
