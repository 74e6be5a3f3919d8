/*
 * Holds one sub-app's process-wide state in static members and manages its lifetime. InitCore
 * builds it once per sub-app id: a master cancellation source, cheat group, resource manager, save
 * region, temp data, pool, logger and PureMVC facade, then the effect and localization managers,
 * and finally the complex data asset and default TextMeshPro font loaded through the resource
 * manager. Each scene then registers its own UIManager by scene name, and UI returns the most
 * recently registered one. PrepareClearUp cancels the master token so pending async work stops,
 * and ClearUp tears everything down, after which most members are unusable until InitCore runs
 * again.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using ILRuntime.Redstone;
using App.Main;
using Babybus.Evo.ScriptEngine;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using PureMVC.Patterns.Facade;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.SceneManagement;
using XPI;
using static XPI.Cast;
using static XPI.Cheat;
using static XPI.Res;
using System;
using System.Collections.Generic;
using System.Threading;
using Hotfix.ChineseCharacter;
using Hotfix.Table;
using Babybus.Evo.SubAppSys;
using ArabicSupport;
using Object = UnityEngine.Object;

namespace Hotfix
{
    /// <summary>
    /// 核心对象
    /// </summary>
    public static class AppCore
    {
        /// <summary>
        /// 初始化参数
        /// </summary>
        public class InitOptions
        {
            /// <summary>
            /// 自定义数据保存范围, 传null系统会使用默认的存储器
            /// </summary>
            public XPI.Save.IRegion customDataSave = null;
        }

        /// <summary>
        /// 在初始化UIManager之前注册一个event来决定UI的LayerGrid
        /// </summary>
        public static System.Action<string> OnUIMangerRegistered { get; set; }

        /// <summary>
        /// Raised by RemoveUIManager with the scene name after that scene's manager is closed and
        /// removed from the map; ClearUp sets it to null.
        /// </summary>
        public static System.Action<string> OnUIMangerUnregistered { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="initOptions">初始化参数</param>
        public static void InitCore(string subAppID, InitOptions initOptions)
        {
            // A second call is logged as an error and changes nothing. The flag is only set at the
            // very end, so an exception part way through leaves it false and allows another
            // attempt.
            if (_isInited)
            {
                //log
                XPI.Log.Error("InitCore已经初始化完成，请勿重复调用");
                return;
            }

            XPI.Log.Info("=========== AppCore 初始化开始！");

            // 选项为null则使用默认选项
            if (initOptions == null)
            {
                initOptions = new InitOptions();
            }

            // The master source is created first because Token and every source made by
            // CreateTokenSource derive from it.
            _masterTokenSrc = GlobalToken.CreateSource();
            Token = _masterTokenSrc.Token;

            SubAppID = subAppID;
            CheatGroup = XPI.Cheat.GetGroup("Cheat", subAppID);
            CheatGroup.SortIndex = 10;
            // Res must exist before the effect manager, LoadComplexData and LoadTextMeshProFont,
            // which all read from it.
            Res = XPI.Res.GetManager(subAppID, subAppID: subAppID);
            // A custom save region from the options wins; otherwise the region registered under
            // the sub-app id is used.
            DataSave = initOptions.customDataSave ?? XPI.Save.Regions[subAppID];
            TempData = new TempDataWrapper(SubAppID);
            ManagedDestroyablePool = new ManagedDestroyablePool();
            Logger = XPI.Log.GetLogger(subAppID);
            //Register all commands, proxies and mediators
            Debug.Log("AppCore1");
            // The facade must exist before any UI or scene call, since CloseUIImmediate,
            // BeforeCleanupScene and CleanupScene all go through it.
            Facade = new AppFacade();
            Facade.InitializeFacade();
            Debug.Log("AppCore2");
            App.Main.EffectManager.Init(Res);
            Debug.Log("AppCore3");
            App.Main.LocalizationManager.Init(new DefaultLocalizable(subAppID));
            Debug.Log("AppCore4");
            LoadComplexData();
            Debug.Log("AppCore5");
            LoadTextMeshProFont();
            XPI.Log.Info("=========== AppCore 初始化完成！");
            _isInited = true;
        }

        /// <summary>
        /// Only cancels; disposal is left to ClearUp, so work observing Token can still see the
        /// cancellation. Requires InitCore to have run and ClearUp not yet, because the source is
        /// null outside that window.
        /// </summary>
        public static void PrepareClearUp()
        {
            // XPI执行取消
            if (!_masterTokenSrc.IsCancellationRequested) _masterTokenSrc.Cancel();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public static void ClearUp()
        {
            // Cleared first so that InitCore can run again after teardown, even if a later step
            // throws.
            _isInited = false;

            // Every registered scene's UI is closed before the map is emptied.
            foreach (KeyValuePair<string, UIManager> kv in _uiMap)
            {
                kv.Value.CloseAll();
            }

            _uiMap.Clear();
            // The facade removal sits in try so that, even if it throws, the finally block still
            // releases everything else InitCore created.
            try
            {
                PureMVC.Patterns.Facade.Facade.RemoveCore("AppFacade");
                Facade = null; //要在DisposeManager之前
            }
            finally
            {
                ComplexData = null;
                ManagedDestroyablePool.Dispose();
                OnUIMangerRegistered = null;
                OnUIMangerUnregistered = null;

                // The managers that were set up from Res are cleared before Res itself is
                // disposed.
                Table.Finder.ClearUp();
                App.Main.EffectManager.ClearUp();
                App.Main.LocalizationManager.ClearUp();
                XPI.Res.DisposeManager(Res);
                DataSave.Dispose();
                //Default Kill
                Caster.Kill();

                XPI.Cheat.RemoveGroup(CheatGroup);

                // Disposed last and set to null, which makes CreateTokenSource return
                // already-cancelled sources from now on.
                _masterTokenSrc.Dispose();
                _masterTokenSrc = null;
            }
        }

        /// <summary>
        /// Reads the master source directly, so it is only valid between InitCore and ClearUp.
        /// </summary>
        public static bool IsCanceled=> _masterTokenSrc.IsCancellationRequested;

        public static string SubAppID { get; private set; }

        /// <summary>
        /// 框架入口
        /// </summary>
        public static AppFacade Facade { get; private set; }
    
        /// <summary>
        /// 资源管理器
        /// </summary>
        public static IResourceManager Res { get; private set; }
    
        /// <summary>
        /// Domain的Shell的快捷方式
        /// </summary>
        public static IDomainShell Domain => ILRSTunnel.Domain;

        /// <summary>
        /// 投射器
        /// </summary>
        public static ICaster Caster => ILRSTunnel.Caster;

        /// <summary>
        /// 数据保存
        /// </summary>
        public static XPI.Save.IRegion DataSave { get; private set; }

        /// <summary>
        /// 复杂数据
        /// </summary>
        public static ComplexData ComplexData { get; private set; }

        /// <summary>
        /// 作弊块
        /// </summary>
        public static ICheatGroup CheatGroup { get; private set;}

        /// <summary>
        /// 日志记录器
        /// </summary>
        public static XPI.Log.ILogger Logger { get; private set; }

        /// <summary>
        /// Marked obsolete with error set to true, so any use fails to compile; it returns the same
        /// token as Token.
        /// </summary>
        [Obsolete("请使用Token", true)] public static CancellationToken MasterToken => Token;
        /// <summary>
        /// 主令牌
        /// </summary>
        public static CancellationToken Token { get; private set; }

        public static TempDataWrapper TempData { get; private set; }

        /// <summary>
        /// 托管销毁物池
        /// </summary>
        public static ManagedDestroyablePool ManagedDestroyablePool { get; private set; }

        /// <summary>
        /// 自成一统模式，当项目编码为x的时候，应切换为自成一统模式
        /// </summary>
        public static bool StandaloneMode => App.Main.UnoCfgExtensions.ProjectCode(UnoCfg.App) == "x";

        public static UIManager UI
        {
            get
            {
                // Logs an error when no manager is registered or the current one belongs to a
                // scene other than the active scene, but still returns _ui, so callers can receive
                // null or another scene's manager.
                if (_ui == null || _ui.SceneName != SceneManager.GetActiveScene().name)
                {
                    XPI.Log.Error("场景未激活，获取UIManager失败");
                }

                return _ui;
            }
        }

        /// <summary>
        /// 排序层整型ID
        /// 最底层
        /// </summary>
        public static int BottomSortingLayerID => SortingLayer.NameToID("Bottom Layer");

        /// <summary>
        /// Each access looks the layer up by name again, so the names must match sorting layers
        /// defined in the project settings.
        /// </summary>
        public static int FullSortingLayerID => SortingLayer.NameToID("Full Layer");

        public static int WindowSortingLayerID => SortingLayer.NameToID("Window Layer");

        public static int PopupSortingLayerID => SortingLayer.NameToID("Popup Layer");

        public static int GuideSortingLayerID => SortingLayer.NameToID("Guide Layer");

        public static int ToastSortingLayerID => SortingLayer.NameToID("Toast Layer");

        public static int SystemSortingLayerID => SortingLayer.NameToID("System Layer");
        
        public static int LoadingSortingLayerID => SortingLayer.NameToID("Loading Layer");

        /// <summary>
        /// 排序层整型ID
        /// 最上层
        /// </summary>
        public static int TopSortingLayerID => SortingLayer.NameToID("Top Layer");


        /// <summary>
        /// Registers one UIManager per scene name, and a duplicate name is logged and ignored. The
        /// new manager also becomes the one returned by UI, so the last registered scene wins.
        /// </summary>
        public static void RegisterUIManger(string sceneName)
        {
            if (_uiMap.ContainsKey(sceneName))
            {
                XPI.Log.Error("Register UI Manager repeatedly: " + sceneName);
                return;
            }

            // A UI root already in the scene is reused; the prefab is loaded and cloned only when
            // none is found at this top-level path.
            GameObject uiRootNode = GameObject.Find("/UI_Root");
            if (uiRootNode == null)
            {
                // If the load fails, the method returns before creating a manager, so no entry is
                // added and the event does not fire.
                IRes<GameObject> res = Res.Load<GameObject>("_com/prefab/ui_root.prefab", releasePolicy: ReleasePolicy.Manual);
                if (!res.IsLoaded)
                {
                    XPI.Log.Error("Load ui root fail: _com/prefab/ui_root.prefab");
                    return;
                }
                else
                {
                    uiRootNode = Object.Instantiate(res.Result);
                }
            }

            _ui = new UIManager(uiRootNode, sceneName);
            _uiMap[sceneName] = _ui;
            // Listeners run after the map and _ui are updated, so they can already reach this
            // scene's manager through UI.
            OnUIMangerRegistered?.Invoke(sceneName);
        }

        /// <summary>
        /// Unknown scene names are ignored. _ui is cleared only when it is the manager being
        /// removed, so removing an older scene leaves the current one in place.
        /// </summary>
        public static void RemoveUIManager(string sceneName)
        {
            if (_uiMap.TryGetValue(sceneName, out UIManager uiManager))
            {
                uiManager.CloseAll();
                if (uiManager == _ui)
                {
                    _ui = null;
                }

                _uiMap.Remove(sceneName);
                OnUIMangerUnregistered?.Invoke(sceneName);
            }
        }

        public static void BeforeCleanupScene(string sceneName)
        {
            Facade.BeforeCleanupScene(sceneName);
        }

        public static void CleanupScene(string sceneName)
        {
            // The scene's UI is closed and unregistered before the facade cleans up that scene.
            RemoveUIManager(sceneName);
            Facade.CleanupScene(sceneName);
        }

        public static string GetVideoPath(string filename, string language = null)
        {
            // The lookup is delegated with the current SubAppID; a null language is passed through
            // as is.
            return SubAppManUtil.GetVideoPath(SubAppID, filename, language);
        }

        public static string GetText(string id, string language = null)
        {
            if (string.IsNullOrEmpty(language))
            {
                language = XPI.Sys.Info.Language;
            }

            Localization localization = Table.Finder.Get<Localization>(id);
            // A missing id is logged at info level and yields an empty string rather than null.
            if (localization == null)
            {
                XPI.Log.Info("localization表格中不存在主键：" + id);
                return "";
            }
            return localization.ZH;
        }

        public static string GetVoiceText(string id, string language = null)
        {
            // A null or empty language falls back to the system language. The code then picks one
            // column of the voice row, so "ja" returns voice.JA, while a missing id or an unlisted
            // code such as "xx" returns an empty string.
            if (string.IsNullOrEmpty(language))
            {
                language = XPI.Sys.Info.Language;
            }

            Voice voice = Table.Finder.Get<Voice>(id);
            if (voice == null)
            {
                XPI.Log.Info("voice表格中不存在主键：" + id);
                return "";
            }
            if (language == "en")
            {
                return voice.EN;
            }
            else if (language == "zh")
            {
                return voice.ZH;
            }
            else if (language == "zht")
            {
                return voice.ZHT;
            }
            else if (language == "de")
            {
                return voice.DE;
            }
            else if (language == "ja")
            {
                return voice.JA;
            }
            else if (language == "fr")
            {
                return voice.FR;
            }
            else if (language == "ru")
            {
                return voice.RU;
            }
            else if (language == "ko")
            {
                return voice.KO;
            }
            else if (language == "ar")
            {
                // Only Arabic text is passed through ArabicFixer.Fix before it is returned.
                return ArabicFixer.Fix(voice.AR);
            }
            else if (language == "pt")
            {
                return voice.PT;
            }
            else if (language == "es")
            {
                return voice.ES;
            }
            else if (language == "vi")
            {
                return voice.VI;
            }
            else if (language == "hi")
            {
                return voice.HI;
            }
            else if (language == "id")
            {
                return voice.ID;
            }
            else if (language == "th")
            {
                return voice.TH;
            }
            else if (language == "tr")
            {
                return voice.TR;
            }
            else if (language == "it")
            {
                return voice.IT;
            }
            else if (language == "pl")
            {
                return voice.PL;
            }
            else if (language == "ms")
            {
                return voice.MS;
            }
            return "";
        }

        /// <summary>
        /// 不播退出动效，不抛UICloseAct的关闭UI
        /// </summary>
        /// <param name="uiInfo"></param>
        public static void CloseUIImmediate(UIProfile uiInfo)
        {
            // Nothing happens for a missing profile, a profile whose UI object is already gone, or
            // a null UI, and the UI getter logs an error in that last case.
            if (uiInfo == null || uiInfo.uiObj == null)
            {
                return;
            }

            if (UI == null)
            {
                return;
            }

            XPI.Log.Info("CloseUIImmediate" + uiInfo.assetName);
            // The mediator is removed from the facade and the binder callbacks are detached before
            // closing, so closing does not run the view's disable, destroy or back-key handlers.
            // When there is no mediator, the binder callbacks stay attached.
            if (uiInfo.view?.mediator != null)
            {
                AppCore.Facade.RemoveMediator(uiInfo.view.mediator.MediatorName);
                uiInfo.view.mediator = null;
                if (uiInfo.binder != null)
                {
                    uiInfo.binder.OnViewDisable = null;
                    uiInfo.binder.OnViewDestroy = null;
                    uiInfo.binder.OnKeyEventBack = null;
                }
            }
            UI.Close(uiInfo);
        }

        /// <summary>
        /// 创建一个异步操作的取消令牌
        /// </summary>
        /// <param name="token">期望外部令牌</param>
        /// <returns>组合令牌的源</returns>
        public static CancellationTokenSource CreateTokenSource(CancellationToken token = default)
        {
            // Before InitCore or after ClearUp there is no master source, so an already-cancelled
            // source is returned and any work started with it stops at once.
            if (_masterTokenSrc == null)
            {
                var cts = new CancellationTokenSource();

                cts.Cancel();

                return cts;
            }

            // A default outer token means the caller passed none, so the source is built from the
            // master token alone; otherwise both tokens are handed to GlobalToken.CreateSource.
            return (token == default) switch // 请注意，CancellationToken的比较表达式不易理解，这里不要随意修改
            {
                // 如果外部令牌为构造默认的，那么返回主令牌
                true=>GlobalToken.CreateSource(_masterTokenSrc.Token),
                // 返回组合令牌
                _=>GlobalToken.CreateSource(_masterTokenSrc.Token ,token),
            };
        }

        /// <summary>
        /// Keyed by scene name; holds each manager from RegisterUIManger until RemoveUIManager or
        /// ClearUp.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, UIManager> _uiMap = new System.Collections.Generic.Dictionary<string, UIManager>();

        private static bool _isInited = false;

        /// <summary>
        /// The most recently registered manager, returned by UI and cleared when its scene is
        /// removed.
        /// </summary>
        private static UIManager _ui;
        
        private static CancellationTokenSource _masterTokenSrc;

        private static void LoadComplexData()
        {
            // Checking HasAsset first turns a missing asset into a warning and leaves ComplexData
            // null instead of attempting a load. A load that does not end up loaded also leaves it
            // null.
            if (!Res.HasAsset<ComplexData>("_com/complexdata.asset"))
            {
                XPI.Log.Warning("无法查找复杂数据: _com/complexdata.asset");
                return;
            }

            IRes<ComplexData> complexDataRes = Res.Load<ComplexData>("_com/complexdata.asset", releasePolicy: ReleasePolicy.Manual);
            if (complexDataRes.IsLoaded)
            {
                ComplexData = complexDataRes.Result;
                XPI.Log.Info("加载复杂数据OK: _com/complexdata.asset");
            }
        }

        private static void LoadTextMeshProFont()
        {
            // A missing or unloaded font only logs a warning and leaves TextMeshPro's settings
            // untouched.
            if (!Res.HasAsset<TMPro.TMP_FontAsset>("$_com/font/notosans-regular-sdf.asset"))
            {
                XPI.Log.Warning("无法查找加载默认字体: $_com/font/notosans-regular-sdf.asset");
                return;
            }

            IRes<TMPro.TMP_FontAsset> fontRes = Res.Load<TMPro.TMP_FontAsset>("$_com/font/notosans-regular-sdf.asset", releasePolicy: ReleasePolicy.Manual);
            if (fontRes.IsLoaded)
            {
                TMPro.TMP_Settings.LocalFontAsset = fontRes.Result;
                XPI.Log.Info("加载默认字体: $_com/font/notosans-regular-sdf.asset");
            }
        }

        /// <summary>
        /// 使用媒体播放器加载视频
        /// </summary>
        /// <param name="mediaPlayer"></param>
        /// <param name="abPath"></param>
        /// <param name="autoPlay"></param>
        /// <param name="resMgr"></param>
        public static bool OpenMedia(MediaPlayer mediaPlayer, string abPath, bool autoPlay = true, XPI.Res.IResourceManager resMgr = null)
        {
            // Returns false without touching anything when the player is null, or when the
            // resource manager (AppCore.Res by default) yields no path for abPath. Otherwise it
            // returns the result of MediaPlayer.OpenMedia.
            if (mediaPlayer == null)
            {
                return false;
            }
            resMgr ??= AppCore.Res;
            string mediaPath = resMgr.GetStaticAssetPath(abPath);
            if (string.IsNullOrEmpty(mediaPath))
            {
                return false;
            }
            // The resolved path is opened as an absolute path or URL.
            MediaPathType mediaPathType = MediaPathType.AbsolutePathOrURL;
            return mediaPlayer.OpenMedia(mediaPathType, mediaPath, autoPlay);
        }

        /// <summary>
        /// 使用媒体播放器加载视频
        /// </summary>
        /// <param name="mediaPlayer"></param>
        /// <param name="abPath"></param>
        /// <param name="token"></param>
        /// <param name="autoPlay"></param>
        /// <param name="resMgr"></param>
        public static async UniTask<bool> OpenMediaAsync(MediaPlayer mediaPlayer, string abPath,
            CancellationToken token, bool autoPlay = true, XPI.Res.IResourceManager resMgr = null)
        {
            // Makes the same checks as OpenMedia, but resolves the path asynchronously and passes
            // token to that lookup. The player is opened only after the lookup completes.
            if (mediaPlayer == null)
            {
                return false;
            }
            resMgr ??= AppCore.Res;
            string mediaPath = await resMgr.GetStaticAssetPathAsync(abPath, token);
            if (string.IsNullOrEmpty(mediaPath))
            {
                return false;
            }
            MediaPathType mediaPathType = MediaPathType.AbsolutePathOrURL;
            return mediaPlayer.OpenMedia(mediaPathType, mediaPath, autoPlay);
        }
    }
}
