/*
 * Registers the mediator for the question-box view, finds each box and its speaker children once,
 * and turns incoming notices into the show, hide, tip and voice methods of the other parts.
 * HideBox expects a box opened by ShowBox. Two notices set state that later ones use.
 * set_quest_answer_state sets _isFeedkBack, which blocks PlayerCheck until the next hide.
 * set_current_read_character stores the character the judge loader loads audio for and
 * PlayJudgeAnswerCallBack compares with the word. Every box tap goes through PlayerCheck with that
 * box's question type.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading;
using Babybus.Evo.Gestures;
using Hotfix.ChineseCharacter.UnitExam;
using Hotfix.ChineseCharacter.UnitTesting.Args;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Hotfix.ChineseCharacter.UnitTesting
{
    // Mediator代码
    public partial class UI_Wnd_SkewerImagineBoxMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_SkewerImagineBoxMediator";
        private readonly UI_Wnd_SkewerImagineBoxView _view;
        private LoadSentenceVoiceInfoArgs _loadSentenceVoiceInfoArgs;
        private StarAnimationWidget _starAnimationWidget;
        private string _originSentenceText;
        /// <summary>
        /// Initial width of the 选字填句 background, cached on the first sentence question.
        /// </summary>
        private float? _sentenceBgWidth;
        private ResourceUtilityProxy _resourceUtilityProxy;
        private UnitTestingProxy _proxy;
        private Transform _imageBox;
        private RawImage _rawImage;
        private Transform _termBox;
        private GameObject[] _termSpeakerObjs;
        private TextMeshProUGUI _termTmp;
        private Transform _characterBox;
        private GameObject[] _characterSpeakerObjs;
        /// <summary>
        /// Speaker objects of whichever box is open; PlaySpeakerAnimation reads entries 0 and 1.
        /// </summary>
        private GameObject[] _currentSpeakerObjs;
        private Sequence _speakerSeq;
        /// <summary>
        /// _currentAudioClip is what taps and tips replay. _characterAudioClip is played by
        /// PlayCharacterVoice, and by PlayJudgeAnswerCallBack when the read character differs from
        /// the word.
        /// </summary>
        private AudioClip _currentAudioClip;
        private AudioClip _characterAudioClip;
        /// <summary>
        /// True while a PlayerCheck feedback run plays; reset when that run's interval ends or by
        /// HideBox.
        /// </summary>
        private bool _isPlaySound;
        private Image _showBoxImage;
        private Transform _lookAndFill;
        private Transform _listenAndFill;
        private Transform _listenAndJudge;
        private string _currentTerm;
        private TextMeshProUGUI _currentText;
        private GameObject[] _listenAndFillSpeakerObjs;
        private CancellationTokenSource _titleVoiceTokenSource;
        private PlayAudioIconWidget _audioIcon;
        private Transform _currentBox;
        private TextMeshProUGUI _listenText;
        private string _readCharacter;
        /// <summary>
        /// Set by the set_quest_answer_state notice and cleared only by HideBox; while true
        /// PlayerCheck does nothing.
        /// </summary>
        private bool _isFeedkBack;
        private TokenRing _tokenRing;

        public UI_Wnd_SkewerImagineBoxMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The as cast leaves _view null when the component is not a
            // UI_Wnd_SkewerImagineBoxView.
            _view = viewComponent as UI_Wnd_SkewerImagineBoxView;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                "unittestingskewercmds_show_imagine_box",
                "unittestingskewercmds_hide_imagine_box",
                "unittestingskewercmds_tips_imagine_box",
                "unittestingskewercmds_play_chaacter_voice",
                "unittestingskewercmds_show_complete_pharse",
                "unittestingskewercmds_set_current_read_character",
                "unittestingskewercmds_set_quest_answer_state",
                "unittestingskewercmds_play_judge_tips_voice"
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // Show takes the completion callback in args[0] and sends set_bgm_volume with 0.6
                // and 0.5; hide sends 1 and 0.5.
                case "unittestingskewercmds_show_imagine_box":
                    AppCore.Facade.SendNotification("audioplaymanagercmds_set_bgm_volume", 0.6f, 0.5f);
                    ShowBox((Action)args[0]);
                    break;
                case "unittestingskewercmds_tips_imagine_box":
                    DoTips();
                    break;
                case "unittestingskewercmds_hide_imagine_box":
                    AppCore.Facade.SendNotification("audioplaymanagercmds_set_bgm_volume", 1f, 0.5f);
                    // The optional args[0] is the isPlayAudio flag; with no args HideBox replays
                    // the clip.
                    if (args.Length != 0)
                        HideBox((bool)args[0]);
                    else
                        HideBox();
                    break;
                // The clip length is handed back through the args object, since HandleNotices
                // returns nothing.
                case "unittestingskewercmds_play_chaacter_voice":
                    ((PlayCharacterVoiceArgs)args[0]).resAudioLength = PlayCharacterVoice();
                    break;
                case "unittestingskewercmds_show_complete_pharse":
                    ShowFinishTerm();
                    break;
                case "unittestingskewercmds_set_current_read_character":
                    _readCharacter = (string)args[0];
                    break;
                case "unittestingskewercmds_set_quest_answer_state":
                    _isFeedkBack = true;
                    break;
                case "unittestingskewercmds_play_judge_tips_voice":
                    PlayJudgeAnswerCallBack();
                    break;
            }
        }

        public override void OnInitData()
        {
            // Both proxies are fetched by name, and the token ring created below is the one
            // ShowSentenceVoiceBox draws tokens from.
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>(nameof(UnitTestingProxy));
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy));
            _tokenRing = TokenRing.Create();

            RegisterBlock<LoadQuestionInfoBlock>();
        }

        public override void OnInitWidget()
        {
            Init();
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
            // Disposes the ring that holds the sentence loader's tokens.
            _tokenRing?.Dispose();
        }

        private void Init()
        {
            var trans = _view.transform;
            _imageBox = trans.Find("看图选字");
            // Box nodes are found by fixed child names; a missing node makes Find return null and
            // the following call throw.
            _rawImage = _imageBox.Find("RawImage").GetComponent<RawImage>();

            _termBox = trans.Find("听音组词");
            var termBoxSpeakers = _termBox.transform.Find("喇叭1");
            var speakerCount = termBoxSpeakers.childCount;
            // Unlike the 听音填词 and 选字填句 speakers, these arrays take every child of the speaker
            // node, including child 0.
            _termSpeakerObjs = new GameObject[speakerCount];
            for (var i = 0; i < speakerCount; i++)
                _termSpeakerObjs[i] = termBoxSpeakers.GetChild(i).gameObject;
            _termTmp = _termBox.Find("词组").GetComponent<TextMeshProUGUI>();

            _characterBox = trans.Find("听音辨字");
            var characterBoxSpeakers = _characterBox.transform.Find("喇叭");
            _listenText = _characterBox.Find("拼音").GetComponent<TextMeshProUGUI>();
            speakerCount = characterBoxSpeakers.childCount;
            _characterSpeakerObjs = new GameObject[speakerCount];
            for (var i = 0; i < speakerCount; i++)
                _characterSpeakerObjs[i] = characterBoxSpeakers.GetChild(i).gameObject;

            _lookAndFill = trans.Find("看图填词");
            _listenAndFill = trans.Find("听音填词");
            _listenAndJudge = trans.Find("听音辨字判断");

            // Each tap calls PlayerCheck with its box's own type, so the flag gates decide whether
            // feedback plays.
            _characterBox.gameObject.OnClick(() => { PlayerCheck(AnswerQuestionType.听音辨字); });
            _termBox.gameObject.OnClick(() => { PlayerCheck(AnswerQuestionType.听音组词); });
            _imageBox.gameObject.OnClick(() => { PlayerCheck(AnswerQuestionType.看图识字); });
            _lookAndFill.gameObject.OnClick(() => { PlayerCheck(AnswerQuestionType.看图填词); });
            _listenAndFill.gameObject.OnClick(() => { PlayerCheck(AnswerQuestionType.听音填词); });
            _listenAndJudge.gameObject.OnClick(() => { PlayerCheck(AnswerQuestionType.听音辫字判断); });
            trans.Find("选字填句")
                .gameObject
                .OnClick(() =>
                {
                    PlayerCheck(AnswerQuestionType.选字填句);
                });
        }
    }
}
