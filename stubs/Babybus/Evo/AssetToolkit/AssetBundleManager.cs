// Stand-in for the platform's asset bundles: there are none here, so a GameObject asset comes back
// as a blank placeholder (its Find and GetComponent make what is asked for); other assets are null.
using System.Threading.Tasks;
using UnityEngine;

namespace Babybus.Evo.AssetToolkit
{
    public static class AssetBundleManager
    {
        public static Task<T> LoadAssetAsync<T>(string asset, string bundle) where T : Object
        {
            Debug.Log($"[AssetBundleManager] {bundle}/{asset}: no bundle here, a blank placeholder");
            Object loaded = typeof(T) == typeof(GameObject) ? GameObject.CreatePlaceholderAsset(asset) : null;
            return Task.FromResult((T)loaded);
        }
    }
}
