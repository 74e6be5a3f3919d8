/*
 * Shows a word group with one character replaced by an empty bracket, the pinyin of that character
 * aligned to the gap, and a speaker that plays the group's audio. Init must run first: it finds
 * the pinyin and term texts and the speaker icon, hides the widget at zero scale and registers a
 * click handler. ShowWordGroupButton loads the audio and picks the chosen character's pinyin. It
 * then lays out both texts according to where that character sits in the group, and scales the
 * widget in, which enables clicks. ReplaceVoice later restores the full word group in the term
 * text.
 */
using System;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtCfWordGroupButton : BaseWidget
    {
        private PlayAudioIconWidget _audioIcon;
        private TMPro.TMP_Text _pinyinText;
        private TMPro.TMP_Text _termText;
        private ResourceUtilityProxy _resourceUtility;
        private Vector3 _scale;
        private string _word;
        private string _wordGruop;
        private AudioClip _clip;
        private bool _canClick;

        TMPro.TMP_Text _titleText;
        string _term;

        protected UtCfWordGroupButton(Transform transform) : base(transform)
        {
        }

        public void Init(bool isAR)
        {
            var speaker = FindObject("喇叭1", transform);
            _audioIcon = AddWidget<PlayAudioIconWidget>(speaker.transform);
            _audioIcon.SetSoundWaves(
                speaker.transform.Find("喇叭2").gameObject,
                speaker.transform.Find("喇叭3").gameObject);
            _pinyinText = FindObject("拼音", transform).GetComponent<TMPro.TMP_Text>();
            _termText = FindObject("词组", transform).GetComponent<TMPro.TMP_Text>();
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");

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

        public async void ShowWordGroupButton(string word, string wordGroup, Action callback)
        {
            _word = word;
            _term = wordGroup;
            _wordGruop = wordGroup;
            // SuppressCancellationThrow returns a tuple whose second item is the loaded clip; when
            // the load is cancelled it holds the default, and PlayWord then retries the load.
            _clip = (await _resourceUtility
                .LoadWordCombineTermAudio(word, wordGroup)
                .SuppressCancellationThrow()).Item2;

            if (IsDisposed) return;

            // The pinyin array is indexed per character of the group, so the word's position in
            // the group selects its pinyin.
            string[] pars = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(_word, _wordGruop);
            int index = _wordGruop.IndexOf(_word);
            string currentChar = pars[index];
            // Long pinyin gets a smaller font: 6 or more letters use 33, 4 or 5 letters use 40,
            // and 3 or fewer use 45.
            if (currentChar.Length >= 6) _pinyinText.fontSize = 33f;
            else if (currentChar.Length > 3) _pinyinText.fontSize = 40f;
            else _pinyinText.fontSize = 45f;

            _pinyinText.text = currentChar;

            var curChar = wordGroup.IndexOf(word);
            var pinyinTextPos = _pinyinText.rectTransform.anchoredPosition;
            const string Bracket = "(  )";
            var textString = wordGroup;
            // Three-character groups use a 75 font and two-character groups a 95 font; the same
            // value acts as the character width for the pinyin offsets below.
            var pos = wordGroup.Length > 2 ? 75f : 95f;
            _termText.fontSize = pos;
            _titleText = _termText;
            switch (curChar)
            {
                case 0:
                    // For a two-character group this gives -(95 / 2) - 8 = -55.5, and for a
                    // three-character group -75 - 8 = -83.
                    pinyinTextPos.x = -((wordGroup.Length > 2 ? pos : pos / 2f)) - 8;
                    _termText.text = $"{Bracket}{textString.Remove(curChar, 1)}";
                    break;
                case 1:
                    if (wordGroup.Length > 2)
                    {
                        pinyinTextPos.x = -8;
                        var currentChars = wordGroup.Remove(curChar, 1);
                        // For a three-character group with the word in the middle, the bracket
                        // goes between the two remaining characters and the pinyin sits at -8.
                        _termText.text = $"{currentChars[0]}{Bracket}{currentChars[1]} ";
                    }
                    else
                    {
                        // For a two-character group with the word second, the offset is 95 / 2 - 8
                        // = 39.5.
                        pinyinTextPos.x = pos / 2f - 8;
                        _termText.text = $"{textString.Remove(curChar, 1)}{Bracket}";
                    }
                    break;
                case 2:
                    // Index 2 only occurs in groups longer than two characters, so pos is 75 here
                    // and the offset is 67.
                    pinyinTextPos.x = pos - 8;
                    _termText.text = $"{textString.Remove(curChar, 1)}{Bracket}";
                    break;
            }

            _pinyinText.rectTransform.anchoredPosition = pinyinTextPos;

            _canClick = false;
            transform.DOScale(_scale, 0.5f).SetLink(gameObject).OnComplete(() =>
            {
                _canClick = true;
                callback?.Invoke();
            });
        }

        public float PlayWord()
        {
            // Before ShowWordGroupButton has run there is no word, so the click does nothing.
            if (_word == null)
            {
                return 0;
            }

            if (_clip == null)
            {
                // A missing clip starts a background reload and returns 0, so a later click can
                // play it once the load finishes.
                SetClip(_word, _wordGruop);
                return 0;
            }

            Audio.CharacterVoice.Play(_clip.name, _clip);
            _audioIcon.Play(_clip.length);

            return _clip.length;
        }

        private async void SetClip(string word, string wordGroup)
        {
            var item = await _resourceUtility
                .LoadWordCombineTermAudio(word, wordGroup)
                .SuppressCancellationThrow();
            _clip = item.Item2;
        }

        public void ReplaceVoice()
        {
            // _titleText is set only inside ShowWordGroupButton, so this does nothing until the
            // button has been shown.
            if (_titleText != null)
            {
                _titleText.text = _term;
            }
        }

        public void HideWordGroupButton()
        {
            _canClick = false;
            // Killing the running tweens stops an unfinished scale-in, so its OnComplete cannot
            // re-enable clicks after the hide.
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.5f).SetLink(gameObject);
        }
    }
}
