/*
 * An NPC that walks between points with a NavMeshAgent, collects sugar pieces through its capsule
 * trigger and drives a pocket widget's animation alongside its own. The owner calls MoveToPoint,
 * and OnUpdate watches for arrival or for the NPC being stuck. Either one leads to WaitToRest,
 * which idles the NPC and after a delay hands it back through the next-point callback. StartMove
 * turns pickup on; SetOnlyWalk turns it off and enables the check box, whose trigger also calls
 * WaitToRest. SetFinish ends the loop with a walk to a final spot and a turn to face forward.
 */
using System;
using System.Linq;
using UnityEngine;
using XPI;
using static Hotfix.AppCore;
using App;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using Babybus.Evo.AssetToolkit;
using DG.Tweening;
using Debug = UnityEngine.Debug;
using UnityEngine.AI;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class GetSugarNPCWidget : BaseWidgetWithSObject
    {

        private Action<GetSugarNPCWidget> _moveToNextPointAction;

        private Action<GetSugarPocketWidget, Transform> _onTriggerAction;

        public Transform TargetPoint { get; private set; }

        protected override void Initialize()
        {
            base.Initialize();
            this.transform.localScale = Vector3.zero;
            this.gameObject.HandleOnTriggerStayEvent(OnTriggerStayEvent);
            this.gameObject.HandleUpdateEvent(OnUpdate);
        }

        public void InitNpc(Action<GetSugarPocketWidget, Transform> onTriggerAction, Action<GetSugarNPCWidget> moveToNextPointAction)
        {
            // InitNpc must run before the other public methods; it builds the check-box widget on
            // the "CheckSugarBox" child.
            _checkBoxWidget = AddWidget<GetSugarNPCCheckBoxWidget>(this.CheckSugarBox);
            _checkBoxWidget.Init(() =>
            {
                WaitToRest();
            });
            this.Pocket_Widget.Init(false);
            this.SetBoolAnim("Idle");
            this._isCheckMove = false;
            this._onTriggerAction = onTriggerAction;
            this._moveToNextPointAction = moveToNextPointAction;
            // Seeds the stuck check so its first comparison uses the starting position.
            this._lastPos = this.transform.position;
        }

        private bool _isCheckMove = false;

        /// <summary>
        /// Set by StartMove and cleared by SetOnlyWalk; it gates pickup in OnTriggerStayEvent.
        /// </summary>
        private bool _isCanGetSugar = false;

        public void StartMove()
        {
            this._isCanGetSugar = true;
            SetCollider(true);
        }

        /// <summary>
        /// The pending next-point call; it is cancelled before it is replaced, and in SetFinish and
        /// OnDispose.
        /// </summary>
        private ITimeHandler _delayInvoke;

        private float _time = 0;
        private Vector3 _disVector3;
        private GetSugarNPCCheckBoxWidget _checkBoxWidget;
        private Vector3 _lastPos;

        private void OnUpdate()
        {
            if (this._isCheckMove)
            {
                this._disVector3 = this.transform.position - this.TargetPoint.position;
                // 0.04 is 0.2 squared, so arrival means within 0.2 units; a distance of 0.15 gives
                // 0.0225 and counts as arrived.
                if (Vector3.SqrMagnitude(this._disVector3) < 0.04f)
                {
                    WaitToRest();
                    return;
                }
                this._time += Time.deltaTime;
                // Once per second, moving less than 0.2 units since the last sample counts as
                // stuck and also ends the walk. The timer and the reference position then reset.
                if (this._time >= 1)
                {
                    if (Vector3.SqrMagnitude(this.transform.position - this._lastPos) < 0.04f)
                    {
                        WaitToRest();
                    }
                    this._time = 0;
                    this._lastPos = this.transform.position;
                }
            }
        }

        public void SetCollider(bool enable)
        {
            this.Collider.enabled = enable;
        }

        /// <summary>
        /// Stay fires on every physics step while the colliders overlap, so the callback can run
        /// repeatedly for one piece until the owner removes it or disables pickup.
        /// </summary>
        private void OnTriggerStayEvent(object obj)
        {
            Collider collider = (UnityEngine.Collider)obj;
            if (collider.transform.name.Contains("糖块"))
            {
                if (this._isCanGetSugar)
                {
                    App.Main.EffectManager.HideHolders(Pocket_Widget.GetSugarEffect.name, Pocket_Widget.GetSugarEffect);
                    // Hiding first, then showing, restarts the pickup effect on each call.
                    App.Main.EffectManager.ShowHolders(Pocket_Widget.GetSugarEffect.name, Pocket_Widget.GetSugarEffect);
                    XPI.Log.Info($"=={transform.name}===={collider.transform.name}========");
                    // Called without a null check, so InitNpc must have run before StartMove
                    // enables pickup.
                    this._onTriggerAction.Invoke(this.Pocket_Widget, collider.transform);
                }
            }
        }


        public void ResetAnim()
        {
            this.Animator.SetBool("Walk", false);
            this.Animator.SetBool("Idle", false);
            this.Pocket_Widget.ResetAnim();
        }

        /// <summary>
        /// Animation states are exclusive: both bools are cleared first, then one is set, on the
        /// NPC and on the pocket alike.
        /// </summary>
        public void SetBoolAnim(string animName)
        {
            ResetAnim();
            this.Animator.SetBool(animName, true);
            this.Pocket_Widget.SetBoolAnim(animName);
        }

        public void WaitToRest(float time = 1f)
        {
            this._isCheckMove = false;
            this.Agent.isStopped = true;
            // Warp resyncs the agent to the current transform, so the next SetDestination starts
            // from where the NPC actually stopped.
            this.Agent.Warp(this.transform.position);
            this.SetBoolAnim("Idle");
            ChineseCharacterUtility.CancelInvoke(this._delayInvoke);
            this._delayInvoke = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                this._moveToNextPointAction?.Invoke(this);
            }, time);
            
        }

        /// <summary>
        /// Restarts the agent toward the point and arms the arrival and stuck checks in OnUpdate.
        /// </summary>
        public void MoveToPoint(Transform point)
        {
            this.Agent.isStopped = false;
            this.TargetPoint = point;
            this.Agent.SetDestination(this.TargetPoint.position);
            SetBoolAnim("Walk");
            this._isCheckMove = true;
        }

        /// <summary>
        /// Cancels the walk loop and any pending next-point call, turns toward lastPos for 0.5 s,
        /// then moves there at 1 unit per second. For example, 3 units away returns 3.5 as the
        /// total time for the caller to wait.
        /// </summary>
        public float SetFinish(Vector3 lastPos)
        {
            this._isCheckMove = false;
            this.Agent.isStopped = true;
            ChineseCharacterUtility.CancelInvoke(this._delayInvoke);
            this.transform.DOKill();
            this.SetBoolAnim("Walk");
            this.transform.DOLookAt(lastPos, 0.5f).SetLink(this.gameObject);
            float time = Vector3.Magnitude(lastPos - this.transform.position);
            this.transform.DOMove(lastPos, time).SetDelay(0.5f).SetLink(this.gameObject).OnComplete(this.TurnToScreen);
            return time + 0.5f;
        }

        /// <summary>
        /// Rotates back to zero local rotation in time proportional to the shorter angle: y 270
        /// folds to 90 and takes 0.45 s. The NPC then goes idle.
        /// </summary>
        private void TurnToScreen()
        {
            this.transform.DOKill();
            float y = this.transform.localEulerAngles.y;
            if (y > 180)
            {
                y = 360 - y;
            }
            SetBoolAnim("Walk");
            this.transform.DOLocalRotate(Vector3.zero, y * 0.005f).SetLink(this.transform.gameObject).OnComplete(() =>
            {
                SetBoolAnim("Idle");
            });
            
        }

        /// <summary>
        /// Stops pickup through the body collider and hands detection to the check box, whose
        /// trigger ends the current walk.
        /// </summary>
        public void SetOnlyWalk()
        {
            this._isCanGetSugar = false;
            SetCollider(false);
            this._checkBoxWidget.SetCollider(true);
        }

        protected override void OnDispose()
        {
            this.gameObject.UnHandleUpdateEvent(OnUpdate);
            this.gameObject.UnHandleOnTriggerStayEvent(OnTriggerStayEvent);
            ChineseCharacterUtility.CancelInvoke(this._delayInvoke);
            base.OnDispose();
            // After the base disposal, the game object may already be gone, in which case the last
            // cleanup call is skipped.
            if (null == this.gameObject)
            {
                return;
            }
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }

        public CapsuleCollider Collider { get; private set; }
        public NavMeshAgent Agent { get; private set; }
        public Animator Animator { get; private set; }
        public Transform Pocket { get; private set; }
        public GetSugarPocketWidget Pocket_Widget { get; private set; }
        public Transform CheckSugarBox { get; private set; }
        protected GetSugarNPCWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Expects an Animator on child 0, a "袋子" child under it for the pocket, and a
        /// "CheckSugarBox" child on the root.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Collider = transform.GetComponent<CapsuleCollider>();
            Agent = transform.GetComponent<NavMeshAgent>();
            Animator = transform.GetChild(0).GetComponent<Animator>();
            Pocket = transform.GetChild(0).Find("袋子");
            Pocket_Widget = AddWidget<GetSugarPocketWidget>(this.Pocket);
            CheckSugarBox = transform.Find("CheckSugarBox");
        }
    }
}
