/*
 * Plays a premium lesson as a sequence of timeline or interaction prefabs, with writing and
 * reading panels placed between them, while it loads assets ahead of playback. LoadAllAsset loads
 * the first few book pages and prefabs, then MoveToNextTimeOrInteraction instantiates segment 0
 * and starts CheckLoad, which keeps loading more prefabs in the background. Notifications handled
 * in HandleNotices start, pause, skip and complete segments. MoveToNext and
 * CompleteWriteReadPanelMoveToNext destroy the finished instance and advance _curUsePrefabIndex.
 * State is shared through the step proxy's flags and counters, the loaded-name lists and the
 * current widget. OnRegistered must run before LoadAllAsset, because it creates the list and proxy
 * references that the loading code uses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using static XPI.Res;
using Cysharp.Threading.Tasks.CompilerServices;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
    /// <summary>
    /// Subclasses supply the BGM table, the book page names and BGM path for each prefab, and the
    /// widget that gets attached to each new instance.
    /// </summary>
    public abstract class PremiumInteractionBaseBlock : BlockMediator
    {
        #region 公开变量

        /// <summary>
        /// Set to a new empty list in RegisterProxies, so this block registers no proxies of its
        /// own; it gets the ones it needs from the facade in OnRegistered.
        /// </summary>
        protected List<IProxy> _registerProxies;
        protected List<string> _listenNotices;
        protected PremiumInteractionStepWidget _view;
        protected CharacterLearningPremiumProxy _premiumProxy;
        protected PremiumInteractionStepProxy _stepProxy;
        protected StringBuilder _stringBuilder;
        /// <summary>
        /// Copied from CurPremiumLessonIndex when LoadAllAsset starts. Both LoadAllAsset and
        /// LoadPrefabBookPages build their book page folder from this copy, so loads still running
        /// keep using the same folder.
        /// </summary>
        private int _premiumIndex;

        #endregion

        #region 预制体加载相关的变量

        /// <summary>
        /// Sets how many prefabs and book pages LoadAllAsset loads before playback starts, and is
        /// the base of CheckLoad's target. With 10 prefabs, the first pass stops after 3.
        /// </summary>
        protected int _loadPrefabMinNum = 3; //避免网络环境不好，预先加载至少3段时长
        /// <summary>
        /// Cumulative: each CheckLoad call adds its preLoadNum, so the load target rises by one or
        /// two segments every time playback advances.
        /// </summary>
        protected int _checkLoadNum; //只有在当前加载为0时，才去加载新的预制体
        protected List<string> _usePrefabNames; //该精品课使用的所有预制体的名称
        protected List<string> _useBookPageNames; //该精品课使用的所有书页的名称
        protected List<string> _curLoadedPrefabNames; //当前已经加载完成了的预制体的名称
        protected List<string> _curLoadedBookPageNames; //当前已经加载完成了的书页的名称
        /// <summary>
        /// Starts at -1 in OnRegistered. MoveToNextTimeOrInteraction increments it before use, and
        /// when it equals _usePrefabNames.Count - 1 the current segment is the last one.
        /// </summary>
        protected int _curUsePrefabIndex; //当前使用是精品课的索引
        /// <summary>
        /// Works first in, first out: InstantiateAndSetPrefab appends each new instance and
        /// RemoveUnusedPrefab destroys the one at index 0, so the oldest instance always goes
        /// first.
        /// </summary>
        protected List<GameObject> _instaiteGameObjects; //当前已经实例化了的互动或timeline物体
        protected TimelineAndInteractionBaseWidget _curWidget; //当前实例化的互动或Timeline物体
        /// <summary>
        /// MoveToNext reads this from the step proxy, and CompleteWriteReadPanelMoveToNext resets
        /// it to 切镜头. SetBookPage uses the next segment's pages only when it is 翻页.
        /// </summary>
        protected ChangeNextActionType _changeNextActionType; //当前预制体是切镜头，还是拉近镜头，还是翻书？
        /// <summary>
        /// Created in OnRegistered, used as the host that runs the WaitCloseGameUI coroutine, and
        /// disposed in OnRemoved.
        /// </summary>
        public ISObject RefSObject { get; private set; }

        #endregion

        #region 音频，BGM

        protected Type _audioType;
        /// <summary>
        /// Filled by the subclass in SetPremiumBgmInfo. PlayBgm looks up a key here that it gets
        /// from the step proxy, and a missing key only logs.
        /// </summary>
        protected Dictionary<string, PremiumBgmInfo> _premiumBgmInfos;
        /// <summary>
        /// Each instantiation moves the current path into _lastPrefabBgmLoadPath, so PlayPrefabBgm
        /// can tell whether consecutive segments share the same music.
        /// </summary>
        protected string _curPrefabBgmLoadPath;
        protected string _lastPrefabBgmLoadPath;

        /// <summary>
        /// Called at the end of OnRegistered, so the table is ready before the first PlayBgm.
        /// </summary>
        protected abstract void SetPremiumBgmInfo();

        #endregion

        private SharjahEventProxy _dravedexEventProxy;
        /// <summary>
        /// Counts load_write_panel notices. A panel is shown only while the count is at most
        /// WritePanelList.Count: with 2 panels, the third notice is ignored.
        /// </summary>
        private int _loadWriteNum;
        /// <summary>
        /// Loaded near the end of LoadAllAsset, then cleared after the last segment and again in
        /// OnRemoved.
        /// </summary>
        protected RenderTexture _shadowRT;

        public PremiumInteractionBaseBlock(string mediatorName) : base(mediatorName)
        {
        }

        public PremiumInteractionBaseBlock(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// 在数组里声明要初始化的Proxy，格式如下：
        /// return new IProxy[]{new Demo.Proxy1(),new Demo.Proxy2(),...};
        /// </summary>
        /// <returns></returns>
        public override List<IProxy> RegisterProxies()
        {
            // The list is kept in the field as well as returned.
            _registerProxies = new List<IProxy>();
            return _registerProxies;
        }

        /// <summary>
        /// 在数组里声明要初始化的Command，格式如下：
        /// return new Dictionary<string, Type> { { "c1", typeof(Demo.C1Command) }, { "c2", typeof(Demo.C2Command) }, ...};
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // Null here means the block declares no commands.
            return null;
        }

        /// <summary>
        /// 数组中声明需要监听的消息，格式如下：
        /// return new string[]{"command1","command2",...};
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            // Every name listed here has a case in HandleNotices; a name missing from this list
            // never reaches the switch.
            _listenNotices = new List<string>
            {
                "premiuminteractionstepcmds_pause_timeline",
                "premiuminteractionstepcmds_unpause_timeline",
                "premiuminteractionbasecmds_timeline_and_interaction_prepare",
                "premiuminteractionbasecmds_start_timeline_or_interaction",
                "premiuminteractionbasecmds_skip_premium_interaction",
                "premiuminteractionbasecmds_next_to_write_panel",
                "premiuminteractionbasecmds_interaction_or_timeline_complete",
                "premiuminteractionbasecmds_load_write_panel",
                "premiuminteractionbasecmds_premium_write_read_complete",
                "premiuminteractionstepcmds_close_game_ui",
                "appcmd_back",
            };

            return _listenNotices;
        }

        /// <summary>
        /// 当数组中声明需要监听的消息内容时，由框架自动调用
        /// </summary>
        /// <param name="name"></param>
        /// <param name="args"></param>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "premiuminteractionstepcmds_pause_timeline":
                    // Pause and unpause act only when the widget's object name contains "Timeline"
                    // and the widget casts to TimelineBaseWidget; interactions ignore both
                    // notices.
                    if (_curWidget != null && _curWidget.transform.name.Contains("Timeline"))
                    {
                        (_curWidget as TimelineBaseWidget)?.Pause();
                    }

                    break;
                case "premiuminteractionstepcmds_unpause_timeline":
                    if (_curWidget != null && _curWidget.transform.name.Contains("Timeline"))
                    {
                        (_curWidget as TimelineBaseWidget)?.UnPause();
                    }

                    break;
                case "premiuminteractionbasecmds_timeline_and_interaction_prepare":
                    // The prepare notice always starts without skipping; the start notice below
                    // can also carry a skip flag.
                    StartTimelineOrInteraction();
                    break;
                case "premiuminteractionbasecmds_start_timeline_or_interaction":
                    // CompleteWriteReadPanelMoveToNext sends the start notice with no payload,
                    // while ChangeToNextTimeOrInteraction sends its isSkip flag as args[0].
                    if (args.Length == 0)
                    {
                        StartTimelineOrInteraction();
                    }
                    else
                    {
                        StartTimelineOrInteraction((bool)args[0]);
                    }

                    break;
                case "premiuminteractionbasecmds_skip_premium_interaction":
                    SkipTimeOrInteraction();
                    break;
                case "premiuminteractionbasecmds_next_to_write_panel":
                    // Expects args[0] to be a time value used only in the log and forwarded to the
                    // panel, and args[1] to be a bool that forces the panel to open directly.
                    XPI.Log.Info($"===={_stepProxy.CurUsePrefabName},===从显示面板到变身成笔的时间{args[0]}====是否强制打开{args[1]}=====", Color.cyan);
                    // IsShowPremiumWritePanel is set before UpdateStep and IsWriteStep after it.
                    // SkipTimeOrInteraction and SendDravedexExit read these flags to send skip and
                    // exit actions to the panel instead of the widget.
                    _stepProxy.IsShowPremiumWritePanel = true;
                    _stepProxy.UpdateStep();
                    _stepProxy.IsWriteStep = true;
                    // The label number is writePanelShowNum + 1 in two digits, so a count of 0
                    // gives "写字01". The matching over and exit events use the same expression.
                    _dravedexEventProxy.SendLearnStoryEnter(_premiumProxy.CurLessonIndex, $"写字{_stepProxy.writePanelShowNum + 1:D2}");
                    // When forced, the panel opens with no delay argument; otherwise args[0] is
                    // passed on with the show notice.
                    if ((bool)args[1])
                    {
                        SendNotification("premiuminteractionbasecmds_direct_show_write_panel");
                    }
                    else
                    {
                        SendNotification("premiuminteractionbasecmds_show_write_panel", args[0]);
                    }

                    break;
                case "premiuminteractionbasecmds_interaction_or_timeline_complete":
                    XPI.Log.Info($"===={_stepProxy.CurUsePrefabName}:Timeline/互动完成，接着跳转到下一个====是否跳过：{(bool)args[0]}========", Color.cyan);
                    // args[0] says whether the segment ended by being skipped, and that flag is
                    // passed on to the next segment's start.
                    MoveToNext((bool)args[0]);
                    break;
                case "premiuminteractionbasecmds_load_write_panel":
                    // The counter rises before the comparison, so the first notice loads panel 1
                    // of WritePanelList.Count.
                    _loadWriteNum++;
                    if (_loadWriteNum <= _stepProxy.WritePanelList.Count)
                    {
                        LoadWritePanel();
                    }

                    break;
                case "premiuminteractionbasecmds_premium_write_read_complete":
                    // args[0] is the skip flag; SkipTimeOrInteraction sends true here when the
                    // lesson has no reading step.
                    CompleteWriteReadPanelMoveToNext((bool)args[0]);
                    break;
                case "appcmd_back":
                    // On app back, only the exit event for whatever is in progress is sent.
                    SendDravedexExit();
                    break;
                case "premiuminteractionstepcmds_close_game_ui":
                    // args[0] must be a UIProfile. The wait runs as a coroutine hosted on
                    // RefSObject.
                    ChineseCharacterUtility.StartCor(RefSObject, WaitCloseGameUI((UIProfile)args[0]));
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // InstantiateAndSetPrefab parents new instances under this view's transform, so the
            // view must be a PremiumInteractionStepWidget.
            _view = ViewComponent as PremiumInteractionStepWidget;

            RefSObject = new SObjectInternal();
            _dravedexEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
            _premiumProxy = AppCore.Facade.GetProxy<CharacterLearningPremiumProxy>("CharacterLearningPremiumProxy");
            _stepProxy = AppCore.Facade.GetProxy<PremiumInteractionStepProxy>("PremiumInteractionProxy");
            // -1 means no segment has started yet, which MoveToNext and
            // MoveToNextTimeOrInteraction both check.
            _curUsePrefabIndex = -1;
            _instaiteGameObjects = new List<GameObject>();
            _stringBuilder = new StringBuilder();
            // Called last, after the proxies and collections exist.
            SetPremiumBgmInfo();
        }


        #region 加载资源相关的函数

        /// <summary>
        /// 准备工作
        /// </summary>
        protected virtual async UniTask LoadPrefabBgmAudio(string prefabName)
        {
            // The default does nothing. Both loaders await it after a prefab's book pages and
            // before the prefab itself, so an override can load that segment's BGM in between.
            await UniTask.CompletedTask;
        }

        /// <summary>
        /// 默默的加载下一段能使用的资源
        /// 这里可能会有bug,有时候会加载到最后一段，却卡住了，过段时间突然又会继续加载，就有点小问题
        /// </summary>
        /// <param name="preLoadNum"></param>
        private async void CheckLoad(int preLoadNum)
        {
            // Waits half a second first. Destroyed is checked after every await below, so the loop
            // stops once the mediator is torn down.
            await UniTask.DelaySeconds(0.5f).SuppressCancellationThrow();
            if (Destroyed) return;
            // Raised for the whole background pass and lowered when the pass ends normally.
            _stepProxy.IsLoadingInteractionOrTimeline = true;
            // Worked example with _loadPrefabMinNum 3: the first call adds 1, giving a target of
            // 4; a later 翻页 call adds 2, giving 6; with 5 prefabs the target is capped at 5.
            _checkLoadNum += preLoadNum;
            var maxNum = _usePrefabNames.Count;
            var shouldLoadNum = _loadPrefabMinNum + _checkLoadNum;
            if (shouldLoadNum >= maxNum)
            {
                shouldLoadNum = maxNum;
            }

            XPI.Log.Info($"默默加载应该加载到第几个:{shouldLoadNum}============", Color.red);
            // A failed load in LoadAllAsset may have left a gap, so the next name to load is the
            // first one not yet in the loaded list.
            var curLoadedPrefabsNum = _usePrefabNames.FindIndex(n => !_curLoadedPrefabNames.Contains(n));
            // FindIndex returns -1 when every name is already loaded, and then the loop is
            // skipped.
            if (curLoadedPrefabsNum >= 0)
            {
                var limitNum = 0;
                // Runs until the loaded count reaches the target, loading each prefab's pages,
                // then its BGM, then the prefab.
                while (_curLoadedPrefabNames.Count < shouldLoadNum)
                {
                    //加载预制体书页
                    bool isLoadPage = await LoadPrefabBookPages(_usePrefabNames[curLoadedPrefabsNum]);
                    // If a prefab's book pages fail, the pass ends, so the prefab that needs those
                    // pages is never loaded.
                    if (Destroyed || !isLoadPage) return;
                    //加载对应的预制体的BGM
                    await LoadPrefabBgmAudio(_usePrefabNames[curLoadedPrefabsNum]);
                    if (Destroyed) return;
                    _stringBuilder.Clear();
                    _stringBuilder.Append(_stepProxy.GetPremiumPrefabPath(_usePrefabNames[curLoadedPrefabsNum]));
                    // SuppressCancellationThrow returns a tuple whose first item is true when the
                    // load was cancelled and whose second is LoadInteractionPrefab's result.
                    var (isError, canLoad) = await LoadInteractionPrefab(_usePrefabNames[curLoadedPrefabsNum], _stringBuilder.ToString().ToLower()).SuppressCancellationThrow();
                    if (isError || Destroyed)
                    {
                        XPI.Log.Info($"{_stringBuilder.ToString().ToLower()}互动加载不到", Color.red);
                        return;
                    }

                    // On success the next missing name is found again. On failure the index stays
                    // the same, so the same prefab is retried.
                    if (canLoad)
                    {
                        XPI.Log.Info($"默默添加预制体=={_curLoadedPrefabNames.Count}==名称：{_usePrefabNames[curLoadedPrefabsNum]}=========", Color.red);
                        // The next index is the first name not yet in the loaded list, because an
                        // earlier load may have left a gap and LoadInteractionPrefab adds each name only once.
                        curLoadedPrefabsNum = _usePrefabNames.FindIndex(n => !_curLoadedPrefabNames.Contains(n));
                        if (curLoadedPrefabsNum < 0)
                        {
                            break;
                        }
                        // Yields one frame between successful loads.
                        await UniTask.DelayFrame(1).SuppressCancellationThrow();
                        if (Destroyed)
                        {
                            return;
                        }
                    }
                    else
                    {
                        XPI.Log.Info($"{_usePrefabNames[curLoadedPrefabsNum]}预制体已经加载完成，当前加载到第{_curLoadedPrefabNames.Count}个，应该加载到：{shouldLoadNum}====", Color.red);
                        // Counts consecutive retries: after 20 failed loads the loop gives up, and
                        // what has loaded so far stays.
                        limitNum++;
                        if (limitNum >= 20)
                        {
                            break;
                        }
                    }
                }
            }

            _stepProxy.IsLoadingInteractionOrTimeline = false;
            // The all-loaded notice is sent only when both the prefab list and the book page list
            // are complete.
            if (_curLoadedPrefabNames.Count == _usePrefabNames.Count && _curLoadedBookPageNames.Count == _useBookPageNames.Count)
            {
                XPI.Log.Info($"所有资源加载完成!!!", Color.red);
                SendNotification("premiuminteractionstepcmds_all_prefab_and_bookpage_loaded");
            }
        }

        /// <summary>
        /// 加载预制体的音频
        /// </summary>
        protected virtual async void GetAudioReady()
        {
            // With no _audioType nothing is loaded and only a log is written.
            if (null != _audioType)
            {
                await LoadAudioClip(GetAllAudioAddress());
                if (Destroyed)
                {
                    return;
                }

                XPI.Log.Info($"---精品课音频异步加载完毕--");
            }
            else
            {
                XPI.Log.Info($"--音频未加载--");
            }
        }

        private List<string> GetAllAudioAddress()
        {
            List<string> allClips = new List<string>();
            // Uses reflection on _audioType: only nested types named exactly bgm, sound or voice
            // are read, and from them only public static string fields. Each field's value becomes
            // one address; instance fields and non-string fields are skipped.
            Type[] types = _audioType.GetNestedTypes();
            foreach (Type t in types)
            {
                if (t.Name == ("bgm") || t.Name == ("sound") || t.Name == ("voice"))
                {
                    FieldInfo[] fieldInfos = t.GetFields(BindingFlags.Static | BindingFlags.Public);
                    foreach (var item in fieldInfos)
                    {
                        if (item.FieldType == typeof(string))
                        {
                            var clip = (string)item.GetValue(null);
                            allClips.Add(clip);
                        }
                    }
                }
            }

            return allClips;
        }

        /// <summary>
        /// 分批加载音频，每批最多3个
        /// </summary>
        /// <param name="allClips"></param>
        protected async UniTask LoadAudioClip(List<string> allClips)
        {
            var loadTasks = new List<UniTask<IRes<AudioClip>>>();
            var clipIndex = 0;
            // Batch size is min(3, Count). With 7 clips the batches are 3, 3 and 1, because the
            // inner loop breaks once clipIndex reaches the end; with 0 clips the while loop never
            // runs.
            var batchNum = allClips.Count >= 3 ? 3 : allClips.Count;
            while (clipIndex < allClips.Count)
            {
                loadTasks.Clear();
                for (var i = 0; i < batchNum; i++)
                {
                    loadTasks.Add(AppCore.Res.LoadAsync<AudioClip>(allClips[clipIndex], Token).AsUniTask());
                    clipIndex++;
                    if (clipIndex >= allClips.Count)
                    {
                        break;
                    }
                }

                // Each batch waits until all its loads finish before the next batch starts; the
                // returned handles are not kept here.
                await UniTask.WhenAll(loadTasks).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// 资源加载完成后，开始执行激活场景中的动画
        /// </summary>
        /// <param name="prefabsName">所有的预制体名称</param>
        /// <param name="bookPageName"></param>
        protected async void LoadAllAsset(List<string> prefabsName, List<string> bookPageName)
        {
            // Both lists are copied, so later changes to the caller's lists don't affect loading.
            _usePrefabNames = new List<string>(prefabsName);
            _useBookPageNames = new List<string>(bookPageName);
            _curLoadedPrefabNames = new List<string>();
            _curLoadedBookPageNames = new List<string>();
            _premiumIndex = _premiumProxy.CurPremiumLessonIndex;
            var _isLoadSuccess = true;
            // Loads the first min(3, Count) book pages in list order; with 5 names only the first
            // 3 are loaded now.
            int loadBookPageNum = _useBookPageNames.Count > _loadPrefabMinNum ? _loadPrefabMinNum : _useBookPageNames.Count;
            string bookPageDirPath = _stepProxy.GetPremiumBookPagePath(_premiumIndex);
            //预先加载loadBookPageNum个书页
            for (var i = 0; i < loadBookPageNum; i++)
            {
                _stringBuilder.Clear();
                _stringBuilder.Append(bookPageDirPath);
                // Path is the lesson's page folder plus the name plus ".png", and the whole path
                // is lowercased.
                _stringBuilder.Append(_useBookPageNames[i] + ".png");

                var (isError, canLoad) = await LoadInteractionBookPage(_useBookPageNames[i], _stringBuilder.ToString().ToLower()).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }

                // A cancelled load also returns false here, because SuppressCancellationThrow
                // gives a default result when cancelled. Either way, the first failure stops the
                // page loop.
                if (!canLoad)
                {
                    _isLoadSuccess = false;
                    break;
                }
            }

            int loadPrefabNum = _usePrefabNames.Count > _loadPrefabMinNum ? _loadPrefabMinNum : _usePrefabNames.Count;
            XPI.Log.Info($"本次加载个数：{loadPrefabNum}就可以开始互动===========", Color.red);
            // If any book page failed, no prefab is loaded here.
            if (_isLoadSuccess)
            {
                for (var i = 0; i < loadPrefabNum; i++)
                {
                    //加载预制体书页
                    _isLoadSuccess = await LoadPrefabBookPages(_usePrefabNames[i]);
                    if (Destroyed)
                    {
                        return;
                    }

                    if (!_isLoadSuccess)
                    {
                        break;
                    }

                    //加载对应的预制体的BGM
                    await LoadPrefabBgmAudio(_usePrefabNames[i]);
                    if (Destroyed)
                    {
                        return;
                    }

                    _stringBuilder.Clear();
                    _stringBuilder.Append(_stepProxy.GetPremiumPrefabPath(_usePrefabNames[i]));
                    XPI.Log.Info($"加载预制体={i}==名称：{_usePrefabNames[i]}===路径：{_stringBuilder.ToString().ToLower()}============", Color.red);
                    // The result is not checked here. A failed prefab is simply left out of
                    // _curLoadedPrefabNames, and CheckLoad's FindIndex picks it up later.
                    var (isError, canLoad) = await LoadInteractionPrefab(_usePrefabNames[i], _stringBuilder.ToString().ToLower()).SuppressCancellationThrow();
                    if (Destroyed)
                    {
                        return;
                    }
                }
            }

            // Loads a fixed shadow render texture for the lesson; a load that fails or isn't
            // loaded leaves _shadowRT unchanged.
            var shadowRT = await AppCore.Res.LoadAsync<RenderTexture>("_segment#characterlearningmanager/texture/shadowrt.rendertexture", Token);
            if (Destroyed)
            {
                return;
            }
            if (shadowRT != null && shadowRT.IsLoaded)
            {
                _shadowRT = shadowRT.Result;
            }
            else
            {
                _isLoadSuccess = false;
            }

            // Moves from -1 to segment 0, which sets _premiumProxy.curTextures through
            // SetBookPage, instantiates the prefab and starts CheckLoad(1). The open-book notice
            // that follows passes those textures, so this call must come first.
            MoveToNextTimeOrInteraction(1);
            SendNotification("premiumbookcmds_update_book_page_texture");
            SendNotification("premiumbookcmds_open_book", _premiumProxy.curTextures);
            SendNotification("premiuminteractionstepcmds_part_prefab_and_bookpage_loaded");
            // Asks for the first writing panel, which takes _loadWriteNum to 1.
            SendNotification("premiuminteractionbasecmds_load_write_panel");
        }

        /// <summary>
        /// 加载进入预制体书页
        /// </summary>
        /// <param name="prefabName"></param>
        /// <returns></returns>
        private async UniTask<bool> LoadPrefabBookPages(string prefabName)
        {
            // Book page names come from the subclass. Pages already loaded are skipped, and a
            // prefab with no pages counts as success.
            var dirPath = _stepProxy.GetPremiumBookPagePath(_premiumIndex);
            var bookPageNames = GetPrefabBookPageNames(prefabName);
            XPI.Log.Info($"=======加载预制体：{prefabName}========对应的书页内容是否为空：={bookPageNames == null}");
            if (bookPageNames != null && bookPageNames.Count > 0)
            {
                for (int i = 0; i < bookPageNames.Count; i++)
                {
                    if (_curLoadedBookPageNames.Contains(bookPageNames[i]))
                    {
                        continue;
                    }

                    _stringBuilder.Clear();
                    _stringBuilder.Append(dirPath);
                    _stringBuilder.Append(bookPageNames[i] + ".png");
                    XPI.Log.Info($"加载书页={i}==名称：{bookPageNames[i]}===路径：{_stringBuilder.ToString().ToLower()}============", Color.red);
                    var (isError, canLoad) = await LoadInteractionBookPage(bookPageNames[i], _stringBuilder.ToString().ToLower()).SuppressCancellationThrow();
                    // Returns false on the first failed or cancelled page, or once the mediator is
                    // destroyed.
                    if (Destroyed || !canLoad)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        protected abstract List<string> GetPrefabBookPageNames(string prefabName);
        protected abstract string GetCurPrefabBgmInfo(string prefabName);

        /// <summary>
        /// 加载写字面板
        /// </summary>
        private async void LoadWritePanel()
        {
            // Marks the writing panel as loading before it is shown; this method never clears the
            // flag.
            _stepProxy.IsLoadingWriteCharacter = true;
            XPI.Log.Warning($"111开始加载写字面板：{_stepProxy.IsLoadingWriteCharacter}");
            await AppCore.UI.ShowAsync(UIs.WndPremiumCommonWritePanel).SuppressCancellationThrow();
        }

        /// <summary>
        /// 加载预制体(只有预制体才能用)
        /// </summary>
        /// <param name="name"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        private async UniTask<bool> LoadInteractionPrefab(string name, string url)
        {
            var resLoad = await AppCore.Res.LoadAsync<GameObject>(url, Token);
            // Fails when destroyed, when the load returns null, or when it isn't marked loaded.
            // The log prints the path still held in the shared builder.
            if (Destroyed || resLoad == null || !resLoad.IsLoaded)
            {
                XPI.Log.Info($"{_stringBuilder.ToString().ToLower()}互动加载不到", Color.red);
                return false;
            }

            // The prefab is registered with the step proxy on every success, but its name is added
            // to the list only once, so counts against _usePrefabNames stay right.
            _stepProxy.SetPrefabLoaded(name, resLoad.Result);
            if (!_curLoadedPrefabNames.Contains(name))
            {
                _curLoadedPrefabNames.Add(name);
            }

            return true;
        }

        /// <summary>
        /// 加载书页
        /// </summary>
        /// <param name="name"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        private async UniTask<bool> LoadInteractionBookPage(string name, string url)
        {
            var resLoad = await AppCore.Res.LoadAsync<Texture>(url, Token);
            // Unlike the prefab loader, this checks for a null Result rather than IsLoaded.
            if (Destroyed || resLoad == null || resLoad.Result == null)
            {
                return false;
            }

            _stepProxy.SetBookPageLoaded(name, resLoad.Result);
            if (!_curLoadedBookPageNames.Contains(name))
            {
                _curLoadedBookPageNames.Add(name);
            }

            return true;
        }

        #endregion

        #region 设置场景中是切镜头，还是拉近镜头，还是翻书

        /// <summary>
        /// 设置当前要使用的预制体并设置书页
        /// </summary>
        protected void SetBookPage(string lastPrefabName, string nextPrefabName)
        {
            //默认是切镜头或则推镜头
            //上一段的书页和下一段的书页内容
            var curTextures = GetBookPageTexture(lastPrefabName);
            var nextTextures = GetBookPageTexture(nextPrefabName);
            // Example: going from A to B by 翻页 stores (A's pages, B's pages), which the flip
            // notice then uses. Any other action type stores A's pages twice.
            _premiumProxy.SetCurBookPage(curTextures, _changeNextActionType == ChangeNextActionType.翻页 ? nextTextures : curTextures);
        }

        protected List<Texture> GetBookPageTexture(string prefabName)
        {
            // Returns null when the name is empty, when the subclass lists no pages, or when the
            // step proxy has no textures for them; that null goes into SetCurBookPage.
            if (string.IsNullOrEmpty(prefabName))
            {
                XPI.Log.Info("上一个预制体的名称是空的", Color.red);
                return null;
            }

            List<string> lateBookPageName = GetPrefabBookPageNames(prefabName);
            if (lateBookPageName == null || lateBookPageName.Count == 0)
            {
                XPI.Log.Info(prefabName + "：没有获取到对应的书页内容", Color.red);
                return null;
            }

            var lateTextures = _stepProxy.GetBookPages(lateBookPageName);
            if (lateTextures == null || lateTextures.Count == 0)
            {
                XPI.Log.Info(prefabName + "：没有获取到对应的书页内容", Color.red);
                return null;
            }

            return lateTextures;
        }

        #endregion

        #region 播放对应的章节的Timeline或者互动

        private void StartTimelineOrInteraction(bool isSkip = false)
        {
            if (_curWidget != null)
            {
                // Starting the segment also plays its BGM; nothing happens while there is no
                // widget.
                _curWidget.StartTimelineOrInteraction(isSkip);
                PlayPrefabBgm();
            }
        }

        #endregion

        #region 跳过剧情或则互动

        private void SkipTimeOrInteraction()
        {
            //跳过当前剧情或者互动(在剧情或者互动的时候，才跳过)，
            //对应的剧情或则互动的对应的剧情，需要取消执行，接着执行下一段需要跳过的剧情或互动
            var index = _curUsePrefabIndex + 1;
            if (index >= _curLoadedPrefabNames.Count && index < _usePrefabNames.Count)
            {
                XPI.Log.Info($"第{index}段，Timeline/互动:{_usePrefabNames[index]}还没加载完成，目前只加载到{_curLoadedPrefabNames.Count}段，跳过键不响应！！！", Color.red);
                return;
            }

            if (_curWidget == null)
            {
                return;
            }

            // While the panel is open, a lesson with a reading step skips the current read or
            // write step. A lesson without one ends the panel as skipped.
            if (_stepProxy.IsShowPremiumWritePanel)
            {
                XPI.Log.Info($"判断当前是否处于跟读状态:{_stepProxy.IsReadStep} === 是否存在跟读步骤：{_premiumProxy.LearningHasRead()}", Color.green);
                if (_premiumProxy.LearningHasRead())
                {
                    if (_stepProxy.IsReadStep)
                    {
                        SendNotification("readstepcmds_skip_read_step");
                    }
                    else
                    {
                        SendNotification("premiuminteractionbasecmds_skip_premium_write_step");
                    }
                }
                else
                {
                    SendNotification("premiuminteractionbasecmds_premium_write_read_complete", true);
                }
            }
            else
            {
                SendNotification("guidecmds_hide_guide");
                // During a segment, the guide is hidden and the widget is forced to finish.
                _curWidget.ForceFinish();
            }
        }

        #endregion

        #region 跳转到下一个Timeline、互动或则写字面板

        /// <summary>
        /// 需要隐藏Timeline/互动、需要移动到下一个Timeline/互动
        /// 可能需要移动到下一个写字面板?
        /// </summary>
        private void MoveToNext(bool isSkip)
        {
            // On the last segment the remaining instance is destroyed, the shadow texture
            // reference is dropped, and the finish notice goes through AppCore.Facade.
            if (_curUsePrefabIndex == _usePrefabNames.Count - 1)
            {
                //最后一段了
                RemoveUnusedPrefab();
                _shadowRT = null;
                AppCore.Facade.SendNotification("premiuminteractionstepcmds_premium_interaction_step_finish");
            }
            else
            {
                // The -1 guard keeps a completion that arrives before any segment has started from
                // advancing.
                if (_curUsePrefabIndex > -1)
                {
                    _changeNextActionType = _stepProxy.GetChangeNextActionType();
                    ChangeToNextTimeOrInteraction(isSkip);
                }
            }
        }

        /// <summary>
        /// 不需要播放，将之前实例化的预制体销毁
        /// </summary>
        private void RemoveUnusedPrefab()
        {
            if (_instaiteGameObjects == null || _instaiteGameObjects.Count == 0)
            {
                return;
            }

            // Index 0 is the oldest instance. Callers run this before MoveToNextTimeOrInteraction
            // adds the new one, so it removes the segment that just finished.
            var futurePlayTimeline = _instaiteGameObjects[0];
            _instaiteGameObjects.RemoveAt(0);
            SendNotification("guidecmds_hide_guide");
            //先隐藏，然后再销毁
            DestroyInteractionOrTl(futurePlayTimeline);
        }

        /// <summary>
        /// 销毁实例化的互动和timeline物体
        /// </summary>
        /// <param name="obj"></param>
        private void DestroyInteractionOrTl(GameObject obj)
        {
            // Deactivating first hides it at once, since Unity's Object.Destroy only takes effect
            // at the end of the frame.
            obj.SetActive(false);
            Object.Destroy(obj);
        }

        /// <summary>
        /// 等待剧情UI关掉
        /// </summary>
        /// <param name="uiProfile"></param>
        /// <returns></returns>
        IEnumerator WaitCloseGameUI(UIProfile uiProfile)
        {
            // Checks every 0.02 s for the UI to exist and gives up after 51 waits, about one
            // second, without closing anything.
            int i = 0;
            while (!AppCore.UI.Exists(uiProfile))
            {
                yield return Coro.Wait(0.02f);
                if (++i > 50)
                {
                    yield break;
                }
            }

            AppCore.UI.Close(uiProfile);
        }

        /// <summary>
        /// 这里改成默默的加载, 默认提前加载preLoadNum段的资源再播放
        /// </summary>
        private void MoveToNextTimeOrInteraction(int preLoadNum = 1)
        {
            // On the first call the previous and next names are both item 0, so the book gets the
            // first prefab's pages on both sides.
            string lateName = null;
            if (_curUsePrefabIndex == -1)
            {
                lateName = _usePrefabNames[0];
            }
            else
            {
                lateName = _usePrefabNames[_curUsePrefabIndex];
            }

            // No bounds check here; MoveToNext only calls this when the current index is below the
            // last.
            _curUsePrefabIndex++;

            _stepProxy.CurUsePrefabName = _usePrefabNames[_curUsePrefabIndex];
            XPI.Log.Info($"===={_stepProxy.CurUsePrefabName}:Timeline/互动加载======{_curUsePrefabIndex}===={lateName}==", Color.red);
            SetBookPage(lateName, _stepProxy.CurUsePrefabName);
            InstantiateAndSetPrefab();
            // CheckLoad is async void, so this returns at once while loading continues in the
            // background.
            CheckLoad(preLoadNum);
        }

        /// <summary>
        /// 这里是跳转到Timeline/互动或者直接到写字面板
        /// </summary>
        private async void CompleteWriteReadPanelMoveToNext(bool isSkip = false)
        {
            // Clears the panel flags and forces 切镜头, so SetBookPage inside
            // MoveToNextTimeOrInteraction stores one set of pages for both sides.
            _stepProxy.IsWriteStep = false;
            _stepProxy.IsReadStep = false;
            _stepProxy.IsShowPremiumWritePanel = false;
            _changeNextActionType = ChangeNextActionType.切镜头;
            
            // Lessons with a reading step report "跟读" with readPanelShowNum as it is; otherwise
            // "写字" with writePanelShowNum + 1, matching the enter event.
            if (_premiumProxy.LearningHasRead())
            {
                _dravedexEventProxy.SendLearnStoryOver(_premiumProxy.CurLessonIndex, $"跟读{_stepProxy.readPanelShowNum:D2}", isSkip ? SharjahEventProxy.FinishInfo.退出 : SharjahEventProxy.FinishInfo.完成);
            }
            else
            {
                _dravedexEventProxy.SendLearnStoryOver(_premiumProxy.CurLessonIndex, $"写字{_stepProxy.writePanelShowNum + 1:D2}", isSkip ? SharjahEventProxy.FinishInfo.退出 : SharjahEventProxy.FinishInfo.完成);
            }

            // Destroys the instance that played before the panel, then instantiates the next
            // segment.
            RemoveUnusedPrefab();
            MoveToNextTimeOrInteraction();
            // A normal finish waits 0.6 s before closing the panel, so the guide starts after it
            // has closed; a skip closes it at once.
            if (!isSkip)
            {
                //比较安全的方式是等写字界面关掉后新手引导开始
                await UniTask.DelaySeconds(0.6f).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }

                AppCore.UI.Close(UIs.WndPremiumCommonWritePanel);
            }
            else
            {
                //跳过的话，不需要隐藏书页(引导隐藏)
                AppCore.UI.Close(UIs.WndPremiumCommonWritePanel);
            }

            // Starts the new widget without a skip flag, then after 0.1 s asks for the next
            // writing panel, which raises _loadWriteNum.
            SendNotification("premiuminteractionbasecmds_start_timeline_or_interaction");
            await UniTask.DelaySeconds(0.1f).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            SendNotification("premiuminteractionbasecmds_load_write_panel");
        }

        /// <summary>
        /// 实例化并添加预制体
        /// </summary>
        private void InstantiateAndSetPrefab()
        {
            var prefab = _stepProxy.GetPrefab(_stepProxy.CurUsePrefabName);
            // If the prefab isn't in the step proxy yet, nothing is instantiated, the step isn't
            // updated and no event is sent.
            if (!prefab)
            {
                return;
            }

            var prefabObj = Object.Instantiate(prefab, _view.transform);
            // Renaming removes Unity's "(Clone)" suffix; the name tests below and in
            // SendDravedexExit and PlayPrefabBgm rely on the prefab's own name.
            prefabObj.name = prefab.name;
            _instaiteGameObjects.Add(prefabObj);
            // The subclass attaches the widget here. The branches below test _curWidget's name,
            // while the first branch tests the prefab's name.
            AddWidgetAndSetPageItems(prefabObj);
            SetPrefabBgmLoadPath(prefabObj);
            _stepProxy.UpdateStep();
            // Tests run in order: a "Game" suffix is counted as practice or interaction by step
            // state, then an "Interaction" suffix, then "Timeline_" anywhere in the name. A name
            // matching none of these sends no event.
            if (prefab.name.EndsWith("Game"))
            {
                //这里要区分是否是游戏
                //还要需要区分是否是练
                if (_stepProxy.GetCurPrefabStepState() == StepState.练)
                {
                    // Counters rise before the event is sent, so the first practice reports
                    // "练习01". SendDravedexExit reuses the same counter for the matching exit
                    // event.
                    _stepProxy.exerciseNum++;
                    _dravedexEventProxy.SendLearnStoryEnter(_premiumProxy.CurLessonIndex, $"练习{_stepProxy.exerciseNum:D2}");
                }
                else
                {
                    _stepProxy.gameNum++;
                    _dravedexEventProxy.SendLearnStoryEnter(_premiumProxy.CurLessonIndex, $"互动{_stepProxy.gameNum:D2}");
                }
            }
            else if (_curWidget.transform.name.EndsWith("Interaction"))
            {
                _stepProxy.gameNum++;
                _dravedexEventProxy.SendLearnStoryEnter(_premiumProxy.CurLessonIndex, $"互动{_stepProxy.gameNum:D2}");
            }
            else if (_curWidget.transform.name.Contains("Timeline_"))
            {
                _stepProxy.storyNum++;
                _dravedexEventProxy.SendLearnStoryEnter(_premiumProxy.CurLessonIndex, $"剧情{_stepProxy.storyNum:D2}");
            }
        }

        protected abstract void AddWidgetAndSetPageItems(GameObject obj);

        #endregion

        #region BGM控制

        //区分当前预设体idle，训练状态
        private void SetPrefabBgmLoadPath(GameObject obj)
        {
            // Runs once per instantiation; PlayPrefabBgm compares the two paths when the segment
            // starts.
            _lastPrefabBgmLoadPath = _curPrefabBgmLoadPath;
            _curPrefabBgmLoadPath = GetCurPrefabBgmInfo(obj.name);
        }

        //播放预制体对应的Bgm
        private void PlayPrefabBgm()
        {
            // No BGM for this segment stops the previous one instead of letting it continue.
            if (string.IsNullOrEmpty(_curPrefabBgmLoadPath))
            {
                XPI.Log.Info("=======当前预制体：" + _curWidget.transform.name + "，的Bgm为空，停止播放上一段bgm=======", Color.red);
                SendNotification("audioplaymanagercmds_stop_bgm");
            }
            else
            {
                XPI.Log.Info("=======当前预制体：" + _curWidget.transform.name + "，的Bgm为" + _curPrefabBgmLoadPath + "====上一段的bgm：" + _lastPrefabBgmLoadPath + "===", Color.red);

                //判断是否重复播放背景音乐
                if (!string.IsNullOrEmpty(_lastPrefabBgmLoadPath) && _lastPrefabBgmLoadPath.Equals(_curPrefabBgmLoadPath))
                {
                    return;
                }

                PlayBgm(_curPrefabBgmLoadPath);
            }
        }

        /// <summary>
        /// 根据动画类型设置播放背景音乐
        /// </summary>
        protected void PlayBgm(string curPrefabBgmLoadPath)
        {
            // The step proxy turns the path into the table key; the fade times and loop flag come
            // from the subclass table.
            string bgmName = _stepProxy.GetBgmName(curPrefabBgmLoadPath);
            if (_premiumBgmInfos.TryGetValue(bgmName, out PremiumBgmInfo bgmInfo))
            {
                AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm", curPrefabBgmLoadPath, BgmAudioType.None, bgmInfo.fadeInTime, bgmInfo.fadeOutTime, bgmInfo.isLoop);
            }
            else
            {
                XPI.Log.Info($"=======Bgm表格,找不到:{bgmName},对应的播放信息=======", Color.red);
            }
        }

        #endregion

        /// <summary>
        /// 互动或Timeline播放完毕，进行下一个timeline或互动,或相应的操作
        /// 1.timeline接timeline，直接用动画控制器让安娜回到原来的位置就行了
        /// 2.Timeline接互动，应该将安娜移动到相应的默认的位置
        /// </summary>
        private void ChangeToNextTimeOrInteraction(bool isSkip)
        {
            // Null, 切镜头 and 推镜头 run the same steps. 翻页 preloads two more segments and sends a
            // camera move and a page flip instead of a start notice. 写字 and any other value do
            // nothing.
            switch (_changeNextActionType)
            {
                case ChangeNextActionType.Null:

                    RemoveUnusedPrefab();
                    MoveToNextTimeOrInteraction();
                    //切换到下一个Timeline/互动
                    SetBookPage(_stepProxy.CurUsePrefabName, _stepProxy.CurUsePrefabName);
                    SendNotification("premiumbookcmds_update_book_page_texture");
                    SendNotification("premiuminteractionbasecmds_start_timeline_or_interaction", isSkip);
                    break;
                case ChangeNextActionType.翻页:
                    RemoveUnusedPrefab();
                    // Passing 2 raises _checkLoadNum by two, so CheckLoad loads further ahead.
                    MoveToNextTimeOrInteraction(2);
                    SendNotification("scenecameracmds_move_to_zero_point");
                    // Flips from curTextures to nextTextures, which SetBookPage just set to the
                    // previous and new prefab's pages.
                    SendNotification("premiumbookcmds_flip_book_forward", _premiumProxy.curTextures, _premiumProxy.nextTextures);
                    break;
                case ChangeNextActionType.切镜头:
                    RemoveUnusedPrefab();
                    MoveToNextTimeOrInteraction();
                    //切换到下一个Timeline/互动
                    SetBookPage(_stepProxy.CurUsePrefabName, _stepProxy.CurUsePrefabName);
                    SendNotification("premiumbookcmds_update_book_page_texture");
                    SendNotification("premiuminteractionbasecmds_start_timeline_or_interaction", isSkip);
                    break;
                case ChangeNextActionType.推镜头:
                    RemoveUnusedPrefab();
                    MoveToNextTimeOrInteraction();
                    //切换到下一个Timeline/互动
                    SetBookPage(_stepProxy.CurUsePrefabName, _stepProxy.CurUsePrefabName);
                    SendNotification("premiumbookcmds_update_book_page_texture");
                    SendNotification("premiuminteractionbasecmds_start_timeline_or_interaction", isSkip);
                    break;
                case ChangeNextActionType.写字:
                    //暂时不会用到了
                    break;
                default:
                    break;
            }
        }

        #region 退出整个精品课互动
        /// <summary>
        /// Sends an exit event only during the premium story step. The panel state is checked
        /// first, then the widget's name with the same order of tests as InstantiateAndSetPrefab.
        /// Counters are read without being incremented, so each label matches its enter event.
        /// </summary>
        private void SendDravedexExit()
        {
            if (_stepProxy?.IsPremiumStoryStep == true)
            {
                if (_stepProxy.IsShowPremiumWritePanel && _premiumProxy != null && _dravedexEventProxy != null)
                {
                    //当前处于写字/或跟读状态
                    if (_stepProxy.IsReadStep)
                    {
                        //当前处于跟读状态
                        _dravedexEventProxy.SendLearnStoryOver(_premiumProxy.CurLessonIndex, $"跟读{_stepProxy.readPanelShowNum:D2}", SharjahEventProxy.FinishInfo.退出);
                    }
                    else
                    {
                        _dravedexEventProxy.SendLearnStoryOver(_premiumProxy.CurLessonIndex, $"写字{_stepProxy.writePanelShowNum + 1:D2}", SharjahEventProxy.FinishInfo.退出);
                    }
                }
                else if (_curWidget != null && _premiumProxy != null && _dravedexEventProxy != null)
                {
                    //当前处于剧情中
                    if (_curWidget.transform.name.EndsWith("Game"))
                    {
                        if (_stepProxy.GetCurPrefabStepState() == StepState.练)
                        {
                            _dravedexEventProxy.SendLearnStoryOver(_premiumProxy.CurLessonIndex, $"练习{_stepProxy.exerciseNum:D2}", SharjahEventProxy.FinishInfo.退出);
                        }
                        else
                        {
                            _dravedexEventProxy.SendLearnStoryOver(_premiumProxy.CurLessonIndex, $"互动{_stepProxy.gameNum:D2}", SharjahEventProxy.FinishInfo.退出);
                        }
                    }
                    else if (_curWidget.transform.name.EndsWith("Interaction"))
                    {
                        _dravedexEventProxy.SendLearnStoryOver(_premiumProxy.CurLessonIndex, $"互动{_stepProxy.gameNum:D2}", SharjahEventProxy.FinishInfo.退出);
                    }
                    else if (_curWidget.transform.name.Contains("Timeline_"))
                    {
                        _dravedexEventProxy.SendLearnStoryOver(_premiumProxy.CurLessonIndex, $"剧情{_stepProxy.storyNum:D2}", SharjahEventProxy.FinishInfo.退出);
                    }
                }
            }
        }

        #endregion
        protected override void OnRemoved()
        {
            // The conditional call skips Dispose when OnRegistered never created the object.
            RefSObject?.Dispose();
            _shadowRT = null;
        }
    }
}
