/*
 * Extension helpers that connect window and scene views to the shared PureMVC Facade by
 * registering mediators, proxies and commands and wiring view binder callbacks. A window mediator
 * is registered by InitViewMediator and later removed either by the binder's destroy callback or
 * by RemoveViewMediator, which also clears the callbacks. PrepareDestoryViewObject is the earlier
 * step that tells the Facade a window's mediator is about to be disposed. The block helpers only
 * forward to the Facade.
 */
using static Hotfix.AppCore;
using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// PureMVC框架工具类
    /// </summary>
    public static class PureMVCUtil
    {
        #region Window层面

        /// <summary>
        /// 初始化视图绑定的Mediator
        /// </summary>
        /// <param name="self"></param>
        /// <param name="mediator"></param>
        public static void InitViewMediator(this WindowView self, ViewMediator mediator)
        {
            // Only the name is captured by the destroy lambda below, so the lambda does not hold
            // the mediator object itself.
            string mediatorName = mediator.MediatorName;
            // The disable and back-key handlers are assigned, which replaces any earlier ones,
            // while the destroy handler is added with +=, so earlier destroy handlers still run.
            self.binder.OnViewDisable = mediator.OnDisable;
            self.binder.OnKeyEventBack = mediator.OnKeyEventBack;
            self.binder.OnViewDestroy += () =>
            {
                Facade.RemoveMediator(mediatorName);
            };
            // The window mediator goes through the Facade's scene-mediator registration entry.
            Facade.RegisterSceneMediator(mediator);
        }

        /// <summary>
        /// 在窗口被销毁前，移除掉对应的Mediator
        /// </summary>
        /// <param name="self"></param>
        internal static void PrepareDestoryViewObject(this WindowView self)
        {
            // Nothing happens when no mediator is attached, so this can be called on any window.
            if (self.mediator != null)
            {
                // 预先清理消息监听器
                Facade.OnViewMediatorPrepareDispose(self.mediator.MediatorName);
            }
        }

        /// <summary>
        /// 移除关联的ViewMediators
        /// </summary>
        /// <param name="self"></param>
        public static void RemoveViewMediator(this WindowView self)
        {
            // The mediator is removed first and then OnViewDestroy is set to null, so the destroy
            // lambda from InitViewMediator will not run a second removal.
            if (self.mediator != null)
            {
                Facade.RemoveMediator(self.mediator.MediatorName);
            }

            if (self.binder != null)
            {
                self.binder.OnViewDisable = null;
                self.binder.OnKeyEventBack = null;
                self.binder.OnViewDestroy = null;
            }
        }

        #endregion


        #region Scene层面

        /// <summary>
        /// 注册场景代理
        /// </summary>
        /// <param name="self"></param>
        /// <param name="mediator"></param>
        public static void RegisterSceneProxy(this SceneView self, SceneMediator mediator)
        {
            // The mediator builds its proxy set in RegisterProxies, and the Facade registers the
            // result.
            Facade.RegisterSceneProxy(mediator.RegisterProxies());
        }

        /// <summary>
        /// 注册场景命令
        /// </summary>
        /// <param name="self"></param>
        /// <param name="mediator"></param>
        public static void RegisterSceneCommand(this SceneView self, SceneMediator mediator)
        {
            Facade.RegisterSceneCommand(mediator.RegisterCommandTypes());
        }

        /// <summary>
        /// 注册场景控制器
        /// </summary>
        /// <param name="self"></param>
        /// <param name="mediator"></param>
        public static void RegisterSceneMediator(this SceneView self, SceneMediator mediator)
        {
            Facade.RegisterSceneMediator(mediator);
        }

        /// <summary>
        /// 初始化视图窗口Mediator
        /// </summary>
        /// <param name="self"></param>
        /// <param name="mediator"></param>
        public static void InitSceneMediator(this SceneView self, SceneMediator mediator)
        {
            Facade.RegisterSceneProxy(mediator.RegisterProxies());
            Facade.RegisterSceneCommand(mediator.RegisterCommandTypes());
            // Proxies and commands are registered before the mediator, so both are already in
            // place when the mediator registers.
            Facade.RegisterSceneMediator(mediator);
        }

        #endregion


        #region BlockView层面

        /// <summary>
        /// 注册抽屉Mediator
        /// </summary>
        /// <param name="blockMediator"></param>
        public static void RegisterBlockMediator(BlockMediator blockMediator)
        {
            Facade.RegisterBlockMediator(blockMediator);
        }

        /// <summary>
        /// 注册抽屉Mediator
        /// </summary>
        /// <param name="blockMediator"></param>
        public static void RegisterComBlock(BlockMediator blockMediator)
        {
            // Takes the same input as RegisterBlockMediator but goes to the Facade's
            // RegisterComBlock entry.
            Facade.RegisterComBlock(blockMediator);
        }

        /// <summary>
        /// 移除抽屉Mediator
        /// </summary>
        /// <param name="mediatorName"></param>
        public static void RemoveBlockMediator(string mediatorName)
        {
            Facade.RemoveBlockMediator(mediatorName);
        }

        #endregion
    }
}
