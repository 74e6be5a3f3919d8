/*
 * Controls the player character. A drag on the ground or on the character, or a held TV direction
 * button, sends a NavMeshAgent toward the chosen point while the head and body animators play
 * Move. Initialize finds the models, caches their materials for fading and sets up TV input; Init
 * must then be called with the camera and ground to attach drag and collision handlers. Hitting a
 * bear knocks the player back through DoHit, and hitting an object named after a PropType sends a
 * question notification. _isCanDrag, _isQuestionState and _isDownState gate all input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using UnityEngine.AI;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    /// <summary>
    /// 陪跑小游戏 玩家物体
    /// </summary>
    public class AB_PlayerWidget : BaseWidget
    {
        private Animator _headAnimator;
        private Animator _bodyAnimator;
        private NavMeshAgent _agent;
        private Camera _mainCamera;
        private GameObject _ground;
        private Ray _ray;
        /// <summary>
        /// Fixed buffer for RaycastNonAlloc; hits beyond five are dropped.
        /// </summary>
        private RaycastHit[] _hitInfo = new RaycastHit[5];
        /// <summary>
        /// Owner passed to the scene coroutine system when CheckStop is started, and disposed in
        /// OnDispose.
        /// </summary>
        private ISObject _refSObject;
        /// <summary>
        /// Set only by DragSwitch and false until DragSwitch(true) is called, so drag and TV input
        /// do nothing before that.
        /// </summary>
        private bool _isCanDrag;
        /// <summary>
        /// True while a question is shown; it blocks drag and TV movement.
        /// </summary>
        private bool _isQuestionState;
        /// <summary>
        /// True from the start of DoHit until the stand-up step, and collisions are ignored
        /// meanwhile.
        /// </summary>
        private bool _isDownState;
        private Transform _handTf;
        private Transform _shadow;
        /// <summary>
        /// Handle of the running CheckStop coroutine, removed again in StopMove.
        /// </summary>
        private ILRSCoroutine.CoroutineID _moveCor;
        /// <summary>
        /// Materials of every head and body skinned mesh, faded together by BodyFade.
        /// </summary>
        private Material[] _modelMats;
        private PlayerInputProxy _playerInputProxy;
        private PlayerInputWidget _playerInputWidget;

        protected AB_PlayerWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _refSObject = new SObjectInternal();
            _shadow = FindObject("多宝/投影", transform).transform;
            _headAnimator = FindObject("多宝/汉字@新多宝_NOani_0", transform).GetComponent<Animator>();
            _bodyAnimator = FindObject("多宝/汉字@新多宝_日常服_NOani_0", transform).GetComponent<Animator>();
            _handTf = FindObject(
                "多宝/汉字@新多宝_日常服_NOani_0/pelvis/Spine1/Spine2/ribcage/R_CBlian/RCollarbone/RUpperarm/RForearm/RPalm/HandPoint",
                transform).transform;
            _agent = transform.GetComponent<NavMeshAgent>();
            // The agent stays off until WalkIn finishes, so only the scripted path moves the
            // transform during the entrance.
            _agent.enabled = false;
            var headMeshes = _headAnimator.GetComponentsInChildren<SkinnedMeshRenderer>();
            var bodyMeshes = _bodyAnimator.GetComponentsInChildren<SkinnedMeshRenderer>();
            List<Material> materials = new List<Material>();
            // 收集动画器中的材质球
            for (int i = 0; i < headMeshes.Length; i++)
            {
                materials.AddRange(headMeshes[i].materials);
            }

            // 收集服装中的材质球
            for (int i = 0; i < bodyMeshes.Length; i++)
            {
                materials.AddRange(bodyMeshes[i].materials);
            }

            _modelMats = materials.ToArray();
            AddTVInput();
        }

        protected override void OnDispose()
        {
            ((IDisposable)_refSObject)?.Dispose();
            TVButtonListenSwitch(false);
            gameObject.UnHandleOnCollisionEnterEvent(OnCollisionEnter);
            base.OnDispose();
        }

        public void Init(Camera camera, GameObject ground)
        {
            _ground = ground;
            _mainCamera = camera;
            // The same three handlers are attached to both the ground and the character, so a drag
            // that starts on either one moves the player.
            _ground.OnDrag3D(_mainCamera, OnDragStart, OnDrag, OnDragEnd).SetUpdatePositionState(false);
            gameObject.OnDrag3D(_mainCamera, OnDragStart, OnDrag, OnDragEnd).SetUpdatePositionState(false);
            TVButtonListenSwitch(true);
            gameObject.HandleOnCollisionEnterEvent(OnCollisionEnter);
        }
        
        public void WalkIn(Transform parent)
        {
            // Uses the world positions of the parent's children, in child order, as waypoints; the
            // walk takes 1 second whatever the path length.
            var count = parent.childCount;
            var points = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                points[i] = parent.GetChild(i).position;
            }

            MoveAniSwitch(true);
            transform.DOPath(points, 1f, pathMode: PathMode.Full3D).SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    MoveAniSwitch(false);
                    _bodyAnimator.SetTrigger("Shock");
                    _headAnimator.SetTrigger("Shock");
                    _shadow.DOLocalMove(new Vector3(-0.18f, 0, 0f), 0.15f).SetLink(_shadow.gameObject);
                    transform.DOLocalRotate(Vector3.zero, 0.5f).SetLink(gameObject);
                    _agent.enabled = true;
                }).SetLink(gameObject);
        }

        public void DoIdle()
        {
            _bodyAnimator.SetTrigger("Idle");
            _headAnimator.SetTrigger("Idle");
            _shadow.DOLocalMove(new Vector3(0, 0, -0.1f), 0.15f).SetLink(_shadow.gameObject);
        }
        
        private void OnCollisionEnter(object obj)
        {
            // A knocked-down player ignores all collisions until DoHit's stand-up step clears the
            // flag.
            if (_isDownState)
            {
                return;
            }
            var collision = ((Collision)obj);
            var collisionObj = collision.gameObject;
            var contacts = collision.contacts;
            if (contacts == null || contacts.Length == 0)
            {
                return;
            }
            if (collisionObj.name.Contains("小笨熊"))
            {
                var contactPoint = contacts[0];
                // Knock-back direction is the contact normal rotated about Y: 45 degrees when the
                // contact z is 4 or more, 315 when it is 0.5 or less, otherwise either one at
                // random. For example, a normal of (1,0,0) rotated 45 gives about (0.71,0,-0.71),
                // so the target is the contact point plus (1.41,0,-1.41), then snapped to the
                // NavMesh.
                float angle = 45;
                if (contactPoint.point.z >= 4)
                {
                    angle = 45;
                }
                else if (contactPoint.point.z <= 0.5)
                {
                    angle = 315;
                }
                else
                {
                    // Range(0, 2) on ints yields 0 or 1, giving each angle half the time.
                    angle = UnityEngine.Random.Range(0, 2) == 0 ? 315 : 45;
                }
                var nextPos = Quaternion.Euler(0, angle, 0) * contactPoint.normal;
                var target = contactPoint.point + nextPos * 2;
                DoHit(GetNavPosition(target));
            }
            else
            {
                // Any other collider whose name parses as a PropType sends the question
                // notification with that type; names that fail to parse are ignored.
                if (Enum.TryParse(collisionObj.name, out PropType type))
                {
                    AppCore.Facade.SendNotification("oldWordreviewcmds_show_quest", type);
                }
            }
        }
        
        public void OnDragStart(DragEvent3D dragEvent)
        {
            if (!_isCanDrag || _isQuestionState)
            {
                return;
            }
            // Drag start hides the guide and heads for the ground point under the pointer.
            AppCore.Facade.SendNotification("oldWordreviewcmds_guide_switch", false);
            MoveSwitch(true);
        }
        
        public void OnDrag(DragEvent3D dragEvent)
        {
            if (!_isCanDrag || _isQuestionState)
            {
                return;
            }
            // Each drag update retargets the agent at the current pointer point.
            MoveSwitch(true);
        }
        
        public void OnDragEnd(DragEvent3D dragEvent)
        {
            // When input is blocked, drag end still stops any movement in progress.
            if (!_isCanDrag || _isQuestionState)
            {
                MoveSwitch(false);
                return;
            }
            AppCore.Facade.SendNotification("oldWordreviewcmds_guide_switch", true);
            // On a normal release the agent keeps walking to its last destination, and CheckStop
            // stops the walk animation once it arrives.
            _moveCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, CheckStop());
        }

        private IEnumerator CheckStop()
        {
            // Polls every 0.02s until the path is complete and the agent is within 0.5 units of
            // the destination.
            while (_agent.pathStatus != NavMeshPathStatus.PathComplete || _agent.remainingDistance > 0.5f)
            {
                yield return Coro.Wait(0.02f);
            }
            MoveSwitch(false);
        }

        private Vector3 GetTargetPos()
        {
            // Casts a ray from the pointer through the camera. The first buffered hit whose
            // collider name contains 地面 is snapped to the NavMesh within 20 units; with no such
            // hit or no NavMesh nearby, the player's own position is returned, so the agent stays
            // put.
            _ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
            Physics.RaycastNonAlloc(_ray, _hitInfo);
            if (_hitInfo != null && _hitInfo.Length > 0)
            {
                for (int i = 0; i < _hitInfo.Length; i++)
                {
                    var rayCastInfo = _hitInfo[i];
                    if (rayCastInfo.collider != null && rayCastInfo.collider.name.Contains("地面"))
                    {
                        if (!NavMesh.SamplePosition(rayCastInfo.point, out var navHit, 20, NavMesh.AllAreas))
                        {
                            return transform.position;
                        }
                        return navHit.position;
                    }
                }
            }
            return transform.position;
        }
        
        private Vector3 GetNavPosition(Vector3 targetPos)
        {
            // Snaps the point to the nearest NavMesh position within 20 units, falling back to the
            // player's current position.
            if (!NavMesh.SamplePosition(targetPos, out var navHit, 20, NavMesh.AllAreas))
            {
                return transform.position;
            }
            return navHit.position;
        }

        private void MoveSwitch(bool enable)
        {
            MoveAniSwitch(enable);
            // Enabling retargets the agent only while it is active; disabling always cancels
            // CheckStop and parks the agent at its own position.
            if (enable)
            {
                if (_agent != null && _agent.isActiveAndEnabled)
                {
                    _agent.SetDestination(GetTargetPos());
                }
            }
            else
            {
                StopMove();
            }
        }

        private void StopMove()
        {
            ILRSTunnel.CurrentScene?.Coroutine?.Remove(_moveCor);
            if (_agent != null && _agent.isActiveAndEnabled)
            {
                _agent.SetDestination(transform.position);
            }
        }

        private void MoveAniSwitch(bool isMove)
        {
            if (_bodyAnimator != null)
            {
                _bodyAnimator.SetBool("Move", isMove);
            }

            if (_headAnimator != null)
            {
                _headAnimator.SetBool("Move", isMove);
            }
        }

        public void DoHit(Vector3 targetPos)
        {
            // Locks input and disables the agent so DOJump can move the transform: one jump, 0.5
            // high, over 0.6s, with one of two hit sounds chosen at random.
            _isDownState = true;
            DragSwitch(false);
            _bodyAnimator.SetTrigger("Hit");
            _headAnimator.SetTrigger("Hit");
            _agent.enabled = false;
            transform.DOJump(targetPos, 0.5f, 1, 0.6f).SetLink(gameObject);

            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                Audio.Sound.Play("oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01078.ogg");
            }
            else
            {
                Audio.Sound.Play("oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01079.ogg");
            }
            
            // Timeline after the hit: at 0.6s the blink starts, at 1.0s the agent is re-enabled
            // and StandUp plays, and at 1.5s dragging is turned back on.
            DOTween.Sequence()
                .AppendInterval(0.6f)
                .AppendCallback(DoFadeEffect)
                .AppendInterval(0.4f)
                .AppendCallback(() =>
                {
                    _isDownState = false;
                    _agent.enabled = true;
                    _bodyAnimator.SetTrigger("StandUp");
                    _headAnimator.SetTrigger("StandUp");
                }).AppendInterval(0.5f)
                .AppendCallback(() =>
                {
                    DragSwitch(true);
                }).SetLink(gameObject);
        }

        private void DoFadeEffect()
        {
            // Blinks the model. Each loop snaps alpha to 0, waits 0.1s, fades to 0.4 over 0.15s
            // and waits 0.15s; five loops take about 1.25s, after which alpha returns to 1 over
            // 0.1s.
            DOTween.Sequence()
                .AppendCallback(() =>
                {
                    BodyFade(0, 0);
                }).AppendInterval(0.1f).AppendCallback(() =>
                {
                    BodyFade(0.4f, 0.15f);
                }).AppendInterval(0.15f).SetLoops(5).OnComplete(() =>
                {
                    BodyFade(1f, 0.1f);
                }).SetLink(gameObject);
        }

        private void BodyFade(float value, float duration)
        {
            for (int i = 0; i < _modelMats.Length; i++)
            {
                _modelMats[i].DOFade(value, duration).SetLink(gameObject);
            }
        }

        /// <summary>
        /// Shows the props and re-pins them to the hand point every 0.02s. At 0.55s the throw
        /// sounds play and the pinning stops; that delay is also returned. The loop is linked to
        /// propObjs[0] and propObjs[1], so at least two props are expected.
        /// </summary>
        public float DoAttack(GameObject[] propObjs, Transform bearTf)
        {
            _headAnimator.SetTrigger("Attack");
            _bodyAnimator.SetTrigger("Attack");
            for (var i = 0; i < propObjs.Length; i++)
            {
                propObjs[i].SetActive(true);
            }

            transform.LookAt(bearTf);
            var followTween = DOTween.Sequence().AppendCallback(() =>
            {
                for (int i = 0; i < propObjs.Length; i++)
                {
                    propObjs[i].transform.position = _handTf.position;
                }
            }).AppendInterval(0.02f).SetLoops(-1).SetLink(propObjs[0]).SetLink(propObjs[1]);

            var delay = 0.55f;
            DOTween.Sequence().AppendInterval(delay).AppendCallback(() =>
            {
                Audio.Sound.Play("oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01080.ogg");
                Audio.Sound.Play("oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01081.ogg");
                followTween?.Kill();
            }).SetLink(gameObject);
            return delay;
        }

        public void SetQuestionState(bool enable)
        {
            // Entering or leaving a question always stops movement; TV buttons listen only while
            // no question is shown.
            _isQuestionState = enable;
            MoveSwitch(false);
            TVButtonListenSwitch(!enable);
        }

        public void DragSwitch(bool enable)
        {
            _isCanDrag = enable;
        }

        public void DoHappy()
        {
            transform.DOLocalRotate(new Vector3(0, 180, 0), 0.15f).SetLink(gameObject);
            _headAnimator.SetTrigger("Happy");
            _bodyAnimator.SetTrigger("Happy");
        }

        private async void AddTVInput()
        {
            // Only on TV: opens the player input window and then wires the move button. The
            // IsDisposed check skips the wiring if the widget was disposed during the await.
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
            await AppCore.UI.ShowAsync(UIs.WndPlayerInput, true);
            if (IsDisposed)
            {
                return;
            }
            _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
            _playerInputWidget = _playerInputProxy.PlayerInputWidget;
            _playerInputWidget.SetMoveButtonCallBack(OnPressTVButton, OnReleaseTVButton);
        }

        private void OnPressTVButton()
        {
            if (!_isCanDrag || _isQuestionState)
            {
                return;
            }
            OnTVDown();
            // The direction is read once when the button is pressed, and every hold callback
            // reuses it.
            var direction = _playerInputProxy.GetMoveDirection3D(0.5f);
            _playerInputWidget.SetHoldMoveButtonCallBack(() =>
            {
                OnTVMove(direction);
            });
        }

        private void OnReleaseTVButton()
        {
            // Release goes through the drag-end path, so the agent finishes its last step and
            // CheckStop stops the animation.
            OnDragEnd(null);
        }
        
        public void OnTVDown()
        {
            if (!_isCanDrag || _isQuestionState)
            {
                return;
            }
            AppCore.Facade.SendNotification("oldWordreviewcmds_guide_switch", false);
            MoveAniSwitch(true);
        }

        private void OnTVMove(Vector3 targetPos)
        {            
            // The direction is an offset from the current position. The target must lie within 0.5
            // of the NavMesh; otherwise StopMove runs, which happens for example at an edge.
            targetPos += transform.position;
            var isValid = NavMesh.SamplePosition(targetPos, out var navHit, 0.5f, NavMesh.AllAreas);
            MoveAniSwitch(true);
            if (isValid)
            {
                if (_agent != null && _agent.isActiveAndEnabled)
                {
                    _agent.SetDestination(navHit.position);
                }
            }
            else
            {
                StopMove();
            }
        }
        
        private void TVButtonListenSwitch(bool enable)
        {
            // Does nothing off TV; turning listening off also stops the walk animation and
            // movement.
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
                if (!enable)
                {
                    MoveAniSwitch(false);
                    StopMove();
                }
            }
        }
    }
}
