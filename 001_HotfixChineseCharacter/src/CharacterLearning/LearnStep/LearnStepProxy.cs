/*
 * Tracks a learning session over a list of Chinese characters: where the list comes from, which
 * character is current, which mini-game type applies to it, and the audio, textures, sprites and
 * video paths it needs. On registration, Init picks the entrance type from the scene name, builds
 * the word list and its parallel table rows, selects the first character through UpdateInfo,
 * shuffles the card animation order and starts preloading. Each later UpdateInfo call advances or
 * re-reads the index, recomputes the learn type and reloads the current character's clips. Async
 * loads check Destroyed after each await and give up early. They share one lazily created
 * cancellation token that OnRemoved cancels and disposes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using PureMVC.Interfaces;
using App.Main;
using Babybus.Evo.ScreenAdapter;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using RenderHeads.Media.AVProVideo;
using XPI;
using static XPI.Aud;
using static XPI.Log;
using static XPI.Res;
using static XPI.Sys;
using Color = UnityEngine.Color;
using Info = XPI.Sys.Info;
using Screen = UnityEngine.Screen;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class LearnStepProxy: BaseProxy
    {
        public new const string NAME = "LearnStepProxy";
        public LearnType LearnType { get; set; } = LearnType.None;

        #region 常量
        /// <summary>
        /// 填空题最大课程
        /// </summary>
        private readonly int _fillLesson = 85;
        #endregion
        /// <summary>
        /// Created lazily by Token and cancelled and disposed in OnRemoved, so every load using
        /// Token stops when the proxy is removed.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        
        /// <summary>
        /// Keyed by the character, its term strings and its sentence strings. It is rebuilt on
        /// every LoadCurrentWordAudioClip call, so it only ever holds clips for the current
        /// character.
        /// </summary>
        private Dictionary<string, AudioClip> _currentWordClipsDic;
        
        /// <summary>
        /// Creates the source on first use while not Destroyed. If the proxy is destroyed before
        /// any source was created, it throws instead of handing out a token that is never
        /// cancelled.
        /// </summary>
        protected CancellationToken Token
        {
            get
            {
                if (!Destroyed && _tokenSource == null)
                    _tokenSource = AppCore.CreateTokenSource();
                if(_tokenSource == null)
                    throw new Exception("Mediator已经被销毁，TokenSource为null");
                return _tokenSource.Token;
            }
        }
        
        /// <summary>
        /// 摄像机
        /// </summary>
        public Camera camera;
        
        /// <summary>
        /// 学到的汉字数
        /// </summary>
        private int _currentWordIndex = -1;
        /// <summary>
        /// 闪卡数 当操作为连续翻卡时有效
        /// </summary>
        private int _flowerCount = 0;
        
        private string[] _words;
        /// <summary>
        /// Parallel to _words: entry i is the table row for _words[i], or whatever the table lookup
        /// returns for a missing word.
        /// </summary>
        private WordLibrary[] _wordDatas;

        /// <summary>
        /// 游戏入口类型 0：新字
        /// </summary>
        private EntranceType _entranceType = EntranceType.新字教学;
        
        private Dictionary<string,string> _videoPathDic;
        private Dictionary<string ,Texture2D> _wordTextureDic;
        
        private ResourceUtilityProxy _resourceUtilityProxy;
        
        
        /// <summary>
        /// True for the AR card and story entrances, whose index is advanced locally by ChangeIndex
        /// rather than read from CharacterLearningProxy.
        /// </summary>
        private bool _isCO;
        private bool _isSkipLearnVideoEd;
        private bool _isRegisteredLearn;
        

        //  作弊Index
        public int bumperCarCheatIndex = -1;
        public int mazeCheatIndex = -1;

        public LearnStepBumperCarType bumperCarCheatType = LearnStepBumperCarType.Star;

        /// <summary>
        /// 通用玩法
        /// </summary>
        private List<LearnType> _interationsCommon;
        
        public LearnStepProxy():base(NAME)
        {
            
        }

        /// <summary>
        /// Init runs here, so all word data and the first current index exist as soon as the facade
        /// registers the proxy.
        /// </summary>
        protected override void OnRegistered()
        {
            Init();
        }


        protected override void OnRemoved()
        {
            if(_tokenSource != null && !_tokenSource.IsCancellationRequested)
                _tokenSource.Cancel();
            _tokenSource?.Dispose();
        }

        /// <summary>
        /// Loads the word clip first and stops with an empty dictionary if it fails. Then it
        /// alternates term and sentence loads: term 0, sentence 0, term 1, sentence 1, each only if
        /// that index exists. Any missing clip or a destroyed proxy ends the method early, leaving
        /// only the clips loaded so far. The dictionary is assigned before the first await, so the
        /// getters never see null, only missing keys.
        /// </summary>
        private async UniTask LoadCurrentWordAudioClip()
        {
            var resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy));
            _currentWordClipsDic = new Dictionary<string, AudioClip>();
            var wordData = GetCurrentWordData();
            var word = wordData.WORD;
            var sentence = wordData.Sentences;
            var term = wordData.Terms;
            var (_,audioClip) = await resourceUtilityProxy.LoadWordAudio(wordData.WORD).SuppressCancellationThrow();
            if(Destroyed || audioClip == null)
                return;
            
            _currentWordClipsDic.Add(word,audioClip);
            
            for (int i = 0; i < 2; i++)
            {
                #region term

                if (i < term.Length)
                {
                    var termName = term[i];
                    var (_,audioClipTerm) = await resourceUtilityProxy.LoadWordTermAudio(word,termName).SuppressCancellationThrow();
                    
                    if(Destroyed || audioClipTerm == null)
                        return;
                    // TryAdd keeps the first clip when a term and a sentence share the same
                    // string, instead of throwing.
                    _currentWordClipsDic.TryAdd(termName,audioClipTerm);
                }

                #endregion

                #region sentence
                
                if (i < sentence.Length)
                {
                    var sentenceName = sentence[i];
                    var (_,audioClipSentence) = await resourceUtilityProxy.LoadWordSentenceAudio(word,sentenceName).SuppressCancellationThrow();
                    
                    if(Destroyed || audioClipSentence == null)
                        return;
                    
                    _currentWordClipsDic.TryAdd(sentenceName, audioClipSentence);
                }
                #endregion
            }
        }
        
        /// <summary>
        /// Returns null without playing when the current word's clip has not finished loading or
        /// failed to load.
        /// </summary>
        public IAudioPlaybackInfo PlayCharacterAudioClip()
        {
            AudioClip audioClip = GetCurrentWordClip();
            return audioClip != null ? Voice.Play(audioClip.name, audioClip) : null;
        }

        public AudioClip GetCurrentWordClip()
        {
            if (_currentWordClipsDic.TryGetValue(GetCurrentWord(), out AudioClip audioClip))
                return audioClip;
             
            return null;
        }
        
        /// <summary>
        /// Reads Terms[0] of the current row, so the row needs at least one term or indexing
        /// throws. It returns null until LoadCurrentWordAudioClip has stored that clip.
        /// </summary>
        public AudioClip GetCurrentTermClip()
        {
            if (_currentWordClipsDic.TryGetValue(GetCurrentWordData().Terms[0], out AudioClip audioClip))
                return audioClip;

            return null;
        }
        
        public AudioClip GetCurrentSentenceClip()
        {
            if (_currentWordClipsDic.TryGetValue(GetCurrentWordData().Sentences[0], out AudioClip audioClip))
                return audioClip;

            return null;
        }

        /// <summary>
        /// These loaders go straight to ResourceUtilityProxy without the per-word cache. A
        /// cancelled load yields null because SuppressCancellationThrow swallows the cancellation.
        /// </summary>
        public async UniTask<AudioClip> GetWordAudioClip(string word)
        {
            var (_,audioClip) = await _resourceUtilityProxy.LoadWordAudio(word).SuppressCancellationThrow();
            
            return audioClip;
        }
        public async UniTask<AudioClip> GetTermAudioClip(string term)
        {
            var (_,audioClip) = await _resourceUtilityProxy.LoadWordTermAudio(GetCurrentWord(),term).SuppressCancellationThrow();
            
            return audioClip;
        }
        
        public async UniTask<AudioClip> GetWordCombineTermAudioClip(string term)
        {
            var (_,audioClip) = await _resourceUtilityProxy.LoadWordCombineTermAudio(GetCurrentWord(),term).SuppressCancellationThrow();
            
            return audioClip;
        }
        
        public async UniTask<AudioClip> GetSentenceAudioClip(string sentence)
        {
            var (_,audioClip) = await _resourceUtilityProxy.LoadWordSentenceAudio(GetCurrentWord(),sentence).SuppressCancellationThrow();
            
            return audioClip;
        }

        /// <summary>
        /// Loads in batches of at most three and awaits each batch before starting the next. For
        /// example, 7 paths run as 3, 3 and 1. The loaded handles are not kept, and an empty array
        /// starts no load. A destroyed proxy stops further batches.
        /// </summary>
        public async UniTask LoadAllAudioClip(string[] allClips)
        {
            var loadTasks = new List<UniTask<IRes<AudioClip>>>();
            
            for (var index = 0; index < allClips.Length;)
            {
                loadTasks.Clear();
                for (var i = 0; i < 3; i++)
                {
                    loadTasks.Add(AppCore.Res.LoadAsync<AudioClip>(allClips[index],Token).AsUniTask());
                    if (++index >= allClips.Length)
                        break;
                }

                await UniTask.WhenAll(loadTasks).SuppressCancellationThrow();

                // 中断
                if (Destroyed)
                    break;
            }
        }


        public async UniTask<AudioClip> LoadWordDescriptionAudio(string character)
        {
            var (_, audioClip) = await _resourceUtilityProxy.LoadWordDescriptionAudio(character).SuppressCancellationThrow();
            return audioClip;
        }

        public async UniTask<AudioClip> LoadLoadWordDescriptionAdditionAudio(string character)
        {
            var (_,audioClip) = await _resourceUtilityProxy.LoadWordDescriptionAdditionAudio(character).SuppressCancellationThrow();
            return audioClip;
        }
        
        /// <summary>
        /// 迷宫加载附加字的音频
        /// </summary>
        public async UniTask<AudioClip> LoadWordAudioFormAddition(string word, string additionWord)
        {
            // The segment name is the first character's UTF-16 code as four hex digits,
            // lowercased. For example, '人' (0x4EBA) gives "z_0x4eba_addition". Its catalog is
            // loaded before the clip can be addressed inside it.
            string path = string.Format("z_0x{0:X4}_addition", (int)additionWord[0]).ToLower();
            var (_, _) = await AppCore.Facade.GetProxy<AssetUtilityProxy>(nameof(AssetUtilityProxy)).LoadSegmentCatalog(path, ProjectID.CharacterLearning).SuppressCancellationThrow();
            
            if (Destroyed)
                return null;
            var audio = await AppCore.Res.LoadAsync<AudioClip>(path + ".seg/bumpercar/audio/" + word + ".ogg", Token);

            if (audio.IsLoaded && !Destroyed)
                return audio.Result;

            return null;
        }
        
        
        /// <summary>
        /// Order matters: the entrance type drives InitWordData and ChangeIndex, the common
        /// interaction list must exist before SetLearnType reads it, and _resourceUtilityProxy must
        /// be set before the preloads use it. An unknown scene name keeps the default 新字教学
        /// entrance.
        /// </summary>
        private void Init()
        {
            switch (AppCore.Facade.sceneName)
            {
                case "Transit":    
                    _entranceType = EntranceType.AR字卡;
                    break;
                case "CharacterLearningManager":
                    _entranceType = EntranceType.新字教学;
                    break;
                
                case "CharacterLearningPremiumManager":
                    _entranceType = EntranceType.新字教学_剧情版;
                    break;
            }
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy));
            InitInterationsCommon();
            InitWordData();
            UpdateInfo();
            GetCardAnimationTypes();
            PreloadedLoadResource();

        }

        public EntranceType GetEnEntranceType()
        {
            return _entranceType;
        }
        
        /// <summary>
        /// 初始化汉字数据
        /// </summary>
        private void InitWordData()
        {
            switch(_entranceType)
            {
                case EntranceType.AR字卡:
                    _isCO = true;
                    // An empty scan falls back to two fixed characters, so the session never
                    // starts with an empty list.
                    _words = AppCore.Facade.GetProxy<ArCardCommonProxy>(nameof(ArCardCommonProxy)).ScanWords.ToArray();
                    if (_words.Length == 0)
                    {
                        _words = new string[] {"人", "手"};
                    }
                    break;
                case EntranceType.新字教学:
                    _words = AppCore.Facade.GetProxy<CharacterLearningProxy>(nameof(CharacterLearningProxy)).Characters;
                    break;
                case EntranceType.新字教学_剧情版:
                    _isCO = true;
                    _words = AppCore.Facade.GetProxy<CharacterLearningPremiumProxy>(nameof(CharacterLearningPremiumProxy)).Characters;
                    break;
            }
            
            int length = _words.Length;
            _wordDatas = new WordLibrary[length];

            for (int i = 0; i < length; i++)
            {
                _wordDatas[i] = GetWordDataFormLibrary(_words[i]);
            }
        }

        private void InitInterationsCommon()
        {
            _interationsCommon = new List<LearnType>()
            {
                LearnType.娃娃机,
                LearnType.碰碰车,
                LearnType.迷宫虚影,
                LearnType.钓鱼机
            };
        }
        
        public WordLibrary GetWordDataFormLibrary(string word)
        {
            return Hotfix.Table.Finder.Get<WordLibrary>(word);
        }

        /// <summary>
        /// 更新信息数据
        /// </summary>
        public void UpdateInfo()
        {
            // LoadCurrentWordAudioClip is started but not awaited, so callers may read the clip
            // getters before the clips exist and get null.
            ChangeIndex();
            SetLearnType();
            LoadCurrentWordAudioClip();
        }

        public void AddFlower()
        {
            _flowerCount += 1;
        }

        /// <summary>
        /// 更改学习到的汉字数量
        /// </summary>
        public void ChangeIndex()
        {
            switch (_entranceType)
            {
                case EntranceType.新字教学:
                    _currentWordIndex = AppCore.Facade.GetProxy<CharacterLearningProxy>(nameof(CharacterLearningProxy)).CurCharacterIndex;
                    break;
                case EntranceType.AR字卡 or EntranceType.新字教学_剧情版:
                    _currentWordIndex = _currentWordIndex + 1 < _words.Length? _currentWordIndex+1:_currentWordIndex;
                    break;
            }
        }

        public bool IsInLearningStep { get; set; }

        public int CardAniTypeIndex { get; private set; }
        /// <summary>
        /// 设置学习类型
        /// </summary>
        public void SetLearnType()
        {
            ConfigProxy configProxy = AppCore.Facade.GetProxy<ConfigProxy>(ConfigProxy.NAME);
            int lesson = GetCurrentWordData().Lesson;
            LearnType = configProxy.GetLearnType(lesson);
            LearnTypeName = LearnType.ToString();
            if (CheckInteractionIsCommon() && !IsLessonWithFeedbackProp())
            {
                LearnTypeName = LearnType.ToString() + "通用版";
            }
        }

        private bool CheckInteractionIsCommon()
        {
            return _interationsCommon.Contains(LearnType);
        }

        public void SetRegisteredLearn(bool isDone)
        {
            _isRegisteredLearn = isDone;
        }

        public void CloseSkipVideo()
        {
            _isSkipLearnVideoEd = true;
        }

        public void OpenSkipVideo()
        {
            _isSkipLearnVideoEd = false;
        }

        public void CheatSetCurrentAniType(CardAnimationType type)
        {
            // Overwrites the entry at CardAniTypeIndex, which is the slot the next
            // GetCurrentAniType call reads as long as that index is still inside the array.
            CardAnimationTypes[CardAniTypeIndex] = type;
        }

        public CardAnimationType[] CardAnimationTypes { get; private set; }
        
        public string LearnTypeName { get; private set; }

        public CharacterLearningProxy CharacterLearningProxy => AppCore.Facade.GetProxy<CharacterLearningProxy>(nameof(CharacterLearningProxy));
        public StorageGuideDataProxy StorageGuideDataProxy => AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy");

        public string[] GetWords()
        {
            return _words;
        }
        
        /// <summary>
        /// 跳过视频
        /// </summary>
        /// <returns></returns>
        public bool CheckIsSkipVideoEd()
        {
            return _isSkipLearnVideoEd;
        }

        public bool CheckIsRegisteredLearn()
        {
            return _isRegisteredLearn;
        }

        /// <summary>
        /// 检查是否为连续操作
        /// </summary>
        /// <returns></returns>
        public bool CheckIsContinuousOperation()
        {
            return _isCO;
        }

        /// <summary>
        /// Returns true for the word "梁" in every channel, and for "白" only when Info.Channel
        /// equals "C022".
        /// </summary>
        public bool CheckBlockVideo()
        {
            if (GetCurrentWord().Equals("梁"))
            {
                return true;
            }

            if (Info.Channel == "C022" && GetCurrentWord().Equals("白"))
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// 完成 决定是否跳转到结束界面
        /// </summary>
        /// <returns></returns>
        public bool CheckIsFinish()
        {
            // True once the current word is the last one. For example, with 3 words it becomes
            // true at index 2.
            return _currentWordIndex+1 >= _words.Length;
        }

        /// <summary>
        /// Collects candidate words from TableDataProxy with the current word passed as an
        /// exclusion, shuffles them and takes the first count. The list must hold at least count
        /// entries, or the copy loop indexes past its end.
        /// </summary>
        public string[] GetErrorWords(int count = 2)
        {
            string[] errorWords = new string[count];
            var tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(nameof(TableDataProxy));

            List<string> excludeWords = new List<string>();
            excludeWords.Add(GetCurrentWord());
            var noPinyinWords = tableDataProxy.GetWordListExcludeSamePinYin(excludeWords);
            noPinyinWords.OutOfOrder();
            
            for (int i = 0; i < count; i++)
            {
                errorWords[i] = noPinyinWords[i];
            }

            return errorWords;
        }

        /// <summary>
        /// 学到的汉字数量
        /// </summary>
        /// <returns></returns>
        public int GetCurrentIndex()
        {
            return _currentWordIndex;
        }

        public string GetCurrentWord()
        {
            return _words[_currentWordIndex];
        }

        /// <summary>
        /// 获取闪卡数量
        /// </summary>
        /// <returns></returns>
        public int GetFlowerCount()
        {
            return _flowerCount;
        }

        public WordLibrary GetCurrentWordData()
        {
            return _wordDatas[_currentWordIndex];
        }

        /// <summary>
        /// Linear search that returns the row for the first matching word, or null when the word is
        /// not in this session.
        /// </summary>
        public WordLibrary GetWordData(string word)
        {
            int length = _words.Length;
            for (int i = 0; i < length; i++)
            {
                if (_words[i].Equals(word))
                {
                    return _wordDatas[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the path resolved during preloading when there is one. Otherwise it builds the
        /// static path from the lesson padded to three digits. For example, lesson 7 gives
        /// "lesson007.seg/video/&lt;word&gt;_字形动画.mp4".
        /// </summary>
        public string GetWordVideoPath()
        {
            var wordLibrary = GetCurrentWordData();
            if(_videoPathDic.TryGetValue(wordLibrary.WORD, out string path))
                return path;
            return AppCore.Res.GetStaticAssetPath($"lesson{wordLibrary.Lesson:D3}.seg/video/{wordLibrary.WORD}_字形动画.mp4");
        }

        public async UniTask<bool> LoadCharacterVideo(MediaPlayer mediaPlayer, string word, Action failCallback)
        {
            return await AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy)).LoadWordVideo(mediaPlayer, word, failCallback);
        }

        /// <summary>
        /// Wraps the whole texture in a sprite with a centred pivot, or returns null when no
        /// texture is available.
        /// </summary>
        public async UniTask<Sprite> GetCharacterSprite(string word)
        {
            var (_,texture) = await GetWordTexture(word).SuppressCancellationThrow();
            if (texture != null)
                return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f,0.5f));
            return null;
        }

        /// <summary>
        /// 获取词预览图
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public async UniTask<Texture2D> GetWordTexture(string word)
        {
            if (_wordTextureDic.TryGetValue(word,out var texture))
                return texture;

            var (_,result) = await LoadWordTexture(word).SuppressCancellationThrow();
            return result;
        }
        
        /// <summary>
        /// 获取词条示图
        /// </summary>
        /// <param name="word"></param>
        /// <param name="term">词条</param>
        /// <returns></returns>
        public async UniTask<Sprite> GetTermSprite(string word,string term)
        {
            // Uses the same first-character segment naming as LoadWordAudioFormAddition. When the
            // sprite fails to load, it returns a 1x1 placeholder sprite rather than null. It
            // returns null only if the proxy is destroyed before the load starts.
            var path = string.Format("z_0x{0:X4}_addition", (int)word[0]).ToLower();
            await AppCore.Facade.GetProxy<AssetUtilityProxy>(nameof(AssetUtilityProxy)).LoadSegmentCatalog(path, ProjectID.CharacterLearning).SuppressCancellationThrow();

            if (Destroyed)
                return null;
            var sprite = await AppCore.Res.LoadAsync<Sprite>(path + ".seg/normal/ui/" + term + ".png",Token);

            if (sprite.IsLoaded && !Destroyed)
                return sprite.Result;
            return Sprite.Create(new Texture2D(1,1), new Rect(0f, 0f, 1,1), new Vector2(0.5f,0.5f));
        }
        
        /// <summary>
        /// Cycles through the array: the index wraps to 0 once it reaches the end and is
        /// post-incremented after each read. With 8 entries, calls 1 to 8 return slots 0 to 7 and
        /// call 9 returns slot 0 again.
        /// </summary>
        public CardAnimationType GetCurrentAniType()
        {
            if (CardAniTypeIndex >= CardAnimationTypes.Length)
            {
                CardAniTypeIndex = 0;
            }
            return CardAnimationTypes[CardAniTypeIndex++];
        }

        /// <summary>
        /// 获取卡片动效列表
        /// </summary>
        private void GetCardAnimationTypes()
        {
            // The enum length minus one gives the number of values handed out. The casts below use
            // underlying values 1 through totalTypes, so the value with underlying 0 is never
            // chosen.
            int totalTypes = ((CardAnimationType[])Enum.GetValues(typeof(CardAnimationType))).Length - 1;
            int[] aniTypes = new int[totalTypes];
            
            for (int i = 0; i < totalTypes; i++)
            {
                aniTypes[i] = i + 1;
            }
            
            ChineseCharacterUtility.OutOfOrder(aniTypes);

            // Holds the shuffled order twice in a row. For example, with 4 types shuffled to
            // 3,1,4,2 the array is 3,1,4,2,3,1,4,2.
            CardAnimationType[] cardAnimationTypes = new CardAnimationType[totalTypes * 2];
            int length = aniTypes.Length;
            for (int i = 0; i < cardAnimationTypes.Length; i++)
            {
                if (i < length)
                {
                    cardAnimationTypes[i] = (CardAnimationType)aniTypes[i];
                }
                else
                {
                    cardAnimationTypes[i] = (CardAnimationType)aniTypes[i - length];
                }
            }

            CardAnimationTypes = cardAnimationTypes;
        }

        /// <summary>
        /// 返回UI坐标 UI摄像机必须 OrthographicSize = 540的情况下才准确
        /// </summary>
        public Vector3 WordToUIPosition(Vector3 targetPos)
        {
            // Projects from the scene camera to the screen. It then sets a fixed depth of -500
            // before unprojecting through the UI camera, so the result lies on a plane at that
            // depth in front of the UI camera.
            targetPos = camera.WorldToScreenPoint(targetPos);
            targetPos.z = -500f;
            targetPos = AppCore.UI.UICamera.ScreenToWorldPoint(targetPos);
            return targetPos;
        }

        /// <summary>
        /// 摄像机切换为正交模式 --配合DecalPainting
        /// </summary>
        /// <param name="targetPos"></param>
        public void CameraChangeToOrthographic(Vector3 targetPos)
        {
            if (camera == null)
                return;
            // The orthographic size is the half-height of the perspective frustum at the target's
            // distance, so the target's plane keeps its framing after the switch. For example, a
            // 60° field of view at distance 10 gives 10·tan 30° ≈ 5.77.
            float distance = Vector3.Distance(targetPos, camera.transform.position);
            CameraScreenAdapterV2 cameraScreenAdapter = camera.GetComponent<CameraScreenAdapterV2>();
            float orthographicSize = distance* Mathf.Tan(Mathf.Deg2Rad * camera.fieldOfView * 0.5f);

            // The CameraScreenAdapterV2 default is updated too, so the camera must carry that
            // component. The adapter then works from the same size as the camera.
            cameraScreenAdapter.defaultSize = orthographicSize;
            camera.orthographicSize = orthographicSize;
            this.camera.orthographic = true;
        }

        /// <summary>
        /// 正交模式切透视
        /// </summary>
        public void CameraChangePerspective()
        {
            if (camera == null)
                return;
            this.camera.orthographic = false;
        }
        
        /// <summary>
        /// 是否为填空题环节
        /// </summary>
        /// <returns></returns>
        public bool IsLessonWithFeedbackProp()
        {
            return GetCurrentWordData().Lesson <= _fillLesson;
        }
        
        public async UniTask<Texture2D> LoadWordTexture(string word)
        {
            var (_, texture2D) = await _resourceUtilityProxy.LoadWordHintTexture(word).SuppressCancellationThrow();
            return texture2D;
        }

        /// <summary>
        /// 预加载的资源
        /// </summary>
        private async void PreloadedLoadResource()
        {
            _videoPathDic = new Dictionary<string, string>();
            _wordTextureDic = new Dictionary<string, Texture2D>();
            for (var i = 0; i < _wordDatas.Length; i++)
            {
                var data = _wordDatas[i];
                string word = data.WORD;

                var textureDic = _wordTextureDic;
                var key = word;
                var (_, texture) = await LoadWordTexture(word).SuppressCancellationThrow();
                textureDic.Add(key,texture);
                textureDic = null;
                key = null;
                
                if(Destroyed)
                    break;
                
                var dicWordPath = _videoPathDic;
                key = word;
                var (_,path) = await AppCore.Res.GetStaticAssetPathAsync($"lesson{data.Lesson:D3}.seg/video/{word}_字形动画.mp4",Token).AsUniTask().SuppressCancellationThrow();
                dicWordPath.Add(key,path);
                dicWordPath = null;
                key = null;

                if(Destroyed)
                    break;
            }
        }
    }
}
