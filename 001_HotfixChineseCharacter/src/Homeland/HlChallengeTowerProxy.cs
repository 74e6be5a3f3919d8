/*
 * Keeps all run state for a tower game played with Chinese characters: the boss cursor, its hit
 * points and the floor reached, the word pools that questions draw from, the gift order, the
 * sprites on display and the settlement figures. The work starts when the proxy is registered.
 * Init reads the entrance type, then loads or builds the save data, then sets the boss, floor and
 * sprite lists from it. During play, callers lower bossHp, advance the boss index and floor, and
 * call GetQuestion, which turns the boss index into a boss type, then a question type, then target
 * words drawn from pools without replacement. EndBack saves through SaveData and then leaves, with
 * the route chosen by the entrance type. Async resource loads use a cancellation token that is
 * cancelled when the proxy is removed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using App.Main;
using static Hotfix.Audio;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using static XPI.Res;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Table;
using Sequence = DG.Tweening.Sequence;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// PureMVC proxy that the challenge tower views and commands share; most members read or change
    /// fields that Init and InitSaveData prepare during registration.
    /// </summary>
    public class HlChallengeTowerProxy : BaseProxy
    {
        #region 玩法1

        /// <summary>
        /// Indexed by _currentBossIndex in GetCurrentBossBarShowPos, so the caller must assign an
        /// array with an entry for every boss index in use before reading positions.
        /// </summary>
        public Vector3[] bossBarShowPoints = null; //展示boss血量位置
        public Vector3 bossPos; //展示boss位置
        /// <summary>
        /// Counts down as the boss is hit. UpdateHp refills it from GetMaxHp only once it reaches
        /// zero or below, and SaveData stores it as towerBossHp for a later run.
        /// </summary>
        public int bossHp; //boss的挑战进度

        //Boss是否死亡
        private bool _isDead = false;

        //当前boss的序号
        private int _currentBossIndex;

        //Boss总数
        private readonly int _maxBossLength = 6;

        /// <summary>
        /// Cap on _currentFloor in AddFloor. It is also the default bar target in GetBossBarValue
        /// and the divisor of the breakthrough rate.
        /// </summary>
        public readonly int maxFloor = 40; //最大层数

        /// <summary>
        /// Prefix of the sound and voice asset paths built in this class.
        /// </summary>
        private const string BundleBasePath = "homelandchallengetower.seg";
        public const string NAME = "HlChallengeTowerProxy";


        /// <summary>
        /// Created lazily by Token, then cancelled and disposed in OnRemoved so that pending loads
        /// started through Token stop with the proxy.
        /// </summary>
        private CancellationTokenSource _tokenSource;

        /// <summary>
        /// The source is created on the first access while the proxy is not destroyed. An access
        /// after destruction with no source ever created throws instead of returning a token.
        /// </summary>
        protected CancellationToken Token
        {
            get
            {
                if (!Destroyed && _tokenSource == null)
                    _tokenSource = AppCore.CreateTokenSource(default);
                if (_tokenSource == null)
                {
                    throw new Exception("Mediator已经被销毁，TokenSource为null");
                }
                return _tokenSource.Token;
            }
        }

        /// <summary>
        /// Registers under NAME, which is the key other code uses to look up this proxy.
        /// </summary>
        public HlChallengeTowerProxy() : base(NAME)
        {
        }

        /// <summary>
        /// Init reads GameProxy, TableDataProxy and HomelandProxy from the facade and calls into
        /// them at once, so those proxies must already be registered when this one is.
        /// </summary>
        public override void OnRegister()
        {
            Init();
  
        }

        protected override void OnRegistered()
        {
        }

        /// <summary>
        /// Cancels before disposing, so awaits in LoadBossSprite, LoadFenLeiWordAudio,
        /// LoadTranscendenceRateSprite and LoadTitleSprite end with the proxy.
        /// </summary>
        protected override void OnRemoved()
        {
            if (_tokenSource != null && !_tokenSource.IsCancellationRequested)
                _tokenSource.Cancel();
            _tokenSource?.Dispose();
        }

        /// <summary>
        /// The flag is read by SaveData, where true resets the stored run, and is reported in
        /// EndBack. AddDeadSprite sets it once the dead list fills the display area.
        /// </summary>
        public void SetSpriteAllDead(bool isDead)
        {
            _isDead = isDead;
        }

        /// <summary>
        /// Picks the starting boss. After a completed first game, the saved index and hp are
        /// restored. A saved hp of zero or less means that boss was already beaten, so the run
        /// moves to the next boss and up one floor. Example: saved index 2 with hp 0 gives index 3,
        /// hp 6 and floor plus one. Otherwise bossHp is still zero, so UpdateHp fills it for the
        /// current index.
        /// </summary>
        public void InitBossInfo()
        {
            if (HasTowerFirstGame())
            {
                _currentBossIndex = _challengeTowerData.towerBossIndex;
                bossHp = _challengeTowerData.towerBossHp;
                if (bossHp <= 0)
                {
                    AddBossIndex();
                    AddFloor();
                }
            }
            else
            {
                UpdateHp();
            }
        }

        /// <summary>
        /// 获取最大Boss血量
        /// </summary>
        /// <returns></returns>
        public int GetMaxHp()
        {
            // Hit points per boss index: 4, 4, 4, 6, 6, 6, 10 for indexes 0 to 6, and 0 for any
            // other index. The running totals 4, 8, 12, 18, 24, 30, 40 equal the bar targets in
            // GetBossBarValue and maxFloor.
            int maxHp = 0;
            switch (_currentBossIndex)
            {
                case 0:
                    maxHp = 4;
                    break;
                case 1:
                    maxHp = 4;
                    break;
                case 2:
                    maxHp = 4;
                    break;
                case 3:
                    maxHp = 6;
                    break;
                case 4:
                    maxHp = 6;
                    break;
                case 5:
                    maxHp = 6;
                    break;
                case 6:
                    maxHp = 10;
                    break;
            }
            // The logged target floor is the current floor plus this boss's hp minus one. Example:
            // floor 1 with boss 0 gives 1 + 4 - 1 = 4.
            XPI.Log.Info($"当前关卡等级： {_currentFloor} + 定义hp ： {maxHp} + 目标奖励关卡：{_currentFloor + maxHp - 1}");
            return maxHp;
        }

        /// <summary>
        /// 更新HP
        /// </summary>
        public void UpdateHp()
        {
            // The refill happens only when hp is depleted, so a partial hp restored from the save,
            // or set by SetCheatBossHp, is kept.
            if (bossHp <= 0)
            {
                bossHp = GetMaxHp();
            }

            XPI.Log.Info($"更新当前血量 ： {bossHp}");
        }

        /// <summary>
        /// Writes hp directly with no bounds. A value of zero or less is replaced with the boss's
        /// full hp on the next UpdateHp.
        /// </summary>
        public void SetCheatBossHp(int hp)
        {
            bossHp = hp;
            XPI.Log.Info($"作弊设置当前血量 ： {bossHp}");
        }

        /// <summary>
        /// True only once the index has moved past _maxBossLength (6), that is, after AddBossIndex
        /// ran on the final boss.
        /// </summary>
        public bool CheckIsLastBossDie()
        {
            return _currentBossIndex > _maxBossLength;
        }
        
        /// <summary>
        /// Covers the final boss beaten before the index advanced: the index is 6 or more and hp
        /// has dropped to zero or below.
        /// </summary>
        public bool CheckIsLastBossDieForHp()
        {
            return CheckIsAddLastBossDie() && bossHp <= 0;
        }
        
        /// <summary>
        /// True when the current index is already 6 or higher, so the next AddBossIndex would pass
        /// the final boss.
        /// </summary>
        public bool CheckIsAddLastBossDie()
        {
            return (_currentBossIndex + 1) > _maxBossLength;
        }

        public void CheatSetBossIndex(int index)
        {
            _currentBossIndex = index;
        }

        /// <summary>
        /// The index is not clamped here. UpdateHp refills hp only when it is depleted, so calling
        /// this while the current boss still has hp carries that hp over to the next boss.
        /// </summary>
        public void AddBossIndex()
        {
            _currentBossIndex += 1;
            UpdateHp();
        }

        /// <summary>
        /// One-based boss number for the tower-finish event, capped at _maxBossLength + 1. Example:
        /// index 7 gives 8, which is capped to 7.
        /// </summary>
        private int GetDravedexEventBossIndex()
        {
            var index = _currentBossIndex + 1;
            if (index > _maxBossLength + 1)
            {
                index = _maxBossLength + 1;
            }

            return index;
        }

        #region 玩法页面需要

        /// <summary>
        /// 转盘需要转动次数
        /// </summary>
        /// <returns></returns>
        public int GetTurnTableCount()
        {
            // Spins scale with progress: one for bosses 0 and 1, two for bosses 2 to 4, and three
            // for every later index.
            switch (_currentBossIndex)
            {
                case 0:
                case 1:
                    return 1;
                case 2:
                case 3:
                case 4:
                    return 2;
                default:
                    return 3;
            }
        }

        #endregion

        /// <summary>
        /// 获取当前Boss索引
        /// </summary>
        /// <returns></returns>
        public int GetCurrentBossIndex()
        {
            return _currentBossIndex;
        }

        /// <summary>
        /// 返回Boss显示位置
        /// </summary>
        /// <returns></returns>
        public Vector3 GetCurrentBossBarShowPos()
        {
            // Throws if bossBarShowPoints is shorter than the current index allows; it relies on
            // the array set in field bossBarShowPoints.
            return bossBarShowPoints[_currentBossIndex];
        }

        public Vector3 GetBossBarShowPos(int index)
        {
            return bossBarShowPoints[index];
        }

        /// <summary>
        /// 指定Bosstype
        /// </summary>
        public HlTowerBossType GetCurrentBossType()
        {
            // Indexes 0 to 5 map to fixed types. Index 6 and anything higher fall to 小丑, whose
            // questions rotate through the six types in GetQuestionType.
            switch (_currentBossIndex)
            {
                case 0:
                    return HlTowerBossType.厨师;
                case 1:
                    return HlTowerBossType.画家;
                case 2:
                    return HlTowerBossType.裁缝;
                case 3:
                    return HlTowerBossType.清洁工;
                case 4:
                    return HlTowerBossType.打伞人;
                case 5:
                    return HlTowerBossType.魔术师;
                default:
                    return HlTowerBossType.小丑;
            }
        }

        /// <summary>
        /// 指定Bosstype
        /// </summary>
        public HlTowerBossType GetBossType(string name)
        {
            // Checks the substrings in this order and returns on the first match. A name that
            // matches none of them gives 小丑.
            if (name.Contains("Chef"))
                return HlTowerBossType.厨师;
            if (name.Contains("Artist"))
                return HlTowerBossType.画家;
            if (name.Contains("Tailor"))
                return HlTowerBossType.裁缝;
            if (name.Contains("Cleaner"))
                return HlTowerBossType.清洁工;
            if (name.Contains("UmbrellaMan"))
                return HlTowerBossType.打伞人;
            if (name.Contains("Magician"))
                return HlTowerBossType.魔术师;
            return HlTowerBossType.小丑;
        }

        /// <summary>
        /// 获取进度条 目标进度
        /// </summary>
        public int GetBossBarValue()
        {
            // Cumulative target for the progress bar: the sum of GetMaxHp over every boss up to
            // and including the current one. Example: boss 3 gives 4 + 4 + 4 + 6 = 18.
            switch (_currentBossIndex)
            {
                case 0:
                    return 4;
                case 1:
                    return 8;
                case 2:
                    return 12;
                case 3:
                    return 18;
                case 4:
                    return 24;
                case 5:
                    return 30;
                default:
                    return maxFloor;
            }
        }

        /// <summary>
        /// The count is mapped in the same order as GetCurrentBossType, with 6 and above giving the
        /// 小丑 portrait. Returns null when the load did not complete or the proxy was destroyed
        /// while waiting.
        /// </summary>
        public async UniTask<Sprite> LoadBossSprite(int count)
        {
            string bossSpritePath = string.Empty;
            switch (count)
            {
                case 0:
                    bossSpritePath = "homelandchallengetower.seg/ui/boss头像/厨师头像.png";
                    break;
                case 1:
                    bossSpritePath = "homelandchallengetower.seg/ui/boss头像/画家头像.png";
                    break;
                case 2:
                    bossSpritePath = "homelandchallengetower.seg/ui/boss头像/裁缝头像.png";
                    break;
                case 3:
                    bossSpritePath = "homelandchallengetower.seg/ui/boss头像/清洁工头像.png";
                    break;
                case 4:
                    bossSpritePath = "homelandchallengetower.seg/ui/boss头像/打伞人头像.png";
                    break;
                case 5:
                    bossSpritePath = "homelandchallengetower.seg/ui/boss头像/魔术师头像.png";
                    break;
                default:
                    bossSpritePath = "homelandchallengetower.seg/ui/boss头像/小丑头像.png";
                    break;
            }

            var gotSprite = await AppCore.Res.LoadAsync<Sprite>(bossSpritePath, Token);
            if (gotSprite.IsLoaded && !Destroyed)
            {
                return gotSprite.Result;
            }

            return null;
        }

        #endregion

        //----------------------------------------------玩法2----------------------------------------------//
        #region 玩法2

        public Camera mainCamera;

        private HomelandProxy _homelandProxy;
        private TableDataProxy _tableProxy;
        private GameProxy _gameProxy;

        /// <summary>
        /// Set in Init from the lock state that GameProxy reports for the 精灵之家 building. When true,
        /// HomelandProxy is told to force a return to the map.
        /// </summary>
        public bool isSpecialWithSpriteHouse;

        /// <summary>
        /// Read once in Init. It selects the save mode, the word pools, the new-get flag for gifts
        /// and the exit route in EndBack.
        /// </summary>
        private EntranceType _entranceType;

        public EntranceType EntranceType => _entranceType;

        #region 初始化和校验

        /// <summary>
        /// Order matters. The entrance type must be known before InitSaveData and InitGiftInfo
        /// because both branch on it. The answer lists must exist before any question is answered.
        /// InitSaveData uses _homelandProxy and _gameProxy, which are assigned first.
        /// </summary>
        private void Init()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>();
            _tableProxy = AppCore.Facade.GetProxy<TableDataProxy>();
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>();
            isSpecialWithSpriteHouse = _gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.精灵之家);
            if (isSpecialWithSpriteHouse)
            {
                _homelandProxy.SetForceReturnToMap();
            }

            // Captured before the save data is loaded, so the 学习限制 branch in InitSaveData sees the
            // right mode.
            _entranceType = _gameProxy.GetEnterType(true);
            CheckIsNeedPrompterGuide();
            _chosenQuestionType = new List<HlTowerQuestionType>();
            _allAnswerWordList = new List<string>();
            _allAnswerWrongWordList = new List<string>();
            InitSaveData();
            InitGiftInfo();
            InitQuestionInfo();
        }

        #endregion

        #region 结算和存档

        /// <summary>
        /// 结算返回
        /// </summary>
        public void EndBack()
        {
            // Saves before the finish events and scene change, so the stored run reflects the
            // final floor, boss and sprite lists.
            SaveData();
            // Reports the floor reached, the one-based boss number capped at seven, and whether
            // every displayed sprite died.
            AppCore.Facade.GetProxy<SharjahEventProxy>().SendTowerFinish(_currentFloor, GetDravedexEventBossIndex(), _isDead);
            AppCore.Facade.GetProxy<SharjahEventProxy>().SendSpriteFinish(SharjahEventProxy.SpriteHomeModule.挑战塔);
            switch (_entranceType)
            {
                case EntranceType.学习限制:
                    SendNotification("nativeloginmanagercmds_check_send_game_data");
                    //派发事件完成
                    AppCore.Facade.GetProxy<SharjahEventProxy>().SendFinishModule(SharjahEventProxy.ModuleType.精灵岛);
                    SendNotification("appcmd_open_map");
                    break;
                case EntranceType.精灵之家:
                    SendNotification("nativeloginmanagercmds_check_send_game_data");
                    // Records 挑战塔 as the entry type on GameProxy before the sprite house scene
                    // loads.
                    _gameProxy.SetEnterType(EntranceType.挑战塔);
                    var pro = AppCore.Facade.GetProxy<AssetUtilityProxy>();
                    pro.LoadSceneNotUnloadSegmentCatalog("homelandspritehouse.seg/homelandspritehouse.unity");
                    break;
                // Any other entrance leaves through HomelandProxy's back button handling.
                default:
                    _homelandProxy.ClickBackButton();
                    break;
            }
        }

        /// <summary>
        /// True when the saved run still had sprites on display when InitSaveData ran.
        /// </summary>
        public bool CheckIsContinueGame()
        {
            return _isContinueGame;
        }

        public bool HasTowerFirstGame()
        {
            return _isHasFirstGame;
        }

        /// <summary>
        /// A one-way switch. It writes only to the in-memory data; the flag reaches storage on the
        /// next SaveData, which in 学习限制 mode copies just this flag into the stored tower data.
        /// </summary>
        public void CompleteTowerFirstGame()
        {
            if (_isHasFirstGame == false)
            {
                _isHasFirstGame = true;
                _challengeTowerData.isFirstTowerGame = 1;
            }
        }

        #endregion

        #region 引导

        public bool isNeedPrompterGuide;

        /// <summary>
        /// The prompter guide is wanted only while GameProxy reports the forced-right guide as not
        /// yet done.
        /// </summary>
        private void CheckIsNeedPrompterGuide()
        {
            isNeedPrompterGuide = !_gameProxy.HlHasTowerForceRightGuide();
        }

        public bool CheckCanPrompterGuide()
        {
            // Three conditions must all hold: the guide is still wanted, a question is on screen
            // (isInQuestionState), and GameProxy still has forced-right uses left.
            return isNeedPrompterGuide && isInQuestionState && _gameProxy.HlGetForceRightCount() > 0;
        }

        /// <summary>
        /// Clears the local flag at once, so CheckCanPrompterGuide turns false in this run, and
        /// lets GameProxy record completion.
        /// </summary>
        public void HlCompleteTowerForceRightGuide()
        {
            isNeedPrompterGuide = false;
            _gameProxy.HlCompleteTowerForceRightGuide();
        }

        #endregion

        #region 题型管理

        private bool _isHasFirstGame = false;

        /// <summary>
        /// Consecutive right answers, kept in the range 1 to 10 by AddComboCount and set to 0 by
        /// ReSetComboCount.
        /// </summary>
        private int _comboCount;

        public bool isFirstQuestion = false;
        public bool isInQuestionState = false; //是否处于做题状态，方便引导，当做题时才可触发引导点击

        /// <summary>
        /// Starts at 1 or at the saved floor in InitSaveData. AddFloor clamps it to maxFloor;
        /// SetFloor does not.
        /// </summary>
        private int _currentFloor;

        /// <summary>
        /// Redraw limit for the download-checked word draws before they give up and use a default
        /// word.
        /// </summary>
        private readonly int _maxRandomCount = 15;

        /// <summary>
        /// Question types already given, checked and added through CheckQuestionTypeIsChosen and
        /// AddQuestionTypeIsChosen without duplicates.
        /// </summary>
        private List<HlTowerQuestionType> _chosenQuestionType;
        private List<string> _learnedWords;
        /// <summary>
        /// Each word pool is a copy that loses the words drawn from it and is rebuilt from its
        /// source list when empty, so words do not repeat until a pool is used up.
        /// </summary>
        private List<string> _lastFiveLessonsWords;
        private List<HlTowerQuestionType> _randomQuestionTypes;
        private List<string> _allWords;
        private List<string> _defaultWords;

        /// <summary>
        /// Maps each classification word to its HlFenLei TYPE. It is filled in InitFenLeiData and
        /// read by GetClassifyWordType.
        /// </summary>
        private Dictionary<string, string> _classifyWordDictionary;
        /// <summary>
        /// Holds every TYPE in reordered sequence. GetWordFormAllClassifyWords rotates it by moving
        /// the front entry to the back.
        /// </summary>
        private List<string> _randomClassifyTypes;
        private List<string> _allClassifyWords;

        /// <summary>
        /// IDs of HlTongYinZiXingJinZi rows that have usable form data. Words are accepted for 找茬
        /// only if they appear here.
        /// </summary>
        private List<string> _allSimilarityWords;
        /// <summary>
        /// Distinct words asked this run (_allAnswerWordList) and distinct words answered wrong
        /// (_allAnswerWrongWordList). GetSettlementWord and CheckDirectEnd read both.
        /// </summary>
        private List<string> _allAnswerWordList;
        private List<string> _allAnswerWrongWordList;


        /// <summary>
        /// 检查当前Boss的出题类型是否已经出过
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool CheckQuestionTypeIsChosen(HlTowerQuestionType type)
        {
            return _chosenQuestionType.Contains(type);
        }

        /// <summary>
        /// 添加当前Boss的出题类型已经出过
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public void AddQuestionTypeIsChosen(HlTowerQuestionType type)
        {
            // Ignores duplicates, so the list holds each type at most once.
            if (_chosenQuestionType.Contains(type))
                return;

            _chosenQuestionType.Add(type);
        }

        /// <summary>
        /// 添加层数
        /// </summary>
        /// <param name="count">添加数</param>
        public void AddFloor(int count = 1)
        {
            // Clamps at maxFloor. Example: floor 39 plus 3 gives 42, stored as 40. Negative counts
            // are not clamped from below.
            _currentFloor += count;
            if (_currentFloor >= maxFloor)
            {
                _currentFloor = maxFloor;
            }
        }

        /// <summary>
        /// Writes the floor without clamping, unlike AddFloor.
        /// </summary>
        public void SetFloor(int floor)
        {
            _currentFloor = floor;
        }

        public void SetToMaxFloor()
        {
            _currentFloor = maxFloor;
        }

        /// <summary>
        /// 获取当前层数
        /// </summary>
        /// <returns></returns>
        public int GetFloor()
        {
            return _currentFloor;
        }

        /// <summary>
        /// 增加连对数并限制最大值
        /// </summary>
        public void AddComboCount()
        {
            // Wraps rather than saturates. After ten right answers in a row the next one yields 1,
            // not 11.
            _comboCount++;
            _comboCount = _comboCount > 10 ? 1 : _comboCount;
            Log.Info($"连对次数{_comboCount}", Color.green);
        }

        /// <summary>
        /// 获取连对数
        /// </summary>
        public int GetComboCount()
        {
            return _comboCount;
        }

        /// <summary>
        /// 重设连对数
        /// </summary>
        public void ReSetComboCount()
        {
            _comboCount = 0;
        }

        #region 题型特效管理

        /// <summary>
        /// _oriParent is the effect root given to SetQuestionEffect. The child transforms found
        /// under it are moved and shown by PlayPrepareEffect and PlayAttackEffect.
        /// </summary>
        private Transform _oriParent;

        private Transform _rightPrepareEffect_1; //正确蓄力

        private Transform[] _rightAttackEffects; //正确攻击

        private Transform _wrongPrepareEffect_1; //错误蓄力

        private Transform _wrongAttackEffect_1; //错误攻击

        /// <summary>
        /// Must run before either Play method. The right-attack container's children are read
        /// directly, so that container must exist. The prepare and wrong effects are looked up by
        /// exact name and checked for null where they are played.
        /// </summary>
        public void SetQuestionEffect(Transform effectParent)
        {
            _oriParent = effectParent;
            _rightPrepareEffect_1 = _oriParent.Find("正确-魔法汇聚特效1_Holder");
            var effect2Parent = _oriParent.Find("正确-魔法攻击特效");
            var length2 = effect2Parent.childCount;
            // Filled in child order. PlayAttackEffect uses child 0 for a single hit and the first
            // children in order for a volley.
            _rightAttackEffects = new Transform[length2];
            for (var i = 0; i < length2; i++)
            {
                _rightAttackEffects[i] = effect2Parent.GetChild(i);
            }

            _wrongPrepareEffect_1 = _oriParent.Find("错误-魔法汇聚特效1_Holder");
            _wrongAttackEffect_1 = _oriParent.Find("错误-魔法攻击特效1_Holder");
        }

        /// <summary>
        /// 播放激活特效
        /// </summary>
        /// <param name="isRight"></param>
        /// <returns></returns>
        public float PlayPrepareEffect(Vector3 pos, bool isRight = true)
        {
            // Vector3 is a struct, so these offsets change only the local copy and not the
            // caller's position. The 0.5 returned is a fixed wait time for the caller, returned
            // even when the effect transform is missing.
            pos.z += 50;
            if (isRight)
            {
                Audio.Sound.Play($"{BundleBasePath}/audio/sound/sfxcgjld02013.ogg");
                if (_rightPrepareEffect_1 != null)
                {
                    _rightPrepareEffect_1.position = pos;
                    App.Main.EffectManager.ShowHolders("正确-魔法汇聚特效1_Holder",
                        _rightPrepareEffect_1.gameObject);
                }
            }
            else
            {
                Audio.Sound.Play($"{BundleBasePath}/audio/sound/sfxcgjld02018.ogg");
                // The wrong effect is moved a further 55 units along x after the z offset.
                pos.x += 55;
                if (_wrongPrepareEffect_1 != null)
                {
                    _wrongPrepareEffect_1.position = pos;
                    App.Main.EffectManager.ShowHolders("错误-魔法汇聚特效1_Holder",
                        _wrongPrepareEffect_1.gameObject);
                }
            }

            return 0.5f;
        }

        /// <summary>
        /// 播放攻击特效
        /// </summary>
        /// <param name="pos">特效起始位置</param>
        /// <param name="targetPos">特效终点位置</param>
        /// <param name="isRight">是不是正确</param>
        /// <param name="count">当count为1时只会打一次，其余的为满打</param>
        /// <returns>返回攻击持续时间</returns>
        public float PlayAttackEffect(Vector3 pos, Vector3 targetPos, bool isRight, int count = 1)
        {
            // For a right answer, count 1 flies child 0 to the target in 0.65 seconds. Counts 3, 6
            // and 10 launch 2, 4 or 6 projectiles 0.3 seconds apart, and any other count launches
            // none. The wrong branch flies one wrong-attack effect.
            pos.z -= 50;
            if (isRight)
            {
                if (count == 1)
                {
                    var effectTf = _rightAttackEffects[0];
                    if (effectTf != null)
                    {
                        effectTf.position = pos;
                        Audio.Sound.Play($"{BundleBasePath}/audio/sound/sfxcgjld02015.ogg");
                        App.Main.EffectManager.ShowHolders(effectTf.name, effectTf.gameObject);
                        CurveMover.Move(effectTf.gameObject, targetPos, 0.65f,
                            callback: () => { App.Main.EffectManager.HideHolders(effectTf.name, effectTf.gameObject); });
                    }

                    return 0.65f;
                }

                var length = 0;
                switch (count)
                {
                    case 3:
                        length = 2;
                        break;
                    case 6:
                        length = 4;
                        break;
                    case 10:
                        length = 6;
                        break;
                }

                // Caps the volley at the number of attack children found by SetQuestionEffect.
                if (length > _rightAttackEffects.Length)
                {
                    length = _rightAttackEffects.Length;
                }

                for (var i = 0; i < length; i++)
                {
                    var effectTf = _rightAttackEffects[i];
                    effectTf.position = pos;
                    if (effectTf != null)
                    {
                        // A for loop shares one variable across iterations, so the callbacks
                        // capture this per-iteration copy to send the right index in the hit
                        // notification.
                        var index = i;
                        // Each launch is delayed by i times 0.3 seconds. SetLink ties the tween to
                        // the effect's GameObject, so DOTween kills it if that object is
                        // destroyed.
                        DOTween.Sequence().AppendInterval(i * 0.3f).AppendCallback(() =>
                        {
                            Audio.Sound.Play($"{BundleBasePath}/audio/sound/sfxcgjld02015.ogg");
                            App.Main.EffectManager.ShowHolders(effectTf.name, effectTf.gameObject);
                            CurveMover.Move(effectTf.gameObject, targetPos, 0.65f, callback: () =>
                            {
                                // Sent once per projectile on arrival, with the projectile index
                                // and 1 as arguments.
                                AppCore.Facade.SendNotification("homelandcmds_do_hit_npc", index, 1);
                                App.Main.EffectManager.HideHolders(effectTf.name, effectTf.gameObject);
                            });
                        }).SetLink(effectTf.gameObject);
                    }
                }

                // The total duration is the last launch's delay plus one flight. Example: count 10
                // with six children gives 0.65 + 5 × 0.3 = 2.15 seconds.
                return 0.65f + (length - 1) * 0.3f;
            }

            Audio.Sound.Play($"{BundleBasePath}/audio/sound/sfxcgjld02015.ogg");
            if (_wrongAttackEffect_1 != null)
            {
                _wrongAttackEffect_1.position = pos;
                App.Main.EffectManager.ShowHolders("错误-魔法攻击特效1_Holder",
                    _wrongAttackEffect_1.gameObject);
                CurveMover.Move(_wrongAttackEffect_1.gameObject, targetPos, 0.65f,
                    callback: () => { App.Main.EffectManager.HideHolders("错误-魔法攻击特效1_Holder", _wrongAttackEffect_1.gameObject); });
            }

            return 0.65f;
        }

        #endregion


        /// <summary>
        /// 屏幕坐标转换到对象当前所在层
        /// </summary>
        /// <returns></returns>
        public Vector3 ScreenToWorldPos(Vector3 objPos, Vector3 targetPos)
        {
            // Converts a UI-space position into a world point at the depth of objPos. The position
            // goes to screen space through the UI camera, then a ray from mainCamera is cut by the
            // plane facing along z that passes through objPos. mainCamera must be assigned first.
            var screenPos = RectTransformUtility.WorldToScreenPoint(AppCore.UI.UICamera, targetPos);
            var targetDepth = new Plane(Vector3.forward, objPos);
            var ray = mainCamera.ScreenPointToRay(screenPos);
            targetDepth.Raycast(ray, out var distanceToPlane);
            return ray.GetPoint(distanceToPlane);
        }

        public Vector3 WorldToScreenPos(Vector3 targetPos)
        {
            // The reverse path: mainCamera world to screen, then screen to UI camera world. z is
            // zeroed so the result lies on the UI plane.
            var pos = mainCamera.WorldToScreenPoint(targetPos);
            pos = AppCore.UI.UICamera.ScreenToWorldPoint(pos);
            pos.z = 0;
            return pos;
        }

        #region 音素相关

        /// <summary>
        /// Returns null if the proxy was destroyed while the clip loaded, so callers must handle
        /// null.
        /// </summary>
        public async UniTask<AudioClip> LoadWordAudioFormPronunciation(string word)
        {
            Log.Info("=====加载读音：" + word);
            var gotRes = await AppCore.Facade.GetProxy<ResourceUtilityProxy>()
                .LoadWordAudioFormPronunciation(word);
            if (Destroyed) return null;
            return gotRes;
        }

        /// <summary>
        /// The path uses the lowercase voice key of the word's classification type. The word must
        /// be in _classifyWordDictionary and its type must have an HlFenLei row. Returns null when
        /// the load does not complete.
        /// </summary>
        public async UniTask<AudioClip> LoadFenLeiWordAudio(string word)
        {
            Log.Info("=====加载分类类型读音：" + word);
            var gotTypeSound =
                await AppCore.Res.LoadAsync<AudioClip>(
                    $"{BundleBasePath}/audio/fenleivoice/{GetClassifyWordTypeVoiceKey(word)}.ogg", Token);

            if (gotTypeSound.IsLoaded)
            {
                return gotTypeSound.Result;
            }

            return null;
        }

        #endregion

        #endregion

        #region 礼物相关

        /// <summary>
        /// _giftSeedCount is the cursor into the reordered _giftSeeds; _giftMenuCount does the same
        /// for _giftMenus. AddGiftCount advances both.
        /// </summary>
        private int _giftSeedCount = 0;
        private HlToolDes[] _giftSeeds;
        /// <summary>
        /// Filled in the background by LoadAllSeedSprite. Lookups fall back to HomelandProxy's
        /// synchronous loader until an entry exists.
        /// </summary>
        private Dictionary<string, Sprite> _seedSpriteDic;

        private int _giftMenuCount = 0;
        private HlToolDes[] _giftMenus;

        /// <summary>
        /// Cached sprites for the current gift. The seed sprite is checked against the current seed
        /// by name; the menu sprite is kept once loaded.
        /// </summary>
        private Sprite _currentGiftSeedSprite;
        private Sprite _currentGiftMenuSprite;

        public HlToolDes growingArea;

        /// <summary>
        /// False when the run was entered from 精灵之家. The value is passed to every GameProxy save
        /// and unlock call made through this proxy.
        /// </summary>
        public bool isNeedAddNewGet = true;

        /// <summary>
        /// Builds six seed gifts and seven food gifts, reorders each with OutOfOrder, then starts
        /// the seed sprite loads. These loads run as async void, so Init does not wait for them.
        /// </summary>
        private void InitGiftInfo()
        {
            isNeedAddNewGet = !_entranceType.Equals(EntranceType.精灵之家);
            _giftSeeds = new[]
            {
                HlToolDes.种植区_种子道具_蘑菇,
                HlToolDes.种植区_种子道具_玉米,
                HlToolDes.种植区_种子道具_辣椒,
                HlToolDes.种植区_种子道具_草莓,
                HlToolDes.种植区_种子道具_西瓜,
                HlToolDes.种植区_种子道具_柠檬
            };
            _giftSeeds.OutOfOrder();
            _giftMenus = new[]
            {
                HlToolDes.特殊食物_山楂棒,
                HlToolDes.特殊食物_鳕鱼肠,
                HlToolDes.特殊食物_薯条,
                HlToolDes.特殊食物_刨冰,
                HlToolDes.特殊食物_洋葱圈,
                HlToolDes.特殊食物_小馒头,
                HlToolDes.特殊食物_糖葫芦
            };
            _giftMenus.OutOfOrder();
            growingArea = HlToolDes.种植区_新家具_种子车;
            LoadAllSeedSprite();
        }

        /// <summary>
        /// 增加挑战塔礼物记录
        /// </summary>
        /// <param name="addCount"></param>
        public void HlSaveTowerTool(HlToolDes getToolName, bool isSave = true, int addCount = 1)
        {
            // Forwards to GameProxy with isNeedAddNewGet added. isSave and addCount are passed
            // through unchanged.
            _gameProxy.HlSaveTowerTool(getToolName, isSave, addCount, isNeedAddNewGet);
        }

        /// <summary>
        /// 增加挑战塔信封记录
        /// </summary>
        public void AddUnlockToolData(string toolName, HlToolType type, bool isSave = true)
        {
            _gameProxy.AddUnlockToolData(toolName, type, isSave, isNeedAddNewGet);
        }

        public bool CheckIsGotTool(HlToolDes hlToolDes)
        {
            return _gameProxy.CheckIsGotTool(hlToolDes);
        }

        public bool CheckIsGotGrowingAreaTool()
        {
            return CheckIsGotTool(growingArea);
        }

        /// <summary>
        /// Loads seed sprites one at a time. SuppressCancellationThrow returns a tuple instead of
        /// throwing, and Item2 holds the sprite. The loop stops if the proxy is destroyed between
        /// loads. TryAdd ignores a repeated name.
        /// </summary>
        private async void LoadAllSeedSprite()
        {
            _seedSpriteDic = new Dictionary<string, Sprite>();
            for (var i = 0; i < _giftSeeds.Length; i++)
            {
                var toolName = _giftSeeds[i].ToString();
                var gotRes =
                    await _homelandProxy.LoadToolSprintAsync(toolName).SuppressCancellationThrow();
                var sprite = gotRes.Item2;
                if (Destroyed) return;
                _seedSpriteDic.TryAdd(toolName, sprite);
            }
        }

        /// <summary>
        /// 读出种子名字
        /// </summary>
        public void ReadSeedName()
        {
            // Reads the name of the seed at the current cursor through HomelandProxy.
            _homelandProxy.ReadToolShowName(GetGiftSeedType().ToString(), true);
        }

        /// <summary>
        /// 获取一个礼物菜单类型
        /// </summary>
        /// <returns></returns>
        public HlToolDes GetGiftMenuType()
        {
            return _giftMenus[_giftMenuCount];
        }

        /// <summary>
        /// 获取一个礼物种子类型
        /// </summary>
        /// <returns></returns>
        public HlToolDes GetGiftSeedType()
        {
            return _giftSeeds[_giftSeedCount];
        }

        /// <summary>
        /// Returns the two seeds offered together: the current one and the next. At the end of the
        /// array the second one wraps to index 0. Example: six seeds with cursor 5 give {seeds[5],
        /// seeds[0]}.
        /// </summary>
        public HlToolDes[] GetTwoGiftSeedType()
        {
            XPI.Log.Info($"种子最大长度{_giftSeeds.Length}，当前长度{_giftSeedCount}", Color.green);
            if (_giftSeedCount + 1 < _giftSeeds.Length)
            {
                return new[] { _giftSeeds[_giftSeedCount], _giftSeeds[_giftSeedCount + 1] };
            }

            return new[] { _giftSeeds[_giftSeedCount], _giftSeeds[0] };
        }

        /// <summary>
        /// Uses the async cache first and loads synchronously through HomelandProxy when the seed
        /// is not cached yet.
        /// </summary>
        public Sprite GetGiftSeedSprite(string seedType)
        {
            if (_seedSpriteDic.TryGetValue(seedType, out var sprite))
            {
                return sprite;
            }
            else
            {
                return GetToolSprite(seedType);
            }
        }

        public Sprite GetToolSprite(string seedType)
        {
            return _homelandProxy.LoadToolSprint(seedType);
        }

        /// <summary>
        /// Reloads only when the current seed changes. The change is detected by comparing the
        /// cached sprite's name to the seed's enum name, so sprite names must match tool names for
        /// the cache to hold.
        /// </summary>
        public Sprite GetGiftSeedSprite()
        {
            var currentTool = GetGiftSeedType().ToString();
            if (_currentGiftSeedSprite == null || !_currentGiftSeedSprite.name.Equals(currentTool))
            {
                _currentGiftSeedSprite = _seedSpriteDic.TryGetValue(currentTool, out var sprite)
                    ? sprite
                    : GetToolSprite(currentTool);
            }

            return _currentGiftSeedSprite;
        }

        /// <summary>
        /// Returns sprites in the current reordered seed order, not declaration order.
        /// </summary>
        public Sprite[] GetAllGiftSeedSprite()
        {
            int length = _giftSeeds.Length;
            Sprite[] gotSprites = new Sprite[length];
            for (int i = 0; i < length; i++)
            {
                gotSprites[i] = GetGiftSeedSprite(_giftSeeds[i].ToString());
            }

            return gotSprites;
        }

        /// <summary>
        /// Saves seeds 1 to 5 with isSave false and seed 0 last with the default isSave true, so
        /// only the final call asks GameProxy to save.
        /// </summary>
        public void GetAllGiftSeedAndSave()
        {
            for (int i = 1; i < _giftSeeds.Length; i++)
            {
                HlSaveTowerTool(_giftSeeds[i], false);
            }
            HlSaveTowerTool(_giftSeeds[0]);
        }

        /// <summary>
        /// Loads once and then keeps returning the first sprite loaded. Unlike the seed version, it
        /// is not compared with the current menu type.
        /// </summary>
        public Sprite GetGiftMenuSprite()
        {
            if (_currentGiftMenuSprite == null)
            {
                _currentGiftMenuSprite = GetToolSprite(GetGiftMenuType().ToString());
            }

            return _currentGiftMenuSprite;
        }

        /// <summary>
        /// Moves the cursor of whichever gift list contains the type. At the end of a list, the
        /// cursor resets to 0 and the list is reordered. If the previous last item comes out first,
        /// it is swapped to the end so it is not offered twice in a row. Example: seven menus with
        /// cursor 6 reset to 0.
        /// </summary>
        public void AddGiftCount(HlToolDes type)
        {
            for (int i = 0; i < _giftMenus.Length; i++)
            {
                if (_giftMenus[i].Equals(type))
                {
                    var length = _giftMenus.Length;

                    if ((_giftMenuCount + 1) >= length)
                    {
                        var lastData = _giftMenus[length - 1];
                        _giftMenuCount = 0;
                        _giftMenus.OutOfOrder();
                        if (_giftMenus[_giftMenuCount].Equals(lastData))
                        {
                            _giftMenus[_giftMenuCount] = _giftMenus[length - 1];
                            _giftMenus[length - 1] = lastData;
                        }
                    }
                    else
                    {
                        _giftMenuCount++;
                    }

                    return;
                }
            }

            for (int i = 0; i < _giftSeeds.Length; i++)
            {
                if (_giftSeeds[i].Equals(type))
                {
                    var length = _giftSeeds.Length;
                    // For seeds the player chose one of the pair from GetTwoGiftSeedType. If the
                    // second was taken, the two are swapped so the taken seed sits at the cursor.
                    // After the cursor moves, the one not taken is offered next.
                    var twoSeeds = GetTwoGiftSeedType();
                    if ((_giftSeedCount + 1) >= length)
                    {
                        if (type.Equals(twoSeeds[1]))
                        {
                            (_giftSeeds[_giftSeedCount], _giftSeeds[0]) = (_giftSeeds[0], _giftSeeds[_giftSeedCount]);
                        }

                        // After any swap the taken seed sits at the last slot. Keeping it out of
                        // slot 0 after the reorder stops the seed just given from leading the next
                        // round.
                        var lastData = _giftSeeds[length - 1];
                        _giftSeedCount = 0;
                        _giftSeeds.OutOfOrder();
                        if (_giftSeeds[_giftSeedCount].Equals(lastData))
                        {
                            _giftSeeds[0] = _giftSeeds[length - 1];
                            _giftSeeds[length - 1] = lastData;
                        }
                    }
                    else
                    {
                        if (type.Equals(twoSeeds[1]))
                        {
                            (_giftSeeds[_giftSeedCount], _giftSeeds[_giftSeedCount + 1]) = (_giftSeeds[_giftSeedCount + 1], _giftSeeds[_giftSeedCount]);
                        }

                        _giftSeedCount++;
                    }

                    return;
                }
            }
        }

        #endregion

        #region 出题

        /// <summary>
        /// 初始化题型数据
        /// </summary>
        private void InitQuestionInfo()
        {
            // Builds the classification and similarity lookups that the question draws depend on.
            InitFenLeiData();
            InitSimilarityData();
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each word may belong to only one HlFenLei
        /// row in the table.
        /// </summary>
        private void InitFenLeiData()
        {
            _classifyWordDictionary = new Dictionary<string, string>();
            _randomClassifyTypes = new List<string>();
            var fenleis = Finder.All<HlFenLei>();
            for (int i = 0; i < fenleis.Count; i++)
            {
                var data = fenleis[i];
                _randomClassifyTypes.Add(data.TYPE);
                for (int j = 0; j < data.Words.Length; j++)
                {
                    _classifyWordDictionary.Add(data.Words[j], data.TYPE);
                }
            }

            _randomClassifyTypes.OutOfOrder();
        }

        /// <summary>
        /// Keeps each row's ID once and skips null rows and rows whose first Same_form entry is
        /// "-".
        /// </summary>
        private void InitSimilarityData()
        {
            _allSimilarityWords = new List<string>();
            var similarities = Finder.All<HlTongYinZiXingJinZi>();
            for (int i = 0; i < similarities.Count; i++)
            {
                var data = similarities[i];
                if (data == null)
                    continue;
                if (data.Same_form[0] == "-")
                    continue;
                if (_allSimilarityWords.Contains(data.ID))
                    continue;
                _allSimilarityWords.Add(data.ID);
            }
        }

        /// <summary>
        /// While set to a non-empty string, GetTargetWord returns this word for every question,
        /// whatever the boss or question type.
        /// </summary>
        public void SetCheatWord(string cheatWord)
        {
            _cheatWord = cheatWord;
        }

        /// <summary>
        /// Diagnostic pass over the learned words. For each word it logs whether its segment still
        /// needs an update and lists its two-character terms, and it logs an error when a word has
        /// none.
        /// </summary>
        private void TestQuestion()
        {
            List<string> words = new List<string>(_homelandProxy.GetLearnedWordLists(true));
            var proxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>();
            var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>();
            var dataProxy = AppCore.Facade.GetProxy<TableDataProxy>();
            for (int i = 0; i < words.Count; i++)
            {
                if (proxy.CheckNeedUpdateSegment(segmentProxy.GetTargetWordSegmentName(words[i])))
                {
                    var data = dataProxy.GetWordData(words[i]);
                    Log.Info($"{words[i]} 需要下载 ：{data.Terms.Length}", UnityEngine.Color.magenta);
                    var terms = dataProxy.GetWordTerms(words[i]);
                    List<string> twoCollocations = new List<string>();
                    for (int j = 0; j < terms.Count; j++)
                    {
                        if (terms[j].Length == 2)
                        {
                            twoCollocations.Add(terms[j]);
                        }
                    }

                    for (int k = 0; k < twoCollocations.Count; k++)
                    {
                        Log.Info(($"----绑定词组：" + twoCollocations[k]), UnityEngine.Color.magenta);
                    }

                    if (twoCollocations.Count == 0)
                    {
                        Log.Error(($"{words[i]}没有找到对应的词组 检查"));
                    }
                }
                else
                {
                    var data = dataProxy.GetWordData(words[i]);
                    Log.Info($"{words[i]} 已经下载  ：{data.Terms.Length}", UnityEngine.Color.green);
                    var terms = dataProxy.GetWordTerms(words[i]);
                    List<string> twoCollocations = new List<string>();
                    for (int j = 0; j < terms.Count; j++)
                    {
                        if (terms[j].Length == 2)
                        {
                            twoCollocations.Add(terms[j]);
                        }
                    }

                    for (int k = 0; k < twoCollocations.Count; k++)
                    {
                        Log.Info(($"----绑定词组：" + twoCollocations[k]), UnityEngine.Color.green);
                    }

                    if (twoCollocations.Count == 0)
                    {
                        Log.Error(($"{words[i]}没有找到对应的词组 检查"));
                    }
                }
            }
        }

        /// <summary>
        /// 获取题目信息
        /// </summary>
        /// <returns></returns>
        public HlTowerQuestionData GetQuestion()
        {
            // Uses the current boss index only, so calls between boss changes get the same
            // question type except for 小丑, which draws a new one each time.
            var bossType = GetCurrentBossType();
            var questionType = GetQuestionType(bossType);
            return new HlTowerQuestionData
            {
                questionType = questionType,
                targetWords = GetTargetWord(bossType, questionType)
            };
        }

        /// <summary>
        /// 获取题型
        /// </summary>
        private HlTowerQuestionType GetQuestionType(HlTowerBossType bossType)
        {
            // Fixed one-to-one mapping for the first six boss types. 小丑 and any unknown type take
            // a random type.
            switch (bossType)
            {
                case HlTowerBossType.厨师:
                    return HlTowerQuestionType.听音辨字;
                case HlTowerBossType.画家:
                    return HlTowerQuestionType.听音组词;
                case HlTowerBossType.裁缝:
                    return HlTowerQuestionType.记忆字卡;
                case HlTowerBossType.清洁工:
                    return HlTowerQuestionType.判断题;
                case HlTowerBossType.打伞人:
                    return HlTowerQuestionType.找茬;
                case HlTowerBossType.魔术师:
                    return HlTowerQuestionType.听音选词;
                case HlTowerBossType.小丑:
                default:
                    return RandomQuestionType();
            }
        }

        /// <summary>
        /// A bag of the six types drawn without replacement and refilled when empty. Six
        /// consecutive 小丑 questions that start from a full bag cover each type once. Random.Range
        /// with ints excludes the upper bound.
        /// </summary>
        private HlTowerQuestionType RandomQuestionType()
        {
            if (_randomQuestionTypes == null || _randomQuestionTypes.Count == 0)
            {
                _randomQuestionTypes = new List<HlTowerQuestionType>()
                {
                    HlTowerQuestionType.听音辨字,
                    HlTowerQuestionType.听音组词,
                    HlTowerQuestionType.记忆字卡,
                    HlTowerQuestionType.判断题,
                    HlTowerQuestionType.找茬,
                    HlTowerQuestionType.听音选词
                };
            }
            var type = _randomQuestionTypes[UnityEngine.Random.Range(0, _randomQuestionTypes.Count)];
            _randomQuestionTypes.Remove(type);
            return type;
        }

        private string _cheatWord;

        /// <summary>
        /// 获取目标字
        /// </summary>
        /// <param name="bossType"></param>
        /// <param name="questionType"></param>
        /// <returns></returns>
        private string[] GetTargetWord(HlTowerBossType bossType, HlTowerQuestionType questionType)
        {
            // The source pool depends on the boss and entrance. In 学习限制 mode, 厨师, 裁缝, 清洁工 and 画家
            // draw from the previous-lesson words instead of all learned words. 画家 and 魔术师 also
            // need the word's segment to be downloaded, and 魔术师 needs a two-character term.
            if (!_cheatWord.IsNullOrEmpty())
            {
                Log.Info($"强制作弊抽字：{_cheatWord}Boss类型{bossType} 题型{questionType}", Color.green);
                return new string[] { _cheatWord };
            }

            string[] words = null;
            switch (bossType)
            {
                case HlTowerBossType.厨师:
                case HlTowerBossType.裁缝:
                case HlTowerBossType.清洁工:
                    words = new string[]
                    {
                        _entranceType.Equals(EntranceType.学习限制) ? GetLastFiveLessonsWord() : GetLearnedWord()
                    };
                    break;
                case HlTowerBossType.画家:
                    words = new string[]
                    {
                        _entranceType.Equals(EntranceType.学习限制) ? GetGetLastFiveLessonsDownloadWord() : GetLearnedDownloadWord()
                    };
                    break;
                case HlTowerBossType.打伞人:
                    // 打伞人 draws from every word in the table, limited to words with similarity
                    // data.
                    words = new string[] { GetWordFormAllAndCheck(questionType) };
                    break;
                case HlTowerBossType.魔术师:
                    words = new string[] { GetLearnedDownloadWord(true) };
                    break;
                case HlTowerBossType.小丑:
                default:
                    switch (questionType)
                    {
                        case HlTowerQuestionType.听音组词:
                            words = new string[] { GetLearnedDownloadWord() };
                            break;
                        case HlTowerQuestionType.听音选词:
                            words = new string[] { GetLearnedDownloadWord(true) };
                            break;
                        case HlTowerQuestionType.找茬:
                            words = new string[] { GetWordFormAllAndCheck(questionType) };
                            break;
                        default:
                            words = new string[] { GetLearnedWord() };
                            break;
                    }
                    break;
            }

            if (words != null && words.Length > 0)
            {
                Log.Info($"抽取字{words[0]} Boss类型{bossType} 题型{questionType}", Color.green);
            }
            else
            {
                Log.Error($"抽取字出现问题：words!=null：{words != null}  words.Length：{words.Length}");
                words = new string[] { _homelandProxy.GetDefaultWordLists()[0] };
                Log.Info($"抽取字{words[0]} Boss类型{bossType} 题型{questionType}", Color.green);
            }
            return words;
        }

        /// <summary>
        /// Redraws until CheckIsExistQuestion accepts a word. Rejected words were already removed
        /// from _allWords by GetWordFormAll, so they are added back afterwards and stay available
        /// to later draws.
        /// </summary>
        private string GetWordFormAllAndCheck(HlTowerQuestionType questionType)
        {
            var word = GetWordFormAll();
            List<string> wrongList = new List<string>();
            int count = 0;
            while (!CheckIsExistQuestion(word, questionType))
            {
                wrongList.Add(word);
                word = GetWordFormAll();
                count++;
            }

            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    AddWordToAll(wrongList[i]);
                }
            }

            return word;
        }

        /// <summary>
        /// Rotates the type list, taking the front entry and moving it to the back. It then returns
        /// and removes the first pool word of that type, or a random pool word if none is left.
        /// Example: types [A, B, C] serve A and become [B, C, A].
        /// </summary>
        private string GetWordFormAllClassifyWords()
        {
            if (_allClassifyWords == null || _allClassifyWords.Count <= 0)
            {
                _allClassifyWords = new List<string>();
                var fenleis = Finder.All<HlFenLei>();
                for (int i = 0; i < fenleis.Count; i++)
                {
                    _allClassifyWords.AddRange(fenleis[i].Words);
                }

                _allClassifyWords.OutOfOrder();
            }

            var type = _randomClassifyTypes[0];
            _randomClassifyTypes.Remove(type);
            _randomClassifyTypes.Add(type);

            for (int i = 0; i < _allClassifyWords.Count; i++)
            {
                var data = _allClassifyWords[i];
                if (GetClassifyWordType(data).Equals(type))
                {
                    _allClassifyWords.Remove(data);
                    return data;
                }
            }

            var word = _allClassifyWords[UnityEngine.Random.Range(0, _allClassifyWords.Count)];
            _allClassifyWords.Remove(word);
            return word;
        }

        /// <summary>
        /// Returns the entry at position 2 of the rotated list, so at least three classification
        /// types must exist.
        /// </summary>
        public string GetRandomClassifyType()
        {
            return _randomClassifyTypes[2];
        }

        /// <summary>
        /// 检查是否有对应的词
        /// </summary>
        /// <param name="word"></param>
        /// <param name="questionType"></param>
        /// <returns></returns>
        private bool CheckIsExistQuestion(string word, HlTowerQuestionType questionType)
        {
            // 找茬 needs an entry in _allSimilarityWords and 听音选词 needs a two-character term. Every
            // other question type accepts any word.
            switch (questionType)
            {
                case HlTowerQuestionType.找茬:
                    return _allSimilarityWords.Contains(word);
                case HlTowerQuestionType.听音选词:
                    List<string> terms = _tableProxy.GetWordTerms(word);
                    for (int i = 0; i < terms.Count; i++)
                    {
                        if (terms[i].Length == 2)
                        {
                            return true;
                        }
                    }

                    return false;
            }

            return true;
        }

        /// <summary>
        /// 从所有字中获取一个字
        /// </summary>
        /// <returns></returns>
        private string GetWordFormAll()
        {
            // Copies the full word list on the first call and after exhaustion, then removes each
            // word drawn.
            if (_allWords == null || _allWords.Count <= 0)
            {
                _allWords = new List<string>(_tableProxy.GetAllWord());
            }

            var word = _allWords[UnityEngine.Random.Range(0, _allWords.Count)];
            _allWords.Remove(word);
            return word;
        }

        /// <summary>
        /// Returns a word to the pool unless it is already there.
        /// </summary>
        private void AddWordToAll(string word)
        {
            if (!_allWords.Contains(word))
            {
                _allWords.Add(word);
            }
        }


        /// <summary>
        /// 获取已学字
        /// </summary>
        /// <returns></returns>
        private string GetLearnedWord()
        {
            // Copies HomelandProxy's learned list on the first call and after exhaustion, then
            // removes each word drawn.
            if (_learnedWords == null || _learnedWords.Count <= 0)
            {
                _learnedWords = new List<string>(_homelandProxy.GetLearnedWordLists(true));
            }

            var word = _learnedWords[UnityEngine.Random.Range(0, _learnedWords.Count)];
            _learnedWords.Remove(word);
            return word;
        }

        /// <summary>
        /// 获取已学且下载的字
        /// </summary>
        /// <returns></returns>
        private string GetLearnedDownloadWord(bool isForceTwoWord = false)
        {
            // Redraws while a two-character term is required and missing, or while the word's
            // segment still needs downloading. Once the counter passes _maxRandomCount, on the
            // sixteenth redraw, it returns a default word instead. Rejected words are not put back
            // into the learned pool.
            var word = GetLearnedWord();
            var proxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>();
            var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>();
            int count = 0;
            var dataProxy = AppCore.Facade.GetProxy<TableDataProxy>();
            while ((isForceTwoWord && !CheckHasTwoWord(word,dataProxy.GetWordTerms(word))) || proxy.CheckNeedUpdateSegment(segmentProxy.GetTargetWordSegmentName(word)))
            {
                word = GetLearnedWord();
                count++;
                if (count > _maxRandomCount)
                {
                    Log.Info($"当前抽取 已学且下载字 搜索超过{_maxRandomCount}次 找不到已下载资源 直接找默认字",
                        Color.green);
                    return GetDefaultWord();
                }
            }

            return word;
        }

        /// <summary>
        /// A term counts when its string length is exactly 2. A null or empty term list fails at
        /// once.
        /// </summary>
        private bool CheckHasTwoWord(string word,List<string> terms)
        {
            if (terms == null || terms.Count == 0)
            {
                return false;
            }

            for (int i = 0; i < terms.Count; i++)
            {
                if (terms[i].Length == 2)
                {
                    return true;
                }
            }
            Log.Info($"{word} 没有符合要求的两字词组 跳过",Color.red);
            return false;
        }

        /// <summary>
        /// 获取前五课学习的字
        /// </summary>
        /// <returns></returns>
        private string GetLastFiveLessonsWord()
        {
            // Same draw-and-remove pattern as GetLearnedWord, using HomelandProxy's
            // previous-lesson words.
            if (_lastFiveLessonsWords == null || _lastFiveLessonsWords.Count == 0)
            {
                _lastFiveLessonsWords = new List<string>(_homelandProxy.GetPreviousLessonWord());
            }

            var word = _lastFiveLessonsWords[UnityEngine.Random.Range(0, _lastFiveLessonsWords.Count)];
            _lastFiveLessonsWords.Remove(word);
            return word;
        }

        /// <summary>
        /// 获取已前五课学且下载的字
        /// </summary>
        /// <returns></returns>
        private string GetGetLastFiveLessonsDownloadWord()
        {
            // Same retry limit and default fallback as GetLearnedDownloadWord, but it checks only
            // the download state.
            var word = GetLastFiveLessonsWord();
            var proxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>();
            var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>();
            int count = 0;
            while (proxy.CheckNeedUpdateSegment(segmentProxy.GetTargetWordSegmentName(word)))
            {
                word = GetLastFiveLessonsWord();
                count++;
                if (count > _maxRandomCount)
                {
                    Log.Info($"当前抽取 前5课且已下载字 搜索超过{_maxRandomCount}次 找不到已下载资源 直接找默认字",
                        Color.green);
                    return GetDefaultWord();
                }
            }

            return word;
        }

        /// <summary>
        /// Puts a word back into the learned pool so it can be asked again. _learnedWords must
        /// already exist, which happens on the first GetLearnedWord.
        /// </summary>
        public void AddErrorWordToLearnedWords(string word)
        {
            if (!_learnedWords.Contains(word))
            {
                _learnedWords.Add(word);
            }
        }

        /// <summary>
        /// 获取默认字
        /// </summary>
        /// <returns></returns>
        private string GetDefaultWord()
        {
            // The last fallback pool, drawn and refilled the same way as the other pools.
            if (_defaultWords == null || _defaultWords.Count == 0)
            {
                _defaultWords = new List<string>(_homelandProxy.GetDefaultWordLists());
            }

            var word = _defaultWords[UnityEngine.Random.Range(0, _defaultWords.Count)];
            _defaultWords.Remove(word);
            return word;
        }

        #region 分类题 - 词头类型

        /// <summary>
        /// 获取词头的类型
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public string GetClassifyWordType(string word)
        {
            // Returns null when the word is not in the classification table.
            _classifyWordDictionary.TryGetValue(word, out var type);
            return type;
        }

        /// <summary>
        /// 获取词头对应类型的类型音效目标
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public string GetClassifyWordTypeVoiceKey(string word)
        {
            // Lowercases the key so it matches the asset name used in LoadFenLeiWordAudio's path.
            return Finder.Get<HlFenLei>(GetClassifyWordType(word)).TypeVoiceKey.ToLower();
        }

        #endregion

        #endregion

        #region 答题过程相关

        //记录挑战阶段答对次数
        private int _rightCount_JYZK;

        //记录挑战阶段目标次数
        private int _targetCount_JYZK;

        /// <summary>
        /// 设置挑战阶段出题次数
        /// </summary>
        /// <param name="count">完成挑战阶段最后的需要的次数</param>
        public void SetTargetAnswerCountJYZK(int count)
        {
            // Setting a target also resets the right-answer counter, so each stage starts from
            // zero.
            _targetCount_JYZK = count;
            _rightCount_JYZK = 0;
        }

        /// <summary>
        /// 检查答对次数是否达到目标次数
        /// </summary>
        /// <returns>True表示全部答对了</returns>
        public bool CheckAnswerCountJYZK()
        {
            // The stage counts as passed once right answers reach or exceed the target. A target
            // of 0 passes at once.
            return _rightCount_JYZK >= _targetCount_JYZK;
        }

        /// <summary>
        /// 获取挑战阶段目标次数
        /// </summary>
        /// <returns></returns>
        public int GetAnswerTargetCountJYZK()
        {
            return _targetCount_JYZK;
        }

        /// <summary>
        /// 增加挑战阶段答对次数
        /// </summary>
        public void AddAnswerCountJYZK()
        {
            _rightCount_JYZK++;
        }

        #endregion

        #region 存档和结算

        /// <summary>
        /// SaveData does nothing unless a caller sets this to true.
        /// </summary>
        public bool isNeedSave;

        private bool _isContinueGame; //是有进行的游戏

        private ChallengeTowerData _challengeTowerData;

        /// <summary>
        /// _rightAnswerCount counts right answers from AddAllRightCount. _reviseCount counts every
        /// AddQuestionWord call, repeated words included. Both feed the rates and CheckDirectEnd.
        /// </summary>
        private int _rightAnswerCount;

        private int _reviseCount;

        /// <summary>
        /// In 学习限制 mode the run starts fresh with boss hp 4, and only the first-game flag is copied
        /// from storage. Otherwise the stored data is used.
        /// </summary>
        private void InitSaveData()
        {
            if (_entranceType == EntranceType.学习限制)
            {
                _challengeTowerData = new ChallengeTowerData()
                {
                    towerBossHp = 4
                };
                _challengeTowerData.CheckData();
                var localTowerData = _gameProxy.HlGetTowerData();
                _challengeTowerData.isFirstTowerGame = localTowerData.isFirstTowerGame;
            }
            else
            {
                _challengeTowerData = _gameProxy.HlGetTowerData();
            }

            // Must follow the data assignment because it aliases the saved sprite lists. The
            // continue flag is read before sprites are added below, so only sprites left from the
            // saved run count.
            InitSpriteInfo();
            _isContinueGame = _showSprites != null && _showSprites.Count > 0;
            _isHasFirstGame = _challengeTowerData.isFirstTowerGame == 1;
            // A first-ever game starts at floor 1. Later games resume at the saved floor before
            // InitBossInfo may add one more floor.
            _currentFloor = _isHasFirstGame ? _challengeTowerData.towerCompleteFloor : 1;
            InitBossInfo();
            if (_entranceType != EntranceType.学习限制)
            {
                AddHomelandSprite();
                AddGotSprite();
            }
        }

        /// <summary>
        /// 存储数据
        /// </summary>
        public void SaveData()
        {
            if (!isNeedSave)
            {
                return;
            }

            // 学习限制 runs never persist progress. Only the first-game flag is written into the
            // stored tower data.
            if (_entranceType.Equals(EntranceType.学习限制))
            {
                var data = _gameProxy.HlGetTowerData();
                data.isFirstTowerGame = _challengeTowerData.isFirstTowerGame;
                _gameProxy.HlSaveTowerData(data);
                return;
            }

            // A finished or lost run is reset to floor 1, boss 0 and hp 4. Because _showSprites
            // and _deadSprites refer to these same lists since InitSpriteInfo, clearing them also
            // empties the proxy's lists. Example: reaching floor 40 triggers the reset.
            if (_currentFloor >= maxFloor || CheckIsLastBossDie() || _isDead || CheckIsLastBossDieForHp())
            {
                _challengeTowerData.towerCompleteFloor = 1;
                _challengeTowerData.towerBossHp = 4;
                _challengeTowerData.towerBossIndex = 0;
                _challengeTowerData.showSprites.Clear();
                _challengeTowerData.deadSprites.Clear();
            }
            else
            {
                _challengeTowerData.towerCompleteFloor = _currentFloor;
                _challengeTowerData.towerBossHp = bossHp;
                _challengeTowerData.towerBossIndex = _currentBossIndex;
                _challengeTowerData.showSprites = _showSprites;
                _challengeTowerData.deadSprites = _deadSprites;
            }

            _gameProxy.HlSaveTowerData(_challengeTowerData);
        }

        /// <summary>
        /// The word list stays distinct, but the question counter grows on every call, repeats
        /// included.
        /// </summary>
        public void AddQuestionWord(string word)
        {
            if (!_allAnswerWordList.Contains(word))
            {
                _allAnswerWordList.Add(word);
            }

            _reviseCount++;
        }

        public void AddAnswerWrongWord(string word)
        {
            if (!_allAnswerWrongWordList.Contains(word))
            {
                _allAnswerWrongWordList.Add(word);
            }
        }

        public void AddAllRightCount()
        {
            _rightAnswerCount++;
        }

        /// <summary>
        /// True only when nothing was really played: no wrong words, no right answers, still on
        /// floor 1, and at most one question asked.
        /// </summary>
        public bool CheckDirectEnd()
        {
            if (_allAnswerWrongWordList.Count == 0 && _rightAnswerCount == 0&& _currentFloor == 1&&GetReviseCount()<=1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取结算展示字
        /// </summary>
        /// <returns></returns>
        public HlTowerWordData[] GetSettlementWord(int targetCount = 5)
        {
            // Fills up to targetCount in priority order: wrong words first, then right words with
            // more than five strokes, then asked words not yet learned, then learned words from
            // the end of the list. Words already picked are skipped. Example: two wrong words and
            // one complex word leave two slots for the later groups.
            var words = new List<HlTowerWordData>();
            int count = 0;
            for (int i = 0; i < _allAnswerWrongWordList.Count; i++)
            {
                words.Add(new HlTowerWordData { word = _allAnswerWrongWordList[i], wordType = HlTowerWordType.错字 });
                count++;
                if (count >= targetCount)
                {
                    return words.ToArray();
                }
            }

            var dataProxy = AppCore.Facade.GetProxy<TableDataProxy>();
            for (int i = 0; i < _allAnswerWordList.Count; i++)
            {
                var word = _allAnswerWordList[i];
                if (!_allAnswerWrongWordList.Contains(word))
                {
                    if (dataProxy.GetWordData(word).Strokes.Length > 5)
                    {
                        words.Add(new HlTowerWordData { word = word, wordType = HlTowerWordType.大于五划字 });
                        count++;
                        if (count >= targetCount)
                        {
                            return words.ToArray();
                        }
                    }
                }
            }

            var learnedWords = _homelandProxy.GetLearnedWordLists(true);
            for (int i = 0; i < _allAnswerWordList.Count; i++)
            {
                var word = _allAnswerWordList[i];
                if (!learnedWords.Contains(word))
                {
                    if (!words.Exists(x => x.word == word))
                    {
                        words.Add(new HlTowerWordData { word = word, wordType = HlTowerWordType.未学字 });
                        count++;
                        if (count >= targetCount)
                        {
                            return words.ToArray();
                        }
                    }
                }
            }

            for (int i = learnedWords.Count - 1; i >= 0; i--)
            {
                var word = learnedWords[i];
                if (!words.Exists(x => x.word == word))
                {
                    words.Add(new HlTowerWordData { word = word, wordType = HlTowerWordType.已学字 });
                    count++;
                    if (count >= targetCount)
                    {
                        return words.ToArray();
                    }
                }
            }

            // Reached when every source together has fewer than targetCount words. The array
            // returned is then shorter than requested.
            Log.Info($"哦豁完蛋，怎么都填不满{targetCount}个展示", Color.red);
            return words.ToArray();
        }

        public int GetReviseCount()
        {
            return _reviseCount;
        }

        /// <summary>
        /// Weights the breakthrough rate at 70% and accuracy at 30%. Example: floor 20 gives 50 and
        /// 8 of 10 right gives 80, so 35 + 24 = 59.
        /// </summary>
        public int GetTranscendenceRate()
        {
            return (int)Math.Round(GetBreakthroughRate() * 0.7f + GetAccuracyRate() * 0.3f);
        }

        /// <summary>
        /// Maps one digit from 0 to 9 to its number image. Any other value leaves the path empty.
        /// Returns null when the load does not complete or the proxy was destroyed.
        /// </summary>
        public async UniTask<Sprite> LoadTranscendenceRateSprite(int number)
        {
            string numToSpriteName(int num)
            {
                var toSpriteName = string.Empty;
                switch (num)
                {
                    case 0:
                        toSpriteName = "homelandchallengetower.seg/ui/结算界面/数字/0.png";
                        break;
                    case 1:
                        toSpriteName = "homelandchallengetower.seg/ui/结算界面/数字/1.png";
                        break;
                    case 2:
                        toSpriteName = "homelandchallengetower.seg/ui/结算界面/数字/2.png";
                        break;
                    case 3:
                        toSpriteName = "homelandchallengetower.seg/ui/结算界面/数字/3.png";
                        break;
                    case 4:
                        toSpriteName = "homelandchallengetower.seg/ui/结算界面/数字/4.png";
                        break;
                    case 5:
                        toSpriteName = "homelandchallengetower.seg/ui/结算界面/数字/5.png";
                        break;
                    case 6:
                        toSpriteName = "homelandchallengetower.seg/ui/结算界面/数字/6.png";
                        break;
                    case 7:
                        toSpriteName = "homelandchallengetower.seg/ui/结算界面/数字/7.png";
                        break;
                    case 8:
                        toSpriteName = "homelandchallengetower.seg/ui/结算界面/数字/8.png";
                        break;
                    case 9:
                        toSpriteName = "homelandchallengetower.seg/ui/结算界面/数字/9.png";
                        break;
                }

                return toSpriteName;
            }

            var task = await AppCore.Res.LoadAsync<Sprite>(numToSpriteName(number), Token);
            if (task.IsLoaded && !Destroyed)
            {
                return task.Result;
            }

            return null;
        }

        /// <summary>
        /// Math.Round rounds halves to even by default. Example: 1 right of 8 gives 12.5, which
        /// becomes 12.
        /// </summary>
        public int GetAccuracyRate()
        {
            if (_reviseCount == 0)
            {
                return 0;
            }

            var rate = (float)_rightAnswerCount / _reviseCount;
            return (int)Math.Round(rate * 100);
        }

        /// <summary>
        /// Returns 0 when no question was asked and 100 at maxFloor, otherwise the floor as a
        /// percentage of 40. Example: floor 10 gives 25.
        /// </summary>
        public int GetBreakthroughRate()
        {
            if (_reviseCount == 0)
            {
                return 0;
            }

            if (_currentFloor >= maxFloor)
            {
                return 100;
            }

            var rate = (float)_currentFloor / maxFloor;
            return (int)Math.Round(rate * 100);
        }

        /// <summary>
        /// Thresholds are inclusive upper bounds of 10, 20, 30, 40 and 50. Example: floor 25 gives
        /// 汉字达人.
        /// </summary>
        public HlTowerTitle GetTitleName()
        {
            if (_currentFloor <= 10)
            {
                return HlTowerTitle.字形探索家;
            }

            if (_currentFloor <= 20)
            {
                return HlTowerTitle.汉字大师;
            }

            if (_currentFloor <= 30)
            {
                return HlTowerTitle.汉字达人;
            }

            if (_currentFloor <= 40)
            {
                return HlTowerTitle.汉字高手;
            }

            if (_currentFloor <= 50)
            {
                return HlTowerTitle.汉字全能王;
            }

            return HlTowerTitle.汉字学习之神;
        }

        /// <summary>
        /// Loads the image for the title from GetTitleName. Returns null when the load does not
        /// complete or the proxy was destroyed while waiting.
        /// </summary>
        public async UniTask<Sprite> LoadTitleSprite()
        {
            var titleSpriteName = string.Empty;
            switch (GetTitleName())
            {
                case HlTowerTitle.字形探索家:
                    titleSpriteName = $"homelandchallengetower.seg/ui/结算界面/称号/字形探索家.png";
                    break;
                case HlTowerTitle.汉字大师:
                    titleSpriteName = $"homelandchallengetower.seg/ui/结算界面/称号/汉字大师.png";

                    break;
                case HlTowerTitle.汉字达人:
                    titleSpriteName = $"homelandchallengetower.seg/ui/结算界面/称号/汉字达人.png";

                    break;
                case HlTowerTitle.汉字高手:
                    titleSpriteName = $"homelandchallengetower.seg/ui/结算界面/称号/汉字高手.png";

                    break;
                case HlTowerTitle.汉字全能王:
                    titleSpriteName = $"homelandchallengetower.seg/ui/结算界面/称号/汉字全能王.png";

                    break;
                case HlTowerTitle.汉字学习之神:
                    titleSpriteName = $"homelandchallengetower.seg/ui/结算界面/称号/汉字学习之神.png";

                    break;
            }

            var gotSprite = await AppCore.Res.LoadAsync<Sprite>(titleSpriteName, Token);
            if (gotSprite.IsLoaded && !Destroyed)
            {
                return gotSprite.Result;
            }

            return null;
        }

        #region 截图

        private Sprite _scenePhoto = null; //场景截图

        /// <summary>
        /// Renders mainCamera and then the UI camera into one 256×256 render texture, so the UI is
        /// drawn over the scene. The pixels are read while that texture is active, then the camera
        /// targets and the active texture are restored and the render texture is destroyed. The
        /// Texture2D stays alive as the sprite's texture.
        /// </summary>
        public void TakePhoto()
        {
            var targetTexture = new RenderTexture(256, 256, 24, RenderTextureFormat.ARGB32);
            var uiCamera = AppCore.UI.UICamera;
            uiCamera.targetTexture = targetTexture;
            mainCamera.targetTexture = targetTexture;
            mainCamera.Render();
            uiCamera.Render();
            RenderTexture.active = targetTexture;
            var targetTexture2D = new Texture2D(targetTexture.width, targetTexture.height, TextureFormat.ARGB32, false);
            targetTexture2D.ReadPixels(new Rect(0, 0, targetTexture.width, targetTexture.height), 0, 0);
            targetTexture2D.Apply();
            _scenePhoto = Sprite.Create(targetTexture2D,
                new Rect(0f, 0f, targetTexture2D.width, targetTexture2D.height),
                Vector2.zero);
            mainCamera.targetTexture = null;
            uiCamera.targetTexture = null;
            RenderTexture.active = null;
            UnityEngine.Object.Destroy(targetTexture);
        }

        public Sprite GetPhoto()
        {
            return _scenePhoto;
        }

        #endregion

        #region 精灵购买相关

        /// <summary>
        /// _gotSpriteCount is the owned sprite count from GameProxy. currentAeaLength is the
        /// display capacity, which is that count capped at _maxAreaLength. _showSprites and
        /// _deadSprites alias the save data lists.
        /// </summary>
        private int _gotSpriteCount; //获得的精灵数量
        public int currentAeaLength; //展示区数量
        private readonly int _maxAreaLength = 5; //最大宽度
        private List<string> _showSprites; //展示区精灵的ID
        private List<string> _deadSprites;

        /// <summary>
        /// Example: eight owned sprites give a capacity of 5, and three owned sprites give 3.
        /// </summary>
        private void InitSpriteInfo()
        {
            _gotSpriteCount = _gameProxy.HlGetGotSpriteCount();
            currentAeaLength = _gotSpriteCount > _maxAreaLength ? _maxAreaLength : _gotSpriteCount;
            _showSprites = _challengeTowerData.showSprites;
            _deadSprites = _challengeTowerData.deadSprites;
        }

        /// <summary>
        /// Returns the live list, so changes made by callers also reach the save data.
        /// </summary>
        public List<string> GetShowSprites()
        {
            return _showSprites;
        }

        /// <summary>
        /// 添加上一关的
        /// </summary>
        public void AddHomelandSprite()
        {
            // Adds the sprite brought from the previous level. A null or already shown ID is
            // ignored. When the last slot is already filled, that slot is replaced instead of the
            // list growing. Example: capacity 5 with five shown overwrites index 4.
            var spriteId = _homelandProxy.GetTempSpriteId(true);
            if (spriteId == null)
            {
                return;
            }
     
            if (_showSprites.Contains(spriteId))
            {
                return;
            }

            var index = currentAeaLength - 1;
            if (_showSprites.Count > index)
            {
                _showSprites[index] = spriteId;
                return;
            }

            _showSprites.Add(spriteId);
        }

        /// <summary>
        /// 添加获得的精灵
        /// </summary>
        public void AddGotSprite()
        {
            // Runs only when resuming a run. It tops up free slots with owned sprites in reordered
            // sequence, skips ones already shown, and stops when the area is full.
            if (!_isContinueGame)
            {
                return;
            }

            if (_showSprites.Count >= currentAeaLength)
            {
                return;
            }

            var targetSprites = _gameProxy.HlGetGotSprite().ToArray();
            if (targetSprites == null || targetSprites.Length <= 0)
            {
                return;
            }

            targetSprites.OutOfOrder();
            for (int i = 0; i < targetSprites.Length; i++)
            {
                var spriteId = targetSprites[i];
                if (!_showSprites.Contains(spriteId))
                {
                    _showSprites.Add(spriteId);
                }

                if (_showSprites.Count >= currentAeaLength)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Ignores duplicates and stops adding once the list reaches display capacity.
        /// </summary>
        public void AddShowSprite(string spriteId)
        {
            if (_showSprites.Contains(spriteId))
            {
                return;
            }

            if (_showSprites.Count >= currentAeaLength)
            {
                return;
            }

            _showSprites.Add(spriteId);
        }

        public void RemoveShowSprite(string spriteId)
        {
            if (!_showSprites.Contains(spriteId))
            {
                return;
            }

            _showSprites.Remove(spriteId);
        }

        /// <summary>
        /// Writes the slot directly with no duplicate or bounds check.
        /// </summary>
        public void SetShowSprite(string spriteId, int index)
        {
            _showSprites[index] = spriteId;
        }

        public bool CheckSpriteIsHasDeadList(string spriteId)
        {
            return _deadSprites.Contains(spriteId);
        }

        /// <summary>
        /// Capped at display capacity. The add that reaches capacity sets _isDead, which makes
        /// SaveData reset the run and is reported by EndBack.
        /// </summary>
        public void AddDeadSprite(string spriteId)
        {
            if (_deadSprites.Contains(spriteId))
            {
                return;
            }

            if (_deadSprites.Count >= currentAeaLength)
            {
                return;
            }

            _deadSprites.Add(spriteId);
            if (_deadSprites.Count >= currentAeaLength)
            {
                SetSpriteAllDead(true);
            }
        }

        /// <summary>
        /// Removing a dead sprite does not clear the _isDead flag.
        /// </summary>
        public void RemoveDeadSprite(string spriteId)
        {
            if (!_deadSprites.Contains(spriteId))
            {
                return;
            }

            _deadSprites.Remove(spriteId);
        }
        #endregion

        #endregion

        #endregion
    }
}
