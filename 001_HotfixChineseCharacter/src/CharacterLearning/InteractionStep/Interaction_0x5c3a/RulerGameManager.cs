/*
 * Runs a drag-to-grow ruler game: a NavMesh-driven head pulls a chain of body segments, collects
 * generated fragments and, once full, plays an end sequence before invoking finishAction.
 * Initialize wires up the fragment generator, the head and the bodies, and hooks OnUpdate.
 * InitGame then narrows the main camera's clip planes, picks a colour, scales the snake into view
 * and starts generation. SetStartDrag moves the camera, shows the progress bar and enables play,
 * after which OnUpdate routes pointer input to OnDown, OnDrag and OnUp, and each collected
 * fragment goes through StartAddSnakeLengthCor. After isGameOver, OnUpdate steers the head through
 * the two gameOverShowPos points and starts DisappearFragment; on TV devices, move-button
 * callbacks also drive the head.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using XPI;
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c3a
{
    public class RulerGameManager : BaseWidgetWithSObject
    {
        /// <summary>
        /// Created in Initialize and given this manager, so it can call back when fragments are
        /// generated and collected.
        /// </summary>
        public RulerFragmentGenerate rulerFragmentGenerate;
        public Action finishAction;
        /// <summary>
        /// Picked at random from the first four enum values in InitGame; it selects the material
        /// put on the head and, at the end, on every body segment.
        /// </summary>
        public RulerColorType colorType;
        public Material material;
        public Transform[] gameOverShowPos;
        /// <summary>
        /// Phase flags for the end route: isMoveToShow is set when the head reaches
        /// gameOverShowPos[0], and isMoveToEndPos when it reaches gameOverShowPos[1]. OnUpdate
        /// checks them in that order.
        /// </summary>
        public bool isMoveToShow;
        public bool isMoveToEndPos;
        /// <summary>
        /// Handle of the looping move sound; it is disposed before a replacement starts, so only
        /// one loop plays, and it is stopped on release and at the end.
        /// </summary>
        private XPI.Aud.IAudioPlaybackInfo _info;
        
        [Header("头")]
        public RulerSnakeHead snakeHead;
        /// <summary>
        /// Filled in Awake from SnakeTF children 1 to n-1, so bodyLineList[k] is SnakeTF child k+1.
        /// </summary>
        public RulerSnakeBody[] bodyLineList;
        
        [Header("移动到预备展示位置(Pos20)，数值越大,速度越慢")]
        public float moveToShowTime = 1;
        /// <summary>
        /// Guards the move sound so a drag or a TV press starts it only once per gesture; OnUp
        /// clears it.
        /// </summary>
        public bool isPlayMoveSound;
        /// <summary>
        /// Set by the first collected fragment; it chooses between the 0.5 s first-stage hints and
        /// the 5 s later hints.
        /// </summary>
        public bool isGuideOver;
        public bool isGameOver;
        
        private bool _isGamePlaying;
        private List<Transform> _snakeList = new List<Transform>();
        /// <summary>
        /// Agent step speed while dragging; it grows by addSpeed per unit of collected ruler
        /// length, e.g. 1.8 + 0.15 × 2 = 2.1 after a two-unit fragment.
        /// </summary>
        public float moveSpeed = 1.8f;

        [Header("增长1个片段增加的速度")]public float addSpeed = 0.15f;
        /// <summary>
        /// True only between an OnDown that hit the Quad and the next OnUp; OnDrag ignores input
        /// otherwise.
        /// </summary>
        private bool _isClickQuad;
        private Vector3 _targetPos = Vector3.one * -1;
        public Transform CameraPointTF { get; private set; }
        public Transform QuadTF { get; private set; }
        public Transform SnakeTF { get; private set; }
        public GameObject EndShowEF { get; private set; }
        public GameObject BarPos { get; private set; }
        
        private Camera _cam ;
        /// <summary>
        /// Original clip planes, saved in InitGame and put back by ResetCam and by
        /// DisappearFragment.
        /// </summary>
        private float _startNear ;
        private float _startFar = 1000;
        
        public bool isSetRenderQueue = true;
        private bool _isTV;
        /// <summary>
        /// Scale applied to the TV direction vector, so each hold step aims one tenth of that
        /// vector ahead of the head.
        /// </summary>
        private float _mul = 0.1f;
        /// <summary>
        /// Timer handles are kept so CancelTip can stop the pending gesture and both repeating
        /// voice prompts.
        /// </summary>
        private ITimeHandler _tipInvoke;
        private List<ITimeHandler> _tipSoundInvoke;
        private List<ITimeHandler> _rePeating;
        private NavMeshHit _navMeshHit;
        private PlayerInputProxy _playerInputProxy;
        private PlayerInputWidget _playerInputWidget;

        protected RulerGameManager(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// SnakeTF found here is needed by Initialize and Awake, which build the head and bodies
        /// from its children.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPointTF = FindObject("CameraPos", transform).transform;
            SnakeTF = FindObject("SnakeParent/Snake", transform).transform;
            EndShowEF = FindObject("SnakeParent/尺子完成的反馈", transform);
            BarPos = FindObject("BarPos",transform);
        }
        /// <summary>
        /// QuadTF lies outside this widget's hierarchy, so callers pass the page root here; OnDown
        /// and OnDrag match raycast hits against its name.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            QuadTF = FindObject("PageItems/底座/PlaneNav/Quad", outParent).transform;
        }

        /// <summary>
        /// Order matters: the head widget is created before Awake so Awake can disable its
        /// collider, and SnakeTF must already have been found.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            rulerFragmentGenerate =  AddWidget<RulerFragmentGenerate>(transform);
            rulerFragmentGenerate.InitGameManager(this);
            // Index 0 is the first waypoint of the end route, and index 1 is the final display
            // point.
            gameOverShowPos = new Transform[2];
            var t = transform.Find("PointParent");
            gameOverShowPos[0] = t.Find("Pos (20)");
            gameOverShowPos[1] = t.Find("Pos (23)");
            snakeHead = AddWidget<RulerSnakeHead>(SnakeTF.Find("Head"));
            snakeHead.InitManager(this);
            Awake ();
            gameObject.HandleUpdateEvent(OnUpdate);
            _isTV = ChineseCharacterUtility.IsTV();
            AddTVInput();
        }

        public void InitCharacter(string character)
        {
            rulerFragmentGenerate.InitCharacter(character);
        }
        
        /// <summary>
        /// Builds the body widgets and hides the whole snake at zero scale until InitGame grows it.
        /// The head collider stays off until SetStartDrag, so fragments cannot be collected early.
        /// </summary>
        private void Awake()
        {
            bodyLineList = new RulerSnakeBody[SnakeTF.childCount - 1];
            for (int i = 1; i < SnakeTF.childCount; i++)
            {
                bodyLineList[i - 1] = AddWidget<RulerSnakeBody>(SnakeTF.GetChild(i));
            }
            SnakeTF.localScale = Vector3.zero;
            snakeHead.collider.enabled = false;
        }

        public async UniTask InitGame()
        {
            var cameraWidget = AppCore.Facade.GetProxy<SceneCameraProxy>(SceneCameraProxy.NAME);
            _cam = cameraWidget.mainCameraWidget.Self_Camera;
            _startFar = _cam.farClipPlane;
            _startNear = _cam.nearClipPlane;
            // The 10 to 50 clip range is undone by ResetCam or at the end of DisappearFragment;
            // ResetCam treats a near value of 10 as the sign that this override is still active.
            _cam.nearClipPlane = 10;
            _cam.farClipPlane = 50f;
            colorType =  (RulerColorType)Random.Range(0, 4);
            await rulerFragmentGenerate.InitMats();
            // Stops a widget disposed during the material await from touching the snake or camera
            // further.
            if (IsDisposed) return;
            material = rulerFragmentGenerate.GetRenderMat(colorType);
            snakeHead.SetMaterial(material, false);
            // Body linking and fragment generation start only after the 0.2 s scale-up finishes.
            SnakeTF.DOScale(Vector3.one, 0.2f).SetLink(SnakeTF.gameObject).OnComplete(()=>
            {
                InitSnake();
                rulerFragmentGenerate.StartGenerate();
            });
        }

        public void ResetCam()
        {
            if (_cam != null && _cam.nearClipPlane == 10f)
            {
                _cam.nearClipPlane = _startNear;
                _cam.farClipPlane = _startFar;
            }
            
        }

        /// <summary>
        /// Links head → body0 → body1 … through AddChild so each segment follows the one ahead; the
        /// head goes into _snakeList at once, and the bodies after a 0.5 s delay.
        /// </summary>
        public void InitSnake()
        {
            _snakeList.Add(snakeHead.transform);
            RulerSnakeComponent parentNode = snakeHead;
            snakeHead.SetAgent(true);
            ChineseCharacterUtility.Invoke(RefSObject,  () => 
            {
                for (int i = 0; i < bodyLineList.Length; i++)
                { 
                    var rulerSnakeComponent = bodyLineList[i];
                    parentNode.AddChild(rulerSnakeComponent);
                    parentNode = rulerSnakeComponent;
                    _snakeList.Add(rulerSnakeComponent.transform);
                    rulerSnakeComponent._index = i;
                    // Lays segments out behind the head along local z: body i sits at -0.778 -
                    // 0.44·i, e.g. i = 2 gives -1.658.
                    rulerSnakeComponent.transform.localPosition = new Vector3(0, 0, -0.778f +  i * (- 0.44f));
                    rulerSnakeComponent.transform.position = new Vector3(rulerSnakeComponent.transform.position.x, snakeHead.transform.position.y, rulerSnakeComponent.transform.position.z);
                    // Each segment's visual starts flat (z scale 0) and inactive; AddSnakeLength
                    // activates it and tweens its z scale back to 1.
                    rulerSnakeComponent.transform.GetChild(0).localScale = new Vector3(1, 1, 0);
                    rulerSnakeComponent.collider.enabled = false;
                    rulerSnakeComponent.transform.GetChild(0).gameObject.SetActive(false);
                }

            }, 0.5f);
        }

       

        /// <summary>
        /// Play starts 0.7 s after the 0.6 s camera move is requested, so presses during the move
        /// are ignored.
        /// </summary>
        public void SetStartDrag()
        {
            Facade.SendNotification("scenecameracmds_move_to_point", CameraPointTF, 0.6f);
            ChineseCharacterUtility.Invoke(RefSObject,  () => 
            {
                Facade.SendNotification("interactionstepcmds_init_progress_bar",BarPos.transform.position,5);   
                Facade.SendNotification("interactionstepcmds_change_bar_verticle",1.6f);
                Facade.SendNotification("interactionstepcmds_show_progress_bar");
                FirstTip();
                _isGamePlaying = true;
                snakeHead.collider.enabled = true;
                TVButtonListenSwitch(true);
            },0.7f);          
        }

        private bool IsCanGestureUpdate()
        {
            return !isGameOver && _isGamePlaying;
        }
        /// <summary>
        /// 结束动画
        /// </summary>
        private void OnUpdate()
        {
            // The end route runs in two phases: steer toward gameOverShowPos[0] until within 0.02,
            // then retarget to gameOverShowPos[1] at 1.2 × moveSpeed until within 0.1. After that
            // the agent stops, the head straightens and DisappearFragment starts.
            if (isGameOver)
            {
                if (!isMoveToShow)
                {
                    var offset = Vector3.Distance(gameOverShowPos[0].position, snakeHead.transform.position);
                    Rotation(gameOverShowPos[0].position);
                    // The body chain only follows when UpdatePosition is called, so every frame
                    // that moves the head calls it, and it also re-sorts render queues.
                    snakeHead.UpdatePosition();
                    if (isSetRenderQueue)
                    {
                        snakeHead.UpdateMaterialQueue();
                    }
                    if (Mathf.Abs(offset) <= 0.02f)
                    {
                        isMoveToShow = true;
                        snakeHead.SetHeadDestination(gameOverShowPos[1].position);
                        snakeHead.Agent.speed = moveSpeed *1.2f;
                       
                    }

                }

                if (isMoveToShow && !isMoveToEndPos)
                {
                    var offset = Vector3.Distance(gameOverShowPos[1].position, snakeHead.transform.position);
                    Rotation(gameOverShowPos[1].position);
                    snakeHead.UpdatePosition();
                    if (isSetRenderQueue)
                    {
                        snakeHead.UpdateMaterialQueue();
                    }
                    if (Mathf.Abs(offset) <= 0.1f)
                    {
                        isMoveToEndPos = true;
                        snakeHead.StopAgentMove();
                        // Disabling the agent keeps it from moving the head during the rotate
                        // tween and the disappear sequence; since isMoveToEndPos is now true, this
                        // block does not run again.
                        snakeHead.Agent.enabled = false;
                        snakeHead.transform.DOLocalRotate(Vector3.zero, 0.2f).SetLink(snakeHead.gameObject).OnComplete(() =>
                        {
                            ChineseCharacterUtility.StartCor(RefSObject, DisappearFragment());
                            
                        });
                    }
                }

            }
            if (IsCanGestureUpdate())
            {
                // The branches are exclusive, so a press frame never also counts as a drag;
                // presses over UI are ignored, but releases are not.
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Began))
                {
                    if (!ChineseCharacterUtility.IsPointerOverUIObject())
                    {
                        OnDown();
                    }
                }
                else if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch (0).phase == TouchPhase.Canceled)))
                {
                    OnUp();
                }
                else if(Input.GetMouseButton(0) || (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Stationary ||  Input.GetTouch(0).phase == TouchPhase.Moved)))
                {
                    OnDrag();
                }
            }
            
        }

        /// <summary>
        /// Arms dragging only when the press ray hits an object named like the Quad, and cancels
        /// any pending hint.
        /// </summary>
        private void OnDown()
        {
            var ray = _cam.ScreenPointToRay(Input.mousePosition);
            var hits = Physics.RaycastAll(ray);
            foreach (var item in hits)
            {
                if (item.collider.gameObject.name.Equals(QuadTF.name))
                {
                    _isClickQuad = true;
                    CancelTip();
                    return;
                }
            }
        }

        /// <summary>
        /// Touch uses the first finger's position, and mouse input is used otherwise; every hit
        /// named like the Quad moves the head once.
        /// </summary>
        private void OnDrag()
        {
            if (!_isClickQuad) return;
            Vector3 point = Input.mousePosition;
            if (Input.touchCount > 0)
            {
                point = Input.GetTouch(0).position;
                Log.Warning($"尺OnDrag_TV========{point}====");
            }
            var ray = _cam.ScreenPointToRay(point);
            var hits = Physics.RaycastAll(ray);
            foreach (var item in hits)
            {
                if (item.collider.gameObject.name.Equals(QuadTF.name))
                {
                    RuleMove(item);
                }
            }
        }

        /// <summary>
        /// Moves the head toward the hit point in the xz plane only when it is at least 0.2 away,
        /// which stops it jittering under the pointer. The step is moveSpeed × deltaTime, e.g. 1.8
        /// × 0.0167 ≈ 0.03 units per frame, passed to Agent.Move so the NavMesh limits it.
        /// </summary>
        private void RuleMove(RaycastHit hit)
        {
            Vector3 moveToPos = new Vector3(hit.point.x, snakeHead.transform.position.y, hit.point.z);
            
            var offset = Mathf.Abs(Vector3.Distance(snakeHead.transform.position, moveToPos));
            if (offset>= 0.2f)
            {
                if (!isPlayMoveSound)
                {
                    isPlayMoveSound = true;
                    _info?.Dispose();
                    _info = Audio.Sound.Play("z_0x5c3a.seg/audio/sound/sfxcgxzchi06302.ogg",true);
                }
                // Clears any destination left by TV steering before the manual step.
                snakeHead.StopAgentMove();
                snakeHead.Agent.isStopped = false;
                Rotation(moveToPos);
                var offsetVector3 = moveToPos - snakeHead.transform.position;
                offsetVector3 = offsetVector3.normalized;
                snakeHead.Agent.Move(offsetVector3 *moveSpeed * Time.deltaTime);
                snakeHead.UpdatePosition();
                if (isSetRenderQueue)
                {
                    snakeHead.UpdateMaterialQueue();
                }
            }
        }

        /// <summary>
        /// Releasing stops the head and the sound, then re-arms the hint timer that fits the
        /// current stage.
        /// </summary>
        private void OnUp()
        {
            isPlayMoveSound = false;
            _info?.Stop();
            snakeHead.StopAgentMove();
            _isClickQuad = false;
            
            if (!isGuideOver)
            {
                FirstTip();
            }
            else
            {
                InvokeTip();
            }
        }

        /// <summary>
        /// End sequence: collapses the extra segments, parks the chain in its display pose,
        /// recolours it, plays the feedback, and restores the camera before finishAction.
        /// </summary>
        private IEnumerator DisappearFragment()
        {
            _info?.Stop();
            Audio.Sound.Play("z_0x5c3a.seg/audio/sound/sfxcgxzchi06303.ogg",false);       
            // Flattens children from the last one down to index 9, one every 0.02 s, leaving
            // SnakeTF children up to index 8 visible.
            for (var i = SnakeTF.childCount - 1; i > 8; i--)
            {
                var renderer = SnakeTF.GetChild(i).GetChild(0).localScale = new Vector3(0, 0, 0);
                yield return Coro.Wait(0.02f);
            }

            // The first body gets a queue one below the rest, so it draws before them in the
            // display pose.
            for (int i = 0; i < bodyLineList.Length; i++)
            {
                if (i == 0)
                {
                    bodyLineList[i].SetMaterialQueue(3029);
                }
                else
                {
                    bodyLineList[i].SetMaterialQueue(3030);
                }
            }
            snakeHead.SetShowSnakePos();
            // Waits 2 s so the 0.2 s SetShowSnakePos tweens and their effects finish before the
            // colour swap.
            yield return Coro.Wait(1f * 2f);
            snakeHead.SetEndShowMat(1,0, 0.1f);
            for (int i = 0; i < bodyLineList.Length; i++)
            {
                bodyLineList[i].ChangeMat(material);
            }
            EndShowEF.SetActive(true);

            Audio.Voice.Play("z_0x5c3a.seg/audio/voice/vxzchi002.ogg", false); 
            
            yield return Coro.Wait(1.5f);
            CommonEndShowEF();
            _cam.nearClipPlane = _startNear;
            _cam.farClipPlane = _startFar;
            yield return Coro.Wait(1f);
            finishAction?.Invoke();
        }

        private void CommonEndShowEF()
        {
            Facade.SendNotification("interactionstepcmds_hide_progress_bar");
            Facade.SendNotification("characterlearningcmds_show_finish_effect");
        }
        
        /// <summary>
        /// Acts only after AddSnakeLength has set isGameOver. The speed is chosen so both legs of
        /// the end route take about moveToShowTime seconds: distances 3 and 1 with moveToShowTime 1
        /// give speed 4; OnUpdate replaces it with 1.2 × moveSpeed for the second leg.
        /// </summary>
        public void GameOverEvent()
        {
            if (isGameOver)
            {
                var distance = Vector3.Distance(snakeHead.transform.position, gameOverShowPos[0].transform.position);
                var distance2 = Vector3.Distance(gameOverShowPos[1].transform.position,
                    gameOverShowPos[0].transform.position);
                var velocity = (distance + distance2) / moveToShowTime;

                snakeHead.StopAgentMove();
                snakeHead.Agent.isStopped = false;
                snakeHead.Agent.speed = velocity;
                //设置下急转弯
                Rotation(gameOverShowPos[0].position);
                // LookAt makes the turn immediate, while Rotation alone covers only part of the
                // angle per frame.
                snakeHead.transform.LookAt(gameOverShowPos[0]);
                
                // The destination keeps the head's own height, so only the xz position changes.
                var pos = new Vector3(gameOverShowPos[0].transform.position.x, snakeHead.transform.position.y,
                    gameOverShowPos[0].transform.position.z);
                snakeHead.SetHeadDestination(pos);
            }
        }

        /// <summary>
        /// Turns the head about y by part of the remaining angle each frame. Vector3.Angle is
        /// unsigned, so the dot product with right picks the side, and the Lerp factor deltaTime ×
        /// 10 (about 0.17 at 60 fps) gives a smooth turn instead of a snap.
        /// </summary>
        private void Rotation(Vector3 target)
        {
            Vector3 velocityDir = (target - snakeHead.transform.position);
            float angle = Vector3.Angle(velocityDir, snakeHead.transform.forward);
            velocityDir = velocityDir.normalized;
            if (Vector3.Dot(velocityDir, snakeHead.transform.right) > 0)
            {
                Quaternion rot = Quaternion.Euler(0, angle, 0) * snakeHead.transform.rotation; 
                snakeHead.transform.rotation = Quaternion.Lerp(snakeHead.transform.rotation, rot, Time.deltaTime * 10);
            }
            else
            {
                Quaternion rot = Quaternion.Euler(0, -angle, 0) * snakeHead.transform.rotation; 
                snakeHead.transform.rotation = Quaternion.Lerp(snakeHead.transform.rotation, rot, Time.deltaTime * 10);
            }
            
        }

        public void StartAddSnakeLengthCor(RulerFragmentBody fragmentBody)
        {
            ChineseCharacterUtility.StartCor(RefSObject,AddSnakeLength(fragmentBody));
        }

        /// <summary>
        /// Grows the snake by the fragment's ruler length, reveals one segment every 0.2 s, and
        /// ends the game once length reaches SnakeTF.childCount + 1.
        /// </summary>
        private IEnumerator AddSnakeLength(RulerFragmentBody fragmentBody)
        {
            if (!isGuideOver)
            {
                isGuideOver = true;
            }
            
            Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
            // length - 1 is the SnakeTF child index where new segments begin; child i maps to
            // bodyLineList[i - 1].
            var lastLength = snakeHead.length - 1;
            snakeHead.length += fragmentBody.GetRulerLength();
            moveSpeed +=  addSpeed * fragmentBody.GetRulerLength();
            
            rulerFragmentGenerate.JudgeInvokeGenerate();
            // Clamping keeps the loop below inside the child list: with 20 children, length is
            // capped at 21, so i stops at 19, which is bodyLineList[18], the last body.
            if (snakeHead.length >= SnakeTF.childCount + 1)
            {
                TVButtonListenSwitch(false);
                isGameOver = true;
                rulerFragmentGenerate.IsGameOver = true;
                snakeHead.collider.enabled = false;
                snakeHead.length = SnakeTF.childCount + 1;
            }
            // Example: length 3 and a fragment of length 2 give lastLength 2 and a new length of
            // 5, so children 2 and 3 (bodyLineList[1] and [2]) are revealed.
            for (int i = lastLength; i < snakeHead.length - 1; i++)
            {
                var index = i;
                //设置颜色
                Material mat = fragmentBody.GetMat();
                bodyLineList[i - 1].SetMaterial(mat, isSetRenderQueue);
                SnakeTF.GetChild(i).GetChild(0).gameObject.SetActive(true);
                //执行一个类似表情的动画
                SnakeTF.GetChild(i).GetChild(0).DOScaleZ(1, 0.2f).SetLink(SnakeTF.GetChild(i).GetChild(0).gameObject).OnComplete(()=>
                {
                    // The collider turns on only after the grow tween ends; index is a
                    // per-iteration copy, so the callback uses this segment and not the loop's
                    // final i.
                    if (index <= bodyLineList.Length)
                    {
                        bodyLineList[index - 1].collider.enabled = true;
                    }
                });
                yield return Coro.Wait(0.2f);
            }

            // Runs after every fragment but does nothing until isGameOver has been set above.
            GameOverEvent();
        }
        
        /// <summary>
        /// First-stage hints: the gesture appears after 0.5 s, with a voice prompt repeating every
        /// 7 s.
        /// </summary>
        public void FirstTip()
        {
            CancelTip();
            
            _tipInvoke = ChineseCharacterUtility.Invoke(RefSObject,  ShowTipGesture, 0.5f);
            _rePeating = ChineseCharacterUtility.InvokeRepeating(RefSObject,  FirstTipSound, 0.5f ,7f, 0);
        }

        /// <summary>
        /// Every hint starter calls this first, so timers never stack; it also hides any guide on
        /// screen.
        /// </summary>
        public void CancelTip()
        {
            ChineseCharacterUtility.CancelInvoke(_tipInvoke);
            ChineseCharacterUtility.CancelInvokeRepeating(_rePeating);
            ChineseCharacterUtility.CancelInvokeRepeating(_tipSoundInvoke);
            Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// Later-stage hints wait 5 s before the gesture and the repeating prompt.
        /// </summary>
        public void InvokeTip()
        {
            CancelTip();
            
            _tipInvoke = ChineseCharacterUtility.Invoke(RefSObject,  ShowTipGesture, 5f);
            _tipSoundInvoke = ChineseCharacterUtility.InvokeRepeating(RefSObject,  TipSound, 5 ,7f, 0);
        }

        /// <summary>
        /// No drag gesture is shown on TV; the gesture points from the head to the first current
        /// fragment, so curRulerFragments must not be empty when this fires.
        /// </summary>
        private void ShowTipGesture()
        {
            if (_isTV)
            {
                return;
            }
            GestureTip(snakeHead.transform, rulerFragmentGenerate.curRulerFragments[0].transform);
        }

        /// <summary>
        /// Projects both world points through the main camera to screen space and back out through
        /// the UI camera; the animation lasts distance / 250 seconds, e.g. 500 UI units gives 2 s.
        /// </summary>
        private void GestureTip(Transform startTF, Transform endTF)
        {
            var page = AppCore.UI.uiCamera;
            var start = page.ScreenToWorldPoint(_cam.WorldToScreenPoint(startTF.position));
            var end = page.ScreenToWorldPoint(_cam.WorldToScreenPoint(endTF.position));
            var time = Vector2.Distance(start, end) / 250f;
            Facade.SendNotification("guidecmds_show_drag_guide" ,start, end, true, time);
        }
        
        private void FirstTipSound()
        {
            Audio.Voice.Play("z_0x5c3a.seg/audio/voice/vxzchi001.ogg",false);
        }
        private void TipSound()
        {
            Audio.Voice.Play("z_0x5c3a.seg/audio/voice/vxzchi001.ogg",false);
        }
        /// <summary>
        /// Disposes the move sound, stops every coroutine tied to RefSObject, and unhooks OnUpdate
        /// so no end-route frame runs after disposal.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            _info?.Dispose();
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            gameObject.UnHandleUpdateEvent(OnUpdate);
        }

        #region TV

        /// <summary>
        /// Only on TV: shows the player input window and routes its move-button press and release
        /// here.
        /// </summary>
        private void AddTVInput()
        {
            if (!_isTV) return;
            
            AppCore.UI.Show(UIs.WndPlayerInput);
            _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>(PlayerInputProxy.NAME);
            _playerInputWidget = _playerInputProxy.PlayerInputWidget;
            _playerInputWidget.SetMoveButtonCallBack(OnPressTVButton, OnReleaseTVButton);
        }

        /// <summary>
        /// The direction is read once at press; the hold callback then keeps steering toward the
        /// head's current position plus that fixed offset.
        /// </summary>
        private void OnPressTVButton()
        {
            //获取方向
            Vector3 pos = _playerInputProxy.GetMoveDirection3D(_mul);
            
            if (!isPlayMoveSound)
            {
                isPlayMoveSound = true;
                _info?.Dispose();
                _info = Audio.Sound.Play("z_0x5c3a.seg/audio/sound/sfxcgxzchi06302.ogg",true);
            }
            CancelTip();
            // Kills tweens on the head so a running rotation does not fight the TV steering.
            snakeHead.transform.DOKill();
            _playerInputWidget.SetHoldMoveButtonCallBack(() =>
            {   
                OnTVMove(snakeHead.transform.position + pos);
            });
        }

        private void OnReleaseTVButton()
        {
            StopWalk();
        }

        /// <summary>
        /// Halts the agent by giving it its own position as destination; the enabled check skips
        /// SetDestination once the end route has disabled the agent. Hints are re-armed only in the
        /// first stage.
        /// </summary>
        private void StopWalk()
        {
            if (snakeHead.Agent.enabled)
            {
                snakeHead.Agent.SetDestination(snakeHead.transform.position);
            }
            _info?.Stop();
            if (!isGuideOver)
            {
                if (!isGuideOver)
                {
                    FirstTip();
                }
                else
                {
                    InvokeTip();
                }
            }
        }

        private void OnTVMove(Vector3 targetPos)
        {
            //处理目标点
            if (NavMesh.SamplePosition(targetPos, out _navMeshHit, 0.5f, NavMesh.AllAreas))
            {
                // When the NavMesh has a point within 0.5, the target is pushed a further 0.5
                // along the head-to-sample direction, so the agent keeps moving instead of
                // stopping just short.
                targetPos += (_navMeshHit.position - snakeHead.transform.position).normalized * 0.5f;
            }

            Rotation(targetPos);
            //移动
            snakeHead.Agent.SetDestination(targetPos);
            
            // The body chain and draw order follow each TV step, as they do when dragging.
            snakeHead.UpdatePosition();
            if (isSetRenderQueue)
            {
                snakeHead.UpdateMaterialQueue();
            }
            
        }

        /// <summary>
        /// Does nothing off TV; turning listening off also stops the head, as happens at game over.
        /// </summary>
        private void TVButtonListenSwitch(bool enable)
        {
            if (!_isTV) return;
            
            Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
            OnEnableAction(enable);
        }

        private void OnEnableAction(bool enable)
        {
            //如果为关闭，继续停止移动
            if (!enable)
            {
                StopWalk();
            }
        }
        #endregion
    }
}
