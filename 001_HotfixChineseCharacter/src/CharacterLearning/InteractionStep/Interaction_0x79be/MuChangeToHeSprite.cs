/*
 * Controls a character that jumps. It scales in on Show, and each allowed StartJump runs a
 * coroutine that plays the jump animation and a random sound and opens a 0.3 s collider window. A
 * trigger hit during that window plays the character effect and pronunciation, then calls the
 * effect callback. A jump always clears the interactable flag, and restores it at the end only
 * when isInJumpInteraction is true. InitJump must supply the callbacks, and FindOutside must set
 * CharacterEffect, before LoadCharacter or a hit can use them.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x79be
{
    using DG.Tweening;
    using ILRuntime.Redstone;
    using System;
    using System.Collections;
    using UnityEngine;
    using static XPI.Res;
    using Object = UnityEngine.Object;

    public class MuChangeToHeSprite : BaseWidgetWithSObject
    {
        /// <summary>
        /// When true, a finished jump re-enables jumping and invokes the jump-finish callback.
        /// Otherwise jumping stays off after a jump.
        /// </summary>
        public bool isInJumpInteraction;
        public GameObject[] wheats;
        public Vector3 localRightPos = Vector3.zero;
        private BoxTriggerWidget _triggerWidget;
        private Action<Transform> _jumpHitCallback;
        private Action _finishShowEffectCallback;
        private Action _jumpFinishCallback;
        private bool _canJump;
        /// <summary>
        /// Reset at the start of each jump. OnHitCarrot sets it during the collider window.
        /// </summary>
        private bool _isHit;
        private ILRSCoroutine.CoroutineID _jumpCor;
        public Animator Anim { get; private set; }
        public Transform MuSprite { get; private set; }
        public Collider Coll { get; private set; }
        public GameObject Shadow { get; private set; }
        public GameObject CharacterEffect { get; private set; }

        protected override void Initialize()
        {
            base.Initialize();
            // The node reached by the fixed child path must have at least nine children. Their
            // indices 0 to 8 are the valid ShowWheat arguments.
            wheats = new GameObject[9];
            Transform t = transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(1);
            for (int i = 0; i < 9; i++)
            {
                wheats[i] = t.GetChild(i).gameObject;
            }
            // Needs Coll to be found already by InitFinder.
            _triggerWidget = AddWidget<BoxTriggerWidget>(Coll.transform);
            // Only the enter callback is given. Exit and stay are passed as null.
            _triggerWidget.Init(OnTriggerEnter, null, null);
            // Start runs on the object's start event and sets the scale to zero, so the sprite
            // stays invisible until Show.
            gameObject.HandleStartEvent(Start);
        }

        public async void LoadCharacter(string character)
        {
            // The effect root is active during loading and switched off at the end, so it stays
            // hidden until a hit toggles it.
            CharacterEffect.SetActive(true);
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            // The widget may be disposed during the await. In that case nothing is instantiated.
            if (IsDisposed) return;
            GameObject characterEffect = Object.Instantiate(res.Result, CharacterEffect.transform);
            CharacterEffectWidget characterEffectWidget = AddWidget<CharacterEffectWidget>(characterEffect.transform);
            characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
            characterEffectWidget.SetFaceColor(ColorType.黄色);
            characterEffectWidget.SetOutLineColor(ColorType.橙色);
            CharacterEffect.SetActive(false);
        }

        protected MuChangeToHeSprite(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Anim = BaseView.FindObject("汉字新字教学@木精灵__NOani_0 (2)", transform).GetComponent<Animator>();
            MuSprite = transform;
            Coll = BaseView.FindObject("汉字新字教学@木精灵__NOani_0 (2)/12课角色-木精灵_02", transform).GetComponent<Collider>();
            Shadow = BaseView.FindObject("汉字新字教学@木精灵__NOani_0 (2)/影子", transform);
        }

        private void Start()
        {
            MuSprite.localScale = Vector3.zero;
        }

        public void Show()
        {
            // Once scaling ends, the shadow is moved to the parent so it no longer follows the
            // sprite's transform.
            MuSprite.DOScale(1f, 0.3f).SetLink(MuSprite.gameObject).OnComplete(() => { Shadow.transform.SetParent(transform.parent); });
        }

        public void FindOutside(Transform outParent)
        {
            CharacterEffect = BaseView.FindObject("禾字重叠效果", outParent);
        }

        public void InitJump(Camera eventCam, Action<Transform> jumpHitCallback, Action finishShowEffectCallback,Action jumpFinishCallback)
        {
            _jumpHitCallback = jumpHitCallback;
            _finishShowEffectCallback = finishShowEffectCallback;
            _jumpFinishCallback = jumpFinishCallback;
            // Jumping starts disabled, so SetInteractable(true) is needed before StartJump does
            // anything.
            SetInteractable(false);
        }

        public void SetInteractable(bool isInteractable)
        {
            _canJump = isInteractable;
        }

        public void StartJump()
        {
            // A running jump clears the flag at once, so repeated calls cannot start a second
            // jump.
            if (_canJump)
            {
                _jumpCor = RefSObject.StartCor(Jump());
            }
        }

        private IEnumerator Jump()
        {
            _isHit = false;
            Shadow.transform.SetParent(transform.parent);
            SetInteractable(false);
            PlayJump();
            // The integer Range excludes its maximum, so the cases 0, 1 and 2 cover every result.
            switch (UnityEngine.Random.Range(0, 3))
            {
                case 0:
                    Audio.Sound.Play("z_0x79be.seg/audio/sound/sfxcgxzhe05303.ogg");
                    break;
                case 1:
                    Audio.Sound.Play("z_0x79be.seg/audio/sound/sfxcgxzhe05304.ogg");
                    break;
                case 2:
                    Audio.Sound.Play("z_0x79be.seg/audio/sound/sfxcgxzhe05305.ogg");
                    break;
            }

            // Hit window: the collider is on for 0.3 s, and OnHitCarrot turns it off early on a
            // hit. A jump takes 1.6 s in total with a hit and 0.5 s without one.
            Coll.enabled = true;
            yield return Coro.Wait(0.3f);
            Coll.enabled = false;
            if (_isHit)
            {
                yield return Coro.Wait(0.4f);
                // Switching the effect off and then on restarts it even when it is already active.
                CharacterEffect.SetActive(false);
                CharacterEffect.SetActive(true);
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                yield return Coro.Wait(0.7f);
                // Called without a null check, so InitJump must have supplied a non-null callback.
                _finishShowEffectCallback();
            }

            yield return Coro.Wait(0.2f);
            SetInteractable(isInJumpInteraction);
            if (isInJumpInteraction)
            {
                _jumpFinishCallback();
            }
        }

        private void OnHitCarrot(Transform carrot)
        {
            Audio.Sound.Play("z_0x79be.seg/audio/sound/sfxcgxzhe05306.ogg");
            _isHit = true;
            // Disabling the collider right after the first hit keeps a single jump from reporting
            // more than one hit.
            _jumpHitCallback?.Invoke(carrot);
            Coll.enabled = false;
        }

        void OnTriggerEnter(Collider other)
        {
            OnHitCarrot(other.transform);
        }

        public void Hide()
        {
            Anim.gameObject.SetActive(false);
            Shadow.SetActive(false);
        }

        /// <summary>
        /// The index must be between 0 and 8. The returned transform lets the caller position or
        /// animate the shown item.
        /// </summary>
        public Transform ShowWheat(int index)
        {
            wheats[index].SetActive(true);

            return wheats[index].transform;
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void PlayJump()
        {
            Anim.SetTrigger("Jump");
            // A yoyo with two loops moves the sprite up 1 unit in 0.15 s and back again, 0.3 s in
            // all, after a 0.02 s delay. The blendable move adds to any other motion on the
            // transform.
            MuSprite.DOBlendableMoveBy(Vector3.up * 1f, 0.15f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutQuint).SetDelay(0.02f).SetLink(MuSprite.gameObject);
        }

        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        public void PlayDrop()
        {
            Anim.SetTrigger("Drop");
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Stops a running jump so its callbacks cannot fire after disposal.
            if (_jumpCor != null)
            {
                _jumpCor.RemoveCor();
            }
        }
    }
}
