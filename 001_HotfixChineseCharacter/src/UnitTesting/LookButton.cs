/*
 * Shows a hint picture for a word and plays the word's audio when tapped. ShowLookButton loads the
 * audio and the hint texture only when the word changed or no texture is set yet. It then grows
 * the widget from zero to the scale captured in Init. Clicks are accepted only after that grow
 * tween completes, and PlayWord reports the clip length so callers can time follow-up steps.
 */
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class LookButton : BaseWidget
    {
        private RawImage _rawImage;

        private ResourceUtilityProxy _resourceUtility;

        private Vector3 _scale;
        private string _word;
        private AudioClip _clip;

        private bool _canClick;

        protected LookButton(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Must run before ShowLookButton, because it saves the target scale, collapses the widget
        /// and registers the click handler.
        /// </summary>
        public void Init(bool isAR)
        {
            _rawImage = BaseView.FindObject("RawImage", transform).GetComponent<RawImage>();
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _scale = transform.localScale;
            this.gameObject.SetActive(!isAR);
            transform.localScale = Vector3.zero;
            // Taps while _canClick is false, for example during the grow tween, are ignored.
            gameObject.OnClick(() =>
            {
                if (_canClick)
                {
                    PlayWord();
                }
            });
        }

        public async void ShowLookButton(string word, System.Action callback)
        {
            // Showing the same word again with a texture already set skips both loads and only
            // replays the grow tween.
            if (_rawImage.texture == null || this._word != word)
            {
                _word = word;

                var (fail, resClip) = await _resourceUtility.LoadWordAudio(word).SuppressCancellationThrow();
                _clip = resClip;
                if (IsDisposed)
                    return;

                var (texturePathFail, resTexture2D) = await _resourceUtility.LoadWordHintTexture(word).SuppressCancellationThrow();
                if (IsDisposed)
                    return;
                // Clicks stay disabled from here until the grow tween's OnComplete re-enables
                // them.
                _canClick = false;
                if (resTexture2D != null)
                {
                    _rawImage.texture = resTexture2D;
                    _rawImage.color = Color.white;
                }
                else
                {
                    // A missing texture leaves the image transparent instead of showing an old
                    // hint.
                    _rawImage.color = Color.clear;
                }
            }

            this.transform.DOScale(_scale, 0.5f).SetLink(gameObject).OnComplete(() =>
            {
                _canClick = true;
                callback?.Invoke();
            });
        }

        private async void SetClip(string word)
        {
            var (loadWordClipPathFail, resAudioClip) = await _resourceUtility.LoadWordAudio(word).SuppressCancellationThrow();
            _clip = resAudioClip;
        }

        /// <summary>
        /// If the clip is not loaded yet, this starts a background load and returns 0 without
        /// sound, so a later call can play it.
        /// </summary>
        public float PlayWord()
        {
            if (_word == null)
                return 0;
            if (_clip == null)
            {
                SetClip(_word);
                return 0;
            }
            
            Audio.CharacterVoice.Play(_clip.name, _clip, null);
            return _clip.length;
        }

        public void HideLookButton()
        {
            // Killing active tweens first keeps an unfinished show tween from overriding the
            // shrink.
            transform.DOKill();
            this.transform.DOScale(Vector3.zero, 0.5f).SetLink(this.gameObject);
        }
    }
}
