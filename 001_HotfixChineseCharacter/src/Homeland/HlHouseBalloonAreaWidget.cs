/*
 * Manages the balloon machine furniture. It loads one prefab per balloon type, spawns a balloon
 * from the machine when a button is clicked, and keeps the spawned balloons in a list sorted by
 * world x so that neighbours can be pushed apart around a chosen x. SetChangeToolData creates the
 * lists and the machine widget, so it has to run before InitFurniture, which starts the machine,
 * loads the prefabs and registers this widget on the house proxy. A click first clears balloons
 * that are outside the local x range or over the diameter budget, waits, and then spreads the rest
 * around x 0. GenerateBalloon later creates, blows and adds the new balloon and spreads the list
 * again, and the same sorted list drives the render-layer checks and the click and drag guide
 * states.
 */
using XPI;
using static XPI.Res;
using ILRuntime.Redstone;
using System;
using System.Collections.Generic;
using Hotfix;
using UnityEngine;
using Cysharp.Threading.Tasks;
using static Hotfix.AppCore;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseBalloonAreaWidget : HlHouseFurnitureBaseWidget
    {
        //机器物体
        public GameObject BalloonMachine { get; private set; }

        //生成气球的父物体
        public GameObject BalloonsParent { get; private set; }

        //气球机
        HlHouseBalloonMachineWidget _machineWidget;

        //气球预制体字典
        Dictionary<HlHouseProxy.BalloonType, GameObject> _balloonPrefabDics;

        //当前所有生成的气球
        List<HlHouseBalloonWidget> _allGenerateBalloonWidgets;

        //子物体
        HlHouseProgressWidget[] _sortBalloonWidgets;

        //本局游戏记录点击次数
        int _clickNum;

        //本地X方向边界
        float _localLimitX = 35f;

        //飞出墙外的气球
        List<HlHouseBalloonWidget> _overWallBalloonWidgets;

        //气球飞出边界播放音效
        private bool _isInOutVoice;

        //是否在引导状态
        private bool _isInGuide;
        /// <summary>
        /// Set by EnterGuideState and invoked by the next balloon button click while the guide is
        /// active.
        /// </summary>
        private Action _clickButtonCallback;
        /// <summary>
        /// True from EnterDragGuideState until the first balloon reports back through
        /// ExitDragGuideState.
        /// </summary>
        private bool _isInDragGuide;

        protected HlHouseBalloonAreaWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Both objects are looked up by name under this widget's transform; BalloonMachine is
            // what SetChangeToolData wraps in the machine widget, and BalloonsParent receives
            // blown balloons.
            BalloonMachine = BaseView.FindObject("卧室_家具_气球机模型", transform);
            BalloonsParent = BaseView.FindObject("生成的气球", transform);
        }

        #region 换皮

        public override void SetChangeToolData(List<string> newChangeUnlockTool, List<string> changeUnlockTool, string compareName = "")
        {
            // The compareName argument is ignored; a fixed HlToolDes name is always passed to the
            // base.
            base.SetChangeToolData(newChangeUnlockTool, changeUnlockTool, HlToolDes.卧室_家具_气球机_换皮.ToString());
            // The balloon lists and the machine widget are created here, so every method that
            // touches them depends on this call having run first.
            _allGenerateBalloonWidgets = new List<HlHouseBalloonWidget>();
            _overWallBalloonWidgets = new List<HlHouseBalloonWidget>();
            _machineWidget = AddWidget<HlHouseBalloonMachineWidget>(BalloonMachine.transform);
        }


        public async override UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            // toolName is reset first because the machine initialisation on the next line reads
            // it.
            ResetToolName(FurnitureType.卧室_家具_气球机.ToString());
            await _machineWidget.InitMachine(toolName, HouseProxy, _hasGetChangeTool);
            // This widget is sent out before the prefabs load, so receivers can get it while
            // _balloonPrefabDics is still empty.
            AppCore.Facade.SendNotification("hlhouseballoonmachinecmds_get_balloonarea_widget", this);

            //加载气球
            await LoadInitBalloonArea().SuppressCancellationThrow();
            // A disposal during loading stops here, before the widget is registered on the proxy
            // or the base initialisation runs.
            if (IsDisposed) return;

            AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").balloonAreaWidget = this;

            await base.InitFurniture(newShowUnlockTool, unlockTool);
            HouseProxy.AddToolMissionFurniture(this);

            // The visibility-check collider and the tag are only looked up after the base
            // initialisation completes.
            _checkBoxCollider = BaseView.FindObject("卧室_家具_气球机模型/正常/视界检查区", transform).GetComponent<BoxCollider>();
            _tag = BaseView.FindObject("卧室_家具_气球机模型/标签", transform);
        }

        #endregion

        public void ResetMachine()
        {
            _machineWidget.ResetMachineStart();
        }

        /// <summary>
        /// 加载气球
        /// </summary>
        /// <returns></returns>
        private async UniTask LoadInitBalloonArea()
        {
            // Loading runs only when no prefabs are held; a cancelled earlier attempt leaves the
            // dictionary created but empty, so the next call retries.
            if (_balloonPrefabDics == null || _balloonPrefabDics.Count == 0)
            {
                _balloonPrefabDics = new Dictionary<HlHouseProxy.BalloonType, GameObject>();
                // One load task per entry in balloonPathDic; index i is cast to BalloonType, so
                // the enum values must run from 0 to Count-1 and each must be a key in
                // balloonPathDic, otherwise the lookup throws.
                var ress = new UniTask<IRes<GameObject>>[HouseProxy.balloonPathDic.Count];
                for (var i = 0; i < ress.Length; i++)
                {
                    ress[i] = AppCore.Res.LoadAsync<GameObject>(HouseProxy.balloonPathDic[(HlHouseProxy.BalloonType)i], Token).AsUniTask();
                }

                // All loads run in parallel; on cancellation or disposal nothing is added, so the
                // dictionary stays empty.
                var (isCanceled, loadClips) = await UniTask.WhenAll(ress).SuppressCancellationThrow();
                if (isCanceled || IsDisposed) return;
                for (var i = 0; i < ress.Length; i++)
                {
                    // Results come back in task-array order, so loadClips[i] belongs to
                    // BalloonType i.
                    _balloonPrefabDics.Add((HlHouseProxy.BalloonType)i, loadClips[i].Result);
                }

                ress = null;
            }
        }

        /// <summary>
        /// 点击气球按钮吹出气球
        /// </summary>
        /// <param name="type"></param>
        public async void ClickBalloonBtn(int type)
        {
            // In the guide, the click runs the stored callback, blocks further interaction and
            // hides the click hint before the normal flow continues.
            if (_isInGuide)
            {
                _clickButtonCallback?.Invoke();
                SetIsCanInteractive(false);
                AppCore.Facade.SendNotification("appcmd_hide_click_guide");
            }

            // Out-of-range and over-budget balloons are cleared before a new one arrives, so the
            // spread below works on the balloons that remain.
            FullBalloonsRemoved();
            AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy").isShowOther = true;
            // The default wait is half a second; on the first click ever, the wait becomes the
            // length of the voice clip played, so the flow resumes when the clip ends.
            float delaySecond = 0.5f;
            HomelandProxy homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            if (homelandProxy.HasFirstClickBalloonMachine())
            {
                homelandProxy.CompleteFirstClickBalloonMachine();
                delaySecond = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01148.ogg").Length;
            }

            // Cancelling the delay does not stop the method; only disposal does.
            var isCanceled = await UniTask.DelaySeconds(delaySecond).SuppressCancellationThrow();
            if (IsDisposed) return;
            //修复快速点击连吹多个气球Bug
            AppCore.Facade.SendNotification("hlhousecameracmds_close_camera_lock_state", "气球机 ClickBalloonButton");
            AppCore.Facade.SendNotification("homelandquestioncmds_click_pop_to_question", type, QuestionMachineType.BalloonMachine, true, _isInGuide);
            AppCore.Facade.SendNotification("hlhousespritecmds_pause_sprite_move");
            // Spreads the existing balloons around local x 0 by the new-balloon rule, so the
            // balloon nearest 0 is pushed as well.
            MoveBalloons(type, 0, true);
        }

        /// <summary>
        /// 初始化气球
        /// </summary>
        public async void GenerateBalloon(Vector2 topScreenPos)
        {
            // The type comes from the proxy's current click type rather than a parameter, so it
            // must be set beforehand and must be a key in _balloonPrefabDics.
            var type = HouseProxy.curClickBalloonType;
            Log.Info($"实例化气球：{type.ToString()}", Color.magenta);
            var go = GameObject.Instantiate(_balloonPrefabDics[type], _machineWidget.BalloonPosInMachine);
            // The current list count is appended as a suffix, which can repeat. For example, with
            // balloons ending in 0 and 1, removing the first and spawning again gives suffix 1 a
            // second time.
            go.name += _allGenerateBalloonWidgets.Count;
            var balloonWidget = AddWidget<HlHouseBalloonWidget>(go.transform);
            balloonWidget.InitBalloon(type, topScreenPos, OutEdgeCallback);

            // The balloon joins the list only after blowing finishes, so sorting and spreading
            // during the blow do not see it.
            var isCanceled = await balloonWidget.BlowBalloon(BalloonsParent.transform).SuppressCancellationThrow();
            if (IsDisposed) return;
            _allGenerateBalloonWidgets.Add(balloonWidget);

            // The machine button is enabled again once the new balloon is in the list.
            _machineWidget.SetCanClickBalloonButton(true);
            SortGeneratedBalloons();
            _machineWidget.StartChangeLight();
            // The type is passed as the index and separateX defaults to 0, so the list, now
            // holding the new balloon, is spread around x 0 by the existing-list rule.
            MoveBalloons((int)type);
            // The click guide is left only after a balloon has actually been generated.
            ExitGuideState();
        }

        private void OutEdgeCallback(bool isLeft)
        {
            // Only exits on the non-left edge play the voice, and only when no earlier exit voice
            // is still running.
            if (_isInOutVoice || isLeft) return;
            _isInOutVoice = true;
            // The flag is cleared by a timeout equal to the clip length, so further exits within
            // that time stay silent.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _isInOutVoice = false;
                return;
            }, Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01219.ogg").Length);
        }

        /// <summary>
        /// 气球指定位置距离相近的气球会相应移动位置
        /// </summary>
        /// <param name="index"></param>
        /// <param name="separateX"></param>
        public void MoveBalloons(int index, float separateX = 0, bool isOutList = false)
        {
            // With no balloons there is nothing to spread.
            if (_allGenerateBalloonWidgets.Count <= 0) return;
            SortGeneratedBalloons();
            if (index < HouseProxy.balloonDiameters.Length)
            {
                _ = HouseProxy.balloonDiameters[index];
            }

            // Finds the balloon whose local x is nearest separateX; because the test uses <=, a
            // tie picks the later index.
            var centerIndex = 0;
            float minDistance = float.PositiveInfinity;

            for (var i = 0; i < _allGenerateBalloonWidgets.Count; i++)
            {
                float distance = Mathf.Abs(_allGenerateBalloonWidgets[i].transform.localPosition.x - separateX);
                if (distance <= minDistance)
                {
                    minDistance = distance;
                    centerIndex = i;
                }
            }

            // For a balloon already in the list only its neighbours move: indices before it are
            // pushed below separateX, indices after it above, and the centre keeps its place.
            if (!isOutList)
            {
                Log.Info($"==========原本就在列表的气球{centerIndex}=======", Color.magenta);
                UpdateRightSideBalloons(centerIndex - 1, separateX);
                UpdateLeftSideBalloons(centerIndex + 1, separateX);
            }
            else
            {
                Log.Info($"==========生成的气球{centerIndex}=======", Color.magenta);
                // For a new balloon the centre itself joins one side. Below index 3 the side
                // depends on the sign of its local x; otherwise it joins the increasing side. For
                // example, centerIndex 1 at local x -0.5 joins the decreasing group, so indices 0
                // and 1 get separateX-1.8 and separateX-0.9.
                if (centerIndex < 3)
                {
                    if (_allGenerateBalloonWidgets[centerIndex].transform.localPosition.x <= 0)
                    {
                        UpdateRightSideBalloons(centerIndex, separateX);
                        UpdateLeftSideBalloons(centerIndex + 1, separateX);
                    }
                    else
                    {
                        UpdateRightSideBalloons(centerIndex - 1, separateX);
                        UpdateLeftSideBalloons(centerIndex, separateX);
                    }
                }
                else
                {
                    UpdateRightSideBalloons(centerIndex - 1, separateX);
                    UpdateLeftSideBalloons(centerIndex, separateX);
                }
            }
        }

        /// <summary>
        /// 获取家具中心位置
        /// </summary>
        /// <returns></returns>
        public override Vector3 GetFurniturePos()
        {
            // The machine model is looked up by name on each call instead of using BalloonMachine.
            return BaseView.FindObject("卧室_家具_气球机模型", transform).transform.position;
        }

        /// <summary>
        /// 右边气球更新位置
        /// </summary>
        /// <param name="index"></param>
        /// <param name="separateX"></param>
        private void UpdateRightSideBalloons(int index, float separateX)
        {
            // Out-of-range indices, including -1 when the centre is the first balloon, do nothing.
            if (index >= 0 && _allGenerateBalloonWidgets != null && _allGenerateBalloonWidgets.Count > 0 && index < _allGenerateBalloonWidgets.Count)
            {
                for (int i = 0; i <= index; i++)
                {
                    // Balloons 0 to index are spaced 0.9 apart below separateX, with the one at
                    // index closest; index 2 and separateX 0 give -2.7, -1.8 and -0.9.
                    var targetX = separateX - (index - i + 1) * 0.9f;
                    Log.Info($"R==气球{i}==={separateX}==={_allGenerateBalloonWidgets[i].transform.name}===={targetX}==={_allGenerateBalloonWidgets[i].targetMoveX}",
                        Color.magenta);

                    // A balloon moves only when the new target is lower than its current one, so
                    // this pass pushes outward and never pulls a balloon back toward separateX.
                    if (targetX < _allGenerateBalloonWidgets[i].targetMoveX)
                    {
                        _allGenerateBalloonWidgets[i].BalloonMoveToTargetX(targetX);
                    }
                }
            }
        }

        /// <summary>
        /// 左边气球更新位置
        /// </summary>
        /// <param name="index"></param>
        /// <param name="separateX"></param>
        private void UpdateLeftSideBalloons(int index, float separateX)
        {
            // An index equal to Count, as when the centre is the last balloon, does nothing.
            if (index >= 0 && _allGenerateBalloonWidgets != null && _allGenerateBalloonWidgets.Count > 0 && index < _allGenerateBalloonWidgets.Count)
            {
                for (int i = index; i < _allGenerateBalloonWidgets.Count; i++)
                {
                    // Balloons from index to the end are spaced 0.9 apart above separateX; index 3
                    // and separateX 0 give 0.9, 1.8 and 2.7 for indices 3, 4 and 5.
                    var targetX = separateX + (i - index + 1) * 0.9f;
                    Log.Info($"L==气球{i}==={separateX}==={_allGenerateBalloonWidgets[i].transform.name}===={targetX}==={_allGenerateBalloonWidgets[i].targetMoveX}",
                        Color.magenta);

                    // This mirrors the other side: a balloon only moves to a higher target, never
                    // back.
                    if (targetX > _allGenerateBalloonWidgets[i].targetMoveX)
                    {
                        _allGenerateBalloonWidgets[i].BalloonMoveToTargetX(targetX);
                    }
                }
            }
        }

        /// <summary>
        /// 气球排序
        /// </summary>
        public void SortGeneratedBalloons()
        {
            Log.Info($"===============重新排序===============", Color.magenta);
            // Lists of zero or one balloon need no ordering.
            if (_allGenerateBalloonWidgets == null || _allGenerateBalloonWidgets.Count <= 1) return;
            // 从大到小排序(根据气球的position.x)
            _allGenerateBalloonWidgets = BubbleSort(_allGenerateBalloonWidgets, (a, b) => a.transform.position.x < b.transform.position.x);

            for (var i = 0; i < _allGenerateBalloonWidgets.Count; i++)
            {
                Log.Info($"===={i}==::==={_allGenerateBalloonWidgets[i].transform.name}==={_allGenerateBalloonWidgets[i].targetMoveX}",
                    Color.magenta);
                // Setting siblings in list order makes the transform hierarchy match the sort, and
                // index records each balloon's slot.
                _allGenerateBalloonWidgets[i].transform.SetAsLastSibling();
                _allGenerateBalloonWidgets[i].index = i;
            }
        }

        /// <summary>
        /// 气球破裂
        /// </summary>
        private void FullBalloonsRemoved()
        {
            // Sorting first makes the list order, and so the last element picked below, reflect
            // current positions.
            SortGeneratedBalloons();
            if (_allGenerateBalloonWidgets == null || _allGenerateBalloonWidgets.Count < 1) return;
            _overWallBalloonWidgets.Clear();

            for (int i = _allGenerateBalloonWidgets.Count - 1; i >= 0; i--)
            {
                Transform tf = _allGenerateBalloonWidgets[i].transform;
                // 飞出边界
                if (tf.localPosition.x > _localLimitX || tf.localPosition.x < -3.2f)
                {
                    _overWallBalloonWidgets.Add(_allGenerateBalloonWidgets[i]);
                }
            }

            if (_overWallBalloonWidgets.Count > 0)
            {
                // Each flown-out balloon leaves the list first; it is then broken if it has a
                // sprite transform, otherwise destroyed outright.
                for (var i = _overWallBalloonWidgets.Count - 1; i >= 0; i--)
                {
                    RemoveBalloon(_overWallBalloonWidgets[i]);
                    if (_overWallBalloonWidgets[i].SpriteTf != null)
                    {
                        _overWallBalloonWidgets[i].BalloonBroken(true, true);
                    }
                    else
                    {
                        GameObject.Destroy(_overWallBalloonWidgets[i].gameObject);
                    }
                }
            }

            // The remaining diameters are summed and compared with the same 35 used as the x
            // bound; diameters 10, 12 and 14 sum to 36, so one balloon is removed.
            float dialSum = 0;
            for (int i = 0; i < _allGenerateBalloonWidgets.Count; i++)
            {
                dialSum += _allGenerateBalloonWidgets[i].diameter;
            }

            if (dialSum >= _localLimitX)
            {
                // Only one balloon goes per call: the last in the list, which after the descending
                // sort has the smallest world x.
                HlHouseBalloonWidget widget = _allGenerateBalloonWidgets[_allGenerateBalloonWidgets.Count - 1];
                RemoveBalloon(widget);

                if (widget.SpriteTf != null)
                {
                    widget.BalloonBroken(true, false);
                }
                else
                {
                    GameObject.Destroy(widget.gameObject);
                }
            }

            // Sorting again makes the index values and sibling order close the gaps left by
            // removals.
            SortGeneratedBalloons();
        }

        #region 气球数据处理，DATA

        /// <summary>
        /// 气球冒泡排序
        /// </summary>
        public List<T> BubbleSort<T>(List<T> sortArray, Func<T, T, bool> compareMethod)
        {
            // Passes repeat until one makes no swap; a swap happens only when compareMethod
            // returns true for a neighbouring pair, so equal items keep their order.
            bool sortdone = true;
            while (sortdone)
            {
                sortdone = false;
                if (sortArray.Count > 1)
                {
                    for (int i = 0; i < sortArray.Count - 1; i++)
                    {
                        if (compareMethod(sortArray[i], sortArray[i + 1]))
                        {
                            T temp = sortArray[i];
                            sortArray[i] = sortArray[i + 1];
                            sortArray[i + 1] = temp;
                            sortdone = true;
                        }
                    }
                }
            }

            // The same list instance is returned, sorted in place. With a.x < b.x as the test, x
            // values 1, 3, 2 become 3, 2, 1 after one swapping pass and one pass with no swaps.
            return sortArray;
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="widget"></param>
        public void RemoveBalloon(HlHouseBalloonWidget widget)
        {
            // Only drops the widget from the list; breaking or destroying its object is left to
            // the caller, as FullBalloonsRemoved does.
            if (_allGenerateBalloonWidgets.Contains(widget))
            {
                _allGenerateBalloonWidgets.Remove(widget);
            }
        }

        /// <summary>
        /// 获取指定变换对应的气球部件。
        /// </summary>
        public HlHouseBalloonWidget GetBalloonWidget(Transform tf)
        {
            // Matches by transform reference and returns null when no listed balloon owns tf.
            for (int i = 0; i < _allGenerateBalloonWidgets.Count; i++)
            {
                if (_allGenerateBalloonWidgets[i].transform == tf) return _allGenerateBalloonWidgets[i];
            }

            return null;
        }

        #endregion

        #region 气球渲染层检测，RENDERER

        /// <summary>
        /// 检测物体List中物体的渲染层级
        /// </summary>
        public void ChangeBalloonsLayer()
        {
            // Only the first two list entries, those with the largest world x, can change, and
            // only when their local x is below -2.
            var count = _allGenerateBalloonWidgets.Count;
            if (count <= 0) return;
            var cameraTrans = HouseProxy.mainCamera.transform;

            // 越过场景边缘
            if (cameraTrans.transform.position.x > 33)
            {
                for (int i = 0; i < count; i++)
                {
                    // The layer check skips balloons already on the target layer.
                    if (i < 2 && (_allGenerateBalloonWidgets[i].transform.localPosition.x < -2) &&
                        _allGenerateBalloonWidgets[i].gameObject.layer != 0)
                    {
                        _allGenerateBalloonWidgets[i].ChangBalloonLayer(0);
                    }
                }
            }
            // 场景中央
            else if (cameraTrans.transform.position.x < 33)
            {
                for (int i = 0; i < count; i++)
                {
                    if (i < 2 && (_allGenerateBalloonWidgets[i].transform.localPosition.x < -2) &&
                        _allGenerateBalloonWidgets[i].gameObject.layer != 12)
                    {
                        _allGenerateBalloonWidgets[i].ChangBalloonLayer(12);
                    }
                }
            }
        }

        /// <summary>
        /// 检测物体List中物体的渲染层级
        /// </summary>
        public void DragSpriteChangeBalloonsLayer()
        {
            var count = _allGenerateBalloonWidgets.Count;
            if (count <= 0) return;
            var cameraTrans = HouseProxy.mainCamera.transform;

            //场景中央 
            if (cameraTrans.transform.position.x > 27 && cameraTrans.transform.position.x < 36)
            {
                for (int i = 0; i < count; i++)
                {
                    if (i < 2 && (_allGenerateBalloonWidgets[i].transform.localPosition.x < -2) &&
                        _allGenerateBalloonWidgets[i].gameObject.layer != 4)
                    {
                        _allGenerateBalloonWidgets[i].ChangBalloonLayer(4);
                    }
                }
            }
            else
            {
                //当场景右边
                for (int i = 0; i < count; i++)
                {
                    if (i < 2 && (_allGenerateBalloonWidgets[i].transform.localPosition.x < -2) &&
                        _allGenerateBalloonWidgets[i].gameObject.layer != 12)
                    {
                        _allGenerateBalloonWidgets[i].ChangBalloonLayer(12);
                    }
                }
            }
        }

        #endregion

        #region 引导相关

        /// <summary>
        /// Interaction is also toggled on the machine widget, so the guide can enable or block its
        /// buttons.
        /// </summary>
        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            _machineWidget.SetIsCanInteractive(isCanInteractive);
        }

        public bool IsInGuide => _isInGuide;

        public void EnterGuideState(Action clickButtonCallback)
        {
            // The hint points at the machine's button 0, and the next ClickBalloonBtn runs the
            // stored callback.
            _clickButtonCallback = clickButtonCallback;
            _isInGuide = true;
            SetIsCanInteractive(true);
            AppCore.Facade.SendNotification("appcmd_show_click_guide", _machineWidget.GetButtonPos(0));
        }

        private void ExitGuideState()
        {
            if (!_isInGuide) return;
            _isInGuide = false;
        }

        public bool IsInDragGuide => _isInDragGuide;

        public void EnterDragGuideState()
        {
            _isInDragGuide = true;
            SetIsCanInteractive(false);
            // Needs at least one balloon; the first list entry, the one with the largest world x,
            // is given ExitDragGuideState to call when its drag guide ends.
            _allGenerateBalloonWidgets[0].SetDragGuideState(ExitDragGuideState);
        }

        private void ExitDragGuideState()
        {
            _isInDragGuide = false;
        }

        public Vector3 GetBalloonPos()
        {
            // The point one unit above the first balloon goes through the main camera to screen
            // space and back through the UI camera, giving a UI-space position for the guide.
            Vector3 guidePos = HouseProxy.mainCamera.WorldToScreenPoint(_allGenerateBalloonWidgets[0].transform.position + Vector3.up);
            guidePos = AppCore.UI.UICamera.ScreenToWorldPoint(guidePos);
            return guidePos;
        }

        public bool IsInDraggingGuideState()
        {
            // Has the same one-balloon precondition as the other drag-guide members.
            return _allGenerateBalloonWidgets[0].IsInDraggingGuideState;
        }

        #endregion

        public override float ShowNew()
        {
            // The effect is placed half a unit below the machine.
            ShowNewEffect(_machineWidget.transform.position + Vector3.down * 0.5f, 2f);
            // After 0.1 seconds the normal model is hidden and destroyed and the reskinned clone
            // is shown; hiding first keeps the model off screen for the rest of the frame, because
            // Destroy only takes effect at the end of the frame.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                GameObject tempNormalObj = BaseView.FindObject("卧室_家具_气球机模型/正常/卧室_家具_气球机_正常", transform);
                tempNormalObj.SetActive(false);
                GameObject.Destroy(tempNormalObj);
                BaseView.FindObject("卧室_家具_气球机模型/正常/卧室_家具_气球机_换皮(Clone)", transform).SetActive(true);
                SetNewState();
            }, 0.1f);
            // Returns a fixed 0.6, independent of the timeout.
            return 0.6f;
        }
    }
}
