/*
 * Sets up the painting interaction step. It registers W_PaintingProxy alongside the base proxies,
 * creates a W_PaintingWidget as the interaction widget and sends the page item configuration. It
 * then starts the widget with the stroke count and a finish callback, and ends the step 0.6 s
 * after that callback fires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// 描图画
    /// </summary>
    public class W_PaintingBlock : WriteInteractionBaseBlock
    {
        public new const string NAME = nameof(W_PaintingBlock);

        //功能点
        private W_PaintingWidget _playGiftWidget;//喷绘Widget


        //构造
        public W_PaintingBlock(string mediatorName) : base(mediatorName)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            base.RegisterProxies();
            _registerProxies.Add(new W_PaintingProxy());
            return _registerProxies;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        protected override void InitPageItem()
        {
            // Relies on InitWidget having assigned _interactionWidget, whose PageItems are sent
            // together with the painting page item dictionary.
            SendNotification("writestepcmds_page_items_configuration_complete", new PageItemInfo_Painting().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void InitWidget()
        {
            _playGiftWidget = AddWidget<W_PaintingWidget>(_interactionTrans);
            _interactionWidget = _playGiftWidget;
        }

        protected override void ResetInitInteraction()
        {
            // Forget discards the returned UniTask, so the widget's async setup keeps running
            // after this method returns; FinishGame is the callback it invokes when done.
            _playGiftWidget.Init(_wProxy.strokeCount, FinishGame).Forget();
        }

        protected override void SetPenColorAndSpritePath()
        {
            _penFreeSprite = null;
            _penSpritePath = "writestep_painting.seg/ui/start.png";
            _guideSpritePath = "writestep_painting.seg/ui/end.png";
            // Byte channel values 253, 155 and 116 scaled to Unity's 0 to 1 colour range.
            _penColor = new Color(253.0f / 255.0f, 155.0f / 255.0f, 116.0f / 255.0f, 1f);
        }

        public void FinishGame()
        {
            ChineseCharacterUtility.StartCor(_refSObject, ExitGame());
        }

        IEnumerator ExitGame()
        {
            // The 0.6 s wait delays Finish after the widget reports completion.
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
