/*
 * Loads icons for a set of items, at most maxCount at a time, preferring an animated prefab from
 * an asset bundle and falling back to a static texture. Items wait in toLoadIconList and move into
 * loadingList while loading. Each load ends in LoadNextAniIcon, whether it worked or not; that
 * call frees the slot, starts the next queued item and fires the finish-all callback once both
 * lists are empty. Bundles, textures and prefabs are cached by local path. DestroyAllAsset
 * releases them when the proxy is removed, while Stop only cancels work in flight.
 */
using XPI;
using System;
using DG.Tweening;
using System.IO;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using App.Main;
using Hotfix;
using Hotfix.Table;
using UnityEngine.Networking;
using Hotfix.Download;
using Hotfix.Download.UI;
using UnityEngine.UI;

namespace Hotfix
{
    public class AniIconLoaderProxy : BaseProxy
    {
        public const string NAME = "AniIconLoaderProxy";

        /// <summary>
        /// Number of icons loaded in parallel; TryLoadIcon and StartLoadWaitLoadIconList fill slots
        /// up to this limit. Example: with 2 and five queued items, two start at once and each
        /// completion starts one more.
        /// </summary>
        public int maxCount = 2;

        /// <summary>
        /// Items waiting for a free slot; LoadNextAniIcon takes its next item from here.
        /// </summary>
        List<AniIconInfo> toLoadIconList = new List<AniIconInfo>();

        /// <summary>
        /// Items with a load in flight. LoadNextAniIcon checks membership here, so clearing this
        /// list makes late callbacks of aborted loads do nothing.
        /// </summary>
        List<AniIconInfo> loadingList = new List<AniIconInfo>();

        /// <summary>
        /// Textures keyed by local icon path. Later loads of a cached path reuse the first entry
        /// and append it again, so a path can list the same texture more than once.
        /// </summary>
        Dictionary<string, List<Texture2D>> loadedTextures = new Dictionary<string, List<Texture2D>>();

        /// <summary>
        /// Asset bundles keyed by local animated path, reused instead of reading the file again.
        /// </summary>
        Dictionary<string, AssetBundle> loadedAssetBundle = new Dictionary<string, AssetBundle>();

        /// <summary>
        /// Prefabs taken from bundles, destroyed with asset destruction allowed during teardown.
        /// </summary>
        List<GameObject> loadedAni = new List<GameObject>();


        /// <summary>
        /// Called after each icon is set, with true for an animated prefab and false for a static
        /// sprite.
        /// </summary>
        private Action<Image, bool> _finishOnceCallback;
        private Action _finishAllCallback;

        /// <summary>
        /// Chooses the next queued item; when null the first queued item is taken.
        /// </summary>
        private Func<List<AniIconInfo>, AniIconInfo> _findNextFunc;

        /// <summary>
        /// Downloads and file reads that may still be running, kept so Stop and DestroyAllAsset can
        /// cancel them.
        /// </summary>
        private List<DL.IDownloadDetail> _downloadDetails = new List<DL.IDownloadDetail>();

        private List<UnityWebRequest> _loadRequests = new List<UnityWebRequest>();


        public AniIconLoaderProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
            // Removal releases every cached texture, prefab and bundle.
            DestroyAllAsset();
        }


        public void SetFinishAllCallback(Action finishAllCallback)
        {
            _finishAllCallback = finishAllCallback;
        }

        /// <summary>
        /// Starts the item at once if a slot is free, otherwise queues it. Resetting the chooser
        /// makes later items come out in queue order.
        /// </summary>
        public void TryLoadIcon(AniIconInfo aniIconInfo)
        {
            _findNextFunc = null;
            if (loadingList.Count < maxCount)
            {
                loadingList.Add(aniIconInfo);
                LoadAniIcon(aniIconInfo);
            }
            else
            {
                toLoadIconList.Add(aniIconInfo);
            }
        }


        /// <summary>
        /// Only queues items; nothing loads until StartLoadWaitLoadIconList. The callback replaces
        /// any earlier one for all later loads.
        /// </summary>
        public void AddWaitLoadIconList(List<AniIconInfo> iconInfos, Action<Image, bool> finishOnceCallback)
        {
            _finishOnceCallback = finishOnceCallback;
            for (int i = 0; i < iconInfos.Count; i++)
            {
                AniIconInfo aniIconInfo = iconInfos[i];
                toLoadIconList.Add(aniIconInfo);
            }
        }

        public void StartLoadWaitLoadIconList(Func<List<AniIconInfo>, AniIconInfo> findNextFunc)
        {
            _findNextFunc = findNextFunc;
            if (toLoadIconList.Count == 0)
            {
                return;
            }

            // Fills up to maxCount slots; after that each completion pulls the rest through
            // LoadNextAniIcon with the same chooser.
            for (int i = 0; i < maxCount; i++)
            {
                if (toLoadIconList.Count == 0)
                {
                    break;
                }

                // The chooser must return an element of the list it is given, since that element
                // is what gets removed from the queue.
                AniIconInfo aniIconInfo = findNextFunc(toLoadIconList);
                loadingList.Add(aniIconInfo);
                toLoadIconList.Remove(aniIconInfo);
                LoadAniIcon(aniIconInfo);
            }
        }


        /// <summary>
        /// Drops queued and in-flight items and cancels their requests, but cached assets stay
        /// until DestroyAllAsset. The finish-all callback does not fire for the dropped items.
        /// </summary>
        public void Stop()
        {
            toLoadIconList.Clear();
            loadingList.Clear();
            StopAllDownload();
            StopAllLoad();
        }

        private void DestroyAllAsset()
        {
            Log.Warning("销毁所有图片");
            StopAllDownload();
            StopAllLoad();
            var loadedTexturesList = loadedTextures.Keys.ToList();
            foreach (var loadedTexturesKey in loadedTexturesList)
            {
                foreach (var texture2D in loadedTextures[loadedTexturesKey])
                {
                    if (texture2D != null)
                    {
                        UnityEngine.Object.Destroy(texture2D);
                    }                    
                }
            }

            loadedTextures.Clear();

            for (int i = 0; i < loadedAni.Count; i++)
            {
                if (loadedAni[i] != null)
                {
                    GameObject.DestroyImmediate(loadedAni[i], true);
                }
            }

            var assetBundleList = loadedAssetBundle.Keys.ToList();
            foreach (var assetBundle in assetBundleList)
            {
                if (loadedAssetBundle[assetBundle] != null)
                {
                    // Unload(true) also frees objects already loaded from the bundle.
                    loadedAssetBundle[assetBundle].Unload(true);
                }

            }
            
            // Clearing both lists after stopping requests makes any callback still pending return
            // early in LoadNextAniIcon.
            toLoadIconList.Clear();
            loadingList.Clear();
            loadedAssetBundle.Clear();
            loadedAni.Clear();
        }

        private void StopAllDownload()
        {


            foreach (var downloadDetail in _downloadDetails)
            {
                if (null != downloadDetail && !downloadDetail.IsDone)
                {
                    downloadDetail.Stop();
                }
            }

            _downloadDetails.Clear();
        }

        private void StopAllLoad()
        {
            foreach (var request in _loadRequests)
            {
                if (null != request && !request.isDone)
                {
                    request.Abort();
                }
            }

            _loadRequests.Clear();
        }

        /// <summary>
        /// Tries, in order, the local animated bundle, the server bundle, the local static image
        /// and the server static image. A local bundle that loads but has no prefab does not fall
        /// back to the static image. Only a failed animated download does that.
        /// </summary>
        private void LoadAniIcon(AniIconInfo aniIconInfo)
        {

            if (!string.IsNullOrEmpty(aniIconInfo.aniLocalPath) && System.IO.File.Exists(aniIconInfo.aniLocalPath))
            {
                LoadAniIconFromLocal(aniIconInfo);
            }
            else if (!string.IsNullOrEmpty(aniIconInfo.aniServePath) && null != aniIconInfo.aniGetTargetUrl)
            {
                // This fallback runs only when the animated download fails or a path is missing.
                // It repeats the static-image steps further down.
                TryLoadAniIconFromServer(aniIconInfo, () =>
                {
                    Log.Warning("动图下载失败：" + aniIconInfo.aniServePath);
                    if (!string.IsNullOrEmpty(aniIconInfo.iconLocalPath) && System.IO.File.Exists(aniIconInfo.iconLocalPath))
                    {
                        LoadIconFromLocal(aniIconInfo);
                    }
                    else if (!string.IsNullOrEmpty(aniIconInfo.iconServePath) && null != aniIconInfo.iconGetTargetUrl)
                    {
                        LoadIconFromServer(aniIconInfo, () =>
                        {
                            LoadNextAniIcon(aniIconInfo);
                        });
                    }
                    else
                    {
                        LoadNextAniIcon(aniIconInfo);
                    }

                });

            }
            else if (System.IO.File.Exists(aniIconInfo.iconLocalPath))
            {
                LoadIconFromLocal(aniIconInfo);
            }
            else if (!string.IsNullOrEmpty(aniIconInfo.iconServePath) && null != aniIconInfo.iconGetTargetUrl)
            {
                LoadIconFromServer(aniIconInfo, () =>
                {
                    LoadNextAniIcon(aniIconInfo);
                });
            }
            else
            {
                LoadNextAniIcon(aniIconInfo);
            }


        }

        /// <summary>
        /// Resolves the server path through aniGetTargetUrl, downloads to aniLocalPath and then
        /// loads from that file. A missing path goes straight to failCallback.
        /// </summary>
        private void TryLoadAniIconFromServer(AniIconInfo aniIconInfo, Action failCallback)
        {
            if (aniIconInfo.aniLocalPath != null && aniIconInfo.aniServePath != null)
            {
                aniIconInfo.aniGetTargetUrl(aniIconInfo.aniServePath, async url =>
                {
                    var downloadDetail = DL.DownloadFile(url, aniIconInfo.aniLocalPath, new DL.ComplexDownloadOptions());
                    _downloadDetails.Add(downloadDetail);
                    await downloadDetail;
                    // A failed download falls back through failCallback; a cancelled one comes
                    // from Stop or DestroyAllAsset and does not.
                    if (null == downloadDetail.Exception)
                    {
                        LoadAniIconFromLocal(aniIconInfo);
                    }
                    else if (downloadDetail.Exception.GetType() != typeof(OperationCanceledException))
                    {
                        failCallback?.Invoke();
                    }
                });
            }
            else
            {
                failCallback?.Invoke();
            }
        }

        private async void LoadAniIconFromLocal(AniIconInfo aniIconInfo)
        {

            if (aniIconInfo.replaceIcon)
            {
                AssetBundle loadedAssetBundle = null;
                if (this.loadedAssetBundle.ContainsKey(aniIconInfo.aniLocalPath))
                {
                    loadedAssetBundle = this.loadedAssetBundle[aniIconInfo.aniLocalPath];
                }
                else
                {
                    var request = UnityWebRequestAssetBundle.GetAssetBundle("file://" + aniIconInfo.aniLocalPath);
                    _loadRequests.Add(request);
                    await request.SendWebRequest();
                    var size = XPIDownloadTool.GetFileSize(aniIconInfo.aniLocalPath);
                    // A file of 1000 bytes or less, for example 600 bytes, is logged and deleted.
                    // The next attempt for the item then finds no local file and downloads it
                    // again.
                    if (size > 1000 && null != request.downloadHandler)
                    {
                        // Another load of the same path may have finished during the await, so the
                        // cache is checked again before adding.
                        if (this.loadedAssetBundle.ContainsKey(aniIconInfo.aniLocalPath))
                        {
                            loadedAssetBundle = this.loadedAssetBundle[aniIconInfo.aniLocalPath];
                        }
                        else
                        {
                            loadedAssetBundle = ((DownloadHandlerAssetBundle)request.downloadHandler).assetBundle;
                            if (null != loadedAssetBundle)
                            {
                                this.loadedAssetBundle.Add(aniIconInfo.aniLocalPath, loadedAssetBundle);
                            }
                        }

                    }
                    else if (size <= 1000)
                    {
                        Log.Error("本地动图size异常:" + aniIconInfo.aniLocalPath + ": " + size);
                        System.IO.File.Delete(aniIconInfo.aniLocalPath);
                    }
                }

                if (null != loadedAssetBundle)
                {
                    var ani = loadedAssetBundle.LoadAsset<GameObject>(aniIconInfo.aniPrefabName + "_封面动态");
                    if (null != ani)
                    {
                        loadedAni.Add(ani);
                        aniIconInfo.LoadAni(ani, aniIconInfo.iconImage);
                        aniIconInfo.iconImage.gameObject.name += "(AniIconLoaded)";
                        _finishOnceCallback?.Invoke(aniIconInfo.iconImage, true);
                    }
                }
            }

            // Reached on success, on a missing bundle or prefab, and when replaceIcon is false.
            LoadNextAniIcon(aniIconInfo);

        }

        /// <summary>
        /// Resolves the static image URL, downloads to iconLocalPath and shows the image through
        /// LoadIconFromLocal. A cancelled download neither falls back nor frees a slot.
        /// </summary>
        private void LoadIconFromServer(AniIconInfo aniIconInfo, Action failCallback)
        {
            aniIconInfo.iconGetTargetUrl(aniIconInfo.iconServePath, async (url) =>
            {
                var downloadDetail = DL.DownloadFile(url, aniIconInfo.iconLocalPath, new DL.ComplexDownloadOptions());
                _downloadDetails.Add(downloadDetail);
                await downloadDetail;
                if (null != downloadDetail.Exception)
                {
                    if (downloadDetail.Exception.GetType() != typeof(OperationCanceledException))
                    {
                        Log.Warning("静态图下载失败：" + url);
                        failCallback?.Invoke();       
                    }
                }
                else
                {
                    LoadIconFromLocal(aniIconInfo);
                }
            });
        }

        /// <summary>
        /// Reads the texture at iconLocalPath only if the path is not cached. It then assigns
        /// iconImage a sprite pivoted at its centre.
        /// </summary>
        private async void LoadIconFromLocal(AniIconInfo aniIconInfo)
        {

            if (aniIconInfo.replaceIcon)
            {

                Texture2D texture2D = new Texture2D(4, 4, TextureFormat.RGBA32, false);
                if (loadedTextures.ContainsKey(aniIconInfo.iconLocalPath))
                {
                    texture2D = loadedTextures[aniIconInfo.iconLocalPath][0];
                }
                else
                {
                    var request = UnityWebRequestTexture.GetTexture("file://" + aniIconInfo.iconLocalPath);
                    _loadRequests.Add(request);
                    await request.SendWebRequest();
                    // An empty file is deleted so a later attempt downloads it again, and the slot
                    // is released without touching the image.
                    if (request.downloadHandler.data.Length == 0)
                    {
                        File.Delete(aniIconInfo.iconLocalPath);
                        Log.Error(aniIconInfo.iconLocalPath + "----bytes异常----- ");
                        LoadNextAniIcon(aniIconInfo);
                        return;
                    }

                    texture2D = ((DownloadHandlerTexture)request.downloadHandler).texture;
                }

                Sprite sprite = null;
                if (null != texture2D)
                {
                    sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
                    AddToLoadedTextures(aniIconInfo.iconLocalPath, texture2D);
                }

                aniIconInfo.iconImage.gameObject.name += "(IconLoaded)";
                aniIconInfo.iconImage.sprite = sprite;
                _finishOnceCallback?.Invoke(aniIconInfo.iconImage, false);
            }

            LoadNextAniIcon(aniIconInfo);
        }

        /// <summary>
        /// Frees the finished item's slot and starts one queued item in its place. Items no longer
        /// in loadingList return early, so a slot is never freed twice. Example: with maxCount 2
        /// and three items, the third starts when either of the first two finishes. When the last
        /// one ends with the queue empty, the finish-all callback fires.
        /// </summary>
        private void LoadNextAniIcon(AniIconInfo currentAniIconInfo)
        {
            if (!loadingList.Contains(currentAniIconInfo))
            {
                return;
            }
            loadingList.Remove(currentAniIconInfo);
            if (toLoadIconList.Count > 0)
            {
                AniIconInfo aniIconInfo;
                if (null != _findNextFunc)
                {
                    aniIconInfo = _findNextFunc(toLoadIconList);
                }
                else
                {
                    aniIconInfo = toLoadIconList[0];
                }
                toLoadIconList.Remove(aniIconInfo);
                loadingList.Add(aniIconInfo);
                LoadAniIcon(aniIconInfo);
            }
            else if (loadingList.Count == 0)
            {
                _finishAllCallback?.Invoke();
            }
        }

        /// <summary>
        /// Creates the list on first use of a path.
        /// </summary>
        void AddToLoadedTextures(string localPath, Texture2D texture2D)
        {
            if (!loadedTextures.ContainsKey(localPath))
            {
                List<Texture2D> list = new List<Texture2D>();
                loadedTextures.Add(localPath, list);
            }
            loadedTextures[localPath].Add(texture2D);
        }

    }

}
