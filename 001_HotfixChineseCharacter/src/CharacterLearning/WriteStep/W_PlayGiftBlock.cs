/*
 * Runs the gift-box writing interaction as a block. InitWidget creates W_PlayGiftWidget and makes
 * it the interaction widget. InitPageItem sends the PageItemInfo_PlayGift table with that widget's
 * page items. Both init hooks start the widget with a stroke count and FinishGame as its
 * completion callback, and FinishGame waits 0.6 before calling Finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    // 假交互 写字教学礼物
    public class W_PlayGiftBlock : WriteInteractionBaseBlock
    {
        public new const string NAME = "W_PlayGiftBlock";
        
        W_PlayGiftWidget _playGiftWidget;
        
        public W_PlayGiftBlock(string mediatorName) : base(mediatorName) { }
        
        public override List<IProxy> RegisterProxies()
        {
            base.RegisterProxies();
            return this._registerProxies;
        }
        
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        protected override void InitPageItem()
        {
            // Reads _interactionWidget, so InitWidget must have run first.
            this.SendNotification("writestepcmds_page_items_configuration_complete", new object[] { new PageItemInfo_PlayGift().pageItemInfoDic, this._interactionWidget.PageItems });
        }
        
        protected override void InitWidget()
        {
            this._playGiftWidget = this.AddWidget<W_PlayGiftWidget>(this._interactionTrans);
            this._interactionWidget = this._playGiftWidget;
        }
        
        protected override void SetCourseInitInteraction()
        {
            // A course start passes allStrokeCount and a reset passes strokeCount; Forget runs the
            // UniTask without awaiting it, so the hook returns at once.
            this._playGiftWidget.Init(this._wProxy.allStrokeCount, this.FinishGame).Forget();
        }
        
        protected override void ResetInitInteraction()
        {
            this._playGiftWidget.Init(this._wProxy.strokeCount, this.FinishGame).Forget();
        }
        
        protected override void SetPenColorAndSpritePath()
        {
            this._penFreeSpritePath = null;
            this._penSpritePath = "writestep_playgift.seg/ui/start.png";
            this._guideSpritePath = "writestep_playgift.seg/ui/end.png";
            // Pen color as RGBA bytes, fully opaque.
            this._penColor = new Color32(252, 168, 177, 255);
        }

        public void FinishGame()
        {
            // The widget calls this when play ends; Finish follows only after ExitGame's delay.
            ChineseCharacterUtility.StartCor(_refSObject,ExitGame());
        }

        IEnumerator ExitGame()
        {
            yield return Coro.Wait(0.6f);
            this.Finish();
        }
        
        protected override void OnRegistered()
        {
        }
        
        protected override void OnRemoved()
        {
        }
    }
}
