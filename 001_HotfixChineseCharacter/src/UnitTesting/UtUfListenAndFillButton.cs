/*
 * Runs a listen-and-fill quiz button. Init finds the child objects and the proxies, then hides the
 * button by setting its scale to zero. ShowListenAndFillButton picks a term that contains the
 * given word and loads two audio clips for it. It then blanks the word in the title and scales the
 * button back in. Clicks play the loaded clip only while _canClick is true. Init must run before
 * ShowListenAndFillButton, because Show uses the fields that Init sets.
 */
using System;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtUfListenAndFillButton : BaseWidget
    {
        PlayAudioIconWidget _audioIcon;
        ResourceUtilityProxy _resourceUtility;
        /// <summary>
        /// Original scale taken in Init before the button is zeroed; Show tweens back to this
        /// value.
        /// </summary>
        Vector3 _scale;
        string _word;
        /// <summary>
        /// Term audio kept aside; ReplaceVoice and ReplaceVoiceOnly swap it in as the playback
        /// clip.
        /// </summary>
        AudioClip _clip;
        /// <summary>
        /// False while the button is scaling in or out, so clicks do nothing during tweens.
        /// </summary>
        bool _canClick;
        string _term;
        UnitTestingProxy _proxy;
        TextMeshProUGUI _titleText;
        TextMeshProUGUI _pinYinText;
        RectTransform _pinYinRect;
        AudioClip _clickAudioClip;

        protected UtUfListenAndFillButton(Transform trans) : base(trans)
        {
        }

        public void Init(bool isAR)
        {
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy");
            var audio = BaseView.FindObject("喇叭", transform);
            _audioIcon = AddWidget<PlayAudioIconWidget>(audio.transform);
            _audioIcon.SetSoundWaves(new[] { audio.transform.Find("喇叭2").gameObject, audio.transform.Find("喇叭3").gameObject });
            _titleText = transform.Find("题目/Text (TMP)").GetComponent<TextMeshProUGUI>();
            _pinYinText = transform.Find("题目/拼音").GetComponent<TextMeshProUGUI>();
            _pinYinRect = transform.Find("题目/拼音").GetComponent<RectTransform>();
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            // The scale must be captured before the next lines set it to zero, or Show would tween
            // back to zero.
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

        public async void ShowListenAndFillButton(string word, Action callback)
        {
            _titleText.text = "";
            _word = word;
            string[] terms = _proxy.GetCurrentWordData(_word).Terms;
            // The int overload of Random.Range excludes its maximum, so this picks index 0 or 1
            // when there are at least two terms.
            _term = terms.Length >= 2
                ? terms[UnityEngine.Random.Range(0, 2)]
                : terms[0];
            bool termCanceled;
            (termCanceled, _clip) =
                await  _resourceUtility.LoadWordTermAudio(_word, _term, null).SuppressCancellationThrow();
            // After each await, the method stops if the load was cancelled or the widget was
            // disposed, so no disposed text objects are touched.
            if (termCanceled || IsDisposed) return;
            bool canceled;
            (canceled, _clickAudioClip) = await _resourceUtility
                .LoadWordCombineTermAudio(_word, _term, null).SuppressCancellationThrow();
            if (!canceled && !IsDisposed)
            {
                string[] pinyins = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy")
                    .GetTermPinyins(_word, _term);
                var index = _term.IndexOf(_word);
                _pinYinText.text = pinyins[index];
                const string str = "(  )";
                string newTerm = _term;
                // The word's character is replaced with the blank; for example, a two-character
                // term with the word at index 1 becomes its first character followed by "(  )".
                newTerm = newTerm.Remove(index, 1);
                newTerm = newTerm.Insert(index, str);
                _titleText.text = newTerm;
                // Places the pinyin over the blank. For longer terms, x moves in steps of 59:
                // index 0 gives -59, index 1 gives 0 and index 2 gives 59. Two-character terms use
                // -33 or 33.
                _pinYinRect.anchoredPosition = _term.Length > 2
                    ? new Vector2(-59 + index * 59, 82)
                    : new Vector2(index == 0 ? -33 : 33, 82);
                _canClick = false;
                transform.DOScale(_scale, 0.5f).SetLink(gameObject).OnComplete(() =>
                {
                    _canClick = true;
                    callback?.Invoke();
                });
            }
        }

        /// <summary>
        /// Returns the played clip's length in seconds, or 0 when nothing was played.
        /// </summary>
        public float PlayWord()
        {
            if (_word == null) return 0;
            if (_clickAudioClip == null)
            {
                // When no clip is loaded yet, this starts a reload and plays nothing; a later
                // click can play the reloaded clip.
                SetClip(_word);
                return 0;
            }

            Audio.CharacterVoice.Play(_clickAudioClip.name, _clickAudioClip);
            _audioIcon.Play(_clickAudioClip.length);
            return _clickAudioClip.length;
        }

        //切换非联读音效
        public void ReplaceVoice()
        {
            if (_clip != null)
            {
                _clickAudioClip = _clip;
                _titleText.text = _term;
            }
        }

        //切换非联读音效
        public void ReplaceVoiceOnly()
        {
            if (_clip != null)
            {
                _clickAudioClip = _clip;
            }
        }

        async void SetClip(string word)
        {
            (_, _clickAudioClip) = await _resourceUtility
                .LoadWordCombineTermAudio(word, _term, null).SuppressCancellationThrow();
        }

        public void HideListenAndFillButton()
        {
            _canClick = false;
            // Killing the running Show tween keeps its OnComplete from setting _canClick back to
            // true after the button is hidden.
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.5f).SetLink(gameObject);
        }
    }
}
