/*
 * Runs a bag game in which a production machine drops props onto free ground points for a player
 * bag and an NPC bag, and ends the match when a bag's weight reaches bigWeightScale. SetData
 * builds the item pools and the machine, player and NPC widgets. InitGame rebuilds the spawn point
 * lists, and StartGame sequences the camera, progress bar, voice and first guided prop through
 * timed invokes. Spawn points move between a free list and an occupied list as props are sent to
 * them and released. The player's bag weight, read in MadePropMethod, picks one of three spawn
 * timings. JudgeGameState stops spawning, shows the end mask and calls finishAction after a delay.
 */
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

using Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager;
using UnityEngine.AI;
using UnityEngine.Networking;
using UnityEngine.InputSystem;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5305
{
    public class BagGameManager : BaseWidgetWithSObject
    {
        public Transform CameraPointTF { get; private set; }
        public Transform GuidePropPointTF { get; private set; }
        public Transform PointParent { get; private set; }


        /// <summary>
        /// Holds every child of PointParent; InitGame rebuilds it together with the free list.
        /// </summary>
        public List<Transform> pointsList = new List<Transform>();
        public List<BaoPropItem> curPropItemList = new List<BaoPropItem>();
        public List<BaoPropItem> totalPropList = new List<BaoPropItem>(); 
        /// <summary>
        /// A point sits in at most one of these two lists: free points can receive a new prop, and
        /// occupied ones keep the prop sent there until RemoveBagPropPos frees them.
        /// </summary>
        private List<Transform> _canSelectPointList = new List<Transform>();
        private List<Transform> _unSelectPointList = new List<Transform>();
        /// <summary>
        /// Apart from its initial 1.0, this only ever takes elements of _madeSpeed, so the
        /// animation methods can compare it to the array with exact float equality.
        /// </summary>
        public float curMadeSpeed = 1.0f;
        [Header("场内文具数量（数量<=10）")]
        public int maxPropNum = 8;



        [Header("改变文具速度的体重")]
        public float[] _changeMadeSpeedWeight = new float[] { 1.6f, 2.4f };
        [Header("生成速度文具的数量速度")]
        public float[] _madeSpeed = new float[] { 1.0f, 0.25f, 0.06f };

        [Header("书包最大尺寸（修改该数值，BaoUIControl的WeightIncrece也要跟着修改）")]
        public float bigWeightScale = 2.2f;



        

        public Action finishAction;
        private GameObject _mask;
        public ProduceMachine produceMachine;
        public BaoPlayerControl baoPlayerControl;
        public BaoNpcControl baoNpcControl;
        public ItemPoolWidget[] propPools;
        /// <summary>
        /// The tier last used to schedule spawning; InitGame sets it to 0, so the first
        /// MadePropMethod call always reschedules.
        /// </summary>
        public float lastMadeSpeed;
        [Header("结束遮罩位置")]
        public Transform[] endShowPos;
        public bool isGameOver = false;
        public ItemPoolWidget fallDownEFPool;
        /// <summary>
        /// Stays true until IsGuideOverEvent runs. While it is set, each spawn is a single prop at
        /// GuidePropPointTF and pool 0 is never picked.
        /// </summary>
        public bool isFirstGuide = true;
        private NavMeshHit _navMeshHit;





        protected BagGameManager(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Must run before StartGame, because it creates the prop pools, the end positions, the
        /// machine and both bag controls. The player and NPC controls share the same ink and prop
        /// pools, and only the player receives character.
        /// </summary>
        public void SetData(Interaction_0x5305_Widget widget,string character)
        {

            propPools = new ItemPoolWidget[]
{
                AddWidget<ItemPoolWidget>(widget.BagPropPools0.transform),
                AddWidget<ItemPoolWidget>(widget.BagPropPools1.transform),
                AddWidget<ItemPoolWidget>(widget.BagPropPools2.transform),
                AddWidget<ItemPoolWidget>(widget.BagPropPools3.transform),
                AddWidget<ItemPoolWidget>(widget.BagPropPools3.transform),
};
            endShowPos = new Transform[2]
            {
            widget.BagEndShowPos0.transform,
            widget.BagEndShowPos1.transform,
            };

            ItemPoolWidget InkPool = AddWidget<ItemPoolWidget>(widget.InkPool.transform);
            // Each pool uses the first child of its container as the item template.
            InkPool.InitPool(widget.InkPool.transform.GetChild(0).gameObject);
            ItemPoolWidget propPool = AddWidget<ItemPoolWidget>(widget.PropPool.transform);
            propPool.InitPool(widget.PropPool.transform.GetChild(0).gameObject);

            produceMachine = AddWidget<ProduceMachine>(widget.Machine.transform);
            baoPlayerControl = AddWidget<BaoPlayerControl>(widget.PlayerBab.transform);
            baoPlayerControl.FindOutside(widget.transform);
            baoPlayerControl.InitPools(InkPool, propPool, character);
            baoNpcControl = AddWidget<BaoNpcControl>(widget.AIBag.transform);
            baoNpcControl.FindOutside(widget.transform);
            baoNpcControl.InitPools(InkPool, propPool);

            InitCharacter();
            
          
        }
        /// <summary>
        /// Loads the effect prefab asynchronously and gives it to the player control along with a
        /// child found under this transform. The IsDisposed check after the await stops a widget
        /// torn down during the load from being used.
        /// </summary>
        private async void InitCharacter()
        {
            //创建特效
            IRes<GameObject> effectItem = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (IsDisposed) return;
            baoPlayerControl.InitCharacterEffect(transform.Find("蓝色字池"), effectItem.Result);
          

        }
        /// <summary>
        /// Needs InitFinder to have set PointParent. It makes every child of PointParent a free
        /// spawn point and resets the tier to _madeSpeed[0], with lastMadeSpeed at 0.
        /// </summary>
        public void InitGame()
        {
            _isTV = ChineseCharacterUtility.IsTV();
            AddTVInput();
            curMadeSpeed = _madeSpeed[0];
            lastMadeSpeed = 0;
          
            pointsList = new List<Transform>();
            _canSelectPointList = new List<Transform>();
            for (int i = 0; i < PointParent.transform.childCount; i++)
            {
                pointsList.Add(PointParent.transform.GetChild(i));
                _canSelectPointList.Add(PointParent.transform.GetChild(i));
            }
            curPropItemList.Clear();
         



            produceMachine.SetMachineWokerAnim("Made");
        }
        /// <summary>
        /// Chains timed steps. The camera moves to CameraPointTF over 0.5, and after 0.4 the
        /// progress bar appears. When the bar's tween calls back, the NPC starts, the player starts
        /// 0.4 later and the voice plays. After the voice's length the guide prop spawns, and 0.8
        /// later dragging and the TV buttons are enabled.
        /// </summary>
        public void StartGame()
        {
            Camera camera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
            baoNpcControl.InitWidgets(baoPlayerControl, this, camera);
            baoPlayerControl.InitWidget(this, camera);

            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", new object[]
            {
            CameraPointTF,0.5f
            });

            _invoke = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar", new UI_Wnd_DoubleCompetitionBarMediator.ShowBarParams()
                {
                    scale = 1.0f,
                    duration = 0.3f,
                    callback = new DG.Tweening.TweenCallback(() =>
                    {
                        baoNpcControl.InitNPC();
                        _invoke = ChineseCharacterUtility.Invoke(RefSObject, () =>
                        {
                            baoPlayerControl.InitPlayer();
                        }, 0.4F);
                        //开启语音
                        float aduioLength = Audio.Voice.Play("z_0x5305.seg/audio/voice/vxzbao001.ogg", false).Length;
                
                        _invoke1 = ChineseCharacterUtility.Invoke(RefSObject, () =>
                        {
                           
                            //播放第一次引导
                            GenerateProp(true);

                            ChineseCharacterUtility.Invoke(RefSObject, () =>
                            {
                                baoPlayerControl.StartInitDrag();
                                TVButtonListenSwitch(true);
                            }, 0.8f);
                        }, aduioLength);

                        

                    })
                });
            }, 0.4F);
        }
        /// <summary>
        /// Runs only once. Clearing isFirstGuide before GenerateProp(true) makes it start repeating
        /// spawns at once instead of the single guide spawn, and the NPC starts eating at the same
        /// moment.
        /// </summary>
        public void IsGuideOverEvent()
        {
            if (isFirstGuide)
            {
                isFirstGuide = false;
                GenerateProp(true);
                baoNpcControl.NpcStartEat();
            }
        }

        /// <summary>
        /// Example: a weight of 2.0 lies between 1.6 and 2.4, so the tier is _madeSpeed[1] = 0.25.
        /// Spawning is cancelled and rescheduled only when the tier differs from lastMadeSpeed, so
        /// repeated calls at the same weight keep the running schedule.
        /// </summary>
        public void MadePropMethod()
        {
            //增速
            if (baoPlayerControl.bagWeight < _changeMadeSpeedWeight[0])
            {
                curMadeSpeed = _madeSpeed[0];
            }
            else if ( baoPlayerControl.bagWeight > _changeMadeSpeedWeight[1])
            {
                curMadeSpeed = _madeSpeed[2];
            }
            else
            {
                curMadeSpeed = _madeSpeed[1];
            }
            //改变生成频率
            if (lastMadeSpeed != curMadeSpeed)
            {
                lastMadeSpeed = curMadeSpeed;
                if (_spawnInvoke != null)
                    ChineseCharacterUtility.CancelInvoke(_spawnInvoke);
                if (_spawnInvokes != null)
                    ChineseCharacterUtility.CancelInvokeRepeating(_spawnInvokes);

                // This is not a guide-over call, so the new repeating schedule waits one full
                // curMadeSpeed before its first spawn.
                GenerateProp();
            }

        }
        ITimeHandler _spawnInvoke;
        List<ITimeHandler> _spawnInvokes;
        /// <summary>
        /// There are three cases. During the guide it makes one spawn at once; with isGuiderOver it
        /// starts a repeating spawn now; otherwise it starts a repeating spawn whose first tick
        /// comes after curMadeSpeed.
        /// </summary>
        private void GenerateProp(bool isGuiderOver=false)
        {
            if (isFirstGuide)
            {
                _spawnInvoke = ChineseCharacterUtility.Invoke(RefSObject, SpawnProp, 0f);
            }
            else if (isGuiderOver)
            {
                _spawnInvokes = ChineseCharacterUtility.InvokeRepeating(RefSObject, SpawnProp,0, curMadeSpeed);
            }
            else
            {
                _spawnInvokes = ChineseCharacterUtility.InvokeRepeating(RefSObject, SpawnProp, curMadeSpeed, curMadeSpeed);
            }
            
        }
        //生成prop
        private bool _isMading;
        private int _index = 0;
        /// <summary>
        /// Each tick spawns at most one prop. It skips when the game is over, when no free point is
        /// left, or when maxPropNum props are already out.
        /// </summary>
        private void SpawnProp()
        {

            if (isGameOver) return;
          
            if (_canSelectPointList.Count == 0)
            {
                Log.Info("选择的文具落地点数组为空");
                return;
            }

            if (curPropItemList.Count >= maxPropNum) return;
          
            if (isFirstGuide)
            {
                MadeProrp(GetWantPropPool(), GuidePropPointTF);
            }
            else
            {
                // Works on a copy so the free list itself is untouched. Every free point farther
                // than 0.8 from the player's position is removed from the copy. For example, with
                // free points at 0.5, 1.2 and 2.0 from the player, only the 0.5 point stays.
                List<Transform> noContanisPoint = new List<Transform>();
                noContanisPoint.AddRange(_canSelectPointList);
                for (int i = _canSelectPointList.Count - 1; i >= 0; i--)
                {
                    float dis1 = Vector3.Distance(baoPlayerControl.transform.position, _canSelectPointList[i].position);
                    if (Mathf.Abs(dis1) > 0.8f && noContanisPoint.Contains(_canSelectPointList[i]))
                    {
                        noContanisPoint.Remove(_canSelectPointList[i]);
                    }
                    float dis2 = Vector3.Distance(baoNpcControl.transform.position, _canSelectPointList[i].position);
                    if (Mathf.Abs(dis1) > 0.8f && noContanisPoint.Contains(_canSelectPointList[i]))
                    {
                        noContanisPoint.Remove(_canSelectPointList[i]);
                    }
                }
                // Picks from the filtered points, or from every free point when the filter leaves none.
                List<Transform> pickFrom = noContanisPoint.Count > 0 ? noContanisPoint : _canSelectPointList;
                Transform tf = pickFrom[UnityEngine.Random.Range(0, pickFrom.Count)];
                MadeProrp(GetWantPropPool(), tf);
            }
            
        }

        /// <summary>
        /// The point leaves the free list before the prop is launched, so no later tick picks it
        /// while the prop is in flight. The prop type comes from a substring of the pooled object's
        /// name, and the object is renamed with that type plus _index, so each spawn gets a
        /// distinct name.
        /// </summary>
        private void MadeProrp(ItemPoolWidget propPool,Transform tf)
        {
            _isMading = true;
            RemoveCanSelectPoint(tf);

            BaoPropItem propItem = propPool.GetItemByType<BaoPropItem>();
            if (propItem.transform.name.Contains("尺子"))
            {
                propItem.propType = BagPropType.Ruler;
                propItem.transform.name = "propItem尺子" + _index.ToString();
            }
            else if (propItem.transform.name.Contains("橡皮"))
            {
                propItem.propType = BagPropType.Eraser;
                propItem.transform.name = "propItem橡皮" + _index.ToString();
            }
            else if (propItem.transform.name.Contains("墨水"))
            {
                propItem.propType = BagPropType.Ink;
                propItem.transform.name = "propItem墨水" + _index.ToString();
            }
            else
            {
                propItem.propType = BagPropType.Book;
                propItem.transform.name = "propItem书本" + _index.ToString();
            }
            _index++;
            curPropItemList.Add(propItem);
            // curPropItemList counts toward maxPropNum and is cleared by InitGame; in this class
            // totalPropList is only ever appended to.
            totalPropList.Add(propItem);
            SetMachineAndWokerShoot();
         
            // The item callback releases the prop and its point through RemoveBagPropPos; the
            // no-argument callback passes the prop and point to SpawnFallDownEF.
            propItem.GenerateToFallGround(tf, produceMachine.ShootPos, (BaoPropItem a) =>
            {
                RemoveBagPropPos(propItem);
            },
            () =>
            {
                SpawnFallDownEF(propItem, tf);
            });
            // This overload takes the delay before the action. After 0.5 the machine returns from
            // the shoot animation to the made animation, unless the widget has been disposed.
            ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
            {
                if (_isMading && !IsDisposed)
                {
                    SetMachineAndWokerMade();
                }
            });
          
        }

        public void SpawnFallDownEF(BaoPropItem propItem, Transform tf)
        {
        }

        /// <summary>
        /// Only the middle tier (_madeSpeed[1]) uses the AddSpead animation; the slowest and
        /// fastest tiers both play plain Made.
        /// </summary>
        private void SetMachineAndWokerMade()
        {
            if (isGameOver) return;

            string wakerAnim = "Made";
            if (curMadeSpeed == _madeSpeed[0])
            {
                wakerAnim = "Made";
            }
            else if (curMadeSpeed == _madeSpeed[1])
            {
                wakerAnim = "AddSpeadMade";
            }
            else
            {
                wakerAnim = "Made";
            }
            produceMachine.SetMachineWokerAnim(wakerAnim);
        }
        /// <summary>
        /// Uses the same tier mapping as SetMachineAndWokerMade, for the shoot animation played
        /// when a prop is launched.
        /// </summary>
        private void SetMachineAndWokerShoot()
        {
            if (isGameOver) return;

            string wakerAnim = "MadeShoot";
            if (curMadeSpeed == _madeSpeed[0])
            {
                wakerAnim = "MadeShoot";
            }
            else if (curMadeSpeed == _madeSpeed[1])
            {
                wakerAnim = "AddSpeadMadeShoot";
            }
            else
            {
                wakerAnim = "MadeShoot";
            }
            produceMachine.SetMachineWokerAnim(wakerAnim);
        }
        /// <summary>
        /// Rolls an integer from 0 to 9. A roll of 0 gives pool 0 (10%), 1–3 give pool 1, 4–5 give
        /// pool 2, 6–7 give pool 3, and 8–9 give a random choice among pools 1, 2 and 3. During the
        /// guide the roll is 1–9, so pool 0 is never chosen. For example, a roll of 5 returns
        /// propPools[2].
        /// </summary>
        private ItemPoolWidget GetWantPropPool()
        {
            ItemPoolWidget wantPropPool = null;
            int randonNum = UnityEngine.Random.Range(0, 10);
            if (isFirstGuide) randonNum = UnityEngine.Random.Range(1, 10);

            if (randonNum < 1)
            {
                wantPropPool = propPools[0];
            }
            else if (randonNum >= 1 && randonNum < 4)
            {
                wantPropPool = propPools[1];
            }
            else if (randonNum >= 4 && randonNum < 6)
            {
                wantPropPool = propPools[2];
            }
            else if (randonNum >= 6 && randonNum < 8)
            {
                wantPropPool = propPools[3];
            }
            else
            {
                wantPropPool = propPools[UnityEngine.Random.Range(1, 4)];
            }          

            return wantPropPool;
        }

        /// <summary>
        /// A point moves only when it is found in the source list, which keeps it in exactly one
        /// list; duplicate calls do nothing.
        /// </summary>
        public void RemoveCanSelectPoint(Transform tf)
        {
            if (_canSelectPointList.Contains(tf))
            {
                _canSelectPointList.Remove(tf);
                _unSelectPointList.Add(tf);

            }

        }

        /// <summary>
        /// The counterpart of RemoveCanSelectPoint; a point that was never occupied is ignored.
        /// </summary>
        private void AddCanSelectPoint(Transform tf)
        {
            if (_unSelectPointList.Contains(tf))
            {
                _canSelectPointList.Add(tf);
                _unSelectPointList.Remove(tf);
            }
        }


        /// <summary>
        /// With the default 2.2, a weight of 2.195 already ends the game, since the limit is 2.19
        /// and leaves room for float rounding. isGameOver makes this fire only once. tf is the bag
        /// that reported the weight, and a name containing "AI" marks the NPC's bag.
        /// </summary>
        public void JudgeGameState(float weight,Transform tf)
        {
            if (weight >= bigWeightScale - 0.01f && !isGameOver)
            {
                TVButtonListenSwitch(false);
                isGameOver = true;
                baoPlayerControl.isGameOver = true;
                produceMachine.SetMachineWokerAnim("Idle");
                if (_spawnInvoke != null)
                    ChineseCharacterUtility.CancelInvoke(_spawnInvoke);
                if (_spawnInvokes != null)
                    ChineseCharacterUtility.CancelInvokeRepeating(_spawnInvokes);
                baoPlayerControl.CancleNoOperateTip();

                // Hides the props still on the field; they stay in curPropItemList.
                for (int i = curPropItemList.Count - 1; i >= 0; i--)
                {
                    curPropItemList[i].gameObject.SetActive(false);
                }

                // The bag with the smaller x is treated as the left one and gets endShowPos[0] in
                // ShowMask.
                bool isPlayerLeft = false;
                if (baoPlayerControl.transform.position.x < baoNpcControl.transform.position.x)
                {
                    isPlayerLeft = true;
                }
               
                if (tf.name.Contains("AI"))
                {
                    ShowMask(tf, isPlayerLeft);
                }
                else
                {
                    ShowMask(tf, isPlayerLeft);
                }
              
            }
        }
        /// <summary>
        /// The bag named by tf gets true in SetGameOverShow and the other bag gets false. Example:
        /// with the player at x -1, the NPC at x 2 and tf the player's bag, the player gets true at
        /// endShowPos[0] and the NPC gets false at endShowPos[1]. finishAction runs 3.7 after the
        /// mask appears.
        /// </summary>
        private void ShowMask(Transform tf,bool isPlayerLeft)
        {
            _mask = transform.Find("EndMask").gameObject;
            _mask.SetActive(true);
            if (tf.name.Contains("AI"))
            {
                if (isPlayerLeft)
                {
                    baoPlayerControl.SetGameOverShow(false, endShowPos[0]);
                    baoNpcControl.SetGameOverShow(true, endShowPos[1]);
                }
                else
                {
                    baoPlayerControl.SetGameOverShow(false, endShowPos[1]);
                    baoNpcControl.SetGameOverShow(true, endShowPos[0]);
                }
            }
            else
            {
                if (isPlayerLeft)
                {
                    baoPlayerControl.SetGameOverShow(true, endShowPos[0]);
                    baoNpcControl.SetGameOverShow(false, endShowPos[1]);
                }
                else
                {
                    baoPlayerControl.SetGameOverShow(true, endShowPos[1]);
                    baoNpcControl.SetGameOverShow(false, endShowPos[0]);
                }
            }
            _invoke1 = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                finishAction?.Invoke();
            }, 3.7f);
        }

        /// <summary>
        /// Relies on ShowMask having set _mask, so it must only run after the game has ended.
        /// </summary>
        public void HideMask()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
            _mask.SetActive(false);
            baoPlayerControl.HideGameOverShow();
            baoNpcControl.HideGameOverShow();
           
        }


        /// <summary>
        /// Called from each prop's fall callback. It frees the prop's FallPos even when the prop is
        /// no longer in curPropItemList.
        /// </summary>
        public void RemoveBagPropPos(BaoPropItem prop)
        {
            if (curPropItemList.Contains(prop))
            {
                curPropItemList.Remove(prop);
            }
            AddCanSelectPoint(prop.FallPos);
        }

        /// <summary>
        /// Returns a random occupied point, meaning one a prop was sent to, or null when none is
        /// occupied, so callers must handle null.
        /// </summary>
        public Transform GetNpcTargetPos()
        {
            if(_unSelectPointList.Count == 0)
            {
                XPI.Log.Info("道具为空");
                return null;
            }
            Transform result = _unSelectPointList[0].transform;
             return _unSelectPointList[UnityEngine.Random.Range(0, _unSelectPointList.Count)].transform;
        }


        public int GetunSelectPointListCount()
        {
            return _unSelectPointList.Count;
        }

        public bool IsInUnSelectPointList(Transform target)
        {
            return _unSelectPointList.Contains(target);
        }
        ITimeHandler _invoke;
        ITimeHandler _invoke1;
        /// <summary>
        /// Cancels each stored handle, then calls CancelAllInvoke on RefSObject. The 0.5 and 0.8
        /// invokes scheduled elsewhere keep no handle of their own.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_invoke != null)
            {
                ChineseCharacterUtility.CancelInvoke(_invoke);
            }
            if (_invoke1 != null)
            {
                ChineseCharacterUtility.CancelInvoke(_invoke1);
            }
            if (_spawnInvoke!=null)
                ChineseCharacterUtility.CancelInvoke(_spawnInvoke);
            if (_spawnInvokes != null)
                ChineseCharacterUtility.CancelInvokeRepeating(_spawnInvokes);
            ChineseCharacterUtility.CancelAllInvoke(RefSObject);
        }
        #region tv遥控器
        private bool _isTV;
        float _mul = .3f;
        PlayerInputProxy _playerInputProxy;
        PlayerInputWidget _playerInputWidget;
        /// <summary>
        /// Runs only on TV: it shows the input window and routes its move button press and release
        /// to this class.
        /// </summary>
        private void AddTVInput()
        {
            if (_isTV)
            {
                AppCore.UI.Show(UIs.WndPlayerInput);
                _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
                _playerInputWidget = _playerInputProxy.PlayerInputWidget;
                _playerInputWidget.SetMoveButtonCallBack(OnPressTVButton, OnReleaseTVButton);
            }
        }
        /// <summary>
        /// The direction is read once per press and scaled by _mul (0.3). While the button is held,
        /// each callback moves the bag toward its current position plus that fixed offset.
        /// </summary>
        private void OnPressTVButton()
        {
            if (baoPlayerControl == null || !baoPlayerControl.IsCanOperate()) return;
            Vector3 pos = _playerInputProxy.GetMoveDirection3D(_mul);
            baoPlayerControl.StartTVMove();
            _playerInputWidget.SetHoldMoveButtonCallBack(() =>
            {
                baoPlayerControl.OnTVMove(baoPlayerControl.transform.position + pos);
            });
        }
        private void OnReleaseTVButton()
        {
            if (baoPlayerControl == null || !baoPlayerControl.IsCanOperate()) return;
            StopWalk();
        }
        private void StopWalk()
        {
            if (gameObject != null && gameObject.activeSelf)
                baoPlayerControl?.StopTVMove();
        }

        /// <summary>
        /// Does nothing off TV, and disabling also stops any TV walk in progress. StartGame enables
        /// it after the guide prop, and JudgeGameState disables it.
        /// </summary>
        public void TVButtonListenSwitch(bool enable)
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
                OnEnableAction(enable);
            }
        }
        private void OnEnableAction(bool enable)
        {
            if (!enable)
            {
                StopWalk();
            }
        }
        #endregion
        /// <summary>
        /// GuidePropPointTF is a child of PointParent, so it is also in the spawn point lists and
        /// becomes occupied when the guide prop is sent there.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPointTF = BaseView.FindObject("CameraPos", transform).transform;
            GuidePropPointTF = BaseView.FindObject("PointParent/PropPos (5)", transform).transform;
            PointParent = BaseView.FindObject("PointParent", transform).transform;

        }
        public void FindOutside(Transform outParent)
        {

        }
    }
}
