/*
 * Extends the PureMVC facade so that proxies, commands and mediators can be registered either
 * globally for the app's lifetime or per scene, keyed by the current sceneName. Global ones are
 * registered while the facade sets up its model, view and controller. Scene ones are also recorded
 * in per-scene maps, so BeforeCleanupScene and then CleanupScene can notify and remove everything
 * a scene added. Block mediators bring their own proxies and commands, which are registered
 * alongside them and removed by name with them. The three register overrides log and reject a name
 * that already exists, and the Remove overrides also drop the name from the scene bookkeeping.
 */
using System;
using System.Collections.Generic;
using Hotfix.ChineseCharacter;
using PureMVC.Interfaces;
using PureMVC.Patterns.Facade;

namespace Hotfix
{
    public class AppFacade : Facade
    {
        public const string NAME = "AppFacade";
        /// <summary>
        /// Key for every scene map below. It must be set before any scene registration or any
        /// RemoveProxy or RemoveCommand call, because a null key makes the Dictionary lookups throw
        /// ArgumentNullException.
        /// </summary>
        public string sceneName { get; set; }

        /// <summary>
        /// Scene name to the commands that scene registered, keyed by notification name.
        /// CleanupScene reads this map to know which commands to remove.
        /// </summary>
        private Dictionary<string, Dictionary<string, Type>> _sceneCmdMap;
        private Dictionary<string, Dictionary<string, IProxy>> _sceneProxyMap;
        private Dictionary<string, MediatorBundle> _mediatorBundles;

        /// <summary>
        /// The base constructor runs before these three assignments, so any code it reaches must
        /// not use the maps. The global registration paths below never touch them.
        /// </summary>
        public AppFacade() : base(NAME)
        {
            _sceneCmdMap = new Dictionary<string, Dictionary<string, Type>>();
            _sceneProxyMap = new Dictionary<string, Dictionary<string, IProxy>>();
            _mediatorBundles = new Dictionary<string, MediatorBundle>();
        }

        private void InitRegisterProxy()
        {
            // The config page proxy is registered only inside the Unity editor, so player builds
            // have no proxy under that name.
            if(UnityEngine.Application.isEditor)
            {
                RegisterGlobalProxy(new ConfigPageDataProxy());
            }
            
            // These proxies are registered through RegisterGlobalProxy, which keeps them out of
            // the scene maps, so they survive every CleanupScene. A repeated name is logged and
            // skipped rather than replacing the first instance.
            RegisterGlobalProxy(new NativeProtocolProxy());
            RegisterGlobalProxy(new ComUtilityPorxy());
            RegisterGlobalProxy(new StroageKeyProxy());
            RegisterGlobalProxy(new TableDataProxy());
            RegisterGlobalProxy(new NetworkMessageProxy());
            RegisterGlobalProxy(new ConfigProxy());
            RegisterGlobalProxy(new SegmentProxy());
            RegisterGlobalProxy(new StorageAccountDataProxy());
            RegisterGlobalProxy(new StorageBabyInfoProxy());
            RegisterGlobalProxy(new StorageCommonDataProxy());
            RegisterGlobalProxy(new StorageGameDataProxy());
            RegisterGlobalProxy(new StorageGuideDataProxy());
            RegisterGlobalProxy(new StorageLearningDataProxy());
            RegisterGlobalProxy(new StorageHomelandDataProxy());
            RegisterGlobalProxy(new StorageNewHomelandDataProxy());
            RegisterGlobalProxy(new StorageTrainDataProxy());
            RegisterGlobalProxy(new StorageExtensionDataProxy());
            RegisterGlobalProxy(new StorageCourseTaskDataProxy());
            RegisterGlobalProxy(new StorageCCoursesDataProxy());
            RegisterGlobalProxy(new StorageLessonTaskDataProxy());
            RegisterGlobalProxy(new AssetUtilityProxy());
            RegisterGlobalProxy(new ResourceUtilityProxy());
            RegisterGlobalProxy(new GameProxy());
            RegisterGlobalProxy(new StorageLocalBabyConfigProxy());
            RegisterGlobalProxy(new SharjahEventProxy());
            RegisterGlobalProxy(new TrainingProxy());
            RegisterGlobalProxy(new WordTableCommonProxy());
            RegisterGlobalProxy(new UnitTestingCommonProxy());
            RegisterGlobalProxy(new OldWordReviewCommonProxy());
            RegisterGlobalProxy(new PlayDataProxy());
            RegisterGlobalProxy(new HistoryCommonProxy());
            RegisterGlobalProxy(new AgeReadingCommonProxy());
            RegisterGlobalProxy(new CourseRewardProxy());
            RegisterGlobalProxy(new ArCardCommonProxy());
            RegisterGlobalProxy(new HomelandCommonProxy());
        }

        private void InitRegisterCommand()
        {
            // Each notification name maps to a command type. The controller creates the command
            // when that notification is sent, and a repeated name is logged and ignored.
            RegisterGlobalCommand("appcmd_open_parent_center", typeof(OpenParentCenterCmd));
            RegisterGlobalCommand("appcmd_open_verification", typeof(OpenVerificationCmd));
            RegisterGlobalCommand("appcmd_reopen_verification", typeof(ReopenVerificationCmd));
            RegisterGlobalCommand("appcmd_open_change_verify_password", typeof(OpenChangeVerifyPasswordCmd));
            RegisterGlobalCommand("appcmd_save_verify_password", typeof(SaveVerifyPasswordCmd));
            RegisterGlobalCommand("appcmd_open_download_verification", typeof(OpenDownloadVerificationCmd));
            RegisterGlobalCommand("appcmd_reopen_download_verification", typeof(ReopenDownloadVerificationCmd));
            RegisterGlobalCommand("appcmd_open_waiting_ui", typeof(OpenWaitingUICmd));
            RegisterGlobalCommand("appcmd_open_login", typeof(OpenLoginCmd));
            RegisterGlobalCommand("appcmd_corvert_old_version_data", typeof(ConvertOldVersionDataCmd));
            RegisterGlobalCommand("appcmd_show_message_tip", typeof(ShowMessageTipCmd));
            RegisterGlobalCommand("appcmd_show_multi_choice_message_tip", typeof(ShowMultiChoiceMessageTipCmd));
            RegisterGlobalCommand("appcmd_open_map", typeof(OpenMapCmd));
            RegisterGlobalCommand("appcmd_open_character_using", typeof(OpenCharacterUsingCmd));
            
            RegisterGlobalCommand("appcmd_open_exercise", typeof(OpenExerciseCmd));
            RegisterGlobalCommand("appcmd_unlock_map_loading", typeof(UnlockMapLoadingCmd));
            RegisterGlobalCommand("appcmd_open_vip_window", typeof(OpenVipWindowCmd));
            RegisterGlobalCommand("appcmd_load_map", typeof(LoadMapCmd));
            RegisterGlobalCommand("appcmd_show_simple_tip", typeof(ShowSimpleTipCmd));
            RegisterGlobalCommand("appcmd_skip_show_toast", typeof(ShowToastCmd));
            RegisterGlobalCommand("appcmd_send_active_scene", typeof(SendActiveSceneCmd));
            RegisterGlobalCommand("appcmd_open_link", typeof(OpenLinkCmd));
            RegisterGlobalCommand("appcmd_show_download_fail_tip", typeof(ShowDownloadFailTipCmd));
            RegisterGlobalCommand("appcmd_tv_not_support_tip", typeof(TvNotSupportTipCmd));
            RegisterGlobalCommand("appcmd_open_enable_full_mode", typeof(OpenEnableFullMode));
            RegisterGlobalCommand("appcmd_show_simple_toast", typeof(ShowSimpleToastCmd));
        }

        private void InitRegisterMediator()
        {
            RegisterGlobalMediator(new GameGlobal());
            // The cursor mediator exists only on TV devices, so other code cannot assume it is
            // registered.
            if (ChineseCharacterUtility.IsTV())
            {
                RegisterGlobalMediator(new TelevisionCursorGlobal());
            }
        }

        protected override void InitializeModel()
        {
            // The base call comes first so the model exists before the proxies are registered into
            // it. The same ordering holds in InitializeView and InitializeController.
            base.InitializeModel();
            InitRegisterProxy();
        }

        protected override void InitializeView()
        {
            base.InitializeView();
            InitRegisterMediator();
        }

        protected override void InitializeController()
        {
            base.InitializeController();
            InitRegisterCommand();
        }

        #region Proxy

        protected override void RegisterProxy(IProxy proxy)
        {
            // A duplicate is logged and dropped, so the first registered instance stays in effect.
            if (HasProxy(proxy.ProxyName))
            {
                XPI.Log.Error("Register proxy repeated: " + proxy.ProxyName);
                return;
            }
            base.RegisterProxy(proxy);
        }

        public void RegisterGlobalProxy(IProxy proxy)
        {
            RegisterProxy(proxy);
        }

        public void RegisterSceneProxy(IProxy proxy)
        {
            RegisterProxy(proxy);
            // Registers with the facade first, then records the proxy under the current scene so
            // CleanupScene can remove it later. The scene map is created lazily the first time a
            // scene registers a proxy.
            if (!_sceneProxyMap.TryGetValue(sceneName, out var map))
            {
                map = new Dictionary<string, IProxy>();
                _sceneProxyMap.Add(sceneName, map);
            }
            map.Add(proxy.ProxyName, proxy);
        }

        public void RegisterSceneProxy(List<IProxy> proxies)
        {
            // Returns without doing anything when the list is null or empty.
            if (proxies is not { Count: > 0 })
                return;
            for (int i = 0; i < proxies.Count; i++)
            {
                RegisterSceneProxy(proxies[i]);
            }
        }

        public override IProxy RemoveProxy(string proxyName)
        {
            var proxy = base.RemoveProxy(proxyName);
            // Only the current scene's map is updated. A proxy recorded under a different scene
            // keeps its entry there.
            if (_sceneProxyMap.TryGetValue(sceneName, out var map))
            {
                map.Remove(proxyName);
            }
            return proxy;
        }

        public T GetProxy<T>(string proxyName) where T : IProxy
        {
            // Returns default (null for reference types) when no proxy has that name. A proxy of
            // another type makes the cast throw InvalidCastException.
            var proxy = RetrieveProxy(proxyName);
            if (proxy != null)
            {
                return (T)proxy;
            }
            return default;
        }

        /// <summary>
        /// Looks the proxy up by the NAME constant its class declares, else by its class name.
        /// </summary>
        public T GetProxy<T>() where T : IProxy
        {
            // Const fields count as public static fields, so GetField finds them. For example, a
            // class declaring NAME = "Cfg" is looked up as "Cfg", while a class without NAME, or
            // with a non-string NAME, is looked up by its own class name.
            var nameField = typeof(T).GetField("NAME", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            return GetProxy<T>(nameField?.GetValue(null) as string ?? typeof(T).Name);
        }

        #endregion

        #region Command

        protected override void RegisterCommand(string notificationName, Type type)
        {
            // Logged and ignored, so the type registered first keeps handling the notification.
            if (HasCommand(notificationName))
            {
                XPI.Log.Error("Register command repeated: " + notificationName);
                return;
            }
            base.RegisterCommand(notificationName, type);
        }

        public void RegisterGlobalCommand(string notificationName, Type type)
        {
            RegisterCommand(notificationName, type);
        }

        public void RegisterSceneCommand(string notificationName, Type type)
        {
            RegisterCommand(notificationName, type);
            // Mirrors RegisterSceneProxy. The notification name is tracked under the current scene
            // so CleanupScene removes the command with that scene.
            if (!_sceneCmdMap.TryGetValue(sceneName, out var map))
            {
                map = new Dictionary<string, Type>();
                _sceneCmdMap.Add(sceneName, map);
            }
            map.Add(notificationName, type);
        }

        public void RegisterSceneCommand(Dictionary<string, Type> commandTypes)
        {
            // Returns immediately for a null or empty dictionary.
            if (commandTypes is not { Count: > 0 })
                return;
            foreach (var pair in commandTypes)
            {
                RegisterSceneCommand(pair.Key, pair.Value);
            }
        }

        public override void RemoveCommand(string notificationName)
        {
            base.RemoveCommand(notificationName);
            if(_sceneCmdMap.TryGetValue(sceneName, out var map))
            {
                map.Remove(notificationName);
            }
        }

        #endregion

        #region Mediator

        protected override bool RegisterMediator(IMediator mediator)
        {
            // Returning false lets the callers below skip OnRegister and their scene bookkeeping
            // for a rejected duplicate.
            if (HasMediator(mediator.MediatorName))
            {
                XPI.Log.Error("Register mediator repeated: " + mediator.MediatorName);
                return false;
            }
            return base.RegisterMediator(mediator);
        }

        public void RegisterGlobalMediator(IMediator mediator)
        {
            if (RegisterMediator(mediator))
            {
                mediator.OnRegister();
            }
        }

        public void RegisterSceneMediator(IMediator mediator)
        {
            if (RegisterMediator(mediator))
            {
                // A scene's bundle is created here the first time that scene registers a mediator.
                // RegisterBlockMediator relies on the bundle already existing.
                if (!_mediatorBundles.TryGetValue(sceneName, out var bundle))
                {
                    bundle = new MediatorBundle();
                    _mediatorBundles.Add(sceneName, bundle);
                }
                bundle.mediators.Add(mediator.MediatorName, mediator);
                mediator.OnRegister();
                //此方法外部用法类似直接挂在scene上的模块，在scene加载后再动态创建，需立刻调用
                if(mediator is SceneMediator sceneMediator)
                {
                    sceneMediator.ManualBindUI();
                    sceneMediator.OnFinalCall();
                }
            }
        }

        public void RegisterBlockMediator(BlockMediator mediator)
        {
            // A block can only join a scene that already has a bundle, meaning
            // RegisterSceneMediator has run at least once for the current sceneName. Otherwise the
            // block is refused and an error is logged.
            if (_mediatorBundles.TryGetValue(sceneName, out var bundle))
            {
                if (bundle.blocks.ContainsKey(mediator.MediatorName))
                {
                    XPI.Log.Error("重复注册逻辑块Mediator：" + mediator.MediatorName);
                    return;
                }
                // The block's proxies and commands are registered as scene items before the
                // mediator itself. This way they already exist when OnRegister runs, and
                // CleanupScene removes them with the scene.
                RegisterSceneProxy(mediator.RegisterProxies());
                RegisterSceneCommand(mediator.RegisterCommandTypes());
                if (RegisterMediator(mediator))
                {
                    bundle.blocks.Add(mediator.MediatorName, mediator);
                    mediator.OnRegister();
                }
            }
            else
            {
                XPI.Log.Error("注册Block失败. sceneName: " + sceneName + " mediatorName: " + mediator.MediatorName);
            }
        }

        public void RegisterComBlock(BlockMediator mediator)
        {
            // Unlike RegisterBlockMediator, these proxies, commands and the mediator go straight
            // to the base registration and into no scene map or bundle. CleanupScene therefore
            // leaves them alone, and only RemoveBlockMediator takes them out.
            List<IProxy> proxyList = mediator.RegisterProxies();
            if (proxyList?.Count > 0)
            {
                for (int i = 0; i < proxyList.Count; i++)
                {
                    RegisterProxy(proxyList[i]);
                }
            }

            Dictionary<string, Type> commandTypes = mediator.RegisterCommandTypes();
            if (commandTypes?.Count > 0)
            {
                foreach (var pair in commandTypes)
                {
                    RegisterCommand(pair.Key, pair.Value);
                }
            }

            if (RegisterMediator(mediator))
            {
                mediator.OnRegister();
            }
        }

        public void RemoveBlockMediator(string mediatorName)
        {
            // RemoveMediator has already detached the mediator from every bundle. The block is
            // then asked again for its proxies and commands, purely to learn their names for
            // removal, so these calls must return the same names as when the block was registered.
            if (RemoveMediator(mediatorName) is BlockMediator mediator)
            {
                var proxyList = mediator.RegisterProxies();
                if (proxyList?.Count > 0)
                {
                    for (int i = 0; i < proxyList.Count; i++)
                    {
                        RemoveProxy(proxyList[i].ProxyName);
                    }
                }
                var commandTypes = mediator.RegisterCommandTypes();
                if (commandTypes?.Count > 0)
                {
                    foreach (var pair in commandTypes)
                    {
                        RemoveCommand(pair.Key);
                    }
                }
            }
        }

        public override IMediator RemoveMediator(string mediatorName)
        {
            // A null or empty name returns null without touching the bundles or the base facade.
            if (string.IsNullOrEmpty(mediatorName))
                return null;
            // Scans every scene's bundle rather than only the current one, so a mediator is
            // untracked whichever scene registered it.
            foreach (var bundle in _mediatorBundles.Values)
            {
                if (bundle.mediators.ContainsKey(mediatorName))
                {
                    bundle.mediators.Remove(mediatorName);
                }
                if (bundle.blocks.ContainsKey(mediatorName))
                {
                    bundle.blocks.Remove(mediatorName);
                }
            }
            return base.RemoveMediator(mediatorName);
        }

        internal void OnViewMediatorPrepareDispose(string mediatorName)
        {
            if (string.IsNullOrEmpty(mediatorName))
                return;
            // Stops at the first bundle that holds the name. A mediator that is not a ViewMediator
            // is found but gets no call.
            foreach (var bundle in _mediatorBundles.Values)
            {
                if (bundle.mediators.TryGetValue(mediatorName, out var mediator))
                {
                    (mediator as ViewMediator)?.OnPrepareDispose();
                    break;
                }
            }
        }

        /// <summary>
        /// Runs before CleanupScene for the same scene and does nothing when that scene registered
        /// no mediators. Only bundle.mediators is visited, so blocks receive no prepare-dispose
        /// call.
        /// </summary>
        public void BeforeCleanupScene(string sceneName)
        {
            if (_mediatorBundles.TryGetValue(sceneName, out var bundle))
            {
                //先调用界面Mediator内引用解除
                foreach (var kv in bundle.mediators)
                {
                    (kv.Value as ViewMediator)?.OnPrepareDispose();
                }
                //因为业务Mediator可能会对View发消息，此时界面资源还未释放，用两个循环对操作进行隔离
                foreach (var kv in bundle.mediators)
                {
                    (kv.Value as SceneMediator)?.OnPrepareDispose();
                }
            }
        }

        /// <summary>
        /// The parameter shadows the sceneName property, so any scene can be cleaned, not just the
        /// current one. The base Remove methods are called directly, bypassing the overrides that
        /// would consult the current sceneName and rescan the bundles.
        /// </summary>
        public void CleanupScene(string sceneName)
        {
            var delKeys = new List<string>();
            if(_sceneCmdMap.TryGetValue(sceneName, out var cmdMap))
            {
                // Names are copied before the map is cleared, because removing while enumerating a
                // dictionary would throw. The emptied maps stay in their dictionaries and are
                // reused if the scene registers again.
                delKeys.AddRange(cmdMap.Keys);
                cmdMap.Clear();
            }
			
            foreach (var key in delKeys)
            {
                base.RemoveCommand(key);
            }
            delKeys.Clear();
            // Scene mediators and blocks share one removal pass. For example, a scene with two
            // mediators and one block puts three names into delKeys.
            if (_mediatorBundles.TryGetValue(sceneName, out var bundle))
            {
                delKeys.AddRange(bundle.mediators.Keys);
                bundle.mediators.Clear();
                delKeys.AddRange(bundle.blocks.Keys);
                bundle.blocks.Clear();
            }
            foreach (var key in delKeys)
            {
                base.RemoveMediator(key);
            }
            delKeys.Clear();
            
            // Proxies are removed last, after the mediators. A mediator's OnRemove, which
            // PureMVC's RemoveMediator invokes, can therefore still retrieve its scene proxies.
            if (_sceneProxyMap.TryGetValue(sceneName, out var proxyMap))
            {
                delKeys.AddRange(proxyMap.Keys);
                proxyMap.Clear();
            }
            foreach (var key in delKeys)
            {
                base.RemoveProxy(key);
            }
            delKeys.Clear();
        }

        #endregion

        /// <summary>
        /// Per-scene mediators, keyed by MediatorName. Blocks are kept apart so
        /// RegisterBlockMediator can reject a repeated block per scene. CleanupScene removes both
        /// the mediators and the blocks entries.
        /// </summary>
        private class MediatorBundle
        {
            /// <summary>
            /// Filled by RegisterSceneMediator. BeforeCleanupScene and OnViewMediatorPrepareDispose
            /// search only this dictionary.
            /// </summary>
            public Dictionary<string, IMediator> mediators;
            /// <summary>
            /// Filled by RegisterBlockMediator and checked there for repeats within the scene.
            /// </summary>
            public Dictionary<string, BlockMediator> blocks;
            public MediatorBundle()
            {
                mediators = new Dictionary<string, IMediator>();
                blocks = new Dictionary<string, BlockMediator>();
            }
        }
    }
}
