/*
 * Drives an NPC that walks a NavMesh agent between destinations. It collects or backs away from
 * objects it touches, then walks to an end spot. Initialize hides it at zero scale and subscribes
 * the per-frame and trigger handlers. InitNpc stores the callbacks and parks it idle with the
 * agent off. SetStartMove turns the agent on after five frames and asks the owner for a
 * destination through the move callback. OnUpdate asks again on arrival or when the NPC stalls.
 * SetFinish stops trigger handling and tweens the NPC to a final position, returning how long that
 * takes.
 */
using App.Main.Effects;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using System;
using UnityEngine;
using UnityEngine.AI;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class GetMaterialsNPCWidget : BaseWidgetWithSObject
    {
        public CapsuleCollider NpcCollider { get; private set; }

        public GameObject CharacterObstacle { get; private set; }

        private Animator _anim;

        private NavMeshAgent _agent;

        /// <summary>
        /// Clears all three state flags so that SetBoolAnim leaves exactly one of Happy, Walk or
        /// Idle set.
        /// </summary>
        private void ResetAnim()
        {
            this._anim.SetBool("Happy", false);
            this._anim.SetBool("Walk", false);
            this._anim.SetBool("Idle", false);
        }

        private void SetBoolAnim(string animName)
        {
            this.ResetAnim();
            this._anim.SetBool(animName, true);
        }

        /// <summary>
        /// Receives each touched item's transform. It is invoked without a null check, so InitNpc
        /// must supply it before the agent is enabled.
        /// </summary>
        private Action<Transform> _getMaterialItemAction;
        private Action<GetMaterialsNPCWidget> _moveToNextPointAction;

        public bool IsCanGet { get; private set; }

        public Transform TargetPoint { get; private set; }

        /// <summary>
        /// Current agent destination, either a waypoint from MoveToPoint or a retreat spot from
        /// MoveBackForward; OnUpdate measures arrival against it.
        /// </summary>
        private Vector3 _targetPos;

        /// <summary>
        /// Seconds accumulated in the current stall-check window; _lastPos holds the position at
        /// the window's start.
        /// </summary>
        private float _time = 0;
        private Vector3 _disVector3;
        private Vector3 _lastPos;

        protected override void Initialize()
        {
            base.Initialize();
            this._agent = this.transform.GetComponent<NavMeshAgent>();
            this._anim = this.transform.GetChild(0).GetComponent<Animator>();
            this.transform.localScale = Vector3.zero;
            this.gameObject.HandleOnTriggerEnterEvent(this.OnTriggerEnterEvent);
            this.gameObject.HandleUpdateEvent(this.OnUpdate);
        }

        public void InitNpc(Action<Transform> callback, Action<GetMaterialsNPCWidget> moveToNextPointAction)
        {
            this._getMaterialItemAction = callback;
            this.SetBoolAnim("Idle");
            this._moveToNextPointAction = moveToNextPointAction;
            this.SetCanGet(false);
            this._lastPos = this.transform.position;
            // With the agent disabled, both OnUpdate and the trigger handler return at once, so
            // the NPC is inert until SetStartMove.
            this._agent.enabled = false;
            this.NpcCollider.enabled = true;
            this.CharacterObstacle.SetActive(true);
        }

        private void OnUpdate()
        {
            // The checks pause whenever the agent is off or stopped, as after StopMove, SetHappy
            // or SetFinish.
            if (!this._agent.enabled || this._agent.isStopped)
            {
                return;
            }

            this._disVector3 = this.transform.position - this._targetPos;
            // A squared distance of 0.04 means within 0.2 units of the destination, which counts
            // as arrival.
            if (this._disVector3.SqrMagnitude() < 0.04f)
            {
                this._moveToNextPointAction?.Invoke(this);
                return;
            }

            this._time += Time.deltaTime;
            // Once a second, a move of less than 0.1 units since the window began (squared 0.01)
            // counts as stuck, and the owner is asked for a new destination too.
            if (this._time > 1)
            {
                if ((this.transform.position - this._lastPos).SqrMagnitude() < 0.01f)
                {
                    this._moveToNextPointAction?.Invoke(this);
                }

                this._time = 0;
                this._lastPos = this.transform.position;
            }
        }

        public async void SetStartMove()
        {
            // The obstacle goes off first. The agent is enabled five frames later, and the NPC may
            // be disposed during that wait, hence the check after it.
            this.CharacterObstacle.SetActive(false);
            // 检查物体是否已经销毁
            var result = await UniTask.DelayFrame(5).SuppressCancellationThrow();
            if (this.IsDisposed)
            {
                return;
            }

            this._agent.enabled = true;
            this.NpcCollider.enabled = true;
            // Switching to the collectable state also shrinks the collider before the first
            // destination is requested.
            this.SetCanGet(true);
            this._moveToNextPointAction?.Invoke(this);
        }

        public void StopMove()
        {
            // isStopped is only touched on an enabled agent, since Unity reports an error when it
            // is set on an inactive one.
            if (this._agent.enabled)
            {
                this._agent.isStopped = true;
            }

            this.SetBoolAnim("Idle");
            this.TurnToScreen();
        }

        /// <summary>
        /// Collectable NPCs use a capsule of radius 0.35 and height 1; otherwise the capsule grows
        /// to radius 0.5 and height 2.
        /// </summary>
        public void SetCanGet(bool enable)
        {
            this.IsCanGet = enable;
            if (this.IsCanGet)
            {
                this.NpcCollider.radius = 0.35f;
                this.NpcCollider.height = 1f;
            }
            else
            {
                this.NpcCollider.radius = 0.5f;
                this.NpcCollider.height = 2f;
            }
        }

        /// <summary>
        /// Touches are ignored while the agent is off. A name containing "Item" is collected when
        /// IsCanGet is set and backed away from otherwise. A name containing "多宝" is always backed
        /// away from. The two tests are independent, so a name matching both runs both branches.
        /// </summary>
        private void OnTriggerEnterEvent(object obj)
        {
            if (!this._agent.enabled)
            {
                return;
            }

            var col = (Collider)obj;
            if (col.transform.name.Contains("Item"))
            {
                if (this.IsCanGet)
                {
                    this._getMaterialItemAction.Invoke(col.transform);
                }
                else
                {
                    this.MoveBackForward(col);
                }
            }

            if (col.transform.name.Contains("多宝"))
            {
                this.MoveBackForward(col);
            }
        }

        private void MoveBackForward(Collider other)
        {
            // The retreat point mirrors the other collider through the NPC: with the NPC at
            // (0,0,0) and the other at (1,0,0), the target becomes (-1,0,0). TargetPoint is null
            // while retreating.
            var pos = other.transform.position - this.transform.position;
            this._targetPos = this.transform.position - pos;
            this.transform.DOKill();
            this.TargetPoint = null;
            this.SetBoolAnim("Walk");
            this._agent.isStopped = false;
            this._agent.SetDestination(this._targetPos);
        }

        public void MoveToPoint(Transform point)
        {
            this.TargetPoint = point;
            this._targetPos = this.TargetPoint.position;
            this.transform.DOKill();
            this.SetBoolAnim("Walk");
            this._agent.isStopped = false;
            this._agent.SetDestination(this._targetPos);
        }

        public async void SetHappy()
        {
            // Disabling the agent halts OnUpdate and trigger handling. After 2.5 seconds the NPC
            // returns to Idle unless it has been disposed meanwhile.
            this._agent.enabled = false;
            this.SetBoolAnim("Happy");
            var result = await UniTask.DelaySeconds(2.5f).SuppressCancellationThrow();
            if (this.IsDisposed || null == this.gameObject)
            {
                return;
            }

            this.SetBoolAnim("Idle");
        }

        /// <summary>
        /// 设置结束移动,返回本次移动所需时间，用于开头动作播放
        /// </summary>
        public float SetFinish(Vector3 lastPos)
        {
            // The NPC faces lastPos for 0.5 s, then moves with a duration equal to the distance,
            // i.e. one unit per second. For example, 3 units away gives a 3 s move and a return of
            // 3.5. SetLink ties the tweens to the object's lifetime.
            this.gameObject.UnHandleOnTriggerEnterEvent(this.OnTriggerEnterEvent);
            this._agent.isStopped = true;
            ChineseCharacterUtility.CancelInvoke(this._delayInvoke);
            this.transform.DOKill();
            this.SetBoolAnim("Walk");
            this.transform.DOLookAt(lastPos, 0.5f).SetLink(this.gameObject);
            var dis = Vector3.Magnitude(lastPos - this.transform.position);
            this.transform.DOMove(lastPos, dis, false).SetDelay(0.5f).SetLink(this.gameObject).OnComplete(() => { this.TurnToScreen(true); });

            return dis + 0.5f;
        }

        /// <summary>
        /// Rotates local yaw back to 0 over a time proportional to the shorter angle: y = 270 folds
        /// to 90, giving 0.45 s. Walk plays during the turn, then Happy at the end or Idle
        /// otherwise.
        /// </summary>
        private void TurnToScreen(bool isEnd = false)
        {
            this.transform.DOKill();
            var rotation = this.transform.localEulerAngles.y;
            if (rotation > 180)
            {
                rotation = 360 - rotation;
            }

            this.SetBoolAnim("Walk");

            //0.005f 减慢旋转速度
            this.transform.DOLocalRotate(Vector3.zero, rotation * 0.005f).SetLink(this.transform.gameObject).OnComplete(() => { this.SetBoolAnim(isEnd ? "Happy" : "Idle"); });
        }

        /// <summary>
        /// Handlers are removed before base disposal; the remaining cleanup is skipped when the
        /// GameObject is already gone.
        /// </summary>
        protected override void OnDispose()
        {
            this.gameObject.UnHandleUpdateEvent(this.OnUpdate);
            this.gameObject.UnHandleOnTriggerEnterEvent(this.OnTriggerEnterEvent);
            base.OnDispose();

            if (null == this.gameObject)
            {
                return;
            }

            ChineseCharacterUtility.CancelInvoke(this._delayInvoke);
            this.RefSObject.RemoveAllCor();
        }

        protected GetMaterialsNPCWidget(Transform transform) : base(transform)
        {
        }

        ITimeHandler _delayInvoke;

        /// <summary>
        /// Expects a capsule collider on the root and a child named "CharacterObstacle"; without
        /// that child, Find returns null and the .gameObject access throws.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            this.NpcCollider = this.transform.GetComponent<CapsuleCollider>();
            this.CharacterObstacle = this.transform.Find("CharacterObstacle").gameObject;
        }
    }
}
