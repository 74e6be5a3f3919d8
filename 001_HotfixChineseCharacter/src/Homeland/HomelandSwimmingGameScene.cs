/*
 * Runs the homeland swimming-race minigame: a scene shell plus three notification-driven block
 * mediators that share one HomelandSwimmingGameSceneView and its player, AI, loading-mask and
 * proxy members. The prepare block places the player, gets a sprite chosen or picked
 * automatically, and on completion covers the screen and sends START_GAME_STAGE. The game block
 * moves the view from the prepare module to the game module, starts both racers and dims or
 * restores sound around questions. It also counts answer streaks, places the finish line after the
 * last question and runs the settlement coroutine before START_SETTLEMENT_UI. The tool block
 * spawns and hides race tools through one lazily created widget.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Animancer;
using App.Main;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Object = UnityEngine.Object;
using Ease = DG.Tweening.Ease;

namespace Hotfix.ChineseCharacter.Homeland
{
    #region 游戏场景
    /// <summary>
    /// Scene shell: OnInit builds the view and OnAwake turns off automatic readiness, so the scene
    /// waits for a block to send READY.
    /// </summary>
    public sealed class HomelandSwimmingGameScene : HotfixScene
    {
        /// <summary>
        /// Message key sent through AppCore.Caster once the race can be shown; its handler is
        /// registered only between OnAwake and OnDispose.
        /// </summary>
        public const string READY = "HomelandSwimmingGameScene.Ready";
        
        public override XPI.Scene.Tag SceneTag
        {
            get
            {
                return XPI.Scene.Tag.Homeland;
            }
        }

        protected override string SceneName()
        {
            return "HomelandSwimmingGame";
        }

        protected override void OnInit()
        {
            // Created with this scene as its argument and not stored in any field here.
            new HomelandSwimmingGameSceneView(this);
        }

        protected override void OnAwake()
        {
            // With _autoReady false, readiness comes only from READY, which StartChoose sends, and
            // StartGameStage sends on a forced start.
            _autoReady = false;
            AppCore.Caster.Add(READY, Ready);
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();

            // Pairs with the Add in OnAwake so the READY key does not stay registered after the
            // scene is disposed.
            AppCore.Caster.Remove(READY);
        }
    }
    #endregion
    /// <summary>
    /// Mediator for the preparation stage: positions the player, asks for a sprite, creates or
    /// returns sprite objects, and on completion hands control to the game stage.
    /// </summary>
    public class HlSwimmingGamePrepareBlock : BlockMediator
    {
        public new const string NAME = "HlSwimmingGamePrepareBlock";
        
        private HomelandSwimmingGameSceneView _view;
        
        private bool _isNeedIgnoreTip;

        public HlSwimmingGamePrepareBlock() : base(NAME)
        {
        }
        /// <summary>
        /// Registers no proxies or commands of its own; it reaches GameProxy and HomelandProxy
        /// through AppCore.Facade when needed.
        /// </summary>
        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                HomelandSwimmingGameCmds.START_PREPARE_STAGE,
                HomelandSwimmingGameCmds.PUT_SPRITE_SUCCESS_SCENE,
                HomelandSwimmingGameCmds.RESET_SPRITE_TO_UI_BAR_SCENE,
                HomelandSwimmingGameCmds.COMPLETE_PREPARE_STAGE
            };
        }

        /// <summary>
        /// PUT_SPRITE_SUCCESS_SCENE and RESET_SPRITE_TO_UI_BAR_SCENE expect a sprite id string in
        /// args[0]; the start and complete notices read no arguments.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case HomelandSwimmingGameCmds.PUT_SPRITE_SUCCESS_SCENE:
                    GenerateSprite((string)args[0]);
                    break;
                case HomelandSwimmingGameCmds.RESET_SPRITE_TO_UI_BAR_SCENE:
                    ResetSpriteToUiBar((string)args[0]);
                    break;
                
                case HomelandSwimmingGameCmds.COMPLETE_PREPARE_STAGE:
                    CompletePrepareBoat();
                    break;
                
                case HomelandSwimmingGameCmds.START_PREPARE_STAGE:
                    StartPrepare();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // _view is null if ViewComponent is not a HomelandSwimmingGameSceneView, and every
            // handler below dereferences it, so the block must be registered with that view.
            _view = ViewComponent as HomelandSwimmingGameSceneView;
        }

        protected override void OnRemoved()
        {
        }

        private void StartPrepare()
        {
            // Moves the player to the named marker under PrepareModule before the sprite choice
            // begins.
            _view.playerWidget.transform.position =  _view.PrepareModule.transform.Find("玩家点位").transform.position;
            
            StartChoose();
        }
        
        /// <summary>
        /// Fire-and-forget async method; after the 0.1 s delay Destroyed is checked so a removed
        /// block does not touch the view.
        /// </summary>
        private async void StartChoose()
        {
            await UniTask.DelaySeconds(0.1f);
            if (Destroyed) return; 
            var isForceChoose = true;
            XPI.Log.Info("开始选择精灵环节");
            
            var lockSprite = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlGetGotSprite();

            var tempSpriteId = AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).GetTempSpriteId(true);

            // Manual choice path, taken when isForceChoose is set or when there is no temp sprite
            // and more than one sprite is unlocked: sends READY, shows the empty effect on the
            // player and opens the sprite bar, and the sprite then arrives through
            // PUT_SPRITE_SUCCESS_SCENE.
            if (isForceChoose
                || (StringExtention.IsNullOrEmpty(tempSpriteId) && lockSprite.Count > 1))
            {
                AppCore.Caster.Send(HomelandSwimmingGameScene.READY); 
                XPI.Log.Info("不是从外界拖精灵且当前解锁精灵大于1只 需要UI栏选择精灵");
                _view.playerWidget.ShowEmptyEffect();
                AppCore.Facade.SendNotification(HomelandCmds.SHOW_SPRITEBAR);
            }
            else
            {
                // Reaching this branch with an empty id means at most one sprite is unlocked, so
                // lockSprite[0] needs that list to hold exactly one entry.
                if (StringExtention.IsNullOrEmpty(tempSpriteId))
                {
                    XPI.Log.Info("外界没有拖拽精灵 直接选择第一只");
                    tempSpriteId = lockSprite[0];
                }
                XPI.Log.Info($"默认初始化精灵{tempSpriteId} 直接开始游戏");
                AutoGenerateSprite(tempSpriteId);
                
                // true marks a forced start: StartGameStage then sends READY itself instead of
                // fading out a loading mask.
                AppCore.Facade.SendNotification(HomelandSwimmingGameCmds.START_GAME_STAGE, true); 
            }
            
        }
        
        /// <summary>
        /// Delegates entirely to playerWidget; this block keeps no record of which sprites are
        /// placed.
        /// </summary>
        private void ResetSpriteToUiBar(string spriteId)
        {
            XPI.Log.Info($"回退精灵：{spriteId}", UnityEngine.Color.green);
            _view.playerWidget.ResetSpriteToUiBar(spriteId);
        }
        
        private void GenerateSprite(string spriteId)
        {
            // Each placement also reports the put-sprite guide as completed to GameProxy.
            AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).CompleteSwimmingGamePutSpriteGuide();
            XPI.Log.Info($"放置精灵：{spriteId}", UnityEngine.Color.green);
            // A fresh clone of the SpritePrefab child is made for every placement and passed to
            // the widget, leaving the template under PrepareModule in place.
            _view.playerWidget.GenerateSprite(spriteId,Object.Instantiate(_view.PrepareModule.transform.Find("SpritePrefab").gameObject));
        }

        /// <summary>
        /// Same cloning as GenerateSprite, but through the widget's automatic placement and without
        /// completing the guide.
        /// </summary>
        private void AutoGenerateSprite(string spriteId)
        {
            XPI.Log.Info($"自动放置精灵：{spriteId}", UnityEngine.Color.green);
            _view.playerWidget.AutoGenerateSprite(spriteId,Object.Instantiate(_view.PrepareModule.transform.Find("SpritePrefab").gameObject));
        }
        
        private void CompletePrepareBoat()
        {
            // Ends preparation behind the loading mask; once it is shown, mask clicking is turned
            // off, the sprite bar hidden and START_GAME_STAGE sent with false, so the game block
            // fades the mask out.
            _view.loadMaskWidget.ShowLoadingMask(() =>
            {
                AppCore.Facade.SendNotification(HomelandSwimmingGameCmds.CLICK_MASK_SWITCH, false);
                AppCore.Facade.SendNotification(HomelandCmds.HIDE_SPRITEBAR);
                AppCore.Facade.SendNotification(HomelandSwimmingGameCmds.START_GAME_STAGE,false);
            });
        }
    }

    /// <summary>
    /// Mediator for the race itself: start and restart, guide pauses, question enter and exit,
    /// streak counting and the settlement sequence.
    /// </summary>
    public class HlSwimmingGameBlock : BlockMediator
    {
        public new const string NAME = "HlSwimmingGameBlock";
        
        private HomelandSwimmingGameSceneView _view;
        
        /// <summary>
        /// Number of consecutive correct answers; set to 0 on any wrong answer and on restart.
        /// </summary>
        private int _rightCount;
        
        /// <summary>
        /// Finish-line widget created in StartGameStage; ReStartGame, ExitQuestion and
        /// StartSettlement use it, so they rely on the game stage having started.
        /// </summary>
        private HlHolidayFinalWidget _finalWidget;
        
        /// <summary>
        /// Handle of the looping environment sound; null when none is kept, which both volume
        /// changes and StopLoopEnvironmentSound check.
        /// </summary>
        private XPI.Aud.IAudioPlaybackInfo _loopInfo;

        public HlSwimmingGameBlock() : base(NAME)
        {
        }

        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                HomelandSwimmingGameCmds.START_GAME_STAGE,
                HomelandSwimmingGameCmds.RE_START_GAME_STAGE,
                HomelandSwimmingGameCmds.SET_IS_IN_DRAG_GUIDE_PAUSE,
                HomelandSwimmingGameCmds.ENTER_QUESTION,
                HomelandSwimmingGameCmds.EXIT_QUESTION,
                HomelandSwimmingGameCmds.START_SETTLEMENT_SCNNE
            };
        }

        /// <summary>
        /// EXIT_QUESTION expects three bools in args (success, last, all right);
        /// START_SETTLEMENT_SCNNE runs StartSettlement as a coroutine on the current scene because
        /// it yields over several seconds.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case HomelandSwimmingGameCmds.START_GAME_STAGE:
                    StartGameStage((bool)args[0]);
                    break;
                
                case HomelandSwimmingGameCmds.RE_START_GAME_STAGE:
                    ReStartGame((bool)args[0]);
                    break;
                
                case HomelandSwimmingGameCmds.SET_IS_IN_DRAG_GUIDE_PAUSE:
                    // The same pause flag is applied to both racers.
                    _view.playerWidget.SetIsInDragGuidePause((bool)args[0]);
                    _view.aiWidget.SetIsInDragGuidePause((bool)args[0]);
                    break;

                case HomelandSwimmingGameCmds.ENTER_QUESTION:
                    EnterQuestion();
                    break;

                case HomelandSwimmingGameCmds.EXIT_QUESTION:
                    ExitQuestion((bool)args[0],(bool)args[1],(bool)args[2]);
                    break;
                case HomelandSwimmingGameCmds.START_SETTLEMENT_SCNNE:
                    SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, StartSettlement((bool)args[0]));
                    break;

            }
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as HomelandSwimmingGameSceneView;
        }
        
        private async void StartGameStage(bool isForceStart)
        {
            // A new finish widget is added under the finish-line child of GameModule on each call,
            // and the field keeps the latest one.
            _finalWidget = AddWidget<HlHolidayFinalWidget>(_view.GameModule.transform.Find("终点线").transform);
            _finalWidget.SetFinalData(HolidayType.游泳比赛);
            
            // Swaps modules, preparation hidden and race shown, before the player copies the start
            // marker's position and rotation.
            _view.PrepareModule.SetActive(false);

            _view.GameModule.SetActive(true);

            _view.playerWidget.transform.position = _view.GameModule.transform.Find("玩家点位").transform.position;
            _view.playerWidget.transform.localEulerAngles = _view.GameModule.transform.Find("玩家点位").transform.localEulerAngles;
            
            // Switches the camera widget to index 2 and then makes it follow the player's
            // transform.
            _view.swimmingGameProxy._cameraWidget.SwitchCamera(2);
            _view.swimmingGameProxy._cameraWidget.StartCameraFollowCamera(_view.playerWidget.transform);
            XPI.Log.Info("开始比赛环节");

            // Polls every 0.02 s until the AI character reports it has loaded, checking Destroyed
            // after each wait so a removed block stops here.
            while (!_view.aiWidget.CheckIsCharacterLoadEnd())
            {
                XPI.Log.Info("--角色多宝没加载完毕 等待--");
                await UniTask.DelaySeconds(0.02f);
                if (Destroyed) return;
            }
            
            _view.aiWidget.EnterGameProgress();
            _view.playerWidget.SetCharacterGameState();
            // Forced start has no mask to hide: it waits 0.1 s, sends READY and starts both
            // racers. Otherwise the mask left by CompletePrepareBoat is hidden with 0.3 and 0.25,
            // and the racers start in its callback.
            if (isForceStart)
            {
                await UniTask.DelaySeconds(0.1f);
                if(Destroyed)return;
                AppCore.Caster.Send(HomelandSwimmingGameScene.READY);
                
                _view.playerWidget.EnterGameProgress();
                // Both branches run the same sequence: enter game progress, complete the drag
                // guide, start the loop sound, then start the player and the AI.
                AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).CompleteDragSwimmingGameGuide();
                PlayLoopEnvironmentSound();

                _view.playerWidget.StartMove();
                _view.aiWidget.StartMove();
            }
            else
            {
                _view.loadMaskWidget.HideLoadingMask(() =>
                {
                    _view.playerWidget.EnterGameProgress();
                    AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).CompleteDragSwimmingGameGuide();
                    PlayLoopEnvironmentSound();

                    _view.playerWidget.StartMove();
                    _view.aiWidget.StartMove();
                }, 0.3f, 0.25f);
            }
           
        }

        /// <summary>
        /// Clears the streak and the proxy's finish, success, settlement and answer data before
        /// anything visible changes, so the new run starts from zero.
        /// </summary>
        private void ReStartGame(bool isSuccess)
        {
            _rightCount = 0;
            
            _view.swimmingGameProxy.UpdateIsFinish(false);
            _view.swimmingGameProxy.UpdateIsSuccess(false);
            _view.swimmingGameProxy.UpdateIsInSettlement(false);
            _view.swimmingGameProxy.ResetAnswerData();
            
            // The festival-enter event is sent with a label chosen by isSuccess; only the success
            // case plays a voice line.
            if (isSuccess)
            {
                AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendFestivalEnter(HolidayType.游泳比赛.ToString(),"成功再玩");
                Audio.Voice.Play("homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10035.ogg");
            }
            else
            {
                AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendFestivalEnter(HolidayType.游泳比赛.ToString(),"失败重玩");
            }
            // The swimming-game entry count goes up on every restart.
            AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).UpdateEnterSwimmingGameCount();

            // While the mask covers the screen: player back to the start marker, camera reset, AI
            // transform set to local identity, finish line hidden, and RE_START_GAME_DURING_MASK
            // sent.
            _view.loadMaskWidget.ShowLoadingMask(() =>
            {
                _view.playerWidget.transform.position = _view.GameModule.transform.Find("玩家点位").transform.position;
                _view.swimmingGameProxy._cameraWidget.SetReStartGame();
                _view.aiWidget.transform.LocalIdentity();
                _finalWidget.HideFinal();
                AppCore.Facade.SendNotification(HomelandSwimmingGameCmds.RE_START_GAME_DURING_MASK);
                
                XPI.Log.Info("重新开始比赛环节");
                _view.playerWidget.EnterGameProgress();
                _view.aiWidget.HideAllEffect();
                _view.aiWidget.EnterGameProgress();

                // After the nested fade-out, the back UI is shown if it exists, the BGM fades in
                // again, the loop sound restarts and both racers move.
                _view.loadMaskWidget.HideLoadingMask(() =>
                {
                    if (AppCore.UI.Exists(Main.UIs.FrmBack))
                    {
                        AppCore.UI.Show(Main.UIs.FrmBack);
                    }
                    AppCore.Facade.SendNotification(AppCmd.SHOW_BACK);
                    AppCore.Facade.SendNotification(AudioPlayManagerCmds.PLAY_FADE_IN_BGM,"homelandswimminggame.seg/audio/bgm/bgmcgjld08004.ogg",BgmAudioType.Homeland,0.5f, 0.5f);
                    PlayLoopEnvironmentSound();

                    _view.playerWidget.StartMove();
                    _view.aiWidget.StartMove();
                }, 0.25f, 0.25f);
            });
        }

        /// <summary>
        /// Both racers enter question state, and the BGM and loop sound drop to 0.4 volume;
        /// ExitQuestion puts both back to 1.
        /// </summary>
        private void EnterQuestion()
        {
            _view.playerWidget.EnterQuestionState();
            _view.aiWidget.EnterQuestionState();
            
            AppCore.Facade.SendNotification(AudioPlayManagerCmds.SET_BGM_VOLUME,0.4f, 0.5f);
            if (_loopInfo != null)
            {
                ((XPI.Aud.IAudioControl) this._loopInfo).Volume = 0.4f;
            }
        }

        private void ExitQuestion(bool isSuccess,bool isLast,bool isAllRight)
        {
            // Editor only: when the SceneData flag read from the camera widget's child is set,
            // isLast is forced true so the race ends after this question.
            if (XPI.Sys.Info.IsEditor)
            {
                var _sceneData = AppCore.Facade.GetProxy<HlSwimmingGameProxy>("HlSwimmingGameProxy")._cameraWidget.transform.Find("作弊").GetComponent<SceneData>();
                var haveAdd = _sceneData.GetBool("游泳比赛作弊", "是否开启结算作弊",false);
                var adddedCount = _sceneData.GetBool("游泳比赛作弊", "是否开启结算作弊",false);
                if (haveAdd && adddedCount)
                {
                    XPI.Log.Error("作弊开启结算");
                    isLast = true;
                }
            }
            
            AppCore.Facade.SendNotification(AudioPlayManagerCmds.SET_BGM_VOLUME,1f, 0.5f);
            if (_loopInfo != null)
            {
                ((XPI.Aud.IAudioControl) this._loopInfo).Volume = 1f;
            }

            // The streak is updated before either racer reacts to the answer.
            UpdateRightCount(isSuccess);
            
            _view.playerWidget.ExitQuestionState(isSuccess,isLast,isAllRight);
            // The AI is given the opposite result of the player, while isLast and isAllRight pass
            // through unchanged.
            _view.aiWidget.ExitQuestionState(!isSuccess,isLast,isAllRight);

            // On the last question, after 3 s the finish line is shown 20 units along x past
            // whichever racer is further ahead; player at x 100 and AI at 96 gives 120.
            if (isLast)
            {
                XPI.Log.Info("最后一题，等待3s 直接进入等待终点结算环节",UnityEngine.Color.green);
                
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, ()=>
                {
                    var playerXPos = _view.playerWidget.transform.position.x;
                    var aiXPos = _view.aiWidget.transform.position.x;
                    var pos = playerXPos > aiXPos ? playerXPos : aiXPos;
                    _finalWidget.ShowFinal(pos + 20);
                    
                },3, true);
            }
        }

        /// <summary>
        /// Fires SHOW_CONTINUOUS_LIKES only when the streak reaches exactly 3 or 6; a miss resets
        /// it. Example: three right answers send at 3, the fourth and fifth send nothing, the sixth
        /// sends again, and later ones send nothing until a miss.
        /// </summary>
        private void UpdateRightCount(bool isSuccess)
        {
            if (isSuccess)
            {
                _rightCount++;
                if (_rightCount == 3 || _rightCount == 6)
                {
                    AppCore.Facade.SendNotification(SettlementCmds.SHOW_CONTINUOUS_LIKES,_rightCount);
                }
            }
            else
            {
                _rightCount = 0;
            }
        }
        
        /// <summary>
        /// Coroutine: stops the loop sound and game state, plays the win or loss sequence, records
        /// the result in the proxy, waits, then requests the settlement UI.
        /// </summary>
        private IEnumerator StartSettlement(bool isSuccess)
        {
            StopLoopEnvironmentSound();
            AppCore.Facade.SendNotification(AppCmd.HIDE_DRAG_GUIDE);

            _view.aiWidget.SetIsInGameState(false);
            _view.playerWidget.SetIsInGameState(false);
            _view.swimmingGameProxy.StopVoiceTip();
            var isChecking = false;
            // Win: the sound and both racers' settlement animations start at once with no waiting.
            if (isSuccess)
            {
                Audio.Sound.Play("homelandaudio.seg/homelandholiday/dagonboat/sound/sfxcgjld08003.ogg");
                _view.aiWidget.PlayBlackWinProgress();
                _view.aiWidget.PlayFailSettlement();
                _view.playerWidget.PlaySuccessSettlement();
            }
            else
            {
                // Loss with the finish outside the camera area: behind the mask the AI is set 2
                // units past its own x and the player 6 units behind the AI, then the fail and
                // success animations play as the mask fades out.
                if (!_finalWidget.CheckCurrenCameraArea())
                {
                    isChecking = true;
                    _view.loadMaskWidget.ShowLoadingMask(() =>
                    {
                        _view.aiWidget.PlayBlackWinProgress();
                        _view.playerWidget.PlayBlackLoseProgress(0);
                        _view.aiWidget.SetSettlementFinalPos(_view.aiWidget.transform.position.x + 2);
                        _view.playerWidget.SetSettlementFinalPos(_view.aiWidget.transform.position.x - 6);

                        _view.loadMaskWidget.HideLoadingMask(() =>
                        {
                            isChecking = false;

                            _view.playerWidget.PlayBlackLoseProgress(2);
                            AppCore.Facade.SendNotification(AudioPlayManagerCmds.STOP_BGM, "homelandswimminggame.seg/audio/bgm/bgmcgjld08004.ogg", BgmAudioType.Homeland, 0.5f, 0.5f);
                            _view.playerWidget.PlayFailSettlement();
                            _view.aiWidget.PlaySuccessSettlement();

                        },0.25f,0.25f);
                        
                    });
                    // isChecking is cleared only in the inner HideLoadingMask callback, so the
                    // coroutine yields one frame at a time until the mask has faded out.
                    while (isChecking)
                    {
                        yield return null;
                    }
                    
                    // Both loss branches pass 4 and then, 1.5 s later, 3 to PlayBlackLoseProgress.
                    _view.playerWidget.PlayBlackLoseProgress(4);
                        
                    yield return Coro.Wait(1.5f);

                    _view.playerWidget.PlayBlackLoseProgress(3);
                }
                else
                {
                    // Loss with the finish visible: no mask; the AI progress, loss sound and BGM
                    // stop happen at once, and the settlement animations follow after 1 s.
                    _view.aiWidget.PlayBlackWinProgress();
                    Audio.Sound.Play("homelandaudio.seg/homelandholiday/dagonboat/sound/sfxcgjld08002.ogg");
                    AppCore.Facade.SendNotification(AudioPlayManagerCmds.STOP_BGM,"homelandswimminggame.seg/audio/bgm/bgmcgjld08004.ogg",BgmAudioType.Homeland,0.5f,0.5f);
                    yield return Coro.Wait(1);
                    
                    _view.playerWidget.PlayBlackLoseProgress(4);
                    
                    _view.playerWidget.PlayFailSettlement();
                    _view.aiWidget.PlaySuccessSettlement();
                    
                    yield return Coro.Wait(1.5f);

                    _view.playerWidget.PlayBlackLoseProgress(3);
                }
            }

            // The proxy's result flags are set only after the scene animations, and the
            // festival-finish event reads them back from the proxy.
            _view.swimmingGameProxy.UpdateIsFinish(true);
            _view.swimmingGameProxy.UpdateIsSuccess(isSuccess);
            _view.swimmingGameProxy.UpdateIsInSettlement(true);
            AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendFestivalFinish(HolidayType.端午节.ToString(), _view.swimmingGameProxy.isFinish, _view.swimmingGameProxy.isSuccess);

            // The wait is the length of the voice line just started on success, and 0.5 s on a
            // loss.
            var settlementTime = 1.5f;
            if (isSuccess)
            {
               settlementTime = Audio.Voice.Play("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09030.ogg").Length;
            }
            else
            {
                settlementTime = 0.5f;
            }
            XPI.Log.Info($"场景结算表现等待:{isSuccess} 等待{settlementTime}", UnityEngine.Color.green);
            yield return Coro.Wait(settlementTime);

            // After the wait, the AI's settlement animation is reset, both racers leave game
            // progress and the settlement UI is requested with the result.
            _view.aiWidget.ResetSettlementAnima();
            _view.playerWidget.ExitGameProgress();
            _view.aiWidget.ExitGameProgress();
            AppCore.Facade.SendNotification(HomelandSwimmingGameCmds.START_SETTLEMENT_UI, isSuccess);
        }
        
        /// <summary>
        /// Loops with a fade, and the handle is kept so question volume changes and the settlement
        /// stop can reach it.
        /// </summary>
        private void PlayLoopEnvironmentSound()
        {
            _loopInfo = Audio.Sound.Play("homelandaudio.seg/homelandholiday/dagonboat/sound/sfxcgjld08008.ogg",new XPI.Aud.PlayOptions()
            {
                Loop = true,
                FadeOptions = new XPI.Aud.FadeOptions(0, 0.5f, 1)
            });
        }

        /// <summary>
        /// Stops with the flags false and true, then clears the handle so later volume changes skip
        /// it.
        /// </summary>
        private void StopLoopEnvironmentSound()
        {
            if (_loopInfo != null)
            {
                ((XPI.Aud.IAudioControl) this._loopInfo).Stop(false, true);
                _loopInfo = null;
            }
        }
        
        protected override void OnRemoved()
        {
        }
    }

    /// <summary>
    /// Mediator that spawns and hides in-race tools through a single tool widget.
    /// </summary>
    public class HlSwimmingGameToolBlock : BlockMediator
    {
        public new const string NAME = "HlSwimmingGameToolBlock";
        
        private HomelandSwimmingGameSceneView _view;
        private HlHolidayToolWidget _boatTool;


        public HlSwimmingGameToolBlock() : base(NAME)
        {
        }
        
        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                HomelandSwimmingGameCmds.GENERATE_TOOL,
                HomelandSwimmingGameCmds.HIDE_TOOL
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case HomelandSwimmingGameCmds.GENERATE_TOOL:
                    GenerateTool((Vector3)args[0]);
                    break;
                
                case HomelandSwimmingGameCmds.HIDE_TOOL:
                    HideTool((bool)args[0]);
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as HomelandSwimmingGameSceneView;
        }

        protected override void OnRemoved()
        {
        }
        
        private void GenerateTool(Vector3 bornPos)
        {
            // The widget is created under the tool parent child on the first GENERATE_TOOL and
            // reused for every later spawn.
            if (_boatTool == null)
            {
                _boatTool = AddWidget<HlHolidayToolWidget>(_view.GameModule.transform.Find("道具生成父节点/道具").transform);
                _boatTool.SetToolData(HolidayType.游泳比赛);
            }
            _boatTool.GenerateTool(bornPos);
        }

        /// <summary>
        /// _boatTool is null until the first GENERATE_TOOL, so HIDE_TOOL must not come before it.
        /// </summary>
        private void HideTool(bool isSuccess)
        {
            _boatTool.HideTool(isSuccess);
        }
    }
}
