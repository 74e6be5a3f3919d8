/*
 * Drives one card inside a frame for the gift-opening game. It loads eleven materials and picks
 * one of two sides at random. It shows one of several question layouts chosen by OpenGiftProxy,
 * then flies the finished card toward the gift box. The expected sequence is Init (which starts
 * the material load), SetRandomNum, and then SetMRenderer. SetMRenderer assigns the materials for
 * the chosen side and calls ShowQuestionType, which sets the shader's _length value through
 * SetLength. A negative SetLength call swaps back to the whole-card materials, shows the answer
 * via ShowFinish, and starts the FlyToDida coroutine through ShowCard(1.05f). _randomNum,
 * _currentType, _currentText and _currentTerm carry state between these calls, and the static
 * _oriPos links Show to ShowCard.
 */
using System;
using System.Collections;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class PintukuangManagerWidget : BaseWidget
    {
        private MeshRenderer _mRenderer0;
        private MeshRenderer _mRenderer1;
        private Material _mat0;
        private Material _mat1;
        private Material _mat2;
        private Material _sMat0;
        private Material _sMat1;
        private Material _sMat2;
        private Material _sMat3;
        private Material _sMat4;
        private Material _sMat5;

        private MeshRenderer _kMRenderer;
        private Material _kMatRed;
        private Material _kMatGreen;
        /// <summary>
        /// Side picked by SetRandomNum (0 or 1). It selects which material set SetMRenderer and
        /// SetLength use, and whether SetLength negates its value.
        /// </summary>
        private int _randomNum;
        private Transform _giftBox;
        private TextMeshPro _textMes;

        /// <summary>
        /// Running tallies of how often each side was drawn. They are not reset when the other side
        /// is drawn, so they count over the whole session rather than in a row.
        /// </summary>
        private int _leftCount;
        private int _rightCount;

        /// <summary>
        /// Static, so every instance shares it. It is written when any instance's Show tween
        /// completes, and ShowCard snaps this card back to it, so Show must have finished first.
        /// </summary>
        private static Vector3 _oriPos;

        private ILRSCoroutine.CoroutineID _flyCor;
        private Transform _speakerParent;
        private GameObject[] _speakerObjs;

        private GameObject _termObj;

        private string _word;

        private TextMeshPro _termText;
        private TextMeshPro _pinyinText;

        /// <summary>
        /// Gates SpeakerClick. ShowQuestionType sets it true at the end of each setup, and
        /// SetCanClickSpeak changes it from outside.
        /// </summary>
        private bool _isCanClickSpeaker;

        public GameObject RightEfGo { get; protected set; }
        public GameObject ShowEfGo { get; protected set; }

        private OpenGiftProxy _openGiftProxy; //开礼物Proxy

        private GameObject _listenAndFillPharse;
        private TextMeshPro _listenAndFillText;
        private GameObject _lookAndFillPharse;
        private TextMeshPro _lookAndFillText;
        private SpriteRenderer _lookAndFillSp;
        private TextMeshPro _currentText;
        private string _currentTerm;
        private AnswerQuestionType _currentType;

        private Transform _listenCharacter;
        private TextMeshPro _characterText;

        /// <summary>
        /// Start as two-element arrays of nulls and are replaced only when LoadMat has resolved
        /// every load.
        /// </summary>
        private Material[] _mat1s = new Material[2];

        private Material[] _sMat1s = new Material[2];
        private Material[] _sMat2s = new Material[2];

        private Tween _speakerTween;
        /// <summary>
        /// Reused by FlyToDida for its start, arc peak and end points.
        /// </summary>
        private Vector3[] _path1 = new Vector3[3];

        /// <summary>
        /// Last non-empty character passed in. Empty arguments to SetMRenderer or ChangeToFull keep
        /// the previous one.
        /// </summary>
        private string _character = "";

        protected PintukuangManagerWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The proxy supplies the question type, terms, pinyin, sprites and audio used below.
            _openGiftProxy = AppCore.Facade.GetProxy<OpenGiftProxy>("OpenGiftProxy");

            _mRenderer0 = FindObject("汉字主版本-开礼物-拼图框- 橙/字卡完整/图像", transform).GetComponent<MeshRenderer>();
            _mRenderer1 = FindObject("汉字主版本-开礼物-拼图框- 橙/字卡完整", transform).GetComponent<MeshRenderer>();
            _kMRenderer = FindObject("汉字主版本-开礼物-拼图框- 橙", transform).GetComponent<MeshRenderer>();
            _textMes = FindObject("汉字主版本-开礼物-拼图框- 橙/字卡完整/Text (TMP)", transform).GetComponent<TextMeshPro>();

            _termObj = FindObject("汉字主版本-开礼物-拼图框- 橙/字卡完整/组词", transform).gameObject;
            _termText = FindObject("汉字主版本-开礼物-拼图框- 橙/字卡完整/组词/Term", transform).GetComponent<TextMeshPro>();

            _speakerParent = FindObject("汉字主版本-开礼物-拼图框- 橙/字卡完整/喇叭", transform).transform;
            // Only children 1 and 2 of the speaker are toggled by PlaySpeakerAnimation. Child 0
            // stays as it is.
            _speakerObjs = new[] { _speakerParent.GetChild(1).gameObject, _speakerParent.GetChild(2).gameObject };

            // The click is registered on the whole widget, not the speaker object, so any click on
            // the card reaches SpeakerClick.
            transform.OnClick(SpeakerClick);

            _listenAndFillPharse = FindObject("汉字主版本-开礼物-拼图框- 橙/字卡完整/听音填词", transform).gameObject;
            _listenAndFillText = FindObject("汉字主版本-开礼物-拼图框- 橙/字卡完整/听音填词/词组", transform).GetComponent<TextMeshPro>();
            _lookAndFillPharse = FindObject("汉字主版本-开礼物-拼图框- 橙/字卡完整/看图填词", transform).gameObject;
            _lookAndFillText = FindObject("汉字主版本-开礼物-拼图框- 橙/字卡完整/看图填词/词组", transform).GetComponent<TextMeshPro>();
            _lookAndFillSp = FindObject("汉字主版本-开礼物-拼图框- 橙/字卡完整/看图填词/示意图", transform).GetComponent<SpriteRenderer>();
            _listenCharacter = FindObject("汉字主版本-开礼物-拼图框- 橙/字卡完整/听音辨字", transform).transform;
            _characterText = _listenCharacter.Find("拼音").GetComponent<TextMeshPro>();
        }

        private async void LoadMat()
        {
            // All eleven loads start together and are awaited as one batch. The material fields
            // stay null until the whole batch resolves, and Init does not wait for it.
            var matList = new UniTask<IRes<Material>>[11];
            for (int i = 0; i < matList.Length; i++)
            {
                matList[i] = AppCore.Res.LoadAsync<Material>(GetMatPath(i), Token).AsUniTask();
            }

            var (isCanceled, results) = await UniTask.WhenAll(matList).SuppressCancellationThrow();
            // A disposed widget stops here, and so does a cancelled load, whose results are
            // empty.
            if (isCanceled || IsDisposed) return;

            // Result indexes match GetMatPath. 0–2 are the whole-card set, 3–5 feed the side-0
            // set, 6–8 the side-1 set, and 9–10 are the frame colours.
            _mat0 = results[0].Result;
            _mat1 = results[1].Result;
            _mat2 = results[2].Result;

            _sMat0 = results[3].Result;
            _sMat1 = results[4].Result;
            _sMat2 = results[5].Result;

            _sMat3 = results[6].Result;
            _sMat4 = results[7].Result;
            _sMat5 = results[8].Result;

            _kMatRed = results[9].Result;
            _kMatGreen = results[10].Result;

            // Note that index 7 (_sMat4) is the second slot of the side-1 pair, and index 8
            // (_sMat5) is the side-1 image material, not the other way round.
            _mat1s = new Material[] { _mat1, _mat2 };

            _sMat1s = new Material[] { _sMat1, _sMat2 };
            _sMat2s = new Material[] { _sMat3, _sMat4 };
        }

        private string GetMatPath(int i)
        {
            // Any index outside 0–10 returns null.
            string path = null;
            switch (i)
            {
                case 0:
                    path = "opengiftsplicecard.seg/material/frame-intactcard.mat";
                    break;
                case 1:
                    path = "opengiftsplicecard.seg/material/frame-intactcardback.mat";

                    break;
                case 2:
                    path = "opengiftsplicecard.seg/material/frame-intactcardfront.mat";

                    break;
                case 3:
                    path = "opengiftsplicecard.seg/material/frame-cardpicl.mat";
                    break;
                case 4:
                    path = "opengiftsplicecard.seg/material/frame-cardbackl.mat";
                    break;
                case 5:
                    path = "opengiftsplicecard.seg/material/frame-cardfrontl.mat";
                    break;
                case 6:
                    path = "opengiftsplicecard.seg/material/frame-cardbackr.mat";
                    break;
                case 7:
                    path = "opengiftsplicecard.seg/material/frame-cardfrontr.mat";
                    break;
                case 8:
                    path = "opengiftsplicecard.seg/material/frame-cardpicr.mat";

                    break;
                case 9:
                    path = "opengiftsplicecard.seg/material/frame-red.mat";
                    break;
                case 10:
                    path = "opengiftsplicecard.seg/material/frame-green.mat";
                    break;
            }

            return path;
        }

        public void Init(Transform giftBoxTf)
        {
            // Not awaited. The material load finishes some frames later while the rest of Init
            // continues.
            LoadMat();
            _textMes.text = "";
            _giftBox = giftBoxTf;
        }

        public int SetRandomNum()
        {
            // Random.Range with int bounds excludes the max, so the draw is 0 or 1.
            _randomNum = Random.Range(0, 2);
            if (_randomNum == 0)
            {
                _leftCount++;
            }
            else
            {
                _rightCount++;
            }

            // Trace: draws 0, 1, 0 give left 2 and right 1. The next 0 makes left 3, so the result
            // is forced to 1 and left returns to 0. A forced result does not add to the opposite
            // tally.
            if (_leftCount >= 3)
            {
                _randomNum = 1;
                _leftCount = 0;
            }

            // After a forced switch the right tally restarts at 1, not 0, so from then on every
            // second drawn 1 is turned into 0.
            if (_rightCount >= 3)
            {
                _randomNum = 0;
                _rightCount = 1;
            }

            return _randomNum;
        }

        public void SetMRenderer(string character, Texture tex)
        {
            // Side 0 uses _sMat1s with the image material _sMat0. Side 1 uses _sMat2s with _sMat5.
            if (_randomNum == 0)
            {
                _mRenderer1.materials = _sMat1s;
                _mRenderer0.material = _sMat0;
            }
            else
            {
                _mRenderer1.materials = _sMat2s;
                _mRenderer0.material = _sMat5;
            }

            // The texture is set on the renderer's instanced material (Unity clones it on first
            // access to .material), so other users of the shared asset are unaffected.
            if (character != "")
            {
                _character = character;
                _mRenderer0.material.mainTexture = tex;
            }

            ShowQuestionType(_character);
        }

        public void ShowEff()
        {
            ShowEfGo.SetActive(true);
        }

        public void Show()
        {
            // _oriPos is captured only after the pop-in tween ends, so it records the card's
            // resting position.
            transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetLink(gameObject).OnComplete(() =>
            {
                _oriPos = transform.position;
            });
        }

        public void Hide()
        {
            transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).SetLink(transform.gameObject);
        }

        private void ShowQuestionType(string word)
        {
            _word = word;
            // Every question layout is hidden and the speaker reset first, so only the branch
            // chosen below shows anything.
            _termObj.SetActive(false);
            _mRenderer0.gameObject.SetActive(false);
            _speakerParent.gameObject.SetActive(false);

            _listenAndFillPharse.SetActive(false);

            _speakerParent.localScale = Vector3.zero;
            _lookAndFillPharse.SetActive(false);
            _listenCharacter.gameObject.SetActive(false);
            _currentType = _openGiftProxy.GetCurrentQuestionType();
            _speakerParent.localPosition = new Vector3(0, 0.1f, 0f);

            // The type is read from the proxy and handed straight back to it, along with the
            // review-entry notice, before any layout is built.
            _openGiftProxy.SetCurrentQuest(_currentType);

            _openGiftProxy.OpenGiftMainReviewEnter(_currentType);

            switch (_currentType)
            {
                case AnswerQuestionType.听音组词: //组词题型
                    var term = _openGiftProxy.GetTerm(word);
                    var termPinyins = _openGiftProxy.GetTermPinyins(word, term);
                    // The word is blanked out of the term and replaced by its coloured pinyin.
                    // With term "ABC", word "B" and pinyin "p", the text becomes "A(
                    // <color…>p</color> )C". Only the first match and one character are replaced,
                    // so the word must be a single character found in the term.
                    var indexOf = term.IndexOf(word);
                    var termPinyin = termPinyins[indexOf];
                    var termPinyinText = "( <color=#FB9532><font=0>" + termPinyin + "</font></color> )";

                    var gappedTerm = term.Remove(indexOf, 1);
                    gappedTerm = gappedTerm.Insert(indexOf, termPinyinText);
                    _currentText = _termText;
                    _termText.text = gappedTerm;
                    _currentTerm = term;
                    // Font size shrinks for longer content. A term over two characters uses 3.5 or
                    // 4, otherwise 4.5 or 6, and in each pair the smaller size is used when the
                    // pinyin is over four characters.
                    if (term.Length > 2)
                    {
                        if (termPinyin.Length > 4)
                            _termText.fontSize = 3.5f;
                        else
                            _termText.fontSize = 4f;
                    }
                    else
                    {
                        if (termPinyin.Length > 4)
                            _termText.fontSize = 4.5f;
                        else
                            _termText.fontSize = 6f;
                    }

                    _speakerParent.localScale = Vector3.one;
                    // A zero-duration tween places the speaker at z 0.6 at once.
                    _speakerParent.DOLocalMoveZ(0.6f, 0f).SetLink(_speakerParent.gameObject);
                    _speakerParent.gameObject.SetActive(true);
                    _termObj.SetActive(true);

                    SetLength(2);
                    break;
                case AnswerQuestionType.听音辨字:

                    _speakerParent.DOLocalMoveZ(0.3f, 0f).SetLink(_speakerParent.gameObject);
                    _speakerParent.gameObject.SetActive(true);

                    _speakerParent.localScale = Vector3.one * 1.2f;
                    var wordPinyin = _openGiftProxy.GetCurrentWordPinYin(word);

                    _characterText.text = wordPinyin;
                    _currentText = _characterText;
                    _listenCharacter.gameObject.SetActive(true);

                    SetLength(2);
                    break;
                // C# checks every case label before falling to default, so the two cases listed
                // after it are still matched. Default shows the image renderer and uses length 0.
                default:

                    _mRenderer0.gameObject.SetActive(true);
                    SetLength(0);
                    break;
                case AnswerQuestionType.看图填词:

                    LookAndFillPharse(word);

                    SetLength(2);

                    break;
                case AnswerQuestionType.听音填词:

                    ListenAndFillPharse(word);
                    SetLength(2);
                    break;
            }

            _isCanClickSpeaker = true;
        }

        public void CorrectEF(bool isActive)
        {
            if (isActive)
            {
                // Turning the effect off first makes SetActive(true) re-enable it even when it was
                // already active, so whatever it starts on enable plays again.
                RightEfGo.SetActive(false);
                RightEfGo.SetActive(true);
            }
            else
            {
                RightEfGo.SetActive(false);
            }
        }

        public void ChangeToFull(int sideMark, string curCharacter = "", Texture tex = null)
        {
            if (curCharacter != "")
            {
                _mRenderer0.material.mainTexture = tex;
                _character = curCharacter;
            }

            // Gives the image renderer and the frame renderer opposite signs. Side 0 puts +2 on
            // the image and -2 on both frame slots, and side 1 the reverse.
            if (sideMark == 0)
            {
                _mRenderer0.material.SetFloat("_length", 2);
                _mRenderer1.materials[0].SetFloat("_length", -2);
                _mRenderer1.materials[1].SetFloat("_length", -2);
            }
            else
            {
                _mRenderer0.material.SetFloat("_length", -2);
                _mRenderer1.materials[0].SetFloat("_length", 2);
                _mRenderer1.materials[1].SetFloat("_length", 2);
            }
        }

        public void ChangeKuangColor(int index)
        {
            // Any index other than 0 counts as correct: the frame turns green and the correct
            // effect restarts.
            if (index == 0)
                _kMRenderer.material = _kMatRed;
            else
            {
                _kMRenderer.material = _kMatGreen;
                CorrectEF(true);
            }
        }

        public void ShowCard(float scale, Action callback1 = null)
        {
            // Exact float comparison. Only the literal 1.05f, which SetLength passes, starts the
            // flight, and every other value takes the scale-tween branch.
            if (scale == 1.05f)
            {
                transform.position = _oriPos;
                transform.localScale = Vector3.one * scale;
                _flyCor = ChineseCharacterUtility.StartCor(FlyToDida(callback1));
            }
            else
            {
                transform.position = _oriPos;
                // The doubled transform.transform is the same Transform.
                transform.transform.eulerAngles = new Vector3(-17.545f, -180, 0);

                transform.DOScale(Vector3.one * scale, 0.2f).SetLink(gameObject).OnComplete(() => { callback1?.Invoke(); });
            }
        }

        public IEnumerator FlyToDida(Action callback1)
        {
            // Stops any scale or move tweens still running on the card before the flight takes
            // over.
            transform.DOKill();
            yield return Coro.Wait(0.75f);
            CorrectEF(false);

            transform.eulerAngles = new Vector3(-85f, 180f, 0f);
            _path1[0] = transform.position;
            // The end point sits one unit toward -Z and half a unit above the gift box. The middle
            // point is the halfway point raised by 1.2. For example, start (0,0,0) and box (2,0,4)
            // give end (2,0.5,3) and middle (1,1.45,1.5).
            _path1[2] = _giftBox.position - Vector3.forward * 1 + Vector3.up * 0.5f;
            _path1[1] = ((_path1[2] - _path1[0]) / 2) + Vector3.up * 1.2f + _path1[0];

            transform.DOPath(_path1, 1f, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(gameObject);
            // The scale tween (0.7 s) ends before the 1 s path does. Its completion hides the card
            // by scaling it to zero, then clears the text and re-enables the image renderer for
            // the next round.
            transform.DOScale(Vector3.one * 0.8f, 0.7f).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
            {
                transform.localScale = Vector3.zero;
                _textMes.text = "";
                _mRenderer0.gameObject.SetActive(true);
            });

            yield return Coro.Wait(0.3f);

            // The callback fires 0.3 s after the flight starts, well before the card arrives.
            callback1?.Invoke();
        }

        public void SetLength(int length, Action callback1 = null)
        {
            // Negative length means the answer is complete. The split materials are swapped for
            // the whole-card ones, the character is shown as text, the flight starts, and
            // ShowFinish restores the answer text.
            if (length < 0)
            {
                _mRenderer1.sharedMaterials = _mat1s;
                _mRenderer0.material = _mat0;
                _mRenderer0.gameObject.SetActive(false);
                _termObj.SetActive(false);
                _speakerParent.gameObject.SetActive(false);
                _textMes.text = _character;
                ShowCard(1.05f, callback1);

                ShowFinish();
            }
            else
            {
                if (_randomNum == 0)
                {
                    _mRenderer1.materials = _sMat1s;
                    // Side 0 flips the sign. For example, SetLength(2) writes -2 on side 0 and 2
                    // on side 1, while 0 stays 0 either way.
                    length *= -1;
                }
                else
                {
                    _mRenderer1.materials = _sMat2s;
                }

                _mRenderer0.material.SetFloat("_length", length);
                _mRenderer1.materials[0].SetFloat("_length", length);
                _mRenderer1.materials[1].SetFloat("_length", length);
            }
        }

        public void ShowFinish()
        {
            // For the default (zero) question type the active text is emptied. _currentText is
            // only assigned by the other branches of ShowQuestionType, so this relies on one
            // having run earlier.
            if (_currentType == default(AnswerQuestionType))
            {
                _currentText.text = "";
            }

            // For the three term types the full term replaces the pinyin gap, the speaker returns
            // except for 看图填词, and all three materials get the same positive value.
            if (_currentType == AnswerQuestionType.看图填词 || _currentType == AnswerQuestionType.听音填词 || _currentType == AnswerQuestionType.听音组词)
            {
                _textMes.text = "";
                _currentText.text = _currentTerm;

                if (_currentType != AnswerQuestionType.看图填词)
                {
                    _speakerParent.gameObject.SetActive(true);
                }

                if (_currentType == AnswerQuestionType.听音组词)
                {
                    _termObj.SetActive(true);
                }

                _mRenderer0.material.SetFloat("_length", 2);
                _mRenderer1.materials[0].SetFloat("_length", 2);
                _mRenderer1.materials[1].SetFloat("_length", 2);
            }
        }

        public void SetCanClickSpeak(bool enable)
        {
            _isCanClickSpeaker = enable;
        }

        private void SpeakerClick()
        {
            if (!_isCanClickSpeaker) return;
            PlaySpeakerAnimation();
        }

        public void PlaySpeakerAnimation()
        {
            if (_speakerTween != null)
            {
                _speakerTween.Kill();
            }

            int num = 0;
            // The type is read from the proxy again rather than from _currentType, so it follows
            // whatever the proxy holds at click time.
            var questionType = _openGiftProxy.GetCurrentQuestionType();
            switch (questionType)
            {
                case AnswerQuestionType.听音辨字:
                case AnswerQuestionType.象形字:
                    num = 1;
                    _openGiftProxy.PlayWordAudio(_word);
                    break;
                case AnswerQuestionType.听音组词:
                case AnswerQuestionType.看图填词:
                case AnswerQuestionType.听音填词:
                    num = 2;
                    _openGiftProxy.PlayTermCombineAudio(_word);
                    break;
            }

            // Types other than the five listed play no audio and show no animation.
            if (num <= 0) return;
            // One loop blinks the two speaker parts in four 0.2 s steps (0.8 s). Word questions
            // run it once and term questions twice. The last step leaves both parts visible and
            // clears _speakerTween.
            _speakerTween = DOTween.Sequence().AppendCallback(() =>
            {
                _speakerObjs[0].SetActive(false);
                _speakerObjs[1].SetActive(false);
            }).AppendInterval(0.2f).AppendCallback(() => { _speakerObjs[0].SetActive(true); }).AppendInterval(0.2f).AppendCallback(() => { _speakerObjs[1].SetActive(true); }).AppendInterval(0.2f).AppendCallback(() =>
            {
                _speakerObjs[0].SetActive(false);
                _speakerObjs[1].SetActive(false);
            }).AppendInterval(0.2f).AppendCallback(() =>
            {
                _speakerObjs[0].SetActive(true);
                _speakerObjs[1].SetActive(true);
                _speakerTween = null;
            }).SetLoops(num).SetLink(_speakerObjs[0]).SetLink(_speakerObjs[1]);
        }

        private void ListenAndFillPharse(string word)
        {
            var term = _openGiftProxy.GetTerm(word);
            _currentTerm = term;
            var termPinyins = _openGiftProxy.GetTermPinyins(word, term);
            // Same gap-building as the 听音组词 branch, but the font sizes here are 4/4.5 for terms
            // over two characters and 4.5/6 otherwise.
            var indexOf = term.IndexOf(word);
            var termPinyin = termPinyins[indexOf];
            var termPinyinText = "( <color=#FB9532><font=0>" + termPinyin + "</font></color> )";

            var gappedTerm = term.Remove(indexOf, 1);
            gappedTerm = gappedTerm.Insert(indexOf, termPinyinText);
            _listenAndFillText.text = gappedTerm;
            _currentText = _listenAndFillText;

            if (term.Length > 2)
            {
                if (termPinyins[indexOf].Length > 4)
                {
                    _listenAndFillText.fontSize = 4;
                }
                else
                {
                    _listenAndFillText.fontSize = 4.5f;
                }
            }
            else
            {
                if (termPinyins[indexOf].Length > 4)
                {
                    _listenAndFillText.fontSize = 4.5f;
                }
                else
                {
                    _listenAndFillText.fontSize = 6f;
                }
            }

            _speakerParent.gameObject.SetActive(true);
            _speakerParent.localScale = Vector3.one;
            // Overrides the z of 0 that ShowQuestionType set just before, and plays the term audio
            // at once through the speaker animation.
            _speakerParent.localPosition = new Vector3(0, 0.1f, 0.3f);
            _listenAndFillPharse.SetActive(true);
            PlaySpeakerAnimation();
        }

        private async void LookAndFillPharse(string word)
        {
            var term = _openGiftProxy.GetTerm(word);
            _currentTerm = term;
            var termPinyins = _openGiftProxy.GetTermPinyins(word, term);
            var indexOf = term.IndexOf(word);
            var termPinyin = termPinyins[indexOf];
            var termPinyinText = "( <color=#FB9532><font=0>" + termPinyin + "</font></color> )";

            var gappedTerm = term.Remove(indexOf, 1);
            gappedTerm = gappedTerm.Insert(indexOf, termPinyinText);
            // The gapped text is set before the await, but the panel is only shown after the
            // sprite lookup returns. SetLength(2) in ShowQuestionType runs before then.
            _lookAndFillText.text = gappedTerm;
            _currentText = _lookAndFillText;

            var (isCanceled, sprite) = await _openGiftProxy.GetTermSprite(word, term).SuppressCancellationThrow();
            // Only disposal stops the rest. A null sprite leaves the previous sprite and scale in
            // place.
            if (IsDisposed) return;
            if (sprite != null)
            {
                _lookAndFillSp.sprite = sprite;
                // Only sprites wider and taller than 256 are scaled, to 256*0.6/width. A 512-wide
                // sprite gets 0.3. Smaller sprites keep whatever scale they had.
                if (sprite.textureRect.width > 256)
                {
                    if (sprite.textureRect.height > 256)
                    {
                        _lookAndFillSp.transform.localScale = Vector3.one * (256 * 0.6f / sprite.textureRect.width);
                    }
                }
            }

            if (term.Length > 2)
            {
                if (termPinyins[indexOf].Length > 4)
                {
                    _lookAndFillText.fontSize = 4;
                }
                else
                {
                    _lookAndFillText.fontSize = 4.5f;
                }
            }
            else
            {
                if (termPinyins[indexOf].Length > 4)
                {
                    _lookAndFillText.fontSize = 4.5f;
                }
                else
                {
                    _lookAndFillText.fontSize = 6f;
                }
            }

            _lookAndFillPharse.gameObject.SetActive(true);
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            // Stops the flight coroutine if ShowCard ever started one, so it does not run against
            // a disposed widget.
            if (_flyCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_flyCor);
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            RightEfGo = FindObject("拼图框答对特效", transform);
            ShowEfGo = FindObject("通用变身效果01_场景层", transform);
        }
    }
}
