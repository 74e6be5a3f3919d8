/*
 * Tracks which loaded asset paths belong to which study word, so that assets of words no longer
 * shown can be unloaded in batches. Each tracked loader looks up the word's lesson in the
 * WordLibrary table and records the asset path under the word in _usingAssets. It then hands the
 * actual load to ResourceUtilityProxy, using this proxy's own resource manager. OnRefreshWord
 * parks the previous word's paths in _clearAssets and pulls the new word's paths back, so a word
 * revisited before a purge keeps its list. Clear unloads every parked path and can also unload the
 * segment catalogs of lessons that no in-use word needs. OnRegistered must run before the other
 * members, because it creates both dictionaries and both managers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Data;
using Hotfix.Table;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.StudyWindow
{
    public class StudyWindowProxy : BaseProxy
    {
        /// <summary>
        /// Passed to the base constructor as this proxy's name.
        /// </summary>
        public const string NAME = "StudyWindowProxy";
        private ResourceUtilityProxy _resourceUtility;
        /// <summary>
        /// Created in OnRegistered and passed to every tracked load. Clear unloads the recorded
        /// paths through this same manager.
        /// </summary>
        private Res.IResourceManager _res;
        /// <summary>
        /// Maps each word currently shown to the asset paths loaded for it. The lists hold no
        /// duplicate paths because every add checks Contains first.
        /// </summary>
        private Dictionary<string, List<string>> _usingAssets;
        /// <summary>
        /// Maps each word that has left view to its parked paths, which wait here for Clear.
        /// OnRefreshWord purges once more than 10 words are parked.
        /// </summary>
        private Dictionary<string, List<string>> _clearAssets;

        public StudyWindowProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            _res = Res.GetManager("StudyWindowResLoad", true, AppCore.SubAppID);
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _usingAssets = new Dictionary<string, List<string>>();
            _clearAssets = new Dictionary<string, List<string>>();
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// Returns true for one word in every channel, and for a second word only when the channel
        /// is C022. A null word throws, because Equals is called on it.
        /// </summary>
        public bool CheckBlockVideo(string word)
        {
            if (word.Equals("梁"))
            {
                return true;
            }
            if (Sys.Info.Channel == "C022" && word.Equals("白"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Parks oriWord's assets before moving word's back to in-use, so refreshing to the same
        /// word (word == oriWord) ends with its list in use, not parked in _clearAssets.
        /// </summary>
        public void OnRefreshWord(string word, string oriWord)
        {
            UsingAssetsToClearAssets(oriWord);
            ClearAssetsToUsingAssets(word);
            // The purge runs after the swap, so the current word's paths are already back in
            // _usingAssets and survive it. With 11 parked words the count exceeds 10, and
            // Clear(false) unloads all of them without touching catalogs.
            if (_clearAssets.Count > 10)
            {
                Clear(false);
            }
            // Gives the current word an entry even before anything is loaded for it, so
            // Clear(true) counts its lesson as in use.
            if (!_usingAssets.ContainsKey(word))
            {
                _usingAssets.Add(word, new List<string>());
            }
        }

        /// <summary>
        /// If the word already has an in-use list, its parked paths are merged in, skipping any
        /// already present. Otherwise the parked list object itself becomes the in-use list. An
        /// empty word, or one with nothing parked, does nothing.
        /// </summary>
        private void ClearAssetsToUsingAssets(string word)
        {
            if (string.IsNullOrEmpty(word))
            {
                return;
            }
            if (!_clearAssets.ContainsKey(word))
            {
                return;
            }
            var list = _clearAssets[word];
            _clearAssets.Remove(word);
            if (_usingAssets.ContainsKey(word))
            {
                for (var i = 0; i < list.Count; i++)
                {
                    if (!_usingAssets[word].Contains(list[i]))
                    {
                        _usingAssets[word].Add(list[i]);
                    }
                }
            }
            else
            {
                _usingAssets.Add(word, list);
            }
        }

        /// <summary>
        /// Mirror of ClearAssetsToUsingAssets: it removes the word's in-use list and either merges
        /// it into the word's parked list or makes it that list.
        /// </summary>
        private void UsingAssetsToClearAssets(string word)
        {
            if (string.IsNullOrEmpty(word))
            {
                return;
            }
            if (!_usingAssets.ContainsKey(word))
            {
                return;
            }
            var list = _usingAssets[word];
            _usingAssets.Remove(word);
            if (_clearAssets.ContainsKey(word))
            {
                for (var i = 0; i < list.Count; i++)
                {
                    if (!_clearAssets[word].Contains(list[i]))
                    {
                        _clearAssets[word].Add(list[i]);
                    }
                }
            }
            else
            {
                _clearAssets.Add(word, list);
            }
        }

        public void Clear(bool isRemoveCatalog)
        {
            // The engine's unused-asset sweep runs on every call, even when nothing is parked.
            Resources.UnloadUnusedAssets();
            if (_clearAssets.Count == 0)
            {
                return;
            }
            // A lesson's segment catalog is unloaded only when no in-use word belongs to that
            // lesson. Example: one in-use word in lesson 3 and parked words in lessons 3 and 5
            // unload only lesson 5's catalog, but every parked path is still unloaded.
            if (isRemoveCatalog)
            {
                var usingLessonList = new List<int>();
                foreach (var kv in _usingAssets)
                {
                    // Each in-use word must resolve in the WordLibrary table, because its Lesson
                    // is read with no check.
                    var data = Finder.Get<Table.WordLibrary>(kv.Key);
                    if (!usingLessonList.Contains(data.Lesson))
                    {
                        usingLessonList.Add(data.Lesson);
                    }
                }

                var assetUtility = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
                var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
                foreach (var kv in _clearAssets)
                {
                    var data = Finder.Get<Table.WordLibrary>(kv.Key);
                    if (!usingLessonList.Contains(data.Lesson))
                    {
                        assetUtility.UnloadSegmentCatalog(segmentProxy.GetLessonSegmentCatalogName(data.Lesson));
                    }
                    for (var i = 0; i < kv.Value.Count; i++)
                    {
                        _res.Unload(kv.Value[i]);
                    }
                }
            }
            else
            {
                foreach (var kv in _clearAssets)
                {
                    for (var i = 0; i < kv.Value.Count; i++)
                    {
                        _res.Unload(kv.Value[i]);
                    }
                }
            }
            // The parked lists are dropped only after their paths are unloaded; the in-use lists
            // are left as they are.
            _clearAssets.Clear();
        }

        /// <summary>
        /// Records a path under a word and creates the word's list on first use. An empty word or
        /// an empty path is ignored, and a path already listed is not added again.
        /// </summary>
        private void UsingAssetsAdd(string word, string path)
        {
            if (string.IsNullOrEmpty(word))
            {
                return;
            }
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            if (_usingAssets.ContainsKey(word))
            {
                if (!_usingAssets[word].Contains(path))
                {
                    _usingAssets[word].Add(path);
                }
            }
            else
            {
                _usingAssets.Add(word, new List<string>{path});
            }
        }
        
        /// <summary>
        /// Every tracked loader records the path before awaiting the load, so the path stays
        /// tracked even if the load fails or is cancelled.
        /// </summary>
        public async UniTask<AudioClip> LoadWordAudio(string word)
        {
            Table.WordLibrary data = Finder.Get<Table.WordLibrary>(word);
            UsingAssetsAdd(word, _resourceUtility.GetWordAudioPath(word, data.Lesson));
            return await _resourceUtility.LoadWordAudio(word, _res);
        }

        public async UniTask<AudioClip> LoadWordTermAudio(string word, string term)
        {
            Table.WordLibrary data = Finder.Get<Table.WordLibrary>(word);
            UsingAssetsAdd(word, _resourceUtility.GetWordTermAudioPath(term, data.Lesson));
            return await _resourceUtility.LoadWordTermAudio(word, term, _res);
        }

        public async UniTask<AudioClip> LoadWordCombineTermAudio(string word, string term)
        {
            Table.WordLibrary data = Finder.Get<Table.WordLibrary>(word);
            UsingAssetsAdd(word, _resourceUtility.GetWordCombineTermAudioPath(word, term, data.Lesson));
            return await _resourceUtility.LoadWordCombineTermAudio(word, term, _res);
        }

        public async UniTask<AudioClip> LoadWordSentenceAudio(string word, string sentence)
        {
            Table.WordLibrary data = Finder.Get<Table.WordLibrary>(word);
            UsingAssetsAdd(word, _resourceUtility.GetWordSentenceAudioPath(sentence, data.Lesson));
            return await _resourceUtility.LoadWordSentenceAudio(word, sentence, _res);
        }

        public async UniTask<AudioClip> LoadWordDescriptionAudio(string word)
        {
            Table.WordLibrary data = Finder.Get<Table.WordLibrary>(word);
            UsingAssetsAdd(word, _resourceUtility.GetWordDescriptionAudioPath(word, data.Lesson));
            return await _resourceUtility.LoadWordDescriptionAudio(word, _res);
        }
        
        /// <summary>
        /// Records the video path, gets the path from the utility, and maps it through the resource
        /// manager to a static asset path. Nothing is loaded here.
        /// </summary>
        public async UniTask<string> GetWordVideoPathAsync(string word)
        {
            Table.WordLibrary data = Finder.Get<Table.WordLibrary>(word);
            UsingAssetsAdd(word, _resourceUtility.GetWordVideoPath(word, data.Lesson));
            var path = await _resourceUtility.GetWordVideoPathAsync(word);
            return _res.GetStaticAssetPath(path);
        }
        
        public async UniTask<bool> LoadWordVideo(MediaPlayer mediaPlayer, string word)
        {
            Table.WordLibrary data = Finder.Get<Table.WordLibrary>(word);
            UsingAssetsAdd(word, _resourceUtility.GetWordVideoPath(word, data.Lesson));
            // On failure, the callback logs a warning and sends appcmd_res_load_fail with the
            // lesson's segment catalog name and true.
            return await _resourceUtility.LoadWordVideo(mediaPlayer, word, () => {
                Log.Info("加载视频失败", Color.yellow);
                string segmentName = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy").GetLessonSegmentCatalogName(data.Lesson);
                AppCore.Facade.SendNotification("appcmd_res_load_fail", segmentName, true);
            });
        }
        
        /// <summary>
        /// Passes null instead of _res and records no path, so Clear has nothing to unload for this
        /// texture. SuppressCancellationThrow turns cancellation into a tuple whose first element
        /// marks the cancel and whose texture is default, so the method returns null instead of
        /// throwing.
        /// </summary>
        public async UniTask<Texture2D> LoadWordTexture(string word)
        {
            (bool isSuccess, Texture2D t) result = await _resourceUtility.LoadWordHintTexture(word, null).SuppressCancellationThrow();
            return result.t;
        }

        public async UniTask<Texture2D> LoadWordHintTexture(string word)
        {
            Table.WordLibrary data = Finder.Get<Table.WordLibrary>(word);
            UsingAssetsAdd(word, _resourceUtility.GetWordHintTexturePath(word, data.Lesson));
            return await _resourceUtility.LoadWordHintTexture(word, _res);
        }

        public async UniTask<GameObject> LoadWritingWordPrefab(string word)
        {
            Table.WordLibrary data = Finder.Get<Table.WordLibrary>(word);
            UsingAssetsAdd(word, _resourceUtility.GetWritingWordPrefabPath(word, data.Lesson));
            return await _resourceUtility.LoadWritingWordPrefab(word, _res);
        }

        public async UniTask<WordStroke> LoadWordStrokeData(string word)
        {
            Table.WordLibrary data = Finder.Get<Table.WordLibrary>(word);
            UsingAssetsAdd(word, _resourceUtility.GetWordStrokeDataPath(word, data.Lesson));
            return await _resourceUtility.LoadWordStrokeData(word, _res);
        }
    }
}
