/*
 * Drives a fish character in the catch-fish step: it plays its animations through an Animator,
 * steers it with a NavMeshAgent or with DOTween moves, and scales it in and out. InitFinder fills
 * every property, so it has to run before any other member is used. A trigger widget added in
 * InitFishDrag routes collisions to OnTriggerEnter. Once StartMove has run, OnTriggerEnter
 * broadcasts the collider so that the block can look up the little fish and call back into
 * CheckEnterFish.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9c7c
{
    public class BigFishControl : BaseWidgetWithSObject
    {
        protected BigFishControl(Transform transform) : base(transform)
        {
        }
        public Transform BigFish { get; private set; }
        public Animator Anim { get; private set; }
        public NavMeshAgent Agent { get; private set; }
        public Transform EffectPoint { get; private set; }
        public GameObject EatEffect { get; private set; }
        public Transform DragPoint { get; private set; }

        protected override void Initialize()
        {
            base.Initialize();
            // Puts the fish hierarchy on layer 0 when the widget is initialised.
            ChineseCharacterUtility.ChangeLayer(transform, 0);
        }

        /// <summary>
        /// Disables and re-enables the agent, then attaches the trigger widget. Its enter callback
        /// is OnTriggerEnter, and its other two callbacks are left null.
        /// </summary>
        public void InitFishDrag() {
            Agent.enabled = false;
            Agent.enabled = true;
            var bt = AddWidget<BoxTriggerWidget>(transform);
            bt.Init(OnTriggerEnter, null, null);
        }

        bool _isMoving;
        public void StartMove() {
            Agent.isStopped = false;
            _isMoving = true;
        }

        public void MoveToPos(Vector3 pos) {
            BigFish.DOLookAt(new Vector3(pos.x, BigFish.position.y, pos.z), 0.3f, AxisConstraint.Y).SetLink(BigFish.gameObject);
            // SetDestination returns false when no path can be requested to pos. The fallback
            // raycasts along the NavMesh toward pos and heads for the hit point, where that
            // straight line is blocked.
            if (!Agent.SetDestination(pos)) {
                Agent.Raycast(pos, out NavMeshHit navMeshHit);
                Agent.SetDestination(navMeshHit.position);
            }
        }

        public void MoveToPosAndTurnStraight(Vector3 pos, float d) {
            // The agent is stopped and disabled first, because an enabled NavMeshAgent keeps
            // writing the transform position and would fight the DOMove tween. After the linear
            // move of d seconds, the fish turns to a fixed local Y angle of 191.
            Agent.isStopped = true;
            Agent.enabled = false;
            BigFish.DOLookAt(new Vector3(pos.x, BigFish.position.y, pos.z), 0.3f, AxisConstraint.Y).SetLink(BigFish.gameObject);
            BigFish.DOMove(pos, d).SetEase(Ease.Linear).SetLink(BigFish.gameObject).OnComplete(() => {
                BigFish.DOLocalRotate(new Vector3(0, 191, 0), 0.3f).SetLink(BigFish.gameObject);
            });
        }

        public void StopMove() {
            Agent.isStopped = true;
            _isMoving = true;
        }

        /// <summary>
        /// Ignored until StartMove has set _isMoving. The collider is the notice argument that
        /// Interaction_0x9c7c_Block.HandleNotices casts back to Collider.
        /// </summary>
        public void OnTriggerEnter(Collider other) {
            if (_isMoving) {
                AppCore.Facade.SendNotification("catchfishcmds_enter_big_fish", other);
            }
        }

        public void CheckEnterFish(LittleFishControl fish) {
            // A null fish, or one whose isCheck is false, is skipped, so no catch, animation,
            // sound or effect plays.
            if (fish!=null && fish.isCheck) {
                fish.GetCatch();
                PlayEat();
                Audio.Sound.Play("z_0x9c7c.seg/audio/sound/sfxcgxzyu02603.ogg", false);
                EatEffect.GetComponent<EffectHolder>().Play();

            }
        }

        public void Show() {
            Anim.gameObject.SetActive(true);
            // From() makes the tween start at scale 0 and grow to the current scale over 0.5 s,
            // with an OutBack overshoot.
            transform.DOScale(0, 0.5f).From().SetEase(Ease.OutBack).SetLink(gameObject);
        }

        public void Hide() {
            // The object is deactivated only when the 0.3 s shrink completes. SetLink kills the
            // tween if the object is destroyed first, so the callback then never runs.
            transform.DOScale(0, 0.3f).SetLink(gameObject).OnComplete(()=> {
                gameObject.SetActive(false);
            });
        }

        public void PlayIdle() {
            Anim.SetTrigger("Move");
        }

        public void PlayTalk() {
            Anim.SetTrigger("Talk");
        }

        public void PlayEat() {
            Anim.SetTrigger("Eat");
        }

        public void FindOutside(Transform outParent)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();

            BigFish = transform;
            // Anim must be found before DragPoint, which is searched under the Animator's
            // transform. All lookups use fixed child names and paths, so renaming a node in the
            // prefab breaks them.
            Anim = BaseView.FindObject("大鱼_NOani_0", transform).GetComponent<Animator>();
            Agent = gameObject.GetComponent<NavMeshAgent>();
            DragPoint = BaseView.FindObject("移动控制", Anim.transform).transform;
            EffectPoint = BaseView.FindObject("鱼特效点", transform).transform;
            EatEffect = BaseView.FindObject("大鱼_NOani_0/新汉字-新字教学-第4课角色-大鱼_1/新汉字-新字教学-第4课角色-大鱼_2/新汉字-新字教学-第4课角色-大鱼_3/吃鱼特效", transform);
        }
    }
}
