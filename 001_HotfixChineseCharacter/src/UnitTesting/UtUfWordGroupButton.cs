/*
 * An animated button that shows a word group with one character replaced by "(  )", puts that
 * character's pinyin over the gap, and plays the term's audio when tapped. Init must run first: it
 * wires child objects, saves the designed scale and collapses the button. ShowWordGroupButton
 * loads the audio, fills the texts, then scales the button up. Clicks are enabled only after that
 * animation ends and are disabled again by HideWordGroupButton.
 */
using System;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting {
    public class UtUfWordGroupButton : BaseWidget {
        private PlayAudioIconWidget _audioIcon;
        private TMPro.TMP_Text _pinyinText;
        private TMPro.TMP_Text _termText;
        private ResourceUtilityProxy _resourceUtility;
        private Vector3 _scale;

        private string _word;
        private string _wordGruop;
        private AudioClip _clip;
        private bool _canClick;

        private TMPro.TMP_Text _titleText;
        private string _term;

        protected UtUfWordGroupButton(Transform transform) : base(transform) {
        }

        public void Init(bool isAR) {
            var audioIcon = BaseView.FindObject("喇叭1", transform);
            _audioIcon = AddWidget<PlayAudioIconWidget>(audioIcon.transform);
            _audioIcon.SetSoundWaves(new[] { audioIcon.transform.Find("喇叭2").gameObject, audioIcon.transform.Find("喇叭3").gameObject });
            _pinyinText = BaseView.FindObject("拼音", transform).GetComponent<TMPro.TMP_Text>();
            _termText = BaseView.FindObject("词组", transform).GetComponent<TMPro.TMP_Text>();
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            // The designed scale is saved before being zeroed so that ShowWordGroupButton can
            // tween back to it.
            _scale = transform.localScale;
            gameObject.SetActive(!isAR);
            transform.localScale = Vector3.zero;
            // Taps do nothing while _canClick is false, which covers the show animation and
            // anything after a hide.
            gameObject.OnClick(() => {
                if (_canClick) {
                    PlayWord();
                }
            });
        }

        public async void ShowWordGroupButton(string word, string wordGroup, Action callback) {
            _word = word;
            _term = wordGroup;
            _wordGruop = wordGroup;
            // A cancelled load yields a null clip instead of throwing; PlayWord later retries the
            // load when it finds no clip.
            _clip = (await _resourceUtility.LoadWordCombineTermAudio(word, wordGroup).SuppressCancellationThrow()).Result;
            
            // The widget can be disposed while the audio loads, so it stops here before touching
            // its text objects.
            if (IsDisposed) {
                return;
            }
            
            var pinyins = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(_word, _wordGruop);
            // The pinyin list has one entry per character of the group, so the first position of
            // the word selects its pinyin.
            var index = _wordGruop.IndexOf(_word);
            var pinyin = pinyins[index];

            // Longer pinyin gets a smaller font: 33 for six or more letters, 40 for four or five,
            // otherwise 45.
            if (pinyin.Length >= 6) {
                _pinyinText.fontSize = 33;
            }
            else if (pinyin.Length > 3) {
                _pinyinText.fontSize = 40;
            }
            else {
                _pinyinText.fontSize = 45;
            }
            
            _pinyinText.text = pinyin;
            var indexx = wordGroup.IndexOf(word);
            var pos = _pinyinText.rectTransform.anchoredPosition;
            var space = "(  )";
            var text = wordGroup;

            var fontSize = wordGroup.Length > 2 ? 75 : 95;
            _termText.fontSize = fontSize;
            _titleText = _termText;

            // The pinyin's x is shifted to sit over the placeholder. For example, in a
            // two-character group with the word at index 1, the font is 95, so x = 95 / 2 - 8 =
            // 39.5.
            switch (indexx) {
                case 0:
                    pos.x = -(wordGroup.Length > 2 ? fontSize : fontSize / 2f) - 8;
                    _termText.text = space + text.Remove(indexx, 1);
                    break;
                case 1:
                    if (wordGroup.Length > 2) {
                        pos.x = -8;
                        var tmp = wordGroup.Remove(indexx, 1);
                        // For groups longer than two characters, the placeholder goes between the
                        // first two characters that remain.
                        _termText.text = $"{tmp[0]}{space}{tmp[1]} ";
                    }
                    else {
                        pos.x = fontSize / 2f - 8;
                        _termText.text = text.Remove(indexx, 1) + space;
                    }
                    break;
                case 2:
                    pos.x = fontSize - 8;
                    _termText.text = text.Remove(indexx, 1) + space;
                    break;
            }

            _pinyinText.rectTransform.anchoredPosition = pos;
            _canClick = false;

            // SetLink ties the tween to this game object. Clicks and the caller's callback wait
            // until the button reaches full size.
            transform.DOScale(_scale, 0.5f).SetLink(gameObject).OnComplete(() => {
                _canClick = true;
                callback?.Invoke();
            });
        }

        /// <summary>
        /// Returns the clip length in seconds so that callers can wait for playback; 0 means
        /// nothing was played.
        /// </summary>
        public float PlayWord() {
            if (_word == null) {
                return 0;
            }
            if (_clip == null) {
                // Starts a reload that is not awaited, so this tap is silent and a later tap plays
                // the clip once it has loaded.
                SetClip(_word, _wordGruop);
                return 0;
            }
            Audio.CharacterVoice.Play(_clip.name, _clip);
            _audioIcon.Play(_clip.length);
            return _clip.length;
        }

        private async void SetClip(string word,string wordGroup) {
            _clip = (await _resourceUtility.LoadWordCombineTermAudio(word, wordGroup).SuppressCancellationThrow()).Result;
        }

        /// <summary>
        /// Puts the full term back in place of the blanked text. This does nothing until
        /// ShowWordGroupButton has set _titleText.
        /// </summary>
        public void ReplaceVoice() {
            if (_titleText != null) {
                _titleText.text = _term;
            }
        }

        public void HideWordGroupButton() {
            _canClick = false;
            // Killing a running show tween stops its OnComplete from turning clicks back on after
            // the hide.
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.5f).SetLink(gameObject);
        }
    }
}
