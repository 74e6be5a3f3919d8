/*
 * Finds and loads the character app's assets: avatars, server files cached on disk,
 * connecting-course and lesson stroke data, gift tool icons, sprite animations and sounds, and
 * word videos. Path builders turn a word, lesson or sprite ID into a segment path, using
 * _tableDataProxy for sprite type IDs and names. Several loaders first load a segment catalog
 * through _assetUtilityProxy. The three proxy fields are filled in OnRegistered, so every method
 * that uses them needs registration to have run. Most server loaders here return null or false
 * when the device reports no free disk space, and Load methods given no resManager fall back to
 * AppCore.Res.
 */
using Babybus.CodingTools;
using Babybus.Evo.Caching;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Data;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    public partial class ResourceUtilityProxy : BaseProxy
    {
        /// <summary>
        /// new hides the base constant; this value is the name handed to BaseProxy in the
        /// constructor.
        /// </summary>
        public new const string NAME = "ResourceUtilityProxy";
        /// <summary>
        /// Serves both as the EvoCaching pool name and as a folder under BASE_PATH in GetDirectory,
        /// so renaming it moves the on-disk cache.
        /// </summary>
        public const string AGEREADINGPOOLNAME = "chineseAgeReading";
        public const string BASE_PATH = "cachefiles";

        private TableDataProxy _tableDataProxy;
        private AssetUtilityProxy _assetUtilityProxy;
        private SegmentProxy _segmentProxy;
        public ResourceUtilityProxy() : base(NAME)
        { }

        protected override void OnRegistered()
        {
            _tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            _assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");

            //缓存池
            EvoCache customizedChinese = EvoCaching.GetPool(AGEREADINGPOOLNAME);
            //缓存池默认保存时间
            customizedChinese.DefaultExpireDuration = TimeSpan.FromDays(3600);
        }

        protected override void OnRemoved()
        {
        }

        #region 动画
        /// <summary>
        /// The load is synchronous. It returns null when the load did not finish or gave no clip,
        /// so callers must check the result.
        /// </summary>
        public AnimationClip LoadCharacterAnimationClip(string animationName)
        {
            var ret = AppCore.Res.Load<AnimationClip>(animationName);
            if(ret.IsLoaded == false || ret.Result == null)
            {
                return null;
            }
            return ret.Result;
        }
        #endregion

        #region 头像
        public async UniTask<Sprite> LoadAvatar(string avatar)
        {
            Sprite loadSprite = null;
            //加载默认头像
            if (IsDefaultAvatar(avatar))
            {
                string defaultPath = GetDefaultAvatarPath(avatar);
                loadSprite = await LoadDefaultSprite(defaultPath);
            }
            //加载服务器头像
            else if(string.IsNullOrEmpty(avatar) == false)
            {
                loadSprite = await LoadServerSprite(avatar, CancellationToken.None);
            }
            else
            {
                string defaultPath = GetDefaultAvatarPath(null);
                loadSprite = await LoadDefaultSprite(defaultPath);
            }

            // Any branch that yields null, including a server load refused for lack of disk space,
            // ends with the default 头像01 sprite.
            if(loadSprite == null)
            {
                loadSprite = await LoadDefaultSprite(GetDefaultAvatarPath(null));
            }
            return loadSprite;

        }

        /// <summary>
        /// Despite being async, the load is synchronous. Sprites are cached per path in
        /// _headSpriteDic and loaded with ReleasePolicy.Never. A null result is stored too, so a
        /// failed path keeps returning null without a retry.
        /// </summary>
        public async UniTask<Sprite> LoadDefaultSprite(string path)
        {
            if(_headSpriteDic.TryGetValue(path, out var sprite))
            {
                return sprite;
            }
            var loadedSprite = (AppCore.Res.Load<Sprite>(path, ReleasePolicy.Never).Result);
            _headSpriteDic.Add(path, loadedSprite);
            return loadedSprite;
        }

        public bool IsDefaultAvatar(string avatar)
        {
            return avatar != null && avatar.StartsWith("@avatar:");
        }
        //头像
        Dictionary<string, Sprite> _headSpriteDic = new Dictionary<string, Sprite>();
        public string GetDefaultAvatarPath(string avatar)
        {
            if (string.IsNullOrEmpty(avatar))
            {
                return "_com/ui/headicon/头像01.png";
            }

            if(int.TryParse(avatar.Replace("@avatar:", ""), out int index))
            {
                string names = index.ToString("00");
                return $"_com/ui/headicon/头像{names}.png";
            }
            else
            {
                return "_com/ui/headicon/头像01.png";
            }
        }

        #endregion

        #region 服务器资源加载

        /// <summary>
        /// Returns null without loading when disk space is lacking. LoadAvatar then swaps in the
        /// default avatar.
        /// </summary>
        public async UniTask<Sprite> LoadServerSprite(string path , CancellationToken token)
        {
            UnityEngine.Debug.Log($"[LoadServerSprite] url:{path}");
            string url;
            // Full URLs are used as they are; the project has no resource-server prefix, so a
            // relative path is passed on unchanged as well.
            if (path.StartsWith("http"))
            {
                url = path;
            }
            else
            {
                url = path;
            }

            if (XPI.Sys.Info.HasFreeDiskSpace == false)
            {
                return null;
            }
            return await LoadUrl(url, token);
        }

        /// <summary>
        /// Uses the same disk-space gate as LoadServerSprite, but the result comes from
        /// GetLocalTextureForPath as a texture.
        /// </summary>
        public async UniTask<Texture2D> LoadServerTexture(string path, CancellationToken token)
        {
            UnityEngine.Debug.Log($"[LoadServerTexture] url:{path}");
            string url;
            if (path.StartsWith("http"))
            {
                url = path;
            }
            else
            {
                url = path;
            }

            if (XPI.Sys.Info.HasFreeDiskSpace == false)
            {
                return null;
            }
            return await GetLocalTextureForPath(url, token);
        }

        /// <summary>
        /// Returns true only for a file already cached. Otherwise it starts caching and returns
        /// false, so a later call for the same URL can return true. Errors are logged and give
        /// false.
        /// </summary>
        public bool CheckHasCache(string url)
        {
            try
            {
                if (XPI.Sys.Info.HasFreeDiskSpace == false)
                {
                    return false;
                }
                EvoCacheItem item = EvoCaching.GetCacheFile(url);
                if (item.IsCached == true)
                {
                    return true;
                }
                else
                {
                    item.StartCache();
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
            return false;
        }

        public async UniTask<string> GetServerFilePath(string url)
        {
            if (XPI.Sys.Info.HasFreeDiskSpace == false)
            {
                return null;
            }
            // The local path of the cached file; null when it could not be cached.
            var path = await GetServerPath(url);

            return path;
        }

        /// <summary>
        /// 获取服务器文件中的文本（先缓存到本地）
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="poolName">池名</param>
        /// <returns></returns>
        public async Task<string> GetFileText(string path, string poolName = null)
        {
            return await GetServerText(path, poolName);
        }


        public async UniTask<AudioClip> LoadServerAudioClip(string url, bool streaming)
        {
            if (XPI.Sys.Info.HasFreeDiskSpace == false)
            {
                return null;
            }
            return await LoadHostAudioClip(url, streaming);
        }

        /// <summary>
        /// For a path ".../hello.ogg" with no md5, the folder is named "auhello" and the file
        /// looked for is Audio/auhello/hello.ogg.
        /// </summary>
        public async UniTask<AudioClip> GetServerAudio(string path, string md5 = null, bool streaming = false)
        {
            // Plays only files already downloaded into the md5 folder; it never starts a download.
            // Without an md5 the folder is named from the file name, as LoadServerAudioClip does.
            if (string.IsNullOrEmpty(md5))
            {
                md5 = "au" + Path.GetFileNameWithoutExtension(path);
            }
            var audioPath = GetAudioCachePath(path, md5);
            if(File.Exists(audioPath))
            {
                // The local file path goes through ChineseCharacterUtility.GetWWWPath before
                // loading, and LoadServerAudioClip still returns null when disk space is lacking.
                return await LoadServerAudioClip(ChineseCharacterUtility.GetWWWPath(audioPath), streaming);
            }
            else
            {
                //没有下载
                return null;
            }
        }

        public string GetAudioCachePath(string path, string md5)
        {
            string dirPath = GetDirectory(md5, "Audio");
            string fileName;
            if (path.Contains("?"))
            {
                var splitStr = path.Split('?');
                if (splitStr != null && splitStr.Length > 0)
                {
                    fileName = Path.GetFileName(splitStr[0]);
                }
                else
                {
                   fileName = Path.GetFileName(path);
                }
            }
            else
            {
                fileName = Path.GetFileName(path);
            }
            return Babybus.Uno.PathUtil.Build(dirPath, fileName);
        }

        /// <summary>
        /// 获得target路径
        /// </summary>
        public string GetDirectory(string md5, string dir)
        {
            // The root is the cacheable runtime path for cachefiles/chineseAgeReading, and dir and
            // md5 are nested below it. The folder is created on every call, so a lookup alone
            // leaves an empty folder behind.
            string path = Path.Combine(XPI.FiDi.GetAbsolutePath(Path.Combine(BASE_PATH, AGEREADINGPOOLNAME), XPI.FiDi.PathType.RuntimeCacheable), dir, md5);
            if (Directory.Exists(path) == false)
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        /// <summary>
        /// 检查文件以验证完整性
        /// </summary>
        public bool CheckMD5HashFromFile(string fileName, string serverMd5)
        {
            // The hash is rendered as 32 lowercase hex characters and compared exactly, so a
            // server md5 in upper case never matches. A missing or unreadable file logs its
            // message at Info level and gives false.
            try
            {
                byte[] retVal;
                using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (MD5 md5 = new MD5CryptoServiceProvider())
                {
                    retVal = md5.ComputeHash(file);
                }

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }

                return sb.ToString() == serverMd5;
            }
            catch (Exception e)
            {
                Log.Info(e.Message);
                return false;
            }
        }
        #endregion

        #region 静态资源
        #region 汉字预览
        /// <summary>
        /// The connectingcoursesstroke catalog must be loaded before the async load, or the segment
        /// path cannot be resolved. The method returns null unless the load finished with a prefab.
        /// </summary>
        public async UniTask<GameObject> LoadCcourseWordPrefab(string word, IResourceManager resManager = null)
        {
            if(resManager == null)
            {
                resManager = AppCore.Res;
            }
            var path = GetCcourseWordPrefabPath(word);
            await _assetUtilityProxy.LoadSegmentCatalog("connectingcoursesstroke", ProjectID.Main);
            var loadResult = await resManager.LoadAsync<GameObject>(path, Token);
            GameObject prefab = null;
            if (loadResult.IsLoaded && loadResult.Result)
            {
                prefab = loadResult.Result;
            }
            return prefab;
        }
        /// <summary>
        /// For the word 大 this gives connectingcoursesstroke.seg/prefab/大_模型.prefab.
        /// </summary>
        public string GetCcourseWordPrefabPath(string word)
        {
            return $"connectingcoursesstroke.seg/prefab/{word}_模型.prefab";
        }
        #endregion
        #region 看更县自由练习
        public async UniTask<WordStroke> LoadCcourseWordStrokeData(string word, IResourceManager resManager = null)
        {
            if (resManager == null)
            {
                resManager = AppCore.Res;
            }
            // The stroke file's keys ("Strokes", "Points") are read by the connecting-course
            // loader; null when the text asset is missing.
            return await LoadCourseWordStrokeDataAsset(word, resManager);
        }
        public string GetCcourseWordStrokeDataPath(string word)
        {
            return $"connectingcoursesstroke.seg/textasset/{word}_笔画.txt";
        }

        public async UniTask<FreeWriteWordData> LoadCcourseFreeWriteWordUseData(string word, IResourceManager resManager = null)
        {
            if (resManager == null)
            {
                resManager = AppCore.Res;
            }
            // Each stroke entry of the file becomes one entry, in file order.
            return await GetFreeWriteWordData(word, resManager);
        }
        public string GetCcourseFreeWriteWordUseDataPath(string word)
        {
            return $"connectingcoursesstroke.seg/textasset/{word}_笔画数据.txt";
        }
        #endregion
        #region 看云县的音频播放
        public async UniTask<AudioClip> LoadCcourseWordAudio(string word, IResourceManager resManager = null)
        {
            if (resManager == null)
            {
                resManager = AppCore.Res;
            }
            return await GetCcourseWordAudio(word, resManager);
        }
        public string GetCcourseWordAudioPath(string word)
        {
            return $"connectingcoursesstroke.seg/audio/{word}.ogg";
        }

        public async UniTask<AudioClip> LoadCcourseStrokeAudio(string word, int strokeIndex)
        {
            // The clip of the word's stroke at strokeIndex; null when the index is past the
            // word's stroke count.
            return await GetStrokeHintAudio(word, strokeIndex);
        }
        #endregion
        /// <summary>
        /// Reads the word's ConnectingCoursesStroke table row and copies its first StrokesCount
        /// entries into a new array, so changes to the result leave the row untouched.
        /// </summary>
        public string[] GetCWordStrokes(string word)
        {
            var wordStrokeData = Finder.Get<ConnectingCoursesStroke>(word);
            string[] strokes = new string[wordStrokeData.StrokesCount];
            for (int i = 0; i < strokes.Length; i++)
            {
                strokes[i] = wordStrokeData.Strokes[i];
            }
            return strokes;
        }
        #endregion

        #region 礼物区页面
        /// <summary>
        /// A failed load is logged as an error, but the null sprite is still returned to the
        /// caller.
        /// </summary>
        public async UniTask<Sprite> LoadOpenGiftUseToolIcon(string toolId)
        {
            // The gift's tool ID is the tool's name (an HlToolDes name); its icon lies in the
            // homelandtool segment.
            var toolName = toolId;
            await _assetUtilityProxy.LoadSegmentCatalog("homelandtool", ProjectID.Main);

            var loadPath = GetToolUiPath(toolName);
            var getSpriteResult = await AppCore.Res.LoadAsync<Sprite>(loadPath, Token);

            if (getSpriteResult.Result == null)
            {
                Log.Error($"GetHomelandToolIconSprite: {loadPath} 加载失败");
            }

            return getSpriteResult.Result;
        }
        /// <summary>
        /// The first matching keyword wins, so a name containing both 蛋糕店 and 公园 goes to
        /// cakesprite. The bedroom wardrobe 卧室_家具_衣柜 contains 衣柜 but is excluded, so it falls
        /// through to spritehouse like any unmatched name.
        /// </summary>
        public string GetToolUiPath(string toolName)
        {
            if (toolName.Contains("蛋糕店"))
            {
                return $"homelandtool.seg/ui/cakesprite/{toolName}.png";
            }
            if (toolName.Contains("糖果乐园"))
            {
                return $"homelandtool.seg/ui/candysprite/{toolName}.png";
            }
            if (toolName.Contains("公园"))
            {
                return $"homelandtool.seg/ui/park/{toolName}.png";
            }
            if (toolName.Contains("超市"))
            {
                return $"homelandtool.seg/ui/supermarket/{toolName}.png";
            }
            if (toolName.Contains("衣柜"))
            {
                if (toolName != HlToolDes.卧室_家具_衣柜.ToString())
                {
                    return $"homelandtool.seg/ui/wardrobe/{toolName}.png";
                }
            }
            return $"homelandtool.seg/ui/spritehouse/{toolName}.png";
        }
        #endregion

        #region 精灵系统
        public async UniTask<Sprite> LoadSpriteIcon(string spriteId)
        {
            // The icon is the sprite's default picture: <typeId>.seg/ui/<spriteId>.png.
            var sprite = await LoadSpriteDefaultSprite(spriteId);

            if (sprite == null)
            {
                Log.Error($"GetSpriteIcon: {spriteId} 加载失败");
            }

            return sprite;
        }

        public string GetSpriteResDefaultPrefabPath(string spriteId)
        {
            return _tableDataProxy.GetSpriteResDefaultPrefabPath(spriteId);
        }
        public string GetSpriteResLowPrefabPath(string spriteId)
        {
            return _tableDataProxy.GetSpriteResLowPrefabPath(spriteId);
        }

        public async UniTask<AnimatorOverrideController> GetSpriteDefaultAnimator(string spriteId)
        {
            // Built from the shared sprite controller with the sprite's own idle and greeting clips.
            return await GetSpriteAnimatorController(spriteId);
        }

        /// <summary>
        /// Gives &lt;typeId&gt;.seg/animation/&lt;typeName&gt;_通用_待机.anim, which matches
        /// GetSpriteAnimationClipPath called with 通用_待机.
        /// </summary>
        public string GetSpriteIdlePath(string spriteId)
        {
            var spriteTypeID = _tableDataProxy.GetSpriteTypeID(spriteId);
            var spriteTypeName = _tableDataProxy.GetSpriteTypeName(spriteId);
            return $"{spriteTypeID}.seg/animation/{spriteTypeName}_{SpriteAnimationType.通用_待机}.anim";
        }

        #region 动画音效
        public async UniTask<AudioClip> GetSpriteAnimationSoundAudioClip(string spriteId, SpriteAnimationType animationType, IResourceManager resManager = null)
        {
            if (resManager == null)
            {
                resManager = AppCore.Res;
            }
            return await LoadSpriteAnimationSoundAudioClip(spriteId, animationType, resManager);
        }

        /// <summary>
        /// The path depends only on the sprite's type and the animation, so every sprite of one
        /// type shares the same sound clip.
        /// </summary>
        public string GetSpriteAnimationSoundAudioClipPath(string spriteId, SpriteAnimationType animationType)
        {
            var spriteTypeID = _tableDataProxy.GetSpriteTypeID(spriteId);
            return $"{spriteTypeID}.seg/audio/sound/{animationType}.ogg";
        }
        #endregion

        #region 精灵名称音效
        public async UniTask<AudioClip> GetSpriteNameVoiceAudioClip(string spriteId, IResourceManager resManager = null)
        {
            if (resManager == null)
            {
                resManager = AppCore.Res;
            }
            return await GetSpriteNameVoice(spriteId, resManager);
        }

        /// <summary>
        /// Named by the sprite's table name, whereas the describe voice below uses the lowercased
        /// sprite ID with a _描述 suffix.
        /// </summary>
        public string GetSpriteNameVoiceAudioClipPath(string spriteId)
        {
            var spriteTypeID = _tableDataProxy.GetSpriteTypeID(spriteId);
            var spriteName = _tableDataProxy.GetSpriteName(spriteId);
            return $"{spriteTypeID}.seg/audio/voice/{spriteName}.ogg";
        }
        #endregion

        #region 精灵描述音效
        public async UniTask<AudioClip> GetSpriteDescribeVoiceAudioClip(string spriteId, IResourceManager resManager = null)
        {
            if (resManager == null)
            {
                resManager = AppCore.Res;
            }
            return await GetSpriteDescribeAudioClip(spriteId, resManager);
        }

        public string GetSpriteDescribeVoiceAudioClipPath(string spriteId)
        {
            var spriteTypeID = _tableDataProxy.GetSpriteTypeID(spriteId);
            return $"{spriteTypeID}.seg/audio/voice/{spriteId.ToLower()}_描述.ogg";
        }
        #endregion

        #region 精灵其他资源路径
        /// <summary>
        /// Texture and model files use the lowercased sprite ID, so IDs that differ only in case
        /// share these paths.
        /// </summary>
        public string GetSpriteEyeMaskPath(string spriteId)
        {
            var spriteTypeID = _tableDataProxy.GetSpriteTypeID(spriteId);
            return $"{spriteTypeID}.seg/textures/{spriteId.ToLower()}-eyemask.png";
        }

        /// <summary>
        /// Passing false selects the -idlepos2.fbx model; the default selects -idlepos.fbx.
        /// </summary>
        public string GetSpriteIdleMeshPath(string spriteId, bool hasHair = true)
        {
            var spriteTypeID = _tableDataProxy.GetSpriteTypeID(spriteId);
            if (hasHair)
                return $"{spriteTypeID}.seg/models/{spriteId.ToLower()}-idlepos.fbx";
            else
                return $"{spriteTypeID}.seg/models/{spriteId.ToLower()}-idlepos2.fbx";
        }

        public string GetSpriteAnimationClipPath(string spriteId, SpriteAnimationType animationType)
        {
            var spriteTypeID = _tableDataProxy.GetSpriteTypeID(spriteId);
            var spriteTypeName = _tableDataProxy.GetSpriteTypeName(spriteId);
            return $"{spriteTypeID}.seg/animation/{spriteTypeName}_{animationType}.anim";
        }
        #endregion

        /// <summary>
        /// The whole method is synchronous. Each clip replaces the controller entry whose name
        /// equals the enum value's text, so the controller's clip names must match these five
        /// SpriteAnimationType names. A missing controller result passes null to the override
        /// constructor.
        /// </summary>
        public AnimatorOverrideController GetHlCakeSpriteAnimator(string spriteId)
        {
            var res = AppCore.Res.Load<RuntimeAnimatorController>("homelandcakesprite.seg/animator/hlcakesprite.controller");
            AnimatorOverrideController animatorOverrideController = new AnimatorOverrideController(res?.Result);

            var spriteTypeID = _tableDataProxy.GetSpriteTypeID(spriteId);
            var spriteTypeName = _tableDataProxy.GetSpriteTypeName(spriteId);

            List<SpriteAnimationType> setupAnimationTypes = new List<SpriteAnimationType>
            {
                SpriteAnimationType.通用_待机,
                SpriteAnimationType.通用_走路,
                SpriteAnimationType.通用_沮丧,
                SpriteAnimationType.训练_跳舞1,
                SpriteAnimationType.训练_吃东西,
            };

            foreach (var animationType in setupAnimationTypes)
            {
                var animationClimPath = $"{spriteTypeID}.seg/animation/{spriteTypeName}_{animationType}.anim";
                animatorOverrideController[animationType.ToString()] = AppCore.Res.Load<AnimationClip>(animationClimPath).Result;
            }
            return animatorOverrideController;
        }

        /// <summary>
        /// Works like GetHlCakeSpriteAnimator, but it loads the clips asynchronously, one after
        /// another, and logs each path. Its fifth clip is 训练_品尝糖果 instead of 训练_吃东西.
        /// </summary>
        public async UniTask<AnimatorOverrideController> GetHlCandySpriteAnimator(string spriteId)
        {
            var res = AppCore.Res.Load<RuntimeAnimatorController>(R.Main.Homeland.homelandcandysprite_seg.animator.hlcandysprite_controller);
            AnimatorOverrideController animatorOverrideController = new AnimatorOverrideController(res?.Result);

            var spriteTypeID =  _tableDataProxy.GetSpriteTypeID(spriteId)  ;
            var spriteTypeName = _tableDataProxy.GetSpriteTypeName(spriteId) ;

            List<SpriteAnimationType> setupAnimationTypes = new List<SpriteAnimationType>
            {
                SpriteAnimationType.通用_待机,
                SpriteAnimationType.通用_走路,
                SpriteAnimationType.通用_沮丧,
                SpriteAnimationType.训练_跳舞1,
                SpriteAnimationType.训练_品尝糖果,
            };
            foreach (var animationType in setupAnimationTypes)
            {
                var animationClimPath = $"{spriteTypeID}.seg/animation/{spriteTypeName}_{animationType}.anim";
                Log.Info(animationClimPath);
                animatorOverrideController[animationType.ToString()] = (await AppCore.Res.LoadAsync<AnimationClip>(animationClimPath, Token)).Result;
            }
            return animatorOverrideController;
        }
        #endregion

        #region 汉字书写
        #region 单字书写预制体加载
        public async UniTask<GameObject> LoadWritingWordPrefab(string word, IResourceManager resManager = null)
        {
            if(resManager == null)
            {
                resManager = AppCore.Res;
            }
            // The word must be in the word table; its lesson selects the segment.
            return await LoadWordPrefabAsync(word, resManager);
        }
        /// <summary>
        /// Lesson 7 with the word 大 gives lesson007.seg/prefab/大_模型.prefab. Lessons of 1000 or more
        /// print all their digits.
        /// </summary>
        public string GetWritingWordPrefabPath(string word, int lesson)
        {
            return $"lesson{lesson:D3}.seg/prefab/{word}_模型.prefab";
        }
        #endregion

        #region 单字书写笔画数据
        /// <summary>
        /// 取笔画原数据
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public async UniTask<WordStroke> LoadWordStrokeData(string word, IResourceManager resManager = null)
        {
            if (resManager == null)
            {
                resManager = AppCore.Res;
            }
            return await LoadWordStrokeAsync(word, resManager);
        }
        /// <summary>
        /// Follows the same lessonNNN.seg scheme as the prefab path, with the file under textasset.
        /// </summary>
        public string GetWordStrokeDataPath(string word, int lesson)
        {
            return $"lesson{lesson:D3}.seg/textasset/{word}_笔画.txt";
        }
        #endregion
        #region 单字书写笔画数据坐标点使用数据
        public async UniTask<FreeWriteWordData> LoadFreeWriteWordUseData(string word, IResourceManager resManager = null)
        {
            if (resManager == null)
            {
                resManager = AppCore.Res;
            }
            return await LoadFreeWriteWordDataDataAsset(word, resManager);
        }
        public string GetFreeWriteWordUseDataPath(string word, int lesson)
        {
            return $"lesson{lesson:D3}.seg/textasset/{word}_笔画数据.txt";
        }
        #endregion
        #region 
        public async UniTask<string> GetWordVideoPathAsync(string word)
        {
            // The segment path of the word's video (lessonNNN.seg/video/<word>_字形动画.mp4),
            // once the lesson's catalog is loaded; callers map it to the file.
            return await GetWordVideoPath(word);
        }

        /// <summary>
        /// Returns a Task rather than a UniTask, and the MediaPlayer is passed after the word, in
        /// the reverse of this method's own parameter order.
        /// </summary>
        public async Task<bool> LoadWordVideo(RenderHeads.Media.AVProVideo.MediaPlayer mediaPlayer, string word, Action failCallback)
        {
            // failCallback runs only when opening fails; the returned bool carries the same
            // result.
            return await LoadSelfWordVideoAsync(word, mediaPlayer, failCallback);
        }
        #endregion
        #endregion
    }
}
