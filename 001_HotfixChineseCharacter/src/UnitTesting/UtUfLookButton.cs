/*
 * Shows a word's hint texture and plays the word's audio when tapped, scaling in from zero on show
 * and back to zero on hide. Init must run first: it caches the image, the proxy and the authored
 * scale, and registers the click handler. ShowLookButton reloads audio and texture only when no
 * texture is set or the word has changed; otherwise it just replays the scale-in. Clicks reach
 * PlayWord only while _canClick is true, which is set when a show tween completes.
 */
using System;
using Babybus.CodingTools;
using Babybus.Evo.Gestures;
using DG.Tweening;
using static XPI.Aud;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtUfLookButton : BaseWidget
    {
        private RawImage _rawImage;
        private ResourceUtilityProxy _resourceUtility;
        private Vector3 _scale;
        private string _word;
        private AudioClip _clip;
        private bool _canClick;

        protected UtUfLookButton(Transform transform) : base(transform)
        {
        }

        public void Init(bool isAR)
        {
            _rawImage = BaseView.FindObject("RawImage", transform).GetComponent<RawImage>();
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");

            _scale = transform.localScale;

            gameObject.SetActive(!isAR);
            transform.localScale = Vector3.zero;
            // The handler checks _canClick, so taps during loading or the scale-in are ignored
            // once a reload has cleared it.
            gameObject.OnClick(() =>
            {
                if (_canClick)
                {
                    PlayWord();
                }
            });
        }

        public async void ShowLookButton(string word, Action callback)
        {
            // For the same word with a texture already present, both loads are skipped and only
            // the scale tween runs.
            if (_rawImage.texture == null || _word != word)
            {
                _word = word;

                bool gettingCancelled;
                (gettingCancelled, _clip) = await _resourceUtility.LoadWordAudio(_word)
                    .SuppressCancellationThrow();

                if (IsDisposed)
                {
                    return;
                }

                var (r, texture) =
                    await _resourceUtility.LoadWordHintTexture(_word).SuppressCancellationThrow();

                if (IsDisposed)
                {
                    return;
                }

                // Clicks stay disabled until the scale-in tween completes.
                _canClick = false;

                if (texture != null)
                {
                    _rawImage.texture = texture;
                    _rawImage.color = Color.white;
                }
                else
                {
                    _rawImage.color = Color.clear;
                }
            }

            // If HideLookButton kills this tween first, neither the click re-enable nor the
            // callback runs.
            transform.DOScale(_scale, 0.5f).SetLink(gameObject).OnComplete(() =>
            {
                _canClick = true;
                callback?.Invoke();
            });
        }

        /// <summary>
        /// Returns the clip length in seconds, or 0 when no word is set or the clip is still
        /// missing. A missing clip triggers a background reload, so a later call can play it.
        /// </summary>
        public float PlayWord()
        {
            if (_word == null) return 0;

            if (_clip == null)
            {
                SetClip(_word);

                return 0;
            }

            Audio.CharacterVoice.Play(_clip.name, _clip);
            return _clip.length;
        }

        private async void SetClip(string word)
        {
            var (gettingCancelled, clip) = await _resourceUtility.LoadWordAudio(word)
                .SuppressCancellationThrow();
            // Assigned even when the load was cancelled, which leaves _clip null.
            _clip = clip;
        }

        public void HideLookButton()
        {
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.5f).SetLink(gameObject);
        }
    }
}
