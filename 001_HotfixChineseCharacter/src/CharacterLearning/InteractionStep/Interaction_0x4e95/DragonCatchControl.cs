/*
 * Drives the dragon that catches falling fruit and then hands each fruit on, reporting whether the
 * player tapped during the catch. InitDragon stores the throw and tap callbacks and attaches the
 * tap handler. CatchFruit moves a fruit onto the dragon's fruit point and plays the catch clips.
 * AfterCatch, run by default 0.8 seconds later, starts WatiFinishCatch, which reads the tap flag,
 * picks the animation branch, returns the fruit to its pool parent and passes it to the throw
 * callback. The state field tracks the phase: 0 idle, 1 holding, 2 finishing untapped, 3 finishing
 * tapped.
 */
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;
using Babybus.Evo.Gestures;
using UnityEngine.Events;
using System.Collections;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e95
{
    public class DragonCatchControl : BaseWidgetWithSObject
    {
        public Transform Dragon { get; private set; }

        public Animator Anim { get; private set; }
        public Animator FruitAnim { get; private set; }

        public Babybus.Evo.Gestures.ClickEvent click;
        public Transform FruitPoint { get; private set; }
        public bool isInCatch = false;
        /// <summary>
        /// Set by a tap, cleared by every CatchFruit and read once by WatiFinishCatch, so a tap
        /// made before a catch starts is discarded.
        /// </summary>
        public bool isClicked = false;

        public Babybus.Evo.Gestures.ClickEvent touchCheck;
        /// <summary>
        /// 0 idle, 1 holding a fruit, 2 finishing without a tap, 3 finishing after a tap.
        /// </summary>
        public int state;
        FallingFruitItem _fruit;
        /// <summary>
        /// True from CatchFruit until the first AfterCatch, so later AfterCatch calls for the same
        /// catch do not start a second finish.
        /// </summary>
        bool _isWaitToThrow;
        public GameObject ClickHint { get; private set; }
        System.Action<FallingFruitItem, bool> _throwCallback;
        System.Action _downCallback;
        /// <summary>
        /// Remembered so that CatchFruit can clear an AfterCatch trigger left set on the animator
        /// by the previous catch.
        /// </summary>
        string _currentTrigger;

        protected DragonCatchControl(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The dragon is hidden until Show scales it up to 1.
            Dragon.localScale = Vector3.zero;
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Dragon = transform;
            Anim = FindObject("龙_NOani_0 (1)", transform).GetComponent<Animator>();
            FruitAnim = FindObject("龙_NOani_0 (1)/汉字新字教学@井_辰龙_抛水果_dj", transform).GetComponent<Animator>();
            FruitPoint = FindObject("龙_NOani_0 (1)/汉字新字教学@井_辰龙_抛水果_dj/pinguoguazai_Point001/水果点", transform).transform;
        }
        public void FindOutside(Transform outParent)
        {
            ClickHint = FindObject("互动Canvas/点击提示", outParent);
        }

        ILRSCoroutine.CoroutineID _waitToAfterCatchCor;
        public void Show()
        {
            Dragon.DOScale(1, 0.3f).SetLink(Dragon.gameObject);
        }

        public void SetCatchIdle()
        {
            Anim.SetTrigger("CatchIdle");
            state = 0;
        }

        public void InitDragon(Camera cam, System.Action<FallingFruitItem, bool> thorwCallback, System.Action downCallback)
        {
            _throwCallback = thorwCallback;
            _downCallback = downCallback;
            // The handler is attached first, then the ClickEvent component on the same object is
            // looked up so SetInteractable can toggle it. Taps stay off until
            // SetInteractable(true) is called.
            gameObject.OnClick(ClickEvent);
            touchCheck = gameObject.GetComponent<Babybus.Evo.Gestures.ClickEvent>();
            SetInteractable(false);
        }

        public void StopAnimation()
        {
            // Both animators are frozen together so the fruit clip stays in step with the dragon;
            // StartAnimation restores both speeds to 1.
            Anim.speed = 0;
            FruitAnim.speed = 0;
        }
        public void StartAnimation()
        {
            Anim.speed = 1;
            FruitAnim.speed = 1;
        }

        public void ClickEvent(ClickEvent clickEvent)
        {
            isClicked = true;
            // A tap only marks the current catch and notifies the owner. The marked value is acted
            // on later, in WatiFinishCatch.
            _downCallback?.Invoke();
        }

        public void SetInteractable(bool isInteractable)
        {
            touchCheck.enabled = isInteractable;
        }
        public void CatchFruit(FallingFruitItem f, bool isAutoAfter = true)
        {
            _isWaitToThrow = true;
            isClicked = false;
            // A fruit still held from an earlier catch goes back to its original parent before it
            // is replaced.
            if (_fruit != null)
            {
                _fruit.ResetParent();
            }
            _fruit = f;
            _fruit.Fruit.SetParent(FruitPoint);
            _fruit.Fruit.localPosition = Vector3.zero;
            if (_currentTrigger != null)
            {
                Anim.ResetTrigger(_currentTrigger);
            }
            Anim.Play("井_辰龙_接水果");
            FruitAnim.Play("井_辰龙_接水果_dj");
            state = 1;
            // Cancels any pending auto-finish so only the latest catch's timer runs. For example,
            // two catches 0.5 s apart finish once, 0.8 s after the second.
            if (_waitToAfterCatchCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToAfterCatchCor);
                _waitToAfterCatchCor = null;
            }
            // With isAutoAfter false, the caller must call AfterCatch itself, or the fruit stays
            // on the dragon.
            if (isAutoAfter)
            {
                _waitToAfterCatchCor = WaitToFireAciton(0.8f, () =>
                {
                    AfterCatch();
                });
            }
        }


        public void AfterCatch(float delay = 0)
        {
            if (_waitToAfterCatchCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToAfterCatchCor);
            }
            // The guard makes AfterCatch a no-op once the finish has started or when no catch is
            // pending.
            if (_isWaitToThrow)
            {
                ChineseCharacterUtility.StartCor(RefSObject, WatiFinishCatch(delay));
                _isWaitToThrow = false;
            }
        }

        IEnumerator WatiFinishCatch(float delay)
        {
            // Captured before the branch because the tapped branch clears isClicked. The captured
            // value decides both the effect below and the flag passed to the throw callback.
            bool isDropToWell = isClicked;
            if (isClicked)
            {
                Audio.Sound.PlayAsync("_segment#characterlearningmanager/audio/sound/sfxcgty01001.ogg", Token, false);
                state = 3;
                Anim.SetBool("IsDrop", false);
                FruitAnim.SetBool("IsDrop", false);
                _currentTrigger = "AfterCatch";
                Anim.SetTrigger(_currentTrigger);
                FruitAnim.SetTrigger(_currentTrigger);
                isClicked = false;
                yield return Coro.Wait(0.1f);
            }
            else
            {
                state = 2;
                Anim.SetBool("IsDrop", true);
                FruitAnim.SetBool("IsDrop", true);
                _currentTrigger = "AfterCatch";
                Anim.SetTrigger(_currentTrigger);
                FruitAnim.SetTrigger(_currentTrigger);
                yield return Coro.Wait(0.06f);
            }
            // An untapped catch plays the effect holder on the dragon's parent along with a sound;
            // a tapped catch plays only the sound started in its branch.
            if (!isDropToWell)
            {
                App.Main.EffectManager.PlayHolders("消失特效", transform.parent.gameObject);
                Audio.Sound.Play("z_0x4e95.seg/audio/sound/sfxcgxzjin11003.ogg", false);
            }
            state = 0;
            // The fruit is reparented before the callback, so the receiver gets a fruit no longer
            // attached to the animated point. _fruit is then cleared so the next CatchFruit does
            // not reparent it again.
            _fruit.ResetParent();
            _throwCallback.Invoke(_fruit, isDropToWell);
            _fruit = null;
        }

        public void PlayCatchNothing()
        {
            Anim.SetTrigger("CatchEmpty");
        }

        public void PlayHappy()
        {
            Anim.SetTrigger("Happy");
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        /// <summary>
        /// Runs ac after d seconds on RefSObject and returns the id that CatchFruit and AfterCatch
        /// use to cancel it.
        /// </summary>
        ILRSCoroutine.CoroutineID WaitToFireAciton(float d, System.Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }
        IEnumerator WaitToActon(float d, System.Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }
    }
}
