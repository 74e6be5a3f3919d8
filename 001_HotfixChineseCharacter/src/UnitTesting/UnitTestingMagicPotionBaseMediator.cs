/*
 * Drives a magic-potion unit-testing game. It registers MagicPotionProxy, listens for notices
 * about game over, camera shakes, the click guide and heart-star spawning, and plays background
 * music before Init loads the camera, battery and a monster house picked by the proxy's scene type
 * and wires them together. A coroutine then plays an intro and either starts play or runs a guide
 * first. Each answered question comes back through EndQuestionCallback. That method counts the
 * question, tracks the correct-answer streak, and either ends the game through the boss or resumes
 * play with a carnival phase and a timed no-injury shield.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingMagicPotionBaseMediator : UnitTestingBaseMediator
    {
        private readonly UnitTestingMagicPotionBaseView _viewMagicPotionBase;
        protected Camera _moveCrossCam;
        protected MonsterHouseWidget _monsterHouseWidget;
        protected BatteryWidget _batteryWidget;
        protected ShakeCameraWidget _shakeCameraWidget;
        protected MagicPotionProxy _magicPotionProxy;
        /// <summary>
        /// Holds the current shield sequence, so that a new call to OpenNoInjuryState can kill any
        /// sequence still pending.
        /// </summary>
        private Tween _noInjuryTween;
        /// <summary>
        /// The shield voice line plays only on the first shield for each mediator instance.
        /// </summary>
        protected bool _isFirstOpenNoInjuryState = true;
        protected UnitTestingMagicPotionBaseMediator(string mediatorName, object viewComponent = null) : base(
            mediatorName, viewComponent)
        {
            // The 'as' cast leaves this null for any other view type, and LoadWidgets and several
            // tween links dereference it.
            _viewMagicPotionBase = viewComponent as UnitTestingMagicPotionBaseView;
        }

        public override List<IProxy> RegisterProxies()
        {
            // The base list is filled first, and MagicPotionProxy is then appended to that same
            // list.
            base.RegisterProxies();
            _iProxy.Add(new MagicPotionProxy());
            return _iProxy;
        }

        public override List<string> ListenNotices()
        {
            // The base adds its notices to _listenNotices first; these seven names are appended
            // and each one has a case in HandleNotices.
            base.ListenNotices();
            _listenNotices.Add("unittestingmagicpotioncmds_game_over_by_hp_over");
            _listenNotices.Add("unittestingmagicpotioncmds_shake_camera_by_monster_hit");
            _listenNotices.Add("unittestingmagicpotioncmds_start_shake_camera_by_boss_move");
            _listenNotices.Add("unittestingmagicpotioncmds_stop_shake_camera_by_boss_move");
            _listenNotices.Add("unittestingmagicpotioncmds_pause_shake_camera_by_boss_move");
            _listenNotices.Add("unittestingmagicpotioncmds_show_click_guide");
            _listenNotices.Add("unittestingmagicpotioncmds_set_heart_star_spawn_power");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // The base handles its own notices first. The casts below expect args to carry a value
            // of the right type, or they throw.
            base.HandleNotices(name, args);
            switch (name)
            {
                case "unittestingmagicpotioncmds_game_over_by_hp_over":
                    // The false literal and the notice's bool argument are passed on to FinishGame
                    // as they stand.
                    FinishGame(false, (bool)args[0]);
                    break;
                case "unittestingmagicpotioncmds_shake_camera_by_monster_hit":
                    _shakeCameraWidget.StartShake();
                    break;
                case "unittestingmagicpotioncmds_start_shake_camera_by_boss_move":
                    // The int argument is optional; without it, the overload that takes no
                    // arguments is used.
                    if (args.Length > 0)
                    {
                        _shakeCameraWidget.StartBossMoveShake((int)args[0]);
                    }
                    else
                    {
                        _shakeCameraWidget.StartBossMoveShake();
                    }
                    break;
                case "unittestingmagicpotioncmds_stop_shake_camera_by_boss_move":
                    _shakeCameraWidget.StopBossMoveShake();
                    break;
                case "unittestingmagicpotioncmds_pause_shake_camera_by_boss_move":
                    _shakeCameraWidget.PauseBossMoveShake((bool)args[0]);
                    break;
                case "unittestingmagicpotioncmds_show_click_guide":
                    ShowClickGuide((Vector3)args[0]);
                    break;
                case "unittestingmagicpotioncmds_set_heart_star_spawn_power":
                    _monsterHouseWidget.SpawnHeartStarSwitch((bool)args[0]);
                    break;
            }
        }

        public override void OnInitWidget()
        {
            base.OnInitWidget();
            LoadAllAudioClip(GetAllAudioAddress());
            // The same clip is used for both cases; only the BgmAudioType differs: None for
            // EntranceType.大地图 and Training otherwise.
            if (_unitTestingProxy.EntranceType == EntranceType.大地图)
            {
                SendNotification("audioplaymanagercmds_play_bgm", "unittestingmagicpotionbase.seg/audio/bgmcgcs026.ogg", BgmAudioType.None);
            }
            else
            {
                SendNotification("audioplaymanagercmds_play_bgm", "unittestingmagicpotionbase.seg/audio/bgmcgcs026.ogg", BgmAudioType.Training);
            }
            Init();
        }

        /// <summary>
        /// The list holds the BGM plus every entry in the generated sound list; the dessert
        /// subclass loads its own extra list separately.
        /// </summary>
        private List<string> GetAllAudioAddress()
        {
            var list = new List<string>();
            list.Add("unittestingmagicpotionbase.seg/audio/bgmcgcs026.ogg");
            list.AddRange(R.Main.UnitTesting.unittestingmagicpotionbase_seg.audio.sound.all);
            return list;
        }

        /// <summary>
        /// SuppressCancellationThrow turns a cancelled load into a result instead of an exception,
        /// so control reaches the Destroyed check, and Start never runs on a torn-down mediator.
        /// </summary>
        private async void Init()
        {
            // The proxy must be fetched before LoadWidgets, which reads and writes it.
            _magicPotionProxy = AppCore.Facade.GetProxy<MagicPotionProxy>("MagicPotionProxy");
            LoadAnsPanel();
            await LoadWidgets().SuppressCancellationThrow();
            if(Destroyed)
                return;
            Start();
        }

        protected virtual async UniTask LoadWidgets()
        {
            _moveCrossCam = _viewMagicPotionBase.MoveCrossCam.GetComponent<Camera>();
            // The camera is stored on the proxy so that code holding the proxy can reach it.
            _magicPotionProxy.MoveCrossCam = _moveCrossCam;
            _shakeCameraWidget = AddWidget<ShakeCameraWidget>(_mainCamera.transform);
            var batteryHandle =
                AppCore.Res.LoadAsync<GameObject>("unittestingmagicpotionbase.seg/prefab/battery.prefab", Token);
            var batteryRes = await batteryHandle;
            // If the load fails, _batteryWidget stays null, and the wiring step at the end is
            // skipped.
            if (batteryRes.IsLoaded)
            {
                _batteryWidget = AddWidget<BatteryWidget>( UnityEngine.Object.Instantiate(batteryRes.Result).transform);
            }

            // The house prefab follows CurrentSceneType, which a subclass can set before calling
            // this base method; any type other than grass or dessert gets the plain house.
            switch (_magicPotionProxy.CurrentSceneType)
            {
                case SceneType.MagicPotion_grass:
                    var grassHouseHandle = AppCore.Res.LoadAsync<GameObject>("unittestingmagicpotionbase.seg/prefab/grassmonsterhouse.prefab", Token);
                    var grassHouseRes = await grassHouseHandle;
                    if (grassHouseRes.IsLoaded)
                    {
                        _monsterHouseWidget = AddWidget<MonsterHouseWidget>(UnityEngine.Object.Instantiate(grassHouseRes.Result).transform);
                    }
                    break;
                case SceneType.MagicPotion_dessert:
                    var dessertHouseHandle = AppCore.Res.LoadAsync<GameObject>("unittestingmagicpotionbase.seg/prefab/dessertmonsterhouse.prefab", Token);
                    var dessertHouseRes = await dessertHouseHandle;
                    if (dessertHouseRes.IsLoaded)
                    {
                        _monsterHouseWidget = AddWidget<MonsterHouseWidget>(UnityEngine.Object.Instantiate(dessertHouseRes.Result).transform);
                    }
                    break;
                default:
                    var monsterHouseHandle = AppCore.Res.LoadAsync<GameObject>("unittestingmagicpotionbase.seg/prefab/monsterhouse.prefab", Token);
                    var monsterHouseRes = await monsterHouseHandle;
                    if (monsterHouseRes.IsLoaded)
                    {
                        _monsterHouseWidget = AddWidget<MonsterHouseWidget>(UnityEngine.Object.Instantiate(monsterHouseRes.Result).transform);
                    }
                    break;
            }
    
            // Wiring happens only when both widgets loaded: battery hits go to HitMonster, and the
            // house is given callbacks for showing a question, ending the guide and removing a
            // monster from the shoot point.
            if (_batteryWidget != null && _monsterHouseWidget != null)
            {
                _batteryWidget.Init(_monsterHouseWidget.HitMonster);
                _monsterHouseWidget.InitCallBack(ShowUnitTest, EndGuidState, _batteryWidget.ShootPointWidget.RemoveMonsterInShootPoint);
            }
        }

        /// <summary>
        /// Replaces the base UILoaded without calling it, and only starts the mask animation.
        /// </summary>
        protected override void UILoaded()
        {
            SendNotification("segmentunittestingcmds_init_mask_animation");
        }

        private void Start()
        {
            // The coroutine is tied to _refSObject; if there is no current scene, the intro never
            // runs.
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, StartNormalTalk());
        }

        IEnumerator StartNormalTalk()
        {
            // The guided flag is read before anything else in the intro, and at the end it decides
            // between GameStart and the guide.
            var isGuided = _magicPotionProxy.IsHasMagicPotionGuided;
            if (!isGuided)
            {
                _monsterHouseWidget.GetGuideMonster();
            }

            _magicPotionProxy.SetAnswerState();
            Audio.Sound.Play("unittestingmagicpotionbase.seg/audio/sound/sfxcgcs027.ogg");
            yield return Coro.Wait(0.1f);
            int spawnCount = 0;
            // Records the voice clip length to time the wait after spawning.
            float time = Audio.Voice.Play("unittestingmagicpotionbase.seg/audio/voice/vcs01004.ogg").Length;
            // Nine monsters are spawned 0.2 s apart, which takes 1.8 s. That is why 1.8 is
            // subtracted below, with a floor of 1 s. For example, a 4 s clip leaves 2.2 s to wait,
            // and a 2.5 s clip gives 0.7, which is raised to 1.
            while (spawnCount < 9)
            {
                _monsterHouseWidget.GenerateNormalMonster(true);
                spawnCount++;
                yield return Coro.Wait(0.2f);
            }
            time -= 1.8f;
            time = time > 1 ? time : 1;
            yield return Coro.Wait(time);
            // The mask plays for 0.8 s before the intro monsters are swapped out for the battery.
            SendNotification("segmentunittestingcmds_show_mask_animation");
            yield return Coro.Wait(0.8f);
            _monsterHouseWidget.HideAllMonster();
            _batteryWidget.ShowBattery();
            yield return Coro.Wait(1);
            AppCore.Facade.SendNotification("unittestingmagicpotioncmds_hp_bar_switch", true);
            yield return Coro.Wait(0.2f);
            if (isGuided)
            {
                GameStart();
            }
            else
            {
                StartGuidState();
            }

            // TV remote input is enabled only once the intro has finished.
            TVButtonListenSwitch(true);
        }

        /// <summary>
        /// Guide mode enables battery control for the guide monster. The on-screen click guide at
        /// Vector3.zero is skipped on TV.
        /// </summary>
        void StartGuidState()
        {
            _monsterHouseWidget.GuideMonsterWidget.SetGuidState();
            Audio.Voice.Play("unittestingmagicpotionbase.seg/audio/voice/vcs01005.ogg");
            if (!ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("appcmd_show_click_guide", Vector3.zero);
            }
            BatteryCtrlSwitch(true);
        }

        /// <summary>
        /// Called back by the monster house. It marks the guide as done in the proxy and disables
        /// control, then starts the game 0.5 s later. SetLink ties the delay to the view's
        /// GameObject, so destroying the view kills it.
        /// </summary>
        public void EndGuidState()
        {
            _monsterHouseWidget.RemoveGuideMonster();
            _magicPotionProxy.SetHasGuide();
            AppCore.Facade.SendNotification("appcmd_hide_click_guide");
            BatteryCtrlSwitch(false);
            _batteryWidget.StopGuid();
            DOTween.Sequence().AppendInterval(0.5f).AppendCallback(GameStart).SetLink(_viewMagicPotionBase.gameObject);
        }

        /// <summary>
        /// Monster spawning and battery control are enabled together here.
        /// </summary>
        public void GameStart()
        {
            _monsterHouseWidget.SetCanSpawnNormalMonster();
            BatteryCtrlSwitch(true);
        }

        /// <summary>
        /// Timeline: trail effect at 0 s, shield on and IsNoInjuryState true at 1 s, shield broken
        /// and the flag false at 11 s. A repeat call restarts this from 0, and the flag keeps its
        /// current value for the new sequence's first second.
        /// </summary>
        public void OpenNoInjuryState()
        {
            if (_noInjuryTween != null)
            {
                _noInjuryTween.Kill();
            }
            _noInjuryTween = DOTween.Sequence()
                .AppendCallback(() => { _batteryWidget.ShowShieldTrailEffect(); })
                .AppendInterval(1)
                .AppendCallback(() =>
                {
                    if (_isFirstOpenNoInjuryState)
                    {
                        Audio.Voice.Play("unittestingmagicpotionbase.seg/audio/voice/vcs01002.ogg");
                        _isFirstOpenNoInjuryState = false;
                    }

                    _magicPotionProxy.IsNoInjuryState = true;
                    _batteryWidget.HideShieldTrailEffect();
                    _batteryWidget.ShowShieldLoopEffect();
                })
                .AppendInterval(10)
                .AppendCallback(() =>
                {
                    _batteryWidget.HideShieldLoopEffect();
                    _batteryWidget.ShowShieldBrokenEffect();
                    _magicPotionProxy.IsNoInjuryState = false;
                })
                .SetLink(_viewMagicPotionBase.gameObject);
        }

        /// <summary>
        /// On TV it does nothing. Otherwise it converts the world position to UI space for the
        /// guide.
        /// </summary>
        private void ShowClickGuide(Vector3 pos)
        {
            if (ChineseCharacterUtility.IsTV())
                return;
            AppCore.Facade.SendNotification("appcmd_show_click_guide", WordToUIPosition(pos));
        }

        public void BatteryCtrlSwitch(bool isCanCtrl)
        {
            _batteryWidget.BatteryCtrlSwitch(isCanCtrl);
        }

        /// <summary>
        /// Before the base shows the question, the boss shake is stopped, monsters are paused and
        /// the battery enters its boss state.
        /// </summary>
        protected override void ShowUnitTest()
        {
            AppCore.Facade.SendNotification("unittestingmagicpotioncmds_stop_shake_camera_by_boss_move");
            _monsterHouseWidget.PauseAllMonster();
            _batteryWidget.DoBossShowState();
            base.ShowUnitTest();
        }

        /// <summary>
        /// Restores BGM volume, sends a progress trail from the boss's UI position, counts the
        /// question and resumes monsters. A correct answer raises the streak and fires.
        /// </summary>
        protected override void EndQuestionCallback(bool isSuccess)
        {
            AppCore.Facade.SendNotification("audioplaymanagercmds_set_bgm_volume", 1f, 0.5f);
            var bossPos = _monsterHouseWidget.GetBossPos();
            bossPos = WordToUIPosition(bossPos);
            SendNotification("segmentunittestingcmds_effect_trail_update_progress_bar", bossPos, isSuccess);
            _magicPotionProxy.AddCount();
            _monsterHouseWidget.UnPauseAllMonster();
            if (isSuccess)
            {
                _unitTestingProxy.StreakOfCorrectAnswers++;
                _batteryWidget.FireShoot();
            }

            // When CheckCount reports the last question, a streak that is a multiple of 3 shows
            // likes and delays the boss exit by 1.3 s. A streak of 6 or more is then reset: a
            // streak of 3 stays 3, and a streak of 6 becomes 0.
            if (_magicPotionProxy.CheckCount())
            {
                var delay = 0f;
                if (_unitTestingProxy.StreakOfCorrectAnswers > 0 && _unitTestingProxy.StreakOfCorrectAnswers % 3 == 0)
                {
                    delay = 1.3f;
                    SendNotification("settlementcmds_show_continuous_likes", _unitTestingProxy.StreakOfCorrectAnswers);
                    if (_unitTestingProxy.StreakOfCorrectAnswers >= 6)
                    {
                        _unitTestingProxy.StreakOfCorrectAnswers = 0;
                    }
                }
                DOVirtual.DelayedCall(delay, () =>
                {
                    _monsterHouseWidget.HideBossMonster(isSuccess, () => { FinishGame(); });
                }).SetLink(_viewMagicPotionBase.gameObject);
            }
            else
            {
                // On a correct answer, carnival mode starts now, and after the boss animation the
                // battery auto-rotates and regains control. Five seconds after that animation
                // ends, carnival mode ends.
                _magicPotionProxy.CheckCurStageCount();
                if (isSuccess)
                {
                    _batteryWidget.CarnivalStateSwitch(true);
                }

                _monsterHouseWidget.BossPlayAnimator(isSuccess, () =>
                {
                    if (isSuccess)
                    {
                        _batteryWidget.StartAutoRotate();
                        BatteryCtrlSwitch(true);
                    }

                    DOTween.Sequence().AppendInterval(5).AppendCallback(() =>
                    {
                        if (isSuccess)
                        {
                            _batteryWidget.CarnivalStateSwitch(false);
                        }

                        _monsterHouseWidget.ExitCarnivalState();
                    }).SetLink(_batteryWidget.gameObject).SetLink(_batteryWidget.gameObject);
                });
                // This runs 0.5 s after the answer, apart from the boss animation. A correct
                // answer repeats the streak-likes check, guarded by !CheckCount, and opens the
                // shield. A wrong answer resets the streak and re-enables control.
                DOTween.Sequence()
                    .AppendInterval(0.5f)
                    .AppendCallback(() =>
                    {
                        if (isSuccess)
                        {
                            if (_unitTestingProxy.StreakOfCorrectAnswers > 0 && _unitTestingProxy.StreakOfCorrectAnswers % 3 == 0 &&  !_magicPotionProxy.CheckCount())
                            {
                                SendNotification("settlementcmds_show_continuous_likes", _unitTestingProxy.StreakOfCorrectAnswers);
                                if (_unitTestingProxy.StreakOfCorrectAnswers >= 6)
                                {
                                    _unitTestingProxy.StreakOfCorrectAnswers = 0;
                                }
                            }
                            OpenNoInjuryState();
                        }
                        else
                        {
                            _unitTestingProxy.StreakOfCorrectAnswers = 0;
                            BatteryCtrlSwitch(true);
                        }
                    }).SetLink(_viewMagicPotionBase.gameObject);
            }
        }

        /// <summary>
        /// Halts everything tied to play: boss shake, spawning, monster motion, battery control,
        /// the HP bar and TV input.
        /// </summary>
        protected override void StopGame()
        {
            AppCore.Facade.SendNotification("unittestingmagicpotioncmds_stop_shake_camera_by_boss_move");
            _monsterHouseWidget.StopSpawnMonster();
            _monsterHouseWidget.PauseAllMonster();
            BatteryCtrlSwitch(false);
            SendNotification("unittestingmagicpotioncmds_hp_bar_switch", false);
            _batteryWidget.DoOver();
            TVButtonListenSwitch(false);
        }

        /// <summary>
        /// Acts only while the default remote manifest is active; OK shoots the battery at the
        /// position from GetOneMonsterPos.
        /// </summary>
        protected override void OnPressTVButton(object buttonObject)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            var button = (RemoteControlButton)buttonObject;
            if (button == RemoteControlButton.OK)
            {
                _batteryWidget.OnTVStartShoot(_monsterHouseWidget.GetOneMonsterPos());
            }
        }
    }
}
