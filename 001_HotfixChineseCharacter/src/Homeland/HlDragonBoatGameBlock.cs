/*
 * Drives the race phase of the dragon-boat scene: it starts or restarts a race, pauses both boats
 * for drag guidance, ducks audio around questions, tracks the answer streak and plays the
 * settlement sequence. The player and AI boat widgets, the view's proxy and the loading mask come
 * from the scene view. The block also keeps three pieces of state: the streak count, a finish-line
 * widget created at race start and the handle of a looping environment sound. START_GAME_BOAT must
 * be handled before a restart, a last-question exit or a close-race settlement, because those
 * paths use the finish widget it creates. Settlement runs as a coroutine and ends by sending
 * either a restart notice or a settlement-UI notice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using static XPI.Aud;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlDragonBoatGameBlock: BlockMediator
    {
        public const string NAME = "HlDragonBoatGameBlock";
        private HomelandDragonBoatSceneView _view;
        /// <summary>
        /// Consecutive correct answers in the current race. A wrong answer or a restart sets it
        /// back to zero.
        /// </summary>
        private int _rightCount;
        /// <summary>
        /// Finish-line widget created by StartGameBoat. Restarts, the last-question timeout and
        /// settlement all reuse it.
        /// </summary>
        private HlHolidayFinalWidget _finalWidget;
        /// <summary>
        /// Handle of the looping environment sound. It is null while nothing loops, so ducking and
        /// stopping are skipped then.
        /// </summary>
        private IAudioPlaybackInfo _loopInfo;
        
        public HlDragonBoatGameBlock() : base(NAME)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// HandleNotices has a case for each of these six notices; nothing else reaches this block.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add(HomelandDragonBoatCmds.START_GAME_BOAT);
            notices.Add(HomelandDragonBoatCmds.RE_START_GAME_BOAT);
            notices.Add(HomelandDragonBoatCmds.SET_IS_IN_DRAG_GUIDE_PAUSE);
            notices.Add(HomelandDragonBoatCmds.ENTER_QUESTION);
            notices.Add(HomelandDragonBoatCmds.EXIT_QUESTION);
            notices.Add(HomelandDragonBoatCmds.START_SETTLEMENT_SCNNE);
            return notices;
        }

        /// <summary>
        /// Arguments are unboxed by position, so a notice sent with too few arguments or the wrong
        /// types throws at the cast.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case HomelandDragonBoatCmds.START_GAME_BOAT:
                    StartGameBoat();
                    break;
                case HomelandDragonBoatCmds.RE_START_GAME_BOAT:
                    ReStartGame((bool)args[0]);
                    break;
                case HomelandDragonBoatCmds.SET_IS_IN_DRAG_GUIDE_PAUSE:
                    // Both boats get the same pause flag, so neither keeps moving while the drag
                    // guide is up.
                    _view.playerBoatWidget.SetIsInDragGuidePause((bool)args[0]);
                    _view.aiBoatWidget.SetIsInDragGuidePause((bool)args[0]);
                    break;
                case HomelandDragonBoatCmds.ENTER_QUESTION:
                    EnterQuestion();
                    break;
                case HomelandDragonBoatCmds.EXIT_QUESTION:
                    // Three flags in order: answered correctly, last question, all answers right.
                    ExitQuestion((bool)args[0],(bool)args[1],(bool)args[2]);
                    break;
                case HomelandDragonBoatCmds.START_SETTLEMENT_SCNNE:
                    // Settlement runs as a coroutine on the current scene because it waits on mask
                    // callbacks and timed delays.
                    SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,StartSettlement((bool)args[0]));
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // Every handler reads _view, so the view component must be a
            // HomelandDragonBoatSceneView when this registers.
            _view = ViewComponent as HomelandDragonBoatSceneView;
        }

        protected override void OnRemoved()
        {
        }

        private void StartGameBoat()
        {
            // Each call adds a new finish widget under the GameModule child with this name, and
            // that widget is the one later steps use.
            _finalWidget = AddWidget<HlHolidayFinalWidget>(_view.GameModule.transform.Find("终点线").transform);
            _finalWidget.SetFinalData(HolidayType.端午节);
            _view.PrepareModule.SetActive(false);
            _view.GameModule.SetActive(true);
            _view.playerBoatWidget.transform.position = _view.GameModule.transform.Find("玩家龙舟点位").transform.position;
            // The camera switches to index 2 before it starts following the player boat.
            _view.dragonBoatProxy._cameraWidget.SwitchCamera(2);
            _view.dragonBoatProxy._cameraWidget.StartCameraFollowCamera(_view.playerBoatWidget.transform);
            Log.Info("开始比赛环节");
            
            // Both boats enter race progress while the mask still covers the scene. Movement only
            // starts in the hide callback, after the mask has gone.
            _view.playerBoatWidget.EnterGameProgress();
            _view.aiBoatWidget.EnterGameProgress();
            _view.loadMaskWidget.HideLoadingMask(() =>
            {
                // The drag guide is marked complete here, at the point the boats actually start
                // moving.
                Hotfix.AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).CompleteDragDragonBoatGuide();
                PlayLoopEnvironmentSound();
                _view.playerBoatWidget.StartMove();
                _view.aiBoatWidget.StartMove();
            },0.3f,0.25f); 
        }

        private void ReStartGame(bool isSuccess)
        {
            // Clears the streak and the proxy's finish, success and settlement flags, so nothing
            // from the previous race carries over.
            _rightCount = 0;
            _view.dragonBoatProxy.UpdateIsFinish(false);
            _view.dragonBoatProxy.UpdateIsSuccess(false);
            _view.dragonBoatProxy.UpdateIsInSettlement(false);
            // The result picks the event label, and only a successful previous race plays the
            // voice line.
            if (isSuccess)
            {
                Hotfix.AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendFestivalEnter(HolidayType.端午节.ToString(),"成功再玩");
                Audio.Voice.Play(
                    "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09008.ogg");
            }
            else
            {
                Hotfix.AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendFestivalEnter(HolidayType.端午节.ToString(),"失败重玩");
            }
            // The entry count goes up on every restart, whatever the previous result was.
            Hotfix.AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).UpdateEnterDragonBoatCount();
            // The reset runs inside the show callback, so the boats and camera jump back to the
            // start while the mask hides them.
            _view.loadMaskWidget.ShowLoadingMask(() =>
            {
                _view.playerBoatWidget.transform.position = _view.GameModule.transform.Find("玩家龙舟点位").transform.position;
                _view.dragonBoatProxy._cameraWidget.SetReStartGame();
                // The AI boat's local transform is reset to identity, while the player boat is
                // moved to the named start point.
                _view.aiBoatWidget.transform.LocalIdentity();
                _finalWidget.HideFinal();
                // Lets other listeners reset their own state while the mask is still shown.
                Hotfix.AppCore.Facade.SendNotification(HomelandDragonBoatCmds.RE_START_GAME_DURING_MASK); 
                Log.Info("重新开始比赛环节");
                _view.playerBoatWidget.EnterGameProgress();
                _view.aiBoatWidget.EnterGameProgress();
                _view.loadMaskWidget.HideLoadingMask(() =>
                {
                // The background music is faded back in here because the failing settlement
                // branches send STOP_BGM; StartGameBoat has no such step.
                Hotfix.AppCore.Facade.SendNotification(AudioPlayManagerCmds.PLAY_FADE_IN_BGM,"homelanddragonboat.seg/audio/bgm/bgmcgjld08002.ogg",BgmAudioType.Homeland,0.5f,0.5f);
                // Starts a fresh loop; StartSettlement stopped and cleared the previous one.
                PlayLoopEnvironmentSound();
                    _view.playerBoatWidget.StartMove();
                    _view.aiBoatWidget.StartMove();
                },0.25f,0.25f); 
            });
        }
        
        private void EnterQuestion()
        {
            _view.playerBoatWidget.EnterQuestionState();
            _view.aiBoatWidget.EnterQuestionState();
            // Background music and the environment loop drop to 0.4 during a question, and
            // ExitQuestion puts both back to 1.
            Hotfix.AppCore.Facade.SendNotification(AudioPlayManagerCmds.SET_BGM_VOLUME,0.4f,0.5f);
            if (_loopInfo != null)
            {
                _loopInfo.Volume = 0.4f;
            }
        }
        
        private void ExitQuestion(bool isSuccess,bool isLast,bool isAllRight)
        {
            Hotfix.AppCore.Facade.SendNotification(AudioPlayManagerCmds.SET_BGM_VOLUME,1f,0.5f);
            if (_loopInfo != null)
            {
                _loopInfo.Volume = 1;
            }
            // The streak is updated before the boats react to the answer.
            UpdateRightCount(isSuccess);
            _view.playerBoatWidget.ExitQuestionState(isSuccess,isLast,isAllRight);
            // The AI gets the opposite result: a correct player answer tells the AI it failed, and
            // the other way round.
            _view.aiBoatWidget.ExitQuestionState(!isSuccess, isLast,isAllRight);
            if (isLast)
            {
                Log.Info("最后一题，等待3s 直接进入等待终点结算环节",Color.green);
                // Three seconds after the last answer, the finish line is placed 20 units ahead of
                // whichever boat is further along x. For example, with the player at x 50 and the
                // AI at 42, it appears at 70.
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, new System.Action(() =>
                    {
                        var maxX = _view.playerBoatWidget.transform.position.x > _view.aiBoatWidget.transform.position.x
                            ? _view.playerBoatWidget.transform.position.x
                            : _view.aiBoatWidget.transform.position.x;
                        _finalWidget.ShowFinal(maxX+20);
                    }
                ),3f);
            }
        }

        private void UpdateRightCount(bool isSuccess)
        {
            if (isSuccess)
            {
                _rightCount++;
                // Praise is sent only when the streak reaches exactly 3 or 6. A seventh correct
                // answer in a row sends nothing, and a wrong answer restarts the count from zero.
                if (_rightCount == 3 || _rightCount == 6)
                {
                    Hotfix.AppCore.Facade.SendNotification(SettlementCmds.SHOW_CONTINUOUS_LIKES,_rightCount);
                }
            }
            else
            {
                _rightCount = 0;
            }
        }

        IEnumerator StartSettlement(bool isSuccess)
        {
            // Before any result plays, this stops the loop sound, hides the drag guide, takes both
            // boats out of game state and stops voice tips.
            StopLoopEnvironmentSound();
            Hotfix.AppCore.Facade.SendNotification(AppCmd.HIDE_DRAG_GUIDE);
            _view.aiBoatWidget.SetIsInGameState(false);
            _view.playerBoatWidget.SetIsInGameState(false);
            _view.dragonBoatProxy.StopVoiceTip();
            // The coroutine polls this flag to wait until the mask's hide callback has run.
            var isChecking = false;
            if (isSuccess)
            {
                Audio.Sound.Play("homelandaudio.seg/homelandholiday/dagonboat/sound/sfxcgjld08003.ogg");
                _view.playerBoatWidget.PlaySuccessSettlement();
                _view.aiBoatWidget.PlayFailSettlement();
                
            }
            else
            {
                //领先玩家一定距离失败
                var isArea = _finalWidget.CheckCurrenCameraArea();
                // When the check returns false, the result is staged behind the mask. The AI's
                // target is 2 units past its x, and the player's target is 6 units behind the AI's
                // x as read afterwards. If the AI is still at 100 when read, the targets are 102
                // and 94.
                if (!isArea)
                {
                    isChecking = true;
                    _view.loadMaskWidget.ShowLoadingMask(() =>
                    {
                        _view.aiBoatWidget.PlayBlackWinProgress();
                        _view.playerBoatWidget.PlayBlackLoseProgress(0);
                        _view.aiBoatWidget.SetSettlementFinalPos(_view.aiBoatWidget.transform.position.x+2);
                        _view.playerBoatWidget.SetSettlementFinalPos(_view.aiBoatWidget.transform.position.x - 6);
                        _view.loadMaskWidget.HideLoadingMask(() =>
                            {
                                isChecking = false;
                                _view.playerBoatWidget.PlayBlackLoseProgress(2);
                                Hotfix.AppCore.Facade.SendNotification(AudioPlayManagerCmds.STOP_BGM,"homelanddragonboat.seg/audio/bgm/bgmcgjld08002.ogg",BgmAudioType.Homeland,0.5f,0.5f);
                                _view.playerBoatWidget.PlayFailSettlement();
                                _view.aiBoatWidget.PlaySuccessSettlement();
                            },0.25f,0.25f
                        );
                    } );
                    // The coroutine yields one frame at a time until the hide callback clears the
                    // flag. It then waits 2 s, plays lose stage 3 and waits 1 s more.
                    while (isChecking)
                    {
                        yield return null;
                    }
                    yield return Coro.Wait(2f);
                    _view.playerBoatWidget.PlayBlackLoseProgress(3);
                    yield return Coro.Wait(1f);
                }
                else
                {
                    // When the camera check passes, the loss plays at once with no mask and no
                    // repositioning.
                    Audio.Sound.Play("homelandaudio.seg/homelandholiday/dagonboat/sound/sfxcgjld08002.ogg");
                    Hotfix.AppCore.Facade.SendNotification(AudioPlayManagerCmds.STOP_BGM,"homelanddragonboat.seg/audio/bgm/bgmcgjld08002.ogg",BgmAudioType.Homeland,0.5f,0.5f);
                    _view.playerBoatWidget.PlayFailSettlement();
                    _view.aiBoatWidget.PlaySuccessSettlement();
                }
            }
            
            // The proxy flags are set first, because the finish event on the next line reads them
            // back from the proxy.
            _view.dragonBoatProxy.UpdateIsFinish(true);
            _view.dragonBoatProxy.UpdateIsSuccess(isSuccess);
            _view.dragonBoatProxy.UpdateIsInSettlement(true);
            Hotfix.AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendFestivalFinish(HolidayType.端午节.ToString(),_view.dragonBoatProxy.isFinish,_view.dragonBoatProxy.isSuccess);
            Log.Info($"场景结算表现等待2s:{isSuccess}",Color.green);
            // A failure waits a fixed 1.5 s; a success waits for the length of the voice clip it
            // plays.
            var angryTime = 1.5f;
            if (isSuccess)
            {
                angryTime = Audio.Voice.Play("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09030.ogg") .Length;
            }
            yield return Coro.Wait(angryTime);
            _view.playerBoatWidget.ExitGameProgress();
            _view.aiBoatWidget.ExitGameProgress();
            // A win with CheckIsFinishAllDragonBoatTool true sends RE_START_GAME_BOAT with true,
            // which comes back through HandleNotices into ReStartGame. Any other outcome opens the
            // settlement UI.
            if (isSuccess && AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).CheckIsFinishAllDragonBoatTool())
            {
                Hotfix.AppCore.Facade.SendNotification(HomelandDragonBoatCmds.RE_START_GAME_BOAT,true);
            }
            else
            {
                Hotfix.AppCore.Facade.SendNotification(HomelandDragonBoatCmds.START_SETTLEMENT_UI,isSuccess);
            }
        }

        private void PlayLoopEnvironmentSound()
        {
            // Loops with fade options, and keeps the handle so it can be ducked and stopped later.
            _loopInfo = Audio.Sound.Play(
                "homelandaudio.seg/homelandholiday/dagonboat/sound/sfxcgjld08008.ogg",new PlayOptions
                {
                    Loop = true,
                    FadeOptions = new FadeOptions(0f, 0.5f, 1f)
                });
        }

        private void StopLoopEnvironmentSound()
        {
            if (_loopInfo != null)
            {
                _loopInfo.Stop(false,true);
                // Clearing the handle makes a second stop call do nothing.
                _loopInfo = null;
            }
        }
    }
}
