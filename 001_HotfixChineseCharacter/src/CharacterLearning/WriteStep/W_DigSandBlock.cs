/*
 * Mediator block for the dig-sand writing interaction. InitWidget creates W_DigSandWidget and
 * stores it as the interaction widget. ResetInitInteraction starts that widget's Init without
 * awaiting it and passes FinishGame as the completion callback. FinishGame then runs ExitGame,
 * which hides the scene objects, waits 0.6 s and calls base.Finish.
 */
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using ILRuntime.Redstone;
    using UnityEngine;
    using Coro = ILRuntime.Redstone.Coro;
    

    public class W_DigSandBlock : WriteInteractionBaseBlock
    {
        public new const string NAME = "W_DigSandBlock";

        private W_DigSandWidget _digSandWidget;
        

        public W_DigSandBlock(string mediatorName) : base(mediatorName)
        {
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // Returns null, so no command types are registered for this block.
            return null;
        }

        protected override void InitPageItem()
        {
            // Sends the dig-sand page-item layout with the widget's PageItems so the item
            // configuration can be applied.
            SendNotification("writestepcmds_page_items_configuration_complete", new PageItemInfo_DigSand().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void InitWidget()
        {
            _digSandWidget = AddWidget<W_DigSandWidget>(_interactionTrans);
            _interactionWidget = _digSandWidget;
        }

        protected override void ResetInitInteraction()
        {
             // Forget discards the returned task, so this method returns before the widget
             // finishes loading.
             _digSandWidget.Init(_wProxy.strokeCount, FinishGame).Forget();
        }

        protected override void SetPenColorAndSpritePath()
        {
            _penFreeSpritePath = "writestep_digsand.seg/ui/start_free.png";
            _penSpritePath = "writestep_digsand.seg/ui/start.png";
            _guideSpritePath = "writestep_digsand.seg/ui/end.png";
            _penColor = new Color(0.2784314f, 0.7058824f, 0.9019608f);
        }

        private void FinishGame()
        {
            
            ChineseCharacterUtility.StartCor(_refSObject, ExitGame());
        }

        IEnumerator ExitGame()
        {
            // The null check lets the block still call Finish after 0.6 s when no widget exists.
            _digSandWidget?.ScaleHideSceneObj();
            
            yield return Coro.Wait(0.6f);
            
            base.Finish();
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }
}
