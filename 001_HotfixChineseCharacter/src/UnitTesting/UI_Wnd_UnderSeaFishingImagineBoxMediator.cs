/*
 * Drives the question panel of the undersea fishing unit test. Notices arrive through
 * HandleNotices and are routed, by the proxy's current question type, to one of seven question
 * widgets. Each widget is created the first time its type is shown, initialised with the proxy's
 * AR flag, and then shown with a callback that may play the character voice. Playing a voice
 * schedules a timeout, delayed by the length PlayWord returns, that sends a voice-end notice; the
 * last timeout handle is kept so OnRemoved can cancel it. The proxy must be fetched in OnInitData
 * and the erase widget created in OnInitWidget before notices are handled, since the handlers use
 * both without null checks.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using XPI;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UI_Wnd_UnderSeaFishingImagineBoxMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_UnderSeaFishingImagineBoxMediator";

        private readonly UI_Wnd_UnderSeaFishingImagineBoxView _view;

        /// <summary>
        /// Created in OnInitWidget on the view's Erase object; the squid-escape notice starts its
        /// drawing.
        /// </summary>
        private UnderSeaInkEraseWidget _eraseCtrl;

        /// <summary>
        /// This and the other question widget fields stay null until their question type is first
        /// shown, which is why calls on them outside the Show methods use null-conditional access
        /// or a null check.
        /// </summary>
        private UtUfWordGroupButton _wordgroup;

        private UtUfLookButton _lookButton;

        private UtUfListenButton _listenButton;

        private UnitTestingProxy _proxy;
        
        /// <summary>
        /// Holds only the most recent timeout from PlayCharacterVoice; each new voice overwrites
        /// it, and OnRemoved cancels whichever one it holds last.
        /// </summary>
        private ITimeHandler _iTimeHandler;

        private UtUfListenAndFillButton _listenAndFillButton;
        private UtUfListenAndJudgeButton _listenAndJudgeButton;
        private UtUfLookAndFillButton _lookAndFillButton;

        private UnderSeaSentenceVoiceButton _sentenceVoiceButton;

        /// <summary>
        /// Captured by ShowQuestion; every other handler re-reads the type from the proxy instead
        /// of using this value.
        /// </summary>
        private AnswerQuestionType _currentQuestion;
        public UI_Wnd_UnderSeaFishingImagineBoxMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // Cast with as, so a view component of another type leaves this null and every later
            // view access throws.
            _view = viewComponent as UI_Wnd_UnderSeaFishingImagineBoxView;
        }

        /// <summary>
        /// Only notices named here reach HandleNotices, and a name there without a matching switch
        /// case does nothing.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var result = new List<string>();
            result.Add("segmentunittestingcmds_show_finish_effect");
            result.Add("unittestingunderseafishingcmds_show_question");
            result.Add("unittestingunderseafishingcmds_play_character_voice");
            result.Add("unittestingunderseafishingcmds_hide_question");
            result.Add("unittestingunderseafishingcmds_squid_escape");
            result.Add("unittestingunderseafishingcmds_play_pharse_voice");
            result.Add("unittestingunderseafishingcmds_set_question_answer_state");
            result.Add("unittestingunderseafishingcmds_set_answer_right_or_error");
            result.Add("unittestingunderseafishingcmds_set_settle_effect");
            return result;
        }

        /// <summary>
        /// show_question and set_answer_right_or_error expect a bool in args[0]; a missing or
        /// non-bool argument makes the cast throw.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "unittestingunderseafishingcmds_show_question":
                    ShowQuestion((bool)args[0]);
                    break;
                case "unittestingunderseafishingcmds_play_character_voice":
                    // Replays the voice for the type the proxy reports now; if that type's widget
                    // was never created, the delay is 0 and the voice-end notice follows with no
                    // audio.
                    PlayCharacterVoice(_proxy.GetCurrentQuestionTypes());
                    break;
                case "unittestingunderseafishingcmds_hide_question":
                    HideQuestion();
                    break;
                case "unittestingunderseafishingcmds_squid_escape":
                    // Erasing starts before the jet effect plays; both depend on OnInitWidget and
                    // the view having run and loaded.
                    _eraseCtrl.StartDraw();
                    App.Main.EffectManager.PlayHolders(_view.InkfishJetEffect.name, _view.InkfishJetEffect);
                    break;
                case "unittestingunderseafishingcmds_play_pharse_voice":
                    // Only five types have a widget with ReplaceVoice; for 听音辨字 and 看图识字 this
                    // notice has no effect.
                    if (_proxy.GetCurrentQuestionTypes() == AnswerQuestionType.听音填词)
                    {
                        _listenAndFillButton?.ReplaceVoice();
                    }
                    else if (_proxy.GetCurrentQuestionTypes() == AnswerQuestionType.看图填词)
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
                    else if (_proxy.GetCurrentQuestionTypes() == AnswerQuestionType.选字填句)
                    {
                        _sentenceVoiceButton?.ReplaceVoice();
                    }
                    break;
                case "unittestingunderseafishingcmds_set_question_answer_state":    
                    // The answer-state and right-or-error notices apply only to the 听音辫字判断 widget
                    // and are dropped for every other type.
                    if (_proxy.GetCurrentQuestionTypes() == AnswerQuestionType.听音辫字判断)
                    {
                        _listenAndJudgeButton?.SetAnswerState();
                    }
                    break;
                case "unittestingunderseafishingcmds_set_answer_right_or_error":   
                    if (_proxy.GetCurrentQuestionTypes() == AnswerQuestionType.听音辫字判断)
                    {
                        _listenAndJudgeButton?.SetAnswerRight((bool)args[0]);
                    }
                    break;
                case "unittestingunderseafishingcmds_set_settle_effect":
                    ShowFinishEffect();
                    break;
            }
        }

        public override void OnInitData()
        {
            // Fetched once here; every handler and Show method reads the proxy through this field.
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy");
            RegisterBlock<LoadQuestionInfoBlock>();
        }

        public override void OnInitWidget()
        {
            base.OnInitWidget();
            // base.OnInitWidget runs first, then the erase widget is attached to the view's Erase
            // transform.
            _eraseCtrl = AddWidget<UnderSeaInkEraseWidget>(_view.Erase.transform);
        }

        protected override void OnRegistered()
        {

        }

        protected override void OnRemoved()
        {
            // Removes the last scheduled voice timeout so its voice-end notice cannot be sent
            // after this mediator is removed; the null-conditionals skip removal when there is no
            // current scene or timer.
            if (_iTimeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_iTimeHandler);
            }
        }

        /// <summary>
        /// Reads the type once and reports it to the proxy with two calls before the matching
        /// widget is created or shown; isPlayVoice is forwarded so the voice plays only from that
        /// widget's show callback.
        /// </summary>
        private void ShowQuestion(bool isPlayVoice)
        {
            _currentQuestion = _proxy.GetCurrentQuestionTypes();
            _proxy.UnitTestMainReviewEnter(_currentQuestion);
            _proxy.SetCurrentQuest(_currentQuestion);
            // A type outside these seven cases shows nothing.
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

        private void HideQuestion()
        {
            // Hides by the type the proxy reports now, so this notice must arrive before the proxy
            // moves to the next question; otherwise the widget of the new type is the one hidden.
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
        /// 组词
        /// </summary>
        /// <param name="isPlayVoice">是否播放组词</param>
        private void ShowWordgroup(bool isPlayVoice)
        {
            // Created and initialised once; later questions of the same type reuse the widget and
            // only call its show method again.
            if (_wordgroup == null)
            {
                _wordgroup = AddWidget<UtUfWordGroupButton>(_view.transform.Find("SafeArea/听音组词"));
                _wordgroup.Init(_proxy.CheckIsAREnter());
            }
            // The word's library entry supplies its terms, from which GetTerm prefers one of at
            // most two characters.
            string word = _proxy.GetCurrentWord();
            WordLibrary wordGroup = _proxy.GetCurrentWordData(word);
            _wordgroup.ShowWordGroupButton(word, GetTerm(wordGroup.Terms), () =>
            {
                // isPlayVoice is captured, so the value passed when the question was shown decides
                // whether the voice plays when the widget calls back.
                if (isPlayVoice)
                {
                    PlayCharacterVoice(AnswerQuestionType.听音组词);
                }
            });
        }

        /// <summary>
        /// 看图识字
        /// </summary>
        /// <param name="isPlayVoice">是否播放图片的读音</param>
        private void ShowLookButton(bool isPlayVoice)
        {
            if (_lookButton == null)
            {
                _lookButton = AddWidget<UtUfLookButton>(_view.transform.Find("SafeArea/看图识字"));
                _lookButton.Init(_proxy.CheckIsAREnter());
            }
            string wordString = _proxy.GetCurrentWord();
            _lookButton.ShowLookButton(wordString, () =>
            {
                if (isPlayVoice)
                {
                    PlayCharacterVoice(AnswerQuestionType.看图识字);
                }
            });
        }

        /// <summary>
        /// 听音辨字
        /// </summary>
        /// <param name="isPlayVoice">是否播放听音辨字的读音</param>
        private void ShowListenButton(bool isPlayVoice)
        { 
            if (_listenButton == null)
            {
                _listenButton = AddWidget<UtUfListenButton>(_view.transform.Find("SafeArea/听音辨字"));
                _listenButton.Init(_proxy.CheckIsAREnter());
            }
            
            string wordString = _proxy.GetCurrentWord();
            _listenButton.ShowListenButton(wordString,() =>
            {
                if (isPlayVoice)
                {
                    PlayCharacterVoice(AnswerQuestionType.听音辨字);
                }
            });
        }

        /// <summary>
        /// 听音填词
        /// </summary>
        /// <param name="isPlayVoice">是否播放听音填词的读音</param>
        private void ShowListenAndFillButton(bool isPlayVoice)
        {
            if (_listenAndFillButton == null)
            {
                _listenAndFillButton = AddWidget<UtUfListenAndFillButton>(_view.transform.Find("SafeArea/听音填词"));
                _listenAndFillButton.Init(_proxy.CheckIsAREnter());
            }

            string fillWord = _proxy.GetCurrentWord();
            _listenAndFillButton.ShowListenAndFillButton(fillWord, () =>
            {
                if (isPlayVoice)
                {
                    PlayCharacterVoice(AnswerQuestionType.听音填词);
                }
            });
        }

        /// <summary>
        /// 听音辨字判断
        /// </summary>
        /// <param name="isPlayVoice">是否播放听音辨字判断的读音</param>
        private void ShowListenAndJudgeButton(bool isPlayVoice)
        {

            if (_listenAndJudgeButton == null)
            {
                _listenAndJudgeButton = AddWidget<UtUfListenAndJudgeButton>(_view.transform.Find("SafeArea/听音辨字判断"));
                _listenAndJudgeButton.Init(_proxy.CheckIsAREnter());
            }

            string correcteWord = _proxy.GetCurrentWord();
            _listenAndJudgeButton.ShowListenAndJudgeButton(correcteWord, () =>
            {
                if (isPlayVoice)
                {
                    PlayCharacterVoice(AnswerQuestionType.听音辫字判断);
                }
            });
        }

        /// <summary>
        /// 看图填词
        /// </summary>
        /// <param name="isPlayVoice">是否播放看图填词的读音</param>
        private void ShowLookAndFillButton(bool isPlayVoice)
        {
            if (_lookAndFillButton == null)
            {
                _lookAndFillButton = AddWidget<UtUfLookAndFillButton>(_view.transform.Find("SafeArea/看图填词"));
                _lookAndFillButton.Init(_proxy.CheckIsAREnter());
            }

            string fillWord = _proxy.GetCurrentWord();
            _lookAndFillButton.ShowLookAndFillButton(fillWord, () =>
            {
                if (isPlayVoice)
                {
                    PlayCharacterVoice(AnswerQuestionType.看图填词);
                }
            });
        }

        /// <summary>
        /// 选字填句
        /// </summary>
        /// <param name="isPlayVoice">是否播放选字填句的读音</param>
        private void ShowSentenceVoiceButton(bool isPlayVoice)
        {
            if (_sentenceVoiceButton == null)
            {
                // Unlike the other question widgets, this one is looked up directly under the
                // view, not under SafeArea.
                _sentenceVoiceButton = AddWidget<UnderSeaSentenceVoiceButton>(_view.transform.Find("选字填句"));
                _sentenceVoiceButton.Init(_proxy.CheckIsAREnter());
            }

            // ShowButton is async and Forget lets it run on without being awaited, so loading and
            // the grow tween finish after this method returns.
            _sentenceVoiceButton.ShowButton(() =>
            {
                if (isPlayVoice)
                {
                    PlayCharacterVoice(AnswerQuestionType.选字填句);
                }
            }).Forget();
        }

        /// <summary>
        /// Each case calls the widget's PlayWord, which starts the audio and returns its length,
        /// and uses that length as the timeout before sending the voice-end notice; a widget not
        /// yet created gives a delay of 0.
        /// </summary>
        private void PlayCharacterVoice(AnswerQuestionType answerQuestionType)
        {
            switch (answerQuestionType)
            {
                case AnswerQuestionType.听音辨字:
                    _iTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                    {
                        SendNotification("unittestingunderseafishingcmds_character_voice_end");
                    }, _listenButton == null ? 0 : _listenButton.PlayWord());
                    break;
                case AnswerQuestionType.看图识字:
                    _iTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                    {
                        SendNotification("unittestingunderseafishingcmds_character_voice_end");
                    }, _lookButton == null ? 0 : _lookButton.PlayWord());
                    break;
                case AnswerQuestionType.听音组词:
                    _iTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                    {
                        SendNotification("unittestingunderseafishingcmds_character_voice_end");
                    }, _wordgroup == null ? 0 : _wordgroup.PlayWord());
                    break;
                case AnswerQuestionType.听音填词:
                    _iTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                    {
                        SendNotification("unittestingunderseafishingcmds_character_voice_end");
                    }, _listenAndFillButton == null ? 0 : _listenAndFillButton.PlayWord());
                    break;
                case AnswerQuestionType.听音辫字判断:
                    _iTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                    {
                        SendNotification("unittestingunderseafishingcmds_character_voice_end");
                    }, _listenAndJudgeButton == null ? 0 : _listenAndJudgeButton.PlayWord());
                    break;
                case AnswerQuestionType.看图填词:
                    _iTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                    {
                        SendNotification("unittestingunderseafishingcmds_character_voice_end");
                    }, _lookAndFillButton == null ? 0 : _lookAndFillButton.PlayWord());
                    break;
                case AnswerQuestionType.选字填句:
                    _iTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                    {
                        SendNotification("unittestingunderseafishingcmds_character_voice_end");
                    }, _sentenceVoiceButton == null ? 0 : _sentenceVoiceButton.PlayWord());
                    break;
            }
        }

        /// <summary>
        /// Adjusts the end effect by aspect ratio minus 0.05: 1024x768 gives 1.283, at most 4/3 but
        /// above 1, so bottom offset 200 and scale 1.3; 1000x1000 gives 0.95, so offset 400 and
        /// scale 1.3; 1920x1080 gives 1.728 and leaves the transform as authored.
        /// </summary>
        private void ShowFinishEffect()
        {
            RectTransform rectTransform = _view.EndEffect.GetComponent<RectTransform>();
            // The 0.05 margin lets ratios up to about 1.383 count as 4:3 and ratios up to 1.05
            // take the square branch.
            if ((float)Screen.width / Screen.height - 0.05f <= 4.0f / 3)
            {
                if ((float)Screen.width / Screen.height - 0.05f <= 1.0f)
                {
                    rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, 400);
                    rectTransform.localScale = Vector3.one * 1.3f;
                }
                else
                {
                    rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, 200);
                    rectTransform.localScale = Vector3.one * 1.3f;
                }
            }
            // The layout is set before the effect is activated, so it first appears at the
            // adjusted position.
            Sound.Play("unittestingcommon.seg/audio/sound/sfxcgxzty020.ogg", false);
            _view.EndEffect.SetActive(true);
        }

        /// <summary>
        /// Picks a random term; if it is longer than two characters, reorders the list with
        /// OutOfOrder and returns the first term of at most two characters. For {"大海","海洋生物"}, a
        /// first pick of "海洋生物" leads to "大海"; if no term is that short, the last term after
        /// reordering is returned. An empty array makes the lookup at index 0 throw.
        /// </summary>
        private string GetTerm(string[] terms)
        {
            // Working on a copy keeps the reordering from changing the word library's own array.
            List<string> termList = new List<string>(terms);
            string term = termList[UnityEngine.Random.Range(0, termList.Count)];
            if (term.Length > 2)
            {
                termList.OutOfOrder();
                for (int i = 0; i < termList.Count; i++)
                {
                    term = termList[i];
                    if (term.Length <= 2)
                    {
                        return term;
                    }
                }
            }
            return term;
        }
    }
}
