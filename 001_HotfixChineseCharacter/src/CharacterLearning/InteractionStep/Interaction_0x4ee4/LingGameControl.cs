/*
 * Runs a pencil-collecting race between the player character and an NPC. StartGame opens a
 * two-sided progress bar, moves the camera, introduces both characters and spawns pencils from
 * random pools at the child points of "PencilPos". Each pickup, whether the player's pencil flies
 * to the bar or the NPC's disappears, ends in RemoveCurPancil: it advances the bar, restarts the
 * idle hints and calls ChangeLevel. ChangeLevel spawns the next round when the current one is
 * empty, and after the third round GameOverMethod compares scores, poses both characters and runs
 * finishAction. On TV devices, button input replaces the drag-gesture hints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using static Hotfix.Audio;
using Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager;
using UnityEngine.AI;
using XPI;
using Hotfix.ChineseCharacter;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ee4
{
    
    public class LingGameControl : BaseWidgetWithSObject
    {
        public Transform CameraPos { get; private set; }
        public Transform PencilPosParent { get; private set; }
        /// <summary>
        /// Invoked 4.2 seconds after game over, if it is not null.
        /// </summary>
        public Action finishAction = null;
        public LingPlayerControl playerControl;
        public LingNpcControl npcControl;
        Camera _mainCamera;
        /// <summary>
        /// Pencils per round, indexed by level. Initialize overwrites it with {2, 6, 8}, and
        /// GenerateProp spawns nothing once level reaches its length.
        /// </summary>
        public int[] levelNum;
        public int level; //当前关卡
        public ItemPoolWidget[] pencilPools;
        /// <summary>
        /// Every child of PencilPosParent, in hierarchy order. Index 0 holds the lone guide pencil
        /// and is excluded from round 0.
        /// </summary>
        private List<Transform> _pencilTFs = new List<Transform>();
        private List<Transform> _curPencilPosTFs = new List<Transform>() ; //当前关卡的笔的位置
        /// <summary>
        /// Pencils still collectable. The NPC picks its targets from here, and the round ends when
        /// this list empties.
        /// </summary>
        private List<LingPropItem> _curPencilItems = new List<LingPropItem>();
        /// <summary>
        /// Pencils the idle hint may point at. Entries leave only through RemoveCurTipPencil, so
        /// this list is kept apart from _curPencilItems.
        /// </summary>
        private List<LingPropItem> _curTipPencilItems = new List<LingPropItem>();
        [Header("结束遮罩位置")]
        public Transform[] endShowPos;
        /// <summary>
        /// One-shot timer for the gesture hint. _hander2 repeats the voice hint after pickups, and
        /// _hander3 repeats it from FirstNoOperateTip.
        /// </summary>
        private ITimeHandler _hander1;
        private List<ITimeHandler> _hander2;
        private List<ITimeHandler> _hander3;
        /// <summary>
        /// Appended to each spawned pencil's name, which then becomes its _itemsDic key;
        /// Dictionary.Add throws if a key repeats.
        /// </summary>
        private int _itemIndex = 0;
        public Dictionary<string,ItemInPoolBaseWidget> _itemsDic = null;
        private bool _isFirstGuide = true; //是否第一次新手引导
        private bool _isTV = false; //是否是tv
        /// <summary>
        /// The pencil the current gesture hint points at. CheckIsCurProp cancels the pending hint
        /// when this pencil is taken.
        /// </summary>
        private LingPropItem _tipProp = null;
        private NavMeshHit _navMeshHit;
        private PlayerInputProxy _playerInputProxy;
        private PlayerInputWidget _playerInputWidget;
        protected LingGameControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // PencilPos children are the spawn points gathered in Initialize.
            CameraPos = BaseView.FindObject("CameraPos", transform).transform;
            PencilPosParent = BaseView.FindObject("PencilPos", transform).transform;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _itemsDic = new Dictionary<string, ItemInPoolBaseWidget>();
            // Order matters, because GenerateProp treats the first child as the guide point.
            for (int i = 0; i < PencilPosParent.childCount; i++)
            {
                _pencilTFs.Add(PencilPosParent.GetChild(i));
            }

            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
            // Hard-set here, replacing any value assigned in the inspector: 2, 6 and 8 pencils, so
            // a full game has three rounds.
            levelNum = new int[] { 2, 6, 8 };
            // Replaced with two end-pose points. MoveToEndPos treats index 0 as the left slot and
            // index 1 as the right slot.
            endShowPos = new Transform[2];
            endShowPos[0] = transform.Find("BookPointParent/OriPlayerPos");
            endShowPos[1] = transform.Find("BookPointParent/OriNPCPos");
        }

        /// <summary>
        /// 释放处理
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            // The bar window is closed only if it is still open, so dispose works both during and
            // after a game.
            if (AppCore.UI.IsShowing(UIs.WndDoubleCompetitionBar))
            {
                AppCore.UI.Close(UIs.WndDoubleCompetitionBar);
            }
        }

        public void InitGame()
        {
        }

        public void StartGame()
        {
            // Must be set before AddTVInput, and it is read again by every hint method.
            _isTV = ChineseCharacterUtility.IsTV();
            AddTVInput();
            ChineseCharacterUtility.StartCor(RefSObject, SetStartGame()); 
        }

        /// <summary>
        /// Timed intro sequence: show the bar, move the camera, scale the bar in, spawn the player,
        /// wait out the intro voice, spawn the NPC, spawn pencils, then enable dragging.
        /// </summary>
        IEnumerator SetStartGame()
        {
            AppCore.UI.Show(UIs.WndDoubleCompetitionBar);
            InitBar();
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPos);
            yield return Coro.Wait(0.5f);
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar", new UI_Wnd_DoubleCompetitionBarMediator.ShowBarParams() { scale = 1f, duration = 0.3f, callback = null });
            yield return Coro.Wait(0.3f);
            playerControl.InitPlayer();
            // Waits for the full length of the intro voice clip before the NPC appears.
            yield return Coro.Wait(Voice.Play("z_0x4ee4" + ".seg/audio/voice/vxzling001.ogg").Length);
            npcControl.InitNPC(() =>
            {
                playerControl.MagnetEF.Play();
            });
            yield return Coro.Wait(0.4f);
            // _isFirstGuide is still true here, so this spawns only the single guide pencil.
            GenerateProp();
            yield return Coro.Wait(0.8f);
            playerControl.StartInitDrag();
            TVButtonListenSwitch(true);
        }

        private void InitBar()
        {
            string yellowUrl = "z_0x4ee4" + ".seg/texture/冠军标识.png";
            string blueUrl = "z_0x4ee4" + ".seg/texture/蓝色-今.png";
            string redUrl = "z_0x4ee4" + ".seg/texture/红色-今.png";
            // The three texture paths are sent in yellow, red, blue order.
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar", yellowUrl, redUrl, blueUrl);
        }

        /// <summary>
        /// 生成道具
        /// </summary>
        void GenerateProp()
        {
            // ChangeLevel calls this right after GameOverMethod with level 3. This guard turns
            // that call into a no-op.
            if (level >= levelNum.Length)
            {
                return;
            }
            // During the guide, one pencil goes to point 0 whatever the level.
            if (_isFirstGuide)
            {
                SpawnProp(GetWantPropPool(), _pencilTFs[0]);
                return;
            }
            _curPencilPosTFs.Clear();
            if (level == 0)
            {
                // Round 0 picks its 2 points from every spawn point except point 0.
                _curPencilPosTFs = MultiRange(_pencilTFs, levelNum[level], _pencilTFs[0]);
                for (int i = 0; i < levelNum[level]; i++)
                {
                    SpawnProp(GetWantPropPool(), _curPencilPosTFs[i]);
                }

                return;
            }

            // Later rounds may use any point, point 0 included.
            _curPencilPosTFs = MultiRange(_pencilTFs, levelNum[level]);
            for (int i = 0; i < levelNum[level]; i++)
            {
                SpawnProp(GetWantPropPool(), _curPencilPosTFs[i]);
            }
        }

        /// <summary>
        /// Takes a pooled pencil, registers it in both lists and the dictionary, then places it at
        /// tf through InitProp.
        /// </summary>
        void SpawnProp(ItemPoolWidget propPool,Transform tf)
        {
            LingPropItem prop = propPool.GetItemByType<LingPropItem>();
            _curPencilItems.Add(prop);
            _curTipPencilItems.Add(prop);
            prop.gameObject.name += _itemIndex.ToString();
            _itemsDic.Add(prop.transform.name,prop);
            _itemIndex++;
            prop.InitProp(tf);
        }

        ItemPoolWidget GetWantPropPool()
        {
            // The upper bound of the int Random.Range is exclusive, so every pool in pencilPools
            // can be chosen.
            int index = UnityEngine.Random.Range(0, pencilPools.Length);
            return pencilPools[index];
        }

        /// <summary>
        /// 获得当前笔的数量
        /// </summary>
        /// <returns></returns>
        public int GetCurPencilItemsCount()
        {
            return _curPencilItems.Count;
        }

        /// <summary>
        /// 随机获得当前的一支笔
        /// </summary>
        /// <returns></returns>
        public LingPropItem GetNpcTargetPos()
        {
            // Returns null when no pencil is left, so callers must handle null.
            if (_curPencilItems.Count == 0)
            {
                Log.Info("道具为空");
                return null;
            }
            // The choice is random each call, so the same pencil can be returned repeatedly.
            return _curPencilItems[UnityEngine.Random.Range(0, _curPencilItems.Count)];
        }
        
        /// <summary>
        /// 是否在当前的笔集合中
        /// </summary>
        /// <param name="propItem"></param>
        /// <returns></returns>
        public bool IsInCurPropItems(LingPropItem propItem)
        {
            return _curPencilItems.Contains(propItem);
        }

        /// <summary>
        /// Also cancels the pending gesture hint if it targeted this pencil.
        /// </summary>
        public void RemoveCurTipPencil(LingPropItem propItem)
        {
            _curTipPencilItems.Remove(propItem);
            CheckIsCurProp(propItem);
        }
        
        /// <summary>
        /// Both paths play an animation first and call RemoveCurPancil in its completion callback.
        /// The NPC's pencil disappears in place, and the player's flies to the player slot of the
        /// progress bar.
        /// </summary>
        public void GetPencilMethod(LingPropItem propItem, bool isPlayer = true)
        {
            if (!isPlayer)
            {
                propItem.NpcDisapear(()=>{RemoveCurPancil(propItem,isPlayer);});
                return;
            }
            // The target is found by its exact hierarchy path inside the bar window, so renaming
            // any node on that path breaks this lookup.
            Vector3 endPos = UIPosToWorldPos(propItem.transform,AppCore.UI.uiRoot.transform.Find("Container/WindowLayer/UI_Wnd_DoubleCompetitionBar(Clone)/SafeArea/Progress/底框/PlayerLinePos/Player底板"),_mainCamera,AppCore.UI.uiCamera);
            propItem.FlyToSlider(endPos,transform, ()=>{RemoveCurPancil(propItem,isPlayer);});
        }

        /// <summary>
        /// 移除已获得的笔并更新进度
        /// </summary>
        /// <param name="propItem"></param>
        /// <param name="isPlayer"></param>
        void RemoveCurPancil(LingPropItem propItem,bool isPlayer)
        {
            // Each pickup raises the picker's side of the bar by 0.1.
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar", isPlayer, 0.1f);
            // Removes the pencil's parent transform from the current point list.
            _curPencilPosTFs.Remove(propItem.transform.parent);
            _curPencilItems.Remove(propItem);
            // Every pickup cancels the idle hints and schedules them again 5 seconds later.
            InvokeNoOperateTip();
            ChangeLevel();
        }

        /// <summary>
        /// The first pickup only ends the guide: it spawns round 0 and starts the NPC without
        /// changing level. After that, the level rises only when a round is emptied. Example:
        /// emptying level 2 makes level 3, which triggers GameOverMethod; the following
        /// GenerateProp then returns at once because 3 &gt;= levelNum.Length.
        /// </summary>
        void ChangeLevel()
        {
            if (_isFirstGuide)
            {
                _isFirstGuide = false;
                GenerateProp();
                npcControl.StartMove(); //启动npc   
                return;
            }

            if (_curPencilItems.Count == 0)
            {
                level++;
                if (level == 3)
                {
                    GameOverMethod();
                }

                GenerateProp(); //生成新的笔
            }
        }

        /// <summary>
        /// Stops input, hints and both characters before judging. The player is left if their x is
        /// smaller, and the player wins ties because the check is &gt;=.
        /// </summary>
        void GameOverMethod()
        {
            TVButtonListenSwitch(false);
            CancleNoOperateTip();
            AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
            playerControl.isGamePlaying = false;
            npcControl.isGamePlaying = false;
            bool isPlayerLeft = false;//玩家是否在左边
            if (playerControl.transform.position.x < npcControl.transform.position.x)
            {
                isPlayerLeft = true; //玩家在左边
            }

            bool isPlayerWin = false;//玩家是否赢
            if (playerControl.getNum >= npcControl.getNum)
            {
                isPlayerWin = true;
            }

            MoveToEndPos(isPlayerLeft,isPlayerWin,()=>{playerControl.IsWinMethod(isPlayerWin);},
                ()=>{npcControl.IsWinMethod(!isPlayerWin);});
            // finishAction waits 4.2 seconds, which leaves time for the end-pose tweens and the
            // win callbacks.
            ChineseCharacterUtility.Invoke(RefSObject,() =>
            {
                if (finishAction != null)
                {
                    finishAction();
                }
            },4.2f);
        }

        /// <summary>
        /// The player always takes the left slot (endShowPos[0]) when standing on the left and the
        /// right slot otherwise, and the NPC takes the other slot. Both tweens last 0.2 seconds
        /// before each side's callback runs.
        /// </summary>
        public void MoveToEndPos(bool isPlayerLeft,bool isWin,TweenCallback playerCallback = null,TweenCallback npcCallback = null)
        {
            playerControl.StopAgentControl();
            npcControl.StopAgentControl();
            gameObject.layer = 13;
            Transform leftpos = endShowPos[0];
            Transform rightpos = endShowPos[1];
            if (isPlayerLeft == false)
            {
                leftpos = endShowPos[1];
                rightpos = endShowPos[0];
            }

            DoChangeToTarget(playerControl.transform, leftpos, 0.2f, () =>
            {
                playerCallback?.Invoke();
            });
            DoChangeToTarget(npcControl.transform,rightpos,0.2f,()=>{npcCallback?.Invoke();});
        }
        
        
        public void HideMask()
        {
            // Hides the bar and both characters' game-over displays.
            AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
            playerControl.HideGameOverShow();
            npcControl.HideGameOverShow();
        }
        
        /// <summary>
        /// 飞到初始位置
        /// </summary>
        public void InitFlyToStart(bool isPlayer,Transform tf,GameObject flyEF,Transform oriPos,float[] param,Action action)
        {
            // param holds height, arc fraction, scale duration and path duration, in that order. A
            // wrong length is only logged.
            Sound.Play("z_0x4ee4" + ".seg/audio/sound/sfxcgxzling14102.ogg");
            if(param.Length != 4)
            {
                Log.Info("飞行参数个数不对");
            }
            float fHeight = param[0];
            float fArc = param[1];
            float fDur = param[2];
            float inDur = param[3];
        
            // Depth of tf along the camera's forward axis. It is used so the bar point unprojects
            // at the same distance as tf.
            Vector3 dir = Vector3.Project(tf.position - _mainCamera.transform.position,
                _mainCamera.transform.forward);
            Vector3 appearSliderPos =
                AppCore.Facade
                .GetProxy<ProgressBarProxy>("ProgressBarProxy").
                    GetMarkImagePos(isPlayer);
            // The mark position is treated as a screen point, with its z replaced by that depth.
            appearSliderPos = new Vector3(appearSliderPos.x,appearSliderPos.y,dir.magnitude);
            
            int pointNum = 3;
            Vector3[] wayPoints = new Vector3[pointNum];
            wayPoints[0] = _mainCamera.ScreenToWorldPoint(appearSliderPos);
            
            wayPoints[2] = oriPos.position;
            // The control point lies fArc of the way from start to end, raised by fHeight.
            // Example: start (0,0,0), end (4,0,0), fArc 0.5 and fHeight 2 give (2,2,0).
            wayPoints[1] =
                (wayPoints[2] - wayPoints[0]) * fArc + (Vector3.up * fHeight) + wayPoints[0];
            // tf starts at zero scale on the bar mark, grows over fDur and travels a Catmull-Rom
            // path over inDur. SetLink ties both tweens to tf's GameObject, and the action runs
            // when the path completes.
            tf.localScale=Vector3.zero;
            tf.position = wayPoints[0];
            flyEF.SetActive(true);
            tf.DOScale(Vector3.one, fDur).SetEase(Ease.OutQuint).SetLink(tf.gameObject);
            tf.DOPath(wayPoints,inDur,PathType.CatmullRom,PathMode.Full3D,10).SetLink(tf.gameObject).OnComplete(() =>
                {
                    if (action!=null)
                    {
                        action();
                    }
                });
        }
        
        /// <summary>
        /// Shows the gesture hint immediately and repeats the voice hint every 5 seconds from now,
        /// using _hander3. It does not cancel earlier handles first.
        /// </summary>
        public void FirstNoOperateTip()
        {
            _hander1 = ChineseCharacterUtility.Invoke(RefSObject,NoOperateTip, 0f);
            _hander3 = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayFirstTipSound, 0f, 5f);
        }

        /// <summary>
        /// Cancels everything first, then schedules the gesture hint after 5 seconds and the voice
        /// hint every 5 seconds starting at 5 seconds.
        /// </summary>
        public void InvokeNoOperateTip()
        {
            CancleNoOperateTip();
            _hander1 = ChineseCharacterUtility.Invoke(RefSObject,NoOperateTip, 5f);
            _hander2 = ChineseCharacterUtility.InvokeRepeating(RefSObject,PlayTipSound, 5f, 5f);
        }

        
        public void CancleNoOperateTip()
        {
            // Clears the hint target, cancels all three timers and hides any visible guide.
            _tipProp = null;
            ChineseCharacterUtility.CancelInvoke(_hander1);
            ChineseCharacterUtility.CancelInvokeRepeating(_hander2);
            ChineseCharacterUtility.CancelInvokeRepeating(_hander3);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// Cancels only the one-shot gesture timer. The repeating voice hint keeps running, and a
        /// guide already on screen is not hidden here.
        /// </summary>
        public void CheckIsCurProp(LingPropItem propItem)
        {
          if(_tipProp == propItem)
          {
              _tipProp = null;
              ChineseCharacterUtility.CancelInvoke(_hander1);
          }
        }
        
        /// <summary>
        /// No gesture hints on TV. With no candidate pencils, the guide is hidden instead.
        /// </summary>
        void NoOperateTip()
        {
            if (_isTV)
            {
                return;
            }
            if (_curTipPencilItems.Count == 0)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                return;
            }
            LingPropItem tipProp = _curTipPencilItems[UnityEngine.Random.Range(0, _curTipPencilItems.Count)];
            _tipProp = tipProp;
            GestureTip(playerControl.transform,tipProp.transform);
        }

        void GestureTip(Transform startTF, Transform endTF)
        {
            // Converts world to main-camera screen to UI-camera world, so the gesture appears over
            // the 3D scene. The start point is one unit above the player.
            Vector3 startpos = AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(startTF.position+Vector3.up));
            Vector3 endpos = AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(endTF.position));
            // The last argument grows with distance; points 500 units apart give 2.
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide",startpos,endpos,true,Vector3.Distance(startpos,endpos)/250);
        }

        /// <summary>
        /// Silent on TV or when no hint candidates remain.
        /// </summary>
        void PlayTipSound()
        {
            if (_isTV)
            {
                return;
            }
            if (_curTipPencilItems.Count == 0)
            {
                return;
            }
            Voice.Play($"z_0x4ee4" + ".seg/audio/voice/vxzling002.ogg");
        }

        /// <summary>
        /// Same guards and clip as PlayTipSound. Only the timer handle that drives it differs.
        /// </summary>
        void PlayFirstTipSound()
        {
            if (_isTV)
            {
                return;
            }
            if (_curTipPencilItems.Count == 0)
            {
                return;
            }
            Voice.Play($"z_0x4ee4" + ".seg/audio/voice/vxzling002.ogg");
        }
        
        
        /// <summary>
        /// Copies the list, removes the excluded items, and returns all remaining items when there
        /// are at most count of them, so the result can be shorter than count. Otherwise it draws
        /// count items at random without replacement. Example: 10 points with point 0 excluded
        /// leave 9, and 2 of them are drawn.
        /// </summary>
        public List<T> MultiRange<T>(List<T> list, int count, params T[] exclude)
        {
            List<T> tempList = new List<T>(list);
            if (exclude != null)
            {
                tempList = ChineseCharacterUtility.Except(tempList.ToArray(), new List<T>(exclude));
            }

            if (tempList.Count <= count)
            {
                return tempList;
            }

            List<T> resultList = new List<T>();
            for (int i = 0; i < count; i++)
            {
                T t = tempList[UnityEngine.Random.Range(0, tempList.Count)];
                resultList.Add(t);
                tempList.Remove(t);
            }

            return resultList;
        }
        
        
        
        /// <summary>
        /// Move, rotation and scale are joined, so they run together over time, and the callback is
        /// appended after them. The sequence is linked to tf's GameObject.
        /// </summary>
        public static Sequence DoChangeToTarget(Transform tf, Transform target, float time,TweenCallback complete = null,Ease moveEase = Ease.Unset, Ease rotateEase = Ease.Unset, Ease scaleEase = Ease.Unset)
        {
            Sequence seq = DOTween.Sequence().SetLink(tf.gameObject);
            seq.Append(tf.DOMove(target.position,time).SetEase(moveEase));
            seq.Join(tf.DORotateQuaternion(target.rotation,time).SetEase(rotateEase));
            seq.Join(tf.DOScale(target.localScale,time).SetEase(scaleEase));
            if (complete != null)
            {
                seq.AppendCallback(complete);
            }

            return seq;
        }
        
        /// <summary>
        /// Projects the UI element to screen space with the UI camera, then unprojects it through
        /// the main camera at flyTF's depth along the camera's forward axis. The result is a world
        /// point that lines up with the UI element on screen.
        /// </summary>
        public Vector3 UIPosToWorldPos(Transform flyTF,Transform targetUITF,Camera mainCamera,Camera uiCamera)
        {
            Vector3 dir = Vector3.Project(flyTF.position - mainCamera.transform.position,
                _mainCamera.transform.forward);
            Vector3 targetUIPos = uiCamera.WorldToScreenPoint(targetUITF.position);
            targetUIPos = new Vector3(targetUIPos.x, targetUIPos.y, dir.magnitude);
            return mainCamera.ScreenToWorldPoint(targetUIPos);
        }

        #region TV

        /// <summary>
        /// 添加tv操作按钮
        /// </summary>
        void AddTVInput()
        {
            // Only on TV: shows the input window and registers the press and release handlers.
            if (_isTV)
            {
                AppCore.UI.Show(UIs.WndPlayerInput);
                _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
                _playerInputWidget = _playerInputProxy.PlayerInputWidget;
                _playerInputWidget.SetMoveButtonCallBack(OnPressTVButton, OnReleaseTVButton);
            }
        }

        /// <summary>
        /// The direction is sampled once at press time. Each hold tick re-reads the player's
        /// position and moves toward it plus that fixed offset.
        /// </summary>
        void OnPressTVButton()
        {
            if (playerControl == null || !playerControl.IsCanOperate())
                return;
            Vector3 pos = _playerInputProxy.GetMoveDirection3D(0.1f);
            playerControl.StartTVMove();
            _playerInputWidget.SetHoldMoveButtonCallBack(() => {
                playerControl?.OnTVMove(playerControl.transform.position + pos);
            });
        }
        
        
        void OnReleaseTVButton()
        {
            // Release is ignored while the player cannot operate.
            if (playerControl == null || !playerControl.IsCanOperate())
                return;
            StopWalk();
        }
        
        
        
        public void StopMoveTween()
        {
            // Clears the hold callback, so OnTVMove is no longer called.
            _playerInputWidget.SetHoldMoveButtonCallBack(null);// 停止角色移动的回调
        }
        
        
        void StopWalk()
        {
            // Only stops walking while this object is active.
            if (gameObject != null && gameObject.activeSelf)
            {
                playerControl?.StopTVMove();
            }
        }

        /// <summary>
        /// Only on TV. Disabling also stops any walk in progress through OnEnableAction.
        /// </summary>
        void TVButtonListenSwitch(bool enable)
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
                OnEnableAction(enable);
            }
        }

        void OnEnableAction(bool enable)
        {
            if (!enable)
            {
                StopWalk();
            }
        }
        #endregion
    }
}
