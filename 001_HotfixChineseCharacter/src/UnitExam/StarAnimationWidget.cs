/*
 * Animates a star that hops across a sentence in a TextMeshPro label while its audio plays, and
 * recolors the text up to each character the star lands on. In PlayJump, Init finds the star and
 * InitStar stores the landing and finish callbacks. Play then has GetPositions turn the sentence
 * and its space-split pinyin into one x position per stop, and starts PlayLinesCor, which walks
 * the star through those stops with DOTween moves. Each move's completion passes the stop's text
 * index to the landing callback, which calls CharacterColor; the finish callback restores the
 * original text. A new Play removes any running coroutine first, and once SetActiveFalse clears
 * _isActive, recoloring and the finish callback stop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.UnitTesting;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitExam
{
    public class StarAnimationWidget : BaseWidget
    {
        /// <summary>
        /// Owner object passed when registering the coroutine with the scene's coroutine runner; it
        /// is disposed in OnDispose.
        /// </summary>
        private ISObject _refObj;

        public Transform _star;

        /// <summary>
        /// Stops built by GetPositions; _stringIndex holds, at the same list index, the text index
        /// reported when the star lands on that stop.
        /// </summary>
        private List<Vector3> _positionLists;

        /// <summary>
        /// Reused three-point path buffer (start, raised midpoint, end), rewritten on every arced
        /// step.
        /// </summary>
        private Vector3[] _wps = new Vector3[3];

        private CoroutineID _playLinesCor;

        /// <summary>
        /// Uniform scale the star is reset to when a run starts; Init takes it from the x scale and
        /// SetStarSize sets it.
        /// </summary>
        private float _oriLocalScale;

        private bool _isUseLocalPosition;

        /// <summary>
        /// Axis the hop rises along; only Vector3.up and Vector3.forward change the path.
        /// </summary>
        private Vector3 _direction;

        private DG.Tweening.Tween _scaleTween;

        private Action<int> _onNearDownACharacter;
        private Action _onFinish;

        /// <summary>
        /// PlayJump overwrites this with its jumpHeight argument, which defaults to 20.
        /// </summary>
        private float _jumpHeight = 0.2f;

        private List<int> _stringIndex;

        /// <summary>
        /// Horizontal spacing per pinyin letter when stops are placed.
        /// </summary>
        private float _pinyinDis = 30f;

        /// <summary>
        /// Base gap between stops; PlayJump overwrites it with its dis argument.
        /// </summary>
        private float _dis = 60f;

        private TokenRing _tokenRing;

        /// <summary>
        /// Seconds per step; the first drop takes half of it.
        /// </summary>
        public float oneCharacterDuration = 0.3f;
        /// <summary>
        /// Only SetActiveFalse clears this. Once it is false, PlayJump and CharacterColor return
        /// early and the finish callback is skipped.
        /// </summary>
        private bool _isActive = true;

        protected StarAnimationWidget(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            _refObj = new SObjectInternal();
            _tokenRing = TokenRing.Create();
        }

        /// <summary>
        /// The running coroutine is removed before its owner object and the token ring are
        /// disposed.
        /// </summary>
        protected override void OnDispose()
        {
            if (_playLinesCor != null)
            {
                ILRSTunnel.CurrentScene?.Coroutine?.Remove(_playLinesCor);
            }

            _refObj?.Dispose();
            _tokenRing?.Dispose();
        }

        public bool IsPlayingStarJump { get; private set; }

        public void Init()
        {
            if (_playLinesCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_playLinesCor);
            }

            _direction = Vector3.up;
            // If no child has this name, the widget's own transform animates as the star.
            _star = this.transform.Find("跟读星星");
            if (_star == null)
            {
                _star = this.transform;
            }

            // Killing leftover tweens keeps an earlier run's moves and rotations from fighting the
            // new one; the x scale is then recorded.
            _star.transform.DOKill(false);
            _oriLocalScale = _star.localScale.x;
        }

        public void SetActiveFalse()
        {
            _isActive = false;
            gameObject.SetActive(false);
        }

        public async UniTaskVoid PlayJump(string originText, LoadSentenceVoiceInfoArgs loadSentenceVoiceInfoArgs, float jumpHeight = 20f, float dis = 60f)
        {
            // A call made during the previous clip's length, or after SetActiveFalse, is dropped.
            if (IsPlayingStarJump || _isActive == false)
            {
                return;
            }
            
            _dis = dis;
            var token = _tokenRing.GetToken("PlayJump");
            var rectTransform = gameObject.GetComponent<RectTransform>();
            // Moves the widget to its parent's origin, so the stops built from
            // transform.localPosition in the Play call below start at zero.
            rectTransform.localPosition = Vector3.zero;
            Init();
            // Example: a 3-second clip and a 10-character sentence give 0.3 s per step.
            oneCharacterDuration = loadSentenceVoiceInfoArgs.resSentenceAudioClip.length / loadSentenceVoiceInfoArgs.resSentence.Length;
            InitStar((index) =>
            {
                CharacterColor(index, loadSentenceVoiceInfoArgs.resQuestSentence, loadSentenceVoiceInfoArgs.tmp, loadSentenceVoiceInfoArgs.resPinYin.Split());
            }, () => { loadSentenceVoiceInfoArgs.tmp.text = originText; });
            SetJumpHeight(jumpHeight);
            SetUseLocalPosition(true);
            Play(transform.localPosition, loadSentenceVoiceInfoArgs.resQuestSentence, loadSentenceVoiceInfoArgs.resPinYin.Split());
            // The flag stays set for the whole clip length, whatever time the star's own walk
            // takes.
            IsPlayingStarJump = true;
            await UniTask.DelaySeconds(loadSentenceVoiceInfoArgs.resSentenceAudioClip.length, cancellationToken: token);
            IsPlayingStarJump = false;
        }

        public void InitStar(Action<int> onNearDownACharacter, Action onFinish)
        {
            _onNearDownACharacter = onNearDownACharacter;
            _onFinish = onFinish;
            // The star stays hidden until PlayLinesCor shows it.
            _star.gameObject.SetActive(false);
        }

        /// <summary>
        /// Rebuilds the label's rich text with every character up to index highlighted and the rest
        /// plain. Reached characters that appear in any pinyin word count as pinyin. The first such
        /// letter after whitespace emits the whole word pinYins[item] in the pinyin color, and the
        /// rest of that word's letters emit nothing. All other reached characters, spaces included,
        /// get the character color.
        /// </summary>
        public void CharacterColor(int index, string sentenceText, TextMeshProUGUI titleTmp, string[] pinYins)
        {
            if (IsDisposed || _isActive == false)
            {
                return;
            }

            string s = string.Empty;
            var sentenceStr = sentenceText;
            // Counts the pinyin words already emitted; it stops at the last index, so it never
            // passes the end of the array.
            var item = 0;
            bool isWhiteSpace = false;
            string beforMakeUp = "";

            var makeUp = "<font=0>";
            for (int i = 0; i < sentenceStr.Length; i++)
            {
                string m = sentenceStr[i].ToString();
                char o = sentenceStr[i];
                // The second test also counts a ')' as reached once the index is the
                // second-to-last character. For a 6-character text ending in ')', landing on index
                // 4 also colors the ')' at index 5.
                if (i <= index || (index == sentenceStr.Length - 2 && sentenceStr[i] == ')'))
                {
                    if (Char.IsWhiteSpace(o))
                    {
                        isWhiteSpace = true;
                    }

                    if (CharHaveContains(o))
                    {
                        if (isWhiteSpace)
                        {
                            s += $"<font=0><color=#F8AB59>{pinYins[item]}</color></font>";
                            if (item < pinYins.Length - 1)
                            {
                                item++;
                            }

                            isWhiteSpace = false;
                        }
                    }
                    else
                    {
                        if (!CharHaveContains(o))
                        {
                            s += $"<color=#C7727F>{m}</color>";
                            continue;
                        }
                    }

                    continue;
                }

                // Past the highlighted part, a ')' closes the font tag. beforMakeUp remembers the
                // last tag emitted, so <font=0> is not opened twice in a row.
                if (sentenceStr[i] == ')')
                {
                    s += "</font>";
                    beforMakeUp = "</font>";
                }

                s += sentenceStr[i].ToString();
                // A '(' or a space before the last pending pinyin word opens the <font=0> tag.
                if (sentenceStr[i] == '(' || (sentenceStr[i] == ' ' && pinYins.Length - 1 == item))
                {
                    if (beforMakeUp != makeUp)
                    {
                        s += makeUp;
                        beforMakeUp = makeUp;
                    }
                }
            }

            titleTmp.text = s;

            // True when m occurs in any pinyin word; with an empty array, no character counts as
            // pinyin.
            bool CharHaveContains(char m)
            {
                if (pinYins.Length == 0)
                {
                    return false;
                }

                for (int k = 0; k < pinYins.Length; k++)
                {
                    if (pinYins[k].Contains(m))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public void SetParent(Transform parent)
        {
            // Reparents only the star; the widget itself stays in place.
            _star.SetParent(parent);
        }

        public void SetDirection(Vector3 direction)
        {
            _direction = direction;
        }

        public void SetUseLocalPosition(bool isUseLocalPosition)
        {
            _isUseLocalPosition = isUseLocalPosition;
        }

        public void SetJumpHeight(float height)
        {
            _jumpHeight = height;
        }

        /// <summary>
        /// Sets the remembered scale too, so PlayLinesCor's reset keeps this size.
        /// </summary>
        public void SetStarSize(float size)
        {
            _star.localScale = Vector3.one * size;
            _oriLocalScale = size;
        }

        /// <summary>
        /// Stops are computed before the coroutine starts, and any running walk is removed, so only
        /// one coroutine moves the star. InitStar must run first, because tween completion calls
        /// the landing callback directly.
        /// </summary>
        public void Play(Vector3 startP, string text, string[] pinyin)
        {
            _positionLists = GetPositions(startP, text, pinyin);
            //寻找当前字的位置进行闪动
            if (_playLinesCor != null)
            {
                ILRSTunnel.CurrentScene?.Coroutine?.Remove(_playLinesCor);
            }

            if (_star == null)
            {
                return;
            }

            // The handle is null when there is no current scene or coroutine runner, and then
            // nothing animates.
            _playLinesCor = ILRSTunnel.CurrentScene?.Coroutine?.Add(_refObj, PlayLinesCor());
        }

        /// <summary>
        /// Hides the star and removes the walk; the finish callback runs at once while the widget
        /// is active.
        /// </summary>
        public void Stop()
        {
            _star.gameObject.SetActive(false);
            if (_playLinesCor != null)
            {
                ILRSTunnel.CurrentScene?.Coroutine?.Remove(_playLinesCor);
            }

            if(_isActive)
            {
                _onFinish?.Invoke();
            }
        }

        /// <summary>
        /// Makes one stop per ideograph or punctuation mark, and one per pinyin word whose first
        /// letter follows whitespace; parentheses and the other letters are skipped. With _dis 60,
        /// _pinyinDis 30, startP zero and pinyin ["ni"], the text "好 ni 人" gives stops at x 0, 75
        /// and 150 with indices 0, 3 and 5.
        /// </summary>
        List<Vector3> GetPositions(Vector3 startP, string text, string[] pinyin)
        {
            var poss = new List<Vector3>();
            _stringIndex = new List<int>();
            Vector3 lastPos = startP;

            int currentPinyinUsed = 0; // 拼音已经使用了多少个

            int length = text.Length;

            bool isBeforwChari = false;

            bool isSpace = false;

            for (int i = 0; i < length; i++)
            {
                char c = text[i];

                //是括号就不用发光了
                if (c == '(' || c == ')')
                {
                    continue;
                }
                else if (Char.IsWhiteSpace(c))
                {
                    isSpace = true;
                    continue;
                }
                else if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z'))
                {
                    if (!isSpace)
                    {
                        continue;
                    }

                    // Reports the index of the word's last letter: "ni" starting at 2 gives 3, so
                    // CharacterColor highlights the whole word on landing.
                    _stringIndex.Add(i + (pinyin[currentPinyinUsed].Length - 1));

                    // The first stop goes at startP plus 30. After a Chinese stop the gap is _dis
                    // plus 15 (75). After another pinyin stop it is (previous word length + 1)
                    // times 30, for example 90 after "ni".
                    var np = poss.Count - 1 < 0 ? lastPos + new Vector3(_pinyinDis, 0f, 0f) : poss[poss.Count - 1] + new Vector3(isBeforwChari ? (float)(pinyin[currentPinyinUsed - 1].Length + 1) * _pinyinDis : _dis + 15f, 0f, 0f);

                    isBeforwChari = true;
                    poss.Add(np);

                    currentPinyinUsed++;
                    isSpace = false; // 由空格进来的就置为false
                    continue;
                }
                else if (IsChinese(c))
                {
                    float feelDis = _dis;
                    // After a pinyin stop the gap is _dis plus (length minus 2 when the word holds
                    // an i form, else minus 1) times 30, plus 15: "ni" gives 75 and "hǎo" gives
                    // 135. After a Chinese stop the gap is just _dis.
                    var np = poss.Count - 1 < 0
                        ? lastPos
                        : poss[poss.Count - 1] +
                          new Vector3(feelDis + (isBeforwChari
                              ? (float)(pinyin[currentPinyinUsed - 1].Length -
                                        (IsContainsChari(pinyin[currentPinyinUsed - 1]) ? 2 : 1)) * _pinyinDis + 15f
                              : 0f), 0f, 0f);
                    _stringIndex.Add(i);
                    poss.Add(np);
                    isSpace = false; // 由空格进来的就置为false
                    isBeforwChari = false;
                }
            }

            return poss;
        }

        public bool IsContainsChari(string stringItem)
        {
            // Checks the plain 'i' and the three tone-marked forms listed.
            if (stringItem.Contains('i') || stringItem.Contains('í') || stringItem.Contains('ì') || stringItem.Contains('ǐ'))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool IsChinese(char c)
        {
            // U+4E00 to U+9FFF is the CJK Unified Ideographs block; any Unicode punctuation also
            // gets a stop.
            return (c >= 0x4E00 && c <= 0x9FFF) || char.IsPunctuation(c);
        }

        IEnumerator PlayLinesCor()
        {
            if (_star != null)
            {
                _star.DOKill(false);
                _star.gameObject.SetActive(true);
                _star.localScale = Vector3.one * _oriLocalScale;
                _star.localEulerAngles = Vector3.zero;
            }

            Vector3 end = Vector3.zero;
            Vector3 stepLessPosition = Vector3.zero;

            Vector3 s;

            Vector3 wp = Vector3.zero;

            // The first drop starts 0.2 to the left of stop 0 and jumpHeight above it on y (up) or
            // z (forward). Any other direction leaves no offset.
            if (_direction == Vector3.up)
            {
                stepLessPosition.x = -0.2f;
                stepLessPosition.y = _jumpHeight;
                wp = stepLessPosition;
                wp.x = -wp.x;
            }
            else if (_direction == Vector3.forward)
            {
                stepLessPosition.x = -0.2f;
                stepLessPosition.z = _jumpHeight;
                wp = stepLessPosition;
                wp.x = -wp.x;
            }

            for (int i = 0; i < _positionLists.Count; i++)
            {
                // The first step drops straight onto stop 0 in half a duration, with no arc.
                if (i == 0)
                {
                    s = _positionLists[0] + stepLessPosition;
                    end = _positionLists[0];
                    StartMoveOneStep(s, end, this.oneCharacterDuration * 0.5f, _stringIndex[i], false);
                    yield return Coro.Wait(this.oneCharacterDuration * 0.5f);
                }
                else
                {
                    // Later steps arc from the previous stop. Each wait equals its tween's
                    // duration, so the next step starts as this one lands.
                    s = end;
                    end = _positionLists[i];
                    StartMoveOneStep(s, end, this.oneCharacterDuration, _stringIndex[i]);
                    yield return Coro.Wait(this.oneCharacterDuration);
                }
            }

            if (_star != null)
            {
                _star.gameObject.SetActive(false);
            }

            // For n stops the walk takes (n + 0.5) durations; 3 stops at 0.3 s give 1.05 s.
            yield return Coro.Wait(this.oneCharacterDuration);
            if(_isActive)
            {
                _onFinish?.Invoke();
            }
        }

        /// <summary>
        /// Kills the star's tweens, then moves it linearly from s to e over d and spins it. On
        /// completion it reports index to the landing callback when isPlayHitEffect is set.
        /// </summary>
        void StartMoveOneStep(Vector3 s, Vector3 e, float d, int index, bool makePath = true, bool isPlayHitEffect = true)
        {
            if (null == _star)
            {
                return;
            }

            _star.DOKill(false);
            if (makePath)
            {
                _wps[0] = s;
                _wps[2] = e;

                if (_direction == Vector3.up)
                {
                    // The midpoint sits halfway along x and is raised by jumpHeight. From (0,0,0)
                    // to (75,0,0) with height 20 it is (37.5,20,0); Catmull-Rom passes through all
                    // three points, so the path arcs.
                    _wps[1] = _wps[0] + new Vector3((_wps[2].x - _wps[0].x) * 0.5f, _jumpHeight, 0f);
                }
                else if (_direction == Vector3.forward)
                {
                    _wps[1] = _wps[0] + new Vector3((_wps[2].x - _wps[0].x) * 0.5f, 0f, _jumpHeight);
                }

                // SetUseLocalPosition selects local coordinates or world coordinates for the move.
                if (_isUseLocalPosition) //效果两种用法表现一样，localPosition需要特殊表现效果时可使用
                {
                    _star.localPosition = _wps[0];
                    _star.DOLocalPath(_wps, d, PathType.CatmullRom).SetEase(Ease.Linear).OnComplete((() =>
                    {
                        if (isPlayHitEffect)
                        {
                            _onNearDownACharacter(index);
                        }
                    })).SetLink(_star.gameObject);
                }
                else
                {
                    _star.position = _wps[0];
                    _star.DOPath(_wps, d, PathType.CatmullRom).SetEase(Ease.Linear).OnComplete((() =>
                    {
                        if (isPlayHitEffect)
                        {
                            _onNearDownACharacter(index);
                        }
                    })).SetLink(_star.gameObject);
                }

                // Adds -72° about z per step, blended with other rotation tweens, so five steps
                // make a full turn.
                _star.DOBlendableLocalRotateBy(Vector3.forward * -72f, d, RotateMode.FastBeyond360)
                    .SetEase(Ease.Linear)
                    .SetLink(_star.gameObject);
            }
            else
            {
                // The straight branch, used for the first drop.
                if (_isUseLocalPosition) //效果两种用法表现一样，localPosition需要特殊表现效果时可使用
                {
                    _star.localPosition = s;
                    _star.DOLocalMove(e, d).SetEase(Ease.Linear)
                        .OnComplete((() =>
                        {
                            if (isPlayHitEffect)
                            {
                                _onNearDownACharacter(index);
                            }
                        }))
                        .SetLink(_star.gameObject);
                }
                else
                {
                    _star.position = s;
                    _star.DOMove(e, d).SetEase(Ease.Linear)
                        .OnComplete((() =>
                        {
                            if (isPlayHitEffect)
                            {
                                _onNearDownACharacter(index);
                            }
                        }))
                        .SetLink(_star.gameObject);
                }

                _star.DOBlendableLocalRotateBy(Vector3.forward * -72f, d, RotateMode.FastBeyond360)
                    .SetEase(Ease.Linear)
                    .SetLink(_star.gameObject);
            }
        }
    }
}
