/*
 * Shows a hint picture for a word and plays that word's audio. Init stores the resting scale and
 * shrinks the card to zero. ShowLookButton loads the clip and texture only when needed, then grows
 * the card and calls back. PlayWord plays the clip and returns its length, or 0 and a background
 * load if the clip is missing.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtCfLookButton : BaseWidget
    {
        private RawImage _rawImage;
        private ResourceUtilityProxy _resourceUtility;
        private Vector3 _scale;
        private string _word;
        private AudioClip _clip;

        protected UtCfLookButton(Transform transform) : base(transform)
        {
        }

        public void Init(bool isAR)
        {
            _rawImage = BaseView.FindObject("RawImage",transform).GetComponent<RawImage>();
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME);
            _scale = transform.localScale;
            gameObject.SetActive(!isAR);
            transform.localScale = Vector3.zero;
        }

        public async void ShowLookButton(string word, Action callback)
        {
            // Loading is skipped when the same word is shown again with a texture already set. A
            // failed texture load leaves the texture null, so the next call retries.
            if (_rawImage.texture == null || _word != word)
            {
                // _word is set before the awaits, so PlayWord during loading already targets the
                // new word.
                _word = word;

                (_, _clip) = await _resourceUtility.LoadWordAudio(word).SuppressCancellationThrow();
                
                // The widget can be disposed while awaiting. Stopping here avoids touching
                // destroyed components.
                if(IsDisposed)
                {
                    return;
                }
                
                // Item2 is the texture, or null when the load is cancelled.
                var imgTexture =  (await _resourceUtility.LoadWordHintTexture(word).SuppressCancellationThrow()).Item2;

                if(IsDisposed)
                {
                    return;
                }
                    
                if (imgTexture)
                {
                    _rawImage.texture = imgTexture;
                    _rawImage.color = Color.white;
                }
                else
                {
                    _rawImage.color = Color.clear;
                }
            }

            // 显示动画
            transform.DOScale(_scale, 0.5f).SetLink(gameObject).OnComplete(() => { callback?.Invoke(); });
        }

        /// <summary>
        /// Returns seconds to wait: the clip length, or 0 when no word is set or the clip is still
        /// being loaded.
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

            Audio.CharacterVoice.Play(_clip.name, _clip);
            return _clip.length;
        }

        private async void SetClip(string word)
        {
            (_, _clip) = await _resourceUtility.LoadWordAudio(word).SuppressCancellationThrow();
        }

        /// <summary>
        /// DOKill stops the show tween without completing it, so its callback does not run before
        /// shrinking.
        /// </summary>
        public void HideLookButton()
        {
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.5f).SetLink(gameObject);
        }
    }
}
