/*
 * Shows one word group with the studied character hidden behind a transparent placeholder, the
 * character's pinyin placed above that gap, and plays the group's voice clip on click or after a
 * delay. RefreshWord builds the text, OnAnswerRight swaps the placeholder for the character, and
 * Hide puts the placeholder back. Playback goes through a coroutine that reuses a cached clip or
 * loads one from StudyWindowProxy, and it runs the audio icon animation for the clip's length.
 * Hide and OnDispose cancel the pending timeout and coroutine.
 */
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using Hotfix.ChineseCharacter.Table;
using static Hotfix.AppCore;
using UnityEngine;
using System.Collections;
using TMPro;
using static Hotfix.Audio;
using static XPI.Aud;
using Cysharp.Threading.Tasks;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.StudyWindow
{
	/// <summary>
	/// 识字词组显示
	/// </summary>
	public class WordGroupWidget: BaseWidget
    {
        private TMP_Text            _pinyinText;
        private TMP_Text            _wordGroupText;
        private Button              _button;
        private PlayAudioIconWidget _audioIcon;

        private string              _word;
        private string              _wordGroup;
        private AudioClip           _wordGroupClip;
        /// <summary>
        /// False until SetCanClick enables it, so clicks are ignored by default.
        /// </summary>
        private bool                _isCanClick;
        private bool                _isPlaying;

        public bool                 isShow;

        private ITimeHandler        _timeHnadler;
        private CoroutineID         _playCoroutine;

        protected WordGroupWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _button = transform.GetComponent<Button>();
            _pinyinText = BaseView.FindObject("拼音", transform).GetComponent<TMP_Text>();
            _wordGroupText = BaseView.FindObject("Text", transform).GetComponent<TMP_Text>();
            _audioIcon = AddWidget<PlayAudioIconWidget>(BaseView.FindObject("Text/LaBaParent", transform).transform);
            _audioIcon.SetSoundWaves(_audioIcon.transform.Find("LaBa1").gameObject, _audioIcon.transform.Find("LaBa2").gameObject);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _button.onClick.AddListener(OnClick);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _button.onClick.RemoveAllListeners();

            if (_timeHnadler != null)
                SGlobal.CurrentScene?.Time?.Remove(_timeHnadler);

            if (_playCoroutine != null)
                SGlobal.CurrentScene?.Coroutine?.Remove(_playCoroutine);
        }

        public void RefreshWord(WordLibrary wordData, string wordGroup, int groupIndex)
        {
            isShow = true;
            _isPlaying = false;
            gameObject.SetActive(true);

            // Refreshing with the same word and group keeps the current text, pinyin and cached
            // clip.
            if (_word == wordData.WORD && _wordGroup == wordGroup) return;
            _word = wordData.WORD; 
            _wordGroup = wordGroup;
            _wordGroupClip = null;
            string[] pinyins = wordData.TermPinyins[groupIndex].Split(" ");
            // The character's position in the group selects both its pinyin and the layout below;
            // a character missing from the group gives -1 and the pinyin lookup fails.
            int wordIndex = wordGroup.IndexOf(wordData.WORD);
            _pinyinText.text = pinyins[wordIndex];
            // The character is used as a regex pattern, and each Replace call changes only its
            // first match.
            var regex = new System.Text.RegularExpressions.Regex(wordData.WORD);
            // For a two-character group with the studied character first, the text becomes the
            // placeholder followed by three spaces and the second character, with the pinyin moved
            // to x 10.
            if (wordGroup.Length == 2)
            {
                if (wordIndex == 0)
                {
                    // Pinyin x offsets are fixed per group length and character index; other
                    // lengths leave text and pinyin as before.
                    _pinyinText.rectTransform.anchoredPosition3D = new Vector3(10, -80);
                    _wordGroupText.text = regex.Replace(wordGroup, "(<color=#00000000>00的00</color>)   ", 1);
                }
                else if (wordIndex == 1)
                {
                    _pinyinText.rectTransform.anchoredPosition3D = new Vector3(110, -80);
                    _wordGroupText.text = regex.Replace(wordGroup, "   (<color=#00000000>00的00</color>)", 1);
                }
            }
            else if (wordGroup.Length == 3)
            {
                if (wordIndex == 0)
                {
                    _pinyinText.rectTransform.anchoredPosition3D = new Vector3(-30, -80);
                    _wordGroupText.text = regex.Replace(wordGroup, "(<color=#00000000>00的00</color>)   ", 1);
                }
                else if (wordIndex == 1)
                {
                    _pinyinText.rectTransform.anchoredPosition3D = new Vector3(60, -80);
                    _wordGroupText.text = regex.Replace(wordGroup, "   (<color=#00000000>00的00</color>)   ", 1);
                }
                else if (wordIndex == 2)
                {
                    _pinyinText.rectTransform.anchoredPosition3D = new Vector3(150, -80);
                    _wordGroupText.text = regex.Replace(wordGroup, "   (<color=#00000000>00的00</color>)", 1);
                }
            }
        }

        public void SetCanClick(bool canClick)
        {
            _isCanClick = canClick;
        }

        private void OnClick()
        {
            if (!_isCanClick) return;

			PlayWordGroupClip(false, null);
        }

        public void Hide()
        {
            isShow = false;
            gameObject.SetActive(false);
            // Reverses OnAnswerRight so the next showing starts with the gap hidden again.
            _wordGroupText.text = _wordGroupText.text.Replace("<color=#00000000>00</color>" + _word + "<color=#00000000>00</color>", "<color=#00000000>00的00</color>");

            if (_timeHnadler != null)
                SGlobal.CurrentScene?.Time?.Remove(_timeHnadler);

            if (_playCoroutine != null)
                SGlobal.CurrentScene?.Coroutine?.Remove(_playCoroutine);
        }

        public void OnAnswerRight()
        {
            // Only text still holding the placeholder changes, so a second call does nothing.
            _wordGroupText.text = _wordGroupText.text.Replace("<color=#00000000>00的00</color>", "<color=#00000000>00</color>" + _word + "<color=#00000000>00</color>");
        }

        /// <summary>
        /// Plays after 0.5 seconds, and only if the widget is still shown when the timeout fires.
        /// </summary>
        public async void PlayStartClip(Action callback)
        {
            _timeHnadler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, ()=> {
                if (isShow)
				    PlayWordGroupClip(false, callback);
			}, 0.5f);
        }

        public void PlayWordGroupClip(bool isInterrupt, Action callback)
        {
            if (!isShow) return;
            if (!isInterrupt && _isPlaying)
            {
                callback?.Invoke();
                return;
            }
            
            // The handle is kept so Hide and OnDispose can stop it; an interrupting call stops the
            // earlier one before starting the new one.
            if (_playCoroutine != null)
                SGlobal.CurrentScene?.Coroutine?.Remove(_playCoroutine);
            _playCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayWordGroupClip(callback));
        }

        public IEnumerator PlayWordGroupClip(Action callback)
        {
            if (_wordGroupClip != null)
            {
                _isPlaying = true;
                Audio.Voice.Play(_wordGroupClip.name, _wordGroupClip, null);
                // The speaker icon animates for exactly the clip's length, matching the wait
                // below.
                _audioIcon.Play(_wordGroupClip.length);
                yield return Coro.Wait(_wordGroupClip.length);
                _isPlaying = false;
                callback?.Invoke();
            }
            else
            {
                _isPlaying = true;
                bool isGetting = true;
                GetClip(()=>{
                    isGetting = false;
                });
                // Waits frame by frame for GetClip; if the result is dropped, the loop keeps
                // yielding until the coroutine is removed.
                while(isGetting)
                {
                    yield return null;
                }
                if (_wordGroupClip != null)
                {
                    Audio.Voice.Play(_wordGroupClip.name, _wordGroupClip, null);
                    _audioIcon.Play(_wordGroupClip.length);
                    yield return Coro.Wait(_wordGroupClip.length);
                }
                _isPlaying = false;
                callback?.Invoke();
            }
        }

        private async void GetClip(Action callback)
        {
            var word = _word;
            var wordGroup = _wordGroup;
            var clip = await AppCore.Facade.GetProxy<StudyWindowProxy>("StudyWindowProxy").LoadWordCombineTermAudio(word, wordGroup); 
            // A result for an earlier word or group, or one that arrives after hiding or disposal,
            // is dropped without calling the callback.
            if (!IsDisposed && isShow && word == _word && wordGroup == _wordGroup)
            {
                _wordGroupClip = clip;
                callback?.Invoke();
            }
        }
    }
}
