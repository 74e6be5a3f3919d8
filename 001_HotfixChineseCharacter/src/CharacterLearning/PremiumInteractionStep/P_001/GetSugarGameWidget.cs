/*
 * Runs a sugar-grabbing interaction in which the player and two NPC characters collect small and
 * big sugar pieces. Init caches scene children, hides the background and wraps the player, the
 * NPCs and every sugar piece in child widgets whose callbacks point back here.
 * StartTimelineOrInteraction changes global physics, animates the scene in and starts play after
 * one second. Every pickup, whether reported by a character's trigger or by a sugar's collision
 * check, goes through CheckReduceSugar, which shrinks _sugarItemList and at fixed fractions of the
 * total switches NPC behaviour, shows the card and finally runs the ending. CommonFinish puts the
 * physics settings back.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;



namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class GetSugarGameWidget : InteractionPremiumBaseWidget
    {
        /// <summary>
        /// 地面
        /// </summary>
        public GameObject Quad { get; private set; }

        /// <summary>
        /// 玩家
        /// </summary>
        public GameObject Player { get; private set; }

        /// <summary>
        /// 小象Npc
        /// </summary>
        public GameObject ElephantNpc { get; private set; }

        /// <summary>
        /// 厨师Npc
        /// </summary>
        public GameObject CookNpc { get; private set; }

        /// <summary>
        /// Parent of both SmallSugar and BigSugar, and so also the parent of the hidden clone made
        /// in Init.
        /// </summary>
        public GameObject SugarPoint { get; private set; }

        /// <summary>
        /// 小糖块
        /// </summary>
        public GameObject SmallSugar { get; private set; }

        /// <summary>
        /// 大糖块
        /// </summary>
        public GameObject BigSugar { get; private set; }

        /// <summary>
        /// 字卡
        /// </summary>
        public GameObject Card { get; private set; }

        /// <summary>
        /// Npc移动点位
        /// </summary>
        public GameObject Points { get; private set; }

        /// <summary>
        /// 场景背景
        /// </summary>
        public GameObject BackgroundThings { get; private set; }

        /// <summary>
        /// 相机最终位置
        /// </summary>
        public GameObject CameraEndPoint { get; private set; }

        /// <summary>
        /// 角色最终位置
        /// </summary>
        public GameObject CharactersEndPoint { get; private set; }

        /// <summary>
        /// Inactive copy of the first small sugar, used as the template for the pieces a big sugar
        /// splits into.
        /// </summary>
        private GameObject _sugarPrefab;
        private GetSugarPlayerWidget _playerWidget;
        private GetSugarNPCWidget[] _npcWidgets;
        /// <summary>
        /// Sugars that are still collectable. Pieces are removed when picked up or hidden and added
        /// when a big sugar splits, so its count drives every progress threshold.
        /// </summary>
        private List<GetSugarItemWidget> _sugarItemList;
        /// <summary>
        /// Pool of NPC targets, shared by both NPCs and refilled from Points once it is empty.
        /// </summary>
        private List<Transform> _npcMovePointList = new List<Transform>();
        private Camera _mainCamera;
        public bool isGuideOver;
        public bool isGameOver;
        /// <summary>
        /// Set once 20% or less of the total is left; it is also passed to every later SetGet call.
        /// </summary>
        private bool _isChangeBigSize;
        private bool _isSetOverNpcOnlyWalk;
        private int _totalSugarNum;
        /// <summary>
        /// Number of small pieces one big sugar splits into, and the weight of a big sugar in
        /// _totalSugarNum.
        /// </summary>
        private int _changNum = 4;
        /// <summary>
        /// Running counter that gives each generated piece a distinct name suffix.
        /// </summary>
        private int _changeIndex;
        private float _oriMaxDepenetrationVelocity;
        private Vector3 _gravity;
        /// <summary>
        /// Original background scales, indexed like BackgroundThings' children, so they can be
        /// restored after Init sets them to zero.
        /// </summary>
        private List<Vector3> _backgroundThingsScale = new List<Vector3>();
        private Vector3[] _characterEndPos;
        private System.Random _random = new System.Random();
        private ITimeHandler _tipInvoke;
        private List<ITimeHandler> _firstTipInvokes;
        private List<ITimeHandler> _tipInvokes;
        private ILRSCoroutine.CoroutineID _cor;
        private GetSugarItemWidget _nearestSugarItem;
        private GetSugarItemWidget _guideSugarItem;
        /// <summary>
        /// Reused buffer of sugars within hint range, cleared on each GetPropItem call.
        /// </summary>
        private List<GetSugarItemWidget> _randomItems = new List<GetSugarItemWidget>();
        protected GetSugarGameWidget(Transform transform) : base(transform) { }

        /// <summary>
        /// Resolves all scene objects by path under this widget's transform, so Init can only use
        /// these properties after this has run.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Quad = BaseView.FindObject("GameMgr/Quad", transform);
            Player = BaseView.FindObject("GameMgr/角色/汉字@新多宝_日常服_NOani_0", transform);
            ElephantNpc = BaseView.FindObject("GameMgr/角色/汉字@小象_NOani_0", transform);
            CookNpc = BaseView.FindObject("GameMgr/角色/汉字@厨师_NOani_0", transform);
            SugarPoint = BaseView.FindObject("GameMgr/道具", transform);
            SmallSugar = BaseView.FindObject("GameMgr/道具/SmallSugar", transform);
            BigSugar = BaseView.FindObject("GameMgr/道具/BigSugar", transform);
            Card = BaseView.FindObject("GameMgr/字卡", transform);
            Points = BaseView.FindObject("GameMgr/Points", transform);
            BackgroundThings = BaseView.FindObject("GameMgr/场景", transform);
            CameraEndPoint = BaseView.FindObject("CameraEndPoint", transform);
            CharactersEndPoint = BaseView.FindObject("GameMgr/角色最终位置", transform);
        }

        protected override void Init()
        {
            // Stores each background child's scale before zeroing it, so
            // StartTimelineOrInteraction can scale it back up.
            for (int i = 0; i < BackgroundThings.transform.childCount; i++)
            {
                Transform child = BackgroundThings.transform.GetChild(i);
                _backgroundThingsScale.Add(child.localScale);
                child.localScale = Vector3.zero;
            }
            // The array has a fixed size of 3 and SetCharacterFinish reads indices 0 to 2, so
            // CharactersEndPoint needs exactly three children. More than three would overflow the
            // array.
            _characterEndPos = new Vector3[3];
            for (int i = 0; i < CharactersEndPoint.transform.childCount; i++)
            {
                _characterEndPos[i] = CharactersEndPoint.transform.GetChild(i).position;
            }
            base.Init();
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            _playerWidget = AddWidget<GetSugarPlayerWidget>(Player.transform);
            // The player and both NPCs report pickups through OnTriggerSugar. NPCs also call
            // NpcMoveToNextPoint back when they need a new target.
            _playerWidget.InitPlayer(Quad, OnTriggerSugar);
            // The hint cancel and restart pair is handed to the player widget, which decides when
            // each is called.
            _playerWidget.SetTipAction(CancelNoOperateTip, EndDragTip);
            _npcWidgets = new GetSugarNPCWidget[2];
            _npcWidgets[0] = AddWidget<GetSugarNPCWidget>(ElephantNpc.transform);
            _npcWidgets[1] = AddWidget<GetSugarNPCWidget>(CookNpc.transform);
            for (int i = 0; i < _npcWidgets.Length; i++)
            {
                _npcWidgets[i].InitNpc(OnTriggerSugar, NpcMoveToNextPoint);
            }

            _sugarItemList = new List<GetSugarItemWidget>();
            for (int i = 0; i < SmallSugar.transform.childCount; i++)
            {
                GetSugarItemWidget sugarItemWidget = AddWidget<GetSugarItemWidget>(SmallSugar.transform.GetChild(i));
                sugarItemWidget.Init(GetSugarSizeType.小, SmallSugar.transform, CheckSugarIsNearPlayer);
                _sugarItemList.Add(sugarItemWidget);
            }

            // The template is taken from child 0, so SmallSugar needs at least one child. It is
            // parented to SmallSugar's parent, outside SmallSugar, so it is not counted among its
            // children.
            if (_sugarPrefab == null)
            {
                GameObject sugarTemp = SmallSugar.transform.GetChild(0).gameObject;
                _sugarPrefab = GameObject.Instantiate(sugarTemp, SmallSugar.transform.parent);
                _sugarPrefab.name = "小糖块";
                _sugarPrefab.SetActive(false);
            }
            for (int i = 0; i < BigSugar.transform.childCount; i++)
            {
                GetSugarItemWidget sugarItemWidget = AddWidget<GetSugarItemWidget>(BigSugar.transform.GetChild(i));
                // Big sugars also get GenerateSmallSugar, which is the path by which one big piece
                // becomes _changNum small pieces.
                sugarItemWidget.Init(GetSugarSizeType.大, SmallSugar.transform, CheckSugarIsNearPlayer, GenerateSmallSugar);
                _sugarItemList.Add(sugarItemWidget);
            }
            // Counts each big sugar as the small pieces it will become. For example, 10 small and
            // 3 big gives 10 + 4 × 3 = 22.
            _totalSugarNum = SmallSugar.transform.childCount + _changNum * BigSugar.transform.childCount;
        }

        public override void StartTimelineOrInteraction(bool isSkip = false)
        {
            // Both physics globals are saved before being overridden. CommonFinish restores them,
            // so these lines must run before any change.
            _oriMaxDepenetrationVelocity = Physics.defaultMaxDepenetrationVelocity;
            Physics.defaultMaxDepenetrationVelocity = float.PositiveInfinity;
            _gravity = Physics.gravity;
            Physics.gravity = new Vector3(0, -15, 0);
            base.StartTimelineOrInteraction(isSkip);
            for (int i = 0; i < BackgroundThings.transform.childCount; i++)
            {
                Transform child = BackgroundThings.transform.GetChild(i);
                // The first background child appears at once. The others grow over a random 0 to
                // 0.4 seconds, so they pop in staggered.
                if (i == 0)
                {
                    child.localScale = _backgroundThingsScale[i];
                }
                else
                {
                    float randomNum = UnityEngine.Random.Range(0f, 0.4f);
                    child.DOScale(_backgroundThingsScale[i], randomNum).SetLink(child.gameObject);
                }
            }
            // Characters are scaled to 1 over 0.3 seconds, which is why the game start waits one
            // second.
            Player.transform.DOScale(1, 0.3f).SetLink(Player);
            ElephantNpc.transform.DOScale(1, 0.3f).SetLink(ElephantNpc);
            CookNpc.transform.DOScale(1, 0.3f).SetLink(CookNpc);
            for (int i = 0; i < _sugarItemList.Count; i++)
            {
                _sugarItemList[i].Show();
            }
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint);
            StartGame();
        }

        /// <summary>
        /// async void with SuppressCancellationThrow, so the IsDisposed check is the only guard
        /// against touching objects after the widget is gone.
        /// </summary>
        private async void StartGame()
        {
            XPI.Log.Info("==========！！！抢糖互动！！！=========", Color.magenta);
            await UniTask.DelaySeconds(1.0f, false, PlayerLoopTiming.Update, default).SuppressCancellationThrow();
            if (IsDisposed)
                return;
            // The camera follows the player only after the initial move to CameraPoint has had
            // time to play.
            AppCore.Facade.SendNotification("scenecameracmds_set_follow_something", Player.transform);
            _playerWidget.StartInitDrag();
            // Starts the guide hints, which pick _sugarItemList[0] while isGuideOver is false.
            FirstNoOperateTip();
        }

        public void OnTriggerSugar(GetSugarPocketWidget pocketWidget, Transform sugarTf)
        {
            GetSugarItemWidget sugarItemWidget = null;
            if (_sugarItemList.Count <= 0)
            {
                return;
            }
            // Matches by transform, because the caller knows only the collider's transform. An
            // unknown transform, such as a piece already removed, is ignored.
            for (int i = _sugarItemList.Count - 1; i >= 0; i--)
            {
                if (_sugarItemList[i].transform.Equals(sugarTf))
                {
                    sugarItemWidget = _sugarItemList[i];
                    break;
                }
            }
            if (sugarItemWidget != null)
            {
                // The first real pickup ends the guide, starts both NPCs and gives each one a
                // first target from the shared pool.
                if (!isGuideOver)
                {
                    isGuideOver = true;
                    for (int i = 0; i < _npcWidgets.Length; i++)
                    {
                        _npcWidgets[i].StartMove();
                        NpcMoveToNextPoint(_npcWidgets[i]);
                    }
                }

                if (sugarItemWidget.SizeType == GetSugarSizeType.大)
                {
                    // Stays true until the short timer in GenerateSmallSugar clears it after the
                    // split.
                    _playerWidget.IsGettingBig = true;
                    Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05045.ogg", false);
                }
                sugarItemWidget.SetGet(pocketWidget, _isChangeBigSize);

                CheckReduceSugar(sugarItemWidget);
            }
        }

        /// <summary>
        /// 检测减少糖块
        /// </summary>
        private void CheckReduceSugar(GetSugarItemWidget sugarItem)
        {
            // Every removal path passes through here, so the thresholds below compare the current
            // count with _totalSugarNum. With a total of 22, the NPCs switch when 8 or fewer
            // remain (22 × 0.4 = 8.8), the card shows at 4 or fewer (4.4), and the game ends at 0.
            _sugarItemList.Remove(sugarItem);
            XPI.Log.Info($"=总数===={_sugarItemList.Count}===={_totalSugarNum * 0.4}==={_totalSugarNum * 0.2f}=", Color.magenta);
            if (_sugarItemList.Count <= _totalSugarNum * 0.4f)
            {
                // This flag makes the NPC switch happen once even though later pickups still pass
                // the 40% check.
                if (!_isSetOverNpcOnlyWalk)
                {
                    _isSetOverNpcOnlyWalk = true;
                    for (int i = 0; i < _npcWidgets.Length; i++)
                    {
                        _npcWidgets[i].SetOnlyWalk();
                    }
                }

                // _isChangeBigSize makes the card sequence run once. It also cancels hints,
                // because the player is about to change.
                if (_sugarItemList.Count <= _totalSugarNum * 0.2f && !_isChangeBigSize)
                {
                    AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
                    _isChangeBigSize = true;
                    CancelNoOperateTip();
                    _playerWidget.SetGetCard();
                    ShowCard(sugarItem);
                }
                // This check sits inside the 40% branch, and an empty list always passes that
                // branch, so 0 is still reached.
                if (_sugarItemList.Count == 0)
                {
                    ChineseCharacterUtility.StartCor(RefSObject, FinishAndNext());
                }
            }
        }

        /// <summary>
        /// 显示字卡
        /// </summary>
        private async void ShowCard(GetSugarItemWidget sugarItem)
        {
            Card.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            Card.transform.position = sugarItem.transform.position;
            Card.transform.localScale = Vector3.zero;
            // Flight path with three points. The middle point lies 40% of the way and is raised by
            // 0.3 on every axis. For example, from (0,0,0) to (1,0,0) the middle point is
            // (0.7,0.3,0.3).
            Vector3 startPos = sugarItem.transform.position;
            Vector3 endPos = _playerWidget.ShowCardPos.transform.position;
            Vector3 centerPos = startPos + (endPos - startPos) * 0.4f + Vector3.one * 0.3f;
            Vector3[] pos = new Vector3[3] { startPos, centerPos, endPos };
            EffectPlayer.Play("字卡悬浮展示效果");
            Card.transform.DOScale(Vector3.one * 2, 0.3f).SetLink(Card);
            Card.transform.DOPath(pos, 0.3f, PathType.CatmullRom).SetLink(Card);

            await UniTask.DelaySeconds(0.3f, false, PlayerLoopTiming.Update, default).SuppressCancellationThrow();
            if (IsDisposed)
                return;
            // Three 0.8-second yoyo loops take exactly the 2.4 seconds awaited next. An odd loop
            // count leaves the card 0.1 higher, which is why the return path starts from its
            // current position.
            Card.transform.DOMoveY(0.1f, 0.8f).SetRelative(true).SetEase(Ease.InOutSine).SetLoops(3, LoopType.Yoyo).SetLink(Card);
            await UniTask.DelaySeconds(2.4f, false, PlayerLoopTiming.Update, default).SuppressCancellationThrow();
            if (IsDisposed)
                return;
            // Returns to the player's EndCardPos while shrinking to zero, with a middle point
            // halfway and shifted 0.3 to the right.
            startPos = Card.transform.position;
            endPos = _playerWidget.EndCardPos.transform.position;
            centerPos = startPos + (endPos - startPos) * 0.5f + Vector3.right * 0.3f;
            pos = new Vector3[3] { startPos, centerPos, endPos };
            Card.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).SetLink(Card);
            Card.transform.DOPath(pos, 0.5f, PathType.CatmullRom).SetEase(Ease.Linear).SetLink(Card);

            await UniTask.DelaySeconds(0.5f, false, PlayerLoopTiming.Update, default).SuppressCancellationThrow();
            if (IsDisposed)
                return;
            Card.SetActive(false);
            EffectPlayer.Play("吸尘器变大反馈");
            // The player's growth comes only after the card has fully disappeared.
            _playerWidget.ChangeToBigSize();
        }

        /// <summary>
        /// 结束并跳转
        /// </summary>
        private IEnumerator FinishAndNext()
        {
            // Waits for the earliest arrival, minus 0.2 seconds when that leaves a positive time.
            // For example, 1.0 becomes 0.8, while 0.15 stays 0.15.
            float finishDelay = SetCharacterFinish();
            finishDelay = finishDelay > 0.2f ? finishDelay - 0.2f : finishDelay;
            yield return Coro.Wait(finishDelay);

            // The camera stops following before it moves, so the follow does not override the move
            // to CameraEndPoint.
            AppCore.Facade.SendNotification("scenecameracmds_cancel_follow_something");
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraEndPoint.transform);
            yield return Coro.Wait(0.6f);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(1.5f);
            Finish();
        }

        /// <summary>
        /// 设置角色结束
        /// </summary>
        private float SetCharacterFinish()
        {
            float[] times = new float[3];
            if (_playerWidget.transform.localPosition.x > _npcWidgets[0].transform.localPosition.x
                && _playerWidget.transform.localPosition.x > _npcWidgets[1].transform.localPosition.x)
            {
                times[0] = _playerWidget.SetFinish(_characterEndPos[0]);
                if (_npcWidgets[0].transform.localPosition.x > _npcWidgets[1].transform.localPosition.x)
                {
                    times[1] = _npcWidgets[0].SetFinish(_characterEndPos[1]);
                    times[2] = _npcWidgets[1].SetFinish(_characterEndPos[2]);
                }
                else
                {
                    times[1] = _npcWidgets[0].SetFinish(_characterEndPos[2]);
                    times[2] = _npcWidgets[1].SetFinish(_characterEndPos[1]);
                }
            }
            else if (_playerWidget.transform.localPosition.x < _npcWidgets[0].transform.localPosition.x
               && _playerWidget.transform.localPosition.x < _npcWidgets[1].transform.localPosition.x)
            {
                times[0] = _playerWidget.SetFinish(_characterEndPos[2]);
                if (_npcWidgets[0].transform.localPosition.x > _npcWidgets[1].transform.localPosition.x)
                {
                    times[1] = _npcWidgets[0].SetFinish(_characterEndPos[0]);
                    times[2] = _npcWidgets[1].SetFinish(_characterEndPos[1]);
                }
                else
                {
                    times[1] = _npcWidgets[0].SetFinish(_characterEndPos[1]);
                    times[2] = _npcWidgets[1].SetFinish(_characterEndPos[0]);
                }
            }
            else
            {
                times[0] = _playerWidget.SetFinish(_characterEndPos[1]);
                if (_npcWidgets[0].transform.localPosition.x > _npcWidgets[1].transform.localPosition.x)
                {
                    times[1] = _npcWidgets[0].SetFinish(_characterEndPos[0]);
                    times[2] = _npcWidgets[1].SetFinish(_characterEndPos[2]);
                }
                else
                {
                    times[1] = _npcWidgets[0].SetFinish(_characterEndPos[2]);
                    times[2] = _npcWidgets[1].SetFinish(_characterEndPos[0]);
                }
            }
            // Sorting ascending makes times[0] the shortest, so the ending begins when the first
            // character arrives.
            Array.Sort(times);
            return times[0];
        }

        /// <summary>
        /// 生成小糖块
        /// </summary>
        private void GenerateSmallSugar(GetSugarPocketWidget pocketWidget)
        {
            // Indexes GetPoints from 0 to _changNum - 1, so the pocket must expose at least four
            // points. Each piece starts under its pop point.
            for (int i = 0; i < _changNum; i++)
            {
                Transform popPoint = pocketWidget.GetPoints()[i].transform;
                GameObject sugar = GameObject.Instantiate(_sugarPrefab, popPoint);
                sugar.name = $"{_sugarPrefab.name}_{_changeIndex}";
                _changeIndex++;
                sugar.SetActive(true);
                GetSugarItemWidget sugarItemWidget = AddWidget<GetSugarItemWidget>(sugar.transform);
                sugarItemWidget.Init(GetSugarSizeType.小, SmallSugar.transform, CheckSugarIsNearPlayer);
                sugarItemWidget.ChangeSmallSugarShow(popPoint);
                // New pieces join _sugarItemList, so the count rises by four right after the big
                // sugar itself was removed.
                _sugarItemList.Add(sugarItemWidget);
            }
            // An empty 0.3-second tween used as a timer. Linking it to this gameObject stops it if
            // the widget is destroyed first.
            DOTween.To(() => 0, x => { }, 1, 0.3f).SetLink(gameObject).OnComplete(() =>
            {
                _playerWidget.IsGettingBig = false;
            });
        }

        /// <summary>
        /// Restores the gravity and depenetration velocity saved at start, so global physics does
        /// not leak into later scenes.
        /// </summary>
        protected override void CommonFinish()
        {
            base.CommonFinish();
            Physics.defaultMaxDepenetrationVelocity = _oriMaxDepenetrationVelocity;
            Physics.gravity = _gravity;
        }

        /// <summary>
        /// 检查糖块是不是靠近玩家
        /// </summary>
        private void CheckSugarIsNearPlayer(GetSugarItemWidget sugarItem, Collision collision)
        {
            // Pieces outside the view are hidden and counted as removed, so they cannot block the
            // count from reaching zero.
            if (sugarItem.CheckIsHide())
            {
                XPI.Log.Warning($"不在视野内的糖块，直接隐藏：" + sugarItem.transform.name);
                sugarItem.Hide();
                CheckReduceSugar(sugarItem);
                return;
            }
            Vector3 spacing = sugarItem.transform.position - _playerWidget.transform.position;
            XPI.Log.Warning($"糖块和玩家的距离：{sugarItem.transform.name}===平方：{(Vector3.SqrMagnitude(spacing))}==={Vector3.Magnitude(spacing)}===" + $"{Vector3.Distance(sugarItem.transform.position, _playerWidget.transform.position)}");
            // A squared distance below 1.5 means a real distance below about 1.22. For example, a
            // spacing of (1,0,0.5) gives 1.25, which is collected.
            if (Vector3.SqrMagnitude(spacing) < 1.5f)//用距离的平方做判定，性价比比较高
            {
                sugarItem.SetGet(_playerWidget.Pocket_Widget, _isChangeBigSize);
                CheckReduceSugar(sugarItem);
                return;
            }
            else
            {
                sugarItem.MoveToWallPointAndFall(collision);
            }
        }

        /// <summary>
        /// Npc移动到下个点
        /// </summary>
        public void NpcMoveToNextPoint(GetSugarNPCWidget npcWidget)
        {
            // Targets are drawn without replacement, so no point repeats until every point has
            // been handed out. Because the pool is shared, the two NPCs get different targets
            // within one cycle.
            if (_npcMovePointList.Count == 0)
            {
                for (int i = 0; i < Points.transform.childCount; i++)
                {
                    _npcMovePointList.Add(Points.transform.GetChild(i));
                }
            }
            // The integer Random.Range excludes its upper bound, so the index is always valid for
            // the non-empty pool.
            int index = UnityEngine.Random.Range(0, _npcMovePointList.Count);
            npcWidget.MoveToPoint(_npcMovePointList[index]);
            _npcMovePointList.RemoveAt(index);
        }

        #region 提示

        /// <summary>
        /// Before the guide ends, the immediate first hint is restarted. After that, the delayed
        /// one is used.
        /// </summary>
        private void EndDragTip()
        {
            if (isGuideOver)
            {
                InvokeNoOperateTip();
            }
            else
            {
                FirstNoOperateTip();
            }
        }
        private void FirstNoOperateTip()
        {
            // A delay argument of 0 shows the drag gesture at once. InvokeNoOperateTip passes 5
            // instead.
            _tipInvoke = ChineseCharacterUtility.Invoke(RefSObject, NoOperateTip, 0);
            _firstTipInvokes = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayFirstTipSound, 0, 5, 0);
        }

        private void InvokeNoOperateTip()
        {
            // Cancels first so that repeated calls never stack several timers.
            CancelNoOperateTip();
            if (!isGameOver)
            {
                _tipInvoke = ChineseCharacterUtility.Invoke(RefSObject, NoOperateTip, 5);
                _tipInvokes = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayTipSound, 5, 10, 0);
            }
        }

        /// <summary>
        /// Clears all three handles and also hides any gesture already on screen.
        /// </summary>
        private void CancelNoOperateTip()
        {
            ChineseCharacterUtility.CancelInvoke(_tipInvoke);
            ChineseCharacterUtility.CancelInvokeRepeating(_firstTipInvokes);
            ChineseCharacterUtility.CancelInvokeRepeating(_tipInvokes);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        private void NoOperateTip()
        {
            Transform player = Player.transform;
            // The gesture goes from the player to a chosen sugar. With no target there is no hint.
            Transform prop = GetPropItem();
            if (prop == null)
            {
                return;
            }
            GestureTip(player, prop);
        }
        private Transform GetPropItem()
        {
            // During the guide, the hint always points at the first listed sugar.
            if (!isGuideOver)
            {
                return _sugarItemList[0].transform;
            }
            else
            {
                // Picks a random sugar within 1.5 units of the player, or the nearest one when
                // none is that close. Unlike the pickup check, this compares the real distance,
                // not the squared one.
                float minDistance = float.PositiveInfinity;
                _randomItems.Clear();
                for (int i = 0; i < _sugarItemList.Count; i++)
                {
                    float distance = Mathf.Abs(Vector3.Distance(Player.transform.position, _sugarItemList[i].transform.position));
                    if (distance < minDistance)
                    {
                        _nearestSugarItem = _sugarItemList[i];
                        minDistance = distance;
                    }
                    if (distance <= 1.5f)
                    {
                        _randomItems.Add(_sugarItemList[i]);
                    }
                }
                _guideSugarItem = _randomItems.Count == 0 ? _nearestSugarItem : _randomItems[UnityEngine.Random.Range(0, _randomItems.Count)];
                return _guideSugarItem.transform;
            }
        }

        private void GestureTip(Transform startTF, Transform endTF)
        {
            // Projects both world points through the scene camera to the screen, then back into
            // the UI camera's space, so the guide lines up over the 3D objects.
            Vector3 startPos = AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(startTF.position));
            Vector3 endPos = AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(endTF.position));
            // The last argument grows with the gesture length. For example, points 500 apart give
            // 2.
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", startPos, endPos, true, Vector2.Distance(startPos, endPos) / 250f);
        }

        private void PlayTipSound()
        {
            // Both tip sounds play the same clip. They differ only in the timers that call them.
            Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05046.ogg", false);
        }
        private void PlayFirstTipSound()
        {
            Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05046.ogg", false);
        }
        #endregion
    }
}
