/*
 * Drives the swimming game's result panel: it builds a chain of tool points and progress nodes
 * from the prefab, marks each step as reached, current or empty from the finish count, and
 * animates the current step. FirstInit walks the children of 进度节点 once, alternating one tool point
 * with the nodes of one bar, and fills NodeData and NodeProgressData lists that share 1-based
 * finish and tool indexes. ShowSuccessPanel runs SetToolImage before SetProgress, because
 * SetProgress reads the _currentNodeData chosen there. ShowProgress then starts one async
 * sequence: the settlement window, a normal node step, or a new tool with its showcase and
 * fly-out. Each sequence ends in ShowEnd, either directly or through AllSettlementEnd, which a 5 s
 * idle timer can also trigger.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using XPI;
using static XPI.Res;
using UnityEngine;
using UnityEngine.UI;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 节点类型
    /// </summary>
    public enum NodeType
    {
        节点, //普通节点
        道具, //道具节点
    }

    /// <summary>
    /// One step in the chain, either a tool point or a plain node on a bar. Only the fields for its
    /// kind are filled: toolImage for tool points, _gotNode and _emptyNode for plain nodes.
    /// </summary>
    public class NodeData
    {
        public NodeType nodeType; //节点类型
        /// <summary>
        /// 1-based position across all tool points and nodes in walk order. SetToolImage compares
        /// it with the finish count to decide whether the step is reached, current or empty.
        /// </summary>
        public int finishIndex; //在index
        /// <summary>
        /// For a tool point, its own number. For a plain node, the number of the tool point its bar
        /// leads to, so the nodes in 进度条1 carry 2.
        /// </summary>
        public int toolIndex; //道具次序
        /// <summary>
        /// 1-based position within its bar. It stays 0 for tool points, since InitTool does not set
        /// it.
        /// </summary>
        public int nodeIndex; //节点次序
        public Transform _gotNode; //获得道具的节点
        public Transform _emptyNode; //常规的节点
        public Image toolImage; //如果是道具的话。。

        /// <summary>
        /// 普通节点
        /// </summary>
        /// <param name="finishIndex">全局完成顺序</param>
        /// <param name="progress">子节点对象</param>
        /// <param name="nodeIndex">节点顺序</param>
        /// <param name="toolIndex">道具顺序</param>
        public void InitNode(int finishIndex, Transform progress, int nodeIndex, int toolIndex)
        {
            this.finishIndex = finishIndex;
            this.nodeIndex = nodeIndex;
            this.toolIndex = toolIndex;
            nodeType = NodeType.节点;
            // A bar's node children come in pairs: 底部0 shows the reached state and 底部1 the empty
            // one. A fresh node starts empty.
            _gotNode = progress.Find("底部0").gameObject.transform;
            _emptyNode = progress.Find("底部1").gameObject.transform;
            _gotNode.gameObject.SetActive(false);
            _emptyNode.gameObject.SetActive(true);
            this.toolImage = null;
        }

        /// <summary>
        /// 道具节点
        /// </summary>
        /// <param name="fninishIndex">全局完成顺序</param>
        /// <param name="toolPoint">道具节点</param>
        /// <param name="toolIndex">道具顺序</param>
        public void InitTool(int fninishIndex, Transform toolPoint, int toolIndex)
        {
            this.toolIndex = toolIndex;
            this.finishIndex = fninishIndex;
            nodeType = NodeType.道具;
            // The icon sits at 底部0/道具 and starts hidden. The sprite of 底部0 is left as the prefab
            // has it, so FirstInit can read the state sprites from tool points 1 to 3 afterwards.
            toolImage = toolPoint.Find("底部0/道具").gameObject.GetComponent<Image>();
            toolImage.gameObject.SetActive(false);
            toolPoint.Find("底部0").gameObject.GetComponent<Image>().gameObject.SetActive(true);
        }

        /// <summary>
        /// 设置已获取状态
        /// </summary>
        public void SetGotState(Sprite currentSprite)
        {
            // Tool points show their state through a sprite swap plus the icon. Plain nodes show
            // it by which of their two children is active.
            if (nodeType == NodeType.道具)
            {
                toolImage.transform.parent.Find("底部0").gameObject.GetComponent<Image>().sprite =
                    currentSprite;
                toolImage.gameObject.SetActive(true);
            }
            else
            {
                _gotNode.gameObject.SetActive(true);
                _emptyNode.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 设置未获取状态
        /// </summary>
        public void SetEmptyState(Sprite emptySprite)
        {
            // This is the reverse of SetGotState: tool points take the given empty sprite and hide
            // their icon.
            if (nodeType == NodeType.道具)
            {
                toolImage.transform.parent.Find("底部0").gameObject.GetComponent<Image>().sprite =
                    emptySprite;
                toolImage.gameObject.SetActive(false);
            }
            else
            {
                _gotNode.gameObject.SetActive(false);
                _emptyNode.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Fill state of one bar, the bar that leads to tool point toolIndex. nodeCount is the number
    /// of steps the bar is split into, so each step is 1/nodeCount of the fill.
    /// </summary>
    public class NodeProgressData
    {
        public int toolIndex; //道具顺序
        public Image progressImage; //进度条图片
        public int nodeCount; //节点计数
        /// <summary>
        /// Step count that the last MoveProgressImage filled to. It is 1 after init and is
        /// otherwise written only by MoveProgressImage.
        /// </summary>
        public int nextValue; //预计下一次数值

        public void InitProgressData(int toolIndex, Image progress, int nodeCount)
        {
            this.toolIndex = toolIndex;
            this.progressImage = progress;
            this.nodeCount = nodeCount;
            nextValue = 1;
            progress.fillAmount = 0;
        }

        /// <summary>
        /// 移动动画
        /// </summary>
        /// <param name="duration"></param>
        public async void MoveProgressImage(float duration, Action callback)
        {
            // The step to fill to is the next whole step after the current fill. For example, with
            // 4 steps and a fill of 0.5, round(0.5 * 4) + 1 = 3, so the bar tweens to 0.75. The
            // target is capped at the full bar.
            float per = 1 / (float)(nodeCount);
            float amountValue = progressImage.fillAmount;
            nextValue = (Mathf.RoundToInt(amountValue * nodeCount) + 1);
            if (nextValue > nodeCount)
                nextValue = nodeCount;
            float topValue = nextValue * per;
            Debug.Log($"进度条移动从{amountValue}移动到：{topValue}");
            // The tween starts from the live fillAmount. SetLink ties it to the image's GameObject
            // so it dies with it, and the callback runs only when the tween completes.
            DOTween.To(() => progressImage.fillAmount, x => progressImage.fillAmount = x, topValue, duration).
                SetLink(progressImage.gameObject).OnComplete(() =>
                {
                    callback?.Invoke();
                });
        }

        /// <summary>
        /// 直接设置满的状态
        /// </summary>
        public void SetFullState()
        {
            progressImage.fillAmount = 1;
        }

        public void SetEmptyState()
        {
            progressImage.fillAmount = 0;
        }

        public void SetLastCountValue()
        {
            float per = 1 / (float)(nodeCount);
            // Sets the bar one step short of full so MoveProgressImage finishes it. With 3 steps
            // the fill becomes about 0.667, and the next move goes to 1.
            progressImage.fillAmount = 1 - per;
        }

        /// <summary>
        /// 根据节点顺序次序来进行计数 是机器人第几个节点 那么获得的数值就是第几个节点之前嘛
        /// </summary>
        public void SetTargetCountValue(int index)
        {
            // The fill stops just before the given node. Node 3 of a 4-step bar gives (3 - 1) *
            // 0.25 = 0.5, and MoveProgressImage then carries it to 0.75, reaching that node.
            float per = 1 / (float)(nodeCount);
            float count = (index - 1) * per;
            progressImage.fillAmount = count;
        }
    }

    /// <summary>
    /// 游泳游戏结算界面,配套美术prefab
    /// </summary>
    public class HlSwimmingGameSuccessPanelWidget : BaseWidget
    {
        /// <summary>
        /// Value returned by UpdateSwimmingGameFinishCount on each show. It is matched against
        /// NodeData.finishIndex to pick the current step.
        /// </summary>
        private int _finishCount; //完成次数
        private HlNormalClickBaseWidget _backClick; //后退按钮控制层
        private Transform _spriteButtonTrans; //精灵小人按钮位置
        private CurveMover _curveMover;
        private App.Main.Effects.EffectPlayer _effectPlayer;
        private HlHolidayRewardBroadcastWidget _rewardBroadcastWidget;
        //节点参数
        private bool _hasFinishAll;
        /// <summary>
        /// True when GetDurationEndDay returns 1. On that day the daily tool cap does not divert
        /// the flow.
        /// </summary>
        private bool _isLastDay;
        /// <summary>
        /// Makes AllSettlementEnd act once per ShowSuccessPanel, which resets it.
        /// </summary>
        private bool _isAllSettlementEnd;
        /// <summary>
        /// Tracks whether UpdateCheck is registered, so OpenSettlementCheck and
        /// CloseSettlementCheck never add or remove it twice.
        /// </summary>
        private bool _isHandleSettlementCheck;
        /// <summary>
        /// Step whose finishIndex equals the finish count. SetToolImage chooses it, and SetProgress
        /// and every animation sequence read it.
        /// </summary>
        private NodeData _currentNodeData;
        /// <summary>
        /// Bar leading to the current step's tool index, chosen in SetProgress.
        /// </summary>
        private NodeProgressData _currentProgressData;
        private List<NodeData> _nodeDataLists;
        private List<NodeProgressData> _nodeProgressLists;
        /// <summary>
        /// Anchored positions for _toolRect keyed by tool index 1 to 10. SetToolImage uses the
        /// current tool index, and CheckIsLimitTool looks one or two keys ahead.
        /// </summary>
        private Dictionary<int, Vector2> _showToolRectPos; //获得第几个道具之后的位置信息
        private GameProxy _gameProxy;
        /// <summary>
        /// Seconds without a press or touch, counted by UpdateCheck.
        /// </summary>
        private float _countTime;

        private RectTransform _bgRect;
        private RectTransform _toolRect;
        private RectTransform _topWinRect;
        private RectTransform _showToolRect; //展示的道具

        private Image _showToolIconImage; //展示道具图片
        private Sprite _gotSprite; //获取的状态图片
        private Sprite _currentSprite; //当前状态图片
        private Sprite _emptySprite; //未获取的状态图片

        private Image _firstProgressImage;
        private Image _secondProgressImage;

        protected HlSwimmingGameSuccessPanelWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // FlyGameObject keeps its last CurveMover here, and disposing the widget destroys it.
            if (_curveMover != null) _curveMover.DestroySelf();
        }

        #region WidgetInit

        /// <summary>
        /// 生命周期控制
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            FirstInit();
        }

        /// <summary>
        /// 全局查询信息
        /// </summary>
        private void FirstInit()
        {
            // _bgRect doubles as the initialized flag. The lookups, lists and child widgets are
            // built once, so later calls from ShowSuccessPanel do nothing.
            if (_bgRect == null)
            {
                _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
                //对象区域
                _bgRect = BaseView.FindObject("背景节点", transform).GetComponent<RectTransform>();
                _toolRect = BaseView.FindObject("进度节点", transform).GetComponent<RectTransform>();
                _topWinRect = BaseView.FindObject("顶部", transform).GetComponent<RectTransform>();
                _showToolRect = BaseView.FindObject("展示道具", transform).GetComponent<RectTransform>();
                _showToolIconImage = BaseView.FindObject("展示道具/道具", transform).GetComponent<Image>();

                _showToolRectPos = new Dictionary<int, Vector2>()
                {
                    { 1, new Vector2(-3f, 0) },
                    { 2, new Vector2(-3f, 0) },
                    { 3, new Vector2(-678f, 0) },
                    { 4, new Vector2(-1331f, 0) },
                    { 5, new Vector2(-2050f, 0) },
                    { 6, new Vector2(-2807f, 0) },
                    { 7, new Vector2(-3607f, 0) },
                    { 8, new Vector2(-4418f, 0) },
                    { 9, new Vector2(-5215f, 0) },
                    { 10, new Vector2(-5215f, 0) },
                };
                _nodeDataLists = new List<NodeData>();
                _nodeProgressLists = new List<NodeProgressData>();

                //初始化节点
                int childCount = _toolRect.childCount - 1;
                // The walk starts with a tool point and then alternates: tool 1, the nodes of
                // 进度条1, tool 2, the nodes of 进度条2, and so on. Each tool point and each bar takes
                // one iteration, and the loop runs one fewer time than 进度节点 has children.
                NodeType nodeType = NodeType.道具;
                int progressIndex = 1; //progress次序
                int currentToolIndex = 1; //道具次序
                int finishIndex = 1; //全局完成顺序
                for (int progressCount = 0; progressCount < childCount; progressCount++)
                {
                    if (nodeType == NodeType.节点)
                    {
                        Transform progress = BaseView.FindObject($"进度条{progressIndex}", _toolRect).transform;
                        //节点个数为子对象的一半,因为有道具子对象
                        float nodeCount = (progress.childCount - 2) * 0.5f;
                        for (int nodeCountIndex = 0; nodeCountIndex < nodeCount; nodeCountIndex++)
                        {
                            var node = new NodeData();
                            // Nodes take the current tool index, which is the tool point their bar
                            // leads to, because the counter was already advanced past the previous
                            // tool.
                            node.InitNode(finishIndex, progress, nodeCountIndex + 1, currentToolIndex);
                            _nodeDataLists.Add(node);
                            finishIndex++;
                        }

                        nodeType = NodeType.道具;
                        progressIndex++;
                    }
                    else
                    {
                        var node = new NodeData();
                        node.InitTool(finishIndex, BaseView.FindObject($"道具点{currentToolIndex}", _toolRect).transform,
                            currentToolIndex);
                        _nodeDataLists.Add(node);

                        // Tool 1 has no bar before it. Tool n gets the fill image of 进度条{n-1}, the
                        // same node count as the loop above, and key n to match its nodes.
                        if (currentToolIndex > 1)
                        {
                            var progressData = new NodeProgressData();
                            progressData.InitProgressData(currentToolIndex,
                                BaseView.FindObject($"进度条{currentToolIndex - 1}/进度条填充", _toolRect)
                                    .GetComponent<Image>(),
                                (int)((BaseView.FindObject($"进度条{currentToolIndex - 1}", _toolRect).transform
                                           .childCount - 2) * 0.5f));
                            _nodeProgressLists.Add(progressData);
                        }

                        finishIndex++;
                        nodeType = NodeType.节点;
                        currentToolIndex++;
                    }
                }

                // The three state sprites are read from the prefab art of tool points 1, 2 and 3,
                // which InitTool leaves unchanged.
                _gotSprite = BaseView.FindObject("进度节点/道具点1/底部0", transform).GetComponent<Image>().sprite;
                _currentSprite = BaseView.FindObject("进度节点/道具点2/底部0", transform).GetComponent<Image>().sprite;
                _emptySprite = BaseView.FindObject("进度节点/道具点3/底部0", transform).GetComponent<Image>().sprite;
                _backClick = AddWidget<HlNormalClickBaseWidget>(BaseView.FindObject("SafeArea/Back", transform).transform);
                // The back button only sends a notification. This panel itself does nothing on
                // back.
                _backClick.SetClickCallback(() =>
                {
                    AppCore.Facade.SendNotification("homelanddragonboatcmds_show_cheat_back_panel");
                });
                // The broadcast prefab is instantiated under 展示道具/道具名展示节点 and wrapped as a child
                // widget that shows the tool's name.
                var loadRes = AppCore.Res.Load<GameObject>(
                    "homelandholiday.seg/prefab/game/rewardbroadcast.prefab");
                _rewardBroadcastWidget =
                    AddWidget<HlHolidayRewardBroadcastWidget>(GameObject
                        .Instantiate(loadRes.Result, BaseView.FindObject("展示道具/道具名展示节点", transform).transform)
                        .transform);
            }
        }

        /// <summary>
        /// Entry point for each round's result. It resets the settlement guard, refreshes state
        /// from the proxies, lays out steps and bars, and then starts the matching sequence.
        /// </summary>
        public void ShowSuccessPanel(App.Main.Effects.EffectPlayer effectPlayer)
        {
            _isAllSettlementEnd = false;
            FirstInit();
            _effectPlayer = effectPlayer;
            _hasFinishAll = _gameProxy.CheckIsFinishAllSwimmingGameTool();
            _isLastDay =
                AppCore.Facade.GetProxy<HomelandCommonProxy>("HomelandCommonProxy").GetDurationEndDay() == 1;
            _finishCount =
                _gameProxy.UpdateSwimmingGameFinishCount(_isLastDay);

            Log.Info($"是否全部完成：{_hasFinishAll} 当前完成次数：{_finishCount}  是否是最后一天{_isLastDay}  今日获得道具数量：{_gameProxy.GetGetToolToday()}");

            //设置道具显示图片
            SetToolImage();
            // This must follow SetToolImage, because SetProgress reads the _currentNodeData chosen
            // there.
            SetProgress();

            if (!_hasFinishAll)
            {
                // A newly reached tool point is reported as an event with the tool's show name and
                // the game's enter count, before any animation starts.
                if (_currentNodeData.nodeType == NodeType.道具)
                {
                    var toolDes = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy")
                            .GetTargetSwimmingGameTool(_finishCount);
                    var des = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy")
                        .HolidayToolGeShowName(toolDes.ToString());

                    var enterCount =
                        _gameProxy.GetEnterSwimmingGameCount();
                    AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")
                        .SendFestivalPropGet(HolidayType.游泳比赛.ToString(), des, enterCount);
                }
            }

            gameObject.SetActive(true);
            // The panel is activated before the safe-area adapt and the animation start.
            UpdateAdap();
            ShowProgress();
        }


        /// <summary>
        /// 表现进度条流转 分两种情况
        /// </summary>
        private void ShowProgress()
        {
            // There are three outcomes. If everything is collected, the settlement window opens.
            // If today's tool cap is hit on a day other than the last, the normal step plays once
            // and later capped rounds go to the settlement window. Otherwise the current step
            // animates.
            if (_hasFinishAll)
            {
                PlayGotAllProgress();
            }
            else
            {
                if (_gameProxy.CheckGetToolTodayIsMax() && !_isLastDay)
                {
                    if (_gameProxy.HasShowNextToolPanel())
                    {
                        PlayGotAllTodayProgress();
                        return;
                    }
                    else
                    {
                        // Marking the panel as shown here makes the next capped round take the
                        // settlement branch above.
                        _gameProxy.CompleteShowNextToolPanel();
                    }
                }

                _bgRect.gameObject.SetActive(true);
                _toolRect.gameObject.SetActive(true);
                _topWinRect.gameObject.SetActive(true);
                // Plain nodes only move the bar. Tool points also get the showcase and fly-out.
                if (_currentNodeData.nodeType == NodeType.节点)
                {
                    PlayNormalProgress();
                }
                else
                {
                    PlayGetToolProgress();
                }
            }
        }

        /// <summary>
        /// 已经全部获得了
        /// </summary>
        private void PlayGotAllProgress()
        {
            Log.Info("道具全部获得 展示答题结果面板后退出");
            ShowAllSettlement();
        }

        /// <summary>
        /// 当日次数已经达到限制上限
        /// </summary>
        private void PlayGotAllTodayProgress()
        {
            Log.Info("获得当日道具且展示后 流程");
            ShowAllSettlement();
        }

        /// <summary>
        /// 展示游戏最终结算界面
        /// </summary>
        private void ShowAllSettlement()
        {
            Log.Info($"ShowAllSettlement 展示结算面板");
            // The window receives the current settlement data. Closing it again is handled by
            // AllSettlementEnd.
            AppCore.UI.Show(UIs.WndAllSettlement, AppCore.Facade
                .GetProxy<HlSwimmingGameProxy>("HlSwimmingGameProxy").GetCurrentSettlementData());
        }

        /// <summary>
        /// 游戏总结算界面结束
        /// </summary>
        public void AllSettlementEnd()
        {
            // Both the idle timer and outside callers can reach this. The flag keeps the restart
            // and window close to once per round.
            if (_isAllSettlementEnd)
                return;

            _isAllSettlementEnd = true;
            _countTime = 0;
            // The idle check stops before the restart so UpdateCheck cannot call back in.
            CloseSettlementCheck();

            ShowEnd();
            //关闭 总结算窗口
            AppCore.UI.Close(UIs.WndAllSettlement);
        }

        #endregion

        /// <summary>
        /// 开始监听
        /// </summary>
        public void OpenSettlementCheck()
        {
            // The flag stops UpdateCheck from being registered twice on repeated calls.
            if (!_isHandleSettlementCheck)
            {
                _isHandleSettlementCheck = true;
                gameObject.HandleUpdateEvent(UpdateCheck);
            }
        }

        /// <summary>
        /// 结束监听
        /// </summary>
        public void CloseSettlementCheck()
        {
            // Only unregisters if registered, so calling this twice is harmless.
            if (_isHandleSettlementCheck)
            {
                _isHandleSettlementCheck = false;
                gameObject.UnHandleUpdateEvent(UpdateCheck);
            }
        }

        /// <summary>
        /// 5s无点击 结束游戏
        /// </summary>
        private void UpdateCheck()
        {
            // Any held mouse button or touch restarts the count. The settlement therefore ends
            // only after more than 5 seconds without input, summed from Time.deltaTime.
            if (Input.GetMouseButton(0) || Input.touchCount > 0)
            {
                _countTime = 0;
                return;
            }

            _countTime += Time.deltaTime;
            if (_countTime > 5)
            {
                AllSettlementEnd();
            }
        }

        /// <summary>
        /// 普通节点进度条表现
        /// </summary>
        private async void PlayNormalProgress()
        {
            // The bar tween's callback clears isChecking, and the loop below polls it every 0.1 s.
            // This keeps the voice from starting before the node shows as reached.
            bool isChecking = false;
            await UniTask.DelaySeconds(0.5f);
            if (IsDisposed)
                return;

            Log.Info("没有新获得道具 进度条表现一下");
            Transform tipTrans = null; //要tip的道具
            isChecking = true;
            // A plain node always has a tool index of 2 or more, so SetProgress found a bar for
            // it. The bar moves one step, and the node turns to the reached state when the bar
            // lands.
            _currentProgressData.MoveProgressImage(0.5f, () =>
            {
                isChecking = false;
                _currentNodeData.SetGotState(_gotSprite);
            });
            // The proxy returns two voice keys for this finish count. They are played one after
            // the other below.
            var result =
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy")
                    .GetSwimmingGameDeltaCountVoiceKey(_finishCount);
            string voiceKey0 = result.Item1;
            string voiceKey1 = result.Item2;
            //遍历节点工具 拿到对应Tip对象
            for (int i = 0; i < _nodeDataLists.Count; i++)
            {
                if (_nodeDataLists[i].nodeType == NodeType.道具 &&
                    _nodeDataLists[i].toolIndex == _currentProgressData.toolIndex)
                {
                    tipTrans = _nodeDataLists[i].toolImage.transform;
                    Log.Info(
                        $"获取tip父对象：{tipTrans.parent.name}：{_nodeDataLists[i].toolIndex}");
                    break;
                }
            }

            if (tipTrans == null)
            {
                Log.Error($"根据toolIndex:{_currentProgressData.toolIndex} 找不到Tip对象");
            }

            while (isChecking)
            {
                await UniTask.DelaySeconds(0.1f);
                if (IsDisposed)
                    return;
            }

            //播放语音表现
            if (voiceKey0 != string.Empty)
            {
                await UniTask.DelaySeconds(Audio.Voice.Play(voiceKey0).Length);
                if (IsDisposed)
                    return;
                if (tipTrans != null)
                {
                    tipTrans.DOScale(1.35f, 0.3f).SetLink(tipTrans.gameObject).OnComplete(() =>
                    {
                        tipTrans.DOScale(1f, 0.3f).SetLink(tipTrans.gameObject);
                    });
                }

                await UniTask.DelaySeconds(Audio.Voice.Play(voiceKey1).Length + 0.5f);
                if (IsDisposed)
                    return;
            }
            else
            {
                await UniTask.DelaySeconds(2f);
                if (IsDisposed)
                    return;
            }
            // 表现完成 再下一轮游戏吧
            ShowEnd();
        }

        /// <summary>
        /// 道具节点表现
        /// </summary>
        private async void PlayGetToolProgress()
        {
            float voiceTime = 0;
            bool isChecking = false;
            // FirstInit makes no bar for tool 1, so without progress data the icon lights up at
            // once. Otherwise it lights up when the bar finishes its last step.
            if (_currentProgressData == null)
            {
                Log.Info("这是第一个 不展示进度条进度了");
                PlayToolEffect(_currentNodeData.toolImage.transform.parent);
                _currentNodeData.SetGotState(_currentSprite);
            }
            else
            {
                isChecking = true;
                Log.Info($"展示道具获取进度：{_currentNodeData.toolIndex}");
                _currentProgressData.MoveProgressImage(0.5f, () =>
                {
                    isChecking = false;
                    _currentNodeData.SetGotState(_currentSprite);
                    PlayToolEffect(_currentNodeData.toolImage.transform.parent);
                });
            }

            while (isChecking)
            {
                await UniTask.DelaySeconds(0.1f);
                if (IsDisposed)
                    return;
            }
            // A 1 s pause follows after the tool lights up, before the switch to the showcase
            // view.
            await UniTask.DelaySeconds(1f);
            if (IsDisposed)
                return;
            //表现新道具 音效表现
            Log.Info("展示新获得道具");
            // The tool is looked up from the finish count and used for both the broadcast name and
            // the name voice.
            var toolDes = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy")
                .GetTargetSwimmingGameTool(_finishCount);
            Sound.Play("homelandaudio.seg/homelandholiday/dagonboat/sound/sfxcgjld08006.ogg");

            //表现特效
            _effectPlayer.Play("奖励展示特效");
            _showToolIconImage.sprite = _currentNodeData.toolImage.sprite;
            _showToolIconImage.SetNativeSize();
            // The chain, background and header are hidden while the showcase node shows the tool
            // icon at its native size.
            _bgRect.gameObject.SetActive(false);
            _toolRect.gameObject.SetActive(false);
            _topWinRect.gameObject.SetActive(false);
            _showToolRect.gameObject.SetActive(true);
            _rewardBroadcastWidget.Init(AppCore.Facade
                .GetProxy<TableDataProxy>("TableDataProxy")
                .HolidayToolGeShowName(toolDes.ToString()));
            _rewardBroadcastWidget.ShowBroadcast(true, 0);

            // The lead-in voice plays to its end before the tool's name voice. The broadcast
            // widget gets the second clip's length, and the flow waits for it plus 1 s.
            voiceTime =
                Audio.Voice.Play("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09016.ogg").Length;
            await UniTask.DelaySeconds(voiceTime);
            if (IsDisposed)
                return;

            var key = GetToolVoiceKey(toolDes);

            voiceTime = Audio.Voice.Play(key).Length;
            _rewardBroadcastWidget.PlayPropVoice(voiceTime);
            await UniTask.DelaySeconds(voiceTime + 1f);
            if (IsDisposed)
                return;

            //然后进行飞行表现
            PlayFlyToolProgress();
        }

        /// <summary>
        /// 道具飞行到精灵小人
        /// </summary>
        private async void PlayFlyToolProgress()
        {
            // The fly-out to the entry menu's sprite button happens only when the temp flag says
            // the player came from the map and the sprite island state is set. Otherwise a 1 s
            // pause takes its place.
            bool needShowSprite = AppCore.Facade.GetProxy<HomelandCommonProxy>("HomelandCommonProxy")
                .GetTempIsFormMapToHomeland() && AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy").SpriteIslandState;
            if (needShowSprite)
            {
                bool isChecking = true;
                _effectPlayer.Hide("奖励展示特效");
                Log.Info("从大地图进入 表现反馈到大地图");
                await AppCore.UI.ShowAsync(UIs.FrmEntryMenu);
                if (IsDisposed)
                    return;
                // These notifications bring in the entry menu and ask for the sprite button, whose
                // transform later arrives through SetSpriteButtonTrans.
                AppCore.Facade.SendNotification("entrycmds_change_windows");
                AppCore.Facade.SendNotification("entrycmds_set_right_down_button", false);
                AppCore.Facade.SendNotification("entrycmds_move_in");
                AppCore.Facade.SendNotification("entrycmds_bridge_entry_button", "homelandswimminggamecmds_send_sprite_ui", 4, 0);

                // Polls every 0.1 s until SetSpriteButtonTrans supplies the target button, then
                // waits a further 0.6 s.
                while (_spriteButtonTrans == null)
                {
                    await UniTask.DelaySeconds(0.1f);
                    if (IsDisposed)
                        return;
                }
                await UniTask.DelaySeconds(0.6f);
                if (IsDisposed)
                    return;
                _rewardBroadcastWidget.ShowBroadcast(false, 0.4f); //隐藏播报
                // The icon flies to the button's world position with z set to -500. The broadcast
                // hides over 0.4 s, the same length as the flight.
                var pos = _spriteButtonTrans.position;
                pos.z = -500;
                FlyGameObject(pos, 0.4f, () =>
                {
                    isChecking = false;
                });
                while (isChecking)
                {
                    await UniTask.DelaySeconds(0.1f);
                    if (IsDisposed)
                        return;
                }
                // A SpriteFlyOutFeedBackEffect object beside the button, if present, is moved onto
                // the button and shown for 1 s. The entry menu then moves out.
                var target_effect_trans = BaseView.FindObject("SpriteFlyOutFeedBackEffect", _spriteButtonTrans.parent);
                if (target_effect_trans != null)
                {
                    target_effect_trans.transform.position = _spriteButtonTrans.position;
                    App.Main.EffectManager.ShowHolders(target_effect_trans.name, target_effect_trans);
                }
                await UniTask.DelaySeconds(1);
                if (IsDisposed)
                    return;
                if (target_effect_trans != null)
                {
                    App.Main.EffectManager.HideHolders(target_effect_trans.name, target_effect_trans);
                }
                AppCore.Facade.SendNotification("entrycmds_move_out");

                CheckIsLimitTool();
            }
            else
            {
                Log.Info("从精灵岛进入 反馈表现到精灵岛");
                await UniTask.DelaySeconds(1f);
                if (IsDisposed)
                    return;
                CheckIsLimitTool();
            }
        }

        /// <summary>
        /// 控制进度条移动Tip
        /// </summary>
        private void TipImage(Transform tipTrans, float delayTime)
        {
            // Two pulses to 1.35x and back, each half lasting 0.2 s, so 0.8 s in all after
            // delayTime.
            tipTrans.DOScale(1.35f, 0.2f).SetDelay(delayTime).SetLink(tipTrans.gameObject).OnComplete(() =>
            {
                tipTrans.DOScale(1f, 0.2f).SetLink(tipTrans.gameObject).OnComplete(() =>
                {
                    tipTrans.DOScale(1.35f, 0.2f).SetLink(tipTrans.gameObject).OnComplete(() =>
                    {
                        tipTrans.DOScale(1f, 0.2f).SetLink(tipTrans.gameObject);
                    });
                });
            });
        }

        private async void CheckIsLimitTool()
        {
            // The panel returns only when today's cap is hit on a day other than the last, to show
            // which tools come next. In every other case the flow goes straight to ShowEnd.
            if (_gameProxy.CheckGetToolTodayIsMax() && !_isLastDay)
            {
                _effectPlayer.Hide("获得奖励特效");
                _bgRect.gameObject.SetActive(true);
                _toolRect.gameObject.SetActive(true);
                _topWinRect.gameObject.SetActive(true);
                _showToolRect.gameObject.SetActive(false);
                Log.Info($"本日获得道具达到上线 curIndex:{_currentNodeData.toolIndex} 直接进入判断");
                // Tool 10 has nothing after it, so it skips the shift, the pulses and the voice.
                if (_currentNodeData.toolIndex == 10)
                {
                    Log.Info("这是最后一个道具了 直接跳出");
                }
                else
                {
                    // Tool 9 does not shift, but it still pulses tool 10 and plays the voice
                    // below.
                    if (_currentNodeData.toolIndex == 9)
                    {
                        Log.Info("这是第九个道具了 不位移了");
                    }
                    else
                    {
                        bool isMoving = false;
                        Vector2 pos;
                        // Tool 8 moves to key 9. Lower tools move two keys ahead, for example tool
                        // 3 to key 5 at x = -2050.
                        if (_currentNodeData.toolIndex == 8)
                        {
                            pos = _showToolRectPos[_currentNodeData.toolIndex + 1];
                            Log.Info($"toolRect向右位移 index:{_currentNodeData.toolIndex + 1} pos:{pos}");
                        }
                        else
                        {
                            pos = _showToolRectPos[_currentNodeData.toolIndex + 2];
                            Log.Info($"toolRect向右位移 index:{_currentNodeData.toolIndex + 2} pos:{pos}");
                        }

                        isMoving = true;
                        // The move takes 0.36 s and is awaited by polling every 0.02 s.
                        _toolRect.DOAnchorPos(pos, 0.36f).SetLink(_showToolRect.gameObject).OnComplete(() =>
                        {
                            isMoving = false;
                        });
                        while (isMoving)
                        {
                            await UniTask.DelaySeconds(0.02f);
                            if (IsDisposed)
                                return;
                        }
                    }

                    //表现先寻找tip对象
                    List<Image> tipTransList = new List<Image>();
                    // Pulses at most the next three tool points after the current one, each
                    // starting after 1 s. The voice starts at once, and its length is awaited
                    // before ShowEnd.
                    for (int i = 0; i < _nodeDataLists.Count; i++)
                    {
                        if (_nodeDataLists[i].nodeType == NodeType.道具 &&
                            _nodeDataLists[i].toolIndex > _currentNodeData.toolIndex)
                        {
                            tipTransList.Add(_nodeDataLists[i].toolImage);
                            TipImage(_nodeDataLists[i].toolImage.transform, 1f);
                            if (tipTransList.Count == 3)
                                break;
                        }
                    }

                    await UniTask.DelaySeconds(
                        Audio.Voice.Play("homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10032.ogg").Length);

                    if (IsDisposed)
                        return;
                }
            }

            ShowEnd();
        }

        /// <summary>
        /// 根据当前道具 查下一个获取的道具语音
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private string GetToolVoiceKey(HlToolDes type, int toolIndex = 0)
        {
            // A 空位 value is replaced with the tool for the current finish count. toolIndex is only
            // used in the log.
            if (type == HlToolDes.空位)
            {
                Log.Info($"传入toolDes为空位,进入道具index：{toolIndex} 判断");
                type = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy")
                    .GetTargetSwimmingGameTool(_finishCount);
            }

            Log.Info($"当前所求toolType{type}语音路径");
            return AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetToolShowNameVoicePath(type.ToString());
        }

        /// <summary>
        /// 获得呈现结束
        /// </summary>
        private void ShowEnd()
        {
            // Every sequence ends here, either directly or through AllSettlementEnd. The
            // notification carries true.
            AppCore.Facade.SendNotification("homelandswimminggamecmds_re_start_game_stage", true);
        }

        public void SetSpriteButtonTrans(Transform trans)
        {
            // Set from outside. PlayFlyToolProgress polls for it before the fly-out.
            _spriteButtonTrans = trans;
        }

        /// <summary>
        /// 执行特效飞行
        /// </summary>
        private void FlyGameObject(Vector3 targetPos, float duration, Action completeCallback)
        {
            //获得特效对象
            _showToolIconImage.transform.SetParent(AppCore.UI.GetLayerTransform(ViewLayer.PopupLayer));
            Sound.Play("_com/audio/sound/sfxcgty01039.ogg");
            // The icon moves under the popup layer and shrinks to half size over the same time as
            // the curve move. On arrival it goes back under the showcase node hidden, and
            // HideSuccessPanel restores its position, 1.4x scale and visibility.
            _showToolIconImage.transform.DOScale(0.5f, duration).SetEase(Ease.Linear)
                .SetLink(_showToolIconImage.gameObject);
            _curveMover = CurveMover.Move(_showToolIconImage.gameObject, targetPos, Vector3.up, duration, () =>
            {
                _showToolIconImage.transform.SetParent(_showToolRect);
                _showToolIconImage.gameObject.SetActive(false);
                Sound.Play("_com/audio/sound/sfxcgty01040.ogg");
                completeCallback?.Invoke();
            }, 0.5f, null, false, false);
        }


        /// <summary>
        /// 屏幕适配
        /// </summary>
        private void UpdateAdap()
        {
            // Sends the SafeArea container to the screen adapt command every time the panel is
            // shown.
            AppCore.Facade.SendNotification(
                "screenadaptivecmds_adapt_ui",
                BaseView.FindObject("SafeArea", transform)
                    .GetComponent<SafeAreaAdaptiveContainer>());
        }

        /// <summary>
        /// 设置图片
        /// </summary>
        private void SetToolImage()
        {
            //确认_currentNodeData
            string soliqui = "";
            // Steps before the finish count are drawn reached, the step equal to it becomes
            // current, and the rest are drawn empty, or reached once everything is collected. The
            // current step itself starts empty so its animation can light it. With a finish count
            // of 5 and the layout in FirstInit's example, tool 1 and nodes 2 to 4 are reached and
            // tool 2 is current.
            for (int i = 0; i < _nodeDataLists.Count; i++)
            {
                if (_nodeDataLists[i].finishIndex < _finishCount)
                {
                    soliqui = $"低于目标完成数:{_finishCount} 设置成满的吧";
                    _nodeDataLists[i].SetGotState(_gotSprite);
                }
                else
                {
                    if (_nodeDataLists[i].finishIndex == _finishCount)
                    {
                        soliqui = $"！！！等于目标完成数:{_finishCount} 先设置成空的吧！！！";
                        _currentNodeData = _nodeDataLists[i];
                    }
                    else
                    {
                        soliqui = $"大于目标完成数:{_finishCount} 先设置成空的吧";
                    }

                    if (_hasFinishAll)
                    {
                        Log.Info("全部完成了 直接弄成满的", Color.red);
                        soliqui = "全部完成了";
                        _nodeDataLists[i].SetGotState(_gotSprite);
                    }
                    else
                    {
                        _nodeDataLists[i].SetEmptyState(_emptySprite);
                    }
                }

                if (_nodeDataLists[i].nodeType == NodeType.道具)
                {
                    Log.Info(
                        $"{soliqui}  记录道具节点：{_nodeDataLists[i].nodeType} " +
                        $"finishIndex: {_nodeDataLists[i].finishIndex} " +
                        $"toolIndex: {_nodeDataLists[i].toolIndex} " +
                        $"point: {_nodeDataLists[i].toolImage.transform.parent.name}");
                }
                else
                {
                    Log.Info(
                        $"{soliqui} ---记录节点：{_nodeDataLists[i].nodeType} " +
                        $"finishIndex: {_nodeDataLists[i].finishIndex} " +
                        $"道具次序: {_nodeDataLists[i].toolIndex} " +
                        $"point: {_nodeDataLists[i]._gotNode.transform.parent.name} " +
                        $"_gotNode: {_nodeDataLists[i]._gotNode.transform.name} " +
                        $"_emptyNode: {_nodeDataLists[i]._emptyNode.transform.name}");
                }
            }

            // The chain is scrolled to the stored position for the current tool index.
            _toolRect.anchoredPosition = _showToolRectPos[_currentNodeData.toolIndex];
            Log.Info($"当前节点：{_currentNodeData.nodeType} finishIndex:{_currentNodeData.finishIndex} 道具次序:{_currentNodeData.toolIndex} 位置信息：{_showToolRectPos[_currentNodeData.toolIndex]}",
                Color.green);
        }

        /// <summary>
        /// 表现获得奖励特效
        /// </summary>
        private void PlayToolEffect(Transform trans)
        {
            //音效
            Sound.Play("homelandaudio.seg/homelandholiday/dagonboat/sound/sfxcgjld08005.ogg");
            // Plays the reward sound and effect, then moves the shared effect node onto the given
            // tool point.
            _effectPlayer.Play("获得奖励特效");

            var transObj = BaseView.FindObject("进度节点/获得奖励特效节点", transform);
            // The node is placed relative to the target through LocalIdentity while parented to
            // it. Reparenting it back under 进度节点 with SetParent's default keeps its world
            // position.
            transObj.transform.SetParent(trans);
            transObj.transform.LocalIdentity();
            transObj.transform.SetParent(BaseView.FindObject("进度节点", transform).transform);
            transObj.SetActive(true);
        }

        /// <summary>
        /// 设置进度条
        /// </summary>
        private void SetProgress()
        {
            //找到当前位置的NodeData索引 来计算进度条填充部分
            Log.Info($"SetProgress 当前节点：{_currentNodeData.toolIndex} 类型：{_currentNodeData.nodeType}");
            // Bars before the current tool index are full and bars after it are empty. The
            // matching bar is set one step short of the current step, so the next
            // MoveProgressImage lands on it.
            for (int i = 0; i < _nodeProgressLists.Count; i++)
            {
                Log.Info($"记录进度条：道具次序{_nodeProgressLists[i].toolIndex} " +
                         $": 节点个数{_nodeProgressLists[i].nodeCount}", Color.green);

                //对应道具
                if (_nodeProgressLists[i].toolIndex == _currentNodeData.toolIndex)
                {
                    //记录当前活跃的NodeProgress
                    _currentProgressData = _nodeProgressLists[i];
                    // A tool point's bar goes to its last step, or to full once everything is
                    // collected, in which case no move follows.
                    if (_currentNodeData.nodeType == NodeType.道具)
                    {
                        if (_hasFinishAll)
                        {
                            Log.Info("找到目标节点 属于道具 道具全部获得了 直接弄成满的", Color.red);
                            _nodeProgressLists[i].SetFullState();
                        }
                        else
                        {
                            Log.Info("找到目标节点 属于道具 直接设置进度条为最后一格");
                            _nodeProgressLists[i].SetLastCountValue();
                        }
                    }
                    else
                    {
                        Log.Info($"找到目标节点 属于普通节点 设置进度条index:{_currentNodeData.nodeIndex}");
                        //基于节点数 走到对应位置
                        _nodeProgressLists[i].SetTargetCountValue(_currentNodeData.nodeIndex);
                    }
                }
                else if (_nodeProgressLists[i].toolIndex < _currentNodeData.toolIndex)
                {
                    Log.Info("属于目标道具节点前面 填满了");
                    _nodeProgressLists[i].SetFullState();
                }
                else
                {
                    Log.Info("属于目标道具节点后面 空掉");
                    _nodeProgressLists[i].SetEmptyState();
                }
            }

            //如果是第一个道具获得的情况 则无进度条 不进行处理
            if (_currentProgressData == null)
            {
                Log.Info("第一个道具没有progress ");
            }
            else
            {
                Log.Info(
                    $"当前进度条：{_currentProgressData.progressImage.transform.parent.name} toolIndex:{_currentProgressData.toolIndex} nodeCount:{_currentProgressData.nodeCount} nextValue:{_currentProgressData.nextValue}",
                    Color.green);
            }
        }

        /// <summary>
        /// 隐藏成功面板
        /// </summary>
        public void HideSuccessPanel()
        {
            gameObject.SetActive(false);
            // Before FirstInit has run, only the root is hidden, since the other references are
            // still null.
            if (_bgRect == null)
                return;
            _bgRect.gameObject.SetActive(false);
            _toolRect.gameObject.SetActive(false);
            _topWinRect.gameObject.SetActive(false);
            _showToolRect.gameObject.SetActive(false);
            if (_effectPlayer != null)
                _effectPlayer.Hide("获得奖励特效");
            // Resets the icon that FlyGameObject moved, shrank and hid, so the next showcase
            // starts from the same pose.
            _showToolIconImage.transform.localPosition = Vector3.zero;
            _showToolIconImage.transform.localScale = Vector3.one * 1.4f;
            _showToolIconImage.gameObject.SetActive(true);
        }
    }
}
