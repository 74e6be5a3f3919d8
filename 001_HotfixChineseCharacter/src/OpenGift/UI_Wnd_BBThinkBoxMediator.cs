/*
 * Drives a pop-up think box that shows one question prompt at a time and animates a speaker icon
 * while word or term audio plays. Notifications routed through HandleNotices show or hide the box,
 * replay the speaker, zoom away the front background and reveal the full answer. OnInitData must
 * run before any notice arrives, because it caches the view's child components that every other
 * method uses. SetShowThinkBox reads the question type from the gift proxy, enables only the
 * matching panel, fills it, then pops the box in at a screen point. ShowFinishContent later writes
 * the full term back into whichever text a fill or combine path last recorded.
 */
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class UI_Wnd_BBThinkBoxMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_ThinkBoxMediator";

        /// <summary>
        /// Typed view cast in the constructor; every cached reference below comes from it in
        /// OnInitData.
        /// </summary>
        private readonly UI_Wnd_BBThinkBoxView _view;
        private ResourceUtilityProxy _resUtiProxy;
        private Renderer _renderer;
        /// <summary>
        /// Reused per-renderer override, so setting the hint texture does not change the shared
        /// material of other renderers.
        /// </summary>
        private MaterialPropertyBlock _matBlock;
        private Transform _thinkBoxTf;
        /// <summary>
        /// Pop-in scale sequence; it is kept alive after completion and is killed only through
        /// StopThinkBoxScale.
        /// </summary>
        private Tween _tween;
        private OpenGiftProxy _giftProxy;

        private GameObject _termObj;
        private TextMeshProUGUI _termText;
        private GameObject[] _speakerObjs;
        private Transform _speakerParent;
        /// <summary>
        /// Word from the latest SetShowThinkBox; PlaySpeakerAnimation passes it to the audio calls.
        /// </summary>
        private string _word;
        private TextMeshProUGUI _listenFillPharseText;
        private TextMeshProUGUI _lookFillPharseText;
        private Image _lookFillPharseImage;
        private RawImage _pictograph;
        private GameObject _listenCharacter;
        private TextMeshProUGUI _characterText;

        /// <summary>
        /// Text that ShowFinishContent overwrites with _currentContent; only the fill and combine
        /// paths assign these two fields.
        /// </summary>
        private TextMeshProUGUI _currentText;
        private string _currentContent;

        private AnswerQuestionType _currentQuest;
        /// <summary>
        /// Non-null while a speaker animation runs; PlaySpeakerAnimation uses it as a guard against
        /// starting a second one.
        /// </summary>
        private Tween _speakerTween;

        public UI_Wnd_BBThinkBoxMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // viewComponent must be a UI_Wnd_BBThinkBoxView; otherwise the as-cast yields null and
            // OnInitData throws on its first access to _view.
            _view = viewComponent as UI_Wnd_BBThinkBoxView;
        }

        public override List<string> ListenNotices()
        {
            var noticeList = new List<string>();
            noticeList.Add(OpenGiftBuildBridgeCmds.PLAY_WORD_VOICE);
            noticeList.Add(OpenGiftBuildBridgeCmds.CHANGE_FRONT_B_G);
            noticeList.Add(OpenGiftBuildBridgeCmds.HIDE_THINK_BOX);
            noticeList.Add(OpenGiftBuildBridgeCmds.SET_SHOW_THINK_BOX);
            noticeList.Add(StoryCombatCmds.SHOW_FINISH_CONTENT);
            return noticeList;
        }

        /// <summary>
        /// Arguments are cast directly, so senders must box exactly a float for CHANGE_FRONT_B_G
        /// and a Vector3 plus a string for SET_SHOW_THINK_BOX; any other boxed type throws
        /// InvalidCastException.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case OpenGiftBuildBridgeCmds.PLAY_WORD_VOICE:
                    PlaySpeakerAnimation();
                    break;
                case OpenGiftBuildBridgeCmds.CHANGE_FRONT_B_G:
                    ChangeFront((float)args[0]);
                    break;
                case OpenGiftBuildBridgeCmds.HIDE_THINK_BOX:
                    HideThinkBox();
                    break;
                case OpenGiftBuildBridgeCmds.SET_SHOW_THINK_BOX:
                    SetShowThinkBox((Vector3)args[0],(string)args[1]);
                    break;
                case StoryCombatCmds.SHOW_FINISH_CONTENT:
                    ShowFinishContent();
                    break;
            }
        }

        public override void OnInitData()
        {
            _giftProxy = AppCore.Facade.GetProxy<OpenGiftProxy>("OpenGiftProxy");
            _resUtiProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _thinkBoxTf = _view.ThinkBox.transform;
            // Starts collapsed so the box stays invisible until SetShowThinkBox pops it in.
            _thinkBoxTf.localScale = Vector3.zero;
            _renderer = _view.Picture.GetComponent<Renderer>();
            _matBlock = new MaterialPropertyBlock();
            _termObj = _view.TermObj;
            _termText = _termObj.transform.Find("Term").GetComponent<TextMeshProUGUI>();
            _listenFillPharseText = _view.Listen_Fill_Pharse.transform.Find("题目/Text (TMP)").GetComponent<TextMeshProUGUI>();
            _lookFillPharseText = _view.Look_Fill_Pharse.transform.Find("题目/Text (TMP)").GetComponent<TextMeshProUGUI>();
            _lookFillPharseImage = _view.Look_Fill_Pharse.transform.Find("题目/示意图").GetComponent<Image>();
            _pictograph = _view.Pictograph.transform.Find("题目/象形图").GetComponent<RawImage>();
            // The listen-character panel is looked up as a sibling of the speaker, under the
            // speaker's parent.
            _listenCharacter = _view.La_ba.transform.parent.Find("听音辨字").gameObject;
            _characterText = _listenCharacter.transform.Find("拼音").GetComponent<TextMeshProUGUI>();
            // Tapping the speaker replays the audio and animation; the _speakerTween guard ignores
            // taps while one is running.
            _view.La_ba.OnClick(PlaySpeakerAnimation);
            _speakerParent = _view.La_ba.transform;
            // Children 1 and 2 of the speaker are the two toggled icon parts, so the speaker needs
            // at least three children.
            _speakerObjs = new GameObject[]
            {
                _speakerParent.GetChild(1).gameObject,
                _speakerParent.GetChild(2).gameObject
            };
        }

        protected override void OnRegistered()
        {
            // The float cast avoids integer division. For example, 1024x768 gives 1.33 and hides
            // the front background, while 1920x1080 gives 1.78 and keeps it.
            if ((float)Screen.width / Screen.height < 1.5f)
            {
                _view.UIFrontBGRefs.SetActive(false);
            }
        }

        /// <summary>
        /// 设置思考框显示与内部内容
        /// </summary>
        /// <param name="screenPos">思考框位置</param>
        /// <param name="word">渲染字</param>
        /// <param name="time">展示时间</param>
        public async void SetShowThinkBox(Vector3 screenPos,string word, float time = 0.4f)
        {
            // _word is stored first, because every branch below and each later speaker replay
            // reads it.
            _word = word;
            _currentQuest = _giftProxy.GetCurrentQuestionType();
            _giftProxy.OpenGiftMainReviewEnter(_currentQuest);
            _giftProxy.SetCurrentQuest(_currentQuest);
            // Every panel is switched off first, so only the one chosen by the switch ends up
            // visible.
            _termObj.SetActive(false);
            _renderer.gameObject.SetActive(false);
            _speakerParent.gameObject.SetActive(false);
            _listenCharacter.SetActive(false);
            _view.Look_Fill_Pharse.SetActive(false);
            _view.Listen_Fill_Pharse.SetActive(false);
            _view.Pictograph.SetActive(false);
            switch (_currentQuest)
            {
                case AnswerQuestionType.看图填词:       //看图填词
                    LookAndFillPharse(_word);
                    SendNotification(OpenGiftBuildBridgeCmds.CURRENT_PHARSE_TIPS_VOICE,new object[]{_word});
                    break;
                case AnswerQuestionType.听音填词:                   //听音填词
                    ListenAndFillPharse(_word);
                    SendNotification(OpenGiftBuildBridgeCmds.CURRENT_PHARSE_TIPS_VOICE,new object[]{_word});
                    break;
                case AnswerQuestionType.听音组词:       //听音组词
                    var term = _giftProxy.GetTerm(word);
                    _currentContent = term;
                    string[] pinyins = _giftProxy.GetTermPinyins(word,term);
                    // word must occur in term and be one character long, because pinyins is
                    // indexed by character position and one character is cut out. If IndexOf
                    // returns -1, pinyins[-1] throws.
                    int index = term.IndexOf(word);
                    // For example, a two-character term whose second character is word, with
                    // pinyins[1] of "abc", becomes the first character followed by "( abc )" in
                    // the highlight colour.
                    var replacePinyin = "( <color=#FB9532><font=0>" + pinyins[index] + "</font></color> )";
                    string newTweetStr = term;
                    newTweetStr = newTweetStr.Remove(index, 1);
                    newTweetStr = newTweetStr.Insert(index, replacePinyin);
                    _termText.text = newTweetStr;
                    _currentText = _termText;
                    // Longer terms and longer pinyin get smaller text. A three-character term with
                    // five-letter pinyin gets 35, a two-character term with four-letter pinyin
                    // gets 50, and the mixed cases get 40.
                    if (term.Length > 2)
                    {
                        if (pinyins[index].Length > 4)
                        {
                            _termText.fontSize = 35;
                        }
                        else
                        {
                            _termText.fontSize = 40;
                        }
                    }
                    else
                    {
                        if (pinyins[index].Length > 4)
                        {
                            _termText.fontSize = 40;
                        }
                        else
                        {
                            _termText.fontSize = 50;
                        }
                    }
                    _speakerParent.localScale = Vector3.one * 0.7f;
                    // The zero-duration tween sets the speaker's local Y at once, and SetLink
                    // kills it if the speaker object is destroyed.
                    _speakerParent.DOLocalMoveY(170, 0).SetLink(_speakerParent.gameObject);
                    _speakerParent.gameObject.SetActive(true);
                    _termObj.SetActive(true);
                    PlaySpeakerAnimation();
                    break;
                case AnswerQuestionType.听音辨字:    //听音辨字
                    _speakerParent.localScale = Vector3.one * 0.8f;
                    _characterText.text = _giftProxy.GetCurrentWordPinYin(_word);
                    _speakerParent.DOLocalMoveY(146, 0).SetLink(_speakerParent.gameObject);
                    _speakerParent.gameObject.SetActive(true);
                    _listenCharacter.SetActive(true);
                    PlaySpeakerAnimation();
                    break;
                case AnswerQuestionType.象形字:  //象形图
                    Pictograph(_word);
                    break;
                default:
                    _renderer.gameObject.SetActive(true);
                    // In this branch the await delays the positioning and pop-in below until the
                    // texture arrives. SuppressCancellationThrow turns a cancellation into a null
                    // texture instead of an exception.
                    var (bool1, tex) = await _resUtiProxy.LoadWordHintTexture(word).SuppressCancellationThrow();
                    // The mediator may be torn down during the await, so nothing else is touched
                    // once Destroyed is set.
                    if(Destroyed) return;
                    if (tex != null)
                    {
                        // Reading the block back first keeps any other properties already set on
                        // the renderer.
                        _renderer.GetPropertyBlock(_matBlock);
                        _matBlock.SetTexture("_MainTex",tex);
                        _renderer.SetPropertyBlock(_matBlock);
                    }
                    PlaySpeakerAnimation();
                    break;
            }

            // Runs right after the first await of LookAndFillPharse or Pictograph, so in those
            // cases the box pops in before their image loads.
            _thinkBoxTf.position = ScreenPosToRectPos(screenPos, AppCore.UI.UICamera, AppCore.UI.UICanvas.GetComponent<RectTransform>());
            StopThinkBoxScale();
            // Scale is reset to zero so the pop always starts from hidden, even when it interrupts
            // a running show or hide.
            _thinkBoxTf.localScale = Vector3.zero;
            // With the default time of 0.4, the box goes to 1.2, 0.85 and 1.05 in 0.08 s each,
            // then settles to 1 with OutBack over 0.16 s, for 0.4 s in total.
            _tween = DOTween.Sequence()
                .Append(_thinkBoxTf.DOScale(Vector3.one * 1.2f, time / 5).SetEase(Ease.Linear).SetLink(_thinkBoxTf.gameObject))
                .Append(_thinkBoxTf.DOScale(Vector3.one * 0.85f, time / 5).SetEase(Ease.Linear).SetLink(_thinkBoxTf.gameObject))
                .Append(_thinkBoxTf.DOScale(Vector3.one * 1.05f, time / 5).SetEase(Ease.Linear).SetLink(_thinkBoxTf.gameObject))
                .Append(_thinkBoxTf.DOScale(Vector3.one, time / 5 * 2).SetEase(Ease.OutBack).SetLink(_thinkBoxTf.gameObject))
                .SetAutoKill(false).SetLink(_thinkBoxTf.gameObject);
        }

        private void StopThinkBoxScale()
        {
            // Kills without completing, and DOKill also stops a pending HideThinkBox scale-down on
            // the same transform, so two scale tweens never fight.
            _tween?.Kill(false);
            _thinkBoxTf.DOKill(false);
        }

        public void ChangeFront(float time)
        {
            // Zooms the front background to 2.5 over the given seconds, then deactivates it in the
            // completion callback.
            _view.UIFrontBGRefs.transform.
                DOScale(2.5f, time).OnComplete(()=>
                {
                    _view.UIFrontBGRefs.SetActive(false);
                }).SetLink(_view.UIFrontBGRefs.gameObject);
        }

        /// <summary>
        /// 隐藏思考框
        /// </summary>
        private void HideThinkBox(TweenCallback callback = null)
        {
            StopThinkBoxScale();
            // callback may be null, as it is from HandleNotices; it then just shrinks the box over
            // 0.3 s.
            _thinkBoxTf.DOScale(Vector3.zero, 0.3f).OnComplete(callback).SetLink(_thinkBoxTf.gameObject);
        }
        
        Vector3 ScreenPosToRectPos(Vector3 screenPos, Camera uiCamera, RectTransform canvasTF)
        {
            // Projects the screen point onto the canvas plane through the UI camera and yields a
            // world-space point, which is why the caller assigns it to position.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(canvasTF, screenPos, uiCamera, out var anchoredPos);
            return anchoredPos;
        }

        private void ListenAndFillPharse(string word)
        {
            _speakerParent.localScale = Vector3.one * 0.8f;
            // Unlike the combine case, this path places the speaker at Y 150 with scale 0.8.
            _speakerParent.DOLocalMoveY(150, 0).SetLink(_speakerParent.gameObject);
            var term = _giftProxy.GetTerm(word);
            _currentContent = term;
            string[] pinyins = _giftProxy.GetTermPinyins(word, term);
            // Same single-character pinyin substitution and font sizing as the combine branch in
            // SetShowThinkBox.
            int index = term.IndexOf(word);
            var replacePinyin = "( <color=#FB9532><font=0>" + pinyins[index] + "</font></color> )";
            string newTweetStr = term;
            newTweetStr = newTweetStr.Remove(index, 1);
            newTweetStr = newTweetStr.Insert(index, replacePinyin);
            _listenFillPharseText.text = newTweetStr;
            if (term.Length > 2)
            {
                if (pinyins[index].Length > 4)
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
                if (pinyins[index].Length > 4)
                {
                    _listenFillPharseText.fontSize = 40;
                }
                else
                {
                    _listenFillPharseText.fontSize = 50;
                }
            }
            _currentText = _listenFillPharseText;
            _view.Listen_Fill_Pharse.SetActive(true);
            _speakerParent.gameObject.SetActive(true);
            PlaySpeakerAnimation();
        }

        /// <summary>
        /// It is not awaited by SetShowThinkBox, so everything after the sprite await runs after
        /// the box has already popped in.
        /// </summary>
        private async void LookAndFillPharse(string word)
        {
            var term = _giftProxy.GetTerm(word);
            string[] pinyins = _giftProxy.GetTermPinyins(word, term);
            int index = term.IndexOf(word);
            var replacePinyin = "( <color=#FB9532><font=0>" + pinyins[index] + "</font></color> )";
            string newTweetStr = term;
            newTweetStr = newTweetStr.Remove(index, 1);
            newTweetStr = newTweetStr.Insert(index, replacePinyin);
            _lookFillPharseText.text = newTweetStr;
            // The text is filled before the await; the font size, _currentContent and _currentText
            // are set only after the sprite load returns.
            var (result,tex) = await  _giftProxy.GetTermSprite(word,term).SuppressCancellationThrow();
            // If the mediator is destroyed during the load, the panel stays hidden and
            // _currentContent keeps its earlier value.
            if(Destroyed) return;
            if (tex != null)
            {
                _lookFillPharseImage.sprite = tex;
            }
            if (term.Length > 2)
            {
                if (pinyins[index].Length > 4)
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
                if (pinyins[index].Length > 4)
                {
                    _lookFillPharseText.fontSize = 40;
                }
                else
                {
                    _lookFillPharseText.fontSize = 50;
                }
            }
            _currentContent = term;
            _currentText = _lookFillPharseText;
            _view.Look_Fill_Pharse.SetActive(true);
            PlaySpeakerAnimation();
        }

        private async void Pictograph(string word)
        {
            var (result,tex) = await _resUtiProxy.LoadWordHintTexture(word).SuppressCancellationThrow();
            if(Destroyed) return;
            // A missing texture returns early, which leaves the pictograph panel hidden and plays
            // no audio.
            if (tex == null) return;
            _pictograph.texture = tex;
            _view.Pictograph.SetActive(true);
            PlaySpeakerAnimation();
        }
        /// <summary>
        /// 播放喇叭动画与音效
        /// </summary>
        public void PlaySpeakerAnimation()
        {
            // A call made while an animation is running is dropped, including its audio.
            if (_speakerTween != null) return;

            int loopCount = 0;
            // The type is read from the proxy again rather than from _currentQuest.
            // Single-character types play word audio for one pass, term types play term audio for
            // two passes, and any other type sets nothing and returns.
            switch (_giftProxy.GetCurrentQuestionType())
            {
                case AnswerQuestionType.看图识字:
                case AnswerQuestionType.象形字:
                case AnswerQuestionType.听音辨字:
                    loopCount = 1;
                    _giftProxy.PlayWordAudio(_word);
                    break;
                case AnswerQuestionType.听音组词:
                case AnswerQuestionType.看图填词:
                case AnswerQuestionType.听音填词:
                    loopCount = 2;
                    _giftProxy.PlayTermCombineAudio(_word);
                    break;
            }

            if (loopCount <= 0) return;

            // Each pass lasts 0.8 s: both icon parts off, then the first on, then the second, then
            // both off, then both on. With loopCount 2 it runs for 1.6 s.
            _speakerTween = DOTween.Sequence()
                .AppendCallback(() =>
                {
                    _speakerObjs[0].SetActive(false);
                    _speakerObjs[1].SetActive(false);
                })
                .AppendInterval(0.2f)
                .AppendCallback(() =>
                {
                    _speakerObjs[0].SetActive(true);
                })
                .AppendInterval(0.2f)
                .AppendCallback(() =>
                {
                    _speakerObjs[1].SetActive(true);
                })
                .AppendInterval(0.2f)
                .AppendCallback(() =>
                {
                    _speakerObjs[0].SetActive(false);
                    _speakerObjs[1].SetActive(false);
                })
                .AppendInterval(0.2f)
                .AppendCallback(() =>
                {
                    _speakerObjs[0].SetActive(true);
                    _speakerObjs[1].SetActive(true);
                    // Clearing the reference here reopens the guard, so a later call after this
                    // point starts a new animation.
                    _speakerTween = null;
                })
                .SetLoops(loopCount)
                .SetLink(_speakerObjs[0])
                .SetLink(_speakerObjs[1]);
        }

        private void ShowFinishContent()
        {
            // It does nothing until a fill or combine path has set both fields. After that it
            // shows the complete term in place of the pinyin hint.
            if (_currentText != null && !string.IsNullOrEmpty(_currentContent))
            {
                _currentText.text = _currentContent;
            }
        }
    }
}
