/*
 * Keeps the age-based reading section's per-baby local state, caches its online media, and starts
 * playback of picture books, audio, video and history stories. The persisted `AgeReadingLocalData`
 * is read from or created in a storage region on registration. It is reached through the
 * `AgeReadingLocal` property, and every change is written back by `Save`. Audio, video, lyric and
 * text files are fetched into local caches; an MD5 value, when one is given, is used as both the
 * cache key and an integrity check. Read-history lists grow as items are played and are trimmed to
 * fixed caps. Play requests from any entry point go through `LoadAlbumInfoData`, which records the
 * source and then opens the player window that matches the item's `PlayModuleType`.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using App.Main;
using Babybus.Evo.Caching;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using static Hotfix.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XPI;
using static XPI.Save;
using Log = XPI.Log;

namespace Hotfix.ChineseCharacter.AgeReading
{
    // 年龄分区与历史存储
    public class AgeReadingProxy : BaseProxy
    {
        /// <summary>
        /// Used as the proxy's registration name and also as the key under which the local data
        /// object is stored inside the storage region.
        /// </summary>
        public const string NAME = "AgeReadingProxy";
        /// <summary>
        /// These four proxies are looked up in OnRegistered and stay null until then, so the
        /// download and history methods that use them need the proxy to be registered first.
        /// </summary>
        public SharjahEventProxy sharjahEvent;
        public AgeReadingCommonProxy ageReadingCommonProxy;
        public GameProxy gameProxy;
        public ResourceUtilityProxy resourceUtilityProxy;

        // 从搜索界面进入便不再判断分区
        public bool isFromSearch;

        // 从首页顶部推荐进入
        public bool isFromTopPush;

        /// <summary>
        /// Registers under NAME; setup that needs other proxies is done in OnRegistered, not here.
        /// </summary>
        public AgeReadingProxy() : base(NAME)
        {
        }

        /// <summary>
        /// The value chosen here is persisted as currentAgeType in the local data and is also part
        /// of the key of each ModuleChooseData entry.
        /// </summary>
        public enum AgeType
        {
            全龄段,
            三到四,
            五到六,
            七
        }

        public const int CHECK_IGNORE_CLICK_DELTA = 30;
        /// <summary>
        /// Cap on the stored search history: AddSearchHistory keeps at most this many strings and
        /// GetSearchHistory trims any excess.
        /// </summary>
        public const int MAX_SEARCH_SHOW_COUNT = 5;

        /// <summary>
        /// Each member maps to exactly one prefab path in GetTargetTypeItemPrefab and
        /// GetTargetTypeItemPrefabFast, and is also the key of the prefab cache.
        /// </summary>
        public enum ContentItemType
        {
            普通图_其他,
            普通图_音频,
            普通图_绘本,
            普通大图12,
            普通大图22,
            推荐普通图,
            推荐大图,
            缩小八一四小图_其他,
            缩小八一四小图_音频,
            缩小八一四小图_绘本
        }

        public enum ModeFrom
        {
            首页推荐,
            首页推荐小图,
            首页历史记录,
            首页单项,
            历史记录详情页,
            更多面板,
            绘本二级,
            搜索
        }

        public enum PicBookReadSpeed
        {
            慢速,
            默认,
            快速
        }

        /// <summary>
        /// Decides which history list AddReadHistoryData and GetTargetReadHistoryData use and which
        /// player LoadAlbumInfoData opens; 历史故事 has no list of its own and falls into the 视频
        /// branch.
        /// </summary>
        public enum PlayModuleType
        {
            视频,
            音频,
            绘本,
            历史故事
        }

        /// <summary>
        /// Age tags of the detail request, one per age tab; the request's default tag 1 is the
        /// all-ages band.
        /// </summary>
        public enum MsgAgeType
        {
            全龄段 = 1,
            三到四岁,
            五到六岁,
            七至十二岁
        }

        public enum SearchInfoType
        {
            无,
            视频,
            音频,
            历史故事
        }

        public const int NORMAL_ITEM_WIDTH = 360;
        public const int NORMAL_ITEM_HEIGHT = 310;
        public const int ITEM_DELTA = 10;
        public const int SMALL_ITEM_WIDTH = 293;
        public const int SMALL_ITEM_HEIGHT = 260;

        /// <summary>
        /// The three state flags below are combined by IsIgnoreDownloadAutoEnter; they are public
        /// fields set by other code.
        /// </summary>
        public bool _isInReadingBookState;
        public bool _isInNetCheckPanel;
        public bool _isInVipPanel;

        /// <summary>
        /// True while any one of reading, the network-check panel or the VIP panel is active.
        /// </summary>
        public bool IsIgnoreDownloadAutoEnter => _isInReadingBookState || _isInNetCheckPanel || _isInVipPanel;
        public bool isForceToReadBook;

        // 记录app push跳转模块
        public const string PUSH_MODULE_CODE = "Scene";

        // 最近阅读
        public const string READ_HISTORY_MODULE_CODE = "ChineseReadHistory";
        public const string READ_MODULE_CODE = "ChineseRead";

        // 历史故事汇编
        public const string CHINESE_HISTORY_MODULE_CODE = "ChineseHistory";

        /// <summary>
        /// Storage region picked in CheckLocalData from the current baby id; Save and Load read and
        /// write the whole local data object under the NAME key.
        /// </summary>
        private IRegion _dataSave;
        /// <summary>
        /// Backing field for AgeReadingLocal; it is null until CheckLocalData or the property
        /// getter loads or creates it.
        /// </summary>
        private AgeReadingLocalData _ageReadingLocal;
        /// <summary>
        /// Cancelled and disposed in OnRemoved when it has been set.
        /// </summary>
        private CancellationTokenSource _tokenSource;

        /// <summary>
        /// Dirty flag set by GetModuleChooseData and UpdateModuleChooseData, which change data
        /// without saving; CheckIsNeedSave writes and clears it.
        /// </summary>
        private bool _isNeedSave;

        private ArMainPanelDownloadControl _downloadControl;
        private bool _isChangeScene;


        /// <summary>
        /// The item and source passed to the last LoadAlbumInfoData call, kept so its play branches
        /// work on the same data.
        /// </summary>
        private ReadHistoryData _loadReadHistoryData;
        private SharjahEventProxy.AgeReadFrom _ageReadFrom;

        // 是否需要回到地图界面
        public bool isNeedBackToMap;
        /// <summary>
        /// Run by OnRetryToMainPanelCallback when the map is not the retry target.
        /// </summary>
        private Action _onRetryToMainPanelCallback;

        /// <summary>
        /// Cache group tag passed to EvoCaching.GetCacheFile for every lyric, text and default file
        /// fetched by this class.
        /// </summary>
        private const string CACHE_FLAG = "chineseAgeReading";

        /// <summary>
        /// MD5 keys of downloads started by GetServerVideo that are still running;
        /// CheckDownloadServerFile removes the key when its download ends, whether it succeeded or
        /// failed.
        /// </summary>
        private List<string> _cacheingList = new();
        /// <summary>
        /// Maps an MD5 key (real, or derived with an "au"/"vi" prefix) to a local file already
        /// found on disk, so later lookups skip the existence and hash checks. Audio and video
        /// share this map; ClearFileCache empties it.
        /// </summary>
        private Dictionary<string, string> _fileCacheDic = new();


        // 最近阅读记录保存数量
        public readonly int maxLastReadHistoryDataCount = 5;

        /// <summary>
        /// Cap for each of the video, audio and picture-book history lists in AddReadHistoryData.
        /// </summary>
        private readonly int _maxReadHistoryDataCount = 30;

        // 正常Item
        private Dictionary<ContentItemType, GameObject> _contentItemDic = new();

        // 字词句历史故事
        private List<ChineseHistoryData> _chineseHistoryData = new List<ChineseHistoryData>();
        /// <summary>
        /// Album ids registered by UpdateAllFreeAlbumId; CheckIsNeedVipFromAllFreeAlbum treats
        /// these as not needing VIP.
        /// </summary>
        private List<string> _allFreeAlbumId = new List<string>();

        /// <summary>
        /// Created on the first AddDownloadItem; RemoveDownloadItem reports when the last tracked
        /// widget is removed.
        /// </summary>
        private List<ArChineseDetailContentItemWidget> _downloadItems;

        #region 分区相关方法

        /// <summary>
        /// Loads or creates the local data before resolving the other proxies; CheckLocalData uses
        /// only the storage proxy, so this order works.
        /// </summary>
        protected override void OnRegistered()
        {
            CheckLocalData();
            sharjahEvent = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
            ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>(AgeReadingCommonProxy.NAME);
            gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME);
        }

        protected override void OnRemoved()
        {
            // Cancel only once; the source is disposed in either case.
            if (_tokenSource != null && !_tokenSource.IsCancellationRequested)
            {
                _tokenSource.Cancel();
            }

            _tokenSource?.Dispose();
        }

        /// <summary>
        /// The default token cannot be cancelled, so file reads and prefab loads that pass it run
        /// until they complete.
        /// </summary>
        private CancellationToken Token => default;

        private void CheckLocalData()
        {
            // The region is per baby, for example baby id 42 gives "42_AgeBasedReadingLocal", so
            // switching babies gives separate histories and settings.
            var regionName = string.Format("{0}_AgeBasedReadingLocal",
                AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME).BabyId);
            var hasData = true;
            // hasData becomes false when the region already exists; an existing region is then
            // loaded and a new one is filled with defaults.
            foreach (var name in Regions.RegionNames)
            {
                if (name == regionName)
                {
                    hasData = false;
                    break;
                }
            }

            // The region is fetched in both cases; for a new name, InitData below writes the first
            // object into it.
            _dataSave = Regions[regionName];
            if (hasData)
            {
                InitData();
            }
            else
            {
                Load();
            }
        }

        private void InitData()
        {
            // A fresh object is saved at once, so the next launch finds the region and takes the
            // Load path.
            _ageReadingLocal = new AgeReadingLocalData();
            Save();
        }

        private void Load()
        {
            // Anything missing or of another type under the NAME key is replaced by a fresh
            // object. CheckData is then called on whichever object is used.
            _ageReadingLocal = _dataSave.TValue(typeof(AgeReadingLocalData))[NAME] is AgeReadingLocalData data
                ? data
                : new AgeReadingLocalData();
            _ageReadingLocal.CheckData();
        }

        public void Save()
        {
            // Writes the whole object back under NAME; callers change fields in place and then
            // call this.
            _dataSave.TValue(typeof(AgeReadingLocalData))[NAME] = _ageReadingLocal;
        }

        public void CloseDataSave()
        {
            // Null-safe, so it can be called before CheckLocalData has run.
            _dataSave?.Dispose();
        }

        /// <summary>
        /// Removes all spaces and then shortens long titles. Audio titles keep 6 characters (5 when
        /// small); all other types keep 7 (6 when small), and "..." is added after the cut.
        /// Example: an audio title "ABC DEFGHI" becomes "ABCDEFGHI", which is longer than 6, so it
        /// becomes "ABCDEF...". Text at or under the limit is returned without spaces and with no
        /// "...".
        /// </summary>
        public string UpdateText(PlayModuleType moduleType, string oriStr, bool isSmall = false)
        {
            var text = oriStr.Replace(" ", "");
            int maxLength = 0;
            if (moduleType == PlayModuleType.音频)
            {
                maxLength = 6;
                if (isSmall)
                {
                    maxLength = 5;
                }

                if (text.Length > maxLength)
                    text = text.Substring(0, maxLength) + "...";
            }
            else
            {
                maxLength = 7;
                if (isSmall)
                {
                    maxLength = 6;
                }

                if (text.Length > maxLength)
                    text = text.Substring(0, maxLength) + "...";
            }

            return text;
        }
#endregion

        #region 下载管理

        /// <summary>
        /// Returns true both for an empty path and when the device has no free disk space, so
        /// callers treat those cases as "nothing to download"; otherwise it reports whether
        /// EvoCaching already holds the file.
        /// </summary>
        public bool CheckDefaultCache(string path)
        {
            if ((path).IsNullOrEmpty() || !Sys.Info.HasFreeDiskSpace)
            {
                return true;
            }

            return EvoCaching.GetCacheFile(path, CACHE_FLAG).IsCached;
        }

        /// <summary>
        /// 检测是否是有效的缓存
        /// </summary>
        public bool CheckServerAudioCache(string path, string md5)
        {
            // An empty path counts as cached, so callers do not try to download it.
            if (path.IsNullOrEmpty())
            {
                return true;
            }

            bool useMark = true;
            // With no MD5 the key is built from the file name, for example "x/abc.mp3" gives
            // "auabc". The file is then accepted on existence alone, because the derived key is
            // not a hash.
            if ((md5).IsNullOrEmpty())
            {
                md5 = "au" + Path.GetFileNameWithoutExtension(path);
                useMark = false;
            }

            string dest = resourceUtilityProxy.GetAudioCachePath(path, md5);
            bool isCached = File.Exists(dest);
            if (!isCached || !useMark)
            {
                return isCached;
            }

            // A file whose hash does not match is deleted here, so the next check or download
            // starts from a missing file.
            if (resourceUtilityProxy.CheckMD5HashFromFile(dest, md5))
            {
                return true;
            }

            File.Delete(dest);
            return false;
        }

        /// <summary>
        /// 网络中下载到本地便带返回，返回结果
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public async UniTask<bool> DownloadDefaultResult(string path)
        {
            // An empty path succeeds at once, but no free disk space fails. This differs from
            // CheckDefaultCache, which returns true in both cases.
            if (path.IsNullOrEmpty())
            {
                return true;
            }

            if (!Sys.Info.HasFreeDiskSpace)
            {
                return false;
            }

            // 网络上的就下载到本地
            var evoCacheItem = EvoCaching.GetCacheFile(path, CACHE_FLAG);
            if (evoCacheItem.IsCached)
                return true;
            // A null operation means the cache could not start; this is logged as info and
            // reported as failure.
            var op = evoCacheItem.StartCache();
            if (op == null)
            {
                Log.Info("缓存失败，缓存对象是空的");
                return false;
            }

            await op;
            if (op.Exception != null)
            {
                // Cancellation is logged at info level and other errors at error level; both
                // return false.
                if (op.Exception is TaskCanceledException or OperationCanceledException)
                {
                    Log.Info(op.Exception);
                }
                else
                {
                    Log.Error(op.Exception.Message);
                }

                return false;
            }

            // Even without an exception the item must now report cached before true is returned.
            if (!evoCacheItem.IsCached)
                return false;
            return true;
        }

        /// <summary>
        /// 获取缓存文件，没有缓存则先下载
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public async Task<string> GetFileText(string path)
        {
            // Same fetch-into-cache flow as DownloadDefaultResult, but every failure, including no
            // disk space, returns null instead of false.
            if (path.IsNullOrEmpty() || !Sys.Info.HasFreeDiskSpace)
            {
                return null;
            }

            // 网络上的就下载到本地
            var evoCacheItem = EvoCaching.GetCacheFile(path, CACHE_FLAG);
            if (!evoCacheItem.IsCached)
            {
                var op = evoCacheItem.StartCache();
                if (op == null)
                {
                    Log.Info("缓存失败，缓存对象是空的");
                    return null;
                }

                await op;
                if (op.Exception != null)
                {
                    if (op.Exception is TaskCanceledException or OperationCanceledException)
                    {
                        Log.Info(op.Exception);
                    }
                    else
                    {
                        Log.Error(op.Exception.Message);
                    }

                    return null;
                }

                if (!evoCacheItem.IsCached)
                    return null;
            }

            // Reads the cached file with the default token, so the read itself is not cancelled.
            return await evoCacheItem.ReadAllText(false, Token);
        }

        public async Task<LrcData> GetServerLrcData(string path)
        {
            // A failed fetch gives a null line array, and the LrcData is built from that null as
            // well.
            var text = await GetServerLrcString(path);
            return new LrcData(text);
        }

        public async Task<string[]> GetServerLrcString(string path)
        {
            if (path.IsNullOrEmpty() || !Sys.Info.HasFreeDiskSpace)
            {
                return null;
            }

            var evoCacheItem = EvoCaching.GetCacheFile(path, CACHE_FLAG);
            if (!evoCacheItem.IsCached)
            {
                var op = evoCacheItem.StartCache();
                if (op == null)
                {
                    Log.Info("缓存失败，缓存对象是空的");
                    return null;
                }

                await op;
                if (op.Exception != null)
                {
                    if (op.Exception is TaskCanceledException or OperationCanceledException)
                    {
                        Log.Info(op.Exception);
                    }
                    else
                    {
                        Log.Error(op.Exception.Message);
                    }

                    return null;
                }

                if (!evoCacheItem.IsCached)
                    return null;
            }

            try
            {
                string text = await evoCacheItem.ReadAllText(false, Token);
                // Splits on both "\n" and "\r\n" with empty entries kept, so blank lines keep
                // their place in the lyric.
                return text.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
            }
            catch (Exception e)
            {
                // A read or split failure is logged and falls through to return null.
                Log.Exception(e);
            }

            return null;
        }

        /// <summary>
        /// Starts caching without waiting for it or checking its result, so a later
        /// GetServerLrcString call can find the file already cached.
        /// </summary>
        public void DownloadLrc(string path)
        {
            if ((path).IsNullOrEmpty() || !Sys.Info.HasFreeDiskSpace)
            {
                return;
            }

            // 网络上的就下载到本地
            var evoCacheItem = EvoCaching.GetCacheFile(path, CACHE_FLAG);
            if (!evoCacheItem.IsCached)
            {
                evoCacheItem.StartCache();
            }
        }

        /// <summary>
        /// Returns a clip from the local cache when a valid copy exists. Otherwise it starts a
        /// background download to the cache path and returns a clip loaded straight from the server
        /// for this play.
        /// </summary>
        public async UniTask<AudioClip> GetOnlineAudio(string path, string md5 = null, bool streaming = false)
        {
            if ((path).IsNullOrEmpty() || !Sys.Info.HasFreeDiskSpace)
            {
                return null;
            }

            var rightMd5 = true;
            // Without an MD5 a key such as "auabc" is derived from the file name and no hash check
            // is done (rightMd5 false).
            if ((md5).IsNullOrEmpty())
            {
                md5 = "au" + Path.GetFileNameWithoutExtension(path);
                rightMd5 = false;
            }

            // A path remembered in _fileCacheDic is reused, but its existence and hash are still
            // checked below.
            var dest = _fileCacheDic.TryGetValue(md5, out var destTemp)
                ? destTemp
                : resourceUtilityProxy.GetAudioCachePath(path, md5);
            var isCached = File.Exists(dest);
            if (isCached)
            {
                if (rightMd5)
                {
                    if (!resourceUtilityProxy.CheckMD5HashFromFile(dest, md5))
                    {
                        // A cached file with the wrong hash is deleted so the download below
                        // replaces it.
                        File.Delete(dest);
                        isCached = false;
                    }
                }
            }

            if (isCached)
            {
                _fileCacheDic[md5] = dest;
            }

            if (!isCached)
            {
                // The download is fire-and-forget and, unlike GetServerVideo, is not guarded by
                // _cacheingList, so repeated calls while uncached can start several downloads to
                // the same path.
                CheckDownloadServerFile(path, md5, dest);
                return await resourceUtilityProxy.LoadServerAudioClip(path, streaming);
            }

            try
            {
                // Local files are loaded through a WWW-style path built from the cache path; a
                // failure is logged and gives null.
                return await XPI.DL.GetAudioAsync(ChineseCharacterUtility.GetWWWPath(dest), streaming);
            }
            catch (Exception e)
            {
                Log.Info("音频加载失败了：" + e.Message);
                return null;
            }
        }

        /// <summary>
        /// async void: callers cannot await it and learn the result only through onDone. onDone
        /// gets success, an error text (null on success) and the original path. An empty path and
        /// no disk space fail before any download starts; no disk space also shows a tip.
        /// </summary>
        private async void CheckDownloadServerFile(string path, string md5, string dest
            , Action<float> onProgress = null, Action<bool, string, string> onDone = null)
        {
            if ((path).IsNullOrEmpty())
            {
                if (onDone != null)
                    onDone(false, "下载地址为空", path);
                return;
            }

            if (!Sys.Info.HasFreeDiskSpace)
            {
                if (onDone != null)
                    onDone(false, "设备空间不足", path);
                SendNotification("appcmd_show_simple_tip", SimpleTipType.设备空间不足);
                return;
            }

            var option = new XPI.DL.ComplexDownloadOptions();
            var lrc = XPI.DL.DownloadFile(path, dest, option);
            // Callbacks are bound to this proxy's lifetime, so progress stops being reported once
            // the proxy is destroyed.
            lrc.SetCallbacks(this.AsDestroyable(), onProgress);
            await lrc;
            // The key is removed after the download, successful or not, so GetServerVideo can
            // start a new download for it later.
            if (!string.IsNullOrEmpty(md5) && _cacheingList.Contains(md5))
            {
                _cacheingList.Remove(md5);
            }

            if (lrc.Exception == null)
            {
                onDone?.Invoke(true, null, path);
            }
            else
            {
                // Cancellation reports "取消操作"; other errors get a readable tip from
                // ChineseCharacterUtility.
                if (lrc.Exception is TaskCanceledException or OperationCanceledException)
                {
                    onDone?.Invoke(false, "取消操作", path);
                }
                else
                {
                    onDone?.Invoke(false, ChineseCharacterUtility.GetDownloadExTip(lrc.Exception), path);
                }
            }
        }

        public void DownloadServerAudio(string path, string md5, Action<float> onProgress = null,
            Action<bool, string, string> onDone = null)
        {
            // Downloads to the same path GetOnlineAudio and CheckServerAudioCache check, so the
            // file is found as cached afterwards.
            CheckDownloadServerFile(path, md5, GetAudioPath(path, md5), onProgress, onDone);
        }


        public void DeleteServerAudio(string path, string md5)
        {
            // Works without MD5 as well, since GetAudioPath derives the same "au" key the cache
            // checks use.
            var dest = GetAudioPath(path, md5);
            Log.Info("删除音频文件：" + dest);
            if (File.Exists(dest))
            {
                File.Delete(dest);
            }
        }

        private string GetAudioPath(string path, string md5)
        {
            // An empty path is returned as it is; DeleteServerAudio then passes it to File.Exists,
            // which is false for empty or null paths.
            if ((path).IsNullOrEmpty())
            {
                return path;
            }

            if ((md5).IsNullOrEmpty())
            {
                md5 = "au" + Path.GetFileNameWithoutExtension(path);
            }

            return resourceUtilityProxy.GetAudioCachePath(path, md5);
        }

        /// <summary>
        /// 检测是否是有效的缓存
        /// </summary>
        public bool CheckServerVideoCache(string path, string md5)
        {
            // Same rules as CheckServerAudioCache, but with a "vi" prefix on derived keys and the
            // video cache directory.
            if ((path).IsNullOrEmpty())
            {
                return true;
            }

            bool useMark = true;
            if ((md5).IsNullOrEmpty())
            {
                md5 = "vi" + Path.GetFileNameWithoutExtension(path);
                useMark = false;
            }

            var dest = GetVideoCachePath(path, md5);
            bool isCached = File.Exists(dest);
            if (!isCached || !useMark)
            {
                return isCached;
            }

            if (resourceUtilityProxy.CheckMD5HashFromFile(dest, md5))
            {
                return true;
            }

            File.Delete(dest);
            return false;
        }

        public void DeleteVideoCache(string path, string md5)
        {
            if ((path).IsNullOrEmpty())
            {
                return;
            }

            // Deletes only the file on disk; an entry for it in _fileCacheDic stays until
            // ClearFileCache is called.
            var dest = GetVideoPath(path, md5);
            Log.Info("删除视频：" + dest + " - " + path);
            if (File.Exists(dest))
            {
                File.Delete(dest);
            }
        }

        /// <summary>
        /// Forces the next audio or video lookup to check disk again, for example after files were
        /// deleted.
        /// </summary>
        public void ClearFileCache()
        {
            _fileCacheDic.Clear();
        }

        /// <summary>
        /// Returns a playable location: the local file when a valid cached copy exists, otherwise
        /// the original URL for streaming while one background download is started. Returns null
        /// for an empty path, and the URL when the disk is full.
        /// </summary>
        public string GetServerVideo(string path, string md5)
        {
            if ((path).IsNullOrEmpty())
            {
                return null;
            }

            if (!Sys.Info.HasFreeDiskSpace)
            {
                return path;
            }

            var rightMd5 = true;
            if ((md5).IsNullOrEmpty())
            {
                md5 = "vi" + Path.GetFileNameWithoutExtension(path);
                rightMd5 = false;
            }

            // A remembered path is returned without checking that the file still exists or still
            // matches its hash.
            if (_fileCacheDic.TryGetValue(md5, out var destTemp))
            {
                return destTemp;
            }

            var dest = GetVideoCachePath(path, md5);

            if (File.Exists(dest))
            {
                if (rightMd5)
                {
                    if (resourceUtilityProxy.CheckMD5HashFromFile(dest, md5))
                    {
                        _fileCacheDic[md5] = dest;
                        return dest;
                    }

                    // A hash mismatch deletes the file and falls through to download it again.
                    File.Delete(dest);
                }
                else
                {
                    _fileCacheDic[md5] = dest;
                    return dest;
                }
            }

            // Only one download per key runs at a time; the key is cleared by
            // CheckDownloadServerFile when it ends.
            if (!_cacheingList.Contains(md5))
            {
                _cacheingList.Add(md5);
                CheckDownloadServerFile(path, md5, dest);
            }

            return path;
        }

        public void DownloadServerVideo(string path, string md5, Action<float> onProgress = null,
            Action<bool, string, string> onDone = null)
        {
            // The file lands at the path GetServerVideo and CheckServerVideoCache look for, so
            // later calls play it locally.
            CheckDownloadServerFile(path, md5, GetVideoPath(path, md5), onProgress, onDone);
        }

        private string GetVideoPath(string path, string md5)
        {
            if ((path).IsNullOrEmpty())
            {
                return path;
            }

            if ((md5).IsNullOrEmpty())
            {
                md5 = "vi" + Path.GetFileNameWithoutExtension(path);
            }

            return GetVideoCachePath(path, md5);
        }

        /// <summary>
        /// Folder comes from the key and file name from the URL; for example key "viabc" and URL
        /// ".../abc.mp4" give a file named abc.mp4 in the folder returned for "viabc".
        /// </summary>
        private string GetVideoCachePath(string path, string md5)
        {
            var dir = resourceUtilityProxy.GetDirectory(md5, "Video");
            var fileName = Path.GetFileName(path);
            return PathUtil.Build(dir, fileName);
        }

        #endregion

        #region 历史记录管理

        /// <summary>
        /// Set by the main panel through SetArMainPanelDownloadControl; null until then.
        /// </summary>
        public ArMainPanelDownloadControl DownloadControl => _downloadControl;

        public void SetArMainPanelDownloadControl(ArMainPanelDownloadControl downloadControl)
        {
            _downloadControl = downloadControl;
        }

        /// <summary>
        /// Loads on first access if CheckLocalData has not yet set the data, so history and
        /// settings calls work from any point after registration.
        /// </summary>
        public AgeReadingLocalData AgeReadingLocal
        {
            get
            {
                if (_ageReadingLocal == null)
                {
                    Load();
                }

                return _ageReadingLocal;
            }
        }

        /// <summary>
        /// 获取绘本音频选择界面数据
        /// </summary>
        /// <param name="ageType"></param>
        /// <param name="moduleName"></param>
        /// <returns></returns>
        public ModuleChooseData GetModuleChooseData(AgeType ageType, string moduleName)
        {
            // Finds the entry matching both age band and module name. When there is none, a new
            // one is added and marked dirty but not saved; CheckIsNeedSave writes it later.
            for (int i = 0; i < AgeReadingLocal.moduleChooseDatas.Count; i++)
            {
                if (AgeReadingLocal.moduleChooseDatas[i].CheckIsSame(ageType, moduleName))
                {
                    return AgeReadingLocal.moduleChooseDatas[i];
                }
            }

            _isNeedSave = true;
            var mData = new ModuleChooseData(ageType, moduleName);
            AgeReadingLocal.moduleChooseDatas.Add(mData);
            return mData;
        }

        /// <summary>
        /// Looks the choice up without recording a new one. With no record hasModule is false and
        /// the data is a fresh, chosen entry that is not stored.
        /// </summary>
        public (bool, ModuleChooseData) CheckModuleChooseData(AgeType ageType, string moduleName)
        {
            for (int i = 0; i < AgeReadingLocal.moduleChooseDatas.Count; i++)
            {
                if (AgeReadingLocal.moduleChooseDatas[i].CheckIsSame(ageType, moduleName))
                {
                    return (true, AgeReadingLocal.moduleChooseDatas[i]);
                }
            }

            return (false, new ModuleChooseData(ageType, moduleName));
        }

        /// <summary>
        /// The push (recommend) module goes by the name "推荐".
        /// </summary>
        public bool IsPushName(string moduleName)
        {
            return moduleName == "推荐";
        }

        /// <summary>
        /// The reading modules (books, history stories, scenes) are the ones the module panel can
        /// switch off.
        /// </summary>
        public bool IsChooseModule(string moduleCode)
        {
            // The last two literals match CHINESE_HISTORY_MODULE_CODE and PUSH_MODULE_CODE.
            return moduleCode == READ_MODULE_CODE || moduleCode == "ChineseHistory" || moduleCode == "Scene";
        }

        /// <summary>
        /// How many of the bars are read-history bars.
        /// </summary>
        public static int GetShowBarReadHistoryAmount(List<ArMainContentBarWidget> bars)
        {
            int count = 0;
            for (int i = 0; i < bars.Count; i++)
            {
                if (bars[i].CheckIsReadHistoryBar())
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Copies only the chosen state onto stored entries with the same age band and module name;
        /// entries with no stored match are ignored. Changes are marked dirty, not saved.
        /// </summary>
        public void UpdateModuleChooseData(List<ModuleChooseData> changeData)
        {
            for (int j = 0; j < changeData.Count; j++)
            {
                for (int i = 0; i < AgeReadingLocal.moduleChooseDatas.Count; i++)
                {
                    if (AgeReadingLocal.moduleChooseDatas[i]
                        .CheckIsSame(changeData[j].ageType, changeData[j].moduleName))
                    {
                        AgeReadingLocal.moduleChooseDatas[i].UpdateHasChoose(changeData[j].hasChoose);
                        _isNeedSave = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Moves a repeated search to the end instead of storing it twice, then drops the oldest
        /// when over MAX_SEARCH_SHOW_COUNT. Example: with five stored terms, adding a sixth new
        /// term removes the first one.
        /// </summary>
        public void AddSearchHistory(string searchStr)
        {
            if (AgeReadingLocal.searchHistoryLists.Contains(searchStr))
            {
                AgeReadingLocal.searchHistoryLists.Remove(searchStr);
            }

            AgeReadingLocal.searchHistoryLists.Add(searchStr);
            if (AgeReadingLocal.searchHistoryLists.Count > MAX_SEARCH_SHOW_COUNT)
            {
                AgeReadingLocal.searchHistoryLists.RemoveAt(0);
            }

            Save();
        }

        /// <summary>
        /// 获取搜索历史
        /// </summary>
        /// <returns></returns>
        public List<string> GetSearchHistory()
        {
            // Returns a copy, so callers cannot change the stored list through it.
            var del = new List<string>();
            del.AddRange(AgeReadingLocal.searchHistoryLists);
            // Trims stored data left over a larger cap, keeping the newest five, and saves only in
            // that case.
            if (del.Count > MAX_SEARCH_SHOW_COUNT)
            {
                var count = del.Count - MAX_SEARCH_SHOW_COUNT;
                for (int i = 0; i < count; i++)
                {
                    AgeReadingLocal.searchHistoryLists.RemoveAt(0);
                }

                del = new List<string>(AgeReadingLocal.searchHistoryLists);
                Save();
            }

            return del;
        }

        /// <summary>
        /// 历史小故事只有在有播放记录的时候才会有数据，此处加进去，方便取数据
        /// </summary>
        public void UpdateChineseHistoryData()
        {
            // No pending play indices means there is nothing to convert.
            if (ageReadingCommonProxy.GetChineseHistoryReadIndex() == null)
            {
                return;
            }

            var indexs = ageReadingCommonProxy.GetChineseHistoryReadIndex();
            for (int i = 0; i < indexs.Count; i++)
            {
                // Indices with no table row are logged and skipped.
                var data = Hotfix.Table.Finder.Get<Hotfix.ChineseCharacter.Table.ArChineseHistory>(indexs[i]);
                if (data == null)
                {
                    Log.Error($"历史故事数据 没找到：{indexs[i]}");
                    continue;
                }

                ReadHistoryData d = new ReadHistoryData();
                d.playModuleType = PlayModuleType.历史故事;
                d.title = data.Name;
                d.albumId = data.BigTitle;
                // The checkpoint becomes the composition id and drives the cover path. The ids "0"
                // and "1000" are handled specially by PlayChineseHistoryModule.
                d.compositionId = data.CHECKPOINT.ToString();
                d.coverPath = string.Format("historystoryvideo.seg/texture/{0}.png", data.CHECKPOINT);
                d.isVip = data.IsVip == "付费" ? true : false;
                d.from = "历史记录";
                // Adds without its own save; AddLastReadHistoryData still saves for each item, and
                // the panel update notification is sent for each one as well.
                AddReadHistoryData(d, false);
            }

            Save();
            // Cleared after saving so the same indices are not added again on the next call.
            ageReadingCommonProxy.ClearChineseHistoryReadIndex();
        }

        /// <summary>
        /// 添加历史记录，提供专辑来源数据
        /// </summary>
        /// <param name="readData"></param>
        public void AddReadHistoryData(ReadHistoryData readData, bool isAutoSave = true, bool isUpdatePanel = true)
        {
            // 历史故事 and any other type share the 视频 branch, so they are stored in
            // mediaReadHistoryData.
            switch (readData.playModuleType)
            {
                case PlayModuleType.视频:
                default:
                    for (int i = 0; i < AgeReadingLocal.mediaReadHistoryData.Count; i++)
                    {
                        // CheckIsSame drops the older copy of the same item, so replaying an item
                        // moves it to the end (newest).
                        if (AgeReadingLocal.mediaReadHistoryData[i].CheckIsSame(readData))
                        {
                            AgeReadingLocal.mediaReadHistoryData.RemoveAt(i);
                            break;
                        }
                    }

                    AgeReadingLocal.mediaReadHistoryData.Add(readData);
                    // Removes Count minus cap from the front: at 31 entries it drops the oldest
                    // one, and at 30 it drops none, so each list holds at most 30.
                    if (AgeReadingLocal.mediaReadHistoryData.Count >= _maxReadHistoryDataCount)
                    {
                        var count = AgeReadingLocal.mediaReadHistoryData.Count - _maxReadHistoryDataCount;
                        for (int i = 0; i < count; i++)
                        {
                            AgeReadingLocal.mediaReadHistoryData.RemoveAt(0);
                        }
                    }

                    break;
                case PlayModuleType.音频:
                    for (int i = 0; i < AgeReadingLocal.audioReadHistoryData.Count; i++)
                    {
                        if (AgeReadingLocal.audioReadHistoryData[i].CheckIsSame(readData))
                        {
                            AgeReadingLocal.audioReadHistoryData.RemoveAt(i);
                            break;
                        }
                    }

                    AgeReadingLocal.audioReadHistoryData.Add(readData);
                    if (AgeReadingLocal.audioReadHistoryData.Count >= _maxReadHistoryDataCount)
                    {
                        var count = AgeReadingLocal.audioReadHistoryData.Count - _maxReadHistoryDataCount;
                        for (int i = 0; i < count; i++)
                        {
                            AgeReadingLocal.audioReadHistoryData.RemoveAt(0);
                        }
                    }

                    break;
                case PlayModuleType.绘本:
                    for (int i = 0; i < AgeReadingLocal.picbookReadHistoryData.Count; i++)
                    {
                        if (AgeReadingLocal.picbookReadHistoryData[i].CheckIsSame(readData))
                        {
                            AgeReadingLocal.picbookReadHistoryData.RemoveAt(i);
                            break;
                        }
                    }

                    AgeReadingLocal.picbookReadHistoryData.Add(readData);
                    if (AgeReadingLocal.picbookReadHistoryData.Count >= _maxReadHistoryDataCount)
                    {
                        var count = AgeReadingLocal.picbookReadHistoryData.Count - _maxReadHistoryDataCount;
                        for (int i = 0; i < count; i++)
                        {
                            AgeReadingLocal.picbookReadHistoryData.RemoveAt(0);
                        }
                    }

                    break;
            }

            // Every added item also goes into the combined recent list, which saves the data on
            // its own whatever isAutoSave says.
            AddLastReadHistoryData(readData);

            if (isUpdatePanel)
            {
                // Lets the main panel refresh its history view; PlayChineseHistoryModule passes
                // false to skip this.
                AppCore.Facade.SendNotification("armainpanelcmds_update_history_panel_data");
            }

            if (isAutoSave)
            {
                Save();
            }
        }

        public void AddLastReadHistoryData(ReadHistoryData readData)
        {
            for (int i = 0; i < AgeReadingLocal.lastReadHistoryData.Count; i++)
            {
                if (AgeReadingLocal.lastReadHistoryData[i].CheckIsSame(readData))
                {
                    AgeReadingLocal.lastReadHistoryData.RemoveAt(i);
                    break;
                }
            }

            AgeReadingLocal.lastReadHistoryData.Add(readData);
            // The combined recent list is capped at 90 by dropping the oldest single entry per
            // add.
            if (AgeReadingLocal.lastReadHistoryData.Count > 90)
            {
                AgeReadingLocal.lastReadHistoryData.RemoveAt(0);
            }

            Save();
        }

        /// <summary>
        /// Returns the stored entries for one type in stored order (oldest first). Entries with no
        /// source module get one looked up from the album id and are saved once at the end if any
        /// was filled.
        /// </summary>
        public List<ReadHistoryData> GetTargetReadHistoryData(PlayModuleType type)
        {
            var isChange = false;
            var readDatas = new List<ReadHistoryData>();
            switch (type)
            {
                case PlayModuleType.视频:
                default:
                    for (int i = 0; i < AgeReadingLocal.mediaReadHistoryData.Count; i++)
                    {
                        if (AgeReadingLocal.mediaReadHistoryData[i].fromModule.IsNullOrEmpty())
                        {
                            isChange = true;
                            AgeReadingLocal.mediaReadHistoryData[i].fromModule =
                                UpdateFromModuleName(AgeReadingLocal.mediaReadHistoryData[i].playModuleType,
                                    AgeReadingLocal.mediaReadHistoryData[i].albumId);
                        }

                        // CheckIsFromOpenModule returns true, so every entry is included.
                        if (CheckIsFromOpenModule(AgeReadingLocal.mediaReadHistoryData[i].fromModule))
                        {
                            readDatas.Add(AgeReadingLocal.mediaReadHistoryData[i]);
                        }
                    }

                    break;
                case PlayModuleType.音频:
                    for (int i = 0; i < AgeReadingLocal.audioReadHistoryData.Count; i++)
                    {
                        if (AgeReadingLocal.audioReadHistoryData[i].fromModule.IsNullOrEmpty())
                        {
                            isChange = true;
                            AgeReadingLocal.audioReadHistoryData[i].fromModule =
                                UpdateFromModuleName(AgeReadingLocal.audioReadHistoryData[i].playModuleType,
                                    AgeReadingLocal.audioReadHistoryData[i].albumId);
                        }

                        if (CheckIsFromOpenModule(AgeReadingLocal.audioReadHistoryData[i].fromModule))
                        {
                            readDatas.Add(AgeReadingLocal.audioReadHistoryData[i]);
                        }
                    }

                    break;
                case PlayModuleType.绘本:
                    for (int i = 0; i < AgeReadingLocal.picbookReadHistoryData.Count; i++)
                    {
                        if (AgeReadingLocal.picbookReadHistoryData[i].fromModule.IsNullOrEmpty())
                        {
                            isChange = true;
                            AgeReadingLocal.picbookReadHistoryData[i].fromModule =
                                UpdateFromModuleName(AgeReadingLocal.picbookReadHistoryData[i].playModuleType,
                                    AgeReadingLocal.picbookReadHistoryData[i].albumId);
                        }

                        if (CheckIsFromOpenModule(AgeReadingLocal.picbookReadHistoryData[i].fromModule))
                        {
                            readDatas.Add(AgeReadingLocal.picbookReadHistoryData[i]);
                        }
                    }

                    break;
            }

            if (isChange)
            {
                Save();
            }

            return readDatas;
        }

        /// <summary>
        /// Walks the combined list from newest to oldest and returns at most
        /// maxLastReadHistoryDataCount entries. Example: with 8 stored entries it returns indices
        /// 7, 6, 5, 4 and 3. An empty list gives an empty result.
        /// </summary>
        public List<ReadHistoryData> GetLastReadHistoryData()
        {
            var isChange = false;
            var readDatas = new List<ReadHistoryData>();

            var readCount = AgeReadingLocal.lastReadHistoryData.Count;
            var foreCount = AgeReadingLocal.lastReadHistoryData.Count - 1;
            if (readCount > maxLastReadHistoryDataCount)
            {
                readCount = maxLastReadHistoryDataCount;
            }

            for (int i = foreCount; i >= 0; i--)
            {
                if (AgeReadingLocal.lastReadHistoryData[i].fromModule.IsNullOrEmpty())
                {
                    isChange = true;
                    AgeReadingLocal.lastReadHistoryData[i].fromModule =
                        UpdateFromModuleName(AgeReadingLocal.lastReadHistoryData[i].playModuleType,
                            AgeReadingLocal.lastReadHistoryData[i].albumId);
                }

                if (CheckIsFromOpenModule(AgeReadingLocal.lastReadHistoryData[i].fromModule))
                {
                    readDatas.Add(AgeReadingLocal.lastReadHistoryData[i]);
                }

                if (readDatas.Count >= readCount)
                {
                    break;
                }
            }

            if (isChange)
            {
                Save();
            }

            return readDatas;
        }

        /// <summary>
        /// Precondition: the recent list must not be empty; otherwise the indexer throws. Check
        /// CheckHasReadHistoryData first.
        /// </summary>
        public ReadHistoryData GetLatestReadHistoryData()
        {
            return AgeReadingLocal.lastReadHistoryData[AgeReadingLocal.lastReadHistoryData.Count - 1];
        }

        /// <summary>
        /// True once the recent list has at least five entries to show.
        /// </summary>
        public bool CheckIsMasLastReadHistoryCount()
        {
            return GetLastReadHistoryData().Count >= maxLastReadHistoryDataCount;
        }

        public bool CheckHasReadHistoryData()
        {
            return GetLastReadHistoryData().Count > 0;
        }

        /// <summary>
        /// Returns true for every module name, so no history entry is filtered out.
        /// </summary>
        private bool CheckIsFromOpenModule(string moduleName)
        {
            return true;
        }

        private string UpdateFromModuleName(PlayModuleType playModuleType, string albumId)
        {
            return ageReadingCommonProxy.GetTargetAlbumIdFromModuleName(playModuleType, albumId);
        }

        public void SetCurrentAgeType(AgeType ageType)
        {
            AgeReadingLocal.currentAgeType = ageType;
            Save();
        }

        public AgeType GetCurrentAgeType()
        {
            return AgeReadingLocal.currentAgeType;
        }

        /// <summary>
        /// 0 means the age-switch guide has not been completed yet.
        /// </summary>
        public bool GetIsNeedShowClickAgeGuide()
        {
            return AgeReadingLocal.isFirstClickChangeAge == 0;
        }

        public void CompleteClickChangeAgeGuide()
        {
            AgeReadingLocal.isFirstClickChangeAge = 1;
            Save();
        }

        /// <summary>
        /// Writes changes left unsaved by GetModuleChooseData and UpdateModuleChooseData; call it
        /// when those edits should be persisted.
        /// </summary>
        public void CheckIsNeedSave()
        {
            if (_isNeedSave)
            {
                Save();
                _isNeedSave = false;
            }
        }

        #endregion

        #region 字词句历史故事数据

        /// <summary>
        /// Groups table rows by BigTitle and then by BarTitle, keeping first-seen order. Example:
        /// rows (A,x,1), (B,y,2), (A,x,3) give group A with bar x holding checkpoints 1 and 3, then
        /// group B with bar y holding 2. Only the first row of each big title supplies the group's
        /// cover and count data. It appends to the existing list, so calling it again when data is
        /// already present duplicates items.
        /// </summary>
        public void SetChineseHistoryData()
        {
            var datas = Finder.All<ChineseCharacter.Table.ArChineseHistory>();
            var isSame = false;
            var index = 0;
            var j = 0;

            for (int i = 0; i < datas.Count; i++)
            {
                isSame = false;
                for (int v = 0; v < _chineseHistoryData.Count; v++)
                {
                    if (_chineseHistoryData[v].bigTitle == datas[i].BigTitle)
                    {
                        isSame = true;
                        index = v;
                        break;
                    }
                }

                if (!isSame)
                {
                    var coverPath = string.Format("agereadingextra.seg/texture/历史故事封面/{0}.jpg",
                        datas[i].BigTitle);

                    _chineseHistoryData.Add(new ChineseHistoryData(datas[i].BigTitle, datas[i].MainContentCover,
                        coverPath, datas[i].CoverSetType, datas[i].ChildCount));
                    index = _chineseHistoryData.Count - 1;
                }

                isSame = false;
                // index points at the current big-title group, found or just added; j is found the
                // same way for the bar title.
                for (int v = 0; v < _chineseHistoryData[index].sDatas.Count; v++)
                {
                    if (_chineseHistoryData[index].sDatas[v].barTitle == datas[i].BarTitle)
                    {
                        isSame = true;
                        j = v;
                        break;
                    }
                }

                if (!isSame)
                {
                    _chineseHistoryData[index].sDatas.Add(new ChineseHistorySmallData(datas[i].BarTitle));
                    j = _chineseHistoryData[index].sDatas.Count - 1;
                }

                _chineseHistoryData[index].sDatas[j].items.Add(new ChineseHistoryItemData(datas[i].CHECKPOINT,
                    datas[i].Name, string.Format("historystoryvideo.seg/texture/{0}.png", datas[i].CHECKPOINT),
                    datas[i].IsVip, datas[i].BigTitle));
            }
        }

        /// <summary>
        /// Builds on first use; if the table has no rows, the list stays empty and the build is
        /// tried again on each call.
        /// </summary>
        public List<ChineseHistoryData> GetChineseHistoryData()
        {
            if (_chineseHistoryData.Count == 0)
            {
                SetChineseHistoryData();
            }

            return _chineseHistoryData;
        }

        /// <summary>
        /// 获取字词句历史数据,传入具数据的大标题指定数据
        /// </summary>
        /// <param name="bigTitle"></param>
        /// <returns></returns>
        public ChineseHistoryData GetTargetChineseHistoryData(string bigTitle)
        {
            // Returns null when no group has that exact big title.
            if (_chineseHistoryData.Count == 0)
            {
                SetChineseHistoryData();
            }

            for (int i = 0; i < _chineseHistoryData.Count; i++)
            {
                if (_chineseHistoryData[i].bigTitle == bigTitle)
                {
                    return _chineseHistoryData[i];
                }
            }

            return null;
        }

        /// <summary>
        /// 搜索界面时获取关键字搜索结果
        /// </summary>
        /// <param name="keyWord"></param>
        /// <returns></returns>
        public List<ReadHistoryData> GetKeyWordChineseHistoryData(string keyWord)
        {
            // Matches by substring of the item name; an empty keyword matches every item. Results
            // carry no source or album name.
            if (_chineseHistoryData.Count == 0)
            {
                SetChineseHistoryData();
            }

            var readDatas = new List<ReadHistoryData>();
            for (int i = 0; i < _chineseHistoryData.Count; i++)
            {
                for (int j = 0; j < _chineseHistoryData[i].sDatas.Count; j++)
                {
                    for (int z = 0; z < _chineseHistoryData[i].sDatas[j].items.Count; z++)
                    {
                        if (_chineseHistoryData[i].sDatas[j].items[z].name.Contains(keyWord))
                        {
                            ReadHistoryData d = new ReadHistoryData();
                            d.playModuleType = PlayModuleType.历史故事;
                            d.compositionId = _chineseHistoryData[i].sDatas[j].items[z].checkpoint.ToString();
                            d.albumId = _chineseHistoryData[i].sDatas[j].items[z].bigTitle;
                            d.coverPath = _chineseHistoryData[i].sDatas[j].items[z].coverPath;
                            d.title = _chineseHistoryData[i].sDatas[j].items[z].name;
                            d.isVip = _chineseHistoryData[i].sDatas[j].items[z].isVip;
                            readDatas.Add(d);
                        }
                    }
                }
            }

            return readDatas;
        }

        #endregion

        /// <summary>
        /// Loads each item prefab once and then instantiates a new copy under parent on every call.
        /// A cancelled or failed load, a destroyed proxy, or an unmapped type gives null, and
        /// nothing is cached for that type.
        /// </summary>
        public async UniTask<GameObject> GetTargetTypeItemPrefab(ContentItemType itemType, Transform parent)
        {
            if (!_contentItemDic.ContainsKey(itemType))
            {
                string prefabPath;
                switch (itemType)
                {
                    case ContentItemType.普通图_其他:
                        prefabPath = "agereading.seg/prefab/maincontentitem_normal_other.prefab";
                        break;
                    case ContentItemType.普通图_音频:
                        prefabPath = "agereading.seg/prefab/maincontentitem_normal_audio.prefab";
                        break;
                    case ContentItemType.普通图_绘本:
                        prefabPath = "agereading.seg/prefab/maincontentitem_normal_picturebook.prefab";
                        break;
                    case ContentItemType.普通大图12:
                        prefabPath = "agereading.seg/prefab/maincontentitem_push.prefab";
                        break;
                    case ContentItemType.普通大图22:
                        prefabPath = "agereading.seg/prefab/maincontentitem_push_big.prefab";
                        break;
                    case ContentItemType.推荐普通图:
                        prefabPath = "agereading.seg/prefab/maincontenttopitem_normal.prefab";
                        break;
                    case ContentItemType.推荐大图:
                        prefabPath = "agereading.seg/prefab/maincontenttopitem_push.prefab";
                        break;
                    case ContentItemType.缩小八一四小图_其他:
                        prefabPath = "agereading.seg/prefab/maincontentitem_small_other.prefab";
                        break;
                    case ContentItemType.缩小八一四小图_音频:
                        prefabPath = "agereading.seg/prefab/maincontentitem_small_audio.prefab";
                        break;
                    case ContentItemType.缩小八一四小图_绘本:
                        prefabPath = "agereading.seg/prefab/maincontentitem_small_picturebook.prefab";
                        break;
                    default:
                        prefabPath = null;
                        break;
                }

                if (prefabPath != null)
                {
                    var (isCanceled, prefab) = await AppCore.Res
                        .LoadAsync<GameObject>(prefabPath, Token)
                        .AsUniTask(true).SuppressCancellationThrow();
                    // The proxy may have been removed while the load was running, so the result is
                    // dropped then.
                    if (Destroyed || isCanceled || prefab == null)
                    {
                        return null;
                    }

                    // TryAdd keeps the first prefab if two concurrent calls both finished loading
                    // the same type.
                    _contentItemDic.TryAdd(itemType, prefab.Result);
                }
            }

            if (_contentItemDic.ContainsKey(itemType) && _contentItemDic[itemType] != null)
            {
                return UnityEngine.Object.Instantiate(_contentItemDic[itemType], parent);
            }

            return null;
        }

        /// <summary>
        /// Synchronous counterpart of GetTargetTypeItemPrefab with the same paths and the same
        /// cache, so a prefab loaded by either one is reused by the other.
        /// </summary>
        public GameObject GetTargetTypeItemPrefabFast(ContentItemType itemType, Transform parent)
        {
            if (!_contentItemDic.ContainsKey(itemType))
            {
                switch (itemType)
                {
                    case ContentItemType.普通图_其他:
                        var normalOtherRes = AppCore.Res.Load<GameObject>("agereading.seg/prefab/maincontentitem_normal_other.prefab");
                        if (normalOtherRes == null)
                        {
                            return null;
                        }

                        _contentItemDic.TryAdd(ContentItemType.普通图_其他, normalOtherRes.Result);
                        break;
                    case ContentItemType.普通图_音频:
                        var normal_AudioRes = AppCore.Res.Load<GameObject>("agereading.seg/prefab/maincontentitem_normal_audio.prefab");
                        if (normal_AudioRes == null)
                        {
                            return null;
                        }

                        _contentItemDic.TryAdd(ContentItemType.普通图_音频, normal_AudioRes.Result);
                        break;
                    case ContentItemType.普通图_绘本:
                        var normal_bookRes = AppCore.Res.Load<GameObject>("agereading.seg/prefab/maincontentitem_normal_picturebook.prefab");
                        if (normal_bookRes == null)
                        {
                            return null;
                        }

                        _contentItemDic.TryAdd(ContentItemType.普通图_绘本, normal_bookRes.Result);
                        break;
                    case ContentItemType.普通大图12:
                        var item_bigRes = AppCore.Res.Load<GameObject>("agereading.seg/prefab/maincontentitem_push.prefab");
                        if (item_bigRes == null)
                        {
                            return null;
                        }

                        _contentItemDic.TryAdd(ContentItemType.普通大图12, item_bigRes.Result);
                        break;
                    case ContentItemType.普通大图22:
                        var item_hBigRes = AppCore.Res.Load<GameObject>("agereading.seg/prefab/maincontentitem_push_big.prefab");
                        if (item_hBigRes == null)
                        {
                            return null;
                        }

                        _contentItemDic.TryAdd(ContentItemType.普通大图22, item_hBigRes.Result);
                        break;
                    case ContentItemType.推荐普通图:
                        var item_TopitemOtherRes = AppCore.Res.Load<GameObject>("agereading.seg/prefab/maincontenttopitem_normal.prefab");
                        if (item_TopitemOtherRes == null)
                        {
                            return null;
                        }

                        _contentItemDic.TryAdd(ContentItemType.推荐普通图, item_TopitemOtherRes.Result);
                        break;
                    case ContentItemType.推荐大图:
                        var item_TopitemBigRes = AppCore.Res.Load<GameObject>("agereading.seg/prefab/maincontenttopitem_push.prefab");
                        if (item_TopitemBigRes == null)
                        {
                            return null;
                        }

                        _contentItemDic.TryAdd(ContentItemType.推荐大图, item_TopitemBigRes.Result);
                        break;
                    case ContentItemType.缩小八一四小图_其他:
                        var item_3OtherRes = AppCore.Res.Load<GameObject>("agereading.seg/prefab/maincontentitem_small_other.prefab");
                        if (item_3OtherRes == null)
                        {
                            return null;
                        }

                        _contentItemDic.TryAdd(ContentItemType.缩小八一四小图_其他, item_3OtherRes.Result);
                        break;
                    case ContentItemType.缩小八一四小图_音频:
                        var item_3AudioRes = AppCore.Res.Load<GameObject>("agereading.seg/prefab/maincontentitem_small_audio.prefab");
                        if (item_3AudioRes == null)
                        {
                            return null;
                        }

                        _contentItemDic.TryAdd(ContentItemType.缩小八一四小图_音频, item_3AudioRes.Result);
                        break;
                    case ContentItemType.缩小八一四小图_绘本:
                        var item_3BookRes = AppCore.Res.Load<GameObject>("agereading.seg/prefab/maincontentitem_small_picturebook.prefab");
                        if (item_3BookRes == null)
                        {
                            return null;
                        }

                        _contentItemDic.TryAdd(ContentItemType.缩小八一四小图_绘本, item_3BookRes.Result);
                        break;
                }
            }

            if (_contentItemDic.ContainsKey(itemType) && _contentItemDic[itemType] != null)
            {
                return UnityEngine.Object.Instantiate(_contentItemDic[itemType], parent);
            }

            return null;
        }

        /// <summary>
        /// 获取item所需要的类型
        /// </summary>
        /// <param name="itemData"></param>
        /// <returns></returns>
        public PlayModuleType GetItemModuleType(AgeReadingContentItemData itemData)
        {
            // For Album_Audio_Ref and AudioInfo the item's audioType decides: 0 means audio and
            // any other value means picture book. This differs from GetModuleType, which returns
            // audio for those codes without checking.
            switch (itemData.dataCode)
            {
                case "Audio_Album":
                    return PlayModuleType.音频;
                case "Album_Audio_Ref":
                case "AudioInfo":
                    if (itemData.fieldData.audioType == 0)
                    {
                        return PlayModuleType.音频;
                    }

                    return PlayModuleType.绘本;
                case "Audio_PictureBook":
                case "Audio_Album_PictureBook":
                    return PlayModuleType.绘本;
                default:
                    return PlayModuleType.视频;
            }
        }

        /// <summary>
        /// Maps by data code alone; unknown codes, including empty ones, count as video.
        /// </summary>
        public PlayModuleType GetModuleType(string dataCode)
        {
            switch (dataCode)
            {
                case "AudioInfo":
                case "Audio_Album":
                case "Album_Audio_Ref":
                    return PlayModuleType.音频;
                case "Audio_PictureBook":
                case "Audio_Album_PictureBook":
                    return PlayModuleType.绘本;
                default:
                    return PlayModuleType.视频;
            }
        }

        /// <summary>
        /// 播放绘本模块
        /// </summary>
        /// <param name="readData"></param>
        public void PlayBookPictureModule(ReadHistoryData readData)
        {
            // Covers the main panel against more clicks before the window opens.
            AppCore.Facade.SendNotification("armainpanelcmds_show_main_panel_mask_click");
            //设置点击数据信息，为了保存当前状态，方便返回的时候跳转原界面
            ageReadingCommonProxy.SetReadClickData(readData);
            Log.Info($"跳转绘本播放,作品id：{readData.compositionId}  专辑id：{readData.albumId}" +
                     $" 专辑名：{readData.albumName}");

            // The extra true is passed only to the picture-book window; the other players take
            // album id, composition id and album name.
            AppCore.UI.Show(UIs.WndPicBookPlayView, readData.albumId,
                readData.compositionId, true, readData.albumName);
        }

        /// <summary>
        /// 播放音频模块
        /// </summary>
        /// <param name="readData"></param>
        public void PlayAudioModule(ReadHistoryData readData)
        {
            AppCore.Facade.SendNotification("armainpanelcmds_show_main_panel_mask_click");
            //设置点击数据信息，为了保存当前状态，方便返回的时候跳转原界面
            ageReadingCommonProxy.SetReadClickData(readData);
            Log.Info($"跳转音频播放,作品id：{readData.compositionId}  专辑id：{readData.albumId}" +
                     $" 专辑名：{readData.albumName}");
            AppCore.UI.Show(UIs.WndARAudioPlayView, readData.albumId,
                readData.compositionId, readData.albumName);
        }

        /// <summary>
        /// 播放视频
        /// </summary>
        /// <param name="readData"></param>
        public void PlayMediaModule(ReadHistoryData readData)
        {
            AppCore.Facade.SendNotification("armainpanelcmds_show_main_panel_mask_click");
            //设置点击数据信息，为了保存当前状态，方便返回的时候跳转原界面
            ageReadingCommonProxy.SetReadClickData(readData);
            Log.Info($"跳转视频播放,作品id：{readData.compositionId}  专辑id：{readData.albumId}" +
                     $" 专辑名：{readData.albumName}");

            AppCore.UI.Show(UIs.WndVideoPlayView, readData.albumId,
                readData.compositionId, readData.albumName);
        }

        /// <summary>
        /// 播放历史故事
        /// </summary>
        public void PlayChineseHistoryModule(ReadHistoryData readData)
        {
            // Blocks repeated starts while a scene change is in progress; the flag is set here and
            // not cleared in this class.
            if (_isChangeScene)
            {
                return;
            }

            _isChangeScene = true;
            AppCore.Facade.SendNotification("armainpanelcmds_show_main_panel_mask_click");

            //设置点击数据信息，为了保存当前状态，方便返回的时候跳转原界面
            ageReadingCommonProxy.SetReadClickData(readData);
            // Recorded in history before the scene changes, without a panel refresh.
            AddReadHistoryData(readData, true, false);
            Log.Info($"跳转历史故事播放,作品id：{readData.compositionId}  专辑id：{readData.albumId} ");
            var proxy = AppCore.Facade.GetProxy<HistoryCommonProxy>(HistoryCommonProxy.NAME);
            // "0" plays the opening video and "1000" the ending video. Any other id is parsed as a
            // checkpoint number, and int.Parse throws if it is not numeric.
            switch (readData.compositionId)
            {
                case "0":
                    proxy.PlayBeginVideo(true, null, null);
                    break;
                case "1000":
                    proxy.PlayEndVideo(true, null, null);
                    break;
                default:
                    proxy.BeginHistory(int.Parse(readData.compositionId), true);
                    break;
            }
        }

        /// <summary>
        /// Single entry point for playing an item: it stores the item and its source, tells the
        /// common proxy where the play came from, then opens the matching player. Unknown types do
        /// nothing after that.
        /// </summary>
        public void LoadAlbumInfoData(ReadHistoryData data, SharjahEventProxy.AgeReadFrom ageReadFrom)
        {
            _loadReadHistoryData = data;
            _ageReadFrom = ageReadFrom;

            ageReadingCommonProxy.UpdateAgeReadFrom(_ageReadFrom);
            switch (data.playModuleType)
            {
                case PlayModuleType.视频:
                    PlayMediaModule(_loadReadHistoryData);
                    break;
                case PlayModuleType.音频:
                    PlayAudioModule(_loadReadHistoryData);
                    break;
                case PlayModuleType.绘本:
                    PlayBookPictureModule(_loadReadHistoryData);
                    break;
                case PlayModuleType.历史故事:
                    //如果是新增的数据需要重新下载故事数据
                    if (_loadReadHistoryData.compositionId != "0" && _loadReadHistoryData.compositionId != "1000")
                    {
                        var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
                        var names = segmentProxy.GetHistoryCharacterSegmentName(int.Parse(
                            _loadReadHistoryData.compositionId));
                        var downloadProxy =
                            AppCore.Facade.GetProxy<SegmentDownloadProxy>(SegmentDownloadProxy.NAME);
                        var needDownload = downloadProxy.CheckNeedUpdateSegmentAll(names, false);

                        Log.Info($"检测：{_loadReadHistoryData.title}:" +
                                 $"{_loadReadHistoryData.compositionId}  是否需要更新：{needDownload}");
                        if (needDownload)
                        {
                            // When segments need updating the detail panel is shown for
                            // downloading instead of playing, and no click event is sent.
                            AppCore.Facade.SendNotification(
                                "armainpanelcmds_show_chinese_history_detail_panel_from_search",
                                _loadReadHistoryData);
                            return;
                        }
                    }

                    // The click event is sent only for history stories here; the other types send
                    // none in this method.
                    sharjahEvent.SendAgeReadClick(_loadReadHistoryData.albumId, _loadReadHistoryData.albumName
                        , _loadReadHistoryData.compositionId, _loadReadHistoryData.title, _ageReadFrom);
                    PlayChineseHistoryModule(_loadReadHistoryData);
                    break;
            }
        }

        public void ShowWithoutNetTip()
        {
            SendNotification("appcmd_show_simple_tip", SimpleTipType.无网络提示);
        }

        public void SetOnRetryToMainPanelCallback(Action onRetryToMainPanelCallback)
        {
            _onRetryToMainPanelCallback = onRetryToMainPanelCallback;
        }

        public void OnRetryToMainPanelCallback()
        {
            // When the map is the target, the stored callback is not run.
            if (isNeedBackToMap)
            {
                SendNotification("appcmd_open_map");
                return;
            }

            _onRetryToMainPanelCallback?.Invoke();
        }

        public void AddDownloadItem(ArChineseDetailContentItemWidget item)
        {
            _downloadItems ??= new List<ArChineseDetailContentItemWidget>();
            if (!_downloadItems.Contains(item))
            {
                _downloadItems.Add(item);
            }
        }

        /// <summary>
        /// True only when this removal empties the list, so the caller can react to the last
        /// download widget leaving. Returns false when the item was not tracked.
        /// </summary>
        public bool RemoveDownloadItem(ArChineseDetailContentItemWidget item)
        {
            if (_downloadItems == null)
                return false;

            if (_downloadItems.Contains(item))
            {
                _downloadItems.Remove(item);
                if (_downloadItems.Count == 0)
                    return true;
            }

            return false;
        }

        public void ClearDownloadItem()
        {
            if (_downloadItems == null)
                return;

            _downloadItems.Clear();
        }

        #region 设定封面

        /// <summary>
        /// 是否需要设置图标
        /// </summary>
        /// <returns></returns>
        public bool CheckIsNeedCover(string albumId)
        {
            // Fixed list of album ids for which a cover has to be set.
            return albumId == "23250" || albumId == "74199" || albumId == "74156" ||
                   albumId == "73386" || albumId == "73510" || albumId == "73530" ||
                   albumId == "73400" || albumId == "23232";
        }

        /// <summary>
        /// Created on first use by UpdateAlbumCover.
        /// </summary>
        private Dictionary<string, string> _albumCoverPathDic;

        /// <summary>
        /// 缓存专辑图片路径
        /// </summary>
        /// <param name="albumId"></param>
        /// <param name="coverPath"></param>
        public void UpdateAlbumCover(string albumId, string coverPath)
        {
            // The first path stored for an album is kept; later calls for the same id are ignored.
            _albumCoverPathDic ??= new Dictionary<string, string>();
            if (_albumCoverPathDic.ContainsKey(albumId))
            {
                return;
            }

            _albumCoverPathDic.Add(albumId, coverPath);
        }

        /// <summary>
        /// 获取缓存过的专辑图片路径
        /// </summary>
        /// <param name="albumId"></param>
        /// <returns></returns>
        public string GetAlbumCoverPath(string albumId)
        {
            // An unknown album gives an empty string rather than null.
            if (_albumCoverPathDic == null || !_albumCoverPathDic.ContainsKey(albumId))
            {
                return string.Empty;
            }

            return _albumCoverPathDic[albumId];
        }

        #endregion

        public void UpdateAllFreeAlbumId(bool isNeedCheckPriceInfoFree, string albumId)
        {
            // Only albums flagged with a free price policy are added, and each one only once.
            if (isNeedCheckPriceInfoFree && !_allFreeAlbumId.Contains(albumId))
            {
                Log.Info("更新配置了免费价格策略的专辑：" + albumId);
                _allFreeAlbumId.Add(albumId);
            }
        }

        public bool CheckIsNeedVipFromAllFreeAlbum(string albumId)
        {
            // Albums registered as free need no VIP; every other album id returns true.
            if (_allFreeAlbumId.Contains(albumId))
            {
                return false;
            }

            return true;
        }
    }
}
