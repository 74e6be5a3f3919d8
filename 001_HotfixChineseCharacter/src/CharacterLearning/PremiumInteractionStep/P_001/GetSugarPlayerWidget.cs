/*
 * Moves a player character across a ground quad in a sugar-collecting interaction and keeps its
 * body, head and pocket animations in step. A press stops any tween, dragging raycasts the pointer
 * onto the quad and steps a NavMeshAgent toward the hit point, and a release idles the character
 * so OnUpdate can turn it back to face the camera. While the player's collider stays in a trigger
 * whose name contains the given text, the owner callback receives the pocket widget and that
 * object. InitPlayer and StartInitDrag must run before dragging works. SetGetCard, ChangeToBigSize
 * and SetFinish switch between the card, enlarged and end states.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;
using UnityEngine.AI;
using UnityEngine.InputSystem;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class GetSugarPlayerWidget : MonoUpdateGesture
    {
        /// <summary>
        /// Callbacks from SetTipAction: the cancel is invoked on press and on starting to walk, the
        /// other on release and when growing finishes.
        /// </summary>
        private Action _cancelNoOperateTip;
        private Action _noOperateTip;
        private Action<GetSugarPocketWidget, Transform> _onTriggerAction;
        private bool _isGamePlaying;
        private bool _isGettingBig;
        private bool _isGettingCard;
        private bool _isClickPlayer;
        private bool _isWalk;
        private bool _isChangeBig;
        private bool _isMoveToEnd;
        /// <summary>
        /// Starts true so nothing turns the character until a release leaves it rotated away from
        /// zero yaw.
        /// </summary>
        private bool _isLookAtUs = true;
        private Camera _camera;
        private string _quadName;
        /// <summary>
        /// Reused buffer for RaycastNonAlloc; hits beyond ten per ray are dropped.
        /// </summary>
        private RaycastHit[] _hitAll = new RaycastHit[10];
        private NavMeshAgent _agent;
        /// <summary>
        /// Handle of the self-restarting walk routine, replaced or removed on every SetBoolAnim.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _walkCor;
        public bool IsGettingBig
        {
            get => _isGettingBig;
            set => _isGettingBig = value;
        }

        protected GetSugarPlayerWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Collider is assigned in InitFinder, so that must have run before this. The character
        /// starts at zero scale with its collider off until StartInitDrag.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _agent = transform.GetComponent<NavMeshAgent>();
            Collider.enabled = false;
            transform.localScale = Vector3.zero;
            gameObject.HandleOnTriggerStayEvent(OnTriggerStayEvent);
        }

        /// <summary>
        /// Must precede any drag: OnDrag uses the camera and matches raycast hits against the
        /// quad's name.
        /// </summary>
        public void InitPlayer(GameObject quad, Action<GetSugarPocketWidget, Transform> onTriggerAction)
        {
            Pocket_Widget.Init(true);
            _quadName = quad.name;
            _camera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            _onTriggerAction = onTriggerAction;
        }

        public void SetTipAction(Action cancelNoOperateTip, Action noOperateTip)
        {
            _cancelNoOperateTip = cancelNoOperateTip;
            _noOperateTip = noOperateTip;
        }

        public void StartInitDrag()
        {
            _isGamePlaying = true;
            _isGettingCard = false;
            Collider.enabled = true;
        }
        public CapsuleCollider Collider { get; private set; }
        public GameObject Model { get; private set; }
        public Animator Model_Animator { get; private set; }
        public GameObject Head { get; private set; }
        public Animator Head_Animator { get; private set; }
        public GameObject Pocket { get; private set; }
        public GetSugarPocketWidget Pocket_Widget { get; private set; }
        public GameObject ShowCardPos { get; private set; }
        public GameObject EndCardPos { get; private set; }
        /// <summary>
        /// Gesture input is allowed only while the game is running and no card sequence is in
        /// progress.
        /// </summary>
        protected override bool IsCanGestureUpdate() => _isGamePlaying && !_isGettingCard;


        /// <summary>
        /// Killing tweens here stops a running TurnToScreen rotation, and restoring _isLookAtUs
        /// stops OnUpdate from starting another.
        /// </summary>
        protected override void OnDown()
        {
            _isClickPlayer = true;
            SetBoolAnim("Idle");
            transform.DOKill(false);
            _isLookAtUs = true;
            _cancelNoOperateTip?.Invoke();
        }

        protected override void OnDrag()
        {
            if (!_isClickPlayer)
                return;

            // Uses the first hit whose collider is named like the quad; the target keeps the
            // character's own height so it moves only on the ground plane.
            Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
            int num = Physics.RaycastNonAlloc(ray, _hitAll, 500f);
            for (int i = 0; i < num; i++)
            {
                RaycastHit raycastHit = _hitAll[i];
                if (raycastHit.collider.transform.name.Equals(_quadName))
                {
                    Vector3 point = _hitAll[i].point;
                    Vector3 target = new Vector3(raycastHit.point.x, transform.position.y, raycastHit.point.z);
                    // A dead zone of 0.5 units keeps the character from jittering when the pointer
                    // sits near it.
                    if (Mathf.Abs(Vector3.Distance(transform.position, target)) > 0.5f)
                    {
                        // Only switching into Walk restarts the animation and walk routine;
                        // continuous dragging keeps the current state.
                        if (!_isWalk)
                        {
                            SetBoolAnim("Walk");
                            _cancelNoOperateTip?.Invoke();
                        }
                        PlayerRotation(target);
                        Vector3 forward = target - transform.position;
                        forward = forward.normalized;
                        if (_agent.isStopped)
                            _agent.isStopped = false;
                        // Steps the agent by speed times frame time along the unit direction, e.g.
                        // speed 2 at 60 fps moves about 0.033 units per drag frame.
                        _agent.Move(forward * _agent.speed * Time.deltaTime);
                    }
                    return;
                }
            }

        }

        /// <summary>
        /// Ignores releases that did not start with a press on this widget.
        /// </summary>
        protected override void OnUp()
        {
            if (!_isClickPlayer)
                return;

            _isClickPlayer = false;
            if (_agent.enabled)
                _agent.isStopped = true;
            XPI.Log.Error($"====OnUp=={_isClickPlayer}====={_isGettingCard}==={_isLookAtUs}=={_isGamePlaying}");

            if (!_isGettingCard && _isGamePlaying)
            {
                SetBoolAnim("Idle");
                // Any yaw other than zero clears _isLookAtUs so the next OnUpdate turns the
                // character back toward the screen.
                if(transform.localEulerAngles.y != 0)
                    _isLookAtUs = false;
            }
            _noOperateTip?.Invoke();
        }

        protected override void OnUpdate()
        {
            // Resetting the flag first makes this fire once per release rather than every frame.
            if (!_isLookAtUs && !_isGettingCard)
            {
                _isLookAtUs = true;
                TurnToScreen();
            }
        }

        /// <summary>
        /// Rotates back to zero local yaw with a duration of 0.005 s per degree of the shorter
        /// turn: yaw 270 becomes 90 degrees and 0.45 s, yaw 30 takes 0.15 s.
        /// </summary>
        private void TurnToScreen()
        {
            transform.DOKill(false);
            float time = transform.localEulerAngles.y;
            if (time > 180)
                time = 360 - time;

            XPI.Log.Info($"旋转面向屏幕。time:{time}");
            SetBoolAnim("Walk");
            transform.DOLocalRotate(Vector3.zero, time * 0.005f)
                .SetLink(transform.gameObject)
                .OnComplete(() =>
                {
                    // During SetFinish the end walk owns the animation, so Idle is not set.
                    if (_isMoveToEnd)
                        return;

                    SetBoolAnim("Idle");
                });
        }
        

        private void OnTriggerStayEvent(object obj)
        {
            var oj = (Collider)obj;
            if (oj.transform.name.Contains("糖块"))
            {
                // The effect is hidden and then shown again on every stay event before the owner
                // callback runs.
                App.Main.EffectManager.HideHolders(Pocket_Widget.GetSugarEffect.name, Pocket_Widget.GetSugarEffect);
                App.Main.EffectManager.ShowHolders(Pocket_Widget.GetSugarEffect.name, Pocket_Widget.GetSugarEffect);
                _onTriggerAction?.Invoke(Pocket_Widget, oj.transform);
            }
        }
        /// <summary>
        /// Turns toward the target by the unsigned angle, signed by which side of transform.right
        /// the target lies on, blended by Time.deltaTime * 10 per frame, e.g. 0.16 of the way at 60
        /// fps.
        /// </summary>
        private void PlayerRotation(Vector3 target)
        {
            Vector3 transformer = target - transform.position;
            float num = Vector3.Angle(transformer, transform.forward);
            transformer = transformer.normalized;
            if (Vector3.Dot(transformer, transform.right) > 0)
            {
                Quaternion rot = Quaternion.Euler(0, num, 0) * transform.rotation;
                transform.rotation = Quaternion.Lerp(transform.rotation, rot, Time.deltaTime * 10);
            }
            else
            {
                Quaternion rot = Quaternion.Euler(0, -num, 0) * transform.rotation;
                transform.rotation = Quaternion.Lerp(transform.rotation, rot, Time.deltaTime * 10);
            }
        }
        /// <summary>
        /// Clears every state on both animators, plain and suffixed, so only the state set
        /// afterwards is active.
        /// </summary>
        public void ResetAnim()
        {
            Model_Animator.SetBool("GetCard", false);
            Model_Animator.SetBool("Walk", false);
            Model_Animator.SetBool("Idle", false);
            Model_Animator.SetBool("Walk1", false);
            Model_Animator.SetBool("Idle1", false);

            Head_Animator.SetBool("GetCard", false);
            Head_Animator.SetBool("Walk", false);
            Head_Animator.SetBool("Idle", false);
            Head_Animator.SetBool("Walk1", false);
            Head_Animator.SetBool("Idle1", false);

            Pocket_Widget.ResetAnim();
        }
        /// <summary>
        /// Replaces the walk routine, clears all states, then sets one; after ChangeToBigSize the
        /// name gets a "1" suffix, so "Walk" becomes "Walk1" on body, head and pocket.
        /// </summary>
        public void SetBoolAnim(string animName)
        {
            _isWalk = false;

            if(_walkCor != null)
                ChineseCharacterUtility.RemoveCor(_walkCor);
            
            if (animName.Contains("Walk"))
            {
                _isWalk = true;
                _walkCor = ChineseCharacterUtility.StartCor(RefSObject, PlayWalkSound());
            }
            ResetAnim();
            var name = animName;
            if (_isChangeBig)
            {
                name = animName + "1";
            }
            Model_Animator.SetBool(name, true);
            Head_Animator.SetBool(name, true);
            Pocket_Widget.SetBoolAnim(name);
        }

        /// <summary>
        /// Re-registers itself after each one-second wait, so it keeps running until SetBoolAnim or
        /// OnDispose removes it.
        /// </summary>
        private System.Collections.IEnumerator PlayWalkSound()
        {
            float time = 1f;
            yield return Coro.Wait(time);
            ChineseCharacterUtility.RemoveCor(_walkCor);
            _walkCor = ChineseCharacterUtility.StartCor(RefSObject, PlayWalkSound());
        }
        /// <summary>
        /// Blocks gestures and the OnUpdate turn, and reshapes the collider while it is disabled;
        /// ChangeToBigSize re-enables it.
        /// </summary>
        public void SetGetCard()
        {
            _isGettingCard = true;
            Collider.enabled = false;
            Collider.radius = 0.42f;
            Collider.center = new Vector3(0, 0.35f, 0.22f);
            Collider.height = 0.9f;
            SetBoolAnim("Idle");
            TurnToScreen();
        }

        /// <summary>
        /// GetCard is set before _isChangeBig so it plays unsuffixed; after 1.8 s the Idle set here
        /// resolves to "Idle1".
        /// </summary>
        public async void ChangeToBigSize()
        {
            SetBoolAnim("GetCard");
            _isChangeBig = true;
            bool isCanceled = await UniTask.DelaySeconds(1.8f).SuppressCancellationThrow();

            // Skips the rest if the widget was disposed during the delay.
            if (IsDisposed)
                return;
            
            SetBoolAnim("Idle");
            Collider.enabled = true;
            _isGettingCard = false;
            SetBigEffect();
            _noOperateTip?.Invoke();
        }

        /// <summary>
        /// Applies a stored local position, rotation and scale, looked up by a key, to the effect's
        /// first child, and leaves it unchanged if there is no child or no entry.
        /// </summary>
        private void SetBigEffect()
        {
            if (Pocket_Widget.GetSugarEffect.transform.childCount <= 0)
                return;
            var effects = Pocket_Widget.GetSugarEffect.transform.GetChild(0).GetComponent<App.Main.EffectIdentity>();
            var info = effects.GetTransformInfo("大");
            if(info == null)
                return;
            var effectTransform = effects.transform;
            effectTransform.localPosition = info.localPosition;
            effectTransform.localEulerAngles = info.eulerAngles;
            effectTransform.localScale = info.localScale;
        }

        /// <summary>
        /// Ends play and walks to lastPos after a 0.5 s look-at, at one unit per second. A distance
        /// of 4 gives a 4 s move, so 4.5 is returned as the total time.
        /// </summary>
        public float SetFinish(Vector3 lastPos)
        {
            _isMoveToEnd = true;
            _isGamePlaying = false;
            transform.DOKill(false);
            SetBoolAnim("Walk");
            transform.DOLookAt(lastPos, 0.5f).SetLink(gameObject);

            float moveTime = Vector3.Magnitude(lastPos - transform.position);
            transform.DOMove(lastPos, moveTime).SetLink(gameObject).SetDelay(0.5f).OnComplete(()=>
                {
                   _isMoveToEnd = false;
                   TurnToScreen();
                }
            );
            
            return moveTime + 0.5f;
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            Collider = transform.GetComponent<CapsuleCollider>();
            Model = BaseView.FindObject("汉字@新多宝_日常服_NOani_0", transform);
            Model_Animator = Model.GetComponent<Animator>();
            Head = BaseView.FindObject("汉字@新多宝_日常服_NOani_0/汉字@新多宝_NOani_0", transform);
            Head_Animator = Head.GetComponent<Animator>();
            Pocket = BaseView.FindObject("汉字@新多宝_日常服_NOani_0/袋子", transform);
            Pocket_Widget = this.AddWidget<GetSugarPocketWidget>(Pocket.transform);
            ShowCardPos = BaseView.FindObject("字卡位置", transform);
            EndCardPos = BaseView.FindObject("字卡位置/CardEndPos", transform);
        }

        /// <summary>
        /// Unregisters the event handlers before base disposal; coroutines are removed only while
        /// the game object still exists.
        /// </summary>
        protected override void OnDispose()
        {
            gameObject.UnHandleOnTriggerStayEvent(OnTriggerStayEvent);
            gameObject.UnHandleUpdateEvent(OnUpdate);
            base.OnDispose();
            if (null == gameObject)
                return;
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }
    }
}
