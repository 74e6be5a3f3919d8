/*
 * Hosts the gift-modify writing game. It creates W_PlayGiftModifyWidget on the interaction
 * transform and makes it the block's interaction widget, then sends the page-item configuration
 * and sets pen sprites and colour. On each reset it starts the widget with the stroke count and
 * FinishGame as completion callback; FinishGame waits 0.6 s before calling Finish.
 */
using System;
using System.Collections;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    // ReSharper disable once InconsistentNaming
    public class W_PlayGiftModifyBlock : WriteInteractionBaseBlock
    {
        public const string NAME = "W_PlayGiftModifyBlock";
        private W_PlayGiftModifyWidget _playGiftWidget;

        public W_PlayGiftModifyBlock(string mediatorName) : base(mediatorName)
        {
        }

        public override System.Collections.Generic.Dictionary<string, Type> RegisterCommandTypes()
        {
            // This block registers no commands.
            return null;
        }

        protected override void InitPageItem()
        {
            // Reads _interactionWidget.PageItems, which InitWidget assigns.
            SendNotification("writestepcmds_page_items_configuration_complete", new PageItemInfo_PlayGiftModify().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void InitWidget()
        {
            _playGiftWidget = AddWidget<W_PlayGiftModifyWidget>(_interactionTrans);
            _interactionWidget = _playGiftWidget;
        }

        protected override void ResetInitInteraction()
        {
            // Forget runs the async Init without awaiting it; the end of play arrives through the
            // FinishGame callback instead.
            _playGiftWidget.Init(_wProxy.strokeCount, FinishGame).Forget();
        }

        protected override void SetPenColorAndSpritePath()
        {
            _penFreeSpritePath = null;
            _penSpritePath = "writestep_playgiftmodify.seg/ui/start.png";
            _guideSpritePath = "writestep_playgiftmodify.seg/ui/end.png";
            // Unity colour channels are 0 to 1 floats, so 252, 168 and 177 are each divided by
            // 255.
            _penColor = new Color(252f / 255f, 168f / 255f, 177f / 255f);
        }

        public void FinishGame()
        {
            _refSObject.StartCor(ExitGame());
        }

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
