/*
 * Loads avatar sprites and sprite-character assets (an animator override controller, action sounds
 * and name or description voices), word video paths, free-writing stroke data and stroke-hint
 * audio. Loads go through AppCore.Res or a resource manager passed in by the caller. Several
 * methods first await LoadSegmentCatalog for a segment or named catalog, so the asset request
 * starts only once that call has finished. Every load passes the shared Token, and avatar sprites
 * are kept across calls in _headSpriteDic.
 */
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Data;
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter
{
    public partial class ResourceUtilityProxy : BaseProxy
    {
       //加载头像
       public async UniTask<Sprite> LoadHead(string avatar)
       {
           // Cached sprites are returned at once, so each avatar key is loaded at most once while
           // its load succeeds.
           if (_headSpriteDic.ContainsKey(avatar))
           {
               return _headSpriteDic[avatar];
           }
           
           // Default avatars come from a local path, and any other value is fetched from the
           // server by the avatar string itself.
           if (IsDefaultAvatar(avatar))
           {
               var path =GetDefaultAvatarPath(avatar);
               var value = await LoadDefaultSprite(path);
               if (value != null)
               {
                   // Only non-null results are cached, so a failed load returns null here and is
                   // tried again on the next call.
                   _headSpriteDic[avatar] = value;
                   return value;
               }
           }
           else
           {
               var value = await LoadServerSprite(avatar, Token);
               if (value != null)
               {
                   _headSpriteDic[avatar] = value;
                   return value;
               }
           }

           return null;
       }

       /// <summary>
       /// 获取精灵动画控制器
       /// </summary>
       /// <returns></returns>
       public async UniTask<AnimatorOverrideController> GetSpriteAnimatorController(string spriteId)
       {
           // The shared default controller is the base, and the per-sprite idle and greeting clips
           // are swapped into it below.
           var overrideAnimator =
               await AppCore.Res.LoadAsync<RuntimeAnimatorController>("_com/animator/sprite_default.controller", Token);
           var overrideController = new AnimatorOverrideController(overrideAnimator?.Result);
           var idleRes = await AppCore.Res.LoadAsync<AnimationClip>(GetSpriteIdlePath(spriteId), Token);
           // The indexer keys are the names of the clips in the base controller, so these strings
           // must match those clip names or the override has no effect.
           if (idleRes.IsLoaded) overrideController["小嘀嗒_待机"] = idleRes.Result as AnimationClip;
           var greetRes =await AppCore.Res.LoadAsync<AnimationClip>(
                   GetSpriteAnimationClipPath(spriteId, SpriteAnimationType.家园_打招呼), Token);
           if (greetRes is { IsLoaded: true }) overrideController["小嘀嗒_打招呼"] = greetRes.Result as AnimationClip;
           return overrideController;
       }

       public async UniTask<AudioClip> LoadSpriteAnimationSoundAudioClip(string spriteId, SpriteAnimationType animationType, IResourceManager resManager = null)
       {
           // When no manager is given, the load falls back to AppCore.Res; the same pattern is
           // used by the loaders below.
           var clip = await (resManager == null ? AppCore.Res : resManager).LoadAsync<AudioClip>(GetSpriteAnimationSoundAudioClipPath(spriteId, animationType), Token);
           return clip?.Result;
       }

       public async UniTask<AudioClip> GetSpriteNameVoice(string spriteId, IResourceManager resManager = null)
       {
           await _assetUtilityProxy.LoadSegmentCatalog(_segmentProxy.GetSpriteSegmentCatalogName(spriteId), ProjectID.WordAsset);
           var clip = await (resManager == null ? AppCore.Res : resManager).LoadAsync<AudioClip>(GetSpriteNameVoiceAudioClipPath(spriteId), Token);
           return clip?.Result;
       }

       public async UniTask<AudioClip> GetSpriteDescribeAudioClip(string spriteId, IResourceManager resManager = null)
       {
           await _assetUtilityProxy.LoadSegmentCatalog(_segmentProxy.GetSpriteSegmentCatalogName(spriteId), ProjectID.WordAsset);
           var clip = await (resManager == null ? AppCore.Res : resManager).LoadAsync<AudioClip>(GetSpriteDescribeVoiceAudioClipPath(spriteId), Token);
           return clip?.Result;
       }
       
       public async UniTask<string> GetWordVideoPath(string word)
       {
           // The word's lesson from the table data picks both the segment catalog to load and the
           // video path returned by the overload.
           var data = _tableDataProxy.GetWordData(word);
           await _assetUtilityProxy.LoadSegmentCatalog(_segmentProxy.GetLessonSegmentCatalogName(data.Lesson), ProjectID.WordAsset);
           return GetWordVideoPath(word, data.Lesson);
       }

       public async UniTask<FreeWriteWordData> GetFreeWriteWordData(string word, IResourceManager resManager = null)
       {
           await _assetUtilityProxy.LoadSegmentCatalog("connectingcoursesstroke", ProjectID.Main);
           var textAsset = await (resManager == null ? AppCore.Res : resManager).LoadAsync<TextAsset>(GetCcourseFreeWriteWordUseDataPath(word), Token);
           if (textAsset != null && textAsset.Result != null)
           {
               var data = new FreeWriteWordData();
               // The JSON must hold a WordStrokeDatas array of stroke objects. For example, two
               // strokes whose first has three offsets give wordStrokeDatas of length 2, and the
               // first entry's pointOffsetDistance has length 3.
               var dataObject = Babybus.Uno.BBJson.Deserialize(textAsset.Result.text).AsDictionary()["WordStrokeDatas"]
                   .AsArray();
               data.wordStrokeDatas = new FreeWriteWordData.WordStrokeData[dataObject.Length];
               for (int i = 0; i < dataObject.Length; i++)
               {
                   var stroke = dataObject[i].AsDictionary();
                   var point = stroke["pointOffsetDistance"].AsArray();
                   var isIgnoreLastPoint = stroke["isIgnoreLastPoint"].AsBool();
                   var maxRate = stroke["maxRate"].AsFloat();
                   var minRate = stroke["minRate"].AsFloat();
                   data.wordStrokeDatas[i] = new FreeWriteWordData.WordStrokeData();
                   data.wordStrokeDatas[i].pointOffsetDistance = new float[point.Length];
                   // Offsets are copied element by element into a new float array, in the same
                   // order as in the JSON.
                   for (int j = 0; j < point.Length; j++)
                   {
                       data.wordStrokeDatas[i].pointOffsetDistance[j] = point[j].AsFloat();
                   }

                   data.wordStrokeDatas[i].isIgnoreLastPoint = isIgnoreLastPoint;
                   data.wordStrokeDatas[i].maxRate = maxRate;
                   data.wordStrokeDatas[i].minRate = minRate;
               }

               return data;
           }

           // A null asset or a null result gives null, not empty data.
           return null;
       }
       
       // 获取笔顺提示的音频
       public async UniTask<AudioClip> GetStrokeHintAudio(string word, int strokeIndex)
       {
           var strokes = GetCWordStrokes(word);
           // An index must be below the stroke count. With 3 strokes, index 3 logs an error and
           // returns null.
           if (strokes.Length <= strokeIndex)
           {
               //这里表示服务器数据错误，请打印错误日志
               XPI.Log.Error($"======{word}笔画数：{strokes.Length}，获取笔画数为{strokeIndex}");
               return null;
           }

           // The stroke entry is inserted into a fixed voice folder path with an .ogg extension.
           var clip = await AppCore.Res.LoadAsync<AudioClip>("_com/audio/voice/" + strokes[strokeIndex] + ".ogg", Token);
           if (clip.IsLoaded)
           {
               return clip.Result;
           }

           return null;
       }
       
       public async UniTask<AudioClip> GetCcourseWordAudio(string word, IResourceManager resManager = null)
       {
           await _assetUtilityProxy.LoadSegmentCatalog("connectingcoursesstroke", ProjectID.Main);
           var clip = await (resManager == null ? AppCore.Res : resManager).LoadAsync<AudioClip>(GetCcourseWordAudioPath(word), Token);
           // A load that did not finish gives null rather than a partial result.
           if (clip.IsLoaded)
           {
               return clip.Result;
           }

           return null;
       }
    }
}
