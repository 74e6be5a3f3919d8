/*
 * Drives the player character in a rabbit-catching scene: the main model and its head, a sack
 * tool, a second character and cake props. Input comes from dragging on a 3D plane or, on TV, from
 * remote move buttons. Both paths turn a pointer or direction into a NavMesh destination and
 * switch the walk animations and looping footstep sound. The shared `_isCanMove` flag gates all
 * input. It is set one second after `ShowCharacter`, cleared during rabbit encounters and the end
 * states, and restored by `SetRabbitOut`. `Initialize` reads objects that `InitFinder` locates, so
 * `InitFinder` must run first, and `Init` must be called before dragging can move the agent.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Babybus.Evo.Gestures;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// The constructor is protected, so instances come only from derived types or from code that
    /// can reach non-public constructors.
    /// </summary>
    public class PlayerWidget : BaseWidget
    {
        public GameObject Duo_bao_NOani_0 { get; private set; }
        public GameObject Ma_dai_NOani_0 { get; private set; }
        public GameObject DuoBaoCake { get; private set; }
        public GameObject DiDaCake { get; private set; }
        public GameObject Tai_yi_NOani_0 { get; private set; }
        public Transform CatchPoint { get; private set; }//兔子捕捉点
        public GameObject FingerTipIcon { get; private set; }
        public GameObject DuoBaoShadow { get; private set; }
        public Image FingerTipIcon_Image { get; private set; }
        /// <summary>
        /// Its children are the cakes that `SetHappyState` moves to a shared start point and then
        /// jumps back to their own positions.
        /// </summary>
        public Transform MoveCakeParent { get; private set; }

        public GameObject DiDaEatEffect { get; private set; }
        public GameObject DuoBaoEatEffect { get; private set; }

        private Camera _mainCamera;
        private Camera _uiCamera;
        private NavMeshAgent _agent;
        private Collider _collider;
        private Animator _animator;
        private Animator _headAnimator;
        private Animator _toolAnimator;
        private Animator _duoBaoCakeAnimator;
        private Animator _diDaCakeAnimator;
        private Animator _didaAnimator;
        /// <summary>
        /// Every input handler returns early while this is false: drag start, drag, drag end, the
        /// drag loop, TV press and TV hold moves.
        /// </summary>
        private bool _isCanMove;
        /// <summary>
        /// `StopPlayerGuid` clears this the first time it runs, so the footmark callback fires at
        /// most once.
        /// </summary>
        private bool _isFirstGuide;//是否开启引导
        /// <summary>
        /// Reused buffer for `RaycastNonAlloc`, so at most five hits per ray are seen.
        /// </summary>
        private RaycastHit[] _hitInfo;
        private ParticleSystem _happyEffect;
        private NavMeshHit _navMeshHit;
        private Ray _ray;
        private Vector3 _uiPos;
        /// <summary>
        /// The repeating 0.1 s sequence that keeps re-aiming the agent while a drag is held. It is
        /// killed before any replacement is created.
        /// </summary>
        private Tween _dragTween;
        private System.Action _showFootmarkCallBack;
        /// <summary>
        /// Id of the coroutine that finishes a move after release. The next drag start removes it
        /// so the two never steer the agent at once.
        /// </summary>
        private CoroutineID _moveCor;
        /// <summary>
        /// Owner passed to the scene coroutine runner. It is disposed in `OnDispose` when it
        /// implements `IDisposable`.
        /// </summary>
        protected ISObject _refSObject;

        private PlayerInputProxy _playerInputProxy;
        private PlayerInputWidget _playerInputWidget;

        protected PlayerWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            _refSObject = new SObjectInternal();
            // The character stays hidden until `ShowCharacter` activates it.
            gameObject.SetActive(false);
            FingerTipIcon.SetActive(false);
            gameObject.name = "Player";
            _uiCamera = AppCore.UI.UICamera;
            _hitInfo = new RaycastHit[5];
            _agent = transform.GetComponent<NavMeshAgent>();
            _collider = transform.GetComponent<Collider>();
            _animator = Duo_bao_NOani_0.GetComponent<Animator>();
            // The head model is a named child of the body model. Every animation trigger in this
            // class is mirrored to both animators.
            _headAnimator = Duo_bao_NOani_0.transform.Find("汉字@新多宝_NOani_0").GetComponent<Animator>();
            _toolAnimator = Ma_dai_NOani_0.GetComponent<Animator>();
            _duoBaoCakeAnimator = DuoBaoCake.GetComponent<Animator>();
            _diDaCakeAnimator = DiDaCake.GetComponent<Animator>();
            _didaAnimator = Tai_yi_NOani_0.GetComponent<Animator>();
            _isFirstGuide = true;
        }

        protected override void OnDispose()
        {
            // On TV this sends the switch-off notification, which also stops the walk, before the
            // coroutine owner is disposed.
            TVButtonListenSwitch(false);

            (_refSObject as System.IDisposable)?.Dispose();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // All paths are relative to the widget transform, except the two eat effects, which
            // are found under their own character models.
            Duo_bao_NOani_0 = BaseView.FindObject("汉字@新多宝_日常服_NOani_0", transform);
            DuoBaoEatEffect = BaseView.FindObject("汉字@新多宝_NOani_0/pelvis/Spine1/Spine2/ribcage/Neck1/head/Head_Down/通用精灵吃东西", Duo_bao_NOani_0.transform);
            DuoBaoShadow = BaseView.FindObject("汉字@新多宝_日常服_NOani_0/Quad", transform);
            Ma_dai_NOani_0 = BaseView.FindObject("麻袋_NOani_0", transform);
            DuoBaoCake = BaseView.FindObject("汉字@一块蛋糕_NOani_0", transform);
            DiDaCake = BaseView.FindObject("汉字@一块蛋糕_NOani_0 (1)", transform);
            Tai_yi_NOani_0 = BaseView.FindObject("太一_NOani_0", transform);
            DiDaEatEffect = BaseView.FindObject("Rectangle001/Rectangle002/XiaoDiDa_pt/ribcage/Head/Head_Down/通用精灵吃东西", Tai_yi_NOani_0.transform);
            CatchPoint = BaseView.FindObject("麻袋_NOani_0/MaDai_1", transform).transform;
            MoveCakeParent = BaseView.FindObject("MoveCake", transform).transform;
            FingerTipIcon = BaseView.FindObject("FingerTipIcon", transform);
            FingerTipIcon_Image = FingerTipIcon.GetComponent<Image>();
        }

        /// <summary>
        /// Until this runs, `_mainCamera` is null and `GetTargetPos` returns the current position,
        /// so drags cannot move the character.
        /// </summary>
        public void Init(Camera mainCamera, GameObject dragPlane, System.Action showFootmarkCallBack)
        {
            _mainCamera = mainCamera;
            _showFootmarkCallBack = showFootmarkCallBack;

            //防止点击方块移动，因为方块用了NavMeshObstacle组件
            dragPlane.OnDrag3D(mainCamera, OnDragStart, OnDrag, OnDragEnd).SetUpdatePositionState(false);

            // `AddTVInput` is `async void`, so `Init` returns before the TV input window has
            // finished opening.
            AddTVInput();
        }

        public void ShowCharacter()
        {
            // Moving the finger icon under the UI root lets `SetFingerIconPos` place it in UI
            // camera space.
            FingerTipIcon.transform.SetParent(AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy").UnitTestUiTf);
            gameObject.SetActive(true);
            // After a 1 s delay the guide starts and input unlocks. The link kills the sequence if
            // the character object is destroyed first.
            DOTween.Sequence().AppendInterval(1).AppendCallback(() =>
            {
                StartPlayerGuid();
                _isCanMove = true;
                //开启输入
                TVButtonListenSwitch(true);
            }).SetLink(gameObject);
        }

        #region 拖动相关

        /// <summary>
        /// Order on press: hide the guide, show and place the icon, start walking, cancel any
        /// pending release coroutine, then start the repeating re-aim loop.
        /// </summary>
        private void OnDragStart(DragEvent3D dragEvent)
        {
            if (!_isCanMove) return;
            StopPlayerGuid();
            if (FingerTipIcon != null)
            {
                FingerTipIcon.SetActive(true);
            }
            SetFingerIconPos(Input.mousePosition);
            PlayWalk();
            // With no current scene nothing is removed.
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_moveCor);
            DragMoveSwitch(true);
        }

        private void OnDrag(DragEvent3D dragEvent)
        {
            if (!_isCanMove) return;
            SetFingerIconPos(Input.mousePosition);
        }

        /// <summary>
        /// Any running loop is killed first, so at most one re-aim loop exists; passing false only
        /// stops it.
        /// </summary>
        private void DragMoveSwitch(bool isDrag)
        {
            if (_dragTween != null)
            {
                _dragTween.Kill();
            }
            if (isDrag)
            {
                // Loops forever every 0.1 s until the next `DragMoveSwitch` call or destruction of
                // the character object.
                _dragTween = DOTween.Sequence().AppendInterval(0.1f).AppendCallback(OnDragTween).SetLoops(-1).SetLink(gameObject);
            }
        }

        /// <summary>
        /// `CheckWalk` restarts the walk state if something cleared it mid-drag. The drag target
        /// uses the larger 3-unit push ahead.
        /// </summary>
        private void OnDragTween()
        {
            if (!_isCanMove) return;
            CheckWalk();
            if (_agent != null && _agent.isActiveAndEnabled)
            {
                _agent.SetDestination(GetTargetPos(true));
            }
        }

        /// <summary>
        /// On release the loop stops and one final target is computed with the smaller 0.5-unit
        /// push.
        /// </summary>
        private void OnDragEnd(DragEvent3D dragEvent)
        {
            if (!_isCanMove) return;
            if (FingerTipIcon != null)
            {
                FingerTipIcon.gameObject.SetActive(false);
            }
            DragMoveSwitch(false);
            Vector3 targetPos = GetTargetPos(false);
            // The threshold is a squared distance: 0.15 means about 0.39 units, so a release that
            // close to the character just stops it.
            if ((targetPos - transform.position).sqrMagnitude < 0.15f)
            {
                StopWalk();
                return;
            }

            // If there is no current scene, no coroutine is started and `_moveCor` takes the null
            // result.
            _moveCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, MoveCor(targetPos));
        }

        /// <summary>
        /// Polls every 0.02 s until the character is within about 0.39 units of the target. It also
        /// quits after three polls where the position did not change. The stall count is not reset
        /// when the character moves again, so three stalled polls in total end it. Either way it
        /// finishes with `StopWalk`.
        /// </summary>
        private System.Collections.IEnumerator MoveCor(Vector3 targetPos)
        {
            if (_agent != null && _agent.isActiveAndEnabled)
            {
                _agent.SetDestination(targetPos);
            }

            Vector3 lastPos = Vector3.zero;
            int count = 0;

            while ((targetPos - transform.position).sqrMagnitude > 0.15f)
            {
                lastPos = transform.position;
                yield return Coro.Wait(0.02f);

                if (lastPos == transform.position)
                {
                    if (++count >= 3) break;
                }
            }

            StopWalk();
        }

        /// <summary>
        /// Screen coordinates are converted through the UI camera and z is flattened to 0, so the
        /// icon stays on the UI plane.
        /// </summary>
        private void SetFingerIconPos(Vector3 pos)
        {
            if (FingerTipIcon == null) return;
            _uiPos = _uiCamera.ScreenToWorldPoint(pos);
            _uiPos.z = 0;
            FingerTipIcon.transform.position = _uiPos;
        }

        /// <summary>
        /// Casts a ray from the mouse and takes the first buffered hit whose collider name contains
        /// "SceneFloor". The buffer is not sorted by distance. Without such a hit the target stays
        /// at the character. If a NavMesh point lies within 0.5, the target is pushed further along
        /// the direction from the character to that point. Example: character at (0,0,0), floor hit
        /// and sample at (2,0,0): a drag gives (5,0,0) and a release gives (2.5,0,0).
        /// </summary>
        private Vector3 GetTargetPos(bool isDrag)
        {
            Vector3 targetPos = transform.position;
            if (_mainCamera == null) return targetPos;

            _ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
            Physics.RaycastNonAlloc(_ray, _hitInfo);
            for (int i = 0; i < _hitInfo.Length; i++)
            {
                if (_hitInfo[i].collider != null && _hitInfo[i].collider.name.Contains("SceneFloor"))
                {
                    targetPos = _hitInfo[i].point;
                    break;
                }
            }
            if (NavMesh.SamplePosition(targetPos, out _navMeshHit, 0.5f, NavMesh.AllAreas))
            {
                float offset = 0.5f;
                if (isDrag)
                {
                    offset = 3f;
                }
                targetPos += (_navMeshHit.position - transform.position).normalized * offset;
                return targetPos;
            }
            return targetPos;
        }

        #endregion

        #region 捉兔子相关

        /// <summary>
        /// Locks all input for the rabbit encounter: hides the icon, turns off TV listening,
        /// disables the collider, and stops the drag loop and walk.
        /// </summary>
        public void SetRabbitEnter()
        {
            FingerTipIcon.gameObject.SetActive(false);
            _isCanMove = false;
            //关闭输入
            TVButtonListenSwitch(false);
            _collider.enabled = false;
            DragMoveSwitch(false);
            StopWalk();
        }

        /// <summary>
        /// Restores input and the collider. The drag loop is not restarted; the next drag start
        /// creates it.
        /// </summary>
        public void SetRabbitOut()
        {
            _isCanMove = true;
            //开启输入
            TVButtonListenSwitch(true);
            _collider.enabled = true;
        }

        /// <summary>
        /// Turns toward the target around the Y axis only, over 0.5 s, playing the walk animation
        /// until the turn completes.
        /// </summary>
        public void EnterQuestionState(Transform target)
        {
            FingerTipIcon.gameObject.SetActive(false);
            PlayWalk();
            transform.DOLookAt(target.position, 0.5f, AxisConstraint.Y).SetLink(gameObject).OnComplete(() => StopWalk());
        }

        /// <summary>
        /// Timeline: Catch triggers at 0 s. At 1.2 s the rabbit shrinks to zero while jumping into
        /// `CatchPoint` over 0.8 s, then is hidden. At 2.0 s come the Close triggers, input is
        /// restored and the callback runs. The sequence is linked to the rabbit, so destroying the
        /// rabbit cancels the callback.
        /// </summary>
        public void GetRabbitSuccess(Transform rabbitTrans, System.Action action)
        {
            _animator.SetTrigger("Catch");
            _headAnimator.SetTrigger("Catch");
            _toolAnimator.SetTrigger("Catch");
            DOTween.Sequence().AppendInterval(1.2f).AppendCallback(() =>
            {
                Audio.Sound.Play("unittestingfindrabbitbase.seg/audio/sound/sfxcgcs091.ogg");
                rabbitTrans.DOScale(0, 0.8f).SetEase(Ease.Linear).SetLink(rabbitTrans.gameObject);
                rabbitTrans.DOJump(CatchPoint.position, 1f, 1, 0.8f).SetLink(rabbitTrans.gameObject).OnComplete(() => rabbitTrans.gameObject.SetActive(false));
            }).AppendInterval(0.8f).AppendCallback(() =>
            {
                _animator.SetTrigger("Close");
                _headAnimator.SetTrigger("Close");
                _toolAnimator.SetTrigger("Close");
                SetRabbitOut();
                action?.Invoke();
            }).SetLink(rabbitTrans.gameObject);
        }

        /// <summary>
        /// Plays the Fail triggers, then restores input and runs the callback 2.2 s later.
        /// </summary>
        public void GetRabbitFail(System.Action action)
        {
            _animator.SetTrigger("Fail");
            _headAnimator.SetTrigger("Fail");
            _toolAnimator.SetTrigger("Fail");
            DOTween.Sequence().AppendInterval(2.2f).AppendCallback(() =>
            {
                SetRabbitOut();
                action?.Invoke();
            }).SetLink(gameObject);
        }

        #endregion

        /// <summary>
        /// Only on TV: it opens the player input window, then wires the move buttons. The
        /// `IsDisposed` check stops callbacks from being attached after the widget was disposed
        /// during the await.
        /// </summary>
        private async void AddTVInput()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                await AppCore.UI.ShowAsync(UIs.WndPlayerInput, new object[] { true });
                if (IsDisposed) return;
                _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
                _playerInputWidget = _playerInputProxy.PlayerInputWidget;
                _playerInputWidget.SetMoveButtonCallBack(OnPressTVButton, OnReleaseTVButton);
            }
        }

        /// <summary>
        /// The direction is read once per press. Each hold tick then aims at the current position
        /// plus that fixed direction.
        /// </summary>
        private void OnPressTVButton()
        {
            if (!_isCanMove) return;
            StopPlayerGuid();
            PlayWalk();
            var direction = _playerInputProxy.GetMoveDirection3D();
            _playerInputWidget.SetHoldMoveButtonCallBack(() =>
            {
                OnTVMove(transform.position + direction);
            });
        }

        //松开遥杆按钮
        private void OnReleaseTVButton()
        {
            StopWalk();
        }

        /// <summary>
        /// If input was locked during a hold, the hold callback is removed so further ticks stop
        /// arriving. The 0.5 push matches the release case of `GetTargetPos`.
        /// </summary>
        private void OnTVMove(Vector3 targetPos)
        {
            if (!_isCanMove)
            {
                _playerInputWidget.SetHoldMoveButtonCallBack(null);
                return;
            }

            CheckWalk();
            if (NavMesh.SamplePosition(targetPos, out _navMeshHit, 0.5f, NavMesh.AllAreas))
            {
                const float offset = 0.5f;
                targetPos += (_navMeshHit.position - transform.position).normalized * offset;
            }

            if (_agent != null && _agent.isActiveAndEnabled)
            {
                _agent.SetDestination(targetPos);
            }
        }

        //遥控器按钮监听开关
        private void TVButtonListenSwitch(bool enable)
        {
            // On non-TV platforms this does nothing, including the walk stop.
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
                if (!enable)
                {
                    StopWalk();
                }
            }
        }


        /// <summary>
        /// Plays the guide voice and asks for the drag-guide hint with two position vectors.
        /// </summary>
        public void StartPlayerGuid()
        {
            Audio.Voice.Play("unittestingfindrabbitbase.seg/audio/voice/vcs02008.ogg");
            AppCore.Facade.SendNotification("appcmd_show_drag_guide", new Vector3(0, 0, 0), new Vector3(100, -120, 0));
        }

        /// <summary>
        /// The hide notification is sent on every call. Only the first call invokes the footmark
        /// callback.
        /// </summary>
        public void StopPlayerGuid()
        {
            AppCore.Facade.SendNotification("appcmd_hide_drag_guide");
            if (_isFirstGuide)
            {
                _isFirstGuide = false;
                _showFootmarkCallBack?.Invoke();
            }
        }

        /// <summary>
        /// Halts the agent by aiming it at its own position, then disables it and locks input. It
        /// then reparents the character to a fixed local pose under `parent`. Timeline: sound at
        /// 1.66 s. At 2.5 s the cakes scale in and jump back to their own positions over 1 s.
        /// DiDa's Take fires at 2.67 s and the main Take at 2.97 s. At 3.5 s the moving cakes are
        /// hidden, the held cakes shown, eat effects and triggers started and the voice resumed.
        /// The callback runs `voice.Length + 0.5` s later.
        /// </summary>
        public void SetHappyState(Transform parent, System.Action action)
        {
            if (_agent != null && _agent.isActiveAndEnabled)
            {
                _agent.SetDestination(transform.position);
            }
            _agent.enabled = false;
            _isCanMove = false;
            TVButtonListenSwitch(false);

            parent.gameObject.SetActive(true);
            transform.SetParent(parent);
            transform.localPosition = new Vector3(0.55f, 1.5f, -0.75f);
            transform.localEulerAngles = new Vector3(-75, -180, 0);
            transform.localScale = Vector3.one;

            Transform didaTF = Tai_yi_NOani_0.transform;
            didaTF.localScale = Vector3.one;
            Vector3 pos = didaTF.localPosition;
            pos.x = 1.05f;
            didaTF.localPosition = pos;

            DuoBaoShadow.SetActive(false);

            Audio.Sound.Play("unittestingfindrabbitbase.seg/audio/sound/sfxcgcs094.ogg");
            _animator.SetTrigger("Happy");
            _headAnimator.SetTrigger("Happy");
            _toolAnimator.SetTrigger("Happy");
            _didaAnimator.SetTrigger("Happy");
            var voice = Audio.Voice.Play("unittestingfindrabbitbase.seg/audio/voice/vcs02010.ogg");
            // The voice is paused at once so it is heard from the eating moment. Its length is
            // still read when the sequence is built.
            voice.Pause();

            //做动画
            Transform diDaCakeTf = DiDaCake.transform;
            Transform duoBaoCakeTf = DuoBaoCake.transform;
            // Each moving cake's local position is saved, then all are placed at one shared start
            // point for the jump back.
            int cakeCount = MoveCakeParent.childCount;
            Transform[] cakes = new Transform[cakeCount];
            Vector3[] cakesOriPos = new Vector3[cakeCount];
            Vector3 cakePos = new Vector3(0.6f, 0f, 0.25f);
            for (int i = 0; i < cakeCount; i++)
            {
                Transform cake = MoveCakeParent.GetChild(i);
                cakesOriPos[i] = cake.localPosition;
                cake.localPosition = cakePos;
                cakes[i] = cake;
            }

            DOTween.Sequence().AppendInterval(1.4f + 0.26f).AppendCallback(() =>
            {
                Audio.Sound.Play("unittestingfindrabbitbase.seg/audio/sound/sfxcgcs093.ogg");
            }).AppendInterval(0.84f).AppendCallback(() =>
            {
                duoBaoCakeTf.DOScale(1f, 0.3f).SetEase(Ease.Linear).SetLink(DuoBaoCake);
                diDaCakeTf.DOScale(1f, 0.5f).SetEase(Ease.Linear).SetLink(DiDaCake);
                for (int i = 0; i < cakeCount; i++)
                {
                    Transform cake = cakes[i];
                    GameObject cakeObj = cake.gameObject;
                    cakeObj.SetActive(true);
                    // One jump with height 0.5 over 1 s, back to the saved position.
                    cake.DOLocalJump(cakesOriPos[i], 0.5f, 1, 1f).SetEase(Ease.Linear).SetLink(cakeObj);
                    cake.DOScale(1f, 0.3f).SetEase(Ease.Linear).SetLink(DuoBaoCake);
                }
            }).AppendInterval(0.17f).AppendCallback(() =>
            {
                _didaAnimator.SetTrigger("Take");
            }).AppendInterval(0.3f).AppendCallback(() =>
            {
                _animator.SetTrigger("Take");
                _headAnimator.SetTrigger("Take");
            }).AppendInterval(0.53f).AppendCallback(() =>
            {
                for (int i = 0; i < cakeCount; i++)
                {
                    cakes[i].gameObject.SetActive(false);
                }

                DuoBaoCake.SetActive(true);
                DiDaCake.SetActive(true);

                // Hides and re-shows the eat effect every 3.033 s, repeating until `DiDaEatEffect`
                // is destroyed. The main character's loop below uses 3.4 s.
                DOTween.Sequence().AppendCallback(() =>
                {
                    App.Main.EffectManager.HideHolders(DiDaEatEffect.name, DiDaEatEffect);
                    App.Main.EffectManager.ShowHolders(DiDaEatEffect.name, DiDaEatEffect);
                }).AppendInterval(3.033f).SetLoops(-1).SetLink(DiDaEatEffect);

                DOTween.Sequence().AppendCallback(() =>
                {
                    App.Main.EffectManager.HideHolders(DuoBaoEatEffect.name, DuoBaoEatEffect);
                    App.Main.EffectManager.ShowHolders(DuoBaoEatEffect.name, DuoBaoEatEffect);
                }).AppendInterval(3.4f).SetLoops(-1).SetLink(DuoBaoEatEffect);

                Audio.Sound.Play("unittestingfindrabbitbase.seg/audio/sound/sfxcgcs096.ogg");
                _animator.SetTrigger("Eat");
                _headAnimator.SetTrigger("Eat");
                _didaAnimator.SetTrigger("Eat");
                _duoBaoCakeAnimator.SetTrigger("Eat");
                _diDaCakeAnimator.SetTrigger("Eat");
                voice.UnPause();
            }).AppendInterval(voice.Length + 0.5f).AppendCallback(() =>
            {
                action?.Invoke();
            }).SetLink(_animator.gameObject).SetLink(_toolAnimator.gameObject);
        }

        /// <summary>
        /// Freezes and locks like `SetHappyState`, but hides the sack and shadow. It sets DiDa's x
        /// to 1.5 and places the main model and sack at x = 0.5, then plays the UnHappy triggers
        /// and calls back after the voice length plus 0.5 s.
        /// </summary>
        public void SetUnHappyState(Transform parent, System.Action action)
        {
            if (_agent != null && _agent.isActiveAndEnabled)
            {
                _agent.SetDestination(transform.position);
            }
            _agent.enabled = false;
            _isCanMove = false;
            TVButtonListenSwitch(false);

            parent.gameObject.SetActive(true);
            DuoBaoShadow.SetActive(false);
            Ma_dai_NOani_0.SetActive(false);
            transform.SetParent(parent);
            transform.localPosition = new Vector3(0.55f, 1.5f, -0.75f);
            transform.localEulerAngles = new Vector3(-75, -180, 0);
            transform.localScale = Vector3.one;

            Transform didaTF = Tai_yi_NOani_0.transform;
            didaTF.localScale = Vector3.one;
            Vector3 pos = didaTF.localPosition;
            pos.x = 1.5f;
            didaTF.localPosition = pos;

            pos = Vector3.zero;
            pos.x = 0.5f;
            Duo_bao_NOani_0.transform.localPosition = pos;
            Ma_dai_NOani_0.transform.localPosition = pos;

            _animator.SetTrigger("UnHappy");
            _headAnimator.SetTrigger("UnHappy");
            _didaAnimator.SetTrigger("UnHappy");
            Audio.Sound.Play("unittestingfindrabbitbase.seg/audio/sound/sfxcgcs097.ogg");
            var voice = Audio.Voice.Play("unittestingfindrabbitbase.seg/audio/voice/vcs02009.ogg");

            DOTween.Sequence().AppendInterval(voice.Length + 0.5f).AppendCallback(() =>
            {
                action?.Invoke();
            }).SetLink(gameObject);
        }

        /// <summary>
        /// Sets Walk on all four animators and starts the footstep sound.
        /// </summary>
        private void PlayWalk()
        {
            _animator.SetBool("Walk", true);
            _headAnimator.SetBool("Walk", true);
            _toolAnimator.SetBool("Walk", true);
            _didaAnimator.SetBool("Walk", true);
            PlayWalkEffectSound();
        }

        /// <summary>
        /// Animators and the agent are touched only while the character is active in the hierarchy.
        /// The footstep sound is stopped in every case.
        /// </summary>
        private void StopWalk()
        {
            if (gameObject.activeInHierarchy)
            {
                _animator.SetBool("Walk", false);
                _headAnimator.SetBool("Walk", false);
                _toolAnimator.SetBool("Walk", false);
                _didaAnimator.SetBool("Walk", false);
                if (_agent != null && _agent.isActiveAndEnabled)
                {
                    //停止移动
                    _agent.SetDestination(transform.position);
                }
            }
            StopWalkEffectSound();
        }

        /// <summary>
        /// Only the main, head and tool animators get JumpRun; DiDa's animator is left unchanged.
        /// </summary>
        public void PlayJumpRun()
        {

            _animator.SetBool("JumpRun", true);
            _headAnimator.SetBool("JumpRun", true);
            _toolAnimator.SetBool("JumpRun", true);
        }

        public void StopJumpRun()
        {
            _animator.SetBool("JumpRun", false);
            _headAnimator.SetBool("JumpRun", false);
            _toolAnimator.SetBool("JumpRun", false);

        }

        /// <summary>
        /// The body animator's Walk bool stands for the walk state of all four animators.
        /// </summary>
        private void CheckWalk()
        {
            if (!_animator.GetBool("Walk"))
            {
                PlayWalk();
            }
        }

        /// <summary>
        /// Resumes the existing footstep sound entry when there is one; otherwise starts a new play
        /// with the second argument set to true.
        /// </summary>
        private void PlayWalkEffectSound()
        {
            var walkAudio = Audio.Sound.GetInfo("unittestingfindrabbitbase.seg/audio/sound/sfxcgcs057.ogg");
            if (walkAudio != null)
            {
                walkAudio.Play();
            }
            else
            {
                Audio.Sound.Play("unittestingfindrabbitbase.seg/audio/sound/sfxcgcs057.ogg", true);
            }
        }

        /// <summary>
        /// Stops the footstep sound only if an entry for it exists.
        /// </summary>
        private void StopWalkEffectSound()
        {
            var walkAudio = Audio.Sound.GetInfo("unittestingfindrabbitbase.seg/audio/sound/sfxcgcs057.ogg");
            if (walkAudio != null)
            {
                walkAudio.Stop(false, true);
            }
        }
    }
}
