/*
 * Drives the catch-fish unit test window. It receives PureMVC notices, reads the current question
 * type and word from UnitTestingProxy, and shows, hides or voices the matching question widget.
 * Each question widget is created on first use under a child of the view and then reused. Playing
 * a voice schedules a scene timeout whose firing sends a voice-end notice, and OnRemoved drops the
 * last such timeout. OnInitData must run before any notice arrives, since every handler reads
 * _proxy, and OnInitWidget must have created _eraseCtrl before the squid-escape notice.
 */
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using Screen = UnityEngine.Screen;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UI_Wnd_UnitCatchFishMediator : ViewMediator
    {
        #region Constants
        /// <summary>
        /// Hides the base NAME with this mediator's own key; the constructor passes it to the base
        /// so the mediator is registered and looked up under it.
        /// </summary>
        public new const string NAME = "UI_Wnd_UnitCatchFishMediator";
        #endregion

        #region Member

        private readonly UI_Wnd_UnitCatchFishView _view;
        /// <summary>
        /// Question widgets, one per question type; each stays null until its Show method first
        /// runs, which is why every use below is null-checked.
        /// </summary>
        private UtCfWordGroupButton _wordgroup = null;
        private UtCfLookButton _lookButton = null;
        private UtCfListenButton _listenButton = null;
        private InkEraseWidget _eraseCtrl = null;
        private UnitTestingProxy _proxy = null;
        /// <summary>
        /// Handle of the most recent voice timeout; each PlayCharacterVoice call overwrites it, so
        /// OnRemoved can only remove the latest one.
        /// </summary>
        private ITimeHandler _iTimeHandler = null;
        private UtCfListenAndFillButton _listenAndFillButton = null;
        private UtCfListenAndJudgeButton _listenAndJudgeButton = null;
        private UtCfLookAndFillButton _lookAndFillButton = null;
        private UtCfSentenceVoiceButton _sentenceVoiceButton = null;
        /// <summary>
        /// Set only in ShowQuestion; the other handlers ask the proxy for the current type instead
        /// of reading this field.
        /// </summary>
        private AnswerQuestionType _currentQuestion;
        #endregion

        #region Constructors

        public UI_Wnd_UnitCatchFishMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The as-cast does not throw, so _view is null if the constructor is handed some other
            // object.
            _view = viewComponent as UI_Wnd_UnitCatchFishView;
        }

        #endregion

        #region Mediator implementation

        /// <summary>
        /// A notice reaches HandleNotices only if its name is in this list, and each name here has
        /// a case there.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> noticeList = new List<string>
            {
                "segmentunittestingcmds_show_finish_effect",
                "unittestingcatchfishcmds_show_question",
                "unittestingcatchfishcmds_play_character_voice",
                "unittestingcatchfishcmds_hide_question",
                "unittestingcatchfishcmds_squid_escape",
                "unittestingcatchfishcmds_play_pharse_voice",
                "unittestingcatchfishcmds_set_question_answer_state",
                "unittestingcatchfishcmds_set_answer_right_or_error"
            };
            return noticeList;
        }
        /// <summary>
        /// args[0] is cast to bool without a check, so the show-question and right-or-error notices
        /// must carry a bool first.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "unittestingcatchfishcmds_show_question":
                    ShowQuestion((bool)args[0]);
                    break;
                case "segmentunittestingcmds_show_finish_effect":
                    ShowFinishEffect();
                    break;
                case "unittestingcatchfishcmds_play_character_voice":
                    // Voices whatever question type the proxy reports now, not the one last shown.
                    PlayCharacterVoice(_proxy.GetCurrentQuestionTypes());
                    break;
                case "unittestingcatchfishcmds_squid_escape":
                    // Starts the ink erase widget and plays the jet effect together; the
                    // pointer-up callback set in OnInitWidget later hides that same effect.
                    _eraseCtrl.StartDraw();
                    EffectManager.PlayHolders(_view.InkfishJetEffect.name, _view.InkfishJetEffect);
                    break;
                case "unittestingcatchfishcmds_hide_question":
                    HideQuestion();
                    break;
                case "unittestingcatchfishcmds_play_pharse_voice":
                    // Only five question types have a ReplaceVoice path; for 听音辨字 and 看图识字 this
                    // notice does nothing.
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
                case "unittestingcatchfishcmds_set_question_answer_state":
                    // Both answer-state notices apply only to 听音辫字判断 questions and are ignored for
                    // every other type.
                    if (_proxy.GetCurrentQuestionTypes() == AnswerQuestionType.听音辫字判断)
                    {
                        _listenAndJudgeButton?.SetAnswerState();
                    }
                    break;
                case "unittestingcatchfishcmds_set_answer_right_or_error":
                    if (_proxy.GetCurrentQuestionTypes() == AnswerQuestionType.听音辫字判断)
                    {
                        _listenAndJudgeButton?.SetAnswerRight((bool)args[0]);
                    }

                    break;

            }
        }

        public override void OnInitData()
        {
            // Registers LoadQuestionInfoBlock and caches the proxy that every notice handler
            // reads, so this must run before any notice is handled.
            RegisterBlock<LoadQuestionInfoBlock>();
            _proxy = Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy");
        }
        public override void OnInitWidget()
        {
            base.OnInitWidget();
            // Attaches the erase widget to the view's Erase object; its pointer-up callback hides
            // the ink jet effect once the pointer is released.
            _eraseCtrl = AddWidget<InkEraseWidget>(_view.Erase.transform);
            _eraseCtrl.SetPointUpCallback(() =>
            {
                _view.InkfishJetEffect.SetActive(false);
            });
        }

        protected override void OnRegistered()
        {
        }

        /// <summary>
        /// Hides the erase widget and removes the pending voice timeout from the current scene's
        /// timer, so the voice-end notice is not sent after removal. Each step is skipped if its
        /// object is absent.
        /// </summary>
        protected override void OnRemoved()
        {
            if (_eraseCtrl?.gameObject!=null)
            {
                _eraseCtrl.gameObject.SetActive(false);
            }
            if (_iTimeHandler!=null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_iTimeHandler);
            }


        }
        #endregion

        #region Action
        /// <summary>
        /// Reads the current type, reports it to the proxy through UnitTestMainReviewEnter and
        /// SetCurrentQuest, then shows the widget for that type. isPlayVoice is captured by the
        /// show callback, so the voice plays only when it is true. A type with no case shows
        /// nothing.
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

        private void HideQuestion()
        {
            // Hides only the widget for the proxy's current type; a widget not yet created is
            // skipped by the null-conditional call.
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
                    _sentenceVoiceButton?.HideListenAndFillButton();
                    break;
            }
        }
        /// <summary>
        /// The Show methods below share one pattern. On first use they create the widget under the
        /// view child of that name and Init it with the proxy's AR-entry check. They then pass the
        /// current word and a callback that voices the question when isPlayVoice is set.
        /// </summary>
        private void ShowWordgroup(bool isPlayVoice)
        {
            if (_wordgroup == null)
            {
                _wordgroup = AddWidget<UtCfWordGroupButton>(_view.transform.Find("听音组词"));
                _wordgroup.Init(_proxy.CheckIsAREnter());
            }
            var word = _proxy.GetCurrentWord();
            // Looks up the word's library entry so that GetTerm can pick one of its Terms to show
            // with the word.
            WordLibrary wordData = _proxy.GetCurrentWordData(word);
            _wordgroup.ShowWordGroupButton(word, GetTerm(wordData.Terms),
                () =>
           {
               if (isPlayVoice)
               {
                   PlayCharacterVoice(AnswerQuestionType.听音组词);
               }
           });

        }

        private void ShowLookButton(bool isPlayVoice)
        {
            if (_lookButton == null)
            {
                _lookButton = AddWidget<UtCfLookButton>(_view.transform.Find("看图识字"));
                _lookButton.Init(_proxy.CheckIsAREnter());
            }

            var word = _proxy.GetCurrentWord();
            _lookButton.ShowLookButton(word,
                () =>
           {
               if (isPlayVoice)
               {
                   PlayCharacterVoice(AnswerQuestionType.看图识字);
               }
           });

        }

        private void ShowListenButton(bool isPlayVoice)
        {
            if (_listenButton == null)
            {
                _listenButton = AddWidget<UtCfListenButton>(_view.transform.Find("听音辨字"));
                _listenButton.Init(_proxy.CheckIsAREnter());
            }
            var word = _proxy.GetCurrentWord();

            _listenButton.ShowListenButton(word,
                                            () =>
            {
                if (isPlayVoice)
                {
                    PlayCharacterVoice(AnswerQuestionType.听音辨字);
                }
            });

        }
        private void ShowListenAndFillButton(bool isPlayVoice)
        {
            if (_listenAndFillButton == null)
            {
                _listenAndFillButton = AddWidget<UtCfListenAndFillButton>(_view.transform.Find("听音填词"));
                _listenAndFillButton.Init(_proxy.CheckIsAREnter());
            }

            var word = _proxy.GetCurrentWord();
            _listenAndFillButton.ShowListenAndFillButton(word,
                () =>
           {
               if (isPlayVoice)
               {
                   PlayCharacterVoice(AnswerQuestionType.听音填词);
               }
           });

        }
        /// <summary>
        /// Unlike the other Show methods this one passes no word. The value ShowButton returns is
        /// released with Forget, so this method returns without waiting for it.
        /// </summary>
        private void ShowSentenceVoiceButton(bool isPlayVoice)
        {
            if (_sentenceVoiceButton == null)
            {
                _sentenceVoiceButton = AddWidget<UtCfSentenceVoiceButton>(_view.transform.Find("选字填句"));
                _sentenceVoiceButton.Init(_proxy.CheckIsAREnter());
            }

            _sentenceVoiceButton.ShowButton(
                () =>
                {
                    if (isPlayVoice)
                    {
                        PlayCharacterVoice(AnswerQuestionType.选字填句);
                    }
                })
                                .Forget();
        }


        private void ShowListenAndJudgeButton(bool isPlayVoice)
        {
            if (_listenAndJudgeButton == null)
            {
                _listenAndJudgeButton = AddWidget<UtCfListenAndJudgeButton>(_view.transform.Find("听音辨字判断"));
                _listenAndJudgeButton.Init(_proxy.CheckIsAREnter());
            }

            var word = _proxy.GetCurrentWord();
            _listenAndJudgeButton.ShowListenAndJudgeButton(word,
                () =>
           {
               if (isPlayVoice)
               {
                   PlayCharacterVoice(AnswerQuestionType.听音辫字判断);
               }
           });

        }

        private void ShowLookAndFillButton(bool isPlayVoice)
        {
            if (_lookAndFillButton == null)
            {
                _lookAndFillButton = AddWidget<UtCfLookAndFillButton>(_view.transform.Find("看图填词"));
                _lookAndFillButton.Init(_proxy.CheckIsAREnter());
            }

            var word = _proxy.GetCurrentWord();
            _lookAndFillButton.ShowLookAndFillButton(word,
                () =>
           {
               if (isPlayVoice)
               {
                   PlayCharacterVoice(AnswerQuestionType.看图填词);
               }
           });

        }
        /// <summary>
        /// Each case starts the widget's voice through PlayWord and uses its return value as the
        /// timeout delay; when the timeout fires, unittestingcatchfishcmds_character_voice_end is
        /// sent. PlayWord runs while the arguments are evaluated, before AddTimeout. If the widget
        /// was never created, PlayWord is not called, no voice plays and the end notice is
        /// scheduled with delay 0.
        /// </summary>
        private void PlayCharacterVoice(AnswerQuestionType answerQuestionType)
        {
            switch (answerQuestionType)
            {
                case AnswerQuestionType.听音辨字:
                    _iTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,
                        () =>
                    {
                        SendNotification("unittestingcatchfishcmds_character_voice_end");
                    }, _listenButton == null?0 : _listenButton.PlayWord());
                    break;
                case AnswerQuestionType.看图识字:
                    _iTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,
                        () =>
                        {
                            SendNotification("unittestingcatchfishcmds_character_voice_end");
                        }, _lookButton == null ? 0 : _lookButton.PlayWord());
                    break;
                case AnswerQuestionType.听音组词:
                    _iTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,
                        () =>
                        {
                            SendNotification("unittestingcatchfishcmds_character_voice_end");
                        }, _wordgroup == null ? 0 : _wordgroup.PlayWord());
                    break;
                case AnswerQuestionType.听音填词:
                    _iTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,
                        () =>
                        {
                            SendNotification("unittestingcatchfishcmds_character_voice_end");
                        }, _listenAndFillButton == null ? 0 : _listenAndFillButton.PlayWord());
                    break;
                case AnswerQuestionType.听音辫字判断:
                    _iTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,
                        () =>
                        {
                            SendNotification("unittestingcatchfishcmds_character_voice_end");
                        }, _listenAndJudgeButton == null ? 0 : _listenAndJudgeButton.PlayWord());
                    break;
                case AnswerQuestionType.看图填词:
                    _iTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,
                        () =>
                        {
                            SendNotification("unittestingcatchfishcmds_character_voice_end");
                        }, _lookAndFillButton == null ? 0 : _lookAndFillButton.PlayWord());
                    break;
                case AnswerQuestionType.选字填句:
                    _iTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,
                        () =>
                        {
                            SendNotification("unittestingcatchfishcmds_character_voice_end");
                        }, _sentenceVoiceButton == null ? 0 : _sentenceVoiceButton.PlayWord());
                    break;
            }

        }
        /// <summary>
        /// Adjusts the end effect for narrow screens, then plays the finish sound and shows the
        /// effect. The test subtracts 0.05 from width/height. A 1024x768 screen gives 1.283, at
        /// most 4/3, so the bottom offset becomes 200 and the scale 1.3. A 1920x1080 screen gives
        /// 1.728 and nothing changes. A 1000x1000 screen gives 0.95, passes both tests, and ends
        /// with offset 400. Nothing here resets these values.
        /// </summary>
        private void ShowFinishEffect()
        {
            RectTransform rectTransform = _view.EndEffect.GetComponent<RectTransform>();
            if ((float)Screen.width/(float)Screen.height-0.05f<=4f/3f)
            {
                rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, 200);
                rectTransform.localScale = Vector3.one * 1.3f;
                
            }
            if ((float)Screen.width/(float)Screen.height-0.05f<=1)
            {
                rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, 400);
                rectTransform.localScale = Vector3.one * 1.3f;
            }


            Sound.Play("unittestingcommon.seg/audio/sound/sfxcgxzty020.ogg", false);

            _view.EndEffect.SetActive(true);
        }
        /// <summary>
        /// Picks a term to show, preferring one of at most two characters. It copies terms into a
        /// list, so the caller's array keeps its order, and takes a random entry; the int form of
        /// Random.Range excludes the upper bound, so every index can be picked. If that entry is
        /// longer than two, it calls OutOfOrder on the copy and returns the first entry of length
        /// two or less. If there is none, it returns the last entry scanned. terms must be
        /// non-empty, since Range(0, 0) yields 0 and indexing an empty list throws.
        /// </summary>
        private string GetTerm(string[] terms)
        {

             List<string> termList =new List<string>(terms);
            string term = termList[UnityEngine.Random.Range(0,termList.Count)];
            if (term.Length>2)
            {
                termList.OutOfOrder();
                for (int i = 0; i < termList.Count; i++)
                {
                    term = termList[i];
                    if (term.Length<=2)
                    {
                        return term;
                    }
                }
                
            }

            return term;
        }
        #endregion

    }
}
