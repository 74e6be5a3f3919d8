/*
 * Runs a final boss fight scene as a PureMVC block that reacts to notices. The init notice fetches
 * the data proxy, plays the battle music and loads the scene, enemy, soldier, weapon and
 * last-attack timeline prefabs plus all audio clips at the same time. When every load has
 * finished, it plays a timed intro coroutine of camera moves, voices and effects, then waits for
 * the model change before showing the battle UI and starting drag guidance. The final-attack
 * notice hides the fighters, plays the timeline and unlocks the map. Shared fields such as
 * `_dataProxy`, the prefab transforms and the guidance tweens are filled during init, so most
 * handlers only work after the init notice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using App.Main;
using Hotfix.ChineseCharacter.Main;
using R = Hotfix.ChineseCharacter.R;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.FinalFight
{
    public class FinalFightGameManagerBlock : BlockMediator
    {
        #region 常量

        /// <summary>
        /// Passed to the base constructor as this block's registration name.
        /// </summary>
        public const string NAME = "FinalFightGameManagerBlock";

        #endregion

        #region 字段

        /// <summary>
        /// Cast from the view component in OnRegistered; it supplies the main camera at init and is
        /// the link target of both guidance loops.
        /// </summary>
        private FinalFightSceneView _sceneView;

        /// <summary>
        /// Null until the soldier prefab has been instantiated; EnemyDie and the intro read it.
        /// </summary>
        private Transform _soldierTrans;
        
        private Transform _enemyTrans;
        
        /// <summary>
        /// Handle of the relive coroutine started by SpriteReliveBegin.
        /// </summary>
        private CoroutineID _spriteReliveCor;
        
        /// <summary>
        /// Looked up once, when this block is constructed, and used for every enter, finish and
        /// exit event.
        /// </summary>
        private SharjahEventProxy _proxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
        
        private FinalFightDataProxy _dataProxy;
        
        private StorageCommonDataProxy _commonDataProxy;

        /// <summary>
        /// Instantiated inactive; LastAttack turns on chosen children by index and then the root.
        /// </summary>
        private GameObject _lastAttackTL;
        
        /// <summary>
        /// Set at the end of the intro and polled by WaitCor; the battle UI appears only after it
        /// turns true.
        /// </summary>
        private bool _isChangeModelPlayFinish;

        /// <summary>
        /// Kept so OnRemoved can stop the model-change wait if the block goes away early.
        /// </summary>
        private CoroutineID _changeModelCoroutineID;
        
        #endregion

        #region 引导
        
        /// <summary>
        /// Null means no move-guidance loop is running; Guidance creates a loop only when it is
        /// null, and PauseGuidance kills it and sets it back to null.
        /// </summary>
        private Tween _guidanceT ;
        
        private Tween _weaponGuidanceT ;

        /// <summary>
        /// False until the first GuidanceOnce of a loop draws the drag hint; after that, later
        /// ticks play only the voice until PauseGuidance resets it.
        /// </summary>
        private bool _isGuidance;

        /// <summary>
        /// Same rule as `_isGuidance`, for the weapon loop; StopWeaponGuidance resets it.
        /// </summary>
        private bool _isWeaponGuidance;
        #endregion
        
        #region 构造方法

        public FinalFightGameManagerBlock() : base(NAME)
        {
        }

        #endregion

        #region override...

        /// <summary>
        /// Registers no proxies of its own; the data proxy is fetched in InitScene and the storage
        /// proxy in LastAttack.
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
                FinalFightCmds.FINAL_FIGHT_INIT_GAME_SCENE,
                FinalFightCmds.FINAL_FIGHT_FINAL_ATTACK,
                FinalFightCmds.FINAL_FIGHT_SOLDIER_RELIVE_BEGIN,
                FinalFightCmds.FINAL_FIGHT_GUIDANCE,
                FinalFightCmds.FINAL_FIGHT_STOP_GUIDANCE,
                FinalFightCmds.FINAL_FIGHT_BEGIN_WEAPON_GUIDANCE,
                FinalFightCmds.OUT_AREA,
                FinalFightCmds.MOVE_CAMERA,
                FinalFightCmds.FINAL_FIGHT_WEAPON_GUIDANCE,
                FinalFightCmds.FINAL_FIGHT_STOP_WEAPON_GUIDANCE,
                SegmentCmds.SET_BACKGROUND_CAMERA_ACTIVE,
                AppCmd.BACK,
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case FinalFightCmds.FINAL_FIGHT_INIT_GAME_SCENE:
                    InitScene();
                    break;
                case FinalFightCmds.FINAL_FIGHT_FINAL_ATTACK:
                    EnemyDie();
                    break;
                case SegmentCmds.SET_BACKGROUND_CAMERA_ACTIVE:
                    SetCameraActive();
                    break;
                case FinalFightCmds.FINAL_FIGHT_SOLDIER_RELIVE_BEGIN:
                    SpriteReliveBegin();
                    break;
                case FinalFightCmds.MOVE_CAMERA:
                    // Expects args[0] to be the near flag and args[1] the near type; the far
                    // target is always the non-video position and the move always takes one
                    // second.
                    MoveCamera((bool)args[0],false,1.0f,(int)args[1]);
                    break;
                case FinalFightCmds.FINAL_FIGHT_WEAPON_GUIDANCE:
                    GuidanceWeapon();
                    break;
                case FinalFightCmds.FINAL_FIGHT_STOP_WEAPON_GUIDANCE:
                    StopWeaponGuidance();
                    break;
                case FinalFightCmds.FINAL_FIGHT_GUIDANCE:
                    Guidance();
                    break;
                case FinalFightCmds.FINAL_FIGHT_STOP_GUIDANCE:
                    PauseGuidance();
                    break;
                case FinalFightCmds.OUT_AREA:
                    FirstOutBeHitArea();
                    break;
                // Leaving opens the map and sends the finish event with the 退出 result, unlike the
                // 完成 result sent after the last attack; `_dataProxy` must already be set by init.
                case AppCmd.BACK:
                    SendNotification(AppCmd.OPEN_MAP);
                    //离开的埋点
                    _proxy.SendFinishCommonGame(SharjahEventProxy.ModuleType.boss,_dataProxy.isBenBen ? "打熊":"打龟",SharjahEventProxy.FinishInfo.退出);
                    break;
            }
        }

        #endregion

        #region 流程

        //如果解锁了多宝变身的intro 则让多宝变身 由于流程原因所以写的挺乱
        private IEnumerator WaitCor()
        {
            // Polls every 0.1 s. The flag is set just after LoadCallBack starts this coroutine, so
            // the wait is at most one short poll once it runs.
            while (!_isChangeModelPlayFinish)
            {
                yield return Coro.Wait(0.1f);
            }

            // Turns the main camera back on, since LoadCallBack switched it off before the model
            // change.
            SetCameraActive();
            AfterSoldierShow();
        }

        //精灵复活流程
        private void SpriteReliveBegin()
        {
            // Runs the coroutine owned by this block and keeps its handle.
            _spriteReliveCor = ChineseCharacterUtility.StartCor(this, SpriteReliveCor());
        }
        
        private IEnumerator SpriteReliveCor()
        {
            // Timed sequence of about 2 s in total (1.0 + 0.5 + 0.5): show player info, fly the
            // flower to the soldier, then hide the info again.
            yield return Coro.Wait(1.0f);
            
            SendNotification(PlayerInfoCmd.SHOW_PLAYER_INFO);
            
            yield return Coro.Wait(0.5f);
            
            // Target point is 0.3 left of and 1 above the soldier's position.
            SendNotification(PlayerInfoCmd.MOVE_FLOWER, _dataProxy.MainCam, _soldierTrans.position + new Vector3(-0.3f, 1f, 0f));
            
            yield return Coro.Wait(0.5f);

            SendNotification(PlayerInfoCmd.HIDE_PLAYER_INFO);
        }
        //敌人灰飞烟灭
        private void EnemyDie()
        {
            // If the soldier prefab never loaded, the final attack notice does nothing.
            if (null == _soldierTrans)
            {
                return;
            }

            AppCore.UI.Hide(UIs.WndFinalFightEnemy);
            
            AppCore.UI.Hide(UIs.WndFinalFightSoldier);
            
            _soldierTrans.gameObject.SetActive(false);
            
            // Kills the move-guidance loop and hides the guide so no hint fires during the
            // finishing sequence.
            PauseGuidance();
            
            ChineseCharacterUtility.StartCor(LastAttack());
        }
        //最终攻击流程
        private IEnumerator LastAttack()
        {
            //最后要隐藏返回按钮 不然会覆盖掉time线
            SendNotification(AppCmd.HIDE_BACK_BUTTON, false);
            //最后攻击的埋点
            ExitSendMessage();
            SendNotification(FinalFightCmds.FINAL_FIGHT_LAST_ATTACK);
            //关闭主摄像机实现滤镜叠加
            _dataProxy.MainCam.gameObject.SetActive(false);
            //隐藏标题
            AppCore.UI.Hide(UIs.FrmBack);
            Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01024.ogg", false);
            //激活时间线和胸口的飞镖
            if (!_dataProxy.isBenBen)
            {
                // Which children start is chosen by isBenBen: children 2 and 6 when it is false, 1
                // and 5 when it is true, so the prefab's child order must match these indices.
                _lastAttackTL.transform.GetChild(2).gameObject.SetActive(true);
                _lastAttackTL.transform.GetChild(6).gameObject.SetActive(true);
            }
            else
            {
                _lastAttackTL.transform.GetChild(1).gameObject.SetActive(true);
                _lastAttackTL.transform.GetChild(5).gameObject.SetActive(true);
            }
            // The root is turned on after the chosen children, so only those children become
            // active along with it.
            _lastAttackTL.SetActive(true);
            // The voice lines are spaced 2 s and 3.6 s apart, and the map unlock comes 10 s after
            // the timeline starts (2 + 3.6 + 4.4).
            yield return Coro.Wait(2f);
            Audio.Voice.Play("finalfight.seg/audio/voice/vboss01011.ogg", false);
            yield return Coro.Wait(3.6f);
            Audio.Voice.Play(!_dataProxy.isBenBen ? "finalfight.seg/audio/voice/vboss01014.ogg":"finalfight.seg/audio/voice/vboss01005.ogg", false);
            yield return Coro.Wait(4.4f);
            
            // Fetched the first time the last attack runs and reused after that.
            if (_commonDataProxy == null)
            {
                _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            }
            //不会关闭界面 需要手动解锁
            if (_commonDataProxy.IsSkipCourse(_commonDataProxy.CurrentLessonId))
            {
                _commonDataProxy.ChangeLessonId(_commonDataProxy.CurrentLessonId + 1);
                _commonDataProxy.Save();
            }
            SendNotification(AppCmd.UNLOCK_MAP_LOADING,_dataProxy.GetCurrentMapIndex());
        }

        #endregion

        #region 事件回调

        protected override void OnRegistered()
        {
            // The view must be a FinalFightSceneView; otherwise `as` yields null and InitScene
            // fails when it reads MainCam.
            _sceneView = ViewComponent as FinalFightSceneView;
        }
        
        protected override void OnRemoved()
        {
            // The handle is only set late in the intro, so it is null if the block is removed
            // earlier.
            if (_changeModelCoroutineID != null)
            {
                ChineseCharacterUtility.RemoveCor(_changeModelCoroutineID);
            }
        }

        #endregion

        #region 镜头移动

        private void MoveCamera(bool isNear,bool isShowVideo,float moveTime,int nearType = RoleType.不变)
        {
            // Returns without moving if init has not run yet or no camera has been set.
            if (_dataProxy == null || null == _dataProxy.MainCam)
            {
                return;
            }
            
            // Stays at zero if an unlisted near type is passed, so the camera would move to the
            // world origin.
            var endValue = Vector3.zero;

            if (isNear)
            {
                switch (nearType)
                {
                    //多宝变身前
                    case RoleType.多宝:
                        // Each near case subtracts an offset from the enemy's position; for
                        // example, with 不变 and the enemy at (0,0,5), the target is (0,0,5) −
                        // (0,−3.25,6) = (0,3.25,−1), which is 3.25 above the enemy and 6 nearer on
                        // −z.
                        endValue = _dataProxy.Enemy.position -
                                   new Vector3(0.0f, -4.4f, 7.0f);
                        break;
                    //多宝变身能量波
                    case RoleType.多宝2:
                        endValue = _dataProxy.Enemy.position -
                                   new Vector3(0.0f, -3.66f, 7.643f);
                        break;
                    //正常距离
                    case RoleType.不变:
                        endValue = _dataProxy.Enemy.position - new Vector3(0.0f, -3.25f, 6.0f);
                        break;
                }
            }
            else
            {
                // Far targets are fixed world positions; the video variant sits slightly lower and
                // nearer than the default.
                endValue = isShowVideo ? new Vector3(-0.03f, 4.6f, -11.6f) : new Vector3(-0.03f, 4.64f, -11.86f);
            }
            
            // The move is linear, and SetLink ties the tween to the camera object so it dies with
            // it; a moveTime of 0 makes the camera jump straight to the target.
            _dataProxy.MainCam.transform.DOMove(endValue, moveTime).SetEase(Ease.Linear).SetLink(_dataProxy.MainCam.gameObject);
        }

        #endregion

        #region InitScene

        private async void InitScene()
        {
            AppCore.UI.Show(UIs.WndGuide);
            // Every later handler that reads `_dataProxy` depends on this assignment, so the init
            // notice must come before them.
            _dataProxy = AppCore.Facade.GetProxy<FinalFightDataProxy>(FinalFightDataProxy.NAME);
            _dataProxy.SetMainCam(_sceneView.MainCam);
            EnterSendMessage();
            if (!_dataProxy.isBenBen)
            {
                SendNotification(AudioPlayManagerCmds.PLAY_BGM, "finalfight.seg/audio/bgm/bgmcgboss01026.ogg" , BgmAudioType.Battle);
            }
            else
            {
                SendNotification(AudioPlayManagerCmds.PLAY_BGM, "finalfight.seg/audio/bgm/bgmcgboss01025.ogg" , BgmAudioType.Battle);
            }

            // The six loads run at the same time; the loaders that instantiate check Destroyed, so
            // a block removed during loading creates no objects.
            var taskList = new List<UniTask>
            {
                LoadLastAttackTimeLine(),
                LoadScenePart(),
                LoadEnemyPart(),
                LoadSoldierPart(),
                LoadWeaponPart(),
                LoadAllAudioClip(),
            };
            
            //所有的代码都不应该报错 否则loading要卡死
                await UniTask.WhenAll(taskList).SuppressCancellationThrow();

            // Starts the intro only after every load has finished or been cancelled, so the prefab
            // transforms it reads are normally set by then.
            ChineseCharacterUtility.StartCor(LoadCallBack());
        }

        /// <summary>
        /// Scripted intro driven by fixed waits: enemy entrance, a near camera, then a far camera,
        /// player info and the flower, then the skip screen and the soldier's model change.
        /// </summary>
        private IEnumerator LoadCallBack()
        {
            //曲线时间要单独维护 不维护补间
            AppCore.Caster.Send(FinalFightScene.READY);
            AppCore.UI.Show(UIs.FrmBack,true);
            Audio.Voice.Play(!_dataProxy.isBenBen ? "finalfight.seg/audio/voice/vboss01012.ogg":"finalfight.seg/audio/voice/vboss01001.ogg", false);
            yield return Coro.Wait(0.5f);
            SendNotification(EnemyPartCmds.ENEMY_INIT_SHOW);
            
            if (_dataProxy.isBenBen)
            {
                EffectManager.ShowHolders("熊旋转出场效果",_enemyTrans.gameObject);
            }
            else
            {
                EffectManager.ShowHolders("龟旋转出场效果",_enemyTrans.gameObject);
            }
            //敌人出现音效
            Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01001.ogg", false);
            // Moves near with the 多宝2 offset over 0.5 s during the enemy's spin-in.
            MoveCamera(true,false,0.5f,RoleType.多宝2);
            //熊旋转完成后需要吼一声然后增加视野
            if (_dataProxy.isBenBen)
            {
                SendNotification(EnemyPartCmds.ENEMY_SHOW_SCREAM);
                yield return Coro.Wait(0.5f);
                //熊吼特效
                var uiEffect = AppCore.Res.Load<GameObject>(_dataProxy.BearHowlSpecialEffectStr, ReleasePolicy.Instance);
                var uiEffectResource = UnityEngine.Object.Instantiate(uiEffect.Result, AppCore.UI.UIRoot.transform);
                // The howl effect is instantiated inactive under the UI root, so its scale is set
                // before it first shows.
                uiEffectResource.SetActive(false);
                if (ChineseCharacterUtility.GetAspectInfo().Contains("1:1"))
                {
                    // Screens whose aspect description contains "1:1" get a stretched effect
                    // scale.
                    uiEffectResource.transform.localScale = new Vector3(1.6f, 3.9f, 2.0f);
                }
                uiEffectResource.SetActive(true);
                
                yield return Coro.Wait(1.8f);

                Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01049_1.ogg", false);
                
                // Shakes for 0.3 s with strength 0.5, vibrato 10, randomness 90 and snapping on.
                _dataProxy.MainCam.DOShakePosition(0.3f, 0.5f, 10, 90, true).SetLink(_dataProxy.MainCam.gameObject);
                
                yield return Coro.Wait(1.4f);

                uiEffectResource.SetActive(false);
                SendNotification(EnemyPartCmds.PLAY_IDLE);
            }
            else
            {
                yield return Coro.Wait(3.7f);
            }

            MoveCamera(false, true,0.7f,RoleType.不变);
            
            // The 0.7 s wait matches the 0.7 s camera move, so the player info appears once the
            // camera is back.
            yield return Coro.Wait(0.7f);
            AppCore.UI.Show(UIs.WndPlayerInfo);
            SendNotification(PlayerInfoCmd.SHOW_PLAYER_INFO);
            //显示复活按钮
            SendNotification(SoldierPartCmds.SOLDIER_WAIT_WEAPON);
            yield return Coro.Wait(0.5f);
            Audio.Voice.Play("finalfight.seg/audio/voice/vboss01010.ogg", false);
            
            yield return Coro.Wait(1.2f);
            
            EffectManager.ShowHolders("多宝变身前效果1",_soldierTrans.gameObject);
            
            yield return Coro.Wait(0.3f);
            
            SendNotification(PlayerInfoCmd.MOVE_FLOWER, _dataProxy.MainCam, _soldierTrans.position + new Vector3(-0.3f, 1f, 0f));
            yield return Coro.Wait(0.5f);
            SendNotification(PlayerInfoCmd.HIDE_PLAYER_INFO);
            Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01004.ogg", false);
            yield return Coro.Wait(3.0f);
            AppCore.UI.Show(UIs.FrmSkip);
            AppCore.Facade.SendNotification(AppCmd.SET_SKIP_DEFAULT_CURSOR_ITEM);
            // The main camera stays off through the model change; WaitCor turns it back on.
            _dataProxy.MainCam.gameObject.SetActive(false);
            SendNotification(AudioPlayManagerCmds.PAUSE_BGM);
            _changeModelCoroutineID = ChineseCharacterUtility.StartCor(WaitCor());
            EffectManager.HideHolders("多宝变身前效果1",_soldierTrans.gameObject);
            SendNotification(SoldierPartCmds.SOLDIER_CHANGE_MODEL);
            // Snaps the camera to the far default position with a zero-length move, so it is in
            // place when re-enabled.
            MoveCamera(false, false,0f,RoleType.不变);
            // Set last, after WaitCor has started, so WaitCor can move on to the battle UI.
            _isChangeModelPlayFinish = true;
        }

        #endregion

        #region 开始游戏

        /// <summary>
        /// Reached both from the background-camera notice and from WaitCor.
        /// </summary>
        private void SetCameraActive()
        {
            _dataProxy.MainCam.gameObject.SetActive(true);
        }

        private void AfterSoldierShow()
        {
            AppCore.UI.Close(UIs.FrmSkip);
            // Resumes the music paused at the start of the model change.
            SendNotification(AudioPlayManagerCmds.UNPAUSE_BGM);
            AppCore.UI.Show(UIs.WndFinalFightEnemy);
            SendNotification(FinalFightCmds.FINAL_FIGHT_INIT_ENEMY_UI, _enemyTrans);

            AppCore.UI.Show(UIs.WndFinalFightSoldier);
            SendNotification(FinalFightCmds.FINAL_FIGHT_INIT_SOLDIER_UI, _soldierTrans);
            SendNotification(SoldierPartCmds.ROTATE);
            //第一次引导开始 关闭引导重启引导 自然走后续流程
            SendNotification(FinalFightCmds.FIRST_GUIDE_ENEMY_MOVE);
            // The first move guidance starts 0.8 s after the battle UI appears.
            ChineseCharacterUtility.Invoke(Guidance,0.8f);
        }
        
        #endregion

        #region Res

        private async UniTask LoadScenePart()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("finalfight.seg/prefab/scenebackgroundpart.prefab", Token, ReleasePolicy.Instance);
            //如果存在就实例化
            if (null != res.Result && !Destroyed)
            {
                var go = GameObject.Instantiate(res.Result);
                RegisterBlock<SceneBackGroundPartBlock>();
                SendNotification(SceneBackGroundPartCmds.INIT_SCENE_BACK_GROUND, go.transform);
            }
        }

        private async UniTask LoadEnemyPart()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("finalfight.seg/prefab/enemy.prefab", Token, ReleasePolicy.Instance);
            //如果存在就实例化
            if (null != res.Result && !Destroyed)
            {
                var go = UnityEngine.Object.Instantiate(res.Result);
                // Kept for the entrance effect and the enemy UI init.
                _enemyTrans = go.transform;
                RegisterBlock<EnemyPartBlock>();
                SendNotification(EnemyPartCmds.INIT_ENEMY, go.transform);
            }
        }

        private async UniTask LoadSoldierPart()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("finalfight.seg/prefab/soldier.prefab", Token, ReleasePolicy.Instance);
            //如果存在就实例化
            if (null != res.Result && !Destroyed)
            {
                var so = UnityEngine.Object.Instantiate(res.Result);
                _soldierTrans = so.transform;
                RegisterBlock<SoldierPartBlock>();
                SendNotification(SoldierPartCmds.INIT_SOLDIER, so.transform);
            }
        }
        
        private async UniTask LoadLastAttackTimeLine()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("finalfight.seg/prefab/lastattacktimeline.prefab", Token, ReleasePolicy.Instance);
            //如果存在就实例化
            if (null != res.Result && !Destroyed)
            {
                _lastAttackTL = UnityEngine.Object.Instantiate(res.Result);
                // Kept inactive so the timeline does not play until LastAttack.
                _lastAttackTL.SetActive(false);
            }
        }
        
        private async UniTask LoadWeaponPart()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("finalfight.seg/prefab/weaponpool.prefab", Token, ReleasePolicy.Instance);
            //如果存在就实例化
            if (null != res.Result && !Destroyed)
            {
                var weaponPartResource = UnityEngine.Object.Instantiate(res.Result);
                RegisterBlock<WeaponPartBlock>();
                SendNotification(WeaponPartCmds.INIT_WEAPON_PART, weaponPartResource.transform);
            }
        }
        
        //加载所有音频资源
        private async UniTask LoadAllAudioClip()
        {
            // The bgm, sound and voice clip lists are loaded in batches of up to three, and each
            // batch is awaited before the next starts; for example, 7 clips load as batches of 3,
            // 3 and 1, and an empty list loads nothing.
            var allAudioResource = new List<string>();
            allAudioResource.AddRange(R.Main.FinalFight.finalfight_seg.audio.bgm.all);
            allAudioResource.AddRange(R.Main.FinalFight.finalfight_seg.audio.sound.all);
            allAudioResource.AddRange(R.Main.FinalFight.finalfight_seg.audio.voice.all);
            var batchLoad = new List<UniTask<IRes<AudioClip>>>();
            for (int i = 0; i < allAudioResource.Count;)
            {
                batchLoad.Clear();
                
                for (int j = 0; j < 3; ++j)
                {
                    batchLoad.Add(AppCore.Res.LoadAsync<AudioClip>(allAudioResource[i], Token, ReleasePolicy.Instance).AsUniTask());
                    ++i;
                    // Leaves the batch early once the last clip is queued, so the index never
                    // passes the end of the list.
                    if (i >= allAudioResource.Count)
                    {
                        break;
                    }
                }

                await UniTask.WhenAll(batchLoad).SuppressCancellationThrow();
            }
            
        }
        #endregion

        #region 在打埋点

        //进入场景埋点
        private void EnterSendMessage()
        {
            // Sends the enter-level event with the current map index and the boss level type, then
            // the game enter event whose label depends on isBenBen.
            _proxy.SendEnterLevel(_dataProxy.GetCurrentMapIndex(), SharjahEventProxy.LevelType.boss,false);
            _proxy.SendEnterCommonGame(SharjahEventProxy.ModuleType.boss,_dataProxy.isBenBen ? "打熊":"打龟");
            SendNotification(AppCmd.SEND_ACTIVE_SCENE, ActiveSceneType.boss);
        }
        //离开场景埋点
        private void ExitSendMessage()
        {
            // Called from LastAttack; it reports both the level and the game as 完成.
            _proxy.SendFinishLevel(_dataProxy.GetCurrentMapIndex(), SharjahEventProxy.LevelType.boss,SharjahEventProxy.FinishInfo.完成);
            _proxy.SendFinishCommonGame(SharjahEventProxy.ModuleType.boss,_dataProxy.isBenBen ? "打熊":"打龟",SharjahEventProxy.FinishInfo.完成);
        }

        #endregion
        
        #region 引导
        //第一次重新开始引导|再次进行引导
        private void Guidance()
        {
            // No loop starts while dragging is disabled.
            if (!_dataProxy.isCanDrag)
            {
                return;
            }
            if (_dataProxy.isFirstGuide)
            {
                if (null == _guidanceT)
                {
                    // On the first guide, the callback comes before the interval, so a hint shows
                    // at once and then every 8.5 s; in the else branch, the first hint comes only
                    // after 8.5 s. Both loops run forever until killed and are linked to the scene
                    // camera.
                    _guidanceT = DOTween.Sequence().AppendCallback(GuidanceOnce).AppendInterval(8.5f)
                        .SetLoops(-1).SetLink(_sceneView.MainCam.gameObject);
                }
            }
            else
            {
                if (null == _guidanceT)
                {
                    _guidanceT = DOTween.Sequence().AppendInterval(8.5f).AppendCallback(GuidanceOnce).SetLoops(-1)
                        .SetLink(_sceneView.MainCam.gameObject);
                }
            }
        }

        private void PauseGuidance()
        {
            _isGuidance = false;
            // Kill(false) stops without completing the sequence, so no extra hint callback fires.
            _guidanceT?.Kill(false);
            _guidanceT = null;
            SendNotification(AppCmd.HIDE_GUIDE);
        }

        //手动调用 每次引导就插入一次引导,固定间隔调用
        private void GuidanceOnce()
        {
            //显示:看不到但是还在引导中
            if (!_isGuidance)
            {
                // Maps a point 0.5 above the soldier from world to screen through the main camera,
                // then back to world through the UI camera, giving a position in UI space.
                var beginPos = AppCore.UI.UICamera.ScreenToWorldPoint(_dataProxy.MainCam.WorldToScreenPoint(_dataProxy.Soldier.position + new Vector3(0.0f,0.5f,0.0f)));
                //默认引导的方向不在蛋蛋可见极限范围内 所以只能第一个插入
                Vector3 endPos = Vector3.zero;
                if (_dataProxy.isFirstGuide)
                {
                    // First guide: the drag ends at world x 1.5, height 0.5, at the soldier's
                    // depth.
                    endPos = AppCore.UI.UICamera.ScreenToWorldPoint(_dataProxy.MainCam.WorldToScreenPoint(new Vector3(1.5f,0.5f,_dataProxy.Soldier.position.z)));
                }
                else
                {
                    // Later guides point one unit toward the centre: a soldier at x = 2 drags to x
                    // = 1, and one at x = −0.5 drags to x = 0.5; at exactly 0, it drags to +1.
                    endPos = AppCore.UI.UICamera.ScreenToWorldPoint(_dataProxy.MainCam.WorldToScreenPoint(_dataProxy.Soldier.position + new Vector3((_dataProxy.Soldier.position.x > 0f ? -1 : 1),0.5f,0.0f)));
                }
                
                SendNotification(AppCmd.SHOW_DRAG_GUIDE_IMMEDIATELY,beginPos,endPos,1f,false);
            }

            // The voice plays on every loop tick, but the drag hint is drawn only on the first
            // tick because the flag is set just after.
            Audio.Voice.Play( _dataProxy.isBenBen ? "finalfight.seg/audio/voice/vboss01019.ogg":"finalfight.seg/audio/voice/vboss01020.ogg",false);
            _isGuidance = true;
        }

        //手动调用 拆弹器引导
        private void GuidanceWeaponOnce(){
            //显示:看不到但是还在引导中
            if (!_isWeaponGuidance){
                // Uses the scene view's camera, the same camera that InitScene gave to the data
                // proxy.
                var beginPos = AppCore.UI.UICamera.ScreenToWorldPoint(_sceneView.MainCam.WorldToScreenPoint(_dataProxy.Soldier.position + new Vector3(0.0f,0.5f,0.0f)));
                //默认引导的方向不在蛋蛋可见极限范围内 所以只能第一个插入
                var endPos = AppCore.UI.UICamera.ScreenToWorldPoint(_sceneView.MainCam.WorldToScreenPoint(new Vector3(_dataProxy.Soldier.position.x < 0f ? _dataProxy.targetX.y : _dataProxy.targetX.x,0.5f,_dataProxy.Soldier.position.z)));
                SendNotification(AppCmd.SHOW_DRAG_GUIDE_IMMEDIATELY,beginPos,endPos,1f,false);
               
            }
            
            Audio.Voice.Play( !_dataProxy.isBenBen ? "finalfight.seg/audio/voice/vboss01022.ogg":"finalfight.seg/audio/voice/vboss01021.ogg",false);
            _isWeaponGuidance = true;
        }

        //拆弹器引导
        private void GuidanceWeapon(){
            if (null == _weaponGuidanceT){
                // The callback comes first, so the weapon hint shows at once and then every 8 s
                // until stopped.
                _weaponGuidanceT = DOTween.Sequence().AppendCallback(GuidanceWeaponOnce).AppendInterval(8f)
                    .SetLoops(-1).SetLink(_sceneView.MainCam.gameObject);
            }
        }

        private void StopWeaponGuidance()
        {
            // Resetting the flag lets the next weapon loop draw its drag hint again.
            _isWeaponGuidance = false;
            _weaponGuidanceT?.Kill(false);
            _weaponGuidanceT = null;
            SendNotification(AppCmd.HIDE_GUIDE);
        }
        
        
        #endregion

        private void FirstOutBeHitArea()
        {
            // Clearing this flag marks the first monster attack as over before the weapon and
            // enemy are told to resume.
            _dataProxy.isFirstMonsterAttack = false;
            //移动
            SendNotification(WeaponPartCmds.CONTINUE_WEAPON_MOVE);
            //让怪兽重新移动
            SendNotification(EnemyPartCmds.ENEMY_SET_IS_GUIDE, false);
            //断掉引导
            StopWeaponGuidance();
            //移除按钮
            SendNotification(FinalFightCmds.FINAL_FIGHT_END_WEAPON_GUIDANCE);
            //出界后背景需要主动关闭，不由alpha控制
            AppCore.Facade.SendNotification(SceneBackGroundPartCmds.HIDE_POS_EFFECT_WITHOUT_TIME_LIMIT);
            //结束界面的时候必须是true，不然清理缓存会异常
            AppCore.Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME).IsGuideFinalFight = true;
        }
    }
}
