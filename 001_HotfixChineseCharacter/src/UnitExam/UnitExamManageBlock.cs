/*
 * Runs one unit-exam boss fight as a mediator block. The init notice fetches the proxies and loads
 * the scene, last-attack timeline, enemy and soldier prefabs in parallel, then plays a timed intro
 * that ends with the question panel. When the enemy dies, the block tears down the fight, plays
 * the last-attack timeline, saves progress and reports completion. The timeline's stopped event
 * then leads either to the clothing timeline or to the award screen, and closing that screen
 * unlocks the next map. Later handlers read fields set during init and loading, so INIT_GAME_SCENE
 * has to be handled first.
 */
using App.Main;
using Babybus.Evo.InformationSave;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using static XPI.Res;
using static XPI.Cheat;

namespace Hotfix.ChineseCharacter.UnitExam
{
    public class UnitExamManageBlock : BlockMediator
    {
        /// <summary>
        /// new hides the base class's NAME, so this type's NAME is the name passed to the base
        /// constructor.
        /// </summary>
        public new const string NAME = "UnitExamManageBlock";

        /// <summary>
        /// Fetched lazily in SaveDate, so it stays null until the first save.
        /// </summary>
        private StorageCommonDataProxy _commonDataProxy;
        /// <summary>
        /// Cast from ViewComponent in OnRegistered; supplies the main camera and the scene parent
        /// used while loading.
        /// </summary>
        private UnitExamSceneView _sceneView;

        /// <summary>
        /// Set in InitScene; map id, IsBenBen and the cloth flags are read from it by every later
        /// step.
        /// </summary>
        private UnitExamProxy _unitExamProxy;

        /// <summary>
        /// Assigned when the soldier and enemy prefabs finish loading; GameOver deactivates both,
        /// so it expects those loads to have completed.
        /// </summary>
        private Transform _soldierTrans;
        private Transform _enemyTrans;
        /// <summary>
        /// Event-reporting proxy, fetched in InitScene and used for every enter, finish and exit
        /// report.
        /// </summary>
        private SharjahEventProxy _proxy;

        // 战胜boss后播放的最后动画
        private GameObject _lastAttackTL;
        /// <summary>
        /// Its stopped event is hooked to PlayObstainCloth when the timeline loads and unhooked in
        /// OnRemoved.
        /// </summary>
        public PlayableDirector _lastAttackTLPlayableD;

        // 获取衣物动画
        private GameObject _obtainClothingTL;

        // 动画组件
        private SuitCombinationTLWidget _suitCombinationTLWidget; // 获取衣物播放的动画
        private LastAttackTLWidget _lastAttackTLWidget; // 战胜boss动画组件

        /// <summary>
        /// 延时隐藏的动画
        /// </summary>
        private Tween _delayColse;

        // cheat
        protected ICheatGroup _iCheatGroup;

        public UnitExamManageBlock() : base(NAME)
        {
        }

        /// <summary>
        /// Returns null: this block registers no proxies of its own and takes existing ones from
        /// the facade.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        /// <summary>
        /// Maps the show-award notice to its command, so the SHOW_AWARD_ENCAOURAGEMENT notice sent
        /// by DisplayCertificate runs ShowAwardEncouragementCmd.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // 奖章界面
            return new Dictionary<string, Type>
            {
                {AwardEncouragementCmds.SHOW_AWARD_ENCAOURAGEMENT, typeof(ShowAwardEncouragementCmd)},
            };
        }

        /// <summary>
        /// Only these names reach HandleNotices, and the switch there has a case for each of them.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                UnitExamCmds.INIT_GAME_SCENE,
                UnitExamCmds.ENEMY_DIE,
                UnitExamCmds.UNIT_EXAM_GAME_OVER,
                UnitExamCmds.GAME_RESTART,
                UnitExamCmds.BACK_MAP,
                "appcmd_back",

                //奖章界面
                AwardEncouragementCmds.AWARD_ENCAOURAGEMENT_CLOSED,
                AwardEncouragementCmds.AWARD_ENCAOURAGEMENT_SHARE
            };
        }

        /// <summary>
        /// InitScene and LastAttack are started here without awaiting; their results are dropped.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case UnitExamCmds.INIT_GAME_SCENE:
                    InitScene();
                    break;

                case UnitExamCmds.ENEMY_DIE:
                    LastAttack();
                    break;

                // A failed exam reuses the fight teardown, then shows the fail window.
                case UnitExamCmds.UNIT_EXAM_GAME_OVER:
                    GameOver();
                    AppCore.UI.Show(UIs.WndAnswerFail);
                    break;

                case UnitExamCmds.GAME_RESTART:
                    GameRestart();
                    break;

                case UnitExamCmds.BACK_MAP:
                    DisplayCertificate();
                    break;

                // 退出游戏
                case "appcmd_back":
                    // Leaving mid-fight opens the map and reports both the level and the common
                    // game as exited, with the label chosen by IsBenBen.
                    SendNotification("appcmd_open_map");
                    //埋点
                    _proxy.SendFinishLevel(_unitExamProxy.GetCurrentMapId(), SharjahEventProxy.LevelType.boss, SharjahEventProxy.FinishInfo.退出);
                    _proxy.SendFinishCommonGame(SharjahEventProxy.ModuleType.boss, _unitExamProxy.IsBenBen ? "打熊" : "打龟", SharjahEventProxy.FinishInfo.退出);

                    break;

                // Killing the auto-close timer before FinishUnitExam means a pending timer cannot
                // send a second close notice.
                case  AwardEncouragementCmds.AWARD_ENCAOURAGEMENT_CLOSED:
                    _delayColse?.Kill();
                    FinishUnitExam();
                    break;

                // Sharing only cancels the timer, so the award screen stays open until it is
                // closed.
                case  AwardEncouragementCmds.AWARD_ENCAOURAGEMENT_SHARE:
                    _delayColse?.Kill();
                    break;
            }
        }

        async UniTask InitScene()
        {
            AppCore.UI.Show(UIs.WndGuide);
            // Both proxies must be fetched before the loaders start, because the loaders read
            // IsBenBen and the map id.
            _unitExamProxy = AppCore.Facade.GetProxy<UnitExamProxy>(UnitExamProxy.NAME);
            _proxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
            _unitExamProxy.InitBossDate();
            _unitExamProxy.SetMainCam(_sceneView.Maincamera_Camera);
            // The four loads run concurrently. A cancelled Token makes WhenAll report canceled
            // instead of throwing, and the scene is entered only if nothing was cancelled and the
            // block still exists.
            bool canceled = await UniTask.WhenAll(LoadScenePart(), LoadLastAttackTimeLine(), LoadEnemyPart(), LoadSoldierPart()).SuppressCancellationThrow();
            if (canceled || Destroyed) return;
            EnterScene();
        }

        async UniTask LoadScenePart()
        {
            string str = "普通熊战斗场景";
            int num = 0;
            // With IsBenBen set, the suffix is the map id mod 3, so map 5 loads the bear scene
            // with suffix 2. The other branch switches the name and keeps suffix 0.
            if (_unitExamProxy.IsBenBen)
            {
               num = _unitExamProxy.GetCurrentMapId() % 3;
            }
            else
                str = "海底龟战斗场景";
            str += num.ToString();
            var scene_res = await AppCore.Res.LoadAsync<GameObject>("unitexam.seg/prefab/scene/"+str+".prefab", Token);
            // If the prefab is missing or the block was destroyed during the await, nothing is
            // instantiated and no error is raised.
            if (null != scene_res.Result && !Destroyed)
            {
                GameObject.Instantiate(scene_res.Result, _sceneView.SceneParent.transform);
            }
        }

        /// <summary>
        /// 加载最后一击时间轴
        /// </summary>
        /// <returns></returns>
        async UniTask LoadLastAttackTimeLine()
        {
            IRes<GameObject> lastAttackTimeline_res = null;
            // IsBenBen picks which of the two last-attack timeline prefabs is loaded.
            if (_unitExamProxy.IsBenBen)
            {
                lastAttackTimeline_res = await AppCore.Res.LoadAsync<GameObject>("unitexam.seg/timeline/笨笨最后一击timeline variant.prefab", Token);
            }
            else
            {
                lastAttackTimeline_res = await AppCore.Res.LoadAsync<GameObject>("unitexam.seg/timeline/呆呆最后一击timeline variant.prefab", Token);
            }

            if (null != lastAttackTimeline_res.Result && !Destroyed)
            {
                _lastAttackTL = GameObject.Instantiate(lastAttackTimeline_res.Result);
                _lastAttackTLWidget = AddWidget<LastAttackTLWidget>(_lastAttackTL.transform);

                // Kept hidden until LastAttack activates it; its director's stopped callback
                // decides what follows the last attack.
                _lastAttackTL.SetActive(false);
                _lastAttackTLPlayableD = _lastAttackTL.GetComponent<PlayableDirector>();
                _lastAttackTLPlayableD.stopped += PlayObstainCloth;
            }
        }

        private void GameRestart()
        {
            // Reports entering the level with the flag true, then replays the intro without
            // reloading any prefab.
            _proxy.SendEnterLevel(_unitExamProxy.GetCurrentMapId(), SharjahEventProxy.LevelType.boss, true);
            LoadCallBack().Forget();
        }

        /// <summary>
        /// Closes the fight windows and hides both characters; shared by the fail path and
        /// LastAttack.
        /// </summary>
        private void GameOver()
        {
            AppCore.UI.Hide(UIs.FrmExamBack);
            AppCore.UI.Close(UIs.WndUnitExamPanel);
            AppCore.UI.Close(UIs.WndUnitExamSoldier);
            AppCore.UI.Close(UIs.WndUnitExamEnemy);
            _soldierTrans.gameObject.SetActive(false);
            _enemyTrans.gameObject.SetActive(false);
        }

        /// <summary>
        /// Swaps the fight camera for the timeline, whose stop later calls PlayObstainCloth.
        /// Progress is saved and completion reported as soon as the timeline starts, not when it
        /// ends.
        /// </summary>
        async UniTask LastAttack()
        {
            GameOver();
            SendNotification(UnitExamCmds.FIGHT_HIDE_UI);
            _sceneView.Maincamera.SetActive(false);
            _lastAttackTL.SetActive(true);
            _lastAttackTLWidget.StartPlay(); //开始播放

            SaveDate();
            ExitSendMessage();
        }

        // 退出游戏发送结束
        private void ExitSendMessage()
        {
            _proxy.SendFinishLevel(_unitExamProxy.GetCurrentMapId(), SharjahEventProxy.LevelType.boss, SharjahEventProxy.FinishInfo.完成);
            _proxy.SendFinishCommonGame(SharjahEventProxy.ModuleType.boss, _unitExamProxy.IsBenBen ? "打熊" : "打龟", SharjahEventProxy.FinishInfo.完成);
        }

        //存储解锁地图的boss进度
        private void SaveDate()
        {
            if (_commonDataProxy == null)
                _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            //是否跳过，就解锁下一个路牌
            if (_commonDataProxy.IsSkipCourse(_commonDataProxy.CurrentLessonId))
            {
                _commonDataProxy.ChangeLessonId(_commonDataProxy.CurrentLessonId + 1);
                _commonDataProxy.Save();
            }

            var _gameDataProxy = AppCore.Facade.GetProxy<StorageGameDataProxy>(StorageGameDataProxy.NAME);
            // Unlocks using the map id minus one, so map 3 passes 2.
            _gameDataProxy.AddUnlockBenBenMap(_unitExamProxy.GetCurrentMapId() - 1, true);

            _unitExamProxy.AddClothDate();
        }

        /// <summary>
        /// 展示奖章界面
        /// </summary>
        private void DisplayCertificate()
        {
            // For map id 1 or lower, the award date is stored and the closed notice is sent
            // directly. HandleNotices then runs FinishUnitExam, skipping the award screen.
            if (_unitExamProxy.GetCurrentMapId() <= 1)  //第一关时认为是第一次进boss
            {
                AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME)
                    .SetAwardDate(1, ChineseCharacterUtility.GetCurrentTime());
                SendNotification(AwardEncouragementCmds.AWARD_ENCAOURAGEMENT_CLOSED);
                return;
            }

            // The award index is the map id plus one when this flag is true, otherwise the map id
            // itself; map 4 gives 5 or 4.
            bool _condition= AppCore.Facade.GetProxy<StorageCCoursesDataProxy>(
                    StorageCCoursesDataProxy.NAME)
                .DisplayCertificate;

            SendNotification(AwardEncouragementCmds.SHOW_AWARD_ENCAOURAGEMENT,
                _unitExamProxy.GetCurrentMapId() + (_condition ? 1:0 ));

            SendNotification("audioplaymanagercmds_play_bgm", "unitexam.seg/audio/bgm/bgmcgboss01107.ogg");

            // 启动定时器，到时间后关闭动画(第一次过关)
            if (_unitExamProxy.GetCurrentMapId() <= 1)
            {
                _delayColse = DOVirtual.DelayedCall(9f, () =>
                {
                    SendNotification("awardencouragementcmds_close_award_encouragement");
                }).SetLink(_lastAttackTL);
            }
        }

        //播放获取服装动画
        private void PlayObstainCloth(PlayableDirector director)
        {
            //判断动画是否播放完毕
            if (director == _lastAttackTLPlayableD)
            {
                if (!_unitExamProxy.isHasClothObtained)
                {
                    DisplayCertificate();
                    return;
                }
                _obtainClothingTL.SetActive(true);
                _suitCombinationTLWidget?.StartPlay();
                _lastAttackTL.SetActive(false);
                return;
            }

            
            DisplayCertificate();
        }


        /// <summary>
        /// 回到地图退出游戏解锁下一个地图的boss
        /// </summary>
        private void FinishUnitExam()
        {
            // Sends the current map id with the unlock-and-load notice; reached from the award
            // close notice or the skip cheat.
            SendNotification("appcmd_unlock_map_loading", _unitExamProxy.GetCurrentMapId());
        }

        //进入场景
        private void EnterScene()
        {
            // Announces readiness, reports entry with the flag false plus the bear or turtle
            // label, then starts the intro.
            AppCore.Caster.Send("UnitExam.Ready", null);
            _proxy.SendEnterLevel(_unitExamProxy.GetCurrentMapId(), SharjahEventProxy.LevelType.boss, false);
            _proxy.SendEnterCommonGame(SharjahEventProxy.ModuleType.boss, _unitExamProxy.IsBenBen ? "打熊" : "打龟");
            LoadCallBack().Forget();
        }

        /// <summary>
        /// 五件套全部获取后播放动画
        /// </summary>
        async UniTaskVoid ObtainClothingTimeLine()
        {
            IRes<GameObject> obtainClothingTimeline_res = null;
            obtainClothingTimeline_res = await AppCore.Res.LoadAsync<GameObject>("unitexam.seg/timeline/多宝套装合体timeline variant.prefab", Token);

            if (null != obtainClothingTimeline_res?.Result && !Destroyed)
            {
                _obtainClothingTL = GameObject.Instantiate(obtainClothingTimeline_res.Result);
                _obtainClothingTL.SetActive(false);
                _suitCombinationTLWidget = AddWidget<SuitCombinationTLWidget>(_obtainClothingTL.transform);
            }
        }

        /// <summary>
        /// Each delay uses Token and is followed by a Destroyed check, so removing the block stops
        /// the intro at the next step. Before the fight pose, the IsBenBen path waits 1 + 0.17 +
        /// 0.53 + 0.45 + 0.8 + 0.4 = 3.35 s, and the other path waits 1 + 1.8 + 0.8 + 0.4 = 4.0 s.
        /// </summary>
        async UniTaskVoid LoadCallBack()
        {
            SendNotification("audioplaymanagercmds_play_fade_in_bgm", "unitexam.seg/audio/bgm/bgmcgboss01060.ogg", BgmAudioType.Battle, 0f, 0.5f);
            AppCore.UI.Show(UIs.FrmExamBack, true);
            // The camera starts at the "entrance" pose and moves to "fight" near the end of this
            // sequence.
            _unitExamProxy.MainCam.transform.SetTransformInfo("entrance");

            bool canceled = await UniTask.DelaySeconds(1,false,PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            if (canceled || Destroyed) return;

            SendNotification("examenemypartcmds_enemy_enter");

            if (_unitExamProxy.IsBenBen)
            {
                canceled = await UniTask.DelaySeconds(0.17f, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
                if (canceled || Destroyed) return;
                // Two camera shakes 0.53 s apart, each linked to the camera object so the tween is
                // tied to it.
                _unitExamProxy.MainCam.DOShakePosition(0.3f, 0.5f, 10, 90f, true).SetLink(_unitExamProxy.MainCam.gameObject);
                canceled = await UniTask.DelaySeconds(0.53f, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
                if (canceled || Destroyed) return;
                Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01061.ogg", false);
                _unitExamProxy.MainCam.DOShakePosition(0.3f, 0.5f, 10, 90f, true).SetLink(_unitExamProxy.MainCam.gameObject);
                canceled = await UniTask.DelaySeconds(0.45f, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
                if (canceled || Destroyed) return;
            }
            else
            {
                Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01081.ogg", false);
                canceled = await UniTask.DelaySeconds(1.8f, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
                if (canceled || Destroyed) return;
            }

            canceled = await UniTask.DelaySeconds(0.8f, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            if (canceled || Destroyed) return;

            // The fight pose is applied 0.4 s after the white mask window is shown.
            AppCore.UI.Show(UIs.FrmWhiteMask);
            canceled = await UniTask.DelaySeconds(0.4f, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            if (canceled || Destroyed) return;
            _unitExamProxy.MainCam.transform.SetTransformInfo("fight");
            SendNotification(UnitExamCmds.PREPARING_TO_ANSWER);
            // The clothing-timeline check runs only after the question panel has been shown.
            await ShowQuestPanel();

            if (_unitExamProxy.isHasClothObtained)
            {
                canceled = await UniTask.DelaySeconds(3f, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
                if (canceled || Destroyed) return;
                // Loading starts 3 s after the panel, and only when a clothing reward is flagged;
                // until then _obtainClothingTL and its widget stay unset.
                ObtainClothingTimeLine().Forget();
            }
        }

        /// <summary>
        /// 加载敌人
        /// </summary>
        async UniTask LoadEnemyPart()
        {
            IRes<GameObject> result = await AppCore.Res.LoadAsync<GameObject>("unitexam.seg/prefab/examenemy.prefab", Token);
            if (null != result.Result && !Destroyed)
            {
                GameObject suit = GameObject.Instantiate(result.Result);
                _enemyTrans = suit.transform;
                _enemyTrans.SetTransformInfo("origin");
                // The enemy sub-block is registered before the init notice that carries the new
                // transform is sent.
                RegisterBlock<ExamEnemyPartBlock>();
                SendNotification("examenemypartcmds_init_enemy", suit.transform);
            }
        }

        /// <summary>
        /// 加载玩家
        /// </summary>
        async UniTask LoadSoldierPart()
        {
            IRes<GameObject> result = await AppCore.Res.LoadAsync<GameObject>("unitexam.seg/prefab/examsoldier.prefab", Token);
            if (null != result.Result && !Destroyed)
            {
                GameObject suit = GameObject.Instantiate(result.Result);
                _soldierTrans = suit.transform;
                _soldierTrans.SetTransformInfo("origin");
                // Same order as the enemy: register the soldier sub-block, then send its init
                // notice with the instantiated transform.
                RegisterBlock<ExamSoldierPartBlock>();
                SendNotification("examsoldierpartcmds_init_soldier", suit.transform);
            }
        }

        async UniTask ShowQuestPanel()
        {
            // Waits for the panel window to finish showing before asking it to display the
            // answers.
            await AppCore.UI.ShowAsync(UIs.WndUnitExamPanel);
            AppCore.Facade.SendNotification(UnitExamCmds.SHOW_ANSWER_PANEL);
        }


        protected override void OnRemoved()
        {
            // Cancels a pending auto-close timer, drops the cheat group in debug builds, and
            // unsubscribes from the director only if the timeline was loaded.
            _delayColse?.Kill();
            if (XPI.Sys.Info.IsDebugBuild)
            {
                XPI.Cheat.RemoveGroup(_iCheatGroup);
            }

            if (_lastAttackTLPlayableD != null)
            {
                _lastAttackTLPlayableD.stopped -= PlayObstainCloth;
            }
        }

        protected override void OnRegistered()
        {
            _sceneView = this.ViewComponent as UnitExamSceneView;
            // Cheat buttons are added in debug or editor builds. The boss choice writes a saved
            // bool, the health buttons set the enemy heart count to 6 or 3, and skip saves
            // progress then unlocks the next map. Buttons that touch _unitExamProxy depend on
            // InitScene having set it.
            if (XPI.Sys.Info.IsDebugBuild || XPI.Sys.Info.IsEditor)
            {
                _iCheatGroup = XPI.Cheat.GetGroup("设置boss", true);
                Entry[] entries = new Entry[] { Entry.Button("设置呆呆", () =>
                        {
                            AppCore.DataSave.BoolValue["boss是笨笨"] = false;
                        }),
                        Entry.Button("设置笨笨", () =>
                        {
                            AppCore.DataSave.BoolValue["boss是笨笨"] = true;
                        }),
                        Entry.Button("设置boss中级攻击血量",()=>{
                            _unitExamProxy.enemyHeartNum = 6;
                        }),
                        Entry.Button("设置boss高级攻击血量",()=>{
                            _unitExamProxy.enemyHeartNum = 3;
                        }),
                        Entry.Button("跳过单元考环节",()=>{
                            SaveDate();
                            FinishUnitExam();
                        }),
                        Entry.Button("有衣服奖励",()=>{
                            _unitExamProxy.isHasClothObtained = true;
                        }),
                        Entry.Button("没有衣服奖励",()=>{
                            _unitExamProxy.isHasClothObtained = false;
                        }),
                        Entry.Button("连对6题触发",()=>
                        {
                            _unitExamProxy.combomsTest = true;
                        }),
                        Entry.Button("连对6题设置还原",()=>
                        {
                            _unitExamProxy.combomsTest = false;
                        })
                };

                _iCheatGroup.AddCheats(entries);
            }
        }
    }
}
