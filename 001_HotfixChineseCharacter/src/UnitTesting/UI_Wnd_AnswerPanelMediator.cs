/*
 * Drives the answer panel of a unit test. On the show notice it reads the current character and
 * option texts from UnitTestingProxy, picks the panel for the current question type, loads that
 * type's audio, image or sentence, plays the prompt and then pops the options in. A press on an
 * option or judge button compares it with the answer and records 答对 or 答错 with the proxy. It then
 * plays feedback, and once that audio has had time to finish it hides and resets the panel and
 * reports the result through the callback from the init notice. While the player waits, an idle
 * loop replays the prompt five seconds after each replay until a press or a hide calls
 * StopIdleGuide. _isCanClick gates option and judge button presses and is cleared by the first
 * answer, and on TV builds the option buttons are registered with the remote-control system only
 * while answering is open.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Babybus.Evo.DrawMask;
using Babybus.Evo.Gestures;
using Babybus.Evo.InformationSave;
using Babybus.Evo.Paint;
using Babybus.Evo.RemoteControl;
using Babybus.Uno;
using XPI;
using static XPI.Res;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.UnitExam;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using App.Main;
using Hotfix.ChineseCharacter.Table;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// Mediator bound to the UI_Wnd_AnswerPanelView passed to the constructor; all question types
    /// share one set of option buttons and one set of judge buttons and differ only in which title
    /// panel is shown and which clips are loaded.
    /// </summary>
    public class UI_Wnd_AnswerPanelMediator : ViewMediator
    {
        /// <summary>
        /// Hides the base constant with new and is passed to the base constructor as this
        /// mediator's name.
        /// </summary>
        public new const string NAME = "UI_Wnd_AnswerPanelMediator";

        /// <summary>
        /// Every judge button starts in this color, because ReSet paints each one with it after
        /// every question.
        /// </summary>
        private readonly Color _normalColor = new Color(0.3921f, 0.5921f, 1f, 1f);
        /// <summary>
        /// Painted on the judge button the player pressed when that press was wrong.
        /// </summary>
        private readonly Color _errorColor = new Color(0.9882f, 0.5254f, 0.5254f, 1f);
        /// <summary>
        /// Painted on the correct judge button, either at once on a right answer or, after a wrong
        /// one, once the error voice has finished.
        /// </summary>
        private readonly Color _rightColor = new Color(0.5176f, 0.8235f, 0.3647f, 1f);

        /// <summary>
        /// Cast with as, so it is null when the component is some other type, and every member that
        /// touches the panel then fails.
        /// </summary>
        private readonly UI_Wnd_AnswerPanelView _view;
        /// <summary>
        /// Its token goes to the sentence-voice load in ShowSentenceQuest; the ring is disposed in
        /// OnRemoved.
        /// </summary>
        private TokenRing _tokenRing;
        /// <summary>
        /// StartIdleGuide replaces this with a fresh ring on each run, and StopIdleGuide disposes
        /// the current one. Presses and HideUnitTest use that to end the idle prompt loop.
        /// </summary>
        private TokenRing _idleGuideTokenRing;
        /// <summary>
        /// Created on the first sentence star jump and reused for later questions.
        /// </summary>
        private StarAnimationWidget _starAnimationWidget;
        /// <summary>
        /// Parallel with _optionImages and _optionCharacters: index i is the i-th child of
        /// Xuan_xiang.
        /// </summary>
        private TextMeshProUGUI[] _optionTmps;
        private Image[] _optionImages;
        /// <summary>
        /// Taken from the first option image at init; ReSet puts every option back to it.
        /// </summary>
        private Sprite _normalSprite;
        private Sprite _rightSprite;
        private Sprite _errortSprite;
        /// <summary>
        /// Option texts from the proxy. An option is right when its entry equals _character.
        /// </summary>
        private string[] _optionCharacters;
        /// <summary>
        /// The answer character for the current question, read from the proxy by SetOptionTmp.
        /// </summary>
        private string _character;
        /// <summary>
        /// Full text written back into the title once an answer is given, replacing the pinyin gap;
        /// for sentence questions it holds resSentence.
        /// </summary>
        private string _term;
        /// <summary>
        /// Played as feedback after an answer; its length, or 1 second when null, sets how long the
        /// panel stays before hiding.
        /// </summary>
        private AudioClip _audioClip;
        /// <summary>
        /// Replayed by title presses, the idle loop and the judge prompt. For judge questions it is
        /// the audio of _readCharacter, not of the answer.
        /// </summary>
        private AudioClip _clickAudioClip;
        private RawImage _matchingIcon;
        private Vector3 _oriRot;
        private UnitTestingProxy _proxy;
        private ResourceUtilityProxy _resourceUtilityProxy;
        private RectTransform _pinyinRectTrans;
        private TextMeshProUGUI _listenTitleTmp;
        private TextMeshProUGUI _combineTitleTmp;
        private TextMeshProUGUI _combineTitlePinyinTmp;
        private GameObject _currentTitleObj;
        /// <summary>
        /// Set by the init notice and invoked with true or false after the panel hides; nothing is
        /// reported if it was never set.
        /// </summary>
        private Action<bool> _finishCallBack;
        /// <summary>
        /// Opened when the options appear and closed by the first answer, so a second press during
        /// feedback is ignored.
        /// </summary>
        private bool _isCanClick;
        private PlayAudioIconWidget _audioIcon;
        /// <summary>
        /// Cancels the judge prompt; terminated and replaced on each new prompt so a replay cuts
        /// off the one before it.
        /// </summary>
        protected CancellationTokenSource _titleVoiceTokenSource;
        /// <summary>
        /// True while the judge prompt is playing; judge title presses are ignored until it ends.
        /// </summary>
        private bool _isPlayQution;
        /// <summary>
        /// The character whose audio the judge question plays; the proxy's first of two options,
        /// compared with _character to decide which judge button is right.
        /// </summary>
        private string _readCharacter;
        /// <summary>
        /// Judge buttons, built once from the 选项 children of the judge panel.
        /// </summary>
        private Image[] _judgeOptionsImage;
        private float _pinyinPosOffset = -65f;
        /// <summary>
        /// Term chosen for the current term-based question; _term is set to the same value.
        /// </summary>
        private string _currentTerm;
        private AnswerQuestionType _currentQuest;
        /// <summary>
        /// Shared with the sentence-voice handler: the fields set here are inputs, and the res
        /// fields are read back after resTask completes.
        /// </summary>
        private LoadSentenceVoiceInfoArgs _loadSentenceVoiceInfoArgs;
        /// <summary>
        /// Sentence text as laid out by the handler, kept for the star jump.
        /// </summary>
        private string _originSentenceText;
        /// <summary>
        /// Nullable so the board's width is captured only once, from its first layout, and each
        /// later sentence adds its offset to that base instead of to the previous result.
        /// </summary>
        private float? _sentenceBoardWidth;

        public UI_Wnd_AnswerPanelMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_AnswerPanelView;
        }

        /// <summary>
        /// The three notices this mediator reacts to; HandleNotices switches on the same strings.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                "segmentunittestingcmds_show_answer_panel",
                "segmentunittestingcmds_init_answer_panel",
                "segmentunittestingcmds_hide_answer_panel"
            };
        }    
        
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "segmentunittestingcmds_show_answer_panel":
                    // SetOptionTmp must come first, because it sets _character, which every Show*
                    // method reads.
                    SetOptionTmp();
                    ShowQuest();
                    break;
                case "segmentunittestingcmds_init_answer_panel":
                    // args[0] must be an Action<bool>, or the cast throws.
                    SetCallBack((Action<bool>)args[0]);
                    break;
                case "segmentunittestingcmds_hide_answer_panel":
                    HideUnitTest();
                    break;
            }
        }

        /// <summary>
        /// Creates both token rings before any question can start the idle loop or the sentence
        /// load.
        /// </summary>
        public override void OnInitData()
        {
            _tokenRing = TokenRing.Create();
            _idleGuideTokenRing = TokenRing.Create();
            this.RegisterBlock<LoadQuestionInfoBlock>();
        }

        public override void OnInitWidget()
        {
            Init();
        }

        protected override void OnRegistered()
        {
        }

        /// <summary>
        /// Disposes the rings and removes this panel's TV buttons and the item config added in
        /// GetOptionInfo.
        /// </summary>
        protected override void OnRemoved()
        {
            _tokenRing?.Dispose();
            _idleGuideTokenRing?.Dispose();
            UnbindTVButton();
            RemoveBindTVConfig();
        }

        /// <summary>
        /// Order matters: GetOptionInfo fills _optionImages before LoadOptionSprite reads its first
        /// sprite, and both arrays must exist before HideUnitTest, whose ReSet loops over them.
        /// </summary>
        private void Init()
        {
            // Other setup begins here: pause events reset option scales (see OnApplicationPause).
            _view.gameObject.HandleApplicationPauseEvent(OnApplicationPause);
            _oriRot = new Vector3(-90, 0, 0);
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy");
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            GetTitleInfo();
            GetOptionInfo();
            LoadOptionSprite();

            HideUnitTest();
        }

        /// <summary>
        /// Finds the listen-question title text and hooks its presses, builds the judge buttons and
        /// finds the picture slot of the matching question.
        /// </summary>
        private void GetTitleInfo()
        {
            var listenTitleTf = _view.Ting_yin_bian_zi_ti_mu.transform;
            _listenTitleTmp = listenTitleTf.GetChild(0).GetComponent<TextMeshProUGUI>();
            listenTitleTf.OnDown(() => OnDownQuestTitle(listenTitleTf));
            listenTitleTf.OnUp(() => OnUpQuestTitle(listenTitleTf));

            var options = _view.Ting_yin_bian_zi_pan_duan_ti_mu.transform.Find("选项");
            // Builds the judge buttons only when the array is still empty, so a repeated call does
            // not register their handlers again.
            if (_judgeOptionsImage == null || _judgeOptionsImage.Length == 0)
            {
                _judgeOptionsImage = new Image[options.childCount];
                for (int i = 0; i < options.childCount; i++)
                {
                    // Copied into a local so each lambda keeps its own index rather than the loop
                    // variable.
                    int index = i;
                    var item = options.GetChild(i);
                    _judgeOptionsImage[i] = item.GetComponent<Image>();
                    item.gameObject.OnDown(() => OnDownJudgeOpnion(index));
                    item.gameObject.OnUp(() => OnUpJudgeOpnion(index));
                }
            }
            
            _matchingIcon = _view.Xing_yi_pi_pei_ti_mu.transform.GetChild(0).GetComponent<RawImage>();
        }

        /// <summary>
        /// Sets every option and judge button back to full scale, undoing any enlargement left by a
        /// press.
        /// </summary>
        private void OnApplicationPause(object obj)
        {
            for (int i = 0; i < _optionImages.Length; i++)
            {
                _optionImages[i].transform.localScale = Vector3.one;
            }

            for (int i = 0; i < _judgeOptionsImage.Length; i++)
            {
                _judgeOptionsImage[i].transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Caches the image and text of each Xuan_xiang child, hooks its press handlers and starts
        /// it hidden at scale zero.
        /// </summary>
        private void GetOptionInfo()
        {
            var options = _view.Xuan_xiang.transform;
            var cnt = options.childCount;
            _optionImages = new Image[cnt];
            _optionTmps = new TextMeshProUGUI[cnt];
            GameObject[] objs = new GameObject[cnt];
            Transform current = null;
            for (int i = 0; i < cnt; i++)
            {
                int index = i;
                current = options.GetChild(i);
                objs[i] = current.gameObject;
                current.gameObject.OnDown(() => OnDownOption(index));
                current.gameObject.OnUp(() => OnUpOption(index));

                _optionImages[i] = current.GetComponent<Image>();
                _optionTmps[i] = current.GetChild(0).GetComponent<TextMeshProUGUI>();
                current.localScale = Vector3.zero;
            }


            // Passes the option objects on for TV remote setup; AddBindTVConfig does nothing off
            // TV.
            AddBindTVConfig(_view.gameObject, objs, AppCore.UI.UICamera);
        }

        /// <summary>
        /// Async void, so Init continues before the two sprites arrive; the normal sprite is read
        /// at once from the first option.
        /// </summary>
        private async void LoadOptionSprite()
        {
            _normalSprite = _optionImages[0].sprite;
            _errortSprite = (await AppCore.Res.LoadAsync<Sprite>("unittestingcommon.seg/ui/resui/题目选项-错误.png",
                Token)).Result;
            _rightSprite = (await AppCore.Res.LoadAsync<Sprite>("unittestingcommon.seg/ui/resui/题目选项-正确.png",
                Token)).Result;
        }

        /// <summary>
        /// Starts a question: clears options and voices, marks the proxy as in the panel and
        /// unanswered, fetches the question type and hands off to that type's Show method. A type
        /// with no case shows nothing.
        /// </summary>
        private void ShowQuest()
        {
            HideOptions();
            Audio.Voice.StopAll();
            Audio.Sound.Play("unittestingcommon.seg/audio/sound/sfxcgcs040.ogg");
            _proxy.IsInAnswerPanel = true;

            _proxy.SetQuestionAnswerState(false);
            _currentQuest = _proxy.GetCurrentQuestionTypes();
            _proxy.UnitTestMainReviewEnter(_currentQuest);
            _proxy.SetCurrentQuest(_currentQuest);
            switch (_currentQuest)
            {
                case AnswerQuestionType.听音辨字:
                    ShowListenQuest();
                    break;
                case AnswerQuestionType.听音组词:
                    ShowCombineQuest();
                    break;
                case AnswerQuestionType.看图识字:
                    ShowMatchingQuest();
                    break;
                case AnswerQuestionType.听音辫字判断:
                    ShowJudgeQuest();
                    break;
                case AnswerQuestionType.看图填词:
                    ShowPictureQuest();
                    break;
                case AnswerQuestionType.听音填词:
                    ShowListenerCombineQuest();
                    break;
                case AnswerQuestionType.选字填句:
                    ShowSentenceQuest().Forget();
                    break;
            }
        }

        /// <summary>
        /// Called once the prompt's length has passed: registers TV buttons, opens input and grows
        /// each option to full scale with an OutBack ease.
        /// </summary>
        private void ShowOptions()
        {
            BindTVButton();
            _isCanClick = true;
            for (int i = 0; i < _optionImages.Length; i++)
            {
                // SetLink ties the tween to the option's GameObject so DOTween kills it when that
                // object is destroyed.
                _optionImages[i].transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).SetLink(_optionImages[i].gameObject);
            }
        }

        private void HideOptions()
        {
            for (int i = 0; i < _optionImages.Length; i++)
            {
                _optionImages[i].transform.localScale = Vector3.zero;
            }
        }

        /// <summary>
        /// The title shows the character's pinyin; the same word audio serves as both the feedback
        /// clip and the click clip.
        /// </summary>
        private async void ShowListenQuest()
        {
            _view.gameObject.SetActive(true);
            _listenTitleTmp.text = _proxy.GetCurrentWordData(_character).Pinyin;
            var audioIcon = _view.Ting_yin_bian_zi_ti_mu.transform.Find("喇叭");
            _audioIcon = this.AddWidget<PlayAudioIconWidget>(audioIcon);
            _audioIcon.SetSoundWaves(audioIcon.Find("喇叭 (2)").gameObject, audioIcon.Find("喇叭 (3)").gameObject);
            var clip =
                await _resourceUtilityProxy.LoadWordAudio(_character).SuppressCancellationThrow();
            _audioClip = clip.Item2;
            // Checked after the await because the mediator may have been removed while the audio
            // loaded.
            if (Destroyed) return;
            _clickAudioClip = _audioClip;
            _currentTitleObj = _view.Ting_yin_bian_zi_ti_mu;
            _currentTitleObj.SetActive(true);

            WaitPlayTitleVoice();
        }

        /// <summary>
        /// Prefers a term of at most two characters. It picks one at random; if that pick is
        /// longer, it reorders the copy with OutOfOrder and returns the first short term found, or
        /// the last term in the list when all are longer. terms must be non-empty, because index 0
        /// is read even when the count is 0.
        /// </summary>
        private string GetTerm(string[] terms)
        {
            var words = new List<string>(terms);
            var result = words[Random.Range(0, words.Count)];
            // Example: {"ABC","DE"} with "ABC" picked walks the reordered list and returns "DE";
            // {"ABC","DEF"} returns whichever of them ends up last.
            if (result.Length > 2)
            {
                words.OutOfOrder();
                for (int i = 0; i < words.Count; i++)
                {
                    result = words[i];
                    if (result.Length <= 2)
                    {
                        return result;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the title from the term with the answer character replaced by its pinyin, sizes
        /// the board by term length, then loads the term audio for feedback and the combine audio
        /// for title replays.
        /// </summary>
        private async void ShowCombineQuest()
        {
            _view.gameObject.SetActive(true);
            var terms = _proxy.GetCurrentWordData(_character).Terms;
            _term = GetTerm(terms);
            _currentTerm = _term;
            var termPinyins = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy")
                .GetTermPinyins(_character, _term);
            // The pinyin table is indexed by character position in the term, so this index picks
            // the answer's pinyin and marks where the gap goes.
            var index = _term.IndexOf(_character);
            var combineTitleTf = _view.Ting_yin_zu_ci_ti_mu.transform.Find("题目");
            var pinyinTrans = combineTitleTf.Find("拼音");
            _combineTitlePinyinTmp = pinyinTrans.GetComponent<TextMeshProUGUI>();
            _pinyinRectTrans = pinyinTrans.GetComponent<RectTransform>();
            _combineTitleTmp = pinyinTrans.GetComponent<TextMeshProUGUI>();
            combineTitleTf.OnDown(() => OnDownQuestTitle(combineTitleTf));
            combineTitleTf.OnUp(() => OnUpQuestTitle(combineTitleTf));
            // Example: term "ABC", character "B", pinyin "xyz" gives "A(
            // <color=#FB9532><font=0>xyz</font></color> )C" after the Remove and Insert below.
            var textPinyin = $"( <color=#FB9532><font=0>{termPinyins[index]}</font></color> )";
            var title = _term;
            title = title.Remove(index, 1);
            title = title.Insert(index, textPinyin);
            _combineTitleTmp.text = title;
            // 50 only when the term has more than two characters and the pinyin more than four
            // letters; every other case uses 60.
            if (_term.Length > 2)
            {
                if (termPinyins[index].Length > 4)
                {
                     _combineTitleTmp.fontSize = 50f;
                }
                else
                {
                    _combineTitleTmp.fontSize = 60f;
                }
            }
            else
            {
                _combineTitleTmp.fontSize = 60f;
            }
            // Passes the term's length as text to the board layout helper.
            BoradSetWithTermLength(combineTitleTf.GetComponent<RectTransform>(), _pinyinRectTrans, _term.Length.ToString());

            var audioIcon = combineTitleTf.Find("喇叭");
            _audioIcon = this.AddWidget<PlayAudioIconWidget>(audioIcon);
            _audioIcon.SetSoundWaves(audioIcon.Find("喇叭 (2)").gameObject, audioIcon.Find("喇叭 (3)").gameObject);
            var clip = await _resourceUtilityProxy.LoadWordTermAudio(_character, _term).SuppressCancellationThrow();
            _audioClip = clip.Item2;
            if (Destroyed) return;
            var combineClip = await _resourceUtilityProxy.LoadWordCombineTermAudio(_character, _term)
                .SuppressCancellationThrow();
            _clickAudioClip = combineClip.Item2;
            if (Destroyed) return;
            _currentTitleObj = _view.Ting_yin_zu_ci_ti_mu;
            _currentTitleObj.SetActive(true);

            WaitPlayTitleVoice();
        }

        /// <summary>
        /// Shows the character's hint texture and uses the word audio as both feedback and click
        /// clip. The title object itself takes the presses.
        /// </summary>
        private async void ShowMatchingQuest()
        {
            _view.gameObject.SetActive(true);
            var texture = (await _resourceUtilityProxy.LoadWordHintTexture(_character).SuppressCancellationThrow()).Item2;
            if (Destroyed) return;
            _matchingIcon.texture = texture; 
            var clip =
                await _resourceUtilityProxy.LoadWordAudio(_character).SuppressCancellationThrow();
            _audioClip = clip.Item2;
            if (Destroyed) return;
            _clickAudioClip = _audioClip;
            _currentTitleObj = _view.Xing_yi_pi_pei_ti_mu;
            _currentTitleObj.SetActive(true);
            _currentTitleObj.OnDown(() => OnDownQuestTitle(_currentTitleObj.transform));
            _currentTitleObj.OnUp(() => OnUpQuestTitle(_currentTitleObj.transform));
            WaitPlayTitleVoice();
        }

        /// <summary>
        /// Hides the normal option container and shows the two judge buttons instead. The title
        /// shows _character while the prompt plays _readCharacter, and the player judges whether
        /// they match.
        /// </summary>
        private async void ShowJudgeQuest()
        {
            HideJudgeOptions();
            _view.gameObject.SetActive(true);
            _view.Xuan_xiang.gameObject.SetActive(false);
            _currentTitleObj = _view.Ting_yin_bian_zi_pan_duan_ti_mu;
            _currentTitleObj.SetActive(true);
            var title = _currentTitleObj.transform.Find("题目/Text (TMP)").GetComponent<TextMeshProUGUI>();
            // GetTwoOptions must return at least one entry.
            _readCharacter = _proxy.GetTwoOptions()[0];
            title.text = _character;
            var audioIcon = _view.Ting_yin_bian_zi_pan_duan_ti_mu.transform.Find("喇叭");
            _audioIcon = this.AddWidget<PlayAudioIconWidget>(audioIcon);
            _audioIcon.SetSoundWaves(audioIcon.Find("喇叭 (2)").gameObject, audioIcon.Find("喇叭 (3)").gameObject);
            var clip =
                await _resourceUtilityProxy.LoadWordAudio(_character).SuppressCancellationThrow();
            _audioClip = clip.Item2;
            if (Destroyed) return;
            var readClip =
                await _resourceUtilityProxy.LoadWordAudio(_readCharacter).SuppressCancellationThrow();
            // _audioClip stays the answer character's audio for feedback, while the click clip is
            // the character that is read aloud.
            _clickAudioClip = readClip.Item2;
            if (Destroyed) return;
            
            var titleTf = _currentTitleObj.transform.Find("题目");
            titleTf.OnDown(OnDownJudgeTitle);
            titleTf.OnUp(OnUpJudgeTitle);
            // The judge prompt, not WaitPlayTitleVoice, opens input and shows the judge buttons at
            // its end.
            PlayJudgeQutionVoice();
        }

        /// <summary>
        /// Grows each judge button to full scale with an OutBack ease; it is called only when the
        /// judge prompt ends.
        /// </summary>
        private void ShowJudgeOptions()
        {
            for (int i = 0; i < _judgeOptionsImage.Length; i++)
            {
                _judgeOptionsImage[i].transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).SetLink(_judgeOptionsImage[i].gameObject);
            }
        }
        
        private void HideJudgeOptions()
        {
            for (int i = 0; i < _judgeOptionsImage.Length; i++)
            {
                _judgeOptionsImage[i].transform.localScale = Vector3.zero;
            }
        }

        /// <summary>
        /// Ignored while the prompt plays; otherwise stops the idle loop so it cannot speak over
        /// the replay that follows on release.
        /// </summary>
        private void OnDownJudgeTitle()
        {
            if(_isPlayQution) return;    
            StopIdleGuide();
        }

        /// <summary>
        /// Replays the whole three-part judge prompt unless one is already playing.
        /// </summary>
        private void OnUpJudgeTitle()
        {
            if(_isPlayQution) return;
            PlayJudgeQutionVoice();
        }
        
        /// <summary>
        /// Enlarges the pressed judge button slightly and stops the idle loop; DOKill first drops
        /// any running scale tween on it.
        /// </summary>
        private void OnDownJudgeOpnion(int index)
        {
            if(!_isCanClick) return;
            StopIdleGuide();
            var tf = _judgeOptionsImage[index].transform;
            tf.DOKill();
            tf.DOScale(Vector3.one * 1.02f, 0.2f).SetLink(_view.gameObject);
        }
        
        /// <summary>
        /// Judges the pick, stops every prompt and voice, closes input, colors the result and
        /// schedules hiding and the callback.
        /// </summary>
        private void OnUpJudgeOpnion(int index)
        {
            if(!_isCanClick) return;
            // Button 0 is right when the read character equals the shown one, button 1 when they
            // differ. Example: shown "A", read "B" makes only button 1 right.
            var isRight = (_readCharacter == _character && index == 0)||(_readCharacter != _character && index == 1);
            // Cancels a judge prompt still running, so its closing voice and option reveal do not
            // follow the answer.
            _titleVoiceTokenSource?.Terminate();
            _titleVoiceTokenSource = null;
            _audioIcon.Stop();
            Audio.Voice.StopAll();
            _isCanClick = false;
            UnbindTVButton();
            var tf = _judgeOptionsImage[index].transform;
            tf.DOKill();
            tf.DOScale(Vector3.one, 0.2f).SetLink(_view.gameObject);
            if (isRight)
            {
                _judgeOptionsImage[index].color = _rightColor;
                Audio.Sound.Play("unittestingcommon.seg/audio/sound/sfxcgcs041.ogg");
                // On a right "differ" answer an extra voice plays first and the character audio
                // waits for its length; on a right "same" answer that wait is 0.
                var titleDelay = _readCharacter != _character? Audio.Voice.Play("unittestingcommon.seg/audio/voice/vfx08019.ogg").Length : 0;
                var delay = _audioClip != null ? _audioClip.length : 1f;

                // Both sequences are timed from the same moment: the character audio starts after
                // titleDelay, and the hide comes after titleDelay plus the clip length, or plus 1
                // second when there is no clip.
                DOTween.Sequence().AppendInterval(titleDelay).AppendCallback(() =>
                {
                    if (_audioClip != null)
                    {
                        Audio.CharacterVoice.Play(_audioClip.name, _audioClip);
                    }
                }).SetLink(_view.gameObject);
                _proxy.AddAnswerData(AnswerResultType.答对);
                DOTween.Sequence().AppendInterval(titleDelay + delay).AppendCallback(() =>
                {
                    HideUnitTest();
                    _finishCallBack?.Invoke(true);
                }).SetLink(_view.gameObject);
            }
            else
            {
                Audio.Sound.Play("unittestingcommon.seg/audio/sound/sfxcgcs042.ogg");
                _judgeOptionsImage[index].color = _errorColor;
                // Only the pressed button shrinks away over 0.5 seconds; the other stays to be
                // shown as right.
                for (int i = 0; i < _judgeOptionsImage.Length; i++)
                {
                    if (i == index)
                    {
                        _judgeOptionsImage[i].transform.DOScale(0, 0.5f).SetLink(_judgeOptionsImage[i].gameObject);
                    }
                }
                _proxy.AddAnswerData(AnswerResultType.答错);
                var delay = 1f;
                if (_audioClip != null)
                {
                    delay = _audioClip.length;
                }
                // The error voice's length sets when the other button turns right and the answer
                // audio plays; the hide follows after the clip length, or 1 second.
                var errorDelay = Audio.Voice.Play("unittestingcommon.seg/audio/voice/vcs05007.ogg").Length;
                DOTween.Sequence().AppendInterval(errorDelay).AppendCallback(() =>
                {
                    for (int i = 0; i < _judgeOptionsImage.Length; i++)
                    {
                        if (i != index)
                        {
                            _judgeOptionsImage[i].color = _rightColor;
                        }
                    }

                    if (_audioClip != null)
                    {
                        Audio.CharacterVoice.Play(_audioClip.name, _audioClip);
                    }
                }).AppendInterval(delay).AppendCallback(() =>
                {
                    HideUnitTest();
                    _finishCallBack?.Invoke(false);
                }).SetLink(_view.gameObject);
            }
        }

        /// <summary>
        /// Idle prompt loop: waits 5 seconds plus delay, replays the prompt for the current type,
        /// then restarts itself with no extra delay. It ends when StopIdleGuide disposes the ring
        /// whose token it awaits with.
        /// </summary>
        private async UniTaskVoid StartIdleGuide(float delay = 0)
        {
            // Disposing any running loop first keeps only one loop alive; each call then makes its
            // own ring.
            StopIdleGuide();
            _idleGuideTokenRing = TokenRing.Create();
            var token = _idleGuideTokenRing.Token;
            // Example: a 1.2-second prompt clip passed as delay gives the first replay 6.2 seconds
            // after the prompt started.
            await UniTask.DelaySeconds(5f + delay, cancellationToken:token);
            if (_currentQuest == AnswerQuestionType.听音辫字判断)
            {
                await PlayJudgeQutionVoiceTask(token);
            }
            else
            {
                await PlayIdleVoiceTask(token);
            }

            StartIdleGuide().Forget();
        }

        private void StopIdleGuide()
        {
            _idleGuideTokenRing?.Dispose();
        }

        /// <summary>
        /// Judge prompt started from the question or a title press: an opening voice, the read
        /// character's audio, then a closing voice. Each wait uses _titleVoiceTokenSource, so an
        /// answer or a new prompt cuts it short.
        /// </summary>
        private async void PlayJudgeQutionVoice()
        {
            _audioIcon?.Stop();
            _audioIcon?.Play(2.5f);
            _titleVoiceTokenSource?.Terminate();
            _titleVoiceTokenSource = null;
            _titleVoiceTokenSource = AppCore.CreateTokenSource();
            _isPlayQution = true;
            // Each wait lasts as long as the play call reports for the clip it just started, so
            // the three parts play back to back.
            await UniTask.DelaySeconds(Audio.Voice.Play("unittestingcommon.seg/audio/voice/vboss01028.ogg").Length,
                cancellationToken: _titleVoiceTokenSource.Token);
            var delay = 0f;
            if (_clickAudioClip != null)
            {
                delay = Audio.CharacterVoice.Play(_clickAudioClip.name, _clickAudioClip).Length;
                TryPlaySentenceStarJump();
            }
            
            await UniTask.DelaySeconds(delay, cancellationToken: _titleVoiceTokenSource.Token);

            await UniTask.DelaySeconds(Audio.Voice.Play("unittestingcommon.seg/audio/voice/vboss01029.ogg").Length,
                cancellationToken: _titleVoiceTokenSource.Token);
            _isPlayQution = false;
            // Only the first full prompt opens input and reveals the judge buttons; later replays
            // find _isCanClick already true.
            if (!_isCanClick)
            {
                _isCanClick = true;
                ShowJudgeOptions();
            }

            // The idle loop starts only after the prompt ends, so its 5 seconds count from the
            // closing voice.
            StartIdleGuide().Forget();
        }
        
        /// <summary>
        /// Same three-part prompt for the idle loop, but its waits use the idle token, so
        /// StopIdleGuide cuts it short.
        /// </summary>
        private async UniTask PlayJudgeQutionVoiceTask(CancellationToken token)
        {
            _audioIcon?.Stop();
            _audioIcon?.Play(2.5f);
            _titleVoiceTokenSource?.Terminate();
            _titleVoiceTokenSource = null;
            _titleVoiceTokenSource = AppCore.CreateTokenSource();
            _isPlayQution = true;
            await UniTask.DelaySeconds(Audio.Voice.Play("unittestingcommon.seg/audio/voice/vboss01028.ogg").Length,
                cancellationToken: token);
            var delay = 0f;
            if (_clickAudioClip != null)
            {
                delay = Audio.CharacterVoice.Play(_clickAudioClip.name, _clickAudioClip).Length;
                TryPlaySentenceStarJump();
            }
            
            await UniTask.DelaySeconds(delay, cancellationToken: token);

            await UniTask.DelaySeconds(Audio.Voice.Play("unittestingcommon.seg/audio/voice/vboss01029.ogg").Length,
                cancellationToken: token);
            _isPlayQution = false;
            if (!_isCanClick)
            {
                _isCanClick = true;
                ShowJudgeOptions();
            }
        }

        /// <summary>
        /// Idle replay for the other types: plays the click clip, pulses the audio icon for the
        /// clip's length and waits that long before the loop continues. With no click clip it
        /// returns at once.
        /// </summary>
        private async UniTask PlayIdleVoiceTask(CancellationToken token)
        {
            if (_clickAudioClip != null)
            {
                var delay = Audio.CharacterVoice.Play(_clickAudioClip.name, _clickAudioClip).Length;
                TryPlaySentenceStarJump();
                _audioIcon?.Play(delay);
                await UniTask.DelaySeconds(delay, cancellationToken: token);
            }
        }

        /// <summary>
        /// Picture-to-term question: picks a term, shows its picture, loads term and combine audio,
        /// and builds the pinyin-gap title as in ShowCombineQuest.
        /// </summary>
        private async void ShowPictureQuest()
        {
            _view.gameObject.SetActive(true);
            var terms = _proxy.GetCurrentWordData(_character).Terms;
            // Random.Range with int bounds excludes the max, so this picks the first or second
            // term; a one-term list always gets index 0.
            _currentTerm = terms[terms.Length >= 2 ? Random.Range(0, 2) : 0];
            _term = _currentTerm;
            var title = _view.Kan_tu_tian_ci_ti_mu.transform.Find("题目");
            BoradSetWithTermLength(title.GetComponent<RectTransform>(), title.Find("TitleTmp").GetComponent<RectTransform>(),  _term.Length.ToString());
            var hasSprite = false;
            var spr = (await _proxy.GetTermSprite(_character, _currentTerm).SuppressCancellationThrow());
            hasSprite = spr.Item1;
            var sprite = spr.Item2;
            // Item1 from SuppressCancellationThrow is the cancellation flag, so the method stops
            // when the load was cancelled or the mediator was destroyed.
            if (hasSprite || Destroyed) return;
            title.Find("图").GetComponent<Image>().sprite = sprite;
            var audioInfo = await _resourceUtilityProxy.LoadWordTermAudio(_character, _currentTerm).SuppressCancellationThrow();
            hasSprite = audioInfo.Item1;
            _audioClip = audioInfo.Item2;
            if (hasSprite || Destroyed) return;
            var termAudio =
                await _resourceUtilityProxy.LoadWordCombineTermAudio(_character, _currentTerm)
                    .SuppressCancellationThrow();
            hasSprite = termAudio.Item1;
            _clickAudioClip = termAudio.Item2;
            if (hasSprite || Destroyed) return;
            var termPinyins = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy")
                .GetTermPinyins(_character, _currentTerm);
            var index = _currentTerm.IndexOf(_character);
            var textPinyin = $"( <color=#FB9532><font=0>{termPinyins[index]}</font></color> )";
            var termText = _currentTerm;
            termText = termText.Remove(index, 1);
            termText = termText.Insert(index, textPinyin);
            var combineTitleTmp = title.Find("TitleTmp").GetComponent<TextMeshProUGUI>();
            combineTitleTmp.text = termText;
            _combineTitleTmp = combineTitleTmp;
            if (_currentTerm.Length > 2)
            {
                if (termPinyins[index].Length > 4)
                {
                    _combineTitleTmp.fontSize = 50f;
                }
                else
                {
                    _combineTitleTmp.fontSize = 60f;
                }
            }
            else
            {
                _combineTitleTmp.fontSize = 60f;
            }

           
            _currentTitleObj = _view.Kan_tu_tian_ci_ti_mu;
            var pictureTitle = title;
            pictureTitle.OnDown(() => OnDownQuestTitle(pictureTitle));
            pictureTitle.OnUp(() => OnUpQuestTitle(pictureTitle));
            _currentTitleObj.SetActive(true);
            _view.gameObject.SetActive(true);
            WaitPlayTitleVoice();
        }

        /// <summary>
        /// Listen-to-term question: same term pick and pinyin-gap title as the picture question,
        /// with an audio icon in place of the picture.
        /// </summary>
        private async void ShowListenerCombineQuest()
        {
            var terms = _proxy.GetCurrentWordData(_character).Terms;
            _currentTerm = terms[terms.Length >= 2 ? Random.Range(0, 2) : 0];
            _term = _currentTerm;
            var title = _view.Ting_yin_tian_ci_ti_mu.transform.Find("题目");
            var titleTmpRect = title.GetComponent<RectTransform>();
            var titleRect = title.Find("TitleTmp").GetComponent<RectTransform>();
            BoradSetWithTermLength(titleTmpRect, titleRect ,  _term.Length.ToString());

            var termPinyins = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy")
                .GetTermPinyins(_character, _currentTerm);
            var index = _currentTerm.IndexOf(_character);
            var audioIcon = title.Find("喇叭");
            _audioIcon = this.AddWidget<PlayAudioIconWidget>(audioIcon);
            _audioIcon.SetSoundWaves(audioIcon.Find("喇叭 (2)").gameObject, audioIcon.Find("喇叭 (3)").gameObject);
            var hasClip = false;
            var clip =
                await _resourceUtilityProxy.LoadWordTermAudio(_character, _currentTerm).SuppressCancellationThrow();
            hasClip = clip.Item1; 
            _audioClip = clip.Item2;
            // Item1 is the cancellation flag from SuppressCancellationThrow; a cancelled load or a
            // destroyed mediator ends setup before the title is filled.
            if (hasClip || Destroyed) return;
            var combineClip =
                await _resourceUtilityProxy.LoadWordCombineTermAudio(_character, _currentTerm)
                    .SuppressCancellationThrow();
            hasClip = combineClip.Item1;
            _clickAudioClip = combineClip.Item2;
            if (hasClip || Destroyed) return;
            var textPinyin = $"( <color=#FB9532><font=0>{termPinyins[index]}</font></color> )";
            var termText = _currentTerm;
            termText = termText.Remove(index, 1);
            termText = termText.Insert(index, textPinyin);
            var combineTitleTmp = title.Find("TitleTmp").GetComponent<TextMeshProUGUI>();
            combineTitleTmp.text = termText;
            _combineTitleTmp = combineTitleTmp;
            if (_currentTerm.Length > 2)
            {
                if (termPinyins[index].Length > 4)
                {
                    _combineTitleTmp.fontSize = 50f;
                }
                else
                {
                    _combineTitleTmp.fontSize = 60f;
                }
            }
            else
            {
                _combineTitleTmp.fontSize = 60f;
            }

            _currentTitleObj = _view.Ting_yin_tian_ci_ti_mu;
            var pictureTitle = _currentTitleObj.transform.Find("题目");
            pictureTitle.OnDown(() => OnDownQuestTitle(pictureTitle));
            pictureTitle.OnUp(() => OnUpQuestTitle(pictureTitle));
            _currentTitleObj.SetActive(true);
            _view.gameObject.SetActive(true);
            WaitPlayTitleVoice();
        }

        /// <summary>
        /// Sentence question: the title text, sentence and clip come from the handler of the load
        /// notice through _loadSentenceVoiceInfoArgs rather than from the proxy.
        /// </summary>
        private async UniTaskVoid ShowSentenceQuest()
        {
            var tokenRing = _tokenRing.Token;
            var tf = _view.Xuan_zi_tian_ju_ti_mu.transform.Find("题目");
            var titleTmp = tf.Find("TitleTmp").GetComponent<TextMeshProUGUI>();
            var audioIcon = tf.Find("喇叭");
            _audioIcon = this.AddWidget<PlayAudioIconWidget>(audioIcon);
            _audioIcon.SetSoundWaves(audioIcon.Find("喇叭 (2)").gameObject, audioIcon.Find("喇叭 (3)").gameObject);
            _loadSentenceVoiceInfoArgs = new LoadSentenceVoiceInfoArgs
            {
                token = tokenRing,
                tmp = titleTmp,
                pinYinTextLength = 40,
                charTextLength = 60,
                isUsePinYinColor = false
            };
            // The handler fills the res fields of the args and completes resTask; everything after
            // the await depends on them.
            AppCore.Facade.SendNotification("unittestingbasecmds_load_sentence_voice_info", _loadSentenceVoiceInfoArgs);
            await _loadSentenceVoiceInfoArgs.resTask;
            _combineTitleTmp = titleTmp;
            _originSentenceText = _combineTitleTmp.text;
            _term = _loadSentenceVoiceInfoArgs.resSentence;
            // Example: a first board width of 800 and an offset of 120 gives 920; a later sentence
            // with offset 40 gives 840, not 960.
            var tfRect = tf.GetComponent<RectTransform>();
            // The board is set to its original width plus the offset computed for the sentence length.
            _sentenceBoardWidth ??= tfRect.sizeDelta.x;
            tfRect.SetWidth(_sentenceBoardWidth.Value + _loadSentenceVoiceInfoArgs.resBgLengthOffset);
            _audioClip = _loadSentenceVoiceInfoArgs.resSentenceAudioClip;
            // One clip serves as both feedback and title replay for sentences.
            _clickAudioClip = _loadSentenceVoiceInfoArgs.resSentenceAudioClip;
            _currentTitleObj = _view.Xuan_zi_tian_ju_ti_mu;
            var pictureTitle = _currentTitleObj.transform.Find("题目");
            pictureTitle.OnDown(() => OnDownQuestTitle(pictureTitle));
            pictureTitle.OnUp(() => OnUpQuestTitle(pictureTitle));
            _currentTitleObj.SetActive(true);
            _view.gameObject.SetActive(true);
            WaitPlayTitleVoice();
        }

        /// <summary>
        /// Plays the star jump over the sentence whenever its audio plays; any other question type
        /// returns at once, and a jump already playing is not restarted.
        /// </summary>
        private void TryPlaySentenceStarJump()
        {
            if(_currentQuest != AnswerQuestionType.选字填句) return;
            if (_starAnimationWidget == null)
            {
                var titleTf = _view.Xuan_zi_tian_ju_ti_mu.transform.Find("题目");
                _starAnimationWidget = this.AddWidget<StarAnimationWidget>(titleTf.Find("跟读星星/跟读星星"));
            }
            if (_starAnimationWidget.IsPlayingStarJump)
            {
                return;
            }
            _starAnimationWidget.PlayJump(_originSentenceText, _loadSentenceVoiceInfoArgs).Forget();
        }
        /// <summary>
        /// Plays the click clip once, then opens the options after its length and starts the idle
        /// loop timed from the same length. With no clip both happen with a delay of 0.
        /// </summary>
        private void WaitPlayTitleVoice()
        {
            float delay = 0;
            if (_clickAudioClip != null)
            {
                delay = Audio.CharacterVoice.Play(_clickAudioClip.name, _clickAudioClip).Length;
                TryPlaySentenceStarJump();
                _audioIcon?.Play(delay);
            }

            StartIdleGuide(delay).Forget();
            DOTween.Sequence().AppendInterval(delay)
                .AppendCallback(ShowOptions).SetLink(_view.gameObject);
        }

        private void SetCallBack(Action<bool> finishCallBack)
        {
            _finishCallBack = finishCallBack;
        }

        /// <summary>
        /// Fills each option text from the proxy; the option-word array must have at least as many
        /// entries as there are option texts.
        /// </summary>
        private void SetOptionTmp()
        {
            _character = _proxy.GetCurrentWord();
            _optionCharacters = _proxy.GetCurrentOptionWords();
            for (int i = 0; i < _optionTmps.Length; i++)
            {
                _optionTmps[i].text = _optionCharacters[i];
            }
        }

        /// <summary>
        /// Ends a question: stops the idle loop, clears the proxy's in-panel flag, hides every
        /// title panel and the root, then resets buttons for the next question.
        /// </summary>
        private void HideUnitTest()
        {
            StopIdleGuide();
            _proxy.IsInAnswerPanel = false;
            _view.Ting_yin_bian_zi_ti_mu.SetActive(false);
            _view.Ting_yin_zu_ci_ti_mu.SetActive(false);
            _view.Xing_yi_pi_pei_ti_mu.SetActive(false);
            _view.Ting_yin_bian_zi_pan_duan_ti_mu.SetActive(false);
            _view.Kan_tu_tian_ci_ti_mu.SetActive(false);
            _view.Ting_yin_tian_ci_ti_mu.SetActive(false);
            _view.Xuan_zi_tian_ju_ti_mu.SetActive(false);
            _view.gameObject.SetActive(false);
            ReSet();
        }

        /// <summary>
        /// Puts the panel back in its starting state: title panels at full scale, option container
        /// active, judge buttons in the normal color, option sprites normal and options at scale
        /// zero.
        /// </summary>
        private void ReSet()
        {
            _view.Ting_yin_bian_zi_ti_mu.transform.localScale = Vector3.one;
            _view.Ting_yin_zu_ci_ti_mu.transform.localScale = Vector3.one;
            _view.Ting_yin_bian_zi_pan_duan_ti_mu.transform.localScale = Vector3.one;
            _view.Ting_yin_zu_ci_ti_mu.transform.localScale = Vector3.one;
            _view.Kan_tu_tian_ci_ti_mu.transform.localScale = Vector3.one;
            _view.Ting_yin_tian_ci_ti_mu.transform.localScale = Vector3.one;
            _view.Xuan_zi_tian_ju_ti_mu.transform.localScale = Vector3.one;

            // Each Show method adds a fresh audio icon widget, so the old one is removed here.
            if (_audioIcon != null)
            {
                _audioIcon.RemoveSelf();
                _audioIcon = null;
            }
            // ShowJudgeQuest turns this container off; it has to be active again for the next
            // non-judge question.
            if (!_view.Xuan_xiang.activeInHierarchy)
            {
                _view.Xuan_xiang.SetActive(true);
            }
            
            if (_judgeOptionsImage != null && _judgeOptionsImage.Length > 0)
            {
                for (int i = 0; i < _judgeOptionsImage.Length; i++)
                {
                    _judgeOptionsImage[i].color = _normalColor;
                }
            }

            for (int i = 0; i < _optionImages.Length; i++)
            {
                var item = _optionImages[i];
                item.sprite = _normalSprite;
                item.transform.localScale = Vector3.zero;
            }
        }

        /// <summary>
        /// Enlarges the title on press only when it has no audio icon, which in the shown code is
        /// the matching question, and stops the idle loop.
        /// </summary>
        private void OnDownQuestTitle(Transform tf)
        {
            if (!_isCanClick) return;
            if (_audioIcon==null)
            {
                tf.DOScale(Vector3.one * 1.02f, 0.2f).SetLink(_view.gameObject);
            }
            StopIdleGuide();
        }

        /// <summary>
        /// Restores the title's scale, replays the click clip with the icon pulse and restarts the
        /// idle loop so its 5 seconds count from the end of that clip.
        /// </summary>
        private void OnUpQuestTitle(Transform tf)
        {
            if (!_isCanClick) return;
            tf.DOKill();
            tf.localScale = Vector3.one;
            if (_clickAudioClip != null)
            {
                var delay = 0f;
                delay = Audio.CharacterVoice.Play(_clickAudioClip.name, _clickAudioClip).Length;
                TryPlaySentenceStarJump();
                _audioIcon?.Play(delay);
                StartIdleGuide(delay).Forget();
            }
        }

        /// <summary>
        /// Enlarges the pressed option to 1.15 and stops the idle loop; the answer is judged only
        /// on release.
        /// </summary>
        private void OnDownOption(int index)
        {
            if (!_isCanClick) return;
            var option = _optionImages[index].transform;
            option.DOKill();
            option.DOScale(Vector3.one * 1.15f, 0.2f).SetLink(_view.gameObject);
            StopIdleGuide();
        }

        /// <summary>
        /// Judges an option on release. Input closes first, so only the first release counts.
        /// </summary>
        private void OnUpOption(int index)
        {
            if (!_isCanClick) return;
            _isCanClick = false;
            UnbindTVButton();
            var option = _optionImages[index].transform;
            option.DOKill();
            option.DOScale(Vector3.one, 0.2f).SetLink(_view.gameObject);
            
            // Compared by text with the answer character, so the first option whose text matches
            // counts as right.
            if (_optionCharacters[index] == _character)
            {
                // _combineTitleTmp may still hold a title set by an earlier question; the answer
                // text is written to it either way.
                if (_combineTitleTmp != null)
                    _combineTitleTmp.text = _term;  
                _optionImages[index].sprite = _rightSprite;
                Audio.Sound.Play("unittestingcommon.seg/audio/sound/sfxcgcs041.ogg");
                var delay = 1f;
                if (_audioClip != null)
                {
                    // On a right answer the hide waits for the feedback clip's reported length, or
                    // 1 second without a clip.
                    delay = Audio.CharacterVoice.Play(_audioClip.name, _audioClip).Length;
                }
                _proxy.AddAnswerData(AnswerResultType.答对);
                DOTween.Sequence().AppendInterval(delay).AppendCallback(() =>
                {
                    HideUnitTest();
                    _finishCallBack?.Invoke(true);
                }).SetLink(_view.gameObject);
            }
            else
            {
                Audio.Sound.Play("unittestingcommon.seg/audio/sound/sfxcgcs042.ogg");
                if (_combineTitleTmp != null)
                    _combineTitleTmp.text = _term;
                _optionImages[index].sprite = _errortSprite;
                // Shrinks every option whose text is not the answer, the pressed wrong one
                // included, so only the right option stays.
                HideErrorOption();
                _proxy.AddAnswerData(AnswerResultType.答错);
                var delay = 1f;
                if (_audioClip != null)
                {
                    delay = _audioClip.length;
                }
                var errorDelay = Audio.Voice.Play("unittestingcommon.seg/audio/voice/vcs05007.ogg").Length;
                // After the error voice the right option gets the right sprite and the answer
                // audio plays; the hide and the false callback follow after the clip length, or 1
                // second.
                DOTween.Sequence().AppendInterval(errorDelay).AppendCallback(() =>
                {
                    for (int i = 0; i < _optionCharacters.Length; i++)
                    {
                        if (_optionCharacters[i] == _character)
                        {
                            _optionImages[i].sprite = _rightSprite;
                        }
                    }

                    if (_audioClip != null)
                    {
                        Audio.CharacterVoice.Play(_audioClip.name, _audioClip);
                    }
                }).AppendInterval(delay).AppendCallback(() =>
                {
                    HideUnitTest();
                    _finishCallBack?.Invoke(false);
                }).SetLink(_view.gameObject);
            }
        }

        private void HideErrorOption()
        {
            for (int i = 0; i < _optionImages.Length; i++)
            {
                if (_optionTmps[i].text != _character)
                {
                    _optionImages[i].transform.DOScale(0, 0.5f).SetLink(_optionImages[i].gameObject);
                }
            }
        }

        #region 按键绑定

        /// <summary>
        /// On TV only, adds one remote-control config entry per option button, each with the UI
        /// camera and a 20-unit downward screen offset, and registers the config under the default
        /// manifest.
        /// </summary>
        private void AddBindTVConfig(GameObject bindMainObj, GameObject[] buttonObjs, Camera camera)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                List<GameObject> buttons = new List<GameObject>();

                var config = bindMainObj.AddComponent<RemoteControlItemConfig>();

                for (int i = 0; i < buttonObjs.Length; ++i)
                {
                    var info = new RemoteControlItemConfigInfo();
                    buttons.Add(buttonObjs[i].gameObject);
                    info.item = buttons[i];
                    info.camera = camera;
                    info.screenOffset = new Vector2(0, -20);
                    config.configs.Add(info);
                }

                // Registered once at init; RemoveBindTVConfig removes it under the same manifest
                // name when the mediator is removed.
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", TVRemoteProxy.DefaultManifestName,
                    config);
            }
        }

        private void RemoveBindTVConfig()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config",
                    TVRemoteProxy.DefaultManifestName);
            }
        }

        /// <summary>
        /// Registers each option as a remote button when options open, with navigation in both
        /// directions, wrap-around and the first option as the default selection.
        /// </summary>
        private void BindTVButton()
        {
            // Returns early off TV, when the options are not built, or when the first option
            // reports a null game object.
            if (!ChineseCharacterUtility.IsTV() || _optionImages == null || _optionImages[0].gameObject == null)
                return;

            for (int i = 0; i < _optionImages.Length; i++)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName,
                    _optionImages[i].gameObject);
            }

            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", TVRemoteProxy.DefaultManifestName,
                0, RemoteControlNavigation.Mode.HorizontalAndVertical);
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_warp_around", TVRemoteProxy.DefaultManifestName,
                0, true);

            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName,
                _optionImages[0].gameObject);
        }

        /// <summary>
        /// Called when an answer is given and on removal. Unlike BindTVButton it does not check for
        /// TV before sending the remove notices.
        /// </summary>
        private void UnbindTVButton()
        {
            if (_optionImages == null || _optionImages[0].gameObject == null)
                return;

            for (int i = 0; i < _optionImages.Length; i++)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName,
                    _optionImages[i].gameObject);
            }

            // Hides the remote cursor once the buttons are gone.
            RemoteControlManager.IsShowCursor = false;
        }

        #endregion
        
        /// <summary>
        /// Applies the layout for a term length, passed as text, to both the board and its text
        /// rect. It does nothing when the board or the length is null.
        /// </summary>
        private void BoradSetWithTermLength(RectTransform bottomRect, RectTransform textRect, string term)
        {
            if(bottomRect == null || term == null) return;
            bottomRect.SetRectTransformInfo(term);
            textRect.SetRectTransformInfo(term);
        }
    }
}
