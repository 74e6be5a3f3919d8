/*
 * Runs one ostrich in a tap game where it lays an egg that can be tapped before it breaks.
 * BeginInsEgg starts a timed DOTween sequence that plays the lay trigger, shows and grows the egg,
 * has the egg controller crack it, and finally breaks it. OnPointerDown reads the animator's
 * current state: a tap in the first checked state before laying plays a miss. A tap in the second
 * state while isReady is set cancels the sequence, moves the character effect onto the ostrich,
 * hides the egg and reports the egg position. Both a successful tap and the end of the sequence
 * restart WaitToIdle, which waits for the first state, clears triggers, hides the egg, re-arms
 * isReadyToInsEgg and calls back unless isFinishGame is set.
 */
using System;
using Babybus.Evo.Gestures;
using DG.Tweening;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7ad9
{
    /// <summary>
    /// 汉字新字教学@鸵鸟_站_NOani_0
    /// </summary>
    public class OstrichController_030 : BaseWidgetWithSObject
    {
        public int           ostrichNum;
        public string[]      triggers;
        public bool          isReadyToInsEgg = true;
        public bool          isReady;
        public bool          isFinishGame;
        public GameObject    StandEffect     { get; private set; }
        public GameObject    CharacterEffect { get; private set; }
        public BoxCollider   Box             { get; private set; }
        public Animator      Anim            { get; private set; }
        public GameObject    EggPre          { get; private set; }
        private OstrichEggController_030 _eggCtrl;
        private bool                     _isBeginInsEgg;
        private Action<Vector3>          _hitCallBack;
        private Action                   _finishBreak;
        private Action<int>              _backIdleStateCallBack;
        private Action<float,int>        _downCallBack;
        private Tween                    _insEggTween;
        private CoroutineID              _waitIdleCor;

        public void Init(Action<Vector3> hitCallBack, Action<int> backIdleStateCallBack, Action eggFinishBreak,
            Action<float, int> downCallBack)
        {
            // ResetAllTrigger clears exactly these names, so any new trigger used with Anim must
            // be added here or it may stay set after the return to the waiting state.
            triggers              = new string[] { "HitFalse", "HitSuccess", "InsEgg", "EggBreak", "Stand", "Finish"};
            // The egg widget is built on the object InitFinder stored in EggPre, so EggPre must
            // already be found when Init runs.
            _eggCtrl              = AddWidget<OstrichEggController_030>(EggPre.transform);
            _eggCtrl.FindOutside(transform);
            _hitCallBack          = hitCallBack;
            _finishBreak          = eggFinishBreak;
            _backIdleStateCallBack = backIdleStateCallBack;
            _downCallBack          = downCallBack;
            gameObject.OnClick(OnPointerDown);
        }
        public void SetCharacter(GameObject characterEffect)
        {
            CharacterEffect = characterEffect;
        }

        public void OnPointerDown()
        {
            // Fires on every tap, before any state check, with 8 and this ostrich's number.
            _downCallBack?.Invoke(8,ostrichNum);
            if (Anim.GetCurrentAnimatorStateInfo(0).IsName("鸵鸟_站_待机"))
            {
                // _isBeginInsEgg is true only in the 0.25 s between the lay callback and the egg
                // appearing, so a tap in that window plays no miss.
                if (!_isBeginInsEgg)
                {
                    PlayAnimState("HitFalse");
                    Audio.Sound.Play("z_0x7ad9.seg/audio/sound/sfxcgxzzhan10604.ogg");
                }
            }
            else if (Anim.GetCurrentAnimatorStateInfo(0).IsName("鸵鸟_站_下蛋待机"))
            {
                // isReady is set when the egg appears and cleared on a successful tap or when the
                // egg breaks, so each egg scores at most once.
                if (isReady)
                {
                    isReady = false;
                    // Kill without completing skips OnComplete, which stops the crack and break
                    // steps and leaves the dead tween in _insEggTween until BeginInsEgg replaces
                    // it.
                    if (_insEggTween != null) _insEggTween.Kill();
                    PlayStandEffect();
                    Audio.Sound.Play("z_0x7ad9.seg/audio/sound/sfxcgxzzhan10605.ogg");
                    PlayAnimState("Stand");
                    PlayAnimState("HitSuccess");
                    AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                    // Turning the effect off before moving it and back on afterwards restarts it
                    // at the ostrich's position.
                    CharacterEffect.SetActive(false);
                    CharacterEffect.transform.position = transform.position;
                    CharacterEffect.SetActive(true);
                    EggPre.SetActive(false);
                    _hitCallBack?.Invoke(_eggCtrl.transform.position);
                    // Removing an earlier WaitToIdle keeps only one waiting coroutine alive.
                    if (_waitIdleCor != null)
                    {
                        ChineseCharacterUtility.RemoveCor(_waitIdleCor);
                    }

                    _waitIdleCor = ChineseCharacterUtility.StartCor(RefSObject, WaitToIdle());
                }
            }
        }

        public void PlayDestroy()
        {
            // SetLink ties the scale tween to the object, so destroying it ends the tween.
            transform.DOScale(0, 0.3f).SetLink(gameObject);
        }

        public void PlayAnimState(string stateName)
        {
            Anim.SetTrigger(stateName);
        }

        public void BeginInsEgg()
        {
            if (_insEggTween != null) _insEggTween.Kill();
            // Timeline: at 0 s lay sound and trigger; at 0.25 s the egg grows from scale 0 to 1
            // over 0.2 s and becomes tappable; at 2.25 s cracking starts; at 5.25 s the egg
            // breaks, isReady is cleared and _finishBreak runs. A successful tap before 5.25 s
            // kills the remaining steps.
            _insEggTween = DOTween.Sequence().SetLink(gameObject)
                .AppendCallback(() =>
                {
                    Audio.Sound.Play("z_0x7ad9.seg/audio/sound/sfxcgxzzhan10601.ogg");
                    PlayAnimState("InsEgg");
                    _isBeginInsEgg = true;
                }).AppendInterval(0.25f).AppendCallback(() =>
                {
                    isReady        = true;
                    _isBeginInsEgg = false;
                    // Scale, material value and animator pose are all reset here because the same
                    // egg object is reused for every lay.
                    EggPre.transform.localScale = Vector3.zero;
                    EggPre.SetActive(true);
                    _eggCtrl.SetEggMatFloat();
                    _eggCtrl.SetBeginState();
                    EggPre.transform.DOScale(1,0.2f).SetEase(Ease.Linear).SetLink(EggPre.gameObject);
                }).AppendInterval(2f).AppendCallback(() =>
                {
                    _eggCtrl.BeginBreak();
                    Audio.Sound.Play("z_0x7ad9.seg/audio/sound/sfxcgxzzhan10602.ogg");
                }).AppendInterval(3).AppendCallback(() =>
                {
                    _eggCtrl.PlayBreakFinish();
                    PlayAnimState("EggBreak");
                    Audio.Sound.Play("z_0x7ad9.seg/audio/sound/sfxcgxzzhan10603.ogg");
                    Audio.Sound.Play("z_0x7ad9.seg/audio/sound/sfxcgxzzhan10606.ogg");
                    isReady = false;
                    _finishBreak?.Invoke();
                    if (_waitIdleCor != null)
                    {
                        ChineseCharacterUtility.RemoveCor(_waitIdleCor);
                    }

                    _waitIdleCor = ChineseCharacterUtility.StartCor(RefSObject, WaitToIdle());
                })
                .OnComplete(() =>
                {
                    _insEggTween = null;
                });
        }

        private System.Collections.IEnumerator WaitToIdle()
        {
            // Polls once per frame; if the animator never reaches this state, nothing after the
            // loop runs.
            while (!Anim.GetCurrentAnimatorStateInfo(0).IsName("鸵鸟_站_待机"))
            {
                yield return new WaitForEndOfFrame();
            }
            ResetAllTrigger();

            EggPre.SetActive(false);
            isReadyToInsEgg = true;
            // With isFinishGame set the egg is still hidden and isReadyToInsEgg still set, only
            // the callback is skipped.
            if (!isFinishGame)
            {
                _backIdleStateCallBack?.Invoke(ostrichNum);
            }
        }

        private void ResetAllTrigger()
        {
            for (int i = 0; i < triggers.Length; i++)
            {
                Anim.ResetTrigger(triggers[i]);
            }
        }

        public void PlayStandEffect()
        {
        }
        
        public void Pause()
        {
            // Only the lay sequence is paused; the egg's own tweens and a running WaitToIdle go
            // on.
            _insEggTween?.Pause();
        }

        public void Continue()
        {
            // PlayForward resumes the paused sequence from where it stopped.
            _insEggTween?.PlayForward();
        }

        protected OstrichController_030(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Box   = gameObject.GetComponent<BoxCollider>();
            // The Animator sits on a named child rather than on this widget's root.
            Anim  = BaseView.FindObject("汉字新字教学@鸵鸟_站_NOani_0", transform).GetComponent<Animator>();
            EggPre = BaseView.FindObject("鸵鸟蛋", transform);
        }

        public void FindOutside(Transform outParent)
        {
            CharacterEffect = BaseView.FindObject("字特效", outParent);
        }
    }
}
