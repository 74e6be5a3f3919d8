/*
 * Loads and caches the assets for one character's puzzle learning step, with every result tied to
 * the proxy's lifetime. Init must run first: it stores the character, its terms and a
 * per-character catalog name used by the prefab, audio and background paths, and it preloads the
 * option background sprites into a cache. Every loader awaits with a cancellation token created on
 * demand from AppCore. Once the proxy is Destroyed, the loaders return null instead of an asset.
 * OnRemoved cancels and disposes that token source so that pending loads stop.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using UnityEngine;
using static XPI.Res;
using Debug = System.Diagnostics.Debug;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class LearnStepPuzzleProxy : BaseProxy
    {
        public new const string NAME = "LearnStepPuzzleProxy";
        
        /// <summary>
        /// 生命周期监听
        /// </summary>
        private System.Threading.CancellationTokenSource _tokenSource;
        /// <summary>
        /// The source is created on the first read, and only while the proxy is still alive.
        /// Reading this property after destruction throws if no source was ever created.
        /// </summary>
        protected System.Threading.CancellationToken Token
        {
            get
            {
                if (!Destroyed && _tokenSource == null)
                    _tokenSource = AppCore.CreateTokenSource(default);
                if (_tokenSource == null)
                    throw new Exception("Mediator已经被销毁，TokenSource为null");
                return _tokenSource.Token;
            }
        }
        /// <summary>
        /// 组合特效地址
        /// </summary>
        public string MergeEffectAddress { get; set; }
        /// <summary>
        /// 词组组合特效地址
        /// </summary>
        public string MergeWordEffectAddress { get; set; }
        
        public LearnStepPuzzleProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
            // The pattern check skips both a null source and one that is already cancelled, so
            // Cancel is not repeated.
            if (_tokenSource is { IsCancellationRequested: false })
                _tokenSource.Cancel();
            _tokenSource?.Dispose();
        }

        #region ui
        
        /// <summary>
        /// Must complete before any other loader is used, because it sets _catalogName, _terms and
        /// the _optionBgDic cache that the loaders read.
        /// </summary>
        public async UniTask Init(string word, string[] terms)
        {
            _word = word;
            _terms = terms;
            // The catalog name is the first character's UTF-16 code as four hex digits,
            // lowercased. For example, 'A' (0x41) becomes "z_0x0041_addition".
            _catalogName = $"z_0x{(int)word[0]:X4}_addition".ToLower();
            var array = (OptionBgType[])Enum.GetValues(typeof(OptionBgType));
            _optionBgDic = new Dictionary<string, Sprite> ();
            foreach (var type in array)
            {
                // Lengths 1 to 3 match the explicit cases of the Get*BgPath helpers. Each length
                // is loaded once as an outline (isOption false) and once as a filled option
                // (isOption true).
                for (var length = 1; length < 4; length++)
                {
                    {
                        const bool isOption = false;
                        // The key is the enum name, then bool.ToString, then the length, for
                        // example "圆形True2". It must match the key built in
                        // LoadPuzzleSentenceOptionBgSprite.
                        var key = $"{type}{isOption}{length}";
                        // A cancelled load yields a null sprite here instead of throwing. That
                        // null is still stored, but the later lookup treats null as a cache miss
                        // and loads again.
                        var (_, sprite) = await LoadPuzzleSentenceOptionBgSprite(type, isOption,length).SuppressCancellationThrow();
                        _optionBgDic.TryAdd(key, sprite);
                    }
                    // Stops preloading as soon as the proxy is destroyed, so the remaining awaits
                    // never start.
                    if (Destroyed) 
                        return;
                    {
                        const bool isOption = true;
                        var key = $"{type}{isOption}{length}";
                        var (_, sprite) = await LoadPuzzleSentenceOptionBgSprite(type, isOption,length).SuppressCancellationThrow();
                        _optionBgDic.TryAdd(key, sprite);
                    }
                    if (Destroyed) 
                        return;
                }
            }
        }

        public SentenceFragment GetSentenceFragment(string sentence)
        {
            return Finder.Get<SentenceFragment>(sentence);
        }
        
        public async UniTask<GameObject> LoadPuzzlePrefab(string name)
        {
            var loadResult = await AppCore.Res.LoadAsync<GameObject>($"{_catalogName}.seg/puzzle/prefab/{name}.prefab", Token);
            // The Destroyed check runs after the await because the proxy can be removed while the
            // load is pending.
            return loadResult is { IsLoaded: true } && !Destroyed ? loadResult.Result : null;
        }
        
        /// <summary>
        /// Returns the instantiated effect inactive under parent, so the caller decides when it
        /// plays. The word variant is chosen when isWordOption is true. Both addresses must be set
        /// before this is called.
        /// </summary>
        public async UniTask<GameObject> LoadMergeEffect(Transform parent, bool isWordOption)
        {
            var address = isWordOption? MergeWordEffectAddress : MergeEffectAddress;
            var loadResult = await AppCore.Res.LoadAsync<GameObject>(address, Token);
            if (loadResult is not { IsLoaded: true } || Destroyed)
                return null;
            var gameObject = Object.Instantiate(loadResult.Result, parent);
            gameObject.SetActive(false);
            return gameObject;
        }
        
        #endregion
        
        #region audio
        
        public async UniTask<AudioClip> LoadPuzzleAudioClip(string name)
        {
            // The character itself and its terms are served by LearnStepProxy's clips. Only other
            // names fall through to the fragment audio in this character's catalog.
            if (name.Equals(_word))
            {
                // SuppressCancellationThrow returns a (cancelled, result) pair. On cancellation
                // the clip is null rather than an exception.
                var (_, audioClip) = await AppCore.Facade.GetProxy<LearnStepProxy>(LearnStepProxy.NAME).GetWordAudioClip(name).SuppressCancellationThrow();
                return audioClip;
            }
            
            // Does a linear scan for an exact match. The first equal term returns, so duplicate
            // terms are harmless.
            for (int i = 0; i < _terms.Length; i++)
            {
                if (!_terms[i].Equals(name)) continue;
                var (_, audioClip) = await AppCore.Facade.GetProxy<LearnStepProxy>(LearnStepProxy.NAME).GetTermAudioClip(name).SuppressCancellationThrow();
                return audioClip;
            }

            var loadResult = await AppCore.Res.LoadAsync<AudioClip>($"{_catalogName}.seg/puzzle/audio/fragment/{name}.ogg", Token);
            return loadResult is { IsLoaded: true } && !Destroyed ? loadResult.Result : null;
        }
        
        public async UniTask<AudioClip> LoadPuzzleSoundClip(string name)
        {
            var path = $"{_catalogName}.seg/puzzle/audio/sound/{name}.ogg";
            // The existence check lets an absent sound return null quietly without attempting a
            // load. The check is repeated against Destroyed because the await can outlast the
            // proxy.
            if (!await AppCore.Res.HasAssetAsync<AudioClip>(path) || Destroyed)
                return null;
            var loadResult = await AppCore.Res.LoadAsync<AudioClip>(path, Token);
            return loadResult is { IsLoaded: true } && !Destroyed ? loadResult.Result : null;
        }
        
        #endregion

        #region background

        private string _catalogName;
        private string _word;
        private string[] _terms;
        private Dictionary<string ,Sprite> _optionBgDic;
        
        public async UniTask<Sprite> LoadPuzzleBackground()
        {
            var path = $"{_catalogName}.seg/puzzle/ui/背景.png";
            // The background is optional per character. A missing asset gives null, and the caller
            // keeps whatever it had.
            if (!await AppCore.Res.HasAssetAsync<Sprite>(path) || Destroyed)
                return null;
            var loadResult = await AppCore.Res.LoadAsync<Sprite>(path, Token);
            return loadResult is { IsLoaded: true } && !Destroyed ? loadResult.Result : null;
        }

        #endregion

        #region  选项背景

        /// <summary>
        /// Only lengths 2 and 3 have their own art. Any other value, including 0 or negatives,
        /// falls back to the length-1 sprite. isOption picks the filled shape, and false picks the
        /// outline.
        /// </summary>
        private string GetCircleBgPath(bool isOption, int length) => length switch
        {
            2 => isOption ? "learnsteppuzzle.seg/ui/circle2.png" : "learnsteppuzzle.seg/ui/circleoutline2.png",
            3 => isOption ? "learnsteppuzzle.seg/ui/circle3.png" : "learnsteppuzzle.seg/ui/circleoutline3.png",
            _ => isOption ? "learnsteppuzzle.seg/ui/circle1.png" : "learnsteppuzzle.seg/ui/circleoutline1.png"
        };
        
        private string GetCloudBgPath(bool isOption, int length) => length switch
        {
            2 => isOption ? "learnsteppuzzle.seg/ui/cloud2.png" : "learnsteppuzzle.seg/ui/cloudoutline2.png",
            3 => isOption ? "learnsteppuzzle.seg/ui/cloud3.png" : "learnsteppuzzle.seg/ui/cloudoutline3.png",
            _ => isOption ? "learnsteppuzzle.seg/ui/cloud1.png" : "learnsteppuzzle.seg/ui/cloudoutline1.png"
        };
        
        private string GetHouseBgPath(bool isOption, int length) => length switch
        {
            2 => isOption ? "learnsteppuzzle.seg/ui/house2.png" : "learnsteppuzzle.seg/ui/houseoutline2.png",
            3 => isOption ? "learnsteppuzzle.seg/ui/house3.png" : "learnsteppuzzle.seg/ui/houseoutline3.png",
            _ => isOption ? "learnsteppuzzle.seg/ui/house1.png" : "learnsteppuzzle.seg/ui/houseoutline1.png"
        };
        
        private string GetSquareBgPath(bool isOption, int length) => length switch
        {
            2 => isOption ? "learnsteppuzzle.seg/ui/square2.png" : "learnsteppuzzle.seg/ui/squareoutline2.png",
            3 => isOption ? "learnsteppuzzle.seg/ui/square3.png" : "learnsteppuzzle.seg/ui/squareoutline3.png",
            _ => isOption ? "learnsteppuzzle.seg/ui/square1.png" : "learnsteppuzzle.seg/ui/squareoutline1.png"
        };

        /// <summary>
        /// Checks the cache built by Init first, so lookups for already loaded combinations avoid a
        /// load. A miss or a cached null falls through to loading by path. The freshly loaded
        /// sprite is returned but not added to the cache.
        /// </summary>
        public async UniTask<Sprite> LoadPuzzleSentenceOptionBgSprite(OptionBgType type, bool isOption,int length)
        {
            var key = $"{type}{isOption}{length}";
            _optionBgDic.TryGetValue(key, out var sprite);
            if (sprite != null)
                return sprite;
            
            string path = null;
            switch (type)
            {
                case OptionBgType.云朵形:
                    path = GetCloudBgPath(isOption, length);
                    break;
                case OptionBgType.圆形:
                    path = GetCircleBgPath(isOption, length);
                    break;
                case OptionBgType.屋顶形:
                    path = GetHouseBgPath(isOption, length);
                    break;
                // 方形 shares the default branch, so any enum value without its own case gets the
                // square art.
                case OptionBgType.方形:
                default:
                    path = GetSquareBgPath(isOption, length);
                    break;
            }
            var loadResult = await AppCore.Res.LoadAsync<Sprite>(path, Token);
            return loadResult is { IsLoaded: true } && !Destroyed ? loadResult.Result : null;
        }
        
        #endregion
    }
}
