/*
 * Base class for a question bar that plays a question prompt on a repeating loop until the user
 * interacts. _isInLoop marks whether looping is wanted, and _questionCor holds the running loop
 * coroutine, which is owned by _refSObject. OnInteractiveCallback stops the current audio and
 * drops the coroutine. OnContinueCallback and ResetState start a fresh LoopShowGuide only when no
 * coroutine is tracked. Subclasses override the virtual hooks to fill in the bar, the loop body
 * and the first reading.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerQuestionBarBaseWidget : BaseWidget
    {
        protected HlTowerQuestionBarBaseWidget(Transform transform) : base(transform) { }
        protected CoroutineID _questionCor;
        protected bool _isInLoop;
        protected AudioClip _currentClip;
        protected IAudioPlaybackInfo _currentInfo;
        protected ISObject _refSObject;
        protected HlChallengeTowerProxy _towerProxy;
        protected float _loopIntervalTime = 5f;
        
        protected override void Initialize()
        {
            base.Initialize();
            // The SObjectInternal instance is the owner passed to Coroutine.Add; OnDispose
            // disposes it along with stopping playback.
            _refSObject = new SObjectInternal();
            _towerProxy = AppCore.Facade.GetProxy<HlChallengeTowerProxy>(nameof(HlChallengeTowerProxy));
        }
        
        protected override void OnDispose()
        {
            _refSObject?.Dispose();
            OnInteractiveCallback();
            base.OnDispose();
        }

        public virtual void InitQuestionBar(string[] str) { }

        public virtual void SetRightState() { }
        
        public virtual void ResetState()
        {
            // Resetting goes through OnContinueCallback, so a loop that is already running is kept
            // rather than duplicated.
            OnContinueCallback();
        }

        public virtual async void FirstReadQuestion()
        {
            _isInLoop = true;
        }

        public virtual void OnInteractiveCallback()//被交互时要先停止播放和对应的协程
        {
            _isInLoop = false;
            _currentInfo?.Stop();
            // The field is nulled after removal because OnContinueCallback only adds a coroutine
            // when _questionCor is null; if it were left set, continuing would never restart the
            // loop.
            SGlobal.CurrentScene?.Coroutine?.Remove(_questionCor);
            _questionCor = null;
        }

        public virtual void OnContinueCallback()
        {
            _isInLoop = true;
            if (_questionCor == null)
            {
                // The loop starts with a zero delay.
                _questionCor = SGlobal.CurrentScene.Coroutine.Add(_refSObject, LoopShowGuide(0));
            }
        }
        
        protected virtual IEnumerator LoopShowGuide(float delayTime)
        {
            yield return null;
        }
        
        protected void CheckIsForceChangeQuestionGuide()
        {
            // When the proxy allows the prompter guide, the local loop flag is cleared and the
            // question bar's playback is left to whoever handles the notification.
            if (AppCore.Facade.GetProxy<HlChallengeTowerProxy>(nameof(HlChallengeTowerProxy)).CheckCanPrompterGuide())
            {
                _isInLoop = false;
                //强制调用问题栏播放
                AppCore.Facade.SendNotification("homelandcmds_reset_start_question_guide");
            }
        }
    }
}
