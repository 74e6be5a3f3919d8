// Stand-in for the platform's download cache: cached files live under EngineLoop.DataFolder/EvoCaching;
// fetching a missing file needs the network, which is offline here, so it fails.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Babybus.Evo.Caching
{
    public static class EvoCaching
    {
        static readonly Dictionary<string, EvoCache> _pools = new Dictionary<string, EvoCache>();

        public static EvoCache GetPool(string poolName)
        {
            poolName = string.IsNullOrEmpty(poolName) ? "default" : poolName;
            if (!_pools.TryGetValue(poolName, out var pool))
            {
                pool = new EvoCache(poolName);
                _pools[poolName] = pool;
            }
            return pool;
        }

        /// <summary>The cache entry of url in the pool (the default pool when none is named).</summary>
        public static EvoCacheItem GetCacheFile(string url, string poolName = null, string fileName = null, string hash = null)
        {
            return new EvoCacheItem(GetPool(poolName), url, fileName);
        }
    }

    /// <summary>A named pool of cached files.</summary>
    public class EvoCache
    {
        internal EvoCache(string name)
        {
            Name = name;
        }

        internal string Name { get; }

        public TimeSpan DefaultExpireDuration { get; set; } = TimeSpan.FromDays(7);

        internal string Folder => Path.Combine(EngineLoop.DataFolder, "EvoCaching", Name);
    }

    /// <summary>One cached file: present when its file exists under the pool's folder.</summary>
    public class EvoCacheItem
    {
        readonly EvoCache _pool;
        readonly string _url;
        readonly string _fileName;

        internal EvoCacheItem(EvoCache pool, string url, string fileName)
        {
            _pool = pool;
            _url = url ?? "";
            _fileName = string.IsNullOrEmpty(fileName) ? Uri.EscapeDataString(_url) : fileName;
        }

        public bool IsCached => File.Exists(GetFullPath());

        public string GetFullPath() => Path.Combine(_pool.Folder, _fileName);

        public string FilePath => GetFullPath();

        /// <summary>Starts fetching the file; offline here, so the operation ends with an exception.</summary>
        public EvoCacheOperation StartCache(CancellationToken token = default)
        {
            if (token.IsCancellationRequested)
            {
                return new EvoCacheOperation(new OperationCanceledException(token));
            }
            Debug.Log($"[EvoCaching] cannot fetch '{_url}': offline");
            return new EvoCacheOperation(new IOException("offline: cannot download " + _url));
        }

        public async Task<byte[]> ReadAllBytes(bool deleteWhenFailed, CancellationToken token = default)
        {
            token.ThrowIfCancellationRequested();
            var path = GetFullPath();
            if (!File.Exists(path))
            {
                return null;
            }
            return await Task.FromResult(File.ReadAllBytes(path));
        }

        public async Task<string> ReadAllText(bool deleteWhenFailed, CancellationToken token = default)
        {
            var bytes = await ReadAllBytes(deleteWhenFailed, token);
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }
    }

    /// <summary>A fetch of a cache file; awaiting it never throws, its Exception tells a failure.</summary>
    public class EvoCacheOperation
    {
        readonly Task _task;

        internal EvoCacheOperation(Exception exception)
        {
            Exception = exception;
            _task = Task.CompletedTask;
        }

        public Exception Exception { get; }

        public TaskAwaiter GetAwaiter() => _task.GetAwaiter();
    }
}
