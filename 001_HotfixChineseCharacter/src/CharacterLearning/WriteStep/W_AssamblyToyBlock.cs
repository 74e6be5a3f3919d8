/*
 * Interaction block for the write-to-assemble-toys step. It registers AssamblyToyProxy beside the
 * base proxies and creates the toy widget, which also serves as the generic interaction widget. It
 * forwards the tray RectTransform from the window mediator to that widget. When the page loads, it
 * clears old spotlight effects and reports the page item layout. Finishing waits 0.6 seconds
 * before calling the base Finish.
 */
using PureMVC.Interfaces;
using XPI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks;
using UnityEngine.UI;
using ILRuntime.Redstone;
using PureMVC.Patterns.Proxy;
using PureMVC.Patterns.Command;
using DG.Tweening;
using Babybus.Evo.AssetToolkit;
using Babybus.Evo.SubAppSys;
using Hotfix.ChineseCharacter.CharacterLearning;
namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class W_AssamblyToyBlock : WriteInteractionBaseBlock
    {
        public new const string NAME = "W_AssamblyToyBlock";

        private W_AssamblyToyWidget _assamblyToyWidget;

        public W_AssamblyToyBlock(string mediatorName) : base (mediatorName)
        {
        }
        
        public override List<IProxy> RegisterProxies()
        {
            // The base call fills _registerProxies, which this block then extends and returns.
            base.RegisterProxies();

            _registerProxies.Add(new AssamblyToyProxy());

            return _registerProxies;
        }
        
        /// <summary>
        /// The block declares no command types of its own.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }
        
        /// <summary>
        /// 绑定订阅通知
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("w_assamblytoycmds_toy_u_i");

            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "w_assamblytoycmds_toy_u_i":
                    // Sent by the tray mediator's OnShowed, so the widget gets the tray only after
                    // the window has shown.
                    _assamblyToyWidget.mgrWidget.toysUITF = args[0] as RectTransform;
                    break;
            }
            
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
        
        protected override void InitPageItem()
        {
            // Any children left under the spotlight effect node are destroyed. The loop runs from
            // the last index down so each index stays valid while children are removed.
            _assamblyToyWidget.showFloorEF = _interactionWidget.PageItems.transform.Find("新字教学-写字拼玩具-拼装区/展示射灯特效").gameObject;
            int count = _assamblyToyWidget.showFloorEF.transform.childCount;
            if (count > 0)
            {
                for (int i = count - 1; i >= 0; i--)
                {
                    GameObject.Destroy(_assamblyToyWidget.showFloorEF.transform.GetChild(i).gameObject);
                }
            }
            // Announces that the page items are configured, sending this step's item info and the
            // page item root.
            SendNotification("writestepcmds_page_items_configuration_complete", new PageItemInfo_AssamblyToy().pageItemInfoDic, _interactionWidget.PageItems);

        }
        
        protected override void InitWidget()
        {
            _assamblyToyWidget = AddWidget<W_AssamblyToyWidget>(_interactionTrans);
            // The same instance is kept in both fields, so base-class code that uses
            // _interactionWidget reaches the toy widget.
            _interactionWidget = _assamblyToyWidget;
        }



        protected override void ResetInitInteraction()
        {
            // A reset starts from strokeCount, while course mode below uses allStrokeCount.
            _assamblyToyWidget.Init(_wProxy.strokeCount, FinishGame).Forget();
        }


        protected override void SetCourseInitInteraction()
        {
            _assamblyToyWidget.Init(_wProxy.allStrokeCount, FinishGame).Forget();
        }

        protected override void SetPenColorAndSpritePath()
        {
            _penFreeSpritePath = null;
            _penSpritePath = "writestep_assamblytoy.seg/ui/start.png";
            _guideSpritePath = "writestep_assamblytoy.seg/ui/end.png";
            // The pen color is RGB 253, 155, 116 on a 0–255 scale, fully opaque.
            _penColor = new Color(253f / 255f, 155.0f / 255f, 116f / 255f, 1);
        }

        public void FinishGame()
        {
            // The coroutine is run through _refSObject, and the step finishes after the 0.6-second
            // wait.
            ChineseCharacterUtility.StartCor(_refSObject, ExitGame());
        }

        IEnumerator ExitGame()
        {
            yield return Coro.Wait(0.6f);
            Finish();
        }
    }
}
