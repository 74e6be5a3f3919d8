/*
 * Write-interaction block for the eat-food game. It registers its proxy, wraps the interaction
 * transform in an eat-food widget, sets the pen and guide sprites and the pen colour, and starts
 * the widget with a stroke count. A reset uses the proxy's strokeCount, while a course setup uses
 * allStrokeCount. Both pass FinishGame, which waits 0.6 s in a coroutine before calling Finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using Cysharp.Threading.Tasks;
using Hotfix;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class W_EatFoodBlock : WriteInteractionBaseBlock
    {
        public new const string NAME = "W_FishingBlock";

        private W_EatFoodWidget _eatFoodWidget;

        public W_EatFoodBlock(string mediatorName) : base(mediatorName)
        {
        }

        public W_EatFoodBlock(string mediatorName, BaseView view)
            : base(mediatorName, view)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            base.RegisterProxies();
            // Adds this game's proxy to the list that the base call filled.
            _registerProxies.Add(new W_EatFoodProxy());
            return _registerProxies;
        }

        protected override void InitWidget()
        {
            _eatFoodWidget = AddWidget<W_EatFoodWidget>(_interactionTrans);
            // The same widget is also stored as the base interaction widget, so base-class code
            // works through it.
            _interactionWidget = _eatFoodWidget;
        }

        protected override void InitPageItem()
        {
            // Sends the page-item table and the widget's page items together in one notice.
            SendNotification("writestepcmds_page_items_configuration_complete",
                new object[] { new PageItemInfo_Fishing().pageItemInfoDic, _interactionWidget.PageItems });
        }

        protected override void ResetInitInteraction()
        {
            // Forget starts the async init without awaiting it; FinishGame is called back when the
            // game ends.
            _eatFoodWidget.Init(_wProxy.strokeCount, FinishGame).Forget();
        }

        protected override void SetCourseInitInteraction()
        {
            _eatFoodWidget.Init(_wProxy.allStrokeCount, FinishGame).Forget();
        }

        protected override void SetPenColorAndSpritePath()
        {
            _penFreeSpritePath = null;
            _penSpritePath = "writestep_eatfood.seg/ui/start.png";
            _guideSpritePath = "writestep_eatfood.seg/ui/end.png";
            // Pen colour as RGBA bytes, fully opaque.
            _penColor = new Color32(227, 100, 62, 255);
        }

        public void FinishGame()
        {
            // The exit runs as a coroutine on the shared scene object, so FinishGame returns at
            // once and the delay does not hold up its caller.
            _refSObject.StartCor(ExitGame());
        }

        private IEnumerator ExitGame()
        {
            yield return ILRuntime.Redstone.Coro.Wait(0.6f);
            Finish();
        }
    }
}
