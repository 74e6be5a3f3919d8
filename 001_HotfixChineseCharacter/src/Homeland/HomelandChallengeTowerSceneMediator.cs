/*
 * Runs the challenge tower scene. It registers the homeland and tower proxies, builds one
 * sprite-area widget per platform slot, opens the tower's panels in a fixed order, and then
 * registers four scene blocks whose ids it keeps. HandleNotices routes the tower notices: start
 * plays music and shows the boss, the choose-sprite-bar notices fill the slots and then either
 * finish spawning or lower the camera, and back either ends at once or asks for the end settlement
 * panel. When the settlement shows, it closes panels, stops all audio and clears blocks, timers
 * and coroutines. Removing the mediator clears the blocks again, and the null-reset of the id list
 * makes that second pass do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using static XPI.Sys;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HomelandChallengeTowerSceneMediator : SceneMediator
    {
        public const string NAME = "HomelandChallengeTowerSceneMediator";
		
        /// <summary>
        /// Null if the view component passed to the constructor is not a
        /// HomelandChallengeTowerSceneView, because the constructor casts with as.
        /// </summary>
        private readonly HomelandChallengeTowerSceneView _view;
		
        private readonly SScene _sscene;

        private SegmentDownloadWidget _downloadWidget;
        /// <summary>
        /// Ids returned by RegisterBlock in Init. The list is null before registration and after
        /// RemoveBlock, which is how RemoveBlock knows there is nothing left to remove.
        /// </summary>
        private List<string> _blockId;
        private GameProxy _gameProxy;
        private bool _isDownloading;
        private HlChallengeTowerProxy _towerProxy;
        /// <summary>
        /// One widget per platform slot, indexed like the children of SceneSprite. The same array
        /// is handed to the view, so both sides work on the same widgets.
        /// </summary>
        private HlTowerSpriteAreaWidget[] _currentAreaWidgets;
        
        public HomelandChallengeTowerSceneMediator(object viewComponent,SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as HomelandChallengeTowerSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
        }

        /// <summary>
        /// Init looks up HlChallengeTowerProxy by NAME and uses it at once, so it relies on a
        /// registered instance being there.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            var proxyList = new List<IProxy>
            {
                new HomelandProxy(),
                new HlChallengeTowerProxy()
            };
        
            return proxyList;
        }

        /// <summary>
        /// 注册命令
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// Only these five notices reach HandleNotices; any case added there must also be listed
        /// here.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                AppCmd.BACK,
                HomelandChallengeTowerCmds.START_GAME,
                HomelandChallengeTowerCmds.SETTLEMENT_SHOWED,
                HomelandChallengeTowerCmds.SHOW_CHOOSE_SPRITE_BAR,
                HomelandChallengeTowerCmds.SHOW_CHOOSE_SPRITE_BAR_END
            };
        }
        
        
        /// <summary>
        /// 处理监听所有观察者通知
        /// 命令发送者会自动触发观察者执行HandleNotices
        /// </summary>
        /// <param name="name">通知名称</param>
        /// <param name="args">携带参数</param>
        public override void HandleNotices(string name, object[] args)
        {     
            switch (name)
            {
                case AppCmd.BACK:
                    // A back press either ends immediately through the proxy or, when
                    // CheckDirectEnd is false, asks for the end settlement panel instead of
                    // leaving at once.
                    if (_towerProxy.CheckDirectEnd())
                    {
                        _towerProxy.EndBack();
                    }
                    else
                    {
                        AppCore.Facade.SendNotification(HomelandChallengeTowerCmds.SHOW_END_SETTLEMENT_PANEL);
                    }
                    break;
                case HomelandChallengeTowerCmds.SETTLEMENT_SHOWED:
                    // Closes every panel LoadUI opened except FrmHlTowerSettlement, which is left
                    // open.
                    AppCore.UI.Close(UIs.FrmTowerBack);
                    AppCore.UI.Close(UIs.WndGuide);
                    AppCore.UI.Close(UIs.FrmHlFlowerTitle);
                    AppCore.UI.Close(UIs.FrmChallengeTower);
                    AppCore.UI.Close(UIs.WndCombo);
                    // All four audio channels are stopped, so nothing from the tower keeps playing
                    // under the settlement.
                    Audio.Bgm.StopAll();
                    Audio.CharacterVoice.StopAll();
                    Audio.Voice.StopAll();
                    Audio.Sound.StopAll();
                    // Blocks are removed first, then timers and coroutines owned by the current
                    // scene are cleared, including a ShowChooseSpriteBar still in progress. The ?.
                    // guards make this a no-op when there is no scene or manager.
                    RemoveBlock();
                    SGlobal.CurrentScene?.Time?.RemoveAll(SGlobal.CurrentScene);
                    SGlobal.CurrentScene?.Coroutine?.RemoveAll(SGlobal.CurrentScene);
                    break;
                case HomelandChallengeTowerCmds.START_GAME:
                    StartGame();
                    break;
                case HomelandChallengeTowerCmds.SHOW_CHOOSE_SPRITE_BAR:
                    // Runs as a scene coroutine because it waits between slots. Registering it on
                    // the scene lets the RemoveAll in SETTLEMENT_SHOWED stop it.
                    SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,ShowChooseSpriteBar());
                    break;
                case HomelandChallengeTowerCmds.SHOW_CHOOSE_SPRITE_BAR_END:
                    ShowChooseSpriteBarEnd();
                    break;
            }
        }
        
        public override void OnInitData()
        {
            Input.multiTouchEnabled = false;
        }
        
        protected override void OnRemoved()
        {
            base.OnRemoved();
            // If SETTLEMENT_SHOWED already removed the blocks, this finds _blockId null and does
            // nothing.
            RemoveBlock();
            AppCore.Facade.SendNotification("appcmd_hide_guide");
        }
        
        public override void OnInitWidget()
        {
            // Init is async void, so this returns as soon as Init reaches its first await, and the
            // blocks are registered later.
            Init();
        }

        private async void Init()
        {
            _towerProxy = AppCore.Facade.GetProxy<HlChallengeTowerProxy>(HlChallengeTowerProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            // Proxy state is set before InitArea, because InitArea reads currentAeaLength from the
            // same proxy.
            _towerProxy.isFirstQuestion = _gameProxy.HlTowerIsFirstQuestion();
            _towerProxy.mainCamera = _view.MainCamera_Camera;
            InitArea();
            // Must come after InitArea, since before it the array is still null.
            _view.currentAreaWidgets = _currentAreaWidgets;

            // SuppressCancellationThrow turns a cancelled load into a normal return, so the steps
            // below still run if showing a panel is cancelled.
            await LoadUI().SuppressCancellationThrow();
            // Camera dragging and the four blocks are enabled only after every panel is up; until
            // then _blockId stays null.
            _view.DragCamera.SetActive(true);
            SendNotification(AppCmd.SEND_ACTIVE_SCENE,ActiveSceneType.挑战塔);
            _blockId = new List<string>
            {
                RegisterBlock<HlTowerSpriteBlock>(_view),
                RegisterBlock<HlTowerSceneQuestionBlock>(_view),
                RegisterBlock<HlTowerBossBlock>(_view),
                RegisterBlock<HlTowerFloorBlock>(_view)
            };
 
        }
        
        /// <summary>
        /// Panels open one after another, each awaited before the next. FrmTowerBack gets an extra
        /// true argument that the others do not.
        /// </summary>
        private async UniTask LoadUI()
        {  
            await AppCore.UI.ShowAsync(UIs.WndGuide).SuppressCancellationThrow();
            await AppCore.UI.ShowAsync(UIs.FrmHlFlowerTitle).SuppressCancellationThrow();
            await AppCore.UI.ShowAsync(UIs.FrmChallengeTower).SuppressCancellationThrow();
            await AppCore.UI.ShowAsync(UIs.FrmHlTowerSettlement).SuppressCancellationThrow();
            await AppCore.UI.ShowAsync(UIs.FrmTowerBack,true).SuppressCancellationThrow();
            await AppCore.UI.ShowAsync(UIs.WndCombo).SuppressCancellationThrow();
        }

        private void InitArea()
        {
            // Example: a currentAeaLength of 4 gives four widgets bound to children 0 to 3 of
            // SceneSprite, so SceneSprite needs at least that many children for GetChild to
            // succeed.
            _currentAreaWidgets = new HlTowerSpriteAreaWidget[_towerProxy.currentAeaLength];

            for (var i = 0; i < _currentAreaWidgets.Length; i++)
            {
                _currentAreaWidgets[i] = AddWidget<HlTowerSpriteAreaWidget>(_view.SceneSprite.transform.GetChild(i));
            }
        }

        private void CheckSilenceDownload()
        {            
            //磁盘空间小于50M，不下载
            if (Sys.Info.FreeDiskSpace <= 50)
            {
                return;
            }

            //性能不足，不下载
            if (Sys.Perf.Overall == PerfLevel.Low)
            {
                return;
            }
            
            //预装、鸿蒙不下载
            if (ChineseCharacterUtility.IsPreinstall() || ChineseCharacterUtility.IsHarmony())
            {
                return;
            }

            //非wifi环境下不下载
            if (AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy").CurrentStatus != NetworkStatusProxy.NetworkStatus.Wifi)
            {
                return;
            }
            
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,DownloadCor());
        }
        
        private IEnumerator DownloadCor()
        {
            yield return Coro.Wait(2f);
            
            var downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            var lessonProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            var maxLes = lessonProxy.maxLesson;
            //从第一课开始
            var lesson = 1;
            var lessons = new int[5];
            
            while (true)
            {
                if (_isDownloading)
                {
                    yield return Coro.Wait(15f);
                    continue;
                }
                
                for (var i = 0; i < lessons.Length; i++)
                {
                    lessons[i] = lesson;
                    if (lesson < maxLes)
                        lesson++;
                }

                var catalogNames = segmentProxy.GetRangeLessonSegmentCatalogName(lessons);
                if (catalogNames is { Length: > 0 })
                {
                    _isDownloading = true;
                    Log.Info($"开始静默下载  {lessons[0]} ~ {lessons[4]} 课程字资源", Color.green);
                    _downloadWidget.Init(catalogNames, null, null, DownloadCompleteCallback);
                    SendNotification(SegmentDownloadManageCmds.DOWNLOAD_SEGMENT_SILENCE, catalogNames);
                }

                if (lesson == maxLes)
                {
                    Log.Info("全部资源静默下载完成", Color.green);
                    break;
                }
                
                yield return Coro.Wait(5f);
                //磁盘可用空间小于50M时 去取消静默下载
                if (Sys.Info.FreeDiskSpace <= 50)
                {
                    Log.Info("磁盘空间不足 跳出静默下载", Color.green);
                    break;
                }
            }           
        }
        
        private void DownloadCompleteCallback(Exception exception)
        {
            _isDownloading = false;
        }

        private void StartGame()
        {
            //背景音乐播放 1s淡入
            AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm","homelandchallengetower.seg/audio/bgm/bgmcgjld03001.ogg", BgmAudioType.Homeland, 0.5f, 1f);
            // The boss is requested right after the music notice, without waiting for the fade-in
            // to finish.
            AppCore.Facade.SendNotification(HomelandChallengeTowerCmds.SHOW_BOSS);
        }

        /// <summary>
        /// Fills the platform slots in index order, one every 0.15 s. Example: with 4 slots and 2
        /// sprites, sprites[0] and sprites[1] go to slots 0 and 1 and the placeholder 空 goes to
        /// slots 2 and 3, taking about 0.6 s. A null list sends the placeholder to every slot.
        /// </summary>
        private IEnumerator ShowChooseSpriteBar()
        {
            //初始化平台上的汉字
            var sprites = _towerProxy.GetShowSprites();
            
            for (var i = 0; i < _currentAreaWidgets.Length; i++)
            {
                if (sprites != null && i < sprites.Count)
                {
                    SendNotification(HomelandChallengeTowerCmds.PUT_SPRITE_IN_INIT, sprites[i], i);
                }
                else
                {
                    SendNotification(HomelandChallengeTowerCmds.PUT_SPRITE_IN_INIT, "空", i);
                }

                yield return Coro.Wait(0.15f);
            }
        }

        private void ShowChooseSpriteBarEnd()
        {
            var sprites = _towerProxy.GetShowSprites();
            // Spawning finishes only when the sprite count equals the slot count. For example, 4
            // sprites for 4 slots sends FINISH_SPAWN_SPRITE, while 3 for 4, or a null list, lowers
            // the camera and then shows the sprite bar.
            if (sprites != null && sprites.Count == _currentAreaWidgets.Length)
            {
                AppCore.Facade.SendNotification(HomelandChallengeTowerCmds.FINISH_SPAWN_SPRITE);
            }
            else
            {
                // Moves the camera 0.85 units down from its current local position over 0.25 s.
                // SetLink ties the tween to the camera object, so it is killed if that object is
                // destroyed, and SHOW_SPRITEBAR is sent only when the move completes.
                _view.MainCamera.transform.DOLocalMoveY(-0.85f, 0.25f).SetRelative(true).SetLink(_view.MainCamera).OnComplete(
                    () =>
                    {
                        AppCore.Facade.SendNotification(HomelandCmds.SHOW_SPRITEBAR);
                    });
            }

        }
        
        private void RemoveBlock()
        {
            if (_blockId == null)
                return;
            for (int i = 0; i < _blockId.Count; i++)
            {
                RemoveBlock(_blockId[i]);
            }
            // Clearing the list makes later calls return early instead of removing the same ids
            // twice.
            _blockId = null;
        }
    }
}
