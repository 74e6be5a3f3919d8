/*
 * Renders a term-choice exam question. ShowQuest first fills the option labels and sets the answer
 * check, then runs one setup routine for the question type. Each routine writes the term's pinyin
 * into the title, sizes the title box to fit, loads the term's audio and, for the picture type,
 * its sprite. The widget is shown only if those loads are not cancelled. SetOptionTmp must run
 * before either routine, because it sets _currentCharacter, which both routines read.
 */
using ArabicSupport;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Device;
using UnityEngine.UI;
namespace Hotfix.ChineseCharacter.UnitExam
{
    public class UnitExamOptionTermWidget: UnitExamQuestionsBaseWidget
    {
        /// <summary>
        /// Fills each option label from four option terms and uses a smaller font for longer terms.
        /// A three-character term gets size 85; a one- or two-character term gets 100. If no
        /// options come back, it returns before the answer callback is set. The loop runs over
        /// _optionTmps, so the option array must have at least that many entries.
        /// </summary>
        protected override void SetOptionTmp()
        {
            base.SetOptionTmp();
            _currentCharacter = _unitExamProxy.GetCurrentWord(-1);
            _optionCharacters = _unitExamProxy.GetCurrentOptionTerm(4, false);
            if (_optionCharacters == null)
            {
                return;
            }
            for (int i = 0; i < _optionTmps.Length; i++)
            {
                _optionTmps[i].text = _optionCharacters[i];
                if (_optionCharacters[i].Length > 2)
                {
                    _optionTmps[i].fontSize = 85;
                }
                else
                {
                    _optionTmps[i].fontSize = 100;
                }
            }
            // The callback reads _currentTerm at answer time, not now, so it sees the term that
            // the question-type routine sets later.
            SetAnswerAfterAction((i) =>
            {
                _isAnswerRight =  _optionCharacters[i] == _currentTerm;
            });
        }
        
        /// <summary>
        /// The widget stays hidden if loading the sprite or the audio is cancelled.
        /// </summary>
        private async void PictureSelectionWords()
        {
            var currentTerm = _unitExamProxy.GetCurrentTerm();
            var terms = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(_currentCharacter, currentTerm);
            _currentTerm = currentTerm;
            _titleTmp.text = "";
            int len = 0;
            for (int i = 0; i < terms.Length; i++)
            {
                _titleTmp.text = _titleTmp.text + terms[i] + " ";
                len = len + terms[i].Length;
            }
            var sprite = (await _unitExamProxy.GetTermSprite(_currentCharacter, _currentTerm).SuppressCancellationThrow());
            if (sprite.Item1)
            {
                return;
            }
            _matchingIcon.GetComponent<Image>().sprite = sprite.Item2;
            var isCancel = (await _resourceUtilityProxy.LoadWordTermAudio(_currentCharacter, _currentTerm).SuppressCancellationThrow());
            if (!isCancel.Item1)
            {
                _audioClip = isCancel.Item2;
                if (_audioClip != null)
                {
                    _clickAudioClip = _audioClip;
                }
                
                WaitPlayTitleVoice().Forget();
                if (_topicParent.gameObject != null)
                {
                    // The width counts the whole title string, spaces included. For pinyins "ni"
                    // and "hao", the title is "ni hao " (7 characters), so the width is 320 + 7*45
                    // = 635.
                    SetWidthBasedOnText(320, _titleTmp.text.Length);
                }
                gameObject.SetActive(true);
            }
            
        }
        
        /// <summary>
        /// The new width is originposX plus termLength*charLength. The height is left unchanged.
        /// </summary>
        public void SetWidthBasedOnText(int originposX,int termLength,int charLength = 45)
        {
            
            float textWidth = termLength * charLength;
            // sizeDelta is a Vector2 struct, so the copy is edited and then assigned back. Without
            // the assignment the change would be lost.
            var rectTransform = _topicParent.GetComponent<RectTransform>().sizeDelta;
            rectTransform.x = originposX + textWidth;
            _topicParent.GetComponent<RectTransform>().sizeDelta = rectTransform;
        }
        
        /// <summary>
        /// Unlike the picture routine, this one sizes the title before the audio loads, and it
        /// stores the clip even when the load is cancelled.
        /// </summary>
        private async void ListenSelectTerm()
        {
            _unitExamProxy.GetCurrentWordData(_currentCharacter);
            var  currentTerm = _unitExamProxy.GetCurrentTerm();
            var terms = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(_currentCharacter, currentTerm);
            _titleTmp.text = "";
            int len = 0;
            for (int i = 0; i < terms.Length; i++)
            {
                _titleTmp.text = _titleTmp.text + terms[i] +" ";
                len = len + terms[i].Length;
            }
            if (null != _topicParent.gameObject)
            {
                // Uses a narrower base and per-character width. A 7-character title gives 230 +
                // 7*37 = 489.
                SetWidthBasedOnText(230, _titleTmp.text.Length,37);
            }
            _currentTerm = currentTerm;
            bool iscancel = false;
            var isCancel = (await _resourceUtilityProxy.LoadWordTermAudio(_currentCharacter, currentTerm).SuppressCancellationThrow());
            iscancel = isCancel.Item1;
            _audioClip = isCancel.Item2;
            if (!iscancel)
            {
                if (_audioClip != null)
                {
                    _clickAudioClip = _audioClip;
                }
            }
            if (!iscancel)
            {
                WaitPlayTitleVoice().Forget();
                gameObject.SetActive(true);
            }
        }
        
        /// <summary>
        /// The question-type routines are async void and are not awaited, so ShowQuest returns
        /// before the audio or sprite is ready.
        /// </summary>
        public override void ShowQuest()
        {
            base.ShowQuest();
            SetOptionTmp();
            switch (currentQuestionType)
            {
                case UnitExamQuestionType.看图选词:
                    PictureSelectionWords();
                    break;
                case UnitExamQuestionType.听音选词:
                    ListenSelectTerm();
                    break;
            }
        }

        protected UnitExamOptionTermWidget(Transform trans) : base(trans)
        {
            
        }
    }
}
