/*
 * Connects the ice cream reward to the writing-step flow as a block. It supplies no proxies or
 * commands. It adds a W_IceCreamWidget on the interaction transform, uses it as the shared
 * interaction widget, and sets the pen sprites and color. Each reset passes the stroke count from
 * _wProxy to the widget's Init together with FinishGame. When that callback runs, ExitGame waits
 * 0.6 seconds and then calls Finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class W_IceCreamBlock:WriteInteractionBaseBlock
    {
        public const string NAME = "W_IceCreamBlock";
        
        private W_IceCreamWidget _iceCreamWidget;
        
        #region 初始相关

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="mediatorName"></param>
        public W_IceCreamBlock(string mediatorName) : base(mediatorName)
        {

        }
        public W_IceCreamBlock(string mediatorName,BaseView view) : base(mediatorName,view)
        {

        }
        
        /// <summary>
        /// 初始化需要的代理
        /// </summary>
        /// <returns></returns>
        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            return null;
        }
        
        /// <summary>
        /// 初始化需要的命令
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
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

        protected override void OnRegistered()
        {
            
        }

        protected override void OnRemoved()
        {
            
        }


        protected override void InitPageItem()
        {
            // Reads _interactionWidget.PageItems, which depends on InitWidget having set
            // _interactionWidget.
            SendNotification("writestepcmds_page_items_configuration_complete",new PageItemInfo_IceCream().pageItemInfoDic,_interactionWidget.PageItems);
        }

        protected override void InitWidget()
        {
            _iceCreamWidget = AddWidget<W_IceCreamWidget>(_interactionTrans);
            // Storing the widget in the base field lets base-class code work through the same
            // instance.
            _interactionWidget = _iceCreamWidget;
        }

        protected override void ResetInitInteraction()
        {
            
            // Forget starts the UniTask without awaiting it, so the reset returns at once while
            // the widget sets itself up.
            _iceCreamWidget.Init(_wProxy.strokeCount,FinishGame).Forget();
            
        }
        
        #endregion


        #region 交互
        protected override void SetPenColorAndSpritePath()
        {
            _penFreeSpritePath = null;
            _penSpritePath = "writestep_icecream.seg/ui/start.png";
            _guideSpritePath = "writestep_icecream.seg/ui/end.png";
            _penColor = new Color(0.8901961f,0.3921569f,0.2431373f,1);
        }
        #endregion
        
        
        #region 结束相关

        public void FinishGame()
        {
            // Runs the exit on _refSObject as a coroutine, so the 0.6 second wait does not block
            // the caller.
            ChineseCharacterUtility.StartCor(_refSObject,ExitGame());
        }

        IEnumerator ExitGame()
        {
            yield return Coro.Wait(0.6f);
            Finish();
        }
        #endregion
    }
}
