/*
 * Controls a character through a single animator by firing named triggers, some paired with a
 * sound or effect. SetEatingEffect must run before PlayHappy, because PlayHappy plays the effect
 * it stores. PlayHungry returns the length of its clip so callers can time what follows. PlayTalk
 * with a callback plays a random voice line and waits for it to finish before invoking the
 * callback, unless the widget has been disposed.
 */
using System;
using Animancer;
using App.Main;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Rendering;
using Debug = UnityEngine.Debug;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtCfXiaodidaWidget : BaseWidget
    {
        public GameObject eatingEffect;
        Animator _animator;

        public void SetEatingEffect(GameObject effect)
        {
            eatingEffect = effect;
            // Parenting to this mouth bone and zeroing the local transform places the effect
            // exactly at the mouth, so it follows the jaw animation.
            Transform parent = transform.Find("Rectangle001/Rectangle002/XiaoDiDa_pt/ribcage/Head/Head_Down/Jaw_01/Zui_Down");
            eatingEffect.transform.SetParent(parent);
            eatingEffect.transform.localPosition = Vector3.zero;
            eatingEffect.transform.localEulerAngles=Vector3.zero;
            eatingEffect.transform.localScale = Vector3.one;
        }
        public  float PlayHungry()
        {
            _animator.SetTrigger("Hungry");
            Audio.Sound.Play("unittestingcatchfish.seg/audio/sound/sfxcgcs104.ogg");
            // The length comes from the controller's clip list by clip name, not from the state
            // being played. If no clip has that name, the method returns 0, so a caller waiting on
            // it does not wait at all.
            AnimationClip[] clips = _animator.runtimeAnimatorController.animationClips;
            foreach (var t in clips)
            {
                if (t.name== "太一_测试捕鱼_饥饿")
                {
                    return t.length;
                }
            }

            return 0;
        }

        public void PlaySad()
        {
            _animator.SetTrigger("Fail");
        }

        public void PlayHappy()
        {
            _animator.SetTrigger("Successful");
            EffectManager.PlayHolders(eatingEffect.name,eatingEffect);
            Audio.Sound.Play("unittestingcatchfish.seg/audio/sound/sfxcgcs106.ogg");
            
        }

        public void PlayTalk()
        {
          
            _animator.SetTrigger("Talk");
        }

        public async void PlayTalk(Action callback)
        {
            PlayTalk();
            string[] voices =
            {
                "unittestingcatchfish.seg/audio/voice/vcs05002.ogg",
                "unittestingcatchfish.seg/audio/voice/vcs05003.ogg",
                "unittestingcatchfish.seg/audio/voice/vcs05004.ogg"
            };
            // Random.Range with int arguments excludes the upper bound, so one of the three clips
            // is picked with indices 0 to 2.
            var info = await Audio.Voice.PlayAsync(voices[UnityEngine.Random.Range(0, voices.Length)], Token);
            // Disposal is checked after each await, so the callback never runs on a disposed
            // widget.
            if (IsDisposed)
            {
                return;
            }
            // When no voice info comes back, the callback runs at once without waiting.
            if (info!=null)
            {
                // Cancelling the token ends the wait without throwing. If the widget is not
                // disposed, the callback still runs early.
                await UniTask.Delay(TimeSpan.FromSeconds(info.Length), false, PlayerLoopTiming.Update, Token)
                    .SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return; 
                }
                
            }
            
             callback?.Invoke();
        }
      

        public void PlayIdle()
        {
            _animator.SetTrigger("Idle");
        }
        protected UtCfXiaodidaWidget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            _animator = transform.GetComponent<Animator>();
        }
    }
}
