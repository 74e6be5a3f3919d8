// Stand-in for the platform's resource manager (XPI.Impl): assets by key from the engine's resource folder.
// A TextAsset holds its file's bytes; art with no file is a blank stand-in (a placeholder prefab, a
// 1x1 texture or sprite, a silent clip, a plain material, a timeline with no tracks); any other kind of asset with no file
// fails to load.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.ResourceManagement.ResourceLocations;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace XPI.Impl
{
    public class FolderResourceManager : IResourceManager, IDisposable
    {
        readonly string _name;
        readonly Dictionary<string, (Object asset, ReleasePolicy policy)> _loaded = new Dictionary<string, (Object, ReleasePolicy)>();

        public FolderResourceManager(string name)
        {
            _name = name;
        }

        public bool HasAsset<T>(string assetUrl) where T : Object
        {
            return FindFile(assetUrl) != null || HasBlank(typeof(T));
        }

        public async Task<bool> HasAssetAsync<T>(string assetUrl) where T : Object
        {
            await Frames.Next();
            return HasAsset<T>(assetUrl);
        }

        public IRes<T> Load<T>(string assetUrl, ReleasePolicy releasePolicy = ReleasePolicy.Scene) where T : Object
        {
            var cacheKey = typeof(T).FullName + ":" + assetUrl;
            if (_loaded.TryGetValue(cacheKey, out var cached) && cached.asset != null)
            {
                return new LoadResult<T>(this, assetUrl, (T)cached.asset, null);
            }
            T asset;
            try
            {
                asset = Read<T>(assetUrl);
            }
            catch (IOException e)
            {
                return new LoadResult<T>(this, assetUrl, null, e);
            }
            if (asset == null)
            {
                return new LoadResult<T>(this, assetUrl, null, new FileNotFoundException($"[Res {_name}] no {typeof(T).Name} asset for {assetUrl}", assetUrl));
            }
            _loaded[cacheKey] = (asset, releasePolicy);
            return new LoadResult<T>(this, assetUrl, asset, null);
        }

        /// <summary>Completes on a later frame, as a bundle load does.</summary>
        public async Task<IRes<T>> LoadAsync<T>(string assetUrl, CancellationToken token, ReleasePolicy releasePolicy = ReleasePolicy.Scene) where T : Object
        {
            await Frames.Next(token);
            return Load<T>(assetUrl, releasePolicy);
        }

        /// <summary>Scenes are launched by the scene switch, not loaded from here.</summary>
        public ISceneRes LoadScene(string assetUrl, bool activateOnLoad = true, bool additive = false)
        {
            UnityEngine.Debug.LogWarning($"[Res {_name}] no scene bundles here: {assetUrl}");
            return null;
        }

        public async Task<ISceneRes> LoadSceneAsync(string assetUrl, bool activateOnLoad = true, bool additive = false)
        {
            await Frames.Next();
            return LoadScene(assetUrl, activateOnLoad, additive);
        }

        public void Unload<T>(IRes<T> res) where T : Object
        {
            _loaded.Remove(typeof(T).FullName + ":" + res.AssetName);
        }

        public void Unload(string assetUrl)
        {
            foreach (var key in new List<string>(_loaded.Keys))
            {
                if (key.EndsWith(":" + assetUrl, StringComparison.Ordinal))
                {
                    _loaded.Remove(key);
                }
            }
        }

        public void UnloadAll(ReleasePolicy mode)
        {
            foreach (var pair in new List<KeyValuePair<string, (Object asset, ReleasePolicy policy)>>(_loaded))
            {
                if (pair.Value.policy == mode)
                {
                    _loaded.Remove(pair.Key);
                }
            }
        }

        /// <summary>There are no bundles to preload.</summary>
        public bool PreloadBundles(IList<IResourceLocation> locations) => false;

        public async Task<bool> PreloadBundlesAsync(IList<IResourceLocation> locations, CancellationToken token)
        {
            await Frames.Next(token);
            return false;
        }

        public bool HasStaticAsset(string assetUrl) => FindFile(assetUrl) != null;

        /// <summary>The file's full path, or null when there is none.</summary>
        public string GetStaticAssetPath(string assetUrl) => FindFile(assetUrl);

        public async Task<string> GetStaticAssetPathAsync(string assetUrl, CancellationToken token)
        {
            await Frames.Next(token);
            return FindFile(assetUrl);
        }

        public void Dispose()
        {
            _loaded.Clear();
        }

        static string FindFile(string assetUrl)
        {
            if (string.IsNullOrEmpty(EngineLoop.ResourceFolder) || string.IsNullOrEmpty(assetUrl))
            {
                return null;
            }
            var path = Path.Combine(EngineLoop.ResourceFolder, assetUrl);
            return File.Exists(path) ? path : null;
        }

        static bool HasBlank(Type type)
        {
            return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)
                || type.IsAssignableFrom(typeof(Texture2D)) || type == typeof(Sprite)
                || type == typeof(AudioClip) || type == typeof(Material)
                || type == typeof(UnityEngine.Playables.PlayableAsset) || type == typeof(UnityEngine.Timeline.TimelineAsset);
        }

        static T Read<T>(string assetUrl) where T : Object
        {
            var type = typeof(T);
            var name = Path.GetFileNameWithoutExtension(assetUrl);
            var file = FindFile(assetUrl);
            Object asset = null;
            if (type == typeof(TextAsset))
            {
                asset = file == null ? null : new TextAsset(File.ReadAllBytes(file));
            }
            else if (type == typeof(GameObject))
            {
                return (T)(Object)GameObject.CreatePlaceholderAsset(name);
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                return GameObject.CreatePlaceholderAsset(name).GetComponent<T>();
            }
            else if (type.IsAssignableFrom(typeof(Texture2D)))
            {
                asset = new Texture2D(1, 1);
            }
            else if (type == typeof(Sprite))
            {
                asset = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            }
            else if (type == typeof(AudioClip))
            {
                asset = AudioClip.Create(name, 0, 1, 44100, false);
            }
            else if (type == typeof(Material))
            {
                asset = new Material((Shader)null);
            }
            else if (type == typeof(UnityEngine.Playables.PlayableAsset) || type == typeof(UnityEngine.Timeline.TimelineAsset))
            {
                asset = new UnityEngine.Timeline.TimelineAsset();
            }
            if (asset != null)
            {
                asset.name = name;
            }
            return (T)asset;
        }

        sealed class LoadResult<T> : IRes<T> where T : Object
        {
            FolderResourceManager _owner;

            public LoadResult(FolderResourceManager owner, string assetName, T result, Exception exception)
            {
                _owner = owner;
                AssetName = assetName;
                Result = result;
                Exception = exception;
            }

            public string AssetName { get; }
            public T Result { get; }
            public bool IsLoaded => Result != null;
            public Exception Exception { get; }

            /// <summary>Unloads the asset from its manager, once.</summary>
            public void Dispose()
            {
                if (_owner != null && IsLoaded)
                {
                    _owner.Unload(this);
                }
                _owner = null;
            }
        }
    }
}
