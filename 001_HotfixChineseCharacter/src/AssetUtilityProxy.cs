/*
 * Manages segment catalogs, fallback fonts and scene switching for the current sub-app, and is
 * registered on the app facade as a proxy. Every scene load follows the same path: a busy-flag
 * guard, then the Kai fallback font check, then an optional unload of all tracked catalogs, then
 * catalog loading per segment, then the success callback and a tween cleanup, then the loading
 * animation, and last DirectSwitchScene. _loadedCatalog holds the catalogs this proxy has loaded,
 * so repeat requests skip reloading and the unload methods know what to remove. When a non-loading
 * scene becomes active, the busy flag is cleared and the fonts are reloaded. Failed switches go
 * through LoadFailAction or LoadTimeOut, which fall back to the story map or welcome scene.
 * OnRegistered must run before any load, because it sets the sub-app id and the loading scene name
 * that the other methods read.
 */
using App.Main;
using Babybus.Evo.SubAppSys;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using XPI;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Scene = UnityEngine.SceneManagement.Scene;

namespace Hotfix.ChineseCharacter
{
    public class AssetUtilityProxy : BaseProxy
    {
        /// <summary>
        /// 名称
        /// </summary>
        public new const string NAME = "AssetUtilityProxy";


        // 需要在注册的时候赋值
        private string _subAppId;
        // 防止每次加载场景都加载， 每个场景只加载一次
        private bool _isLoadedKaiFont;
        /// <summary>
        /// Set to true before a load attempt and reset to false when the load or the fallback
        /// registration fails; ReloadSceneFonts reads both flags to decide which fonts to load
        /// again.
        /// </summary>
        private bool _isLoadedNotoFont;
        /// <summary>
        /// The font assets are kept so ReloadSceneFonts can remove exactly these instances from the
        /// TMP fallback list before loading them again.
        /// </summary>
        private TMP_FontAsset _kaiFont;
        private TMP_FontAsset _notoFont;
        // 当前资源加载的场景名称
        private string _curLoadingName;
        /// <summary>
        /// Busy guard set by every load method; cleared on catalog failure, in LoadTimeOut, in
        /// ForceClear, and when a non-loading scene becomes active.
        /// </summary>
        private bool _isLoadingScene;
        /// <summary>
        /// Identifiers of catalogs loaded successfully through this proxy, including project-wide
        /// ones such as "_segment/characterlearning"; "dynamicfont" is never added.
        /// </summary>
        private HashSet<string> _loadedCatalog = new HashSet<string>();
        /// <summary>
        /// Read from ConfigProxy at registration and compared with each newly active scene's name
        /// in OnActiveSceneChange.
        /// </summary>
        private string _loadingSceneName;
        /// <summary>
        /// Loading prefab resource, fetched on the first GetLoadingAnimation call and reused
        /// afterwards; which prefab it holds depends on the branch taken that first time.
        /// </summary>
        private XPI.Res.IRes<GameObject> _loadingRes;
        // 是否使用公共资源中的加载动画
        private bool _isComLoading;


        public AssetUtilityProxy() : base(NAME)
        {
        }

        /// <summary>
        /// Subscribes to activeSceneChanged; OnRemoved undoes this, so the handler lives exactly as
        /// long as the registration.
        /// </summary>
        protected override void OnRegistered()
        {
            _subAppId = AppCore.SubAppID;
            SceneManager.activeSceneChanged += OnActiveSceneChange;
            // Depends on a ConfigProxy already registered under "CommonProxy".
            _loadingSceneName = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").loadingSceneName;
        }

        protected override void OnRemoved()
        {
            SceneManager.activeSceneChanged -= OnActiveSceneChange;
        }

        /// <summary>
        /// 加载片段的 catalog，加载失败则删除对应的片段
        /// </summary>
        public async UniTask<bool> LoadSegmentCatalog(string segment, ProjectID project = ProjectID.Main)
        {
            // Each call gets a token from a fresh AppCore token source, so this overload cannot be
            // cancelled by the caller.
            return await LoadSegmentCatalog(segment, project, AppCore.CreateTokenSource().Token);
        }

        /// <summary>
        /// 加载片段的 catalog，可通过 token 取消加载
        /// </summary>
        public async UniTask<bool> LoadSegmentCatalog(string segment, ProjectID project, CancellationToken token)
        {
            // Reported as loaded without touching any catalog; the font segment is checked
            // separately through CheckPlayable in CheckLoadKaiFont.
            if (segment == "dynamicfont")
            {
                return true;
            }

            // 加载片段之前，先加载项目的公共 catalog，公共 catalog 加载失败时删除其缓存
            var curCatalogName = string.Empty;
            // Only the CharacterLearning project has a common catalog; for every other project
            // this whole step is skipped and the segment is loaded directly.
            if (project == ProjectID.CharacterLearning)
            {
                curCatalogName = "_segment/characterlearning";
            }

            if (!string.IsNullOrEmpty(curCatalogName) && !_loadedCatalog.Contains(curCatalogName))
            {
                var res = await SubAppSystem.Manager.LoadSubCatalog(_subAppId, curCatalogName, true, ct: token);
                // Checked again after the await because another call may have recorded the catalog
                // meanwhile; in that case this call's result is ignored and loading continues with
                // the segment.
                if (!_loadedCatalog.Contains(curCatalogName))
                {
                    if (res)
                    {
                        _loadedCatalog.Add(curCatalogName);
                    }
                    else
                    {
                        // On failure, the cached common catalog file is deleted. Errors during
                        // deletion are only logged, and the method returns false either way
                        // without trying the segment itself.
                        try
                        {
                            await ClearCommonSegment(curCatalogName);
                        }
                        catch (Exception e)
                        {
                            Debug.LogError($"删除内置公共片段出错：{e.Message}");
                        }

                        return false;
                    }
                }
            }

            if (_loadedCatalog.Contains(segment))
            {
                return true;
            }

            var catResult = await SubAppSystem.Manager.LoadSubCatalog(_subAppId, segment, true, ct: token);
            // Same recheck after the await: if another call recorded the segment meanwhile, this
            // returns true even if this call's own load failed.
            if (_loadedCatalog.Contains(segment))
            {
                return true;
            }

            if (catResult)
            {
                _loadedCatalog.Add(segment);
            }
            else
            {
                // A failed segment is deleted through DeleteSegment, which also clears the segment
                // download cache.
                DeleteSegment(segment);
            }

            return catResult;
        }

        private async UniTask ClearCommonSegment(string identifier)
        {
            var segment = identifier.ToLower();
            var segmentRef = SubAppMan.GetData(_subAppId, true);
            // Builds the local catalog path. "_segment/characterlearning" has its last '/' at
            // index 8, so the path is segments/_segment/characterlearning.seg.catalog.json. For
            // "abc" the index is -1, giving segments/abc/abc.seg.catalog.json. The index test uses
            // the original identifier, while the path uses the lowercased form.
            var catalogLocalPath = identifier.LastIndexOf('/') > 1 ? Path.Combine("segments", segment + ".seg.catalog.json") : Path.Combine("segments",segment, segment + ".seg.catalog.json");  // 这里省了一个判断是否是默认片段的判断， 因为内置素材不可能走到这个地方来
            // An empty result or a missing file means there is nothing to delete, and the method
            // simply returns.
            var cacheCataPath = await segmentRef.GetBetterPerfFilePathAsync(catalogLocalPath, AppCore.CreateTokenSource().Token);
            if (!string.IsNullOrEmpty(cacheCataPath) && File.Exists(cacheCataPath))
            {
                Debug.Log($"删除内置公共片段：{cacheCataPath}");
                File.Delete(cacheCataPath);
                Debug.Log("内置公共片段删除完成");
            }
        }

        /// <summary>
        /// Only tracked catalogs are removed; if RemoveSubCatalog returns false, the entry stays in
        /// _loadedCatalog.
        /// </summary>
        public void UnloadSegmentCatalog(string segment)
        {
            if (_loadedCatalog.Contains(segment))
            {
                if (SubAppSystem.Manager.RemoveSubCatalog(_subAppId, segment))
                {
                    _loadedCatalog.Remove(segment);
                }
            }
        }

        public void UnloadAllSegmentCatalog()
        {
            if (_loadedCatalog.Count > 0)
            {
                // The set is copied to an array first, because removing from a HashSet while
                // enumerating it throws InvalidOperationException.
                var clear = new string[_loadedCatalog.Count];
                _loadedCatalog.CopyTo(clear);
                for (var i = 0; i < clear.Length; i++)
                {
                    if (SubAppSystem.Manager.RemoveSubCatalog(_subAppId, clear[i]))
                    {
                        _loadedCatalog.Remove(clear[i]);
                    }
                }
            }
        }

        // 删除片段：加载失败之后删除对应的片段
        public void DeleteSegment(string segment)
        {
            Log.Info($"bblog 删除片段：{segment}");
            // The log line above runs even for a null or empty name; nothing else is done for such
            // names.
            if (string.IsNullOrEmpty(segment))
            {
                return;
            }

            SubAppMan.Delete(_subAppId, segment);
            AppCore.Facade.GetProxy<Download.SegmentDownloadProxy>("SegmentDownloadProxy")?.ClearSegmentCache();
        }

        // 删除默认缓存 [所有缓存]
        public void DeleteDafultCache()
        {
            Log.Info("bblog 删除默认缓存");
            // Deletes the sub-app data's whole cache folder, not a single segment.
            FiDi.Delete(SubAppMan.GetData(_subAppId, true).CacheFolder);
        }

        /// <summary>
        /// Unlike DeleteSegment, this does not clear the segment download cache.
        /// </summary>
        public void DeleteSegments(IEnumerable<string> segments)
        {
            SubAppMan.Delete(_subAppId, segments);
        }

        // 检测是否加载过楷体
        public void CheckLoadKaiFont()
        {
            // Once the font is loaded this returns at once. If the dynamicfont segment is not
            // playable, the flag stays false, so a later call checks again.
            if (_isLoadedKaiFont) return;
            if (!SubAppMan.GetData(AppCore.SubAppID, true).CheckPlayable("dynamicfont"))
            {
                Log.Info($"这是必须的打印，检查字体是否存在 这边检测楷体字不存在");
                return;
            }

            LoadKaiFont();
        }

        /// <summary>
        /// 楷体放在 dynamicfont 片段中，加载后添加为回退字体
        /// </summary>
        private void LoadKaiFont()
        {
            // The flag is raised before loading and dropped if the load throws or TMP refuses the
            // fallback, so a failed attempt can be retried by the next CheckLoadKaiFont.
            _isLoadedKaiFont = true;
            try
            {
                // The asset is loaded with the Scene release policy; ReloadSceneFonts loads it
                // again after each non-loading scene becomes active.
                _kaiFont = AppCore.Res.Load<TMP_FontAsset>("dynamicfont.seg/font/fzkai sdf-dynamic.asset", XPI.Res.ReleasePolicy.Scene).Result;
                if (!TMP_Settings.AddFallbackFontAsset(_kaiFont))
                {
                    _isLoadedKaiFont = false;
                }
            }
            catch (Exception e)
            {
                _isLoadedKaiFont = false;
                Log.Exception(new Exception("字体回滚失败：" + e.Message));
            }
        }

        // 检测是否加载过 Noto 字体
        public void CheckLoadNotoFont()
        {
            // Same pattern as CheckLoadKaiFont, but for the dynamicnotofont segment and the Noto
            // Sans SC asset.
            if (_isLoadedNotoFont) return;
            if (!SubAppMan.GetData(AppCore.SubAppID, true).CheckPlayable("dynamicnotofont"))
            {
                Log.Info($"这是必须的打印，检查字体是否存在 这边检测楷体字不存在");
                return;
            }

            LoadNotoFont();
        }

        private void LoadNotoFont()
        {
            _isLoadedNotoFont = true;
            try
            {
                _notoFont = AppCore.Res.Load<TMP_FontAsset>("dynamicnotofont.seg/font/notosanssc-regular sdf.asset", XPI.Res.ReleasePolicy.Scene).Result;
                if (!TMP_Settings.AddFallbackFontAsset(_notoFont))
                {
                    _isLoadedNotoFont = false;
                }
            }
            catch (Exception e)
            {
                _isLoadedNotoFont = false;
                Log.Exception(new Exception("字体回滚失败：" + e.Message));
            }
        }

        /// <summary>
        /// Both flags are saved first because they are cleared below, and clearing them is what
        /// lets CheckLoadKaiFont and CheckLoadNotoFont run again. The old assets are removed from
        /// the fallback list before the new ones are added, and only fonts that were loaded before
        /// are reloaded.
        /// </summary>
        private void ReloadSceneFonts()
        {
            var reloadKai = _isLoadedKaiFont;
            var reloadNoto = _isLoadedNotoFont;
            if (_kaiFont != null) TMP_Settings.fallbackFontAssets?.Remove(_kaiFont);
            if (_notoFont != null) TMP_Settings.fallbackFontAssets?.Remove(_notoFont);
            _kaiFont = null;
            _notoFont = null;
            _isLoadedKaiFont = false;
            _isLoadedNotoFont = false;
            if (reloadKai) CheckLoadKaiFont();
            if (reloadNoto) CheckLoadNotoFont();
        }

        private void Clear()
        {
            // Kills every running DOTween tween before the switch; callers run it after the
            // success callback, and it is skipped if that callback throws.
            DOTween.KillAll();
        }

        // ------------------------------- 场景切换相关方法 --------------------------

        /// <summary> 场景切换时的目标场景名称
        /// </summary>
        public string TargetName => _nextLoadingName;
        /// <summary>
        /// Set by every load method before any await; LoadTimeOut uses it to choose the fallback
        /// scene and to name the failed scene in its report.
        /// </summary>
        private string _nextLoadingName = string.Empty;

        /// <summary>
        /// For the loading scene, this only prepares input, audio and the manifest, and it returns
        /// without clearing _isLoadingScene, because the switch is still in progress. Any other
        /// scene ends the load and triggers the font reload.
        /// </summary>
        private void OnActiveSceneChange(Scene oldScene, Scene newScene)
        {
            _curLoadingName = newScene.name;
            if (_curLoadingName.Equals(_loadingSceneName))
            {
                //加载启动场景，关闭多点触摸
                Input.multiTouchEnabled = false;
                Log.Info("bblog 切换场景: 卸载资源", Color.yellow);
                // 场景切换的时候恢复所有声音
                SendNotification("audioplaymanagercmds_unmute_all");

                // 开发环境添加事件系统(编辑器中开发切换场景时event system会消失)
                if (XPI.Sys.Info.IsDebugBuild && Object.FindObjectOfType<EventSystem>() == null)
                {
                    var eventSystemGO = new GameObject("EventSystem");
                    eventSystemGO.AddComponent<EventSystem>();
                    eventSystemGO.AddComponent<StandaloneInputModule>();
                }
                // 在切换到 loading场景的时候，清空manifest中多余得数据， 只剩下核心数据
                SendNotification("tvremotecontrollercmds_clear_manifest");
                return;
            }

            _isLoadingScene = false;
            ReloadSceneFonts();
        }

        /*--------------------------------------------------------------------------*/

        public bool CheckIsLoading()
        {
            // Also reports a switch that XPI.Scene is running on its own, even when this proxy's
            // flag is false.
            return _isLoadingScene || XPI.Scene.IsSwitching;
        }

        /// <summary>
        /// 强制清除切换场景状态
        /// </summary>
        public void ForceClear()
        {
            // Resets only this proxy's flag; XPI.Scene.IsSwitching and HasSession are not
            // affected.
            _isLoadingScene = false;
        }

        /// <summary>
        /// 获取当前加载场景的动画
        /// </summary>
        /// <param name="sceneName"></param>
        /// <returns></returns>
        private async UniTask<XPI.Scene.ISwitchSceneAnimation> GetLoadingAnimation(string sceneName)
        {
            // Once the prefab is loaded, a new animation object is built on each call around the
            // shared resource. _isComLoading chooses the comaddition-style LoadingAnimation with
            // its timeout callback, or the preinstall one otherwise.
            if (_loadingRes != null)
            {
                if (_isComLoading)
                {
                    var loadingAnimation = new LoadingAnimation() { res = _loadingRes.Result, sceneName = sceneName };
                    loadingAnimation.SetTimeOutCallback(LoadTimeOut);
                    return loadingAnimation;
                }
                else
                {
                    return new PreinstallLoadingAnimation() { res = _loadingRes.Result };
                }
            }

            // 启动 preinstall 片段，loading 时需要使用到 preinstall 片段中提供的 loading
            if (ChineseCharacterUtility.IsPreinstall() && !SubAppMan.GetData(AppCore.SubAppID, true).CheckPlayable("comaddition"))
            {
                if (_loadingRes == null)
                {
                    // The catalog result is ignored; if loading the prefab then fails, the
                    // exception propagates to the awaiting LoadScene.
                    await LoadSegmentCatalog("preinstallloading", ProjectID.Main);
                    _loadingRes = await AppCore.Res.LoadAsync<GameObject>($"preinstallloading.seg/prefab/__loading__.prefab", default(CancellationToken), XPI.Res.ReleasePolicy.Scene);
                }

                var preinstallLoadingAnimation = new PreinstallLoadingAnimation() { res = _loadingRes.Result };
                // Also installs the animation as XPI.Scene's default, so switches started
                // elsewhere use it too.
                XPI.Scene.DefaultSwitchSceneAnimation = preinstallLoadingAnimation;
                return preinstallLoadingAnimation;
            }
            else
            {
                if (_loadingRes == null)
                {
                    await LoadSegmentCatalog("comaddition", ProjectID.Main);
                    _loadingRes = await AppCore.Res.LoadAsync<GameObject>("comaddition.seg/prefab/__loading__.prefab", default(CancellationToken), XPI.Res.ReleasePolicy.Scene);
                }

                // Marks the cached prefab as the comaddition one, so later calls take the
                // LoadingAnimation branch above.
                _isComLoading = true;
                var loadingAnimation = new LoadingAnimation() { res = _loadingRes.Result, sceneName = sceneName };
                // If the animation times out, LoadTimeOut runs and starts the fallback scene
                // chain.
                loadingAnimation.SetTimeOutCallback(LoadTimeOut);
                XPI.Scene.DefaultSwitchSceneAnimation = loadingAnimation;
                return loadingAnimation;
            }
        }

        /// <summary>
        /// 场景加载核心方法 -- 先加载片段 再使用指定的动画切换目标场景
        /// </summary>
        /// <param name="sceneName"></param>
        public async void LoadScene(string sceneName, string[] segments, ProjectID project, Action successAction, Action failAction, XPI.Scene.ISwitchSceneAnimation animation)
        {
            // A rejected call only logs: neither successAction nor failAction is invoked.
            if (XPI.Scene.HasSession || _isLoadingScene)
            {
                Log.Info($"bblog 还没切换到下个场景，就又加载了场景 {sceneName}");
                return;
            }

            _isLoadingScene = true;
            _nextLoadingName = sceneName;

            CheckLoadKaiFont();
            // Every tracked catalog is unloaded first, so segments needed again are loaded afresh
            // instead of being skipped as already loaded.
            UnloadAllSegmentCatalog();
            var result = true;
            foreach (var t in segments)
            {
                // The loop continues after a failure so every segment is attempted, but a single
                // failure fails the whole load. An empty array leaves result true.
                if (!await LoadSegmentCatalog(t, project)) result = false;
            }

            if (result)
            {
                // An exception from successAction is logged and swallowed, Clear is skipped, and
                // the switch still goes ahead.
                try
                {
                    successAction?.Invoke();
                    Clear();
                }
                catch (Exception ex)
                {
                    Log.Exception(new Exception("devlog 加载场景回调异常 " + ex.Message));
                    Log.Exception(ex);
                }

                // Uses the caller's animation as given; GetLoadingAnimation is not consulted.
                DirectSwitchScene(sceneName, animation);
            }
            else
            {
                // The busy flag is cleared before failAction, so the callback can start another
                // load.
                _isLoadingScene = false;
                Log.Error($"场景 catlog 加载失败：{sceneName}");
                failAction?.Invoke();
            }
        }

        /// <summary>
        /// 场景加载核心方法 -- 先加载片段 再切换目标场景
        /// </summary>
        /// <param name="sceneName"></param>
        public async void LoadScene(string sceneName, string[] segments, ProjectID project, Action successAction = null, Action failAction = null)
        {
            // Same flow as the overload above, except that the animation comes from
            // GetLoadingAnimation after the success callback has run.
            if (XPI.Scene.HasSession || _isLoadingScene)
            {
                Log.Info($"bblog 还没切换到下个场景，就又加载了场景 {sceneName}");
                return;
            }

            _isLoadingScene = true;
            _nextLoadingName = sceneName;

            CheckLoadKaiFont();
            UnloadAllSegmentCatalog();
            var result = true;
            foreach (var t in segments)
            {
                if (!await LoadSegmentCatalog(t, project)) result = false;
            }

            if (result)
            {
                try
                {
                    successAction?.Invoke();
                    Clear();
                }
                catch (Exception ex)
                {
                    Log.Exception(new Exception("devlog 加载场景回调异常 " + ex.Message));
                    Log.Exception(ex);
                }

                var animation = await GetLoadingAnimation(sceneName);
                DirectSwitchScene(sceneName, animation);
            }
            else
            {
                _isLoadingScene = false;
                Log.Error($"场景 catlog 加载失败：{sceneName}");
                failAction?.Invoke();
            }
        }

        /// <summary>
        /// 加载默认场景
        /// </summary>
        /// <param name="sceneName"></param>
        public async void LoadDefaultScene(string sceneName)
        {
            // No segments and no callbacks. LoadTimeOut uses this method for its fallbacks after
            // clearing _isLoadingScene, so only an active XPI.Scene session can block it.
            if (XPI.Scene.HasSession || _isLoadingScene)
            {
                Log.Info($"bblog 还没切换到下个场景，就又加载了场景 {sceneName}");
                return;
            }

            _isLoadingScene = true;
            _nextLoadingName = sceneName;

            CheckLoadKaiFont();
            UnloadAllSegmentCatalog();
            Clear();

            var animation = await GetLoadingAnimation(sceneName);
            DirectSwitchScene(sceneName, animation);
        }

        /// <summary>
        /// 加载目标场景 -- 不会卸载已加载的片段
        /// </summary>
        /// <param name="sceneName"></param>
        public async void LoadSceneNotUnloadSegmentCatalog(string sceneName)
        {
            // Keeps every loaded catalog, so the target scene must rely on catalogs that are
            // already loaded.
            if (XPI.Scene.HasSession || _isLoadingScene)
            {
                Log.Info($"bblog 还没切换到下个场景，就又加载了场景 {sceneName}");
                return;
            }

            _isLoadingScene = true;
            _nextLoadingName = sceneName;

            CheckLoadKaiFont();
            Clear();

            var animation = await GetLoadingAnimation(sceneName);
            DirectSwitchScene(sceneName, animation);
        }

        /// <summary>
        /// Like LoadScene, but without unloading first, so segments already in _loadedCatalog
        /// return true without being loaded again.
        /// </summary>
        public async void LoadSceneNotUnloadSegmentCatalog(string sceneName, string[] segments, ProjectID project, Action successAction = null, Action failAction = null)
        {
            if (XPI.Scene.HasSession || _isLoadingScene)
            {
                Log.Info($"bblog 还没切换到下个场景，就又加载了场景 {sceneName}");
                return;
            }

            _isLoadingScene = true;
            _nextLoadingName = sceneName;

            CheckLoadKaiFont();
            var result = true;
            foreach (var t in segments)
            {
                if (!await LoadSegmentCatalog(t, project)) result = false;
            }

            if (result)
            {
                try
                {
                    successAction?.Invoke();
                    Clear();
                }
                catch (Exception ex)
                {
                    Log.Exception(new Exception("devlog 加载场景回调异常 " + ex.Message));
                    Log.Exception(ex);
                }

                var animation = await GetLoadingAnimation(sceneName);
                DirectSwitchScene(sceneName, animation);
            }
            else
            {
                _isLoadingScene = false;
                Log.Error($"场景 catlog 加载失败：{sceneName}");
                failAction?.Invoke();
            }
        }

        /// <summary>
        /// 使用指定的加载动画切换目标场景
        /// </summary>
        /// <param name="sceneName"></param>
        private async void DirectSwitchScene(string sceneName, XPI.Scene.ISwitchSceneAnimation animation)
        {
            try
            {
                // Loads the scene from the segment catalogs prepared by the calling load method.
                await XPI.Scene.DirectSwitchThrows(sceneName, XPI.Scene.LoadFrom.SegmentCatlog, animation: animation);
            }
            catch (AppSceneLoadException ex) // 场景切换失败的异常
            {
                var controller = animation as LoadingAnimation;
                Log.Error($"bblog 加载场景失败：{sceneName}");
                LoadFailAction(ex, sceneName);

                if (controller == null)
                {
                    return;
                }
                else
                {
                    // Only a LoadingAnimation is disposed, after the failure handling has run;
                    // other animation types are left as they are.
                    controller.Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                LoadTimeOut();
            }
        }

        /// <summary>
        ///  加载场景失败处理 --- 片段异常时派发加载失败通知，其他情况按超时处理
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="sceneName"></param>
        private void LoadFailAction(Exception ex, string sceneName)
        {
            // 判断出片段异常 --- 加载片段失败的回调派发给商店下载进度显示的对象
            if (ex != null && ChineseCharacterUtility.CheckIsSegmentException(ex))
            {
                var isSegment = ChineseCharacterUtility.CheckIsSegment(sceneName);
                var segment = ChineseCharacterUtility.GetSegmentName(sceneName);
                Log.Error($"bblog 资源错误的片段：{segment} - {isSegment}");

                if (!string.IsNullOrEmpty(segment))
                {
                    // Sends the segment name and the isSegment flag in the notification; no
                    // fallback scene is loaded in this case.
                    AppCore.Facade.SendNotification("appcmd_res_load_fail", segment, isSegment);
                    return;
                }
            }

            Log.Error("bblog 判断为非片段失败：" + ex);
            LoadTimeOut();
        }

        /// <summary>
        /// Clears the busy flag, reports the failed scene name, then loads a fallback. A failed
        /// "abc" leads to the story map; a failed story map resets hasEnterWelcome and leads to
        /// welcome; a failed welcome leads back to the story map.
        /// </summary>
        private void LoadTimeOut()
        {
            _isLoadingScene = false;
            // The report is skipped if no SharjahEventProxy is registered.
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendMapState("场景加载失败-" + _nextLoadingName);

            if (_nextLoadingName != "storymap01/storymap01.unity")
            {
                LoadDefaultScene("storymap01/storymap01.unity");//故事地图场景 
            }
            else
            {
                AppCore.Facade.GetProxy<StroageKeyProxy>("StroageKeyProxy").hasEnterWelcome = false;
                LoadDefaultScene("welcome/welcome.unity");//欢迎场景
            }
        }
    }
}
