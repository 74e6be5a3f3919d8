/*
 * Drives a speaker button for a listen-and-judge question. It shows the given word as the title,
 * picks the first of two proxy options as the character to read aloud, and preloads audio for both
 * that character and the word. Taps reach PlayWord only after the grow tween ends. Before
 * SetAnswerState, a tap plays a three-part title voice sequence; after it, the outcome follows
 * SetAnswerRight. HideListenAndJudgeButton cancels that sequence and shrinks the button.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using static XPI.Aud;
using static XPI.Res;
using PlayerLoopTiming = Cysharp.Threading.Tasks.PlayerLoopTiming;
using Babybus.Evo.Gestures;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtUfListenAndJudgeButton : BaseWidget
    {
        private PlayAudioIconWidget _audioIcon;
        private ResourceUtilityProxy _resourceUtility;
        private Vector3 _scale;
        private string _word;
        private AudioClip _clip;
        private bool _canClick;
        private TextMeshProUGUI _titleText;
        /// <summary>
        /// Recreated each time the title sequence starts, and terminated by
        /// HideListenAndJudgeButton to cut the sequence short.
        /// </summary>
        private CancellationTokenSource _titleVoiceTokenSource;
        private bool _isAnswer;
        private string _readCharacter;
        private string[] _optionCharacters;
        private UnitTestingProxy _proxy;
        private UnitTestingUnderSeaFishingProxy _uderSeaCatchFishProxy;

        protected UtUfListenAndJudgeButton(Transform trans) : base(trans)
        {
        }

        public void Init(bool isAR)
        {
            var icon = FindObject("喇叭", transform);
            _audioIcon = AddWidget<PlayAudioIconWidget>(icon.transform);
            _audioIcon.SetSoundWaves(new GameObject[]
            {
                icon.transform.Find("喇叭2").gameObject,
                icon.transform.Find("喇叭3").gameObject
            });
            _titleText = transform.Find("题目/Text (TMP)").GetComponent<TextMeshProUGUI>();
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>();
            _uderSeaCatchFishProxy = AppCore.Facade.GetProxy<UnitTestingUnderSeaFishingProxy>();
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>();
            _scale = transform.localScale;
            gameObject.SetActive(!isAR);
            transform.localScale = Vector3.zero;
            _titleVoiceTokenSource = AppCore.CreateTokenSource();
            gameObject.OnClick(() =>
            {
                if (_canClick)
                {
                    PlayWord();
                }
            });
        }

        public async void ShowListenAndJudgeButton(string word, Action callback)
        {
            // Clearing _isPlayTitle lets a new round start the title sequence even if an earlier
            // one was cancelled before it reset the flag.
            _isAnswer = false;
            _isPlayTitle = false;
            _word = word;
            _titleText.text = _word;
            // The first option is the character read aloud, which need not equal the displayed
            // word; the proxy's currentWord is set to it too.
            _optionCharacters = _proxy.GetTwoOptions(); 
            SetAnswerRight(true);
            _readCharacter = _optionCharacters[0];
            _uderSeaCatchFishProxy.currentWord = _readCharacter;
                
            _clip = (await _resourceUtility.LoadWordAudio(_readCharacter)
                .SuppressCancellationThrow()).Item2;
            if (IsDisposed)
            {
                return;
            }

            // _currentClip holds the displayed word's audio for ReplaceVoice; it is loaded here
            // but not played.
            _currentClip = (await _resourceUtility.LoadWordAudio(_word).SuppressCancellationThrow()).Item2;
            if (IsDisposed)
            {
                return;
            }
            _canClick = false;
            // Clicks stay disabled during the 0.5 s grow tween; SetLink ties the tween to the
            // GameObject so it dies with it.
            transform
                .DOScale(_scale, 0.5f)
                .SetLink(gameObject)
                .OnComplete(() =>
                {
                    _canClick = true;
                    callback?.Invoke();
                });
        }
        
        /// <summary>
        /// Returns the seconds a caller should wait: 0 when nothing is ready, 2.5 for the title
        /// sequence or a wrong answer, or the clip length after a right answer. With no clip it
        /// starts a load and returns 0, so a later tap can play it.
        /// </summary>
        public float PlayWord()
        {
            if (_word == null)
            {
                return 0;
            }

            if (_clip == null)
            {
                SetClip(_word);
                return 0;
            }

            var length = 2.5f;
            _audioIcon?.Stop();
            if (!_isAnswer)
            {
                _audioIcon.Play(2.5f);
                
                PlayTitleVoice();
            }
            else
            {
                // A right answer only reports the clip's length here; this branch starts no audio.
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

        public async void PlayErrorVoice()
        {
            // Waits for the fixed error voice to finish, then replays the character clip.
            await UniTask.DelaySeconds((await Audio.Voice.PlayAsync("unittestingcommon.seg/audio/voice/vcs04006.ogg", Token)).Length);
            if (!IsDisposed)
            {
                Audio.CharacterVoice.Play(_clip.name, _clip);
            }
        }

        private bool _isPlayTitle = false;
        private AudioClip _currentClip;
        private async void PlayTitleVoice()
        {
            if(_isAnswer){return;}//如果是在用户答题中则不播放
            // Stops a restart while a sequence runs; repeated taps only restart the icon
            // animation.
            if(_isPlayTitle){return;}
            _isPlayTitle = true;
            _titleVoiceTokenSource?.Terminate();
            _titleVoiceTokenSource = null;
            _titleVoiceTokenSource = AppCore.CreateTokenSource();
            // Intro voice, then the clip, then the closing voice, each awaited by its length; with
            // no clip the middle wait is zero. Terminating the token throws out before
            // _isPlayTitle is cleared.
            await UniTask.DelaySeconds(Audio.Voice.Play("unittestingcommon.seg/audio/voice/vboss01028.ogg").Length,
                cancellationToken: _titleVoiceTokenSource.Token);
            float lenth = 0f;
            if (_clip != null)
            {
                lenth = Audio.CharacterVoice.Play(_clip.name, _clip).Length;
            }

            await UniTask.DelaySeconds(lenth,
                cancellationToken: _titleVoiceTokenSource.Token);
            await UniTask.DelaySeconds(Audio.Voice.Play("unittestingcommon.seg/audio/voice/vboss01029.ogg").Length,
                cancellationToken: _titleVoiceTokenSource.Token);
            _isPlayTitle = false;
        }

        private async void SetClip(string word)
        {
            _clip = (await _resourceUtility.LoadWordAudio(word).SuppressCancellationThrow()).Item2;
        }

        public void SetAnswerRight(bool answerRight)
        {
            _isAnswerRight = answerRight;
        }

        public void SetAnswerState()
        {
            _isAnswer = true;
        }

        //说明已经上一关出过这个听字判读的题目，更换为答题正确的音频
        public void ReplaceVoice()
        {
            if (_currentClip != null)
            {
                _clip = _currentClip;   
            }      
        }


        private bool _isAnswerRight = true;

        public void HideListenAndJudgeButton()
        {
            _canClick = false;
            _titleVoiceTokenSource?.Terminate();
            _titleVoiceTokenSource = null;
            // Killing tweens first stops a pending grow tween, so its OnComplete cannot re-enable
            // clicks or run the callback.
            transform.DOKill();
            transform
                .DOScale(Vector3.zero, 0.5f)
                .SetLink(gameObject);
        }
    }
}
