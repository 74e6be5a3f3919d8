/*
 * Runs a snowball-throwing round in which snowmen taken from three pools walk down lanes, and
 * tapping a lane, a snowman or a ball shoots the ball waiting in that lane. Calls must come in
 * this order: FindOutside resolves the pool and point transforms, InitDate builds the pools,
 * lanes, spawn points, character effect and rules, Init wires the lanes and stores the finish
 * callback, and StartInteraction shows the bars and starts GetReady, which then starts the
 * GenerateSnowman loop. The first snowman is a paused tutorial target, and isNeedGuide stays true
 * until it is hit, which unlocks free play. Each hit raises _currentCount and may advance
 * _currentRuleIndex, while five misses in a row start a guide that pauses the snowmen on screen.
 * When the count reaches the last rule's target and no snowman is left, Finish locks the round and
 * invokes the callback once.
 */
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;
using Random = UnityEngine.Random;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51ac
{
    public class HitSnowmanControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Set in InitFinder; GetReady moves the scene camera to this point.
        /// </summary>
        public Transform CameraPoint { get; private set; }
        /// <summary>
        /// This and the other pool, collider and point transforms are set by FindOutside, which
        /// must run before InitDate reads them.
        /// </summary>
        public Transform SnowBallPool { get; private set; }
        public Transform SnowManPool1 { get; private set; }
        public Transform SnowManPool2 { get; private set; }
        public Transform SnowManPool3 { get; private set; }
        public Transform RoadCollider { get; private set; }
        /// <summary>
        /// Filled by SetRule and indexed by _currentRuleIndex; the last entry's targetCount is the
        /// number of hits the round needs.
        /// </summary>
        public SnowmanGenerateRule[] rules;
        public ItemPoolWidget[] snowmanPools;
        public ItemPoolWidget snowballPool;
        public LaneForSnowballItem[] laneList;
        public Transform SnowManPoint { get; private set; }
        public Transform SnowBallPoint { get; private set; }
        /// <summary>
        /// Snowman spawn points. Each child's name must parse as an int, and that number is
        /// compared with a ball's laneIndex, so the names must match indices into
        /// snowballGeneratePoints.
        /// </summary>
        public Transform[] snowmanGeneratePoints;
        /// <summary>
        /// A ball's laneIndex is its position in this list, and a replacement ball for that lane is
        /// always spawned at the same point.
        /// </summary>
        public List<Transform> snowballGeneratePoints = new List<Transform>();

        public ItemPoolWidget flyToBarBallPool;
        public ItemPoolWidget characterEffectPool;

        /// <summary>
        /// Travel durations read by index 0 to 2 (x, y, z); the guide snowman uses durations[1],
        /// which is 3.
        /// </summary>
        public Vector3 durations = new Vector3(4, 3, 2);
        /// <summary>
        /// Lane index given to the first, tutorial snowman.
        /// </summary>
        public int guideLane = 2;
        /// <summary>
        /// Stays true until the first snowman is hit in PlaySnowmanGethit; while true, ball taps
        /// are ignored and GenerateSnowman holds the tutorial snowman.
        /// </summary>
        public bool isNeedGuide = true;

        private List<SnowmanDongItem> _snowmanList = new List<SnowmanDongItem>();
        private List<SnowBallDongItem> _balls = new List<SnowBallDongItem>();
        /// <summary>
        /// Blocks OnDownSnowman until the tutorial prompt has been shown.
        /// </summary>
        private bool _isWaitToShowGuide = true;

        private int _currentRuleIndex;
        private Action _finish;
        private ILRSCoroutine.CoroutineID _generateCor;

        private int _totalTargetCount;
        /// <summary>
        /// Counts hits and can pass _totalTargetCount when snowmen still on screen are hit after
        /// the target is met.
        /// </summary>
        private int _currentCount;
        /// <summary>
        /// World point of the progress bar icon that hit snowmen fly to; computed at the end of
        /// GetReady.
        /// </summary>
        private Vector3 _flytoPosition;
        /// <summary>
        /// Set by Finish; stops further shots and ball respawns.
        /// </summary>
        private bool _isFinished;

        protected override void Initialize()
        {
            base.Initialize();
            // Caches the scene camera and the TV flag, which later decides between tap guidance
            // and remote-control guidance.
            _sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            _isTV = ChineseCharacterUtility.IsTV();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitDate(CreatCharacterTextureWidget characterTextureWidget, string character)
        {
            characterTextureWidget.SetWordColor(Color.red);
            // The character texture is created on the renderer of the first child under the ball
            // spawn object inside SnowBallPool.
            characterTextureWidget.Create(character,
                SnowBallPool.Find("雪球/雪球生成").GetChild(0).GetComponent<Renderer>(), true);
            AddSnowBallPool();
            AddSnowManPool();
            AddLaneForSnowballItem();
            AddSnowManAndBallPoints();
            // Must follow AddSnowManAndBallPoints, which creates characterEffectPool, read at once
            // by LoadCharacterEffect.
            LoadCharacterEffect(character);
            SetRule();
        }

        private async void LoadCharacterEffect(string character)
        {
            // Assigned before the await, so PlaySnowmanGethit can use it while the prefab still
            // loads; if the load fails, the object keeps its current active state.
            _characterEffect = characterEffectPool.transform.GetChild(0).gameObject;
            XPI.Res.IRes<GameObject> charrcterEffectGO = await AppCore.Res.LoadAsync<GameObject>
                    ("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (charrcterEffectGO != null && charrcterEffectGO.Result != null)
            {
                var go = GameObject.Instantiate(charrcterEffectGO.Result, _characterEffect.transform);
                go.transform.ChangeLayer(13);
                var widget = AddWidget<CharacterEffectWidget>(go.transform);
                widget.GetCharacterEffect(character, CharacterEffectType.少位移字);
                widget.SetFaceColor(ColorType.粉色);
                widget.SetOutLineColor(Color.white);
                
                // Hidden until PlaySnowmanGethit moves it above a hit ball and shows it.
                _characterEffect.SetActive(false);
            }
        }

        private void AddSnowBallPool()
        {
            snowballPool = AddWidget<ItemPoolWidget>(SnowBallPool);
            // The pool's first child is passed to InitPool as the object the pool serves.
            snowballPool.InitPool(snowballPool.transform.GetChild(0).gameObject);
        }

        private void AddSnowManPool()
        {
            snowmanPools = new ItemPoolWidget[3];
            snowmanPools[0] = AddWidget<ItemPoolWidget>(SnowManPool1);
            snowmanPools[1] = AddWidget<ItemPoolWidget>(SnowManPool2);
            snowmanPools[2] = AddWidget<ItemPoolWidget>(SnowManPool3);
            for (int i = 0; i < snowmanPools.Length; i++)
            {
                snowmanPools[i].InitPool(snowmanPools[i].transform.GetChild(0).gameObject);
            }
        }

        private void AddLaneForSnowballItem()
        {
            // One lane per BoxCollider under RoadCollider, in the order GetComponentsInChildren
            // returns them. That position becomes the lane's index in Init, and OnDownLane
            // compares it with ball laneIndex values, so the two orders must agree.
            var list = RoadCollider.GetComponentsInChildren<BoxCollider>();
            laneList = new LaneForSnowballItem[list.Length];
            for (int i = 0; i < list.Length; i++)
            {
                laneList[i] = AddWidget<LaneForSnowballItem>(list[i].transform);
            }
        }

        private void AddSnowManAndBallPoints()
        {
            // Copied in hierarchy order; GenerateSnowman and PlaySnowmanGethit later reorder this
            // array with OutOfOrder.
            snowmanGeneratePoints = new Transform[SnowManPoint.childCount];
            for (int i = 0; i < SnowManPoint.childCount; i++)
            {
                snowmanGeneratePoints[i] = SnowManPoint.GetChild(i);
            }

            for (int i = 0; i < SnowBallPoint.childCount; i++)
            {
                snowballGeneratePoints.Add(SnowBallPoint.GetChild(i));
            }

            characterEffectPool = AddWidget<ItemPoolWidget>(transform.Find("字特效池"));
            characterEffectPool.InitPool(transform.Find("字特效池").GetChild(0).gameObject);
        }

        /// <summary>
        /// targetCount values are cumulative hit totals checked against _currentCount in
        /// PlaySnowmanGethit; rates are thresholds tested against a 0 to 1 draw in GenerateSnowman,
        /// and interval is the wait in seconds between snowmen.
        /// </summary>
        private void SetRule()
        {
            rules = new SnowmanGenerateRule[3];
            var rule = new SnowmanGenerateRule();
            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    rule.targetCount = 2;
                    rule.interval = 3;
                    rule.rates = new float[] { 3, 1, 0, 0 };
                }

                if (i == 1)
                {
                    rule.targetCount = 6;
                    rule.interval = 1.5f;
                    rule.rates = new float[] { 3, 0, 1, 0 };
                }

                if (i == 2)
                {
                    rule.targetCount = 10;
                    rule.interval = 3;
                    rule.rates = new float[] { 3, 0, 1, 0 };
                }

                rules[i] = rule;
            }
        }

        public void Init(Action finish)
        {
            // Requires InitDate first, since it reads laneList, snowmanPools and rules.
            for (int i = 0; i < laneList.Length; i++)
            {
                laneList[i].InitLane(OnDownLane);
                laneList[i].index = i;
                // Lanes start locked; they open during the TV guide or after the first hit.
                laneList[i].SetInteractable(false);
            }

            _balls = new List<SnowBallDongItem>();
            snowmanPools.OutOfOrder();

            // With SetRule's last target of 10, the round needs 10 hits.
            _totalTargetCount = rules[rules.Length - 1].targetCount;
            _finish = finish;
        }

        /// <summary>
        /// 开始交互
        /// </summary>
        public async void StartInteraction()
        {
            await AppCore.UI.ShowAsync(UIs.WndNormalBar);
            // Each await is followed by a disposal check so nothing runs on a widget that closed
            // while the UI was loading.
            if (IsDisposed)
            {
                return;
            }

            await AppCore.UI.ShowAsync(UIs.WndBallFly);
            if (IsDisposed)
            {
                return;
            }
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar_reaction_effect",
                ProgressBarReactionEffectType.通用UI光球拖尾反馈02);

            // The progress bar's maximum is the total hit count.
            await AppCore.Facade.SendNotificationAsync("interactionstepcmds_init_progress_bar",
                new Vector3(0f, 300f, 0f), "z_0x51ac.seg/texture/汉字冬.png", _totalTargetCount);
            if (IsDisposed)
            {
                return;
            }

            RefSObject.StartCor(GetReady());
        }

        IEnumerator GetReady()
        {
            // Created here, so the guide and tap handlers that call StartHint and StopHint rely on
            // GetReady having run.
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
            //移动到指定点
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint);
            yield return Coro.Wait(0.5f);
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");

            //生成雪球
            for (var i = 0; i < snowballGeneratePoints.Count; i++)
            {
                // Ball i is placed at point i with laneIndex i, 0.15 seconds apart.
                GenerateOneBall(snowballGeneratePoints[i].position, i);
                yield return Coro.Wait(0.15f);
            }

            var pos = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy").GetBarIconScreenPos();
            // Depth of the world origin along the camera's forward axis. Example: a camera at (0,
            // 5, -10) looking along +z projects (0, -5, 10) to (0, 0, 10), giving depth 10, so the
            // icon's screen position is turned into a world point on the plane through the origin.
            var forward = Vector3.Project(Vector3.zero - _sceneCamera.transform.position, _sceneCamera.transform.forward);
            pos = new Vector3(pos.x, pos.y, forward.magnitude);
            _flytoPosition = _sceneCamera.ScreenToWorldPoint(pos);
            _generateCor = RefSObject.StartCor(GenerateSnowman());
        }

        private void GenerateOneBall(Vector3 p, int laneIndex)
        {
            // Each new ball is tracked in _balls and reports taps, misses and hits back to this
            // class.
            var ball = snowballPool.GetItemByType<SnowBallDongItem>();
            ball.laneIndex = laneIndex;
            _balls.Add(ball);
            ball.InitBall(OnDownBall, OnBallOut, OnBallHitSnowman);
            ball.SetPosition(p);
            ball.SetInteractable(true);
        }

        private bool _isTV;
        private Camera _sceneCamera;
        private GameObject _characterEffect;
        private AudioHintManagerWidget _audioHintManager;

        IEnumerator GenerateSnowman()
        {
            // snowType walks through the three snowman pools; laneIndex walks through
            // snowmanGeneratePoints.
            int snowType = 0;
            int laneIndex = 0;
            while (true)
            {
                if (snowType >= snowmanPools.Length)
                {
                    // Once all three pool types are used, the pool order is changed by OutOfOrder
                    // and the walk restarts.
                    snowmanPools.OutOfOrder();
                    snowType = 0;
                }

                var sm = snowmanPools[snowType].GetItemByType<SnowmanDongItem>();
                _snowmanList.Add(sm);
                sm.InitSnowman(OnDownSnowman, OnSnowmanReach);
                if (isNeedGuide == true)
                {
                    laneIndex = guideLane;
                    // The tutorial snowman always uses guideLane and the middle duration.
                    sm.duration = durations[1];
                }
                else
                {
                    // The duration comes from the first rate the draw falls below. With rates
                    // starting at 3, any draw from 0 to 1 stops at i = 0, giving durations[0],
                    // which is 4.
                    var random = Random.Range(0f, 1f);
                    for (var i = 0; i < rules[_currentRuleIndex].rates.Length; i++)
                    {
                        if (random < rules[_currentRuleIndex].rates[i])
                        {
                            sm.duration = durations[i];
                            break;
                        }
                    }

                    // After the last point is used, the points are reordered. If the point used
                    // last ends up first, it is swapped with the final slot so the same lane does
                    // not appear twice in a row.
                    if (laneIndex >= snowmanGeneratePoints.Length)
                    {
                        var last = snowmanGeneratePoints[laneIndex - 1];
                        snowmanGeneratePoints.OutOfOrder();
                        if (snowmanGeneratePoints[0] == last)
                        {
                            snowmanGeneratePoints[0] = snowmanGeneratePoints[laneIndex - 1];
                            snowmanGeneratePoints[laneIndex - 1] = last;
                        }

                        laneIndex = 0;
                    }
                }

                // Throws if the point's name is not an integer.
                sm.laneName = int.Parse(snowmanGeneratePoints[laneIndex].name);

                sm.ShowSnowman(snowmanGeneratePoints[laneIndex].position);
                laneIndex++;
                snowType++;
                sm.SetInteractable(true);

                if (isNeedGuide)
                {
                    // On TV all lanes are opened so the remote can shoot.
                    if (_isTV)
                    {
                        for (int snowLaneIndex = 0;
                             snowLaneIndex < laneList.Length;
                             snowLaneIndex++)
                        {
                            laneList[snowLaneIndex].SetInteractable(true);
                        }

                        //等摔倒0.2秒+反弹1秒+站立1秒
                        yield return Coro.Wait(2.2f);
                        // The TV prompt and remote listener are set up only if a ball sits in the
                        // snowman's lane.
                        for (var index = 0; index < _balls.Count; index++)
                        {
                            var te = _balls[index];
                            if (te.laneIndex == sm.laneName)
                            {
                                AppCore.Facade.SendNotification("guidecmds_show_click_guide",
                                    sm.Snowman.position + Vector3.up * 0.6f);
                                AddRemoteControlButtonListen();
                                break;
                            }
                        }
                    }
                    else
                    {
                        //等摔倒0.2秒+反弹1秒+站立1秒
                        yield return Coro.Wait(2.2f);
                        AppCore.Facade.SendNotification("guidecmds_show_click_guide",
                            sm.Snowman.position + Vector3.up * 0.6f);
                    }

                    // From here, taps on snowmen are accepted.
                    _isWaitToShowGuide = false;

                    // The tutorial snowman waits in place while the voice prompt plays and repeats
                    // through the hint manager.
                    sm.Pause();

                    float t = Audio.Voice.Play("z_0x51ac.seg/audio/voice/vxzdong003.ogg", false).Length;
                    _audioHintManager.StartHint("z_0x51ac.seg/audio/voice/vxzdong003.ogg", t);

                    // Spawning stops until the first hit clears isNeedGuide.
                    while (isNeedGuide)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return Coro.Wait(rules[_currentRuleIndex].interval);
                }

                // Spawning also waits while a miss guide is running; ShowGuide leaves
                // _guideEnumerator set until a tap clears it, unless it found no snowman.
                while (_guideEnumerator != null)
                {
                    yield return Coro.Wait(0.1f);
                }
            }
        }

        private void OnDownLane(int index)
        {
            //先立雪人
            if (isNeedGuide)
            {
                if (_isTV)
                {
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                    _audioHintManager.StopHint(false);
                }
                else
                {
                    // During the tutorial, lane taps only count on TV; elsewhere the snowman
                    // itself must be tapped.
                    return;
                }
            }

            //先立雪人再发射炸弹;
            if (_guideSnowmen != null)
            {
                // A tap during the miss guide clears the guide and still goes on to shoot.
                StopGuideAndUnpauseSnowmen();
            }

            if (!_isFinished)
            {
                // Only the first ready ball in the tapped lane is shot.
                for (int i = 0; i < _balls.Count; i++)
                {
                    //发射炸弹
                    if (_balls[i].isInPosition && _balls[i].laneIndex == index)
                    {
                        ShootBall(_balls[i]);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 击打雪人事件
        /// </summary>
        /// <param name="sm"></param>
        private void OnDownSnowman(SnowmanDongItem sm)
        {
            // Taps before the tutorial prompt appears are ignored.
            if (_isWaitToShowGuide)
            {
                return;
            }

            if (isNeedGuide)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                _audioHintManager.StopHint(false);
            }

            //先立雪人再发射炸弹;
            if (_guideSnowmen != null)
            {
                StopGuideAndUnpauseSnowmen();
            }

            if (!_isFinished)
            {
                for (int i = 0; i < _balls.Count; i++)
                {
                    //发射炸弹
                    if (_balls[i].isInPosition && _balls[i].laneIndex == sm.laneName)
                    {
                        ShootBall(_balls[i]);
                        // The snowman stops taking taps once a ball has been fired at it.
                        sm.SetInteractable(false);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the transform is no longer tracked; PlaySnowmanGethit then does
        /// nothing.
        /// </summary>
        private SnowmanDongItem GetCurrentSnowWidget(Transform targetSnow)
        {
            for (int i = 0; i < _snowmanList.Count; i++)
            {
                if (targetSnow == _snowmanList[i].transform)
                {
                    return _snowmanList[i];
                }
            }

            return null;
        }

        private SnowBallDongItem GetCurrentBallWidget(Transform targetSnow)
        {
            for (int i = 0; i < _balls.Count; i++)
            {
                if (targetSnow == _balls[i].transform)
                {
                    return _balls[i];
                }
            }

            return null;
        }

        private void OnDownBall(Transform ball)
        {
            // Balls cannot be tapped during the tutorial.
            if (isNeedGuide)
            {
                return;
            }

            //先立雪人再发射炸弹;
            if (_guideSnowmen != null)
            {
                StopGuideAndUnpauseSnowmen();
            }


            if (!_isFinished)
            {
                var widget = GetCurrentBallWidget(ball);
                // A ball that is still moving into position is not shot.
                if (widget.isInPosition)
                {
                    ShootBall(widget);
                    widget.SetInteractable(false);
                }
            }
        }

        /// <summary>
        /// Reset to 0 by every hit and capped at 5 in OnSnowmanReach.
        /// </summary>
        private int _missCount = 0;

        /// <summary>
        /// Snowmen that reach the end count as misses. The count is capped at 5, and reaching it
        /// starts the guide once, until a tap, or a guide that found no snowman, clears
        /// _isShowingGuide.
        /// </summary>
        private void OnSnowmanReach(SnowmanDongItem sm)
        {
            sm.Pop();
            RefSObject.Invoke(1f, () => sm.Recycle());
            _snowmanList.Remove(sm);
            // Once the target is met, the last snowman reaching the end finishes the round instead
            // of counting as a miss.
            if (_currentCount >= _totalTargetCount && _snowmanList.Count == 0)
            {
                Finish();
                return;
            }

            _missCount++;
            if (_missCount >= 5)
            {
                _missCount = 5;
                if (!_isShowingGuide)
                {
                    _isShowingGuide = true;
                    if (_guideEnumerator != null)
                    {
                        // The running guide coroutine is removed before a new one starts.
                        ChineseCharacterUtility.RemoveCor(_guideEnumerator);
                    }

                    _guideEnumerator = RefSObject.StartCor(ShowGuide());
                }
            }
        }

        /// <summary>
        /// The snowman the miss guide points at; non-null means the miss guide is on screen, and
        /// taps route through StopGuideAndUnpauseSnowmen.
        /// </summary>
        private SnowmanDongItem _guideSnowmen;
        private ILRSCoroutine.CoroutineID _guideEnumerator;

        private bool _isShowingGuide = false;

        private IEnumerator ShowGuide()
        {
            yield return Coro.Wait(0.5f);
            //创建指引
            if (_snowmanList.Count == 0)
            {
                // With no snowman to point at, the guide state clears after a short wait, so the
                // next miss at the cap retries.
                yield return Coro.Wait(0.1f);
                _guideEnumerator = null;
                _isShowingGuide = false;
            }
            else
            {
                _guideSnowmen = null;
                for (int i = 0; i < _snowmanList.Count; i++)
                {
                    _snowmanList[i].Pause();
                    //也许有正在合批前进的,
                    //找z最小的那个,为引导对象
                    if (_guideSnowmen == null)
                    {
                        _guideSnowmen = _snowmanList[i];
                    }
                    else
                    {
                        // The snowman with the smallest z becomes the target.
                        if (_guideSnowmen.Snowman.position.z > _snowmanList[i].Snowman.position.z)
                            _guideSnowmen = _snowmanList[i];
                    }
                }

                AppCore.Facade.SendNotification("guidecmds_show_click_guide",
                    _guideSnowmen.Snowman.position + Vector3.up * 0.6f);
                float t = Audio.Voice.Play("z_0x51ac.seg/audio/voice/vxzdong003.ogg", false).Length;
                _audioHintManager.StartHint("z_0x51ac.seg/audio/voice/vxzdong003.ogg", t);
            }
        }

        private void StopGuideAndUnpauseSnowmen()
        {
            for (int i = 0; i < _snowmanList.Count; i++)
            {
                // Undoes the Pause calls made by ShowGuide, hides the prompt and allows
                // GenerateSnowman to spawn again.
                _snowmanList[i].Unpause();
            }

            _guideSnowmen = null;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHintManager.StopHint(false);
            if (_guideEnumerator != null)
            {
                ChineseCharacterUtility.RemoveCor(_guideEnumerator);
                _guideEnumerator = null;
            }

            _isShowingGuide = false;
        }

        private void OnBallOut(Transform ball)
        {
            // A ball that left the lane without a hit is faded out, recycled after 1 second, and
            // replaced at the same lane's spawn point unless the round is over.
            var ballDongItem = GetCurrentBallWidget(ball);
            int laneIndex = ballDongItem.laneIndex;
            ballDongItem.Disappear();
            RefSObject.Invoke(1f, () => ballDongItem.Recycle());
            _balls.Remove(ballDongItem);
            //重新生成
            if (!_isFinished)
            {
                GenerateOneBall(snowballGeneratePoints[laneIndex].position, laneIndex);
            }
        }

        private void OnBallHitSnowman(Transform ball, Transform sm)
        {
            // Any hit resets the miss streak.
            _missCount = 0;
            RefSObject.StartCor(PlaySnowmanGethit(ball, sm));
        }

        /// <summary>
        /// 发射炸弹
        /// </summary>
        public void ShootBall(SnowBallDongItem ball)
        {
            ball.Shoot();
        }

        IEnumerator PlaySnowmanGethit(Transform ball, Transform sm)
        {
            // Both widgets are resolved first; if either is already gone, the hit is ignored.
            var snowDongItem = GetCurrentBallWidget(ball);
            var snow = GetCurrentSnowWidget(sm);
            if (snowDongItem == null || snow == null)
            {
                yield break;
            }

            snowDongItem.PlayHit();
            snow.GetHit();
            
            // Turned off before it is moved and turned back on, so the effect restarts at the new
            // spot.
            _characterEffect.gameObject.SetActive(false);
            _characterEffect.transform.position = snowDongItem.Ball.position + Vector3.up * 0.3f;
            _characterEffect.gameObject.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");

            // The lane is read before the ball is recycled, since the replacement ball needs it.
            int laneIndex = snowDongItem.laneIndex;
            yield return Coro.Wait(0.5f);
            snowDongItem.Recycle();

            // The UI trail starts at the snowman's screen position while the snowman flies to the
            // bar icon for 0.5 seconds.
            AppCore.Facade.SendNotification("interaction_0x51accmds_ball_fly_show", 
                _sceneCamera.WorldToScreenPoint(snow.Snowman.position + 
                                Vector3.up * 0.3f));
            snow.FlyToPosition(_flytoPosition, 0.5f);
            
            Audio.Sound.Play("z_0x51ac.seg/audio/sound/sfxcgxzdong12405.ogg", false);
            yield return Coro.Wait(0.5f);
            
            AppCore.Facade.SendNotification("interaction_0x51accmds_ball_fly_hide");
          
            snow.Recycle();
                _snowmanList.Remove(snow);
            // The first hit ends the tutorial, reorders the spawn points and opens every lane.
            if (isNeedGuide)
            {
                isNeedGuide = false;
                snowmanGeneratePoints.OutOfOrder();
                for (int i = 0; i < laneList.Length; i++)
                {
                    laneList[i].SetInteractable(true);
                }
            }

            _currentCount++;
            if (_currentCount < _totalTargetCount)
            {
                // Example: with targets 2, 6 and 10, the 2nd hit moves to rule 1 and the 6th to
                // rule 2; the index never passes the last rule.
                if (_currentCount >= rules[_currentRuleIndex].targetCount && _currentRuleIndex < rules.Length - 1)
                {
                    _currentRuleIndex++;
                }

                GenerateOneBall(snowballGeneratePoints[laneIndex].position, laneIndex);
            }
            else
            {
                if (_currentCount == _totalTargetCount)
                {
                    // Spawning stops exactly when the target is reached; later hits skip this.
                    ChineseCharacterUtility.RemoveCor(_generateCor);
                }

                if (_snowmanList.Count == 0)
                {
                    Finish();
                }
                else
                {
                    // Snowmen are still on screen, so the lane gets a new ball to hit them.
                    GenerateOneBall(snowballGeneratePoints[laneIndex].position,
                        laneIndex);
                }
            }
        }

        private void Finish()
        {
            // Recycles the remaining balls and locks the lanes before _isFinished blocks further
            // shots and respawns.
            RemoveRemoteControlButtonListen();
            for (int i = 0; i < _balls.Count; i++)
            {
                _balls[i].Recycle();
            }

            for (int i = 0; i < laneList.Length; i++)
            {
                laneList[i].SetInteractable(false);
            }

            _isFinished = true;
            // The callback is cleared after use, so later calls to Finish do not invoke it again.
            _finish?.Invoke();
            _finish = null;
        }

        /// <summary>
        /// Closes the two windows opened by StartInteraction.
        /// </summary>
        public void HideBar()
        {
            AppCore.UI.Close(UIs.WndNormalBar);
            AppCore.UI.Close(UIs.WndBallFly);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Also unregisters the TV remote handler when the widget is disposed.
            RemoveRemoteControlButtonListen();
        }

        private void AddRemoteControlButtonListen()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            }
        }

        private void RemoveRemoteControlButtonListen()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }
        }

        private void OnPressTVButton(object buttonObject)
        {
            // Presses are handled only while the default remote manifest is active.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            RemoteControlButton button = (RemoteControlButton)buttonObject;
            if (button == RemoteControlButton.OK || button == RemoteControlButton.Menu)
            {
                //第一次
                if (_guideSnowmen == null)
                {
                    // With no miss-guide target, OK or Menu acts as a tap on every snowman, so
                    // each lane with a ready ball fires.
                    for (int i = 0; i < _snowmanList.Count; i++)
                    {
                        if (_snowmanList[i] != null)
                        {
                            OnDownSnowman(_snowmanList[i]);
                        }
                    }
                    
                    return;
                }
                // During the miss guide, only the target snowman is tapped.
                OnDownSnowman(_guideSnowmen);
            }
        }

        protected HitSnowmanControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("镜头", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
            // Must run before InitDate, which builds pools, lanes and points from these
            // transforms.
            SnowBallPool = BaseView.FindObject("雪球池", transform).transform;
            SnowManPool1 = BaseView.FindObject("雪人1池", transform).transform;
            SnowManPool2 = BaseView.FindObject("雪人2池", transform).transform;
            SnowManPool3 = BaseView.FindObject("雪人3池", transform).transform;
            RoadCollider = BaseView.FindObject("跑道碰撞体", transform).transform;
            SnowManPoint = BaseView.FindObject("雪人点", transform).transform;
            SnowBallPoint = BaseView.FindObject("雪球点", transform).transform;
        }
    }
}
