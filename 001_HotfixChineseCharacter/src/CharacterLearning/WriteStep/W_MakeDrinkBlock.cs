/*
 * Mediator for the juice-making writing interaction. It adds MakeDrinkProxy to the proxies it
 * registers, creates W_MakeDrinkWidget on the interaction transform, sets the pen sprites and
 * colour, and starts the widget with a stroke count. When the widget reports completion through
 * FinishGame, a coroutine waits 0.6 s and then calls Finish. InitWidget must run before the init
 * and page-item overrides, because they use the widgets it assigns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// 写字果汁的中介
    /// </summary>
    public class W_MakeDrinkBlock : WriteInteractionBaseBlock
    {
        public new const string NAME = "W_MakeDrinkBlock";
        private W_MakeDrinkWidget _makeDrinkWidget;
        
        public W_MakeDrinkBlock(string mediatorName)
            : base(mediatorName)
        {
        }
        
        public W_MakeDrinkBlock(string mediatorName, BaseView view)
            : base(mediatorName, view)
        {
        }
        
        public override List<IProxy> RegisterProxies()
        {
            // The base call fills _registerProxies first, and this proxy is added to that same
            // list.
            base.RegisterProxies();
            _registerProxies.Add(new MakeDrinkProxy());
            return _registerProxies;
        }
        
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // Returning null means this block registers no commands.
            return null;
        }

        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
        }

        protected override void InitPageItem()
        {
            // Sends a freshly built layout dictionary together with the widget's page items under
            // this notice name.
            SendNotification("writestepcmds_page_items_configuration_complete", new PageItemInfo_MakeDrink().pageItemInfoDic,
                _interactionWidget.PageItems);
        }

        protected override void InitWidget()
        {
            _makeDrinkWidget = AddWidget<W_MakeDrinkWidget>(_interactionTrans);
            // Stored as the base interaction widget too, so the shared base logic, such as
            // InitPageItem's PageItems, works on it.
            _interactionWidget = _makeDrinkWidget;
        }

        protected override void ResetInitInteraction()
        {
            // A reset starts from strokeCount, while the course setup in SetCourseInitInteraction
            // uses allStrokeCount. Forget runs the async Init without awaiting it.
            _makeDrinkWidget.Init(_wProxy.strokeCount,FinishGame).Forget();
        }

        protected override void SetCourseInitInteraction()
        {
            _makeDrinkWidget.Init(_wProxy.allStrokeCount,FinishGame).Forget();
        }
        
        protected override void SetPenColorAndSpritePath()
        {
            // There is no separate free-pen sprite; the pen colour is given as RGB fractions with
            // full alpha.
            _penFreeSpritePath = null;
            _penSpritePath = "writestep_makedrink.seg/ui/start.png";
            _guideSpritePath = "writestep_makedrink.seg/ui/end.png";
            _penColor = new Color(0.8901961f,0.3921569f,0.2431373f,1);
        }
        
        public void FinishGame()
        {
            // Runs on _refSObject so the 0.6 s pause in ExitGame happens before Finish.
            ChineseCharacterUtility.StartCor(_refSObject,ExitGame());
        }
        
        private IEnumerator ExitGame()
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
