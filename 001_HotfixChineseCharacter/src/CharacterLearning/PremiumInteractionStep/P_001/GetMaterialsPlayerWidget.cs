/*
 * Controls the player character, which the user drags across a ground quad. Each drag frame
 * raycasts the pointer, keeps hits on the object named like the quad, and steps the NavMesh agent
 * toward that point while turning to face it. InitPlayer must run before StartInitDrag, since
 * dragging needs the quad name, the effect player and the scene camera. StartInitDrag enables the
 * gesture, the collider and the cursor effect. The base class then calls OnDown, OnDrag and OnUp
 * while IsCanGestureUpdate is true. Touched items go to the collect callback. SetFinish ends input
 * and walks the player to a final position.
 */
using App.Main.Effects;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.AI;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class GetMaterialsPlayerWidget : MonoUpdateGesture
    {
        public CapsuleCollider Collider { get; private set; }

        public Transform WordPos { get; private set; }

        /// <summary>
        /// Gates gesture updates through IsCanGestureUpdate; StartInitDrag sets it and SetFinish
        /// clears it.
        /// </summary>
        private bool _isCanDrag;

        /// <summary>
        /// True from OnDown until OnUp, so OnDrag and OnUp ignore input that did not begin with a
        /// press.
        /// </summary>
        public bool isClickPlayer;
        /// <summary>
        /// Tracks whether the last state set was Walk, so that OnDrag does not reset the animators
        /// on every frame.
        /// </summary>
        private bool _isWalk;
        private Vector3 _downPos;
        private Vector3 _dragPos;

        private Animator _anim;

        private Animator _headAnim;

        private NavMeshAgent _agent;

        private EffectPlayer _effectPlayer;

        private Action<Transform> _getMaterialItemAction;

        private Action _cancelNoOperateTip;
        private Action _noOperateTip;

        private Camera _camera;

        private string _quadName;

        /// <summary>
        /// RaycastNonAlloc fills this buffer, so at most 10 hits per ray are examined.
        /// </summary>
        private RaycastHit[] _hitAll = new RaycastHit[10];

        protected override void Initialize()
        {
            base.Initialize();
            this._agent = this.transform.GetComponent<NavMeshAgent>();
            this._anim = this.transform.GetChild(0).GetComponent<Animator>();
            // A head Animator at the fourth child of the body model receives the same state flags
            // as the body.
            this._headAnim = this.transform.GetChild(0).GetChild(3).GetComponent<Animator>();
            this.Collider.enabled = false;
            this.transform.localScale = Vector3.zero;
            this.gameObject.HandleOnTriggerEnterEvent(this.OnTriggerEnterEvent);
        }

        public void InitPlayer(EffectPlayer effectPlayer, GameObject quad, Action<Transform> callback = null)
        {
            // Only the name is kept, so any hit object with the same name counts as ground during
            // a drag.
            this._quadName = quad.name;
            this._effectPlayer = effectPlayer;
            this._getMaterialItemAction = callback;
            this._camera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
        }

        public void SetTipAction(Action cancelNoOperateTip, Action noOperateTip)
        {
            this._cancelNoOperateTip = cancelNoOperateTip;
            this._noOperateTip = noOperateTip;
        }

        public void StartInitDrag()
        {
            this._isCanDrag = true;
            this.Collider.enabled = true;
            this._effectPlayer.Play("角色的定位光标特效");
        }

        protected override bool IsCanGestureUpdate()
        {
            return this._isCanDrag;
        }

        /// <summary>
        /// Kills any running turn tween, idles, cancels the no-operation tip and records the press
        /// point for the drag threshold.
        /// </summary>
        protected override void OnDown()
        {
            this.isClickPlayer = true;
            this.transform.DOKill();
            this.SetBoolAnim("Idle");
            this._cancelNoOperateTip?.Invoke();
            this._downPos = Input.mousePosition;
        }

        protected override void OnDrag()
        {
            if (!this.isClickPlayer)
            {
                return;
            }

            this._dragPos = Input.mousePosition;
            // The threshold is measured from the press point, not the previous frame, so once the
            // pointer leaves that point by more than 0.1 pixels, every later frame moves the
            // player.
            if ((this._dragPos - this._downPos).SqrMagnitude() <= 0.01f)
            {
                return;
            }

            // The ray reaches 200 units from the scene camera.
            var size = Physics.RaycastNonAlloc(this._camera.ScreenPointToRay(this._dragPos), this._hitAll,200);
            for (var i = 0; i < size; i++)
            {
                var hit = this._hitAll[i];
                if (!hit.collider.gameObject.name.Equals(this._quadName))
                {
                    continue;
                }

                // The hit is flattened to the player's height so movement stays horizontal, and no
                // step is taken within 0.1 units of it.
                var p = new Vector3(hit.point.x, this.transform.position.y, hit.point.z);
                if ((this.transform.position - p).SqrMagnitude() <= 0.01f)
                {
                    continue;
                }

                if (!this._isWalk)
                {
                    this.SetBoolAnim("Walk");
                }
                this.PlayerRotation(p);

                var dir = p - this.transform.position;
                dir = dir.normalized;

                //避免报错提示未设置目的地
                if (this._agent.isStopped)
                {
                    this._agent.isStopped = false;
                }

                // The step is speed times frame time along the unit direction. For example, a
                // speed of 3.5 at 60 fps gives about 0.058 units per frame, kept on the NavMesh by
                // the agent.
                this._agent.Move(dir * this._agent.speed * Time.deltaTime);
            }
        }

        /// <summary>
        /// Stops the agent only if it is enabled, turns back to the screen and restarts the
        /// no-operation tip.
        /// </summary>
        protected override void OnUp()
        {
            if (!this.isClickPlayer)
            {
                return;
            }

            this.isClickPlayer = false;
            if (this._agent.enabled)
            {
                this._agent.isStopped = true;
            }

            this.TurnToScreen();
            this._noOperateTip?.Invoke();
        }

        /// <summary>
        /// Same turn as the NPC's: yaw returns to 0 over 0.005 s per degree of the shorter angle,
        /// then the player goes to Happy or Idle.
        /// </summary>
        private void TurnToScreen(bool isEnd = false)
        {
            if (this.gameObject != null)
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
        }

        /// <summary>
        /// Any touched collider whose name contains "Item" is passed to the collect callback.
        /// </summary>
        private void OnTriggerEnterEvent(object obj)
        {
            var col = (Collider)obj;
            if (col.transform.name.Contains("Item"))
            {
                this._getMaterialItemAction.Invoke(col.transform);
            }
        }

        /// <summary>
        /// Vector3.Angle is unsigned, so the dot with transform.right picks the turn side. Lerp
        /// then covers deltaTime*10 of the remaining turn: with a target 90° to the right at 60
        /// fps, about 15° that frame.
        /// </summary>
        private void PlayerRotation(Vector3 target)
        {
            var playerDir = target - this.transform.position;
            var angle = Vector3.Angle(playerDir, this.transform.forward);
            playerDir = playerDir.normalized;

            if (Vector3.Dot(playerDir, this.transform.right) > 0)
            {
                var targetRotation = Quaternion.Euler(0, angle, 0) * this.transform.rotation;
                this.transform.rotation = Quaternion.Lerp(this.transform.rotation, targetRotation, Time.deltaTime * 10);
            }
            else
            {
                var targetRotation = Quaternion.Euler(0, -angle, 0) * this.transform.rotation;
                this.transform.rotation = Quaternion.Lerp(this.transform.rotation, targetRotation, Time.deltaTime * 10);
            }
        }

        private void ResetAnim()
        {
            this._anim.SetBool("Happy", false);
            this._anim.SetBool("Walk", false);
            this._anim.SetBool("Idle", false);

            this._headAnim.SetBool("Happy", false);
            this._headAnim.SetBool("Walk", false);
            this._headAnim.SetBool("Idle", false);
        }

        /// <summary>
        /// Updates _isWalk, clears every flag on both animators, then sets the one requested.
        /// </summary>
        private void SetBoolAnim(string animName)
        {
            this._isWalk = false;
            if (animName == "Walk")
            {
                this._isWalk = true;
            }

            this.ResetAnim();

            this._anim.SetBool(animName, true);

            this._headAnim.SetBool(animName, true);
        }

        /// <summary>
        /// Unlike the NPC version, the agent is left as it is; Idle returns after 2.5 seconds
        /// unless disposed.
        /// </summary>
        public async void SetHappy()
        {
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
            // Trigger handling, dragging and the agent all stop and the cursor effect hides before
            // the tweens run. The timing matches the NPC: 0.5 s to face lastPos, then one unit per
            // second, returning the total.
            this.gameObject.UnHandleOnTriggerEnterEvent(this.OnTriggerEnterEvent);
            this._isCanDrag = false;
            this.isClickPlayer = false;
            this._agent.isStopped = true;
            this._agent.enabled = false;
            this.transform.DOKill();
            this.SetBoolAnim("Walk");
            this._effectPlayer.Hide("角色的定位光标特效");
            this.transform.DOLookAt(lastPos, 0.5f).SetLink(this.gameObject);
            var dis = Vector3.Magnitude(lastPos - this.transform.position);
            this.transform.DOMove(lastPos, dis, false).SetDelay(0.5f).SetLink(this.gameObject).OnComplete(() => { this.TurnToScreen(true); });

            return dis + 0.5f;
        }

        /// <summary>
        /// The trigger handler is removed before base disposal; coroutine cleanup runs only while
        /// the GameObject still exists.
        /// </summary>
        protected override void OnDispose()
        {
            this.gameObject.UnHandleOnTriggerEnterEvent(this.OnTriggerEnterEvent);
            base.OnDispose();

            if (null == this.gameObject)
            {
                return;
            }

            this.RefSObject.RemoveAllCor();
        }

        protected GetMaterialsPlayerWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Expects a capsule collider on the root and a child named "WordPos".
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            this.Collider = this.transform.GetComponent<CapsuleCollider>();
            this.WordPos = this.transform.Find("WordPos").transform;
        }
    }
}
