/*
 * Speaker button that shows a word's pinyin and speaks the word's audio when tapped.
 * ShowListenButton loads the clip, reusing the cached one when the word is unchanged. It then
 * grows the button to its stored scale, and only then enables taps and calls back. PlayWord plays
 * the clip, animates the icon for its length and returns that length. HideListenButton disables
 * taps and shrinks the button.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using static XPI.Aud;
using static XPI.Res;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtUfListenButton : BaseWidget
    {
        private PlayAudioIconWidget _audioIcon;
        private ResourceUtilityProxy _resourceUtility;
        private Vector3 _scale;
        private string _word;
        private AudioClip _clip;
        private bool _canClick;
        private TextMeshProUGUI _textMeshPro;
        private UnitTestingProxy _proxy;

        protected UtUfListenButton(Transform transform) : base(transform)
        {
        }

        public void Init(bool isAR)
        {
            var icon = FindObject("喇叭1", transform);
            _audioIcon = AddWidget<PlayAudioIconWidget>(icon.transform);
            _audioIcon.SetSoundWaves(new GameObject[]
            {
                icon.transform.Find("喇叭2").gameObject,
                icon.transform.Find("喇叭3").gameObject
            });
            _textMeshPro = transform.Find("拼音").GetComponent<TextMeshProUGUI>();
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>();
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>();
            _scale = transform.localScale;
            gameObject.SetActive(!isAR);
            transform.localScale = Vector3.zero;
            gameObject.OnClick(() =>
            {
                if (_canClick)
                {
                    PlayWord();
                }
            });
        }

        public async void ShowListenButton(string word, Action callback)
        {
            // Reloads only when no clip is cached or the word changed, so showing the same word
            // twice skips the second load. A cancelled load leaves _clip null, and the next show
            // retries.
            if (_clip == null || _word != word)
            {
                _word = word;
                _clip = (await _resourceUtility.LoadWordAudio(word).SuppressCancellationThrow()).Item2;
                if (IsDisposed)
                {
                    return;
                }
            }

            _canClick = false;
            _textMeshPro.text = _proxy.GetCurrentWordPinYin(word);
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
        /// Returns 0 and starts a background load when the clip is missing, so the caller should
        /// not wait; otherwise returns the clip length in seconds.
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

            Audio.CharacterVoice.Play(_clip.name, _clip);
            _audioIcon.Play(_clip.length);
            return _clip.length;
        }

        private async void SetClip(string word)
        {
            _clip = (await _resourceUtility.LoadWordAudio(word).SuppressCancellationThrow()).Item2;
        }

        public void HideListenButton()
        {
            _canClick = false;
            // Kills a running grow tween so its OnComplete cannot re-enable taps after hiding.
            transform.DOKill();
            transform
                .DOScale(Vector3.zero, 0.5f)
                .SetLink(gameObject);
        }
    }
}
