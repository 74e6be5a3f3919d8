/*
 * Mediator bound to a WindowView. The constructor points the window back at the mediator, and
 * registration runs OnInitData, OnInitWidget and OnRegistered in that order. No-op hooks cover
 * disabling, showing, completed initialisation, disposal preparation and the back key.
 */
using PureMVC.Interfaces;
using UnityEngine;
using System.Runtime.CompilerServices;
using UnityEngine.Assertions;
using XPI;
using App.Main.Effects;

namespace Hotfix
{
    /// <summary>
    /// 改类应该由继承自Mediator的类代理创建
    /// </summary>
    public abstract class ViewMediator : BaseMediator
    {
        private EffectPlayer _effectPlayer;
        /// <summary>
        /// Only a WindowView gets the back-reference; any other viewComponent is passed to the base
        /// unchanged.
        /// </summary>
        protected ViewMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {
            //此Mediator因有窗口
            if (viewComponent is WindowView wView)
            {
                wView.mediator = this;
            }
        }

        /// <summary>
        /// Searches the window for a direct child named EffectPlayer. Returns null when the view is
        /// not a WindowView, and caches the component only once it is found.
        /// </summary>
        public EffectPlayer EffectPlayer
        {
            get
            {
                if (_effectPlayer == null)
                {
                    if (ViewComponent is WindowView wView)
                    {
                        var effectTrans = wView.transform.Find("EffectPlayer");
                        if (effectTrans != null)
                        {
                            _effectPlayer = effectTrans.GetComponent<EffectPlayer>();
                        }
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

        #region Prepare Method
        public virtual void OnInitData() { }
        public virtual void OnInitWidget() { }
        #endregion

        #region Active Method
        public virtual void OnDisable() { }
        public virtual void OnPrepareDispose() { }
        public virtual void OnShowed() { }
        public virtual void OnInitCompleted() { }
        #endregion


        /// <summary>
        /// 返回按键事件接收，true为事件被消费
        /// </summary>
        /// <returns></returns>
        public virtual bool OnKeyEventBack()
        {
            return false;
        }
    }
}
