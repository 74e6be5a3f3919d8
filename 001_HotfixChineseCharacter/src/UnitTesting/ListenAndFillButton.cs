/*
 * Shows a listen-and-fill prompt: a term with one character replaced by a blank, that character's
 * pinyin above it, and a speaker icon that plays audio when tapped. Init must run first, because
 * it resolves the proxies and child components and collapses the widget to zero scale.
 * ShowListenAndFillButton then picks a term, loads its audio, lays out the text and scales the
 * widget back up. _clickAudioClip is shared state that decides what a tap plays; the Replace
 * methods change it, and HideListenAndFillButton shrinks the widget and blocks taps again.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using App.Main;
using Babybus.Evo.Gestures;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class ListenAndFillButton : BaseWidget
    {
        private PlayAudioIconWidget _audioIcon;
        private ResourceUtilityProxy _resourceUtility;
        /// <summary>
        /// Captured in Init before the widget is collapsed; the show tween scales back to it.
        /// </summary>
        private Vector3 _scale;
        //词语
        private string _word;
        //音频
        private AudioClip _clip;
        /// <summary>
        /// Blocks taps while the widget is hidden or still scaling up.
        /// </summary>
        private bool _canClick;
        //词语的多义词
        private string _term;
        private UnitTestingProxy _proxy;
        private TextMeshProUGUI _titleText;
        private TextMeshProUGUI _pinYinText;
        private RectTransform _pinYinRect;
        
        private AudioClip _clickAudioClip;

        protected ListenAndFillButton(Transform trans) : base(trans)
        {
        }
        public void Init(bool isAR)
        {
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>(nameof(UnitTestingProxy));
            var bg = FindObject("喇叭", transform);
            _audioIcon = AddWidget<PlayAudioIconWidget>(bg.transform);
            _audioIcon.SetSoundWaves(bg.transform.Find("喇叭2").gameObject, bg.transform.Find("喇叭3").gameObject);
            _titleText = transform.Find("题目/Text (TMP)").GetComponent<TextMeshProUGUI>();
            _pinYinText = transform.Find("题目/拼音").GetComponent<TextMeshProUGUI>();
            _pinYinRect = transform.Find("题目/拼音").GetComponent<RectTransform>();
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy));
            _scale = transform.localScale;
            gameObject.SetActive(!isAR);
            transform.localScale = Vector3.zero;
            gameObject.OnClick(() =>
            {
                if (!_canClick) return;
                
                PlayWord();

            });
        }

        public async void ShowListenAndFillButton(string word, Action callback)
        {
            _titleText.text = "";
            _word = word;
            
            var terms = _proxy.GetCurrentWordData(_word).Terms;
            // Random.Range with integers excludes the upper bound, so a term list with two or more
            // entries uses index 0 or 1 at random, and later entries are never picked.
            _term = terms.Length >= 2 ? terms[UnityEngine.Random.Range(0, 2)] : terms[0];

            // The first tuple element is the cancellation flag, so !b means the load was not
            // cancelled. _clip keeps the full-term audio for ReplaceVoice, while taps play the
            // clip loaded next.
            var (b, clip) = await _resourceUtility.LoadWordTermAudio(_word, _term).SuppressCancellationThrow();
            _clip = clip;
            if (!b && !IsDisposed)
            {
                (b, _clickAudioClip) = await  _resourceUtility.LoadWordCombineTermAudio(_word, _term).SuppressCancellationThrow();
            }

            if (!b && !IsDisposed)
            {
                
                var strings = AppCore.Facade.GetProxy<TableDataProxy>(nameof(TableDataProxy))
                    .GetTermPinyins(_word,_term);
                // Position of the character inside the term; it selects the pinyin entry and where
                // the blank goes.
                var index = _term.IndexOf(_word);
                _pinYinText.text = strings[index];
                var str = "(  )";
                var s = _term;
                // Swaps one character for the blank, e.g. a three-character term with the word at
                // index 1 becomes first character + "(  )" + third character.
                s = s.Remove(index, 1);
                s = s.Insert(index, str);
                
                _titleText.text = s;
                // Puts the pinyin over the blank: longer terms use x = -59 + index * 59 (index 0,
                // 1, 2 gives -59, 0, 59), and two-character terms use -33 or 33.
                if (_term.Length > 2)
                {
                    _pinYinRect.anchoredPosition = new Vector2(-59f + index * 59, 82);
                }
                else
                {
                    _pinYinRect.anchoredPosition = new Vector2(index == 0 ? -33f : 33, 82);
                }
                _canClick = false;
                // SetLink ties the tween to the GameObject so it stops if the object is destroyed;
                // taps and the callback wait for the full 0.5 s.
                transform.DOScale(_scale, 0.5f).SetLink(gameObject).OnComplete(() =>
                {
                    
                    _canClick = true;
                    callback?.Invoke();
                });
                
            }
        }

        
        public float PlayWord()
        {
            if (_word == null)
            {
                return 0;
            }
            
            // With no clip loaded, the tap starts a load and plays nothing; a later tap plays the
            // loaded clip.
            if(_clickAudioClip == null) {
                SetClip(_word);
                return 0;
            }
            
            Audio.CharacterVoice.Play( _clickAudioClip.name,_clickAudioClip);

            _audioIcon.Play(_clickAudioClip.length);
            
            // Length in seconds lets callers wait for playback; 0 means nothing played.
            return _clickAudioClip.length;

        }
        /// <summary>
        /// Switches taps to the full-term audio and shows the whole term in place of the blank.
        /// </summary>
        public void ReplaceVoice()
        {
            if (_clip != null)
            {
                _clickAudioClip = _clip;
                _titleText.text = _term;

            }
        }
        
        /// <summary>
        /// Same switch as ReplaceVoice, but the blank stays visible.
        /// </summary>
        public void ReplaceVoiceOnly()
        {
            if (_clip != null)
            {
                _clickAudioClip = _clip;
            }
        }

        /// <summary>
        /// Fire-and-forget load that ignores the cancellation flag, so a cancelled load still
        /// overwrites _clickAudioClip with the default result.
        /// </summary>
        private async void SetClip(string word)
        {
            // 加载音频
            (_,_clickAudioClip) = await _resourceUtility.LoadWordCombineTermAudio(word,_term).SuppressCancellationThrow();
        }
        

        public void HideListenAndFillButton()
        {
            _canClick = false;
            // Kills any running show tween first, so its completion cannot re-enable taps or fire
            // the callback after hiding.
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.5f).SetLink(gameObject).OnComplete(() =>
            {
                _titleText.text = "";
            });
        }
    }
}
