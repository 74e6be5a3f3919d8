/*
 * Drives a character on a navigation mesh through one interaction step, from appearing to walking
 * out of view. It uses a NavMeshAgent, an Animator and DOTween. InitBoy stores the pickup and
 * finish callbacks and the waypoints, and adds a trigger widget whose enter events go through
 * OnEnter to the handler set with SetEnterCallback. That handler must be set before anything
 * enters the trigger. Free movement works by enabling the agent and writing its velocity each time
 * WalkTo or WalkToTV is called. SetBoyWalkToFinal turns the agent off and moves the transform
 * along a tweened path through the waypoints instead.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5357
{
    public class BoyWalkOut : BaseWidgetWithSObject
    {
        public Transform Boy { get; private set; }

        public Animator Anim { get; private set; }

        public NavMeshAgent Agent { get; private set; }

        public BoxTriggerWidget triggerEnterCheck;

        protected BoyWalkOut(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Boy = transform;
            // The Animator is looked up on a named child under this transform, not on the root
            // that carries the agent.
            Anim = BaseView.FindObject("汉字新字教学@新男孩1_红衣_NOani_0", transform).GetComponent<Animator>();
            Agent = gameObject.GetComponent<NavMeshAgent>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Starts at zero scale so that Show can grow it to full size.
            Boy.localScale = Vector3.zero;
            
        }

        private Action<CompassItem> _onGetCompass;
        private Action<Transform> _onHitSomething;
        private Action _onGetFinish;
        public void InitBoy(Action<CompassItem> onGetCompass,Action onGetFinish, Transform[] wp)
        {
            _onGetCompass = onGetCompass;
            _onGetFinish = onGetFinish;
            // The trigger sits on a named child object, and each of its enter events is routed to
            // OnEnter.
            triggerEnterCheck = AddWidget<BoxTriggerWidget>(FindObject("碰撞检测", transform).transform);
            triggerEnterCheck.Init(OnEnter);
            wayPoints = wp;
        }

        public Transform[] wayPoints;

        public int maxCorners = 4;
        public float speed = 2;


        public void Show()
        {
            // SetLink ties the tween to the boy's GameObject, so the tween is killed if that
            // object is destroyed.
            Boy.DOScale(1, 0.3f).SetLink(Boy.gameObject);
            gameObject.SetActive(true);
        }

        public void Out(Vector3 pos)
        {
            // Turns toward pos around the Y axis only, then shrinks to zero over 1.2 s while
            // moving there over 1.5 s, so the boy has vanished before he arrives.
            Boy.DOLookAt(pos, 0.1f, AxisConstraint.Y).SetLink(Boy.gameObject);
            Boy.DOScale(0, 1.2f).SetLink(Boy.gameObject);
            Boy.DOMove(pos, 1.5f).SetLink(Boy.gameObject);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void StartWalk()
        {
            Agent.enabled = true;
        }

        public void StopWalk()
        {
            Agent.enabled = false;
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void PlayLookForward()
        {
            // DOKill stops every running tween on the boy, such as a path or scale tween, before
            // the rotation is tweened to face 180 degrees in world space.
            Boy.DOKill();
            Boy.DORotate(new Vector3(0, 180, 0), 0.1f, RotateMode.FastBeyond360).SetLink(Boy.gameObject);
        }

        public void StopAgent()
        {
            Agent.isStopped = true;
        }

        public void StartAgent()
        {
            Agent.isStopped = false;
        }

        public void PlayWalk()
        {
            Anim.SetTrigger("Walk");
        }

        public void WalkTo(Vector3 pos)
        {
            var dir = pos - Boy.position;
            // Within 0.1 units of the target the agent's current velocity is left as it is.
            if (dir.magnitude <= 0.1f) return;
            dir = dir.normalized;
            // The velocity is written directly and only takes effect while the agent is enabled.
            // For example, an offset of (3,0,4) normalizes to (0.6,0,0.8), and with speed 2 that
            // gives (1.2,0,1.6).
            Agent.velocity = dir * speed;
        }

        public void WalkToTV(Vector3 pos)
        {
            var dir = pos - Boy.position;
            // There is no distance threshold here. A zero offset normalizes to zero, so the
            // velocity becomes zero once the boy is exactly at pos.
            dir = dir.normalized;
            Agent.velocity = dir * speed;
        }

        public void BoyLookOut()
        {
            StopWalk();
            PlayIdle();
            // Rotates in local space, unlike PlayLookForward, which sets world rotation.
            Boy.DOLocalRotate(new Vector3(0, 180, 0), 0.3f, RotateMode.FastBeyond360).SetLink(Boy.gameObject);
        }

        public void SetBoyWalkToFinal(Vector3 p)
        {
            // The agent is stopped and disabled so that it no longer fights the path tween for
            // control of the transform.
            Agent.isStopped = true;
            Agent.enabled = false;
            PlayWalk();
            // Waypoint positions are copied at this moment, so moving a waypoint afterwards does
            // not change the path.
            var paths = new Vector3[wayPoints.Length];
            for (int i = 0; i < paths.Length; i++)
            {
                paths[i] = wayPoints[i].position;
            }
            // Follows a smooth CatmullRom curve through the waypoints at constant speed for 2.7 s.
            // SetLookAt(0.01f) keeps the boy facing a point slightly ahead on the path.
            Boy.DOPath( paths, 2.7f,PathType.CatmullRom).SetEase(Ease.Linear).SetLookAt(0.01f).SetLink(Boy.gameObject);
        }

        private void OnEnter( Collider other)
        {
           
            _onHitSomething(other.transform);
        }

        public void SetEnterCallback(Action<Transform> cb)
        {
            _onHitSomething=cb;
        }

        public void HitCompass(CompassItem item)
        {
            // Forwards to the callback stored by InitBoy, and does nothing if none was given.
            _onGetCompass?.Invoke(item);
        }

        public void HitFinish()
        {
            _onGetFinish?.Invoke();
        }
    }
}
