/*
 * Runs the tool-crafting stage of a DIY vehicle workshop as a PureMVC mediator. On registration it
 * loads a background effect, cannon and water effects and the tool bar; an enter-area notice for
 * 工具区 then hands it the vehicle widget and starts loading every tool prefab with its two
 * materials. Dragging a tool calls StartDragItem, which previews the tool and halts any running
 * animation; dropping it calls SelectType, which either restores the earlier tool or, on a hit,
 * plays audio, records the choice and locks input. TimeLinePart and LoadRes form a load-and-retry
 * loop that fetches the tool's timelines and obstacle, then rotates the car and plays the bound
 * timelines; OnStop, fired when the car's director stops, clears obstacles and unlocks input.
 * Several async callbacks check Destroyed or _isFinished so that work finishing after removal or
 * leaving is dropped.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Babybus.Uno;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.Playables;
using XPI;
using static XPI.Res;
using static XPI.Aud;

namespace Hotfix.VehicleWorld
{
    public class DIYCraftingBlock : BlockMediator
    {
        /// <summary>
        /// Mediator name passed to the base constructor; the same string must be used wherever this
        /// mediator is looked up.
        /// </summary>
        public const string NAME = "DIYCraftingBlock";

        /// <summary>
        /// View component cast in OnRegistered; it supplies the background, car parent, camera,
        /// interactive area and crafting animations used throughout.
        /// </summary>
        private DIYCraftingAreaWidget _widget;
        /// <summary>
        /// The vehicle handed over by the enter-area notice; it stays null until EnterToCrafting
        /// runs, so the leave handler and BreakLastAnim need that notice to have arrived first.
        /// </summary>
        private DIYVehicleEntityWidget _vehicleEntityWidget;
        /// <summary>
        /// Stays null until the async LoadToolBar finishes, which is why the listener notices check
        /// it before use.
        /// </summary>
        private DIYCraftingToolBarWidget _toolBarWidget;
        /// <summary>
        /// Three per-tool caches filled by LoadToolRes callbacks: the prefab, the material shown
        /// while dragging, and the material set once the tool lands on the car.
        /// </summary>
        private Dictionary<LoadAssetsDataProxy.ToolType, GameObject> _toolDictionary;
        private Dictionary<LoadAssetsDataProxy.ToolType, Material> _toolAlphaMatDictionary;
        private Dictionary<LoadAssetsDataProxy.ToolType, Material> _toolShadowMatDictionary;
        private GameObject _backGroundEffect;
        /// <summary>
        /// Cannon flame effect asset; BindToolTimeLine spawns instances of it into _bulletTailGo,
        /// and spawns none while it is still null.
        /// </summary>
        private IRes<GameObject> _bulletTailEffect;
        private List<GameObject> _bulletTailGo;
        /// <summary>
        /// Water effect asset and the one instance built from it, which is reused on later plays
        /// and hidden by BreakAnimAndLeave.
        /// </summary>
        private IRes<GameObject> _waterFlowEffect;
        private GameObject _waterFlowGo;
        /// <summary>
        /// Per-tool timeline and obstacle assets gathered by LoadRes; CheckResReady treats an entry
        /// as usable only when all its expected assets have arrived.
        /// </summary>
        private Dictionary<LoadAssetsDataProxy.ToolType, ResStruct> _timeLineRes;
        private Dictionary<LoadAssetsDataProxy.ToolType, ResStruct> _obstacleRes;
        /// <summary>
        /// Obstacle instances spawned for the current animation; they are destroyed by OnStop,
        /// BreakLastAnim and BreakAnimAndLeave.
        /// </summary>
        private List<GameObject> _obstacles;
        /// <summary>
        /// Target Y rotation for the car before each tool's timeline starts, for example -60
        /// degrees for 大炮.
        /// </summary>
        private Dictionary<LoadAssetsDataProxy.ToolType, float> _carEulerValue;
        private bool _isDrag;
        private ResManagerProxy _resProxy;
        private EventStatisticsProxy _eventStatisticsProxy;
        /// <summary>
        /// Sound path picked in SelectType; BindCarTimeLine plays it and OnRemoved looks it up to
        /// stop it.
        /// </summary>
        private string _soundKey;
        /// <summary>
        /// Sequence that waits out a voice line before re-arming the tip; several paths kill it so
        /// a later user action is not followed by a stale tip.
        /// </summary>
        private Tween _waitAudioT;
        private IAudioPlaybackInfo _hintVoice;
        /// <summary>
        /// Set when leaving crafting so that a director stop arriving afterwards is ignored by
        /// OnStop.
        /// </summary>
        private bool _isFinished;
        private IAudioPlaybackInfo _animSoundInfo;
        private IAudioPlaybackInfo _animVoiceInfo;
        /// <summary>
        /// Tool the vehicle carried when a drag began, so a drop that misses the car can restore
        /// it.
        /// </summary>
        private LoadAssetsDataProxy.ToolType _pastToolType = LoadAssetsDataProxy.ToolType.None;
        /// <summary>
        /// Tool whose animation is running; None means idle, which makes BreakAnimAndLeave return
        /// at once.
        /// </summary>
        private LoadAssetsDataProxy.ToolType _playingToolType = LoadAssetsDataProxy.ToolType.None;
        
        /// <summary>
        /// Bookkeeping for one tool's group of async loads: resCount is how many assets are
        /// expected and resList holds those already loaded.
        /// </summary>
        public class ResStruct
        {
            public int resCount;
            public List<IDisposable> resList;
        }             
             
        public DIYCraftingBlock() : base(NAME)
        {
        }
        
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// Each name here must match a case in HandleNotices, or that notice never reaches this
        /// mediator.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var attentionList = new List<string>
            {
                "diyworkshopcmds_enter_area",
                "diyworkshopcmds_exist_area",
                "diycraftingcmds_leave_crafting",
                "diycraftingcmds_kill_audio_tween",
                "diyworkshopcmds_add_update_item_info_listener",
                "diyworkshopcmds_remove_update_item_info_listener",
            };
            return attentionList;
        }

        public override void HandleNotices(string name, object[] args)
            {
                // args layouts follow the senders: enter and exit put the area in args[0], enter
                // puts the vehicle widget in args[2], and the listener notices put a SimpleEvent
                // in args[0].
                switch (name)
                {
                    case "diyworkshopcmds_enter_area":
                        // Only the 工具区 area concerns this block; every other area is ignored.
                        if (DIYWorkshopProxy.WorkshopArea.工具区 == (DIYWorkshopProxy.WorkshopArea)args[0])
                        {
                            EnterToCrafting(args[2] as DIYVehicleEntityWidget);

                            //统计
                            _eventStatisticsProxy.SendCollectEnterCrafting();                            
                        }
                        break;
                    case "diyworkshopcmds_exist_area":
                        if (DIYWorkshopProxy.WorkshopArea.工具区 == (DIYWorkshopProxy.WorkshopArea)args[0])
                        {
                            // Leaving the area resets tool item info and hides the info window
                            // that LoadToolBar preloaded.
                            SendNotification("diyworkshopcmds_reset_tool_item_info");
                            AppCore.UI.Hide(UIs.WndToolItemInfo);
                        }
                        break;
                    case "diycraftingcmds_leave_crafting":
                        // Moves the fitted tool onto layer 30 before the tool bar slides out; the
                        // layer's use is set elsewhere.
                        if (_vehicleEntityWidget.tool != null)
                        {
                            _vehicleEntityWidget.tool.transform.ChangeLayer(30);
                        }
    
                        _toolBarWidget.InOutScreen(true, null);
                        SendNotification("audioplaycmds_cancel_audio_tip_invoke", true);
    
                        // Must be set before BreakAnimAndLeave disables the directors, because a
                        // stop raised by that change then finds _isFinished true and OnStop
                        // returns early.
                        _isFinished = true;
                        BreakAnimAndLeave();
                        break;
                    case "diyworkshopcmds_add_update_item_info_listener":
                        if (_toolBarWidget != null)
                        {
                            _toolBarWidget.updateItemInfo.AddListener((args[0] as SimpleEvent).Trigger);
                        }
                        break;
                    case "diyworkshopcmds_remove_update_item_info_listener":
                        if (_toolBarWidget != null)
                        {
                            _toolBarWidget.updateItemInfo.RemoveListener((args[0] as SimpleEvent).Trigger);
                        }
                        break;
                    case "diycraftingcmds_kill_audio_tween":
                        // Killing the wait sequence keeps its callback from re-arming the tip
                        // after the cancel sent next.
                        _waitAudioT?.Kill();
                        SendNotification("audioplaycmds_cancel_audio_tip_invoke", true);
                        break;
                }
            }

        /// <summary>
        /// 停止动画并离开系统
        /// </summary>
        void BreakAnimAndLeave()
        {
            // Nothing is playing, so there is no animation state to undo.
            if (_playingToolType == LoadAssetsDataProxy.ToolType.None)
            {
                return;
            }
            
            _animSoundInfo?.Stop(false, true);
            _animVoiceInfo?.Stop(false, true);
            
            // Kills the 0.8 second rotation tween from TimeLinePart, whose completion would
            // otherwise still bind and play the timelines.
            _vehicleEntityWidget.transform.DOKill();
            
            // Disables the director on every cached tool object so no tool timeline keeps driving
            // the hierarchy.
            foreach (var item in _toolDictionary)
            {
                PlayableDirector _director = item.Value.GetComponent<PlayableDirector>();
                if (null != _director)
                {
                    _director.enabled = false;
                }
            }
            DIYToolBaseWidget tool = _vehicleEntityWidget.GetTool();
            // Each case puts back what that tool's timeline or effects changed; 警笛 has no case
            // here.
            switch (_playingToolType)
            {
                case LoadAssetsDataProxy.ToolType.吸尘器:
                    ((DIYTool04Widget)tool).StopWindEffect();
                    break;
                case LoadAssetsDataProxy.ToolType.大炮:
                    // Children 1 and 4 are the same transforms BindToolTimeLine binds for 大炮, so
                    // this puts child 1 back to its rest pose and hides child 4 again.
                    Transform tailzui = tool.transform.GetChild(1);
                    Transform houzui = tool.transform.GetChild(4);
                    tailzui.localPosition =  new Vector3(0, 0.418f, 0.163f);
                    tailzui.localEulerAngles =  new Vector3(-10.597f, 0.000f, 0.000f);
                    tailzui.localScale =  Vector3.one;
                    tailzui.gameObject.SetActive(true);
                    houzui.gameObject.SetActive(false);
                    ((DIYTool05Widget)tool).HideSmokeEffect();
                    break;
                case LoadAssetsDataProxy.ToolType.挖掘臂:
                    // Slides child 0 back to its rest position over 0.3 seconds rather than
                    // snapping it.
                    tool.transform.GetChild(0).DOLocalMove(new Vector3(0.000f, 0.033f, 1.303f), 0.3f);
                    break;
                case LoadAssetsDataProxy.ToolType.水枪:
                    _waterFlowGo?.SetActive(false);
                    break;
            }
            
            // The car Animator exists only after BindCarTimeLine has run, so obstacles are
            // destroyed here only if the timeline got that far.
            Animator _animator = _vehicleEntityWidget.gameObject.GetComponent<Animator>();
            if (null != _animator)
            {
                _animator.enabled = false;
                for (int i = 0; i < _obstacles.Count; i++)
                {
                    UnityEngine.Object.Destroy(_obstacles[i]);
                }
            }
        }
        
        protected override void OnRegistered()
        {
            // Proxies and the widget are fetched first because every loader below reads _resProxy
            // and some parent their results under _widget.
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
            _eventStatisticsProxy = AppCore.Facade.GetProxy<EventStatisticsProxy>("EventStatisticsProxy");
            _widget = ViewComponent as DIYCraftingAreaWidget;
            // These async void loads start without being awaited, so they can finish in any order
            // after OnRegistered returns.
            LoadBackGroundEffect();
            LoadBulletTailEffect();
            LoadWaterFlowEffect();
            _bulletTailGo = new List<GameObject>();
            LoadToolBar();
        }
        
        async void LoadBackGroundEffect()
        {
            IRes<GameObject> res = await _resProxy.diyResManager.LoadAsync<GameObject>("vehicleworld/effect/背景流动特效.prefab", releasePolicy: ReleasePolicy.Cache);
            // Destroyed guards the case where the mediator was removed while the load was in
            // flight.
            if (null != res && !Destroyed)
            {
                _backGroundEffect = UnityEngine.Object.Instantiate(res.Result, _widget.BackGround);
            }
        }

        async void LoadBulletTailEffect()
        {
            _bulletTailEffect = await _resProxy.diyResManager.LoadAsync<GameObject>("vehicleworld/effect/大炮发射火焰.prefab", releasePolicy: ReleasePolicy.Cache);
            
        }
        
        async void LoadWaterFlowEffect()
        {
            _waterFlowEffect = await _resProxy.diyResManager.LoadAsync<GameObject>("vehicleworld/effect/灭火特效_水枪专用.prefab", releasePolicy: ReleasePolicy.Cache);
        }

        protected override void OnRemoved()
        {
            // Destroyed is set below so pending async callbacks that check it stop adding assets
            // or instances.
            base.OnRemoved();
            
            _waitAudioT?.Kill();
            
            Destroyed = true;
            // Stops the tool sound started by BindCarTimeLine if it is still playing.
            IAudioPlaybackInfo info = Audio.Sound.GetInfo(_soundKey);
            if (null != info && info.IsPlaying)
            {
                info.Stop(false, true);
            }
            
            SendNotification("audioplaycmds_cancel_audio_tip_invoke", true);
            
            // Destroys every cannon flame instance spawned by BindToolTimeLine.
            if (null != _bulletTailGo && _bulletTailGo.Count > 0)
            {
                for (int i = 0; i < _bulletTailGo.Count; i++)
                {
                    UnityEngine.Object.Destroy(_bulletTailGo[i]);
                }
            }

            if (null != _waterFlowGo)
            {
                UnityEngine.Object.Destroy(_waterFlowGo);
            }

            if (null != _vehicleEntityWidget)
            {
                // Stops any rotation tween on the car so its completion cannot bind timelines
                // after removal.
                _vehicleEntityWidget.transform.DOKill();
            }
        }

        /// <summary>
        /// 进入DIY界面
        /// </summary>
        /// <param name="vehicleEntityWidget"></param>
        private void EnterToCrafting(DIYVehicleEntityWidget vehicleEntityWidget)
        {
            // The car is reparented under the crafting area's car parent before interaction is set
            // up on its transform.
            _vehicleEntityWidget = vehicleEntityWidget;
            _vehicleEntityWidget.transform.SetParent(_widget.CarParentTrans.transform);
            
            // Only starts the async loads; the tool caches fill over time and the drag callbacks
            // index them directly.
            LoadAllTool();
            
            _widget.InitInteraction(_vehicleEntityWidget.transform, true);

            // Fresh caches per entry, so timelines and obstacles load again on each visit, while
            // within one visit a tool picked again reuses them.
            _timeLineRes = new Dictionary<LoadAssetsDataProxy.ToolType, ResStruct>();
            _obstacleRes = new Dictionary<LoadAssetsDataProxy.ToolType, ResStruct>();
            _obstacles = new List<GameObject>();

            _carEulerValue = new Dictionary<LoadAssetsDataProxy.ToolType, float>()
            {
                {LoadAssetsDataProxy.ToolType.吸尘器, -5.0f},
                {LoadAssetsDataProxy.ToolType.大炮, -60.0f},
                {LoadAssetsDataProxy.ToolType.挖掘臂, -25.0f},
                {LoadAssetsDataProxy.ToolType.水枪, -25.0f},
                {LoadAssetsDataProxy.ToolType.警笛, -45.0f},
            };

            UpdateCurrentToolInfo();

            // The callback runs once DisplayTools finishes; only then are the drag callbacks
            // attached, so items cannot be dragged before the intro voice starts.
            _toolBarWidget.DisplayTools(() =>
            {
                //选择一个工具哦~
                var audio = Audio.Voice.Play("$voice/vs6902013.ogg");
                // Waits exactly the voice's length, then asks the audio tip system to start
                // repeating a prompt.
                _waitAudioT = DOTween.Sequence().AppendInterval(audio.Length).AppendCallback(() =>
                {
                    SendNotification("audioplaycmds_audio_tip_invoke", "$voice/vs6902033.ogg", 0.0f, 5.0f, true);
                });
                
                // The tool bar calls StartDragItem when a drag begins, SelectType on drop and
                // CheckHintVoice with its own bool.
                _toolBarWidget.SetItemsDrag(StartDragItem, SelectType, CheckHintVoice);
            });
        }

        private void CheckHintVoice(bool isUp)
        {
            // True when no hint voice exists or the last one has finished, so a new hint never
            // overlaps a playing one.
            if (_hintVoice != null && !_hintVoice.IsPlaying || _hintVoice == null)
            {
                _waitAudioT?.Kill();
                SendNotification("audioplaycmds_cancel_audio_tip_invoke", true);
                
                // 一定要选择两个DIY零件里工具区中的一个
                _hintVoice = Audio.Voice.Play("$voice/vs6902019.ogg");
            }
            
            // Re-arms the repeating prompt with a 5 second delay whenever the bool passed in is
            // true.
            if (isUp)
            {
                SendNotification("audioplaycmds_audio_tip_invoke", "$voice/vs6902033.ogg", 5.0f, 5.0f, true);
            }
            
        }

        void LoadAllTool()
        {
            _toolDictionary = new Dictionary<LoadAssetsDataProxy.ToolType, GameObject>();
            _toolAlphaMatDictionary = new Dictionary<LoadAssetsDataProxy.ToolType, Material>();
            _toolShadowMatDictionary = new Dictionary<LoadAssetsDataProxy.ToolType, Material>();
            
            // Walks every ToolType name; None is skipped inside LoadToolRes.
            string[] tools = Enum.GetNames(typeof(LoadAssetsDataProxy.ToolType));
            for (int i = 0; i < tools.Length; i++)
            {
                LoadToolRes((LoadAssetsDataProxy.ToolType)Enum.Parse(typeof(LoadAssetsDataProxy.ToolType), tools[i]));
            }
        }

        void LoadToolRes(LoadAssetsDataProxy.ToolType type)
        {
            if (LoadAssetsDataProxy.ToolType.None == type)
            {
                return;
            }
            string resPath = string.Empty;
            string matPath = string.Empty;
            string shadowMatPath = string.Empty;
            switch (type)
            {
                case LoadAssetsDataProxy.ToolType.警笛:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool01.prefab";
                    matPath = "vehicleworld/material/diy/tool/tool01.mat";
                    shadowMatPath = "vehicleworld/material/toolshadowmats/tool01.mat";
                    break;
                case LoadAssetsDataProxy.ToolType.挖掘臂:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool02.prefab";
                    matPath = "vehicleworld/material/diy/tool/tool02.mat";
                    shadowMatPath = "vehicleworld/material/toolshadowmats/tool02.mat";
                    break;
                case LoadAssetsDataProxy.ToolType.水枪:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool03.prefab";
                    matPath = "vehicleworld/material/diy/tool/tool03.mat";
                    shadowMatPath = "vehicleworld/material/toolshadowmats/tool03.mat";
                    break;
                case LoadAssetsDataProxy.ToolType.吸尘器:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool04.prefab";
                    matPath = "vehicleworld/material/diy/tool/tool04.mat";
                    shadowMatPath = "vehicleworld/material/toolshadowmats/tool04.mat";
                    break;
                case LoadAssetsDataProxy.ToolType.大炮:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool05.prefab";
                    matPath = "vehicleworld/material/diy/tool/tool05.mat";
                    shadowMatPath = "vehicleworld/material/toolshadowmats/tool05.mat";
                    break;
            }

            // Each of the three loads completes on its own and adds to its dictionary then;
            // Dictionary.Add throws if a key is already present.
            var res = _resProxy.diyResManager.LoadAsync<GameObject>(resPath, releasePolicy: ReleasePolicy.Cache).GetAwaiter();
            res.OnCompleted(() =>
            {
                // Dropping the result after removal keeps callbacks from touching a torn-down
                // mediator.
                if (Destroyed)
                {
                    return;
                }
                _toolDictionary.Add(type, res.GetResult().Result);
            });

            var alphaMatRes = _resProxy.diyResManager.LoadAsync<Material>(matPath, releasePolicy: ReleasePolicy.Cache).GetAwaiter();
            alphaMatRes.OnCompleted(() =>
            {
                if (Destroyed)
                {
                    return;
                }
                _toolAlphaMatDictionary.Add(type, alphaMatRes.GetResult().Result);
            });

            var shadowMatRes = _resProxy.diyResManager.LoadAsync<Material>(shadowMatPath, releasePolicy: ReleasePolicy.Cache).GetAwaiter();
            shadowMatRes.OnCompleted(() =>
            {
                if (Destroyed)
                {
                    return;
                }
                _toolShadowMatDictionary.Add(type, shadowMatRes.GetResult().Result);
            });
            
        }

        private async void LoadToolBar()
        {
            // The tool bar is instantiated under the crafting widget and initialised with its main
            // camera before the info window is preloaded.
            IRes<GameObject> toolBarRes = await _resProxy.diyResManager.LoadAsync<GameObject>("vehicleworld/prefab/diyworkshop/crafting/diycraftingtoolbar.prefab", releasePolicy: ReleasePolicy.Cache);
            if (null != toolBarRes && !Destroyed)
            {
                GameObject diyCraftingToolBar = GameObject.Instantiate(toolBarRes.Result, _widget.transform);
                _toolBarWidget = AddWidget<DIYCraftingToolBarWidget>(diyCraftingToolBar.transform);
                _toolBarWidget.Init(_widget.MainCamera);
            }

            //UI不显示,只是为了加载.
            await AppCore.UI.ShowAsync(UIs.WndToolItemInfo);
            AppCore.UI.Hide(UIs.WndToolItemInfo);
        }

        /// <summary>
        /// 开始拖拽Item
        /// </summary>
        /// <param name="type"></param>
        private void StartDragItem(LoadAssetsDataProxy.ToolType type)
        {
            // Starting a drag cancels the pending prompt so it cannot speak over the drag.
            _waitAudioT?.Kill();
            _isDrag = true;
            DIYWorkshopProxy proxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>("DIYWorkshopProxy");
            // Reads the tool saved on the current vehicle so a missed drop can go back to it.
            _pastToolType = proxy.CurrentDiyVehicle.tool;
            // Indexes the caches directly, so the type's prefab and drag material must have
            // finished loading or KeyNotFoundException is thrown.
            _vehicleEntityWidget.ChangeTool(type, _toolDictionary[type]);
            _vehicleEntityWidget.SetToolMat(_toolAlphaMatDictionary[type]);
            // _isDrag was just set, so in practice this blinks the tool unless the mediator is
            // already destroyed.
            if (_isDrag && !Destroyed)
            {
                SendNotification("diyvehiclecmds_blink_tool", true);
            }
            // Stops any animation left from an earlier drop so the new tool starts from a clean
            // state.
            BreakLastAnim();
        }
        
        private void UpdateCurrentToolInfo()
        {
            _ = _vehicleEntityWidget.tool;

        }
        /// <summary>
        /// 选中了某个类型工具的回调
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isHitCar">是否拖到小车或者只是拖到了工作台上 如果碰到小车 则播放动画</param>
        private void SelectType(LoadAssetsDataProxy.ToolType type, bool isHitCar)
        {
            _isDrag = false;
            SendNotification("diyvehiclecmds_blink_tool", false);
            
            // A drop that misses the car undoes the preview: ChangeTool gets the saved tool, or
            // None with a null object when the vehicle had no tool before.
            if (!isHitCar)
            {
                // Locks the tool bar's input through its own flag; this path re-arms the prompt
                // and returns without playing any animation.
                _toolBarWidget.SetInputIsLock(true);
                SendNotification("audioplaycmds_audio_tip_invoke", "$voice/vs6902033.ogg", 5.0f, 5.0f, true);
                if (_pastToolType == LoadAssetsDataProxy.ToolType.None)
                {
                    _vehicleEntityWidget.ChangeTool(_pastToolType, null);
                }
                else
                {
                    _vehicleEntityWidget.ChangeTool(_pastToolType, _toolDictionary[_pastToolType]);
                }
                return;
            }

            //统计
            _eventStatisticsProxy.SendCollectChangeDiyTool();
            // Swaps from the drag material to the tool's final material; this indexer also needs
            // that load to be done.
            _vehicleEntityWidget.SetToolMat(_toolShadowMatDictionary[type]);
            Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903011.ogg");

            string animVoice = "";
            // Picks the voice for this tool and sets _soundKey, which BindCarTimeLine plays when
            // the timeline starts.
            switch (type)
            {
                case LoadAssetsDataProxy.ToolType.警笛:
                    animVoice = "$voice/vs6902022.ogg";
                    _soundKey = "vehicleworld/audio/sound/diy/sfxs6903046.ogg";
                    break;
                case LoadAssetsDataProxy.ToolType.挖掘臂:
                    animVoice = "$voice/vs6902021.ogg";
                    _soundKey = "vehicleworld/audio/sound/diy/sfxs6903045.ogg";
                    break;
                case LoadAssetsDataProxy.ToolType.水枪:
                    animVoice = "$voice/vs6902023.ogg";
                    _soundKey = "vehicleworld/audio/sound/diy/sfxs6903044.ogg";
                    break;
                case LoadAssetsDataProxy.ToolType.吸尘器:
                    animVoice = "$voice/vs6902025.ogg";
                    _soundKey = "vehicleworld/audio/sound/diy/sfxs6903043.ogg";
                    break;
                case LoadAssetsDataProxy.ToolType.大炮:
                    animVoice = "$voice/vs6902024.ogg";
                    _soundKey = "vehicleworld/audio/sound/diy/sfxs6903042.ogg";
                    break;
            }

            _animVoiceInfo = Audio.Voice.Play(animVoice);

            DIYWorkshopProxy proxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>("DIYWorkshopProxy");
            // Stores the choice on the shared proxy, so the next StartDragItem reads this tool as
            // the one to restore.
            proxy.SetDIYVehicleTool(type);
            
            // Input stays locked until OnStop unlocks it when the car timeline ends.
            LockInput();
            
            _widget.PlayCraftingAnimation(type, () =>
            {

            });
            
            // Starts or continues the loading chain; playback may begin only after later async
            // loads finish.
            TimeLinePart(type);
            SendNotification("audioplaycmds_cancel_audio_tip_invoke", false);
            // Set last so BreakAnimAndLeave can tell an animation is in progress and which tool's
            // state to reset.
            _playingToolType = type;
        }

        private void BreakLastAnim()
        {
            // Same clean-up as BreakAnimAndLeave except there is no per-tool reset, it runs
            // unconditionally and it also empties _obstacles.
            foreach (var item in _toolDictionary)
            {
                PlayableDirector _director = item.Value.GetComponent<PlayableDirector>();
                if (null != _director)
                {
                    _director.enabled = false;
                }
            }
            _animSoundInfo?.Stop(false, true);
            _animVoiceInfo?.Stop(false, true);
            
            for (int i = 0; i < _obstacles.Count; i++)
            {
                UnityEngine.Object.Destroy(_obstacles[i]);
            }
            // Clearing matters because Destroy leaves destroyed references in the list, which
            // later loops would visit again.
            _obstacles.Clear();
            // Kills a pending rotation so its completion cannot bind timelines for the tool that
            // was just replaced.
            _vehicleEntityWidget.transform.DOKill();
        }

        /// <summary>
        /// Hides the interactive area so the car cannot be handled while a timeline plays.
        /// </summary>
        void LockInput()
        {
            _widget.interactiveArea.SetActive(false);
        }

        void UnlockInput()
        {
            _widget.interactiveArea.SetActive(true);
        }
        /// <summary>
        /// 播放TimeLine动画 检查是否已经加载好所有资源  并再次检查其是否已经被加载过  如果没加载  则重新加载生成
        /// </summary>
        /// <param name="type"></param>
        void TimeLinePart(LoadAssetsDataProxy.ToolType type)
        {
            // This method re-enters itself through LoadRes: timelines load first, then obstacles,
            // and playback starts only on the call that finds both groups complete. For 大炮 the
            // first call loads two timelines, the second load's completion calls back here,
            // obstacles are then loaded, and the call after that starts playback.
            if (CheckResReady(type, _timeLineRes))
            {
                if (CheckResReady(type, _obstacleRes))
                {
                    // The car turns to its preset angle over 0.8 seconds, and binding and playback
                    // wait for that rotation to finish.
                    _vehicleEntityWidget.transform.DOLocalRotate(new Vector3(0, _carEulerValue[type], 0), 0.8f).OnComplete(() =>
                    {
                        BindTimeLine(type, "Car");
                        BindTimeLine(type, "Tool");
                        // Each obstacle list holds a single path, so entry 0 is the only obstacle
                        // to spawn.
                        var resPath = _obstacleRes[type].resList[0] as IRes<GameObject>;
                        _obstacles.Add(GameObject.Instantiate(resPath.Result, _widget.transform));

                        //挖掘臂的timeline控制最后是2个动画片段 对同一个GameObject进行mixer处理
                        if (type == LoadAssetsDataProxy.ToolType.挖掘臂)
                        {
                            // Enabled only after the tool timeline is bound and playing.
                            var ccdIk = _vehicleEntityWidget.GetTool().gameObject.GetComponentInChildren<RootMotion.FinalIK.CCDIK>();
                            ccdIk.enabled = true;
                        }
                    });
                }
                else
                {
                    // Every tool has exactly one obstacle path, so resCount is 1 and the first
                    // completed load calls back into TimeLinePart.
                    List<string> obstaclePath = new List<string>();
                    switch (type)
                    {
                        case LoadAssetsDataProxy.ToolType.警笛:
                            obstaclePath.Add("vehicleworld/prefab/diyworkshop/crafting/diy动物.prefab");
                            break;
                        case LoadAssetsDataProxy.ToolType.大炮:
                            obstaclePath.Add("vehicleworld/prefab/diyworkshop/crafting/diy木箱.prefab"); //教学：木箱
                            break;
                        case LoadAssetsDataProxy.ToolType.吸尘器:
                            obstaclePath.Add("vehicleworld/prefab/diyworkshop/crafting/diy垃圾袋.prefab");
                            break;
                        case LoadAssetsDataProxy.ToolType.水枪:
                            obstaclePath.Add("vehicleworld/prefab/diyworkshop/crafting/diy火苗.prefab");
                            break;
                        case LoadAssetsDataProxy.ToolType.挖掘臂:
                            obstaclePath.Add("vehicleworld/prefab/diyworkshop/crafting/diy土堆.prefab");
                            break;
                    }
                    for (int i = 0; i < obstaclePath.Count; i++)
                    {
                        LoadRes(obstaclePath[i], obstaclePath.Count, type, "obstacle", _obstacleRes);
                    }
                }
            }
            else
            {
                // 警笛 has one timeline while the others have two, a car track and a tool track; the
                // count becomes resCount in LoadRes.
                List<string> timelinePath = new List<string>();
                switch (type)
                {
                    case LoadAssetsDataProxy.ToolType.警笛:
                        timelinePath.Add("vehicleworld/timelines/diy/carsirenparttl.playable");
                        break;
                    case LoadAssetsDataProxy.ToolType.大炮:
                        timelinePath.Add("vehicleworld/timelines/diy/carcannonparttl.playable");
                        timelinePath.Add("vehicleworld/timelines/diy/cannontooltl.playable");
                        break;
                    case LoadAssetsDataProxy.ToolType.吸尘器:
                        timelinePath.Add("vehicleworld/timelines/diy/carbinparttl.playable");
                        timelinePath.Add("vehicleworld/timelines/diy/vacuumcleannertooltl.playable");
                        break;
                    case LoadAssetsDataProxy.ToolType.水枪:
                        timelinePath.Add("vehicleworld/timelines/diy/carwaterpistolparttl.playable");
                        timelinePath.Add("vehicleworld/timelines/diy/waterpistoltooltl.playable");
                        break;
                    case LoadAssetsDataProxy.ToolType.挖掘臂:
                        timelinePath.Add("vehicleworld/timelines/diy/cardiggingarmparttl.playable");
                        timelinePath.Add("vehicleworld/timelines/diy/diggingarmtooltl.playable");
                        break;
                }

                for (int i = 0; i < timelinePath.Count; i++)
                {
                    LoadRes(timelinePath[i], timelinePath.Count, type, "timeline", _timeLineRes);
                }
            }
        }

        private bool CheckResReady(LoadAssetsDataProxy.ToolType type, Dictionary<LoadAssetsDataProxy.ToolType, ResStruct> dictionary)
        {
            ResStruct resStruct;
            // Ready only when an entry exists and every expected asset has arrived; for example
            // resCount 2 with one loaded asset gives false.
            return dictionary.TryGetValue(type, out resStruct) && (resStruct.resCount == resStruct.resList.Count);
        }

        void BindTimeLine(LoadAssetsDataProxy.ToolType type, string bindPart)
        {
            GameObject go = null;
            // "Car" targets the vehicle and "Tool" targets its fitted tool; any other string ends
            // in the null check below.
            switch (bindPart)
            {
                case "Tool":
                    go = _vehicleEntityWidget.GetTool().gameObject;
                    break;
                case "Car":
                    go = _vehicleEntityWidget.gameObject;
                    break;
                default:
                    break;
            }

            if (null == go)
            {
                Log.Info("bindTime出现错误!!!!!!");
                return;
            }

            // The director is reused across plays and is added only the first time.
            PlayableDirector director = go.GetComponent<PlayableDirector>();
            if (null == director)
            {
                director = go.AddComponent<PlayableDirector>();
            }

            IRes<PlayableAsset> res = null;
            
            // Takes the first timeline whose asset name contains bindPart; when none matches, the
            // loop leaves res on the last asset it checked.
            for (int i = 0; i < _timeLineRes[type].resList.Count; i++)
            {
                res = _timeLineRes[type].resList[i] as IRes<PlayableAsset>;
                if (res.Result.name.Contains(bindPart))
                {
                    break;
                }
            }

            // res is still null only when the type's list is empty.
            if (null == res)
            {
                Log.Info("没有对应timeline");
                return;
            }
            
            director.playableAsset = res.Result;
            // The order of the outputs fixes which track each index in the bind methods refers to.
            var playableBindingsList = director.playableAsset.outputs.ToList();
            switch (bindPart)
            {
                case "Tool":
                    BindToolTimeLine(type, go, playableBindingsList, director);
                    break;
                case "Car":
                    BindCarTimeLine(go, playableBindingsList, director);
                    break;
            }
        }

        private void BindCarTimeLine(GameObject go, List<PlayableBinding> playableBindingsList, PlayableDirector director)
        {
            //添加animator控件
            if (null == go.GetComponent<Animator>())
            {
                go.AddComponent<Animator>();
            }
            else
            {
                go.GetComponent<Animator>().enabled = true;
            }

            // Only the first output track is bound, to the car itself.
            director.SetGenericBinding(playableBindingsList[0].sourceObject, go);
            director.Play();
            _animSoundInfo = Audio.Sound.Play(_soundKey);
            // Only the car director raises OnStop; the tool director has no stop handler.
            director.stopped += OnStop;
        }

        private void BindToolTimeLine(LoadAssetsDataProxy.ToolType type, GameObject go, 
            List<PlayableBinding> playableBindingsList, PlayableDirector director)
        {
            // Track 0 drives child 0 of the tool for every type; the other indices depend on the
            // layout of each tool prefab.
            director.SetGenericBinding(playableBindingsList[0].sourceObject, go.transform.GetChild(0).gameObject);
            switch (type)
            {
                case LoadAssetsDataProxy.ToolType.警笛:
                    director.SetGenericBinding(playableBindingsList[1].sourceObject, go.transform.GetChild(2).gameObject);
                    break;
                case LoadAssetsDataProxy.ToolType.吸尘器:
                    director.SetGenericBinding(playableBindingsList[1].sourceObject, go.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(2).gameObject);
                    break;
                case LoadAssetsDataProxy.ToolType.大炮:
                    if (null != _bulletTailEffect)
                    {
                        // A flame is added only when the slot has no children yet, so repeated
                        // plays do not stack copies.
                        if (go.transform.GetChild(1).childCount == 0)
                        {
                            _bulletTailGo.Add(GameObject.Instantiate(_bulletTailEffect.Result, go.transform.GetChild(1).transform));
                        }

                        if (go.transform.GetChild(4).childCount == 0)
                        {
                            _bulletTailGo.Add(GameObject.Instantiate(_bulletTailEffect.Result, go.transform.GetChild(4).transform));
                        }
                    }
                    // Child 1 is animated by tracks 1 and 2, so it is given an Animator here.
                    go.transform.GetChild(1).gameObject.AddComponent<Animator>();
                    director.SetGenericBinding(playableBindingsList[1].sourceObject, go.transform.GetChild(1).gameObject);
                    director.SetGenericBinding(playableBindingsList[2].sourceObject, go.transform.GetChild(1).gameObject);
                    director.SetGenericBinding(playableBindingsList[3].sourceObject, go.transform.GetChild(4).gameObject);
                    director.SetGenericBinding(playableBindingsList[4].sourceObject, go.transform.GetChild(4).gameObject);
                    director.SetGenericBinding(playableBindingsList[5].sourceObject, go.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject);
                    director.SetGenericBinding(playableBindingsList[6].sourceObject, go.transform.GetChild(1).GetChild(0).gameObject);
                    director.SetGenericBinding(playableBindingsList[7].sourceObject, go.transform.GetChild(4).GetChild(0).gameObject);
                    
                    break;
                case LoadAssetsDataProxy.ToolType.水枪:
                    // Built once and kept; later plays bind the existing instance.
                    if (null != _waterFlowEffect && null == _waterFlowGo)
                    {
                        _waterFlowGo = GameObject.Instantiate(_waterFlowEffect.Result, go.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetChild(4).transform);
                    }
                    director.SetGenericBinding(playableBindingsList[1].sourceObject, _waterFlowGo);
                    break;
            }
            
            director.Play();
        }

        private void OnStop(PlayableDirector director)
        {
            // Returns without resetting anything when the mediator is gone or crafting was left,
            // since BreakAnimAndLeave or OnRemoved handles that case.
            if (Destroyed || _isFinished)
            {
                return;
            }
            _vehicleEntityWidget.gameObject.GetComponent<Animator>().enabled = false;
            // Obstacles are destroyed here, but the list is cleared later by BreakLastAnim.
            for (int i = _obstacles.Count - 1; i >= 0; i--)
            {
                GameObject.Destroy(_obstacles[i]);
            }
            _widget.PlayAnimTakeTurns();
            UpdateCurrentToolInfo();
            // Ends the lock set in SelectType, letting the player choose another tool.
            UnlockInput();
            SendNotification("audioplaycmds_audio_tip_invoke", "$voice/vs6902033.ogg", 5.0f, 5.0f, true);
            // Unsubscribing stops this handler from piling up, because BindCarTimeLine adds it
            // again on every play.
            director.stopped -= OnStop;
            // Both resets mark the session idle, so a later drop that misses the car restores
            // nothing and BreakAnimAndLeave does nothing.
            _pastToolType = LoadAssetsDataProxy.ToolType.None;
            _playingToolType = LoadAssetsDataProxy.ToolType.None;
        }

        /// <summary>
        /// Each call loads one asset and adds it to the type's entry; the call that completes the
        /// entry invokes TimeLinePart again. Completions can arrive in any order, and whichever
        /// finishes first creates the entry with the expected count.
        /// </summary>
        async void LoadRes(string path, int resCount, LoadAssetsDataProxy.ToolType type, string resType, Dictionary<LoadAssetsDataProxy.ToolType, ResStruct> dictionary)
        {
            IDisposable res = null;
            // resType chooses the asset type: "timeline" loads a PlayableAsset and "obstacle" a
            // GameObject.
            switch (resType)
            {
                case "timeline":
                    res = await _resProxy.diyResManager.LoadAsync<PlayableAsset>(path, releasePolicy: ReleasePolicy.Cache);
                    break;
                case "obstacle":
                    res = await _resProxy.diyResManager.LoadAsync<GameObject>(path, releasePolicy: ReleasePolicy.Cache);
                    break;
            }

            if (dictionary.ContainsKey(type))
            {
                ResStruct resStruct = dictionary[type];
                resStruct.resList.Add(res);
                dictionary[type] = resStruct;

                // With resCount 2, the first completion creates the entry with one asset and
                // waits, and the second brings the count to 2 and continues the chain.
                if (dictionary[type].resCount == dictionary[type].resList.Count)
                {
                    TimeLinePart(type);
                }
            }
            else
            {
                dictionary.Add(type, new ResStruct()
                {
                    resCount = resCount,
                    resList = new List<IDisposable> {res}
                });

                // A one-asset group is complete as soon as it is created, so it continues the
                // chain at once.
                if (resCount == 1)
                {
                    TimeLinePart(type);
                }
            }
        }
    }
}
