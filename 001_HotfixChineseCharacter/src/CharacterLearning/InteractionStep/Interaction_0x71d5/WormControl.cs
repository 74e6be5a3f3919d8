/*
 * Controls one worm slot: showing it with an emerge animation and an optional auto-hide timer,
 * retracting it, forwarding taps through the callback from InitWorm, and the eaten state. Timers
 * run as coroutines on RefSObject. _waitHideCor holds the auto-hide timer so that StopAutoHide and
 * StartAutoHide can pause and resume it. isShowing stays true until the retract or eat effect
 * ends, which keeps the slot from being reused too early. isShowingAndNotGoingIn and
 * _isReadyToGetEat drop as soon as hiding begins.
 */
using System;
using System.Collections;
using Babybus.Evo.Gestures;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x71d5
{
    public class WormControl : BaseWidgetWithSObject
    {
        public Transform Worm { get; private set; }
        public GameObject WormObj { get; private set; }
        public Animator Anim { get; private set; }

        public Collider Coll { get; private set; }

        public GameObject EffectObj { get; private set; }

        public Transform CharacterEffectPoint { get; private set; }

        public GameObject CharacterEffect { get; private set; }

        public GameObject ClickObj { get; private set; }

        /// <summary>
        /// True from ShowWorm until 0.367 s after HideWorm or 1.5 s after GetEat.
        /// </summary>
        public bool isShowing;

        /// <summary>
        /// Cleared at once by HideWorm; ShowGuide uses it to pick a worm that is still out.
        /// </summary>
        public bool isShowingAndNotGoingIn;

        /// <summary>
        /// Gates taps in OnPointerDown; set by ShowWorm and cleared by HideWorm.
        /// </summary>
        private bool _isReadyToGetEat;
        public string character;

        private CoroutineID _waitHideCor;
        private Action<WormControl> _onDownWorm;
        private Action<WormControl> _onHideWorm;

        protected override void Initialize()
        {
            base.Initialize();
            Worm = transform;
            Anim = Worm.GetComponentInChildren<Animator>(true);
            WormObj = Anim.gameObject;
            Coll = Worm.GetComponentInChildren<Collider>(true);
            WormObj.SetActive(false);
            // EffectObj and CharacterEffectPoint are the same grandchild, so the slot needs a
            // second child that has a child of its own.
            EffectObj = Worm.GetChild(1).GetChild(0).gameObject;
            CharacterEffectPoint = Worm.GetChild(1).GetChild(0);
            // Taps on the first child go to OnPointerDown.
            transform.GetChild(0).gameObject.OnDown(OnPointerDown);
        }

        public void InitWorm(Action<WormControl> onDownWorm, Action<WormControl> onHideWorm)
        {
            _onDownWorm = onDownWorm;
            _onHideWorm = onHideWorm;
        }

        public void ShowWorm(float duration)
        {
            _isReadyToGetEat = true;
            isShowing = true;
            isShowingAndNotGoingIn = true;
            WormObj.SetActive(true);
            Coll.enabled = true;
            PlayGetOut();
            // Random.Range with int arguments excludes the upper bound, so one of three clips,
            // with suffix 1 to 3, plays.
            Audio.Sound.Play($"z_0x71d5.seg/audio/sound/sfxcgxzyan1190{UnityEngine.Random.Range(1, 4)}.ogg");
            EffectObj.SetActive(false);
            EffectObj.SetActive(true);
            // Cancels any earlier timer so only the new duration applies; a zero or negative
            // duration leaves the worm out until it is tapped or hidden.
            StopAutoHide();
            if (duration > 0)
            {
                _waitHideCor = WaitToFireAciton(duration, HideWorm);
            }
        }

        public void SetClickable(bool clickable)
        {
            Coll.enabled = clickable;
        }

        public void HideWorm()
        {
            // Flags drop at once so taps and the guide ignore the retracting worm. isShowing waits
            // 0.367 s for the retract animation, which keeps GetWorm from reusing the slot.
            isShowingAndNotGoingIn = false;
            _isReadyToGetEat = false;
            StopAutoHide();
            PlayGetIn();
            WaitToFireAciton(0.367f, () =>
            {
                isShowing = false;
                WormObj.gameObject.SetActive(false);
            });
            // Invoked without a null check, so InitWorm must run before any hide.
            _onHideWorm.Invoke(this);
        }

        public void StopAutoHide()
        {
            if (_waitHideCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitHideCor);
            }
        }

        /// <summary>
        /// Resumes auto-hide with a fresh duration, and only while the worm is showing.
        /// </summary>
        public void StartAutoHide(float duration)
        {
            if (isShowing && duration > 0)
            {
                _waitHideCor = WaitToFireAciton(duration, HideWorm);
            }
        }

        public void OnPointerDown()
        {
            if (isShowing && _isReadyToGetEat)
            {
                _onDownWorm?.Invoke(this);
            }
        }

        public void GetEat()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            EffectObj.SetActive(false);
            EffectObj.SetActive(true);
            CharacterEffect.SetActive(false);
            CharacterEffect.transform.position = CharacterEffectPoint.position;
            CharacterEffect.SetActive(true);
            Coll.enabled = false;
            // Cancels every coroutine on this worm, including a pending auto-hide or retract step.
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            WormObj.gameObject.SetActive(false);
            // isShowing stays true for 1.5 s so the slot is not shown again while the effect
            // plays.
            WaitToFireAciton(1.5f, () =>
            {
                isShowing = false;
            });
        }

        public void PlayGetOut()
        {
            Anim.SetTrigger("GetOut");
        }

        public void PlayGetIn()
        {
            Anim.SetTrigger("GetIn");
        }

        private CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return RefSObject.StartCor(WaitToActon(d, ac));
        }

        private IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }


        protected WormControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            ClickObj = transform.GetChild(0).gameObject;
        }

        /// <summary>
        /// The path is resolved relative to outParent; EatWormControl passes its own parent.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            // 因为特效是在EatWorm的子物体下，所以要跳脱出来
            CharacterEffect = BaseView.FindObject("EatWorms/字特效", outParent);
        }
    }
}
