/*
 * Runs a scrolling obstacle-jumping game. Each fixed step slides one parent transform to the left,
 * carrying the pass-through items, the shore pieces and the spawned obstacles, and shifts a
 * texture offset on the shore renderer. Obstacles come from a pool at random gaps set by a list of
 * rules, and each obstacle that passes advances those rules. When every rule is met and no
 * obstacle remains, a tree scrolls in, the boy walks into it and the finish callback runs.
 * OnTouch, or a TV OK or Stop press, makes the boy jump. A guide pauses play at the first nearby
 * obstacle, and again after two hits with no clean pass between them. Init needs MoveParent from
 * InitFinder and ShoreRenderer from FindOutside, so FindOutside, InitPassItems, InitOhterItems and
 * Init must all come before StartInteraction.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Hotfix.ChineseCharacter.ChineseCharacterUtility;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1c
{
    /// <summary>
    /// 四目 - "东"_"去小树旁过家家"
    /// </summary>
    public class WalkToEastControl : BaseWidgetWithSObject
    {
        //规则列表
        public List<JumpOverObstacleRule> rules;

        /// <summary>
        /// Created in Init; GetReady, the guide and both obstacle callbacks call into it.
        /// </summary>
        public BoyWalkAndJumpControl boy;

        public ItemPoolWidget obstaclePool;

        /// <summary>
        /// FixedUpdate scrolls only while this is set; the guide clears it until the first touch,
        /// and MoveToTree clears it for good.
        /// </summary>
        public bool isMoving;

        public bool isGenerateObstacle;

        /// <summary>
        /// Set once when the final sequence starts, so OnObstaclePass cannot start MoveToTree
        /// twice.
        /// </summary>
        public bool isMoveToTree;

        public PassThroughItemControl_Widget[] passItems;

        public MovingWaterAndShore_Widget[] others;

        public PassThroughItemControl_Widget board;

        public Transform MoveParent { get; private set; }

        public Transform StartPoint { get; private set; }

        public Transform Tree { get; private set; }

        public Transform BoyHidePoint { get; private set; }

        /// <summary>
        /// World units MoveParent moves left each fixed step; the same amount is added to
        /// _currentMoveDis and scaled into the texture offset.
        /// </summary>
        public float speed = 0.06f;

        public float resetDis = 100f;

        /// <summary>
        /// Starts true, so the first obstacle to come near triggers the guide.
        /// </summary>
        public bool isNeedGuide = true;

        private Material[] _shoreMats;

        private Vector3 _oriMoveParentPos;

        private float _currentMoveDis;

        /// <summary>
        /// Index into rules; once it reaches rules.Count, spawning stops and the final sequence may
        /// start.
        /// </summary>
        private int _currentRuleIndex = 0;

        private int _currentJumpOverCount = 0;

        public Renderer ShoreRenderer { get; private set; }

        public float finalMoveDuration = 1.1f;

        /// <summary>
        /// The obstacle types 0 to 5 in shuffled order, handed out one by one through
        /// _obstacleTypeIndex and reshuffled when used up.
        /// </summary>
        private List<int> _obstacleTypeList = new List<int>();
        private int _obstacleTypeIndex;

        private Action _finish;

        private float _countTime;

        private float _randomInterval;

        /// <summary>
        /// Hits since the last obstacle passed unhit.
        /// </summary>
        private int _hitObstacleTime = 0;

        /// <summary>
        /// OnTouch ignores input while this is false; it turns true only at the first guide and
        /// false again when the final sequence starts.
        /// </summary>
        private bool _isCheckTouch = false;

        private bool _isInitTouch = false;

        private bool _isTv = false;

        private float _xOffset;

        /// <summary>
        /// Obstacles spawned and not yet passed; the near and hit callbacks act only on transforms
        /// found here.
        /// </summary>
        private List<ObstacleOnTheWay> _obstacleList = new List<ObstacleOnTheWay>();

        protected WalkToEastControl(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _isTv = ChineseCharacterUtility.IsTV();
            InitRule();
            _hitObstacleTime = 0;
        }

        /// <summary>
        /// Sums targetCount over rules and adds one; with InitRule's rules, 1 + 2 + 1 gives a
        /// result of 5. rules is built in Initialize, so this needs Initialize to have run.
        /// </summary>
        public int GetTargetCount()
        {
            int targetCount = 0;
            for (int i = 0; i < rules.Count; i++)
            {
                targetCount += rules[i].targetCount;
            }
            return targetCount + 1;
        }

        public void InitPassItems(Transform[] passItemTrans)
        {
            passItems = new PassThroughItemControl_Widget[passItemTrans.Length];
            for (int i = 0; i < passItems.Length; i++)
            {
                passItems[i] = AddWidget<PassThroughItemControl_Widget>(passItemTrans[i]);
            }
            // The last transform becomes the board, so the array must not be empty.
            board = passItems[passItems.Length - 1];
        }

        public void InitOhterItems(Transform[] itemTrans)
        {
            others = new MovingWaterAndShore_Widget[itemTrans.Length];
            for (int i = 0; i < others.Length; i++)
            {
                others[i] = AddWidget<MovingWaterAndShore_Widget>(itemTrans[i]);
            }
            // Each of the first two shore pieces gets the other's transform plus the same vector
            // and number. At least two transforms are needed, and any beyond the second get no
            // Init call.
            others[0].Init(others[1].transform, 1, true, new Vector3(-7.8441f, 0.04f, 0f), 7.8441f);
            others[1].Init(others[0].transform, 1, true, new Vector3(-7.8441f, 0.04f, 0f), 7.8441f);
        }
        public void FindOutside(Transform outParent)
        {
            // Looks under outParent rather than this widget; Init reads the renderer's materials,
            // so this must run first.
            ShoreRenderer = BaseView.FindObject("互动书页内容/底座/新汉字-新字教学-第10课场景-汉字东-底座", outParent).GetComponent<Renderer>();
        }

        public void Init(Action finish, string charater, GameObject characterPoint)
        {
            _finish = finish;
            // Six types are appended on each call, so Init is meant to run once per instance.
            for (int i = 0; i < 6; i++)
            {
                _obstacleTypeList.Add(i);
            }
            ChineseCharacterUtility.OutOfOrder(_obstacleTypeList);
            _obstacleTypeIndex = 0;
            _oriMoveParentPos = MoveParent.position;
            // Renderer.materials returns this renderer's own material instances; FixedUpdate
            // writes to element 1, so the renderer needs at least two materials.
            _shoreMats = ShoreRenderer.materials;
            _isCheckTouch = false;

            boy = AddWidget<BoyWalkAndJumpControl>(BaseView.FindObject("男童", transform).transform);
            boy.Init(charater, characterPoint, CheckNearObstacle, CheckHitObstacle);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            MoveParent = BaseView.FindObject("移动父物体", transform).transform;
            StartPoint = BaseView.FindObject("障碍物生成点", transform).transform;
            Tree = BaseView.FindObject("树", transform).transform;
            BoyHidePoint = BaseView.FindObject("树/男孩隐藏点", transform).transform;
        }

        /// <summary>
        /// Three phases: one pass with 2.5 to 3 seconds between spawns, two passes at 1.5 to 2
        /// seconds, then one more at 2.5 to 3, for four counted passes in all.
        /// </summary>
        private void InitRule()
        {
            rules = new List<JumpOverObstacleRule>();
            rules.Add(new JumpOverObstacleRule()
            {
                intervals = new Vector2(2.5f, 3f),
                targetCount = 1,
            });

            rules.Add(new JumpOverObstacleRule()
            {
                intervals = new Vector2(1.5f, 2f),
                targetCount = 2,
            });

            rules.Add(new JumpOverObstacleRule()
            {
                intervals = new Vector2(2.5f, 3f),
                targetCount = 1,
            });
        }

        /// <summary>
        /// 开始互动
        /// </summary>
        public void StartInteraction()
        {
            ChineseCharacterUtility.StartCor(RefSObject, GetReady());
        }

        private IEnumerator GetReady()
        {
            boy.Show();
            // Spawn timing runs per frame in Update, while scrolling runs in FixedUpdate.
            ChineseCharacterUtility.AddUpdate(RefSObject, Update);
            gameObject.HandleFixedUpdateEvent(FixedUpdate);
            AppCore.Facade.SendNotification("interactionstepcmds_show_cursor_progress_bar");
            AppCore.Facade.SendNotification("characterlearningcmds_hide_character_progress_bar");
            yield return Coro.Wait(0.3f);
            for (int i = 0; i < passItems.Length; i++)
            {
                passItems[i].Init();
                // Reparenting under MoveParent makes these items scroll; MoveToTree returns them
                // to their own parents.
                passItems[i].moveTrans.SetParent(MoveParent);
                passItems[i].isShowing = true;
                passItems[i].isUpdate = true;
            }
            // When the board reports a restart, it is stopped and hidden instead of scrolling back
            // in.
            board.SetCallbacks(OnBoardRestart, null);
            for (int i = 0; i < others.Length; i++)
            {
                others[i].moveTrans.SetParent(MoveParent);
                others[i].isUpdate = true;
            }
            boy.StartWalk();
            isMoving = true;
            isGenerateObstacle = true;
            // The first obstacle comes after 1 second; later gaps come from the current rule.
            _randomInterval = 1f;
            _countTime = 0f;
            _isCheckTouch = false;
            AppCore.UI.ShowAsync(UIs.FrmScreenDownCheck);
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            boy.SetNearCheck(true);
            AddRemoteControlButtonListen();
        }

        private void OnBoardRestart(PassThroughItemControl_Widget obj)
        {
            board.isUpdate = false;
            board.gameObject.SetActive(false);
        }

        /// <summary>
        /// 显示引导
        /// </summary>
        private void ShowGuide()
        {
            if (isNeedGuide)
            {
                // Clearing both flags freezes scrolling and spawning until OnTouch restores them.
                isMoving = false;
                isGenerateObstacle = false;
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", boy.Boy.position + Vector3.up * 0.6f);
                Audio.Voice.Play("z_0x4e1c.seg/audio/voice/vxzdong004.ogg", false);
                boy.PlayIdle();
            }
        }

        /// <summary>
        /// 进行触碰
        /// </summary>
        public void OnTouch()
        {
            if (!_isCheckTouch)
            {
                return;
            }
            // The first accepted touch during the guide hides it and resumes scrolling and
            // spawning before the jump.
            if (isNeedGuide)
            {
                isNeedGuide = false;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                isMoving = true;
                isGenerateObstacle = true;
            }
            boy.Jump();
        }

        private void Update(float t)
        {
            // The timer pauses while the boy is dizzy or spawning is off, so neither the guide nor
            // a hit uses up the gap.
            if (isGenerateObstacle && !boy.isDizzy)
            {
                _countTime += Time.deltaTime;
                // Once every rule is met no more obstacles spawn. Rules advance on passes, not on
                // spawns, so extra obstacles can spawn while earlier ones are still on the way.
                if (_countTime >= _randomInterval && _currentRuleIndex < rules.Count)
                {
                    // The next gap is drawn from the current rule's range; under the second rule
                    // it falls between 1.5 and 2 seconds.
                    _randomInterval = UnityEngine.Random.Range(rules[_currentRuleIndex].intervals.x, rules[_currentRuleIndex].intervals.y);
                    _countTime = 0f;
                    GenerateOneObstacle();
                }
            }
        }

        private void FixedUpdate()
        {
            if (!boy.isDizzy && isMoving)
            {
                MoveParent.Translate(Vector3.right * -speed, Space.World);
                _currentMoveDis += speed;
                // At speed 0.06 the offset grows by about 0.0077 per step and wraps by subtracting
                // 1 once it passes 1.
                _xOffset += 0.12820512f * speed;
                if (_xOffset > 1f)
                {
                    _xOffset = _xOffset - 1f;
                }
                _shoreMats[1].SetTextureOffset("_MainTex", new Vector2(_xOffset, 0f));
                // With speed 0.06 and resetDis 100, this happens after about 1667 fixed steps.
                if (_currentMoveDis >= resetDis)
                {
                    List<Transform> list = new List<Transform>(MoveParent.childCount);
                    Transform t = null;
                    // SetParent keeps world positions by default, so detaching the children first
                    // means moving MoveParent back leaves them where they are, and reattaching
                    // them does too.
                    for (int i = MoveParent.childCount - 1; i >= 0; i--)
                    {
                        t = MoveParent.GetChild(i);
                        list.Add(t);
                        t.SetParent(transform);
                    }
                    MoveParent.position = _oriMoveParentPos;
                    for (int i = 0; i < list.Count; i++)
                    {
                        list[i].SetParent(MoveParent);
                    }
                    _currentMoveDis = 0f;
                }
            }
        }

        private void CheckNearObstacle(Transform obj)
        {
            for (int i = 0; i < _obstacleList.Count; i++)
            {
                if (_obstacleList[i].transform == obj)
                {
                    if (isNeedGuide)
                    {
                        ShowGuide();
                        // Screen-down registration and touch checking are switched on at the first
                        // guide only.
                        if (!_isInitTouch)
                        {
                            AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
                            _isCheckTouch = true;
                            _isInitTouch = true;
                        }
                    }
                    // Near checking turns off after the first match; CheckHitObstacle turns it
                    // back on when the guide returns.
                    boy.SetNearCheck(false);
                    break;
                }
            }
        }

        private void CheckHitObstacle(Transform obj)
        {
            for (int i = 0; i < _obstacleList.Count; i++)
            {
                if (_obstacleList[i].transform == obj)
                {
                    boy.PlayHitObstacle(_obstacleList[i]);
                    _hitObstacleTime++;
                    // The guide comes back after two hits; a clean pass in OnObstaclePass resets
                    // the count.
                    if (_hitObstacleTime >= 2)
                    {
                        isNeedGuide = true;
                        boy.SetNearCheck(true);
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// 生成障碍物
        /// </summary>
        private void GenerateOneObstacle()
        {
            if (obstaclePool == null)
            {
                obstaclePool = AddWidget<ItemPoolWidget>(BaseView.FindObject("障碍物池子", transform).transform);
            }
            var obstacle = obstaclePool.GetItemByType<ObstacleOnTheWay>();
            //准备
            obstacle.InitObstacle(OnObstaclePass);
            // During the guide, type 0 is used, yet the index still advances through the shuffled
            // list.
            obstacle.SetType(isNeedGuide? 0 : _obstacleTypeList[_obstacleTypeIndex]);
            _obstacleTypeIndex++;
            // When the list runs out it is reshuffled. If the new first type equals the last one
            // handed out, it swaps places with the final slot, so no type is given twice in a row.
            // For example, if the old list ended with 2 and the shuffle puts 2 first, 2 moves to
            // the end.
            if (_obstacleTypeIndex >= _obstacleTypeList.Count)
            {
                var lastOut = _obstacleTypeList[_obstacleTypeIndex - 1];
                ChineseCharacterUtility.OutOfOrder(_obstacleTypeList);
                if (lastOut == _obstacleTypeList[0])
                {
                    _obstacleTypeList[0] = _obstacleTypeList[_obstacleTypeIndex - 1];
                    _obstacleTypeList[_obstacleTypeIndex - 1] = lastOut;
                }
                _obstacleTypeIndex = 0;
            }
            obstacle.SetPos(StartPoint.position);
            obstacle.SetParent(MoveParent, false);
            obstacle.StartMove();
            _obstacleList.Add(obstacle);
        }
        /// <summary>
        /// 障碍物经过时
        /// </summary>
        /// <param name="obs"></param>
        private void OnObstaclePass(ObstacleOnTheWay obs)
        {
            if (!obs.isGetHit)
            {
                _hitObstacleTime = 0;
            }
            // Every pass moves the progress bar, including passes after the rules are met.
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_cursor_progress_bar");
            if (_currentRuleIndex < rules.Count)
            {
                _currentJumpOverCount++;
                // With rules 1, 2, 1, the index moves to 1 after the first pass, to 2 after the
                // third and to 3 after the fourth. After that the outer check stops all counting.
                if (_currentJumpOverCount >= rules[_currentRuleIndex].targetCount)
                {
                    _currentRuleIndex++;
                    if (_currentRuleIndex < rules.Count)
                        _currentJumpOverCount = 0;
                }
            }
            _obstacleList.Remove(obs);
            // Waits until every spawned obstacle has passed, not just the counted ones.
            if (_obstacleList.Count == 0 && _currentRuleIndex >= rules.Count && !isMoveToTree)
            {
                _isCheckTouch = false;
                isMoveToTree = true;
                ChineseCharacterUtility.StartCor(RefSObject, MoveToTree());
                AppCore.UI.Close(UIs.FrmScreenDownCheck);
                RemoveRemoteControlButtonListen();
            }
        }

        private IEnumerator MoveToTree()
        {
            // The tree starts at the spawn point and scrolls in under MoveParent, growing from
            // scale 0 over 0.3 seconds.
            Tree.position = StartPoint.position;
            Tree.SetParent(MoveParent);
            Tree.DOScale(0f, 0.3f).SetLink(Tree.gameObject).From();
            yield return Coro.Wait(0.4f);
            // After 0.4 seconds scrolling stops and the scrolling items are handed back to their
            // parents.
            isMoving = false;
            for (int i = 0; i < passItems.Length; i++)
            {
                passItems[i].isUpdate = false;
                passItems[i].ReturnParent();
            }
            for (int i = 0; i < others.Length; i++)
            {
                others[i].isUpdate = false;
                others[i].ReturnParent();
            }
            // The boy walks to the hide point over finalMoveDuration and hides; 0.2 seconds later
            // Finish runs.
            boy.MoveToPos(BoyHidePoint.position, finalMoveDuration);
            yield return Coro.Wait(finalMoveDuration);
            boy.Hide();
            yield return Coro.Wait(0.2f);
            Finish();
        }

        private void Finish()
        {
            // Reverses GetReady's progress bar and camera notifications around the finish
            // callback.
            AppCore.Facade.SendNotification("interactionstepcmds_hide_cursor_progress_bar");
            AppCore.Facade.SendNotification("characterlearningcmds_show_character_progress_bar");
            _finish?.Invoke();
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
        }

        /// <summary>
        /// Starts a coroutine that waits d seconds, then calls ac if it is not null, and returns
        /// that coroutine's id.
        /// </summary>
        private ILRSCoroutine.CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }

        private IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // If the GameObject is already gone, cleanup stops here, right after the base dispose.
            if (null == gameObject)
            {
                return;
            }
            gameObject.UnHandleFixedUpdateEvent(FixedUpdate);
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
            RemoveRemoteControlButtonListen();
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
        }

        private void AddRemoteControlButtonListen()
        {
            if (_isTv)
            {
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            }
        }

        private void RemoveRemoteControlButtonListen()
        {
            if (_isTv)
            {
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }
        }

        private void OnPressTVButton(object buttonObject)
        {
            // Presses are handled only while the default remote-control manifest is active; OK and
            // Stop then act as a touch.
            if (Babybus.Evo.RemoteControl.RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            Babybus.Evo.RemoteControl.RemoteControlButton button = (Babybus.Evo.RemoteControl.RemoteControlButton)buttonObject;

            if (button == Babybus.Evo.RemoteControl.RemoteControlButton.OK || button == Babybus.Evo.RemoteControl.RemoteControlButton.Stop)
            {
                OnTouch();
            }
        }

        /// <summary>
        /// For one phase, intervals.x and intervals.y are the shortest and longest gap, in seconds,
        /// between spawns.
        /// </summary>
        public class JumpOverObstacleRule
        {
            public Vector2 intervals;

            //跳过障碍物的目标次数
            public int targetCount;
        }
    }
}
