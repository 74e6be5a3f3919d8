/*
 * Loads assets for the Chinese-character feature: a cached image file decoded into a texture, plus
 * sprite prefabs, sprites, word audio and stroke audio. Most loaders ask the segment proxy which
 * segment catalog holds an asset, await the asset proxy loading that catalog, and only then
 * request the asset path from a resource manager, using AppCore.Res when none is passed. Failures
 * mostly come back as null or default rather than as exceptions. The texture loader instead uses
 * the Evo caching library: it caches the file when absent, then reads the cached bytes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Babybus.Evo.Caching;
using Cysharp.Threading.Tasks;
using Hotfix;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using Object = UnityEngine.Object;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 汉字资源工具类
    /// </summary>
    public partial class ResourceUtilityProxy : BaseProxy
    {
        /// <summary>
        /// 获取用于存储图片路径的纹理本地
        /// </summary>
        /// <param name="path"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async UniTask<Texture2D> GetLocalTextureForPath(string path, CancellationToken token)
        {
            // 如果磁盘用完了，提前返回 null
            if (!XPI.Sys.Info.HasFreeDiskSpace)
            {
                // Returning here means no cache operation starts when the device reports no free
                // disk space.
                return null;
            }

            // 取得第三方库的缓存对象
            EvoCacheItem cache = Babybus.Evo.Caching.EvoCaching.GetCacheFile(path);

            /* 如果该图片不存在本地 */
            XPI.Log.Info($"是否存在缓存：{cache.IsCached} - {path}", Color.green);
            // Only an uncached file starts a caching operation; a file already cached goes
            // straight to reading its bytes.
            if (!cache.IsCached)
            {
                // 启动第三方库的异步加载操作
                EvoCacheOperation op = cache.StartCache();

                // 如果操作返回 null，返回 null
                if (op == null)
                {
                    XPI.Log.Info("缓存失败，缓存对象是空的");
                    return null;
                }

                // The awaited operation's Exception property is inspected afterwards instead of
                // being caught, so each failure kind is tested in turn below.
                await op;

                // 如果操作被取消，返回 null
                if (op.Exception is System.Threading.Tasks.TaskCanceledException || op.Exception is OperationCanceledException)
                {
                    // Cancellation is logged at info level, while any other exception goes to the
                    // error log below.
                    XPI.Log.Info(op.Exception);
                    return null;
                }

                // 如果操作发生异常，返回 null
                if (op.Exception != null)
                {
                    XPI.Log.Error(op.Exception.Message);
                    return null;
                }

                // 如果缓存失败，返回 null
                if (!cache.IsCached) { return null; }

                // 释放第三方操作对象的引用
                op = null;
            }

            /* 如果该图片存在本地 */

            // 第三方库异步读取缓存文件成字节数组
            byte[] buff = await cache.ReadAllBytes(false, token);

            // 将字节数组加载到 纹理 中
            var tex = XPI.Sys.Perf.Overall == XPI.Sys.PerfLevel.Low ? new Texture2D(256, 256, TextureFormat.ETC2_RGBA8, false) : new Texture2D(256, 256, TextureFormat.ASTC_6x6, false);
            // LoadImage decodes the bytes into the texture and may replace its size and format, so
            // the 256x256 size and the chosen compressed format are only starting values; passing
            // true makes the texture non-readable after upload.
            tex.LoadImage(buff, true);

            // 返回 纹理
            tex.wrapMode = TextureWrapMode.Clamp;
            return tex;
        }

        public async UniTask<GameObject> LoadSpriteDefaultPrefab(string spriteId, IResourceManager resManager = null)
        {
            // A fresh token from AppCore covers the catalog load, while the proxy's own Token
            // covers the prefab load.
            return await LoadSpriteDefaultPrefab(spriteId, AppCore.CreateTokenSource().Token, this.Token, resManager);
        }

        public async UniTask<GameObject> LoadSpriteDefaultPrefab(string spriteId, CancellationToken token, IResourceManager resManager = null)
        {
            // One token governs both the catalog load and the prefab load.
            return await LoadSpriteDefaultPrefab(spriteId, token, token, resManager);
        }

        public async UniTask<GameObject> LoadSpriteDefaultPrefab(string spriteId, CancellationToken loadSegmentCatalogToken, CancellationToken getSpriteResDefaultPrefabPath, IResourceManager resManager = null)
        {
            var path = string.Empty;
            try
            {
                // An unknown sprite ID makes this lookup throw; the exception is logged and null
                // is returned.
                path = _segmentProxy.GetSpriteSegmentCatalogName(spriteId);
            }
            catch (Exception)
            {
                XPI.Log.Error($"{spriteId}  精灵ID错误，未在表中找到对应Catalog");
                return null;
            }
            // The catalog holding the sprite is loaded before its prefab path is requested; the
            // returned result is not checked here.
            await _assetUtilityProxy.LoadSegmentCatalog(path, ProjectID.WordAsset, loadSegmentCatalogToken);

            GameObject prefab = null;

            var rm = resManager ?? AppCore.Res;
            // A null result leaves prefab null, so callers receive null.
            var res = await rm.LoadAsync<GameObject>(GetSpriteResDefaultPrefabPath(spriteId), getSpriteResDefaultPrefabPath);
            if (res != null)
                prefab = res.Result;
            
            
            return prefab;
        }

        public async UniTask<Sprite> LoadSpriteDefaultSprite(string spriteId)
        {
            // Unlike LoadSpriteDefaultPrefab, an exception from the catalog-name lookup is not
            // caught here and reaches the caller.
            await _assetUtilityProxy.LoadSegmentCatalog(_segmentProxy.GetSpriteSegmentCatalogName(spriteId), ProjectID.WordAsset);

            var typeId = _tableDataProxy.GetSpriteTypeID(spriteId);
            // The path combines the type ID with the lowercased sprite ID, for example type "t1"
            // and sprite "Cat" give "t1.seg/ui/cat.png".
            var res = await AppCore.Res.LoadAsync<Sprite>(typeId + ".seg/ui/" + spriteId.ToLower() + ".png", this.Token);
            return res?.Result;
        }

        /// <summary>
        /// 加载精灵资源到缓存管理器
        /// </summary>
        public async UniTask<GameObject> LoadSpriteLowPrefab(string spriteId, IResourceManager resManager = null)
        {
            await _assetUtilityProxy.LoadSegmentCatalog(_segmentProxy.GetSpriteSegmentCatalogName(spriteId), ProjectID.WordAsset);


            var rm = resManager ?? AppCore.Res;
            var res = await rm.LoadAsync<GameObject>(GetSpriteResLowPrefabPath(spriteId), this.Token);
            return res?.Result;
        }

        /// <summary>
        /// 加载故事地图伙伴预制体
        /// </summary>
        public async UniTask<GameObject> LoadStoryMapPartnerPrefab()
        {
            // This prefab lives in the fixed "s00" catalog of the Main project rather than in
            // WordAsset.
            await _assetUtilityProxy.LoadSegmentCatalog("s00", ProjectID.Main);

            var res = await AppCore.Res.LoadAsync<GameObject>("s00.seg/prefab/storymappartner.prefab", this.Token);
            return res?.Result;
        }

        /// <summary>
        /// 加载精灵音频
        /// </summary>
        public async UniTask<AudioClip> LoadWordAudio(string word, IResourceManager resManager = null)
        {
            var info = _tableDataProxy.GetWordData(word);
            // The word's Lesson selects the catalog; if loading it returns false, null is returned
            // without trying the audio.
            if (!await _assetUtilityProxy.LoadSegmentCatalog(_segmentProxy.GetLessonSegmentCatalogName(info.Lesson), ProjectID.WordAsset)) { return default; }
            var rm = resManager ?? AppCore.Res;
            var res = await rm.LoadAsync<AudioClip>(GetWordAudioPath(word, info.Lesson), this.Token);
            // The clip is returned only when the load reports IsLoaded; otherwise null.
            return res.IsLoaded ? res.Result : default;
        }

        public async UniTask<AudioClip> LoadWordStrokeAudio(string word, int strokeIndex)
        {
            var audios = _tableDataProxy.GetWordStrokes(word);
            // The index must be below the stroke count: with 3 strokes, indices 0 to 2 load, and
            // index 3 logs an error and returns null.
            if (audios.Length <= strokeIndex)
            {
                XPI.Log.Error($"======{word}笔画数：{audios.Length}，获取笔画数为{strokeIndex}");
                return default;
            }
            // Stroke audio comes from the shared "_com" path, and no segment catalog is loaded
            // before the request.
            var res = await AppCore.Res.LoadAsync<AudioClip>(@"_com/audio/voice/" + audios[strokeIndex] + ".ogg", this.Token);
            return res.IsLoaded ? res.Result : default;
        }
    }
}
