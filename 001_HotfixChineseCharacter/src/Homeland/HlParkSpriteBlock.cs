/*
 * Runs the park scene's sprites. It receives named notifications and keeps the list of live sprite
 * widgets that most handlers search by transform name or sprite id. FirstInitSprite picks up to
 * five owned sprites, and NormalStart spawns them one after another, then starts their movement,
 * the auto-move coroutine and the mission cycle. SetMisstionState draws missions and is scheduled
 * again through scene timeouts after a failed draw, a completed mission or a dismissed think-pop.
 * A remaining-count budget limits those draws. _sceneSprites, the proxy's follow and mission
 * records, and _isInPauseState are shared by every path, and the pause flag blocks both automatic
 * and forced moves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using static XPI.Res;
using Coro = ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Mediator bound to a HomelandParkSceneView. It registers no proxies or commands of its own
    /// and depends on the HlParkProxy fetched in OnRegistered.
    /// </summary>
    public class HlParkSpriteBlock : BlockMediator
    {
        /// <summary>
        /// Same string that the constructor passes to the base class.
        /// </summary>
        public const string NAME = "HlParkSpriteBlock";

        private HomelandParkSceneView   _view;
        /// <summary>
        /// Empty means normal tool missions. When NormalInitMission fills it, the next successful
        /// draw becomes a save-sprite mission, and SetMisstionState then empties it again, so only
        /// one such mission is drawn.
        /// </summary>
        private string                  _saveSpriteId = "";
        private List<HlParkSpriteWidget>_sceneSprites;
        private HlParkProxy             _parkProxy;
        private HlLoadMaskWidget        _loadMaskWidget;
        /// <summary>
        /// Set and cleared by the pause and continue notices. While true, ChooseSpriteToMove and
        /// ForceMoveSpriteToTargetPoint return without moving anything.
        /// </summary>
        private bool                    _isInPauseState;
        /// <summary>
        /// Target of the previous forced move. A new request for exactly the same point is ignored.
        /// The starting value (100,100,100) only has to differ from the first real tap.
        /// </summary>
        private Vector3 _lastPos = Vector3.one * 100f;
        /// <summary>
        /// Scratch data for ForceMoveSpriteToTargetPoint, rebuilt on every call: the indices of
        /// sprites eligible to move.
        /// </summary>
        private List<int>_canMoveIndex = new List<int>();
        /// <summary>
        /// Smallest distance found so far. It restarts at 100, so a sprite farther than 100 units
        /// from the target never becomes the nearest one.
        /// </summary>
        private float   _distance      = 100f;
        private float   _tempDis       = 100f;
        /// <summary>
        /// Index of the nearest eligible sprite. If no eligible sprite is nearer than 100 units it
        /// stays 0, and then sprite 0 is flagged only if it is itself eligible.
        /// </summary>
        private int     _rightIndex;
        /// <summary>
        /// Handle kept so that SetSpriteAutoMoveToTarget can remove the running loop before adding
        /// a new one.
        /// </summary>
        private CoroutineID                 _spriteAutoMoveCor;
        
        /// <summary>
        /// Written by CompleteMission. Until another mission completes, SetMisstionState skips
        /// every candidate with this tool name, so a just-finished tool is not drawn again straight
        /// away.
        /// </summary>
        private string      _lastFinishMissionToolName;//上次结束任务的道具id
        private int _maxSceneCount = 2;//场景中最多被抽选到的道具类型个数
        
        /// <summary>
        /// Remaining draws. InitMissionData sets it from the sprite count, and each successful
        /// SetMisstionState call decrements it. At zero, no more missions are scheduled.
        /// </summary>
        private int         _missionCount;//剩余任务次数
        /// <summary>
        /// Cursor into the proxy's stackToolMissionBuilding. When it passes the end, the stack is
        /// reset and the cursor wraps to 0.
        /// </summary>
        private int         _missionIndex;//选择任务到的索引
        /// <summary>
        /// Seconds between the end of one mission and the next draw; 30 or 25, depending on how
        /// many sprites are in the scene.
        /// </summary>
        private int         _missionInterval;//选择任务的间隔时间
        private int         _failInterval = 15;//选择任务失败的间隔时间
        
        /// <summary>
        /// Registers under the same name as NAME.
        /// </summary>
        public HlParkSpriteBlock() : base("HlParkSpriteBlock"){}

        /// <summary>
        /// Returns null: this block adds no proxies of its own.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        /// <summary>
        /// Returns null: this block adds no command types.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }
        
        /// <summary>
        /// The strings below are the notices this block subscribes to. HandleNotices switches on
        /// the same names.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                "hlparkspritecmds_first_init_scene_sprite", "hlparkspritecmds_put_sprite_to_scene_from_ui",
                "hlparkspritecmds_put_sprite_to_scene_sit_area_from_ui",
                "hlparkspritecmds_destroy_target_scene_sprite",
                
                "hlparkspritecmds_put_food_to_sprite", "hlparkspritecmds_put_juice_to_sprite",  
                "hlparkspritecmds_revert_sprite_by_force", 

                "hlparkspritecmds_move_sprite_by_force_judge_limit", "hlparkspritecmds_force_sprite_move_to_target_point",
                "hlparkspritecmds_find_target_sprite_widget", "hlparkspritecmds_pause_sprite_move", 
                "hlparkspritecmds_continue_sprite_move",
                "hlparkcameracmds_camera_drag_over", 
                
                "homelandparkcmds_finish_mission", 
                
                "hlparkspritecmds_set_sprite_enter_shake_state",
                
                "hlparkspritecmds_put_kite_to_sprite", "hlparkspritecmds_sprite_leave_kite",
                "hlparkspritecmds_put_fish_to_sprite", 
                "hlparkspritecmds_enter_tool_hanging_state", 
                "hlparkspritecmds_exit_tool_hanging_state"
            };
        }

        /// <summary>
        /// Arguments arrive untyped and are cast in place. Each sender must pass them in exactly
        /// the order and types cast here, otherwise the cast or the index throws.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "hlparkspritecmds_first_init_scene_sprite":
                    FirstInitSprite();
                    break;
                
                case "hlparkspritecmds_put_sprite_to_scene_from_ui":
                    InitSpriteWithCallback((string)args[0], (Vector3)args[1], 
                        (HlSpriteOptionItemWidget)args[2]);
                    break;
                
                case "hlparkspritecmds_put_sprite_to_scene_sit_area_from_ui":
                    InitSpriteToSitArea((string)args[0], (string)args[1], (string)args[2], 
                        (HlSpriteOptionItemWidget)args[3]);
                    break;
                
                case "hlparkspritecmds_destroy_target_scene_sprite":
                    DestroyTargetSprite((string)args[0]);
                    break;
                
                case "hlparkspritecmds_change_sprite_layer":
                    ChangeSpriteLayer((string)args[0], (int)args[1]);
                    break;
                
                case "hlparkspritecmds_put_food_to_sprite":
                    PutFoodToSprite((string)args[0], (Transform)args[1], (string)args[2], (bool)args[3]);
                    break;
                
                case "hlparkspritecmds_put_juice_to_sprite":
                    PutJuiceToSprite((string)args[0], (HlParkJuiceWidget)args[1]);
                    break;
                
                case "hlparkspritecmds_revert_sprite_by_force":
                    RevertSpriteByForce((string)args[0], (Vector3)args[1], (bool)args[2]);
                    break;

                case "hlparkspritecmds_move_sprite_by_force_judge_limit":
                    MoveSpriteByForceJudgeLimit((Vector2)args[0]);
                    break;
                
                case "hlparkspritecmds_pause_sprite_move":
                    // The flag is set first so the auto-move loop stops choosing sprites. The
                    // current follow sprite is released, and only sprites that are not in an
                    // interaction are paused, so an eat or sit action runs to its end.
                    _isInPauseState = true;
                    _parkProxy.RemoveCurrentFollowSprite();
                    for(int i = 0; i < _sceneSprites.Count; i++)
                        if(!_sceneSprites[i].IsInInteractive)
                            _sceneSprites[i].PauseSpriteMove();
                    break;
                
                case "hlparkspritecmds_continue_sprite_move":
                    // Mirrors the pause case: the flag is cleared and only non-interactive sprites
                    // are resumed.
                    _isInPauseState = false;
                    for(int i = 0; i < _sceneSprites.Count; i++)
                        if(!_sceneSprites[i].IsInInteractive)
                            _sceneSprites[i].ContinueMove();
                    break;
                
                case "hlparkspritecmds_force_sprite_move_to_target_point":
                    ForceMoveSpriteToTargetPoint((Vector3)args[0]);
                    break;
                
                case "hlparkspritecmds_find_target_sprite_widget":
                    FindTargetSpriteWidget((string)args[0], (string)args[1]);
                    break;
                
                case "hlparkcameracmds_camera_drag_over":
                    // When a camera drag ends, the auto-move coroutine is restarted, so the
                    // three-second wait counts from the moment the drag stopped.
                    SetSpriteAutoMoveToTarget();
                    break;
                
                case "homelandparkcmds_finish_mission":
                    CompleteMission((string)args[0]);
                    break;
                
                case "hlparkspritecmds_set_sprite_enter_shake_state":
                    EnterShakeState((Vector3)args[0]);
                    break;
                
                case "hlparkspritecmds_put_kite_to_sprite":
                    CheckIsCanPutInKite((HlParkKiteWidget)args[0], (string)args[1]);
                    break;
                
                case "hlparkspritecmds_sprite_leave_kite":
                    LeaveKite((string)args[0]);
                    break;
                
                case "hlparkspritecmds_put_fish_to_sprite":
                    PutFishToSprite((string)args[0], (Transform)args[1]);
                    break;
                
                case "hlparkspritecmds_enter_tool_hanging_state":
                    SetHangingState((string)args[0]);
                    break;
                
                case "hlparkspritecmds_exit_tool_hanging_state":
                    ExitHangingState((string)args[0]);
                    break;
            }
        }
        
        protected override void OnRegistered()
        {
            // The cast uses as, so _view is null if the view component is some other type.
            _view = ViewComponent as HomelandParkSceneView;
            
            // The list is created here. RevertSpriteByForce and MoveSpriteByForceJudgeLimit still
            // guard against null in case they run earlier.
            _sceneSprites = new List<HlParkSpriteWidget>();
            _parkProxy = AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy");
        }
        
        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// Decides which owned sprites appear and puts the temporary sprite in slot 0. NormalStart
        /// always places slot 0 at the first born position.
        /// </summary>
        private void FirstInitSprite()
        {
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            //获得已有已经精灵列表
            var currentGotSprite = gameProxy.HlGetGotSprite();
            //实际精灵列表 上限5只
            var sceneLists = new List<string>();
            
            // Five spawn points, matching the five-sprite cap. NormalStart removes each point as
            // it is used, so no two sprites start on the same spot.
            var allBornPos = new List<Vector3>()
            {
                new Vector3(-3.083f, 0.04188129f, 0.668f),
                new Vector3(-0.89f, 0.04188129f, 1.88f),
                new Vector3(.59f, 0.04188129f, 1.17f),
                new Vector3(2.8f, 0.04188129f, -0.06f),
                new Vector3(4.78f, 0.04188129f, -0.12f),
            };
            
            // Five or fewer owned sprites are all placed. With more, only the last five are kept:
            // for example, seven owned sprites gives indices 2 to 6.
            if (currentGotSprite.Count <= 5)
            {
                // sceneLists becomes the very list object returned by HlGetGotSprite, so the swap
                // below reorders that returned list as well.
                sceneLists = currentGotSprite;
                //满足条件直接全部复值
                Log.Info("已获得精灵不超出上限 全部放置");
            }
            else
            {
                //只放置倒数五个
                for (var i = currentGotSprite.Count - 5; i < currentGotSprite.Count; i++)
                {
                    sceneLists.Add(currentGotSprite[i]);
                }
            }
            
            //先找 从点击精灵入口（生成精灵入口）中拿出来的精灵 这个只会被主精灵住宅调用
            var homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            var tempSpriteId = homelandProxy.GetTempSpriteId(true);
            
            //假如出口精灵只是已有或者从主精灵出发但是无效果 那就只能原有的放置顺序
            if (tempSpriteId != null)
            {
                // Tracks whether the temporary sprite was already among the chosen sprites.
                var replaced = false;
                
                for (var i = 0; i < sceneLists.Count; i++)
                {
                    if (sceneLists[i] == tempSpriteId)
                    {
                        replaced = true;
                        // Swaps the temporary sprite to the front. For example, [A,B,C] with
                        // temporary C becomes [C,B,A].
                        sceneLists[i] = sceneLists[0];
                        sceneLists[0] = tempSpriteId;
                        break;
                    }
                }

                // If the temporary sprite was not in the list, it overwrites slot 0, and the
                // sprite that was there is not spawned.
                if (!replaced) sceneLists[0] = tempSpriteId;
            }
            
            //在生成精灵前处理白天夜晚
            var dayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy");
            // Set before any sprite is created. NormalStart calls ShowOtherFalseCheckIsNight once
            // all sprites exist.
            dayNightProxy.isShowOther = true;
            
            // NormalStart is async void, so this method continues at once and sends the
            // camera-unlock notice while the sprites are still loading.
            NormalStart(sceneLists, allBornPos);
            
            AppCore.Facade.SendNotification("hlparkcameracmds_close_camera_lock_state", "开场流程解锁 初始化不需要引导");
        }

        /// <summary>
        /// 根据传入的已经是实际使用精灵列表生成公园精灵
        /// </summary>
        /// <param name="sceneLists">实际使用精灵列表</param>
        /// <param name="allBornPos">精灵默认出生点</param>
        private async void NormalStart(List<string> sceneLists, List<Vector3> allBornPos)
        {
            // The rubbish data and furniture interaction are set up before the first sprite is
            // spawned.
            AppCore.Facade.SendNotification("homelandparkcmds_init_rubbish_data");
            AppCore.Facade.SendNotification("homelandparkcmds_open_furniture_interactive");
            for (var i = 0; i < sceneLists.Count; i++)
            {
                Vector3 pos;
                // The first sprite (the temporary one, if any) always takes point 0. Every other
                // sprite takes a random point from those still free.
                if (i == 0) pos = allBornPos[0];
                else pos = allBornPos[UnityEngine.Random.Range(0, allBornPos.Count)];
                
                // Removing the used point keeps Random.Range's exclusive upper bound inside the
                // shrinking list. With at most five sprites, a free point always remains.
                allBornPos.Remove(pos);
                // The widget is added to the list before its initialisation is awaited, so other
                // handlers can see a sprite that is still loading. ForceMoveSpriteToTargetPoint
                // checks HasInitEnd for that reason.
                _sceneSprites.Add(AddWidget<HlParkSpriteWidget>(
                    UnityEngine.Object.Instantiate(_view.SpritePrefab, _view.SpriteBronParent.transform).transform));
                // SuppressCancellationThrow turns a cancelled load into a result instead of an
                // exception, so the loop goes on to the Destroyed check.
                await _sceneSprites[_sceneSprites.Count - 1].InitSprite(sceneLists[i], 
                    pos, true).SuppressCancellationThrow();

                // The block may be destroyed during the await. Returning here stops further
                // spawning, movement start and mission setup.
                if(Destroyed) return;

                // The sprite is registered with the proxy only after its initialisation has
                // finished.
                _parkProxy.AddSceneSprite(_sceneSprites[_sceneSprites.Count - 1].transform);
            }

            // Interaction and movement are switched on in a second pass, after every sprite is
            // loaded. A sprite in the 坐着进度条 state is left where it is.
            for (var i = 0; i < _sceneSprites.Count; i++)
            {
                _sceneSprites[i].SetSpriteIsCanInteractive(true);
                if(_sceneSprites[i].CurrentSpriteState != SpriteState.坐着进度条)
                    _sceneSprites[i].StartMove(5f);
            }
            
            AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy").ShowOtherFalseCheckIsNight();
            Log.Info("开始初始化 UI选择栏");
            AppCore.Facade.SendNotification("hlparkspritecmds_first_init_ui_sprite_bar", sceneLists.ToArray());
            
            // Starts the auto-move loop and then the missions. Missions come after spawning
            // because InitMissionData reads the final sprite count.
            SetSpriteAutoMoveToTarget();
            
            NormalInitMission();
            
            // The back button UI is shown last, once everything above has run.
            await AppCore.UI.ShowAsync(UIs.FrmBack).SuppressCancellationThrow();
        }
        
        private void NormalInitMission()
        {
            // Sets the mission budget and interval for the current sprite count before any mission
            // is drawn.
            InitMissionData();
            
            //精灵拼图才能拿下来
            int currentLessonId = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").CurrentLessonId;
            int targetLessonId = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").maxLesson;
            // The current lesson is clamped to the configured maximum, so the scan below runs at
            // least once when lesson 7 is reached.
            if (currentLessonId > targetLessonId) currentLessonId = targetLessonId;
                
            var targetSpriteId = "";
            // From lesson 7 on, lessons are scanned from the current one up to the maximum. The
            // first lesson whose SpriteOrGiftID is not the 礼物盒 entry and whose sprite the player
            // lacks becomes the save-sprite target.
            if (currentLessonId >= 7)
            {
                for (var i = currentLessonId; i <= targetLessonId; i++)
                {
                    targetSpriteId = Hotfix.Table.Finder.Get<Hotfix.ChineseCharacter.Table.CheckpointGame>(i).SpriteOrGiftID;
                    if (targetSpriteId != "礼物盒" && 
                        !AppCore.Facade.GetProxy<GameProxy>("GameProxy").CheckIsTargetSpriteGet(targetSpriteId))
                    {
                        _saveSpriteId = targetSpriteId;
                        break;
                    }
                }
            }
            
            // Aims for two mission sprites when more than one sprite is present, otherwise one.
            int count = 1;
            if (_sceneSprites.Count > 1)
            {
                count = 2;
            }

            // Missions already running are subtracted. For example, three sprites with one active
            // mission gives 2 − 1 = 1 draw; a result of zero or less draws nothing.
            count = count - _parkProxy.GetMissionSpriteCount();
            for (int i = 0; i < count; i++)
            {
                SetMisstionState();
            }

            // Scene tool cards are shown under the view's tool anchor once missions are set up.
            AppCore.Facade.SendNotification("homelandscenetoolcardcmds_show_scene_tool", HlBuildingType.公园, _view.SceneToolPointParent.transform);
        }
        

        /// <summary>
        /// Adds a sprite dragged in from the UI at bronPos. CheckIsFullSprite runs first, so the
        /// five-sprite check sees the count before the new widget is appended.
        /// </summary>
        private void InitSpriteWithCallback(string spriteId, Vector3 bronPos, 
            HlSpriteOptionItemWidget spriteOptionItemWidget)
        {
            CheckIsFullSprite(spriteId, spriteOptionItemWidget);
            _sceneSprites.Add(AddWidget<HlParkSpriteWidget>(UnityEngine.Object.Instantiate(_view.SpritePrefab, 
                _view.SpriteBronParent.transform).transform));
            // InitSprite is not awaited here, unlike in NormalStart, so the interaction, movement
            // and registration calls below run before its async work finishes.
            _sceneSprites[_sceneSprites.Count - 1].InitSprite(spriteId, bronPos);
            _sceneSprites[_sceneSprites.Count - 1].SetSpriteIsCanInteractive(true);
            _sceneSprites[_sceneSprites.Count - 1].StartMove(5f);//假消息 一直移动 无所谓
            _parkProxy.AddSceneSprite(_sceneSprites[_sceneSprites.Count - 1].transform);
        }
        
        /// <summary>
        /// Same flow as InitSpriteWithCallback, but the sprite is placed into a sit spot and no
        /// movement is started.
        /// </summary>
        private void InitSpriteToSitArea(string spriteId, string toolName,string  hitTransName, HlSpriteOptionItemWidget
            spriteOptionItemWidget)
        {
            CheckIsFullSprite(spriteId, spriteOptionItemWidget);
            _sceneSprites.Add(AddWidget<HlParkSpriteWidget>
                (UnityEngine.Object.Instantiate(_view.SpritePrefab, _view.SpriteBronParent.transform).transform));
            _sceneSprites[_sceneSprites.Count - 1].InitSpriteToSitArea(spriteId, toolName, hitTransName);
            _sceneSprites[_sceneSprites.Count - 1].SetSpriteIsCanInteractive(true);
            _parkProxy.AddSceneSprite(_sceneSprites[_sceneSprites.Count - 1].transform);
        }

        /// <summary>
        /// Enforces the five-sprite cap. When full, one sprite is evicted and given the option
        /// widget. Otherwise the success callback is sent directly, so exactly one of the two paths
        /// answers the UI.
        /// </summary>
        private void CheckIsFullSprite(string spriteId, HlSpriteOptionItemWidget spriteOptionItemWidget = null)
        {
            if (_sceneSprites.Count == 5)
            {
                List<int> randomIndexList = new List<int>();
                for (int j = 0; j < _sceneSprites.Count; j++)
                {
                    randomIndexList.Add(j);
                }
                // The order is shuffled because the comparison below uses >=. Among sprites at
                // equal distance, the last one checked wins, and the shuffle makes that choice
                // random.
                ChineseCharacterUtility.OutOfOrder(randomIndexList);
                
                var removeIndex = -1;
                float maxLength = 0f;
                float tempLength = 0f;
                
                //5只全部范围
                for (var i = 0; i < _sceneSprites.Count; i++)
                {
                    // First pass: only sprites that have no mission and are not sitting with a
                    // progress bar can be evicted. The one farthest from the main camera is
                    // chosen; for example, distances 4, 9 and 6 choose the 9.
                    if (!_sceneSprites[randomIndexList[i]].IsMissionSprite() && 
                        !_sceneSprites[randomIndexList[i]].IsInSitWithProgress())
                    {
                        tempLength = Vector3.Distance(_sceneSprites[randomIndexList[i]].transform.position, _parkProxy.mainCamera.transform.position);
                        if (tempLength >= maxLength)
                        {
                            removeIndex = randomIndexList[i];
                            maxLength = tempLength;
                        }
                    }
                }
                //找寻排除掉的任务精灵IsMissionSprite以外 所有被随机到的精灵中最远的距离 获取其索引removeIndex
                if (removeIndex == -1)
                {
                    Log.Info(" 直接选择最远的", Color.green);
                    for (var i = 0; i < _sceneSprites.Count; i++)
                    {
                        tempLength = Vector3.Distance(_sceneSprites[randomIndexList[i]].transform.position, _parkProxy.mainCamera.transform.position);
                        if (tempLength >= maxLength)
                        {
                            removeIndex = randomIndexList[i];
                            maxLength = tempLength;
                        }
                    }
                }

                Log.Info("计算 排除最远精灵：" + _sceneSprites[removeIndex].transform.name, Color.green);
                _sceneSprites[removeIndex].ForceRemoveSprte(spriteOptionItemWidget);
            }
            else
            {
                SendNotification("hlparkspritecmds_put_success_callback", spriteOptionItemWidget);
            }
        }
        
        /// <summary>
        /// Matches on SpriteId rather than transform name and handles only the first match.
        /// Returning right after RemoveAt avoids iterating over shifted indices.
        /// </summary>
        private void DestroyTargetSprite(string spriteId)
        {
            for(int i = 0; i < _sceneSprites.Count; i ++)
            {
                if (spriteId == _sceneSprites[i].SpriteId)
                {
                    Log.Info("场景销毁目标精灵：" + spriteId);
                    // A sprite flying a kite is detached from it before removal.
                    if (_sceneSprites[i].kiteWidget != null)
                    {
                        _sceneSprites[i].kiteWidget.ExitScreen();
                        _sceneSprites[i].DragExitKite();
                    }
                    // The sprite is unregistered from the proxy while its transform still exists,
                    // and only then disposed.
                    _parkProxy.RemoveSceneSprite(_sceneSprites[i].transform);
                    _sceneSprites[i].Dispose(true);
                    _sceneSprites.RemoveAt(i);
                    AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ClearAssetsAdd(spriteId);
                    return;
                }
            }
        }
        
        ///<summary>
        /// 强制把所有精灵从坐着状态回到点击屏幕的位置
        ///</summary>
        public void RevertSpriteByForce(string targetSpriteName, Vector3 fallPos, bool hasAnima)
        {
            Log.Info("RevertSpriteByForce  targetSpriteName：" + targetSpriteName + "  ");
            
            if (_sceneSprites == null) return;
            for (var i = 0; i < _sceneSprites.Count; i++)
            {
                if (_sceneSprites[i].transform != null && targetSpriteName == _sceneSprites[i].transform.name)
                {
                    _sceneSprites[i].ExitSitState(fallPos, hasAnima, 0f);
                    break;
                }
            }
        }

        /// <summary>
        /// limit.x and limit.y are the lower and upper x bounds of a band. The first
        /// non-interactive sprite strictly inside it is stopped and sent to x = limit.x − 5,
        /// keeping y and z. For example, with limit (2,6) a sprite at x=3 goes to x=−3.
        /// </summary>
        private void MoveSpriteByForceJudgeLimit(Vector2 limit)
        {
            if (_sceneSprites == null) return;
            for (var i = 0; i < _sceneSprites.Count; i++)
            {
                if (_sceneSprites[i].transform != null && !_sceneSprites[i].CheckIsInInteractive() 
                                                       && _sceneSprites[i].transform.position.x > limit.x && 
                                                       _sceneSprites[i].transform.position.x < limit.y)
                {
                    //打断所有的移动
                    _sceneSprites[i].StopAllMove();
                    var movePos = _sceneSprites[i].transform.position;
                    movePos.x = limit.x - 5f;
                    _sceneSprites[i].SetForceMoveToTarget(movePos);
                    // Only one sprite is moved per notice.
                    break;
                }
            }
        }
        
        /// <summary>
        /// Restarts the auto-move loop. The old coroutine is removed first, so at most one loop is
        /// ever running.
        /// </summary>
        public void SetSpriteAutoMoveToTarget()
        {
            //无论如何 再开一个协程前必须关闭其他协程否则会出问题（通常是因为锁住了导致场景节点呈现异常 然后due
            SGlobal.CurrentScene.Coroutine.Remove(_spriteAutoMoveCor);
            _spriteAutoMoveCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,
                SetSpriteAutoMoveCor());
        }

        /// <summary>
        /// 循环有精灵可以移动就进行移动
        /// </summary>
        /// <returns></returns>
        private IEnumerator SetSpriteAutoMoveCor()
        {
            var isCheck = true;
            while (isCheck)
            {
                if (_parkProxy.IsDragCamera)
                {
                    yield return Coro.Wait(1f);
                }
                else
                {
                    yield return Coro.Wait(3f);
                    ChooseSpriteToMove();
                }
            }
        }

        /// <summary>
        /// Picks one sprite for the camera to follow. It does nothing during a drag, during pause,
        /// while a follow sprite already exists, or when the scene is empty.
        /// </summary>
        private void ChooseSpriteToMove()
        {
            if (_parkProxy.IsDragCamera) return;
            if (_isInPauseState) return;
            //这里修改为 如果当前有精灵显示
            if (_parkProxy.CurrentFollowSprite != null) return;
            
            //没有主精灵 随机选一只主精灵
            if (_sceneSprites.Count == 0) 
                return;
            
            // A mission sprite, if there is one, takes priority over random selection.
            var missionSprite = _parkProxy.GetMissionSprite();
            if (missionSprite == null)
            {
                var randomIndexList = new List<int>();
                for (var i = 0; i < _sceneSprites.Count; i++)
                {
                    randomIndexList.Add(i);
                }
                
                // In random order, the first sprite that is not interactive, not on a forced move
                // and not in a kite is chosen. If none qualifies, nothing is followed on this
                // tick.
                ChineseCharacterUtility.OutOfOrder(randomIndexList);
                for (var i = 0; i < randomIndexList.Count; i++)
                {
                    var item = _sceneSprites[randomIndexList[i]];
                    if(!item.CheckIsInInteractive() && !item.IsForceMoveToTarget 
                       && !_parkProxy.CheckIsSpriteInKite(item.transform.name))
                    {
                        missionSprite = item;
                        break;
                    }
                }
                
                if (missionSprite == null) return;

                _parkProxy.SetCurrentFollowSprite(missionSprite);
            }
            else
            {
                _parkProxy.SetCurrentFollowSprite(missionSprite);
            }

            // The sprite is read back from the proxy after being set. Its follow movement is
            // bounded by the camera widget's current move limit.
            _parkProxy.CurrentFollowSprite.SetFollowState(_parkProxy.ParkCameraWidget.GetSpriteMoveLimit());
        }


        /// <summary>
        /// 强制让点击屏幕有效点击范围内的精灵移动到指定位置
        /// </summary>
        private void ForceMoveSpriteToTargetPoint(Vector3 targetPos)
        {
            //已经销毁的预制体 或 暂停行为状态（精灵代码读取信息界面）下就不移动咯
            if (_isInPauseState || targetPos == _lastPos) 
                return;

            // Recorded before eligibility is checked, so a second tap on the same point is ignored
            // even if the first one moved no sprite.
            _lastPos = targetPos;
            _canMoveIndex.Clear();
            _rightIndex = 0;
            _distance = _tempDis = 100f;
            
            //找寻可以移动的精灵
            for (var i = 0; i < _sceneSprites.Count; i++)
            {
                // Only mission sprites that have finished initialising and are not interacting are
                // eligible. The nearest one is tracked in _rightIndex.
                if (!_sceneSprites[i].CheckIsInInteractive() && _sceneSprites[i].HasInitEnd && _sceneSprites[i].IsMissionSprite())
                {
                    _canMoveIndex.Add(i);
                    _tempDis = Vector3.Distance(targetPos, _sceneSprites[i].transform.position);
                    if (_tempDis < _distance)
                    {
                        _distance = _tempDis;
                        _rightIndex = i;
                    }
                }
            }
            
            if(_canMoveIndex.Count != 0)
            {
                // Every eligible sprite heads to the target and is released as the follow sprite.
                // Only the nearest gets true as its second argument.
                for (var i = 0; i < _canMoveIndex.Count; i ++)
                {
                    _parkProxy.RemoveCurrentFollowSprite(true,_sceneSprites[_canMoveIndex[i]]);
                    _sceneSprites[_canMoveIndex[i]].SetForceMoveToTarget(targetPos,
                        _canMoveIndex[i] == _rightIndex);
                }
                
                // The tap effect is shown only when at least one sprite was sent.
                _parkProxy.ShowTipPosEffect(targetPos);
            }
        }

        #region 任务数据
        /// <summary>
        /// Budget by sprite count: up to 3 sprites gives 6 missions at 30 s, exactly 4 gives 10 at
        /// 25 s, and 5 or more gives 15 at 25 s.
        /// </summary>
        private void InitMissionData()
        {
            //没3只精灵的时候可选任务间隔为30秒 每5只精灵或超过5只精灵任务间隔为25秒
            if (_sceneSprites.Count <= 3)
            {
                _missionCount = 6;
                _missionInterval = 30;
            }
            else if(_sceneSprites.Count < 5)
            {
                _missionCount = 10;
                _missionInterval = 25;
            }
            else
            {
                _missionCount = 15;
                _missionInterval = 25;
            }
            
            // Refills the proxy's candidate stack that _missionIndex walks through.
            _parkProxy.ResetStackTargetToolMission();
            Log.Info(string.Format("可供选择道具任务数：{0}", _parkProxy.stackToolMissionBuilding.Count), Color.green);
        }

        /// <summary>
        /// Draws one mission. It stops when the budget is spent or two mission sprites already
        /// exist. Only a successful draw advances _missionIndex and spends one unit of
        /// _missionCount.
        /// </summary>
        private void SetMisstionState()
        {
            if (_missionCount <= 0)
            {
                Log.Info("SetMisstionState任务耗尽 不抽咯", Color.green);
                return;
            }
            
            if (_parkProxy.GetMissionSpriteCount() >= 2)
            {
                Log.Info("场上超过两只任务精灵了  不抽咯", Color.green);
                return;
            }
            // Wraps the cursor and rebuilds the stack once it has run past the end.
            if (_missionIndex >= _parkProxy.stackToolMissionBuilding.Count)
            {
                _parkProxy.ResetStackTargetToolMission();
                _missionIndex = 0;
            }
            

            var targetToolMission = _parkProxy.GetTargetToolMission(_missionIndex);
            int count = 0;//防止死循环
            // Skips null candidates and the tool finished last, wrapping the same way. After 21
            // skips it gives up without scheduling a retry.
            while (targetToolMission == null || targetToolMission.toolName == _lastFinishMissionToolName)
            {//上次结束的道具任务不抽取；没有候选的也不抽取 （没候选的情况太稀有了，理论它不会发生不过还是补一下
                _missionIndex += 1;
                if (_missionIndex >= _parkProxy.stackToolMissionBuilding.Count)
                {
                    _parkProxy.ResetStackTargetToolMission();
                    _missionIndex = 0;
                }
                
                targetToolMission = _parkProxy.GetTargetToolMission(_missionIndex);
                count++;
                if (count > 20)
                {
                    Log.Info("SetMisstionState太多次了 跳出循环", Color.red);
                    return;
                }
            }
            var toolName = (string)null;//道具名
            if (targetToolMission == null) return;
            toolName = targetToolMission.toolName;
            
            
            // With no sprites, the draw is retried after _failInterval seconds, and this repeats
            // until a sprite is present.
            int sceneSpriteCount = _sceneSprites.Count;
            if (sceneSpriteCount == 0)
            {
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, SetMisstionState, _failInterval, true);
                Log.Info(string.Format("当前场景不存在精灵 等待{0}秒后继续寻找", _failInterval), Color.red);
                return;
            }
            
            List<int> spriteSeq= new List<int>();
            for (int i = 0; i < sceneSpriteCount; i++)
            {
                spriteSeq.Add(i);
            }
            // Shuffled so the sprite given the mission is random rather than the first in the
            // list.
            ChineseCharacterUtility.OutOfOrder(spriteSeq);
            
            var isCanMission = false;
            for (int i = 0; i < sceneSpriteCount; i++)
            {
                // A sprite qualifies only if it has no mission yet, is not interacting and is not
                // eating.
                if (!_parkProxy.CheckIsExistTargetMissionSprite(_sceneSprites[spriteSeq[i]].SpriteId)
                    && !_sceneSprites[spriteSeq[i]].CheckIsInInteractive() && //被其他任务占用的；休息状态不行的 跳过
                    !_parkProxy.CheckIsSpriteEat(_sceneSprites[spriteSeq[i]].transform.name))
                {
                    isCanMission = true;
                    _parkProxy.SetCurrentMissionSprite(_sceneSprites[spriteSeq[i]]);
                    //非后台指定 正常常规 特殊任务
                    if (_saveSpriteId.IsNullOrEmpty())
                    {
                        // Normal tool mission. The sprite calls OnClickThinkPopCallback when its
                        // think bubble is clicked.
                        _sceneSprites[spriteSeq[i]].InitMissionData(targetToolMission, toolName, 
                            OnClickThinkPopCallback);
                    }
                    //后台指定
                    else
                    {
                        // A save-sprite mission uses _saveSpriteId and its own click callback
                        // instead of the tool data.
                        _sceneSprites[spriteSeq[i]].InitSaveSpriteMissionData(_saveSpriteId, 
                            OnClickSaveSpriteThinkPopCallback, null);
                        break;
                    }

                    break;
                }
            }

            // If no sprite qualifies, the same 15-second retry is used as for an empty scene.
            if (!isCanMission)
            {
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, SetMisstionState, _failInterval, true);
                Log.Info(string.Format("当前场景不存在可供任务精灵 等待{0}秒后继续寻找", _failInterval), Color.red);
                return;
            }
            
            //正常任务不发通知（后台指定任务的通知在这里发会导致数据错乱 放到结束任务发）
            if (_saveSpriteId.IsNullOrEmpty())
            {
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendTaskSend(
                    SharjahEventProxy.SpriteHomeTaskModule.公园, toolName);
            }else
            {
                _saveSpriteId = "";
            }
            
            _missionIndex += 1;
            _missionCount--;
        }
        
        /// <summary>
        /// 点击浮想款回调
        /// </summary>
        /// <param name="spriteId"></param>
        private void OnClickThinkPopCallback(string spriteId)
        {
            var sprite = _parkProxy.GetTargetMissionSprite(spriteId);
            if (_parkProxy.isInGuideClickFishShadow || _parkProxy.hasOpenClickMask)
            {
                sprite.OpenThinkPopClick();
                return;
            }
            
            //其他用黑幕方法
            if (_loadMaskWidget == null)
            {
                var temp = AppCore.Res.Load<GameObject>("homeland.seg/prefab/hlloadmask.prefab",
                    ReleasePolicy.Default);
                _loadMaskWidget = AddWidget<HlLoadMaskWidget>(GameObject.Instantiate(temp.Result, 
                    AppCore.UI.GetLayerTransform(ViewLayer.GuideLayer)).transform);
            }
            
            AppCore.Facade.SendNotification("homelandparkcmds_show_click_mask");
            
            // If the sprite is already in its mission area, no transition is needed. The click
            // mask is hidden straight after the bubble opens and the sprite moves to its
            // furniture.
            if (sprite.CheckCurrentSpriteMissionArea())
            {
                sprite.OpenThinkPopClick();
                sprite.SetForceMoveToTargetFurniturePos();
                sprite.ReadMissionVoice();
                AppCore.Facade.SendNotification("homelandparkcmds_hide_click_mask");
                return;
            }

            // Otherwise input is ended and the camera locked. The first mask callback pans to the
            // mission building and moves the sprite; the second opens the bubble, then releases
            // the camera lock and the click mask, pairing each lock with its release.
            _parkProxy.ForceEndAllInput();
            AppCore.Facade.SendNotification("hlparkcameracmds_open_camera_lock_state", "点击任务浮想款遮罩过场 OnClickThinkPopCallback");
            _loadMaskWidget.ShowBlackMask(() =>
            {
                _parkProxy.ParkCameraWidget.AutoMoveToTaregt(sprite.MissionBuilding.transform.position.x);
                // 公园白天任务，精灵在吃东西时点亮小喇叭，点击没反应
                sprite.ForceMoveSpriteToTargetPos();
            }, () =>
            {
                _parkProxy.RemoveCurrentFollowSprite(true, sprite);
                sprite.OpenThinkPopClick();
                sprite.ThinkPopJumpStopMove();
                sprite.ReadMissionVoice();
                AppCore.Facade.SendNotification("hlparkcameracmds_close_camera_lock_state", "点击任务浮想款遮罩过场 OnClickThinkPopCallback");
                AppCore.Facade.SendNotification("homelandparkcmds_hide_click_mask");
            });
        }
        
        /// <summary>
        /// Handles a click on a save-sprite bubble. isIgnoreFollowState blocks a second trigger and
        /// is cleared five seconds after the mission completes.
        /// </summary>
        private void OnClickSaveSpriteThinkPopCallback(string spriteId)
        {
            var sprite = _parkProxy.GetTargetMissionSprite(spriteId);

            //新添判定：有时候跑的挺快 瞬间开启下一只 “华丽丽的绕开了俩精灵”
            if (sprite.isIgnoreFollowState) return;
            sprite.isIgnoreFollowState = true;
            
            sprite.StopAllMove(true, true);
            float speekTime = 0f;
            //学习精灵说话 如果没按钮 就播放失望 如果有按钮 就等时间之后失望
            if (sprite.MissionBuilding == null)
            {
                if (sprite.Sex == 1)
                {
                    switch (UnityEngine.Random.Range(0, 3))
                    {
                        case 0:
                            speekTime = Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01238.ogg").Length;
                            break;
                        case 1:
                            speekTime = Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01239.ogg").Length;
                            break;
                        default:
                            speekTime = Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01240.ogg").Length;
                            break;
                    }
                }
                else
                {
                    speekTime = UnityEngine.Random.Range(0, 3) switch
                    {
                        0 => Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01241.ogg").Length,
                        1 => Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01242.ogg").Length,
                        _ => Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01243.ogg").Length
                    };
                }
            }
            
            //播放失望 获得失望时长
            var disappointedTime = sprite.PlayDisappointed();
            // The longer of the spoken line and the disappointment animation decides when the
            // mission ends. For example, a 2.4 s voice and 1.5 s animation give idle at 1.5 s and
            // completion at 2.4 s.
            if (disappointedTime > speekTime)//获得最大延时
            {
                speekTime = disappointedTime;
            }
            
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                if(sprite != null)
                    sprite.PlayIdle();
            }, disappointedTime, true);
            
            // When the wait ends, the sprite is released as the follow sprite, its mission is
            // completed and it moves again. The next draw is scheduled after _missionInterval
            // unless the budget is spent.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _parkProxy.RemoveCurrentFollowSprite(true, sprite);
                _parkProxy.CompleteTargetMissionSprite(spriteId);
                sprite.StartMove(5f);

                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    if (sprite != null)
                    {
                        sprite.isIgnoreFollowState = false;
                    }
                }, 5f, true);
                
                if (_missionCount <= 0)
                {
                    Log.Info("任务耗尽 不抽咯", Color.green);
                    return;
                }
                
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, SetMisstionState, _missionInterval, true);
            }, speekTime, true);
        }

        /// <summary>
        /// Finishes the mission of the given sprite id; an unknown id is ignored.
        /// </summary>
        private void CompleteMission(string spriteId)
        {
            var sprite = _parkProxy.GetTargetMissionSprite(spriteId);
            
            if (sprite == null) return;
            Log.Info("开始结算方法 完成任务：" + sprite.SpriteId, Color.green);
            if (sprite.MissionBuilding != null)
            {
                // The tool is remembered so the next draws skip it.
                _lastFinishMissionToolName = sprite.MissionBuilding.toolName;
            }

            _parkProxy.CompleteTargetMissionSprite(spriteId);
            
            // When the budget is spent, the closing line plays and no further draw is scheduled.
            // Otherwise the next draw comes after 30 or 25 seconds.
            if (_missionCount <= 0)
            {//结束任务直接结束使用Voice 否则播放不出来任务记录
                Log.Info("任务耗尽 跳出咯", Color.green);
                Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01220.ogg");
                return;
            }
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, SetMisstionState, _missionInterval, true);
        }

        #endregion

        /// <summary>
        /// Finds the sprite by transform name and sets the layer on it through
        /// ChineseCharacterUtility; only the first match.
        /// </summary>
        private void ChangeSpriteLayer(string targetSpriteName, int layer)
        {
            for (var i = 0; i < _sceneSprites.Count; i++)
            {
                if (targetSpriteName == _sceneSprites[i].transform.name)
                {
                    ChineseCharacterUtility.ChangeLayer(_sceneSprites[i].transform, layer);
                    break;
                }
            }
        }

        /// <summary>
        /// Hands the food transform to the first sprite with a matching transform name, which
        /// enters its eat state.
        /// </summary>
        private void PutFoodToSprite(string targetSpriteName, Transform food, string foodTypeName, bool isHasCook)
        {
            for (var i = 0; i < _sceneSprites.Count; i++)
            {
                if (targetSpriteName == _sceneSprites[i].transform.name)
                {
                    _sceneSprites[i].EnterEatState(food, foodTypeName, isHasCook);
                    break;
                }
            }
        }

        /// <summary>
        /// Same lookup, passing the juice widget to the juice state.
        /// </summary>
        private void PutJuiceToSprite(string targetSpriteName, HlParkJuiceWidget juice)
        {
            for (var i = 0; i < _sceneSprites.Count; i++)
            {
                if (targetSpriteName == _sceneSprites[i].transform.name)
                {
                    _sceneSprites[i].EnterJuiceState(juice);
                    break;
                }
            }
        }

        private void FindTargetSpriteWidget(string spriteName, string toolName)
        {
            for (var i = 0; i < _sceneSprites.Count; i++)
            {
                if (_sceneSprites[i].transform.name == spriteName)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Unlike the lookups, this affects every non-interactive sprite within 2.8 units of
        /// referPos, not just the first.
        /// </summary>
        private void EnterShakeState(Vector3 referPos)
        {
            for (var i = 0; i < _sceneSprites.Count; i++)
            {
                if (!_sceneSprites[i].CheckIsInInteractive() && Vector3.Distance(_sceneSprites[i].transform.position, referPos) < 2.8f)
                {
                    _sceneSprites[i].EnterShakeState();
                    continue;
                }
            }
        }

        /// <summary>
        /// Hanging state is entered on the first sprite whose transform name matches.
        /// </summary>
        private void SetHangingState(string spriteName)
        {
            for (var i = 0; i < _sceneSprites.Count; i++)
            {
                if (_sceneSprites[i].transform.name == spriteName)
                {
                    _sceneSprites[i].SetHangingState();
                    return;
                }
            }
        }

        /// <summary>
        /// Counterpart of SetHangingState, with the same first-match lookup.
        /// </summary>
        private void ExitHangingState(string spriteName)
        {
            for (var i = 0; i < _sceneSprites.Count; i++)
            {
                if (_sceneSprites[i].transform.name == spriteName)
                {
                    _sceneSprites[i].ExitHangingState();
                    return;
                }
            }
        }
        
        /// <summary>
        /// The sprite itself decides whether it can move to the kite; this block only finds it by
        /// name.
        /// </summary>
        private void CheckIsCanPutInKite(HlParkKiteWidget hlParkKiteWidget,string targetSpriteName)
        {
            for (var i = 0; i < _sceneSprites.Count; i++)
            {
                if (targetSpriteName == _sceneSprites[i].transform.name)
                {
                    _sceneSprites[i].CheckIsMoveToKite(hlParkKiteWidget);
                    break;
                }
            }
        }

        /// <summary>
        /// Takes the named sprite out of its kite state; only the first match.
        /// </summary>
        private void LeaveKite(string targetSpriteName)
        {
            for (var i = 0; i < _sceneSprites.Count; i++)
            {
                if (targetSpriteName == _sceneSprites[i].transform.name)
                {
                    _sceneSprites[i].ExitKiteState();
                    break;
                }
            }
        }
        
        /// <summary>
        /// The lookup calls s.Equals, so s must not be null, unlike the == comparisons in the other
        /// lookups.
        /// </summary>
        private void PutFishToSprite(string s, Transform fish)
        {
            for (var i = 0; i < _sceneSprites.Count; i++)
            {
                if (s.Equals(_sceneSprites[i].transform.name))
                {
                    _sceneSprites[i].EnterEatFishState(fish);
                    break;
                }
            }
        }
    }
}
