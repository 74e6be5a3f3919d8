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
        public new const string NAME = "ResourceUtilityProxy";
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
            // These proxies must already be registered before this one, or the fields stay null
            // and later path lookups throw.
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
        public AnimationClip LoadCharacterAnimationClip(string animationName)
        {
            // Loads synchronously; returns null instead of throwing when the clip is missing or
            // not yet loaded.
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

            // A failed server or bundled load always falls back to icon 01, so callers never get
            // null unless icon 01 itself fails.
            if(loadSprite == null)
            {
                loadSprite = await LoadDefaultSprite(GetDefaultAvatarPath(null));
            }
            return loadSprite;

        }

        public async UniTask<Sprite> LoadDefaultSprite(string path)
        {
            // Bundled icons are loaded with ReleasePolicy.Never and kept in this dictionary, so
            // each path is loaded at most once per proxy.
            if(_headSpriteDic.TryGetValue(path, out var sprite))
            {
                return sprite;
            }
            var sprite1 = (AppCore.Res.Load<Sprite>(path, ReleasePolicy.Never).Result);
            // Add rather than indexer: concurrent first calls for one path would throw on the
            // duplicate key.
            _headSpriteDic.Add(path, sprite1);
            return sprite1;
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

            // "@avatar:3" becomes "头像03.png"; a non-numeric suffix falls back to 01, and a value
            // of 100 or more gives three digits.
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

        public async UniTask<Sprite> LoadServerSprite(string path , CancellationToken token)
        {
            UnityEngine.Debug.Log($"[LoadServerSprite] url:{path}");
            string url;
            // Full URLs are used as they are; relative paths are expanded against the resource
            // server from the file data.
            if (path.StartsWith("http"))
            {
                url = path;
            }
            else
            {
                url = (await GetFileData())._replaceServerUrl(BabyBusServerType.ResPath, path);
            }

            // Returns null when the disk is full, because server loads go through the disk cache.
            if (XPI.Sys.Info.HasFreeDiskSpace == false)
            {
                return null;
            }
            var t = AppCore.Res.Load<Sprite>(url, default, token);
            return await t;
        }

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
                url = (await GetFileData())._replaceServerUrl(BabyBusServerType.ResPath, path);
            }

            if (XPI.Sys.Info.HasFreeDiskSpace == false)
            {
                return null;
            }
            var t = AppCore.Res.Load<Texture2D>(url, default, token);
            return await t;
        }

        /// <summary>
        /// Returns true only when the file is already cached; otherwise it starts a background
        /// download and returns false, so a later call may return true.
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
            var t = AppCore.Res.Load<TextAsset>(url);
            await t;
            // Null when the loaded asset has no cache entry; t.Result being null would throw here.
            var path = t.Result.EvoCache?.GetFullPath();

            return path;
        }

        /// <summary>
        /// 获取ab文件中的文本
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="poolName">池名</param>
        /// <returns></returns>
        public async Task<string> GetFileText(string path, string poolName = null)
        {
            var res = AppCore.Res.Load<TextAsset>(path, poolName);
            await res;
            return res.Result.text;
        }


        public async UniTask<AudioClip> LoadServerAudioClip(string url, bool streaming)
        {
            if (XPI.Sys.Info.HasFreeDiskSpace == false)
            {
                return null;
            }
            var res = AppCore.Res.Load<AudioClip>(url, streaming);
            return await res;
        }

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
                return await LoadServerAudioClip(audioPath, streaming);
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
            // Query strings are stripped: "a/b.ogg?v=2" gives "b.ogg". Split always returns at
            // least one element, so the else branch does not run.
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
            // Layout: <cacheable root>/cachefiles/chineseAgeReading/<dir>/<md5>; the folder is
            // created on demand, so this call has a side effect.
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
            try
            {
                byte[] retVal;
                using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (MD5 md5 = new MD5CryptoServiceProvider())
                {
                    retVal = md5.ComputeHash(file);
                }

                // Lower-case hex digest, 32 characters; serverMd5 must also be lower case because
                // the comparison is case-sensitive.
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
        public async UniTask<GameObject> LoadCcourseWordPrefab(string word, IResourceManager resManager = null)
        {
            if(resManager == null)
            {
                resManager = AppCore.Res;
            }
            var path = GetCcourseWordPrefabPath(word);
            var loadResult = resManager.Load<GameObject>(path);
            await loadResult;
            GameObject prefab = null;
            // The Unity bool check also treats destroyed objects as missing; the method returns
            // null on failure.
            if (loadResult.IsLoaded && loadResult.Result)
            {
                prefab = loadResult.Result;
            }
            return prefab;
        }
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
            string path = GetCcourseWordStrokeDataPath(word);
            var loadResult = resManager.Load<TextAsset>(path);
            await loadResult;
            // Throws when the text asset is missing; the JSON must match the WordStroke fields.
            string data = loadResult.Result.text;
            WordStroke wordStroke = JsonUtility.FromJson<WordStroke>(data);
            return wordStroke;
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
            var path = GetCcourseFreeWriteWordUseDataPath(word);
            var loadResult = resManager.Load<TextAsset>(path);
            await loadResult;

            string stringData = loadResult.Result.text;
            FreeWriteWordData freeWriteWordData = null;

            var unicode = WordParser.ParseWord(stringData);
            // Each parsed character becomes one entry, in file order.
            freeWriteWordData = unicode.Select(singleWord => WordParser.GetDataFormWord(singleWord)).ToList();
            return freeWriteWordData;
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
            string audioClipPath = GetCcourseWordAudioPath(word);
            // LoadOnce, unlike Load, is used for clips played a single time.
            var clip = resManager.LoadOnce<AudioClip>(audioClipPath);
            await clip;
            return clip.Result;
        }
        public string GetCcourseWordAudioPath(string word)
        {
            return $"connectingcoursesstroke.seg/audio/{word}.ogg";
        }

        public async UniTask<AudioClip> LoadCcourseStrokeAudio(string word, int strokeIndex)
        {
            // Starts the whole-word audio without waiting for it, so it plays alongside the stroke
            // audio that loads next.
            _ = AudioManager.Instance.PlayWordAudio(_ => LoadCcourseWordAudio(word), NormalAudioSource.LessonWordAudio);
            // strokeIndex must be below the word's stroke count or this throws.
            var singleStroke = GetCWordStrokes(word)[strokeIndex];
            var audioClip = 
            await LoadWritingStrokeAudio(singleStroke);
            return audioClip;
        }
        #endregion
        public string[] GetCWordStrokes(string word)
        {
            var wordStrokeData = Finder.Get<ConnectingCoursesStroke>(word);
            // Copies only StrokesCount entries, so the table count must not exceed the Strokes
            // length.
            string[] strokes = new string[wordStrokeData.StrokesCount];
            for (int i = 0; i < strokes.Length; i++)
            {
                strokes[i] = wordStrokeData.Strokes[i];
            }
            return strokes;
        }
        #endregion

        #region 礼物区页面
        public async UniTask<Sprite> LoadOpenGiftUseToolIcon(string toolId)
        {
            var tool = Finder.Get<HlCcHouseToolInfo>(toolId);
            var toolNameStrIndex = tool.ToolNameStrIndex;
            var toolName = TextLib.获得文本内容(toolNameStrIndex);

            var loadPath = GetToolUiPath(toolName);
            var getSpriteResult = AppCore.Res.LoadOnce<Sprite>(loadPath);
            await getSpriteResult;

            if (getSpriteResult.Result == null)
            {
                Log.Error($"GetHomelandToolIconSprite: {loadPath} 加载失败");
            }

            return getSpriteResult.Result;
        }
        public string GetToolUiPath(string toolName)
        {
            // Checked in order, so a name that matches several keywords uses the first folder.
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
                // The bedroom wardrobe itself is not in the wardrobe folder; it falls through to
                // the spritehouse folder.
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
            var sprite = Finder.Get<TbCharacter>(spriteId);
            var spriteName = TextLib.获得文本内容(sprite.NameID);

            var loadPath = _tableDataProxy.GetSpriteIconPath(spriteId);
            var getSpriteResult = AppCore.Res.LoadOnce<Sprite>(loadPath);
            await getSpriteResult;

            if (getSpriteResult.Result == null)
            {
                Log.Error($"GetSpriteIcon: {loadPath} 加载失败");
            }

            return getSpriteResult.Result;
        }

        public async UniTask<GameObject> LoadSpriteDefaultPrefab(string spriteId, IResourceManager resManager = null)
        {
            return await LoadSpriteDefaultPrefab(spriteId, CancellationToken.None, resManager);
        }

        public async UniTask<GameObject> LoadSpriteDefaultPrefab(string spriteId, CancellationToken token, IResourceManager resManager = null)
        {
            if (resManager == null)
            {
                resManager = AppCore.Res;
            }
            var path = TableReader.Character.Get(spriteId).ModelsPath;
            var getSpriteResult = resManager.Load<GameObject>(path, default, token);
            await getSpriteResult;

            // Models with an empty bundle name wait for any interstitial ad to close before
            // returning.
            var assetBundleName = Finder.Instance.GetTable<tbCharacterModel>(spriteId).AssetBundleName.Trim();
            if(string.IsNullOrEmpty(assetBundleName))
            {
                if(AppCore.Ad.IsShowInter)
                {
                    // The wait has no timeout and ignores the token, so it lasts as long as the ad
                    // is showing.
                    await UniTask.WaitUntil(() => AppCore.Ad.IsShowInter == false);
                }
            }

            if (getSpriteResult.Result == null)
            {
                Log.Error($"LoadSpriteDefaultPrefab: {path} 加载失败");
            }
            return getSpriteResult.Result;
        }

        private async UniTask<GameObject> LoadSpriteDefaultPrefab(string spriteId, CancellationToken loadSegmentCatalogToken, CancellationToken getSpriteResDefaultPrefabPath, IResourceManager resManager = null)
        {
            if (resManager == null)
            {
                resManager = AppCore.Res;
            }
            var path = GetSpriteResDefaultPrefabPath(spriteId);
            var getSpriteResult = resManager.Load<GameObject>(path, default, getSpriteResDefaultPrefabPath);
            await getSpriteResult;

            // The first token cancels the load; the second only drops the result after the load
            // ends.
            if(loadSegmentCatalogToken.IsCancellationRequested)
            {
                Log.Error($"GetSpriteDefaultPrefab预期取消，断开链接");
                return null;
            }

            if (getSpriteResult.Result == null)
            {
                Log.Error($"GetSpriteDefaultPrefab: {path} 加载失败");
                return null;
            }
            return getSpriteResult.Result;
        }

        public async UniTask<GameObject> LoadSpriteLowPrefab(string spriteId, IResourceManager resManager = null)
        {
            if (resManager == null)
            {
                resManager = AppCore.Res;
            }
            var path = GetSpriteResLowPrefabPath(spriteId);
            var getSpriteResult = resManager.LoadOnce<GameObject>(path);
            await getSpriteResult;

            if (getSpriteResult.Result == null)
            {
                Log.Error($"GetSpriteLowPrefab: {path} 加载失败");
            }
            return getSpriteResult.Result;
        }

        public string GetSpriteResDefaultPrefabPath(string spriteId)
        {
            return _tableDataProxy.GetSpriteResDefaultPrefabPath(spriteId);
        }
        public string GetSpriteResLowPrefabPath(string spriteId)
        {
            return _tableDataProxy.GetSpriteResLowPrefabPath(spriteId);
        }

        public async UniTask<GameObject> LoadStoryMapPartnerPrefab()
        {
            var segmentName = _segmentProxy.GetCharacterStorySegmentName();
            var path = $"{segmentName}/prefab/prefabsUI/partner.prefab";
            var getSpriteResult = AppCore.Res.Load<GameObject>(path);
            await getSpriteResult;

            if (getSpriteResult.Result == null)
            {
                Log.Error($"LoadStoryMapPartnerPrefab: {path} 加载失败");
                return null;
            }
            return getSpriteResult.Result;
        }

        public async UniTask<AnimatorOverrideController> GetSpriteDefaultAnimator(string spriteId)
        {
            var sprite = Finder.Get<TbCharacter>(spriteId);
            var spriteName = TextLib.获得文本内容(sprite.NameID);

            var path = _tableDataProxy.GetSpriteResAnimatorPath(spriteId);
            var getSpriteResult = AppCore.Res.Load<AnimatorOverrideController>(path);
            await getSpriteResult;
            return getSpriteResult.Result;
        }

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
            var path = GetSpriteAnimationSoundAudioClipPath(spriteId, animationType);
            var getAudioClipResult = resManager.LoadOnce<AudioClip>(path);
            await getAudioClipResult;
            return getAudioClipResult.Result;
        }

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
            var path = GetSpriteNameVoiceAudioClipPath(spriteId);
            var getAudioClipResult = resManager.LoadOnce<AudioClip>(path);
            await getAudioClipResult;
            return getAudioClipResult.Result;
        }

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
            var path = GetSpriteDescribeVoiceAudioClipPath(spriteId); ;
            var getAudioClipResult = resManager.LoadOnce<AudioClip>(path);
            await getAudioClipResult;
            return getAudioClipResult.Result;
        }

        public string GetSpriteDescribeVoiceAudioClipPath(string spriteId)
        {
            var spriteTypeID = _tableDataProxy.GetSpriteTypeID(spriteId);
            return $"{spriteTypeID}.seg/audio/voice/{spriteId.ToLower()}_描述.ogg";
        }
        #endregion

        #region 精灵其他资源路径
        public string GetSpriteEyeMaskPath(string spriteId)
        {
            var spriteTypeID = _tableDataProxy.GetSpriteTypeID(spriteId);
            return $"{spriteTypeID}.seg/textures/{spriteId.ToLower()}-eyemask.png";
        }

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

        public AnimatorOverrideController GetHlCakeSpriteAnimator(string spriteId)
        {
            var res = AppCore.Res.Load<RuntimeAnimatorController>("homelandcakesprite.seg/animator/hlcakesprite.controller");
            // Load is synchronous here; when the controller is missing, the override has a null
            // base and the clip assignments below will not bind.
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
                // Clip slots are keyed by the enum name, so the base controller's clip names must
                // match these enum names exactly.
                animatorOverrideController[animationType.ToString()] = AppCore.Res.Load<AnimationClip>(animationClimPath).Result;
            }
            return animatorOverrideController;
        }

        public async UniTask<AnimatorOverrideController> GetHlCandySpriteAnimator(string spriteId)
        {
            var res = AppCore.Res.Load<RuntimeAnimatorController>(SpriteAnimatorPath);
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
                // Unlike the cake version, clips are awaited one by one, so this takes longer but
                // never assigns an unfinished result.
                animatorOverrideController[animationType.ToString()] = await AppCore.Res.LoadOnce<AnimationClip>(animationClimPath);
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
            // The word must be in the reading data; its lesson number selects the bundle.
            WordPaperItem wordPaperItem = ReadingManager.instance.ReadingGetWordData(word);
            var path = GetWritingWordPrefabPath(word, wordPaperItem.Lesson);
            var loadResult = resManager.Load<GameObject>(path);
            await loadResult;
            return loadResult.Result;
        }
        public string GetWritingWordPrefabPath(string word, int lesson)
        {
            // The lesson number is zero-padded: lesson 7 gives "lesson007.seg".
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
            WordPaperItem wordPaperItem = ReadingManager.instance.ReadingGetWordData(word);
            string path = GetWordStrokeDataPath(word, wordPaperItem.Lesson);
            var loadResult = resManager.Load<TextAsset>(path);
            await loadResult;
            string data = loadResult.Result.text;
            WordStroke wordStroke = JsonUtility.FromJson<WordStroke>(data);
            return wordStroke;
        }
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
            WordPaperItem wordPaperItem = ReadingManager.instance.ReadingGetWordData(word);
            string path = GetFreeWriteWordUseDataPath(word, wordPaperItem.Lesson);
            var loadResult = resManager.Load<TextAsset>(path);
            await loadResult;

            string stringData = loadResult.Result.text;
            FreeWriteWordData freeWriteWordData = null;

            var unicode = WordParser.ParseWord(stringData);
            freeWriteWordData = unicode.Select(singleWord => WordParser.GetDataFormWord(singleWord)).ToList();
            return freeWriteWordData;
        }
        public string GetFreeWriteWordUseDataPath(string word, int lesson)
        {
            return $"lesson{lesson:D3}.seg/textasset/{word}_笔画数据.txt";
        }
        #endregion
        #region 
        public async UniTask<string> GetWordVideoPathAsync(string word)
        {
            WordPaperItem wordPaperItem = ReadingManager.instance.ReadingGetWordData(word);
            string assetbundleName =  $"lesson{wordPaperItem.Lesson:D3}.seg.视频演示";
            // The file name is not padded: lesson 7 and word X give "7_X_1" in bundle
            // "lesson007.seg.视频演示".
            string fileName = $"{wordPaperItem.Lesson}_{word}_1";
            var getPathResult = AppCore.Res.GetSegResPathAsync(fileName, assetbundleName);
            await getPathResult;
            var path = getPathResult.Result;
            // Keeps the path starting at "Assets/"; when "/Assets/" is absent, IndexOf gives -1
            // and the whole path is kept.
            string videoPath = path.Substring(path.IndexOf("/Assets/") + 1);
            return videoPath;
        }

        public async Task<bool> LoadWordVideo(RenderHeads.Media.AVProVideo.MediaPlayer mediaPlayer, string word, Action failCallback)
        {
            var videoPath = (await GetWordVideoPathAsync(word));
            // failCallback runs only when loading fails; the returned bool carries the same
            // result.
            return await mediaPlayer.LoadVideoAsync(videoPath, 0, (success) =>
            {
                if(success == false)
                {
                    failCallback?.Invoke();
                }
            });
        }
        #endregion
        #endregion
    }
}
