/*
 * Wires the shopping variant of the write step interaction. It creates W_ShoppingWidget under the
 * interaction transform and makes it the shared interaction widget, publishes the shopping page
 * item table, and sets the pen and guide sprites and the pen colour. It then starts the widget
 * with the stroke count; when the widget reports that the game is over, the block waits 0.6
 * seconds on a coroutine and calls Finish.
 */
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
	public class W_ShoppingBlock : WriteInteractionBaseBlock
	{
        /// <summary>
        /// 模块实例名称
        /// </summary>
        public const string NAME = "W_ShoppingBlock";

        W_ShoppingWidget _shoppingWidget;

        public W_ShoppingBlock(string mediatorName): base(mediatorName)
        {

        }

        protected override void OnRegistered()
        {
          
        }
        protected override void InitPageItem()
        {
            // This dereferences _interactionWidget, which is assigned only in InitWidget, so
            // InitWidget must already have run.
            AppCore.Facade?.SendNotification(
                "writestepcmds_page_items_configuration_complete", new PageItemInfo_Shopping().pageItemInfoDic, _interactionWidget.PageItems);
        }
        protected override void InitWidget()
        {
            _shoppingWidget = AddWidget<W_ShoppingWidget>(_interactionTrans);
            _interactionWidget = _shoppingWidget;
        }
        protected override void ResetInitInteraction()
        {
            // Forget discards the returned UniTask, so this returns before the widget's Init
            // completes. FinishGame becomes the widget's completion callback.
            _shoppingWidget.Init(_wProxy.strokeCount, FinishGame).Forget();
        }
        protected override void SetPenColorAndSpritePath()
        {
            _penFreeSpritePath = "writestep_shopping.seg/ui/start_free.png";
            _penSpritePath = "writestep_shopping.seg/ui/start.png";
            _guideSpritePath = "writestep_shopping.seg/ui/end.png";
            // On a 0 to 255 scale this is about (71, 180, 230).
            _penColor = new UnityEngine.Color(0.2784314f, 0.7058824f, 0.9019608f);
        }

        private void FinishGame()
        {
            ChineseCharacterUtility.StartCor(
                _refSObject, ExitGame());
        }

        private System.Collections.IEnumerator ExitGame()
        {
            yield return ILRuntime.Redstone.Coro.Wait(0.6f);
            Finish();
        }

        protected override void OnRemoved()
        {
        }
    }
}
