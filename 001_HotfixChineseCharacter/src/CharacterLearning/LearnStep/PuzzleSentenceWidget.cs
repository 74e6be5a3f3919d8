/*
 * Builds a fill-in-the-blank sentence puzzle: one draggable option carries the missing term and
 * the others carry distractor terms, all shuffled into each other's slots. InitSentenceOption must
 * run first. It ties the correct option to an outline placed under the blank, renders the sentence
 * with unfilled terms in grey, and starts loading the sentence audio. Show and Hide scale the
 * panel and its options, and the correct option's success callback fades every option out.
 * PlaySentenceStarJump then plays the audio and drives a star animation that recolors the sentence
 * character by character through DownCharacterSentence, ending with ShowFinalText.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using App.Main;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class PuzzleSentenceWidget : BaseWidget
    {
        /// <summary>
        /// Holds TextMeshPro rich text, so its text can be longer than the sentence's plain
        /// character count.
        /// </summary>
        TextMeshProUGUI _sentenceTmp;

        // 原句子
        string[] _sentenceTerms;

        // 是否挖空
        bool[] _isSentenceTermOptions;

        // 完整的句子
        string _sentenceText;
        AudioClip _sentenceAudioClip;
        
        /// <summary>
        /// Index 0 is always the correct option; every other index is a distractor.
        /// </summary>
        PuzzleSentenceOptionWidget[] _sentenceOptionWidgets;

        int _successCount;
        string _word;
        List<int> _matchKeyIndex;

        LearnStepPuzzleProxy _learnStepPuzzleProxy;

        public void InitSentenceOption(Transform sentenceOutlineParent, Transform sentenceTmp, string word, string sentence,
            string[] sentenceTerms, int[] isSentenceTermOptions, string[] interferenceSentenceTerms, Action<int> successCallback)
        {
            _learnStepPuzzleProxy = Facade.GetProxy<LearnStepPuzzleProxy>("LearnStepPuzzleProxy");
            // Each option takes a background type from a shuffled list of all OptionBgType values,
            // so there must be no more child options than enum values.
            var outlines = (OptionBgType[])Enum.GetValues(typeof(OptionBgType));
            outlines.OutOfOrder();
            _matchKeyIndex = new List<int>();
            // 字
            _sentenceTmp = sentenceTmp.GetComponent<TextMeshProUGUI>();
            _sentenceTerms= sentenceTerms;
            _word = word;

            SetOptionBool(isSentenceTermOptions);

            // Every child transform of this widget becomes one option widget.
            int childCount = transform.childCount;
            _sentenceOptionWidgets = new PuzzleSentenceOptionWidget[childCount];
            // 原始的位置信息
            Vector3[] originalPos = new Vector3[childCount];
            //原始的角度
            var originalAngle = new Vector3[childCount];
            //randomIndex
            int[] indexArray = new int[childCount];
            
            var widgetIndex = 0;
            for (int i = 0; i < childCount; i++)
            {
                var widgetTransform = transform.GetChild(i);
                var psoWidget = this.AddWidget<PuzzleSentenceOptionWidget>(widgetTransform);
                var withBgType = outlines[i];
                
                // Only the first child is the correct answer; it is bound to the first blanked
                // term and to the first outline under the sentence.
                if (i < 1)
                {
                    // Skips ahead to the first term flagged as blanked; for flags [0,1,0] this
                    // stops at widgetIndex 1.
                    for (; !_isSentenceTermOptions[widgetIndex]; widgetIndex++)
                    {
                    }

                    var term = sentenceTerms[widgetIndex];
                    var outlineTf = sentenceOutlineParent.GetChild(i).GetComponent<RectTransform>();
                    SetSentenceOutLinePoint(withBgType, outlineTf,sentence,term);
                    psoWidget.Init(withBgType, term,outlineTf, widgetIndex,successCallback);
                    psoWidget.SetSuccessCallBack(CheckCloseDrag);
                    widgetIndex++;
                }
                else
                {
                    // Distractors take interference terms shifted by one (child 1 uses entry 0),
                    // and get no outline, index -1 and no success callback.
                    psoWidget.Init(withBgType, interferenceSentenceTerms[i-1], null, -1, null);
                }

                _sentenceOptionWidgets[i] = psoWidget;

                // 重排
                originalPos[i] = widgetTransform.position;
                originalAngle[i] = widgetTransform.localEulerAngles;
                indexArray[i] = i;
            }

            // With indexArray shuffled to [2,0,1], option 0 takes child 2's old position and
            // angle, so the correct option does not stay at a fixed slot.
            indexArray.OutOfOrder();
            for (int i = 0; i < _sentenceOptionWidgets.Length; i++)
            {
                var widgetTransform = _sentenceOptionWidgets[i].transform;
                var index = indexArray[i];

                widgetTransform.position = originalPos[index];
                widgetTransform.localEulerAngles = originalAngle[index];
            }

            SetSentenceText();

            // Starts at zero scale so that Show can grow it in.
            transform.transform.localScale = Vector3.zero;
            transform.gameObject.SetActive(true);

            // The audio clip is not awaited. Until it arrives, GetSentenceClipLength returns 2
            // seconds and no voice plays.
            GetSentenceClip(sentence);
        }

        void SetOptionBool(int[] isSentenceTermOptions)
        {
            var count = isSentenceTermOptions.Length;
            _isSentenceTermOptions = new bool[count];

            for (int i = 0; i < count; i++)
            {
                // Only a flag of exactly 1 marks a blank; any other value keeps the term visible.
                _isSentenceTermOptions[i] = isSentenceTermOptions[i]==1;
            }
        }
        async void SetSentenceOutLinePoint(OptionBgType type, RectTransform outlineTf, string sentence, string term)
        {
            // index becomes the character offset of the first blanked term, which is the summed
            // length of all terms before it. For terms ["我","喜欢","学"] with the last one blanked,
            // index is 3.
            var index = 0;
            var lenth = term.Length;
            for (int i = 0; i < _sentenceTerms.Length; i++)
            {
                if (_isSentenceTermOptions[i])
                {
                    if (i > 0)
                    {
                        for (int j = 0; j < _sentenceTerms.Length; j++)
                        {
                            if (j<i)
                            {
                                index += _sentenceTerms[j].Length;
                            }
                        }
                    }

                    break;
                }
            }

            var outlineWidget = 106f;
            var outlinePos = 0f;
            // The term length sets the width and the base x, and each preceding character moves
            // the outline 78 units right. A 1-character term at index 3 sits at -427 + 234 = -193.
            // Lengths outside 1 to 3 keep width 106 and x 0.
            switch (lenth)
            {
                case 1:
                    outlinePos = -427 + 78 * index;
                    break;
                case 2:
                    outlineWidget = 106f * 1.75f;
                    outlinePos = -387 + 78 * index;
                    break;
                case 3:
                    outlineWidget = 259.7f;
                    outlinePos = -349 + 78 * index;
                    break;
            }

            var backImage = outlineTf.GetComponent<Image>();
            // Position and size are applied only after the sprite load is awaited. Cancellation
            // does not throw here.
            var outlineRes = await _learnStepPuzzleProxy.LoadPuzzleSentenceOptionBgSprite(type, false,lenth).SuppressCancellationThrow();
            backImage.sprite = outlineRes.Item2;
            backImage = null;

            // 设置下划线的位置宽度
            outlineTf.localPosition = new Vector3(outlinePos, -263, 0);
            outlineTf.sizeDelta = new Vector2(outlineWidget, 116);
        }

        public void SetSentenceText(int index = -1)
        {
            // A term index marks that blank as filled before the text is rebuilt; the default -1
            // only redraws.
            if (index != -1)
            {
                _isSentenceTermOptions[index] = false;
            }
            
            var sentenceTerms = string.Empty;
            for (int i = 0; i < _sentenceTerms.Length; i++)
            {
                if (_isSentenceTermOptions[i])
                {
                    sentenceTerms += "<color=#8E8E8E>" + _sentenceTerms[i]+ "</color>";
                }
                else
                {
                    sentenceTerms += _sentenceTerms[i];
                }
            }

            // Adds a full stop only when the final character is a Chinese character, ASCII letter
            // or digit, so a sentence that ends in punctuation gets none.
            if (CheckChar(_sentenceTerms[^1][^1].ToString()))
                sentenceTerms += "。";

            _sentenceText = _sentenceTmp.text = sentenceTerms;
        }

        //判断字符是否为中文、大写是小写字母和数字组成
        bool CheckChar(string str)
        {
            // Matches strings made only of U+4E00–U+9FA5 characters, ASCII letters or digits;
            // SetSentenceText passes a single character.
            string pattern = @"^[\u4E00-\u9FA5A-Za-z0-9]+$";
            return Regex.Match(str, pattern).Success;
        }

        void CheckCloseDrag()
        {
            _successCount++;
            // With a threshold of 1, the first success from the correct option fades out every
            // option, distractors included.
            if (_successCount >= 1)
            {
                for (int i = 0; i < _sentenceOptionWidgets.Length; i++)
                {
                      _sentenceOptionWidgets[i].HideOnFade();
                }
            }
        }

        public void Show()
        {
            // After a 0.5 s delay, the panel grows from the zero scale set in InitSentenceOption.
            // Only option 0, the correct one, is passed true.
            transform.DOScale(Vector3.one, 0.5f).SetDelay(0.5f).SetEase(Ease.OutBack).SetLink(gameObject);
            for (int i = 0; i < _sentenceOptionWidgets.Length; i++)
            {
                _sentenceOptionWidgets[i].Show(i == 0);
            }
        }

        public void Hide()
        {
            transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).SetLink(transform.gameObject);
            for (int i = 0; i < _sentenceOptionWidgets.Length; i++)
            {
                _sentenceOptionWidgets[i].Hide();
            }
        }

        // 设置当前缺失指引
        public Vector3[] GetGuidePoints()
        {
            // Returns the first non-null guide in array order, or null when no option gives one.
            Vector3[] guidePoints = null;
            for (int i = 0; i < _sentenceOptionWidgets.Length; i++)
            {
                guidePoints = _sentenceOptionWidgets[i].GetGuidePoints();
                if (guidePoints != null) break;
            }

            return guidePoints;
        }

        async void GetSentenceClip(string sentence)
        {
            var result = await Facade.GetProxy<LearnStepProxy>("LearnStepProxy").GetSentenceAudioClip(sentence).SuppressCancellationThrow();
            
            _sentenceAudioClip = result.Item2;
        }

        public float GetSentenceClipLength()
        {
            if (_sentenceAudioClip != null)
                return _sentenceAudioClip.length;

            return 2f;
        }

        public void PlaySentenceStarJump()
        {
            if (_sentenceAudioClip != null)
                Audio.CharacterVoice.Play(_sentenceAudioClip.name, _sentenceAudioClip);
            
            var starNode = _sentenceTmp.transform.Find("Star");
            // Drops the last character, which is the full stop when SetSentenceText added one,
            // before the text goes to the star animation.
            var sentenceTerms = _sentenceText.Substring(0, _sentenceText.Length - 1);

            var starAni = AddWidget<StarAnimationWidget>(starNode);
            starAni.Init();
            // The clip is spread over the full text length, the dropped last character included; a
            // 20-character text with a 4 s clip gives 0.2 s per character.
            starAni.oneCharacterDuration = GetSentenceClipLength() / _sentenceText.Length;
            starAni.InitStar(DownCharacterSentence,ShowFinalText);
            starAni.SetJumpHeight(20);
            starAni.SetUseLocalPosition(true);
            starAni.Play(starNode.localPosition, sentenceTerms, 12, 78);
        }

        public void DownCharacterSentence(int index)
        {
            string text = string.Empty;
            string sentenceTerms = _sentenceText;
            // The text is rebuilt from _sentenceText on each call, so earlier coloring is replaced
            // rather than stacked. Characters up to index turn red when a single character equals
            // _word and green otherwise.
            for (int i = 0; i < sentenceTerms.Length; i++)
            {
                if (i <= index)
                {
                    if (sentenceTerms[i].ToString().Equals(_word))
                        text += "<color=#e42b00>" + sentenceTerms[i] + "</color>";
                    else
                        text += "<color=#009933>" + sentenceTerms[i] + "</color>";
                }
                else
                    text += sentenceTerms[i];
            }

            _sentenceTmp.text = text;
        }

        public void ShowFinalText()
        {
            // Uses the current label length, which is never shorter than the plain text, so every
            // character gets colored.
            DownCharacterSentence(_sentenceTmp.text.Length-1);
        }
        
        protected PuzzleSentenceWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

    }
}
