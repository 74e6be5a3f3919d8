/*
 * Runs a sentence question in a unit exam: the target character or term is cut out of a sentence
 * and replaced by its pinyin in parentheses, and the player picks the matching option. ShowQuest
 * fills the option labels, then starts one of two async setup routines depending on the question
 * type. Each routine builds three strings: the full sentence, a copy with the pinyin gap, and a
 * display copy with the pinyin wrapped in font 0. It also loads the sentence audio. Tapping the
 * title plays that audio while a star animation calls back into CharacterColor to recolor the text
 * read so far. StopPlayQuetion blocks any late callbacks.
 */
using System;
using System.Linq;
using UnityEngine;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using App.Main;
using Babybus.Evo.InformationSave;
using XPI;


namespace Hotfix.ChineseCharacter.UnitExam
{
    public class UnitExamQuestSentencesWidget : UnitExamQuestionsBaseWidget
    {

        /// <summary>
        /// Full sentence plus its end mark, before substitution; sizes the title rect, sets the
        /// per-character star timing and is shown once the answer is right.
        /// </summary>
        private string _originSentence;

        /// <summary>
        /// Title text with the pinyin inside &lt;font=0&gt;; shown at setup and restored by
        /// ShowFinalText.
        /// </summary>
        private string _sentenceTextRead;
        /// <summary>
        /// Plain text with the pinyin gap; passed to the star animation and rescanned by
        /// CharacterColor on each callback.
        /// </summary>
        private string _sentenceText;
        /// <summary>
        /// One pinyin per character of the term in 选字填句, or a single entry in 选词填句.
        /// </summary>
        private string[] _pinyins;
        private string _insertStr;
        private StarAnimationWidget _starAnimationWidget;
        /// <summary>
        /// Which pinyin CharacterColor is emitting; reset to zero on every call.
        /// </summary>
        private int _pinyinIndex;
        /// <summary>
        /// Set when CharacterColor passes whitespace, so the next pinyin letter emits the whole
        /// pinyin once.
        /// </summary>
        private bool _isSkipPinyin;

        /// <summary>
        /// Set by StopPlayQuetion so CharacterColor ignores star callbacks that arrive after
        /// playback stops.
        /// </summary>
        private bool _isStopPlay;

        protected UnitExamQuestSentencesWidget(Transform trans) : base(trans)
        {
        }


        #region 初始

        protected override void SetOptionTmp()
        {
            base.SetOptionTmp();

            _currentCharacter = _unitExamProxy.GetCurrentWord();
            if (currentQuestionType == UnitExamQuestionType.选字填句)
            {
                _optionCharacters = _unitExamProxy.GetCurrentOptionWords();
            }
            else
            {
                _optionCharacters = _unitExamProxy.GetCurrentOptionTerm();
            }


            // _optionCharacters must hold at least as many entries as _optionTmps, or indexing
            // throws.
            for (int i = 0; i < _optionTmps.Length; i++)
            {
                _optionTmps[i].text = _optionCharacters[i];
                if (currentQuestionType == UnitExamQuestionType.选词填句)
                {
                    // In 选词填句, options longer than two characters get the smaller font, so "abc"
                    // gets 85 and "ab" gets 100.
                    if (_optionCharacters[i].Length > 2)
                    {
                        _optionTmps[i].fontSize = 85;
                    }
                    else
                    {
                        _optionTmps[i].fontSize = 100;
                    }
                }
            }
            // The answer check compares against _currentTerm outside 选字填句, so it relies on a setup
            // routine having set that field first.
            SetAnswerAfterAction(i =>
            {
                _isAnswerRight = SetDownOptionAction(i);
            });
        }




        #endregion



        #region 设置题目

        public override void ShowQuest()
        {
            base.ShowQuest();

            SetOptionTmp();
            switch (currentQuestionType)
            {
                case UnitExamQuestionType.选字填句:
                    ShowWordMatchSentences().Forget();
                    break;
                case UnitExamQuestionType.选词填句:
                    ShowTermMatchSentences().Forget();
                    break;
            }

            // On a right answer the gap is replaced by the full original sentence.
            SetAnswerRightAction(() =>
            {
                _titleTmp.text = _originSentence;
            });
        }

        private bool SetDownOptionAction(int index)
        {
            var isAnswerRight = false;
            if (currentQuestionType == UnitExamQuestionType.选字填句)
            {
                
                isAnswerRight = _optionCharacters[index] == _currentCharacter;
            }
            else
            {
                isAnswerRight = _optionCharacters[index] == _currentTerm;
            }
            return isAnswerRight;
        }


        private async UniTaskVoid ShowWordMatchSentences()
        {
            var data = _unitExamProxy.GetCurrentWordData(_currentCharacter);
            _currentTerm = _unitExamProxy.GetCurrentTerm();
            _pinyins = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(_currentCharacter, _currentTerm);
            // Falls back to "。" when the data has no sentence marks.
            var mark = data.SentenceMarks.Length > 0 ? data.SentenceMarks[0] : "。";
            var sentences = data.Sentences[0];
            _sentenceText = $"{sentences}{mark}";
            _originSentence = _sentenceText;
            Log.Info($"句子是{_sentenceText}", Color.yellow);
            int index = -1;
            index = _sentenceText.IndexOf(_currentTerm);
            // If the term is not in the sentence, the answer panel is requested and no audio or
            // title is set up.
            if (_sentenceText.IsNullOrEmpty() || index < 0)
            {
                AppCore.Facade.SendNotification("segmentunittestingcmds_show_answer_panel");
                return;
            }
            // SuppressCancellationThrow turns cancellation into the isCanceled flag instead of an
            // exception.
            var (isCanceled, clip) = await _resourceUtilityProxy.LoadWordSentenceAudio(_currentCharacter, sentences).SuppressCancellationThrow();
            _audioClip = clip;
            if (null != _audioClip)
            {
                _clickAudioClip = _audioClip;
            }
            // Stops if the load was cancelled or the widget was disposed while awaiting, so no UI
            // is touched afterwards.
            if (isCanceled || IsDisposed)
            {
                return;
            }
            _insertStr = string.Empty;
            _sentenceTextRead = _sentenceText.Remove(index, _currentTerm.Length);
            var pinyinsStr = "";
            // Each pinyin is followed by a space; the string for sentence "abcd。", term "bc" and
            // pinyins p1, p2 is "p1 p2 ", giving _sentenceText "a( p1 p2 )d。".
            for (int i = 0; i < _pinyins.Length; i++)
            {
                pinyinsStr += $"{_pinyins[i]} ";
            }
            _insertStr = $"( {pinyinsStr})";
            _sentenceText = _sentenceText.Remove(index, _currentTerm.Length);
            _sentenceText = _sentenceText.Insert(index, _insertStr);
            _sentenceTextRead = _sentenceTextRead.Insert(index, $"( <font=0>{pinyinsStr}</font>)");
            _titleTmp.text = _sentenceTextRead;
            if (null != _topicParent.gameObject)
            {
                RectTransform rect = _topicParent.GetComponent<RectTransform>();
                // The rect is sized from the length of the unsubstituted sentence, not from the
                // displayed text.
                rect.SetRectTransformInfo(_originSentence.Length.ToString());
            }
            if (null != _clickAudioClip)
            {
                _clipLength = _clickAudioClip.length;
            }
            // The widget becomes visible only after the title text is in place; then the title
            // voice is awaited.
            gameObject.SetActive(true);
            await WaitPlayTitleVoice();
        }


        private async UniTaskVoid ShowTermMatchSentences()
        {
            var data = _unitExamProxy.GetCurrentWordData(_currentCharacter);
            // Uses the first term of the word data as the expected answer and a single pinyin for
            // the gap.
            _currentTerm = data.Terms[0];
            var mark = data.SentenceMarks.Length > 0 ? data.SentenceMarks[0] : "。";
            var sentences = data.Sentences[0];
            _sentenceText = $"{sentences}{mark}";
            _originSentence = _sentenceText;
            _pinyins = new string[1] { data.Pinyin };
            var index = _sentenceText.IndexOf(_currentCharacter);
            var (isCanceled, clip) = await _resourceUtilityProxy.LoadWordSentenceAudio(_currentCharacter, sentences).SuppressCancellationThrow();
            _audioClip = clip;
            if (isCanceled || IsDisposed)
            {
                return;
            }
            if (null != _audioClip)
            {
                _clickAudioClip = _audioClip;
            }
            _insertStr = $"( {_pinyins[0]} )";
            // Only the one character is removed; for "abc。" with the character "b" and pinyin "p",
            // _sentenceText becomes "a( p )c。".
            _sentenceTextRead = _sentenceText.Remove(index, 1);
            _sentenceText = _sentenceTextRead.Insert(index, _insertStr);
            _sentenceTextRead = _sentenceTextRead.Insert(index, $"( <font=0>{_pinyins[0]}</font> )");
            _titleTmp.text = _sentenceTextRead;
            if (null != _topicParent.gameObject)
            {
                RectTransform rect = _topicParent.GetComponent<RectTransform>();
                rect.SetRectTransformInfo(_originSentence.Length.ToString());
            }
            if (null != _clickAudioClip)
            {
                _clipLength = _clickAudioClip.length;
            }
            gameObject.SetActive(true);
            await WaitPlayTitleVoice();
        }

        public float GetSentenceClipLength()
        {
            if (_clickAudioClip != null)
            {
                return _clickAudioClip.length;
            }
            // Falls back to 2 seconds when no clip has loaded, keeping the star timing defined.
            return 2f;
        }

        public void PlaySentenceStarJump()
        {
            
            var anchor = _titleTmp.transform.Find("Star");
            anchor.SetLocalPosition("初始");
            _isSkipPinyin = false;
            if (_starAnimationWidget == null)
            {
                // The star widget is created once and reused; Init resets it on each play.
                _starAnimationWidget = this.AddWidget<StarAnimationWidget>(anchor);
            }
            _starAnimationWidget.Init();
            _isStopPlay = false;
            // Spreads the clip over the original sentence, so a 3-second clip over 6 characters
            // gives 0.5 seconds per character.
            _starAnimationWidget.oneCharacterDuration = GetSentenceClipLength()/_originSentence.Length;
            // CharacterColor runs for each character reached, and ShowFinalText restores the title
            // at the end.
            _starAnimationWidget.InitStar(CharacterColor, ShowFinalText);
            _starAnimationWidget.SetJumpHeight(20f);
            _starAnimationWidget.SetUseLocalPosition(true);
            _starAnimationWidget.Play(anchor.localPosition, _sentenceText, _pinyins);
        }

        #endregion


        #region 字体变色
        
        public override void StopPlayQuetion()
        {
            base.StopPlayQuetion();
            _starAnimationWidget?.Stop();
            _isStopPlay = true;
        }

        protected override bool PlayClickAudio()
        {
            // The star animation starts only when no character voice is playing, so a repeated tap
            // does not restart it mid-play.
            if (Audio.CharacterVoice.CurrentAudio == null)
            {
                PlaySentenceStarJump();
            }
            base.PlayClickAudio();
            return true;
        }

        public void CharacterColor(int index)
        {
            if (_isStopPlay)
            {
                return;
            }
            string processedDesc = string.Empty;
            // The whole title is rebuilt from _sentenceText on every call, so no earlier coloring
            // carries over.
            string processedDescRead = _sentenceText;
            _pinyinIndex = 0;
            string str = "";
            string font = "<font=0>";

            for (int i = 0; i < processedDescRead.Length; i++)
            {
                char processedChar = processedDescRead[i];
                string processedCharStr = processedChar.ToString();

                //只读到当前读到的位置，后面的拿拼音填充 同时要分英文和 中文 截取当前的字符
                if (i <= index || (index == processedDescRead.Length - 2 && processedDescRead[i] == ')'))
                {
                    if (char.IsWhiteSpace(processedDescRead[i]))
                    {
                        _isSkipPinyin = true;
                    }
                    if (CharHaveContains(processedDescRead[i]))
                    {
                        if (_isSkipPinyin)
                        {
                            processedDesc += $"{font}<color=#F8AB59>{_pinyins[_pinyinIndex]}</color></font>";
                            // The index never moves past the last pinyin, so extra letters reuse
                            // it.
                            if (_pinyinIndex < _pinyins.Length - 1)
                            {
                                _pinyinIndex++;
                            }
                            _isSkipPinyin = false;
                        }
                    }
                    else if (!CharHaveContains(processedDescRead[i]))
                    {
                        processedDesc += $"<color=#C7727F>{processedCharStr}</color>";
                    }
                }
                else
                {
                    // Unread text keeps its pinyin in font 0: '(' opens the tag, a space at the
                    // last pinyin opens it unless already open, and ')' closes it first.
                    if (processedDescRead[i] == ')')
                    {
                        processedDesc += "</font>";
                        str = "</font>";
                    }
                    processedDesc += processedDescRead[i].ToString();
                    if (processedDescRead[i] == '(' || (processedDescRead[i] == ' ' && _pinyins.Length - 1 == _pinyinIndex))
                    {
                        if (str != font)
                        {
                            processedDesc += font;
                            str = font;
                        }
                    }
                }
            }

            _titleTmp.text = processedDesc;
        }

        /// <summary>
        /// 判断多音字
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private bool CharHaveContains(char c)
        {
            // Returns true when c occurs in any pinyin string, which is how pinyin letters are
            // told apart from sentence characters; an empty array gives false.
            if (_pinyins.Length == 0)
            {
                return false;
            }

            for (int i = 0; i < _pinyins.Length; i++)
            {
                if (_pinyins[i].Contains(c))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Puts back the display text with the pinyin uncolored once the star animation finishes.
        /// </summary>
        public void ShowFinalText()
        {
            _titleTmp.text = _sentenceTextRead;
        }




        #endregion

    }

}
