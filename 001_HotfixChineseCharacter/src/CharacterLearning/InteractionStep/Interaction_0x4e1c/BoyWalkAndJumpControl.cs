/*
 * Drives the boy character in this interaction: it scales him in, walks, jumps, plays a dizzy
 * reaction and tweens him to positions, all through Animator triggers and DOTween. Jump and dizzy
 * state live in three public flags that timed coroutines clear later, so callers can read them.
 * Init must run before Show, because Show registers the trigger areas whose callbacks Init stores.
 * Hits on the boy's own collider go to the hit callback. A second area reports nearby objects only
 * while SetNearCheck has switched it on.
 */
using System;
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Coro = ILRuntime.Redstone.Coro;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1c
{
    public class BoyWalkAndJumpControl : BaseWidgetWithSObject
    {
        public Transform Boy { get; private set; }
        public Animator Anim { get; private set; }
        public GameObject DizzyEffect { get; private set; }
        public GameObject CharacterEffect { get; private set; }

        public UpdateShadowWidget shadow;

        /// <summary>
        /// Set while a jump is playing and cleared 0.65 s later; Jump refuses to start again until
        /// then.
        /// </summary>
        public bool isJump = false;
        /// <summary>
        /// True for the 2 s after PlayDizzy; Jump is blocked during that time.
        /// </summary>
        public bool isDizzy = false;
        /// <summary>
        /// Cleared 0.2 s into a jump, on walking and on dizzy, so it marks only the start of a
        /// jump.
        /// </summary>
        public bool isInTheAir = false;
        private bool _isNeedCheckNear;
        private Action<Transform> _hitOther;
        private Action<Transform> _nearOther;
        /// <summary>
        /// Assigned only in Show, so SetNearCheck needs Show to have run first.
        /// </summary>
        private BoxTriggerWidget _checkNearWidget;

        protected BoyWalkAndJumpControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Boy = transform;
            Anim = BaseView.FindObject("汉字新字教学@新男孩1_红衣_NOani_0", transform)
                .GetComponent<Animator>();
            DizzyEffect = BaseView.FindObject("汉字新字教学@新男孩1_红衣_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/dizzyEffect", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Starts at zero scale so Show can grow him in and Hide can shrink him again.
            Boy.localScale = Vector3.zero;
            shadow = AddWidget<UpdateShadowWidget>(BaseView.FindObject("影子", Anim.transform).transform);
            // The shadow follows the first child of the animated model, not the root, so it tracks
            // the animated body.
            shadow.SetFollowTarget(Anim.transform.GetChild(0));
            shadow.gameObject.GetComponentInChildren<Renderer>().material.renderQueue = 3001;
        }

        public void Init(string character, GameObject characterPoint, Action<Transform> nearOther,
            Action<Transform> hitOther)
        {
            CharacterEffect = characterPoint;
            _nearOther = nearOther;
            _hitOther = hitOther;
            LoadCharacterEffect(character);
        }

        /// <summary>
        /// Runs fire-and-forget; if the widget is disposed while the prefab loads, it stops before
        /// instantiating anything.
        /// </summary>
        private async void LoadCharacterEffect(string character)
        {
            var handle = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab",
                Token);
            if (IsDisposed) return;
            var oldPosition = CharacterEffect.transform.localPosition;
            // The effect point is shifted 100 units down while the effect is built and configured,
            // then moved back to its old local position.
            CharacterEffect.transform.localPosition = Vector3.up * -100;
            var chararcterEffect = UnityEngine.Object.Instantiate(handle.Result, CharacterEffect.transform);
            var widget = AddWidget<CharacterEffectWidget>(chararcterEffect.transform);
            widget.GetCharacterEffect(character, CharacterEffectType.少位移字);
            widget.SetFaceColor(ColorType.粉色);
            widget.SetOutLineColor(Color.white);
            chararcterEffect.transform.ChangeLayer(12);
            // The effect stays hidden until Jump or PlayDizzy activates it.
            CharacterEffect.SetActive(false);
            CharacterEffect.transform.localPosition = oldPosition;
        }

        #region API
        public void Show()
        {
            gameObject.SetActive(true);
            // Grows from the zero scale set in Initialize to 1 over 0.3 s; the shadow starts
            // following only when that tween completes.
            Boy.DOScale(1, 0.3f).SetLink(Boy.gameObject).OnComplete(() =>
            {
                shadow.StartFollow();
            });
            
            // The area on the model itself reports hits through the hit callback given to Init.
            BoxTriggerWidget area = AddWidget<BoxTriggerWidget>(Anim.transform);
            area.Init(OnTriggerEnter,null,null);
            // The area on the second child reports objects that come near;
            // OnGuideCheckTriggerEnter forwards them only while near checking is on.
            area = AddWidget<BoxTriggerWidget>(transform.GetChild(1));
            area.Init(OnGuideCheckTriggerEnter,null, null);
            _checkNearWidget = area;
        }

        public void StartWalk()
        {
            Anim.SetTrigger("Walk");
            isInTheAir = false;
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void Jump()
        {
            // Ignored while dizzy or while a previous jump's 0.65 s window is still open.
            if (isDizzy || isJump) return;
            Anim.SetTrigger("Jump");
            Audio.Sound.Play("z_0x4e1c.seg/audio/sound/sfxcgxzdong03604.ogg", false);
            isJump = true;
            isInTheAir = true;
            // Turned off and on again so the effect is activated anew even if it is already
            // active.
            CharacterEffect.gameObject.SetActive(false);
            CharacterEffect.gameObject.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            // Example: a jump at t=0 clears isInTheAir at 0.2 s and isJump at 0.65 s. From 0.65 s
            // on, Jump can fire again.
            WaitToFireAciton(0.2f, () => { isInTheAir = false; });
            WaitToFireAciton(0.65f, () =>
            {
                isJump = false;
                isInTheAir = false;
            });
        }

        public void PlayDizzy()
        {
            CharacterEffect.gameObject.SetActive(false);
            CharacterEffect.gameObject.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            isDizzy = true;
            Anim.SetTrigger("Dizzy");
            DizzyEffect.SetActive(false);
            DizzyEffect.SetActive(true);
            // The dizzy sound is delayed 0.15 s behind the animation trigger.
            WaitToFireAciton(0.15f,
                () => { Audio.Sound.Play("z_0x4e1c.seg/audio/sound/sfxcgxzdong03605.ogg", false); });
            WaitToFireAciton(2f, () =>
            {
                isDizzy = false;
                DizzyEffect.SetActive(false);
            });
            // Cleared at once, unlike isDizzy. A hit in mid-jump does not clear isJump; that still
            // happens on the jump's own timer.
            isInTheAir = false;
        }
        
        private void OnGuideCheckTriggerEnter(Collider other)
        {
            if (_isNeedCheckNear)
            {
                _nearOther.Invoke(other.transform);
            }
        }

        public void SetNearCheck(bool isCheck)
        {
            // Both the flag and the area's GameObject are switched, so when off the area is
            // disabled and the flag also blocks the callback.
            _isNeedCheckNear = isCheck;
            _checkNearWidget.gameObject.SetActive(isCheck);
        }
        
        private void OnTriggerEnter(Collider other)
        {
            _hitOther.Invoke(other.transform);
        }

        public void PlayHitObstacle(ObstacleOnTheWay obj)
        {
            // The obstacle's collider is disabled first so the same obstacle cannot trigger a
            // second hit.
            obj.SetColliderEnable(false);
            obj.PlayHit();
            PlayDizzy();
        }

        public void MoveToPos(Vector3 pos, float d)
        {
            // Linear move over d seconds, linked to the boy's GameObject so DOTween kills it when
            // that object is destroyed.
            Boy.DOMove(pos, d).SetEase(Ease.Linear).SetLink(Boy.gameObject);
        }

        public void Hide()
        {
            // Only shrinks him to zero; the GameObject and its trigger areas stay active.
            Boy.localScale = Vector3.zero;
        }
        #endregion
        
        /// <summary>
        /// Delays an action by d seconds on a coroutine run against RefSObject. Callers here ignore
        /// the returned id, so these delays are never cancelled.
        /// </summary>
        private ILRSCoroutine.CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }

        IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }
    }
}
