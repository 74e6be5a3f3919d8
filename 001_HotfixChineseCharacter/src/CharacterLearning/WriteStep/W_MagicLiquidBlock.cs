/*
 * Hosts the magic-liquid writing step. It registers W_MagicLiquidProxy, creates
 * W_MagicLiquidWidget as the interaction widget, sends the page item table and sets pen and guide
 * graphics. When the widget reports completion, the step finishes after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class W_MagicLiquidBlock : WriteInteractionBaseBlock
    {
        public const string NAME = "W_MagicLiquidBlock";

        private W_MagicLiquidWidget _magicLiquidWidget;

        public W_MagicLiquidBlock(string mediatorName) : base(mediatorName)
        {

        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<IProxy> RegisterProxies()
        {
            // Adds the magic-liquid proxy to the list filled by the base call.
            base.RegisterProxies();
            _registerProxies.Add(new W_MagicLiquidProxy());
            return _registerProxies;
        }

        protected override void InitPageItem()
        {
            // Reads _interactionWidget.PageItems, so InitWidget must have assigned the widget
            // first.
            SendNotification(WriteStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE, new PageItemInfo_MagicLiquid().pageItemInfoDic,
                _interactionWidget.PageItems);
        }

        protected override void InitWidget()
        {
            _magicLiquidWidget = AddWidget<W_MagicLiquidWidget>(_interactionTrans);
            // The same instance is kept under both fields, so base code and this class drive one
            // widget.
            _interactionWidget = _magicLiquidWidget;
        }

        protected override void ResetInitInteraction()
        {
            // Fire-and-forget: Init is not awaited, and FinishGame is passed as its completion
            // callback.
            _magicLiquidWidget.Init(_wProxy.strokeCount, FinishGame).Forget();
        }

        protected override void SetPenColorAndSpritePath()
        {
            _penFreeSpritePath = "writestep_magicliquid.seg/ui/start_free.png";
            _penSpritePath = "writestep_magicliquid.seg/ui/start.png";
            _guideSpritePath = "writestep_magicliquid.seg/ui/end.png";
            // The channel values 71, 180 and 230 are converted by Color255To1, with full alpha.
            _penColor = new Color(71f.Color255To1(), 180f.Color255To1(), 230f.Color255To1(), 1f);
        }

        private void FinishGame()
        {
            ChineseCharacterUtility.StartCor(_refSObject, ExitGame());
        }

        /// <summary>
        /// Waits 0.6 s after the widget reports completion before calling Finish.
        /// </summary>
        IEnumerator ExitGame()
        {
            yield return Coro.Wait(0.6f);
            Finish();
        }

        protected override void OnRegistered()
        {

        }

        protected override void OnRemoved()
        {

        }
    }
}
