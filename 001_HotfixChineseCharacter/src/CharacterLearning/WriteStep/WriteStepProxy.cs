/*
 * Holds the state for a character-writing step: the active interaction type, the current
 * character, per-interaction data objects, and lookup tables. The tables map each interaction type
 * to a block type, a prefab path, a book-page texture path and a cached texture. When registered,
 * the proxy builds those tables and starts an async preload of interaction prefabs, either for the
 * current lesson or, from a connected course, for every character's lesson. Callers set curType
 * through SetWriteStepData, SetInteractionType or SetCourseWriteStep before using the getters
 * keyed on it. The per-character helpers build asset paths from a character's code point and load
 * models or audio, all sharing one cancellation source that is cancelled and disposed when the
 * proxy is removed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// Proxy registered on the AppCore facade under NAME; other code fetches it with GetProxy and
    /// that key.
    /// </summary>
    public class WriteStepProxy : BaseProxy
    {
        /// <summary>
        /// The `new` modifier hides the base NAME; this value is passed to the base constructor and
        /// serves as the facade lookup key.
        /// </summary>
        public new const string NAME = "WriteStepProxy";

        /// <summary>
        /// Created lazily by Token and cancelled, then disposed, in OnRemoved; every load this
        /// proxy starts shares it.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        /// <summary>
        /// Returns the shared token, creating the source on first read unless the proxy is already
        /// destroyed; if destroyed before any source existed it throws instead. Each read also
        /// registers a callback that logs the state and a stack trace on cancellation, so every
        /// load that reads Token adds one more such callback.
        /// </summary>
        protected CancellationToken Token
        {
            get
            {
                if (!Destroyed)
                {
                    if (_tokenSource == null) _tokenSource = AppCore.CreateTokenSource();
                }

                if (_tokenSource == null)
                {
                    throw new Exception("Mediator已经被销毁，TokenSource为null");
                }

                var token = _tokenSource.Token;
                token.Register(state => { Debug.Log($"Token被取消, state: {state}");
                                            Debug.Log(new System.Diagnostics.StackTrace());
                }, true);
                return token;
            }
        }

        //所有互动的Block键值对
        private Dictionary<WritingInteractionType,Type> _wInteractionBlockDic;
        //所有互动的加载路径键值对
        private Dictionary<WritingInteractionType,string> _wInteractionLoadPathDic;
        //所有互动的预制图路径键值对
        private Dictionary<WritingInteractionType,string> _wInteractionBookPagePathDic;
        //所有互动的预制图Texture
        private Dictionary<WritingInteractionType,Texture> _wInteractionBookPageTexDic;
        //特殊量词
        private Dictionary<string, string> _wInteractionSpecialMeasureword;
        
        //当前汉字类型
        public WritingInteractionType curType;
        //是否是测试阶段
        public bool isTestInteraction;
        private string _character;
        public string CurCharacter
        {
            get => _character;
            set => _character = value;
        }
        //当前的互动汉字Index
        private int _curCharacterIndex = -1;
        /// <summary>
        /// Starts at -1 before any character is chosen; the setter stores any value without range
        /// checks.
        /// </summary>
        public int WriteCharacterIndex
        {
            get => _curCharacterIndex;
            set => _curCharacterIndex = value;
        }

        //笔顺的liCount
        public int strokeCount = 2;
        //笔顺的liCount
        public int allStrokeCount = 2;
        #region Interation_Common

        private List<WritingInteractionType> _interationsCommon;

        #endregion
        #region 互动数据
        //刺绣
        public EmbroiderItemData embroiderItemData;
        //画画
        public PaintingItemData paintingItemData;
        //拼装玩具
        public AssemblyToyData assemblyToyData;
        //魔法药水
        public MagicLiquidItemData magicLiquidItemData;

        #region 进入互动预加载
        /// <summary>
        /// Filled by LoadInteractionObj with loaded prefabs keyed by interaction type; created on
        /// the first load, and TryAdd keeps the first prefab stored for a type.
        /// </summary>
        public Dictionary<WritingInteractionType, GameObject> _prefabDictionary;
        #endregion

        #endregion




        /// <summary>
        /// Looked up on the facade on every read rather than cached.
        /// </summary>
        public StorageGuideDataProxy StorageGuideDataProxy => AppCore.Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME);
        
        public WriteStepProxy() : base(NAME)
        {
        }
        
        /// <summary>
        /// The tables must be built before LoadInteractionObj starts, because it reads the
        /// load-path table before its first await completes; the preload is fire-and-forget, so
        /// registration returns before any prefab arrives.
        /// </summary>
        protected override void OnRegistered()
        {
            InitBindBlockDic();
            InitLoadPathDic();
            InitBookPageTexPathDic();
            InitBookPageTexDic();
            InitSpecialMeasureword();
            InitInterationsCommon();

            LoadInteractionObj().Forget();
            
        }

        /// <summary>
        /// Does nothing for stroke courses. From a connected course it collects the distinct
        /// interaction types of all characters' lessons, e.g. three characters whose lessons map to
        /// Painting, Painting and Fishing give [Painting, Fishing]; otherwise only the current
        /// lesson's type is used. Prefabs then load one at a time.
        /// </summary>
        async UniTask LoadInteractionObj()
        {
            if (AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).isStrokeCourse == true)
                return;
            if (_prefabDictionary == null)
                _prefabDictionary = new Dictionary<WritingInteractionType, GameObject>();
            TableDataProxy tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
            CharacterLearningProxy characterLearningProxy = AppCore.Facade.GetProxy<CharacterLearningProxy>(CharacterLearningProxy.NAME);
            ConfigProxy configProxy = AppCore.Facade.GetProxy<ConfigProxy>(ConfigProxy.NAME);
            var chs = characterLearningProxy.Characters;
            List<WritingInteractionType> wt = new List<WritingInteractionType>();
            if (AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).isFromConnectCourse)
            {
                for (int i = 0; i < chs.Length; i++)
                {
                    WritingInteractionType t = configProxy.GetWriteType(tableDataProxy.GetLessonId(characterLearningProxy.Characters[i]));
                    if (!wt.Contains(t))
                        wt.Add(t);
                }
            }
            else
            {
                // CurLessonIndex is passed as the lesson id to GetWriteType.
                wt.Add(configProxy.GetWriteType(characterLearningProxy.CurLessonIndex));
            }

            for (int i = 0; i < wt.Count; i++)
            {
                // A type absent from the load-path table makes this indexer throw
                // KeyNotFoundException.
                var assetHandle = await AppCore.Res.LoadAsync<GameObject>(_wInteractionLoadPathDic[wt[i]], Token);
                // The null check precedes IsLoaded so a null handle does not throw; the first
                // failure or destruction ends the loop, leaving later types unloaded.
                if (Destroyed || assetHandle == null || !assetHandle.IsLoaded)
                {
                    XPI.Log.Info(wt[i].ToString() + "互动加载不到", Color.red);
                    break;
                }
                _prefabDictionary.TryAdd(wt[i], assetHandle.Result);
                XPI.Log.Info(wt[i].ToString() + "互动加载完成", Color.red);
            }
        }
        
        /// <summary>
        /// Cancels pending loads before disposing so awaiting callers observe cancellation; the
        /// field keeps pointing at the disposed source.
        /// </summary>
        protected override void OnRemoved()
        {
            if (_tokenSource != null && !_tokenSource.IsCancellationRequested)
            {
                _tokenSource.Cancel();
            }
            _tokenSource?.Dispose();
        }
        
        /// <summary>
        /// Parses the type by member name with the case-sensitive overload; an unknown name throws
        /// ArgumentException, and a numeric string is accepted as the underlying value.
        /// </summary>
        public void SetCourseWriteStep(string type)
        {
            curType = (WritingInteractionType)Enum.Parse(typeof(WritingInteractionType), type);
            AddTypeFeedBackItemData();
        }

        /// <summary>
        /// In test mode the configured type is overwritten with Painting before its data object is
        /// created, so the painting interaction runs regardless of the lesson.
        /// </summary>
        public void SetWriteStepData(int lessonId)
        {
            SetInteractionType(lessonId);
            
            if (isTestInteraction)
                curType = WritingInteractionType.Painting;
            
            AddTypeFeedBackItemData();
        }

        public void SetInteractionType(int lessonId)
        {
            curType = AppCore.Facade.GetProxy<ConfigProxy>(ConfigProxy.NAME).GetWriteType(lessonId);
        }

        /// <summary>
        /// Creates the data object for the current type only when none exists, so data from an
        /// earlier step of the same type is kept; types without a case here get no data object.
        /// </summary>
        private void AddTypeFeedBackItemData()
        {
            switch (curType)
            {
                case WritingInteractionType.Painting:
                    if (paintingItemData == null)
                        paintingItemData = new PaintingItemData();
                    break;
                case WritingInteractionType.Embroider:
                    if (embroiderItemData == null)
                        embroiderItemData = new EmbroiderItemData();
                    break;
                case WritingInteractionType.AssemblyToy:
                    if (assemblyToyData == null)
                        assemblyToyData = new AssemblyToyData();
                    break;
                case WritingInteractionType.MagicLiquid:
                    if (magicLiquidItemData == null)
                        magicLiquidItemData = new MagicLiquidItemData();
                    break;
            }
        }

        /// <summary>
        /// Maps the current type to its display name, leaving it empty for unlisted types. Common
        /// types get the suffix 通用版 when the current character has no interference term, e.g.
        /// Painting with an empty WTerm yields 画画通用版, while Fishing never gets the suffix.
        /// </summary>
        public string GetInteractionName()
        {
            string interactionName = string.Empty;
            switch (curType)
            {
                case WritingInteractionType.MakeCake:
                    interactionName = "做蛋糕";
                    break;
                case WritingInteractionType.Fishing:
                    interactionName = "钓鱼";
                    break;
                case WritingInteractionType.EatFood:
                    interactionName = "吃东西";
                    break;
                case WritingInteractionType.PlayGift:
                    interactionName = "开礼物旧";
                    break;
                case WritingInteractionType.PlayGift_Modify:
                    interactionName = "开礼物新";
                    break;
                case WritingInteractionType.AssemblyToy:
                    interactionName = "拼玩具旧";
                    break;
                case WritingInteractionType.AssemblyToy_Modify:
                    interactionName = "拼玩具新";
                    break;
                case WritingInteractionType.MakeDrink:
                    interactionName = "喝果汁";
                    break;
                case WritingInteractionType.Painting:
                    interactionName = "画画";
                    break;
                case WritingInteractionType.Embroider:
                    interactionName = "刺绣";
                    break;
                case WritingInteractionType.DigSand:
                    interactionName = "挖宝";
                    break;
                case WritingInteractionType.MagicLiquid:
                    interactionName = "魔法药水";
                    break;
                case WritingInteractionType.IceCream:
                    interactionName = "冰淇淋";
                    break;
                case WritingInteractionType.Supermarket:
                    interactionName = "逛超市";
                    break;
            }
    
            var proxy = AppCore.Facade.GetProxy<CharacterLearningProxy>(CharacterLearningProxy.NAME);
            
            // Reads the character at CurCharacterIndex from CharacterLearningProxy, not this
            // proxy's WriteCharacterIndex.
            if (CheckInteractionIsCommon() && string.IsNullOrEmpty(this.GetInterferenceTermAudio(proxy.Characters[proxy.CurCharacterIndex])))
            {
                return interactionName + "通用版";
            }
            return interactionName;
        }

        private bool CheckInteractionIsCommon()
        {
            return _interationsCommon.Contains(curType);
        }
        
        /// <summary>
        /// This getter and the next ones index by curType and throw KeyNotFoundException if it has
        /// no entry, so curType must be set to a type present in the tables first.
        /// </summary>
        public string GetInteractionPrePath()
        {
            return _wInteractionLoadPathDic[curType];
        }

        public Type GetWInteractionBlockType()
        {
            return _wInteractionBlockDic[curType];
        }
        
        public string GetBookPageTexPath()
        {
            return _wInteractionBookPagePathDic[curType];
        }
        
        /// <summary>
        /// Overwrites the cached texture for the current type; the key is already present after
        /// InitBookPageTexDic.
        /// </summary>
        public void SetBookPageTexture(Texture tex)
        {
            _wInteractionBookPageTexDic[curType] = tex;
        }
        
        public Texture GetBookPageTex()
        {
            return _wInteractionBookPageTexDic[curType];
        }

        /// <summary>
        /// Returns the live dictionary, so changes made by callers also affect GetTermAudioName.
        /// </summary>
        public Dictionary<string, string> GetSpecialMeasureword()
        {
            return _wInteractionSpecialMeasureword;
        }

        private void InitBindBlockDic()
        {
            _wInteractionBlockDic = new Dictionary<WritingInteractionType, Type>()
            {
                {WritingInteractionType.EatFood,typeof(W_EatFoodBlock)},
                {WritingInteractionType.PlayGift,typeof(W_PlayGiftBlock)},
                {WritingInteractionType.Fishing,typeof(W_FishingBlock)},
                {WritingInteractionType.MakeCake,typeof(W_MakeCakeBlock)},
                {WritingInteractionType.AssemblyToy,typeof(W_AssamblyToyBlock)},
                {WritingInteractionType.MakeDrink,typeof(W_MakeDrinkBlock)},
                {WritingInteractionType.PlayGift_Modify,typeof(W_PlayGiftModifyBlock)},
                {WritingInteractionType.AssemblyToy_Modify,typeof(W_AssamblyToyModifyBlock)},
                {WritingInteractionType.Painting,typeof(W_PaintingBlock)},
                {WritingInteractionType.Embroider,typeof(W_EmbroiderBlock)},
                {WritingInteractionType.DigSand,typeof(W_DigSandBlock)},
                {WritingInteractionType.MagicLiquid,typeof(W_MagicLiquidBlock)},
                {WritingInteractionType.IceCream,typeof(W_IceCreamBlock)},
                {WritingInteractionType.Supermarket, typeof(W_ShoppingBlock)}
            };
        }
        
        private void InitLoadPathDic()
        {
            _wInteractionLoadPathDic = new Dictionary<WritingInteractionType, string>()
            {
                {WritingInteractionType.EatFood,"writestep_eatfood.seg/prefab/w_eatfood.prefab"},
                {WritingInteractionType.PlayGift,"writestep_playgift.seg/prefab/w_playgift.prefab"},
                {WritingInteractionType.Fishing,"writestep_fishing.seg/prefab/w_fishing.prefab"},
                {WritingInteractionType.MakeCake,"writestep_makecake.seg/prefab/w_makecake.prefab"},
                {WritingInteractionType.AssemblyToy,"writestep_assamblytoy.seg/prefab/w_assamblytoy.prefab"},
                {WritingInteractionType.MakeDrink,"writestep_makedrink.seg/prefab/w_makedrink.prefab"},
                {WritingInteractionType.PlayGift_Modify,"writestep_playgiftmodify.seg/prefab/w_playgiftmodify.prefab"},
                {WritingInteractionType.AssemblyToy_Modify,"writestep_assamblytoymodify.seg/prefab/w_assamblytoymodify.prefab"},
                {WritingInteractionType.Painting,"writestep_painting.seg/prefab/w_painting.prefab"},
                {WritingInteractionType.Embroider,"writestep_embroider.seg/prefab/w_embroider.prefab"},
                {WritingInteractionType.DigSand,"writestep_digsand.seg/prefab/w_digsand.prefab"},
                {WritingInteractionType.MagicLiquid,"writestep_magicliquid.seg/prefab/w_magicliquid.prefab"},
                {WritingInteractionType.IceCream,"writestep_icecream.seg/prefab/w_icecream.prefab"},
                {WritingInteractionType.Supermarket, "writestep_shopping.seg/prefab/w_shopping.prefab"}
            };
        }
        
        private void InitBookPageTexPathDic()
        {
            _wInteractionBookPagePathDic = new Dictionary<WritingInteractionType, string>()
            {
                {WritingInteractionType.EatFood,"writestep_eatfood.seg/texture/bookpage.png"},
                {WritingInteractionType.PlayGift,"writestep_playgift.seg/texture/bookpage.png"},
                {WritingInteractionType.Fishing,"writestep_fishing.seg/texture/bookpage.png"},
                {WritingInteractionType.MakeCake,"writestep_makecake.seg/texture/bookpage.png"},
                {WritingInteractionType.AssemblyToy,"writestep_assamblytoy.seg/texture/bookpage.png"},
                {WritingInteractionType.MakeDrink,"writestep_makedrink.seg/texture/bookpage.png"},
                {WritingInteractionType.PlayGift_Modify,"writestep_playgiftmodify.seg/texture/bookpage.png"},
                {WritingInteractionType.AssemblyToy_Modify,"writestep_assamblytoymodify.seg/texture/bookpage.png"},
                {WritingInteractionType.Painting,"writestep_painting.seg/texture/bookpage.png"},
                {WritingInteractionType.Embroider,"writestep_embroider.seg/texture/bookpage.png"},
                {WritingInteractionType.DigSand,"writestep_digsand.seg/texture/bookpage.png"},
                {WritingInteractionType.MagicLiquid,"writestep_magicliquid.seg/texture/bookpage.png"},
                {WritingInteractionType.IceCream,"writestep_icecream.seg/texture/bookpage.png"},
                {WritingInteractionType.Supermarket, "writestep_shopping.seg/texture/bookpage.png"}
            };
        }

        /// <summary>
        /// Maps a character to an audio name that GetTermAudioName uses instead of the word-library
        /// term.
        /// </summary>
        private void InitSpecialMeasureword()
        {
            _wInteractionSpecialMeasureword = new Dictionary<string, string>()
            {
                {"一","一支笔"},
                {"三","三支笔"},
                {"四","四个苹果"},
            };
        }
        
        /// <summary>
        /// Seeds a null texture per enum member so GetBookPageTex returns null rather than throwing
        /// before a texture is set. Keys are the integers 0 to count-1 cast to the enum, which
        /// match the members only when they are numbered consecutively from zero.
        /// </summary>
        private void InitBookPageTexDic()
        {
            _wInteractionBookPageTexDic = new Dictionary<WritingInteractionType, Texture>();
            Array arr = Enum.GetValues(typeof(WritingInteractionType));
            for (int i = 0; i < arr.Length; i++)
            {
                _wInteractionBookPageTexDic.Add((WritingInteractionType)i,null);
            }
        }
        
        /// <summary>
        /// Types listed here are the only ones GetInteractionName may label as the common version.
        /// </summary>
        private void InitInterationsCommon()
        {
            _interationsCommon = new List<WritingInteractionType>()
            {
                WritingInteractionType.MagicLiquid,
                WritingInteractionType.Painting,
                WritingInteractionType.Embroider,
               
            };
        }

        /// <summary>
        /// Uses only the first character: its UTF-16 code as four upper-case hex digits,
        /// lowercased, e.g. 0x4E2D gives z_0x4e2d_addition. The prefab name is the lowercased
        /// current type, e.g. painting_model.prefab. Returns null when the handle is not loaded or
        /// the proxy was destroyed during the await.
        /// </summary>
        public async UniTask<GameObject> GetCharacterModel(string character)
        {
            string hanZiName = string.Format("z_0x{0:X4}_addition", (int)character[0]).ToLower();            
            var assetHandle = await AppCore.Res.LoadAsync<GameObject>($"{hanZiName}.seg/write/prefab/{curType.ToString().ToLower()}_model.prefab", Token);
            return assetHandle.IsLoaded && !Destroyed ? assetHandle.Result : null;
        }
        
        /// <summary>
        /// Returns the term text itself from the character's word-library entry; GetTermAudioName
        /// uses that text as an audio file name.
        /// </summary>
        public string GetInterferenceTermAudio(string character)
        {
            return Finder.Get<WordLibrary>(character).WTerm;
        }

        /// <summary>
        /// Splits the term into one-character strings, e.g. 苹果 becomes [苹, 果]; an empty term yields
        /// an empty array.
        /// </summary>
        public string[] GetInterferenceTerm(string character)
        {
            var terms = Finder.Get<WordLibrary>(character).WTerm.ToCharArray();
            List<string> list = new List<string>();
            for (int i = 0; i < terms.Length; i++)
            {
                list.Add(terms[i].ToString());
            }

            return list.ToArray();
        }
        
        /// <summary>
        /// Splits on single spaces, so "ping guo" gives [ping, guo], and a double space produces an
        /// empty element.
        /// </summary>
        public string[] GetPinYin(string character)
        {
            var pinyin = Finder.Get<WordLibrary>(character).WPinyin;
            return pinyin.Split(" ");
        }
        
        /// <summary>
        /// 获取量词音频名
        /// </summary>
        public async UniTask<AudioClip> GetTermAudioName(string character)
        {
            // Audio lives in the character's own bundle. The special table overrides the term name
            // only with a non-empty entry, e.g. 三 loads 三支笔.ogg instead of its library term.
            // Returns null when the clip is not loaded or the proxy was destroyed meanwhile.
            string hanZiName = string.Format("z_0x{0:X4}_addition", (int)character[0]).ToLower();            
            string name = GetInterferenceTermAudio(character);
            if (_wInteractionSpecialMeasureword.TryGetValue(character, out var termName))
            {
                if (!String.IsNullOrEmpty(termName))
                    name = termName;
            }
            var assetHandle = await AppCore.Res.LoadAsync<AudioClip>($"{hanZiName}.seg/write/audio/{name}.ogg", Token);
            return assetHandle.IsLoaded && !Destroyed ? assetHandle.Result : null;
        }

        private string GetSentenceAudio(string character)
        {
            return Finder.Get<WordLibrary>(character).WSentenceAudio;
        }

        /// <summary>
        /// Builds only the path string, e.g. z_0x4e2d_addition.seg/write/audio/ followed by the
        /// sentence audio name and .ogg; GetEndShowAudioName loads it.
        /// </summary>
        public string SentenceAudio(string character)
        {
            string hanZiName = string.Format("z_0x{0:X4}_addition", (int)character[0]).ToLower();
            string audioName= GetSentenceAudio(character);
            return hanZiName+".seg/write/audio/"+audioName+".ogg";
        }
        
        /// <summary>
        /// Returns null when the clip is not loaded or the proxy was destroyed during the await.
        /// </summary>
        public async UniTask<AudioClip> GetEndShowAudioName(string character)
        {
            var assetHandle = await AppCore.Res.LoadAsync<AudioClip>( this.SentenceAudio(character), Token);
            return assetHandle.IsLoaded && !Destroyed ? assetHandle.Result : null;
        }

        /// <summary>
        /// Picks count distinct members of enum T at random after removing exclude. It returns null
        /// when fewer than count remain, e.g. 5 members, 1 excluded, count 5. A count of zero or
        /// below gives an empty list.
        /// </summary>
        public List<T> MultiRangeEnum<T>(int count,params T[] exclude)
        {
            var list = new List<T>(Enum.GetValues(typeof(T)) as T[] ?? Array.Empty<T>());

            list = Except(list, exclude);

            if (list.Count < count) return null;

            List<T> returnList = new List<T>();
            for (int i = 0; i < count; i++)
            {
                // The int overload of Range excludes its maximum, so the index stays within 0 to
                // Count-1; removing the pick afterwards prevents repeats.
                T randomIndex = list[UnityEngine.Random.Range(0, list.Count)];
                returnList.Add(randomIndex);
                list.Remove(randomIndex);
            }

            return returnList;
        }
        
        /// <summary>
        /// Removes each excluded value from the given list in place and returns that same list.
        /// List.Remove drops only the first match, and values not present, including repeated
        /// entries in exclude, are skipped.
        /// </summary>
        public List<T> Except<T>(List<T> list,T[] exclude)
        {
            if (exclude.Length > 0)
            {
                for (int i = exclude.Length - 1; i >= 0; i--)
                {
                    if (list.Contains(exclude[i]))
                    {
                        list.Remove(exclude[i]);
                    }
                }
            }
            return list;
        }
    }
}
