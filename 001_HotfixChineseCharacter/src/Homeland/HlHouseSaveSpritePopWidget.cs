/*
 * Shows a pop-up that scales in, plays a crying effect, a looping cry sound and a voice line, and
 * then closes when the user touches or clicks. A per-frame check starts once the voice line ends.
 * When the guide flag is set, the pop also closes itself two seconds later. Either way of closing
 * runs the stored callback and disposes the widget. RemoveUpdate is the shared cleanup step: it
 * kills the tweens, stops the loop sound and removes the per-frame hook.
 */
using XPI;
using System;
using DG.Tweening;
using static XPI.Aud;
using App.Main.Effects;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseSaveSpritePopWidget : BaseWidget
    {
        private Action _endCallback;
        private string _saveSpriteId;
        /// <summary>
        /// Held so that StopVoice can stop the looping cry. It is set back to null, so a second
        /// stop does nothing.
        /// </summary>
        private IAudioPlaybackInfo _loopCrySoundInfo;

        public void ShowPop(string saveSpriteId, Action callback = null, bool hasSaveSpritePopGuide = false)
        {
            _endCallback = callback;
            _saveSpriteId = saveSpriteId;
            transform.DOScale(1, 0.5f).SetLink(gameObject).OnComplete(() =>
            {
                FindObject ("EffectPlayer", transform).GetComponent<EffectPlayer> ().Play ("精灵哭泣特效");
               _loopCrySoundInfo = Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01175.ogg", true);
               float length = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01244.ogg").Length;
               // The delay is the voice clip's length, so the input check and the auto-close start
               // only after the voice line has finished.
               ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddTimeout(ILRuntime.Redstone.SGlobal.CurrentScene, () =>
               {
                   gameObject.HandleUpdateEvent(UpdateCheck);
                   if (hasSaveSpritePopGuide)
                   {
                       // 非首次触发
                       Log.Info("222非首次触发救精灵表现");
                       // During the 2s delay a tap still closes the pop through UpdateCheck. Its
                       // DOKill cancels this tween, so the callback cannot run twice.
                       transform.DOScale(0, 0.5f).SetDelay(2).SetLink(gameObject).OnComplete(() =>
                       {
                           // 非首次触发直接消失
                           if (IsDisposed) return;
                           _endCallback?.Invoke();
                           Dispose(true);
                       });
                   }
                   else
                   {
                       // 第一次触发
                       Log.Info("111这是首次触发救精灵表现");
                   }
               }, length, true);
            });
        }

        private void StopVoice()
        {
            if (_loopCrySoundInfo != null)
            {
                _loopCrySoundInfo.Stop(false, true);
                _loopCrySoundInfo = null;
            }
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            // The tap path has already run RemoveUpdate; running it again here does nothing more,
            // because StopVoice null-checks the handle.
            RemoveUpdate();
        }

        private void UpdateCheck()
        {
            // This is true on any frame with a touch, or on the frame the left mouse button goes
            // down.
            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
            {
                // 点击表现结束，移除Update检查
                RemoveUpdate();
                _endCallback?.Invoke();
                // Only the tap path reports the guide as completed; the automatic scale-out does
                // not.
                AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCompleteSaveSpritePopGuide();
                Dispose(true);
            }
        }

        private void RemoveUpdate()
        {
            if (transform != null)
            {
                transform.DOKill();
            }
            StopVoice();
            gameObject.UnHandleUpdateEvent(UpdateCheck);
        }

        protected HlHouseSaveSpritePopWidget(Transform transform) : base(transform)
        {
        }
    }
}
