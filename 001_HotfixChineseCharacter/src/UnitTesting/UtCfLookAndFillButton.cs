/*
 * Shows a quiz card with a picture and a two-option phrase in which the target character is
 * swapped for its coloured pinyin, and plays the phrase audio. Init must run first, because it
 * caches the image, the text, both proxies and the resting scale, then shrinks the card to zero.
 * ShowLookAndFillButton picks a term, builds the text, loads two clips and a sprite one after
 * another, then grows the card back to that scale. PlayWord plays whichever clip is in
 * _clickAudioClip, which ReplaceVoice and ReplaceVoiceOnly can switch to the term clip.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtCfLookAndFillButton : BaseWidget
    {
        private Image                    _rawImage;
        private ResourceUtilityProxy     _resourceUtility;
        private Vector3                  _scale;
        private string                   _word;
        private AudioClip                _clip;
        private UnitTestingProxy         _proxy;
        private string                   _term;
        private TextMeshProUGUI          _pharseText;
        private AudioClip                _clickAudioClip;

        protected UtCfLookAndFillButton(Transform trans) : base(trans)
        {
        }

        public void Init(bool isAR)
        {
            _rawImage      = transform.Find("题目/图").GetComponent<Image>();
            _pharseText    = transform.Find("题目/组词").GetComponent<TextMeshProUGUI>();
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME);
            _proxy           = AppCore.Facade.GetProxy<UnitTestingProxy>(nameof(UnitTestingProxy));
            // The scale is saved before it is zeroed, so the show tween has the resting size as
            // its target.
            _scale = transform.localScale;
            gameObject.SetActive(!isAR);
            transform.localScale = Vector3.zero;
        }

        public async void ShowLookAndFillButton(string word, Action callback)
        {
            _word = word;

            var termStrs    = _proxy.GetCurrentWordData(_word).Terms;
            var termStrsLen = termStrs.Length;
            // Random.Range with int bounds excludes the max, so with two or more terms only index
            // 0 or 1 is picked. An empty array still indexes 0.
            _term = termStrs[termStrsLen >= 2 ? UnityEngine.Random.Range(0, 2) : 0];

            //设置词语颜色
            var termPinyins    = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(_word, _term);
            // The same index picks the character's pinyin from termPinyins and marks where the
            // character is replaced.
            var index     = _term.IndexOf(_word);
            var combinePinyin = "( <color=#FB9532><font=0>" + termPinyins[index] + "</font></color> )";
            var term     = _term;

            // 修改组词文本字号
            if (term.Length > 2)
            {
                // Example: a 2-character term with pinyin "kong" (4 letters) gets 55, and with
                // "zhuang" (6 letters) gets 40. Terms of three or more characters get 45 unless
                // the pinyin is longer than 4 letters.
                _pharseText.fontSize = termPinyins[index].Length > 4 ? 40 : 45;
            }
            else
            {
                _pharseText.fontSize = termPinyins[index].Length > 4 ? 40 : 55;
            }

            // Example: term "大树" with word "树" gives index 1, so the text becomes "大" followed by
            // the bracketed, coloured pinyin.
            term            = term.Remove(index, 1);
            term           = term.Insert(index, combinePinyin);
            _pharseText.text = term;

            var fail = false;
            (fail, _clip) = await _resourceUtility.LoadWordTermAudio(_word,_term).SuppressCancellationThrow();
            
            // Each load can be cancelled or outlive the widget. Returning here leaves the card at
            // zero scale, and the callback is never invoked.
            if (IsDisposed || fail)
            {
                return;
            }
            (fail, _clickAudioClip) = await _resourceUtility.LoadWordCombineTermAudio(_word,_term).SuppressCancellationThrow();
            
            if (IsDisposed || fail)
            {
                return;
            }
            // Item2 is the loaded sprite. A cancelled load yields null here.
            var sprite =  (await _proxy.GetTermSprite(_word,_term).SuppressCancellationThrow()).Item2;

            if(IsDisposed)
            {
                return;
            }
            
            if (sprite)
            {
                _rawImage.sprite = sprite;
                _rawImage.color = Color.white;
            }
            else
            {
                // A clear colour hides the image when no sprite is available, instead of showing
                // an empty white box.
                _rawImage.color = Color.clear;
            }

            // 显示动画
            transform.DOScale(_scale, 0.5f).SetLink(gameObject).OnComplete(() => { callback?.Invoke(); });
        }

        /// <summary>
        /// Returns the clip length in seconds so the caller can wait, or 0 when nothing plays. If
        /// _clip is missing, it starts loading word audio in the background and returns 0, so a
        /// later call can proceed.
        /// </summary>
        public float PlayWord()
        {
            if (_word == null)
            {
                return 0.0f;
            }
            if (_clip == null)
            {
                SetClip(_word);
                return 0.0f;
            }

            // This plays the combined clip, not _clip; while it is not loaded, zero is returned.
            if (_clickAudioClip == null)
            {
                return 0.0f;
            }
            Audio.CharacterVoice.Play(_clickAudioClip.name, _clickAudioClip);
            return _clickAudioClip.length;
        }

        /// <summary>
        /// Restores the plain term text, removing the pinyin markup, and makes PlayWord play the
        /// term clip.
        /// </summary>
        public void ReplaceVoice()
        {
            if (_clip != null)
            {
                _pharseText.text = _term;
                _clickAudioClip = _clip;
            }
        }

        public void ReplaceVoiceOnly()
        {
            if (_clip != null)
            {
                _clickAudioClip = _clip;
            }
        }

        /// <summary>
        /// Fire-and-forget: _clip is set whenever the load finishes, and it becomes null if the
        /// load is cancelled.
        /// </summary>
        private async void SetClip(string word)
        {
            (_, _clip) = await _resourceUtility.LoadWordAudio(word).SuppressCancellationThrow();
        }

        public void HideLookAndFillButton()
        {
            // Killing without completing stops a running show tween, so its OnComplete callback is
            // not fired.
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.5f).SetLink(gameObject);
        }
    }
}
