/*
 * Drives one think box in a fill-in exercise. It lays out and highlights a character, phrase or
 * sentence from a WordLibrary entry, flies a card from the bag into the box, and then plays the
 * recording while a star jumps across the text. After that it shrinks away and reports progress.
 * InitContentMessage must run after Initialize, because SetThinkBoxData uses the renderers found
 * there, loads clips through the proxy and records matches in _matchKeyIndex. DoFlyToTarget blocks
 * player input through a notification, and the completion routine it picks for the type releases
 * it at the end. All pending waits share _skipSource, which SkipStopThinkBox and OnDispose
 * terminate.
 */
using Cysharp.Threading.Tasks;
using TMPro;
using static XPI.Res;
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;
using DG.Tweening;
using App.Main;
using System.Threading;
using Object = UnityEngine.Object;
using System.Text.RegularExpressions;
using System;
using Babybus.Uno;
using static Hotfix.ChineseCharacter.ChineseCharacterUtility;
using static XPI.Aud;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterUsingThinkBox : BaseWidget
    {
        private PropType _type;

        private WordLibrary _data;

        private Transform _questionTr;
        
        private Transform _completedTr;

        private SpriteRenderer _spriteBg;
        
        private SpriteRenderer _spritePlate;

        private TextMeshPro _textContent; 
        
        private TextMeshPro _completeText;

        private string _word;

        private string _needsFilling;

        /// <summary>
        /// Local X and, with _offsetY, local Y at which SetSentenceOutLinePoint places the empty
        /// plate. Each prop type sets its own pair, for example -0.09 and -0.07 for a single
        /// character.
        /// </summary>
        private float _bottomPlateStartX;

        private float _characterSpace;

        private float _offsetY;

        public bool isFillCompleted = false;

        /// <summary>
        /// Start indexes of term matches already found in the text. SetSentenceOutLinePoint skips
        /// them, so a repeated call finds the next occurrence. The list is recreated on each
        /// InitContentMessage.
        /// </summary>
        private List<int> _matchKeyIndex;

        /// <summary>
        /// Holds the sentence recording, or the single-character recording for the Character type.
        /// It stays null until the unawaited load finishes, and the length getters then fall back
        /// to fixed durations.
        /// </summary>
        private AudioClip _sentenceAudioClip;

        private AudioClip _phraseAudioClip;

        private string _sentenceText;

        /// <summary>
        /// Scale the flying card grows to while it lands in the box.
        /// </summary>
        private float _cardScale = 1;

        private CharacterUsingManagerProxy _proxy;

        /// <summary>
        /// Number of characters in the filled unit. A value of 2 selects the two-character feedback
        /// effects in DoFlyToTarget; any other value selects the single-character ones.
        /// </summary>
        private int _fillLength = 1;

        private App.Main.Effects.EffectPlayer _effectPlayer;

        private GameObject _star;

        /// <summary>
        /// Token source for the waits in the fly-in and completion sequences. Terminating it in
        /// SkipStopThinkBox or OnDispose ends those waits early.
        /// </summary>
        private CancellationTokenSource _skipSource;

        /// <summary>
        /// Pinyin text children filled by PinyinShow; it stays null for the Sentence type.
        /// </summary>
        private List<Transform> _showPinyin;

        private string _term;

        /// <summary>
        /// World Euler angles captured in InitContentMessage; the guide shake rotates about these.
        /// </summary>
        private Vector3 _orignsRotate;

        /// <summary>
        /// Looping shake from CharacterThinkBoxGuide, kept so StopCharacterThinkBoxGuide can kill
        /// it.
        /// </summary>
        private Tween _shakeSequence;

        protected CharacterUsingThinkBox(Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// Looks up the child objects by name. The prefab needs Question and CompletedSentence
        /// children, each with a Content text, and Question needs the plate child; otherwise Find
        /// returns null and GetComponent fails.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _questionTr = transform.Find("Question");
            _completedTr = transform.Find("CompletedSentence");
            _spriteBg = _questionTr.GetComponent<SpriteRenderer>();
            _spritePlate = _questionTr.Find("底板").GetComponent<SpriteRenderer>();
            _textContent = _questionTr.Find("Content").GetComponent<TextMeshPro>();
            _completeText = _completedTr.Find("Content").GetComponent<TextMeshPro>();
        }
        
        /// <summary>
        /// Call once after Initialize. The proxy and _matchKeyIndex are set before SetThinkBoxData
        /// because it loads clips through the proxy and records matches. The token source is
        /// created afterwards, so clip loading does not use it.
        /// </summary>
        public void InitContentMessage(WordLibrary data, PropType type)
        {
            _data = data;
            _type = type;
            _word = data.WORD;
            _effectPlayer = transform.Find("EffectPlayer").GetComponent<App.Main.Effects.EffectPlayer>();
            _matchKeyIndex = new List<int>();
            _proxy = AppCore.Facade.GetProxy<CharacterUsingManagerProxy>(nameof(CharacterUsingManagerProxy));
            SetThinkBoxData();
            _skipSource = AppCore.CreateTokenSource();
            _orignsRotate = transform.eulerAngles;
            // Sentence boxes sit 0.18 world units higher than the other types.
            if (type == PropType.Sentence)
            {
                var pos = transform.position;
                transform.position = pos + new Vector3(0, 0.18f, 0);
            }
        }

        public void ShowThinkBox()
        {
            // Grows to the fixed 0.42 scale with an overshooting ease; SetLink kills the tween if
            // the object is destroyed first.
            transform.DOScale(0.42f, 0.8f).SetEase(Ease.OutBack).SetLink(this.gameObject);
        }

        public void HideThinkBox()
        { 
            transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).SetLink(this.gameObject);
        }

        /// <summary>
        /// Configures layout, highlighted text, pinyin and audio for the prop type. termTemp and
        /// fillLength both default to the word, so Character and SinglePhrase take _fillLength from
        /// the word's length, while DoublePhrase and Sentence use the first term's length.
        /// </summary>
        private void SetThinkBoxData()
        {
            string termTemp = _word; //分词
            _textContent.characterSpacing = 10f;
            string fillLength = _word;
            switch (_type)
            {
                // The whole word is the gap, so SetCharacterOrPharseText wraps every character in
                // the highlight tag; the word's clip goes into _sentenceAudioClip.
                case PropType.Character:
                    _needsFilling = _data.WORD;
                    _spriteBg.size = new Vector2(3.65f, 2.3f);
                    _spritePlate.size = new Vector2(1.25f, 1.25f);
                    _textContent.fontSize = 10f;
                    _textContent.rectTransform.localPosition = new Vector3(0.7f, -0.53f, -0.4f);
                    _bottomPlateStartX = -0.09f;
                    _characterSpace = 1.6f;
                    _cardScale = 1.61f;
                    _offsetY = -0.07f;
                    GetCharacterClip(_word);
                    SetCharacterOrPharseText(_needsFilling);
                    break;

                // Highlights each character of the first term that also occurs in the word. For
                // example, word "b" and term "ab" give a plain "a" and a tagged "b".
                case PropType.SinglePhrase:
                    _needsFilling = _data.Terms[0];
                    _sentenceText = _data.Sentences[0];
                    termTemp = _data.Terms[0];
                    _spriteBg.size = new Vector2(3.65f, 2.3f);
                    _spritePlate.size = new Vector2(1.2f, 1.2f);
                    _textContent.fontSize = 9f;
                    _textContent.rectTransform.localPosition = new Vector3(0.35f, -0.75f, -0.4f);
                    _bottomPlateStartX = -0.52f;
                    _characterSpace = 1.2f;
                    _cardScale = 1.61f;
                    _offsetY = -0.25f;
                    SetCharacterOrPharseText(_needsFilling);
                    GetPhraseClip(_word, _needsFilling);
                    break;

                // Sentence and term are both the first term here. SetSentenceText therefore wraps
                // the whole term in one tag and appends "。" when the term has only CJK characters,
                // letters or digits.
                case PropType.DoublePhrase:
                    _needsFilling = _data.Terms[0];
                    _sentenceText = _data.Sentences[0];
                    termTemp = _data.Terms[0];
                    fillLength = termTemp;
                    _spriteBg.size = new Vector2(3.65f, 2.3f);
                    _spritePlate.size = new Vector2(2.3f, 1.25f);
                    _textContent.fontSize = 9f;
                    _textContent.rectTransform.localPosition = new Vector3(0.29f, -0.75f, -0.4f);
                    _bottomPlateStartX = -0.03f;
                    _characterSpace = 1.2f;
                    _cardScale = 1.5f;
                    _offsetY = -0.25f;
                    SetSentenceText(_textContent, _needsFilling, termTemp);
                    GetPhraseClip(_word, termTemp);
                    break;

                // Uses the completed-sentence layout instead of the question. The plate is
                // re-fetched from CompletedSentence and the sentence is shown with the first term
                // highlighted. The sentence clip, term clip and picture all load without being
                // awaited.
                case PropType.Sentence:
                    _questionTr.gameObject.SetActive(false);
                    _completedTr.gameObject.SetActive(true);
                    _needsFilling = _data.Sentences[0];
                    _sentenceText = _data.Sentences[0];
                    termTemp = _data.Terms[0];
                    fillLength = termTemp;
                    _spritePlate = _completedTr.Find("底板").GetComponent<SpriteRenderer>();
                    _spritePlate.size = new Vector2(1.4f, 0.9f);
                    _bottomPlateStartX = -0.12f;
                    _characterSpace = 1.2f;
                    _cardScale = 0.9f;
                    _offsetY = 0.31f;
                    SetSentenceText(_completeText, _needsFilling, termTemp);
                    GetSentenceClip(_word, _sentenceText);
                    GetPhraseClip(_word, termTemp);
                    SetShowImage(termTemp);
                    break;
            }

            // Runs for every type that set _sentenceText, which is all except Character. A
            // sentence of at most five characters gets a smaller font, a 21-wide rect and a moved
            // position on the completed text.
            if (_sentenceText != null && _sentenceText != string.Empty && _sentenceText.Length <= 5)
            {
                _completeText.rectTransform.localPosition = new Vector3(0.55f, -0.75f, -0.4f);
                _completeText.fontSize = 5.5f;
                _completeText.rectTransform.SetWidth(21f);
            }

            _term = termTemp;
            _fillLength = fillLength.Length;
            var textContentTrans = _textContent.transform.GetComponent<RectTransform>();
            // Records where the term first occurs and moves the plate to this type's start
            // position.
            SetSentenceOutLinePoint(textContentTrans, _needsFilling, termTemp);

            // Pinyin is filled last because PinyinShow reads _term, which is set just above.
            PinyinShow();
            fillLength = string.Empty;
        }

        /// <summary>
        /// Scans for the first start index, not already in _matchKeyIndex, where the whole term
        /// matches, and records it; a term that would run past the end does not match. For sentence
        /// "abab" and term "ab", a first call records 0 and a second records 2. With no match, 0 is
        /// recorded. The term must not be empty.
        /// </summary>
        private void SetSentenceOutLinePoint(RectTransform outlineTf, string sentence, string term)
        {
            var isMatch = false;
            var startIndex = 0;
            var termLength = term.Length;
            var sentenceLength = sentence.Length;
            for (var i = 0; i < sentenceLength; i++)
            {
                if (_matchKeyIndex.Contains(i))
                {
                    continue;
                }

                if (sentence[i] == term[0])
                {
                    isMatch = true;
                    for (var j = 0; j < termLength; j++)
                    {
                        var index2 = i + j;
                        if (index2 >= sentenceLength)
                        {
                            isMatch = false;
                            break;
                        }

                        if (sentence[index2] != term[j])
                        {
                            isMatch = false;
                            break;
                        }
                    }
                }

                if (isMatch)
                {
                    startIndex = i;
                    break;
                }
            }

            _matchKeyIndex.Add(startIndex);
            _spritePlate.transform.localPosition = new Vector3(_bottomPlateStartX, _offsetY, -0.2f);
        }
        
        /// <summary>
        /// Builds the text one character at a time, wrapping each character that also appears in
        /// _word in the highlight color tag and copying the rest plain.
        /// </summary>
        private void SetCharacterOrPharseText(string term)
        {
            string content = string.Empty;
            for (int i = 0; i < term.Length; i++)
            {
                if (_word.Contains(term[i].ToString()))
                {
                    content +=
                        $"<color=#f6f7f7>{term[i]}</color>";
                }
                else
                {
                    content += term[i].ToString();
                }
            }

            _textContent.text = content;
        }

        /// <summary>
        /// Walks the sentence, and wherever one of the space-separated pieces of term starts, emits
        /// that piece in the highlight tag and jumps past it; other characters are copied. Pieces
        /// are tried in order and the first that fits wins. For sentence "abcd" and term "bc", the
        /// result is "a", the tagged "bc", "d", then "。", because the sentence holds only letters.
        /// </summary>
        private void SetSentenceText(TextMeshPro content, string sentence, string term)
        {
            string result = string.Empty;
            var strArry = term.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < sentence.Length; i++)
            {
                bool isSubstring = false;
                foreach (var substr in strArry)
                {
                    if (sentence.Substring(i).StartsWith(substr))
                    {
                        result += $"<color=#f6f7f7>{substr}</color>";
                        // Skips the rest of the matched piece; the loop's own increment covers its
                        // last character.
                        i += substr.Length - 1;
                        isSubstring = true;
                        break;
                    }
                }

                if (!isSubstring)
                {
                    result += sentence[i];
                }
            }

            if (CheckChar(sentence))
            {
                result += "。";
            }

            content.text = result;
        }

        /// <summary>
        /// The anchored pattern succeeds only for a non-empty string with no punctuation or spaces.
        /// Callers use that result to decide whether to append a "。".
        /// </summary>
        private bool CheckChar(string str)
        {
            var result = new Regex("^[\u4e00-\u9fa5A-Za-z0-9]+$"); //中文、英文和数字
            var matchResult = result.Match(str);
            return matchResult.Success;
        }

        /// <summary>
        /// Fills the pinyin labels of the question layout; sentences have none. For Character, only
        /// the first slot gets the entry's pinyin, so a second label gets null. The container must
        /// not have more children than the array holds, or the indexing throws.
        /// </summary>
        private void PinyinShow()
        {
            if (_type == PropType.Sentence)
            {
                return;
            }
            _showPinyin = new List<Transform>();
            Transform pinyinBagTf = null;
            string[] pinyins = new string[2];
            if (_type == PropType.Character)
            {
                pinyinBagTf = _questionTr.Find("CharacterPinyin");
                pinyins[0] = _data.Pinyin;
            }
            else
            {
                pinyinBagTf = _questionTr.Find("PharsePinyin");
                pinyins = GetTermPinyins(_word,_term);
            }

            for (var i = 0; i < pinyinBagTf.childCount; i++)
            {
                pinyinBagTf.GetChild(i).GetComponent<TextMeshPro>().text = pinyins[i];
                _showPinyin.Add(pinyinBagTf.GetChild(i));
            }
        }

        /// <summary>
        /// Looks the word up in the WordLibrary table and returns the pinyin stored at the term's
        /// index in Terms, split on spaces, so "xue xi" becomes two entries. A term not in the list
        /// falls back to the first term's pinyin.
        /// </summary>
        public string[] GetTermPinyins(string word,string term)
        {
            var data = Finder.Get<WordLibrary>(word);
            var terms = data.Terms;
            for (int i = 0; i < terms.Length; i++)
            {
                if (terms[i].Equals(term))
                {
                    return data.TermPinyins[i].Split(" ");
                }
            }

            return data.TermPinyins[0].Split(" ");
        }

        #region 道具选中后从背包飞行到浮想框的动画及单个泡泡飞入动画

        /// <summary>
        /// Animates a card from the bag into the plate, then hands off to the completion routine
        /// for this type. The card is reparented under the plate's parent so the jump target, the
        /// plate's local position, is in the same space. The jump and the grow to _cardScale both
        /// take 0.6 s, and the 1.2 s wait afterwards lets their callbacks and feedback effects run
        /// before progress is counted.
        /// </summary>
        public async void DoFlyToTarget(Transform card, Action callBack)
        {
            // Marks the first guide as seen in saved data.
            if (!AppCore.DataSave.BoolValue["CharacterUsingManagerBlock_Thinkbox_FirstGuide"])
            {
                AppCore.DataSave.BoolValue["CharacterUsingManagerBlock_Thinkbox_FirstGuide"] = true;
            }

            //屏蔽点击
            AppCore.Facade.SendNotification("characterusingmanagercmds_set_player_answer", true);
            var effectPlayer = card.Find("EffectPlayer").GetComponent<App.Main.Effects.EffectPlayer>();
            effectPlayer?.Play("字卡飞行拖尾特效_场景");
            card.DOKill();
            card.parent = _spritePlate.transform.parent;
            AppCore.Facade.SendNotification("characterusingmanagercmds_player_look_at_camera");
            await Audio.Sound.PlayAsync("characterusingmanager.seg/audio/sound/sfxcgcjyy006.ogg", _skipSource.Token);
            card.Find("Background").GetComponent<SpriteRenderer>().sortingOrder = 6;//规避背包层级的影响：原本“底板”6  “Text”7， “图片”8
            card.Find("Text").GetComponent<SortingGroup>().sortingOrder = 7;
            // On landing, the box shows the answer as plain text, which drops the highlight tags,
            // and sentences get a full stop when they lack punctuation. The empty plate and the
            // card's own visuals are hidden so only the box text remains.
            card.DOLocalJump(_spritePlate.transform.localPosition, 1f, 1, 0.6f).OnComplete(() =>
            {
                string cardTemp = _needsFilling;
                _textContent.text = cardTemp;
                if (_type == PropType.Sentence)
                {
                    if (CheckChar(_sentenceText))
                    {
                        // PlaySentenceStarJump later strips this last character off before
                        // animating.
                        _sentenceText += "。";
                    }

                    _completeText.text = _sentenceText;
                }

                _spritePlate.transform.GetComponent<SpriteRenderer>().enabled = false;
                card.Find("Text").localScale = Vector3.zero;
                card.Find("Background").localScale = Vector3.zero;
                effectPlayer?.Hide("字卡飞行拖尾特效_场景");
                if (_fillLength == 2)
                {
                    _effectPlayer?.Play("浮想框反馈特效_字卡_两字");
                }
                else
                {
                    _effectPlayer?.Play("浮想框反馈特效_字卡_单字");
                }
            }).SetLink(card.gameObject);
            //卡牌变大0.6s
            card.DOScale(_cardScale, 0.6f).OnComplete(() =>
            {
                if (_fillLength == 2)
                {
                    _effectPlayer?.Play("浮想框反馈特效_两字");
                }
                else
                {
                    _effectPlayer?.Play("浮想框反馈特效_单字");
                }

                // Flags the proxy's first guide as done once the first card has grown in.
                if (!_proxy.IsFirstGuideEd)
                {
                    _proxy.IsFirstGuideEd = true;
                }
            }).SetLink(card.gameObject);
            await UniTask.DelaySeconds(1.2f, false, PlayerLoopTiming.Update, _skipSource.Token);
            // If the widget was disposed during the wait, nothing is counted and the card is left
            // in place.
            if (IsDisposed)
            {
                return;
            }
            // Counts one exercise for the word before completion starts. The routines are async
            // void, so the card is destroyed as soon as the chosen routine reaches its first
            // await.
            _proxy.AddExerciseCount(new List<string>() { _word });
            switch (_type)
            {
                case PropType.Character:
                    SingleCharacterCompleted(callBack);
                    break;
                case PropType.SinglePhrase:
                case PropType.DoublePhrase:
                    PharseCompleted(callBack);
                    break;
                case PropType.Sentence:
                    SentenceCompleted(callBack);
                    break;
            }
            Object.Destroy(card.gameObject);
        }
        #endregion


        /// <summary>
        /// Plays the character recording, recolors the character, and waits for the clip length
        /// plus 0.5 s, or 1 s when the clip has not loaded. It then plays a sound and shrinks the
        /// box while moving its parent to local Y 0. After 0.5 s it reports progress and feedback
        /// on the grandparent and invokes callBack, and 0.5 s later unblocks input.
        /// </summary>
        private async void SingleCharacterCompleted(Action callBack)
        {
            float singleCharacterTime = 1;
            if (_sentenceAudioClip != null)
            {
                Audio.CharacterVoice.Play(_sentenceAudioClip.name, _sentenceAudioClip);
                singleCharacterTime = _sentenceAudioClip.length + 0.5f;
            }

            _textContent.text = $"<color=#e42b00>{_needsFilling}</color>";
            await UniTask.DelaySeconds(singleCharacterTime, false, PlayerLoopTiming.Update, _skipSource.Token);
            if (IsDisposed)
            {
                return;
            }
            // This sound awaits Token, not _skipSource, so terminating the skip source does not
            // cut it short.
            await Audio.Sound.PlayAsync("characterusingmanager.seg/audio/sound/sfxcgcjyy008.ogg", Token);
            DOTween.Sequence().Append(transform.DOScale(Vector3.zero, 0.45f))
                .Join(transform.parent.DOLocalMoveY(0, 0.5f)).SetLink(gameObject);
            await UniTask.DelaySeconds(0.5f, false, PlayerLoopTiming.Update, _skipSource.Token);
            if (IsDisposed)
            {
                return;
            }

            AppCore.Facade.SendNotification("characterusingmanagercmds_update_progress", transform.parent.parent, transform);
            AppCore.Facade.SendNotification("characterusingmanagercmds_show_prop_feedback_effect", transform.parent.parent);
            callBack?.Invoke();
            await UniTask.DelaySeconds(0.5f, false, PlayerLoopTiming.Update, _skipSource.Token);
            if (IsDisposed)
            {
                return;
            }
            AppCore.Facade.SendNotification("characterusingmanagercmds_set_player_answer", false);
        }

        /// <summary>
        /// Ends like SingleCharacterCompleted, but starts with the star jump over the phrase and
        /// waits for the phrase clip length plus 0.5 s, which is 1.7 s when the clip is missing.
        /// The closing sound is not awaited here.
        /// </summary>
        private async void PharseCompleted(Action callBack)
        {
            PlayPhraseStarJump();
            await UniTask.DelaySeconds(GetPharseClipLength() + 0.5f, false, PlayerLoopTiming.Update, _skipSource.Token);
            if (IsDisposed)
            {
                return;
            }
            Audio.Sound.Play("characterusingmanager.seg/audio/sound/sfxcgcjyy008.ogg");
            DOTween.Sequence().Append(transform.DOScale(Vector3.zero, 0.45f))
                .Join(transform.parent.DOLocalMoveY(0, 0.5f)).SetLink(gameObject);
            await UniTask.DelaySeconds(0.5f, false, PlayerLoopTiming.Update, _skipSource.Token);
            if (IsDisposed)
            {
                return;
            }
            AppCore.Facade.SendNotification("characterusingmanagercmds_update_progress", transform.parent.parent, transform);
            AppCore.Facade.SendNotification("characterusingmanagercmds_show_prop_feedback_effect", transform.parent.parent);
            callBack?.Invoke();
            await UniTask.DelaySeconds(0.5f, false, PlayerLoopTiming.Update, _skipSource.Token);
            if (IsDisposed)
            {
                return;
            }
            AppCore.Facade.SendNotification("characterusingmanagercmds_set_player_answer", false);
        }
        
        /// <summary>
        /// Waits 0.8 s before the star jump, then the sentence clip length plus 0.7 s (4.7 s
        /// without a clip), and finishes like the other completion routines.
        /// </summary>
        private async void SentenceCompleted(Action callBack)
        {
            await UniTask.DelaySeconds(0.8f, false, PlayerLoopTiming.Update, _skipSource.Token);
            if (IsDisposed)
            {
                return;
            }
            PlaySentenceStarJump();
            await UniTask.DelaySeconds(GetSentenceClipLength() + 0.7f, false, PlayerLoopTiming.Update, _skipSource.Token);
            if (IsDisposed)
            {
                return;
            }
            Audio.Sound.Play("characterusingmanager.seg/audio/sound/sfxcgcjyy008.ogg");
            DOTween.Sequence().Append(transform.DOScale(Vector3.zero, 0.45f))
                .Join(transform.parent.DOLocalMoveY(0, 0.5f)).SetLink(gameObject);
            await UniTask.DelaySeconds(0.5f, false, PlayerLoopTiming.Update, _skipSource.Token);
            if (IsDisposed)
            {
                return;
            }
            AppCore.Facade.SendNotification("characterusingmanagercmds_update_progress", transform.parent.parent, transform);
            AppCore.Facade.SendNotification("characterusingmanagercmds_show_prop_feedback_effect", transform.parent.parent);
            callBack?.Invoke();
            await UniTask.DelaySeconds(0.5f, false, PlayerLoopTiming.Update, _skipSource.Token);
            if (IsDisposed)
            {
                return;
            }
            AppCore.Facade.SendNotification("characterusingmanagercmds_set_player_answer", false);

        }
        
        /// <summary>
        /// The caller does not await this load. SuppressCancellationThrow yields a tuple whose
        /// second item is the clip, default when cancelled, so a cancelled load leaves the field
        /// null.
        /// </summary>
        private async void GetSentenceClip(string word, string sentence)
        {
            var result = await _proxy.GetSentenceAudioClip(word, sentence).SuppressCancellationThrow();
            _sentenceAudioClip = result.Item2;
        }
        
        /// <summary>
        /// Stores the single-character clip in _sentenceAudioClip, which SingleCharacterCompleted
        /// plays.
        /// </summary>
        private async void GetCharacterClip(string word)
        {
            var result = await _proxy.GetWordAudioClip(word).SuppressCancellationThrow();
            _sentenceAudioClip = result.Item2;
        }

        private async void GetPhraseClip(string word, string term)
        {
            var result = await _proxy.GetTermAudioClip(word, term).SuppressCancellationThrow();
            _phraseAudioClip = result.Item2;
        }

        /// <summary>
        /// Duration that paces the sentence star and the completion wait; 4 s is used when no clip
        /// is loaded.
        /// </summary>
        private float GetSentenceClipLength()
        {
            if (_sentenceAudioClip != null)
            {
                return _sentenceAudioClip.length;
            }
            return 4f;
        }
        
        private float GetPharseClipLength()
        {
            if (_phraseAudioClip != null)
            {
                return _phraseAudioClip.length;
            }
            return 1.2f;
        }
        /// <summary>
        /// Plays the sentence clip and runs the star over the sentence minus its last character,
        /// which after landing is its closing punctuation. Per-character time divides the clip
        /// length by the full length including that character, so a 4 s clip over "abc。" gives 1 s.
        /// DownCharacterSentence and ShowFinalText are passed as the widget's callbacks.
        /// </summary>
        public void PlaySentenceStarJump()
        {
            if (_sentenceAudioClip!=null)
            {
                Audio.CharacterVoice.Play(_sentenceAudioClip.name, _sentenceAudioClip);
            }
            _star = _completeText.transform.Find("Star").gameObject;
            _star.SetActive(true);
            var sentence = _sentenceText.Substring(0, _sentenceText.Length - 1);
            var starAnimationWidget = AddWidget<StarAnimationWidget>(_star.transform);
            starAnimationWidget.Init();
            starAnimationWidget.oneCharacterDuration = GetSentenceClipLength()/_sentenceText.Length;
            starAnimationWidget.InitStar(DownCharacterSentence, ShowFinalText);
            starAnimationWidget.SetJumpHeight(0.12f);
            starAnimationWidget.SetTextLine(-0.8f);
            starAnimationWidget.SetUseLocalPosition(true);
            starAnimationWidget.Play(_star.transform.localPosition, sentence, 6, 0.55f);
        }

        /// <summary>
        /// Recolors the sentence up to and including index. A character equal to _word gets the
        /// first tag, other characters get the second, and later ones stay plain. For "abc。" with
        /// _word "b" and index 1, "a" and "b" are tagged and "c。" is plain. Only a one-character
        /// _word can equal a character.
        /// </summary>
        public void DownCharacterSentence(int index)
        {
            string result = string.Empty;
            var sentence = _sentenceText;
            for (int i = 0; i < sentence.Length; i++)
            {
                if (i <= index)
                {
                    var word = sentence[i].ToString();
                    if (word.Equals(_word))
                    {
                        result += $"<color=#e42b00>{word}</color>";
                    }
                    else
                    {
                        result += $"<color=#009933>{word}</color>";
                    } 
                }
                else
                {
                    result += sentence[i];
                }
            }
            _completeText.text = result;
        }
        
        private void PlayPhraseStarJump()
        {
            if (_phraseAudioClip!=null)
            {
                Audio.CharacterVoice.Play(_phraseAudioClip.name, _phraseAudioClip);
            }
            _star = _textContent.transform.Find("Star").gameObject;
            _star.transform.localScale = new Vector3(1.4f,1.4f,1.4f);
            _star.SetActive(true);
            // Takes the whole phrase, unlike the sentence variant, which drops the last character.
            var sentence = _needsFilling.Substring(0, _needsFilling.Length);
            var starAnimationWidget = AddWidget<StarAnimationWidget>(_star.transform);
            starAnimationWidget.Init();
            // A 1.2 s clip over a two-character phrase gives 0.6 s per character.
            starAnimationWidget.oneCharacterDuration = GetPharseClipLength()/_needsFilling.Length;
            starAnimationWidget.InitStar(DownCharacterPhrase, ShowFinalPharseText);
            starAnimationWidget.SetJumpHeight(0.25f);
            starAnimationWidget.SetUseLocalPosition(true);
            starAnimationWidget.Play(_star.transform.localPosition, sentence, 2, 1f);
        }

        /// <summary>
        /// Same recoloring as DownCharacterSentence, applied to the phrase in the question text.
        /// </summary>
        public void DownCharacterPhrase(int index)
        {
            string result = string.Empty;
            var sentence = _needsFilling;
            for (int i = 0; i < sentence.Length; i++)
            {
                if (i <= index)
                {
                    var word = sentence[i].ToString();
                    if (word.Equals(_word))
                    {
                        result += $"<color=#e42b00>{word}</color>";
                    }
                    else
                    {
                        result += $"<color=#009933>{word}</color>";
                    } 
                }
                else
                {
                    result += sentence[i];
                }
            }
            _textContent.text = result;
        }

        /// <summary>
        /// The text still holds its color tags, so its length minus one is at least the last
        /// character's index and every character gets colored.
        /// </summary>
        public void ShowFinalText()
        {
            DownCharacterSentence(_completeText.text.Length-1);
        }
        
        /// <summary>
        /// The tagged text is never shorter than the phrase, so this index colors every character.
        /// </summary>
        private void ShowFinalPharseText()
        {
            DownCharacterPhrase(_textContent.text.Length);
        }

        /// <summary>
        /// Plays the prompt voice, tilts the box 10 degrees each way twice within 0.8 s, then rests
        /// 5 s, looping until killed. Any earlier shake is stopped first, so two never run at once.
        /// </summary>
        public void CharacterThinkBoxGuide()
        {
            StopCharacterThinkBoxGuide();
            
            _shakeSequence = DOTween.Sequence().SetLink(gameObject)
                .AppendCallback((() => { Audio.Voice.Play("characterusingmanager.seg/audio/voice/vxzty2006.ogg"); }))
                .Append(transform.DORotate(new Vector3(_orignsRotate.x, _orignsRotate.y, _orignsRotate.z + 10), 0.1f)
                    .SetEase(Ease.OutQuad))
                .Append(transform.DORotate(new Vector3(_orignsRotate.x, _orignsRotate.y, _orignsRotate.z - 10), 0.2f)
                    .SetEase(Ease.OutQuad))
                .Append(transform.DORotate(_orignsRotate, 0.1f).SetEase(Ease.OutQuad))
                .Append(transform.DORotate(new Vector3(_orignsRotate.x, _orignsRotate.y, _orignsRotate.z + 10), 0.1f)
                    .SetEase(Ease.OutQuad))
                .Append(transform.DORotate(new Vector3(_orignsRotate.x, _orignsRotate.y, _orignsRotate.z - 10), 0.2f)
                    .SetEase(Ease.OutQuad))
                .Append(transform.DORotate(_orignsRotate, 0.1f).SetEase(Ease.OutQuad)).AppendInterval(5f)
                .SetLoops(-1);
        }
        
        /// <summary>
        /// Stops the prompt voice if it is playing and kills the shake.
        /// </summary>
        public void StopCharacterThinkBoxGuide()
        {
            IAudioControl audioControl = (IAudioControl)Audio.Voice.GetInfo("characterusingmanager.seg/audio/voice/vxzty2006.ogg");
            if (audioControl != null)
            {
                audioControl.Stop( false, true);
            }
            _shakeSequence?.Kill();
            _shakeSequence = null;
            transform.localEulerAngles = Vector3.zero;
        }
        
        private async void SetShowImage(string term)
        {
            // The folder comes from the first character's code point as four hex digits,
            // lowercased. A first character of U+4E00 gives "z_0x4e00_addition.seg/normal/ui/",
            // then the term and ".png".
            var path = $"{string.Format("z_0x{0:X4}_addition", (int)_word[0]).ToLower()}.seg/normal/ui/{term}.png";
            var img = await AppCore.Res.LoadAsync<Sprite>(path, Token);
            // The sprite is assigned only if loading returned a result and the widget survived the
            // await.
            if (img != null && null != img.Result && !IsDisposed)
            {
                _completedTr.Find("展示图").GetComponent<SpriteRenderer>().sprite = img.Result;
            }
        }
        
        /// <summary>
        /// Stops the box at once. Tweens on the transform are killed without jumping to their end,
        /// the shared waits are terminated, and the guide shake and voice are stopped.
        /// </summary>
        public void SkipStopThinkBox()
        {
            transform.DOKill(false);
            _skipSource?.Terminate();
            _skipSource = null;
            
            StopCharacterThinkBoxGuide();
            
        }

        /// <summary>
        /// Terminates the shared token source so pending waits end along with the widget.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            _skipSource?.Terminate();
            _skipSource = null;
        }
    }
}
