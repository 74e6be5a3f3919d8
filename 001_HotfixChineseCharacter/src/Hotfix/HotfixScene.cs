/*
 * Base for hotfix scenes. Awake tags the scene, records its name on the facade and optionally
 * registers a UI manager, then runs OnInit and OnAwake. The disposal hooks pass the scene name to
 * AppCore.BeforeCleanupScene and AppCore.CleanupScene, and AfterOnPrepareDispose cancels and
 * disposes the lazily created token.
 */
using XPI;
using UnityEngine;
using App.Common;
using App.Main;
using ILRuntime.Redstone;
using System.Threading;

namespace Hotfix
{
    public abstract class HotfixScene : SScene
    {
        protected SceneMediator _sceneMediator;
        private CancellationToken _token;

        private CancellationTokenSource _source;

        public abstract Scene.Tag SceneTag { get; }

        /// <summary>
        /// Called in Awake and in both cleanup hooks, so it must return the same string each time
        /// or cleanup will target a different scene.
        /// </summary>
        protected abstract string SceneName();
        public virtual bool UseUIManager => true;
        protected CancellationToken Token
        {
            get
            {
                // Same lazy creation as the mediator token, keyed on the scene's Destroyed flag.
                if (!Destroyed && _source == null)
                {
                    _source = AppCore.CreateTokenSource();
                    _token = _source.Token;
                    _token.Register(state =>
                    {
                        Debug.Log($"Token被取消, state: {state}");
                        Debug.Log(new System.Diagnostics.StackTrace());
                    }, true);
                }

                if (_source == null)
                {
                    Debug.Log("Mediator已经被销毁，TokenSource为null");
                }

                return _token;
            }
        }

        

        protected override void Awake()
        {
            Scene.TagCurrentScene(SceneTag);
            AppCore.Facade.sceneName = SceneName();
            if (UseUIManager)
            {
                AppCore.RegisterUIManger(SceneName());
            }
            OnInit();
            OnAwake();
        }

        protected override void OnPrepareDispose()
        {
            AppCore.BeforeCleanupScene(SceneName());
        }

        /// <summary>
        /// Cancels before disposing so that awaiting work sees the cancellation, then runs the base
        /// hook.
        /// </summary>
        protected override void AfterOnPrepareDispose()
        {
            if (_source != null)
            {
                if (!_source.IsCancellationRequested)
                {
                    _source.Cancel();
                }
                _source.Dispose();
                _source = null;
            }
            base.AfterOnPrepareDispose();
        }

        protected override void AfterOnDispose()
        {
            AppCore.CleanupScene(SceneName());
            base.AfterOnDispose();
        }

        protected abstract void OnInit();
        protected abstract void OnAwake();
    }
}
