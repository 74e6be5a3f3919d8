/*
 * Drives the on-screen side of a driving-themed Chinese character test: it listens for named
 * notices and turns each one into question, option, guide, feedback or finish-effect work on the
 * view. Showing a question picks a question widget by answer type, loads or reuses an options
 * widget, plays the prompt and then starts a repeating idle guide. Two token rings are shared
 * across the async methods: one for question and feedback work, and one for guide work that a
 * click can interrupt. StopGuide and OnRemoved replace or dispose both rings, and OnRegistered
 * must run first so that both rings exist.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using App.Main;
using App.Main.Effects;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Aud;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// 汉字单元：测试驾驶
    /// </summary>
    public class UI_Wnd_DrivingMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_DrivingMediator";
        private readonly UI_Wnd_DrivingView _view;
        private TokenRing _guideTokenRing; // 引导时使用这个Token，引导可被点击打断
        /// <summary>
        /// Supplies cancellation tokens for question display, feedback and closing.
        /// ShowCurrentQuestionUI, CloseCurrentQuestionUI and StopGuide replace it, so tokens handed
        /// out afterwards come from a fresh ring.
        /// </summary>
        private TokenRing _tokenRing;
        /// <summary>
        /// Set by ShowCurrentQuestionUI from the answer type. The error-notice handler,
        /// OnClickQuestion, the guide loop and CloseCurrentQuestionUI all read it afterwards.
        /// </summary>
        private IQuestionWidget _currentQuestionWidget;
        /// <summary>
        /// Both options widgets are created at most once, on first need, and are then re-parented
        /// under whichever question widget is current.
        /// </summary>
        private FourOptionsWidget _fourOptionsWidget;
        private TrueOrFalseOptionsWidget _trueOrFalseOptionsWidget;
        /// <summary>
        /// Points at whichever options widget CreateOptions last chose. The feedback, guide and
        /// close paths act on this one.
        /// </summary>
        private IOptions _currentOptions;

        private IAudioPlaybackInfo _finishEffectAudioInfo;
        /// <summary>
        /// Holds a realtimeSinceStartup stamp used to throttle question clicks. It starts at -1, so
        /// the first check compares against a time in the past.
        /// </summary>
        private float _lastClickQuestionTime = -1f;

        public UI_Wnd_DrivingMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The as cast leaves _view null if the component is not a UI_Wnd_DrivingView.
            _view = viewComponent as UI_Wnd_DrivingView;
        }

        /// <summary>
        /// Each name here must match a case in HandleNotices, or that notice is never acted on.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                "unittestingdrivingbasecmds_show_current_question_u_i",
                "unittestingdrivingbasecmds_close_current_question_u_i",
                "unittestingdrivingbasecmds_play_error_effect",
                "unittestingdrivingbasecmds_play_correct_effect",
                "unittestingdrivingbasecmds_show_finish_effect",
                "unittestingdrivingbasecmds_hide_finish_effect",
                "unittestingdrivingbasecmds_stop_guide",
                "unittestingdrivingbasecmds_show_ui_effect",
                "unittestingdrivingbasecmds_hide_ui_effect",
            };
        }

        /// <summary>
        /// Several notices carry an args object whose resTask field is filled in here. The sender
        /// can then await the async work that the notice started.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "unittestingdrivingbasecmds_show_current_question_u_i":
                    var showCurrentQuestionUIArgs = (ShowCurrentQuestionUIArgs)args[0];
                    showCurrentQuestionUIArgs.resTask = ShowCurrentQuestionUI(showCurrentQuestionUIArgs.delayShowUISeconds);
                    break;
                case "unittestingdrivingbasecmds_close_current_question_u_i":
                    CloseCurrentQuestionUI().Forget();
                    break;
                case "unittestingdrivingbasecmds_play_error_effect":
                    // The mask is turned on before feedback plays. ShowCurrentQuestionUI turns it
                    // off again only after the next question's options are created.
                    _view.Mask.SetActive(true);
                    _currentQuestionWidget.OnAnswerError();
                    var playErrorEffectArgs = (PlayErrorEffectArgs)args[0];
                    playErrorEffectArgs.resTask = PlayError(playErrorEffectArgs.optionIndex);
                    break;
                case "unittestingdrivingbasecmds_play_correct_effect":
                    _view.Mask.SetActive(true);
                    var playCorrectEffectArgs = (PlayCorrectEffectArgs)args[0];
                    playCorrectEffectArgs.resTask = PlayCorrect(playCorrectEffectArgs.optionIndex);
                    break;
                case "unittestingdrivingbasecmds_show_finish_effect":
                    ShowFinishEffect();
                    break;
                case "unittestingdrivingbasecmds_hide_finish_effect":
                    HideFinishEffect();
                    break;
                case "unittestingdrivingbasecmds_stop_guide":
                    StopGuide();
                    break;
                case "unittestingdrivingbasecmds_show_ui_effect":
                    string showEffectKey = (string)args[0];
                    ShowEffect(showEffectKey);
                    break;
                case "unittestingdrivingbasecmds_hide_ui_effect":
                    string hideEffectKey = (string)args[0];
                    HideEffect(hideEffectKey);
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
        /// Both rings are created here, before any notice can use them.
        /// </summary>
        protected override void OnRegistered()
        {
            _tokenRing = TokenRing.Create();
            _guideTokenRing = TokenRing.Create();
        }

        // 表现正确反馈集合
        private async UniTask PlayCorrect(int optionIndex)
        {
            var token = _tokenRing.GetToken(nameof(PlayCorrect));
            // The correct-word effect is started but not awaited, so it runs at the same time as
            // the correct voice below.
            _currentOptions.PlayWordCorrectEffect(optionIndex);
            var args = new PlayCorrectVoiceArgs()
            {
                token = token
            };
            AppCore.Facade.SendNotification(UnitTestingBaseCmds.PLAY_CORRECT_VOICE, args);
            // Completes when whatever handles PLAY_CORRECT_VOICE sets and finishes resTask.
            await args.resTask;
        }

        // 表现做错反馈集合
        private async UniTask PlayError(int optionIndex)
        {
            var token = _tokenRing.GetToken(nameof(PlayError));
            // Unlike PlayCorrect, the word error effect is awaited first, so the error voice plays
            // only after it ends.
            await _currentOptions.PlayWordErrorEffect(optionIndex, token);
            var args = new PlayErrorVoiceArgs()
            {
                token = token
            };
            AppCore.Facade.SendNotification(UnitTestingBaseCmds.PLAY_ERROR_VOICE, args);
            await args.resTask;
        }

        private async UniTask ShowCurrentQuestionUI(float delaySeconds)
        {
            // Replaces the ring so this question, and any click or feedback after it, draw tokens
            // from a new ring.
            _tokenRing?.Dispose();
            _tokenRing = TokenRing.Create();
            var token = _tokenRing.GetToken(nameof(ShowCurrentQuestionUI));
            var guideToken = _guideTokenRing.GetToken(nameof(ShowCurrentQuestionUI));// 引导使用这个Token，引导可被点击打断
            var proxy = AppCore.Facade.GetProxy<UnitTestingDrivingProxy>(UnitTestingDrivingProxy.NAME);// 驾校模块Proxy
            var unitTestingProxy = AppCore.Facade.GetProxy<UnitTestingProxy>(UnitTestingProxy.NAME);
            var answerQuestionType = AppCore.Facade.GetProxy<UnitTestingBaseProxy>(UnitTestingBaseProxy.NAME).AnswerQuestionType;
            // Both proxy calls use the answer type read from UnitTestingBaseProxy.
            unitTestingProxy.UnitTestMainReviewEnter(answerQuestionType);
            unitTestingProxy.SetCurrentQuest(answerQuestionType);

            // 1.创建题目
            _currentQuestionWidget = GetQuestionWidget(answerQuestionType);
            _currentQuestionWidget.GetGameObject().OnClick(() => OnClickQuestion().Forget());

            // Waits in unscaled-off Update timing. A delay of 0 continues almost at once.
            await UniTask.DelaySeconds(delaySeconds, false, PlayerLoopTiming.Update, token);

            await _currentQuestionWidget.CreateQuestion(token);
            await CreateOptions(answerQuestionType, token);
            // Stamping the time here makes clicks within MinClickQuestionInterval of the options
            // appearing do nothing.
            _lastClickQuestionTime = Time.realtimeSinceStartup;
            _view.Mask.SetActive(false);
            await _currentQuestionWidget.PlayQuestion(token);

            AppCore.Facade.SendNotification("unittestingdrivingbasecmds_on_show_answer_finish");
            // The first guide runs only once per proxy state, because the flag is set before the
            // guide plays. Afterwards the prompt replays without being awaited.
            if (!proxy.GetHasGuided())
            {
                proxy.SetHasGuided();
                Log.Info("首次引导");
                await PlayGuide(guideToken);
                Log.Info("首次引导结束");
                _currentQuestionWidget.PlayQuestion(token).Forget();
            }
            // The idle guide loop starts whether or not the first guide ran.
            DelayGuide().Forget();
        }

        private async UniTask CreateOptions(AnswerQuestionType answerQuestionType, CancellationToken token)
        {
            switch (answerQuestionType)
            {
                case AnswerQuestionType.听音辫字判断:
                    if (_trueOrFalseOptionsWidget == null)
                    {
                        // The prefab is instantiated under the current question widget. Later
                        // questions reuse the same instance by re-parenting it.
                        var res = await AppCore.Res.LoadAsync<GameObject>(UnitTestingDrivingViewAsset.TrueOrFalseOptions);
                        if (res.Result)
                        {
                            var g = GameObject.Instantiate(res.Result, _currentQuestionWidget.GetGameObject().transform);
                            _trueOrFalseOptionsWidget = AddWidget<TrueOrFalseOptionsWidget>(g.transform);
                        }
                    }
                    // Re-parenting and resetting the position and scale keep the reused options
                    // centred under the newly chosen question widget.
                    _trueOrFalseOptionsWidget.transform.SetParent(_currentQuestionWidget.GetGameObject().transform);
                    _trueOrFalseOptionsWidget.transform.localPosition = Vector3.zero;
                    _trueOrFalseOptionsWidget.transform.localScale = Vector3.one;
                    _currentOptions = _trueOrFalseOptionsWidget;
                    break;
                default:
                    if (_fourOptionsWidget == null)
                    {
                        var res = await AppCore.Res.LoadAsync<GameObject>(UnitTestingDrivingViewAsset.FourOptions);
                        if (res.Result)
                        {
                            var g = GameObject.Instantiate(res.Result, _currentQuestionWidget.GetGameObject().transform);
                            _fourOptionsWidget = AddWidget<FourOptionsWidget>(g.transform);
                        }
                    }
                    _fourOptionsWidget.transform.SetParent(_currentQuestionWidget.GetGameObject().transform);
                    _fourOptionsWidget.transform.localPosition = Vector3.zero;
                    _fourOptionsWidget.transform.localScale = Vector3.one;
                    _currentOptions = _fourOptionsWidget;
                    break;
            }
            await _currentOptions.Show();
        }

        // 点击题目，延迟5秒触发引导，引导完毕后，触发显示题目音
        private async UniTaskVoid OnClickQuestion()
        {
            // For example, if the interval were 1 second and the last stamp was 10.4, a click at
            // 11.0 (a gap of 0.6) is ignored, while one at 11.5 goes through.
            if (Time.realtimeSinceStartup - _lastClickQuestionTime < UnitTestingDrivingViewConsts.MinClickQuestionInterval)
            {
                return;
            }
            // A click cancels both guide and question work before the prompt is replayed with a
            // token from the new ring.
            StopGuide();
            var token = _tokenRing.GetToken(nameof(OnClickQuestion));
            _lastClickQuestionTime = Time.realtimeSinceStartup;
            await _currentQuestionWidget.PlayQuestion(token);
            DelayGuide().Forget();
        }

        // 延迟引导，5秒内没有操作时触发引导
        private async UniTaskVoid DelayGuide()
        {
            // Replacing the guide ring restarts the idle timer. Any earlier DelayGuide loop is
            // left holding a token from the old ring.
            _guideTokenRing?.Dispose();
            _guideTokenRing = TokenRing.Create();
            CancellationToken token = _guideTokenRing.GetToken("DelayGuide");
            Log.Info("准备延迟引导");
            // Each pass waits DelayGuideSeconds, plays the guide, then replays the prompt. The
            // loop repeats until its token is cancelled, which makes the awaits throw and exits
            // the loop.
            while (!token.IsCancellationRequested)
            {
                await UniTask.DelaySeconds(UnitTestingDrivingViewConsts.DelayGuideSeconds, false, PlayerLoopTiming.Update, token);
                Log.Info("触发延迟引导");
                await PlayGuide(token);
                Log.Info("延迟引导结束");
                await _currentQuestionWidget.PlayQuestion(token);
            }
        }

        private async UniTask PlayGuide(CancellationToken token)
        {
            var clip = Audio.Voice.Play("unittestingdriving.seg/audio/voice/vcs07004.ogg");
            Log.Info("触发引导");
            // Waits for the full guide voice plus half a second. For example, a 3.2 second clip
            // gives a 3.7 second wait.
            await UniTask.DelaySeconds(clip.Length + 0.5f, false, PlayerLoopTiming.Update, token);
            Log.Info("触发引导结束");
            var optionBubbles = _currentOptions.GetAllOptionBubbles();
            for (int i = 0; i < optionBubbles.Count; i++)
            {
                // Each bubble's guide is started without being awaited, so all bubbles animate
                // together and PlayGuide returns straight away.
                optionBubbles[i].PlayGuide(token);
            }
        }

        // 停止引导
        private void StopGuide()
        {
            Log.Info("停止引导");
            // Stops every voice, including any question prompt or guide line that is still
            // playing.
            Audio.Voice.StopAll(false);
            _guideTokenRing?.Dispose();
            _guideTokenRing = TokenRing.Create();
            _tokenRing?.Dispose();
            _tokenRing = TokenRing.Create();
        }

        // 关闭上一题正确题
        private async UniTaskVoid CloseCurrentQuestionUI()
        {
            // The close animation gets a token from a new ring. The question close is not awaited,
            // so it runs alongside the hiding of the options.
            _tokenRing?.Dispose();
            _tokenRing = TokenRing.Create();
            var token = _tokenRing.GetToken(nameof(CloseCurrentQuestionUI));
            _currentQuestionWidget.CloseQuestion(token);
            await _currentOptions.Hide();
        }

        /// <summary>
        /// Two answer types share the term-voice widget. Any type not listed returns null.
        /// </summary>
        private IQuestionWidget GetQuestionWidget(AnswerQuestionType answerQuestionType)
        {
            switch (answerQuestionType)
            {
                case AnswerQuestionType.听音辨字:
                    return _view.CharacterVoice_Widget;
                case AnswerQuestionType.看图识字:
                    return _view.CharacterImage_Widget;
                case AnswerQuestionType.听音组词:
                case AnswerQuestionType.听音填词:
                    return _view.TermVoice_Widget;
                case AnswerQuestionType.看图填词:
                    return _view.TermImage_Widget;
                case AnswerQuestionType.听音辫字判断:
                    return _view.CharacterVoiceJudge_Widget;
                case AnswerQuestionType.选字填句:
                    return _view.SentenceVoice_Widget;
                default:
                    return null;
            }
        }

        private void ShowFinishEffect()
        {
            // Only the first child of the end effect is resized. Screens wider than about 1.38
            // keep its layout unchanged.
            RectTransform rectTransform = _view.EndEffect.transform.GetChild(0).GetComponent<RectTransform>();
            // 获取当前设备的宽高比
            float deviceAspectRatio = (float)Screen.width / (float)Screen.height;
            // 判断宽高比
            if (deviceAspectRatio <= 1.05f)
            {
                // 调整缩放比例
                rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, 400f);
                rectTransform.localScale = Vector3.one * 1.3f;
            }
            else if (deviceAspectRatio <= 1.3833333f)
            {
                // 调整缩放比例
                rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, 200f);
                rectTransform.localScale = Vector3.one * 1.3f;
            }
            // The playback info is kept so that HideFinishEffect can stop this sound.
            _finishEffectAudioInfo = Audio.Sound.Play("unittestingdriving.seg/audio/sound/sfxcgcs143.ogg");
            _view.EndEffect.SetActive(true);
        }

        private void HideFinishEffect()
        {
            // The null check covers a hide that arrives before any show.
            _finishEffectAudioInfo?.Stop(false);
            _view.EndEffect.SetActive(false);
        }

        // 显示效果
        private void ShowEffect(string key)
        {
            // Looks up the first EffectPlayer under the view on every call. It plays or hides the
            // effect registered under the given key.
            _view.gameObject.GetComponentInChildren<EffectPlayer>().Play(key);
        }

        // 隐藏效果
        private void HideEffect(string key)
        {
            _view.gameObject.GetComponentInChildren<EffectPlayer>().Hide(key);
        }

        /// <summary>
        /// Disposes both rings when the mediator is removed, so guide and question work is no
        /// longer tied to live rings.
        /// </summary>
        protected override void OnRemoved()
        {
            Log.Info("OnRemoved停止引导");
            _guideTokenRing?.Dispose();
            _tokenRing?.Dispose();
        }
    }
}
