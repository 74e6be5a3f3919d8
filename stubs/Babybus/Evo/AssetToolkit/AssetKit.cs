// Stand-in for the platform's asset kit (Babybus.Evo.AssetToolkit): no asset bundles here, so it reads
// the engine's resource folder as the platform's own resource manager does (XPI.Impl).
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.ResourceManagement.ResourceLocations;
using XPI.Impl;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Babybus.Evo.AssetToolkit
{
    /// <summary>How long a loaded asset is kept.</summary>
    public enum LoadType
    {
        /// <summary>Until asked to unload.</summary>
        Persistent,
        /// <summary>Until the scene goes.</summary>
        Temporary,
    }

    public class AssetKit
    {
        readonly FolderResourceManager _folder;

        public AssetKit(string name)
        {
            _folder = new FolderResourceManager(name);
        }

        static ReleasePolicy PolicyOf(LoadType type) => type == LoadType.Persistent ? ReleasePolicy.Manual : ReleasePolicy.Scene;

        public bool HasAsset<T>(string url, string appId) where T : Object => _folder.HasAsset<T>(url);

        public Task<bool> HasAssetAsync<T>(string url, string appId) where T : Object => _folder.HasAssetAsync<T>(url);

        public IRes<T> LoadAsset<T>(string url, LoadType type, string appId) where T : Object => _folder.Load<T>(url, PolicyOf(type));

        public Task<IRes<T>> LoadAssetAsync<T>(string url, CancellationToken token, LoadType type, string appId) where T : Object => _folder.LoadAsync<T>(url, token, PolicyOf(type));

        public ISceneRes LoadScene(string url, bool activateOnLoad, bool additive, LoadType type, string appId) => _folder.LoadScene(url, activateOnLoad, additive);

        public Task<ISceneRes> LoadSceneAsync(string url, bool activateOnLoad, bool additive, LoadType type, string appId) => _folder.LoadSceneAsync(url, activateOnLoad, additive);

        public void UnloadAsset<T>(string url, string appId) where T : Object => _folder.Unload(url);

        public void UnloadAsset(string url, string appId) => _folder.Unload(url);

        public void UnloadManualAssets() => _folder.UnloadAll(ReleasePolicy.Manual);

        public void UnloadFollowSceneAssets() => _folder.UnloadAll(ReleasePolicy.Scene);

        public bool PreloadBundles(IList<IResourceLocation> locations) => _folder.PreloadBundles(locations);

        public Task<bool> PreloadBundlesAsync(IList<IResourceLocation> locations, CancellationToken token) => _folder.PreloadBundlesAsync(locations, token);

        public bool HasStaticAsset(string url, string appId) => _folder.HasStaticAsset(url);

        public string GetStaticAssetPath(string url, string appId) => _folder.GetStaticAssetPath(url);

        public Task<string> GetStaticAssetPathAsync(string url, CancellationToken token, string appId) => _folder.GetStaticAssetPathAsync(url, token);

        public void ClearUp() => _folder.Dispose();
    }
}
