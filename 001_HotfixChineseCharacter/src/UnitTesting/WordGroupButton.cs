/*
 * Drives a fill-in-the-blank word button. Init finds the child objects, wires the click handler
 * and shrinks the button to zero. ShowWordGroupButton loads the term audio, shows the target
 * character's pinyin and the term with that character masked, then scales the button in. Clicks
 * play the clip only once the show tween has finished. HideWordGroupButton scales the button out
 * and blocks clicks, and ReplaceVoice reveals the unmasked term.
 */
using System;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class WordGroupButton : BaseWidget
    {
        private PlayAudioIconWidget _audioIcon;

        private TMP_Text _pinyinText;
        private TMP_Text _termText;

        private ResourceUtilityProxy _resourceUtility;
        private bool _canClick;
        
        /// <summary>
        /// The button's scale in the scene, captured in Init before the button is zeroed; it is the
        /// target of the show tween.
        /// </summary>
        private Vector3 _scale;

        private string _word;
        private string _wordGruop;
        private AudioClip _clip;

        private TMP_Text _titleText;
        private string _term;
        
        protected WordGroupButton(Transform transform) : base(transform)
        {
        }

        public void Init(bool isAR)
        {
            var audioObj = BaseView.FindObject("喇叭1", transform);
            _audioIcon = AddWidget<PlayAudioIconWidget>(audioObj.transform);
            _audioIcon.SetSoundWaves(new GameObject[] { audioObj.transform.Find("喇叭2").gameObject, audioObj.transform.Find("喇叭3").gameObject });

            _pinyinText = BaseView.FindObject("拼音", transform).GetComponent<TMP_Text>();
            _termText = BaseView.FindObject("词组", transform).GetComponent<TMP_Text>();

            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");

            _scale = transform.localScale;
            
            // The button is hidden entirely in AR mode; otherwise it starts active but invisible
            // at zero scale until it is shown.
            gameObject.SetActive(!isAR);
            transform.localScale = Vector3.zero;
            
            // Clicks are ignored until the show tween finishes, and again once hiding starts.
            this.gameObject.OnClick(() =>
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

            // 一定用SuppressCancellationThrow()，不要直接await UniTask，因为UniTask.GetAwaiter会抛出取消异常，使得异步代码停止，无法收回UIView
            var result = await _resourceUtility.LoadWordCombineTermAudio(word, wordGroup).SuppressCancellationThrow();
            _clip = result.Item2;
            // The widget may be disposed while the audio loads, so this stops before touching its
            // text objects.
            if (IsDisposed) return;
            
            var pinyins = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(_word, _wordGruop);
            var wordIndex = _wordGruop.IndexOf(_word);
            var pinyin = pinyins[wordIndex];
            // Longer pinyin gets a smaller font: six or more characters (for example "zhuang") use
            // 33, four or five use 40, and three or fewer use 45.
            if (pinyin.Length >= 6)
            {
                _pinyinText.fontSize = 33;
            }
            else if (pinyin.Length > 3)
            {
                _pinyinText.fontSize = 40;
            }
            else
            {
                _pinyinText.fontSize = 45;
            }
            
            _pinyinText.text = pinyin;
            
            var index = wordGroup.IndexOf(word);

            var pos = _pinyinText.rectTransform.anchoredPosition;

            var maskString = "(  )";

            var finalString = wordGroup;

            float fontSize = wordGroup.Length > 2 ? 75 : 95;
            _termText.fontSize = fontSize;
            _titleText = _termText;
            _titleText.text = "";

            // The mask replaces the target character, and the pinyin is shifted over it. For a
            // two-character term with the target first, the font is 95, so pos.x = -(95/2) - 8 =
            // -55.5. For a three-character term with the target last, the font is 75, so pos.x =
            // 75 - 8 = 67. Other indexes match no case, which leaves the term text empty and the
            // position unchanged.
            switch (index)
            {
                case 0:
                    pos.x = -(wordGroup.Length > 2 ? fontSize : fontSize / 2f) - 8;
                    _termText.text = maskString + finalString.Remove(index, 1);
                    break;
                case 1:
                    if(wordGroup.Length > 2)
                    {
                        pos.x = -8;
                        var termCenter = wordGroup.Remove(index, 1);
                        _termText.text = $"{termCenter[0]}{maskString}{termCenter[1]} ";
                    }
                    else
                    {
                        pos.x = fontSize / 2f - 8;
                        _termText.text = finalString.Remove(index, 1) + maskString;
                    }
                    break;
                case 2:
                    pos.x = fontSize - 8;
                    _termText.text = finalString.Remove(index, 1) + maskString;
                    break;
            }
            _pinyinText.rectTransform.anchoredPosition = pos;

            // Clicking is re-enabled only in OnComplete, so a tap during the scale-in does
            // nothing; the callback fires at that same moment.
            _canClick = false;
            transform.DOScale(_scale, 0.5f).SetLink(this.gameObject).OnComplete((() =>
            {
                _canClick = true;
                callback?.Invoke();
            }));
        }

        /// <summary>
        /// 点击播放，并且返回时长
        /// </summary>
        /// <returns></returns>
        public float PlayWord()
        {
            // Returns 0 before any term has been shown. If the clip isn't loaded yet, it starts
            // loading and returns 0, so a later click plays it. The returned length lets callers
            // wait for playback to end.
            if(_word == null) return 0;
            
            if (_clip == null)
            {
                SetClip(_word, _wordGruop);
                return 0;
            }

            Audio.CharacterVoice.Play(_clip.name, _clip);
            _audioIcon.Play(_clip.length);

            return _clip.length;
        }

        private async void SetClip(string word, string wordGroup)
        {
            // 一定用SuppressCancellationThrow()，不要直接await UniTask，因为UniTask.GetAwaiter会抛出取消异常，使得异步代码停止，无法收回UIView
            var result = await _resourceUtility.LoadWordCombineTermAudio(word, wordGroup).SuppressCancellationThrow();
            _clip = result.Item2;
        }

        public void ReplaceVoice()
        {
            // _titleText is set only by ShowWordGroupButton, so before that call this does
            // nothing.
            if(_titleText != null)
                _titleText.text = _term;
        }
        
        public void HideWordGroupButton()
        {
            _canClick = false;
            // Killing the scale-in first keeps its OnComplete from setting _canClick back to true
            // after hiding.
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.50f).SetLink(this.gameObject);
        }
    }
}
