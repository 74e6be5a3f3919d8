/*
 * Drives a listen-then-judge question button that shows a word, loads two audio clips, grows into
 * view and, on click, plays a spoken prompt sequence or, once answering has begun, the result
 * audio. Init must run first: it finds child objects, fetches the proxies, records the original
 * scale and hides the button at zero scale. ShowListenAndJudgeButton takes the first of two
 * options from UnitTestingProxy and puts its audio in _clip. It puts the shown word's own audio in
 * _currentClip, then tweens to full size and enables clicks. Callers then switch to answer mode
 * with SetAnswerState and SetAnswerRight, may swap clips with ReplaceVoice, and finish with
 * HideListenAndJudgeButton, which shrinks the button and cancels pending prompts.
 */
using System;
using System.Threading;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using static XPI.Aud;
using static XPI.Res;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// 听后判读的按钮
    /// </summary>
    public class ListenAndJudgeButton : BaseWidget
    {
        /// <summary>
        /// 播放朗读音效的图标
        /// </summary>
        private PlayAudioIconWidget _audioIcon;
        
        private ResourceUtilityProxy _resourceUtility;
        
        /// <summary>
        /// 按钮原本的大小
        /// </summary>
        private Vector3 _scale;
        
        /// <summary>
        /// 当前按钮对应的是什么词语
        /// </summary>
        private string _word;
        
        private AudioClip _clip;
        
        private bool _canClick = false;
        
        // 是否是答题状态
        private bool _isAnswer = false;

        /// <summary>
        /// 作答状态下是否回答正确
        /// </summary>
        private bool _isAnswerRight = true;

        /// <summary>
        /// 题目文字
        /// </summary>
        private TextMeshProUGUI _titleText;

        /// <summary>
        /// Cancels the running title voice sequence; it is replaced whenever a sequence starts and
        /// terminated on hide.
        /// </summary>
        private CancellationTokenSource _titleVoiceTokenSource;

        /// <summary>
        /// 要读的词语
        /// </summary>
        private string _readCharacter;
        
        /// <summary>
        /// 产生的2个选项
        /// </summary>
        private string[] _optionCharacters;
        
        private UnitTestingProxy _proxy;
        
        private IceCreamProxy _iceCreamProxy;

        /// <summary>
        /// Audio of the shown word itself, kept apart from _clip until ReplaceVoice swaps it in.
        /// </summary>
        private AudioClip _currentClip;

        /// <summary>
        /// Set while the title voice sequence runs, so repeated clicks do not start overlapping
        /// sequences.
        /// </summary>
        private bool _isPlayTitle = false;

        protected ListenAndJudgeButton(Transform trans) : base(trans)
        {
        }
        
        /// <summary>
        /// 初始化Button
        /// </summary>
        public void Init(bool isAR)
        {
            var audioIcon = FindObject("喇叭", transform);
            _audioIcon = this.AddWidget<PlayAudioIconWidget>(audioIcon.transform);
            _audioIcon.SetSoundWaves(
                audioIcon.transform.Find("喇叭2").gameObject,
                audioIcon.transform.Find("喇叭3").gameObject);
            _titleText = transform.Find("题目/Text (TMP)").GetComponent<TextMeshProUGUI>();
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>();
            _iceCreamProxy = AppCore.Facade.GetProxy<IceCreamProxy>();
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>();
            // The scale is recorded before it is zeroed because Show tweens back to this value;
            // swapping the two steps would make the button grow to zero.
            _scale = transform.localScale;
            gameObject.SetActive(!isAR);
            
            transform.localScale = Vector3.zero;

            _titleVoiceTokenSource = AppCore.CreateTokenSource();

            // Clicks are ignored until the show tween has finished and again after hiding.
            gameObject.OnClick(() =>
            {
                if (_canClick)
                {
                    PlayWord();
                }
            });
        }

        /// <summary>
        /// 显示
        /// </summary>
        public async void ShowListenAndJudgeButton(string word, Action callback)
        {
            //重置相关状态
            _isAnswer = false;
            // Reset for each question so the title prompt can play again for the new word.
            _isPlayTitle = false;

            _word = word;
            _titleText.text = _word;
            _optionCharacters = _proxy.GetTwoOptions();
            SetAnswerRight(true);
            //要读的发音读音效
            _readCharacter = _optionCharacters[0];
            _iceCreamProxy.currentWord = _readCharacter;
            var (a, clip) = await _resourceUtility.LoadWordAudio(_readCharacter).SuppressCancellationThrow();
            _clip = clip;
            // The widget may be disposed while audio loads, so each await is followed by a check
            // before the transform is touched.
            if (IsDisposed)
            { 
                return;
            }
            (a, clip) = await _resourceUtility.LoadWordAudio(_word).SuppressCancellationThrow();
            _currentClip = clip;
            if (IsDisposed)
            {
                return;
            }
            // Clicks stay off during the 0.5 s grow tween and, together with the callback, come on
            // only when it completes; SetLink stops the tween if the game object is destroyed.
            _canClick = false;
            transform.DOScale(_scale, 0.5f).SetLink(gameObject)
                .OnComplete(() =>
                {
                    _canClick = true;
                    callback?.Invoke();
                });
        }

        /// <summary>
        /// 播放词语语音
        /// </summary>
        public float PlayWord()
        {
            if (_word == null)
            {
                return 0;
            }
            // With no clip loaded, a background load starts and 0 is returned, so a later click
            // can play the clip.
            if (_clip == null)
            {
                SetClip(_word);
                return 0;
            }

            // The returned time tells the caller how long to wait: 2.5 s in the prompt state, the
            // clip length after a right answer (1.2 for a 1.2 s clip), and 2.5 s after a wrong one
            // while the error voice runs on its own.
            var time = 2.5f;
            _audioIcon?.Stop();
            if (!_isAnswer)
            {
                _audioIcon.Play(2.5f);
                PlayTitleVoice();
            }
            else
            {
                if (_isAnswerRight)
                {
                    // A right answer only reports the clip length; this method starts no sound in
                    // that case.
                    time = _clip.length;
                }
                else
                {
                    PlayErrorVoice();
                }
            }

            return time;
        }

        /// <summary>
        /// 设置作答状态下是否是回答正确
        /// </summary>
        public void SetAnswerRight(bool answerRight)
        {
            _isAnswerRight = answerRight;
        }
        
        /// <summary>
        /// 设置作答状态
        /// </summary>
        public void SetAnswerState()
        {
            _isAnswer = true;
        }
        
        /// <summary>
        /// 答题错误 播放语音
        /// </summary>
        public async void PlayErrorVoice()
        {
            await Audio.Voice.PlayAsync("unittestingcommon.seg/audio/voice/vcs04006.ogg", Token);
            //播放完之后再等一会
            await UniTask.DelaySeconds(_clip.length);
            if (IsDisposed)
            {
                return;
            }
            Audio.CharacterVoice.Play(_clip.name, _clip);
        }

        /// <summary>
        /// 延时播放题目语音
        /// </summary>
        private async void PlayTitleVoice()
        {
            // Skipped once answering has started or while a sequence is already running.
            if (_isAnswer || _isPlayTitle)
            {
                return;
            }
            _isPlayTitle = true;
            // A fresh token source means only this sequence is affected when the next one starts
            // or the button hides.
            _titleVoiceTokenSource?.Terminate();
            _titleVoiceTokenSource = null;
            _titleVoiceTokenSource = AppCore.CreateTokenSource();
            //别着急，我再说一遍
            await UniTask.DelaySeconds(Audio.Voice.Play("unittestingcommon.seg/audio/voice/vboss01028.ogg").Length, false,
                cancellationToken: _titleVoiceTokenSource.Token);
            //读音
            float clipLength = 0;
            // Each await lasts as long as the sound just started: the prompt, then the clip (0 s
            // if none is loaded), then the closing reminder.
            if (_clip != null)
            {
                clipLength = Audio.CharacterVoice.Play(_clip.name, _clip).Length;
            }

            await UniTask.DelaySeconds(clipLength, false, cancellationToken: _titleVoiceTokenSource.Token);
            //最后提醒再听一遍
            await UniTask.DelaySeconds(Audio.Voice.Play("unittestingcommon.seg/audio/voice/vboss01029.ogg").Length, false,
                cancellationToken: _titleVoiceTokenSource.Token);
            _isPlayTitle = false;
        }
        
        /// <summary>
        /// Background reload used by PlayWord; _clip only changes once loading finishes.
        /// </summary>
        async void SetClip(string word)
        {
            var (a, clip) = await _resourceUtility.LoadWordAudio(word).SuppressCancellationThrow();
            _clip = clip;
        }

        /// <summary>
        /// 替换为含单独读音的语音
        /// </summary>
        public void ReplaceVoice()
        {
            // The swap happens only if the word's own audio loaded; otherwise the option clip
            // stays.
            if (_currentClip != null)
            {
                _clip = _currentClip;
            }
        }
        
        /// <summary>
        /// 隐藏
        /// </summary>
        public void HideListenAndJudgeButton()
        {
            _canClick = false;
            // Stops any pending title voice sequence.
            _titleVoiceTokenSource?.Terminate();
            _titleVoiceTokenSource = null;
        
            // The show tween is killed first so its completion cannot re-enable clicks after
            // hiding.
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.5f).SetLink(gameObject);
        }
    }
}
