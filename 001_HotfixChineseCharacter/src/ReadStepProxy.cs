/*
 * Holds the state of the character read-along step and supplies the assets it needs. On
 * registration it looks up the two character-learning proxies and builds two small lookup tables.
 * When a CharacterLearningProxy exists, it also starts fire-and-forget loads of the step's audio
 * clips, the interaction manager prefab and the lesson's interaction prefabs. The path builders,
 * name setter, score recorder and feedback picker all read Character and Type, so both must be set
 * first, Type through SetInteractionType. Scores go into ReadingScore, which
 * SetCheckpointReadingReport must create before SetReadingResult is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Main;
using ArabicSupport;
using Babybus.Evo;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.ReadStep;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    
    /// <summary>
    /// The bool flags are plain auto-properties with no logic, and none of them is read inside this
    /// class.
    /// </summary>
    public class ReadStepProxy : BaseProxy
    {
        public const string NAME = nameof(ReadStepProxy);
        
        public bool IsReadingSuccess { get; set; } //是否跟读成功
        
        public bool IsShowVerification { get; set; } //是否弹出验证码
        
        public bool IsShowStep { get; set; }  //是否进入跟读流程
        
        public bool IsPausing { get; set; } //是否暂停
        public bool IsInReading { get; set; } //正在跟读
        
        public bool IsFakeRead { get; set; } //是否假跟读
        
        public bool IsRealRead { get; set; } //是否真跟读
        
        public bool IsFollowReading { get; set; } //是否正在录音
        public bool IsAutoOpenPermissionWindow { get; set; } //是否自动打开权限窗口

        public bool IsOpenPermissionWindow { get; set; } //是否已经停在了开启权限的环节

        private CharacterLearningProxy _characterLearningProxy;

        private CharacterLearningPremiumProxy _characterLearningPremiumProxy;

        /// <summary>
        /// Maps a character to its read-along score. It stays null until SetCheckpointReadingReport
        /// runs, and each later call to that method replaces it with an empty dictionary, dropping
        /// earlier scores.
        /// </summary>
        public Dictionary<string, int> ReadingScore { get; private set; } //跟读报告评分结果

        public void SetCheckpointReadingReport()
        {
            ReadingScore = new Dictionary<string, int>();
        }

        public string[] characterList; // 每个关卡要跟读的生字列表
        public string Character { get; set; }  //当前跟读的生字
        
        private Dictionary<string, string> _rInteractionSpecialMeasureword; // 交互特殊量词

        public bool IsFirstAudioTip { get; set; } // 染色时第一次出现引导音效

        private GameObject _interactionManagerPrefab;

        public Dictionary<ReadInteractionType, GameObject> _prefabDictionary; //交互的预制体字典

        public bool IsWaitingCheckPermission { get; set; } // 是否在等待检测权限
        public int permissionState = -1;
        public readonly int defaultScore = -1;
        private int _curCharacterIndex = -1;

        /// <summary>
        /// Plain wrapper over _curCharacterIndex, which starts at -1 until a caller sets it.
        /// </summary>
        public int ReadCharacterIndex
        {
            get { return _curCharacterIndex; }
            set { _curCharacterIndex = value; }
        }

        // 通用互动类型
        private List<ReadInteractionType> _interationsCommon;
        // 互动工具图片
        private Texture _interactionTex;
        public ReadStepProxy() : base(NAME)
        {
        }

        /// <summary>
        /// The two proxies are fetched first because LoadInteractionObj and SetReadingResult read
        /// them. The measure-word table and common-interaction list are built synchronously before
        /// any async load starts. Loading is skipped when no CharacterLearningProxy is registered,
        /// since LoadInteractionObj dereferences it.
        /// </summary>
        protected override void OnRegistered()
        {
            _characterLearningProxy =
                AppCore.Facade.GetProxy<CharacterLearningProxy>(CharacterLearningProxy.NAME);
            _characterLearningPremiumProxy =
                AppCore.Facade.GetProxy<CharacterLearningPremiumProxy>(CharacterLearningPremiumProxy.NAME);
            InitSpecialMeasureword();
            InitInterationsCommon();
            if (_characterLearningProxy != null)
            {
                // Both calls are async void and not awaited, so OnRegistered returns at once and
                // the two loads run interleaved; a prefab requested before they finish comes back
                // null from GetInteractionPrefab.
                LoadAllAudioClip();
                LoadAllTypeInteraction();
            }
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// Preloads every read-step sound and voice clip in batches of at most three concurrent
        /// loads, waiting for each batch before starting the next. For 7 paths the batches are
        /// indices 0–2, 3–5 and 6. The returned handles are not stored by this method, and with an
        /// empty list the loop body never runs.
        /// </summary>
        private async void LoadAllAudioClip()
        {
            var readstepAudioList = new List<string>();
            readstepAudioList.AddRange(R.CharacterLearning.CharacterLearning.ReadStep.readstep_seg.audio.sound.all);
            readstepAudioList.AddRange(R.CharacterLearning.CharacterLearning.ReadStep.readstep_seg.audio.voice.all);
            var tasks = new List<UniTask<IRes<AudioClip>>>();

            var i = 0;
            // 每次加载最多3个任务
            while (i < readstepAudioList.Count)
            {
                tasks.Clear();
                for (var task = 0; task < 3; task++)
                {
                    //任务队列中添加加载任务
                    tasks.Add(AppCore.Res
                        .LoadAsync<AudioClip>(readstepAudioList[i], Token, ReleasePolicy.Default).AsUniTask());
                    // i advances after each add, so breaking here closes the last, possibly short,
                    // batch once every path has a task.
                    if (++i >= readstepAudioList.Count)
                    {
                        break;
                    }
                }

                // 等待当前批次完成
                await UniTask.WhenAll(tasks).SuppressCancellationThrow();
                //break时中断任务加载
                if (Destroyed)
                {
                    // SuppressCancellationThrow turns cancellation of Token into a returned flag
                    // instead of an exception, so Destroyed is checked after every batch to stop
                    // further batches once the proxy is gone.
                    break;
                }
            }
        }
        
        /// <summary>
        /// The manager prefab is loaded before the interaction prefabs, and the second stage is
        /// skipped if the proxy was destroyed in between.
        /// </summary>
        private async void LoadAllTypeInteraction()
        {
            await GetLoadManagerObj().SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            await LoadInteractionObj().SuppressCancellationThrow();
        }

        /// <summary>
        /// 加载互动管理器
        /// </summary>
        public async UniTask<GameObject> GetLoadManagerObj()
        {
            // Caches the prefab in _interactionManagerPrefab so only the first successful call
            // reaches the resource system. A failed or post-destroy load returns null and leaves
            // the cache empty, so the next call tries again.
            if (null == _interactionManagerPrefab)
            {
                var res = await AppCore.Res.LoadAsync<GameObject>(R.CharacterLearning.CharacterLearning.ReadStep.readstep_seg.prefab.readinteractionmanager, Token);
                if (Destroyed || !res.IsLoaded)
                {
                    return null;
                }
                _interactionManagerPrefab = res.Result;
            }
            return _interactionManagerPrefab;
        }


        /// <summary>
        /// 读取互动
        /// </summary>
        async UniTask LoadInteractionObj()
        {
            // Created lazily and never cleared here, so types loaded by an earlier call stay
            // available.
            if (_prefabDictionary == null)
            {
                _prefabDictionary = new Dictionary<ReadInteractionType, GameObject>();
            }

            var tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            var characters = _characterLearningProxy.Characters;
            var loadReadTypesArray = new List<ReadInteractionType>();
            // 联网跟读加载所有查找需要的类型
            if (GameProxy.isFromConnectCourse)
            {
                // 这一关下所有汉字的类型都加裁加载
                for (var i = 0; i < characters.Length; i++)
                {
                    // In connected-course mode each character of the lesson is mapped to its
                    // lesson id and then to a read type, keeping each type once. For example,
                    // characters whose lessons map to Balloon, Fishing, Balloon yield [Balloon,
                    // Fishing]. Otherwise only the current lesson's type is loaded.
                    var type = ConfigProxy.GetReadType(tableDataProxy.GetLessonId(_characterLearningProxy.Characters[i]));
                    if (!loadReadTypesArray.Contains(type))
                    {
                        loadReadTypesArray.Add(type);
                    }
                }
            }
            else
            {
                // 只加裁需要的类型
                loadReadTypesArray.Add(ConfigProxy.GetReadType(_characterLearningProxy.CurLessonIndex));
            }

            // Prefabs load one at a time in list order. The first failure or destruction stops the
            // loop, so types after it stay unloaded and GetInteractionPrefab returns null for
            // them.
            for (var i = 0; i < loadReadTypesArray.Count; i++)
            {
                var res = await AppCore.Res.LoadAsync<GameObject>(GetInteractionPathStr(loadReadTypesArray[i]), Token);
                //直接break退出循环
                if (Destroyed || null == res || !res.IsLoaded)
                {
                    XPI.Log.Info(loadReadTypesArray[i]+ "互动加载不到", Color.red);
                    break;
                }
                // TryAdd keeps a prefab already stored for a type, so a repeat load does not
                // replace it.
                _prefabDictionary.TryAdd(loadReadTypesArray[i], res.Result);
                XPI.Log.Info(loadReadTypesArray[i].ToString()+ "互动加载完成", Color.red);
            }
        }

        /// <summary>
        /// 获取对应的预制体
        /// </summary>
        public GameObject GetInteractionPrefab(ReadInteractionType type)
        {
            // Returns null both when the type was never requested and when its async load has not
            // finished, so callers must handle null.
            if (_prefabDictionary == null || !_prefabDictionary.ContainsKey(type))
            {
                XPI.Log.Info($"{type}：没有获取到对应的预制体", Color.red);
                return null;
            }
            return _prefabDictionary[type];
        }
        
        /// <summary>
        /// 初始化交互特殊量词，目前只有魔镜有
        /// </summary>
        void InitSpecialMeasureword()
        {
            // Characters whose term audio uses a fixed phrase instead of the character's RTerm;
            // GetTermAudioName uses the value as the audio file name.
            _rInteractionSpecialMeasureword = new Dictionary<string, string>
            {
                { "一", "一个爱心" },
                { "三", "三个爱心" },
                { "四", "四个爱心" }
            };
        }

        /// <summary>
        /// 初始化交互通用
        /// </summary>
        void InitInterationsCommon()
        {
            // Interaction types treated as common; SetInteractionName adds the common-version
            // suffix only for these.
            _interationsCommon = new List<ReadInteractionType>
            {
                ReadInteractionType.MagicMirror, ReadInteractionType.Fishing, ReadInteractionType.CottonCandyMachine,
                ReadInteractionType.EggTwistingMachine, ReadInteractionType.Balloon, ReadInteractionType.Camera
            };
        }

        /// <summary>
        /// 获取交互特殊量词
        /// </summary>
        public Dictionary<string, string> GetSpecialMeasureword()
        {
            return _rInteractionSpecialMeasureword;
        }

        /// <summary>
        /// Member names serve as display strings through ToString() in SetInteractionName.
        /// </summary>
        public enum ReadInteractionDescription
        {
            拔河,
            开花,
            孵蛋,
            榨果汁,
            放烟花,
            新开飞机,
            扭蛋机,
            棉花糖机,
            气球,
            钓鱼,
            照相机,
            魔镜
        }
        
         /// <summary>
         /// Records the score for the current Character, overwriting any earlier score for it;
         /// ReadingScore must already exist. When isTianMao is set nothing else happens. Otherwise
         /// the recording path is saved for a child who is not logged in, while the current lesson
         /// index is within the free checkpoint limit.
         /// </summary>
         public void SetReadingResult(int score,string audioPath)
        {
            ReadingScore[Character] = score;
            if (ConfigProxy.isTianMao)
            {
                return;
            }
            
            // The lesson index comes from the premium proxy when one is registered and from the
            // regular proxy otherwise; both branches apply the same rule. With a free limit of 3,
            // lesson 3 saves the clip and lesson 4 does not.
            if (null == _characterLearningPremiumProxy)
            {
                if (!GameProxy.IsLoginBaby() && _characterLearningProxy.CurLessonIndex <= GameProxy.GetFreeMaxCheckpointNum())
                {
                    StroageKeyProxy.SetBabyVoiceClip(Character, audioPath);
                }
            }
            else
            {
                if (!GameProxy.IsLoginBaby() && _characterLearningPremiumProxy.CurLessonIndex <= GameProxy.GetFreeMaxCheckpointNum())
                {
                    StroageKeyProxy.SetBabyVoiceClip(Character, audioPath);
                }
            }
        }

        /// <summary>
        /// 交互类型枚举
        /// </summary>
        public ReadInteractionType Type { get; private set; }
        
        

        /// <summary>
        /// Must run before the calls that read Type: SetInteractionName, GetCharacterModel,
        /// GetBookPageTex and GetFeedbackPathByType.
        /// </summary>
        public void SetInteractionType(ReadInteractionType readInteractionType)
        {
            Type = readInteractionType;
        }

        /// <summary>
        /// 获取干扰语音名称
        /// </summary>
        public string GetTermAudioName()
        {
            // Builds the asset segment name from the UTF-16 code of Character's first char as four
            // uppercase hex digits, then lowercases the whole string. For "一" (U+4E00) this gives
            // z_0x4e00_addition. Character must be non-empty, and only its first char is used.
            var character = $"z_0x{((int)Character[0]):X4}_addition".ToLower();
            var audioName = GetInterferenceTermAudio();
            // 如果属于特殊量词需要使用
            _rInteractionSpecialMeasureword.TryGetValue(Character, out var rMeasureword);
            // TryGetValue leaves rMeasureword null for characters not in the table, so the RTerm
            // name is kept. For "三" the result is z_0x4e09_addition.seg/read/audio/三个爱心.ogg.
            if (!string.IsNullOrEmpty(rMeasureword))
            {
                audioName = rMeasureword;
            }

            return $"{character}.seg/read/audio/{audioName}.ogg";
        }

        /// <summary>
        /// 获取该字需要的模型
        /// </summary>
        public string GetCharacterModel()
        {
            var character = $"z_0x{((int)Character[0]):X4}_addition".ToLower();
            var type = Type.ToString().ToLower();
            // Model path for the current Type inside the character's segment; Balloon gives
            // read/prefab/balloon_model.prefab.
            return $"{character}.seg/read/prefab/{type + "_model"}.prefab";
        }
        
        /// <summary>
        /// 获取拼音
        /// </summary>
        public string[] GetPinYin()
        {
            // Syllables in RPinyin are separated by single spaces, and each piece becomes one
            // array element.
            return Finder.Get<WordLibrary>(Character).RPinyin.Split(" ");
        }

        /// <summary>
        /// 获取干扰词音频名称
        /// </summary>
        public string GetInterferenceTermAudio()
        {
            return Finder.Get<WordLibrary>(Character).RTerm;
        }

        /// <summary>
        /// 根据baby 干扰词字段拆分成单个字段数组
        /// </summary>
        /// <returns></returns>
        public string[] GetInterferenceTerm()
        {
            // Splits RTerm into one string per char, so a two-character term gives two elements
            // and an empty RTerm gives an empty array.
            var characters = Finder.Get<WordLibrary>(Character).RTerm.ToCharArray();
            var result = new List<string>();
            for (var i = 0; i < characters.Length; i++)
            {
                result.Add(characters[i].ToString());
            }
            return result.ToArray();
        }
        
        /// <summary>
        /// 互动颜文字名字
        /// </summary>
        public string InteractionName { get; private set; }
        
        /// <summary>
        /// 设置互动名字
        /// </summary>
        /// <returns></returns>
        public void SetInteractionName()
        {
            // A type without a case leaves InteractionName as it was from the previous call.
            switch (Type)
            {
                case ReadInteractionType.LayEggs:
                    InteractionName = ReadInteractionDescription.孵蛋.ToString();
                    break;
                case ReadInteractionType.OpenFlower:
                    InteractionName = "浇花";
                    break;
                case ReadInteractionType.TugOfWar:
                    InteractionName = ReadInteractionDescription.拔河.ToString();
                    break;
                case ReadInteractionType.Firework:
                    InteractionName = "烟火";
                    break;
                case ReadInteractionType.MakeJuice:
                    InteractionName = "果汁";
                    break;
                case ReadInteractionType.PlayJet:
                    InteractionName = "飞机";
                    break;
                case ReadInteractionType.CottonCandyMachine:
                    InteractionName = ReadInteractionDescription.棉花糖机.ToString();
                    break;
                case ReadInteractionType.EggTwistingMachine:
                    InteractionName = ReadInteractionDescription.扭蛋机.ToString();
                    break;
                case ReadInteractionType.Camera:
                    InteractionName = ReadInteractionDescription.照相机.ToString();
                    break;
                case ReadInteractionType.Balloon:
                    InteractionName = ReadInteractionDescription.气球.ToString();
                    break;
                case ReadInteractionType.Fishing:
                    InteractionName = ReadInteractionDescription.钓鱼.ToString();
                    break;
                case ReadInteractionType.MagicMirror:
                    InteractionName = ReadInteractionDescription.魔镜.ToString();
                    break;
            }
             // 是互动通用
             if(CheckInteractionIsCommon() && !CheckCurrentCharacterHasRterm())
             {
                 // Every common type has a case above, so the suffix is added to a freshly set
                 // name; Balloon for a word with empty RTerm gives 气球通用版. The RTerm check reads
                 // the character at CharacterLearningProxy.CurCharacterIndex, not the Character
                 // property.
                 InteractionName += "通用版";
             }
        }

        private bool CheckInteractionIsCommon()
        {
            return _interationsCommon.Contains(Type);
        }

        /// <summary>
        /// 设置书页图片
        /// </summary>
        public void SetBookPageTex(ReadInteractionType type)
        {
            // Stays null for types without a case.
            string path = null;
            switch (type)
            {
                case ReadInteractionType.LayEggs:
                    path = R.CharacterLearning.CharacterLearning.ReadStep.readstep_seg.texture.layeggsbooktex;
                    break;
                case ReadInteractionType.OpenFlower:
                    path = R.CharacterLearning.CharacterLearning.ReadStep.readstep_seg.texture.openflowerbooktex;
                    break;
                case ReadInteractionType.TugOfWar:
                    path = R.CharacterLearning.CharacterLearning.ReadStep.readstep_seg.texture.tugofwarbooktex;
                    break;
                case ReadInteractionType.PlayJet:
                    path = R.CharacterLearning.CharacterLearning.ReadStep.readstep_seg.texture.playjetbooktex;
                    break;
                case ReadInteractionType.MakeJuice:
                    path = R.CharacterLearning.CharacterLearning.ReadStep.readstep_seg.texture.makejuicebooktex;
                    break;
                case ReadInteractionType.Firework:
                    path = R.CharacterLearning.CharacterLearning.ReadStep.readstep_seg.texture.fireworkbooktex;
                    break;
                case ReadInteractionType.CottonCandyMachine:
                    path = R.CharacterLearning.CharacterLearning.ReadStep.readstep_seg.texture.cottoncandymachine;
                    break;
                case ReadInteractionType.EggTwistingMachine:
                    path = R.CharacterLearning.CharacterLearning.ReadStep.readstep_seg.texture.eggtwistingmachine;
                    break;
                case ReadInteractionType.Camera:
                    path = R.CharacterLearning.CharacterLearning.ReadStep.readstep_seg.texture.readstepcameratex;
                    break;
                case ReadInteractionType.Balloon:
                    path = R.CharacterLearning.CharacterLearning.ReadStep.readstep_seg.texture.readstepballoontex;
                    break;
                case ReadInteractionType.Fishing:
                    path = R.CharacterLearning.CharacterLearning.ReadStep.readstep_seg.texture.readstepfishingtex;
                    break;
                case ReadInteractionType.MagicMirror:
                    path = R.CharacterLearning.CharacterLearning.ReadStep.readstep_seg.texture.magicmirrortex;
                    break;
            }
            // Loads synchronously and replaces the previously stored texture.
            _interactionTex = AppCore.Res.Load<Texture>(path, ReleasePolicy.Default).Result;
        }
        
        /// <summary>
        /// 获取书页图片
        /// </summary>
        public Texture GetBookPageTex()
        {
            // Reloads the texture for the current Type on every call instead of reusing the stored
            // one.
            SetBookPageTex(Type);
            return _interactionTex;
        }
        
        /// <summary>
        /// Maps each interaction type to its prefab asset path; unlisted types return null.
        /// LoadInteractionObj loads prefabs through these paths.
        /// </summary>
        public string GetInteractionPathStr(ReadInteractionType type)
        {
            string tableAssetPath = null;
            switch (type)
            {
                case ReadInteractionType.LayEggs:
                    tableAssetPath = R.CharacterLearning.readsteplayeggs_seg.prefab.layeggs;
                    break;
                case ReadInteractionType.TugOfWar:
                    tableAssetPath = R.CharacterLearning.readsteptugofwar_seg.prefab.tugofwar;
                    break;
                case ReadInteractionType.OpenFlower:
                    tableAssetPath = R.CharacterLearning.readstepopenflower_seg.prefab.openflower_prefab;
                    break;
                case ReadInteractionType.PlayJet:
                    tableAssetPath = R.CharacterLearning.readstepplayjet_seg.prefab.playjet_prefab;
                    break;
                case ReadInteractionType.MakeJuice:
                    tableAssetPath = R.CharacterLearning.readstepmakejuice_seg.prefab.makejuice_prefab;
                    break;
                case ReadInteractionType.Firework:
                    tableAssetPath = R.CharacterLearning.readstepfirework_seg.prefab.firework;
                    break;
                case ReadInteractionType.CottonCandyMachine:
                    tableAssetPath = R.CharacterLearning.readstepcottoncandymachine_seg.prefab.cottoncandymachine_prefab;
                    break;
                case ReadInteractionType.EggTwistingMachine:
                    tableAssetPath = R.CharacterLearning.readstepeggtwistingmachine_seg.prefab.eggtwistingmachine_prefab;
                    break;
                case ReadInteractionType.Camera:
                    tableAssetPath = R.CharacterLearning.readstepcamera_seg.prefab.readstepcamera_prefab;
                    break;
                case ReadInteractionType.Balloon:
                    tableAssetPath = R.CharacterLearning.readstepballoon_seg.prefab.readstepballoon_prefab;
                    break;
                case ReadInteractionType.Fishing:
                    tableAssetPath = R.CharacterLearning.readstepfishing_seg.prefab.readstepfishing_prefab;
                    break;
                case ReadInteractionType.MagicMirror:
                    tableAssetPath = R.CharacterLearning.readstepmagicmirror_seg.prefab.readstepmagicmirror_prefab;
                    break;
            }

            return tableAssetPath;
        }

        /// <summary>
        /// Shuffle-bag state for GetFeedbackPathByType: paths not yet handed out in the current
        /// round, and the ones already handed out.
        /// </summary>
        List<string> _availableFeedbackPaths = new List<string>();
        List<string> _usedFeedbackPaths = new List<string>();
        /// <summary>
        /// Last path returned; GetFeedbackPathByType uses it to avoid repeating it as the first
        /// pick of the next round.
        /// </summary>
        private string _lastFeedbackPath;

        public string LastFeedbackPath
        {
            set { _lastFeedbackPath = value; }
            get { return _lastFeedbackPath; }
        }

        // 获取当前互动类型的反馈预制体路径
        public string GetFeedbackPathByType()
        {
            // Hands out feedback paths in random order without repeats until the pool runs out,
            // then reshuffles. With paths A, B, C a round may give A, B, C. The used list then
            // moves back and may shuffle to C, A, B; since C was the last path, the first two swap
            // to A, C, B.
            if (_availableFeedbackPaths.Count == 0)
            {
                // Type is consulted only when both lists are empty, as on the first call; after
                // that the pool is refilled from used paths whatever the current Type is.
                if (_usedFeedbackPaths.Count > 0)
                {
                    _availableFeedbackPaths.AddRange(_usedFeedbackPaths);
                    _usedFeedbackPaths.Clear();
                }

                if (_availableFeedbackPaths.Count == 0)
                {
                    _availableFeedbackPaths = GetInitialFeedbackPaths();
                    // Paths containing "asset" are dropped. At least one path must remain, or the
                    // [0] index below throws.
                    _availableFeedbackPaths.RemoveAll(path => path.Contains("asset"));
                }

                _availableFeedbackPaths.Shuffle();

                // The swap needs two entries; with a single path the same one repeats every time.
                if (_availableFeedbackPaths.Count > 1 && _availableFeedbackPaths[0] == _lastFeedbackPath)
                {
                    (_availableFeedbackPaths[1], _availableFeedbackPaths[0]) =
                        (_availableFeedbackPaths[0], _availableFeedbackPaths[1]);
                }
            }

            var chosenPath = _availableFeedbackPaths[0];
            _availableFeedbackPaths.RemoveAt(0);
            _usedFeedbackPaths.Add(chosenPath);

            _lastFeedbackPath = chosenPath;

            return chosenPath;
        }

        List<string> GetInitialFeedbackPaths()
        {
            var paths = new List<string>();

            switch (Type)
            {
                case ReadInteractionType.Balloon:
                    paths.AddRange(R.CharacterLearning.readstepballoon_seg.prefab
                        .feedbackprop.all.ToList());
                    break;
                case ReadInteractionType.Fishing:
                    paths.AddRange(R.CharacterLearning.readstepfishing_seg.prefab
                        .feedbackprop.all.ToList());
                    break;
                case ReadInteractionType.Camera:
                    paths.AddRange(R.CharacterLearning.readstepcamera_seg.prefab
                        .feedbackprop.all.ToList());
                   break;
                case ReadInteractionType.CottonCandyMachine:
                    paths.AddRange(R.CharacterLearning.readstepcottoncandymachine_seg.prefab.feedbackprop
                        .all.ToList());
                    break;
                case ReadInteractionType.EggTwistingMachine:
                    paths.AddRange(R.CharacterLearning.readstepeggtwistingmachine_seg.prefab
                        .feedbackprop.all.ToList());
                    break;
                // MagicMirror and any type without its own case share the magic mirror feedback
                // set.
                case ReadInteractionType.MagicMirror:
                default:
                    paths.AddRange(R.CharacterLearning.readstepmagicmirror_seg.prefab.feedbackprop.all
                        .ToList());
                    break;
            }

            return paths;
        }

        /// <summary>
        /// 检查当前生字是否包含RTerm字段
        /// </summary>
        public bool CheckCurrentCharacterHasRterm()
        {
            // Fetches the proxy on each call and reads the character at its CurCharacterIndex;
            // returns true when that word's RTerm is non-empty.
            var characterLearningProxy = AppCore.Facade.GetProxy<CharacterLearningProxy>(CharacterLearningProxy.NAME);
            if (!string.IsNullOrEmpty(Finder.Get<WordLibrary>(characterLearningProxy.Characters[characterLearningProxy.CurCharacterIndex]).RTerm))
            {
                return true;
            }
            return false;
        }
        
                    #region 代理类

            /// <summary>
            /// When a backing field is null, its getter fetches the proxy from AppCore.Facade on
            /// every access and does not store the result in the field. ConfigProxy is looked up
            /// under the key "CommonProxy".
            /// </summary>
            private ConfigProxy _configProxy;
            public ConfigProxy ConfigProxy
            {
                get
                {
                    if(_configProxy == null)
                        return AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
                    else
                        return _configProxy;
                }
            }

            private StroageKeyProxy _stroageKeyProxy;
            public StroageKeyProxy StroageKeyProxy
            {
                get
                {
                    if (_stroageKeyProxy == null)
                        return AppCore.Facade.GetProxy<StroageKeyProxy>(StroageKeyProxy.NAME);
                    else
                        return _stroageKeyProxy;
                }
            }
            
            private SpeechEvalProxy _speechEvalProxy;
            public SpeechEvalProxy SpeechEvalProxy
            {
                get
                {
                    if (_speechEvalProxy == null)
                        return AppCore.Facade.GetProxy<SpeechEvalProxy>(SpeechEvalProxy.NAME);
                    else
                        return _speechEvalProxy;
                }
            }

            private GameProxy _gameProxy;
            public GameProxy GameProxy
            {
                get
                {
                    if (_gameProxy == null)
                        return AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
                    else
                        return _gameProxy;
                }
            }

            private NetworkStatusProxy _networkStatusProxy;
            public NetworkStatusProxy NetworkStatusProxy
            {
                get
                {
                    if (_networkStatusProxy == null)
                        return AppCore.Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);
                    else
                        return _networkStatusProxy;
                }
            }
            private NativeProtocolProxy _nativeProtocolProxy;

            public NativeProtocolProxy NativeProtocolProxy
            {
                get
                {
                    if (_nativeProtocolProxy == null)
                        return AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME);
                    else
                        return _nativeProtocolProxy;
                }
            }
            
            private NetworkMessageProxy _networkMessageProxy;
            public NetworkMessageProxy NetworkMessageProxy
            {
                get
                {
                    if (_networkMessageProxy == null)
                        return AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME);
                    else
                        return _networkMessageProxy;
                }
            }
            
            private PermissionProxy _permissionProxy;
            public PermissionProxy PermissionProxy
            {
                get
                {
                    if (_permissionProxy == null)
                        return AppCore.Facade.GetProxy<PermissionProxy>(PermissionProxy.NAME);
                    else
                        return _permissionProxy;
                }
            }
            #endregion

            /// <summary>
            /// True only when record permission is missing and GameProxy reports the tip as already
            /// shown; the result is logged before it is returned.
            /// </summary>
            public bool IsShowPermissionTip()
            {
                var isShowPermissionTip = !NativeProtocolProxy.HasRecordPermission() &&
                                          GameProxy.isReadPermissionTipShowed;
                XPI.Log.Info($"出现跟读弹窗提示:=========={isShowPermissionTip}=====");
                return isShowPermissionTip;
            }
    }

}
