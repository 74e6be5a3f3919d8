/*
 * Shows a term that contains the current word, with that word's character replaced by its pinyin
 * markup, plus a hint image for the term, and scales in from zero when shown. Init must run first:
 * it finds the child views and proxies and records the authored scale. ShowLookAndFillButton loads
 * two clips and a sprite in order, and each step after an await checks IsDisposed. Its two clips
 * feed PlayWord. ReplaceVoice and ReplaceVoiceOnly swap the playable clip for the term audio.
 * HideLookAndFillButton reverses the scale.
 */
using System;
using Babybus.CodingTools;
using Babybus.Evo.Gestures;
using DG.Tweening;
using static XPI.Aud;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Color = UnityEngine.Color;
using Vector3 = UnityEngine.Vector3;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtUfLookAndFillButton : BaseWidget
    {
        private Image _rawImage;
        private ResourceUtilityProxy _resourceUtility;
        private Vector3 _scale;
        private string _word;
        private AudioClip _clip;
        private UnitTestingProxy _proxy;
        private string _term;
        private TextMeshProUGUI _pharseText;
        private AudioClip _clickAudioClip;

        protected UtUfLookAndFillButton(Transform trans) : base(trans)
        {
        }

        public void Init(bool isAR)
        {
            _rawImage = transform.Find("题目/图").GetComponent<Image>();
            _pharseText = transform.Find("题目/组词").GetComponent<TextMeshProUGUI>();
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy");

            // The scale is stored before zeroing it, so that the show tween can restore it.
            _scale = transform.localScale;

            gameObject.SetActive(!isAR);
            transform.localScale = Vector3.zero;
        }

        public async void ShowLookAndFillButton(string word, Action callback)
        {
            _word = word;

            var termIds = _proxy.GetCurrentWordData(_word).Terms;
            // Random.Range with ints excludes its upper bound, so with two or more terms the
            // choice is index 0 or 1. With one term it is index 0.
            _term = termIds.Length >= 2 ? termIds[Random.Range(0, 2)] : termIds[0];

            var pinyins = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(_word, _term);
            // The code takes idx as the word's character position in the term and uses it to index
            // the pinyin array. For example, with a 3-character term and the word at position 1,
            // pinyins[1] replaces the middle character.
            var idx = _term.IndexOf(_word);
            var pinyin = $"( <color=#FB9532><font=0>{pinyins[idx]}</font></color> )";
            var text = _term;
            // Terms longer than 2 characters use 45, and shorter ones use 55. A pinyin longer than
            // 4 characters forces 40 in either case.
            if (text.Length > 2)
            {
                _pharseText.fontSize = pinyins[idx].Length > 4 ? 40f : 45f;
            }
            else
            {
                _pharseText.fontSize = pinyins[idx].Length > 4 ? 40f : 55f;
            }

            // Remove followed by Insert at the same index swaps exactly one character for the
            // markup string.
            text = text.Remove(idx, 1);
            text = text.Insert(idx, pinyin);
            _pharseText.text = text;

            bool gettingCancelled;
            (gettingCancelled, _clip) = await _resourceUtility.LoadWordTermAudio(_word, _term, null)
                .SuppressCancellationThrow();

            // After each await the widget may have been disposed or the load cancelled. Returning
            // here skips all UI work, and the callback is never invoked.
            if (IsDisposed || gettingCancelled)
            {
                return;
            }

            (gettingCancelled, _clickAudioClip) =
                await _resourceUtility.LoadWordCombineTermAudio(_word, _term).SuppressCancellationThrow();

            if (IsDisposed || gettingCancelled)
            {
                return;
            }


            // 显示提示图片
            var sprite = (await _proxy.GetTermSprite(_word, _term).SuppressCancellationThrow()).Item2;

            // Cancellation of the sprite load is not checked. The sprite from a cancelled load
            // falls to the null branch, which makes the image transparent.
            if (IsDisposed)
            {
                return;
            }

            if (sprite != null)
            {
                _rawImage.sprite = sprite;
                _rawImage.color = Color.white;
            }
            else
            {
                _rawImage.color = Color.clear;
            }


            // 组词图片完成的回调
            transform.DOScale(_scale, 0.5f).SetLink(gameObject)
                .OnComplete(() => callback?.Invoke());
        }

        /// <summary>
        /// Returns the length in seconds of the clip it starts, or 0 when nothing plays. When _clip
        /// is empty it starts a background load of the word audio instead of playing anything.
        /// </summary>
        public float PlayWord()
        {
            if (_word == null) return 0;

            if (_clip == null)
            {
                SetClip(_word);
                return 0;
            }

            if (_clickAudioClip == null)
            {
                return 0;
            }

            Audio.CharacterVoice.Play(_clickAudioClip.name, _clickAudioClip);

            return _clickAudioClip.length;
        }

        /// <summary>
        /// Shows the plain term without pinyin markup and makes PlayWord play the term audio loaded
        /// in ShowLookAndFillButton.
        /// </summary>
        public void ReplaceVoice()
        {
            if (_clip != null)
            {
                _pharseText.text = _term;
                _clickAudioClip = _clip;
            }
        }

        /// <summary>
        /// Same swap of the played clip as ReplaceVoice, but the pinyin text stays.
        /// </summary>
        public void ReplaceVoiceOnly()
        {
            if (_clip != null)
            {
                _clickAudioClip = _clip;
            }
        }

        /// <summary>
        /// Fire-and-forget load. The cancellation flag is ignored, so _clip may remain null.
        /// </summary>
        private async void SetClip(string word)
        {
            bool getCancel;
            (getCancel, _clip) = await _resourceUtility.LoadWordAudio(word).SuppressCancellationThrow();
        }

        public void HideLookAndFillButton()
        {
            // DOKill stops a running show tween without completing it, so that tween's OnComplete
            // callback does not fire.
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.5f).SetLink(gameObject);
        }
    }
}
