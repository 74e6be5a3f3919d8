/*
 * Runs the fishing variant of the write-step interaction on top of the base block. It creates the
 * fishing widget and makes it the interaction widget, registers its proxy and publishes the page
 * item layout. It also sets the pen colour and sprites, and starts the widget with a stroke count.
 * The widget calls FinishGame when done, which waits half a second on the shared coroutine runner
 * and then calls Finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cysharp.Threading.Tasks;
using PureMVC.Interfaces;

using ILRuntime.Redstone;


namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class W_FishingBlock : WriteInteractionBaseBlock
    {
        #region fields

        public new const string NAME = "W_FishingBlock";

        private W_FishingWidget _fishWidget;

        #endregion

        #region ILocal

        public W_FishingBlock(string mediatorName) : base(mediatorName)
        { }

        public W_FishingBlock(string mediatorName, BaseView view)
            : base(mediatorName, view) {}

        #endregion

        public override List<IProxy> RegisterProxies()
        {
            // The base call fills _registerProxies first, and the fishing proxy is appended to
            // that list.
            base.RegisterProxies();
            _registerProxies.Add(new W_FishingProxy());
            return _registerProxies;
        }

        protected override void InitWidget()
        {
            _fishWidget = AddWidget<W_FishingWidget>(_interactionTrans);
            // Also stored in the base field, so InitPageItem and other base code reach the same
            // widget.
            _interactionWidget = _fishWidget;
        }

        protected override void InitPageItem()
        {
            // Sends the fishing layout table together with the widget's page items.
            SendNotification("writestepcmds_page_items_configuration_complete", new PageItemInfo_Fishing().pageItemInfoDic
                            , _interactionWidget.PageItems);
        }

        protected override void ResetInitInteraction()
        {
            // A reset starts with strokeCount, while a course start uses allStrokeCount; both fire
            // the widget's async Init without awaiting it.
            _fishWidget.Init(_wProxy.strokeCount, FinishGame).Forget();
            SendNotification("scenecameracmds_enable_up_ui_camera");
        }

        protected override void SetCourseInitInteraction()
        {
            _fishWidget.Init(_wProxy.allStrokeCount, FinishGame).Forget();
            SendNotification("scenecameracmds_enable_up_ui_camera");
        }

        protected override void SetPenColorAndSpritePath()
        {
            _penFreeSpritePath = null;
            _penSpritePath = "writestep_fishing.seg/ui/start.png";
            _guideSpritePath = "writestep_fishing.seg/ui/end.png";
            // RGB 253, 155, 116 scaled to the 0 to 1 range.
            _penColor = new Color(253f / 255f, 155f / 255f, 116.0f / 255f, 1f);
        }

        public void FinishGame()
        {
            _refSObject.StartCor(ExitGame());
        }

        IEnumerator ExitGame()
        {
            yield return Coro.Wait(0.5f);
            Finish();
        }
    }
}
