/*
 * Manages the sprites in the sprite-house scene. It spawns them, sends each PureMVC notice to the
 * matching widget, picks sprites for the camera to follow and runs the mission loop. On first
 * entry, FirstInitSprite picks up to five owned sprite ids and orders them. It then calls
 * NormalStart directly or starts the first unfinished guide coroutine. The guides chain
 * put-fridge, feed, toilet and bedroom, and each takes the next id before handing the rest to
 * NormalStart. NormalStart spawns the remaining sprites, and NormalInitMission sets a mission
 * budget that SetMisstionState spends through scene timeouts. _sceneSprites is the list every
 * handler searches, and each spawned widget is also registered with HlHouseProxy, which tracks
 * mission, follow and eating state.
 */
using PureMVC.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using XPI;
using static XPI.Cheat;
using Debug = XPI.Log;
using Res = XPI.Res;
using System.Diagnostics;
using static UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 精灵之家精灵Block
    /// </summary>
    public class HlHouseSpriteBlock : BlockMediator
    {
        /// <summary>
        /// Passed to the base constructor; the notice and proxy names used below are separate
        /// constants.
        /// </summary>
        public const string NAME = "HlHouseSpriteBlock";

        /// <summary>
        /// 视图
        /// </summary>
        private HomelandSpriteHouseSceneView _view;

        /// <summary>
        /// 场景内精灵列表
        /// </summary>
        private List<HlHouseSpriteWidget> _sceneSprites;

        // 场景内最大精灵个数
        private int _maxSceneCount = 2;

        /// <summary>
        /// Shared state holder fetched once in OnRegistered. It answers which sprites have
        /// missions, which one the camera follows and whether one is eating, and it exposes the
        /// camera and furniture widgets (pot, fridge, balloon area, toilets, ball). Each spawned
        /// widget is handed to it through AddSceneSprite.
        /// </summary>
        private HlHouseProxy _houseProxy;

        /// <summary>
        /// Missions that SetMisstionState may still hand out. InitMissionData sets it, and it is
        /// decremented only after a mission has been assigned, never on a failed draw. Once it
        /// reaches 0, the completion handlers stop scheduling new draws.
        /// </summary>
        private int _missionCount;
        /// <summary>
        /// Seconds between a mission finishing and the next SetMisstionState call: 30 with three or
        /// fewer sprites, otherwise 25.
        /// </summary>
        private int _missionInterval;

        /// <summary>
        /// Created on the first mission-bubble click that needs a black-mask transition, and reused
        /// for later clicks.
        /// </summary>
        private HlLoadMaskWidget _loadMaskWidget;

        /// <summary>
        /// Set by PAUSE_SPRITE_MOVE and cleared by CONTINUE_SPRITE_MOVE. While it is true,
        /// ChooseSpriteToMove and ForceMoveSpriteToTargetPoint return at once.
        /// </summary>
        private bool _isInPauseState;

        /// <summary>
        /// Cheat group made in OnRegistered; it holds the one force-complete-mission button.
        /// </summary>
        private ICheatGroup _group;
        /// <summary>
        /// Filled by NormalInitMission from the first non-gift checkpoint, and reset to "" as soon
        /// as SetMisstionState uses it. So each fill produces at most one save-sprite mission.
        /// </summary>
        private string _saveSpriteId = ""; //记录下拿到新精灵时 需要立马进行的任务精灵id

        /// <summary>
        /// 精灵自动跑
        /// </summary>
        private CoroutineID _spriteAutoMoveCor;

        // 最后一次触发跳跃的位置
        private Vector3 _lastPos = Vector3.one * 100f;

        // 可以进行移动的目标point
        private List<int> _canMoveIndex = new List<int>();

        // 当前最距离近point下标
        private int _rightIndex;

        // 当前距离
        private float _distance = 100f;

        // 当前计算距离
        private float _tempDis = 100f;
        /// <summary>
        /// Queue of tool types from finished missions. Before each tool draw, SetMisstionState
        /// passes the oldest entry to UpdateCurrentToolType and removes it.
        /// </summary>
        private List<HlHouseProxy.ToolType> _finishToolType = new List<HlHouseProxy.ToolType>();
        /// <summary>
        /// Tool name of the last finished mission, handed to GetTargetToolMission when the next
        /// mission is drawn.
        /// </summary>
        private string _lastFinishMissionToolName;
        /// <summary>
        /// Handle of the looping guide-voice coroutine. In StartToiletGuide a null handle also
        /// means the drag finger is hidden and must be shown again.
        /// </summary>
        private CoroutineID _loopGuideVoiceCor;
        /// <summary>
        /// Retry delay in seconds when SetMisstionState finds no sprite or no furniture to use.
        /// </summary>
        private int _failInterval = 15;

        /// <summary>
        /// Scratch list for GetNearSprite, cleared at the start of each call. It holds the sprites
        /// close enough on screen to a balloon.
        /// </summary>
        private List<HlHouseSpriteWidget> _calculateSprite = new List<HlHouseSpriteWidget>();

        public HlHouseSpriteBlock() : base(NAME)
        {
        }

        #region 唯必需的重写

        /// <summary>
        /// Returns null, so this block registers no proxy of its own; HlHouseProxy and the others
        /// are looked up on the facade.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        /// <summary>
        /// Returns null, so no command types are registered here.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// 注册感兴趣的通知
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            // The list mixes notices from sprite, balloon-machine, house and camera command
            // classes; one switch handles all of them.
            List<string> result = new List<string>();
            result.Add(HlHouseSpriteCmds.FIRST_INIT_SCENE_SPRITE);
            result.Add(HlHouseSpriteCmds.PUT_SPRITE_TO_SCENE_FROM_UI);
            result.Add(HlHouseSpriteCmds.PUT_SPRITE_TO_SCENE_SIT_AREA_FROM_UI);
            result.Add(HlHouseSpriteCmds.DESTROY_TARGET_SCENE_SPRITE);
            result.Add(HlHouseBalloonMachineCmds.CHECK_BALLOON_TO_SPRITE);
            result.Add(HlHouseBalloonMachineCmds.PUT_BALLOON_TO_SPRITE);
            result.Add(HlHouseBalloonMachineCmds.SPRITE_LEAVE_BALLOON);
            result.Add(HlHouseBalloonMachineCmds.CHECK_SPRITE_TO_BALLOON);
            result.Add(HlHouseSpriteCmds.CHANGE_SPRITE_LAYER);
            result.Add(HlHouseSpriteCmds.SET_SPRITE_COLLIDER);
            result.Add(HlHouseSpriteCmds.PUT_PLANT_FRUIT_TO_SPRITE);
            result.Add(HlHouseSpriteCmds.PUT_FOOD_TO_SPRITE);
            result.Add(HlHouseSpriteCmds.PUT_COOK_FOOD_TO_SPRITE);
            result.Add(HlHouseSpriteCmds.PUT_JUICE_TO_SPRITE);
            result.Add(HlHouseSpriteCmds.PUT_TEA_CUP_TO_SPRITE);
            result.Add(HlHouseSpriteCmds.REVERT_SPRITE_BY_FORCE);
            result.Add(HlHouseSpriteCmds.MOVE_SPRITE_BY_FORCE_JUDGE_LIMIT);
            result.Add(HomelandSpriteHouseCmds.FINISH_MISSION);
            result.Add(HomelandSpriteHouseCmds.FINISH_FRIDGE_TOOL_MISSION);
            result.Add(HlHouseSpriteCmds.PAUSE_SPRITE_MOVE);
            result.Add(HlHouseSpriteCmds.CONTINUE_SPRITE_MOVE);
            result.Add(HlHouseCameraCmds.CAMERA_DRAG_OVER);
            result.Add(HlHouseSpriteCmds.FORCE_SPRITE_MOVE_TO_TARGET_POINT);
            result.Add(HlHouseSpriteCmds.SET_CHUI_FENG_SPRITE);
            result.Add(HlHouseSpriteCmds.SET_SPRITE_TO_DANCE);
            result.Add(HlHouseSpriteCmds.FIND_TARGET_SPRITE_WIDGET);
            result.Add(HomelandSpriteHouseCmds.BEGIN_DRAG_SPRITE_BEWTEEN_WALL);
            result.Add(HomelandSpriteHouseCmds.ENDDRAG_SPRITE_BEWTEEN_WALL);
            result.Add(HlHouseSpriteCmds.ENTER_TOOL_HANGING_STATE);
            result.Add(HlHouseSpriteCmds.EXIT_TOOL_HANGING_STATE);
            result.Add(HlHouseSpriteCmds.CHECK_ENTER_BUBBLE_STATE);
            result.Add(HlHouseSpriteCmds.PUT_BUBBLE_TO_SPRITE);
            result.Add(HlHouseSpriteCmds.SPRITE_OUT_BUBBLE);
            result.Add(HlHouseSpriteCmds.GET_BUBBLE_CLEAN_TOOL);
            result.Add(HlHouseSpriteCmds.GET_BUBBLE_CLEAN_TOOL_FINISH);
            result.Add(HlHouseSpriteCmds.SET_SPRITE_TO_PAIND);
            return result;
        }

        /// <summary>
        /// 处理感兴趣的通知
        /// </summary>
        /// <param name="name"></param>
        /// <param name="args"></param>
        public override void HandleNotices(string name, params object[] args)
        {
            // Arguments are unpacked by position with direct casts. A sender must pass them in
            // exactly the order and types each case expects, or the cast throws.
            switch (name)
            {
                case HlHouseSpriteCmds.FIRST_INIT_SCENE_SPRITE:
                    FirstInitSprite();
                    break;
                case HlHouseSpriteCmds.PUT_SPRITE_TO_SCENE_FROM_UI:
                    // Arguments: sprite id, birth position, and the UI option item that is told
                    // when placement succeeds.
                    InitSpriteWithCallback((string) args[0], (Vector3) args[1],
                        (HlSpriteOptionItemWidget) args[2]);
                    break;
                case HlHouseSpriteCmds.PUT_SPRITE_TO_SCENE_SIT_AREA_FROM_UI:
                    // Arguments: sprite id, tool name, name of the transform that was hit, and the
                    // UI option item.
                    InitSpriteToSitArea((string) args[0], (string) args[1], (string) args[2],
                        (HlSpriteOptionItemWidget) args[3]);
                    break;
                case HlHouseSpriteCmds.DESTROY_TARGET_SCENE_SPRITE:
                    DestroyTargetSprite((string) args[0]);
                    break;
                case HlHouseBalloonMachineCmds.CHECK_BALLOON_TO_SPRITE:
                    GetNearSprite((HlHouseBalloonWidget) args[0]);
                    break;
                case HlHouseBalloonMachineCmds.PUT_BALLOON_TO_SPRITE:
                    // The height and time values go unchanged to EnterBalloonState.
                    PutBalloonToSprite((string) args[0], (float) args[1], (float) args[2]);
                    break;
                case HlHouseBalloonMachineCmds.CHECK_SPRITE_TO_BALLOON:
                    CheckSpriteToBalloon((string) args[0], (HlHouseBalloonWidget) args[1]);
                    break;
                case HlHouseBalloonMachineCmds.SPRITE_LEAVE_BALLOON:
                    LeaveBalloon((string) args[0]);
                    break;
                case HlHouseSpriteCmds.CHANGE_SPRITE_LAYER:
                    ChangeSpriteLayer((string) args[0], (int) args[1]);
                    break;
                case HlHouseSpriteCmds.SET_SPRITE_COLLIDER:
                    ChangeSpriteCollider((string) args[0], (bool) args[1]);
                    break;
                case HlHouseSpriteCmds.PUT_PLANT_FRUIT_TO_SPRITE:
                    PutPlantFruitToSprite((string) args[0], (Transform) args[1]);
                    break;
                case HlHouseSpriteCmds.PUT_FOOD_TO_SPRITE:
                    PutFoodToSprite((string) args[0], (Transform) args[1], (string) args[2]);
                    break;
                case HlHouseSpriteCmds.PUT_COOK_FOOD_TO_SPRITE:
                    // args[3] stays an object; PutCookFoodToSprite casts it to HlToolDes[] only
                    // when it is not null.
                    PutCookFoodToSprite((string) args[0], (Transform) args[1], (string) args[2], args[3]);
                    break;
                case HlHouseSpriteCmds.PUT_JUICE_TO_SPRITE:
                    PutJuiceCupToSprite((string) args[0], (JuiceType) args[1], (Transform) args[2]);
                    break;
                case HlHouseSpriteCmds.PUT_TEA_CUP_TO_SPRITE:
                    PutTeaCupToSprite((string) args[0], (Transform) args[1]);
                    break;
                case HlHouseSpriteCmds.REVERT_SPRITE_BY_FORCE:
                    // Arguments: sprite transform name, fall position, and whether to play the
                    // exit animation.
                    RevertSpriteByForce((string) args[0], (Vector3) args[1], (bool) args[2]);
                    break;
                case HlHouseSpriteCmds.MOVE_SPRITE_BY_FORCE_JUDGE_LIMIT:
                    // The Vector2 is an x range, not a point; see MoveSpriteByForceJudgeLimit.
                    MoveSpriteByForceJudgeLimit((Vector2) args[0]);
                    break;
                case HomelandSpriteHouseCmds.FINISH_MISSION:
                    CompleteMission((string) args[0]);
                    break;
                case HomelandSpriteHouseCmds.FINISH_FRIDGE_TOOL_MISSION:
                    // With one argument no sprite id is sent, so string.Empty is passed. Argument
                    // counts other than 1 or 2 are ignored.
                    if (args.Length == 1)
                        CompleteFridgeToolMission((FridgeFoodType) args[0], string.Empty);
                    else if (args.Length == 2) CompleteFridgeToolMission((FridgeFoodType) args[0], (string) args[1]);

                    break;
                case HlHouseSpriteCmds.PAUSE_SPRITE_MOVE:
                    // The flag is set first, so the auto-follow coroutine and forced moves stay
                    // idle until CONTINUE_SPRITE_MOVE arrives.
                    _isInPauseState = true;
                    // The follow sprite is released before pausing, so no sprite stays marked as
                    // followed while all are stopped.
                    _houseProxy.RemoveCurrentFollowSprite();
                    for (int i = 0; i < _sceneSprites.Count; i++) _sceneSprites[i].PauseSpriteMove();
                    break;
                case HlHouseSpriteCmds.CONTINUE_SPRITE_MOVE:
                    _isInPauseState = false;
                    // Resuming does not choose a follow sprite; the auto-move coroutine picks one
                    // on its next tick.
                    for (int i = 0; i < _sceneSprites.Count; i++) _sceneSprites[i].ContinueMove();
                    break;
                case HlHouseSpriteCmds.FORCE_SPRITE_MOVE_TO_TARGET_POINT:
                    ForceMoveSpriteToTargetPoint((Vector3) args[0]);
                    break;
                case HlHouseCameraCmds.CAMERA_DRAG_OVER:
                    // Each finished camera drag restarts the auto-follow coroutine, so its
                    // 3-second wait counts from the end of the drag.
                    SetSpriteAutoMoveToTarget();
                    break;
                case HlHouseSpriteCmds.SET_CHUI_FENG_SPRITE:
                    SetChuiFengState((string) args[0]);
                    break;
                case HlHouseSpriteCmds.SET_SPRITE_TO_DANCE:
                    SetSpriteToDance((string) args[0], (float) args[1]);
                    break;
                case HlHouseSpriteCmds.FIND_TARGET_SPRITE_WIDGET:
                    FindTargetSpriteWidget((string) args[0], (string) args[1]);
                    break;

                //精灵悬挂状态
                case HlHouseSpriteCmds.ENTER_TOOL_HANGING_STATE:
                    SetHangingState((string) args[0]);
                    break;
                case HlHouseSpriteCmds.EXIT_TOOL_HANGING_STATE:
                    ExitHangingState((string) args[0]);
                    break;
                //泡泡
                case HlHouseSpriteCmds.CHECK_ENTER_BUBBLE_STATE:
                    CheckEnterBubbleState((string) args[0]);
                    break;
                case HlHouseSpriteCmds.PUT_BUBBLE_TO_SPRITE:
                    SetBubbleState((string) args[0]);
                    break;
                case HlHouseSpriteCmds.SPRITE_OUT_BUBBLE:
                    ExitBubbleState((string) args[0]);
                    break;

                case HlHouseSpriteCmds.GET_BUBBLE_CLEAN_TOOL:
                    ToiletGetBubbleCleanTool((string) args[0]);
                    break;
                case HlHouseSpriteCmds.GET_BUBBLE_CLEAN_TOOL_FINISH:
                    ToiletGetBubbleCleanToolFinish((string) args[0]);
                    break;

                // 涂鸦
                case HlHouseSpriteCmds.SET_SPRITE_TO_PAIND:
                    // Arguments: paint effect and a delay, both passed to each sprite in the paint
                    // area.
                    SetSpriteToPaint((PaintEffectType) args[0], (float) args[1]);
                    break;
            }
        }

        /// <summary>
        /// Has to run before any notice is handled. It sets _view, creates _sceneSprites and
        /// fetches _houseProxy, and the handlers use all three without null checks.
        /// </summary>
        protected override void OnRegistered()
        {
            this._view = this.ViewComponent as HomelandSpriteHouseSceneView;
            _sceneSprites = new List<HlHouseSpriteWidget>();
            _houseProxy = AppCore.Facade.GetProxy<HlHouseProxy>(HlHouseProxy.NAME);
            // The single cheat entry calls CheatCompleteMission on the house proxy.
            var cheats = new List<Entry>
            {
                Entry.Button("强制完成任务", () => { _houseProxy.CheatCompleteMission(); })
            };
            // Gets or creates the cheat group labelled 精灵岛 and adds the button to it.
            _group = GetGroup("精灵岛", true);
            _group.AddCheats(cheats);
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// 第一次进入精灵房进行处理
        /// </summary>
        private async void FirstInitSprite()
        {
            //玩家已拥有精灵
            var spriteLists = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlGetGotSprite();
            // Holds the ids to spawn, in spawn order. Index 0 goes to the first guide or to the
            // first birth position in NormalStart.
            var sceneLists = new List<string>();
            // Six fixed birth positions at one height and depth that differ only in x. The guides
            // remove or re-add the first one, and NormalStart uses up the rest.
            var allBornPos = new List<Vector3>
            {
                new Vector3(-0.537f, 0.0085f, -0.22f),
                new Vector3(-1.47f, 0.0085f, -0.22f),
                new Vector3(4.86f, 0.0085f, -0.22f),
                new Vector3(9.38f, 0.0085f, -0.22f),
                new Vector3(11.86f, 0.0085f, -0.22f),
                new Vector3(16.53f, 0.0085f, -0.22f)
            };
            // Up to five owned sprites are all placed. sceneLists then points to the same list
            // object the proxy returned, so the reordering below acts on that list.
            if (spriteLists.Count <= 5)
            {
                //获得精灵少于5个 全部放到场景
                sceneLists = spriteLists;
                Debug.Info("已获得精灵不超出上限 全部放置");
            }
            else
            {
                //拥有精灵超过5个 从数组末尾抽5个出来
                for (int i = spriteLists.Count - 5; i < spriteLists.Count; i++)
                {
                    // With more than five owned, the last five are taken: for 8 ids, indices 3
                    // through 7.
                    sceneLists.Add(spriteLists[i]);
                }
            }

            //优先显示过场携带精灵
            var tempSprite = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetTempSpriteId(true);
            // A sprite carried over from a transition goes first. If it was already selected it is
            // swapped into index 0; otherwise it overwrites index 0 and that id is dropped.
            // Example: [A,B,C] with carried sprite C becomes [C,B,A]. This needs sceneLists to
            // have at least one entry.
            if (tempSprite != null)
            {
                bool hasSprite = false;
                for (int i = 0; i < sceneLists.Count; i++)
                {
                    if (sceneLists[i] == tempSprite)
                    {
                        hasSprite = true;
                        sceneLists[i] = sceneLists[0];
                        sceneLists[0] = tempSprite;
                        break;
                    }
                }

                if (!hasSprite)
                {
                    sceneLists[0] = tempSprite;
                }
            }

            #region 检查引导关卡获得S00精灵的引导位数

            // Runs only while the toilet guide is unfinished and two or more ids are selected.
            // Slot 0 gets the newest owned sprite that is not S00, unless a carried-over sprite
            // already holds it, and slot 1 gets S00. This matches the order in which the guides
            // take ids from sceneLists.
            if (!AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlHasToiletGuide())
            {
                if (sceneLists.Count >= 2) //额外开启的精灵大于2 才进行位置判断
                {
                    string lastGetSpriteId = "";
                    string teachSpriteId = "S00";
                    if (tempSprite == null)
                    {
                        //找到最新获得精灵
                        for (int i = spriteLists.Count - 1; i >= 0; i--)
                        {
                            // Scans spriteLists from the end, so "newest" means last in the
                            // proxy's list. If every entry is S00, lastGetSpriteId stays "".
                            if (spriteLists[i] != teachSpriteId)
                            {
                                lastGetSpriteId = spriteLists[i];
                                break;
                            }
                        }

                        Debug.Info("当前最新获取精灵：" + lastGetSpriteId, Color.green);
                        //将最新获得精灵放置到第一位
                        if (sceneLists.Contains(lastGetSpriteId))
                        {
                            for (int i = 0; i < sceneLists.Count; i++)
                            {
                                if (sceneLists[i] == lastGetSpriteId)
                                {
                                    // Swapping keeps the displaced id in the list instead of
                                    // dropping it.
                                    string temp = sceneLists[0];
                                    sceneLists[0] = lastGetSpriteId;
                                    sceneLists[i] = temp;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // The newest sprite was not among the five selected, so it overwrites
                            // slot 0 and the id there is dropped.
                            sceneLists[0] = lastGetSpriteId;
                        }
                    }

                    //将S00放到第二位
                    if (sceneLists.Contains(teachSpriteId))
                    {
                        // Same swap for S00 into slot 1. lastGetSpriteId is never S00, so this
                        // cannot undo slot 0.
                        for (int i = 0; i < sceneLists.Count; i++)
                        {
                            if (sceneLists[i] == teachSpriteId)
                            {
                                string temp = sceneLists[1];
                                sceneLists[1] = teachSpriteId;
                                sceneLists[i] = temp;
                                break;
                            }
                        }
                    }
                    else if (spriteLists.Contains(teachSpriteId))
                    {
                        // S00 is owned but was not selected, so it overwrites slot 1.
                        sceneLists[1] = teachSpriteId;
                    }
                    else
                    {
                        Debug.Error("已解锁精灵中不包含：" + teachSpriteId + " 检查检查");
                    }
                }
                else
                {
                    Debug.Error("解锁精灵数量少于2 检查");
                }
            }

            #endregion

            // Set before any sprite is spawned or any guide starts.
            AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy").isShowOther = true;

            #region 是否进行过新手引导

            // Guide flags are checked in guide order, and the first unfinished one decides where
            // the chain starts. Each guide coroutine then starts the next one, and the last calls
            // NormalStart.
            if (AppCore.Facade.GetProxy<GameProxy>("GameProxy")
                .HlHasPutFridgeGuide()) //是否进行过放菜入锅引导
            {
                if (AppCore.Facade.GetProxy<GameProxy>("GameProxy")
                    .HlHasFeedGuide()) //是否进行过喂食引导
                {
                    if (AppCore.Facade.GetProxy<GameProxy>("GameProxy")
                        .HlHasToiletGuide()) //是否进行过厕所引导
                    {
                        //全通流程
                        NormalStart(sceneLists, allBornPos);
                        // NormalStart is async void, so these lines run once it reaches its first
                        // pending await. That can be before all sprites are spawned.
                        _houseProxy.PlayFestivalVoice();
                        _houseProxy.isFirstInGuide = false;
                        // The string argument labels the unlock; the same command is sent with
                        // other labels elsewhere in this block.
                        AppCore.Facade.SendNotification(HlHouseCameraCmds.CLOSE_CAMERA_LOCK_STATE, "开场流程解锁 初始化不需要引导");
                    }
                    else
                    {
                        AppCore.Facade.SendNotification(HomelandSpriteHouseCmds.FORCE_STOP_FURNITURE_INTERACTIVE);
                        // Waits for the guide window. Cancellation is swallowed, so the Destroyed
                        // check that follows is what stops the coroutine from starting after the
                        // block is gone.
                        await AppCore.UI.ShowAsync(UIs.WndGuide).SuppressCancellationThrow();

                        if (Destroyed)
                        {
                            return;
                        }

                        // The toilet guide starts with isFirstInit true because no earlier guide
                        // has spawned a sprite.
                        ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(ILRuntime.Redstone.SGlobal.CurrentScene,
                            StartToiletGuide(sceneLists, allBornPos, true));
                    }
                }
                else
                {
                    AppCore.Facade.SendNotification(HomelandSpriteHouseCmds.FORCE_STOP_FURNITURE_INTERACTIVE);
                    //未进行过喂食引导
                    //进行喂食引导
                    //引导遮罩
                    await AppCore.UI.ShowAsync(UIs.WndGuide).SuppressCancellationThrow();

                    if (Destroyed)
                    {
                        return;
                    }

                    // A null sprite makes StartFeedGuide spawn its own sprite from sceneLists[0].
                    ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(ILRuntime.Redstone.SGlobal.CurrentScene,
                        StartFeedGuide(null, sceneLists, allBornPos));
                }
            }
            else
            {
                AppCore.Facade.SendNotification(HomelandSpriteHouseCmds.FORCE_STOP_FURNITURE_INTERACTIVE);
                //未进行过放菜入锅引导
                //进行放菜入锅引导
                //引导遮罩
                await AppCore.UI.ShowAsync(UIs.WndGuide).SuppressCancellationThrow();

                if (Destroyed)
                {
                    return;
                }

                // The full chain starts here, with the put-fridge guide spawning the first sprite.
                ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(ILRuntime.Redstone.SGlobal.CurrentScene,
                    StartPutFridgeFoodGuide(sceneLists, allBornPos));
            }

            #endregion
        }

        /// <summary>
        /// 从UI放置精灵到场景
        /// </summary>
        /// <param name="spriteId"></param>
        /// <param name="bronPos"></param>
        /// <param name="spriteOptionItemWidget"></param>
        private void InitSpriteWithCallback(string spriteId, Vector3 bronPos,
            HlSpriteOptionItemWidget spriteOptionItemWidget)
        {
            // Runs first so that with five sprites present one is evicted before the new one is
            // added. Below five, it only sends the put-success notice to the option item.
            CheckIsFullSprite(spriteId, spriteOptionItemWidget);
            // The new widget is instantiated under the birth parent and appended, so it is read
            // back as the last entry.
            _sceneSprites.Add(AddWidget<HlHouseSpriteWidget>(Instantiate(_view.SpritePrefab,
                _view.SpriteBronParent.transform).transform));
            var newSprite = _sceneSprites[_sceneSprites.Count - 1];
            // Unlike the spawns in NormalStart and the guides, this passes false as the third
            // argument and no completion callback.
            newSprite.InitSprite(spriteId, bronPos, false, null);
            newSprite.SetSpriteIsCanInteractive(true);
            // The sprite starts moving at once; it is registered with the proxy right after.
            newSprite.StartMove(5f, false);
            _houseProxy.AddSceneSprite(newSprite);
        }

        /// <summary>
        /// 从UI放置精灵到场景坐下区域
        /// </summary>
        /// <param name="spriteId"></param>
        /// <param name="toolName"></param>
        /// <param name="hitTransName"></param>
        /// <param name="spriteOptionItemWidget"></param>
        private void InitSpriteToSitArea(string spriteId, string toolName, string hitTransName,
            HlSpriteOptionItemWidget spriteOptionItemWidget)
        {
            CheckIsFullSprite(spriteId, spriteOptionItemWidget);
            _sceneSprites.Add(AddWidget<HlHouseSpriteWidget>(Instantiate(_view.SpritePrefab,
                _view.SpriteBronParent.transform).transform));
            var newSprite = _sceneSprites[_sceneSprites.Count - 1];
            // No StartMove call here: the sprite is placed at the named tool and hit transform.
            newSprite.InitSpriteToSitArea(spriteId, toolName, hitTransName);
            newSprite.SetSpriteIsCanInteractive(true);
            _houseProxy.AddSceneSprite(newSprite);
        }

        /// <summary>
        /// 场景精灵已满时 移除距离镜头最远的精灵
        /// </summary>
        /// <param name="spriteId"></param>
        /// <param name="spriteOptionItemWidget"></param>
        private void CheckIsFullSprite(string spriteId, HlSpriteOptionItemWidget spriteOptionItemWidget = null)
        {
            // Only a count of exactly five causes an eviction. With any other count the UI item
            // just gets the success notice, and this method adds no sprite itself.
            if (_sceneSprites.Count != 5)
            {
                SendNotification("hlhousespritecmds_put_success_callback", spriteOptionItemWidget);
                return;
            }

            List<int> randomIndexes = new List<int>();
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                randomIndexes.Add(i);
            }

            // Shuffling before the >= comparisons means a tie in distance is won by a random
            // sprite, not by list order.
            randomIndexes.OutOfOrder();

            int farthestIndex = -1;
            float farthestDis = 0f;
            float dis;
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                var sprite = _sceneSprites[randomIndexes[i]];
                // Sprites with a mission, sprites sitting with a progress bar and the sprite the
                // ball widget holds are kept if possible.
                if (sprite.IsMissionSprite() || sprite.IsInSitWithProgress() ||
                    _houseProxy.CheckIsBallWidget(sprite))
                {
                    continue;
                }

                // Distance is measured to the main camera, so the evicted sprite is the one
                // farthest from what the player is looking at.
                dis = Vector3.Distance(sprite.transform.position, _houseProxy.mainCamera.transform.position);
                if (dis >= farthestDis)
                {
                    farthestIndex = randomIndexes[i];
                    farthestDis = dis;
                }
            }

            // Every sprite was excluded. farthestDis is still 0 here, so this second pass ignores
            // the exclusions and picks the farthest of all.
            if (farthestIndex == -1)
            {
                Debug.Info(" 直接选择最远的", Color.green);
                for (int i = 0; i < _sceneSprites.Count; i++)
                {
                    dis = Vector3.Distance(_sceneSprites[randomIndexes[i]].transform.position,
                        _houseProxy.mainCamera.transform.position);
                    if (dis >= farthestDis)
                    {
                        farthestIndex = randomIndexes[i];
                        farthestDis = dis;
                    }
                }
            }

            Debug.Info("计算 排除最远精灵：" + _sceneSprites[farthestIndex].transform.name, Color.green);
            // The option widget goes to ForceRemoveSprte, so no put-success notice is sent in this
            // branch.
            _sceneSprites[farthestIndex].ForceRemoveSprte(spriteOptionItemWidget);
        }

        /// <summary>
        /// 销毁场景中的目标精灵
        /// </summary>
        /// <param name="spriteId"></param>
        private void DestroyTargetSprite(string spriteId)
        {
            // Matches on SpriteId and removes only the first match; the method returns right
            // after.
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (spriteId == _sceneSprites[i].SpriteId)
                {
                    Debug.Info("场景销毁目标精灵：" + spriteId);
                    // A sprite riding a balloon has its balloon broken before it is removed.
                    if (_sceneSprites[i].IsInBalloon)
                    {
                        _sceneSprites[i].balloonWidget.BalloonBroken(false, true);
                    }

                    // The proxy's usage and scene lists are cleared before Dispose. RemoveAt after
                    // Dispose is fine because the loop ends with the return.
                    _houseProxy.RemoveAllUsdeSprite(_sceneSprites[i]);
                    _houseProxy.RemoveSceneSprite(_sceneSprites[i]);
                    _sceneSprites[i].Dispose(true);
                    _sceneSprites.RemoveAt(i);
                    // Also clears the HomelandProxy asset record for this id.
                    AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ClearAssetsAdd(spriteId);
                    return;
                }
            }
        }

        /// <summary>
        /// 强制使精灵退出坐下状态
        /// </summary>
        /// <param name="targetSpriteName"></param>
        /// <param name="fallPos"></param>
        /// <param name="hasAnima"></param>
        public void RevertSpriteByForce(string targetSpriteName, Vector3 fallPos, bool hasAnima)
        {
            Debug.Info("RevertSpriteByForce  targetSpriteName：" + targetSpriteName + "  ");
            // Public and null-guarded, so a call before OnRegistered does nothing.
            if (_sceneSprites == null)
            {
                return;
            }

            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                var sprite = _sceneSprites[i];
                // Matches on transform name, not SpriteId, like most handlers below.
                if (sprite.transform != null && targetSpriteName == sprite.transform.name)
                {
                    // RemoveCurrentBathTubSprite returns true when this was the tub's sprite. That
                    // sprite is saved with SetTempFormTubSprite and exits with 10 as the third
                    // argument; any other sprite exits with 0.
                    if (_houseProxy.RemoveCurrentBathTubSprite(targetSpriteName))
                    {
                        _houseProxy.SetTempFormTubSprite(sprite);
                        sprite.ExitSitState(fallPos, hasAnima, 10f);
                    }
                    else
                    {
                        sprite.ExitSitState(fallPos, hasAnima, 0f);
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// 强制将限制区域内的精灵移出
        /// </summary>
        /// <param name="limit"></param>
        private void MoveSpriteByForceJudgeLimit(Vector2 limit)
        {
            if (_sceneSprites == null)
            {
                return;
            }

            // limit.x and limit.y form an open x range. Only the first non-interacting sprite
            // inside it is pushed out, 5 units left of limit.x. For limit (10, 20), a sprite at x
            // 12 goes to x 5 and one at x 20 stays.
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                var sprite = _sceneSprites[i];
                if (sprite.transform != null && !sprite.CheckIsInInteractive() &&
                    sprite.transform.position.x > limit.x && sprite.transform.position.x < limit.y)
                {
                    sprite.StopAllMove(false, true);
                    Vector3 targetPos = sprite.transform.position;
                    targetPos.x = limit.x - 5f;
                    sprite.SetForceMoveToTarget(targetPos, false);
                    return;
                }
            }
        }

        /// <summary>
        /// 开启精灵自动跑
        /// </summary>
        public void SetSpriteAutoMoveToTarget()
        {
            // Removing the old handle first keeps only one auto-move coroutine, however often this
            // is called.
            ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Remove(_spriteAutoMoveCor);
            _spriteAutoMoveCor = ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(
                ILRuntime.Redstone.SGlobal.CurrentScene, SetSpriteAutoMoveCor());
        }

        private IEnumerator SetSpriteAutoMoveCor()
        {
            bool isCheck = true;
            // The loop has no exit of its own; it ends only when the coroutine is removed.
            while (isCheck)
            {
                // During a camera drag it checks every second. Otherwise it waits 3 seconds and
                // then tries, so a new follow sprite is chosen at most every 3 seconds.
                if (_houseProxy.IsDragCamera)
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
        /// 选择一只精灵进行跟随移动 优先任务精灵
        /// </summary>
        private void ChooseSpriteToMove()
        {
            // Nothing happens while the camera is dragged, while paused, while a sprite is already
            // followed, or when the scene has no sprites.
            if (_houseProxy.IsDragCamera || _isInPauseState || _houseProxy.CurrentFollowSprite != null ||
                _sceneSprites.Count == 0)
            {
                return;
            }

            // A sprite with a mission is always preferred.
            HlHouseSpriteWidget followSprite = _houseProxy.GetMissionSprite();
            if (followSprite == null)
            {
                List<int> randomIndexes = new List<int>();
                for (int i = 0; i < _sceneSprites.Count; i++)
                {
                    randomIndexes.Add(i);
                }

                // Random order, so any free sprite may be followed, not always the first one.
                randomIndexes.OutOfOrder();
                for (int i = 0; i < randomIndexes.Count; i++)
                {
                    var sprite = _sceneSprites[randomIndexes[i]];
                    // Sprites busy with an interaction or already forced toward a point are
                    // skipped. If all are busy, no sprite is followed this tick.
                    if (!sprite.CheckIsInInteractive() && !sprite.IsForceMoveToTarget)
                    {
                        followSprite = sprite;
                        break;
                    }
                }

                if (followSprite == null)
                {
                    return;
                }
            }

            _houseProxy.SetCurrentFollowSprite(followSprite);
            // The follow state gets the camera's current sprite movement limit.
            _houseProxy.CurrentFollowSprite.SetFollowState(_houseProxy.HouseCameraWidget.GetSpriteMoveLimit());
        }

        /// <summary>
        /// 强制任务精灵移动到目标点
        /// </summary>
        /// <param name="targetPos"></param>
        private void ForceMoveSpriteToTargetPoint(Vector3 targetPos)
        {
            // A target equal to the last one is ignored. _lastPos starts at (100,100,100), so the
            // first real target always passes.
            if (_isInPauseState || targetPos == _lastPos)
            {
                return;
            }

            _lastPos = targetPos;
            _canMoveIndex.Clear();
            _rightIndex = 0;
            // Scratch fields are reset on each call so no result from an earlier call carries
            // over.
            _distance = _tempDis = 100f;
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                // Candidates are idle, fully initialised sprites that have a mission.
                if (!_sceneSprites[i].CheckIsInInteractive() && _sceneSprites[i].HasInitEnd &&
                    _sceneSprites[i].IsMissionSprite())
                {
                    _canMoveIndex.Add(i);
                    _tempDis = Vector3.Distance(targetPos, _sceneSprites[i].transform.position);
                    // _distance starts at 100, so the flagged sprite is the nearest candidate
                    // under 100 units. If none is that close, _rightIndex keeps 0.
                    if (_tempDis < _distance)
                    {
                        _distance = _tempDis;
                        _rightIndex = i;
                    }
                }
            }

            if (_canMoveIndex.Count == 0)
            {
                return;
            }

            for (int i = 0; i < _canMoveIndex.Count; i++)
            {
                // Each candidate is released from following and sent to the target. Only the
                // sprite at _rightIndex gets true as the second argument.
                _houseProxy.RemoveCurrentFollowSprite(true, _sceneSprites[_canMoveIndex[i]]);
                _sceneSprites[_canMoveIndex[i]].SetForceMoveToTarget(targetPos, _canMoveIndex[i] == _rightIndex);
            }

            // The tip effect appears only when at least one sprite was sent.
            _houseProxy.ShowTipPosEffect(targetPos);
        }

        /// <summary>
        /// 获取引导循环语音
        /// </summary>
        /// <param name="type"></param>
        /// <param name="spriteId"></param>
        /// <returns></returns>
        private string GetLoopGuideVoceKey(string type, string spriteId)
        {
            // Maps a guide label and sprite id to a voice path. BO02, or S00 for the balloon
            // machine, gets its own clip, and any label not listed falls through to the
            // drag-balloon clip.
            switch (type)
            {
                case "喂食引导":
                    return spriteId == "BO02"
                        ? "homelandaudio.seg/homelandspritehouse/audio/voice/vjld01246.ogg"
                        : "homelandaudio.seg/homelandspritehouse/audio/voice/vjld01046.ogg";
                case "厕所引导":
                    return spriteId == "BO02"
                        ? "homelandaudio.seg/homelandspritehouse/audio/voice/vjld01247.ogg"
                        : "homelandaudio.seg/homelandspritehouse/audio/voice/vjld01224.ogg";
                case "放上马桶":
                    return spriteId == "BO02"
                        ? "homelandaudio.seg/homelandspritehouse/audio/voice/vjld01248.ogg"
                        : "homelandaudio.seg/homelandspritehouse/audio/voice/vjld01051.ogg";
                case "气球机引导":
                    return spriteId == "S00"
                        ? "homelandaudio.seg/homelandspritehouse/audio/voice/vjld01249.ogg"
                        : "homelandaudio.seg/homelandspritehouse/audio/voice/vjld01226.ogg";
                case "气球拖拽引导":
                default:
                    return "homelandaudio.seg/homelandspritehouse/audio/voice/vjld01269.ogg";
            }
        }

        #region

        /// <summary>
        /// 开始放食物到锅的引导
        /// </summary>
        /// <param name="sceneLists"></param>
        /// <param name="allBornPos"></param>
        /// <returns></returns>
        private IEnumerator StartPutFridgeFoodGuide(List<string> sceneLists, List<Vector3> allBornPos)
        {
            // Needs at least one id in sceneLists; it reads and removes index 0.
            Debug.Info("开始做菜到锅引导" + sceneLists[0]);
            var bronPos = new Vector3(-0.537f, 0.0085f, -0.22f);
            // This birth position now belongs to the guide sprite, so NormalStart must not give it
            // to another sprite.
            allBornPos.Remove(bronPos);
            bool isIniting = true;
            var currentSprite =
                AddWidget<HlHouseSpriteWidget>(Instantiate(_view.SpritePrefab, _view.SpriteBronParent.transform)
                    .transform);
            _sceneSprites.Add(currentSprite);
            _houseProxy.AddSceneSprite(currentSprite);


            // The callback clears isIniting, so the loop below polls until the sprite has finished
            // loading. The id is removed so later guides use the next one.
            currentSprite.InitSprite(sceneLists[0], bronPos, true, () => { isIniting = false; });
            sceneLists.RemoveAt(0);

            // PlayFestivalVoice's return value is used as the wait in seconds.
            yield return Coro.Wait(_houseProxy.PlayFestivalVoice());

            // The looping voice starts before the init wait, so it can play while the sprite
            // loads.
            _loopGuideVoiceCor = ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(ILRuntime.Redstone.SGlobal.CurrentScene,
                LoopGuideVoiceCor("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01186.ogg"));
            while (isIniting)
            {
                yield return null;
            }

            isIniting = true;
            // Mission data uses the pot furniture as the tool name; its completion callback
            // re-arms the isIniting wait.
            currentSprite.InitMissionData(null, FurnitureType.厨房_家具_锅.ToString(), null, FridgeFoodType.空,
                () => { isIniting = false; }, true);
            // A scene timeout shows the bubble after 2 seconds, outside this coroutine's order of
            // waits.
            ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddTimeout(ILRuntime.Redstone.SGlobal.CurrentScene,
                () => { currentSprite.ShowPop(); }, 2f);
            currentSprite.StartFeedGuide();
            _houseProxy.fridgeWidget.PrepareFridgeGuide();
            while (isIniting)
            {
                yield return null;
            }

            yield return Coro.Wait(0.15f);
            // Guide points are converted from world space to the main camera's screen, then to
            // UI-camera world space with z set to 0, so the finger sits over the 3D object on the
            // UI layer.
            var fridgeStartGuidePos = _houseProxy.fridgeWidget.StartGuideState();
            fridgeStartGuidePos = _houseProxy.mainCamera.WorldToScreenPoint(fridgeStartGuidePos);
            fridgeStartGuidePos = AppCore.UI.UICamera.ScreenToWorldPoint(fridgeStartGuidePos);
            fridgeStartGuidePos.z = 0;
            
            _houseProxy.potWidget.PreparePotGuide();
            var potEndGuidePos = _houseProxy.potWidget.GetEnterPos();
            potEndGuidePos = _houseProxy.mainCamera.WorldToScreenPoint(potEndGuidePos);
            potEndGuidePos = AppCore.UI.UICamera.ScreenToWorldPoint(potEndGuidePos);
            potEndGuidePos.z = 0;
            // Drag finger from the fridge to the pot. The 1f and false are passed through to the
            // guide window.
            AppCore.Facade.SendNotification(AppCmd.SHOW_DRAG_GUIDE_IMMEDIATELY, fridgeStartGuidePos, potEndGuidePos, 1f,
                false);

            yield return Coro.Wait(0.1f);
            // Dragging is enabled only 0.1 seconds after the finger appears.
            _houseProxy.fridgeWidget.SetGuideToolIsCanDrag();
            while (_houseProxy.fridgeWidget.IsInGuide)
            {
                yield return null;
            }

            // The finger and voice stop once the fridge step ends; the coroutine then waits for
            // the pot step, and only after that is the guide saved as done.
            AppCore.Facade.SendNotification(AppCmd.HIDE_DRAG_GUIDE);
            ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Remove(_loopGuideVoiceCor);
            while (_houseProxy.potWidget.IsInGuide)
            {
                yield return null;
            }

            // HlCompletePutFridgeGuide
            AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCompletePutFridgeGuide();
            // The same sprite is passed on, so the feed guide does not spawn another one.
            ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(ILRuntime.Redstone.SGlobal.CurrentScene,
                StartFeedGuide(currentSprite, sceneLists, allBornPos));
        }


        /// <summary>
        /// 开始喂食引导
        /// </summary>
        /// <param name="currentSprite"></param>
        /// <param name="sceneLists"></param>
        /// <param name="allBornPos"></param>
        /// <returns></returns>
        private IEnumerator StartFeedGuide(HlHouseSpriteWidget currentSprite, List<string> sceneLists,
            List<Vector3> allBornPos)
        {
            // Null when the chain starts at feeding. The sprite is then spawned the same way as in
            // the put-fridge guide, using the first birth position.
            if (currentSprite == null)
            {
                Debug.Info("从喂成品菜开始吧" + sceneLists[0]);
                var bronPos = new Vector3(-0.537f, 0.0085f, -0.22f);
                allBornPos.Remove(bronPos);
                bool isIniting = true;
                currentSprite =
                    AddWidget<HlHouseSpriteWidget>(Instantiate(_view.SpritePrefab, _view.SpriteBronParent.transform)
                        .transform);
                _sceneSprites.Add(currentSprite);
                _houseProxy.AddSceneSprite(currentSprite);
                currentSprite.InitSprite(sceneLists[0], bronPos, true, () => { isIniting = false; });
                sceneLists.RemoveAt(0);
                while (isIniting)
                {
                    yield return null;
                }

                // The feed guide mode starts only after loading, and then the festival voice is
                // waited out.
                currentSprite.StartFeedGuide();

                yield return Coro.Wait(_houseProxy.PlayFestivalVoice());
            }
            else
            {
                Debug.Info("按正常流程走的");
            }

            // The drag goes from the pot's food to the sprite's mouth, both moved into UI space.
            Vector3 startPos = _houseProxy.potWidget.StartDragFoodGuide();
            startPos = _houseProxy.mainCamera.WorldToScreenPoint(startPos);
            startPos = AppCore.UI.UICamera.ScreenToWorldPoint(startPos);
            startPos.z = 0;
            var endPot = currentSprite.MouthTransform.position;
            endPot = _houseProxy.mainCamera.WorldToScreenPoint(endPot);
            endPot = AppCore.UI.UICamera.ScreenToWorldPoint(endPot);
            endPot.z = 0;
            AppCore.Facade.SendNotification(AppCmd.SHOW_DRAG_GUIDE_IMMEDIATELY, startPos, endPot, 1f, false);
            _loopGuideVoiceCor = ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(ILRuntime.Redstone.SGlobal.CurrentScene, LoopGuideVoiceCor(GetLoopGuideVoceKey("喂食引导", currentSprite.SpriteId)));
            // Polled every frame until the sprite reports it has been fed.
            while (!currentSprite.IsFeed)
            {
                yield return null;
            }

            // Completing the mission, hiding the guide and stopping the voice come before waiting
            // for the sprite to leave guide mode.
            currentSprite.CompleteMission();
            AppCore.Facade.SendNotification(AppCmd.HIDE_GUIDE);
            ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Remove(_loopGuideVoiceCor);
            while (currentSprite.IsInGuide)
            {
                yield return null;
            }

            _houseProxy.potWidget.CompleteDragFoodGuide();
            Debug.Info("喂食结束");
            // isFirstInit stays false, so the toilet guide reuses _sceneSprites[0] instead of
            // spawning.
            ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(ILRuntime.Redstone.SGlobal.CurrentScene,
                StartToiletGuide(sceneLists, allBornPos));
        }

        /// <summary>
        /// 开始厕所引导
        /// </summary>
        /// <param name="sceneLists"></param>
        /// <param name="allBornPos"></param>
        /// <returns></returns>
        private IEnumerator StartToiletGuide(List<string> sceneLists, List<Vector3> allBornPos,
            bool isFirstInit = false)
        {
            Debug.Info("开始厕所引导");
            // The guide sprite is moved here after the bubble click, while the camera pans to x
            // 15.
            Vector3 bornPos = new Vector3(13.406f, 0.0085f, -0.22f); //初始化位置
            // 添加精灵进入场景
            bool isIniting = true;
            HlHouseSpriteWidget currentSprite;
            // Only a chain that starts at the toilet spawns a sprite here. It uses the first birth
            // position without removing it from allBornPos.
            if (isFirstInit)
            {
                currentSprite =
                    AddWidget<HlHouseSpriteWidget>(
                        Instantiate(_view.SpritePrefab,
                            _view.SpriteBronParent.transform)
                            .transform);
                _sceneSprites.Add(currentSprite);
                _houseProxy.AddSceneSprite(currentSprite);
                currentSprite.InitSprite(sceneLists[0], new Vector3(-0.537f, 0.0085f, -0.22f), true,
                    () => { isIniting = false; });
                sceneLists.RemoveAt(0);

                yield return Coro.Wait(_houseProxy.PlayFestivalVoice());
            }
            else
            {
                // The reused sprite held this position and is about to move to bornPos, so the
                // position goes back on the list, at the end, for NormalStart. After the feed
                // guide that makes five entries six again.
                allBornPos.Add(new Vector3(-0.537f, 0.0085f, -0.22f));
                // Assumes the feed guide's sprite is still the first entry of _sceneSprites.
                currentSprite = _sceneSprites[0];
                isIniting = false;
            }

            _loopGuideVoiceCor = ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(ILRuntime.Redstone.SGlobal.CurrentScene,
                LoopGuideVoiceCor(GetLoopGuideVoceKey("厕所引导", currentSprite.SpriteId)));

            while (isIniting)
            {
                yield return null;
            }

            // Cleared by the mission's click callback when the player taps the bubble.
            bool isWaitingClicking = true;


            isIniting = true;
            currentSprite.PrepareToiletGuide();
            currentSprite.InitMissionData(null, FurnitureType.厕所_家具_厕所.ToString(),
                s => { isWaitingClicking = false; },
                FridgeFoodType.空,
                () => { isIniting = false; }, true);

            while (isIniting)
            {
                yield return null;
            }

            // Toilet guide state is set before the bubble appears, and the click finger is placed
            // at the bubble's UI position.
            currentSprite.SetGuideToiletState();
            currentSprite.ShowPop();
            var clickEndPos = _houseProxy.mainCamera.WorldToScreenPoint(currentSprite.GetMisstionPopPos());
            clickEndPos = AppCore.UI.UICamera.ScreenToWorldPoint(clickEndPos);
            clickEndPos.z = 0;
            clickEndPos.x -= 30f; // 自动校正右侧两个手指的中心位置 而不是最右侧手指
            AppCore.Facade.SendNotification(AppCmd.SHOW_CLICK_GUIDE, clickEndPos);
            while (isWaitingClicking) //等待玩家点击浮想款
            {
                yield return null;
            }

            // The toilet state is paused, and the finger and voice are cleared, before the camera
            // move.
            currentSprite.PuaseGuideToiletState();
            AppCore.Facade.SendNotification(AppCmd.HIDE_CLICK_GUIDE);
            ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Remove(_loopGuideVoiceCor);
            _loopGuideVoiceCor = null;

            bool isChecking = true;
            // The camera pans to x 15 in 0.7 seconds, and its callback ends the wait. The sprite
            // is moved to bornPos at once, while the pan runs.
            _houseProxy.HouseCameraWidget.AutoMoveToTaregt(15f, () => { isChecking = false; }, 0.7f);
            currentSprite.transform.position = bornPos;
            while (isChecking)
            {
                yield return null;
            }

            currentSprite.StartToiletGuide();
            currentSprite.SetGuideToiletState();

            // 拖拽过程引导提出结束
            var spriteMousePos = currentSprite.MouthTransform.position;
            // The mouth position is read after the move so the drag finger starts at the sprite's
            // new place.
            spriteMousePos = _houseProxy.mainCamera.WorldToScreenPoint(spriteMousePos);
            spriteMousePos = AppCore.UI.UICamera.ScreenToWorldPoint(spriteMousePos);
            spriteMousePos.z = 0;
            // The end point is the first toilet widget. It is computed once, while the start is
            // recomputed each time the finger is shown again because the sprite moves.
            var endPos = _houseProxy.matongWidgets[0].transform.position;
            endPos = _houseProxy.mainCamera.WorldToScreenPoint(endPos);
            endPos = AppCore.UI.UICamera.ScreenToWorldPoint(endPos);
            endPos.z = 0;
            // Runs until the sprite leaves guide mode, which ends the drag step.
            while (currentSprite.IsInGuide)
            {
                // While the player drags, the finger and voice are cleared once, and the loop then
                // checks every 0.5 seconds.
                if (currentSprite.IsInGuideDrag)
                {
                    if (_loopGuideVoiceCor != null)
                    {
                        AppCore.Facade.SendNotification(AppCmd.HIDE_DRAG_GUIDE);
                        ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Remove(_loopGuideVoiceCor);
                        _loopGuideVoiceCor = null;
                    }

                    yield return Coro.Wait(0.5f);
                }
                else if (_loopGuideVoiceCor == null)
                {
                    // The drag was released without finishing: the finger is shown again from the
                    // current mouth position and the voice restarts.
                    spriteMousePos = currentSprite.MouthTransform.position;
                    spriteMousePos = _houseProxy.mainCamera.WorldToScreenPoint(spriteMousePos);
                    spriteMousePos = AppCore.UI.UICamera.ScreenToWorldPoint(spriteMousePos);
                    spriteMousePos.z = 0;
                    AppCore.Facade.SendNotification(AppCmd.SHOW_DRAG_GUIDE_IMMEDIATELY, spriteMousePos, endPos, 1f,
                        false);
                    _loopGuideVoiceCor = ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(
                        ILRuntime.Redstone.SGlobal.CurrentScene,
                        LoopGuideVoiceCor(GetLoopGuideVoceKey("放上马桶", currentSprite.SpriteId)));
                    currentSprite.SetGuideToiletState();
                }


                yield return null;
            }

            yield return Coro.Wait(1.1f); //播放1.1f扔东西动画
            currentSprite.CompleteMission();
            // After the 1.1-second animation the mission completes, and the sprite is made
            // non-interactive for the bedroom step.
            currentSprite.SetSpriteIsCanInteractive(false);

            AppCore.Facade.SendNotification(AppCmd.HIDE_DRAG_GUIDE);
            ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Remove(_loopGuideVoiceCor);
            _loopGuideVoiceCor = null;
            // The toilet guide is saved as done before the next step starts.
            AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCompleteToiletGuide();
            yield return Coro.Wait(0.5f);
            // With no ids left there is no sprite for the bedroom guide, so NormalStart runs
            // directly with a 2-second mission delay.
            if (sceneLists.Count == 0)
            {
                Debug.Error("当前剩余精灵为0 不足以进行卧室引导了");
                NormalStart(sceneLists, allBornPos, 2f);
            }
            else
            {
                ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(ILRuntime.Redstone.SGlobal.CurrentScene,
                    StartBedroomGuide(sceneLists, allBornPos));
            }
        }

        /// <summary>
        /// 开始卧室引导
        /// </summary>
        /// <param name="sceneLists"></param>
        /// <param name="allBornPos"></param>
        /// <returns></returns>
        private IEnumerator StartBedroomGuide(List<string> sceneLists, List<Vector3> allBornPos)
        {
            Debug.Info("开始卧室引导");
            bool isIniting = true;
            // This spawn point is not in allBornPos, so the bedroom guide uses up no shared birth
            // position.
            var bronPos = new Vector3(30f, 0.0085f, -0.44f);
            var currentSprite =
                AddWidget<HlHouseSpriteWidget>(Instantiate(_view.SpritePrefab, _view.SpriteBronParent.transform)
                    .transform);
            _sceneSprites.Add(currentSprite);
            _houseProxy.AddSceneSprite(currentSprite);
            // Takes the next id and removes it, leaving NormalStart only the ids the guides did
            // not use.
            currentSprite.InitSprite(sceneLists[0], bronPos, true, () => { isIniting = false; });
            sceneLists.RemoveAt(0);


            while (isIniting)
            {
                yield return null;
            }

            // Pauses all sprites through a notice this block also listens for.
            AppCore.Facade.SendNotification(HlHouseSpriteCmds.PAUSE_SPRITE_MOVE);
            bool isChecking = true;
            // The camera pans to x 30 over 1.2 seconds, and its callback ends the wait.
            _houseProxy.HouseCameraWidget.AutoMoveToTaregt(30f, () => { isChecking = false; }, 1.2f);
            while (isChecking)
            {
                yield return null;
            }

            _loopGuideVoiceCor = ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(ILRuntime.Redstone.SGlobal.CurrentScene,
                LoopGuideVoiceCor(GetLoopGuideVoceKey("气球机引导", currentSprite.SpriteId)));
            isIniting = true;
            currentSprite.SetSpriteIsCanInteractive(false);
            // The sprite is registered as a mission sprite, so ChooseSpriteToMove and the mission
            // draw treat it as taken.
            _houseProxy.SetCurrentMissionSprite(currentSprite);
            currentSprite.InitMissionData(_houseProxy.balloonAreaWidget,
                FurnitureType.卧室_家具_气球机.ToString(), OnClickThinkPopCallback, FridgeFoodType.空, () =>
                {
                    isIniting = false;
                }, true);
            while (isIniting)
            {
                yield return null;
            }

            Debug.Info("开始点击气球机引导");
            // The bubble is shown but cannot be clicked during the guide; it becomes clickable
            // again at the end.
            currentSprite.SetThinkPopIsCanClick(false);
            currentSprite.ShowPop();
            // The callback passed to EnterGuideState stops the loop voice as soon as the player
            // acts; the null check keeps a second stop harmless.
            _houseProxy.balloonAreaWidget.EnterGuideState(() =>
            {
                if (_loopGuideVoiceCor != null)
                {
                    ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Remove(_loopGuideVoiceCor);
                    _loopGuideVoiceCor = null;
                }
            });
            while (_houseProxy.balloonAreaWidget.IsInGuide)
            {
                yield return null;
            }
            ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Remove(_loopGuideVoiceCor);
            _loopGuideVoiceCor = null;

            Debug.Info("开始拖拽气球引导");
            _houseProxy.balloonAreaWidget.EnterDragGuideState();
            // The drag target is 0.2 units above the sprite and is computed once, because the
            // sprite stays still while paused.
            var endPos = _houseProxy.mainCamera.WorldToScreenPoint(currentSprite.transform.position + (Vector3.up * 0.2f));
            endPos = AppCore.UI.UICamera.ScreenToWorldPoint(endPos);
            // Tracks whether the drag finger and voice are showing, so each is started or stopped
            // only once per change.
            bool isShowDragGuideFinger = false;
            while (_houseProxy.balloonAreaWidget.IsInDragGuide)
            {
                if (_houseProxy.balloonAreaWidget.IsInDraggingGuideState())
                {
                    if (isShowDragGuideFinger)
                    {
                        isShowDragGuideFinger = false;
                        AppCore.Facade.SendNotification(AppCmd.HIDE_DRAG_GUIDE);
                        ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Remove(_loopGuideVoiceCor);
                        _loopGuideVoiceCor = null;
                    }
                }
                else if (!isShowDragGuideFinger)
                {
                    isShowDragGuideFinger = true;
                    // The start point is read again each time the finger is shown, from the
                    // balloon's current position.
                    var startPos = _houseProxy.balloonAreaWidget.GetBalloonPos();
                    AppCore.Facade.SendNotification(AppCmd.SHOW_DRAG_GUIDE_IMMEDIATELY, startPos, endPos, 1f, false);
                    _loopGuideVoiceCor = ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(ILRuntime.Redstone.SGlobal.CurrentScene,
                        LoopGuideVoiceCor(GetLoopGuideVoceKey("气球拖拽引导", currentSprite.SpriteId)));
                }

                yield return null;
            }

            // Ends the guide: shows the back button, clears isFirstInGuide, stops the voice, hides
            // the guide, unlocks the camera and resumes sprite movement.
            AppCore.Facade.SendNotification(AppCmd.SHOW_BACK);
            _houseProxy.isFirstInGuide = false;
            ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Remove(_loopGuideVoiceCor);
            _loopGuideVoiceCor = null;
            AppCore.Facade.SendNotification(AppCmd.HIDE_GUIDE);
            AppCore.Facade.SendNotification(HlHouseCameraCmds.CLOSE_CAMERA_LOCK_STATE, "开场初始化 引导流程结束 解锁");
            AppCore.Facade.SendNotification(HlHouseSpriteCmds.CONTINUE_SPRITE_MOVE);
            currentSprite.SetThinkPopIsCanClick(true);
            yield return Coro.Wait(1f);


            // A non-zero delay means NormalStart skips the save-sprite presentation, because that
            // branch needs delayInitMission == 0.
            NormalStart(sceneLists, allBornPos, 2f);
        }


        #endregion
        

        IEnumerator LoopGuideVoiceCor(string loopVoiceKey, string firstVoiceKey = null)
        {
            // An optional first clip plays once, with a 0.2-second gap after it.
            if (firstVoiceKey != null)
            {
                yield return Coro.Wait((Audio.Voice.Play(firstVoiceKey).Length + 0.2f));
            }

            bool isLoop = true;
            while (isLoop)
            {
                // Each loop waits for the clip's length and then 5 seconds: a 3-second clip
                // replays every 8 seconds until the coroutine is removed.
                yield return Coro.Wait(Audio.Voice.Play(loopVoiceKey).Length);
                yield return Coro.Wait(5);
            }
        }

        /// <summary>
        /// 直接初始化
        /// </summary>
        /// <param name="sceneLists"></param>
        /// <param name="allBornPos"></param>
        private async void NormalStart(List<string> sceneLists, List<Vector3> allBornPos, float delayInitMission = 0)
        {
            _houseProxy.potWidget.ShowBook();
            AppCore.Facade.SendNotification("homelandspritehousecmds_init_rubbish_data");
            //初始化精灵
            for (var i = 0; i < sceneLists.Count; i++)
            {
                // The first id gets allBornPos[0], and each later id gets a random remaining
                // entry. Every used position is removed, so no two sprites share one. With six
                // positions and five ids, the second id picks from five entries, the third from
                // four, and so on.
                var bronPos = i == 0
                    ? allBornPos[0]
                    : allBornPos[UnityEngine.Random.Range(0, allBornPos.Count)];
                allBornPos.Remove(bronPos);
                _sceneSprites.Add(AddWidget<HlHouseSpriteWidget>(Instantiate(_view.SpritePrefab,
                    _view.SpriteBronParent.transform).transform));
                // Sprites are loaded one after another. Each await is followed by a Destroyed
                // check, since the block may be removed during loading.
                await _sceneSprites[_sceneSprites.Count - 1].InitSprite(sceneLists[i], bronPos, true, null)
                    .SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }

                _houseProxy.AddSceneSprite(_sceneSprites[_sceneSprites.Count - 1]);
            }

            // count includes sprites the guides spawned, so the UI bar gets every sprite in the
            // scene.
            int count = _sceneSprites.Count;
            string[] sceneSpriteIds = new string[count];

            bool isNight = AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy")
                .ShowOtherFalseCheckIsNight();

            string teachSpriteId = "N04";
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            // The save-sprite presentation runs only if it has not been shown, there is no mission
            // delay, it is daytime, the current lesson is 6, N04 is not owned, map 2 is in
            // progress, and the player has no VIP and no expired VIP.
            if (AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetShowSaveSpriteBigPop() == false &&
                delayInitMission == 0
                && !isNight
                &&
                AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").CurrentLessonId == 6
                && !gameProxy.CheckIsTargetSpriteGet(teachSpriteId)
                && gameProxy.GetMapLearnState(2) == MapState.学习中
                && !gameProxy.IsVip() && !gameProxy.IsVipExpiry()
            )
            {
                AppCore.Facade.SendNotification(HomelandSpriteHouseCmds.FORCE_STOP_FURNITURE_INTERACTIVE);
                // Marked as shown before loading, so later entries skip it.
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").SetShowSaveSpriteBigPop(true);
                AppCore.Facade.SendNotification(HlHouseCameraCmds.OPEN_CAMERA_LOCK_STATE, "救精灵展示状态");
                // Sprites are frozen in the pop state while the large bubble shows; ids are filled
                // in here and written again on close.
                for (int i = 0; i < _sceneSprites.Count; i++)
                {
                    _sceneSprites[i].SetSpriteIsCanInteractive(false);
                    _sceneSprites[i].SetSaveSpritePopState();
                    sceneSpriteIds[i] = _sceneSprites[i].SpriteId;
                }

                Debug.Info("触发救精灵表现");
                // Loaded with this block's Token, so it is cancelled if the block goes away.
                Res.IRes<GameObject> prefab =
                    await AppCore.Res.LoadAsync<GameObject>(
                        "homelandspritehouse.seg/prefab/救精灵/救精灵_大浮想框.prefab", Token);
                if (Destroyed)
                {
                    return;
                }

                if (prefab.IsLoaded)
                {
                    // The close callback does what the normal branch does, plus PlayIdle with
                    // 0.25, and starts missions without a delay. The last argument comes from
                    // HlHasSaveSpritePopGuide.
                    AddWidget<HlHouseSaveSpritePopWidget>(Instantiate(prefab.Result,
                            AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform)
                        .ShowPop(teachSpriteId,
                            () =>
                            {
                                AppCore.Facade.SendNotification(HomelandSpriteHouseCmds.OPEN_FURNITURE_INTERACTIVE);
                                for (int i = 0; i < _sceneSprites.Count; i++)
                                {
                                    _sceneSprites[i].PlayIdle(0.25f);
                                    _sceneSprites[i].SetSpriteIsCanInteractive(true);
                                    if (_sceneSprites[i].CurrentSpriteState != SpriteState.坐着进度条)
                                    {
                                        _sceneSprites[i].StartMove(5);
                                    }

                                    sceneSpriteIds[i] = _sceneSprites[i].SpriteId;
                                }

                                Debug.Info("开始初始化 UI选择栏");
                                AppCore.Facade.SendNotification(
                                    HlHouseSpriteCmds.FIRST_INIT_UI_SPRITE_BAR,
                                    sceneSpriteIds);

                                SetSpriteAutoMoveToTarget();
                                NormalInitMission();
                            }, gameProxy.HlHasSaveSpritePopGuide());
                }
            }
            else
            {
                // Normal path: sprites become interactive at once.
                AppCore.Facade.SendNotification(HomelandSpriteHouseCmds.OPEN_FURNITURE_INTERACTIVE);
                for (int i = 0; i < _sceneSprites.Count; i++)
                {
                    _sceneSprites[i].SetSpriteIsCanInteractive(true);
                    // A sprite sitting with a progress bar is left seated instead of being told to
                    // walk.
                    if (_sceneSprites[i].CurrentSpriteState != SpriteState.坐着进度条)
                    {
                        _sceneSprites[i].StartMove(5);
                    }

                    sceneSpriteIds[i] = _sceneSprites[i].SpriteId;
                }

                Debug.Info("开始初始化 UI选择栏");
                // The UI bar gets the ids in _sceneSprites order.
                AppCore.Facade.SendNotification(HlHouseSpriteCmds.FIRST_INIT_UI_SPRITE_BAR,
                    sceneSpriteIds);

                SetSpriteAutoMoveToTarget();
                // The mission start waits delayInitMission seconds: 0 on a plain start, 2 after
                // the guides.
                await UniTask.DelaySeconds(delayInitMission).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }

                NormalInitMission();
            }
        }

        private void NormalInitMission()
        {
            // Unlocks with the same label the save-sprite presentation locked with; on the plain
            // path it is still sent.
            AppCore.Facade.SendNotification(HlHouseCameraCmds.CLOSE_CAMERA_LOCK_STATE, "救精灵展示状态");
            InitMissionData();
            // The current lesson is clamped to maxLesson before the checkpoint scan.
            int lessonId = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").CurrentLessonId;
            int maxLessonId = AppCore.Facade
                .GetProxy<ConfigProxy>("CommonProxy").maxLesson;
            if (lessonId > maxLessonId)
            {
                lessonId = maxLessonId;
            }

            // In a free checkpoint no save-sprite mission is prepared.
            if (!_houseProxy.isInFreeCheckpoint)
            {
                var configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
                // Finds the first non-gift checkpoint from the current lesson on. Lesson 4 as a
                // gift and lesson 5 not a gift gives lesson 5's id. If every lesson is a gift,
                // _saveSpriteId keeps its previous value.
                for (int i = lessonId; i <= maxLessonId; i++)
                {
                    var levelGame = configProxy.GetCheckpointGame(i);
                    if (levelGame.IsGift() == false)
                    {
                        _saveSpriteId = levelGame.SpriteOrGiftID;
                        break;
                    }
                }
            }

            // Aims for 1 concurrent mission with a single sprite, otherwise 2, minus missions
            // already running. Five sprites with one mission sprite already present means one
            // draw.
            int missionCount = 1;
            if (_sceneSprites.Count > 1)
            {
                missionCount = 2;
            }

            missionCount -= _houseProxy.GetMissionSpriteCount();
            for (int i = 0; i < missionCount; i++)
            {
                SetMisstionState();
            }

            // Shows the sprite-house scene tools under the view's tool point parent.
            AppCore.Facade.SendNotification("homelandscenetoolcardcmds_show_scene_tool", HlBuildingType.精灵之家,
                _view.SceneToolPointParent.transform);
        }

        /// <summary>
        /// 主动进行场景精灵正方任务
        /// </summary>
        private void InitMissionData()
        {
            // Mission budget by sprite count: up to 3 sprites gives 6 missions every 30 s, 4 gives
            // 10 every 25 s, and 5 or more gives 15 every 25 s.
            if (_sceneSprites.Count <= 3)
            {
                _missionCount = 6;
                _missionInterval = 30;
            }
            else if (_sceneSprites.Count < 5)
            {
                // 5只精灵才是正常的  中途精灵有丢失的情况
                _missionCount = 10;
                _missionInterval = 25;
            }
            else
            {
                _missionCount = 15;
                _missionInterval = 25;
            }

            //重置所有家具
            _houseProxy.ResetStackTargetToolMission();
            // Logs the sizes of the three pools the proxy draws tool missions from.
            Debug.Info($"可供选择普通免费道具任务数：{_houseProxy.stackToolMissionFurnitures.Count}", Color.green);
            Debug.Info($"可供选择可消耗花家具任务数：{_houseProxy.stackFlowerToolMissionFurnitures.Count}", Color.green);
            Debug.Info($"可供选择可消耗花冰箱的傲道具任务数：{_houseProxy.stackMissionFridgeFoodLists.Count}", Color.green);
        }

        /// <summary>
        /// 开始正常小游戏流程  开始添加任务 进行随机计时
        /// </summary>
        private void SetMisstionState()
        {
            // Out of budget: no retry is scheduled, so the loop stops here.
            if (_missionCount <= 0)
            {
                Debug.Info($"SetMisstionState任务耗尽 不抽咯", Color.green);
                return;
            }

            // Two mission sprites is the cap; no retry is scheduled, and the next completion
            // schedules the next draw.
            if (_houseProxy.GetMissionSpriteCount() >= 2)
            {
                Debug.Info("场上超过两只任务精灵了  不抽咯", Color.green);
                return;
            }


            HlHouseSpriteWidget hlHouseSpriteWidget = null;
            int spriteCount = _sceneSprites.Count;
            // An empty scene retries after _failInterval (15 s) instead of ending the loop.
            if (spriteCount == 0)
            {
                ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddTimeout(ILRuntime.Redstone.SGlobal.CurrentScene, SetMisstionState,
                    _failInterval);
                Debug.Info($"当前场景不存在精灵 等待{_failInterval}秒后继续寻找", Color.red);
                return;
            }

            // 将获得的场景精灵随机打乱
            List<int> randomSprites = new List<int>();
            for (int i = 0; i < spriteCount; i++)
            {
                randomSprites.Add(i);
            }

            // Random order, so missions spread across sprites instead of always going to the first
            // ones.
            randomSprites.OutOfOrder();

            //寻找可以被抽取的精灵
            for (int i = 0; i < spriteCount; i++)
            {
                // Skips sprites that already have a mission, are in an interaction, or are still
                // flagged as eating.
                if (_houseProxy.CheckIsExistTargetMissionSprite(_sceneSprites[randomSprites[i]].SpriteId))
                {
                    continue;
                }

                if (_sceneSprites[randomSprites[i]].CheckIsInInteractive())
                {
                    continue;
                }
                // 吃吃喝完成后 该精灵仍然处于 非交互状态 仍有几率会触发任务 + 判断
                if (_houseProxy.CheckIsSpriteEat(_sceneSprites[randomSprites[i]].transform.name))
                {
                    continue;
                }

                // The sprite is registered as a mission sprite before any mission data is set.
                _houseProxy.SetCurrentMissionSprite(_sceneSprites[randomSprites[i]]);
                hlHouseSpriteWidget = _sceneSprites[randomSprites[i]];
                break;
            }

            // No free sprite: retries after 15 s and leaves _missionCount unchanged.
            if (hlHouseSpriteWidget == null)
            {
                Debug.Info($"当前场景不存在可供任务精灵 等待{_failInterval}秒后继续寻找", Color.red);
                ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddTimeout(ILRuntime.Redstone.SGlobal.CurrentScene, SetMisstionState,
                    _failInterval);
                return;
            }


            if (String.IsNullOrEmpty(_saveSpriteId))
            {
                Debug.Info("不需要救精灵任务了 直接开抽家具道具", Color.yellow);
                // The oldest finished tool type updates the proxy's current tool type before the
                // draw.
                if (_finishToolType.Count > 0)
                {
                    _houseProxy.UpdateCurrentToolType(_finishToolType[0]);
                    _finishToolType.RemoveAt(0);
                }

                (HlHouseFurnitureBaseWidget furniture, HlHouseFridgeToolWidget tool) =
                    _houseProxy.GetTargetToolMission(_lastFinishMissionToolName);
                // No furniture available: retries after 15 s. The sprite chosen above is already
                // registered as a mission sprite at this point.
                if (furniture == null)
                {
                    Debug.Info($"抽取的furniture为空 不抽咯 等待{_failInterval}秒后继续寻找", Color.green);
                    ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddTimeout(ILRuntime.Redstone.SGlobal.CurrentScene, SetMisstionState,
                        _failInterval);
                    return;
                }

                var toolName = "";
                var foodType = FridgeFoodType.空;
                // Without a fridge tool the furniture's own tool name is used with the empty food
                // type; with one, the tool's name and food type are used.
                if (tool == null)
                {
                    toolName = furniture.toolName;
                }
                else
                {
                    toolName = tool.toolName;
                    foodType = tool.FoodType;
                }

                hlHouseSpriteWidget.InitMissionData(furniture, toolName, OnClickThinkPopCallback,
                    foodType);
                // Reports the assigned tool name as a task event for the sprite-house module.
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")
                    .SendTaskSend(SharjahEventProxy.SpriteHomeTaskModule.精灵之家, toolName);
            }
            else
            {
                //该任务是一个精灵
                Debug.Info("抽一个救精灵任务", Color.yellow);
                // Save-sprite mission: _saveSpriteId is cleared right away, so the next draw goes
                // back to furniture missions.
                hlHouseSpriteWidget.InitSaveSpriteMissionData(_saveSpriteId, OnClickSaveSpriteThinkPopCallback);
                _saveSpriteId = "";
            }

            // Counted only here, once a mission has been handed out.
            _missionCount--;
        }

        /// <summary>
        /// 任务点击回调
        /// </summary>
        /// <param name="spriteId"></param>
        private void OnClickThinkPopCallback(string spriteId)
        {
            // Called with the sprite id from the bubble. If the click mask is already open, the
            // bubble is only opened and no camera move happens.
            var sprite = _houseProxy.GetTargetMissionSprite(spriteId);
            if (_houseProxy.hasOpenClickMask)
            {
                sprite.OpenThinkPopClick();
                return;
            }

            // Loads the mask prefab synchronously on first use and puts it on the guide layer.
            if (_loadMaskWidget == null)
            {
                Res.IRes<GameObject> prefabRes =
                    AppCore.Res.Load<GameObject>("homeland.seg/prefab/hlloadmask.prefab");
                _loadMaskWidget = AddWidget<HlLoadMaskWidget>(Instantiate(prefabRes.Result,
                    AppCore.UI.GetLayerTransform(ViewLayer.GuideLayer)).transform);
            }

            // The click mask shows for the whole transition; both branches below hide it again.
            AppCore.Facade.SendNotification(HomelandSpriteHouseCmds.SHOW_CLICK_MASK);
            // The sprite is already at its mission area, so it is sent to the furniture without
            // the black-mask transition.
            if (sprite.CheckCurrentSpriteMissionArea())
            {
                //家门口点击 不进行过渡
                sprite.OpenThinkPopClick();
                sprite.SetForceMoveToTargetFurniturePos();
                AppCore.Facade.SendNotification(HomelandSpriteHouseCmds.HIDE_CLICK_MASK);

                // CheckGuide returns true when a guide appears, and the mission voice is then
                // skipped.
                if (_houseProxy.CheckGuide(sprite))
                {
                    //引导出现 不播放任务语音
                }
                else
                {
                    sprite.ReadMissionVoice();
                }
            }
            else
            {
                // Other input is ended and the camera locked before the black mask covers the
                // jump.
                _houseProxy.ForceEndAllInput();
                AppCore.Facade.SendNotification(HlHouseCameraCmds.OPEN_CAMERA_LOCK_STATE, "点击任务浮想款遮罩过场 OnClickThinkPopCallback");
                // The first callback runs under the mask and moves the camera and sprite to the
                // furniture. The second runs afterwards to release following, open the bubble and
                // unlock.
                _loadMaskWidget.ShowBlackMask(() =>
                {
                    _houseProxy.HouseCameraWidget.AutoMoveToTaregt(sprite.MissionFurniture.GetFurniturePos().x);
                    sprite.ForveMoveSpriteToTargetPos();
                }, () =>
                {
                    _houseProxy.RemoveCurrentFollowSprite(true, sprite);
                    sprite.OpenThinkPopClick();

                    sprite.ThinkPopJumpStopMove();
                    AppCore.Facade.SendNotification(HlHouseCameraCmds.CLOSE_CAMERA_LOCK_STATE, "点击任务浮想款遮罩过场 OnClickThinkPopCallback");
                    AppCore.Facade.SendNotification(HomelandSpriteHouseCmds.HIDE_CLICK_MASK);

                    if (_houseProxy.CheckGuide(sprite, true))
                    {
                        //引导出现 不播放任务语音
                    }
                    else
                    {
                        sprite.ReadMissionVoice();
                    }
                });
            }
        }

        /// <summary>
        /// 救精灵任务点击回调
        /// </summary>
        /// <param name="spriteId"></param>
        private void OnClickSaveSpriteThinkPopCallback(string spriteId)
        {
            var sprite = _houseProxy.GetTargetMissionSprite(spriteId);
            if (_houseProxy.hasOpenClickMask)
            {
                sprite.OpenThinkPopClick();
                return;
            }

            // isIgnoreFollowState works as a guard here: a second click during the reaction is
            // ignored until the flag is cleared 5 s after completion.
            if (sprite.isIgnoreFollowState)
            {
                return;
            }

            sprite.isIgnoreFollowState = true;
            sprite.StopAllMove();
            float audioLength = 0;
            // A random voice line plays only when the mission has no furniture; Sex == 1 picks
            // from one set of three, and any other value from the other.
            if (sprite.MissionFurniture == null)
            {
                if (sprite.Sex == 1)
                {
                    switch (UnityEngine.Random.Range(0, 3))
                    {
                        case 0:
                            audioLength =
                                Audio.Voice.Play(
                                    "homelandaudio.seg/homelandspritehouse/audio/voice/vjld01238.ogg").Length;
                            break;
                        case 1:
                            audioLength =
                                Audio.Voice.Play(
                                    "homelandaudio.seg/homelandspritehouse/audio/voice/vjld01239.ogg").Length;
                            break;
                        default:
                            audioLength =
                                Audio.Voice.Play(
                                    "homelandaudio.seg/homelandspritehouse/audio/voice/vjld01240.ogg").Length;
                            break;
                    }
                }
                else
                {
                    switch (UnityEngine.Random.Range(0, 3))
                    {
                        case 0:
                            audioLength =
                                Audio.Voice.Play(
                                    "homelandaudio.seg/homelandspritehouse/audio/voice/vjld01241.ogg").Length;
                            break;
                        case 1:
                            audioLength =
                                Audio.Voice.Play(
                                    "homelandaudio.seg/homelandspritehouse/audio/voice/vjld01242.ogg").Length;
                            break;
                        default:
                            audioLength =
                                Audio.Voice.Play(
                                    "homelandaudio.seg/homelandspritehouse/audio/voice/vjld01243.ogg").Length;
                            break;
                    }
                }
            }

            // The wait is the longer of voice and animation. With a 2.4 s voice and a 1.5 s
            // animation, idle starts at 1.5 s, the mission completes at 2.4 s and the flag clears
            // at 7.4 s.
            var animateTime = sprite.PlayDisappointed(false);
            if (animateTime > audioLength)
            {
                audioLength = animateTime;
            }

            // The null check covers a sprite destroyed before the timeout fires.
            ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddTimeout(ILRuntime.Redstone.SGlobal.CurrentScene, () =>
            {
                if (sprite != null)
                {
                    sprite.PlayIdle();
                }
            }, animateTime);
            // Completes the mission, lets the sprite walk again and, if budget remains, schedules
            // the next draw after _missionInterval.
            ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddTimeout(ILRuntime.Redstone.SGlobal.CurrentScene, () =>
            {
                _houseProxy.RemoveCurrentFollowSprite(true, sprite);
                _houseProxy.CompleteTargetMissionSprite(spriteId);
                sprite.StartMove(5);
                ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddTimeout(ILRuntime.Redstone.SGlobal.CurrentScene, () =>
                {
                    if (sprite != null)
                    {
                        sprite.isIgnoreFollowState = false;
                    }
                }, 5f);
                if (_missionCount <= 0)
                {
                    Debug.Info($"任务耗尽 不抽咯", Color.green);
                    return;
                }

                ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddTimeout(ILRuntime.Redstone.SGlobal.CurrentScene, SetMisstionState,
                    _missionInterval);
            }, audioLength);
        }

        //精灵完成任务
        private void CompleteMission(string spriteId)
        {
            HlHouseSpriteWidget sprite = _houseProxy.GetTargetMissionSprite(spriteId);
            // Ids with no mission sprite are ignored, so repeated finish notices have no effect.
            if (sprite == null)
            {
                return;
            }

            Debug.Info("开始结算方法 完成家具任务：" + sprite.SpriteId + " ： " + sprite.MissionFurniture?.toolName, Color.yellow);
            // Save-sprite missions have no furniture and leave the last tool name and the type
            // queue unchanged.
            if (sprite.MissionFurniture != null)
            {
                _lastFinishMissionToolName = sprite.MissionFurniture.toolName;
                _finishToolType.Add(sprite.MissionFurniture.toolType);
            }

            _houseProxy.CompleteTargetMissionSprite(spriteId);


            // With the budget used up, a closing voice plays instead of another draw.
            if (_missionCount <= 0)
            {
                Debug.Info($"任务耗尽 不抽咯", Color.yellow);
                Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01220.ogg");
                return;
            }

            ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddTimeout(ILRuntime.Redstone.SGlobal.CurrentScene, SetMisstionState,
                _missionInterval);
        }

        // 冰箱道具任务特殊处理
        private void CompleteFridgeToolMission(FridgeFoodType type, string spriteId)
        {
            // Looks up the mission sprite by food type and, if one is given, by sprite id.
            HlHouseSpriteWidget sprite = _houseProxy.GetTargetMissionSprite(type, spriteId);
            if (sprite == null)
            {
                return;
            }

            Debug.Info($"开始结算方法 完成道具任务：{sprite.SpriteId} ： {type}", Color.yellow);
            // The food type name becomes the last tool name, and the paid tool type is queued for
            // the next draw.
            _lastFinishMissionToolName = type.ToString();
            _houseProxy.CompleteTargetMissionSprite(sprite.SpriteId);
            _finishToolType.Add(HlHouseProxy.ToolType.付费任务道具);
            if (_missionCount <= 0)
            {
                Debug.Info($"任务耗尽 不抽咯", Color.yellow);
                Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01220.ogg");
                return;
            }

            ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddTimeout(ILRuntime.Redstone.SGlobal.CurrentScene, SetMisstionState,
                _missionInterval);
        }

        /// <summary>
        /// 检查精灵进入气球状态
        /// </summary>
        /// <param name="targetSpriteName"></param>
        /// <param name="balloonWidget"></param>
        private void CheckSpriteToBalloon(string targetSpriteName, HlHouseBalloonWidget balloonWidget)
        {
            // Matches on transform name; only the first match is acted on.
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (targetSpriteName == _sceneSprites[i].transform.name)
                {
                    _sceneSprites[i].CheckIsPutOnBalloon(balloonWidget);
                    break;
                }
            }
        }

        /// <summary>
        /// 拖拽气球 精灵被抽到空中
        /// </summary>
        /// <param name="targetSpriteName"></param>
        /// <param name="disTopY"></param>
        /// <param name="time"></param>
        private void PutBalloonToSprite(string targetSpriteName, float disTopY, float time)
        {
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (targetSpriteName == _sceneSprites[i].transform.name)
                {
                    _sceneSprites[i].EnterBalloonState(disTopY, time);
                    break;
                }
            }
        }

        /// <summary>
        /// 气球爆炸 精灵离开气球状态
        /// </summary>
        /// <param name="targetSpriteName"></param>
        private void LeaveBalloon(string targetSpriteName)
        {
            // Balloon breaks can arrive after the block is destroyed, so this returns early in
            // that case.
            if (Destroyed || _view == null)
            {
                return;
            }

            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (targetSpriteName == _sceneSprites[i].transform.name)
                {
                    _sceneSprites[i].ExitBalloonState();
                    break;
                }
            }
        }

        /// <summary>
        /// 进行精灵层级切换
        /// </summary>
        /// <param name="targetSpriteName"></param>
        /// <param name="layer"></param>
        private void ChangeSpriteLayer(string targetSpriteName, int layer)
        {
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (targetSpriteName == _sceneSprites[i].transform.name)
                {
                    _sceneSprites[i].transform.ChangeLayer(layer);
                    break;
                }
            }
        }

        private void ChangeSpriteCollider(string targetSpriteName, bool enable)
        {
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (targetSpriteName == _sceneSprites[i].transform.name)
                {
                    _sceneSprites[i].SetCollider(enable);
                    break;
                }
            }
        }

        /// <summary>
        /// 检查气球 最近的精灵并使其进入气球
        /// </summary>
        /// <param name="balloonWidget"></param>
        public void GetNearSprite(HlHouseBalloonWidget balloonWidget)
        {
            if (balloonWidget == null)
            {
                return;
            }

            // With no sprites, the balloon is released at once.
            if (_sceneSprites.Count <= 0 || _sceneSprites == null)
            {
                balloonWidget.ClickUpFlagBalloon();
                return;
            }

            _calculateSprite.Clear();
            // Compares screen x only, using a point 0.25 units above the balloon.
            var balloonX = _houseProxy.mainCamera
                .WorldToScreenPoint(balloonWidget.transform.position + Vector3.up * 0.25f).x;
            Debug.Info(
                $"=={balloonWidget.transform.name}=气球x：={balloonX}====={_houseProxy.mainCamera.WorldToScreenPoint(balloonWidget.transform.position).x}========",
                Color.yellow);
            // _sceneSprites[0] is the starting nearest sprite, but only sprites within 30 pixels
            // join the candidate list.
            var nearDis = Mathf.Abs(_houseProxy.mainCamera.WorldToScreenPoint(_sceneSprites[0].transform.position).x -
                                    balloonX);
            HlHouseSpriteWidget nearSprite = _sceneSprites[0];
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                var tempDis =
                    Mathf.Abs(_houseProxy.mainCamera.WorldToScreenPoint(_sceneSprites[i].transform.position).x -
                              balloonX);
                Debug.Info(
                    $"精灵:{_sceneSprites[i].transform.name}：==={_sceneSprites[i].transform.position.x}===={_sceneSprites[i].transform.position.z}========{tempDis}=====");
                // Example: balloon at screen x 500 and sprites at 480, 510 and 600. The first two
                // are candidates, and 510 is nearest at 10 px.
                if (tempDis < 30)
                {
                    _calculateSprite.Add(_sceneSprites[i]);
                    if (tempDis < nearDis)
                    {
                        nearDis = tempDis;
                        nearSprite = _sceneSprites[i];
                    }
                }
            }

            Debug.Info(
                $"=={balloonWidget.transform.name}=参与计算的精灵个数：====={_calculateSprite.Count}===",
                Color.yellow);
            if (_calculateSprite.Count <= 0)
            {
                balloonWidget.ClickUpFlagBalloon();
                return;
            }
            else if (_calculateSprite.Count > 1)
            {
                // Among the other candidates, one within 0.5 world units of the nearest sprite's x
                // and with a smaller z replaces it. The backwards loop keeps removal by index
                // safe.
                _calculateSprite.Remove(nearSprite);
                for (int i = _calculateSprite.Count - 1; i >= 0; i--)
                {
                    if (Mathf.Abs(_calculateSprite[i].transform.position.x - nearSprite.transform.position.x) <= 0.5f)
                    {
                        if (_calculateSprite[i].transform.position.z < nearSprite.transform.position.z)
                        {
                            nearSprite = _calculateSprite[i];
                            _calculateSprite.Remove(nearSprite);
                        }
                    }
                }

                // The chosen sprite checks whether it can take the balloon.
                nearSprite.CheckIsCanGetBalloon(balloonWidget);
                Debug.Info($"===最终最近精灵：={nearSprite.transform.name}========", Color.yellow);
            }
            else
            {
                _calculateSprite[0].CheckIsCanGetBalloon(balloonWidget);
                Debug.Info($"==0：最终最近精灵：={_calculateSprite[0].transform.name}========", Color.yellow);
            }

            // Reached only when a sprite was found; releasing the balloon above returns before
            // this.
            balloonWidget.ExitDragGuideState();
        }

        /// <summary>
        /// 放食物到精灵
        /// （食物亲自负责与精灵交互）
        /// </summary>
        /// <param name="targetSpriteName"></param>
        /// <param name="food"></param>
        /// <param name="foodTypeName"></param>
        private void PutFoodToSprite(string targetSpriteName, Transform food, string foodTypeName)
        {
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (targetSpriteName == _sceneSprites[i].transform.name)
                {
                    _sceneSprites[i].EnterEatState(food, foodTypeName, false, null);
                    break;
                }
            }
        }

        /// <summary>
        /// 放食物到精灵
        /// （食物亲自负责与精灵交互）
        /// </summary>
        /// <param name="targetSpriteName"></param>
        /// <param name="food"></param>
        /// <param name="foodTypeName"></param>
        /// <param name="foodIngredients"></param>
        private void PutCookFoodToSprite(string targetSpriteName, Transform food, string foodTypeName,
            object foodIngredients)
        {
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (targetSpriteName == _sceneSprites[i].transform.name)
                {
                    // A null ingredient list passes null; otherwise the object is cast to
                    // HlToolDes[].
                    if (foodIngredients == null)
                    {
                        _sceneSprites[i].EnterEatState(food, foodTypeName, true, null);
                    }
                    else
                    {
                        _sceneSprites[i].EnterEatState(food, foodTypeName, true, (HlToolDes[]) foodIngredients);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// 放果汁到精灵
        /// </summary>
        /// <param name="targetSpriteName"></param>
        /// <param name="juiceType"></param>
        /// <param name="juiceCup"></param>
        private void PutJuiceCupToSprite(string targetSpriteName, JuiceType juiceType, Transform juiceCup)
        {
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (targetSpriteName == _sceneSprites[i].transform.name)
                {
                    _sceneSprites[i].EnterJuiceCupState(juiceType, juiceCup);
                    break;
                }
            }
        }


        /// <summary>
        /// 放奶茶到精灵
        /// </summary>
        /// <param name="targetSpriteName"></param>
        /// <param name="teaCup"></param>
        private void PutTeaCupToSprite(string targetSpriteName, Transform teaCup)
        {
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (targetSpriteName == _sceneSprites[i].transform.name)
                {
                    _sceneSprites[i].EnterTeaCupState(teaCup);
                    break;
                }
            }
        }


        /// <summary>
        /// 放植物到精灵
        /// （食物亲自负责与精灵交互）
        /// </summary>
        /// <param name="targetSpriteName"></param>
        /// <param name="fruit"></param>
        private void PutPlantFruitToSprite(string targetSpriteName, Transform fruit)
        {
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (targetSpriteName == _sceneSprites[i].transform.name)
                {
                    _sceneSprites[i].EnterEatFruitState(fruit);
                    break;
                }
            }
        }

        /// <summary>
        /// 强制使 特殊精灵 进入吹风状态
        /// </summary>
        /// <param name="spriteName"></param>
        private void SetChuiFengState(string spriteName)
        {
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (_sceneSprites[i].transform.name == spriteName)
                {
                    _sceneSprites[i].SetChuiFenStata();
                    break;
                }
            }
        }

        /// <summary>
        /// 强制使 特定精灵 进入舞蹈状态
        /// </summary>
        /// <param name="spriteName"></param>
        /// <param name="timeLength">状态持续时间</param>
        private void SetSpriteToDance(string spriteName, float timeLength)
        {
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (_sceneSprites[i].transform.name == spriteName)
                {
                    _sceneSprites[i].SetSpriteToDance(timeLength);
                    break;
                }
            }
        }

        /// <summary>
        /// 设置精灵悬挂状态
        /// </summary>
        /// <param name="spriteName"></param>
        private void SetHangingState(string spriteName)
        {
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (_sceneSprites[i].transform.name == spriteName)
                {
                    _sceneSprites[i].SetHangingState();
                    break;
                }
            }
        }

        /// <summary>
        /// 退出精灵悬挂状态
        /// </summary>
        /// <param name="spriteName"></param>
        private void ExitHangingState(string spriteName)
        {
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (_sceneSprites[i].transform.name == spriteName)
                {
                    _sceneSprites[i].ExitHangingState();
                    break;
                }
            }
        }

        private void CheckEnterBubbleState(string spriteName)
        {
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (_sceneSprites[i].transform.name == spriteName)
                {
                    _sceneSprites[i].CheckEnterBubbleState();
                    break;
                }
            }
        }


        /// <summary>
        /// 设置泡泡状态
        /// </summary>
        /// <param name="spriteName"></param>
        private void SetBubbleState(string spriteName)
        {
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (_sceneSprites[i].transform.name == spriteName)
                {
                    _sceneSprites[i].EnterBubbleState();
                    break;
                }
            }
        }

        /// <summary>
        /// 退出泡泡状态
        /// </summary>
        /// <param name="spriteName"></param>
        private void ExitBubbleState(string spriteName)
        {
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (_sceneSprites[i].transform.name == spriteName)
                {
                    _sceneSprites[i].ExitBubbleState();
                    break;
                }
            }
        }

        /// <summary>
        /// 厕所 精灵获得 泡泡卫浴用具
        /// </summary>
        /// <param name="spriteName"></param>
        private void ToiletGetBubbleCleanTool(string spriteName)
        {
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (_sceneSprites[i].transform.name == spriteName)
                {
                    _sceneSprites[i].EnterOnFountainState();
                    break;
                }
            }
        }

        /// <summary>
        /// 厕所 精灵消耗 泡泡卫浴用具
        /// </summary>
        /// <param name="spriteName"></param>
        private void ToiletGetBubbleCleanToolFinish(string spriteName)
        {
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                if (_sceneSprites[i].transform.name == spriteName)
                {
                    _sceneSprites[i].ExitOnFountainState();
                    break;
                }
            }
        }

        /// <summary>
        /// 精灵涂鸦
        /// </summary>
        /// <param name="paintEffectType"></param>
        /// <param name="delayTimeChange"></param>
        private void SetSpriteToPaint(PaintEffectType paintEffectType, float delayTimeChange)
        {
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                // Paints only sprites in two areas: x ≥ 46 and z ≥ 1.2, or x between 46 and 47
                // with z above 0.6. Other sprites are left alone.
                if (_sceneSprites[i].transform.position.z >= 1.2f &&
                    _sceneSprites[i].transform.position.x >= 46)
                {
                    //客厅沙发桌子处的家具
                    _sceneSprites[i].SetPaint(paintEffectType, delayTimeChange);
                }
                else if (_sceneSprites[i].transform.position.x <= 47f &&
                         _sceneSprites[i].transform.position.x >= 46 &&
                         _sceneSprites[i].transform.position.z > 0.6f)
                {
                    //电视柜
                    _sceneSprites[i].SetPaint(paintEffectType, delayTimeChange);
                }
            }
        }

        //精灵追球
        private void FindTargetSpriteWidget(string spriteName, string toolName)
        {
            for (int i = 0; i < _sceneSprites.Count; i++)
            {
                // Acts only for the ball tool name; the ball widget is handed the sprite with that
                // transform name.
                if (_sceneSprites[i].transform.name == spriteName && toolName == "玩耍区_玩耍道具_球")
                {
                    _houseProxy.ballWidget.PutBallToSprite(_sceneSprites[i]);
                    break;
                }
            }
        }


        #endregion
    }
}
