/*
 * Loads the audio, sprites, prefabs and stroke data used by the Chinese character feature. Remote
 * audio comes straight from UnityWebRequest, with its decoder picked from the URL's extension.
 * Remote images go through the EvoCaching disk cache and are decoded into a Sprite. Bundled assets
 * are loaded through AppCore.Res or a caller-supplied IResourceManager, after a segment catalog
 * has been loaded through _assetUtilityProxy. Stroke JSON is parsed with BBJson into WordStroke or
 * FreeWriteWordData objects.
 */
using Babybus.Evo.Caching;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Data;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using static XPI.Res;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter
{
    public partial class ResourceUtilityProxy : BaseProxy
    {
        public static async UniTask<AudioClip> LoadHostAudioClip(string url, bool streaming = false)
        {
            // A null or empty URL returns null without sending any request.
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            XPI.Log.Info("加载音频: " + url);

            string uri = url;
            // The query is stripped only to find the extension, and the request below still uses
            // the full url. For example, "a.WAV?v=2" gives uri "a.WAV", which is decoded as WAV.
            if (url.Contains("?"))
            {
                // 去掉查询参数
                string[] strArray = url.Split('?');
                if(strArray!=null && strArray .Length >0)
                {
                    uri = strArray[0];
                }
            }
            
            // Anything not ending in .wav or .ogg (case-insensitive) is decoded as MPEG.
            var audioType = AudioType.MPEG;
            if (uri.EndsWith(".wav", System.StringComparison.OrdinalIgnoreCase))
            {
                audioType = AudioType.WAV;
            }
            else if (uri.EndsWith(".ogg", System.StringComparison.OrdinalIgnoreCase))
            {
                audioType = AudioType.OGGVORBIS;
            }

            // The using declaration disposes the request when the method returns, after the clip
            // has been read from it.
            using var request = UnityEngine.Networking.UnityWebRequestMultimedia.GetAudioClip(url, audioType);
            request.timeout = 5; //5s超时
            if (streaming)
            {
                // Streaming is switched on only when the handler really is a
                // DownloadHandlerAudioClip; otherwise the flag is silently ignored.
                var handler = request.downloadHandler as UnityEngine.Networking.DownloadHandlerAudioClip;
                if (handler != null)
                {
                    handler.streamAudio = true;
                }
            }

            await request.SendWebRequest();
            // Only connection errors return here. Other results go on to GetContent, and any
            // exception it throws is logged and turned into null.
            if (request.result == UnityEngine.Networking.UnityWebRequest.Result.ConnectionError)
            {
                XPI.Log.Error(request.error);
                return null;
            }

            AudioClip audio;
            try
            {
                audio = UnityEngine.Networking.DownloadHandlerAudioClip.GetContent(request);
            }
            catch (System.Exception e)
            {
                XPI.Log.Error("无效的语音地址: " + url + "\n" + e .Message );
                return null;
            }

            return audio;
        }

        public async UniTask<Sprite> LoadHanziToolIcon(string toolId)
        {
            // The "homelandtool" catalog is loaded before the sprite. Its result is only logged,
            // and the sprite load runs either way.
            var isLoadDown = await _assetUtilityProxy.LoadSegmentCatalog("homelandtool", ProjectID.Main);
            XPI.Log.Warning($"=加载家园子包：{isLoadDown}=====");
            // The ?. returns null when the loader returns no handle.
            var res = await AppCore.Res.LoadAsync<Sprite>(GetToolUiPath(toolId), Token);
            return res?.Result;
        }

        public async UniTask<Sprite> LoadSprite(string path)
        {
            var res = await AppCore.Res.LoadAsync<Sprite>(path, Token);
            // The sprite is returned only when the handle reports it is loaded; otherwise the
            // result is null.
            if (res != null && res.IsLoaded)
            {
                return res.Result;
            }
            return null;
        }
        
        
        public static async UniTask<Sprite> LoadUrl(string path, System.Threading.CancellationToken token)
        {
            // Without free disk space the method returns null before touching the cache.
            if (!Info.HasFreeDiskSpace)
            {
                return null;
            }
            var cacheItem = EvoCaching.GetCacheFile(path);
            // Files already cached skip the download. A cancelled download is logged at info
            // level, and any other failure at error level; both return null.
            if (!cacheItem.IsCached)
            {
                var operation = cacheItem.StartCache();
                await operation;

                if (operation.Exception is System.Threading.Tasks.TaskCanceledException ||
                    operation.Exception is System.OperationCanceledException)
                {
                    XPI.Log.Info(operation.Exception);
                    return null;
                }
                else if (operation.Exception != null)
                {
                    XPI.Log.Error(operation.Exception.Message);
                    return null;
                }
            }

            // The token is applied to reading the cached bytes.
            var data = await cacheItem.ReadAllBytes(false, token);
            // The 256x256 size is only initial; LoadImage resizes the texture to the decoded
            // image. Clamp keeps edge pixels from wrapping.
            var texture2d = new Texture2D(256, 256);
            texture2d.LoadImage(data);
            texture2d.wrapMode = TextureWrapMode.Clamp;
            
            // The sprite covers the whole texture, with its pivot at the centre.
            return Sprite.Create(texture2d, new Rect(0.0f, 0.0f, texture2d.width, texture2d.height), new Vector2(0.5f, 0.5f));
        }

        public async UniTask<AudioClip> LoadAudioClip()
        {
            // Loads the fixed ProjectRes.PLV_CLIP asset with this proxy's Token.
            var res = await AppCore.Res.LoadAsync<AudioClip>( ProjectRes.PLV_CLIP, Token);
            return res.Result;
        }
        
        public async UniTask<GameObject> LoadCourseWordPrefabAsset(string word,IResourceManager resManager = null)
        {
            // The "connectingcoursesstroke" catalog must be loaded before the prefab path
            // resolves. A null resManager falls back to AppCore.Res.
            var b =await this._assetUtilityProxy.LoadSegmentCatalog("connectingcoursesstroke",ProjectID.Main);
            var rs = await (resManager == null ? AppCore.Res : resManager).LoadAsync<GameObject>(GetCcourseWordPrefabPath(word), Token, ReleasePolicy.Auto);
                return rs?.Result;
        }
        
        public async UniTask<WordStroke> LoadCourseWordStrokeDataAsset(string word,IResourceManager resManager = null)
        {
            var b =await this._assetUtilityProxy.LoadSegmentCatalog("connectingcoursesstroke",ProjectID.Main);
            // Uses the same catalog and resource manager fallback as the prefab loader, but loads
            // the stroke JSON as a TextAsset.
            var rs = await (resManager == null ? AppCore.Res : resManager).LoadAsync<TextAsset>(GetCcourseWordStrokeDataPath(word), Token, ReleasePolicy.Auto);
            if(rs != null && rs.Result !=null)
            {
                WordStroke wordStroke = new WordStroke();
                // Expected shape: {"Strokes":[{"Points":[{"x":..,"y":..,"z":..}]}]}. Strokes and
                // points keep their JSON order, one Vector3 per point.
                var jsonObj =BBJson .Deserialize(rs.Result.text).AsDictionary();
                var strokeArray = jsonObj["Strokes"].AsArray();
                wordStroke.strokes = new WordStroke.Stroke[strokeArray .Length];
                for (int i = 0; i < strokeArray.Length; i++)
                {
                    var strokeData = strokeArray[i].AsDictionary ();
                    var pointArray = strokeData["Points"].AsArray();
                    wordStroke.strokes[i] = new WordStroke.Stroke();
                    wordStroke.strokes[i].points = new Vector3[pointArray.Length];
                    // The bound equals pointArray.Length, because the array was sized from it just
                    // above.
                    for (int j = 0; j < wordStroke.strokes[i].points .Length ; j++)
                    {
                        var point = pointArray[j].AsDictionary();
                        wordStroke.strokes[i].points[j].x = point["x"].AsFloat();
                        wordStroke.strokes[i].points[j].y = point["y"].AsFloat();
                        wordStroke.strokes[i].points[j].z = point["z"].AsFloat();
                    }
                    
                    
                }

                return wordStroke;
            }

            
            // Returns null when the handle or its TextAsset is missing.
            return null;
        }
        
        
        public async UniTask <FreeWriteWordData> LoadFreeWriteWordDataDataAsset(string word,IResourceManager resManager = null)
        {
            // The word's table row supplies the Lesson, which selects both the WordAsset catalog
            // name and the data file path.
            WordLibrary wordData = this._tableDataProxy.GetWordData(word);

            var b =await this._assetUtilityProxy.LoadSegmentCatalog(this._segmentProxy.GetLessonSegmentCatalogName(wordData.Lesson),ProjectID.WordAsset);
            var rs = await (resManager == null ? AppCore.Res : resManager).LoadAsync<TextAsset>(GetFreeWriteWordUseDataPath(word,wordData.Lesson), Token, ReleasePolicy.Auto);
            if(rs != null && rs.Result !=null)
            {
                var data = BBJson .Deserialize(rs.Result.text).AsDictionary();

                // Each entry of WordStrokeDatas is read for its pointOffsetDistance float array,
                // isIgnoreLastPoint, maxRate and minRate, keeping the JSON order.
                var strokeArray = data["WordStrokeDatas"].AsArray();
                FreeWriteWordData wordStroke = new FreeWriteWordData();
                FreeWriteWordData.WordStrokeData[] WordStrokeDatas = new FreeWriteWordData.WordStrokeData[strokeArray.Length];
                for (int i = 0; i < strokeArray.Length; i++)
                {
                    var stroke = strokeArray[i].AsDictionary();

                    var offsetDistances = stroke["pointOffsetDistance"].AsArray();
                    
                    var isIgnoreLastPoint = stroke["isIgnoreLastPoint"].AsBool();
                    var maxRate = stroke["maxRate"].AsFloat ();
                    var minRate = stroke["minRate"].AsFloat ();
                    WordStrokeDatas[i] = new FreeWriteWordData.WordStrokeData();
                    
                    WordStrokeDatas[i].pointOffsetDistance = new float[offsetDistances.Length];
                    for (int j = 0; j < offsetDistances.Length; j++)
                    {
                        WordStrokeDatas[i].pointOffsetDistance[j] = offsetDistances[j].AsFloat();
                    }

                    WordStrokeDatas[i].isIgnoreLastPoint = isIgnoreLastPoint;
                    WordStrokeDatas[i].maxRate = maxRate;
                    WordStrokeDatas[i].minRate = minRate;
                    
                    
                }

                // The filled array is attached only after every stroke has been parsed.
                wordStroke.wordStrokeDatas = WordStrokeDatas;
                
                

                return wordStroke;
            }

            
            return null;
        }
    }
}
