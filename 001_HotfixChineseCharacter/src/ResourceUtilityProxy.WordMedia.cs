/*
 * Builds lesson-based paths for a Chinese-character word's video, audio and glyph textures, and
 * loads those assets. Most word assets use the lesson number the table proxy gives for the word,
 * padded to three digits. They load by first loading the path's segment catalog and then the asset
 * through a resource manager. A second audio route downloads a file into a local audio cache,
 * checks its MD5 when one is given, and decodes it, deleting and retrying a cache file that fails
 * to load. Videos and text go through EvoCaching, which returns the cached file's local path or
 * contents.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using App.Main;
using ArabicSupport;
using Babybus.Evo.Caching;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using RenderHeads.Media.AVProVideo;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Playables;
using UnityEngine.Rendering;
using XPI;
using static XPI.Res;
using static XPI.Sys;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter
{
    public partial class ResourceUtilityProxy : BaseProxy
    {
        #region 视频
        /// <summary>
        /// Opens the word's glyph animation video from its cached local path, with autoplay. When
        /// the lesson part formats as 000, the lesson-wide video is opened first and replaced by
        /// the word's video about a second later. The task completes about a second after the last
        /// open and does not wait for playback to end.
        /// </summary>
        public async Task LoadWordVideoAsync(MediaPlayer mediaPlayer, string word)
        {
            #region rs拷贝的代码逻辑
            var path = GetWordVideoPath(word, _tableDataProxy.GetWordLessonNum(word));
            // Null when the path is empty, free disk space is low, or caching fails or is
            // cancelled; that null is still passed to OpenMedia.
            var url = await GetServerPath(path);
            // 每一课的log 需要先加载课的视频
            if (path.Contains("lesson000.seg"))
            {
                // Uses the same D3 lesson formatting as the word path, so in this branch the
                // folder is again the word's own lesson segment.
                var videoPath = $"lesson{_tableDataProxy.GetWordLessonNum(word):D3}.seg/video/汉字笔顺书写_第{_tableDataProxy.GetWordLessonNum(word):D3}课.mp4";
                var videoUrl = await GetServerPath(videoPath);
                mediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, videoUrl, true);
                // Without this delay the next OpenMedia call would follow at once and replace the
                // media just opened.
                await UniTask.Delay(1000);
            } 
            mediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, url, true);
            await UniTask.Delay(1000);
            #endregion
        }

        public string GetWordVideoPath(string word, int lesson)
        {
            // D3 pads the lesson to three digits: lesson 12 gives
            // "lesson012.seg/video/<word>_字形动画.mp4".
            return $"lesson{lesson:D3}.seg/video/{word}_字形动画.mp4";
        }

        #endregion

        #region AudioClip

#region 字音

        /// <summary>
        /// The token reaches both the catalog load and the asset load; a null resManager falls back
        /// to AppCore.Res in LoadSegmentAsset.
        /// </summary>
        public async UniTask<AudioClip> LoadWordAudio(string word, System.Threading.CancellationToken token, XPI.Res.IResourceManager resManager = null)
        {
            string url = GetWordAudioPath(word, _tableDataProxy.GetWordLessonNum(word));
            return await LoadServerAudioClip(url, token, resManager: resManager);
        }

        /// <summary>
        /// Uses the lesson-independent pronunciation path and the proxy's own Token for
        /// cancellation.
        /// </summary>
        public async UniTask<AudioClip> LoadWordAudioFormPronunciation(string word, XPI.Res.IResourceManager resManager = null)
        {
            string url = GetWordAudioPath(word);
            return await LoadServerAudioClip(url, resManager: resManager);
        }

        public string GetWordAudioPath(string word, int lesson)
        {
            return $"lesson{lesson:D3}.seg/audio/{word}.ogg";

        }
#endregion

#region 笔顺音频

        public async UniTask<AudioClip> LoadStrokeAudio(string word, int strokeIndex)
        {
            // Passes the word and stroke index unchanged to LoadWordStrokeAudio.
            return await LoadWordStrokeAudio(word, strokeIndex);
        }

        #endregion

#region 词音
        //词音
        public async UniTask<AudioClip> LoadWordTermAudio(string word, string term, XPI.Res.IResourceManager resManager = null)
        {
            // Only the term names the file; the word serves just to pick the lesson, so words of
            // one lesson sharing a term get the same clip.
            string url = GetWordTermAudioPath(term,  _tableDataProxy.GetWordLessonNum(word));
            return await LoadServerAudioClip(url, resManager: resManager);
        }
        
        public string GetWordTermAudioPath( string term, int lesson)
        {
            return $"lesson{lesson:D3}.seg/audio/term/{term}.ogg";

        }

        //词音组合
        public async UniTask<AudioClip> LoadWordCombineTermAudio(string word, string term, XPI.Res.IResourceManager resManager = null)
        {
            string url = GetWordCombineTermAudioPath(word, term, _tableDataProxy.GetWordLessonNum(word));
            return await LoadServerAudioClip(url, resManager: resManager);
        }
        
        /// <summary>
        /// Same as the overload above, but with the caller's token instead of the proxy's Token.
        /// </summary>
        public async UniTask<AudioClip> LoadWordCombineTermAudio(string word, string term, System.Threading.CancellationToken token, XPI.Res.IResourceManager resManager = null)
        {
            string url = GetWordCombineTermAudioPath(word, term, _tableDataProxy.GetWordLessonNum(word));
            return await LoadServerAudioClip(url, token, resManager: resManager);
        }
        
        public string GetWordCombineTermAudioPath(string word, string term, int lesson)
        {
            // The file name is the term, then 的, then the word, inside the lesson's term folder.
            return $"lesson{lesson:D3}.seg/audio/term/{term}的{word}.ogg";
        }
#endregion
        //句音
        public async UniTask<AudioClip> LoadWordSentenceAudio(string word, string sentence, XPI.Res.IResourceManager resManager = null)
        {
            // The sentence text itself is the file name; the word only selects the lesson.
            string url = GetWordSentenceAudioPath(sentence, _tableDataProxy.GetWordLessonNum(word));
            return await LoadServerAudioClip(url, resManager: resManager);
        }
        
        public async UniTask<AudioClip> LoadWordSentenceAudio(string word, string sentence, System.Threading.CancellationToken token, XPI.Res.IResourceManager resManager = null)
        {
            string url = GetWordSentenceAudioPath(sentence, _tableDataProxy.GetWordLessonNum(word));
            return await LoadServerAudioClip(url, token, resManager: resManager);
        }
        
        public string GetWordSentenceAudioPath(string sentence, int lesson)
        {
            return $"lesson{lesson:D3}.seg/audio/sentence/{sentence}.ogg";
        }
        
        /// <summary>
        /// 视频关联音频
        /// </summary>
        public async UniTask<AudioClip> LoadWordDescriptionAudio(string word, XPI.Res.IResourceManager resManager = null)
        {
            string url = GetWordDescriptionAudioPath(word, _tableDataProxy.GetWordLessonNum(word));
            return await LoadServerAudioClip(url, resManager: resManager);
        }
        
        public string GetWordDescriptionAudioPath(string word, int lesson)
        {
            // Lesson 3 gives "lesson003.seg/audio/des/<word>_解说.ogg".
            return $"lesson{lesson:D3}.seg/audio/des/{word}_解说.ogg";
        }

        /// <summary>
        /// Builds a combined-term path from the addition term the table gives for the word, so the
        /// clip loads from the term folder rather than the des folder.
        /// </summary>
        public async UniTask<AudioClip> LoadWordDescriptionAdditionAudio(string word, XPI.Res.IResourceManager resManager = null)
        {
            //lesson002.seg/audio/term/宫内的黑.ogg
            string url = GetWordCombineTermAudioPath(word,
                _tableDataProxy.GetWordAdditionTerm(word),
                _tableDataProxy.GetWordLessonNum(word));
            return await LoadServerAudioClip(url, resManager: resManager);
        }

#region 字形样图
        
        public async UniTask<Texture2D> LoadWordHintTexture(string word, XPI.Res.IResourceManager resManager = null)
        {
            string url = GetWordHintTexturePath(word, _tableDataProxy.GetWordLessonNum(word));
            return await LoadServerTexture(url, resManager: resManager);
        }
        
        public async UniTask<Texture2D> LoadWordHintTexture(string word, System.Threading.CancellationToken token, XPI.Res.IResourceManager resManager = null)
        {
            string url = GetWordHintTexturePath(word, _tableDataProxy.GetWordLessonNum(word));
            return await LoadServerTexture(url, token, resManager: resManager);
        }
        
        /// <summary>
        /// Lesson 5 gives "lesson005.seg/texture/&lt;word&gt;_字形.png".
        /// </summary>
        public string GetWordHintTexturePath(string word, int lesson)
        {
            return $"lesson{lesson:D3}.seg/texture/{word}_字形.png";
        }
        
        public string GetWordHintTexturePath(string word)
        {
            // This overload takes the lesson from the word's table row (Lesson) instead of
            // GetWordLessonNum.
            Hotfix.ChineseCharacter.Table.WordLibrary wordData = _tableDataProxy.GetWordData(word);
            return $"lesson{wordData.Lesson:D3}.seg/texture/{word}_字形.png";
        }

        public string GetWordAudioPath(string word)
        {
            // The pronunciation segment carries no lesson number, so every word's pronunciation
            // clip resolves to that one segment.
            return $"pronunciation.seg/字音/{word}.ogg";
        }
#endregion

#region 语音动画
        /// <summary>
        /// Wraps the shared sprite animator controller in an override controller. If the sprite's
        /// idle clip loads, it replaces the base state clip named 通用_待机. Otherwise the base idle
        /// clip stays in use.
        /// </summary>
        public async UniTask<AnimatorOverrideController> LoadCharacterAnimatorOverrideController(string spriteId)
        {
            IRes<RuntimeAnimatorController> runtimeAnimatorController = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("homelandcandysprite.seg/animator/hlcandysprite.controller");
            RuntimeAnimatorController rtAnimatorController = runtimeAnimatorController?.Result;

            // A new override controller is created on each call, so callers do not share overrides
            // between sprites.
            var animatorOverrideController = new AnimatorOverrideController(rtAnimatorController);
            
            IRes<AnimationClip> resLoader = await AppCore.Res.LoadAsync<AnimationClip>(GetSpriteIdlePath(spriteId));
            if (resLoader.IsLoaded)
            {
                animatorOverrideController["通用_待机"] = resLoader.Result;
            }

            return animatorOverrideController;
        }

        /// <summary>
        /// Loads one voice clip of a sprite's animation directly through the given manager, with no
        /// segment catalog load first.
        /// </summary>
        public async UniTask<AudioClip> LoadVoiceAnimation(string spriteId, int animationIndex, IResourceManager resManager = null, SpriteAnimationType animationType = SpriteAnimationType.Normal)
        {
            string animationAudioPath = GetSpriteAudioPath(spriteId, animationIndex);
            if (string.IsNullOrEmpty(animationAudioPath))
            {
                XPI.Log.Info($"语音动画音频无效 {spriteId} -- {animationIndex}");
                return null;
            }

            // 载入音频
            IRes<AudioClip> resLoader = await resManager.LoadAsync<AudioClip>(animationAudioPath);
            return resLoader.Result;
        }

        
        #region private

        /// <summary>
        /// The voice clip of a sprite's voice animation, beside its name and description voices:
        /// <typeId>.seg/audio/voice/<spriteId>_<animationIndex>.ogg.
        /// </summary>
        private string GetSpriteAudioPath(string spriteId, int animationIndex)
        {
            var spriteTypeID = _tableDataProxy.GetSpriteTypeID(spriteId);
            // The sprite id is lowercased: sprite "Cat01" at index 2 with type id T gives
            // "T.seg/audio/voice/cat01_2.ogg".
            return $"{spriteTypeID}.seg/audio/voice/{spriteId.ToLower()}_{animationIndex}.ogg";
        }

        /// <summary>
        /// A word asset of a lesson (or pronunciation) segment: the segment's catalog is loaded
        /// first, then the asset through the given resource manager, AppCore.Res when none is
        /// given. Returns null when either load fails.
        /// </summary>
        public UniTask<AudioClip> LoadServerAudioClip(string path, IResourceManager resManager)
        {
            // The overloads without a token use the proxy's Token; all four funnel into
            // LoadSegmentAsset.
            return LoadSegmentAsset<AudioClip>(path, Token, resManager);
        }

        public UniTask<AudioClip> LoadServerAudioClip(string path, CancellationToken token, IResourceManager resManager)
        {
            return LoadSegmentAsset<AudioClip>(path, token, resManager);
        }

        public UniTask<Texture2D> LoadServerTexture(string path, IResourceManager resManager)
        {
            return LoadSegmentAsset<Texture2D>(path, Token, resManager);
        }

        public UniTask<Texture2D> LoadServerTexture(string path, CancellationToken token, IResourceManager resManager)
        {
            return LoadSegmentAsset<Texture2D>(path, token, resManager);
        }

        private async UniTask<T> LoadSegmentAsset<T>(string path, CancellationToken token, IResourceManager resManager) where T : Object
        {
            // The catalog load comes first; when it reports false, the asset is never requested.
            if (!await _assetUtilityProxy.LoadSegmentCatalog(ChineseCharacterUtility.GetSegmentName(path), ProjectID.WordAsset, token))
            {
                return null;
            }
            var res = await (resManager ?? AppCore.Res).LoadAsync<T>(path, token);
            // Null when the manager returns no handle or the handle reports it did not load.
            return res != null && res.IsLoaded ? res.Result : null;
        }
        
        /// <summary>
        /// Chosen when no resManager argument is named. It caches the file on disk under an
        /// md5-based key and decodes it from the local file.
        /// </summary>
        public async UniTask<AudioClip> LoadServerAudioClip(string path, bool streaming = false, string md5 = null)
        {
            if (App.Main.StringExtention.IsNullOrEmpty(path) || !Info.HasFreeDiskSpace)
                return null;
            
            XPI.Log.Info($"GetServerAudio:{path} - {md5}");

            // 如果文件路径已经是绝对路径
            bool isDownload = true;
            // Without an md5 the key comes from the file name, for example "a/b/x.ogg" gives
            // "aux". isDownload false then means an existing cache file is used without a hash
            // check.
            if (App.Main.StringExtention.IsNullOrEmpty(md5))
            {
                // 从文件路径里提取出md5，构造完整url
                md5 = "au" + Path.GetFileNameWithoutExtension(path);
                isDownload = false;
            }

            // 检查本地缓存
            var cachedFilePath = GetAudioCachePath(path, md5);
            bool isHasCache = File.Exists(cachedFilePath);
            // A cached file is rechecked only when the caller supplied an md5; a mismatch deletes
            // it, which forces a fresh download below.
            if (isHasCache && isDownload && !CheckMD5HashFromFile(cachedFilePath, md5))
            {
                // 安全删除本地文件
                File.Delete(cachedFilePath);
                isHasCache = false;
            }

            if (!isHasCache)
            {
                var cachedFileDownloader = DL.DownloadFile(path, cachedFilePath);
                await cachedFileDownloader;
                
                // The download is awaited first, then its Exception is inspected, so failures
                // arrive here rather than as a thrown exception.
                if (cachedFileDownloader.Exception != null)
                {
                    // Cancellation is logged at info level and other errors at error level; both
                    // return null.
                    if (cachedFileDownloader.Exception is TaskCanceledException || cachedFileDownloader.Exception is OperationCanceledException)
                    {
                        XPI.Log.Info(cachedFileDownloader.Exception);
                    }
                    else
                    {
                        XPI.Log.Error(cachedFileDownloader.Exception.Message);
                    }

                    return null;
                }

                if (Info.IsDebugBuild)
                {
                    XPI.Log.Info($"音频文件下载完成：{path} \ndest: {cachedFilePath}", Color.green);
                }
            }

            XPI.Log.Info($"load audio Path:{cachedFilePath}");

            // 载入音频
            var tmp = await DL.GetAudioAsync(ChineseCharacterUtility.GetWWWPath(cachedFilePath),streaming).AsUniTask().SuppressCancellationThrow();
            // SuppressCancellationThrow turns a cancelled load into isCanceled = true instead of
            // an exception, so both failure kinds take the branch below.
            var (isCanceled,audioClip) = tmp;
            if (isCanceled || audioClip == null)
            {
                // 失败「加载音频失败」
                XPI.Log.Info($"加载缓存音频失败，删掉。下次重新下载 {cachedFilePath}");
                
                // 安全删除本地文件
                if (File.Exists(cachedFilePath)) File.Delete(cachedFilePath);
                
                // The retry passes no md5, so it uses the name-derived key and skips the hash
                // check. A freshly downloaded file that fails to load, or a cancelled load,
                // returns null instead of downloading again.
                if (isCanceled || !isHasCache) return null;
                return await LoadServerAudioClip(path, streaming);
            }

            // Reached only when a clip was decoded from the cached file.
            return audioClip;
        }
        
        #endregion
        #endregion
        #endregion

#region 图片
#endregion

#region 公共方法
        /// <summary>
        /// Returns the text content of a remote file, downloading it into the named EvoCaching pool
        /// if it is not cached. Returns null on an empty path, low disk space, a missing or failed
        /// cache operation, or a still-uncached item. Every failure here is logged at info level.
        /// </summary>
        public async Task<string> GetServerText(string path, string poolName = null)
        {
            if (App.Main.StringExtention.IsNullOrEmpty(path) || !Info.HasFreeDiskSpace)
                return null;

            var cacheItem = EvoCaching.GetCacheFile(path, poolName);

            if (!cacheItem.IsCached)
            {
                var operation = cacheItem.StartCache();
                if (operation == null)
                {
                    Log.Info("缓存失败，缓存对象是空的");
                    return null;
                }

                await operation;

                if (operation.Exception != null)
                {
                    if (operation.Exception is TaskCanceledException || operation.Exception is OperationCanceledException)
                    {
                        XPI.Log.Info(operation.Exception);
                    }
                    else
                    {
                        XPI.Log.Info(operation.Exception.Message);
                    }

                    return null;
                }

                // A completed operation without an exception is still not trusted; the item must
                // report cached before reading.
                if (!cacheItem.IsCached)
                {
                    return null;
                }
            }

            return await cacheItem.ReadAllText(false);
        }

        /// <summary>
        /// Caches the remote file with EvoCaching if needed and returns its local file path, which
        /// LoadWordVideoAsync hands to the media player.
        /// </summary>
        public async UniTask<string> GetServerPath(string url)
        {
            if (string.IsNullOrEmpty(url) || !Info.HasFreeDiskSpace)
                return null;
            
            var cacheItem = EvoCaching.GetCacheFile(url);
            XPI.Log.Info("是否存在缓存：" + cacheItem.IsCached + " - " +  url,Color.green);

            if (!cacheItem.IsCached)
            {
                // 没有缓存或者有缓存但md5不对
                var operation = cacheItem.StartCache();
                if (operation == null)
                {
                    Log.Info("缓存失败，缓存对象是空的");
                    return null;
                }

                await operation;
                
                // Cancellation is checked before the general exception case, so it logs at info
                // level while other failures log as errors.
                if (operation.Exception is TaskCanceledException || operation.Exception is OperationCanceledException)
                {
                    XPI.Log.Info(operation.Exception);
                    return null;
                }
                
                if (operation.Exception != null)
                {
                    Log.Error(operation.Exception.Message);
                    return null;
                }

                if (!cacheItem.IsCached)
                {
                    return null;
                }
            }

            XPI.Log.Info("缓存文件路劲: " + cacheItem.FilePath,Color.green);
            // Reached when the file was already cached or caching just finished; the path points
            // at the local copy.
            return cacheItem.FilePath;
        }
        #endregion
    }
}
