/*
 * Runs the quiz board of the shooting-polo gift game in response to notices. A show notice asks
 * OpenGiftProxy for the current question type and hands the word to one of four setup methods.
 * Each setup method makes one sub-panel visible and fills in its pinyin, phrase or picture. It
 * then scales the board up over 0.5 s and plays the prompt voice with a blinking speaker icon. The
 * hide notice shrinks the board, and the finish notice writes the whole phrase back. _currentWord,
 * _speakerObjs, _finishContent and _finishText carry state from a show to the later voice and
 * finish calls, so a show must come first.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns.Mediator;
using UnityEngine.UI;
using TMPro;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class UI_Wnd_ShootPoloAnswerPanelMediator : ViewMediator
    {
        public new const string NAME = nameof(UI_Wnd_ShootPoloAnswerPanelMediator);

        /// <summary>
        /// Cast with as, so this is null if the component is not this view type, and every later
        /// member access would fail.
        /// </summary>
        private readonly UI_Wnd_ShootPoloAnswerPanelView _view;
        private OpenGiftProxy _openGiftProxy;
        private GameObject _showQuest;
        /// <summary>
        /// The two speaker-icon objects blinked by PlaySpeakerAnimation; reassigned to the
        /// two-element array of whichever question panel is showing.
        /// </summary>
        private GameObject[] _speakerObjs;
        /// <summary>
        /// Word from the last show notice; PlaySpeakerAnimation replays its audio, including when
        /// the board is tapped.
        /// </summary>
        private string _currentWord;
        private GameObject[] _listenCharacterSpeaker;
        private GameObject[] _listenPharseSpeaker;
        private TextMeshProUGUI _lookFillPharseText;
        private TextMeshProUGUI _listenFillPharseText;
        private Image _lookFillPharseImage;
        private TextMeshProUGUI _characterText;
        
        public UI_Wnd_ShootPoloAnswerPanelMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ShootPoloAnswerPanelView;
        }

        /// <summary>
        /// Only these notice names reach HandleNotices; a name added here also needs a case there,
        /// or it falls into the empty default.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var result = new List<string>();
            result.Add("opengiftshootingpolocmds_show_quest_board");
            result.Add("opengiftshootingpolocmds_hide_quest_board");
            result.Add("opengiftshootingpolocmds_play_current_quest_voice");
            result.Add("opengiftshootingpolocmds_show_finish_quest");
            result.Add("opengiftshootingpolocmds_set_quest_board_pos");
            return result;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "opengiftshootingpolocmds_show_quest_board":
                    // args[0] must be the quiz word as a string.
                    ShowQuest((string)args[0]);
                    break;
                case "opengiftshootingpolocmds_hide_quest_board":
                    HideQuest();
                    break;
                case "opengiftshootingpolocmds_play_current_quest_voice":
                    PlaySpeakerAnimation();
                    break;
                case "opengiftshootingpolocmds_show_finish_quest":
                    ShowFinishQuest();
                    break;
                case "opengiftshootingpolocmds_set_quest_board_pos":
                    // args[0] must be a boxed Vector3, or the unboxing cast throws. The screen
                    // point is converted into the canvas's local space through the UI camera and
                    // used as the board's anchored position. For example, a point at the centre of
                    // the screen maps to roughly (0, 0) on a centred canvas.
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(AppCore.UI.UICanvas.GetComponent<RectTransform>(), (Vector3)args[0], AppCore.UI.UICamera, out Vector2 localCanvasPos);
                    _view.Da_ti_mian_ban.GetComponent<RectTransform>().anchoredPosition = localCanvasPos;
                    break;
                default:
                    break;
            }
        }

        public override void OnInitData()
        {
           
        }

        public override void OnInitWidget()
        {
            
        }

        protected override void OnRegistered()
        {
            // Both proxies stay null until registration, so ShowQuest and PlaySpeakerAnimation
            // must not run before this.
            _openGiftProxy = AppCore.Facade.GetProxy<OpenGiftProxy>("OpenGiftProxy");
            _resUtiProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            // All sub-panels and the board start at zero scale, so only the one sub-panel chosen
            // by a later show becomes visible.
            for (int i = 0; i < _view.Da_ti_mian_ban.transform.childCount; i++)
            {
                _view.Da_ti_mian_ban.transform.GetChild(i).localScale = Vector3.zero;
            }
            // This temporary two-element array only supplies the loop bound below; it is replaced
            // by _listenCharacterSpeaker a few lines later.
            _speakerObjs = new GameObject[2];
            _view.Da_ti_mian_ban.transform.localScale = Vector3.zero;
            if (_listenCharacterSpeaker == null || _listenCharacterSpeaker.Length == 0)
            {
                _listenCharacterSpeaker = new GameObject[2];
                for (int i = 0; i < _speakerObjs.Length; i++)
                {
                    // Children 1 and 2 of the speaker node are the blinking parts; child 0 is
                    // never toggled.
                    _listenCharacterSpeaker[i] = _view.Ting_yin_bian_zi.transform.Find("喇叭").GetChild(i + 1).gameObject;
                }
            }

            _speakerObjs = _listenCharacterSpeaker;
            // Pressing anywhere on the board replays the current prompt voice.
            _view.Da_ti_mian_ban.transform.OnDown(() =>
            {
                PlaySpeakerAnimation();
            });
        }

        private void ShowQuest(string word)
        {
            // The type comes from the proxy, not from the notice. It is stored back with
            // SetCurrentQuest and reported through OpenGiftMainReviewEnter before any panel is
            // built.
            _currentQuest = _openGiftProxy.GetCurrentQuestionType();
            _openGiftProxy.SetCurrentQuest(_currentQuest);
            _openGiftProxy.OpenGiftMainReviewEnter(_currentQuest);

            // Two pairs of types share a setup method. An unlisted type shows no sub-panel, and
            // the board stays at its current scale.
            switch (_currentQuest)
            {
                case AnswerQuestionType.听音辨字:
                    ListenAndJudgeCharacter(word);
                    break;
                case AnswerQuestionType.听音组词:
                    ListenAndFillPharse(word);
                    break;
                case AnswerQuestionType.听音填词:
                    ListenAndFillPharse(word);
                    break;
                case AnswerQuestionType.看图填词:
                    LookAndFillPharse(word);
                    break;
                case AnswerQuestionType.看图识字:
                    LookPictureJudgeCharacter(word);
                    break;
                case AnswerQuestionType.象形字:
                    LookPictureJudgeCharacter(word);
                    break;
                default:
                    break;
            }
        }

        private void HideQuest()
        {
            // The board waits 0.8 s, shrinks over 0.5 s, and only then hides the current
            // sub-panel, about 1.3 s in all. The link kills the sequence if the board is
            // destroyed.
            DOTween.Sequence().AppendInterval(0.8f).Append(
                 _view.Da_ti_mian_ban.transform.DOScale(Vector3.zero, 0.5f)).AppendCallback(() =>
                {
                    if (_showQuest != null)
                    {
                        // Resetting the sub-panel means the next show, which may pick a different
                        // one, starts from the hidden state.
                        _showQuest.transform.localScale = Vector3.zero;
                    }
                   
                }).SetLink(_view.Da_ti_mian_ban);
        }

        private void ListenAndJudgeCharacter(string word)
        {
            _currentWord = word;
            _showQuest = _view.Ting_yin_bian_zi;
            _showQuest.transform.localScale = Vector3.one;
            if (_characterText == null)
            {
                // Found once and cached; later shows reuse the component.
                _characterText = _showQuest.transform.Find("拼音").GetComponent<TextMeshProUGUI>();
            }
            _characterText.text = _openGiftProxy.GetCurrentWordPinYin(word);
            _speakerObjs = _listenCharacterSpeaker;
            // The voice starts only after the 0.5 s scale-up has completed.
            _view.Da_ti_mian_ban.transform.DOScale(Vector3.one, 0.5f).OnComplete(() => { PlaySpeakerAnimation(); }).SetLink(_view.Da_ti_mian_ban);
        }

        private void ListenAndFillPharse(string word)
        {
            _showQuest = _view.Ting_yin_tian_ci__ting_yin_zu_ci;
            _currentWord = word;
            _showQuest.transform.localScale = Vector3.one;
            // term is a phrase that contains word, and pinyins must hold one entry per character
            // of term, because the same index reads both.
            var term = _openGiftProxy.GetTerm(word);
            var pinyins = _openGiftProxy.GetTermPinyins(word, term);
            var indexTemp = term.IndexOf(word);
            // word must occur in term (IndexOf would otherwise give -1) and must be one character
            // long, since only one character is removed. With a two-character term and the word at
            // index 1, the text becomes the first character followed by "( " plus the coloured
            // pinyin plus " )".
            string pinyinTemp = "( <color=#FB9532><font=0>" + pinyins[indexTemp] + "</font></color> )";
            string temp;
            temp = term.Remove(indexTemp,1);
            temp = temp.Insert(indexTemp, pinyinTemp);
            if (_listenFillPharseText == null)
            {
                _listenFillPharseText = _showQuest.transform.Find("词组").GetComponent<TextMeshProUGUI>();
            }
            _listenFillPharseText.text = temp;
            // Unlike _listenCharacterSpeaker, this array is filled on the first fill-phrase
            // question. The loop bound is 2 because _speakerObjs always holds a two-element array
            // by now.
            if (_listenPharseSpeaker == null || _listenPharseSpeaker.Length == 0)
            {
                _listenPharseSpeaker = new GameObject[2];
                for (int i = 0; i < _speakerObjs.Length; i++)
                {
                    _listenPharseSpeaker[i] = _showQuest.transform.Find("喇叭").GetChild(i + 1).gameObject;
                }
            }
            _speakerObjs = _listenPharseSpeaker;
            // Saved so ShowFinishQuest can later replace the pinyin placeholder with the full
            // term.
            _finishContent = term;
            _finishText = _listenFillPharseText;
            // Long terms and long pinyin get a smaller font. A three-character term with
            // six-letter pinyin gets 40, a three-character term with three-letter pinyin gets 45,
            // and a two-character term with three-letter pinyin gets 50.
            if (term.Length > 2)
            {
                if (pinyins[indexTemp].Length > 4)
                    _listenFillPharseText.fontSize = 40;
                else
                _listenFillPharseText.fontSize = 45;
            }
            else
            {
                if (pinyins[indexTemp].Length > 4)
                    _listenFillPharseText.fontSize = 45;
                else
                _listenFillPharseText.fontSize = 50;
            }
            _view.Da_ti_mian_ban.transform.DOScale(Vector3.one, 0.5f).OnComplete(() => { PlaySpeakerAnimation(); }).SetLink(_view.Da_ti_mian_ban);
        }
        /// <summary>
        /// async void, so callers do not wait. The phrase text shows before the picture load. If
        /// the mediator is destroyed during the await, the method returns without setting finish
        /// state or scaling the board up.
        /// </summary>
        private async void LookAndFillPharse(string word)
        {
            _showQuest = _view.Kan_tu_tian_ci;
            _currentWord = word;
            _showQuest.transform.localScale = Vector3.one;
            var term = _openGiftProxy.GetTerm(word);
            var pinyins = _openGiftProxy.GetTermPinyins(word, term);
            var indexTemp = term.IndexOf(word);
            string pinyinTemp = "( <color=#FB9532><font=0>" + pinyins[indexTemp] + "</font></color> )";
            string temp;
            temp = term.Remove(indexTemp,1);
            temp = temp.Insert(indexTemp, pinyinTemp);
            if (_lookFillPharseText == null)
            {
                _lookFillPharseText = _showQuest.transform.Find("词组").GetComponent<TextMeshProUGUI>();
            }
            _lookFillPharseText.text = temp;
            // SuppressCancellationThrow turns cancellation into a result tuple, so a cancelled
            // load gives a null sprite in Item2 instead of an exception.
            var result = await _openGiftProxy.GetTermSprite(word, term).SuppressCancellationThrow();
            var sprite = result.Item2;
            if (Destroyed)
            {
                return;
            }
            // A null sprite keeps whatever picture the image showed before.
            if (sprite != null)
            {
                if (_lookFillPharseImage == null)
                {
                    _lookFillPharseImage = _showQuest.transform.Find("示意图").GetComponent<Image>();
                }
                _lookFillPharseImage.sprite = sprite;
            }
            _finishContent = term;
            _finishText = _lookFillPharseText;
            if (term.Length > 2)
            {
                if (pinyins[indexTemp].Length > 4)
                    _lookFillPharseText.fontSize = 40;
                else
                _lookFillPharseText.fontSize = 45;
            }
            else
            {
                if (pinyins[indexTemp].Length > 4)
                    _lookFillPharseText.fontSize = 45;
                else
                _lookFillPharseText.fontSize = 50;
            }
            _view.Da_ti_mian_ban.transform.DOScale(Vector3.one, 0.5f).OnComplete(() => { PlaySpeakerAnimation(); }).SetLink(_view.Da_ti_mian_ban);
        }

        private RawImage _rawImage;
        private ResourceUtilityProxy _resUtiProxy;
        private string _finishContent;
        private TextMeshProUGUI _finishText;
        private AnswerQuestionType _currentQuest;
        /// <summary>
        /// Like LookAndFillPharse this is async void. Here Destroyed only guards the texture
        /// assignment, and the board scale-up still runs afterwards.
        /// </summary>
        private async void LookPictureJudgeCharacter(string word)
        {
            _showQuest = _view.Xiang_xing_zi__kan_tu_shi_zi;
            _currentWord = word;
            _showQuest.transform.localScale = Vector3.one;
            if (_rawImage == null)
            {
                _rawImage = _showQuest.transform.Find("示意图").GetComponent<RawImage>();
            }
            // A cancelled or failed load leaves the previous texture in place; the null check
            // below skips the assignment.
            var result = await _resUtiProxy.LoadWordHintTexture(word).SuppressCancellationThrow();
            var image = result.Item2;
            if (image != null && !Destroyed)
            {
                _rawImage.texture = image;
            }
            _view.Da_ti_mian_ban.transform.DOScale(Vector3.one, 0.5f).OnComplete(() => { PlaySpeakerAnimation(); }).SetLink(_view.Da_ti_mian_ban);
        }

        private Tween _speakerTween;
        /// <summary>
        /// Plays the prompt audio for the current question type and blinks the two speaker objects
        /// in step with it. It is called after each scale-up and on each board press.
        /// </summary>
        public void PlaySpeakerAnimation()
        {
            if (_speakerTween != null)
            {
                // Killing the earlier blink first stops two sequences from toggling the same
                // objects at once.
                _speakerTween.Kill();
            }
            int loop = 0;
            // Single-character types play the word audio with one blink cycle; phrase types play
            // the combined-term audio with two cycles. The type is read from the proxy each time.
            switch (_openGiftProxy.GetCurrentQuestionType())
            {
                case AnswerQuestionType.听音辨字:
                    loop = 1;
                    _openGiftProxy.PlayWordAudio(_currentWord);
                    break;
                case AnswerQuestionType.听音组词:
                    loop = 2;
                    _openGiftProxy.PlayTermCombineAudio(_currentWord);
                    break;
                case AnswerQuestionType.看图识字:
                    loop = 1;
                    _openGiftProxy.PlayWordAudio(_currentWord);
                    break;
                case AnswerQuestionType.看图填词:
                    loop = 2;
                    _openGiftProxy.PlayTermCombineAudio(_currentWord);
                    break;
                case AnswerQuestionType.象形字:
                    loop = 1;
                    _openGiftProxy.PlayWordAudio(_currentWord);
                    break;
                case AnswerQuestionType.听音填词:
                    loop = 2;
                    _openGiftProxy.PlayTermCombineAudio(_currentWord);
                    break;
                default:
                    break;
            }
            // An unknown type plays no audio and starts no blink.
            if (loop <= 0)
            {
                return;
            }
            // One cycle hides both parts, then after 0.2 s shows the first, after another 0.2 s
            // the second, then hides both, then shows both. That makes about 0.8 s per cycle and
            // about 1.6 s for two loops. Both parts end visible.
            _speakerTween = DOTween.Sequence().AppendCallback(() =>
            {
                _speakerObjs[0].SetActive(false);
                _speakerObjs[1].SetActive(false);
            }).AppendInterval(0.2f).AppendCallback(() =>
            {
                _speakerObjs[0].SetActive(true);
            }).AppendInterval(0.2f).AppendCallback(() =>
            {
                _speakerObjs[1].SetActive(true);
            }).AppendInterval(0.2f).AppendCallback(() =>
            {
                _speakerObjs[0].SetActive(false);
                _speakerObjs[1].SetActive(false);
            }).AppendInterval(0.2f).AppendCallback(() =>
            {
                _speakerObjs[0].SetActive(true);
                _speakerObjs[1].SetActive(true);
                _speakerTween = null;
            }).SetLoops(loop).SetLink(_speakerObjs[0], LinkBehaviour.KillOnDestroy).SetLink(_speakerObjs[1], LinkBehaviour.KillOnDestroy);
        }

        /// <summary>
        /// Does nothing until a fill-phrase question has set both fields. The character-judging
        /// paths do not change them, so they keep the last fill-phrase term.
        /// </summary>
        private void ShowFinishQuest()
        {
            if(_finishContent != null && _finishText !=null)
            {
                _finishText.text = _finishContent;
            }
        }

        protected override void OnRemoved()
        {
            
        }
    }
}
