/*
 * PureMVC proxy base that creates a cancellation token lazily and cancels and disposes it when the
 * proxy is removed. Subclasses implement OnRegistered and OnRemoved, which run inside the
 * registration hooks.
 */
using System.Threading;
using PureMVC.Patterns.Proxy;
using XPI;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Hotfix
{
    public abstract class BaseProxy : Proxy
    {
        protected CancellationToken _token;
        protected CancellationTokenSource _tokenSource;

        protected BaseProxy(string proxyName) : base(proxyName)
        {
        }

        /// <summary>
        /// Same rule as the mediator token: the source is created on first read before removal.
        /// After removal the cancelled token, or the default one if it was never read, is returned.
        /// </summary>
        protected CancellationToken Token
        {
            get
            {
                if (!Destroyed && _tokenSource == null)
                {
                    _tokenSource = AppCore.CreateTokenSource();
                    _token = _tokenSource.Token;
                    _token.Register(state =>
                    {
                        Debug.Log($"Token被取消, state: {state}");
                        Debug.Log(new System.Diagnostics.StackTrace());
                    }, true);
                }

                if (_tokenSource == null)
                {
                    Debug.Log(ProxyName + " 已经被销毁，TokenSource为null");
                }

                return _token;
            }
        }

        public override void OnRegister()
        {
            OnRegistered();

        }
        protected abstract void OnRegistered();

        /// <summary>
        /// Cancels first and runs OnRemoved while the source is still alive. Destroyed is then set
        /// before disposal so that Token cannot create a fresh source once _tokenSource is null.
        /// </summary>
        public override void OnRemove()
        {
            if (_tokenSource != null && !_tokenSource.IsCancellationRequested)
            {
                _tokenSource.Cancel();
            }

            OnRemoved();
            Destroyed = true;

            if (_tokenSource != null)
            {
                _tokenSource.Dispose();
                _tokenSource = null;
            }
        }
        protected abstract void OnRemoved();
    }
}
