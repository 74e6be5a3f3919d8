/*
 * Drives a character that switches between two modes. In the world it walks by NavMeshAgent
 * velocity and collides through its BoxCollider. Pinned on screen, it is reparented under a
 * caller's transform on layer 5 with agent and collider off. Init must run first: it caches the
 * transform and the original parent, which the two move methods use. Animation is driven by
 * Animator triggers.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.AI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e7
{
    /// <summary>
    /// 日精灵
    /// </summary>
    public class Past_SunSpriteController : BaseWidgetWithSObject
    {
        public Animator Anim { get; private set; }
        public NavMeshAgent Agent { get; private set; }
        public BoxCollider Box { get; private set; }

        public float speed = 3f;

        private Transform _thisTrans;
        private Transform _oriParent;
        
        protected Past_SunSpriteController(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The Animator sits on a named child, not on this object, so the triggers below go to
            // that child.
            Anim = BaseView.FindObject("汉字新字教学@日精灵_NOani_0", transform).GetComponent<Animator>();
            Agent = gameObject.GetComponent<NavMeshAgent>();
            Box = gameObject.GetComponent<BoxCollider>();
        }

        public void Init()
        {
            _thisTrans = transform;
            // Box is fetched again here in case InitFinder did not find it.
            if (null == Box)
            {
                Box = _thisTrans.GetComponent<BoxCollider>();
            }
            Agent.enabled = false;
            Box.enabled = false;
            // This parent is remembered so MoveToWorldCenter can reattach the object after
            // MoveToScreenCenter reparents it.
            _oriParent = _thisTrans.parent;
            _thisTrans.DOScale(new Vector3(1.2f, 1.5f, 1f), 0.5f).SetLink(gameObject);
        }

        public void SetColSizeX(float x)
        {
            // Only the X size changes. Height 1.75 and depth 0.6 are fixed, and nothing happens
            // without a BoxCollider.
            if(null != Box)
                Box.size = new Vector3(x, 1.75f, 0.6f);
        }
        /// <summary>
        /// Sets the agent's velocity directly, with no destination, at a fixed 3 units/s. For
        /// example, a target 4 units away along +X gives (3,0,0). Within 0.1 units it returns early
        /// and keeps the old velocity.
        /// </summary>
        public void WalkTo(Vector3 pos)
        {
            Vector3 deltaV = pos - transform.position;
            if (deltaV.magnitude <= 0.1f)
            {
                return;
            }

            deltaV = deltaV.normalized;
            Agent.velocity = deltaV * 3f;
        }
        public void MoveToScreenCenter(Transform parent, System.Action callBack = null)
        {
            Agent.enabled = false;
            // The collider and agent are turned off before the UI pinning so the object stops
            // moving and colliding while on screen.
            gameObject.GetComponent<BoxCollider>().enabled = false;
            ChineseCharacterUtility.ChangeLayer(transform, 5);
            _thisTrans.SetParent(parent);
            // The tween has zero duration, so the local position is set right away. Scale and
            // rotation are set in OnComplete, then callBack runs.
            _thisTrans.DOLocalMove(new Vector3(0, 0, -50), 0).SetLink(gameObject)
                .OnComplete(()=>
                {
                    // UI-space scale: 1.33 times (150,180,150) gives (199.5, 239.4, 199.5).
                    _thisTrans.localScale = new Vector3(150, 180, 150)*1.33f;
                    _thisTrans.localEulerAngles = new Vector3(36, 180, 0);
                    
                    callBack?.Invoke();
                });
        }
        
        /// <summary>
        /// Reverses MoveToScreenCenter over 0.5 s with position, scale and rotation tweens. The
        /// agent and collider come back only when the move tween completes, so the object cannot
        /// walk or collide while it is still moving.
        /// </summary>
        public void MoveToWorldCenter()
        {
            ChineseCharacterUtility.ChangeLayer(transform, 0);
            _thisTrans.SetParent(_oriParent);
            _thisTrans.DOLocalMove(new Vector3(-0.32f, 0.2f, -0.27f), 0.5f).SetLink(gameObject)
                .OnComplete(()=>
                {
                    Agent.enabled = true;
                    gameObject.GetComponent<BoxCollider>().enabled = true;
                });
            _thisTrans.DOScale(new Vector3(0.8f, 0.9f, 1f), 0.5f).SetLink(gameObject);
            _thisTrans.DORotate(new Vector3(0, 180, 0), 0.5f).SetLink(gameObject);

        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void PlayVertogo()
        {
            Anim.SetTrigger("Vertigo");
        }

        public void PlayHappy()
        {
            Anim.SetTrigger("Happy");
        }

        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
