/*
 * Binds the candle window prefab. InitFinder looks up the two card RectTransforms and the effect
 * player by path under this transform. InitMediator creates the mediator that animates them.
 */
using App.Main.Effects;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    public class UI_Wnd_PlaceCandlesGameView : WindowView
    {
        public const string AB = "p_002.seg/prefab/ui/ui_wnd_placecandlesgame.prefab";
        public RectTransform ThreeCard { get; private set; }
        public RectTransform FourCard { get; private set; }
        public EffectPlayer EffectPlayer { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_PlaceCandlesGameMediator(this);
            this.InitViewMediator(mediator);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The card lookups use the child names as they stand in the prefab. A renamed child
            // would break this GetComponent call.
            ThreeCard = BaseView.FindObject("CardOpitions/三", transform).GetComponent<RectTransform>();
            FourCard = BaseView.FindObject("CardOpitions/四", transform).GetComponent<RectTransform>();
            EffectPlayer = BaseView.FindObject("EffectPlayer", transform).GetComponent<EffectPlayer>();
        }
    }
}
