/*
 * Drives the quiz board panel in the square-jump game through notices. A show notice asks
 * OpenGiftProxy for the current question type and sends the word to one of four builders. Each
 * builder fills a sub-board, records the current word and, in most cases, the two speaker icons.
 * It then scales the board up and plays the speaker animation when that tween completes.
 * PlaySpeakerAnimation reads the question type from the proxy again, plays the matching audio and
 * flashes the speaker icons. OnRegistered must run before any notice is handled, because it
 * fetches both proxies, hides the board and sets the default speakers. The fill-in builders store
 * the full term and its text field, and the finish notice uses them to restore the complete word.
 */
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class UI_Wnd_SquareJumpAnswerPanelMediator : ViewMediator
    {
        /// <summary>
        /// Passed to the base constructor as this mediator's registration name.
        /// </summary>
        public const string NAME = "UI_Wnd_SquareJumpAnswerPanelMediator";

        /// <summary>
        /// Set with an "as" cast, so it is null if the view component given is not this panel view
        /// type.
        /// </summary>
        private readonly UI_Wnd_SquareJumpAnswerPanelView _view;

        private OpenGiftProxy _openGiftProxy;
        private GameObject _showQuest; //当前要显示的题板
        private GameObject[] _speakerObjs; //当前要播放动画的喇叭
        private string _currentWord;

        /// <summary>
        /// Cached once: children 1 and 2 of the "喇叭" node under the listen-and-identify sub-board.
        /// </summary>
        private GameObject[] _listenCharacterSpeaker;  //【听音辨字】【象形字】的喇叭的gameobject
        private GameObject[] _listenPharseSpeaker;
        //Text
        private TextMeshProUGUI _lookFillPharseText;
        private TextMeshProUGUI _listenFillPharseText;
        //Image
        private Image _lookFillPharseImage;
        private TextMeshProUGUI _characterText;
        private RawImage _rawImage;
        //resourceUtilityProxy
        private ResourceUtilityProxy _resUtiProxy;

        //结束的时候显示的字
        private string _finishContent;
        private TextMeshProUGUI _finishText;

        private Transform _duoBao;

        private AnswerQuestionType _currentQuest;

        //喇叭动画
        private Tween _speakerTween;

        public UI_Wnd_SquareJumpAnswerPanelMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_SquareJumpAnswerPanelView;
        }

        /// <summary>
        /// Each name here must match a case in HandleNotices, or the notice is never received or
        /// never acted on.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> noticeList = new List<string>();
            noticeList.Add("opengiftsquarejumpcmds_show_quest_board");
            noticeList.Add("opengiftsquarejumpcmds_hide_quest_board");
            noticeList.Add("opengiftsquarejumpcmds_play_current_quest_voice");
            noticeList.Add("opengiftsquarejumpcmds_show_finish_quest");
            noticeList.Add("opengiftsquarejumpcmds_set_quest_board_pos");
            return noticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "opengiftsquarejumpcmds_show_quest_board":
                    // args[0] is taken to be the word that the chosen question is built around.
                    ShowQuest((string)args[0]);
                    break;
                case "opengiftsquarejumpcmds_hide_quest_board":
                    HideQuest();
                    break;
                case "opengiftsquarejumpcmds_play_current_quest_voice":
                    PlaySpeakerAnimation();
                    break;
                case "opengiftsquarejumpcmds_show_finish_quest":
                    ShowFinishQuest();
                    break;
                case "opengiftsquarejumpcmds_set_quest_board_pos":
                    // Unboxing needs the exact boxed type, so the argument is unboxed as Vector3
                    // and then narrowed to Vector2, which drops z.
                    Vector2 screen = (Vector2)(Vector3)args[0];
                    RectTransform UICanvasRect = AppCore.UI.UICanvas.GetComponent<RectTransform>();
                    // Turns the screen point into a local point in the UI canvas rectangle through
                    // the UI camera, and the result becomes the board's anchored position.
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(UICanvasRect, screen, AppCore.UI.UICamera, out var anchorPos);
                    _view.Da_ti_mian_ban.GetComponent<RectTransform>().anchoredPosition = anchorPos;
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        /// <summary>
        /// Fetches both proxies, then starts with the board and all of its direct children scaled
        /// to zero, so nothing shows until a question builder scales them up.
        /// </summary>
        protected override void OnRegistered()
        {
            _openGiftProxy = AppCore.Facade.GetProxy<OpenGiftProxy>("OpenGiftProxy");
            _resUtiProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            for (int i = 0; i < _view.Da_ti_mian_ban.transform.childCount; i++)
            {
                _view.Da_ti_mian_ban.transform.GetChild(i).localScale = Vector3.zero;
            }

            _speakerObjs = new GameObject[2];
            _view.Da_ti_mian_ban.transform.localScale = Vector3.zero;

            if (_listenCharacterSpeaker == null || _listenCharacterSpeaker.Length == 0)
            {
                _listenCharacterSpeaker = new GameObject[2];
                // The loop bound is the two-slot array created just above, so it takes children 1
                // and 2 and skips child 0 of "喇叭".
                for (int i = 0; i < _speakerObjs.Length; i++)
                {
                    _listenCharacterSpeaker[i] = _view.Ting_yin_bian_zi.transform.Find("喇叭").GetChild(i + 1).gameObject;
                }
            }
            // The listen-and-identify speakers become the default targets, so a replay tapped
            // before any question still has objects to flash.
            _speakerObjs = _listenCharacterSpeaker;

            // Tapping the board replays the current audio and speaker animation.
            _view.Da_ti_mian_ban.transform.OnDown(() =>
            {
                PlaySpeakerAnimation();
            });
        }

        /// <summary>
        /// 显示题板s
        /// </summary>
        private void ShowQuest(string word)
        {
            // The type is read from the proxy, written back with SetCurrentQuest and recorded
            // through OpenGiftMainReviewEnter before the board is built.
            _currentQuest = _openGiftProxy.GetCurrentQuestionType();
            _openGiftProxy.SetCurrentQuest(_currentQuest);

            _openGiftProxy.OpenGiftMainReviewEnter(_currentQuest);
            switch (_currentQuest)
            {
                case AnswerQuestionType.听音辨字:
                    ListenAndJudgeCharacter(word);
                    break;
                case AnswerQuestionType.听音组词:
                case AnswerQuestionType.听音填词:
                    ListenAndFillPharse(word);
                    break;
                case AnswerQuestionType.看图识字:
                case AnswerQuestionType.象形字:
                    LookPictureJudgeCharacter(word);
                    break;
                case AnswerQuestionType.看图填词:
                    LookAndFillPharse(word);
                    break;
                // These two types build nothing, so the board stays at zero scale.
                case AnswerQuestionType.其他:
                case AnswerQuestionType.听音辫字判断:
                    break;
            }
        }

        /// <summary>
        /// 隐藏题板
        /// </summary>
        private void HideQuest()
        {
            // Waits 0.8 s, shrinks the board over 0.5 s and then zeroes the active sub-board, so
            // the next question starts with only its own sub-board visible; about 1.3 s in total.
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(0.8f);
            seq.Append(_view.Da_ti_mian_ban.transform.DOScale(Vector3.zero, 0.5f));
            seq.AppendCallback(() =>
            {
                if (_showQuest != null)
                {
                    _showQuest.transform.localScale = Vector3.zero;
                }
            });
            // SetLink ties the sequence to the board object, so destroying the board also kills
            // the pending hide.
            seq.SetLink(_view.Da_ti_mian_ban);
        }

        /// <summary>
        /// 听音辨认汉字题目
        /// </summary>
        /// <param name="word"></param>
        private void ListenAndJudgeCharacter(string word)
        {
            _currentWord = word;
            _showQuest = _view.Ting_yin_bian_zi;
            // The sub-board is shown at full size first, while the parent board grows from zero to
            // reveal it.
            _showQuest.transform.localScale = Vector3.one;
            // The text lookup happens once and is cached, because this sub-board is the only one
            // that uses it.
            if (_characterText == null)
            {
                _characterText = _showQuest.transform.Find("拼音").GetComponent<TextMeshProUGUI>();
            }
            _characterText.text = _openGiftProxy.GetCurrentWordPinYin(word);
            _speakerObjs = _listenCharacterSpeaker;
            // The board grows over 0.5 s, and only once it is full size does the word's audio and
            // speaker animation play.
            _view.Da_ti_mian_ban.transform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
            {
                 PlaySpeakerAnimation();
            }).SetLink(_view.Da_ti_mian_ban);
        }

        private void ListenAndFillPharse(string word)
        {
            _showQuest = _view.Ting_yin_tian_ci__ting_yin_zu_ci;
            //记录当前的要播放的词
            _currentWord = word;
            _showQuest.transform.localScale = Vector3.one;
            var term = _openGiftProxy.GetTerm(word);//记录词
            var pinyins = _openGiftProxy.GetTermPinyins(word, term);//记录拼音
            // The pinyin list is indexed at the word's position in the term, so it is expected to
            // hold one entry per character of the term.
            var charIndex = term.IndexOf(word);
            var pinyinHtml = $"( <color=#FB9532><font=0>{pinyins[charIndex]}</font></color> )";
            // The target character is swapped for its coloured pinyin in brackets: for word 果 in
            // term 苹果, charIndex is 1, so "苹" has the rich-text "( guǒ )" inserted at index 1.
            var replacedTerm = term.Remove(charIndex, 1);
            replacedTerm = replacedTerm.Insert(charIndex, pinyinHtml);
            if (_listenFillPharseText == null)
            {
                _listenFillPharseText = _showQuest.transform.Find("词组").GetComponent<TextMeshProUGUI>();
            }
            _listenFillPharseText.text = replacedTerm;
            // Looked up once from this sub-board's own "喇叭" node, again taking children 1 and 2.
            if (_listenPharseSpeaker == null||_listenPharseSpeaker.Length==0)
            {
                _listenPharseSpeaker = new GameObject[2];
                for (int i = 0; i < _speakerObjs.Length; i++)
                {
                    _listenPharseSpeaker[i] = _showQuest.transform.Find("喇叭").GetChild(i + 1).gameObject;
                }
            }
            _speakerObjs = _listenPharseSpeaker;
            // These two fields are kept so ShowFinishQuest can later replace the bracketed pinyin
            // with the full term.
            _finishContent = term;
            _finishText = _listenFillPharseText;

            // The font size drops for longer terms and longer pinyin: a three-character term with
            // pinyin "zhuang" (6 letters) gets 35, while a two-character term with "ma" gets 50.
            if (term.Length > 2)
            {
                if (pinyins[charIndex].Length > 4)
                {
                    _listenFillPharseText.fontSize = 35;
                }
                else
                {
                    _listenFillPharseText.fontSize = 40;
                }
            }
            else
            {
                if (pinyins[charIndex].Length > 4)
                {
                    _listenFillPharseText.fontSize = 40;
                }
                else
                {
                    _listenFillPharseText.fontSize = 50;
                }
            }

            _view.Da_ti_mian_ban.transform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
            {
                PlaySpeakerAnimation();
            }).SetLink(_view.Da_ti_mian_ban);
        }

        //看图填词
        private async void LookAndFillPharse(string word)
        {
            _showQuest = _view.Kan_tu_tian_ci;
            //记录当前的要播放的词
            _currentWord = word;
            _showQuest.transform.localScale = Vector3.one;
            var term = _openGiftProxy.GetTerm(word);//记录词
            var pinyins = _openGiftProxy.GetTermPinyins(word, term);//记录拼音
            var charIndex = term.IndexOf(word);
            var pinyinHtml = $"( <color=#FB9532><font=0>{pinyins[charIndex]}</font></color> )";
            var replacedTerm = term.Remove(charIndex, 1);
            replacedTerm = replacedTerm.Insert(charIndex, pinyinHtml);
            if (_lookFillPharseText == null)
            {
                _lookFillPharseText = _showQuest.transform.Find("词组").GetComponent<TextMeshProUGUI>();
            }
            _lookFillPharseText.text = replacedTerm;
            // SuppressCancellationThrow returns a (canceled, result) tuple instead of throwing, so
            // a cancelled load gives a null sprite.
            var (_, image) = await _openGiftProxy.GetTermSprite(word, term).SuppressCancellationThrow();
            // The mediator can be destroyed during the await, so nothing on the view is touched
            // after that.
            if (Destroyed)
            {
                return;
            }
            // A null sprite leaves whatever sprite the image already had.
            if (image != null)
            {
                if (_lookFillPharseImage == null)
                {
                    _lookFillPharseImage = _showQuest.transform.Find("示意图").GetComponent<Image>();
                }
                _lookFillPharseImage.sprite = image;
            }
            _finishContent = term;
            _finishText = _lookFillPharseText;
            // Same size table as the listen-and-fill builder: above two characters gives 35 or 40,
            // otherwise 40 or 50, depending on whether the pinyin is longer than four letters.
            if (term.Length > 2)
            {
                if (pinyins[charIndex].Length > 4)
                {
                    _lookFillPharseText.fontSize = 35;
                }
                else
                {
                    _lookFillPharseText.fontSize = 40;
                }
            }
            else
            {
                if (pinyins[charIndex].Length > 4)
                {
                    _lookFillPharseText.fontSize = 40;
                }
                else
                {
                    _lookFillPharseText.fontSize = 50;
                }
            }
            _view.Da_ti_mian_ban.transform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
            {
                PlaySpeakerAnimation();
            }).SetLink(_view.Da_ti_mian_ban);
        }

        //看图识字
        private async void LookPictureJudgeCharacter(string word)
        {
            // Serves both the picture-identify and pictograph types with one sub-board.
            _showQuest = _view.Xiang_xing_zi__kan_tu_shi_zi;
            _currentWord = word;
            _showQuest.transform.localScale = Vector3.one;
            if (_rawImage == null)
            {
                _rawImage = _showQuest.transform.Find("示意图").GetComponent<RawImage>();
            }
            // The hint texture is loaded for the word alone; the second argument is null.
            var (_, image) = await _resUtiProxy.LoadWordHintTexture(word, null).SuppressCancellationThrow();
            // The texture is assigned only if it loaded and the mediator still exists, but the
            // board scales up in either case.
            if (image != null && Destroyed == false)
            {
                _rawImage.texture = image;
            }
            _view.Da_ti_mian_ban.transform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
            {
                PlaySpeakerAnimation();
            }).SetLink(_view.Da_ti_mian_ban);
        }

        /// <summary>
        /// 播放发音动画
        /// </summary>
        public void PlaySpeakerAnimation()
        {
            // Killing the previous sequence makes a repeated tap restart the flashing from the
            // beginning instead of stacking another one.
            if (_speakerTween != null)
            {
                _speakerTween.Kill();
            }

            // The type comes from the proxy again rather than from _currentQuest. Types missing
            // from this switch leave the count at 0, so, for example, 看图识字 plays no audio and no
            // animation.
            int sequenceLoops = 0;
            switch (_openGiftProxy.GetCurrentQuestionType())
            {
                case AnswerQuestionType.听音辨字:
                case AnswerQuestionType.象形字:
                    sequenceLoops = 1;
                    _openGiftProxy.PlayWordAudio(_currentWord);
                    break;
                case AnswerQuestionType.听音组词:
                case AnswerQuestionType.看图填词:
                case AnswerQuestionType.听音填词:
                    sequenceLoops = 2;
                    _openGiftProxy.PlayTermCombineAudio(_currentWord);
                    break;
            }
            if (sequenceLoops <= 0)
            {
                return;
            }
            // Each loop hides both icons, then shows the first and the second at 0.2 s steps,
            // hides both, and shows both. One loop takes 0.8 s and two loops take 1.6 s, and both
            // icons end up visible.
            _speakerTween = DOTween.Sequence()
                .AppendCallback(() =>
                {
                    _speakerObjs[0].SetActive(false);
                    _speakerObjs[1].SetActive(false);
                })
                .AppendInterval(0.2f).AppendCallback(() =>
                {
                    _speakerObjs[0].SetActive(true);
                })
                .AppendInterval(0.2f).AppendCallback(() =>
                {
                    _speakerObjs[1].SetActive(true);
                })
                .AppendInterval(0.2f).AppendCallback(() =>
                {
                    _speakerObjs[0].SetActive(false);
                    _speakerObjs[1].SetActive(false);
                })
                .AppendInterval(0.2f).AppendCallback(() =>
                {
                    _speakerObjs[0].SetActive(true);
                    _speakerObjs[1].SetActive(true);
                    // Cleared at the last step of every loop, so after it runs the next replay
                    // finds no sequence to kill.
                    _speakerTween = null;
                })
                .SetLoops(sequenceLoops)
                .SetLink(_speakerObjs[0])
                .SetLink(_speakerObjs[1]);
        }

        //结束游戏时，显示完整的词
        private void ShowFinishQuest()
        {
            // Only the fill-in builders set these fields, so for other question types nothing is
            // replaced.
            if (_finishContent != null && _finishText != null)
            {
                _finishText.text = _finishContent;
            }

        }

        protected override void OnRemoved()
        {
        }
    }
}
