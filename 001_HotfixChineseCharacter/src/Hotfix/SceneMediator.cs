/*
 * Mediator for a scene. Registration runs OnInitData, then OnInitWidget, then OnRegistered, and
 * subclasses declare the proxies and command types the scene needs. It also exposes the scene's
 * EffectPlayer and provides no-op hooks for manual UI binding, a final call and disposal
 * preparation.
 */
using App.Common;
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using App.Main.Effects;
namespace Hotfix
{

    public abstract class SceneMediator : BaseMediator
    {

        protected SceneMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {
        }

        private EffectPlayer _effectPlayer;
        /// <summary>
        /// GameObject.Find with a leading slash finds only an active root object named
        /// EffectPlayer. The component is cached once found; otherwise the search repeats on every
        /// read.
        /// </summary>
        public EffectPlayer EffectPlayer
        {
            get
            {
                if (_effectPlayer == null)
                {
                    var effectTrans = GameObject.Find("/EffectPlayer");
                    if (effectTrans != null)
                    {
                        _effectPlayer = effectTrans.GetComponent<EffectPlayer>();
                    }
                }
                return _effectPlayer;
            }
        }
        public override void OnRegister()
        {
            OnInitData();
            OnInitWidget();
            OnRegistered();
        }

        #region Override Method

        public virtual void OnInitData()
        {
        }

        public virtual void OnInitWidget()
        {
        }

        /// <summary>
        /// 手动绑定更新UI，库中的UIManager类的BindNotification方法用来连接UI元素的更新
        /// 有的时候需要符合条件才调用，需要手动调用来刷新
        /// </summary>
        public virtual void ManualBindUI()
        {
        }

        /// <summary>
        /// 运行时被调用，注意回收引用
        /// </summary>
        public virtual void OnFinalCall()
        {
            
        }
        public virtual void OnPrepareDispose()
        {
            
        }
        
        #endregion


        #region 逻辑块

        public abstract List<IProxy> RegisterProxies();
        public abstract Dictionary<string, Type> RegisterCommandTypes();

        #endregion
    }
}
