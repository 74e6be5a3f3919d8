/*
 * Shows a card with a term, its pinyin and an example sentence, then runs a star-jump animation
 * that recolors characters in time with their audio. ShowTermCard fetches the term and sentence
 * audio (and, in fill mode, a sprite) from LearnStepProxy, lays out the texts and records where
 * the term, or else the word, sits in the sentence. It then builds a DOTween sequence: scale in,
 * term star jump, sentence star jump, and finally a finish notification. The star widget calls
 * back into DownCharacter, DownCharacterSentence, ShowFinalText and ShowFinalSentenceText, which
 * read the shared _currentText, _text and _keyIndexList that each Play method sets just before it
 * starts. Init must run before ShowTermCard, and Hide stops the sequence and restores the layout
 * that no-image mode changed.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Text.RegularExpressions;
    using App.Main;
    using Babybus.CodingTools;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using XPI;
    using Object=UnityEngine.Object;
    using Hotfix.ChineseCharacter.Table;

    public class LearnStepDisplayWidget : BaseWidget
    {
        /// <summary>
        /// Untagged text of the line being animated; the recolor callbacks rebuild rich text from
        /// it, so it must never hold color tags itself.
        /// </summary>
        string _text;
        TextMeshProUGUI _currentText;
        StarAnimationWidget _starWidget;

        /// <summary>
        /// Sentence character indices covered by the key, possibly with duplicates;
        /// DownCharacterSentence colors these differently.
        /// </summary>
        List<int> _keyIndexList;

        int _keyLength;
        /// <summary>
        /// Characters per line passed to the star widget for the sentence, chosen by
        /// CheckLineLimit.
        /// </summary>
        int _limit;
        int _maxSentenceLimit;
        int _maxTermLimit;
        int _termDis;
        int _sentenceLine;

        TextMeshProUGUI[] _pinYinTexts;
        Transform _pinYinParent;

        Tween _tween;
        /// <summary>
        /// Set by Hide and checked after every await in ShowTermCard, so a card hidden while
        /// loading never appears.
        /// </summary>
        bool _isHide;
        LearnStepProxy _proxy;
        bool _isTwoWord;
        /// <summary>
        /// True when the proxy reports a lesson with feedback prop; the image layout is then kept
        /// and ResertDisplayPanel does nothing.
        /// </summary>
        bool _isFill;

        Image _image;
        TextMeshProUGUI _sentenceText;
        TextMeshProUGUI _termText;
        /// <summary>
        /// Captured before any layout change so ResertDisplayPanel can undo the spacing of 40 set
        /// in no-image mode.
        /// </summary>
        float _termCharacterSpacing;
        Transform _tianzige;
        GameObject _unFillBg;

        protected LearnStepDisplayWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _image = BaseView.FindObject("BG/Image", transform).GetComponent<Image>();
            _termText = BaseView.FindObject("Term", transform).GetComponent<TextMeshProUGUI>();
            _termCharacterSpacing = _termText.characterSpacing;
            _sentenceText = BaseView.FindObject("Sentence", transform).GetComponent<TextMeshProUGUI>();
            _tianzige = BaseView.FindObject("字田字格", transform).transform;
            _unFillBg = BaseView.FindObject("未填充背景", transform);
        }

        /// <summary>
        /// Sets the default limits and spacing for the two- or three-character layout;
        /// ResertDisplayPanel restores the same values.
        /// </summary>
        public void Init(StarAnimationWidget starWidget,bool isTwoWord)
        {
            _isHide = false;
            _isTwoWord = isTwoWord;
            _keyIndexList = new List<int>();
            _starWidget = starWidget;
            if (isTwoWord)
            {
                _maxSentenceLimit = 7;
                _maxTermLimit = 2;
                _termDis = 272;
                _sentenceLine = -110;
            }
            else
            {
                _maxSentenceLimit = 9;
                _maxTermLimit = 3;
                _termDis = 230;
                _sentenceLine = -125;
            }

            // Labels are taken in child order, so child i shows syllable i of the term pinyin.
            _pinYinParent = transform.Find("PinYin");
            if (_pinYinParent != null)
            {
                int len = _pinYinParent.childCount;
                _pinYinTexts = new TextMeshProUGUI[len];
                for (int i = 0; i < len; i++)
                {
                    _pinYinTexts[i] = _pinYinParent.GetChild(i).GetComponent<TextMeshProUGUI>();
                }
            }
        }

        /// <summary>
        /// Reads _isFill from the proxy and returns at once in fill mode. Otherwise it hides the
        /// image panel, raises the sentence limit to 25 and enlarges and repositions the tianzige
        /// grid, the term, the pinyin and the sentence for the layout without a picture.
        /// </summary>
        void SetDisplayWithNoImage()
        {
            _proxy = AppCore.Facade.GetProxy<LearnStepProxy>(nameof(LearnStepProxy));
            _isFill = _proxy.IsLessonWithFeedbackProp();
            if(_isFill) return;
            _image.transform.parent.gameObject.SetActive(false);
            _maxSentenceLimit = 25;
            _sentenceText.fontSize = 68;
            _sentenceText.horizontalAlignment = HorizontalAlignmentOptions.Right;
            _sentenceText.verticalAlignment = VerticalAlignmentOptions.Bottom;
            _unFillBg.SetActive(true);
            transform.Find("Background").gameObject.SetActive(false);
            if (_isTwoWord)
            {
                _termDis = 325;
                _tianzige.localPosition = new Vector3(9,39,0);
                _tianzige.localScale = Vector3.one * 1.35f;
                _termText.transform.localPosition = new Vector3(0, 14,0);
                _termText.fontSize = 264;
                _termText.transform.Find("StartPoint").localPosition = new Vector3(-188,150.5f,0);
                _pinYinParent.localPosition = new Vector3(0,239,0);
                // Two-character layout: label 0 goes left, every other label goes to the right
                // position.
                for (int i = 0; i < _pinYinTexts.Length; i++)
                {
                    _pinYinTexts[i].transform.localPosition = new Vector3(i == 0 ? -185 : 185,0,0);
                    _pinYinTexts[i].fontSize = 62;
                }
                _sentenceText.transform.localPosition = new Vector3(0, -243);
            }
            else
            {
                _termDis = 360;
                _tianzige.localPosition = new Vector3(0,33,0);
                _tianzige.localScale = Vector3.one * 1.47f;
                _termText.transform.localPosition = new Vector3(5, 9,0);
                _termText.fontSize = 254;
                _termText.characterSpacing = 40;
                _termText.transform.Find("StartPoint").localPosition = new Vector3(-374,150.5f,0);
                _pinYinParent.localPosition = new Vector3(0,232,0);
                // Three fixed x positions, so this layout expects at most three pinyin labels.
                var PinYinPosList = new List<float>(){-340,9,353};
                for (int i = 0; i < _pinYinTexts.Length; i++)
                {
                    _pinYinTexts[i].transform.localPosition = new Vector3(PinYinPosList[i],0,0);
                    _pinYinTexts[i].fontSize = 58;
                }
                _sentenceText.transform.localPosition = new Vector3(0, -236);
            }
        }

        public async void ShowTermCard(string word, string term, string sentence)
        {
            XPI.Log.Warning("======显示词组卡=");
            SetDisplayWithNoImage();
            _isHide = false;
            // Drops any CurveMover from an earlier flight, then zeroes position and scale so the
            // DOScale step grows the card from nothing.
            var curveMover = transform.GetComponent<CurveMover>();
            if (curveMover != null)
            {
                curveMover.DestroySelf();
            }
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.zero;
            _proxy = AppCore.Facade.GetProxy<LearnStepProxy>(nameof(LearnStepProxy));
            // On cancellation the clip comes back as null, which keeps the default duration set
            // below.
            var (_, termClip) = await _proxy.GetTermAudioClip(term).SuppressCancellationThrow();
            if (IsDisposed || _isHide)
            {
                return;
            }
            var (_, sentenceClip) = await _proxy.GetSentenceAudioClip(sentence).SuppressCancellationThrow();
            if (IsDisposed || _isHide)
            {
                return;
            }

            if (_isFill)
            {
                var image = _image;
                // The sprite is assigned before the hide check, so a hidden card can still receive
                // its image.
                var (_, imageSprite) = await _proxy.GetTermSprite(word, term).SuppressCancellationThrow();
                image.sprite = imageSprite;
                image = null;
                if (IsDisposed || _isHide)
                {
                    return;
                }
            }

            // Fallback durations in seconds when an audio clip is missing.
            float termDuration = 1.5f;
            float sentenceDuration = 3;
            if (termClip != null)
            {
                termDuration = termClip.length;
            }
            
            if (sentenceClip != null)
            {
                sentenceDuration = sentenceClip.length;
            }

            var wordData = AppCore.Facade.GetProxy<TableDataProxy>(nameof(TableDataProxy)).GetWordData(word);
            // The mark is appended first, so the line limit, key indices and star timing all count
            // it.
            sentence = SetSentenceMark(wordData, sentence);
            
            SetPinYin(wordData, term);
            _termText.text = term;
            _sentenceText.text = sentence;
            CheckLineLimit(sentence.Length);
            gameObject.SetActive(true);

            // In no-image mode the sentence rect shrinks to its preferred width, and StartPoint
            // moves to the left edge plus half a glyph. Example: width 600 and font size 68 give x
            // = -300 + 34 = -266.
            if(!_isFill){
                _sentenceText.ForceMeshUpdate();
                var preferredWidth = _sentenceText.preferredWidth;
                _sentenceText.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, preferredWidth);
                _sentenceText.transform.Find("StartPoint").localPosition = new Vector3(-(preferredWidth * 0.5f) + _sentenceText.fontSize * 0.5f, 50, 0);
            }
            // Looks for the term first and falls back to the single word when the term does not
            // occur in the sentence.
            SetKeyIndex(term, sentence);
            if (_keyIndexList.Count == 0)
            {
                SetKeyIndex(word, sentence);
            }

            // Timeline: 0.3 s scale in, term jump, wait termDuration + 0.5, sentence jump, wait
            // sentenceDuration + 1.3, notify. With the defaults 1.5 and 3 the sentence starts at
            // 2.3 s and the notification fires at 6.6 s. SetLink ends the sequence with the
            // gameObject.
            _tween = DOTween.Sequence()
                .Append(transform.DOScale(Vector3.one, 0.3f).SetLink(gameObject))
                .AppendCallback(() =>
                {
                    PlayTermStarJump(termClip, termDuration);
                }).AppendInterval(termDuration + 0.5f)
                .AppendCallback(() =>
                {
                    PlaySentenceStarJump(sentenceClip, sentenceDuration);
                }).AppendInterval(sentenceDuration + 1.3f)
                .AppendCallback(() =>
                {
                    AppCore.Facade.SendNotification("learnstepdisplaycmds_display_panel_finish", gameObject);
                }).SetLink(gameObject);
        }

        /// <summary>
        /// A sentence exactly one character over the limit stays on one line by raising the limit
        /// and disabling wrapping. Example: two-character mode with limit 7 gives _limit 8 and no
        /// wrap for 8 characters, but _limit 7 with wrapping for 9 characters.
        /// </summary>
        void CheckLineLimit(int length)
        {
            if (length == _maxSentenceLimit + 1)
            {
                _limit = _maxSentenceLimit + 1;
                _sentenceText.enableWordWrapping = false;
            }
            else
            {
                _limit = _maxSentenceLimit;
                _sentenceText.enableWordWrapping = true;
            }
        }

        /// <summary>
        /// Killing the sequence stops its remaining callbacks, including the finish notification.
        /// </summary>
        public void Hide()
        {
            _isHide = true;
            if (_tween != null)
                _tween.Kill();
            transform.localScale =  Vector3.zero;
            gameObject.SetActive(false);
            ResertDisplayPanel();
        }

        /// <summary>
        /// Undoes SetDisplayWithNoImage. It returns early in fill mode because nothing was changed
        /// then; before the first ShowTermCard _isFill is false, so the reset runs.
        /// </summary>
        public void ResertDisplayPanel()
        {
            if(_isFill) return;
            _sentenceText.fontSize = 70;
            _sentenceText.horizontalAlignment = HorizontalAlignmentOptions.Left;
            _sentenceText.verticalAlignment = VerticalAlignmentOptions.Middle;
            if (_isTwoWord)
            {
                _maxSentenceLimit = 7;
                _maxTermLimit = 2;
                _termDis = 272;
                _sentenceLine = -110;
                _sentenceText.rectTransform.SetHeight(185);
                _sentenceText.rectTransform.SetWidth(577);
                _sentenceText.transform.Find("StartPoint").localPosition = new Vector3(-254, 110, 0);
                _tianzige.localPosition = new Vector3(290.4f,55,0);
                _tianzige.localScale = Vector3.one;
                _termText.transform.localPosition = new Vector3(282, 47);
                _termText.fontSize = 205;
                _termText.transform.Find("StartPoint").localPosition = new Vector3(-188,150.5f,0);
                _pinYinParent.localPosition = new Vector3(290.9f,206.9f,0);
                for (int i = 0; i < _pinYinTexts.Length; i++)
                {
                    _pinYinTexts[i].transform.localPosition = new Vector3(i == 0 ? -143 : 128.65f,0,0);
                    _pinYinTexts[i].fontSize = 45;
                }
                _sentenceText.transform.localPosition = new Vector3(300.4f, -219, 0);
            }
            else
            {
                _maxSentenceLimit = 9;
                _maxTermLimit = 3;
                _termDis = 230;
                _sentenceLine = -125;
                _sentenceText.rectTransform.SetHeight(185);
                _sentenceText.rectTransform.SetWidth(731);
                _sentenceText.transform.Find("StartPoint").localPosition = new Vector3(-331,117.5f,0);
                _tianzige.localPosition = new Vector3(277,71,0);
                _tianzige.localScale = Vector3.one;
                _termText.transform.localPosition = new Vector3(280,61.6f);
                _termText.characterSpacing = _termCharacterSpacing;
                _termText.fontSize = 205;
                _termText.transform.Find("StartPoint").localPosition = new Vector3(-232,127.5f,0);
                _pinYinParent.localPosition = new Vector3(277,205.6f,0);
                for (int i = 0; i < _pinYinTexts.Length; i++)
                {
                    _pinYinTexts[i].transform.localPosition = new Vector3(i == 0 ? -230 : i == 1 ? 3 : 233,0,0);
                    _pinYinTexts[i].fontSize = 45;
                }
                _sentenceText.transform.localPosition = new Vector3(288.4f, -203.74f, 0);
            }
            _unFillBg.SetActive(false);
            _image.transform.parent.gameObject.SetActive(true);
            transform.Find("Background").gameObject.SetActive(true);
        }

        //获取单词在句子里所在的坐标
        void SetKeyIndex(string key, string sentence)
        {
            // For each position whose character equals key[0], the following characters are
            // compared, and a full match adds i through i + keyLength - 1. Matches may overlap and
            // repeat indices: key "ab" in "xabab" gives 1, 2, 3, 4. An empty key throws at key[0]
            // when the sentence is not empty.
            int keyLength = key.Length;
            int sentenceLength = sentence.Length;
            bool isKey = false;
            _keyIndexList.Clear();
            _keyLength = keyLength;
            for (int i = 0; i < sentenceLength; i++)
            {
                if (sentence[i] == key[0])
                {
                    isKey = true;
                    for (int j = 0; j < keyLength; j++)
                    {
                        int move = i + j;
                        if (move >= sentenceLength)
                        {
                            isKey = false;
                            break;
                        }

                        if (sentence[move] != key[j])
                        {
                            isKey = false;
                            break;
                        }
                    }
                }

                if (isKey)
                {
                    for (int j = 0; j < keyLength; j++)
                    {
                        _keyIndexList.Add(i + j);
                    }
                    isKey = false;
                }
            }
        }

        /// <summary>
        /// Finds the sentence's index in wordData.Sentences, using 0 when it is absent. If the last
        /// character is a CJK ideograph, letter or digit, it appends the mark at that index, or "。"
        /// when SentenceMarks is too short. An empty sentence throws at the last-index lookup.
        /// </summary>
        string SetSentenceMark(WordLibrary wordData, string sentence)
        {
            string[] sentences = wordData.Sentences;
            int num = 0;
            for (int j = 0; j < sentences.Length; j++)
            {
                if (sentences[j].Equals(sentence))
                {
                    num = j;
                    break;
                }
            }

            if (CheckChar(sentence[sentence.Length - 1].ToString()))
            {
                sentence += wordData.SentenceMarks.Length > num ? wordData.SentenceMarks[num] : "。";
            }

            return sentence;
        }

        /// <summary>
        /// Finds the term's index in wordData.Terms (0 when absent) and splits its pinyin on
        /// spaces. Each label takes one syllable, so there must be at least as many syllables as
        /// labels.
        /// </summary>
        void SetPinYin(WordLibrary wordData, string term)
        {
            string[] terms = wordData.Terms;
            int num = 0;
            for (int j = 0; j < terms.Length; j++)
            {
                if (terms[j].Equals(term))
                {
                    num = j;
                    break;
                }
            }
            string[] pinYin = wordData.TermPinyins[num].Split(' ');
            
            for (int i = 0; i < _pinYinTexts.Length; i++)
            {
                _pinYinTexts[i].text = pinYin[i];
            }
             
            _pinYinParent.gameObject.SetActive(true);
        }

        /// <summary>
        /// Each character gets an equal share of the term audio: 1.5 s over two characters is 0.75
        /// s each. The star starts at StartPoint with _maxTermLimit characters per line, spaced
        /// _termDis apart.
        /// </summary>
        void PlayTermStarJump(AudioClip termClip, float termDuration)
        {
            Audio.Sound.Play("learnstepdisplaypanel.seg/audio/sound/sfxxzxue005.ogg");
            if (termClip != null)
            {
                Audio.CharacterVoice.Play(termClip.name, termClip);
            }
            var pos = _termText.transform.Find("StartPoint").localPosition;
            _starWidget.oneCharacterDuration = termDuration / _termText.text.Length;
            _currentText = _termText;
            _text = _termText.text;
            _starWidget.SetParent(_termText.transform);
            _starWidget.InitStar(DownCharacter, ShowFinalText);
            _starWidget.SetJumpHeight(_isFill ? 20:30);
            _starWidget.SetStarSize(1);
            _starWidget.SetUseLocalPosition(true);
            _starWidget.Play(pos, _termText.text,_maxTermLimit,_termDis);
        }

        /// <summary>
        /// The time per character divides by the full length including the mark, but speakStr drops
        /// the last character, so the star never lands on the mark. Spacing is 81.5 in fill mode,
        /// 79 otherwise.
        /// </summary>
        void PlaySentenceStarJump(AudioClip sentenceClip, float sentenceDuration)
        {
            if (sentenceClip != null)
            {
                Audio.CharacterVoice.Play(sentenceClip.name, sentenceClip);
            }

            var pos = _sentenceText.transform.Find("StartPoint").localPosition;
            _starWidget.oneCharacterDuration = sentenceDuration / _sentenceText.text.Length;
            _currentText = _sentenceText;
            _text = _sentenceText.text;
            string speakStr = _text.Substring(0, _text.Length - 1);
            _starWidget.SetParent(_sentenceText.transform);
            _starWidget.InitStar(DownCharacterSentence, ShowFinalSentenceText);
            _starWidget.SetJumpHeight(20);
            _starWidget.SetStarSize(0.5f);
            _starWidget.SetTextLine(_sentenceLine);
            _starWidget.SetUseLocalPosition(true);
            _starWidget.Play(pos, speakStr, _limit, _isFill ? 81.5f:79);
        }

        /// <summary>
        /// True only when every character lies in U+4E00 to U+9FA5 or is an ASCII letter or digit;
        /// here it is always given one character.
        /// </summary>
        bool CheckChar(string str)
        {
            Regex reg = new Regex(@"^[\u4e00-\u9fa5A-Za-z0-9]+$");
            return reg.Match(str).Success;
        }

        /// <summary>
        /// Wraps characters 0 through index in the color tag. For index 0 only the first character
        /// is colored.
        /// </summary>
        public void DownCharacter(int index)
        {
            _currentText.text = "<color=#e42b00>" + _text.Substring(0, index + 1) + "</color>" +  _text.Substring(index + 1);
        }

        /// <summary>
        /// Colors every character up to index: #e42b00 for key positions and #009933 for the rest.
        /// Later characters stay plain.
        /// </summary>
        public void DownCharacterSentence(int index)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < _text.Length; i++)
            {
                char ch = _text[i];
                if (i <= index)
                {
                    builder.Append(_keyIndexList.Contains(i) ? $"<color=#e42b00>{ch}</color>" : $"<color=#009933>{ch}</color>");
                }
                else
                {
                    builder.Append(ch);
                }
            }

            _currentText.text = builder.ToString();

        }

        /// <summary>
        /// Colors the whole term once the star widget has finished.
        /// </summary>
        public void ShowFinalText()
        {
            _currentText.text = "<color=#e42b00>" + _text + "</color>";
        }

        /// <summary>
        /// Passes the last index, so every character, including the appended mark that the star
        /// skips, ends up colored.
        /// </summary>
        public void ShowFinalSentenceText()
        {
            DownCharacterSentence(_text.Length - 1);
        }

    }
}
