/*
 * Mediator for the toy-assembly writing step. It creates W_AssamblyToyModifyWidget as the
 * interaction widget, sends page item settings and starts the widget with the stroke count. It
 * also sets the pen and guide sprites and the pen colour. When the widget reports completion, the
 * step finishes after a 0.6 s delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class W_AssamblyToyModifyBlock : WriteInteractionBaseBlock
    {
        public const string NAME = "W_AssamblyToyModifyBlock";

        private W_AssamblyToyModifyWidget _assamblyToyWidget;

        public W_AssamblyToyModifyBlock(string mediatorName) : base(mediatorName)
        {

        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {

        }

        protected override void InitPageItem()
        {
            // Reads _interactionWidget.PageItems, which only InitWidget sets, so InitWidget must
            // already have run.
            SendNotification("writestepcmds_page_items_configuration_complete", new PageItemInfo_AssamblyToyModify().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void InitWidget()
        {
            _assamblyToyWidget = AddWidget<W_AssamblyToyModifyWidget>(_interactionTrans);
            _interactionWidget = _assamblyToyWidget;
        }

        protected override void ResetInitInteraction()
        {
            // FinishGame is the completion callback. The returned UniTask is not awaited; Forget
            // lets it run on its own.
            _assamblyToyWidget.Init(_wProxy.strokeCount, FinishGame).Forget();
        }

        protected override void SetPenColorAndSpritePath()
        {
            _penFreeSpritePath = null;
            _penSpritePath = "writestep_assamblytoymodify.seg/ui/start.png";
            _guideSpritePath = "writestep_assamblytoymodify.seg/ui/end.png";
            // RGB 253, 155, 116 out of 255, about 0.99, 0.61 and 0.45, fully opaque.
            _penColor = new Color(253f / 255, 155f / 255, 116f / 255, 1);
        }

        private void FinishGame()
        {
            // The delay runs as a coroutine on _refSObject, so Finish is called 0.6 s after the
            // widget reports completion.
            ChineseCharacterUtility.StartCor(_refSObject, ExitGame());
        }

        IEnumerator ExitGame()
        {
            yield return Coro.Wait(0.6f);
            Finish();
        }
    }

}
