/*
 * Hosts the embroidery interaction of the writing step. It registers W_EmbroiderProxy, creates
 * W_EmbroiderWidget as the interaction widget, and starts it with the stroke count and a
 * completion callback. On completion it scales the scene object away, waits 0.6 seconds and calls
 * Finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class W_EmbroiderBlock : WriteInteractionBaseBlock
    {
        public const string NAME = nameof(W_EmbroiderBlock);

        private W_EmbroiderWidget _embroiderWidget;

        public W_EmbroiderBlock(string mediatorName) : base(mediatorName)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            // The base call fills _registerProxies first; the embroidery proxy is appended to that
            // list.
            base.RegisterProxies();
            _registerProxies.Add(new W_EmbroiderProxy());
            return _registerProxies;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        protected override void InitPageItem()
        {
            SendNotification("writestepcmds_page_items_configuration_complete", new PageItemInfo_Embroider().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void InitWidget()
        {
            _embroiderWidget = AddWidget<W_EmbroiderWidget>(_interactionTrans);
            // Also stored in the base field, so base-class code, such as InitPageItem's use of
            // PageItems, reaches this widget.
            _interactionWidget = _embroiderWidget;
        }

        protected override void ResetInitInteraction()
        {
            // Fire-and-forget: the async Init is not awaited, and FinishGame runs when the widget
            // invokes the callback.
            _embroiderWidget.Init(_wProxy.strokeCount, () => { FinishGame(); }).Forget();
        }

        protected override void SetPenColorAndSpritePath()
        {
            _penFreeSpritePath = "writestep_embroider.seg/ui/start_free.png";
            _penSpritePath = "writestep_embroider.seg/ui/start.png";
            _guideSpritePath = "writestep_embroider.seg/ui/end.png";
            // Components are on Unity's 0 to 1 scale, so 71/255 is about 0.28.
            _penColor = new Color(71f / 255f, 180f / 255f, 230f / 255f);
        }

        public void FinishGame()
        {
            ChineseCharacterUtility.StartCor(_refSObject, ExitGame());
        }

        private IEnumerator ExitGame()
        {
            _embroiderWidget.ScaleHideSceneObj();
            // Gives the hide 0.6 seconds to play before Finish.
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
