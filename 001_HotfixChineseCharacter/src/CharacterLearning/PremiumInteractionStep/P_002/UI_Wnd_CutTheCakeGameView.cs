/*
 * Window view for the card game. It loads from the AB prefab path, builds its mediator and finds
 * the two card transforms and the effect player under itself. The mediator animates these objects
 * and reads taps on them.
 */
using UnityEngine;
using UnityEngine.UI;
using App.Main.Effects;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    public class UI_Wnd_CutTheCakeGameView : WindowView
    {
        public const string AB = ("p_002.seg/prefab/ui/" + "ui_wnd_cutthecakegame.prefab");

        /// <summary>
        /// Passes itself to the mediator, which casts it back to reach ThreeCard, FourCard and
        /// EffectPlayer.
        /// </summary>
        protected override void InitMediator()
        {
            // 初始化Mediator
            UI_Wnd_CutTheCakeGameMediator mediator = new UI_Wnd_CutTheCakeGameMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        public RectTransform ThreeCard { get; private set; }
        public RectTransform FourCard { get; private set; }
        public EffectPlayer EffectPlayer { get; private set; }
        
        protected override void InitFinder()
        {
            // Base lookup runs first, then the child objects are located by path under this
            // transform.
            base.InitFinder();
            // 初始化组件引用
            this.ThreeCard = BaseView.FindObject(@"CardOpitions/三", this.transform).GetComponent<RectTransform>();
            this.FourCard = BaseView.FindObject(@"CardOpitions/四", this.transform).GetComponent<RectTransform>();
            this.EffectPlayer = BaseView.FindObject(@"EffectPlayer", this.transform).GetComponent<EffectPlayer>();
        }
    }
}
