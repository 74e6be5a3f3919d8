/*
 * Mediates the challenge-tower boss. On registration it fetches the tower proxy, loads seven boss
 * prefabs under the view's NPC point and the HP bar under the window layer, then sends START_GAME
 * once every boss has loaded. Notifications then reveal bosses, spawn the current one, play hit
 * and happy animations, toggle the HP bar and check for death. The current boss is the array entry
 * at the proxy's boss index, refreshed only by UpdateBoss, so notices that use _bossWidget assume
 * loading has finished. Death is judged from the proxy's bossHp after a delay matching the hit
 * animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland {
    public class HlTowerBossBlock : BlockMediator {
        public const string NAME = "HlTowerBossBlock";
        private HomelandChallengeTowerSceneView _view;
        private HlTowerBossWidget _bossWidget;
        private HlTowerBossHpBarWidget _hpBarWidget;

        /// <summary>
        /// Seven entries in bossPaths order; the proxy's current boss index selects one of them.
        /// </summary>
        private HlTowerBossWidget[]
            _bossWidgets; // 厨师、     画家、               裁缝、      保洁阿姨、    伞人、        魔术师、      小丑   

        public HlChallengeTowerProxy _towerProxy;

        public HlTowerBossBlock() : base(NAME) { }
        
        public override List<IProxy> RegisterProxies() {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes() {
            return null;
        }

        public override List<string> ListenNotices() {
            var notes = new List<string>();
            notes.Add("homelandcmds_do_hit_npc");
            notes.Add("homelandcmds_npc_hp_bar_switch");
            notes.Add(HomelandChallengeTowerCmds.UPDATE_NPC_INFO);
            notes.Add(HomelandChallengeTowerCmds.FINISH_RIGHT_CALLBACK);
            notes.Add(HomelandChallengeTowerCmds.SPAWN_NPC);
            notes.Add(HomelandChallengeTowerCmds.SHOW_BOSS);
            notes.Add(HomelandChallengeTowerCmds.DO_BOSS_HAPPY);
            return notes;
        }

        /// <summary>
        /// The args layout depends on the notice. do_hit_npc carries range and count ints,
        /// hp_bar_switch a bool, and FINISH_RIGHT_CALLBACK the hit count; the other notices ignore
        /// args.
        /// </summary>
        public override void HandleNotices(string name, object[] args) {
            switch (name) {
                case "homelandcmds_do_hit_npc":
                    PlayHit((int)args[0], (int)args[1]);
                    break;
                case "homelandcmds_npc_hp_bar_switch":
                    HpBarSwitch((bool)args[0]);
                    break;
                case HomelandChallengeTowerCmds.UPDATE_NPC_INFO:
                    // Re-anchors the HP bar to the current boss transform before showing it.
                    _hpBarWidget.UpdateData(_bossWidget.transform);
                    HpBarSwitch(true);
                    break;
                case HomelandChallengeTowerCmds.FINISH_RIGHT_CALLBACK:
                    GetHit((int)args[0]);
                    break;
                case HomelandChallengeTowerCmds.SPAWN_NPC:
                    SpawnNpc();
                    break;
                case HomelandChallengeTowerCmds.SHOW_BOSS:
                    ShowBoss();
                    break;
                case HomelandChallengeTowerCmds.DO_BOSS_HAPPY:
                    PlayHappy();
                    break;
            }
        }

        protected override void OnRegistered() {
            _view = ViewComponent as HomelandChallengeTowerSceneView;
            Init();
        }

        public override void OnRemove() {
            base.OnRemove();
            // Either widget can still be null if its load had not finished when the block was
            // removed.
            if (_bossWidget != null) {
                Object.Destroy(_bossWidget.gameObject);
            }

            if (_hpBarWidget != null) {
                Object.Destroy(_hpBarWidget.gameObject);
            }
        }

        /// <summary>
        /// Both loads start without being awaited, so they run at the same time; START_GAME waits
        /// only on the boss loads, not the HP bar.
        /// </summary>
        void Init() {
            _towerProxy = AppCore.Facade.GetProxy<HlChallengeTowerProxy>(HlChallengeTowerProxy.NAME);
            LoadBossPrefab();
            LoadHpBar();
        }

        void UpdateBoss() {
            _bossWidget = GetCurrentBossWidget();
        }
        

        void SendSceneReady() {
            AppCore.Caster.Send("HomelandChallengeTower.Ready");  
        }

        void ShowBoss() {
            SGlobal.CurrentScene?.Coroutine.Add(SGlobal.CurrentScene, ShowBossCor());
        }

        IEnumerator ShowBossCor() {
            // When HasTowerFirstGame is true only the current boss is revealed. Otherwise every
            // boss is lined up, the middle one talks, and all but the current one fly to the UI
            // bar.
            if (_towerProxy.HasTowerFirstGame()) {
                _bossWidget.Show();
                _bossWidget.AureoleEffectSwitch(true);
                _bossWidget.UpdateProxyBossPos();
                SendSceneReady();
                if (_towerProxy.CheckIsContinueGame()) {
                    Voice.Play("homelandchallengetower.seg/audio/voice/vjld00335.ogg", false);
                }
            }
            else {
                var length = _bossWidgets.Length;
                // With seven bosses, index = 7 / 2 = 3, so the fourth boss in bossPaths order
                // talks.
                var index = length / 2;
                for (int i = 0; i < length; i++) {
                    _bossWidgets[i].SetFirstGameShowPos(i);
                }

                SendSceneReady();
                yield return Coro.Wait(0.1f);
                // PlayTalk's return value is used as the wait, so idle starts when the widget
                // reports the talk is over.
                yield return Coro.Wait(_bossWidgets[index].PlayTalk());
                _bossWidgets[index].PlayIdle();
                var currentIndex = _towerProxy.GetCurrentBossIndex();
                // Runs from 6 down to 0, skipping the current index, with 0.2s between flights;
                // with current index 2 that gives six flights over about 1.2s.
                for (int i = length - 1; i >= 0; i--) {
                    if (currentIndex != i) {
                        _bossWidgets[i].BossFlyToUIBar(i);
                        yield return Coro.Wait(0.2f);
                    }
                }
                _bossWidget.UpdateProxyBossPos();
                _bossWidget.AureoleEffectSwitch(true);
            }

            yield return Coro.Wait(0.5f);
            // Sent on both paths, half a second after the reveal finishes.
            SendNotification(HomelandChallengeTowerCmds.SHOW_CHOOSE_SPRITE_BAR);
        }

        void PlayHappy() {
            _bossWidget?.PlayHappy();
        }

        void GetHit(int hitCount) {
            // Below three hits, the death check waits for the hit animation length that PlayHit
            // returns; at three or more it runs after 0.1s with no hit animation.
            if (hitCount < 3) {
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, CheckNpcDie, PlayHit(), true);
            }
            else {
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, CheckNpcDie, 0.1f, true);
            }
        }

        /// <summary>
        /// Advances the HP bar by count and returns the boss widget's hit animation duration;
        /// GetHit relies on the defaults range -1 and count 1.
        /// </summary>
        private float PlayHit(int range =-1, int count = 1) {
            _hpBarWidget.PlayHit(count);
            return _bossWidget.PlayHit(range);
        }

        
        void CheckNpcDie() {
            // Only exactly zero ends the fight: questions are hidden with true, the HP bar is
            // hidden and the die animation plays.
            if (_towerProxy.bossHp == 0) {
                SendNotification(HomelandChallengeTowerCmds.HIDE_ALL_QUESTION, true);
                HpBarSwitch(false);
                _bossWidget.PlayDie();
                // The flag keeps review times from being added more than once per block instance,
                // even if CheckNpcDie runs again while hp stays 0.
                if (_towerProxy.EntranceType == EntranceType.学习限制 && !_hasSaveReviewTimes) {
                    _hasSaveReviewTimes = true;
                    AppCore.Facade.GetProxy<StorageExtensionDataProxy>(StorageExtensionDataProxy.NAME).AddReviewTimes();
                }
            }
            else {
                SendNotification(HomelandChallengeTowerCmds.HIDE_ALL_QUESTION, false);
            }
        }

        public void HpBarSwitch(bool enable) {
            if (enable) {
                _hpBarWidget.Show();
            }
            else {
                _hpBarWidget.Hide();
            }
        }

        private bool _hasSaveReviewTimes = false;

        void SpawnNpc() {
            // The boss flown is the one at the proxy's index right now, not the one chosen at load
            // time.
            UpdateBoss();
            _bossWidget.BossFlyToElevator();
        }

        async void LoadHpBar() {
            var res = await AppCore.Res.LoadAsync<GameObject>(
                "homelandchallengetower.seg/prefab/boss/hltowernpchp.prefab",
                Token,
                ReleasePolicy.OnlyRemove);
            // If the load failed or the block was removed meanwhile, nothing is created and
            // _hpBarWidget stays null.
            if (res.IsLoaded && !Destroyed) {
                _hpBarWidget = AddWidget<HlTowerBossHpBarWidget>(
                    Object.Instantiate(res.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
            }
        }

        async void LoadBossPrefab() {
            var trans = _view.NpcPoint.transform;
            _bossWidgets = new HlTowerBossWidget[7];
            string[] bossPaths = {
                "homelandchallengetower.seg/prefab/boss/chef.prefab",
                "homelandchallengetower.seg/prefab/boss/artist.prefab",
                "homelandchallengetower.seg/prefab/boss/tailor.prefab",
                "homelandchallengetower.seg/prefab/boss/cleaner.prefab",
                "homelandchallengetower.seg/prefab/boss/umbrellaman.prefab",
                "homelandchallengetower.seg/prefab/boss/magician.prefab",
                "homelandchallengetower.seg/prefab/boss/joker.prefab",
            };
            for (int i = 0; i < bossPaths.Length; i++) {
                // _bossWidgets is read before each await, so the write goes to the array that was
                // current when that load started.
                var widgets = _bossWidgets;
                var go = (await PreLoadPrefab(bossPaths[i], trans).SuppressCancellationThrow()).Item2;
                // After each await, loading stops if the block was removed or the prefab did not
                // load (PreLoadPrefab returns null on failure), so StartGame is never sent for a
                // removed block.
                if (Destroyed || go == null) {
                    return;
                }
                widgets[i] = AddWidget<HlTowerBossWidget>(go.transform);
            }

            // Reached only when all seven bosses loaded, so the selected entry is filled.
            UpdateBoss();
            AppCore.Facade.SendNotification(HomelandChallengeTowerCmds.START_GAME);
        }

        HlTowerBossWidget GetCurrentBossWidget() {
            // Expects the proxy index in 0..6; any slot whose load has not finished is still null.
            return _bossWidgets[_towerProxy.GetCurrentBossIndex()];
        }

        /// <summary>
        /// Returns a new instance under parent, or null if the load failed, the block was removed,
        /// or parent is gone; no release policy argument is passed here.
        /// </summary>
        async UniTask<GameObject> PreLoadPrefab(string path, Transform parent) {
            var res = await AppCore.Res.LoadAsync<GameObject>(
                path, Token);
            if (res.IsLoaded && !Destroyed && parent != null) {
                return Object.Instantiate(res.Result, parent);
            }

            return null;
        }
    }
}
