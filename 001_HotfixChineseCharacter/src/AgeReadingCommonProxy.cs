/*
 * Keeps the shared state of the age-reading screens: the current age and reading source, a list of
 * viewed checkpoints, network-retry callbacks, in-memory caches of server results keyed by album,
 * audio or media id, and a saved record per baby profile. OnRegistered runs CheckLocalData, which
 * opens the storage region for the current baby id and then creates or loads the saved object.
 * Every method that changes that object calls Save to write it back. LoadServerTexture downloads
 * images through the disk cache and decodes them. For retries, CheckNetState either runs an action
 * at once or stores it and shows the network window, and RetrySuccess later runs the stored
 * action.
 */
using App.Main;
using static Hotfix.AppCore;
using Babybus.Evo.Caching;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.AgeReading;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using XPI;
using static XPI.Save;
using static Hotfix.ChineseCharacter.AgeReading.AgeReadingProxy;

namespace Hotfix.ChineseCharacter
{
    public class AgeReadingCommonProxy : BaseProxy
    {
        public const string NAME = "AgeReadingCommonProxy";
        public const int NETCHECKTIME = 12;

        /// <summary>
        /// Checkpoints in the order they were last viewed, created lazily by
        /// SetChineseHistoryReadIndex; it lives only in memory.
        /// </summary>
        private List<int> _readChineseHistoryReadIndex;

        private SharjahEventProxy.AgeReadFrom _ageReadFrom;//来源记录
        private AgeReadingProxy.AgeType _ageType;
        /// <summary>
        /// One-shot callbacks: the ordinary retry is set by CheckNetState, and the forced retry and
        /// the failure callback are set by SetForceNetRetryAction. RetrySuccess,
        /// OnLoadingFailCallback and CloseRetryState clear them.
        /// </summary>
        private Action _netRetryAction;
        private Action _forceNetRetryAction;
        private Action _onLoadingFailCallback;

        //本地化存储数据
        private IRegion _dataSave;

        //缓存数据
        private Dictionary<AgeReadingProxy.AgeType, AgeReadingServerResult> _ageReadingServerResultDic = new Dictionary<AgeReadingProxy.AgeType, AgeReadingServerResult>();
        /// <summary>
        /// These caches live only in memory and are never saved; their Set methods overwrite an
        /// existing entry and their Get methods return null for unknown keys.
        /// </summary>
        private Dictionary<string, AlbumAudioServerResult> _audioAlbumDic = new Dictionary<string, AlbumAudioServerResult>();
        /// <summary>
        /// The audio download and audio info caches use albumID followed by audioID as the key, so
        /// album "12" with audio "3" is stored under "123".
        /// </summary>
        private Dictionary<string, AudioDownloadData> _audioDownDic = new Dictionary<string, AudioDownloadData>();
        private Dictionary<string, AudioInfoData> _audioInfoDic = new Dictionary<string, AudioInfoData>();
        private Dictionary<string, PictureBookDetailServerResult> _pictureBookDetailDic = new Dictionary<string, PictureBookDetailServerResult>();
        private Dictionary<string, AlbumMediaServerResult> _albumMediaInfoDic = new Dictionary<string, AlbumMediaServerResult>();//媒体专辑数据
        private Dictionary<string, MediaInfoData> _mediaInfoDic = new Dictionary<string, MediaInfoData>();

        private Dictionary<string, string> _toScreenUrlDic = new Dictionary<string, string>();
        private CancellationTokenSource _tokenSource;

        private AgeReadingCommonLocalData _ageReadingLocal;

        /// <summary>
        /// Reset to None whenever a stored retry action runs or the retry state is closed.
        /// </summary>
        private MediaNetDisState _netDisState = MediaNetDisState.None;

        public AgeReadingCommonProxy() : base(NAME) { }

        protected override void OnRegistered()
        {
            CheckLocalData();
        }
        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// Sizes the image's rect to the texture's aspect ratio. Landscape textures get the target
        /// height and portrait or square ones get the target width, whether the texture is scaled
        /// up or down. For example, a 200x100 texture with a 300x300 target becomes 600x300, and a
        /// 100x200 texture with a 50x50 target becomes 50x100. A missing image or texture leaves
        /// the rect unchanged.
        /// </summary>
        public void AdaptTextureSize(RawImage image, float targetW, float targetH)
        {
            if (image == null || image.texture == null)
                return;

            int texW = image.texture.width;
            int texH = image.texture.height;
            if (texW < targetW || texH < targetH)
            {
                float sizeScale;
                if (texW > texH)   //横向图片适应高度
                {
                    sizeScale = targetH * 1f / texH;
                    image.rectTransform.sizeDelta = new Vector2(texW * sizeScale, targetH);
                }
                else   //(texW <= texH)
                {
                    sizeScale = targetW * 1f / texW;
                    image.rectTransform.sizeDelta = new Vector2(targetW, texH * sizeScale);
                }
            }
            else
            {
                float scale;
                if (texW > texH) //横向图片适应高度
                {
                    scale = texH * 1f / targetH;
                    image.rectTransform.sizeDelta = new Vector2(texW / scale, targetH);
                }
                else  //(texW <= texH)
                {
                    scale = texW * 1f / targetW;
                    image.rectTransform.sizeDelta = new Vector2(targetW, texH / scale);
                }
            }
        }

        /// <summary>
        /// Returns null, rather than throwing, when the path is empty, the disk has no free space,
        /// the cache gives no operation, the download is cancelled or fails, the file is still not
        /// cached afterwards, or any exception is raised. Exceptions are logged together with the
        /// path.
        /// </summary>
        public async UniTask<Texture2D> LoadServerTexture(string path, string name)
        {
            Texture2D sprite = null;
            try
            {
                if (path.IsNullOrEmpty())
                {
                    return sprite;
                }
                if (!Sys.Info.HasFreeDiskSpace)
                {
                    return sprite;
                }
                var cacheItem = EvoCaching.GetCacheFile(path, "chineseAgeReading", null, null);
                // A file already cached is read straight from disk; only a missing one triggers a
                // download first.
                if (!cacheItem.IsCached)
                {
                    var op = cacheItem.StartCache(Token);
                    if (op == null)
                    {
                        Log.Info("缓存失败，缓存对象是空的");
                        return sprite;
                    }

                    await op;
                    if (op.Exception != null)
                    {
                        // A cancellation is logged as info and any other failure as an error, but
                        // both give a null texture.
                        if (op.Exception is TaskCanceledException || op.Exception is OperationCanceledException)
                        {
                            Log.Info(op.Exception);
                            return sprite;
                        }
                        else
                        {
                            
                            Log.Error(op.Exception.Message);
                            return sprite;
                        }
                    }
                    else
                    {
                        if (!cacheItem.IsCached)
                        {
                            return sprite;
                        }
                    }
                }

                var bytes = await cacheItem.ReadAllBytes(false, Token);
                // The starting format depends on the device's performance level. The 64x64 size
                // only seeds the object, because LoadImage replaces it with the decoded image's
                // dimensions.
                if (Sys.Perf.Overall == Sys.PerfLevel.Mid)
                {
                    sprite = new Texture2D(64, 64, TextureFormat.ETC2_RGBA8, false);
                }
                else
                {
                    sprite = new Texture2D(64, 64, TextureFormat.ASTC_6x6, false);
                }
                // Passing true marks the texture non-readable, so its CPU-side copy is freed after
                // upload and the pixels can't be read back by script.
                sprite.LoadImage(bytes, true);
                sprite.name = name;
                sprite.wrapMode = TextureWrapMode.Clamp;
            }
            catch (Exception e)
            {
                Log.Error(path);
                Log.Error(e);
                sprite = null;
            }
            return sprite;
        }

        /// <summary>
        /// The clicked-history entry is kept in AppCore.TempData under a single fixed key, which
        /// these three methods share; GetReadClickData returns null once it has been cleared.
        /// </summary>
        public void ClearReadClickData()
        {
            AppCore.TempData.Remove("AgeReadingReadClickData");
        }

        public void SetReadClickData(ReadHistoryData readData)
        {
            AppCore.TempData.SetJson("AgeReadingReadClickData", readData, false);
        }

        public ReadHistoryData GetReadClickData()
        {
            BBJsonObject jsonObj = AppCore.TempData.GetJson("AgeReadingReadClickData", null);
            if (jsonObj is null)
                return null;

            return new ReadHistoryData(jsonObj);
        }

        //记录看过的知识点
        public void SetChineseHistoryReadIndex(int checkPoint)
        {
            if (_readChineseHistoryReadIndex == null)
            {
                _readChineseHistoryReadIndex = new List<int>();
            }
            for (int i = 0; i < _readChineseHistoryReadIndex.Count; i++)
            {
                if (_readChineseHistoryReadIndex[i] == checkPoint)
                {
                    _readChineseHistoryReadIndex.RemoveAt(i);
                }
            }
            _readChineseHistoryReadIndex.Add(checkPoint);
        }

        //获取所有的知识点
        public List<int> GetChineseHistoryReadIndex()
        {
            if (_readChineseHistoryReadIndex == null || _readChineseHistoryReadIndex.Count == 0)
            {
                return null;
            }
            return _readChineseHistoryReadIndex;
        }

        public void ClearChineseHistoryReadIndex()
        {
            if (_readChineseHistoryReadIndex == null)
            {
                return;
            }
            _readChineseHistoryReadIndex.Clear();
        }

        //获取当前的阅读来源
        public SharjahEventProxy.AgeReadFrom GetCurrentAgeReadFrom()
        {
            return _ageReadFrom;
        }

        //更新阅读来源
        public void UpdateAgeReadFrom(SharjahEventProxy.AgeReadFrom ageReadFrom)
        {
            _ageReadFrom = ageReadFrom;
        }

        public AgeReadingProxy.AgeType GetCurrentAge()
        {
            return _ageType;
        }

        public void UpdateAge(AgeReadingProxy.AgeType ageType)
        {
            _ageType = ageType;
        }

        /// <summary>
        /// Replaces any earlier forced retry and failure callback; the failure callback defaults to
        /// null.
        /// </summary>
        public void SetForceNetRetryAction(Action action, Action onLoadingFailCallback = null)
        {
            _forceNetRetryAction = action;
            _onLoadingFailCallback = onLoadingFailCallback;
        }

        public void SuccessRemoveRetryAction()
        {
            _forceNetRetryAction = null;
        }

        /// <summary>
        /// Runs the failure callback at most once, then forgets it.
        /// </summary>
        public void OnLoadingFailCallback()
        {
            _onLoadingFailCallback?.Invoke();
            _onLoadingFailCallback = null;
        }

        /// <summary>
        /// Only one action is kept while offline, so a second call made before a retry replaces the
        /// first.
        /// </summary>
        public void CheckNetState(Action action)
        {
            if (Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy").CheckNetworkConnected())
            {
                action?.Invoke();
            }
            else
            {
                _netRetryAction = action;
                UI.Show(Main.UIs.WndNetwork);
            }
        }

        /// <summary>
        /// Runs at most one action per call, and an ordinary retry takes priority over a forced
        /// one. The field is cleared before the call so that the action can register itself again,
        /// for example through CheckNetState, without the new registration being wiped out. The
        /// state goes back to None only if an action ran.
        /// </summary>
        public void RetrySuccess()
        {
            if (_netRetryAction != null)
            {
                var temp = _netRetryAction;
                _netRetryAction = null;
                temp?.Invoke();
                SetNetDisState(MediaNetDisState.None);
            }
            else if (_forceNetRetryAction != null)
            {
                var temp = _forceNetRetryAction;
                _forceNetRetryAction = null;
                temp?.Invoke();
                SetNetDisState(MediaNetDisState.None);
            }

        }

        public void CloseRetryState()
        {
            _netRetryAction = null;
            _forceNetRetryAction = null;
            _onLoadingFailCallback = null;
            SetNetDisState(MediaNetDisState.None);
        }

        /// <summary>
        /// Loads the saved data lazily from _dataSave, which CheckLocalData must already have set;
        /// otherwise Load has no region to read.
        /// </summary>
        public AgeReadingCommonLocalData AgeReadingLocal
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
        /// The default token can never be cancelled, so cache downloads and reads started here
        /// always run to completion or fail on their own.
        /// </summary>
        private CancellationToken Token => default;

        /// <summary>
        /// The key joins the baby id with a fixed suffix, so each baby profile has its own region.
        /// Scanning the existing names decides whether to write fresh data or load saved data;
        /// Regions[key] is accessed in both cases.
        /// </summary>
        private void CheckLocalData()
        {
            string key = $"{Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy").BabyId}_AgeReadingCommonLocal";
            bool isCreateSave = true;
            foreach (var saveName in Regions.RegionNames)
            {
                if (saveName == key)
                {
                    isCreateSave = false;
                    break;
                }
            }

            _dataSave = Regions[key];
            if (isCreateSave)
            {
                InitData();
            }
            else
            {
                Load();
            }
        }

        //初始化本地化存储数据
        private void InitData()
        {
            _ageReadingLocal = new AgeReadingCommonLocalData();
            Save();
        }

        //加载本地化存储数据
        private void Load()
        {
            // Falls back to a new object when nothing of this type is stored under NAME; CheckData
            // then fills in a null list left by deserialization.
            _ageReadingLocal = _dataSave.TValue(typeof(AgeReadingCommonLocalData))[NAME] as AgeReadingCommonLocalData ?? new AgeReadingCommonLocalData();
            _ageReadingLocal.CheckData();
        }

        //保存本地化存储数据
        public void Save()
        {
            // Writes the whole object back under NAME; changes made through AgeReadingLocal are
            // only stored once this runs.
            _dataSave.TValue(typeof(AgeReadingCommonLocalData))[NAME] = _ageReadingLocal;
        }

        /// <summary>
        /// 需要关闭本地化存储
        /// </summary>
        public void CloseDataSave()
        {
            // After disposal, later calls to Save or Load still use this disposed region, because
            // nothing here opens it again.
            _dataSave?.Dispose();
        }

        /// <summary>
        /// 更新中文演示关闭状态
        /// </summary>
        /// <param name="isClose"></param>
        public void UpdateChineseHistoryPlayClose(bool isClose)
        {
            AgeReadingLocal.isChineseHistoryPlayClose = isClose;
            Save();
        }

        public bool GetIsChineseHistoryPlayClose()
        {
            return AgeReadingLocal.isChineseHistoryPlayClose;
        }

        /// <summary>
        /// 是否有下载信息
        /// </summary>
        /// <param name="moduleType"></param>
        /// <param name="comId"></param>
        /// <returns></returns>
        public bool CheckHasDownloadHistory(AgeReadingProxy.PlayModuleType moduleType, string comId)
        {
            // Linear search comparing both the module type and the composition id.
            for (int i = 0; i < AgeReadingLocal.downloadHistoryData.Count; i++)
            {
                if (AgeReadingLocal.downloadHistoryData[i].CheckIsSame(moduleType, comId))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 存储下载信息
        /// </summary>
        /// <param name="moduleType"></param>
        /// <param name="comId"></param>
        public void UpdateDownloadHistory(AgeReadingProxy.PlayModuleType moduleType, string comId)
        {
            // The pair is added only if it is not already present, so this method never stores a
            // module type and composition id twice, and a duplicate call saves nothing.
            for (int i = 0; i < AgeReadingLocal.downloadHistoryData.Count; i++)
            {
                if (AgeReadingLocal.downloadHistoryData[i].CheckIsSame(moduleType, comId))
                {
                    Log.Info($"本地已存有下载数据：{moduleType}+++{comId}", Color.red);
                    return;
                }
            }

            DownloadHistoryData downloadData = new DownloadHistoryData();
            downloadData.playModuleType = moduleType;
            downloadData.compositionId = comId;

            AgeReadingLocal.downloadHistoryData.Add(downloadData);

            Save();
        }

        /// <summary>
        /// 清除所有下载信息
        /// </summary>
        public void RemoveAllDownloadHistory()
        {
            // Clears and saves the list, then disposes the storage region.
            AgeReadingLocal.downloadHistoryData.Clear();

            Save();

            CloseDataSave();
        }

        public MediaNetDisState NetDisState => _netDisState;

        public void SetNetDisState(MediaNetDisState state)
        {
            _netDisState = state;
        }

        public AgeReadingServerResult GetAgeReadingServerResultDic(AgeReadingProxy.AgeType ageType)
        {
            if (_ageReadingServerResultDic.ContainsKey(ageType))
            {
                return _ageReadingServerResultDic[ageType];
            }

            return null;
        }

        public void RemoveTargetEmptyAgeReadingServerResult(AgeReadingProxy.AgeType ageType)
        {
            if (_ageReadingServerResultDic.ContainsKey(ageType))
            {
                _ageReadingServerResultDic.Remove(ageType);
            }
        }

        /// <summary>
        /// TryAdd keeps the first result stored for an age; to replace it, call
        /// RemoveTargetEmptyAgeReadingServerResult first.
        /// </summary>
        public void SetAgeReadingServerResultDic(AgeReadingProxy.AgeType ageType, AgeReadingServerResult serverResult)
        {
            _ageReadingServerResultDic.TryAdd(ageType, serverResult);
        }

        /// <summary>
        /// Returns the title of the first matching area, not an id. For the 历史故事 module, the match
        /// is any area whose moduleCode is "ChineseHistory", and albumId is ignored. For every
        /// other module, the match is the first area containing albumId. An empty string means no
        /// cached age has a match.
        /// </summary>
        public string GetTargetAlbumIdFromModuleName(AgeReadingProxy.PlayModuleType playMode, string albumId)
        {
            //由于中文演示只有一个，各个年龄段下面的中文演示专辑id不一样
            if (playMode == AgeReadingProxy.PlayModuleType.历史故事)
            {
                // Walks the ages in enum order from 全龄段 to 七, so the earliest age holding a match
                // wins.
                for (AgeReadingProxy.AgeType ageType = AgeReadingProxy.AgeType.全龄段; ageType <= AgeReadingProxy.AgeType.七; ageType += 1)
                {
                    if (_ageReadingServerResultDic.ContainsKey(ageType))
                    {
                        for (int i = 0; i < _ageReadingServerResultDic[ageType].areaData.Length; i++)
                        {
                            if (_ageReadingServerResultDic[ageType].areaData[i].moduleCode == "ChineseHistory")
                            {
                                return _ageReadingServerResultDic[ageType].areaData[i].style.fieldData.title;
                            }
                        }
                    }
                }
            }
            else
            {
                // Ages not yet fetched into the cache are skipped, so the result can change once
                // more server results arrive.
                for (AgeReadingProxy.AgeType ageType = AgeReadingProxy.AgeType.全龄段; ageType <= AgeReadingProxy.AgeType.七; ageType += 1)
                {
                    if (_ageReadingServerResultDic.ContainsKey(ageType))
                    {
                        for (int i = 0; i < _ageReadingServerResultDic[ageType].areaData.Length; i++)
                        {
                            if (_ageReadingServerResultDic[ageType].areaData[i].CheckIsContainAlbumId(albumId))
                            {
                                return _ageReadingServerResultDic[ageType].areaData[i].style.fieldData.title;
                            }
                        }
                    }
                }
            }


            return string.Empty;
        }

        /// <summary>
        /// These album and media Set and Get methods share the overwrite-and-null-on-miss rule of
        /// the caches above, and each map is indexed directly by the id passed in.
        /// </summary>
        public void SetAudioAlbumInfo(string albumId, AlbumAudioServerResult info)
        {
            _audioAlbumDic[albumId] = info;
        }

        public AlbumAudioServerResult GetAudioAlbumInfo(string albumId)
        {
            if (_audioAlbumDic.ContainsKey(albumId))
            {
                return _audioAlbumDic[albumId];
            }

            return null;
        }

        public void SetAudioDown(string audioID, string albumID, AudioDownloadData data)
        {
            _audioDownDic[albumID + audioID] = data;
        }

        public AudioDownloadData GetAudioDownData(string audioID, string albumID)
        {
            string tempKey = albumID + audioID;
            if (_audioDownDic.ContainsKey(tempKey))
            {
                return _audioDownDic[tempKey];
            }

            return null;
        }

        public AudioInfoData GetAudioInfoData(string audioID, string albumID)
        {
            string tempKey = albumID + audioID;
            if (_audioInfoDic.ContainsKey(tempKey))
            {
                return _audioInfoDic[tempKey];
            }

            return null;
        }

        public void SetAudioInfo(string audioID, string albumID, AudioInfoData data)
        {
            _audioInfoDic[albumID + audioID] = data;
        }

        /// <summary> 根据大key取得数据 </summary>
        public PictureBookDetailServerResult GetPicBookDetailData(string detailKey)
        {
            if (_pictureBookDetailDic.ContainsKey(detailKey))
            {
                return _pictureBookDetailDic[detailKey];
            }

            return null;
        }

        /// <summary>
        /// The audioID given here is the same key that GetPicBookDetailData reads as detailKey.
        /// </summary>
        public void SetPicBookDetail(string audioID, PictureBookDetailServerResult data)
        {
            _pictureBookDetailDic[audioID] = data;
        }

        public void SetAlbumMediaInfo(string albumId, AlbumMediaServerResult info)
        {
            _albumMediaInfoDic[albumId] = info;
        }

        public AlbumMediaServerResult GetAlbumMediaInfo(string albumId)
        {
            if (_albumMediaInfoDic.ContainsKey(albumId))
            {
                return _albumMediaInfoDic[albumId];
            }

            return null;
        }

        public void SetMediaInfo(string mediaId, MediaInfoData data)
        {
            _mediaInfoDic[mediaId] = data;
        }

        public MediaInfoData GetMediaInfoData(string mediaId)
        {
            if (_mediaInfoDic.ContainsKey(mediaId))
            {
                return _mediaInfoDic[mediaId];
            }

            return null;
        }

        /// <summary>
        /// Keyed by media id; GetToScreenUrl returns null for a media id that was never set.
        /// </summary>
        public void SetToScreenUrl(string mediaID, string url)
        {
            _toScreenUrlDic[mediaID] = url;
        }

        public string GetToScreenUrl(string mediaID)
        {
            if (_toScreenUrlDic.ContainsKey(mediaID))
            {
                return _toScreenUrlDic[mediaID];
            }

            return null;
        }

        /// <summary>
        /// Returns true if the name contains any of the three listed substrings or the id equals
        /// one of the three listed values. A null name or id just skips that check, so two nulls
        /// give false.
        /// </summary>
        public bool IsVoicerecognition(string albumName,string albumId)
        {
            //通过名字检验
            if (albumName != null)
            {
                if (albumName.Contains("声母")||albumName.Contains("韵母")|| albumName.Contains("整体认读"))
                {
                    return true;
                }
            }
            //通过id检验
            if (albumId != null)
            {
                if (albumId.Equals("1006928") || albumId.Equals("1006929") || albumId.Equals("1006930"))
                {
                    return true;
                }
            }

            return false;
        }

        //平台渠道audio不走缓存
        public bool IsNormalChanel()
        {
            if (ChineseCharacterUtility.IsForeignChannel())
            {
                return false;
            }
            if (XPI.Sys.Info.Channel == "AppStore" || XPI.Sys.Info.Channel == "A001" || XPI.Sys.Info.Channel == "A002" || XPI.Sys.Info.Channel == "A004" || XPI.Sys.Info.Channel == "A016" || XPI.Sys.Info.Channel == "A017" || XPI.Sys.Info.Channel == "A022" || XPI.Sys.Info.Channel == "A023" || XPI.Sys.Info.Channel == "A028" || XPI.Sys.Info.Channel == "C022" || XPI.Sys.Info.Channel == "C026")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Saved per baby through the storage region, and holds the download history list and the
        /// play-close flag.
        /// </summary>
        public class AgeReadingCommonLocalData
        {
            //下载遮罩历史数据
            public List<DownloadHistoryData> downloadHistoryData;
            public bool isChineseHistoryPlayClose;

            /// <summary>
            /// The constructor always creates the list; CheckData restores it when a loaded object
            /// has none.
            /// </summary>
            public AgeReadingCommonLocalData()
            {
                downloadHistoryData = new List<DownloadHistoryData>();
            }

            public void CheckData()
            {
                if (downloadHistoryData == null)
                    downloadHistoryData = new List<DownloadHistoryData>();
            }
        }

        /// <summary>
        /// A saved pair of module type and composition id. Two entries are the same when both
        /// fields are equal.
        /// </summary>
        [Serializable]
        public class DownloadHistoryData
        {
            public AgeReadingProxy.PlayModuleType playModuleType;
            public string compositionId;

            public DownloadHistoryData() { }

            public bool CheckIsSame(DownloadHistoryData referData)
            {
                if (referData.compositionId == compositionId && referData.playModuleType == playModuleType)
                {
                    return true;
                }

                return false;
            }

            public bool CheckIsSame(AgeReadingProxy.PlayModuleType moeModuleType, string comId)
            {
                if (comId == compositionId && moeModuleType == playModuleType)
                {
                    return true;
                }

                return false;
            }
        }
    }
}
