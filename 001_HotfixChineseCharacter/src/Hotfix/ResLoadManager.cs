/*
 * Wraps one AssetKit, created under the given name, behind the XPI resource-manager interface, and
 * passes AppId to each asset lookup, load, unload and static-asset call. Load and LoadAsync first
 * turn the caller's ReleasePolicy into an AssetKit LoadType. They then check the result for a
 * segment exception, log it and send an "appcmd_res_load_fail" notification, and still return the
 * result. UnloadAll releases assets along the same Manual or Scene split. Dispose clears the kit
 * and drops it, so the loading and unloading members are only usable before Dispose.
 */
namespace Hotfix
{
    using Babybus.Evo.AssetToolkit;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using UnityEngine;
    using UnityEngine.ResourceManagement.ResourceLocations;
    using XPI;
    using static XPI.Res;
    using static XPI.Scene;
    public class ResLoadManager : XPI.Res.IResourceManager, IDisposable
    {
        public string AppId { get; }
        public string Name { get; }
        /// <summary>
        /// Null after Dispose; the members below dereference it without a check.
        /// </summary>
        public AssetKit Raw { get; private set; }
        public bool Disposed { get; private set; }

        public ResLoadManager(string name, string appId)
        {
            Name = name;
            AppId = appId;
            Raw = new AssetKit(name);
        }

        public bool HasAsset<T>(string assetUrl) where T : UnityEngine.Object
        {
            return Raw.HasAsset<T>(assetUrl, AppId);
        }
        public async Task<bool> HasAssetAsync<T>(string assetUrl) where T : UnityEngine.Object
        {
            return await Raw.HasAssetAsync<T>(assetUrl, AppId);
        }

        public XPI.Res.IRes<T> Load<T>(string assetUrl, XPI.Res.ReleasePolicy releasePolicy = XPI.Res.ReleasePolicy.Scene) where T : UnityEngine.Object
        {
            // The policy is mapped before anything loads, so a policy other than Manual or Scene
            // throws NotSupportedException here; for example, ReleasePolicy.Manual loads as
            // LoadType.Persistent.
            var res = Raw.LoadAsset<T>(assetUrl, GetAssetLoadType(releasePolicy), AppId);
            // 特殊处理资源错误的片段
            if (res != null && Hotfix.ChineseCharacter.ChineseCharacterUtility.CheckIsSegmentException(res.Exception))
            {
                // The notification carries the segment name and whether the asset name counts as a
                // segment; the failed result is still returned, so callers must inspect it
                // themselves.
                bool isCharacter = Hotfix.ChineseCharacter.ChineseCharacterUtility.CheckIsSegment(res.AssetName);
                string ss = Hotfix.ChineseCharacter.ChineseCharacterUtility.GetSegmentName(res.AssetName);
                XPI.Log.Error($"bblog 资源错误的片段：{ss}- {isCharacter.ToString()}");
                // 派发消息记录该错误
                AppCore.Facade.SendNotification("appcmd_res_load_fail", ss, isCharacter);
            }
            return res;
        }
        public async Task<XPI.Res.IRes<T>> LoadAsync<T>(string assetUrl, CancellationToken token, XPI.Res.ReleasePolicy releasePolicy = XPI.Res.ReleasePolicy.Scene) where T : UnityEngine.Object
        {
            // Uses the same policy mapping and segment-exception handling as Load, and hands the
            // token through to AssetKit.
            var res = await Raw.LoadAssetAsync<T>(assetUrl, token, GetAssetLoadType(releasePolicy), AppId);
            // 特殊处理资源错误的片段
            if (res != null && Hotfix.ChineseCharacter.ChineseCharacterUtility.CheckIsSegmentException(res.Exception))
            {
                bool isCharacter = Hotfix.ChineseCharacter.ChineseCharacterUtility.CheckIsSegment(res.AssetName);
                string ss = Hotfix.ChineseCharacter.ChineseCharacterUtility.GetSegmentName(res.AssetName);
                XPI.Log.Error($"bblog 资源错误的片段：{ss}- {isCharacter.ToString()}");
                // 派发消息记录该错误
                AppCore.Facade.SendNotification("appcmd_res_load_fail", ss, isCharacter);
            }
            return res;
        }
        public XPI.Res.ISceneRes LoadScene(string assetUrl, bool activateOnLoad = true, bool additive = false)
        {
            // The synchronous scene load passes LoadType.Persistent, the async variant below
            // passes Temporary, and neither takes a ReleasePolicy.
            return Raw.LoadScene(assetUrl, activateOnLoad, additive, LoadType.Persistent, AppId);
        }
        public async Task<XPI.Res.ISceneRes> LoadSceneAsync(string assetUrl, bool activateOnLoad = true, bool additive = false)
        {
            return await Raw.LoadSceneAsync(assetUrl, activateOnLoad, additive, LoadType.Temporary, AppId);
        }

        public void Unload<T>(XPI.Res.IRes<T> res) where T : UnityEngine.Object
        {
            // Unloads by the handle's AssetName, so res must not be null.
            Raw.UnloadAsset<T>(res.AssetName, AppId);
        }

        public void Unload(string assetUrl)
        {
            Raw.UnloadAsset(assetUrl, AppId);
        }

        public void UnloadAll(XPI.Res.ReleasePolicy mode)
        {
            // Only Manual and Scene release anything here; any other policy does nothing, unlike
            // GetAssetLoadType, which throws.
            if (mode == XPI.Res.ReleasePolicy.Manual)
            {
                Raw.UnloadManualAssets();
            }
            else if (mode == XPI.Res.ReleasePolicy.Scene)
            {
                Raw.UnloadFollowSceneAssets();
            }
        }
        public bool PreloadBundles(IList<IResourceLocation> locations)
        {
            // Unlike the asset calls, preloading passes no AppId to AssetKit.
            return Raw.PreloadBundles(locations);
        }
        public async Task<bool> PreloadBundlesAsync(IList<IResourceLocation> locations, CancellationToken token)
        {
            return await Raw.PreloadBundlesAsync(locations, token);
        }
        private static LoadType GetAssetLoadType(XPI.Res.ReleasePolicy mode)
        {
            // 由于没有垫片页之类的，这里把常驻的资源都算作一直加载
            if (mode == XPI.Res.ReleasePolicy.Manual) return LoadType.Persistent;
            if (mode == XPI.Res.ReleasePolicy.Scene) return LoadType.Temporary;
            throw new NotSupportedException();
        }

        public bool HasStaticAsset(string assetUrl)
        {
            // Static-asset calls need a non-empty AppId and throw ArgumentNullException before
            // AssetKit is touched.
            if (string.IsNullOrEmpty(AppId)) throw new ArgumentNullException(nameof(AppId));
            return Raw.HasStaticAsset(assetUrl, AppId);
        }


        public string GetStaticAssetPath(string assetUrl)
        {
            if (string.IsNullOrEmpty(AppId)) throw new ArgumentNullException(nameof(AppId));
            return Raw.GetStaticAssetPath(assetUrl, AppId);
        }

        public async Task<string> GetStaticAssetPathAsync(string abPath, CancellationToken token)
        {
            if (string.IsNullOrEmpty(AppId)) throw new ArgumentNullException(nameof(AppId));
            return await Raw.GetStaticAssetPathAsync(abPath, token, AppId);
        }

        public void Dispose()
        {
            // A second call finds Raw already null and only sets the flag again; the other members
            // never read Disposed.
            Disposed = true;
            Raw?.ClearUp();
            Raw = null;
        }
    }
}
