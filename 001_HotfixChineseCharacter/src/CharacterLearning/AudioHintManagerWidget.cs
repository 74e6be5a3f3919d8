/*
 * Repeats a voice hint on a loop. A paused DOTween sequence waits hintInterval seconds, plays the
 * voice for the current key, runs the hint callback, then waits for the clip's length and starts
 * over. StartHint builds or rebuilds that sequence and, after an optional delay, starts it through
 * a timed call owned by RefSObject. StopHint cancels any pending start and rewinds the loop to its
 * paused start so it can be started again. _isHintOnced records whether the loop has fired since
 * the last start or stop, and with the only-first flag it decides whether later repeats run the
 * callback.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// 音效提示管理
    /// </summary>
    public class AudioHintManagerWidget : BaseWidgetWithSObject
    {
        /// <summary>
        /// 提示间隔
        /// </summary>
        public float hintInterval = 5f;
        
        /// <summary>
        /// 隐形Tween
        /// </summary>
        private Tween _hintTween;
        /// <summary>
        /// 音效Key
        /// </summary>
        private string _hintAudioKey;
        /// <summary>
        /// 音效信息
        /// </summary>
        private IAudioPlaybackInfo _hintInfo;
        /// <summary>
        /// 提示回调
        /// </summary>
        private System.Action _hintCallback;
        /// <summary>
        /// 等待开始提示Cor
        /// </summary>
        private ITimeHandler _waitToStartHintCor;
        /// <summary>
        /// 是否已经第一次提示
        /// </summary>
        private bool _isHintOnced = false;
        /// <summary>
        /// 是否只在首次提示时执行回调
        /// </summary>
        private bool _isCallbackOnlyFirstHint = false;

        protected AudioHintManagerWidget(Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// 设置提示回调，有提示时，会调用对应的回调，让处理对应内容
        /// </summary>
        /// <param name="hintCallback"></param>
        /// <param name="onlyFirstHint"> 是否只在首次提示时执行回调</param>
        public void SetHintCallback(System.Action hintCallback, bool onlyFirstHint = false)
        {
            // The callback is read each time the loop fires, so a new one applies from the next
            // hint without a rebuild.
            _hintCallback = hintCallback;
            _isCallbackOnlyFirstHint = onlyFirstHint;
        }
        
        /// <summary>
        /// 清理掉提示回调
        /// </summary>
        public void ClearHintCallback()
        {
            _hintCallback = null;
        }

        /// <summary>
        /// 单次提示
        /// </summary>
        /// <param name="key"></param>
        public void HintOnce(string key = null)
        {
            // The looping hint is rewound and stays paused after this; only StartHint runs it
            // again.
            StopHint();
            // A null key replays the last key.
            if (key != null)
            {
                _hintAudioKey = key;
            }
            
            // Keeping the playback lets StopHint(true) stop this latest voice.
            _hintInfo = Audio.Voice.Play(_hintAudioKey, false);
        }
        
        /// <summary>
        /// 开始提示
        /// </summary>
        /// <param name="key"></param>
        /// <param name="delay"></param>
        public void StartHint(string key = null, float delay = 0f)
        {
            // A different key forces a rebuild so the loop plays the new clip and waits for its
            // length.
            if (key != null && _hintAudioKey != key)
            {
                _hintAudioKey = key;
                SetHint();
            }

            // Covers the first call with no key. After a rebuild above the tween exists and this
            // is skipped.
            if (_hintTween == null)
            {
                SetHint();
            }

            // Cancels an earlier pending start so repeated calls do not queue several starts.
            if (_waitToStartHintCor != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitToStartHintCor);
            }

            // Plays from the current position. After a rebuild or StopHint that is 0, so with
            // delay 2 and hintInterval 5 the first voice sounds after about 7 seconds.
            _waitToStartHintCor = ChineseCharacterUtility.Invoke(RefSObject, delay, () => { _hintTween.PlayForward(); });
            // The next firing counts as the first, so it runs the callback even when only the
            // first hint should.
            _isHintOnced = false;
        }
        
        /// <summary>
        /// 停止提示
        /// </summary>
        public void StopHint(bool stopVoice = false)
        {
            if (stopVoice && _hintInfo != null)
            {
                _hintInfo.Stop(false, true);
            }
            
            if (_waitToStartHintCor != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitToStartHintCor);
            }

            if (_hintTween != null)
            {
                // Pausing and rewinding, not killing, keeps the sequence so StartHint can reuse
                // it. SetAutoKill(false) keeps it alive.
                _hintTween.Pause();
                _hintTween.Goto(0, false);
            }

            _isHintOnced = false;
        }

        private void SetHint()
        {
            if (_hintTween != null)
            {
                // Kills the old sequence so two loops never run at once.
                _hintTween.Kill();
            }

            var audioLen = 0f;
            // With a null or empty key the wait after the callback is 0.
            if (!string.IsNullOrEmpty(_hintAudioKey))
            {
                var clip = Audio.Voice.Loader.Load(_hintAudioKey, XPI.Sys.Info.Language, false);
                audioLen = clip.length;
            }

            // One cycle is hintInterval plus the clip length, for example 5 + 3 = 8 seconds
            // between voice starts. SetLink ties the tween to this GameObject.
            _hintTween = DOTween.Sequence().SetLink(gameObject)
                .AppendInterval(hintInterval)
                .AppendCallback(() =>
                {
                    if (_hintAudioKey != null)
                    {
                        _hintInfo = Audio.Voice.Play(_hintAudioKey, false);
                    }
                
                    // With the only-first flag the callback runs on the first firing only. Without
                    // it, it runs on every firing.
                    if (_isHintOnced)
                    {
                        if (!_isCallbackOnlyFirstHint) // 如果不是只在第一次提示时执行回调，那么就是每次提示都会执行回调
                        {
                            _hintCallback?.Invoke();
                        }
                    }
                    else
                    {
                        _hintCallback?.Invoke();
                    }

                    _isHintOnced = true;
                })
                .AppendInterval(audioLen)
                .SetLoops(-1)
                .SetAutoKill(false);

            // Left paused at position 0 until StartHint's delayed call plays it.
            _hintTween.Pause();
            _hintTween.Goto(0, false);
        }

        protected override void OnDispose()
        {
            // The base call disposes RefSObject.
            base.OnDispose();
            if (_hintTween != null)
            {
                _hintTween.Kill();
                _hintTween = null;
            }

            // The tween is already null here, so this only stops the voice and cancels a pending
            // start.
            StopHint(true);
        }
    }
}
