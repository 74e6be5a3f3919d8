/*
 * Runs a bridge-building word quiz scene. Each round offers hammer items labelled with one correct
 * word and some wrong ones. A correct click plays the hammer animation, builds the bridge segment,
 * and walks the gift box and the DuoBao character to the next platform while the camera follows.
 * OnInitData places the camera end point from the question count; OnInitWidget creates the widgets
 * and loads one prefab per bridge type to build a shuffled bridge row; StartGame chains the intro
 * animations into the first round. SetTrueBridge, ClickTrue and ClickFalse then cycle the rounds,
 * with _proxy.GetCurrentCount() as the shared round index into the word, level-size and bridge
 * arrays.
 */
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.RemoteControl;
using static ILRuntime.Redstone.ILRSCoroutine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using static XPI.Aud;
using static XPI.Res;
using Hotfix.ChineseCharacter;
using static XPI.Sys;
using ILRuntime.Redstone;
using UnityEngine;
namespace Hotfix.ChineseCharacter.OpenGift
{
    public class OpenGiftBuildBridgeSceneMediator: OpenGiftBaseSceneMediator
    {
        public const string NAME = "OpenGiftBuildBridgeSceneMediator";

        private readonly SScene _sscene;

        private OpenGiftBuildBridgeSceneView _view;

        /// <summary>
        /// 镜头位置
        /// </summary>
        public Transform[] _camPosTfs;
        /// <summary>
        /// 锤子动画
        /// </summary>
        private Animator _hammerAnim;
        /// <summary>
        /// 多宝
        /// </summary>
        private BBDuoBaoWidget _duoBaoWidget;
        /// <summary>
        /// 宝箱
        /// </summary>
        private BBGiftCharacterWidget _giftBoxOpt;
        /// <summary>
        /// 桥列表
        /// </summary>
        private BBBridgeItemWidget[] _bridgeItems;
        /// <summary>
        /// 锤子列表
        /// </summary>
        private BBHammerItemWidget[] _hammerItems;
        
        /// <summary>
        /// 当前正确的桥索引
        /// </summary>
        public BridgeType curTrueBridgeType = new BridgeType();

        /// <summary>
        /// Bridge widget for the round being played, taken from _bridgeItems at the current round
        /// index in SetTrueBridge; ClickTrue copies it into a local before the next round replaces
        /// it.
        /// </summary>
        public BBBridgeItemWidget curBridgeItem = null;
        /// <summary>
        /// 全部正确的字词列表
        /// </summary>
        private string[] _totalTrueWords;
        /// <summary>
        /// 当前的字词列表
        /// </summary>
        private List<string> _curWordList;
        /// <summary>
        /// 当前的锤子列表
        /// </summary>
        private List<BBHammerItemWidget> _curHammerItems;

        /// <summary>
        /// 是否是第一次打开提示框
        /// </summary>
        private bool _isFirstTip;
        /// <summary>
        /// 摄像机是否开始移动
        /// </summary>
        private bool _isCameraMoving;
        /// <summary>
        /// 摄像机和多宝之间的距离
        /// </summary>
        private Vector3 _disCamAndDB;
        /// <summary>
        /// 单题个数
        /// </summary>
        private readonly int[] _levelWordNum = new [] { 2, 3, 3, 3, 3, 3, 3, 3 };

        /// <summary>
        /// Effect holder toggled through EffectManager by PlayHammerEF, StopHammerEF and the
        /// looping DelayTrigger tween; it is assigned in StartGame, so the effect methods rely on
        /// StartGame having run.
        /// </summary>
        private GameObject _hammerEffect;                                                       //特效节点

        /// <summary>
        /// Pending delayed word-voice call scheduled by AudioTip; the tip stop callback and
        /// OnPrepareDispose cancel it so it cannot fire after the round ends or the scene goes
        /// away.
        /// </summary>
        private ILRuntime.Redstone.ITimeHandler _guideAudioTipITHandler;                        // 提示计时
        
        /// <summary>
        /// Camera end position; OnInitData rewrites only its z from the question count before
        /// copying it onto _camPosTfs[2].
        /// </summary>
        private Vector3 _endPos = new Vector3(0, 7.03f, 0.11f) ;
        
        /// <summary>
        /// Game-over coroutine started by GameOverShow, kept so OnPrepareDispose can remove it if
        /// the scene closes during the ending.
        /// </summary>
        private CoroutineID _gameOverCor = null;
        
        /// <summary>
        /// Shared generator for ShuffleList and GenerateAdditionalBridges; the slot of the correct
        /// word is drawn with UnityEngine.Random instead.
        /// </summary>
        private System.Random _random = new System.Random();
        
        /// <summary>
        /// Fetched from the facade at the end of OnInitWidget; HandleNotices and both answer
        /// handlers depend on it being set by then.
        /// </summary>
        private OpenGiftProxy _openGiftProxy;

        /// <summary>
        /// Clip cached by the phrase-voice notice and replayed by AudioTip for two question types;
        /// while it is null those types play no tip voice at all.
        /// </summary>
        private AudioClip _currentAudioClip;
        
        /// <summary>
        /// Number of question words, read in OnInitData; it sets the end camera z and the bridge
        /// count passed to GenerateBridges.
        /// </summary>
        private int _questCount = 0;

        /// <summary>
        /// One loaded prefab per BridgeTypes value, filled by InitBridgeItems once every load has
        /// finished and read by LogBridges to instantiate segments.
        /// </summary>
        private Dictionary<BridgeTypes, GameObject> _bridgePres;

        public OpenGiftBuildBridgeSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            // _view is null if viewComponent is not an OpenGiftBuildBridgeSceneView, and every
            // later view access depends on it.
            _view = viewComponent as OpenGiftBuildBridgeSceneView;

            _sscene = scene;
        }

        public override List<string> ListenNotices()
        {
            // The base call fills _listenNotices first, so the two scene notices are appended to
            // the inherited ones rather than replacing them.
            base.ListenNotices();
            _listenNotices.Add("opengiftcommoncmds_invoke_tip");
            _listenNotices.Add("opengiftcommoncmds_current_pharse_tips_voice");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "opengiftcommoncmds_invoke_tip":
                    // Re-arms the tip flow on demand through the tip widget configured in
                    // SetTipInit.
                    _tipControlWidget.InvokeTip();
                    break;
                case "opengiftcommoncmds_current_pharse_tips_voice":
                    // Caches the combined-term clip named by the first argument; AudioTip plays it
                    // for the 看图填词 and 听音填词 question types.
                    _currentAudioClip = _openGiftProxy.GetTermCombineAudioClip((string)args[0]);
                    break;
            }
        }

        public override List<string> GetAllAudioClip()
        {
            // Extends the base clip list with this scene's background music and every sound and
            // voice clip of the segment.
            var list = base.GetAllAudioClip();
            list.Add("opengiftbuildbridge.seg/audio/bgmcggg01037.ogg");
            list.AddRange(Hotfix.ChineseCharacter.R.Main.OpenGift.opengiftbuildbridge_seg.audio.sound.all);
            list.AddRange(Hotfix.ChineseCharacter.R.Main.OpenGift.opengiftbuildbridge_seg.audio.voice.all);
            return list;
        }

        public override void OnInitData()
        {
            base.OnInitData();

            // The question count drives both the end camera z below and the number of bridges
            // generated in InitBridgeItems.
            _questCount = _proxy.GetQuestionWords().Length;
            
            _curWordList = new List<string>();
            _curHammerItems = new List<BBHammerItemWidget>();
            _isFirstTip = true;
            // Children 1, 2 and 3 of CamPoints become the intro target, the gameplay target and
            // the end target, used by StartGame and by the final DuoBao callback in ClickTrue.
            _camPosTfs = new Transform[3];
            _camPosTfs[0] = _view.CamPoints.transform.GetChild(1);
            _camPosTfs[1] = _view.CamPoints.transform.GetChild(2);
            _camPosTfs[2] = _view.CamPoints.transform.GetChild(3);
            
            // Each question beyond four pushes the end point 4 units further along z: 4 questions
            // give 8.11, 6 give 16.11 and 8 give 24.11, while 3 would pull it back to 4.11.
            _endPos.z = 8.11f + 4 * (_questCount - 4);
            _camPosTfs[2].position = _endPos;
        }

        public override void OnInitWidget()
        {
            this.InitDuoBao();
            this.InitBridgeItems();
            this.InitHammerItems();
            // Registers LateUpdate so the camera can follow the DuoBao while _isCameraMoving is
            // set; OnPrepareDispose removes the same delegate.
            _view.GameManager.HandleLateUpdateEvent(LateUpdate);
            base.OnInitWidget();
            _openGiftProxy = AppCore.Facade.GetProxy<OpenGiftProxy>("OpenGiftProxy");
        }

        /// <summary>
        /// 等待加载图片资源
        /// </summary>
        /// <returns></returns>
        public override UniTask GameLoadAsyncMethod() => LoadShadowTex().SuppressCancellationThrow();

        /// <summary>
        /// Loads the bridge shadow render texture, makes it ShadowRefCamera's target and the shadow
        /// renderer's _MainTex, then shows the think box window. Destroyed is checked before and
        /// after the await so a scene torn down during loading touches no view objects;
        /// GameLoadAsyncMethod suppresses cancellation, so a cancelled load ends quietly instead of
        /// throwing.
        /// </summary>
        public async UniTask LoadShadowTex()
        {
            if (Destroyed)
            {
                return;
            }
            var rt = await AppCore.Res.LoadAsync<RenderTexture>("opengiftbuildbridge.seg/texture/bridgeshadow.rendertexture", Token);
            if (Destroyed)
            {
                return;
            }
            _view.ShadowRefCamera.targetTexture = rt.Result;
            _view.ShadowRefCamera.enabled = true;
            _view.ShadowRef.GetComponent<Renderer>().material.SetTexture("_MainTex", rt.Result);
            await AppCore.UI.ShowAsync(Main.UIs.WndBBThinkBox);
        }

        public override void OnPrepareDispose()
        {
            base.OnPrepareDispose();
            // Teardown releases the LateUpdate hook, the pending audio tip, the game-over
            // coroutine and any TV button bindings so none of them act on a disposed view.
            _view.GameManager.UnHandleLateUpdateEvent(LateUpdate);
            if (_guideAudioTipITHandler != null)
            {
                ChineseCharacterUtility.CancelInvoke(_guideAudioTipITHandler);
            }
            if (_gameOverCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_gameOverCor);
            }
            UnbindTVButton();
        }

        #region 自定义
        #region 多宝
        /// <summary>
        /// 创建多宝
        /// </summary>
        private void InitDuoBao()
        {
            _duoBaoWidget = this.AddWidget<BBDuoBaoWidget>(_view.DuoBaoRef.transform);
            _duoBaoWidget.InitDuoBao(_proxy);
        }
        #endregion

        #region  宝箱
        /// <summary>
        /// 初始化宝箱
        /// </summary>
        protected override void InitGiftCharacter(Transform playerRt ,Transform spriteRt)
        {
            _giftBoxOpt = this.AddWidget<BBGiftCharacterWidget>(_view.GiftCharacterRef.transform);
            // GameOverShow is handed to the gift character as its callback, so the ending sequence
            // starts from the gift box widget rather than from ClickTrue.
            _giftBoxOpt.InitGiftCharacter(_proxy, _sceneCameraWidget.UpUICamera, GameOverShow);
            _giftBoxOpt.boxCommonBase.SetCommonUI(playerRt, spriteRt);
        }
        #endregion

        #region 桥生成
        /// <summary>
        /// 初始化木桥列表
        /// </summary>
        private async void InitBridgeItems()
        {
            // All prefab loads start together and are awaited as one group, so _bridgePres is
            // filled only when every type's prefab is available.
            var types = (BridgeTypes[])Enum.GetValues(typeof(BridgeTypes));
            var tasks = new UniTask<IRes<GameObject>>[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                tasks[i] = AppCore.Res.LoadAsync<GameObject>(GetBridgePrefabPath(types[i]), Token).AsUniTask();
            }
            // SuppressCancellationThrow turns a cancelled Token into a result tuple instead of an
            // exception; Item2 holds the loaded resources in the same order as types.
            var res = await UniTask.WhenAll(tasks).SuppressCancellationThrow();
            // Stops before touching the view if the scene was destroyed while loading.
            if (Destroyed)
            {
                return;
            }
            _bridgePres = new Dictionary<BridgeTypes, GameObject>();
            for (int i = 0; i < types.Length; i++)
            {
                _bridgePres[types[i]] = res.Item2[i].Result;
            }
            // Bridges are built only for 4, 6 or 8 questions; for other counts GenerateBridges
            // returns null and LogBridges creates nothing.
            List<BridgeTypes> bridges = GenerateBridges(_questCount);
            LogBridges(bridges);
        }

        /// <summary>
        /// Maps a bridge type to its prefab path; any value without its own case falls back to the
        /// wood bridge prefab.
        /// </summary>
        private string GetBridgePrefabPath(BridgeTypes type)
        {
            var path = "";
            switch (type)
            {
                case BridgeTypes.WoodBridge:
                default:
                    path = "opengiftbuildbridge.seg/prefab/bridge/木桥桥段.prefab";
                    break;
                case BridgeTypes.PianoBridge:
                    path = "opengiftbuildbridge.seg/prefab/bridge/钢琴桥桥段.prefab";
                    break;
                case BridgeTypes.FlowerBridge:
                    path = "opengiftbuildbridge.seg/prefab/bridge/花桥桥段.prefab";
                    break;
                case BridgeTypes.DessertBridge:
                    path = "opengiftbuildbridge.seg/prefab/bridge/甜品桥桥段.prefab";
                    break;
            }
            return path;
        }

        /// <summary>
        /// Builds the bridge order. The first block is every BridgeTypes value once in shuffled
        /// order, and counts above four get bridgeCount - 4 more appended by
        /// GenerateAdditionalBridges. With four types and bridgeCount 6, a shuffle such as Flower,
        /// Wood, Dessert, Piano gets two extras for a six-bridge row.
        /// </summary>
        public List<BridgeTypes> GenerateBridges(int bridgeCount)
        {
            if (bridgeCount == 4 || bridgeCount == 6 || bridgeCount == 8)
            {
                List<BridgeTypes> sequence = new List<BridgeTypes>((BridgeTypes[])Enum.GetValues(typeof(BridgeTypes)));
                ShuffleList(sequence);
                if (bridgeCount > 4)
                {
                    GenerateAdditionalBridges(sequence, bridgeCount - 4);
                }
                return sequence;
            }
            else
            {
                XPI.Log.Error("Bridge count must be 4, 6 or 8!");
                return null;
            }
        }

        /// <summary>
        /// Appends additionalCount types so that no two neighbours match. Candidates are a shuffled
        /// pool minus the last type; each pick leaves the pool, and an emptied pool is refilled
        /// with all types. Example: from Wood, Piano, Flower, Dessert with 2 extras, Dessert is
        /// excluded first, say Piano is picked, then Piano is excluded, giving e.g. ..., Dessert,
        /// Piano, Wood.
        /// </summary>
        private void GenerateAdditionalBridges(List<BridgeTypes> sequence, int additionalCount)
        {
            List<BridgeTypes> availableBridges = new List<BridgeTypes>(sequence);
            ShuffleList(availableBridges);
            BridgeTypes lastBridge = sequence[sequence.Count - 1];
            for (int i = 0; i < additionalCount; i++)
            {
                List<BridgeTypes> possibleNextBridges = new List<BridgeTypes>();
                foreach (var bridge in availableBridges)
                {
                    if (bridge != lastBridge)
                    {
                        possibleNextBridges.Add(bridge);
                    }
                }
                // When the pool holds only the last type, every type except that one becomes a
                // candidate, so a different neighbour can still be chosen.
                if (possibleNextBridges.Count == 0)
                {
                    possibleNextBridges.AddRange((BridgeTypes[])Enum.GetValues(typeof(BridgeTypes)));
                    possibleNextBridges.Remove(lastBridge);
                }
                var nextBridge = possibleNextBridges[_random.Next(possibleNextBridges.Count)];
                sequence.Add(nextBridge);
                availableBridges.Remove(nextBridge);
                lastBridge = nextBridge;
                if (availableBridges.Count == 0)
                {
                    availableBridges.AddRange((BridgeTypes[])Enum.GetValues(typeof(BridgeTypes)));
                }
            }
        }
        
        /// <summary>
        /// Fisher–Yates shuffle in place: walking n down from the end, each slot swaps with a
        /// random index in 0..n, so every order is equally likely; lists of 0 or 1 items are left
        /// unchanged.
        /// </summary>
        private void ShuffleList(List<BridgeTypes> list)
        {
            int n = list.Count;
            while (n > 1)
            {
                n--;
                int k = _random.Next(n + 1);
                var value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }

        /// <summary>
        /// Instantiates one bridge segment per entry under BridgeItemParentRefs, wraps each in a
        /// BBBridgeItemWidget with its index and type, and stores it in _bridgeItems so round i
        /// uses segment i.
        /// </summary>
        private void LogBridges(List<BridgeTypes> bridges)
        {
            if (bridges == null)
            {
                return;
            }
            string pattern = "Bridge Sequence: ";
            foreach (var bridge in bridges)
            {
                pattern += bridge.ToString() + " ";
            }

            _bridgeItems = new BBBridgeItemWidget[bridges.Count];
            
            for (int i = 0; i < bridges.Count; i++)
            {
                _bridgePres.TryGetValue(bridges[i], out var prePath);
                var bridgeObj = UnityEngine.Object.Instantiate(prePath, _view.BridgeItemParentRefs.transform);
                bridgeObj.transform.name = prePath.name;
                var bridgeItem = this.AddWidget<BBBridgeItemWidget>(bridgeObj.transform);
                bridgeItem.InitBridgeItem(i, bridges[i]);
                _bridgeItems[i] = bridgeItem;
            }
        }
        #endregion

        #region 锤子逻辑
        /// <summary>
        /// 初始化锤子列表
        /// </summary>
        private void InitHammerItems()
        {
            // Three hammer widgets are created here and reused every round; SetTrueBridge
            // reassigns their words and positions, so a bridge can offer at most three hammer
            // positions.
            _hammerItems = new BBHammerItemWidget[3];
            _hammerItems[0] = this.AddWidget<BBHammerItemWidget>(_view.Hammer.transform);
            _hammerItems[1] = this.AddWidget<BBHammerItemWidget>(_view.Hammer1.transform);
            _hammerItems[2] = this.AddWidget<BBHammerItemWidget>(_view.Hammer2.transform);
            for (int i = 0; i < _hammerItems.Length; i++)
            {
                _hammerItems[i].InitHammer(this);
            }
        }
        #endregion

        #region 游戏逻辑

        /// <summary>
        /// 创建并开始游戏
        /// </summary>
        protected override void StartGame()
        {
            SendNotification("audioplaymanagercmds_play_bgm", "opengiftbuildbridge.seg/audio/bgmcggg01037.ogg", BgmAudioType.None);

            _sceneCameraWidget.SetPropCamEnable(false);
            _view.ShadowRef.GetComponent<Renderer>().material.renderQueue = 3003;
            _hammerAnim = _view.HammerAnimRef.GetComponent<Animator>();
            _hammerEffect = _view.HammerEFRef;
            _totalTrueWords = _proxy.GetQuestionWords();
            // Tip callbacks are configured before the intro so the first InvokeTip at the end of
            // the chain finds them ready.
            SetTipInit();
            //进场
            _giftBoxOpt.GiftBoxAppear(()=> {
                _sceneCameraWidget.DoChangeToTarget(_camPosTfs[0], 0.5f, () =>
                {
                    _duoBaoWidget.DuoBaoSpeak(()=> {
                        _sceneCameraWidget.DoChangeToTarget(_camPosTfs[1], 0.5f, () =>
                        {
                            // Offset from camera to DuoBao at the gameplay viewpoint; LateUpdate
                            // reuses it to keep the same framing while DuoBao walks.
                            _disCamAndDB = _view.DuoBaoRef.transform.position - _view.SceneCamera.transform.position;
                            SendNotification("opengiftcommoncmds_show_progress_bar", true);

                            Vector3 sucPos = _sceneCameraWidget.SelfCamera.WorldToScreenPoint(_giftBoxOpt.GetThinkBoxPos());
                            // The think box is placed at the gift box's screen position and shows
                            // the word for the current round index.
                            SendNotification("opengiftbuildbridgecmds_set_show_think_box", sucPos, _totalTrueWords[_proxy.GetCurrentCount()]);

                            SetTrueBridge();
                            Audio.Sound.PlayAsync("opengiftbuildbridge.seg/audio/sound/sfxcggg01113.ogg", Token);
                            _curHammerItems[1].ShowHammer();
                            _curHammerItems[0].ShowHammer();

                            BindTVButton();
                            // The first tip waits 1.8 seconds; later rounds call InvokeTip without
                            // a delay.
                            _tipControlWidget.InvokeTip(1.8f);
                        });
                        _duoBaoWidget.TurnToStart(null);
                    },PlayStartVoice());
                });
            });
        }
        
        private void SetTipInit()
        {
            // The first callback points a click guide at the hammer holding the correct word,
            // since hammer i carries _curWordList[i]. It does this only before the first correct
            // answer, and never on TV. The second callback hides that guide, the third is
            // AudioTip, and the last stops both tip voices and cancels the pending word-voice
            // call.
            _tipControlWidget.InitTip(() =>
            {
                if (_curHammerItems.Count == 0 || !_isFirstTip || ChineseCharacterUtility.IsTV())
                {
                    return;
                }
                // Raises the guide point 0.5 units above the hammer before converting it to UI
                // coordinates.
                Vector3 pos = WordToUIPosition(_curHammerItems[(int)curTrueBridgeType].transform.position + new Vector3(0, 0.5f, 0));
                AppCore.Facade?.SendNotification("appcmd_show_click_guide", pos);
            }, () =>
            {
                if (ChineseCharacterUtility.IsTV())
                {
                    return;
                }
                AppCore.Facade?.SendNotification("appcmd_hide_click_guide");
            }, AudioTip,() =>
            {
                StopVoice("opengiftbuildbridge.seg/audio/voice/vgg03002.ogg");
                StopVoice("opengiftbuildbridge.seg/audio/voice/vgg03005.ogg");
                if (_guideAudioTipITHandler != null)
                {
                    ChineseCharacterUtility.CancelInvoke(_guideAudioTipITHandler);
                }
            });
        }

        /// <summary>
        /// Plays a tip voice that depends on the question type, then plays the word voice after
        /// that clip's length if the round has options. 看图填词 and 听音填词 replay the cached phrase clip
        /// and return silently while none is cached; 听音辨字 and 听音组词 share one fixed voice, and any
        /// other type uses another. Destroyed is checked after playback starts so no timer is
        /// scheduled for a torn-down scene.
        /// </summary>
        public async void AudioTip()
        {
            var time = 0f;
            switch (_proxy.GetCurrentQuestionType())
            {
                case AnswerQuestionType.看图填词:
                case AnswerQuestionType.听音填词:
                    if (_currentAudioClip == null)
                    {
                        return;
                    }
                    var termInfo = Audio.Voice.Play(_currentAudioClip.name, _currentAudioClip);
                    if (_proxy.GetCurrentQuestionType() == AnswerQuestionType.听音填词)
                    {
                        // For 听音填词 the word voice is also requested at once, in addition to the
                        // delayed request below.
                        SendNotification("opengiftbuildbridgecmds_play_word_voice");
                    }
                    if (Destroyed)
                    {
                        return;
                    }
                    time = termInfo.Length;
                    break;
                case AnswerQuestionType.听音辨字:
                case AnswerQuestionType.听音组词:
                    var tipInfo = Audio.Voice.Play("opengiftbuildbridge.seg/audio/voice/vgg03005.ogg");
                    if (Destroyed)
                    {
                        return;
                    }
                    time = tipInfo.Length;
                    break;
                default:
                    var info = Audio.Voice.Play("opengiftbuildbridge.seg/audio/voice/vgg03002.ogg");
                    if (Destroyed)
                    {
                        return;
                    }
                    time = info.Length;
                    break;
            }
            // The handle is kept so the tip stop callback and OnPrepareDispose can cancel it
            // before it fires.
            _guideAudioTipITHandler = ChineseCharacterUtility.Invoke(() =>
            {
                if (_curWordList.Count > 0)
                {
                    SendNotification("opengiftbuildbridgecmds_play_word_voice");
                }
            }, time);
        }

        /// <summary>
        /// Stops the named voice if the voice player knows it; a missing entry is ignored.
        /// </summary>
        public void StopVoice(string audioName)
        {
            var info = Audio.Voice.GetInfo(audioName);
            info?.Stop();
        }

        /// <summary>
        /// Starts the intro voice and returns its length, which StartGame passes to DuoBaoSpeak as
        /// the speaking time.
        /// </summary>
        private float PlayStartVoice()
        {
            var info = Audio.Voice.Play("opengiftbuildbridge.seg/audio/voice/vgg03001.ogg");
            return info.Length;
        }
        
        /// <summary>
        /// The correct word sits at index curTrueBridgeType because SetTrueBridge inserts it there.
        /// </summary>
        public string GetCurTureText() => _curWordList[(int)curTrueBridgeType];
        
        /// <summary>
        /// 设置当前的桥 及 锤子列表
        /// </summary>
        private void SetTrueBridge()
        {
            //设置当前的桥 及 锤子吗列表
            var count = _proxy.GetCurrentCount();
            // Wrong options come from the proxy with _levelWordNum[count] as the size argument: 2
            // in the first round and 3 after that. The round index must therefore stay below the
            // table's eight entries.
            _curWordList = _proxy.GetErrorOptionWords(_totalTrueWords[count], _levelWordNum[count], true);
            // Integer Random.Range excludes its maximum, so the true word's slot runs from 0 to
            // the list's count; with two returned words it is 0, 1 or 2, and the list grows to
            // three.
            curTrueBridgeType = (BridgeType)UnityEngine.Random.Range(0, _curWordList.Count + 1);
            _curWordList.Insert((int)curTrueBridgeType, _totalTrueWords[count]);
            // Round i always uses bridge segment i, so _bridgeItems needs at least as many
            // segments as there are rounds.
            curBridgeItem = _bridgeItems[count];
            curBridgeItem.SetBridgeItem(curTrueBridgeType);
            var transforms = curBridgeItem.hammerPosTFs;
            _curHammerItems.Clear();
            // Drops the previous TV bindings before the hammers are reassigned; StartGame and
            // ClickTrue bind them again after showing the hammers.
            UnbindTVButton();
            // One hammer per position on the current bridge, with hammer i getting word i, so the
            // bridge must have no more positions than there are hammers and words.
            for (int i = 0; i < transforms.Length; i++)
            {
                var item = _hammerItems[i];
                item.ResetHammer(_curWordList[i], transforms[i], this);
                _curHammerItems.Add(item);
            }
        }

        /// <summary>
        /// 点击正确答案后的表现
        /// </summary>
        public void ClickTrue()
        {
            _openGiftProxy.StreakOfCorrectAnswers++;
            _openGiftProxy.OpenGiftAnswerData(AnswerResultType.答对);
            _tipControlWidget.CancelTip();
            _isFirstTip = false;
            _proxy.TipsImageSwitch(false,null);
            // From here GetCurrentCount refers to the next round. clickBridgeItem keeps the
            // answered segment, because SetTrueBridge replaces curBridgeItem before the walk
            // finishes.
            _proxy.AddCurrentCount();
            var clickBridgeItem = curBridgeItem;
            // Kills a pending wrong-answer follow-up so it cannot play the word voice over the
            // correct answer.
            StopWrongVoice();
            _proxy.PlayWordAudio(_curWordList[(int)curTrueBridgeType]);
            SendNotification("opengiftcommoncmds_up_progress_bar");
            SendNotification("storycombatcmds_show_finish_content");
            DOTween.Sequence().AppendInterval(0.8f).AppendCallback(() =>
            {
                // Every third consecutive correct answer shows the likes panel 0.8 seconds later,
                // and at six the streak resets. The panel therefore appears at 3 and 6, then at 3
                // again after the reset; ClickFalse sets the streak to 0.
                if (_openGiftProxy.StreakOfCorrectAnswers > 0 && _openGiftProxy.StreakOfCorrectAnswers % 3 == 0)
                {
                    AppCore.Facade.SendNotification("settlementcmds_show_continuous_likes",
                        _openGiftProxy.StreakOfCorrectAnswers);
                    if (_openGiftProxy.StreakOfCorrectAnswers >= 6)
                    {
                        _openGiftProxy.StreakOfCorrectAnswers = 0;
                    }
                }
                SendNotification("opengiftbuildbridgecmds_hide_think_box");
            }).SetLink(_view.gameObject);
            PlayHammerBridgeAnim(curTrueBridgeType);
            // Every hammer hides, the correct one included, and the TV bindings are dropped, so
            // nothing can be clicked during the build and walk.
            for (int i = 0; i < _curHammerItems.Count; i++)
            {
                _curHammerItems[i].HideHammer(false);
            }
            UnbindTVButton();
            var isComplete = _proxy.CheckFinish();
            var moveBoxTime = 1.5f;
            // moveBoxTime is 0.3 for the 中 slot and 1.5 for the other slots.
            if (curTrueBridgeType == BridgeType.中)
            {
                moveBoxTime = 0.3f;
            }
            // The footstep sound defaults to the wood bridge one and switches for the flower,
            // piano and dessert segments.
            var walkSound = "opengiftbuildbridge.seg/audio/sound/sfxcggg012001.ogg";
            switch (clickBridgeItem.GetBridgeType())
            {
                case BridgeTypes.FlowerBridge:
                    walkSound = "opengiftbuildbridge.seg/audio/sound/sfxcggg012002.ogg";
                    break;
                case BridgeTypes.PianoBridge:
                    walkSound = "opengiftbuildbridge.seg/audio/sound/sfxcggg012004.ogg";
                    break;
                case BridgeTypes.DessertBridge:
                    walkSound = "opengiftbuildbridge.seg/audio/sound/sfxcggg012003.ogg";
                    break;
            }
            _duoBaoWidget.SetWalkSound(walkSound);
            // 移动宝箱到新的桥上
            _giftBoxOpt.MoveToNextPos(isComplete, curTrueBridgeType,() =>
            {
                if (!isComplete)
                {
                    // The round index has already advanced, so this reveals the fixed bridge of
                    // the next segment.
                    _bridgeItems[_proxy.GetCurrentCount()].ShowFixedBridge();
                }
            }, moveBoxTime);
            // After 1.2 seconds DuoBao walks the answered segment's path, plus the next platform's
            // first child point when the level continues; camera following is switched on only in
            // that case.
            ChineseCharacterUtility.Invoke(() =>
            {
                if (!isComplete)
                {
                    _isCameraMoving = true;
                }
                // 多宝移动至子节点
                var vectors = _proxy.GetChildrenVectors(clickBridgeItem.curPathObj, false,false);
                if (!isComplete)
                {
                    vectors.Add(curBridgeItem.circlePlatformRef.transform.GetChild(0).position);
                }

                // The first callback ends camera following, moves the think box to the next word,
                // and 0.2 seconds later sets up, shows and binds the next round. The second ends
                // following, moves the camera to the end point placed in OnInitData and hides the
                // progress bar.
                var totalTime = _duoBaoWidget.MoveToNextPos(vectors, isComplete,() =>
                {
                    _isCameraMoving = false;
                    Vector3 sucPos = _sceneCameraWidget.SelfCamera.WorldToScreenPoint(_giftBoxOpt.GetThinkBoxPos());
                    SendNotification("opengiftbuildbridgecmds_set_show_think_box", sucPos, _totalTrueWords[_proxy.GetCurrentCount()]);
                    ChineseCharacterUtility.Invoke(() =>
                    {
                        SetTrueBridge();
                        Audio.Sound.PlayAsync("opengiftbuildbridge.seg/audio/sound/sfxcggg01113.ogg", Token);
                        for (int i = 0; i < _curHammerItems.Count; i++)
                        {
                            _curHammerItems[i].ShowHammer();
                        }

                        BindTVButton();
                        _tipControlWidget.InvokeTip();
                    }, 0.2f);
                },() =>
                {
                    _isCameraMoving = false;
                    _sceneCameraWidget.DoChangeToTarget(_camPosTfs[2], 0.6f, () =>
                    {
                        SendNotification("opengiftcommoncmds_hide_progress_bar");
                    });
                });
                // Only after the first correct answer is the front background change requested,
                // with the walk duration returned by MoveToNextPos.
                if (_proxy.GetCurrentCount() == 1)
                {
                    SendNotification("opengiftbuildbridgecmds_change_front_b_g", totalTime);
                }
            }, 1.2f);
        }

        /// <summary>
        /// 点击错误答案后的表现
        /// </summary>
        public void ClickFalse(GameObject itemObj)
        {
            // Resets the streak and restarts the tip cycle. Only the clicked hammer leaves TV
            // navigation, so the remaining options stay reachable, and the wrong answer is
            // recorded.
            _openGiftProxy.StreakOfCorrectAnswers = 0;
            _tipControlWidget.CancelTip(false);
            Audio.Voice.PlayAsync("opengiftbuildbridge.seg/audio/voice/vgg03003.ogg", Token);
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01010.ogg", Token);
            _tipControlWidget.InvokeTip();
            UnbindTVButton(itemObj);
            _openGiftProxy.OpenGiftAnswerData(AnswerResultType.答错);
            PlayWrongVoice();
        }

        private void StopWrongVoice()
        {
            if (_errorTween != null)
            {
                _errorTween.Kill();
                _errorTween = null;
            }
            StopVoice("opengiftbuildbridge.seg/audio/voice/vgg03003.ogg");
        }

        /// <summary>
        /// Non-null while a wrong-answer follow-up is pending; PlayWrongVoice and StopWrongVoice
        /// use it as the guard.
        /// </summary>
        private Tween _errorTween = null;
        private void PlayWrongVoice()
        {
            // Repeated wrong clicks while a follow-up is pending do not stack. Only the first
            // click schedules the word voice for after the wrong voice's length, and the field is
            // cleared when it fires.
            if (_errorTween != null)
            {
                return;
            }
            var time = Audio.Voice.Play("opengiftbuildbridge.seg/audio/voice/vgg03003.ogg").Length;
            _errorTween = DOTween.Sequence().AppendInterval(time).AppendCallback(() =>
            {
                SendNotification("opengiftbuildbridgecmds_play_word_voice");
                _errorTween = null;
            }).SetLink(_view.gameObject);
        }
        
        /// <summary>
        /// 相机跟随
        /// </summary>
        private void LateUpdate()
        {
            // Keeps the offset taken in StartGame: with DuoBao at (0, 0, 10) and the camera at (0,
            // 3, 2) the offset is (0, -3, 8), so DuoBao at (0, 0, 14) puts the camera at (0, 3,
            // 6).
            if (_isCameraMoving)
            {
                _sceneCameraWidget.transform.position = _view.DuoBaoRef.transform.position - _disCamAndDB;
            }
        }

        /// <summary>
        /// 播放锤子搭桥的动画
        /// </summary>
        /// <param name="bridgeType"></param>
        private void PlayHammerBridgeAnim(BridgeType bridgeType)
        {
            // Plays the build animation of the first curBridgeAnim entry and consumes entries from
            // the front. The hammer is reparented to that entry, and the wait time is that
            // animator's current state length.
            curBridgeItem.SetEffMesh();
            curBridgeItem.curBridgeAnim[0].gameObject.SetActive(true);
            Audio.Sound.PlayAsync("opengiftbuildbridge.seg/audio/sound/sfxcggg01111.ogg", Token, true);
            Audio.Sound.PlayAsync("opengiftbuildbridge.seg/audio/sound/sfxcggg01040.ogg", Token, true);
            
            _view.HammerAnimRef.transform.SetParent(curBridgeItem.curBridgeAnim[0].transform);
            _view.HammerAnimRef.transform.localEulerAngles = Vector3.zero;
            var info = curBridgeItem.curBridgeAnim[0].GetCurrentAnimatorStateInfo(0);
            var time = info.length;
            // Slots below 2 play a side swing, using the second clip name for BridgeType.右 and the
            // first otherwise. After the state length they stop the two build sounds and the
            // effect, then drop the first animation entry.
            if ((int)bridgeType < 2)
            {
                _view.HammerAnimRef.transform.localPosition = new Vector3(0,0,0);
                //保证动画从头开始
                _view.HammerAnimRef.SetActive(false);
                _view.HammerAnimRef.SetActive(true);
                _view.HammerAnimRef.transform.GetChild(0).gameObject.SetActive(true);
                var ab = "桥_开礼物3_造桥_左_dj";
                if (bridgeType == BridgeType.右)
                {
                    ab = "桥_开礼物3_造桥_右_dj";
                }
                _hammerAnim.Play(ab);
                PlayHammerEF();
                ChineseCharacterUtility.Invoke(() =>
                {
                    Audio.Sound.GetInfo("opengiftbuildbridge.seg/audio/sound/sfxcggg01111.ogg")?.Stop();
                    Audio.Sound.GetInfo("opengiftbuildbridge.seg/audio/sound/sfxcggg01040.ogg")?.Stop();
                    _view.HammerAnimRef.transform.GetChild(0).gameObject.SetActive(false);
                    StopHammerEF();
                    curBridgeItem.curBridgeAnim.RemoveAt(0);
                } , time);
            }
            else if (bridgeType == BridgeType.中)
            {
                //锤下来动画
                _view.HammerAnimRef.transform.localPosition = new Vector3(0,0.5f,-1);
                //保证动画从头开始
                _view.HammerAnimRef.SetActive(false);
                _view.HammerAnimRef.SetActive(true);
                _view.HammerAnimRef.transform.GetChild(0).gameObject.SetActive(true);
                _hammerAnim.Play("锤子_开礼物3_锤");
                PlayHammerEF();
                // The hammer starts at local z -1 and moves a further -1 over the state length;
                // the tween is linked to the hammer object, so it ends with it.
                _view.HammerAnimRef.transform.DOLocalMoveZ(-1, time).SetEase(Ease.Linear).SetRelative().OnComplete(() =>
                {
                    // With a second entry queued, the first is dropped, the next is activated and
                    // cleanup waits one more state length, removing another entry. With only one
                    // entry, cleanup runs at once and removes it.
                    if (curBridgeItem.curBridgeAnim.Count > 1)
                    {
                        curBridgeItem.curBridgeAnim.RemoveAt(0);
                        curBridgeItem.curBridgeAnim[0].gameObject.SetActive(true);
                        //锤下来动画完成过 会补到桥造好那一帧的画面（桥的最后一段从下往上或从上往下生成），一波流，这里补延时
                        ChineseCharacterUtility.Invoke(() =>
                        {
                            _view.HammerAnimRef.transform.GetChild(0).gameObject.SetActive(false);
                            StopHammerEF();
                            Audio.Sound.GetInfo("opengiftbuildbridge.seg/audio/sound/sfxcggg01111.ogg")?.Stop();
                            Audio.Sound.GetInfo("opengiftbuildbridge.seg/audio/sound/sfxcggg01040.ogg")?.Stop();
                            curBridgeItem.curBridgeAnim.RemoveAt(0);
                        }, time);
                    }
                    else
                    {
                        _view.HammerAnimRef.transform.GetChild(0).gameObject.SetActive(false);
                        StopHammerEF();
                        Audio.Sound.GetInfo("opengiftbuildbridge.seg/audio/sound/sfxcggg01111.ogg")?.Stop();
                        Audio.Sound.GetInfo("opengiftbuildbridge.seg/audio/sound/sfxcggg01040.ogg")?.Stop();
                        curBridgeItem.curBridgeAnim.RemoveAt(0);
                    }
                }).SetLink(_view.HammerAnimRef);
            }
        }
        #endregion
        
        /// <summary>
        /// 播放锤击特效
        /// </summary>
        public void PlayHammerEF()
        {
            // Skipped entirely on low-performance devices; StopHammerEF first clears any previous
            // loop so only one retrigger tween exists.
            if (XPI.Sys.Perf.Overall == PerfLevel.Low)
            {
                return;
            }
            StopHammerEF();
            App.Main.EffectManager.ShowHolders(_hammerEffect.name, _hammerEffect);
            DelayTrigger(0.3f);
        }

        /// <summary>
        /// 停止锤击特效
        /// </summary>
        private void StopHammerEF()
        {
            if (_hammerITHandler != null)
            {
                _hammerITHandler.Kill();
                _hammerITHandler = null;
            }
            App.Main.EffectManager.HideHolders(_hammerEffect.name, _hammerEffect);
        }

        private Tween _hammerITHandler = null;

        /// <summary>
        /// Every delay seconds the effect is hidden and shown again to retrigger it. The loop never
        /// ends on its own and runs until StopHammerEF kills it or the hammer object is destroyed.
        /// </summary>
        private void DelayTrigger(float delay)
        {
            _hammerITHandler = DOTween.Sequence().AppendInterval(delay).AppendCallback(() =>
            {
                App.Main.EffectManager.HideHolders(_hammerEffect.name, _hammerEffect);
                App.Main.EffectManager.ShowHolders(_hammerEffect.name, _hammerEffect);
            }).SetLoops(-1).SetLink(_view.HammerAnimRef);
        }
        
        /// <summary>
        /// 游戏结束设置
        /// </summary>
        private void GameOverShow()
        {
            _gameOverCor = ChineseCharacterUtility.StartCor(OverShowMethod());
        }
        private IEnumerator OverShowMethod()
        {
            // Closes the think box, waits for the gift box closing sequence to finish, then
            // finishes the game.
            AppCore.UI.Close(Hotfix.ChineseCharacter.Main.UIs.WndBBThinkBox);
            yield return Coro.Wait(_giftBoxOpt.CloseGiftBox());
            FinishGameMethod();
        }

        #region
        /// <summary>
        /// 隐藏多宝
        /// </summary>
        protected override void HideCharacter()
        {
            _duoBaoWidget.Hide();
        }
        #endregion

        #region TV
        /// <summary>
        /// True while the current hammers are registered with the TV remote. It is only set on TV
        /// devices, so elsewhere binding does nothing and unbinding returns early.
        /// </summary>
        bool _isBindTVButton = false;
        
        /// <summary>
        /// Registers the current hammers as remote buttons, selects the first, and sets the
        /// navigation mode and wrap-around before showing the cursor; the flag makes repeated calls
        /// within a round no-ops.
        /// </summary>
        private void BindTVButton()
        {
            if (_isBindTVButton)
            {
                return;
            }
            if (ChineseCharacterUtility.IsTV())
            {
                List<GameObject> objList = new List<GameObject>();
                for (int i = 0; i < _curHammerItems.Count; i++)
                {
                    objList.Add(_curHammerItems[i].gameObject);
                }
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", TVRemoteProxy.DefaultManifestName,objList.ToArray());
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName,objList[0]);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode",TVRemoteProxy.DefaultManifestName,0,RemoteControlNavigation.Mode.DirectionWithTransform | RemoteControlNavigation.Mode.Logistic);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_warp_around", TVRemoteProxy.DefaultManifestName, 0, true);
                _isBindTVButton = true;
                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = true;
            }
        }

        private void UnbindTVButton()
        {
            if (!_isBindTVButton)
            {
                return;
            }
            // Removes all three hammer objects rather than only the current ones, provided the
            // array and its first object still exist, then hides the cursor and clears the flag.
            if (ChineseCharacterUtility.IsTV())
            {
                if (_hammerItems != null && _hammerItems[0].gameObject != null)
                {
                    List<GameObject> objList = new List<GameObject>();
                    for (int i = 0; i < _hammerItems.Length; i++)
                    {
                        objList.Add(_hammerItems[i].gameObject);
                    }
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons",TVRemoteProxy.DefaultManifestName,objList.ToArray());
                }
                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
                _isBindTVButton = false;
            }
        }

        /// <summary>
        /// Removes just the given button without touching _isBindTVButton, so a later full unbind
        /// still runs.
        /// </summary>
        private void UnbindTVButton(GameObject buttonObj)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button",TVRemoteProxy.DefaultManifestName,buttonObj);
            }
        }

        #endregion

        #endregion

        private void PlayCurrentWordVoice()
        {
            if (_curWordList.Count > 0)
            {
                SendNotification("opengiftbuildbridgecmds_play_word_voice");
            }
        }
    }
}
