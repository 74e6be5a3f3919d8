/*
 * Loads a word's assets: sentence and term voice clips, stroke point data, videos played through
 * an AVPro MediaPlayer, and writing prefabs. Each method looks up the word's table row for its
 * lesson. It then awaits the segment catalog for that lesson under ProjectID.WordAsset, and only
 * then requests the asset at a path built from the lesson and the word, sentence or term. Loads
 * use the caller's resource manager when one is given, otherwise AppCore.Res.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using DecalPainting;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Data;
using Hotfix.ChineseCharacter.Table;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter {

    public partial class ResourceUtilityProxy : BaseProxy
    {
        /// <summary>
        /// 加载单个词语音频
        /// </summary>
        /// <param name="word">加载的词语</param>
        /// <param name="sentence">音频类型</param>
        public async UniTask<AudioClip> LoadWordVoiceClipAsync(string word, string sentence, IResourceManager resManager = null)
        {
            var wordData = this._tableDataProxy.GetWordData(word);
            // The catalog's boolean result is ignored here, so the clip request runs whether or
            // not the catalog loaded.
            await this._assetUtilityProxy.LoadSegmentCatalog(this._segmentProxy.GetLessonSegmentCatalogName(wordData.Lesson), ProjectID.WordAsset);
            // This overload passes the proxy's own Token to the load, not a caller token.
            var clip = await (resManager ?? AppCore.Res).LoadAsync<AudioClip>(GetWordSentenceAudioPath(sentence, wordData.Lesson), this.Token);
            // An unloaded handle yields null rather than throwing.
            return clip.IsLoaded ? clip.Result : null;
        }
        /// <summary>
        /// This overload passes the caller's token to both the catalog load and the clip load, so
        /// one cancellation stops either step.
        /// </summary>
        public async UniTask<AudioClip> LoadWordVoiceClipAsync(string word, string sentence, CancellationToken token, IResourceManager resManager = null)
        {
            var wordData = this._tableDataProxy.GetWordData(word);
            await this._assetUtilityProxy.LoadSegmentCatalog(this._segmentProxy.GetLessonSegmentCatalogName(wordData.Lesson), ProjectID.WordAsset, token);
            var clip = await (resManager ?? AppCore.Res).LoadAsync<AudioClip>(GetWordSentenceAudioPath(sentence, wordData.Lesson), token);
            return clip.IsLoaded ? clip.Result : null;
        }
        /// <summary>
        /// 加载词语笔顺数据
        /// </summary>
        /// <param name="word">加载的词语</param>
        public async UniTask<WordStroke> LoadWordStrokeAsync(string word, IResourceManager resManager=null)
        {
            var wordData = this._tableDataProxy.GetWordData(word);
            await this._assetUtilityProxy.LoadSegmentCatalog(this._segmentProxy.GetLessonSegmentCatalogName(wordData.Lesson), ProjectID.WordAsset);
            var textAssetRes = await (resManager ?? AppCore.Res).LoadAsync<TextAsset>(GetWordStrokeDataPath(word, wordData.Lesson), this.Token);
            // Returns null when either the load handle or its TextAsset is missing.
            if (textAssetRes != null && textAssetRes.Result != null)
            {
                WordStroke _stroke = new WordStroke();
                // The expected JSON is an object whose "Strokes" array holds objects with a
                // "Points" array of x/y/z objects. For example,
                // {"Strokes":[{"Points":[{"x":1,"y":2,"z":0}]}]} gives one stroke holding the
                // single point (1,2,0).
                var strokesArray = Babybus.Uno.BBJson.Deserialize(textAssetRes.Result.text).AsDictionary()["Strokes"].AsArray();
                _stroke.strokes = new WordStroke.Stroke[strokesArray.Length];
                for (var i=0;i<strokesArray.Length;i++)
                {
                    var strokePoints = strokesArray[i].AsDictionary()["Points"].AsArray();
                    _stroke.strokes[i] = new WordStroke.Stroke();
                    _stroke.strokes[i].points = new Vector3[strokePoints.Length];
                    // Each stroke's points array is sized from its JSON array, so the two lengths
                    // always match.
                    for (var j = 0; j < _stroke.strokes[i].points.Length; j++)
                    {
                        var point = strokePoints[j].AsDictionary();
                        // Vector3 is a struct, but indexing the array element writes its fields in
                        // place, so no copy needs storing back.
                        _stroke.strokes[i].points[j].x = point["x"].AsFloat();
                        _stroke.strokes[i].points[j].y = point["y"].AsFloat();
                        _stroke.strokes[i].points[j].z = point["z"].AsFloat();
                    }
                }
                return _stroke;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 加载单个词音频
        /// </summary>
        /// <param name="word">加载的词语</param>
        /// <param name="term">卡证点</param>
        public async UniTask<AudioClip> LoadWordTermVoiceAsync(string word, string term,IResourceManager resManager = null)
        {
            var wordData = this._tableDataProxy.GetWordData(word);
            await this._assetUtilityProxy.LoadSegmentCatalog(this._segmentProxy.GetLessonSegmentCatalogName(wordData.Lesson), ProjectID.WordAsset);
            // The term is combined with the lesson to form the audio path; the word itself only
            // selects the lesson.
            var clip = await (resManager ?? AppCore.Res).LoadAsync<AudioClip>(GetWordTermAudioPath(term, wordData.Lesson), this.Token);
            return clip.IsLoaded ? clip.Result : null;
        }

        /// <summary>
        /// 加载自己的视频
        /// </summary>
        /// <param name="word">加载的词语</param>
        /// <param name="mediaPlayer">播放器</param>
        /// <param name="failCallback">加载失败回调</param>
        public async Task<bool> LoadSelfWordVideoAsync(string word, MediaPlayer mediaPlayer, Action failCallback = null)
        {
            // Declares the video as transparent with left-right alpha packing, used when the media
            // carries no hints of its own.
            mediaPlayer.FallbackMediaHints = new MediaHints { transparency = TransparencyMode.Transparent, alphaPacking = AlphaPacking.LeftRight };
            var data = this._tableDataProxy.GetWordData(word);
            var catalogOk = await this._assetUtilityProxy.LoadSegmentCatalog(this._segmentProxy.GetLessonSegmentCatalogName(data.Lesson), ProjectID.WordAsset);
            // Returns false without invoking failCallback when the catalog fails or the player is
            // missing or inactive; the callback covers only open failures.
            if (!catalogOk || mediaPlayer == null || !mediaPlayer.isActiveAndEnabled) return false;
            // Opens synchronously and returns a success flag, unlike LoadWordVideoAsync, which
            // awaits the open.
            var openOk = AppCore.OpenMedia(mediaPlayer, GetWordVideoPath(word, data.Lesson));
            // Auto start and auto open are cleared after the open attempt, whether it succeeded or
            // not.
            mediaPlayer.AutoStart = false;
            mediaPlayer.AutoOpen = false;
            if (!openOk)
            {
                failCallback?.Invoke();
            }

            return openOk;
        }

        /// <summary>
        /// 加载词语视频
        /// </summary>
        /// <param name="word">加载的词语</param>
        /// <param name="mediaPlayer">播放器</param>
        public async Task LoadWordVideoAsync(string word,MediaPlayer mediaPlayer)
        {
            mediaPlayer.FallbackMediaHints = new MediaHints { transparency = TransparencyMode.Transparent, alphaPacking = AlphaPacking.LeftRight };
            var data = this._tableDataProxy.GetWordData(word);
            await this._assetUtilityProxy.LoadSegmentCatalog(this._segmentProxy.GetLessonSegmentCatalogName(data.Lesson), ProjectID.WordAsset);
            // Returns silently, with no result or callback, when the player is gone or disabled
            // after the catalog await.
            if (mediaPlayer == null || !mediaPlayer.isActiveAndEnabled) return;
            // The open is cancelled through the proxy's Token.
            await AppCore.OpenMediaAsync(mediaPlayer, GetWordVideoPath(word, data.Lesson), this.Token);
            mediaPlayer.AutoStart = false;
            mediaPlayer.AutoOpen = false;
        }

        /// <summary>
        /// 加载书写预制体
        /// </summary>
        /// <param name="word">加载的词语</param>
        public async UniTask<GameObject> LoadWordPrefabAsync(string word, IResourceManager resManager = null)
        {
            var data = this._tableDataProxy.GetWordData(word);
            await this._assetUtilityProxy.LoadSegmentCatalog(this._segmentProxy.GetLessonSegmentCatalogName(data.Lesson), ProjectID.WordAsset);
            var prefbRes = await (resManager ?? AppCore.Res).LoadAsync<GameObject>(GetWritingWordPrefabPath(word, data.Lesson), this.Token);
            // The null-conditional yields null when the load handle itself is null.
            return prefbRes?.Result;
        }
    }
}
