/*
 * A question button that shows a word as its title, loads two audio clips for it, scales itself
 * in, and reacts to taps according to the answer state that other code sets.
 * ShowListenAndJudgeButton stores the first of two options from UnitTestingProxy as the read
 * character and loads its audio into _clip; it also loads the word's own audio into _currentClip,
 * which ReplaceVoice can later swap into _clip. Before SetAnswerState is called, a tap plays a
 * three-part title voice sequence. After it, a tap either only reports _clip's length or, when
 * SetAnswerRight(false) was called, plays the error voice followed by _clip. Init must run before
 * any other call, since it fetches the proxies and the title token source.
 */
using System.Threading;
using static Hotfix.Audio;
using Hotfix.ChineseCharacter.UnitTesting;
using static XPI.Aud;
using UnityEngine;
using Babybus.Evo.Gestures;
using System;
using DG.Tweening;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using PlayerLoopTiming = Cysharp.Threading.Tasks.PlayerLoopTiming;
using TMPro;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtCfListenAndJudgeButton : BaseWidget
    {
        private PlayAudioIconWidget _audioIcon;
        /// <summary>
        /// 音频加载
        /// </summary>
        private ResourceUtilityProxy _resourceUtility;
        /// <summary>
        /// 初始大小
        /// </summary>
        private Vector3 _scale;
        /// <summary>
        /// 当前汉字
        /// </summary>
        private string _word;
        /// <summary>
        /// 音频
        /// </summary>
        private AudioClip _clip;
        /// <summary>
        /// 是否响应点击
        /// </summary>
        private bool _canClick;
        //标题文本
        private TextMeshProUGUI _titleText;
        //标题听音 CancellationTokenSource
        private CancellationTokenSource _titleVoiceTokenSource;
        //正确选项是否点击了
        private bool _isAnswer;

        /// <summary>
        /// First of the two options from the proxy; its audio becomes _clip, which the title
        /// sequence and the error follow-up play.
        /// </summary>
        private string _readCharacter;
        private string[] _optionCharacters;
        private UnitTestingProxy _proxy;
        
        private UnitTestingCatchFishProxy _catchFishProxy;
        /// <summary>
        /// The shown word's own audio, which is only put into use through ReplaceVoice.
        /// </summary>
        private AudioClip _currentClip;
        /// <summary>
        /// Stops taps during the title sequence from starting it again; it is cleared only when the
        /// sequence finishes without cancellation, and ShowListenAndJudgeButton resets it.
        /// </summary>
        private bool _isPlayTitle;
        ////是否回答正确
        private bool _isAnswerRight = true;

        protected UtCfListenAndJudgeButton(Transform trans) : base(trans)
        {
        }

        public void Init(bool isAR)
        {
             
            var audio = BaseView.FindObject("喇叭", transform);
            _audioIcon = AddWidget<PlayAudioIconWidget>(audio.transform); 
            _audioIcon.SetSoundWaves(
                audio.transform.Find("喇叭2").gameObject,
                audio.transform.Find("喇叭3").gameObject
            );

            _titleText = transform.Find("题目/Text (TMP)").GetComponent<TextMeshProUGUI>();

            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy));
            _catchFishProxy = AppCore.Facade.GetProxy<UnitTestingCatchFishProxy>(nameof(UnitTestingCatchFishProxy));
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>(nameof(UnitTestingProxy));
           
            _scale = transform.localScale;
            // In AR mode the object is inactive; otherwise it starts at zero scale so
            // ShowListenAndJudgeButton can tween it back to the saved _scale.
            gameObject.SetActive(!isAR);
            transform.localScale = Vector3.zero;
            // Created here so the first PlayTitleVoice has a source to terminate.
            _titleVoiceTokenSource = AppCore.CreateTokenSource();
            gameObject.OnClick(() =>
            {
                // Taps are ignored until the show tween completes and again after hiding.
                if (_canClick)
                {
                    PlayWord();
                }
            });
        }

        public async void ShowListenAndJudgeButton(string word, Action callback)
        {
            _isAnswer = false;
            _isPlayTitle = false;
            _word = word;
            _titleText.text = _word;
            _optionCharacters = _proxy.GetTwoOptions();
            // Resets to right so that a wrong answer on the previous question doesn't make taps
            // play the error voice.
            SetAnswerRight(true);
            _readCharacter = _optionCharacters[0];
           
            _catchFishProxy.currentWord = _readCharacter;
            // With SuppressCancellationThrow the result comes as a tuple, and Item2 is the clip;
            // if the load is canceled, _clip is null and a later tap falls back to SetClip.
            var readResult = await _resourceUtility.LoadWordAudio(_readCharacter).SuppressCancellationThrow();
            _clip = readResult.Item2;
            // The widget may be disposed while the load is awaited; returning stops the method
            // from touching a dead transform.
            if (IsDisposed) {return;}

            var readCharacterClip = await _resourceUtility.LoadWordAudio(_word).SuppressCancellationThrow();
            _currentClip = readCharacterClip.Item2;
            if (IsDisposed) {return;}

            _canClick = false;
            // SetLink ends the tween together with the game object, so a destroyed button never
            // runs OnComplete.
            transform.DOScale(_scale, 0.5f).SetLink(gameObject).OnComplete(() =>
            {
                _canClick = true;
                callback?.Invoke();
            });
        }


        /// <summary>
        /// 播放正确音频
        /// </summary>
        public float PlayWord()
        {
            // Returns seconds for the caller to wait. Before an answer it returns 2.5 and starts
            // the title sequence. After a right answer it returns _clip.length but plays nothing
            // itself. After a wrong answer it returns 2.5 and starts the error voice. A missing
            // clip starts an async load of _word's audio and returns 0.
            if (_word == null)
            {
                return 0.0f;
            }
            
            if (_clip == null)
            {
                SetClip(_word);
                return 0.0f;
            }
            
            var length = 2.5f;
            
            _audioIcon?.Stop();
            if (!_isAnswer)
            {
                // The icon animates for a fixed 2.5 s, however long the title sequence runs.
                _audioIcon.Play(2.5f);
                PlayTitleVoice();
            }
            else
            {
                if (_isAnswerRight)
                {
                    length = _clip.length;
                }
                else
                {
                    PlayErrorVoice();
                }
            }

            return length;
        }

        public void SetAnswerRight(bool answerRight)
        {
            _isAnswerRight = answerRight;
        }

        public void SetAnswerState()
        {
            _isAnswer = true;
        }

        public async void PlayErrorVoice()
        {
            // Waits for the error voice to finish before replaying _clip, so the two don't
            // overlap.
            var clip = await Voice.PlayAsync("unittestingcommon.seg/audio/voice/vcs04006.ogg", Token);
            await UniTask.DelaySeconds(clip.Length);
                    
            if (IsDisposed) {return;}
            Audio.CharacterVoice.Play(_clip.name, _clip);
        }

        private async void PlayTitleVoice()
        {
            // Only one title sequence runs at a time, and none runs once the question is answered.
            if (_isAnswer || _isPlayTitle)
            {
                return;
            }

            _isPlayTitle = true;
            // Terminating the old source cancels the pending delays of any earlier sequence before
            // a fresh one starts.
            _titleVoiceTokenSource?.Terminate();
            _titleVoiceTokenSource = null;
            _titleVoiceTokenSource = AppCore.CreateTokenSource();
            
            var clip1 = Voice.Play("unittestingcommon.seg/audio/voice/vboss01028.ogg");
            await UniTask.DelaySeconds(clip1.Length, cancellationToken: _titleVoiceTokenSource.Token);

            float length = 0.0f;

            // With no clip the delay is 0, so the two voice lines play back to back.
            if (_clip != null)
            {
                var clipA = CharacterVoice.Play(_clip.name, _clip);
                length = clipA.Length;
            }
            await UniTask.DelaySeconds(length, cancellationToken: _titleVoiceTokenSource.Token);
            
            var clip2 = Voice.Play("unittestingcommon.seg/audio/voice/vboss01029.ogg");
            await UniTask.DelaySeconds(clip2.Length, cancellationToken: _titleVoiceTokenSource.Token);
            _isPlayTitle = false;
        }
        
        /// <summary>
        /// 获取汉字音频
        /// </summary>
        private async void SetClip(string word)
        {
            var clip = await _resourceUtility.LoadWordAudio(word).SuppressCancellationThrow();
            _clip = clip.Item2;
        }

        public void ReplaceVoice()
        {
            // A null word clip from the load leaves the current _clip in place.
            if (_currentClip != null)
            {
                _clip = _currentClip;
            }
        }

        public void HideListenAndJudgeButton()
        {
            _canClick = false;
            // Cancels a running title sequence at its next delay.
            _titleVoiceTokenSource?.Terminate();
            _titleVoiceTokenSource = null;
            // Kills the show tween first so that its OnComplete can't turn clicks back on after
            // the hide.
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.5f).SetLink(gameObject);
        }
    }
}
