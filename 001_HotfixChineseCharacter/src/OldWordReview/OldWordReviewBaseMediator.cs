/*
 * Runs the shared flow of an old-word review scene under PureMVC. It registers an
 * OldWordReviewProxy, listens for app, settlement, AR and verification notices, and sends them to
 * exit, pause, voice or AR-result handling. Init, started from OnInitWidget, reads the camera and
 * AR mode, loads audio in the background, then shows the main, back and pictogram UI in turn and
 * calls virtual hooks that subclasses fill in. Leaving follows three paths: AR games finish
 * through ArCardCommonProxy, EntranceType.训练大厅 returns to the training room, and other entries go
 * back to the map, possibly after a parent verification that pauses the game.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.R.Main.OldWordReview;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using ArabicSupport;
using static XPI.Cheat;
using static XPI.Res;
using Log = XPI.Log;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class OldWordReviewBaseMediator : SceneMediator
    {
        protected readonly OldWordReviewBaseView _viewBase;
        protected ICheatGroup _iCheatGroup;
        /// <summary>
        /// Created in Init; OnRemoved stops the current scene's coroutines tied to it and then
        /// disposes it.
        /// </summary>
        protected ISObject _refSObject;
        
        protected OldWordReviewProxy _oldWordReviewProxy;
        protected Camera _mainCamera;
        protected Transform _cameraTf;
        protected bool _isNeedGuide;
        /// <summary>
        /// One-shot gate: OpenARScanResult arms it, and SetArScanResult lets only the next scan
        /// result through.
        /// </summary>
        private bool _isNeedARScanResult;
        protected bool _isAR;
        protected bool _isShowSettlement;
        protected bool _isParentVerify;
        /// <summary>
        /// True when the current lesson id is at or below the free maximum checkpoint; it lets back
        /// leave without parent verification and is passed to FrmBack.
        /// </summary>
        private bool _isPause;
        protected OldWordReviewBaseMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {
            // The cast yields null for any other view type, and Init reads MainCamera through this
            // field.
            _viewBase = viewComponent as OldWordReviewBaseView;
        }
        
        public override List<string> ListenNotices()
        {
            // Each notice here needs a matching case in HandleNotices to have any effect.
            List<string> messages = new List<string>();
            messages.Add("appcmd_back");
            messages.Add("_segmentsettlementcmds_all_settlement_end");
            messages.Add("opengiftcommoncmds_play_word_clip");
            messages.Add("arquestionadditioncmds_send_ar_scan_result");
            messages.Add("arquestionadditioncmds_ar_request_permission_fail");
            messages.Add("arquestionadditioncmds_parent_verify");
            messages.Add("appcmd_close_verification");
            return messages;
        }
        
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_back":
                // A failed AR permission request leaves the scene the same way a back press does.
                case "arquestionadditioncmds_ar_request_permission_fail":
                    CheckBack();
                    break;
                case "_segmentsettlementcmds_all_settlement_end":
                    // AR games report the game as finished with true here, while CheckBack reports
                    // whether settlement was shown.
                    if (_isAR)
                    {
                        AppCore.UI?.Hide(UIs.WndQuestionPanelAR);
                        AppCore.Facade.GetProxy<ArCardCommonProxy>("ArCardCommonProxy").FinishArGame(true);
                    }
                    else if (_oldWordReviewProxy.EntranceType == EntranceType.训练大厅)
                    {
                        _oldWordReviewProxy.SceneExit();
                        AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy").EnterRoomScene();
                    }
                    else
                    {
                       BackMap();
                    }
                    break;
                case "opengiftcommoncmds_play_word_clip":
                    PlayWordVoice();
                    break;
                case "arquestionadditioncmds_parent_verify":
                    // Set before CheckBack, so this second pass skips verification and exits.
                    _isParentVerify = true;
                    CheckBack();
                    break;
                case "appcmd_close_verification":
                    ContinueGame();
                    break;
                case "arquestionadditioncmds_send_ar_scan_result":
                    // The first argument must be a string, or the cast throws.
                    SetArScanResult((string)args[0]);
                    break;
            }
        }
        public override List<IProxy> RegisterProxies()
        {
            _oldWordReviewProxy = new OldWordReviewProxy();
            List<IProxy> proxys = new List<IProxy>();
            proxys.Add(_oldWordReviewProxy);
            return proxys;
        }
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        protected override void OnRegistered()
        {
            // The cheat group exists only in debug or editor builds, and OnRemoved clears it under
            // the same condition.
            if (Sys.Info.IsDebugBuild || Sys.Info.IsEditor)
            {
                _iCheatGroup = Cheat.GetGroup("旧字复习关卡", true);
                Entry[] entries =
                {
                    Entry.Button("作弊结算", () =>
                    {
                        Log.Info("作弊结算");
                        ShowSettlement();
                    }),
                };
                _iCheatGroup.AddCheats(entries);
            }
        }

        protected override void OnRemoved()
        {
            if (Sys.Info.IsDebugBuild || Sys.Info.IsEditor)
            {
                _iCheatGroup.Clear();
                Cheat.RemoveGroup(_iCheatGroup);
            }
            // Init creates this object, so it stays null if the mediator is removed before
            // initialising.
            if (_refSObject != null)
            {
                ILRSTunnel.CurrentScene?.Coroutine.RemoveAll(_refSObject);
                _refSObject?.Dispose();
            }
        }
        
        public override void OnInitWidget()
        {
            Init();
        }

        protected async void Init()
        {
            _isNeedGuide = true;
            _refSObject = new SObjectInternal();
            _mainCamera = _viewBase.MainCamera.GetComponent<Camera>();
            _cameraTf = _mainCamera.transform;
            // Reads the proxy created in RegisterProxies, so that call must come first.
            _isAR = _oldWordReviewProxy.CheckIsAREnter();
            _oldWordReviewProxy.SetCamera(_mainCamera);
        
            AddWidget();
            // Not awaited, so audio loads while the UI is being shown.
            LoadAllAudioClip(GetAllAudioAddress());
            await LoadUI().SuppressCancellationThrow();
        }

        protected virtual async UniTask LoadUI()
        {
            var cache = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            var freeMax = AppCore.Facade.GetProxy<GameProxy>("GameProxy").GetFreeMaxCheckpointNum();
            // For example, lesson 3 with a free maximum of 5 gives true, and lesson 6 gives false.
            _isPause = cache.CurrentLessonId <= freeMax;
            await AppCore.UI.ShowAsync(UIs.FrmOldWordReview);
            // Each await can outlast the mediator; these checks stop further UI from opening after
            // it is destroyed.
            if (Destroyed)
            {
                return;
            }
            await MainUILoaded().SuppressCancellationThrow();
            // The second argument is true for EntranceType.训练大厅 entries or free lessons, the cases
            // where back leaves without verification.
            await AppCore.UI.ShowAsync(UIs.FrmBack, _oldWordReviewProxy.EntranceType == EntranceType.训练大厅 || _isPause);
            if (Destroyed)
            {
                return;
            }
            await LoadPictogram().SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            AllUILoaded();
        }

        protected virtual async UniTask LoadPictogram()
        {
            await AppCore.UI.ShowAsync(UIs.WndPictogram).SuppressCancellationThrow();
        }

        protected virtual async UniTask MainUILoaded()
        {
        }
        
        protected virtual void AllUILoaded()
        {
        }

        protected virtual async UniTask AddWidget()
        {
        }

        protected virtual void StartGuide()
        {
        }

        protected virtual void StopGuide()
        {
        }
        
        private void SetArScanResult(string word)
        {
            if (!_isNeedARScanResult)
            {
                return;
            }
            // Cleared before dispatch, so duplicate results are dropped until OpenARScanResult is
            // called again.
            _isNeedARScanResult = false;
            ArScanResult(word);
        }

        protected virtual void ArScanResult(string word)
        {
        }
        
        protected void OpenARScanResult()
        {
            _isNeedARScanResult = true;
        }
        
        protected virtual void PlayWordVoice()
        {
            _oldWordReviewProxy.PlayCurrentWordClip();
        }
        
        protected Vector3 WordToUIPosition(Vector3 wordPos)
        {
            // Projects through the scene camera to screen pixels, then back into the UI camera's
            // space at depth 1, so scene objects can be placed over UI elements.
            wordPos = _mainCamera.WorldToScreenPoint(wordPos);
            //wordPos只需要x y坐标 z轴默认填一个1.现在填一个1.
            wordPos.z = 1;
            wordPos = AppCore.UI.UICamera.ScreenToWorldPoint(wordPos);
            return wordPos;
        }

        protected void ShowSettlement()
        {
            // Set first, so a later back press exits without verification and AR games report a
            // finished settlement.
            _isShowSettlement = true;
            _oldWordReviewProxy.ShowSettlementOnOldReview();
        }

        protected virtual List<string> GetAllAudioAddress()
        {
            List<string> allClips = new List<string>();
            allClips.Add("oldwordreviewcommon.seg/audio/voice/vjld00015.ogg");
            allClips.AddRange(oldwordreviewcommon_seg.audio.sound.all);
            allClips.AddRange(oldwordreviewcommon_seg.audio.voice.all);
            return allClips;
        }

        protected async void LoadAllAudioClip(List<string> allClips)
        {
            List<UniTask<IRes<AudioClip>>> tasks = new List<UniTask<IRes<AudioClip>>>();
            int count = 0;
            // Loads in batches of up to three and waits for each batch. Seven clips go out as 3,
            // 3, then 1. An empty list loads nothing.
            while (count < allClips.Count)
            {
                tasks.Clear();
                for (int i = 0; i < 3; i++)
                {
                    tasks.Add(AppCore.Res.LoadAsync<AudioClip>(allClips[count], Token).AsUniTask());
                    count++;
                    if (count >= allClips.Count)
                    {
                        break;
                    }
                }

                // Cancellation is swallowed, and the Destroyed check ends the loop once the
                // mediator is gone.
                await UniTask.WhenAll(tasks).SuppressCancellationThrow();
                if (Destroyed)
                {
                    break;
                }
            }
        }

        protected virtual void CheckBack()
        {
            if (_isAR)
            {
                AppCore.UI?.Hide(UIs.WndQuestionPanelAR);
                AppCore.Facade.GetProxy<ArCardCommonProxy>("ArCardCommonProxy").FinishArGame(_isShowSettlement);
            }
            else if (_oldWordReviewProxy.EntranceType != EntranceType.训练大厅)
            {
                // A free lesson, a passed verification or a shown settlement lets the player leave
                // at once; otherwise the game pauses and waits for a parent.
                if (_isPause || _isParentVerify || _isShowSettlement)
                {
                    // Resumes in case the verification path paused the game, since timeScale 0
                    // would otherwise carry over.
                    ContinueGame();
                    AppCore.Facade.GetProxy<StorageExtensionDataProxy>("StorageExtensionDataProxy").DeleteDailyOldWordData();
                    _oldWordReviewProxy.SceneExit();
                    BackMap();
                }
                else
                {
                    PauseGame();
                    // The second argument names the notice sent back after a successful
                    // verification, which re-enters CheckBack with _isParentVerify set.
                    SendNotification("appcmd_open_verification", "arquestionadditioncmds_parent_verify");
                }
            }
            else
            {
                _oldWordReviewProxy.SceneExit();
                AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy").EnterRoomScene();
            }
        }
        
        protected virtual void PauseGame()
        {
            // A time scale of 0 freezes time-based updates until ContinueGame sets it back to 1.
            Time.timeScale = 0;
            Audio.Bgm.Pause();
            Audio.Voice.Pause();
            Audio.Sound.Pause();
            Log.Info("暂停游戏", Color.green);
        }
        
        protected virtual void ContinueGame()
        {
            Time.timeScale = 1;
            Audio.Bgm.UnPause();
            Audio.Voice.UnPause();
            Audio.Sound.UnPause();
            Log.Info("取消暂停游戏", Color.green);
        }
        
        protected virtual void BackMap()
        {
            // Saves progress before stopping audio and asking the app to open the map.
            _oldWordReviewProxy.Save();
            Audio.Bgm.StopAll();
            Audio.Sound.StopAll();
            Audio.Voice.StopAll();
            SendNotification("appcmd_open_map");
        }
    }
}
