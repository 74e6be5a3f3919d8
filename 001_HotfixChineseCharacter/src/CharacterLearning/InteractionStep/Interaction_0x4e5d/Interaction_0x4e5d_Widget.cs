/*
 * Runs a candy-box collecting minigame. Setup caches the candy model templates and box end
 * transforms, InitGame wraps two box children in widgets, and ShowCandyBox drops them in 0.3 s
 * apart. FilledCandyBox moves collected candies into the current box's slots and sends any
 * overflow back. When a box is full, JudgeIsFillEvent hides it and moves to the next box, while
 * the proxy's isBoxReady flag gates all filling. After the last box it cancels tips, hides the
 * grid UI and calls the finish callback. Idle hints flood-fill the same-type cells around a random
 * one, enumerate paths by backtracking, and highlight the longest path, with a repeating voice
 * tip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using ArabicSupport;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e5d
{
    public class Interaction_0x4e5d_Widget : InteractionBaseWidget
    {
        #region 字段

        /// <summary>
        /// Owned by this widget and disposed in OnDispose. Only the FilledCandyBox coroutine runs
        /// on it, while invokes use the base RefSObject.
        /// </summary>
        private ISObject _refSObject;

        private CandyBoxAI_Widget[] _candyBoxWidget;
        private GameObject[] _candyModel;
        private Transform[] _candyBoxEndTF;

        /// <summary>
        /// Index of the box being filled. It equals _candyBoxWidget.Length once every box is done,
        /// which PlayVoiceTip and GetNoOperateTip check before doing anything.
        /// </summary>
        private int _curBoxIndex;

        private Camera _mainCam;
        private Interaction_0x4e5d_Proxy _interactionProxy;

        private float _audioTime;

        /// <summary>
        /// Handle of the pending delayed GetNoOperateTip call, so HideNoOperateGuideTip can cancel
        /// it.
        /// </summary>
        ITimeHandler _invokeHandle;

        /// <summary>
        /// Boxes that have been put down in order. Cleared in InitGame so a restarted game starts
        /// empty.
        /// </summary>
        List<CandyBoxAI_Widget> _flowDownBoxList = new List<CandyBoxAI_Widget>();

        /// <summary>
        /// Replaced by the handlers returned from each InvokeRepeating call, and cancelled as a
        /// group.
        /// </summary>
        List<ITimeHandler> _voiceTipHandler = new List<ITimeHandler>();

        public const string AB = "z_0x4e5d.seg/prefab/interaction_0x4e5d.prefab";

        #endregion

        #region 属性

        public GameObject CameraPoint { get; private set; }
        public GameObject CandyBoxs { get; private set; }
        public GameObject Girl { get; private set; }
        public Animator Girl_Animator { get; private set; }
        public GameObject CandyModelPrefab { get; private set; }
        public GameObject CameraPos { get; private set; }
        public GameObject CandyBoxEndTFs { get; private set; }

        #endregion

        protected Interaction_0x4e5d_Widget(Transform transform) : base(transform)
        {
        }

        #region 初始化

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            CandyBoxs = BaseView.FindObject("PageItems/糖果盒", transform);
            Girl = BaseView.FindObject("九_小游戏/汉字新字教学@新患者女口起泡_NOani_0", transform);
            Girl_Animator = Girl.transform.GetComponent<Animator>();
            CandyModelPrefab = BaseView.FindObject("九_小游戏/CandyModelPrefab", transform);
            CameraPos = BaseView.FindObject("九_小游戏/CameraPos", transform);
            CandyBoxEndTFs = BaseView.FindObject("九_小游戏/CandyBoxTFParent", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _refSObject = new SObjectInternal();
            // Fixed at four slots and indexed by (int)CandyType in InstantiteCandyModel, so
            // CandyModelPrefab must have at most four children in candy-type order.
            _candyModel = new GameObject[4];
            for (int i = 0; i < CandyModelPrefab.transform.childCount; i++)
            {
                _candyModel[i] = CandyModelPrefab.transform.GetChild(i).gameObject;
            }
            // Two slots, so CandyBoxTFParent may have at most two children.
            _candyBoxEndTF = new Transform[2];
            for (int i = 0; i < CandyBoxEndTFs.transform.childCount; i++)
            {
                _candyBoxEndTF[i] = CandyBoxEndTFs.transform.GetChild(i);
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _refSObject?.Dispose();
        }

        #endregion

        #region 管理
        /// <summary>
        /// 初始化糖果盒
        /// </summary>
        public void InitGame(string character, Camera camera, Interaction_0x4e5d_Proxy proxy)
        {
            _mainCam = camera;
            _interactionProxy = proxy;

            // Always two boxes, so CandyBoxs must have at least two children. Each box is
            // initialised with the camera and character before play.
            _candyBoxWidget = new CandyBoxAI_Widget[2];
            for (int i = 0; i < _candyBoxWidget.Length; i++)
            {
                Transform _candyBox = CandyBoxs.transform.GetChild(i);
                CandyBoxAI_Widget _candyBoxW = AddWidget<CandyBoxAI_Widget>(_candyBox);
                _candyBoxWidget[i] = _candyBoxW;
                _candyBoxW.InitBox(_mainCam, character);
            }

            // Resetting the index and the put-down list lets InitGame restart a finished game.
            _curBoxIndex = 0;
            _flowDownBoxList.Clear();
        }

        /// <summary>
        /// 糖果盒生成
        /// </summary>
        public async void ShowCandyBox()
        {
            // Drops boxes from the last index down. Only the last box gets true. With two boxes:
            // box 1 (true), a 0.3 s wait, box 0 (false), another 0.3 s wait.
            for (int i = _candyBoxWidget.Length - 1; i >= 0; i--)
            {
                _candyBoxWidget[i].FallDown(i == _candyBoxWidget.Length - 1);
                bool isContinue = await UniTask.Delay(TimeSpan.FromSeconds(0.3f), cancellationToken: Token).SuppressCancellationThrow();
                // Stops staggering if the widget was disposed while the delay was pending.
                if (IsDisposed)
                {
                    break;
                }
            }
        }

        public void ShowAllBox()
        {
            for (int i = 0; i < _candyBoxWidget.Length; i++)
            {
                // Every box is reset before they are dropped again.
                _candyBoxWidget[i].ResetBox();
            }
            ShowCandyBox();
        }

        /// <summary>
        /// 获取当前盒子陈列的收集Vec
        /// </summary>
        public void GetCurBoxCandyListPos()
        {
            // Asks the current box to compute its slot positions. These feed collectCandyPosList
            // and collectWorldToUIList, which are used in FilledCandyBox.
            _candyBoxWidget[_curBoxIndex].SetBoxCandyListPos();
        }

        /// <summary>
        /// 飞入糖果盒
        /// </summary>
        public void StartFilledCandyBox(CandyAI_Widget[] candyCollectList, float time, bool isTool = false, Action callback = null)
        {
            ChineseCharacterUtility.StartCor(_refSObject, FilledCandyBox(candyCollectList, time, isTool, callback));
        }

        IEnumerator FilledCandyBox(CandyAI_Widget[] candyCollectList, float time, bool isTool = false, Action callback = null)
        {
            // When the proxy reports the box as not ready, the coroutine ends without moving
            // anything or invoking the callback.
            if (_interactionProxy.isBoxReady)
            {
                CandyBoxAI_Widget curBoxW = _candyBoxWidget[_curBoxIndex];
                Transform curBox = curBoxW.transform;
                Vector3 boxUIPos = curBoxW.curCandyBoxVec;
                // A box's capacity is the child count of its child at index 1, and collectNum is
                // raised before any candy moves.
                int lastCollectNum = curBoxW.collectNum;
                curBoxW.collectNum += candyCollectList.Length;
                // Example with capacity 6: lastCollectNum 2 plus 3 candies gives 5, below
                // capacity, so candies 0 to 2 fill slots 2 to 4. Reaching exactly 6 takes the full
                // branch even with no overflow.
                if (curBoxW.collectNum < curBox.GetChild(1).childCount)
                {
                    //滑入
                    for (int i = lastCollectNum; i < curBoxW.collectNum; i++)
                    {
                        // Tool moves are started together without waiting. Normal moves are spaced
                        // `time` seconds apart.
                        if (isTool)
                        {
                            candyCollectList[i - lastCollectNum].ToolMoveToBox(true, curBoxW.collectCandyPosList[i]);
                        }
                        else
                        {
                            candyCollectList[i - lastCollectNum].MoveToBox(curBoxW.collectWorldToUIList[i], true, curBoxW.collectCandyPosList[i]);
                            yield return Coro.Wait(time);
                        }
                    }
                    if (isTool)
                    {
                        // The miss effect plays on the last candy of the batch, then a wait of
                        // `time` seconds.
                        candyCollectList[candyCollectList.Length - 1].ShowMissEF();
                        yield return Coro.Wait(time);
                    }
                    callback?.Invoke();
                    Audio.Sound.Play("z_0x4e5d.seg/audio/sound/sfxcgxzjiu03008.ogg");
                    curBoxW.PlayCharacterEFandAudio();
                }
                else
                {
                    //滑入
                    for (int i = lastCollectNum; i < curBox.GetChild(1).childCount; i++)
                    {
                        if (isTool)
                        {
                            candyCollectList[i - lastCollectNum].ToolMoveToBox(true, curBoxW.collectCandyPosList[i]);
                        }
                        else
                        {
                            candyCollectList[i - lastCollectNum].MoveToBox(curBoxW.collectWorldToUIList[i], true, curBoxW.collectCandyPosList[i]);
                            yield return Coro.Wait(time);
                        }
                    }
                    //滑出
                    int num = curBoxW.collectNum - curBox.GetChild(1).childCount;
                    if (num > 0)
                    {
                        for (int i = candyCollectList.Length - 1; i >= candyCollectList.Length - num; i--)
                        {
                            if (isTool)
                            {
                                candyCollectList[i].ToolMoveToBox(false, null);
                            }
                            else
                            {
                                candyCollectList[i].MoveToBox(boxUIPos, false, null);
                                yield return Coro.Wait(time);
                            }
                        }
                    }
                    if (isTool)
                    {
                        candyCollectList[candyCollectList.Length - 1].ShowMissEF();
                        yield return Coro.Wait(time);
                    }
                    callback?.Invoke();
                    curBoxW.PlayCharacterEFandAudio();
                    // The filling callback and box effects have already run, so the full-box
                    // sequence starts only after them.
                    JudgeIsFillEvent();
                }
            }
        }

        /// <summary>
        /// 满盒事件
        /// </summary>
        private void JudgeIsFillEvent()
        {
            // Filling is blocked at once. After 1 s the box is hidden, and isBoxReady becomes true
            // again only if another box remains.
            _interactionProxy.isBoxReady = false;
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                HideCandyBox(() =>
                {
                    _curBoxIndex++;
                    if (_curBoxIndex < _candyBoxWidget.Length)
                    {
                        // Slot positions for the new current box are computed before filling is
                        // allowed again.
                        GetCurBoxCandyListPos();
                        _interactionProxy.isBoxReady = true;
                    }
                });
            }, 1f);
        }

        /// <summary>
        /// 盒子掉落并隐藏
        /// </summary>
        /// <param name="action"></param>
        public void HideCandyBox(Action action)
        {
            // Also clears the ready flag, so HideCandyBox blocks filling even when it is called
            // directly.
            _interactionProxy.isBoxReady = false;

            // The current box is recorded as put down before its lid animation starts.
            _flowDownBoxList.Add(_candyBoxWidget[_curBoxIndex]);
            _candyBoxWidget[_curBoxIndex].PutDownBoxLip(() =>
            {
                // Chooses by _curBoxIndex when the lid callback runs. Before the last box, the
                // selection is reset, levelType is advanced and the candy area is refreshed. On
                // the last box, tips are cancelled and the grid UI is hidden after 0.1 s.
                if (_curBoxIndex < _candyBoxWidget.Length - 1)
                {
                    AppCore.Facade.SendNotification(Interaction_0x4e5dCmds.RESET_CANDY_SELECT_LIST);
                    _interactionProxy.levelType++;
                    AppCore.Facade.SendNotification(Interaction_0x4e5dCmds.REFRESH_CANDY_AREA);
                }
                else
                {
                    AppCore.Facade.SendNotification(Interaction_0x4e5dCmds.CANCEL_CANDY_TIP_INVOKE);
                    ChineseCharacterUtility.Invoke(RefSObject, ()=> {
                        AppCore.Facade.SendNotification(Interaction_0x4e5dCmds.HIDE_NINE_GRID_UI);
                        _finishCallBack?.Invoke();
                    }, 0.1f);
                }
            }, action);
        }

        #endregion

        #region 糖果实例化

        /// <summary>
        /// 实例化糖果模型
        /// </summary>
        public void InstantiteCandyModel(CandyType type, Transform parent)
        {
            // The template is chosen by (int)type. It is instantiated under parent at the local
            // origin, starts at zero scale and grows to 1 in 0.2 s. SetLink ties the tween to the
            // model's lifetime.
            GameObject _model = UnityEngine.Object.Instantiate(_candyModel[(int)type], parent);
            _model.transform.localPosition = Vector3.zero;
            _model.transform.localScale = Vector3.zero;
            _model.transform.DOScale(1, 0.2f).SetLink(_model);
        }

        #endregion

        #region 播放提示音

        /// <summary>
        /// 取消语音提示
        /// </summary>
        public void CancelVoiceTip()
        {
            // GetInfo may return nothing when the tip voice is not playing, so Stop is
            // null-conditional. The repeating schedule is cancelled as well.
            IAudioPlaybackInfo info = Audio.Voice.GetInfo("z_0x4e5d.seg/audio/voice/vxzjiu003.ogg");
            info?.Stop(false);
            ChineseCharacterUtility.CancelInvokeRepeating(_voiceTipHandler);
        }
        /// <summary>
        /// 反复调用播放
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="interalTime"></param>
        public void InvokePlayVoiceTip(float startTime = 5f, float interalTime = 5f)
        {
            _audioTime = 4.2f;
            // Cancelling first keeps only one repeating voice schedule alive.
            CancelVoiceTip();
            _voiceTipHandler = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayVoiceTip, startTime, interalTime, _audioTime);
        }

        void PlayVoiceTip()
        {
            // No tip is played once every box has been filled.
            if(_curBoxIndex == _candyBoxWidget.Length)
            {
                return;
            }
            Audio.Voice.Play("z_0x4e5d.seg/audio/voice/vxzjiu003.ogg");
        }

        #endregion

        #region 指引
        /// <summary>
        /// 指引提示 
        /// </summary>
        public void GetNoOperateTip()
        {
            // Hints are skipped when all boxes are done or while a guide is running. The next
            // check skips them when no candy type is hintable.
            if (_curBoxIndex == _candyBoxWidget.Length || _interactionProxy.isGuide)
            {
                return;
            }
            if (_interactionProxy.canTipCandyType == CandyType.None)
            {
                return;
            }
            Log.Warning($"=提示糖果：====={_interactionProxy.canTipCandyType}=====");
            // Search state is reset. _index starts at -1, so the first stored path gets key 0 and
            // the keys run 0, 1, 2 and so on.
            _tipCandyList.Clear();
            _pos2ConnecVecDic.Clear();
            _allConnectListDic.Clear();
            _index = -1;
            _interactionProxy.isNoOperaterTip = true;
            _sameTypePosVecList = _interactionProxy.GetTipCandyTypePosList();
            //获取任意一个位置查找链接
            for (int i = 0; i < _sameTypePosVecList.Count; i++)
            {
                Log.Warning($"={i}====={_sameTypePosVecList[i]}=====");
            }
            // Random.Range with ints excludes the upper bound, so any index of the list can be
            // picked. The list must be non-empty.
            Vector2 _pos = _sameTypePosVecList[UnityEngine.Random.Range(0, _sameTypePosVecList.Count)];
            Log.Info($"=选中的位置：====={_pos}=====",Color.green);
            GetConnetListDic(_pos);
            Log.Info($"==总表：{_allConnectListDic.Count}==={_index}===");
            foreach (var item in _allConnectListDic)
            {
                Log.Warning($"==={item.Key}==={item.Value.Count}========");
                for (int i = 0; i < item.Value.Count; i++)
                {
                    Log.Info($"==={i}==={item.Value[i]}========");
                }
            }
            // Picks the longest stored path, and on ties keeps the lowest key. Example: paths with
            // 3, 5 and 5 cells give key 1. Key 0 always exists, because the first Iteration2 call
            // stores a path.
            int key = 0;
            int count = _allConnectListDic[key].Count;
            if(_allConnectListDic.Count > 1)
            {
                for (int i = 1; i < _allConnectListDic.Count; i++)
                {
                    if(_allConnectListDic[i].Count > count)
                    {
                        key = i;
                        count = _allConnectListDic[key].Count;
                    }
                }
            }
            List<Vector2> allConnectList = _allConnectListDic[key];
            _tipCandyList = _interactionProxy.GetCandyPos2Widget(allConnectList);
            // When the proxy maps the path to no candy widgets, nothing is highlighted.
            if (_tipCandyList.Count == 0)
            {
                return;
            }

            for (int i = _tipCandyList.Count - 1; i >= 0; i--)
            {
                // Null entries are skipped so a missing widget does not stop the remaining
                // highlights.
                if (_tipCandyList[i] != null)
                {
                    _tipCandyList[i].IsShowTip(true);
                }
            }
        }

        /// <summary>
        /// 获取完整相连集合
        /// </summary>
        void GetConnetListDic(Vector2 pos)
        {
            _pos2ConnecVecDic.Clear();
            // The adjacency map must be built before the path search, which looks positions up in
            // it.
            Iteration1(pos);
            Log.Info($"==元素相邻表=======");
            foreach (var item in _pos2ConnecVecDic)
            {
                Log.Warning($"==={item.Key}==={item.Value.Count}========");
                for (int i = 0; i < item.Value.Count; i++)
                {
                    Log.Info($"==={i}==={item.Value[i]}========");
                }
            }

            List<Vector2> connectList = new List<Vector2>();
            // Every path starts at the chosen cell.
            connectList.Add(pos);
            Iteration2(pos, ref connectList);
        }
        /// <summary>
        /// 创建相邻位置集合
        /// </summary>
        /// <param name="pos"></param>
        void Iteration2(Vector2 pos, ref List<Vector2> list)
        {
            // Depth-first step: extends the path with the first neighbour not yet on it and
            // recurses. When none remains, the path is stored under the next _index and
            // Interation3 backtracks.
            bool isNotEnd = false;
            for (int i = 0; i < _pos2ConnecVecDic[pos].Count; i++)
            {
                if (!list.Contains(_pos2ConnecVecDic[pos][i]))
                {
                    isNotEnd = true;
                    list.Add(_pos2ConnecVecDic[pos][i]);
                    Iteration2(_pos2ConnecVecDic[pos][i], ref list);
                    break;
                }
            }
            if (!isNotEnd)
            {
                _index++;
                // The stored list is not changed afterwards, because Interation3 works on a copy.
                _allConnectListDic.Add(_index, list);
                Interation3(list);
            }
        }
        /// <summary>
        /// 集合操作
        /// </summary>
        /// <param name="list"></param>
        void Interation3(List<Vector2> list)
        {
            // Backtracks one step. Example, line A-B-C started at B: [B,A] is stored, prefix [B]
            // has neighbours A and C, A is already tried, so [B,C] is built and stored. At [B]
            // both are tried, and a one-cell list ends the search.
            if (list.Count <= 1)
            {
                return;
            }
            //获取集合中倒数第一个元素的相邻位置
            //获取地一个集合中不含有第二个集合的元素
            //不含有的每个元素是否还有相邻的不含有的元素

            List<Vector2> prefix = new List<Vector2>();
            prefix.AddRange(list);
            prefix.RemoveAt(prefix.Count - 1);
            Vector2 pos = prefix[prefix.Count - 1];
            // Neighbours of the prefix's last cell that are not already on the prefix.
            List<Vector2> array = GetExcept(_pos2ConnecVecDic[pos], prefix);
            if (array.Count != 0)
            {
                //查找包含集合
                List<List<Vector2>> containList = new List<List<Vector2>>();
                // Collects stored paths that begin with the whole prefix. The element each one
                // holds right after the prefix shows a branch already tried.
                for (int i = 0; i < _allConnectListDic.Count; i++)
                {
                    // Only stored paths longer than the prefix have an element at index
                    // prefix.Count to compare.
                    if (_allConnectListDic[i].Count - 1 >= prefix.Count)
                    {
                        bool isNeed = true;
                        for (int p = 0; p < prefix.Count; p++)
                        {
                            if (_allConnectListDic[i][p] != prefix[p])
                            {
                                isNeed = false;
                                break;
                            }
                        }
                        if (isNeed)
                        {
                            containList.Add(_allConnectListDic[i]);
                        }
                    }
                }

                List<Vector2> repeatPosList = new List<Vector2>();
                for (int i = containList.Count - 1; i >= 0; i--)
                {
                    for (int p = 0; p < array.Count; p++)
                    {
                        if (containList[i][prefix.Count] == array[p])
                        {
                            repeatPosList.Add(array[p]);
                            break;
                        }
                    }
                }

                //判断哪些是可取的位置
                List<Vector2> untriedNeighbours = GetExcept(array, repeatPosList);
                if (untriedNeighbours.Count == 0)
                {
                    Interation3(prefix);
                }
                else
                {
                    prefix.Add(untriedNeighbours[0]);
                    // Returns after branching so the array.Count check below does not backtrack
                    // again for this prefix.
                    Iteration2(untriedNeighbours[0], ref prefix);
                    return;
                }
            }

            if (array.Count == 0)
            {
                Interation3(prefix);
            }
        }

        /// <summary>
        /// 创建位置与相邻列表的字典
        /// </summary>
        /// <param name="pos"></param>
        Dictionary<Vector2, List<Vector2>> _pos2ConnecVecDic = new Dictionary<Vector2, List<Vector2>>();
        /// <summary>
        /// Flood fill: records each cell's same-type neighbours as given by the proxy and recurses
        /// into cells not yet recorded. Every position in any neighbour list therefore ends up as a
        /// key, so the lookups in Iteration2 and Interation3 succeed.
        /// </summary>
        void Iteration1(Vector2 pos)
        {
            List<Vector2> list = _interactionProxy.GetConnetList(pos, _sameTypePosVecList);
            // Added before recursing, which stops the fill from revisiting the cell through a
            // neighbour's list.
            _pos2ConnecVecDic.Add(pos, list);
            for (int i = 0; i < list.Count; i++)
            {
                if (!_pos2ConnecVecDic.ContainsKey(list[i]))
                {
                    Iteration1(list[i]);
                }
            }
        }

        /// <summary>
        /// 相邻位置列表
        /// </summary>
        List<Vector2> _sameTypePosVecList = new List<Vector2>();

        /// <summary>
        /// Returns the items of source that are not in excluded, in source order; repeated items
        /// of source are kept.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="excluded"></param>
        /// <returns></returns>
        List<Vector2> GetExcept(List<Vector2> source, List<Vector2> excluded)
        {
            // Uses List.Contains, so it compares by Vector2 equality.
            List<Vector2> result = new List<Vector2>();
            for (int i = 0; i < source.Count; i++)
            {
                if (!excluded.Contains(source[i]))
                {
                    result.Add(source[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// Every path found by the search, keyed 0 upward in the order they were completed.
        /// </summary>
        Dictionary<int, List<Vector2>> _allConnectListDic = new Dictionary<int, List<Vector2>>();
        int _index = -1;

        List<CandyAI_Widget> _tipCandyList = new List<CandyAI_Widget>();

        /// <summary>
        /// 稍等多久调用提示
        /// </summary>
        /// <param name="time"></param>
        public void InvokeTip(float time = 3f)
        {
            // Any earlier hint is cleared before scheduling. The hint runs after `time` seconds,
            // and the voice tip starts at the same delay and repeats every 5 s.
            HideNoOperateGuideTip();
            _invokeHandle = ChineseCharacterUtility.Invoke(RefSObject, GetNoOperateTip, time);
            InvokePlayVoiceTip(time, 5f);
        }

        /// <summary>
        /// 隐藏指引
        /// </summary>
        public void HideNoOperateGuideTip()
        {
            // Cancels the pending hint and voice, then drops the stored paths and removes the
            // highlight from every candy shown.
            ChineseCharacterUtility.CancelInvoke(_invokeHandle);
            CancelVoiceTip();

            _allConnectListDic.Clear();
            if (_tipCandyList.Count == 0)
            {
                return;
            }
            for (int i = _tipCandyList.Count - 1; i >= 0; i--)
            {
                if (_tipCandyList[i] != null)
                {
                    _tipCandyList[i].IsShowTip(false);
                }
            }
            _tipCandyList.Clear();
        }

        #endregion
    }
}
