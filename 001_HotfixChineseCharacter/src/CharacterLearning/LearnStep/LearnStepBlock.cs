/*
 * Runs one learning step for the current character as a mediator block driven by notices. It
 * preloads the card and star prefabs, and on start it either reuses a widget or creates a
 * CardAnimationWidget, then loads that widget's resources and video. When the widget calls
 * StartOnStepType, the method waits until the proxy reports the interaction as registered and then
 * starts the interaction that matches LearnType. When the interaction is over, a finish coroutine
 * runs, and OverSkip tears everything down and reports the result. Async methods capture the word
 * index and check _isSkip and Destroyed after each await, so work for a skipped, removed or
 * outdated word is dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using App.Main;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.LearnStep;
using Hotfix.ChineseCharacter.Table;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.Video;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class LearnStepBlock : BlockMediator
    {
        public const string NAME = "LearnStepBlock";

        /// <summary>
        /// Tween that fades the BGM volume. It is killed before a new one is made so that two fades
        /// never fight over Audio.Bgm.Volume.
        /// </summary>
        private Tween _changeBgmVolTween;

        /// <summary>
        /// Handle of the FinishAnimation coroutine. OverSkip uses it to stop the coroutine, and it
        /// is null when no coroutine is running or there was no current scene.
        /// </summary>
        private ILRSCoroutine.CoroutineID _finishCor;

        private LearnStepProxy _learnStepProxy;

        private CardAnimationWidget _cardAnimationWidget;

        /// <summary>
        /// Holds four card items that the 敲冰块 and 拼字卡 setup fills from CardParent children 1 to 4.
        /// FinishAnimation reads indices 0, 1 and 3.
        /// </summary>
        public CardItemBase[] _cardItems;

        /// <summary>
        /// Name returned by RegisterBlock for the current interaction sub-block. A null or empty
        /// value means no sub-block is registered.
        /// </summary>
        private string _cardAniBlock;

        private CompareAnimationWidget _compareAnimationWidget;

        /// <summary>
        /// Cached card animation prefab. It is loaded once and then returned directly by
        /// LoadCardAnimationPrefab.
        /// </summary>
        private GameObject _learnPrefab;

        /// <summary>
        /// Cached star prefab that FinishAnimation instantiates. PreLoadObjs must load it before a
        /// card-type interaction finishes.
        /// </summary>
        private GameObject _starPrefab;

        /// <summary>
        /// 是否跳过了学步骤
        /// </summary>
        private bool _isSkip;

        /// <summary>
        /// 是否首次加载
        /// </summary>
        private bool _isLearnStepInFirstLoaded;

        /// <summary>
        /// 是否首次进入
        /// </summary>
        private bool _isLearnStepInFirst;

        /// <summary>
        /// 是否点击了课程暂停
        /// </summary>
        private bool _isClickPauseButton;

        /// <summary>
        /// 是否在AR中是否初始化
        /// </summary>
        private bool _isFirstARInitEd;

        /// <summary>
        /// 是否为预加载
        /// </summary>
        private bool _isPreLoad;

        /// <summary>
        /// 是否为较差设备
        /// </summary>
        private bool _isPoor;

        /// <summary>
        /// 较差设备的等待时间
        /// </summary>
        private float _poorWaitTime;

        /// <summary>
        /// Sequence that starts the 碰碰车 and 迷宫虚影 interactions. It is killed on restart and in
        /// OverSkip so a stale callback cannot fire.
        /// </summary>
        private Tween _aniTween;

        /// <summary>
        /// Owner object for coroutines added to the current scene. It is disposed in OnRemove.
        /// </summary>
        private ISObject _refObj;

        /// <summary>
        /// Extra card instance renamed "SceneCard". It is created only in continuous-operation mode
        /// and stays null otherwise.
        /// </summary>
        private Transform _sceneCardTf;

        /// <summary>
        /// Continuous mode only: one widget per word, indexed by the proxy's current index.
        /// </summary>
        private CardAnimationWidget[] _preloadCardAnimationWidgets;

        public LearnStepBlock() : base(NAME)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            // Every handler and OnRegistered rely on _learnStepProxy, and this is the only place
            // it is assigned.
            _learnStepProxy = new LearnStepProxy();

            var proxies = new List<IProxy>();
            proxies.Add(_learnStepProxy);
            return proxies;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            // Each name listed here has a matching case in HandleNotices. A name added to this
            // list without a case is ignored.
            List<string> notices = new List<string>();
            notices.Add("learnstepcmds_set_data_and_prepare_loading");
            notices.Add("learnstepcmds_start_learn_step");
            notices.Add("learnstepcmds_skip_learn_step");
            notices.Add("learnstepcmds_skip_learn_video");
            notices.Add("learnstepcmds_learn_interaction_over");
            notices.Add("learnstepcmds_remove_block_self");
            notices.Add("learnstepcmds_register_interaction");
            notices.Add("learnstepcmds_hide_scene_card");

            notices.Add("appcmd_click_pause_button");
            notices.Add("appcmd_click_continue_button");
            notices.Add("appcmd_application_pause");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // args[0] must be a bool that says whether this is the first step of the course.
                // It is passed to PreLoadObjs.
                case "learnstepcmds_set_data_and_prepare_loading":
                    var isFirstStep = ((bool)args[0]);
                    PreLoadObjs(isFirstStep);
                    break;
                case "learnstepcmds_start_learn_step":
                    Init();
                    break;
                case "learnstepcmds_register_interaction":
                    RegisterInteraction();
                    break;
                case "learnstepcmds_skip_learn_video":
                    SkipVideo();
                    break;
                case "learnstepcmds_skip_learn_step":
                    // The optional int becomes the OverSkip type. With no args the type is 1,
                    // which is reported as incomplete and only in continuous mode.
                    if (args != null && args.Length > 0)
                    {
                        OverSkip(((int)(args[0])));
                    }
                    else
                    {
                        OverSkip(1);
                    }
                    break;
                case "learnstepcmds_learn_interaction_over":
                    FinishOnStepType();
                    break;
                case "learnstepcmds_remove_block_self":
                    RemoveBlockSelf();
                    break;
                case "learnstepcmds_hide_scene_card":
                    HideSceneCard();
                    break;
                case "appcmd_click_pause_button":
                    // Remembers a manual pause so that an application resume does not restart
                    // video the user paused.
                    _isClickPauseButton = true;
                    _cardAnimationWidget?.PauseVideo();
                    break;
                case "appcmd_click_continue_button":
                    _isClickPauseButton = false;
                    _cardAnimationWidget?.ContinueVideo();
                    break;
                case "appcmd_application_pause":
                    // While the user's own pause is active, application pause and resume are
                    // ignored completely.
                    if(_isClickPauseButton) return;
                    var isPause = ((bool)args[0]);
                    if (isPause)
                    {
                        _cardAnimationWidget?.PauseVideo();
                    }
                    else
                    {
                        _cardAnimationWidget?.ContinueVideo();
                    }
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // Creates the coroutine owner. FinishOnStepType and OverSkip depend on it until
            // OnRemove disposes it.
            _refObj = new SObjectInternal();
            _isPoor = XPI.Sys.Perf.Overall == XPI.Sys.PerfLevel.Poor;
            // Sets how long poor devices wait for preloaded widgets in AddCardWidget: 0.5 s in
            // continuous mode, otherwise 1.5 s.
            _poorWaitTime = _learnStepProxy.CheckIsContinuousOperation() ? 0.5f : 1.5f;
        }

        /// <summary>
        /// Tweens the BGM volume to factor over time seconds, 0.6 over 0.5 s by default. It kills
        /// any earlier fade, and does nothing when no BGM is loaded. SetLink ties the tween to the
        /// BGM source object.
        /// </summary>
        private void ChangeBgmVol(float factor = 0.6f, float time = 0.5f)
        {
            var bgm = Audio.Bgm.CurrentAudio;
            _changeBgmVolTween?.Kill();
            if (bgm != null && bgm.IsLoaded)
            {
                _changeBgmVolTween = DOTween.To(() => Audio.Bgm.Volume, x => Audio.Bgm.Volume = x, factor, time)
                    .SetLink(bgm.Source.gameObject);
            }
        }

        public override void OnRemove()
        {
            // Type 2 runs the full teardown but sends no learn-step-over notice, because the block
            // is leaving rather than finishing.
            OverSkip(2); //最后移除的时候，强制关闭动画~
            
            if (_refObj != null)
            {
                _refObj.Dispose();
                _refObj = null;
            }

            // In continuous mode this block also stops all BGM when it is removed.
            if (_learnStepProxy.CheckIsContinuousOperation())
            {
                Audio.Bgm.StopAll(false, true);
            }

            base.OnRemove();
        }

        /// <summary>
        /// 注册各交互流程
        /// </summary>
        public async void Init()
        {
            // Resets the skip flag and the registered flag so that StartOnStepType waits for this
            // step's interaction and not a previous one.
            _isSkip = false;
            _learnStepProxy.SetRegisteredLearn(false);

            //--连续作业课
            _learnStepProxy.OpenSkipVideo();

            // In continuous mode, UpdateInfo is skipped on the first pass and runs only after the
            // first AR initialisation. In other modes it runs every time.
            if (_isFirstARInitEd || !_learnStepProxy.CheckIsContinuousOperation()) //第一次或 非连续作业课
                _learnStepProxy.UpdateInfo();

            _learnStepProxy.IsInLearningStep = true;
            XPI.Log.Info($"=====进入学步骤：{_learnStepProxy.IsInLearningStep}=========", Color.yellow);
            // For the AR entrance, the guide window is shown first and then told which camera the
            // proxy holds.
            if (_learnStepProxy.GetEnEntranceType() == EntranceType.AR字卡)
            {
                await AppCore.UI.ShowAsync(UIs.WndGuide);
                SendNotification("guidecmds_set_scene_camera", _learnStepProxy.camera);
            }


            // SuppressCancellationThrow turns a cancelled load into a quiet return instead of an
            // exception.
            await AddCardWidget().SuppressCancellationThrow();
        }

        /// <summary>
        /// Captures the word index before any await. After the prefab load, the preload and the
        /// optional poor-device delay, the index is compared again so a widget is never set up for
        /// a word the proxy has already left.
        /// </summary>
        private async UniTask AddCardWidget()
        {
            int index = _learnStepProxy.GetCurrentIndex(); //获取当前字Index
            var learnPrefab = await LoadCardAnimationPrefab().SuppressCancellationThrow();
            // The awaited tuple holds the cancel flag in Item1 and the prefab in Item2. A null
            // prefab or a destroyed block ends the setup.
            XPI.Log.Info($"学步骤===加载的卡片动画为空：={learnPrefab.Item2 == null}======destroyed：{Destroyed}");
            if (learnPrefab.Item2 == null || Destroyed) return;

            PreLoadWidget(learnPrefab.Item2);

            //等待已预加载的卡片动画
            if (_isPoor)
            {
                // Gives poor devices time for the widgets just preloaded: 0.5 s in continuous
                // mode, 1.5 s otherwise.
                await UniTask.Delay(TimeSpan.FromSeconds(_poorWaitTime)).SuppressCancellationThrow();
            }

            XPI.Log.Info($"学步骤===是否跳过：{_isSkip}==destroyed：{Destroyed}==");
            if (_isSkip || Destroyed) return;

            XPI.Log.Info($"学步骤===当前Index：{index}=====当前字Index：{_learnStepProxy.GetCurrentIndex()}");
            // If the proxy moved to another word during the awaits, the current widget is wound
            // down and nothing new is shown.
            if (index != _learnStepProxy.GetCurrentIndex())
            {
                //副作业，教的太快啦！
                _cardAnimationWidget?.OverSkip();
                return;
            }

            if (_learnStepProxy.CheckIsContinuousOperation()) //--连续作业(优化直接用已初始化的卡片，只需更新位置)
            {
                // Reuses the widget preloaded for this index and activates it. Preloaded widgets
                // other than index 0 start inactive.
                _cardAnimationWidget = _preloadCardAnimationWidgets[index];
                _cardAnimationWidget.gameObject.SetActive(true);
                XPI.Log.Info($"学步骤===连续作业：首次初始化&加载视频==");
                InitAndLoadCharacterVideo();
            }
            else if (_cardAnimationWidget != null && _isLearnStepInFirstLoaded == false && _isLearnStepInFirst)
            {
                //当第一个步骤是学时，且首次进入课程
                _isLearnStepInFirstLoaded = true;
                XPI.Log.Info($"学步骤===当第一个步骤是学时，且首次进入课程加载视频==");
                // PreLoadObjs already created this widget and loaded its resources, so only the
                // video remains. The flag makes this branch run once; later steps take the last
                // branch.
                _cardAnimationWidget.LoadCharacterVideo();
            }
            else
            {
                // Instantiates a fresh card animation for this step from the cached prefab.
                _cardAnimationWidget =
                    AddWidget<CardAnimationWidget>(Object.Instantiate(learnPrefab.Item2).transform);

                XPI.Log.Info($"学步骤===首次初始化&加载视频==");
                InitAndLoadCharacterVideo();
            }

            // Only has an effect in continuous mode, where the scene card follows the active
            // widget.
            UpdateCardPosition();

            // Runs once per block. For the AR entrance it signals that the scene is ready and
            // starts the AR BGM.
            if (_isFirstARInitEd == false)
            {
                if (_learnStepProxy.GetEnEntranceType() == EntranceType.AR字卡)
                {
                    AppCore.Caster.Send("TransitScene.Ready", null);
                    SendNotification("audioplaymanagercmds_play_bgm",
                        "arcard.seg/audio/bgm/bgmcgfx01098.ogg", BgmAudioType.None);
                }

                _isFirstARInitEd = true;
            }
        }

        /// <summary>
        /// 初始化字卡动画，小贴士动画，并加载学步骤视频
        /// </summary>
        private async void InitAndLoadCharacterVideo()
        {
            // Hands StartOnStepType to the widget as its callback, then loads the resources for
            // the current word.
            _cardAnimationWidget.Init(StartOnStepType);
            await _cardAnimationWidget.LoadResources(_learnStepProxy.GetCurrentWord());
            // A skip or removal during the resource load stops the video from loading.
            if (_isSkip || Destroyed) return;
            // The null-conditional covers OverSkip having cleared the field while the load was
            // awaited.
            _cardAnimationWidget?.LoadCharacterVideo();
        }

        /// <summary>
        /// Continuous mode only, and once per block because of _isPreLoad. It builds the scene card
        /// and one widget per word. For example, 3 words give 4 instances in total: the scene card
        /// plus 3 widgets, with only widget 0 active.
        /// </summary>
        private void PreLoadWidget(GameObject prefab)
        {
            if (_learnStepProxy.CheckIsContinuousOperation() && !_isPreLoad)
            {
                _isPreLoad = true;
                _sceneCardTf = Object.Instantiate(prefab).transform;
                // On the scene card, the background is moved to (0, 0.5, 5), its first child and
                // "其他卡出现" are destroyed, and its "认字动画Camera" becomes the proxy's camera.
                var cardBg = _sceneCardTf.Find("新字教学-学-背景");
                cardBg.localPosition = new Vector3(0f, 0.5f, 5);
                Object.Destroy(cardBg.GetChild(0).gameObject);
                Object.Destroy(_sceneCardTf.Find("其他卡出现").gameObject);
                _learnStepProxy.camera = _sceneCardTf.Find("认字动画Camera").GetComponent<Camera>();
                _sceneCardTf.name = "SceneCard";

                var words = _learnStepProxy.GetWords();
                _preloadCardAnimationWidgets =
                    new CardAnimationWidget[words.Length];
                for (int i = 0; i < _preloadCardAnimationWidgets.Length; i++)
                {
                    var obj = Object.Instantiate(prefab);
                    if (i != 0)
                    {
                        obj.SetActive(false);
                    }

                    _preloadCardAnimationWidgets[i] = AddWidget<CardAnimationWidget>(obj.transform);
                }
            }
        }

        private void HideSceneCard()
        {
            // Null outside continuous mode, so the notice is ignored there.
            if (_sceneCardTf == null) return;
            _sceneCardTf.gameObject.SetActive(false);
        }

        private void UpdateCardPosition()
        {
            // Copies the active widget's pose onto the scene card. This needs both _sceneCardTf
            // and _cardAnimationWidget, which exist together only in continuous mode after
            // AddCardWidget.
            if (_learnStepProxy.CheckIsContinuousOperation())
            {
                _sceneCardTf.position = _cardAnimationWidget.transform.position;
                _sceneCardTf.rotation = _cardAnimationWidget.transform.rotation;
            }
        }

        /// <summary>
        /// 游戏正式开始
        /// </summary>
        private void RegisterInteraction()
        {
            // Removes any earlier sub-block first so that only one interaction block is registered
            // at a time. A LearnType not listed here registers nothing.
            RemoveCardBlock();
            switch (_learnStepProxy.LearnType)
            {
                case LearnType.敲冰块:
                    RegisterFreezeCardBlock();
                    break;
                case LearnType.拼字卡:
                    RegisterDragCardBlock();
                    break;
                case LearnType.碰碰车:
                    AddBumperCarWidget();
                    break;
                case LearnType.拼图:
                    AddPuzzleMediator();
                    break;
                case LearnType.收集卡片:
                    AddCollectCardsMediator();
                    break;
                case LearnType.迷宫虚影:
                    AddMazeMediator();
                    break;
                case LearnType.钓鱼机:
                    AddAnglingMachineMediator();
                    break;
                case LearnType.娃娃机:
                    AddClawMachineMediator();
                    break;
            }
        }

        /// <summary>
        /// 注册敲冰块通用Block
        /// </summary>
        private async void RegisterFreezeCardBlock()
        {
            // Uses the first term and the first sentence of the word. The sentence gets its first
            // mark, or "。" when SentenceMarks is empty.
            var wordData = _learnStepProxy.GetCurrentWordData();
            var word = wordData.WORD;
            var pinyin = wordData.Pinyin;
            var term = wordData.Terms[0];
            var sentence = wordData.Sentences[0] +
                           (wordData.SentenceMarks.Length > 0 ? wordData.SentenceMarks[0] : "。");
            Texture2D number = (await _learnStepProxy.GetWordTexture(word).SuppressCancellationThrow())
                .Item2;
            if (_isSkip || Destroyed) return;
            var parent = _cardAnimationWidget.CardParent;
            // The four cards are children 1 to 4 of CardParent, and child 0 is not used. Each card
            // is initialised in turn and the loop stops on skip or removal, so _cardItems can be
            // left partly filled.
            int count = 4;
            _cardItems = new CardItemBase[count];
            for (int i = 0; i < count; i++)
            {
                if (parent == null) return;
                var freezeCard = AddWidget<FreezeCardItem>(parent.GetChild(i + 1));
                await freezeCard.Init(word,
                    pinyin,
                    term,
                    sentence,
                    number).SuppressCancellationThrow();
                if (_isSkip || Destroyed) return;
                _cardItems[i] = freezeCard;
            }

            _cardAniBlock = RegisterBlock<FreezeCardBlock>();
            // Set only after all four cards and the block are ready. StartOnStepType polls this
            // flag before it starts the interaction.
            _learnStepProxy.SetRegisteredLearn(true);
        }

        /// <summary>
        /// 注册拖动卡片通用Block
        /// </summary>
        private async void RegisterDragCardBlock()
        {
            // Same flow as the 敲冰块 setup, but it uses plain CardItemBase cards and registers
            // DragCardBlock.
            var wordData = _learnStepProxy.GetCurrentWordData();
            var word = wordData.WORD;
            var pinyin = wordData.Pinyin;
            var term = wordData.Terms[0];
            var sentence = wordData.Sentences[0] +
                           (wordData.SentenceMarks.Length > 0 ? wordData.SentenceMarks[0] : "。");
            Texture2D number = (await _learnStepProxy.GetWordTexture(word).SuppressCancellationThrow())
                .Item2;
            if (_isSkip || Destroyed) return;
            var parent = _cardAnimationWidget.CardParent;
            int count = 4;
            _cardItems = new CardItemBase[count];
            for (int i = 0; i < count; i++)
            {
                if (parent == null) return;
                var card = AddWidget<CardItemBase>(parent.GetChild(i + 1));
                await card.Init(word,
                    pinyin,
                    term,
                    sentence,
                    number).SuppressCancellationThrow();
                if (_isSkip || Destroyed) return;
                _cardItems[i] = card;
            }

            _cardAniBlock = RegisterBlock<DragCardBlock>();
            // Signals StartOnStepType that the 拼字卡 interaction is fully set up.
            _learnStepProxy.SetRegisteredLearn(true);
        }

        /// <summary>
        /// 碰碰车
        /// </summary>
        private async void AddBumperCarWidget()
        {
            // Instantiates the 碰碰车 prefab under the card background, registers its block, then
            // sends the initialised widget in learn_interaction_init.
            var wordData = _learnStepProxy.GetCurrentWordData();
            var bumperCar =
                await PreLoadPrefab("learnstepbumpercar.seg/prefab/bumpercar.prefab", _cardAnimationWidget.Background)
                    .SuppressCancellationThrow();
            // A failed load is logged and nothing is registered. The skip check follows only after
            // a prefab was created.
            if (bumperCar.Item2 == null)
            {
                XPI.Log.Info("bumperCar is null");
                return;
            }

            if (_isSkip || Destroyed) return;
            _cardAniBlock = RegisterBlock<LearnStepBumperCarBlock>();
            var bumperCarWidget = AddWidget<BumperCarWidget>(bumperCar.Item2.transform);
            bumperCarWidget.Init(_learnStepProxy.camera, wordData);
            SendNotification("learnstepcmds_learn_interaction_init", bumperCarWidget);
        }

        /// <summary>
        /// 拼图
        /// </summary>
        private async void AddPuzzleMediator()
        {
            var wordData = _learnStepProxy.GetCurrentWordData();
            // This type is shown as a UI window with the word data, so no sub-block name is
            // stored.
            await AppCore.UI.ShowAsync(UIs.WndLearnStepPuzzle, wordData);
        }

        /// <summary>
        /// 收集卡片
        /// </summary>
        private async void AddCollectCardsMediator()
        {
            var wordData = _learnStepProxy.GetCurrentWordData();
            // Also a window, so _cardAniBlock stays unchanged for this type.
            await AppCore.UI.ShowAsync(UIs.WndLearnStepCollectCards, wordData);
        }

        /// <summary>
        /// 迷宫虚影
        /// </summary>
        private async void AddMazeMediator()
        {
            // Same pattern as the 碰碰车 setup, with the maze prefab, LearnStepMazeBlock and
            // LearnStepMazeWidget.
            var wordData = _learnStepProxy.GetCurrentWordData();
            var maze =
                await PreLoadPrefab("learnstepmaze.seg/prefab/learnstepmaze.prefab", _cardAnimationWidget.Background)
                    .SuppressCancellationThrow();
            if (_isSkip || Destroyed || maze.Item2 == null) return;
            _cardAniBlock = RegisterBlock<LearnStepMazeBlock>();
            var mazeWidget = AddWidget<LearnStepMazeWidget>(maze.Item2.transform);
            mazeWidget.Init(wordData);
            SendNotification("learnstepcmds_learn_interaction_init", mazeWidget);
        }

        /// <summary>
        /// 钓鱼机
        /// </summary>
        private async void AddAnglingMachineMediator()
        {
            // Same pattern, with the angling machine prefab and widget.
            var wordData = _learnStepProxy.GetCurrentWordData();
            var anglingMachine =
                await PreLoadPrefab("learnstepanglingmachine.seg/prefab/anglingmachine.prefab", _cardAnimationWidget.Background)
                    .SuppressCancellationThrow();
            if (anglingMachine.Item2 == null) return;
            if (_isSkip || Destroyed) return;
            _cardAniBlock = RegisterBlock<LearnStepAnglingMachineBlock>();
            var anglingMachineWidget = AddWidget<AnglingMachineWidget>(anglingMachine.Item2.transform);
            anglingMachineWidget.Init(wordData);
            SendNotification("learnstepcmds_learn_interaction_init", anglingMachineWidget);
        }

        /// <summary>
        /// 娃娃机
        /// </summary>
        private async void AddClawMachineMediator()
        {
            // Same pattern, except that the widget's Init is not awaited, so the init notice goes
            // out while Init may still be running.
            var wordData = _learnStepProxy.GetCurrentWordData();
            var clawMachine =
                await PreLoadPrefab("learnstepclawmachine.seg/prefab/learnstepclawmachine.prefab", _cardAnimationWidget.Background)
                    .SuppressCancellationThrow();
            if (_isSkip || Destroyed) return;
            if (clawMachine.Item2 == null) return;
            _cardAniBlock = RegisterBlock<LearnStepClawMachineBlock>();
            var clawMachineWidget = AddWidget<LearnStepClawMachineWidget>(clawMachine.Item2.transform);
            clawMachineWidget.Init(wordData).Forget();
            SendNotification("learnstepcmds_learn_interaction_init", clawMachineWidget);
        }

        /// <summary>
        /// 名字对的上兴趣小组登台亮相报数！1 2 3 4    学字组
        /// </summary>
        private async void StartOnStepType()
        {
            // Captures the index, then polls every 0.3 s until the proxy reports the interaction
            // as registered. Poor devices show a waiting UI during the polling.
            int index = _learnStepProxy.GetCurrentIndex();
            if (_isPoor && !_learnStepProxy.CheckIsRegisteredLearn())
            {
                AppCore.Facade.SendNotification("appcmd_open_waiting_ui", "", true, 0);
            }

            while (!_learnStepProxy.CheckIsRegisteredLearn())
            {
                await UniTask.Delay(TimeSpan.FromSeconds(0.3f), cancellationToken: Token)
                    .SuppressCancellationThrow();
                // Leaves the poll loop on skip or removal. The checks below then return before
                // anything starts.
                if (_isSkip || Destroyed) break;
            }

            if (_isPoor)
            {
                // Closed on every poor device, whether or not the waiting UI was opened above.
                AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            }

            if (_isSkip || Destroyed) return;
            // Drops a start that belongs to a word the proxy has already moved past.
            if (index != _learnStepProxy.GetCurrentIndex()) return;
            if (_cardAnimationWidget == null) return;
            _cardAnimationWidget.SetBgToShowPos();
            // Kills any earlier start sequence before a new one is built.
            _aniTween?.Kill();
            switch (_learnStepProxy.LearnType)
            {
                case LearnType.敲冰块: //动画播放<=1s，可以立刻
                    _cardAnimationWidget.PlayCardAnimation();
                    // The 敲冰块 start passes the cards, the camera and the widget's GameObject.
                    SendNotification(
                        "learnstepcmds_learn_interaction_start", _cardItems, _learnStepProxy.camera, _cardAnimationWidget.gameObject);
                    break;
                case LearnType.拼字卡:
                    _cardAnimationWidget.PlayCardAnimation();
                    // The 拼字卡 start passes the cards, the current animation type, the widget
                    // transform and the camera.
                    SendNotification(
                        "learnstepcmds_learn_interaction_start", _cardItems,
                        _learnStepProxy.GetCurrentAniType(),
                        _cardAnimationWidget.transform, _learnStepProxy.camera);
                    break;
                case LearnType.碰碰车:
                case LearnType.迷宫虚影:
                    // Turns the card face up, syncs the scene card and hides the card, then after
                    // 0.5 s sends the start notice. SetLink ends the sequence if the widget object
                    // is destroyed.
                    _aniTween = DOTween.Sequence()
                        .AppendCallback((() =>
                        {
                            if (_cardAnimationWidget == null || Destroyed) return;
                            _cardAnimationWidget.TurnFaceUp();
                            UpdateCardPosition();
                            _cardAnimationWidget.CardHide();
                        }))
                        .AppendInterval(0.5f)
                        .AppendCallback(() =>
                        {
                            SendNotification(
                                "learnstepcmds_learn_interaction_start");
                        })
                        .SetLink(_cardAnimationWidget.gameObject);
                    break;
                case LearnType.拼图:
                case LearnType.收集卡片:
                    // Moves the card out to the right and starts the window-based interaction at
                    // once.
                    _cardAnimationWidget.CardMoveOut_Right();
                    SendNotification(
                        "learnstepcmds_learn_interaction_start");
                    break;
                case LearnType.钓鱼机:
                case LearnType.娃娃机:
                    // Moves the card out to the left before the machine interaction starts.
                    _cardAnimationWidget.CardMoveOut_Left();
                    SendNotification(
                        "learnstepcmds_learn_interaction_start");
                    break;
            }
        }

        /// <summary>
        /// 游戏完成
        /// </summary>
        private async void FinishOnStepType()
        {
            // Card types first try to build the compare animation, then run the full star
            // sequence. All other types jump straight to raising the background.
            switch (_learnStepProxy.LearnType)
            {
                case LearnType.敲冰块:
                case LearnType.拼字卡:
                    await InitDescription().SuppressCancellationThrow();
                    if (_isSkip || Destroyed) return;
                    // The coroutine is owned by _refObj. When there is no current scene,
                    // _finishCor stays null and no finish runs.
                    _finishCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refObj, FinishAnimation());
                    break;
                case LearnType.碰碰车:
                case LearnType.迷宫虚影:
                case LearnType.拼图:
                case LearnType.收集卡片:
                case LearnType.钓鱼机:
                case LearnType.娃娃机:
                    _finishCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refObj, FinishAnimation(true));
                    break;
            }
        }

        /// <summary>
        /// 对比动画
        /// </summary>
        /// <returns></returns>
        private async UniTask InitDescription()
        {
            // Looks up the extra description for the current word. Without one, no compare widget
            // exists and FinishAnimation ends with OverSkip.
            var wordDescriptionAddition = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy")
                .GetWordDescriptionAddition(_learnStepProxy.GetCurrentWord());
            if (wordDescriptionAddition != null)
            {
                var compareAnimation =
                    await PreLoadPrefab("learnstep.seg/prefab/compareanimation.prefab", _cardAnimationWidget.transform)
                        .SuppressCancellationThrow();
                if (_isSkip || Destroyed || compareAnimation.Item2 == null) return;
                _compareAnimationWidget = AddWidget<CompareAnimationWidget>(compareAnimation.Item2.transform);
                _compareAnimationWidget.Init(wordDescriptionAddition.WORD,
                    wordDescriptionAddition.WordList, wordDescriptionAddition.TimeList,
                    () => { OverSkip(); });
            }
        }

        /// <summary>
        /// Card types play the sequence first. The word clip waits its length plus 0.3 s. The term
        /// clip drives the stars on card 3 and the sentence clip drives card 1. Each delay uses the
        /// clip length, or 0.7 s and 3 s when a clip is missing.
        /// </summary>
        private IEnumerator FinishAnimation(bool isJumpToUp = false)
        {
            if (isJumpToUp == false)
            {
                var starWidget = AddWidget<StarAnimationWidget>(
                    Object.Instantiate(_starPrefab, _cardAnimationWidget.transform).transform);
                starWidget.Init();

                _cardItems[0].ShineCharacter();
                var audioClip = _learnStepProxy.GetCurrentWordClip();
                if (audioClip != null)
                {
                    // Waits for the length of what Voice.Play returns plus 0.3 s, so the term
                    // starts only after the word has been spoken.
                    yield return Coro.Wait((Audio.Voice.Play(audioClip.name, audioClip)).Length + 0.3f);
                }

                audioClip = _learnStepProxy.GetCurrentTermClip();
                float delayTime = audioClip != null ? audioClip.length : 0.7f;
                _cardItems[3].PlayStar(starWidget, delayTime);
                if (audioClip != null)
                {
                    Audio.Voice.Play(audioClip.name, audioClip);
                }

                // Example: a 1.2 s term clip lights card 3 for 1.2 s, and the wait here is 1.7 s.
                yield return Coro.Wait(delayTime + 0.5f);

                audioClip = _learnStepProxy.GetCurrentSentenceClip();
                delayTime = audioClip != null ? audioClip.length : 3f;
                _cardItems[1].PlayStar(starWidget, delayTime);
                if (audioClip != null)
                {
                    Audio.Voice.Play(audioClip.name, audioClip);
                }

                // With no sentence clip, the stars last 3 s and the wait is 3.8 s.
                yield return Coro.Wait(delayTime + 0.8f);
            }

            // Every type reaches this point. The background is raised, then after 0.6 s either the
            // compare animation starts or the step ends directly.
            _cardAnimationWidget.UpBackGround();

            yield return Coro.Wait(0.6f);
            if (_compareAnimationWidget != null)
            {
                _compareAnimationWidget.StartCompare();
            }
            else
            {
                OverSkip();
            }
        }

        /// <summary>
        /// 跳过视频播放
        /// </summary>
        private void SkipVideo()
        {
            // Only forwards the skip to the widget. The step itself keeps running.
            _cardAnimationWidget?.SkipVideo();
        }

        /// <summary>
        /// Type 0 means complete, 1 skipped and 2 removed. _isSkip is set first so that every
        /// pending async continuation exits at its next check.
        /// </summary>
        private void OverSkip(int type = 0)
        {
            _isSkip = true;
            _aniTween?.Kill();
            RemoveCardBlock();
            if (_isPoor)
            {
                AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            }

            _compareAnimationWidget?.RemoveSelf();
            _compareAnimationWidget = null;
            // The widget is told to stop before its GameObject is destroyed. Clearing the field
            // lets a later call skip this teardown.
            _cardAnimationWidget?.OverSkip();
            if (_cardAnimationWidget != null)
            {
                Object.Destroy(_cardAnimationWidget.gameObject);
                _cardAnimationWidget = null;
            }

            // Stops the finish coroutine so that it cannot call back into a torn-down step.
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_finishCor);
            _finishCor = null;

            Audio.CharacterVoice.StopAll(false, true);

            // Example: type 0 reports completion (true). Type 1 reports false, and only in
            // continuous mode. Type 2 sends nothing.
            bool isComplete = type == 0;
            if (type != 2)
            {
                if (isComplete || _learnStepProxy.CheckIsContinuousOperation())
                {
                    SendNotification(
                        "learnstepcmds_learn_step_over", isComplete);
                }
            }

            AppCore.Facade.SendNotification("guidecmds_hide_guide");

            // Marks the proxy as out of the learning step. Init sets this back to true.
            _learnStepProxy.IsInLearningStep = false;
            XPI.Log.Info($"=====跳过学步骤：{_learnStepProxy.IsInLearningStep}=========", Color.yellow);
        }

        private void RemoveCardBlock()
        {
            // Clearing the name after removal keeps a repeated call from removing the same block
            // twice.
            if (!_cardAniBlock.IsNullOrEmpty())
            {
                RemoveBlock(_cardAniBlock);
                _cardAniBlock = string.Empty;
            }
        }

        /// <summary>
        /// 加载通用卡片动画
        /// </summary>
        private async UniTask<GameObject> LoadCardAnimationPrefab()
        {
            // Returns the cached prefab when there is one. Otherwise it loads the prefab with the
            // block's Token, and returns null if the load failed or the block was destroyed
            // meanwhile.
            if (_learnPrefab != null)
                return _learnPrefab;

            var prefab = await AppCore.Res.LoadAsync<GameObject>("learnstep.seg/prefab/cardanimation.prefab", Token);
            if (prefab.IsLoaded && !Destroyed)
            {
                _learnPrefab = prefab.Result;
                return _learnPrefab;
            }

            return null;
        }

        /// <summary>
        /// 加载通用星星动画
        /// </summary>
        private async UniTask<GameObject> LoadStarAnimationPrefab()
        {
            // Same caching rule as the card prefab, for the star prefab.
            if (_starPrefab != null)
                return _starPrefab;

            var prefab = await AppCore.Res.LoadAsync<GameObject>("learnstep.seg/prefab/staranimation.prefab", Token);
            if (prefab.IsLoaded && !Destroyed)
            {
                _starPrefab = prefab.Result;
                return _starPrefab;
            }

            return null;
        }

        /// <summary>
        /// 预加载音频资源
        /// </summary>
        private async void PreLoadVoice()
        {
            // Starts loading every clip in the learnstep sound list into the proxy. Nothing awaits
            // this.
            await _learnStepProxy.LoadAllAudioClip(learnstep_seg.audio.sound.all);
        }

        /// <summary>
        /// 预加载需要的Prefab
        /// </summary>
        /// <param name="isFirstStep">true：是本课程的第一个步骤</param>
        private async void PreLoadObjs(bool isFirstStep = false)
        {
            // Loads the card prefab and then the star prefab, in that order, so both caches are
            // filled before Init or a finish needs them.
            await LoadCardAnimationPrefab().SuppressCancellationThrow();
            if (Destroyed) return;
            await LoadStarAnimationPrefab().SuppressCancellationThrow();
            if (Destroyed) return;
            _isLearnStepInFirst = isFirstStep;
            // For a course that starts with this step, the widget is built and its resources are
            // loaded early. AddCardWidget's first-step branch then only has to load the video.
            if (_isLearnStepInFirst)
            {
                _cardAnimationWidget =
                    AddWidget<CardAnimationWidget>(Object.Instantiate(_learnPrefab).transform);
                _cardAnimationWidget.Init(StartOnStepType);
                await _cardAnimationWidget.LoadResources(_learnStepProxy.GetCurrentWord());
                if (_isSkip || Destroyed) return;
                // Tells the course level that the first step's base widget is ready.
                SendNotification("characterlearningcmds_first_step_base_loaded");
            }

            PreLoadVoice();
        }

        /// <summary>
        /// Loads the prefab at path and instantiates it under parent. It returns null if the load
        /// failed, the block was destroyed or skipped, or parent is null, and every caller stops on
        /// null.
        /// </summary>
        private async UniTask<GameObject> PreLoadPrefab(string path, Transform parent)
        {
            var prefab = await AppCore.Res.LoadAsync<GameObject>(path, Token);
            if (prefab.IsLoaded && !Destroyed && !_isSkip && parent != null)
            {
                return Object.Instantiate(prefab.Result, parent);
            }

            return null;
        }
    }
}
