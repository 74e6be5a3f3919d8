/*
 * Runs a one-sided tug-of-war. Each rightward swipe, or each automatic pull on TV, adds a
 * rightward speed that decays over time and works against a constant leftward pull. Every frame
 * the rope transforms move by the net speed until the main rope passes one of two finish markers.
 * Crossing a marker stops movement and flies the current fruit basket to that side. Then either a
 * timed sequence resets the rope for another round, or, once the level count is reached, the
 * ending sequence runs and the force manager's finishAction is invoked. FindOutside must run
 * before Init, because Init reads ChinesePool and Update reads FinishLineTF; SetStartMoveRope then
 * enables movement.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x529b
{
    //=> 力拔河控制器
    public class LiRopeController : BaseWidgetWithSObject
    {
        /// <summary>
        /// Two followers are built in Init on LeftUse and RightUse, which are also
        /// LeftRopeInGroundTFs[0] and RightRopeInGroundTFs[0]. Each follower trails one end of the
        /// moving rope.
        /// </summary>
        public LiRopeMoveItem[] liRopeMoveItems;

        /// <summary>
        /// Constant leftward pull in world units per second. It is set to 0 while the guide runs
        /// and restored from _orileftDragSpeed once the guide is over.
        /// </summary>
        public float leftDragSpeed = 0.1f;
        /// <summary>
        /// Speed added to _curRightSpeed by one qualifying swipe or by one AutoDrag call.
        /// </summary>
        public float rightDragSpeed = 0.7f;
        /// <summary>
        /// Rate at which _curRightSpeed decays, in units per second per second. With the defaults,
        /// a single 0.7 boost falls to the 0.1 left pull after (0.7-0.1)/0.5 = 1.2 s and reaches
        /// zero after 1.4 s.
        /// </summary>
        public float rightDragReduceA = 0.5f;
        /// <summary>
        /// Number of rounds to play. AddLevelMethod ends the game when level reaches this value, so
        /// with 1 the first finish-line crossing ends the game.
        /// </summary>
        int _totalLevelNum = 1;
        /// <summary>
        /// Set by JudgeIsOverLine: true when the rope crossed the right marker, false when it
        /// crossed the left one.
        /// </summary>
        public bool isCurLevelWin = true;
        Transform _centerRopePosTf;

        /// <summary>
        /// Copy of the configured left speed, taken in Init, because SetStartMoveRope sets
        /// leftDragSpeed to zero during the guide.
        /// </summary>
        float _orileftDragSpeed;
        /// <summary>
        /// Current rightward speed from the player's pulls. MoveRopePosTF decays it and clamps it
        /// at zero.
        /// </summary>
        float _curRightSpeed;

        /// <summary>
        /// Gates input and per-frame movement. SetStartMoveRope sets it and AddLevelMethod clears
        /// it, so each crossing is handled only once per round.
        /// </summary>
        public bool _isCanRopeMove;
        Vector3 _lastPos;
        /// <summary>
        /// True between OnDragBegin and OnDragEnd. _isAddForce below limits each press to at most
        /// one boost.
        /// </summary>
        bool _isDown;
        bool _isAddForce;

        public int level = 0;
        public ItemPoolWidget chineseEFPool;

        /// <summary>
        /// Local positions captured in Init, so the rope and the ground ropes can be tweened back
        /// after a round.
        /// </summary>
        List<Vector3> _ropeMoveTFOriPoss = new List<Vector3>();
        List<Vector3> _leftRopeInGroundOriPos = new List<Vector3>();
        List<Vector3> _rightRopeInGroundOriPos = new List<Vector3>();

        /// <summary>
        /// Index into FruitParents of the basket currently on the rope. FruitFlyToTargetPos
        /// advances it after each flight.
        /// </summary>
        int _curFruitShowNum = 0;
        /// <summary>
        /// True while the rope tweens back to its start. During that time Update keeps the
        /// followers tracking even though movement is off.
        /// </summary>
        bool _isReturnOriPos = false;

        //游戏结束，所有进程结束
        public bool isGameOver = false;
        public bool isRopeMove = false;
        /// <summary>
        /// _isStartPull and _isStartUnUseForce are one-shot latches. Each pull clears them, and
        /// each is set again when its animation is triggered, so each animation change happens once
        /// per pull.
        /// </summary>
        bool _isStartPull = true;
        bool _isStartUnUseForce = true;
        private LiForceManager _forceManage;
        private bool _isFightAudioOne = true;
        GameObject _fontEffPrefab;
        private string _character;
        /// <summary>
        /// Face color for the floating character: RGB 245, 100, 100, each divided by 255.
        /// </summary>
        private Color _fontColor = new Color(245 / 255f, 100 / 255f, 100 / 255f);
        /// <summary>
        /// Creates the followers, the effect pool and the effect prefab, and records the start
        /// positions of every moved transform. It then shows the first basket and registers Update.
        /// </summary>
        public void Init(LiForceManager forceManage,string character)
        {

            _forceManage = forceManage;
            _character = character;
            liRopeMoveItems = new LiRopeMoveItem[]
            {
            AddWidget<LiRopeMoveItem>(LeftUse.transform),
            AddWidget<LiRopeMoveItem>(RightUse.transform)
            };
            // The left follower follows Left3Use and the right follower follows Right3Use; both
            // are members of RopeMoveTFs.
            liRopeMoveItems[0].parentNode = Left3Use.transform;
            liRopeMoveItems[1].parentNode = Right3Use.transform;

            chineseEFPool = AddWidget<ItemPoolWidget>(ChinesePool.transform);
            // The pool's first child serves as the template for pooled items.
            chineseEFPool.InitPool(ChinesePool.transform.GetChild(0).gameObject);

            LoadCharacterEffect();

            // RopeMoveTFs[0] is the main rope, and its x is what gets compared with the finish
            // markers.
            _centerRopePosTf = RopeMoveTFs[0];
            _orileftDragSpeed = leftDragSpeed;
            _ropeMoveTFOriPoss.Clear();
            for (int i = 0; i < RopeMoveTFs.Length; i++)
            {
                _ropeMoveTFOriPoss.Add(RopeMoveTFs[i].localPosition);
            }
            _leftRopeInGroundOriPos.Clear();
            for (int i = 0; i < LeftRopeInGroundTFs.Length; i++)
            {
                _leftRopeInGroundOriPos.Add(LeftRopeInGroundTFs[i].localPosition);
            }
            _rightRopeInGroundOriPos.Clear();
            for (int i = 0; i < RightRopeInGroundTFs.Length; i++)
            {
                _rightRopeInGroundOriPos.Add(RightRopeInGroundTFs[i].localPosition);
            }
            //设置道具
            HideFruitType();
            FruitParents[_curFruitShowNum].gameObject.SetActive(true);
            // Update runs through this registration, and OnDispose removes it.
            gameObject.HandleUpdateEvent(Update);
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            // Setting isGameOver makes any later Update or drag callback return early.
            isGameOver = true;
            if (null != gameObject)
            {
                gameObject.UnHandleUpdateEvent(Update);
            }
        }
        void HideFruitType()
        {
            for (int i = 0; i < FruitParents.Length; i++)
            {
                FruitParents[i].gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Starts or restarts a round. It records each follower's offset from its rope end at the
        /// current pose, clears any leftover pull speed, and chooses the left pull according to the
        /// guide state.
        /// </summary>
        public void SetStartMoveRope()
        {
            for (int i = 0; i < liRopeMoveItems.Length; i++)
            {
                // Must run before movement, so that UpdatePosition works from offsets taken at the
                // rest pose.
                liRopeMoveItems[i].InitRopeItem();
            }
            _isCanRopeMove = true;
            isRopeMove = true;
            _curRightSpeed = 0;
            if (_forceManage.isGuideOver)
            {
                leftDragSpeed = _orileftDragSpeed;
                _forceManage.IsRightUseForceAnim(false);
            }
            else
            {
                // During the guide there is no opposing pull, so the rope moves only when the
                // player pulls.
                leftDragSpeed = 0;
            }
        }
        public void OnDragBegin(Vector2 pos)
        {
            if (isGameOver) return;
            if (!_isCanRopeMove) return;
            // A second begin while the pointer is already down is ignored, so _lastPos stays at
            // the first press.
            if (_isDown) return;
            _isDown = true;
            _lastPos = pos;
        }
        public void OnDrag(Vector2 pos)
        {
            if (isGameOver) return;
            if (!_isCanRopeMove) return;
            if (!_isDown) return;

            // A pull counts only if the pointer has moved more than 20 units from the press start
            // and is to its right, and only once per press. For example, a press at x 100 dragged
            // to x 125 at the same y gives a distance of 25, and 100 < 125, so speed rises by
            // rightDragSpeed.
            if (Vector3.Distance(_lastPos, pos) > 20 && !_isAddForce && _lastPos.x < pos.x)
            {
                _forceManage.CancleNoOperateTip();
                _isAddForce = true;
                _curRightSpeed += rightDragSpeed;
                SetChineseTF();
                _forceManage.IsRightUseForceAnim(true);

                isRopeMove = true;
                _isStartPull = false;
                _isStartUnUseForce = false;
            }
        }
        public void OnDragEnd(Vector2 pos)
        {
            if (isGameOver) return;
            if (!_isCanRopeMove) return;
            if (!_isDown) return;
            _isDown = false;
            // On TV, a press that never produced a swipe is treated as a pull through AutoDrag.
            if (_isAddForce)
            {
                _isAddForce = false;
            }
            else if (Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV())
            {
                AutoDrag();
            }

            _forceManage.InvokeNoOperateTip(5);

        }
        /// <summary>
        /// Applies the same boost as a swipe in OnDrag but skips the distance, direction and
        /// per-press checks, so every call adds rightDragSpeed.
        /// </summary>
        public void AutoDrag()
        {
            if (isGameOver) return;
            if (!_isCanRopeMove) return;
            _forceManage.CancleNoOperateTip();
            _curRightSpeed += rightDragSpeed;
            SetChineseTF();
            _forceManage.IsRightUseForceAnim(true);
            isRopeMove = true;
            _isStartPull = false;
            _isStartUnUseForce = false;
            _forceManage.InvokeNoOperateTip(5);
        }
        /// <summary>
        /// Per-frame step. While a round is live it moves the rope and tests the finish line;
        /// during the return tween it only refreshes the followers.
        /// </summary>
        public void Update()
        {
            if (isGameOver) return;
            if (_isCanRopeMove)
            {
                MoveRopePosTF();
                JudgeIsOverLine();

            }
            if (_isReturnOriPos)
            {
                for (int i = 0; i < liRopeMoveItems.Length; i++)
                {
                    liRopeMoveItems[i].UpdatePosition();
                }

            }
        }
        /// <summary>
        /// Each frame the net displacement (_curRightSpeed - leftDragSpeed) * deltaTime along world
        /// x is added to every rope transform, and the followers are then updated. For example,
        /// after one swipe with the defaults at 60 fps, the first frame moves the rope about 0.01
        /// units right.
        /// </summary>
        void MoveRopePosTF()
        {
            if (!isRopeMove) return;
            if (_curRightSpeed > 0)
            {
                // Decay is applied before the speed is used. It can take the speed just below zero
                // for one frame, and the next frame's else branch then clamps it to zero.
                _curRightSpeed -= rightDragReduceA * Time.deltaTime;
                // Once the pull no longer beats the left pull, the walk animation starts, once per
                // pull.
                if (_curRightSpeed <= leftDragSpeed)
                {
                    if(!_isStartPull)
                    {
                        _isStartPull = true;
                        _forceManage.IsRightWalkAnim();
                    }
                }
            }
            else
            {
                // When no pull remains, the animation drops to all-idle during the guide, or to
                // the no-force state after the guide.
                _curRightSpeed = 0;
                if (!_isStartUnUseForce)
                {
                    _isStartUnUseForce = true;
                    if (!_forceManage.isGuideOver)
                    {
                        _forceManage.SetAllIdleAnim();
                    }
                    else
                    {
                        _forceManage.IsRightUseForceAnim(false);
                    }
                }
            }

            // Vector3.right is world x, so movement happens in world space, while the stored start
            // positions are local.
            Vector3 dis = (-leftDragSpeed + _curRightSpeed) * Time.deltaTime * Vector3.right;

            for (int i = 0; i < RopeMoveTFs.Length; i++)
            {
                RopeMoveTFs[i].position += dis;
            }

            for (int i = 0; i < liRopeMoveItems.Length; i++)
            {
                liRopeMoveItems[i].UpdatePosition();
            }
        }
        void JudgeIsOverLine()
        {
            // FinishLineTF[0] is the left marker: passing it loses the round. Passing
            // FinishLineTF[1] on the right wins it. Between the two markers nothing happens.
            if (_centerRopePosTf.position.x < FinishLineTF[0].position.x)
            {
                isCurLevelWin = false;
                AddLevelMethod();
            }
            else if (_centerRopePosTf.position.x > FinishLineTF[1].position.x)
            {
                isCurLevelWin = true;
                AddLevelMethod();
            }

        }
        /// <summary>
        /// Stops movement so the crossing is handled only once, counts the round, and picks either
        /// the between-round sequence or the final one.
        /// </summary>
        void AddLevelMethod()
        {
            _isCanRopeMove = false;
            level++;
            _forceManage.CancleNoOperateTip();
            if (level < _totalLevelNum)
            {
                FlyFruitToSidePos(isCurLevelWin);
            }
            else
            {
                isGameOver = true;
                _forceManage?.UnbindTVButton();
                FlyToBasketPos(isCurLevelWin);
            }
        }
        /// <summary>
        /// Voice plays only for a lost round. The first loss plays one clip and every later loss
        /// plays the other.
        /// </summary>
        void PlayFightAudio(bool isWin)
        {
            if (!isWin)
            {
                if (_isFightAudioOne)
                {
                    Audio.Voice.Play("z_0x529b.seg/audio/voice/vxzli004.ogg");
                    _isFightAudioOne = false;
                }
                else
                {
                    Audio.Voice.Play("z_0x529b.seg/audio/voice/vxzli005.ogg");
                }
            }
        }
        /// <summary>
        /// Between-round sequence, chained by nested delays. The fruit flies for 0.6 s, then after
        /// IsRightWinAnim's returned delay the characters go idle. After a further 0.5 s the rope
        /// tweens back over 1 s, then the ground ropes reset over 0.3 s. ShowFruitChangeEF follows
        /// 0.5 s later, and 1 s after that a new round starts.
        /// </summary>
        void FlyFruitToSidePos(bool isRightWin)
        {
            FruitFlyToTargetPos(isRightWin, 0.6f);
            PlayFightAudio(isRightWin);
            // The returned value is used as the delay before the next step.
            float winDis = _forceManage.IsRightWinAnim(isCurLevelWin);

            RefSObject.Invoke(() =>
            {
                _forceManage.SetAllIdleAnim();
                RefSObject.Invoke(() =>
                {
                    float time = 1f;//绳子回到原位置的时间
                    // Movement is off at this point, so this flag is what keeps Update calling the
                    // followers during the tween.
                    _isReturnOriPos = true;
                    for (int i = 0; i < _ropeMoveTFOriPoss.Count; i++)
                    {
                        RopeMoveTFs[i].DOLocalMove(_ropeMoveTFOriPoss[i], time).SetEase(Ease.Linear).SetLink(RopeMoveTFs[i].gameObject);
                    }

                    _forceManage.IsWinBackOrgPosAnim(isRightWin);
                    RefSObject.Invoke(() =>
                    {
                        _forceManage.SetAllIdleAnim();
                        // Follower updates stop here, before the ground ropes are tweened straight
                        // back to their recorded positions.
                        _isReturnOriPos = false;
                        //地下的绳子回到原位置
                        for (int i = 0; i < LeftRopeInGroundTFs.Length; i++)
                        {
                            LeftRopeInGroundTFs[i].DOLocalMove(_leftRopeInGroundOriPos[i], 0.3f).SetLink(LeftRopeInGroundTFs[i].gameObject);
                        }
                        for (int i = 0; i < RightRopeInGroundTFs.Length; i++)
                        {
                            RightRopeInGroundTFs[i].DOLocalMove(_rightRopeInGroundOriPos[i], 0.3f).SetLink(RightRopeInGroundTFs[i].gameObject);
                        }
                        RefSObject.Invoke(() =>
                        {
                            _forceManage.ShowFruitChangeEF();
                            RefSObject.Invoke(() =>
                            {
                                // From the second round on, the left pull is active, because
                                // SetStartMoveRope reads isGuideOver.
                                _forceManage.isGuideOver = true;
                                SetStartMoveRope();
                                _forceManage.InvokeNoOperateTip(0);
                            }, 1f);
                        }, 0.5f);

                    }, time);

                }, 0.5f);
            }, winDis);



        }
        /// <summary>
        /// Final sequence, started when the basket lands. The character is reparented, the final
        /// win animation plays, and the rope drops to ground height. After 0.3 s the ground ropes
        /// spread 0.1 units apart and the animations reset. finishAction fires after the time
        /// GameOverVoiceMethod returns.
        /// </summary>
        void FlyToBasketPos(bool isRightWin)
        {
            _forceManage.SetAllIdleAnim();
            FruitFlyToTargetPos(isRightWin, 0.6f, () =>
            {
                _forceManage.ChangeCharacterParent();//这里应该是把3D人物改到特定父级下
                _forceManage.IsRightWinAnim(isRightWin, true);

                for (int i = 0; i < RopeMoveTFs.Length; i++)
                {
                    // Drops every rope transform to the world y of the left ground rope.
                    RopeMoveTFs[i].transform.DOMoveY(LeftRopeInGroundTFs[0].position.y, 0.3f).SetEase(Ease.OutQuint).SetLink(RopeMoveTFs[i].gameObject);
                }

                RefSObject.Invoke(() =>
                {
                    LeftRopeInGroundTFs[0].DOMoveX(-0.1f, 0.2f).SetRelative().SetLink(LeftRopeInGroundTFs[0].gameObject);
                    RightRopeInGroundTFs[0].DOMoveX(0.1f, 0.2f).SetRelative().SetLink(RightRopeInGroundTFs[0].gameObject);
                    _forceManage.ResetAnim();
                }, 0.3f);

                float time = _forceManage.GameOverVoiceMethod();
                RefSObject.Invoke(() =>
                {
                    _forceManage.finishAction?.Invoke();
                }, time);
            });
        }
        /// <summary>
        /// Takes the first free slot on the winning side, reparents the current basket to it and
        /// removes that slot, so the next flight to that side uses the next slot. Each side has
        /// three slots, matching the three baskets. The basket then follows a CatmullRom path to
        /// the slot.
        /// </summary>
        void FruitFlyToTargetPos(bool isRightWin, float time, TweenCallback callback = null)
        {
            var pos = LeftSidePosList[0].position;//这里应该是飞到特定点
            if (isRightWin)
            {
                pos = RightSidePosList[0].position;
                FruitParents[_curFruitShowNum].SetParent(RightSidePosList[0]);
                RightSidePosList.Remove(RightSidePosList[0]);
            }
            else
            {
                pos = LeftSidePosList[0].position;
                FruitParents[_curFruitShowNum].SetParent(LeftSidePosList[0]);
                LeftSidePosList.Remove(LeftSidePosList[0]);
              
            }
            
            Transform fruitTransform = FruitParents[_curFruitShowNum];
            Audio.Sound.Play("z_0x529b.seg/audio/sound/sfxcgxzli02305.ogg");
            AddWidget<TransformCommonMethodWidget>(fruitTransform).DoPathToTargetPos(pos, 0.3f, 1, time, () =>
            {
                callback?.Invoke();
            }, Ease.Linear, PathType.CatmullRom);
            // Advances right after the flight starts, so ShowBasket and the next flight both use
            // the next basket.
            _curFruitShowNum++;
        }
        /// <summary>
        /// Shows a pooled floating character above the basket for 1 s, together with a voice clip
        /// or a notification, then returns it to the pool.
        /// </summary>
        void SetChineseTF()
        {
            //篮子上飞出汉字，这里需要从对象池里面获取汉字力
            var chineseEf = chineseEFPool.GetItem();
            chineseEf.gameObject.SetActive(true);
            chineseEf.transform.SetParent(chineseEFPool.transform);
            chineseEf.transform.position = BasketTF.position + Vector3.up * 0.65f;
            // A pooled item with no children has not been used yet. The effect is created and
            // styled once, and later gets reuse it.
            if (chineseEf.transform.childCount == 0)
            {
                GameObject chineseTemp = GameObject.Instantiate(_fontEffPrefab, chineseEf.transform);
                var effectWidget = AddWidget<CharacterEffectWidget>(chineseTemp.transform);//需要改汉字，还要改颜色
                effectWidget.GetCharacterEffect(_character, CharacterEffectType.叠字);
                effectWidget.SetFaceColor(_fontColor);
                effectWidget.SetOutLineColor(Color.white);
            }
            // Only "力" has a dedicated clip; any other character goes through the notification.
            if(_character.Equals("力"))
            {
                Audio.Voice.Play("z_0x529b.seg/audio/voice/vxzli008.ogg");
            }
            else
            {
                AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
            }
            // Disabling and then re-enabling sends the object through disable and enable again,
            // even if it was already active.
            chineseEf.gameObject.SetActive(false);
            chineseEf.gameObject.SetActive(true);
            RefSObject.Invoke(() =>
            {
                // Unity null check: recycling is skipped if the object was destroyed during the
                // delay.
                if (chineseEf != null)
                {
                    chineseEf.transform.SetParent(chineseEFPool.transform);
                    chineseEf.gameObject.SetActive(false);
                    chineseEf.Recycle();
                }

            }, 1f);
        }
        /// <summary>
        /// Reads Result straight after Load. The prefab becomes the template that SetChineseTF
        /// instantiates into pooled items.
        /// </summary>
        void LoadCharacterEffect()
        {
            var res = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab");
            _fontEffPrefab = res.Result;
        }

        /// <summary>
        /// Shows the basket at the current index, which FruitFlyToTargetPos has already advanced
        /// past the last basket flown.
        /// </summary>
        public void ShowBasket()
        {
            FruitParents[_curFruitShowNum].gameObject.SetActive(true);
        }

        #region finder

        public Transform Rope { get; private set; }
        public Transform BasketTF { get; private set; }
        public GameObject LeftUse { get; private set; }
        public GameObject RightUse { get; private set; }
        public GameObject Left3Use { get; private set; }
        public GameObject Right3Use { get; private set; }
        public Transform[] RopeMoveTFs { get; private set; }
        public Transform[] LeftRopeInGroundTFs { get; private set; }
        public Transform[] RightRopeInGroundTFs { get; private set; }
        public Transform[] FinishLineTF { get; private set; }
        public Transform[] BasketTwoSidePosTF { get; private set; }
        public List<Transform> LeftSidePosList { get; private set; }
        public List<Transform> RightSidePosList { get; private set; }
        public GameObject ChinesePool { get; private set; }
        public Transform[] FruitParents { get; private set; }

        protected LiRopeController(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// RopeMoveTFs holds the main rope plus Left3Use and Right3Use, so all three move together.
        /// Each ground-rope array holds LeftUse or RightUse followed by its child.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Rope = BaseView.FindObject("新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子", transform).transform;
            BasketTF = BaseView.FindObject("新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/绳子01/绳子08/篮子控制器", transform).transform;
            LeftUse = BaseView.FindObject("新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/程序用左2", transform);
            RightUse = BaseView.FindObject("新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/程序用右2", transform);
            Left3Use = BaseView.FindObject("新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/程序用左3", transform);
            Right3Use = BaseView.FindObject("新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/程序用右3", transform);

            RopeMoveTFs = new Transform[3];
            RopeMoveTFs[0] = BaseView.FindObject("新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/绳子01", transform).transform;
            RopeMoveTFs[1] = Left3Use.transform;
            RopeMoveTFs[2] = Right3Use.transform;
            LeftRopeInGroundTFs = new Transform[2];
            LeftRopeInGroundTFs[0] = BaseView.FindObject("新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/程序用左2", transform).transform;
            LeftRopeInGroundTFs[1] = BaseView.FindObject("新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/程序用左2/程序用左1", transform).transform;
            RightRopeInGroundTFs = new Transform[2];
            RightRopeInGroundTFs[0] = BaseView.FindObject("新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/程序用右2", transform).transform;
            RightRopeInGroundTFs[1] = BaseView.FindObject("新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/程序用右2/程序用右1", transform).transform;
            // Three baskets, shown one per round in this order.
            FruitParents = new Transform[3];
            FruitParents[0] = BaseView.FindObject("新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/绳子01/绳子08/篮子控制器/Fruit/篮子-葡萄", transform).transform;
            FruitParents[1] = BaseView.FindObject("新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/绳子01/绳子08/篮子控制器/Fruit/篮子-草莓", transform).transform;
            FruitParents[2] = BaseView.FindObject("新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/绳子01/绳子08/篮子控制器/Fruit/篮子-橙子", transform).transform;
        }
        /// <summary>
        /// Finds the finish markers, the two three-slot position lists and the effect pool root
        /// under outParent. Must be called before Init.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            FinishLineTF = new Transform[2];
            FinishLineTF[0] = BaseView.FindObject("PageItems/新汉字-新字教学-第32课场景-汉字力04-Parent", outParent).transform;
            FinishLineTF[1] = BaseView.FindObject("PageItems/新汉字-新字教学-第32课场景-汉字力03-Parent", outParent).transform;
            BasketTwoSidePosTF = new Transform[2];
            BasketTwoSidePosTF[0] = BaseView.FindObject("GameManage/互动物体/LeftFruitPos2", outParent).transform;
            BasketTwoSidePosTF[1] = BaseView.FindObject("GameManage/互动物体/RightFruitPos2", outParent).transform;


            // FruitFlyToTargetPos consumes these lists from the front, so their order is the order
            // in which the slots are filled.
            LeftSidePosList = new List<Transform>();
            LeftSidePosList.Add(BaseView.FindObject("GameManage/互动物体/LeftFruitPos", outParent).transform);
            LeftSidePosList.Add(BaseView.FindObject("GameManage/互动物体/LeftFruitPos1", outParent).transform);
            LeftSidePosList.Add(BaseView.FindObject("GameManage/互动物体/LeftFruitPos2", outParent).transform);

            RightSidePosList = new List<Transform>();
            RightSidePosList.Add(BaseView.FindObject("GameManage/互动物体/RightFruitPos", outParent).transform);
            RightSidePosList.Add(BaseView.FindObject("GameManage/互动物体/RightFruitPos1", outParent).transform);
            RightSidePosList.Add(BaseView.FindObject("GameManage/互动物体/RightFruitPos2", outParent).transform);

            ChinesePool = BaseView.FindObject("GameManage/CameraPos/RedChineseEFPos", outParent);
        }
        #endregion
    }
}
