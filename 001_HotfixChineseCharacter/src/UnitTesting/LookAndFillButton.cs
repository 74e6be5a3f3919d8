/*
 * Shows a fill-in-the-blank prompt: a picture for one of the word's terms, and the term's text
 * with the word replaced by its pinyin. ShowLookAndFillButton picks the term, builds the text, and
 * loads two audio clips and the picture in sequence. It then grows the widget from zero to its
 * captured scale. PlayWord plays whichever clip _clickAudioClip holds. ReplaceVoice and
 * ReplaceVoiceOnly later point _clickAudioClip at the term clip held in _clip. Init must run
 * first, because it captures the target scale and looks up the proxies.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class LookAndFillButton : BaseWidget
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

        protected LookAndFillButton(Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// Call once before showing; the current localScale is saved as the size the show tween
        /// grows back to.
        /// </summary>
        public void Init(bool isAR)
        {
            _rawImage = this.transform.Find("题目/图").GetComponent<Image>();
            _pharseText = this.transform.Find("题目/组词").GetComponent<TextMeshProUGUI>();
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy");
            _scale = this.transform.localScale;
            // The widget is kept inactive in AR mode and collapsed to zero scale otherwise, so it
            // stays invisible until ShowLookAndFillButton tweens it up.
            this.gameObject.SetActive(!isAR);
            this.transform.localScale = Vector3.zero;
        }

        public async void ShowLookAndFillButton(string word, System.Action callback)
        {
            _word = word;
            var wordData = _proxy.GetCurrentWordData(_word);
            var terms = wordData.Terms;
            // With two or more terms, the int overload of Random.Range excludes its maximum, so
            // one of the first two terms is picked (index 0 or 1); with a single term, that term
            // is used.
            _term = terms[(terms.Length >= 2 ? Random.Range(0, 2) : 0)];
            var pinyins = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(word, _term);
            // index is the word's position inside the term, and it also selects that character's
            // entry in the pinyin array.
            var index = _term.IndexOf(_word);
            // The pinyin is wrapped in rich-text color and font tags and in parentheses, so it
            // stands out where the character was.
            var textPinyin = $"( <color=#FB9532><font=0>{pinyins[index]}</font></color> )";
            var name = _term;
            // Font size shrinks for longer text: any pinyin over 4 characters gives 40; otherwise
            // a term over 2 characters gives 45 and a shorter term gives 55.
            if (name.Length > 2)
            {
                if (pinyins[index].Length > 4)
                {
                    _pharseText.fontSize = 40;
                }
                else
                {
                    _pharseText.fontSize = 45;
                }
            }
            else
            {
                if (pinyins[index].Length > 4)
                {
                    _pharseText.fontSize = 40;
                }
                else
                {
                    _pharseText.fontSize = 55;
                }
            }
            // Swaps the word's character for the pinyin markup. For example, term "ab" with word
            // "b" gives index 1 and becomes "a( …pinyin… )".
            name = name.Remove(index, 1);
            name = name.Insert(index, textPinyin);
            _pharseText.text = name;
            // The first element is the cancellation flag from SuppressCancellationThrow. A
            // cancelled load or a disposed widget stops here, before any later load or the show
            // tween.
            var (loadWordTermAudioPathFail, resAudioClip1) = await _resourceUtility.LoadWordTermAudio(_word, _term).SuppressCancellationThrow();
            _clip = resAudioClip1;
            if (IsDisposed || loadWordTermAudioPathFail)
            {
                return;
            }
            
            var (loadWordCombineTermAudioPathFail, resAudioClip2) = await _resourceUtility.LoadWordCombineTermAudio(_word, _term).SuppressCancellationThrow();
            _clickAudioClip = resAudioClip2;
            if (IsDisposed || loadWordCombineTermAudioPathFail)
            {
                return;
            }
            
            // Only disposal ends the method here; a missing sprite still lets the button appear.
            var (texturePathFail, resSprite) = await _proxy.GetTermSprite(_word, _term).SuppressCancellationThrow();
            if (IsDisposed)
                return;
            if (resSprite != null)
            {
                _rawImage.sprite = resSprite;
                _rawImage.color = Color.white;
            }
            else
            {
                // Without a sprite, the image is made fully transparent instead of showing a blank
                // or stale picture.
                _rawImage.color = Color.clear;
            }
            // SetLink ties the tween to the GameObject's lifetime, and the callback fires only
            // once the widget is fully grown.
            this.transform.DOScale(_scale, 0.5f).SetLink(gameObject).OnComplete(() =>
            {
                callback?.Invoke();
            });
        }

        private async void SetClip(string word)
        {
            var (loadWordClipPathFail, resAudioClip) = await _resourceUtility.LoadWordAudio(word).SuppressCancellationThrow();
            _clip = resAudioClip;
        }

        /// <summary>
        /// Returns the clip length so callers can wait for playback; returns 0 when nothing was
        /// played. If the term clip is not loaded yet, it starts loading the word audio into _clip
        /// and plays nothing on this call.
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

            if (_clickAudioClip == null)
            {
                return 0;
            }

            Audio.CharacterVoice.Play(_clickAudioClip.name, _clickAudioClip, null);
            return _clickAudioClip.length;
        }

        /// <summary>
        /// Shows the plain term without pinyin and makes later PlayWord calls use the term clip
        /// instead of the combined clip.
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

        public void HideLookAndFillButton()
        {
            // Running tweens, including an unfinished show tween, are killed first so they do not
            // fight the shrink to zero.
            transform.DOKill();
            this.transform.DOScale(Vector3.zero, 0.5f).SetLink(this.gameObject);
        }
    }
}
