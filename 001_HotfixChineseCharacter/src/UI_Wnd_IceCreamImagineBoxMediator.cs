/*
 * Drives the question display of the ice-cream machine's imagine box in response to named notices.
 * HandleNotices reads the current question type from the UnitTestingProxy and routes each notice
 * to one of seven question widgets, each handling showing, hiding, voice playback and judge-state
 * updates. Each widget is created lazily the first time its type is shown, bound to a child
 * transform of the view found by name, and cached in a field for reuse. OnInitData must run first,
 * because every notice path uses _proxy. A separate path shows the finish effect, sized for narrow
 * or square screens.
 */
using System.Collections.Generic;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Hotfix.ChineseCharacter.Table;
using Hotfix.ChineseCharacter.UnitTesting;
using Hotfix.ChineseCharacter.UnitTesting.Args;
using App.Main;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_IceCreamImagineBoxMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_IceCreamImagineBoxMediator";
        
        /// <summary>
        /// Null if the constructor was given a component that is not this view type; every widget
        /// lookup and the finish effect then fail when they use it.
        /// </summary>
        private readonly UI_Wnd_IceCreamImagineBoxView _view;
        
        private WordGroupButton _wordgroup;
        private LookButton _lookButton;
        private ListenButton _listenButton;
        private InkEraseWidget _eraseCtrl;
        private UnitTestingProxy _proxy;
        private ITimeHandler _iTimeHandler;
        private ListenAndFillButton _listenAndFillButton;
        private ListenAndJudgeButton _listenAndJudgeButton;
        private LookAndFillButton _lookAndFillButton;
        private SentenceVoiceButton _sentenceVoiceButton;
        /// <summary>
        /// Question type captured by ShowQuestion; HideQuestion and the voice notices re-read the
        /// proxy instead of using this value.
        /// </summary>
        private AnswerQuestionType _currentQuestion;

        public UI_Wnd_IceCreamImagineBoxMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The 'as' cast yields null rather than throwing when viewComponent is the wrong type.
            _view = viewComponent as UI_Wnd_IceCreamImagineBoxView;
        }

        /// <summary>
        /// Notice names this mediator subscribes to; HandleNotices matches on the same strings, so
        /// a name added there must also be added here to be delivered.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> arrList = new List<string>();
            arrList.Add("unittestingicecreammechinecmds_show_ice_cream_mechine_imagine_box");
            arrList.Add("unittestingicecreammechinecmds_hide_ice_cream_mechine_imagine_box");
            arrList.Add("unittestingicecreammechinecmds_play_character_voice");
            arrList.Add("unittestingicecreammechinecmds_play_pharse_voice");
            arrList.Add("unittestingicecreammechinecmds_set_question_answer_state");
            arrList.Add("unittestingicecreammechinecmds_set_answer_right_or_error");
            arrList.Add("unittestingicecreammechinecmds_show_settle_effect");
            return arrList;
        }

        /// <summary>
        /// The notice name picks the action; args holds a bool for the show and right-or-error
        /// notices and a PlayCharacterVoiceArgs for the character-voice notice.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "unittestingicecreammechinecmds_show_ice_cream_mechine_imagine_box":
                    // args[0] decides whether the character voice plays once the widget finishes
                    // showing.
                    ShowQuestion((bool)args[0]);
                    break;
                case "unittestingicecreammechinecmds_hide_ice_cream_mechine_imagine_box":
                    HideQuestion();
                    break;
                case "unittestingicecreammechinecmds_play_character_voice":
                    ((PlayCharacterVoiceArgs)args[0]).resAudioLength = PlayCharacterVoice(_proxy.GetCurrentQuestionTypes());
                    break;
                case "unittestingicecreammechinecmds_play_pharse_voice":
                    // Replays the phrase voice for five of the seven types; for 听音辨字 and 看图识字 this
                    // notice does nothing.
                    if (_proxy.GetCurrentQuestionTypes() == AnswerQuestionType.听音填词)
                    {
                        _listenAndFillButton?.ReplaceVoice();
                    }else if (_proxy.GetCurrentQuestionTypes() == AnswerQuestionType.看图填词)
                    {
                        _lookAndFillButton?.ReplaceVoice();
                    }            
                    else if (_proxy.GetCurrentQuestionTypes() == AnswerQuestionType.听音组词)
                    {
                        _wordgroup?.ReplaceVoice();
                    }
                    else if (_proxy.GetCurrentQuestionTypes() == AnswerQuestionType.听音辫字判断)
                    {
                        _listenAndJudgeButton?.ReplaceVoice();
                    }             
                    else if(_proxy.GetCurrentQuestionTypes() == AnswerQuestionType.选字填句)
                    {
                        _sentenceVoiceButton?.ReplaceVoice();
                    }
                    break;
                case "unittestingicecreammechinecmds_play_pharse_voice_only":
                    // Same routing as the phrase-voice case but calls ReplaceVoiceOnly, and only
                    // for the two fill-in types.
                    if (_proxy.GetCurrentQuestionTypes() == AnswerQuestionType.听音填词)
                    {
                        _listenAndFillButton?.ReplaceVoiceOnly();
                    }else if (_proxy.GetCurrentQuestionTypes() == AnswerQuestionType.看图填词)
                    {
                        _lookAndFillButton?.ReplaceVoiceOnly();
                    }  
                    break;
                case "unittestingicecreammechinecmds_set_question_answer_state":
                    // Answer-state and right-or-error updates apply only to the judge question
                    // type; for any other current type they are ignored.
                    if (_proxy.GetCurrentQuestionTypes() == AnswerQuestionType.听音辫字判断)
                    {
                        _listenAndJudgeButton?.SetAnswerState();
                    }
                    break;
                case "unittestingicecreammechinecmds_set_answer_right_or_error":
                    if (_proxy.GetCurrentQuestionTypes() == AnswerQuestionType.听音辫字判断)
                    {
                        _listenAndJudgeButton?.SetAnswerRight((bool)args[0]);
                    }
                    break;
                case "unittestingicecreammechinecmds_show_settle_effect":
                    ShowFinishEffect();
                    break;
            }
        }

        /// <summary>
        /// Resolves the proxy that the notice handlers and show methods depend on, then registers
        /// the question-info loading block.
        /// </summary>
        public override void OnInitData()
        {
            _proxy = Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy");
            RegisterBlock<LoadQuestionInfoBlock>();
        }
        
        public override void OnInitWidget()
        {
        }
        
        /// <summary>
        /// Reads the current type once, records it, passes it to the proxy's review-entry and
        /// set-quest calls, then shows the matching widget; an unlisted type does nothing beyond
        /// the proxy calls.
        /// </summary>
        private void ShowQuestion(bool isPlayVoice)
        {
            _currentQuestion = _proxy.GetCurrentQuestionTypes();
            _proxy.UnitTestMainReviewEnter(_currentQuestion);
            _proxy.SetCurrentQuest(_currentQuestion);
            switch (_currentQuestion)
            {
                case AnswerQuestionType.听音辨字:
                    ShowListenButton(isPlayVoice);
                    break;
                case AnswerQuestionType.看图识字:
                    ShowLookButton(isPlayVoice);
                    break;
                case AnswerQuestionType.听音组词:
                    ShowWordgroup(isPlayVoice);
                    break;
                case AnswerQuestionType.听音填词:
                    ShowListenAndFillButton(isPlayVoice);
                    break;
                case AnswerQuestionType.听音辫字判断:
                    ShowListenAndJudgeButton(isPlayVoice);
                    break;
                case AnswerQuestionType.看图填词:
                    ShowLookAndFillButton(isPlayVoice);
                    break;
                case AnswerQuestionType.选字填句:
                    ShowSentenceVoiceButton(isPlayVoice);
                    break;
            }
        }
        /// <summary>
        /// Hides the widget for the type the proxy reports now, not the one recorded at show time,
        /// so the proxy's type must still match the shown question when this runs.
        /// </summary>
        private void HideQuestion()
        {
            switch (_proxy.GetCurrentQuestionTypes()) 
            {
                case AnswerQuestionType.听音辨字:
                    _listenButton?.HideListenButton();
                    break;
                case AnswerQuestionType.看图识字:
                    _lookButton?.HideLookButton();
                    break;
                case AnswerQuestionType.听音组词:
                    _wordgroup?.HideWordGroupButton();
                    break;
                case AnswerQuestionType.听音填词:
                    _listenAndFillButton?.HideListenAndFillButton();
                    break;
                case AnswerQuestionType.听音辫字判断:
                    _listenAndJudgeButton?.HideListenAndJudgeButton();
                    break;
                case AnswerQuestionType.看图填词:
                    _lookAndFillButton?.HideLookAndFillButton();
                    break;
                case AnswerQuestionType.选字填句:
                    _sentenceVoiceButton?.HideButton();
                    break;
            }
        }
        
        /// <summary>
        /// Every Show* method follows the same pattern: create and Init the widget on first use
        /// with the AR-entry flag, then show it with the current word and a callback that plays the
        /// voice only when isPlayVoice is true.
        /// </summary>
        private void ShowWordgroup(bool isPlayVoice)
        {
            if (_wordgroup == null)
            {
                // Find looks for a direct child of the view with this name; a missing child gives
                // AddWidget a null transform.
                _wordgroup = AddWidget<WordGroupButton>(_view.transform.Find("听音组词"));
                _wordgroup.Init(_proxy.CheckIsAREnter());
            }
            var word = _proxy.GetCurrentWord();
            // The word's data supplies the candidate terms; GetTerm picks one of them to display
            // with the character.
            var data =  _proxy.GetCurrentWordData(word);
            _wordgroup.ShowWordGroupButton(word,GetTerm(data.Terms),() =>
            {
                if (isPlayVoice)
                    PlayCharacterVoice(AnswerQuestionType.听音组词);
            });
        }
        
        private void ShowLookButton(bool isPlayVoice)
        {
            if (_lookButton == null)
            {
                _lookButton = AddWidget<LookButton>(_view.transform.Find("看图识字"));
                _lookButton.Init(_proxy.CheckIsAREnter());
            }
            var word = _proxy.GetCurrentWord();
            _lookButton.ShowLookButton(word,()=>
            {
                if (isPlayVoice)
                    PlayCharacterVoice(AnswerQuestionType.看图识字);
            });
        }
        
        private void ShowListenAndFillButton(bool isPlayVoice)
        {
            if (_listenAndFillButton == null)
            {
                _listenAndFillButton = AddWidget<ListenAndFillButton>(_view.transform.Find("听音填词"));
                _listenAndFillButton.Init(_proxy.CheckIsAREnter());
            }
            var word = _proxy.GetCurrentWord();
            _listenAndFillButton.ShowListenAndFillButton(word,()=>
            {
                if (isPlayVoice)
                    PlayCharacterVoice(AnswerQuestionType.听音填词);
            });
        }
        private void ShowListenAndJudgeButton(bool isPlayVoice)
        {
            if (_listenAndJudgeButton == null)
            {
                _listenAndJudgeButton = AddWidget<ListenAndJudgeButton>(_view.transform.Find("听音辨字判断"));
                _listenAndJudgeButton.Init(_proxy.CheckIsAREnter());
            }
            var word = _proxy.GetCurrentWord();
            // Asks for the judge panel to be shown before the judge widget itself is shown.
            SendNotification("unittestingicecreammechinecmds_show_judge_panel");
            _listenAndJudgeButton.ShowListenAndJudgeButton(word,()=>
            {
                if (isPlayVoice)
                    PlayCharacterVoice(AnswerQuestionType.听音辫字判断);
            });
        }

        private void ShowLookAndFillButton(bool isPlayVoice)
        {
            if (_lookAndFillButton == null)
            {
                _lookAndFillButton = AddWidget<LookAndFillButton>(_view.transform.Find("看图填词"));
                _lookAndFillButton.Init(_proxy.CheckIsAREnter());
            }
            var word = _proxy.GetCurrentWord();
            _lookAndFillButton.ShowLookAndFillButton(word,()=>
            {
                if (isPlayVoice)
                    PlayCharacterVoice(AnswerQuestionType.看图填词);
            });
        }

        private void ShowSentenceVoiceButton(bool isPlayVoice)
        {
            if (_sentenceVoiceButton == null)
            {
                _sentenceVoiceButton = AddWidget<SentenceVoiceButton>(_view.transform.Find("选字填句"));
                _sentenceVoiceButton.Init(_proxy.CheckIsAREnter());
            }
            // No word is passed for this type; ShowButton returns a UniTask that Forget starts
            // without awaiting, so this method returns before the button finishes showing.
            _sentenceVoiceButton.ShowButton(()=>
            {
                if (isPlayVoice)
                    PlayCharacterVoice(AnswerQuestionType.选字填句);
            }).Forget();
        }
        
        private void ShowListenButton(bool isPlayVoice)
        {
            if (_listenButton == null)
            {
                _listenButton = AddWidget<ListenButton>(_view.transform.Find("听音辨字"));
                _listenButton.Init(_proxy.CheckIsAREnter());
            }
            var word = _proxy.GetCurrentWord();
            _listenButton.ShowListenButton(word,()=>
            {
                if (isPlayVoice)
                    PlayCharacterVoice(AnswerQuestionType.听音辨字);
            });
        }
        /// <summary>
        /// Returns the clip length reported by the widget's PlayWord, or 0 when that widget does
        /// not exist yet or the type is unlisted, so callers can treat 0 as nothing played.
        /// </summary>
        private float PlayCharacterVoice(AnswerQuestionType answerQuestionType)
        {
            var time=0f;
            switch (answerQuestionType)
            {
                case AnswerQuestionType.听音辨字:
                    time=_listenButton == null ? 0f : _listenButton.PlayWord();
                    break;
                case AnswerQuestionType.看图识字:
                    time=_lookButton == null ? 0f : _lookButton.PlayWord();
                    break;
                case AnswerQuestionType.听音组词:
                    time=_wordgroup == null ? 0f : _wordgroup.PlayWord();
                    break;
                case AnswerQuestionType.听音填词:
                    time=_listenAndFillButton == null ? 0f : _listenAndFillButton.PlayWord();
                    break;
                case AnswerQuestionType.听音辫字判断:
                    time=_listenAndJudgeButton == null ? 0f : _listenAndJudgeButton.PlayWord();
                    break;
                case AnswerQuestionType.看图填词:
                    time=_lookAndFillButton == null ? 0f : _lookAndFillButton.PlayWord();
                    break;
                case AnswerQuestionType.选字填句:
                    time=_sentenceVoiceButton == null ? 0f : _sentenceVoiceButton.PlayWord();
                    break;
            }

            return time;
        }

        private void ShowFinishEffect()
        {
            
            // The effect's rect is moved and scaled only for narrow or square screens; on wider
            // screens it keeps whatever offset and scale it already has.
            var EndEffectRT = _view.EndEffect.GetComponent<RectTransform>();
            // Example: 1024x768 gives 1.333; minus the 0.05 margin is 1.283, within 4:3, but above
            // 1.0, so the bottom offset becomes 200. A 1000x1000 screen gives 0.95, so 400.
            // 1920x1080 gives 1.728, so neither branch runs.
            float kScreenAspect = (float)Screen.width / (float)Screen.height;
            // The 0.05 subtraction widens the narrow range to aspects up to about 1.383.
            if (kScreenAspect - 0.05f <= 32.0f / 24.0f) //4:3偏窄的屏幕和平板
            {
                if (kScreenAspect - 0.05f <= 16.0f / 16.0f) // 正方形
                {

                    // Raising offsetMin.y lifts the rect's bottom edge, keeping the existing
                    // horizontal offset.
                    EndEffectRT.offsetMin = new Vector2(EndEffectRT.offsetMin.x, 400f);
                    EndEffectRT.localScale = Vector3.one * 1.3f;
                }
                else
                {

                    EndEffectRT.offsetMin = new Vector2(EndEffectRT.offsetMin.x, 200f);
                    EndEffectRT.localScale = Vector3.one * 1.3f;
                }
            }
            // The sound starts before the effect object is activated.
            Sound.Play("unittestingcommon.seg/audio/sound/sfxcgxzty020.ogg");
            _view.EndEffect.SetActive(true);
        }
        
        /// <summary>
        /// Prefers a term of at most two characters. Example: for {"abc","de"}, if "abc" is drawn
        /// at random, the copy is reordered and scanned, returning "de"; if no term is short
        /// enough, the last element scanned is returned.
        /// </summary>
        private string GetTerm(string[] terms)
        {
            // Works on a copy so reordering leaves the caller's array untouched.
            var list = new List<string>(terms);
            // For an empty array Random.Range(0, 0) returns 0, and indexing the empty list throws.
            var v = list[Random.Range(0, list.Count)];
            if (v.Length <= 2) 
                return v;
            // Reorders the copy with OutOfOrder so that, when the first draw is too long, the scan
            // below reaches the candidates in that new order rather than the original one.
            list.OutOfOrder();
            for (var i = 0; i < list.Count; i++)
            {
                v = list[i];
                if (v.Length <= 2)
                    return v;
            }

            return v;
        }
        
        protected override void OnRegistered()
        {

        }

        protected override  void OnRemoved()
        {

        }
        
    }
}
