/*
 * Runs the shopping sprites of the homeland supermarket scene. It spawns the
 * sprite-and-wheelbarrow widgets, passes notifications on to them, hands out timed shopping
 * missions and drives the first-visit guide sequence. FirstInitSprite builds the widget list
 * either from saved candy-return data or from the player's obtained sprites. It then calls
 * NormalInit, which starts the mission timer, unlocks camera and interaction and resumes movement,
 * or it starts the chained coroutines StartBuyCor, StartCashierCor and StartCheckOutCor. The list
 * is shared with HlSuperMarketProxy, which also holds the follow sprite, the cashier sprite and
 * the guide flags these coroutines poll every frame. ChooseMission and SetMissionState form a
 * timer loop that FINISH_MISSION restarts, with _missionCount as the remaining budget.
 */
namespace Hotfix.ChineseCharacter.Homeland
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using ILRuntime.Redstone;
    using static ILRuntime.Redstone.ILRSCoroutine;
    using UnityEngine;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;

    public class HlSuperMarketSpriteBlock : BlockMediator
    {
        /// <summary>
        /// Name handed to the base BlockMediator constructor.
        /// </summary>
        public const string NAME = "HlSuperMarketSpriteBlock";
        /// <summary>
        /// Fetched in OnRegistered. Nearly every handler and coroutine reads this proxy for camera,
        /// cashier widgets, guide flags and the follow, cashier and mission sprites.
        /// </summary>
        private HlSuperMarketProxy _hlSuperMarketProxy; // main
        /// <summary>
        /// Upper bound on sprites holding a mission at once when more than one sprite is on stage.
        /// SetMissionState subtracts the proxy's current mission count from it.
        /// </summary>
        private int _maxSceneCount = 2;
        /// <summary>
        /// Created in FirstInitSprite and assigned to the proxy's spriteList, so both see the same
        /// list instance. Handlers read its Count without a creation check, so
        /// FIRST_INIT_SCENE_SPRITE has to be handled before the other notices.
        /// </summary>
        private List<WheelBarrowAndSpriteWidget> _spriteList; // 场景里的精灵
        /// <summary>
        /// Set by PAUSE_SPRITE_MOVE and cleared by CONTINUE_SPRITE_MOVE. While true,
        /// ChooseSpriteToMove refuses to pick a follow sprite.
        /// </summary>
        private bool _isInPauseState;
        /// <summary>
        /// True while a guide loop has a drag hand on screen. It keeps the loops from re-sending
        /// the show notification every frame, and it is cleared whenever the player starts
        /// dragging.
        /// </summary>
        private bool _isGuideDrag;
        /// <summary>
        /// Handle of the buy-guide coroutine started on the first supermarket visit.
        /// </summary>
        private CoroutineID _buyCor;
        /// <summary>
        /// Handle of the cashier guide coroutine. The Cashier branch of
        /// STOP_CHSHIER_PART_FIRST_GUIDE removes it.
        /// </summary>
        private CoroutineID _cashierCor;
        /// <summary>
        /// Handle of the checkout guide coroutine. StartCashierCor or SHOW_PHONE_GUIDE starts it,
        /// and STOP_PHONE_GUIDE or the PhoneCheckout branch of STOP_CHSHIER_PART_FIRST_GUIDE
        /// removes it.
        /// </summary>
        private CoroutineID _checkOutCor;

        /// <summary>
        /// Remaining mission budget. InitMissionData sets it to 6, 10 or 15 by sprite count, or
        /// restores it after a candy return. Each argument-less FINISH_MISSION lowers it, and
        /// SAVE_MISSION_DATA stores it back.
        /// </summary>
        private int _missionCount = 0; // 抽取次数
        /// <summary>
        /// Seconds to wait before a scheduled mission draw: 30 with three or fewer sprites, 25
        /// otherwise.
        /// </summary>
        private int _missionInterval = 0; // 抽取时间
        /// <summary>
        /// Flipped between 0 and 1 for each mission handed out, so consecutive missions alternate
        /// type across draws.
        /// </summary>
        private int _randomType = 0;
        /// <summary>
        /// Pending timeout that re-runs ChooseMission or SetMissionState. Each scheduling site
        /// removes the previous one first, so at most one is pending.
        /// </summary>
        private ITimeHandler _waitMission;
        /// <summary>
        /// Handle of the delayed cashier hint. StartCashierHint starts a new one only while this is
        /// null.
        /// </summary>
        private CoroutineID _hintCor;
        /// <summary>
        /// Handle of the forced mission-guide click loop started by StartMissionHint.
        /// </summary>
        private CoroutineID _hintMissionCor;

        /// <summary>
        /// Create a new BlockMediator Instance
        /// </summary>
        public HlSuperMarketSpriteBlock() : base(NAME) {}

        /// <summary>
        /// Registers no proxies here. The supermarket proxy is looked up from the facade in
        /// OnRegistered instead.
        /// </summary>
        public override List<PureMVC.Interfaces.IProxy> RegisterProxies() => null;

        /// <summary>
        /// 在这里进行 mvc 之间的关系注册
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes() => null;

        /// <summary>
        /// 关心的消息
        /// </summary>
        /// <returns>原型消息</returns>
        public override List<string> ListenNotices()
        {
            // Each name here has a matching case in HandleNotices. Three of them come from camera
            // command sets rather than the sprite command set.
            return new List<string>()
            {
                HlSuperMarketSpriteCmds.FIRST_INIT_SCENE_SPRITE,
                HlSuperMarketSpriteCmds.PAUSE_SPRITE_MOVE,
                HlSuperMarketSpriteCmds.CONTINUE_SPRITE_MOVE,
                HlSuperMarketSpriteCmds.ADD_TOOL_IN_WHEEL_BARROW,
                HlSuperMarketSpriteCmds.REMOVE_TOOL_IN_WHEEL_BARROW,
                HlSuperMarketSpriteCmds.CHECK_IS_ALL_TOOL_OUT,
                HlSuperMarketSpriteCmds.SHOW_NEW_TOOL_IN_WHEEL_BARROW,
                HlSuperMarketSpriteCmds.CHANGE_WHEEL_BARROW_OUTLOOK,
                HlSuperMarketSpriteCmds.FINISH_MISSION,
                HlSuperMarketCameraCmds.ENTER_CASHIER_CAMERA,
                HlSuperMarketSpriteCmds.PUT_SPRITE_TO_SCENE_FROM_UI,
                HlSuperMarketSpriteCmds.CHECK_ENTER_CASHIER_STATE,
                HlSuperMarketCameraCmds.MOVE_OUT_SIDE_FINISH,
                HlHouseCameraCmds.CAMERA_DRAG_OVER,
                HlSuperMarketSpriteCmds.DESTROY_TARGET_SCENE_SPRITE,
                HlSuperMarketSpriteCmds.UPDATE_FOLLOW_SPRITE,
                HlSuperMarketSpriteCmds.SHOW_PHONE_GUIDE,
                HlSuperMarketSpriteCmds.BEGIN_CASHIER_PART_GUIDE,
                HlSuperMarketSpriteCmds.STOP_CHSHIER_PART_GUIDE,
                HlSuperMarketSpriteCmds.STOP_BUY_MISSION_GUIDE,
                HlSuperMarketSpriteCmds.STOP_CHSHIER_PART_FIRST_GUIDE,
                HlSuperMarketSpriteCmds.STOP_PHONE_GUIDE,
                HlSuperMarketSpriteCmds.SAVE_MISSION_DATA,
            };
        }

        /// <summary>
        /// 处理监听消息
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            // Args are cast by position with no length check. Each sender has to supply the layout
            // its case expects, such as an int index followed by a tool widget for
            // ADD_TOOL_IN_WHEEL_BARROW.
            switch (name)
            {
                case HlSuperMarketSpriteCmds.FIRST_INIT_SCENE_SPRITE:
                    // args[0] picks the candy-return path, which rebuilds sprites from saved
                    // HomelandProxy data.
                    this.FirstInitSprite((bool)args[0]);
                    break;

                case HlSuperMarketSpriteCmds.PAUSE_SPRITE_MOVE: // 停止所有精灵的移动
                    _isInPauseState = true;
                    // Each widget is paused but the list is left as it is, so CONTINUE_SPRITE_MOVE
                    // resumes the same set.
                    for (int i = 0; i < _spriteList.Count; i++)
                    {
                        if (_spriteList[i] != null)
                        {
                            _spriteList[i].PauseSpriteMove();
                        }
                    }

                    break;

                case HlSuperMarketSpriteCmds.CONTINUE_SPRITE_MOVE: // 恢复所有精灵的移动
                    _isInPauseState = false;

                    // An empty args resumes every sprite. A sprite id in args[0] resumes just that
                    // one; see ContinueMove.
                    ContinueMove(args);

                    break;

                case HlSuperMarketSpriteCmds.ADD_TOOL_IN_WHEEL_BARROW:
                    // hitIndex is compared with the widget's GameObject name, which the
                    // instantiate methods build as WheelBarrowAndSprite_{num}.
                    int hitIndex = (int)args[0];
                    var tool = (HlSuperMarketToolBaseWidget)args[1];
                    Audio.Sound.Play("homelandsupermarket.seg/audio/sound/sfxcgjld07003.ogg");

                    for (int i = 0; i < _spriteList.Count; i++)
                    {
                        // Contains is a substring test on names like WheelBarrowAndSprite_3, and
                        // the first widget whose name contains the index digits wins.
                        if (_spriteList[i].transform.name.Contains(hitIndex.ToString()))
                        {
                            // The tool is pushed onto the cart, its mission item is marked done,
                            // and the arrival is shown. The return then skips the fallback below
                            // that disposes the tool.
                            _spriteList[i].PushToolStack(tool, isNeedJump: true);
                            _spriteList[i].FinishShopMission(tool.ToolName);
                            _spriteList[i].ShowToolIn();
                            return;
                        }
                    }

                    // Reached only when no widget name matched. The dropped tool is disposed so it
                    // does not stay in the scene.
                    tool.Dispose(true);

                    XPI.Log.Error(string.Format("{0}---没有找到对应的对象 检查  先把道具销毁了 放置停留", hitIndex));
                    break;

                case HlSuperMarketSpriteCmds.REMOVE_TOOL_IN_WHEEL_BARROW:
                    for (int i = 0; i < _spriteList.Count; i++)
                    {
                        // Only widgets flagged isInCashier pop a tool, so sprites on the shop
                        // floor keep their stacks.
                        if (_spriteList[i] != null && _spriteList[i].isInCashier)
                        {
                            _spriteList[i].PopToolStack();
                        }
                    }

                    break;

                case HlSuperMarketSpriteCmds.CHECK_IS_ALL_TOOL_OUT:
                    for (int i = 0; i < _spriteList.Count; i++)
                    {
                        if (_spriteList[i] != null && _spriteList[i].isInCashier)
                        {
                            _spriteList[i].CheckIsAllToolOut();
                        }
                    }

                    break;

                case HlSuperMarketSpriteCmds.SHOW_NEW_TOOL_IN_WHEEL_BARROW:
                    for (int i = 0; i < _spriteList.Count; i++)
                    {
                        if (_spriteList[i] != null && _spriteList[i].isInCashier)
                        {
                            _spriteList[i].PeekNewOne();
                        }
                    }

                    break;

                case HlSuperMarketCameraCmds.ENTER_CASHIER_CAMERA:
                    for (int i = 0; i < _spriteList.Count; i++)
                    {
                        // Every sprite except the one CheckEnterCashierState chose is hidden.
                        // MOVE_OUT_SIDE_FINISH shows them all again.
                        if (_spriteList[i] != _hlSuperMarketProxy.currentWaitToCashierSprite)
                        {
                            _spriteList[i].Hide();
                        }
                    }

                    // The waiting sprite becomes the cashier sprite before EnterCashierPart runs.
                    // The guide notification comes after that, so StartCashierHintCor can read
                    // CurrentCashierSprite.
                    _hlSuperMarketProxy.SetCurrentCashierSprite(_hlSuperMarketProxy.currentWaitToCashierSprite);
                    _hlSuperMarketProxy.currentWaitToCashierSprite.EnterCashierPart();
                    AppCore.Facade.SendNotification(HlSuperMarketSpriteCmds.BEGIN_CASHIER_PART_GUIDE);
                    // If the sprite going to the cashier was the camera's follow target, a new
                    // follow sprite is picked from the rest.
                    if (_hlSuperMarketProxy.currentWaitToCashierSprite == _hlSuperMarketProxy.CurrentFollowSprite)
                    {
                        SendNotification(HlSuperMarketSpriteCmds.UPDATE_FOLLOW_SPRITE);
                    }

                    break;

                case HlSuperMarketSpriteCmds.UPDATE_FOLLOW_SPRITE:
                    // Clears the follow sprite first; otherwise ChooseSpriteToMove would exit
                    // early on the existing one.
                    _hlSuperMarketProxy.ResetCurrentFollowSprite();
                    ChooseSpriteToMove();

                    break;

                case HlSuperMarketCameraCmds.MOVE_OUT_SIDE_FINISH:
                    for (int i = 0; i < _spriteList.Count; i++)
                    {
                        _spriteList[i].Show();
                    }

                    // Once the camera has left the cashier view, every sprite is shown again and
                    // the camera position is reset.
                    SendNotification(HlSuperMarketCameraCmds.RESET_CAMERA_POS);

                    break;

                case HlSuperMarketSpriteCmds.CHANGE_WHEEL_BARROW_OUTLOOK:
                    // args[0] is the name index, matched the same way as in
                    // ADD_TOOL_IN_WHEEL_BARROW, and args[1] is the outlook value.
                    int hitIndex2 = (int)args[0];
                    for (int i = 0; i < _spriteList.Count; i++)
                    {
                        if (_spriteList[i].transform.name.Contains(hitIndex2.ToString()))
                        {
                            _spriteList[i].ChangeOutLook((int)args[1]);
                            return;
                        }
                    }

                    XPI.Log.Error(string.Format("{0}---ChangeOutLook 没有找到对应的对象 检查  ", hitIndex2));
                    break;

                case HlSuperMarketSpriteCmds.FINISH_MISSION:
                    // 参数 null 的时候 是购物完成  砍1
                    if (args == null || args.Length == 0)
                    {
                        _missionCount--;
                    }

                    // A call that carries an argument, such as the 1 sent from CheckIsFullSprite,
                    // keeps the budget but still schedules the next draw after _missionInterval
                    // seconds.
                    ChooseMission(true);
                    break;

                case HlSuperMarketSpriteCmds.PUT_SPRITE_TO_SCENE_FROM_UI: // 有新加入的精灵
                    // Places the sprite picked in the UI. When five are already on stage,
                    // CheckIsFullSprite replaces one of them.
                    InitSpriteWithCallback((string)args[0], (Vector3)args[1], (HlSpriteOptionItemWidget)args[2]);

                    // A count of one means the new sprite is the only one on stage, so a follow
                    // sprite is chosen right away.
                    if (_spriteList.Count == 1)
                    {
                        SendNotification(HlSuperMarketSpriteCmds.UPDATE_FOLLOW_SPRITE);
                    }

                    break;

                case HlSuperMarketSpriteCmds.CHECK_ENTER_CASHIER_STATE:
                    CheckEnterCashierState();
                    break;

                case HlSuperMarketSpriteCmds.SHOW_PHONE_GUIDE:
                    // The checkout guide can also start directly from here, outside the buy and
                    // cashier guide chain.
                    _checkOutCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, this.StartCheckOutCor());
                    break;

                case HlSuperMarketSpriteCmds.STOP_PHONE_GUIDE:
                    AppCore.Facade.SendNotification("appcmd_hide_drag_guide");
                    // The looping voice is stopped only when a checkout coroutine was running. The
                    // drag hand is hidden either way.
                    if (_checkOutCor != null)
                    {
                        SGlobal.CurrentScene.Coroutine.Remove(this._checkOutCor);
                        _checkOutCor = null;
                        _hlSuperMarketProxy.StopLoopGuideVoice();
                    }

                    break;

                case HlHouseCameraCmds.CAMERA_DRAG_OVER:
                    // Re-runs the follow choice once a camera drag ends, since ChooseSpriteToMove
                    // declines to pick while IsDragCamera is true.
                    ChooseSpriteToMove();
                    break;

                case HlSuperMarketSpriteCmds.DESTROY_TARGET_SCENE_SPRITE:
                    for (int i = 0; i < _spriteList.Count; i++)
                    {
                        // Matches by spriteId and removes only the first match. The inner break
                        // stops the loop before it walks the shifted indices.
                        if (_spriteList[i] != null && _spriteList[i].spriteId == (string)args[0])
                        {
                            // Follow state is read before DestroySelf so it is captured while the
                            // widget is intact.
                            bool isInFollow = _spriteList[i]._isInFollowMoving;
                            var needDestory = _spriteList[i];
                            _spriteList[i] = null;
                            _spriteList.RemoveAt(i);
                            needDestory.DestroySelf();
                            if (isInFollow)
                            {
                                // If the destroyed sprite was the one being followed, a new follow
                                // sprite is chosen.
                                AppCore.Facade.SendNotification(HlSuperMarketSpriteCmds.UPDATE_FOLLOW_SPRITE);
                            }

                            break;
                        }
                    }

                    break;

                case HlSuperMarketSpriteCmds.BEGIN_CASHIER_PART_GUIDE:
                    // The delayed cashier hint runs only once the first-visit guide is over.
                    // During that guide, StartCashierCor shows its own hints.
                    if (!_hlSuperMarketProxy.isFirstInGuide)
                    {
                        this.StartCashierHint();
                    }

                    break;

                case HlSuperMarketSpriteCmds.STOP_CHSHIER_PART_FIRST_GUIDE:
                    // Ends the first-run guide according to the cashier stage the proxy reports.
                    // The CountCheckout stage does nothing here.
                    switch ((SuperMarketState)_hlSuperMarketProxy.state)
                    {
                        case SuperMarketState.Cashier:
                            // Stops the cashier guide coroutine, its drag hand and its looping
                            // voice before NormalInit starts missions.
                            if (_cashierCor != null)
                            {
                                SGlobal.CurrentScene.Coroutine.Remove(this._cashierCor);
                                _cashierCor = null;
                                AppCore.Facade.SendNotification("appcmd_hide_drag_guide");
                                _hlSuperMarketProxy.StopLoopGuideVoice();
                            }

                            this.NormalInit();
                            // When the mission guide is already done, NormalInit has just sent
                            // CLOSE_CAMERA_LOCK_STATE, and this sends OPEN_CAMERA_LOCK_STATE right
                            // after it.
                            if (AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HasFinishSuperMarketMissionGuide())
                            {
                                SendNotification(HlSuperMarketCameraCmds.OPEN_CAMERA_LOCK_STATE, "已完成任务栏引导但没完成首次需要锁住");
                            }

                            break;

                        case SuperMarketState.PhoneCheckout:
                            // Same teardown as the Cashier branch, applied to the checkout
                            // coroutine.
                            if (_checkOutCor != null)
                            {
                                SGlobal.CurrentScene.Coroutine.Remove(this._checkOutCor);
                                _checkOutCor = null;
                                _hlSuperMarketProxy.StopLoopGuideVoice();
                                AppCore.Facade.SendNotification("appcmd_hide_drag_guide");
                            }

                            this.NormalInit();
                            if (AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HasFinishSuperMarketMissionGuide())
                            {
                                SendNotification(HlSuperMarketCameraCmds.OPEN_CAMERA_LOCK_STATE, "已完成任务栏引导但没完成首次需要锁住");
                            }

                            break;

                        case SuperMarketState.CountCheckout:
                            break;
                    }

                    break;

                case HlSuperMarketSpriteCmds.STOP_CHSHIER_PART_GUIDE:
                    // Cancels the delayed cashier hint and hides its voice and drag hand.
                    StopCashierHint();
                    break;

                case HlSuperMarketSpriteCmds.STOP_BUY_MISSION_GUIDE:
                    this.StopMissionHint();
                    break;
                case HlSuperMarketSpriteCmds.SAVE_MISSION_DATA:
                    // Stores the remaining budget so InitMissionData can restore it after a candy
                    // return.
                    AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).SetTempCandyMission(_missionCount);
                    break;
            }
        }

        private void InitSpriteWithCallback(string spriteId, Vector3 bornPos, HlSpriteOptionItemWidget spriteOptionItemWidget)
        {
            // Only forwards to CheckIsFullSprite with the same arguments.
            CheckIsFullSprite(spriteId, bornPos, spriteOptionItemWidget);
        }

        /// <summary>
        /// Reads the sprite's name aloud through HomelandProxy, places the new sprite, reports
        /// PUT_SUCCESS_CALLBACK, and finally sends FINISH_MISSION with an argument so missions are
        /// rescheduled without spending the budget.
        /// </summary>
        private void CheckIsFullSprite(string spriteId, Vector3 bornPos, HlSpriteOptionItemWidget spriteOptionItemWidget = null)
        {
            AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).ReadSpriteNameName(spriteId);

            // Five is the stage cap. When it is reached, one sprite is removed and the new one
            // takes its parent and born-point number.
            if (_spriteList.Count == 5)
            {
                // maxIndex stays -1 if no sprite qualifies. Because maxDis starts at 0, only
                // positive distances from the main camera are taken.
                int maxIndex = -1;
                float maxDis = 0;
                float curDis = 0;

                XPI.Log.Info("选择最远的且没有任务的", Color.green);

                for (var i = 0; i < _spriteList.Count; i++)
                {
                    if (!_spriteList[i].isHasMission)
                    {
                        curDis = Vector3.Distance(_spriteList[i].transform.position, _hlSuperMarketProxy.mainCamera.transform.position);
                        if (curDis > maxDis)
                        {
                            maxDis = curDis;
                            maxIndex = i;
                        }
                    }
                }

                // Every sprite holds a mission, so the farthest sprite overall is replaced. maxDis
                // is still 0 at this point, since the first pass never updated it.
                if (maxIndex == -1)
                {
                    // 场上全是有任务的  那么算法转换成寻找最远的精灵 把引索赋值
                    XPI.Log.Error("场上全是有任务的 检查检查 先替换最远的吧");
                    for (var i = 0; i < _spriteList.Count; i++)
                    {
                        curDis = Vector3.Distance(_spriteList[i].transform.position, _hlSuperMarketProxy.mainCamera.transform.position);
                        if (curDis > maxDis)
                        {
                            maxDis = curDis;
                            maxIndex = i;
                        }
                    }
                }

                XPI.Log.Info("计算 排除最远精灵：" + _spriteList[maxIndex].transform.name, Color.green);

                // The replacement keeps the removed sprite's parent and born-point number, so its
                // name index is reused.
                var targetParent = _spriteList[maxIndex].transform.parent;

                int num = _hlSuperMarketProxy.GetSpriteBornPointNum(targetParent);
                var needRemoveId = _spriteList[maxIndex].spriteId;
                _spriteList[maxIndex].DestroySelf();
                // Removed before InstanceNewOne runs, so the list holds four and the new widget is
                // appended at the end.
                _spriteList.RemoveAt(maxIndex);

                InstanceNewOne(spriteId, bornPos, targetParent, num, spriteOptionItemWidget);
                // The removed sprite's id is sent along with the option widget. The other branch
                // sends only the widget.
                SendNotification(HlSuperMarketSpriteCmds.PUT_SUCCESS_CALLBACK, string.Empty, needRemoveId, false, spriteOptionItemWidget);
            }
            else
            {
                var data = _hlSuperMarketProxy.GetSpriteBornPoint();
                InstanceNewOne(spriteId, bornPos, data.targetTrans, data.num, spriteOptionItemWidget);
                SendNotification(HlSuperMarketSpriteCmds.PUT_SUCCESS_CALLBACK, spriteOptionItemWidget);
            }

            // The argument 1 marks this as something other than a finished shopping trip, so
            // _missionCount is not lowered.
            AppCore.Facade.SendNotification(HlSuperMarketSpriteCmds.FINISH_MISSION, 1);
        }


        /// <summary>
        /// Builds a sprite at a born point and then moves it to bornPos between StopAllMove and
        /// ContinueMove, so its movement restarts from there. The new widget is read as the last
        /// list entry, which holds when the list had fewer than five entries.
        /// </summary>
        private void InstanceNewOne(string spriteId, Vector3 bornPos, Transform parent, int num, HlSpriteOptionItemWidget spriteOptionItemWidget = null)
        {
            InstantiateSpriteAndWheelBarrow(spriteId, 1, parent, num);
            var tempSprite = _spriteList[_spriteList.Count - 1];
            if (tempSprite.spriteId != spriteId)
            {
                XPI.Log.Error("实例化生成的精灵：" + tempSprite.spriteId + " 和目标精灵：" + spriteId + "不匹配 检查一下");
            }

            tempSprite.StopAllMove(false);
            tempSprite.transform.position = bornPos;
            tempSprite.ContinueMove(false);

            // Any x above 15.5 counts as outside. For example, x = 16 sets isOutSide and x = 15
            // clears it. Outside sprites are skipped by CheckEnterCashierState, SetMissionState
            // and ChooseSpriteToMove.
            tempSprite.isOutSide = bornPos.x > 15.5f;
        }

        /// <summary>
        /// 主动生成精灵
        /// </summary>
        private async void FirstInitSprite(bool isCandyBack = false)
        {
            // Builds a fresh list. The proxy's spriteList is pointed at it further down.
            _spriteList = new List<WheelBarrowAndSpriteWidget>();

            // Three sources: a candy return with no saved data spawns only the returned sprite; a
            // candy return with saved data restores one widget per entry; otherwise up to five
            // obtained sprites are spawned.
            if (isCandyBack)
            {
                var candyProxy = AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME);
                var candyData = candyProxy.GetCandySpriteData();
                string returnTempSpriteId = candyProxy.GetTempSuperMarketToCandySprite();
                if (candyData == null || candyData.Count == 0)
                {
                    // Uses born point 0 and name index 0, and this single sprite becomes the
                    // follow sprite.
                    InstantiateSpriteAndWheelBarrow(returnTempSpriteId, 1, _hlSuperMarketProxy.spriteBornPoints[0], 0);
                    // The Ready message is sent once, right after the first widget exists.
                    AppCore.Caster.Send("HomelandSuperMarket.Ready");
                    _hlSuperMarketProxy.SetCurrentFollowSprite(_spriteList[0]);
                }
                else if (candyData.Count > 0)
                {
                    for (var i = 0; i < candyData.Count; i++)
                    {
                        // Saved entry i goes to born point i and gets name index i.
                        InstantiateSpriteAndWheelBarrowByData(candyData[i], _hlSuperMarketProxy.spriteBornPoints[i], i);
                        if (i == 0)
                        {
                            AppCore.Caster.Send("HomelandSuperMarket.Ready");
                        }

                        // 标记下应该跟随的精灵 喜欢哥带回来的 跟随  没有随机跟随
                        if (candyData[i].spriteId == returnTempSpriteId)
                        {
                            _hlSuperMarketProxy.SetCurrentFollowSprite(_spriteList[i]);
                        }
                    }
                }
            }
            else
            {
                // Ids of obtained sprites. They are spawned from the end of the list backwards.
                var list = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlGetGotSprite();

                // 检查下从伙伴屋带回来的精灵 如果有置顶它 没有的话 沿用最后一个精灵的指令
                var tempId = AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).GetTempSpriteId(true);
                // Moves the returned sprite to the end so it spawns first at born point 0.
                if (tempId != null)
                {
                    bool isFindIt = false;

                    // Swap with the last element. For [a, b, c] with tempId a, the list becomes
                    // [c, b, a].
                    for (var i = 0; i < list.Count; i++)
                    {
                        if (list[i] == tempId)
                        {
                            isFindIt = true;
                            list[i] = list[^1];
                            list[^1] = tempId;
                            break;
                        }
                    }

                    if (!isFindIt)
                    {
                        // A tempId that is not in the list overwrites the last id, so the
                        // previously last sprite is not spawned.
                        list[^1] = tempId;
                    }
                }

                // At most five spawn. With eight ids, indices 7 down to 3 are used.
                int asNum = list.Count > 5 ? 5 : list.Count;

                for (var i = 0; i < asNum; i++)
                {
                    // i = 0 takes the last id, which is the returned sprite if there is one, and
                    // places it at born point 0 with name index 0.
                    InstantiateSpriteAndWheelBarrow(list[list.Count - 1 - i], 1, _hlSuperMarketProxy.spriteBornPoints[i], i);
                    if (i == 0)
                    {
                        AppCore.Caster.Send("HomelandSuperMarket.Ready");
                    }
                }
            }

            if (!isCandyBack)
            {
                // On normal entry the first spawned sprite is followed. The candy-return branches
                // set their follow sprite above.
                _hlSuperMarketProxy.SetCurrentFollowSprite(_spriteList[0]);
            }

            // The proxy holds this same list instance, so later Add and RemoveAt calls here are
            // visible through it.
            _hlSuperMarketProxy.spriteList = _spriteList;

            // The single | evaluates both operands. Either a finished buy guide or a candy return
            // skips the first-visit guide.
            if (AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HasFinishSuperMarketBuyGuide() | isCandyBack)
            {
                NormalInit(isCandyBack);
            }
            else // 这个只会是第一次进超市
            {
                // 第一次进家园的时候 隐藏除了第一只精灵的其他精灵 并且第一只精灵停在手推车并且标记 
                for (var i = 1; i < _spriteList.Count; i++)
                {
                    _spriteList[i].Hide();
                }

                // Interaction is disabled on the lone visible sprite and on the furniture while
                // the guide runs.
                _spriteList[0].SetInter(false);
                AppCore.Facade.SendNotification("homelandsupermarketcmds_force_stop_furniture_interactive");
                _hlSuperMarketProxy.SetTagInteractive(false);

                // Waits for the guide window with cancellation suppressed. The Destroyed check
                // keeps the buy guide from starting on a mediator that was destroyed in the
                // meantime.
                await AppCore.UI.ShowAsync(Main.UIs.WndGuide).SuppressCancellationThrow();

                if (!Destroyed)
                {
                    _buyCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, this.StartBuyCor());
                }
            }

            // Sends the id list to the UI bar. NormalInit also calls this when it does not return
            // early.
            InstanceSpriteBar();
        }

        /// <summary>
        /// Starts the mission loop. If the mission guide is unfinished, it makes sprites and
        /// furniture non-interactive and starts that guide; otherwise it unlocks camera and
        /// interaction, resumes movement and sends the sprite bar.
        /// </summary>
        private void NormalInit(bool isCandyBack = false)
        {
            // Missions are drawn before the guide branch, so they are issued even while the
            // mission guide runs.
            InitMissionData();
            if (!AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HasFinishSuperMarketMissionGuide())
            {
                for (var i = 0; i < _spriteList.Count; i++)
                {
                    _spriteList[i].SetInter(false);
                }

                AppCore.Facade.SendNotification("homelandsupermarketcmds_force_stop_furniture_interactive");
                _hlSuperMarketProxy.SetTagInteractive(false);
                StartMissionHint();
                return;
            }
            else
            {
                // Furniture interaction, sprite movement and tag interaction are switched back on
                // together.
                AppCore.Facade.SendNotification("homelandsupermarketcmds_open_furniture_interactive");
                AppCore.Facade.SendNotification(HlSuperMarketSpriteCmds.CONTINUE_SPRITE_MOVE);
                _hlSuperMarketProxy.SetTagInteractive(true);
            }

            SendNotification(HlSuperMarketCameraCmds.CLOSE_CAMERA_LOCK_STATE, "生成手推车及精灵结束,解锁相机状态");
            // Cleared here, so BEGIN_CASHIER_PART_GUIDE starts the delayed cashier hint from now
            // on.
            _hlSuperMarketProxy.isFirstInGuide = false;

            // The follow sprite heads back to the camera target once the guide state is cleared.
            if (_hlSuperMarketProxy.CurrentFollowSprite != null)
            {
                _hlSuperMarketProxy.CurrentFollowSprite.MoveToTargetCamera();
            }

            // CONTINUE_SPRITE_MOVE was already sent above. After a candy return, a second one is
            // sent only when GetCandyRanking returns 0.
            if (isCandyBack)
            {
                if (AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).GetCandyRanking() == 0)
                {
                    AppCore.Facade.SendNotification(HlSuperMarketSpriteCmds.CONTINUE_SPRITE_MOVE);
                }
            }
            else
            {
                AppCore.Facade.SendNotification(HlSuperMarketSpriteCmds.CONTINUE_SPRITE_MOVE);
            }

            InstanceSpriteBar();
        }

        private void InstanceSpriteBar()
        {
            // Ids are collected in list order, so the bar matches the order of sprites on stage.
            string[] array = new string[_spriteList.Count];
            for (var i = 0; i < _spriteList.Count; i++)
            {
                array[i] = _spriteList[i].spriteId;
            }

            AppCore.Facade.SendNotification(HlSuperMarketSpriteCmds.FIRST_INIT_UI_SPRITE_BAR, array);
        }

        // --精灵开始购物主线
        private IEnumerator StartBuyCor()
        {
            // Captures the follow sprite set by FirstInitSprite; the whole buy guide points at it.
            var sprite = _hlSuperMarketProxy.CurrentFollowSprite;

            _hlSuperMarketProxy.CurrentFollowSprite.StopAllMove(false);
            sprite.InstanceGuideMission();
            _hlSuperMarketProxy.isInGuide = true;
            _hlSuperMarketProxy.isInGuideDrag = false;
            _isGuideDrag = false;
            // Lets the guide tool on the fruit furniture be dragged. The loop below runs until the
            // proxy's isInGuide is cleared elsewhere.
            _hlSuperMarketProxy.fruitFurniture.SetGuideToolCanBeDrag(true);

            // Each frame: while the player drags, hide the hand and voice and wait 0.5 s.
            // Otherwise, if no hand is shown, show one once from the watermelon to the sprite.
            while (_hlSuperMarketProxy.isInGuide)
            {
                if (_hlSuperMarketProxy.isInGuideDrag)
                {
                    _hlSuperMarketProxy.StopLoopGuideVoice();
                    AppCore.Facade.SendNotification("appcmd_hide_drag_guide");
                    _isGuideDrag = false;

                    yield return Coro.Wait(0.5f);
                }
                else if (!_isGuideDrag)
                {
                    _hlSuperMarketProxy.StartLoopGuideVoice("homelandsupermarket.seg/audio/voice/vjld07101.ogg");
                    // World positions go through the main camera to screen space, then through the
                    // UI camera back to world, with z flattened to 0. Every guide below uses the
                    // same conversion.
                    var start = _hlSuperMarketProxy.waterMelonTrans.position;
                    start = _hlSuperMarketProxy.mainCamera.WorldToScreenPoint(start);
                    start = AppCore.UI.UICamera.ScreenToWorldPoint(start);
                    start.z = 0;
                    // The drag end point sits 0.2 right of and 0.4 above the sprite's position.
                    var end = sprite.transform.position + new Vector3(0.2f, 0.4f, 0f);
                    end = _hlSuperMarketProxy.mainCamera.WorldToScreenPoint(end);
                    end = AppCore.UI.UICamera.ScreenToWorldPoint(end);
                    end.z = 0;
                    AppCore.Facade.SendNotification("appcmd_show_drag_guide_immediately", start, end, 1f, false);
                    _isGuideDrag = true;
                }

                yield return null;
            }

            AppCore.Facade.SendNotification("appcmd_hide_drag_guide");
            _hlSuperMarketProxy.StopLoopGuideVoice();
            yield return Coro.Wait(0.5f);

            // Chains the cashier step. _cashierCor is what the Cashier branch of
            // STOP_CHSHIER_PART_FIRST_GUIDE removes.
            _cashierCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, this.StartCashierCor());
        }

        private IEnumerator StartCashierCor()
        {
            var sprite = _hlSuperMarketProxy.CurrentFollowSprite;

            // Waits until the sprite's cashier button object exists before pointing at it.
            while (null == sprite.SuperMarketCashierGo)
            {
                yield return null;
            }

            var pos = _hlSuperMarketProxy.mainCamera.WorldToScreenPoint(sprite.SuperMarketCashierGo.transform.position);
            pos = AppCore.UI.UICamera.ScreenToWorldPoint(pos);
            pos.z = 0;
            // The click hand sits 50 UI units right of the button.
            pos.x += 50;

            Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07102.ogg");
            AppCore.Facade.SendNotification("appcmd_show_click_guide", pos);
            // Enables the click. The wait below ends when CurrentCashierSprite is set, as
            // ENTER_CASHIER_CAMERA does.
            _hlSuperMarketProxy.isCanClick = true;

            while (_hlSuperMarketProxy.CurrentCashierSprite == null)
            {
                yield return null;
            }

            AppCore.Facade.SendNotification("appcmd_hide_click_guide");

            // Guide flags are reset before the scan-drag loop, since the buy loop ended with
            // isInGuide false.
            _hlSuperMarketProxy.isInGuide = true;
            _hlSuperMarketProxy.isInGuideDrag = false;
            _isGuideDrag = false;

            while (_hlSuperMarketProxy.isInGuide)
            {
                if (_hlSuperMarketProxy.isInGuideDrag)
                {
                    _hlSuperMarketProxy.StopLoopGuideVoice();
                    AppCore.Facade.SendNotification("appcmd_hide_drag_guide");
                    _isGuideDrag = false;

                    yield return Coro.Wait(0.5f);
                }
                else if (!_isGuideDrag)
                {
                    _hlSuperMarketProxy.StartLoopGuideVoice("homelandsupermarket.seg/audio/voice/vjld07129.ogg");

                    // 开启拖拽引导
                    var start = _hlSuperMarketProxy.CurrentCashierSprite.GetOneGoodPos();
                    start = _hlSuperMarketProxy.mainCamera.WorldToScreenPoint(start);
                    start = AppCore.UI.UICamera.ScreenToWorldPoint(start);
                    start.z = 0;
                    // The drag target is the cashier's scan part.
                    var end = _hlSuperMarketProxy._cashierWidget._scanPart.transform.position;
                    end = _hlSuperMarketProxy.mainCamera.WorldToScreenPoint(end);
                    end = AppCore.UI.UICamera.ScreenToWorldPoint(end);
                    end.z = 0;
                    AppCore.Facade.SendNotification("appcmd_show_drag_guide_immediately", start, end, 1f, false);
                    _isGuideDrag = true;
                }

                yield return null;
            }

            AppCore.Facade.SendNotification("appcmd_hide_drag_guide");

            // Chains the checkout step with the same coroutine SHOW_PHONE_GUIDE uses.
            _checkOutCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, this.StartCheckOutCor());
        }

        /// <summary>
        /// Shared by the first-visit chain and SHOW_PHONE_GUIDE. It waits for isPrePareFinish, then
        /// loops like the other guides, pointing from the phone to the count machine or from the
        /// cash to the drawer.
        /// </summary>
        private IEnumerator StartCheckOutCor()
        {
            _hlSuperMarketProxy.isInGuide = true;
            _hlSuperMarketProxy.isInGuideDrag = false;
            _isGuideDrag = false;

            while (!_hlSuperMarketProxy.isPrePareFinish)
            {
                yield return null;
            }

            while (_hlSuperMarketProxy.isInGuide)
            {
                if (_hlSuperMarketProxy.isInGuideDrag)
                {
                    _hlSuperMarketProxy.StopLoopGuideVoice();
                    AppCore.Facade.SendNotification("appcmd_hide_drag_guide");
                    _isGuideDrag = false;

                    yield return Coro.Wait(0.5f);
                }
                else if (!_isGuideDrag)
                {
                    // 开启拖拽引导
                    if (_hlSuperMarketProxy.isPhoneType)
                    {
                        _hlSuperMarketProxy.StartLoopGuideVoice("homelandsupermarket.seg/audio/voice/vjld07130.ogg");

                        var start = _hlSuperMarketProxy.PhoneWidget.transform.position;
                        start = _hlSuperMarketProxy.mainCamera.WorldToScreenPoint(start);
                        start = AppCore.UI.UICamera.ScreenToWorldPoint(start);
                        start.z = 0;
                        var end = _hlSuperMarketProxy._cashierWidget.countMachine.position;
                        end = _hlSuperMarketProxy.mainCamera.WorldToScreenPoint(end);
                        end = AppCore.UI.UICamera.ScreenToWorldPoint(end);
                        end.z = 0;
                        AppCore.Facade.SendNotification("appcmd_show_drag_guide_immediately", start, end, 1f, false);
                    }
                    else
                    {
                        _hlSuperMarketProxy.StartLoopGuideVoice("homelandsupermarket.seg/audio/voice/vjld07131.ogg");

                        var start = Vector3.zero;
                        // Coin overrides paper when both are unfinished, so the hand starts at the
                        // coin. If both are done, start stays at Vector3.zero.
                        if (!_hlSuperMarketProxy.CashWidget._paperFinish)
                        {
                            start = _hlSuperMarketProxy.CashWidget.paperMoney.transform.position;
                        }

                        if (!_hlSuperMarketProxy.CashWidget._coinFinish)
                        {
                            start = _hlSuperMarketProxy.CashWidget.coinMoney.transform.position;
                        }

                        start = _hlSuperMarketProxy.mainCamera.WorldToScreenPoint(start);
                        start = AppCore.UI.UICamera.ScreenToWorldPoint(start);
                        start.z = 0;
                        var end = _hlSuperMarketProxy._cashierWidget._cashDrawer.position;
                        end = _hlSuperMarketProxy.mainCamera.WorldToScreenPoint(end);
                        end = AppCore.UI.UICamera.ScreenToWorldPoint(end);
                        end.z = 0;
                        AppCore.Facade.SendNotification("appcmd_show_drag_guide_immediately", start, end, 1f, false);
                    }

                    _isGuideDrag = true;
                }

                yield return null;
            }

            AppCore.Facade.SendNotification("appcmd_hide_drag_guide");

            _hlSuperMarketProxy.StopLoopGuideVoice();

            // After the loop ends: on the first visit this completes the buy guide and runs
            // NormalInit; otherwise it records the second checkout guide if not yet recorded.
            if (!AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HasFinishSuperMarketBuyGuide())
            {
                _hlSuperMarketProxy.isInGuideDrag = false;
                _hlSuperMarketProxy.fruitFurniture.SetGuideToolCanBeDrag(true);

                // Marked complete before NormalInit, so later calls to FirstInitSprite take the
                // NormalInit branch instead of the first-visit guide.
                AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).CompleteSuperMarketBuyGuide();
                NormalInit(false);
                if (AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HasFinishSuperMarketMissionGuide())
                {
                    SendNotification(HlSuperMarketCameraCmds.OPEN_CAMERA_LOCK_STATE, "已完成任务栏引导但没完成首次需要锁住");
                }
            }
            else if (!AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HasFinishSuperMarketSecondCheckoutGuide())
            {
                AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).CompleteSuperMarketSecondCheckoutGuide();
            }
        }


        /// <summary>
        /// Instantiates the loaded prefab under the born point, turned 90 degrees on Y. It names it
        /// WheelBarrowAndSprite_{num}, the name HandleNotices matches hit indices against.
        /// </summary>
        private void InstantiateSpriteAndWheelBarrow(string spriteId, int wheelBarrowType, Transform point, int num)
        {
            GameObject temp = GameObject.Instantiate(AppCore.Res.Load<GameObject>("homelandsupermarket.seg/prefab/wheelbarrowandsprite.prefab").Result, point);
            temp.transform.name = string.Format("{0}_{1}", "WheelBarrowAndSprite", num);
            temp.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
            var widget = AddWidget<WheelBarrowAndSpriteWidget>(temp.transform);
            widget.Init(spriteId, wheelBarrowType);

            // Below five the widget is appended. At five it overwrites slot num instead of growing
            // the list.
            if (_spriteList.Count < 5)
            {
                _spriteList.Add(widget);
            }
            else
            {
                _spriteList[num] = widget;
            }
        }


        /// <summary>
        /// Restores a saved sprite. Construction is the same as in InstantiateSpriteAndWheelBarrow,
        /// then the position, goods and the shop, car and cashier missions are applied from data.
        /// </summary>
        private void InstantiateSpriteAndWheelBarrowByData(HomelandProxy.spriteData data, Transform point, int num)
        {
            GameObject temp = GameObject.Instantiate(AppCore.Res.Load<GameObject>("homelandsupermarket.seg/prefab/wheelbarrowandsprite.prefab").Result, point);
            temp.transform.name = string.Format("{0}_{1}", "WheelBarrowAndSprite", num);
            temp.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
            var widget = AddWidget<WheelBarrowAndSpriteWidget>(temp.transform);
            widget.Init(data.spriteId, data.wheelBarrowType);
            if (_spriteList.Count < 5)
            {
                _spriteList.Add(widget);
            }
            else
            {
                _spriteList[num] = widget;
            }

            widget.isOutSide = data.isOutSide;
            // A saved x between 3.54 and 8, exclusive, resets the sprite to the origin. For
            // example, x = 5 gives (0, 0, 0) and x = 9 keeps the saved position.
            if (data.pos.x > 3.54 && data.pos.x < 8)
            {
                // 超市概率会往右偏
                widget.transform.position = new Vector3(0, 0, 0);
            }
            else
            {
                widget.transform.position = data.pos;
            }


            // Goods not yet bagged are rebuilt as non-draggable tool widgets pushed onto the cart
            // stack, and the good count is set to match.
            if (!data.isGoodInBag)
            {
                // 生成在车车上的物品
                if (data.goodsList != null && data.goodsList.Count > 0)
                {
                    for (var i = 0; i < data.goodsList.Count; i++)
                    {
                        GameObject tool = _hlSuperMarketProxy.CreateObject(data.goodsList[i]);
                        var toolWidget = AddWidget<HlSuperMarketToolBaseWidget>(tool.transform);
                        toolWidget.InitTool();
                        toolWidget.SetIsCanDrag(false);
                        toolWidget.transform.GetChild(0).gameObject.SetActive(true);
                        widget.PushToolStack(toolWidget);
                    }

                    widget._currentGoodNum = data.goodsList.Count;
                }
            }
            else
            {
                // 生成在车车里的物品
                if (data.goodsList != null && data.goodsList.Count > 0)
                {
                    // Bagged goods are restored as names plus inactive objects inside the shopping
                    // bag, which is made visible.
                    widget.UpdateToolStrList(data.goodsList);
                    for (var i = 0; i < data.goodsList.Count; i++)
                    {
                        GameObject tool = _hlSuperMarketProxy.CreateObject(data.goodsList[i]);
                        tool.transform.DOKill();
                        tool.transform.SetParent(widget.shoppingBag.transform);
                        tool.transform.localPosition = Vector3.zero;
                        tool.transform.GetChild(0).gameObject.SetActive(true);
                        tool.SetActive(false);
                        widget.shoppingBag.gameObject.SetActive(true);
                    }
                }
            }

            if (data.isShopMission)
            {
                for (int i = 0; i < data.missionToolList.Count; i++)
                {
                    widget.InstanceMission(1, data.missionToolList);
                    _hlSuperMarketProxy.SetCurrentMissionSprite(widget);
                }

                // Shop mission items flagged in missionFinish are marked done again by index.
                for (int i = 0; i < data.missionFinish.Length; i++)
                {
                    if (data.missionFinish[i])
                    {
                        widget._superMarketMission.SetMissionFinish(i, false);
                    }
                }
            }

            if (data.isCarMission)
            {
                // A car mission is type 0 with a single item named by carMissionToolName.
                widget.InstanceMission(0, new List<string> { data.carMissionToolName.ToString() });
                _hlSuperMarketProxy.SetCurrentMissionSprite(widget);
            }

            // A finished cashier mission sets isHasMission, so CheckIsFullSprite and
            // SetMissionState treat the sprite as busy.
            if (data.isCashierMission)
            {
                widget.InstanceCashierMission();
                if (data.isFinishShopCashierMission)
                {
                    widget.isFinishShopCashier = true;
                    widget.isHasMission = true;
                    _hlSuperMarketProxy.SetCurrentMissionSprite(widget);
                }
            }
        }

        private void CheckEnterCashierState()
        {
            // 默认轮空状态是最近的 筛选出是否有等候买单按钮的 没有的话 收银台前面有货就可以进 没有的话 就不让进
            int[] numList = new int[_spriteList.Count];
            // numList starts as identity indices. For example, distances 4, 1, 3 sort to [1, 2,
            // 0].
            for (var i = 0; i < numList.Length; i++)
            {
                numList[i] = i;
            }

            // Selection sort of indices by distance to the cashier, with smaller distances placed
            // first. The three passes below scan in this order.
            for (int i = 0; i < numList.Length - 1; i++)
            {
                int k = i;
                for (int j = i + 1; j < numList.Length; j++)
                {
                    if (Vector3.Distance(_spriteList[numList[j]].transform.position, _hlSuperMarketProxy._cashierWidget.transform.position) <
                        Vector3.Distance(_spriteList[numList[k]].transform.position, _hlSuperMarketProxy._cashierWidget.transform.position))
                        k = j;
                }

                int temp = numList[k];
                numList[k] = numList[i];
                numList[i] = temp;
            }

            // Three passes in nearest-first order: a sprite waiting for checkout; otherwise one
            // with goods, inside and without a mission; otherwise one with goods that is inside.
            WheelBarrowAndSpriteWidget tempWidget = null;
            for (var i = 0; i < _spriteList.Count; i++)
            {
                if (_spriteList[numList[i]] != null && _spriteList[numList[i]].isWaitingCashier)
                {
                    tempWidget = _spriteList[numList[i]];
                    break;
                }
            }

            // 有等待的话 就选择距离收银台最近的等待精灵 否则  检查
            if (tempWidget == null)
            {
                for (var i = 0; i < _spriteList.Count; i++)
                {
                    if (_spriteList[numList[i]] != null && _spriteList[numList[i]].IsHasGoods() && _spriteList[numList[i]].isOutSide == false &&
                        _spriteList[numList[i]].isHasMission == false)
                    {
                        tempWidget = _spriteList[numList[i]];
                        break;
                    }
                }
            }

            if (tempWidget == null)
            {
                for (var i = 0; i < _spriteList.Count; i++)
                {
                    if (_spriteList[numList[i]] != null && _spriteList[numList[i]].IsHasGoods() && _spriteList[numList[i]].isOutSide == false)
                    {
                        tempWidget = _spriteList[numList[i]];
                        break;
                    }
                }
            }

            // With no candidate, a voice line plays and entry is refused. Otherwise the chosen
            // sprite is stored for ENTER_CASHIER_CAMERA.
            if (tempWidget == null)
            {
                Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07128.ogg");
                _hlSuperMarketProxy.isCanEnterCashier = false;
            }
            else
            {
                _hlSuperMarketProxy.isCanEnterCashier = true;
                _hlSuperMarketProxy.currentWaitToCashierSprite = tempWidget;
            }
        }

        // 通知精灵开始移动
        private void ChooseSpriteToMove()
        {
            if (_hlSuperMarketProxy.IsDragCamera) // 拖拽中不选择精灵 等镜头恢复正常再跟随
            {
                return;
            }

            // A paused stage keeps its current state until CONTINUE_SPRITE_MOVE clears the flag.
            if (_isInPauseState)
            {
                XPI.Log.Info("处于暂停 状态  跳出");
                return;
            }

            // An existing follow sprite is just sent back to the camera. UPDATE_FOLLOW_SPRITE
            // clears it first when a fresh choice is needed.
            if (_hlSuperMarketProxy.CurrentFollowSprite != null)
            {
                _hlSuperMarketProxy.CurrentFollowSprite.MoveToTargetCamera();
                XPI.Log.Info("已经有一只跟随了 跳出");
                return;
            }

            if (_spriteList.Count == 0)
            {
                XPI.Log.Info("场上没精灵 跳出");
                return;
            }

            // A mission sprite from the proxy is preferred. Otherwise a random sprite that is
            // neither at the cashier nor outside is picked.
            WheelBarrowAndSpriteWidget tempFollowSprite = _hlSuperMarketProxy.GetMissionSprite();
            if (tempFollowSprite == null)
            {
                XPI.Log.Info("没有任务精灵被选中");
                List<int> res = new List<int>();
                for (var i = 0; i < _spriteList.Count; i++)
                {
                    res.Add(i);
                }

                // res is then read as the random visiting order.
                ChineseCharacterUtility.OutOfOrder(res);

                for (var i = 0; i < res.Count; i++)
                {
                    var icon = _spriteList[res[i]];
                    if (icon != null && !(icon.isInCashier) && !icon.isOutSide)
                    {
                        tempFollowSprite = icon;
                        break;
                    }
                }

                if (tempFollowSprite == null)
                {
                    XPI.Log.Info("没有找到可跟随精灵");
                    return;
                }

                _hlSuperMarketProxy.SetCurrentFollowSprite(tempFollowSprite);
            }
            else
            {
                _hlSuperMarketProxy.SetCurrentFollowSprite(tempFollowSprite);
            }

            tempFollowSprite.MoveToTargetCamera();
        }

        /// <summary>
        /// With a sprite id in args[0], only that sprite resumes, through ContinueMove(true). If
        /// the proxy finds no such sprite, or args is empty, every sprite resumes.
        /// </summary>
        private void ContinueMove(object[] args)
        {
            if (args.Length != 0)
            {
                var targetSprite = _hlSuperMarketProxy.GetTargetSprite((string)args[0]);
                if (targetSprite == null)
                {
                    for (int i = 0; i < _spriteList.Count; i++)
                    {
                        if (_spriteList[i] != null)
                        {
                            _spriteList[i].ContinueMove();
                        }
                    }

                    return;
                }

                for (int i = 0; i < _spriteList.Count; i++)
                {
                    if (_spriteList[i] != null && targetSprite == _spriteList[i])
                    {
                        _spriteList[i].ContinueMove(true);
                    }
                }
            }
            else
            {
                for (int i = 0; i < _spriteList.Count; i++)
                {
                    if (_spriteList[i] != null)
                    {
                        _spriteList[i].ContinueMove();
                    }
                }
            }
        }

        protected override void OnRegistered()
        {
            // Looked up by its string name. The handlers and coroutines above depend on it being
            // set.
            _hlSuperMarketProxy = AppCore.Facade.GetProxy<HlSuperMarketProxy>("HlSuperMarketProxy");
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// With 3 or fewer sprites: 6 missions, 30 s apart. With 4: 10 missions, 25 s apart. With
        /// 5: 15 missions, 25 s apart. After a candy return the saved budget is kept, but the
        /// interval still follows this table.
        /// </summary>
        private void InitMissionData()
        {
            var ifCandyBack = AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).GetTempCandyBackToSuperMarket();
            if (ifCandyBack)
            {
                _missionCount = AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).GetTempCandyMission();
            }

            if (_spriteList.Count <= 3)
            {
                if (!ifCandyBack)
                {
                    _missionCount = 6;
                }

                _missionInterval = 30;
            }
            else if (_spriteList.Count < 5)
            {
                if (!ifCandyBack)
                {
                    _missionCount = 10;
                }

                _missionInterval = 25;
            }
            else
            {
                if (!ifCandyBack)
                {
                    _missionCount = 15;
                }

                _missionInterval = 25;
            }

            // Called without isInterval, so the first draw happens right away.
            ChooseMission();
        }

        /// <summary>
        /// While the proxy's state is not None, such as a cashier or checkout stage, it retries
        /// after 1 second and keeps isInterval. Otherwise it draws now or schedules a draw after
        /// _missionInterval seconds.
        /// </summary>
        private void ChooseMission(bool isInterval = false)
        {
            XPI.Log.Info("又开始分发新的任务了", Color.green);

            // 在做强引导 下面 cashier 或者 checkout 的时候不开启的
            if ((SuperMarketState)_hlSuperMarketProxy.state != SuperMarketState.None)
            {
                // The pending timeout is dropped first so only one retry is scheduled.
                if (_waitMission != null)
                {
                    SGlobal.CurrentScene.Time.Remove(_waitMission);
                    _waitMission = null;
                }

                _waitMission = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { ChooseMission(isInterval); }, 1f, true);
                return;
            }

            if (isInterval)
            {
                if (_waitMission != null)
                {
                    SGlobal.CurrentScene.Time.Remove(_waitMission);
                    _waitMission = null;
                }

                _waitMission = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    SetMissionState();
                }, _missionInterval, true);
            }
            else
            {
                SetMissionState();
            }
        }

        /// <summary>
        /// Hands out missions up to the allowed number: 1 when a single sprite is on stage,
        /// otherwise _maxSceneCount (2), minus missions already active. For example, five sprites
        /// with one active mission allow one new mission.
        /// </summary>
        private void SetMissionState()
        {
            XPI.Log.Info("开始抽取");
            // The budget is spent by finished shopping trips in FINISH_MISSION, not by handing out
            // missions here.
            if (_missionCount <= 0)
            {
                XPI.Log.Info("任务已经抽完了", Color.green);
                return;
            }

            int randomTypeCount = _spriteList.Count == 1 ? 1 : _maxSceneCount;

            int maxMissionCount = _hlSuperMarketProxy.GetMissionSpriteCount();
            randomTypeCount -= maxMissionCount;
            if (randomTypeCount <= 0)
            {
                XPI.Log.Info("无需再生成任务", Color.green);
                return;
            }

            int realRandomCount = 0;
            for (var i = 0; i < _spriteList.Count; i++)
            {
                // Eligible sprites have no mission and are not outside, at the cashier or waiting
                // for it. They are taken in list order.
                if (_spriteList[i] != null && !_spriteList[i].isHasMission && !_spriteList[i].isOutSide && !_spriteList[i].isInCashier && !_spriteList[i].isWaitingCashier)
                {
                    // Because _randomType is a field, types alternate 1, 0, 1 across calls.
                    _randomType = _randomType == 0 ? 1 : 0;
                    _spriteList[i].InstanceMission(_randomType);
                    _hlSuperMarketProxy.SetCurrentMissionSprite(_spriteList[i]);
                    randomTypeCount--;
                    realRandomCount++;
                    if (randomTypeCount == 0)
                    {
                        break;
                    }
                }
            }

            // If no sprite was eligible, the draw is retried after _missionInterval. When at least
            // one mission was given, the next draw waits for FINISH_MISSION.
            if (realRandomCount == 0)
            {
                if (_waitMission != null)
                {
                    SGlobal.CurrentScene.Time.Remove(_waitMission);
                    _waitMission = null;
                }

                _waitMission = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    ChooseMission(true);
                }, _missionInterval, true);
            }
        }

        /// <summary>
        /// Shows the guide window and waits 5 seconds. It then starts the looping voice and shows
        /// one drag hand from a good on the cashier sprite to the scanner; it does not loop.
        /// </summary>
        private IEnumerator StartCashierHintCor()
        {
            AppCore.UI.Show(Main.UIs.WndGuide);

            yield return Coro.Wait(5);

            _hlSuperMarketProxy.StartLoopGuideVoice("homelandsupermarket.seg/audio/voice/vjld07137.ogg");

            var start = _hlSuperMarketProxy.CurrentCashierSprite.GetOneGoodPos();
            start = _hlSuperMarketProxy.mainCamera.WorldToScreenPoint(start);
            start = AppCore.UI.UICamera.ScreenToWorldPoint(start);
            start.z = 0;
            var end = _hlSuperMarketProxy._cashierWidget._scanPart.transform.position;
            end = _hlSuperMarketProxy.mainCamera.WorldToScreenPoint(end);
            end = AppCore.UI.UICamera.ScreenToWorldPoint(end);
            end.z = 0;
            AppCore.Facade.SendNotification("appcmd_show_drag_guide_immediately", start, end, 1f, false);
        }

        private void StopCashierHint()
        {
            if (_hintCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_hintCor);
                _hintCor = null;
            }

            _hlSuperMarketProxy.StopLoopGuideVoice();
            AppCore.Facade.SendNotification("appcmd_hide_drag_guide");
        }

        private void StartCashierHint()
        {
            // Repeated BEGIN_CASHIER_PART_GUIDE notices do not start a second hint while _hintCor
            // is set.
            if (_hintCor == null)
            {
                _hintCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, this.StartCashierHintCor());
            }
        }

        private void StartMissionHint()
        {
            // Started from NormalInit when the mission guide is unfinished; STOP_BUY_MISSION_GUIDE
            // ends it.
            _hintMissionCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, this.StartMissionHintCor());
        }

        private void StopMissionHint()
        {
            // Stops the click loop, then the voice and the click hand, before handing control back
            // to normal play.
            if (_hintMissionCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_hintMissionCor);
            }

            _hlSuperMarketProxy.StopLoopGuideVoice();
            AppCore.Facade.SendNotification("appcmd_hide_click_guide");

            // Marks the mission guide complete, so later NormalInit calls take the unlocked
            // branch.
            if (!AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HasFinishSuperMarketMissionGuide())
            {
                AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).CompleteSuperMarketMissionGuide();
            }

            AppCore.Facade.SendNotification("homelandsupermarketcmds_open_furniture_interactive");
            _hlSuperMarketProxy.SetTagInteractive(true);
            SendNotification(HlSuperMarketCameraCmds.CLOSE_CAMERA_LOCK_STATE, "强引导mission模块");
            _hlSuperMarketProxy.isFirstInGuide = false;

            // Every sprite gets interaction back and resumes moving after the pause sent when the
            // guide started.
            for (var i = 0; i < _spriteList.Count; i++)
            {
                _spriteList[i].SetInter(true);
                _spriteList[i].ContinueMove();
            }

            InstanceSpriteBar();
        }

        private IEnumerator StartMissionHintCor()
        {
            // The guide window is shown and isInGuide is set. The loop below runs while that flag
            // stays true.
            _hlSuperMarketProxy.isInGuide = true;

            AppCore.UI.Show(Main.UIs.WndGuide);

            // Waits out any phone or count checkout stage before locking the camera and pausing
            // every sprite.
            while ((SuperMarketState)_hlSuperMarketProxy.state is SuperMarketState.PhoneCheckout or SuperMarketState.CountCheckout)
            {
                yield return null;
            }

            SendNotification(HlSuperMarketCameraCmds.OPEN_CAMERA_LOCK_STATE, "强引导mission模块");
            AppCore.Facade.SendNotification(HlSuperMarketSpriteCmds.PAUSE_SPRITE_MOVE);

            while (_hlSuperMarketProxy.isInGuide)
            {
                // Every 5 seconds it points a click hand 30 UI units right of a buy-mission tool
                // and reads the mission word. It stops when isInGuide turns false or the sprite
                // reports no buy mission.
                var tempSprite = _hlSuperMarketProxy.GetOneBuyMissionSprite();
                var res = tempSprite.GetBuyMission();
                if (!res.flag)
                {
                    yield break;
                }

                var pos = _hlSuperMarketProxy.mainCamera.WorldToScreenPoint(res.toolPos);
                pos = AppCore.UI.UICamera.ScreenToWorldPoint(pos);
                pos.z = 0;
                pos.x += 30;

                _hlSuperMarketProxy.ReadSpriteMissionWord(res.type, tempSprite.sex);
                Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07129.ogg");

                AppCore.Facade.SendNotification("appcmd_show_click_guide", pos);
                yield return Coro.Wait(5);
            }
        }
    }
}
