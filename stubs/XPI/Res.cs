// Stand-in for the platform's resource service (XPI.Res): loading contracts and named resource managers.
// A manager comes from the factory the domain hands in, or else reads the resource folder.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.ResourceManagement.ResourceLocations;

namespace XPI
{
    public static class Res
    {
        /// <summary>When a loaded asset may be released.</summary>
        public enum ReleasePolicy
        {
            /// <summary>With the scene that loaded it.</summary>
            Scene,
            /// <summary>Only when asked.</summary>
            Manual,

            // The code names the two policies in many ways: the names that keep an asset until asked
            // stand for Manual, the others for Scene (the loader's default).
            Never = Manual,
            Persist = Manual,
            Persistent = Manual,
            PermanentCache = Manual,
            Permanent = Manual,
            Perm = Manual,
            KeepStrongReference = Manual,
            Hold = Manual,
            Stay = Manual,
            Retained = Manual,
            Preserve = Manual,
            Cache = Manual,
            Cached = Manual,
            MemoryCache = Manual,
            Resident = Manual,
            NotDestroy = Manual,
            Manually = Manual,
            Application = Manual,
            App = Manual,
            HotfixRef = Manual,
            LongVisit = Manual,
            Reuse = Manual,
            Share = Manual,
            CACHED_FACADE = Manual,
            AutoGCForever = Manual,
            SceneReleaseManual = Manual,
            Action = Scene,
            ActiveScene = Scene,
            AfterSceneClose = Scene,
            AfterSceneUnload = Scene,
            AppFocus = Scene,
            Area = Scene,
            Auto = Scene,
            AutoLoadOrInstantiate = Scene,
            AutoRelease = Scene,
            AutoStrong = Scene,
            Chemical = Scene,
            Conditional = Scene,
            Container = Scene,
            Default = Scene,
            DelayOrForceUnloadOnSceneSwitch = Scene,
            Dependence = Scene,
            Dependent = Scene,
            Discard = Scene,
            Elapsed = Scene,
            GameObject = Scene,
            GcCollect = Scene,
            Immediate = Scene,
            Immediately = Scene,
            InScene = Scene,
            Instance = Scene,
            IsNotReusable = Scene,
            KeepingOnly = Scene,
            Latest = Scene,
            Level1 = Scene,
            Level5 = Scene,
            LevelExit = Scene,
            Life = Scene,
            LimitStorageSpace = Scene,
            LimitedByThreshold = Scene,
            Load = Scene,
            ManagerCollect = Scene,
            NoReference = Scene,
            None = Scene,
            NotRecord = Scene,
            OnDestroy = Scene,
            OnPageClose = Scene,
            OnView = Scene,
            OnlyRemove = Scene,
            OwnerDestroy = Scene,
            Package = Scene,
            PackageUnloaded = Scene,
            RealtimeRelease = Scene,
            Reset = Scene,
            SceneLifetime = Scene,
            Segment = Scene,
            Standard = Scene,
            Sync = Scene,
            Temp = Scene,
            Temporary = Scene,
            Tick = Scene,
            Tutorial = Scene,
            Type_B = Scene,
            Unload = Scene,
            Unreferenced = Scene,
            UntilLoadNext = Scene,
            UntilSceneChange = Scene,
            Unused = Scene,
            UtilUnloaded = Scene,
            WhenSegDisposed = Scene,
        }

        /// <summary>A load's outcome: the asset, or the exception that stopped it.</summary>
        /// <summary>Dispose releases this load.</summary>
        public interface IRes<T> : IDisposable where T : UnityEngine.Object
        {
            string AssetName { get; }
            T Result { get; }
            bool IsLoaded { get; }
            Exception Exception { get; }
        }

        /// <summary>A loaded scene.</summary>
        public interface ISceneRes : IDisposable
        {
        }

        public interface IResourceManager
        {
            bool HasAsset<T>(string assetUrl) where T : UnityEngine.Object;
            Task<bool> HasAssetAsync<T>(string assetUrl) where T : UnityEngine.Object;
            IRes<T> Load<T>(string assetUrl, ReleasePolicy releasePolicy = ReleasePolicy.Scene) where T : UnityEngine.Object;
            Task<IRes<T>> LoadAsync<T>(string assetUrl, CancellationToken token = default, ReleasePolicy releasePolicy = ReleasePolicy.Scene) where T : UnityEngine.Object;
            ISceneRes LoadScene(string assetUrl, bool activateOnLoad = true, bool additive = false);
            Task<ISceneRes> LoadSceneAsync(string assetUrl, bool activateOnLoad = true, bool additive = false);
            void Unload<T>(IRes<T> res) where T : UnityEngine.Object;
            void Unload(string assetUrl);
            void UnloadAll(ReleasePolicy mode);
            bool PreloadBundles(IList<IResourceLocation> locations);
            Task<bool> PreloadBundlesAsync(IList<IResourceLocation> locations, CancellationToken token);
            bool HasStaticAsset(string assetUrl);
            string GetStaticAssetPath(string assetUrl);
            Task<string> GetStaticAssetPathAsync(string assetUrl, CancellationToken token);
        }

        public interface IResourceManagerFactory
        {
            IResourceManager Create(string name, string appId);
        }

        const string DefaultManagerName = "XPI";
        static IResourceManagerFactory _factory;
        static readonly Dictionary<string, IResourceManager> _managers = new Dictionary<string, IResourceManager>();

        /// <summary>Managers made after this come from the factory.</summary>
        public static void SetManagerFactory(IResourceManagerFactory factory)
        {
            _factory = factory;
        }

        /// <summary>The manager of that name, made on first use.</summary>
        public static IResourceManager GetManager(string name, string subAppID = null) => GetManager(name, true, subAppID);

        /// <summary>The manager of that name; a missing one is made when create is set, else null.</summary>
        public static IResourceManager GetManager(string name, bool create, string subAppID = null)
        {
            if (!_managers.TryGetValue(name, out var manager) && create)
            {
                manager = _factory != null ? _factory.Create(name, subAppID) : new Impl.FolderResourceManager(name);
                _managers[name] = manager;
            }
            return manager;
        }

        /// <summary>Loads through the platform's own manager.</summary>
        public static IRes<T> Load<T>(string assetUrl, ReleasePolicy releasePolicy = ReleasePolicy.Scene) where T : UnityEngine.Object
        {
            return GetManager(DefaultManagerName).Load<T>(assetUrl, releasePolicy);
        }

        /// <summary>Loads through the platform's own manager; completes on a later frame.</summary>
        public static Task<IRes<T>> LoadAsync<T>(string assetUrl, CancellationToken token = default, ReleasePolicy releasePolicy = ReleasePolicy.Scene) where T : UnityEngine.Object
        {
            return GetManager(DefaultManagerName).LoadAsync<T>(assetUrl, token, releasePolicy);
        }

        /// <summary>Forgets the manager and disposes it when it can be.</summary>
        public static void DisposeManager(IResourceManager manager)
        {
            if (manager == null)
            {
                return;
            }
            foreach (var pair in _managers)
            {
                if (pair.Value == manager)
                {
                    _managers.Remove(pair.Key);
                    break;
                }
            }
            (manager as IDisposable)?.Dispose();
        }
    }
}
