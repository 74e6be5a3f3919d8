/*
 * Runs an undersea fishing quiz scene as a PureMVC mediator. OnInitWidget starts an intro chain
 * (StartGameInitialization, then InitializationSequence) that turns the characters, moves the
 * camera, installs a per-frame update and asks the first question. Fish clicks arrive as
 * notifications; OnClickFish judges the answer and starts two coroutines: one waits for the word
 * voice through the _isPlayingWordOnFish flag, which the voice-end notice clears, and one plays
 * the catch or escape, records the answer on the shared UnitTestingProxy and calls StartQuestion
 * again. Once _finishCount reaches the proxy's TestCount, StartQuestion runs the settlement
 * instead, whose ending depends on _correctNum.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingUnderSeaFishingSceneMediator : UnitTestingBaseMediator
    {
        // 根据名称
        public new const string NAME = "UnitTestingUnderSeaFishingSceneMediator";

        // 根据开发需求可选声明成员变量
        private readonly UnitTestingUnderSeaFishingSceneView _view;

        private readonly SScene _sscene;

        /// <summary>
        /// Created in OnInitWidget on the Duo_bao node; every rope, shadow and character animation
        /// goes through it, so no coroutine here may run before OnInitWidget.
        /// </summary>
        private UtUfDuobaoWidget _duobaoWidget;
        /// <summary>
        /// Set only at the end of InitializationSequence, so it stays null if the player leaves
        /// during the intro; ClickReturnButton checks for that before removing it.
        /// </summary>
        private ITimeHandler _updateITimeHandler;
        private UtUfFishBaseWidget _rightFishItem;

        #region 数据
        /// <summary>
        /// 已答题数量
        /// </summary>
        private int _finishCount;

        /// <summary>
        /// Set true on a correct non-AR click and on every non-null AR hit; nothing in this class
        /// sets it back to false.
        /// </summary>
        private bool _hasSucceeded;

        /// <summary>
        /// 是否正在提示
        /// </summary>
        private bool _isTipping;

        /// <summary>
        /// 是否允许点击
        /// </summary>
        private bool _isAllowClick;

        /// <summary>
        /// 鱼上的词汇播放中
        /// </summary>
        private bool _isPlayingWordOnFish;
        /// <summary>
        /// Index into PlayTalk's two clips of the clip played last; -1 means none yet, so the first
        /// pick is random and later picks alternate.
        /// </summary>
        private int _lastPlayedIndex = -1;

        /// <summary>
        /// 下一题播放对的
        /// </summary>
        private bool _isNextPlayRight;
        /// <summary>
        /// Seconds counted by OnUpdate while _isTipping is on; zeroed by StopTip and by the
        /// voice-end notice.
        /// </summary>
        private float _guideTime;
        /// <summary>
        /// Started by each click; _coroutineID is overwritten by every sequence started, so it only
        /// holds the latest one.
        /// </summary>
        private ILRSCoroutine.CoroutineID _coroutineVoiceID;
        private ILRSCoroutine.CoroutineID _coroutineID;
        /// <summary>
        /// Counts right answers; SettleMent plays the eating ending when it is above zero and the
        /// surprise ending when it is zero.
        /// </summary>
        private int _correctNum;

        #endregion

        /// <summary>
        /// Shared test state fetched in OnInitWidget: TestCount, current word and question type,
        /// the answer log and the correct-answer streak.
        /// </summary>
        private UnitTestingProxy _proxy;

        /// <summary>
        /// The view comes from an "as" cast, so a view component of another type leaves _view null
        /// and the first member access on it throws.
        /// </summary>
        public UnitTestingUnderSeaFishingSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as UnitTestingUnderSeaFishingSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_ScreenMask.transform, typeof(UI_Frm_ScreenMaskView),
                UIs.FrmScreenMask);
        }

        public override List<IProxy> RegisterProxies()
        {
            // The base call runs first; the fishing proxy is then appended to _iProxy, and that
            // list is returned.
            base.RegisterProxies();
            _iProxy.Add(new UnitTestingUnderSeaFishingProxy());
            return _iProxy;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // No commands are registered; the scene reacts only to the notices listed in
            // ListenNotices.
            return new Dictionary<string, Type>();
        }

        public override List<string> ListenNotices()
        {
            // Same pattern as RegisterProxies: the base entries come first, then the three fishing
            // notices are appended to _listenNotices.
            base.ListenNotices();

            _listenNotices.Add("unittestingunderseafishingcmds_character_voice_end");
            _listenNotices.Add("unittestingunderseafishingcmds_click_fish");
            _listenNotices.Add("unittestingunderseafishingcmds_right_fish_item");

            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                // After a click, StopTip has already set _isAllowClick to false, so this voice end
                // only releases the waits on _isPlayingWordOnFish; between questions it also
                // restarts the idle tip timer from zero.
                case "unittestingunderseafishingcmds_character_voice_end":
                    if (_isAllowClick)
                    {
                        _isTipping = true;
                        _guideTime = 0;
                    }

                    _isPlayingWordOnFish = false;
                    break;
                case "unittestingunderseafishingcmds_click_fish":
                    // args[0] must be a fish widget, or the cast throws; no word is passed, so the
                    // AR result display gets null.
                    OnClickFish(((UtUfFishBaseWidget) args[0]));
                    break;
                case "unittestingunderseafishingcmds_right_fish_item":
                    _rightFishItem = ((UtUfFishBaseWidget) args[0]);
                    break;
            }
        }


        public override void OnInitWidget()
        {
            // The proxy must be fetched here before the intro chain reaches StartQuestion, which
            // reads _proxy.TestCount.
            RegisterBlock<UtUfFishBlock>(_view);
            _duobaoWidget = AddWidget<UtUfDuobaoWidget>(_view.Duo_bao.transform);
            AppCore.UI.Show(UIs.WndUnderSeaFishingImagineBox);
            //添加练习题统计
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy");
            _proxy.IsUnderSeaFishing = true;
            // Runs on the current scene's coroutine list; StartGameInitialization chains
            // InitializationSequence on the same list.
            _coroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, StartGameInitialization());

            App.Main.EffectManager.PlayHolders("海底场景特效", _view.SceneEffect);
            SendNotification("audioplaymanagercmds_play_bgm",
                "unittestingunderseafishing.seg/audio/bgm/bgmcgcs099.ogg");

            Audio.Sound.PlayAsync(
                "unittestingunderseafishing.seg/audio/sound/sfxcgcs150.ogg", Token, true);
        }

        /// <summary>
        /// Plays the opening sound and the "Hungry" trigger, waits 2 s, then starts the speaking
        /// animation and voice before handing over to the main sequence.
        /// </summary>
        private IEnumerator StartGameInitialization()
        {
            // 播放初始音效
            Audio.Sound.PlayAsync(
                "unittestingunderseafishing.seg/audio/sound/sfxcgcs104.ogg", Token);
            _view.Tai_Yi_Animator.SetTrigger("Hungry");

            // 等待2秒
            yield return Coro.Wait(2f);

            _duobaoWidget.PlaySpeakAnimation();
            Audio.Voice.PlayAsync("unittestingunderseafishing.seg/audio/voice/vcs08001.ogg", Token);
            // 启动主初始化序列
            _coroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, InitializationSequence());
        }

        /// <summary>
        /// Waits 3.5 s for the intro voice, 0.1 s after the walk starts, and 1.5 s for the camera,
        /// so the first question appears about 7.1 s after OnInitWidget.
        /// </summary>
        private IEnumerator InitializationSequence()
        {
            // 语音播放中
            // 等待语音播放完

            yield return Coro.Wait(3.5f);

            _duobaoWidget.PlayWalkAnimation();

            yield return Coro.Wait(0.1f);

            // The 1 s turn overlaps the 1.5 s camera move; the final 1.5 s wait covers both.
            DoInitialRotation(1f);
            var camera = _view.MainCamera;
            // Move
            if (camera != null)
                camera.transform.DOMove(new Vector3(0f, 19.53f, 4.6299f), 1.5f)
                    .SetEase(Ease.OutQuad);

            yield return Coro.Wait(1.5f);

            // The frame loop is added only after the intro, so the idle tip timer cannot run
            // during it.
            _updateITimeHandler =
                SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnUpdate, true);
            StartQuestion();
        }

        /// <summary>
        /// LocalAxisAdd adds 180° to each object's current local rotation, turning it around;
        /// SettleMent later brings all three back to zero with RotateMode.Fast.
        /// </summary>
        private void DoInitialRotation(float duration)
        {
            _duobaoWidget.NormalDuoBao.transform.DOLocalRotate(new Vector3(0, 180f, 0), duration, RotateMode.LocalAxisAdd);
            _duobaoWidget.NewDuoBao.transform.DOLocalRotate(new Vector3(0, 180f, 0), duration, RotateMode.LocalAxisAdd);
            _view.Tai_Yi.transform.DOLocalRotate(new Vector3(0, 180f, 0), duration, RotateMode.LocalAxisAdd);
        }

        // 开始答题
        private void StartQuestion()
        {
            // _finishCount rises on every counted click. With a TestCount of 5, the StartQuestion
            // call after the fifth answer goes into settlement instead of asking a sixth question.
            if (_finishCount >= _proxy.TestCount)
            {
                SendNotification("unittestingunderseafishingcmds_hide_item_word", true);
                // 游出去
                SendNotification("unittestingunderseafishingcmds_unit_testing_under_sea_fishing_make_fish_swim_away");
                SettleMent();
                return;
            }

            if (_isAR)
            {
                OpenARScanResult();
            }
            else
            {
                AppCore.UI.Show(UIs.WndUnderSeaFishingImagineBox);
                SendNotification("unittestingunderseafishingcmds_show_question", true);
            }

            SendNotification("unittestingunderseafishingcmds_show_item_word");

            // Clicks open 0.5 s after the question is shown; OnClickFish's guard drops earlier
            // non-AR clicks.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { _isAllowClick = true; }, 0.5f, true);
        }

        /// <summary>
        /// 游戏结算
        /// </summary>
        private void SettleMent()
        {
            _duobaoWidget.PlayWalkAnimation();
            // 播放完整题结算动画
            Sequence seq = DOTween.Sequence();

            // The three joined rotations run together for 1 s; both appended callbacks run once
            // they end.
            seq.Join(_duobaoWidget.NormalDuoBao.transform
                .DOLocalRotate(new Vector3(0, 0f, 0), 1f, RotateMode.Fast).SetEase(Ease.OutBack));
            seq.Join(_duobaoWidget.NewDuoBao.transform
                .DOLocalRotate(new Vector3(0, 0f, 0), 1f, RotateMode.Fast).SetEase(Ease.OutBack));
            seq.Join(_view.Tai_Yi.transform.DOLocalRotate(new Vector3(0, 0f, 0), 1f, RotateMode.Fast)
                .SetEase(Ease.OutBack));
            seq.AppendCallback(() =>
            {
                // Eating ending: the shadow hides at 2 s with the chewing sounds, shows again at
                // 3.48 s, and the game finishes at 6.5 s. Surprise ending: the effect plays at 0.3
                // s and 0.8 s, and the game finishes at 3 s.
                if (_correctNum > 0)
                {
                    _view.Tai_Yi_Animator.SetTrigger("Eat");
                    _view.Bucket_Animator.SetTrigger("Eat");
                    // These delayed routines run through ChineseCharacterUtility.StartCor, not the
                    // scene coroutine list, and no id is kept for them.
                    ChineseCharacterUtility.StartCor(DelayedHideShadow(2f));
                    _duobaoWidget.PlaHappyAnimation();
                    //太一吃饭的声音
                    Audio.Sound.PlayAsync(
                        "unittestingunderseafishing.seg/audio/sound/sfxcgcs159.ogg", Token);
                    ChineseCharacterUtility.StartCor(DelayedShowShadow(3.48f));
                    ChineseCharacterUtility.StartCor(DelayedFinishGame(6.5f));
                }
                else
                {
                    _view.Tai_Yi_Animator.SetTrigger("Suprise");
                    ChineseCharacterUtility.StartCor(DelayedPlaySupriseEffect(0.3f));
                    ChineseCharacterUtility.StartCor(DelayedPlaySupriseEffect(0.8f));
                    _duobaoWidget.PlaySpeakAnimation();
                    //哪里去了的声音+动画
                    Audio.Voice.PlayAsync("unittestingunderseafishing.seg/audio/voice/vcs05005.ogg",
                        Token);
                    ChineseCharacterUtility.StartCor(DelayedFinishGame(3f));
                }

                SendNotification("unittestingunderseafishingcmds_set_settle_effect");
            });
            // SetLink ties the settlement sequence to Tai_Yi's GameObject lifetime.
            seq.SetLink(_view.Tai_Yi.gameObject);

            // Callbacks take no time, so the camera move starts in the same step as the ending
            // callback, 1 s into the sequence.
            seq.AppendCallback(() =>
            {
                var camera = _view.MainCamera;
                // Move
                if (camera != null)
                    camera.transform.DOMove(new Vector3(0.9f, 16.06f, 3.22f), 1.5f)
                        .SetEase(Ease.OutQuad).SetLink(camera);
            });
        }

        private IEnumerator DelayedFinishGame(float delay)
        {
            yield return Coro.Wait(delay);
            FinishGame();
        }

        private IEnumerator DelayedPlaySupriseEffect(float delay)
        {
            yield return Coro.Wait(delay);
            App.Main.EffectManager.PlayHolders("太一惊讶特效", _view.SupriseEffect);
        }

        private IEnumerator DelayedShowShadow(float delay)
        {
            yield return Coro.Wait(delay);
            _duobaoWidget.ShowShadow();
        }

        /// <summary>
        /// Asks for the character voice after a delay; that voice's end notice turns tipping back
        /// on, which lets the reminder in OnUpdate repeat.
        /// </summary>
        private IEnumerator DelayedPlayGuideVoice(float delay)
        {
            yield return Coro.Wait(delay);
            SendNotification("unittestingunderseafishingcmds_play_character_voice");
        }

        private IEnumerator DelayedHideShadow(float delay)
        {
            yield return Coro.Wait(delay);
            _duobaoWidget.HideShadow();
            //噜噜噜，好吃忙的声音
            Audio.Voice.PlayAsync("unittestingunderseafishing.seg/audio/voice/vcs05006.ogg", Token);
            Audio.Sound.PlayAsync(
                "unittestingunderseafishing.seg/audio/sound/sfxcgcs160.ogg", Token);
        }

        /// <summary>
        /// In AR mode a null fish means a wrong scan, and word is only passed on to the result
        /// display. In normal mode fish must not be null, because fish.Word is read.
        /// </summary>
        private void OnClickFish(UtUfFishBaseWidget fish, string word = null)
        {
            if (_isAR)
            {
                if (fish != null)
                {
                    StopTip();
                    _hasSucceeded = true;
                    // The AR branch does not check _isAllowClick; each non-null hit counts as a
                    // finished question.
                    _finishCount++;
                    SendNotification("arquestionadditioncmds_hide_question");
                    SendNotification("arquestionadditioncmds_show_question_result", word, true);
                    // The result stays on screen for 1 s before the voice and catch coroutines
                    // start; SetLink drops the callback if the view is destroyed first.
                    DOTween.Sequence().AppendInterval(1f).AppendCallback(() =>
                    {
                        SendNotification("arquestionadditioncmds_hide_question_result");
                        _coroutineVoiceID =
                            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ClickFishPlayVoiceIEnumerator(true));
                        _coroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,
                            ClickFishIEnumerator(true, fish));
                    }).SetLink(_view.gameObject);

                    // _finishCount has already been increased, so the scan is hidden as soon as
                    // the last question is answered, before the catch animation plays.
                    if (_finishCount >= _proxy.TestCount)
                    {
                        SendNotification("arquestionadditioncmds_hide_scan");
                    }
                }
                else
                {
                    // A wrong AR scan records a wrong answer and resets the streak, but
                    // _finishCount does not change, so the same question is scanned again after 1
                    // s.
                    _proxy.AddAnswerData(AnswerResultType.答错, false);
                    _proxy.StreakOfCorrectAnswers = 0;
                    SendNotification("arquestionadditioncmds_show_question_result", word, false);
                    DOTween.Sequence().AppendInterval(1f).AppendCallback(OpenARScanResult)
                        .SetLink(_view.gameObject);
                }
            }
            else
            {
                if (!_isAllowClick)
                {
                    return;
                }

                StopTip();
                var isRight = fish.Word == _proxy.GetCurrentWord();
                if (isRight)
                {
                    // 游戏结算的时候 需要太一吃点心
                    _hasSucceeded = true;
                }

                // Counted whether right or wrong, so each question gets exactly one non-AR
                // attempt.
                _finishCount++;
                fish.WordTranDoScale(isRight);
                _coroutineVoiceID =
                    SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ClickFishPlayVoiceIEnumerator(isRight));
                _coroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,
                    ClickFishIEnumerator(isRight, fish));
            }
        }

        /// <summary>
        /// Blocks question clicks on the fishing proxy until ClickFishIEnumerator ends. A right
        /// answer asks for the phrase and character voices here. A wrong answer asks for none, so
        /// the loop waits until the voice that the wrong branch of ClickFishIEnumerator requests
        /// ends.
        /// </summary>
        private IEnumerator ClickFishPlayVoiceIEnumerator(bool isRight)
        {
            AppCore.Facade.GetProxy<UnitTestingUnderSeaFishingProxy>("UnitTestingUnderSeaFishingProxy")
                .couldClickQuestion = false;
            _isPlayingWordOnFish = true;
            if (isRight)
            {
                SendNotification("unittestingunderseafishingcmds_play_pharse_voice");
                SendNotification("unittestingunderseafishingcmds_set_question_answer_state");
                SendNotification("unittestingunderseafishingcmds_play_character_voice");
            }

            while (_isPlayingWordOnFish)
            {
                yield return null;
            }

            SendNotification("unittestingunderseafishingcmds_hide_question");
            // Passes isRight so the word-hiding handler can tell a right answer from a wrong one.
            SendNotification("unittestingunderseafishingcmds_hide_item_word", isRight);
        }

        private IEnumerator ClickFishIEnumerator(bool isRight, UtUfFishBaseWidget fish)
        {
            if (isRight)
            {
                // Right path: turn toward the fish, cast, reel in while the fish struggles, fly it
                // into the bucket, update progress and streak, record the answer, then ask the
                // next question.
                _correctNum++;

                // 记录点击时鱼的世界位置
                Vector3 modifiedPosition = fish.transform.position;

                // 停止鱼的游动
                fish.StopSwimming();
                //扔钩子时，童音的声音
                Audio.Voice.PlayAsync(
                    "unittestingunderseafishing.seg/audio/sound/sfxcgcs151.ogg", Token);

                // 在扔竿之前，让玩家转身看向鱼（确保不会扔飞）
                Vector3 currentEuler = _view.Duo_bao.transform.localEulerAngles;

                // Zeroing y keeps only the horizontal part of the direction to the fish.
                Vector3 direction = modifiedPosition - _view.Duo_bao.transform.position;
                direction.y = 0; // 忽略上下方向，只水平面旋转

                // 计算目标Y轴角度
                float targetYRotation = Mathf.Atan2(direction.z, direction.x) * Mathf.Rad2Deg + 180;

                // The angle is applied to the X euler component of the rod pose below, so the
                // clamp is centred on the current local X.
                float maxRotateAngle = 45;
                float currentX = _view.Duo_bao.transform.localEulerAngles.x;

                // 限制范围
                currentX = currentX > 180 ? currentX - 360 : currentX;
                targetYRotation = targetYRotation > 180 ? targetYRotation - 360 : targetYRotation;

                targetYRotation =
                    Mathf.Clamp(targetYRotation, currentX - maxRotateAngle, currentX + maxRotateAngle);

                targetYRotation = targetYRotation < 0 ? targetYRotation + 360 : targetYRotation;

                _view.Duo_bao.transform.DOLocalRotate(
                    new Vector3(targetYRotation, 90f, -270f), 0.3f);

                // The cast starts 0.2 s into the 0.3 s turn, so the two overlap a little.
                yield return Coro.Wait(0.2f);

                // 扔杆动作
                yield return _duobaoWidget.ThrowRope(modifiedPosition);

                // 收杆动作
                _duobaoWidget.RetrieveRope();

                // The time limit for the fish to face the pole. Any time left is still waited, so
                // the step takes about 0.6 s. Example: the fish faces the pole after 0.2 s, so 0.4
                // s more is waited.
                float time = 0.6f;
                fish.PlayStruggleAnimation();

                if (Random.Range(0, 2) == 0)
                    Audio.Sound.PlayAsync(
                        "unittestingunderseafishing.seg/audio/sound/sfxcgcs154.ogg",
                        Token);
                else
                    Audio.Sound.PlayAsync(
                        "unittestingunderseafishing.seg/audio/sound/sfxcgcs155.ogg",
                        Token);

                // PlayTalk is async void and is not awaited, so the talk voice plays alongside the
                // rest of the catch.
                PlayTalk();
                
                _view.Tai_Yi_Animator.SetTrigger("Happy");

                // 等待鱼面向鱼竿或超时
                while (!fish.LookAtPole(_view.Duo_bao.transform.position) && time > 0f)
                {
                    yield return null; // 等待下一帧
                    time -= Time.deltaTime; // 更新剩余时间
                }

                if (time > 0f)
                {
                    yield return Coro.Wait(time);
                }

                // 收竿，回正
                Quaternion targetRotation = Quaternion.Euler(new Vector3(-90f, 90f, -270));
                _view.Duo_bao.transform.DORotateQuaternion(targetRotation, 0.3f);

                // Detaching the model lets CatchFishOnRight move it along a world-space path
                // without its old parent.
                fish.fishModel.SetParent(null);
                yield return CatchFishOnRight(fish);
                SendNotification("segmentunittestingcmds_update_progress_bar", true, true);
                Audio.Sound.Play("unittestingcommon.seg/audio/sound/sfxcgcs004.ogg");
                float finalWaitTimeBeforeNext = 0.5f;

                // The streak grows by one and praise shows at every multiple of 3. Reaching 6
                // resets it, so praise shows at 3 and 6 and then starts over. Example: streak 3 on
                // a middle question shows praise and waits 1.8 s; on the last question it waits 1
                // s first and 0 s after.
                _proxy.StreakOfCorrectAnswers++;
                var isLastQuestion = _finishCount >= _proxy.TestCount;
                if (_proxy.StreakOfCorrectAnswers > 0 && _proxy.StreakOfCorrectAnswers % 3 == 0)
                {
                    if (isLastQuestion)
                    {
                        yield return Coro.Wait(1f);
                    }

                    SendNotification("settlementcmds_show_continuous_likes",
                        _proxy.StreakOfCorrectAnswers);
                    finalWaitTimeBeforeNext = isLastQuestion ? 0 : 1.8f;

                    if (_proxy.StreakOfCorrectAnswers >= 6)
                    {
                        _proxy.StreakOfCorrectAnswers = 0;
                    }
                }

                yield return Coro.Wait(finalWaitTimeBeforeNext);
                // The answer is recorded only after all waits, so the proxy's data lags the click
                // by the length of the animation.
                _proxy.AddAnswerData(AnswerResultType.答对, true);
                _isNextPlayRight = !_isNextPlayRight;
            }
            else
            {
                // Wrong path: the fish escapes, the streak resets, the characters react, the right
                // word is shown and voiced, and then the answer is recorded.
                Audio.Sound.PlayAsync(
                    "unittestingunderseafishing.seg/audio/sound/sfxcgcs158.ogg", Token);

                yield return fish.Escape(_duobaoWidget);
                _proxy.StreakOfCorrectAnswers = 0;
                _duobaoWidget.PlaShakeAnimation();
                _view.Tai_Yi_Animator.SetTrigger("Sad");
                SendNotification("unittestingunderseafishingcmds_play_pharse_voice");
                SendNotification("unittestingunderseafishingcmds_set_question_answer_state");

                float waitTime = 1f;
                AnswerQuestionType currentQuest = _proxy.GetCurrentQuest();
                // For AnswerQuestionType.听音辫字判断 the right/wrong state and character voice go out
                // through notices with false, with a longer 1.7 s wait; other types play the
                // common wrong-answer voice.
                if (currentQuest == AnswerQuestionType.听音辫字判断)
                {
                    waitTime = 1.7f;
                    SendNotification("unittestingunderseafishingcmds_set_answer_right_or_error", false);
                    SendNotification("unittestingunderseafishingcmds_play_character_voice", false);
                }
                else
                {
                    Audio.Voice.PlayAsync("unittestingcommon.seg/audio/voice/vfx02007.ogg", Token);
                }

                yield return Coro.Wait(waitTime);
                SendNotification("unittestingunderseafishingcmds_show_right_item_word");
                // 当_isPlayingWordOnFish播放的时候禁用点击
                _isPlayingWordOnFish = true;
                if (currentQuest != AnswerQuestionType.听音辫字判断)
                {
                    SendNotification("unittestingunderseafishingcmds_play_character_voice");
                }

                while (_isPlayingWordOnFish)
                {
                    yield return null;
                }

                SendNotification("segmentunittestingcmds_update_progress_bar", false);
                yield return Coro.Wait(0.5f);
                _proxy.AddAnswerData(AnswerResultType.答错, !_isAR);
                _isNextPlayRight = false;
            }

            // Question clicks are only re-enabled here, once either path has fully finished, just
            // before the next question.
            AppCore.Facade.GetProxy<UnitTestingUnderSeaFishingProxy>("UnitTestingUnderSeaFishingProxy")
                .couldClickQuestion = true;
            StartQuestion();
        }

        /// <summary>
        /// Waits 0.7 s, then flies the fish into the bucket over 0.8 s while it shrinks to zero.
        /// Splash at 1.2 s, fish reset at 1.7 s, done at 2.7 s.
        /// </summary>
        private IEnumerator CatchFishOnRight(UtUfFishBaseWidget fish)
        {
            yield return Coro.Wait(0.7f);
            App.Main.EffectManager.PlayHolders("鱼飞入桶特效", fish._flytowaterEffect);

            Vector3[] storedPosition = new Vector3[4];
            storedPosition[0] = fish.fishModel.position;
            storedPosition[2] = _view.Bucket_Animator.transform.position + _view.Bucket_Animator.transform.up * 0.5f;
            storedPosition[3] = _view.Bucket_Animator.transform.position;
            // The second waypoint lies 70% of the way from the fish to the point above the bucket,
            // with z forced to 3. Example: fish at (0,0,0) and the point above the bucket at
            // (10,5,0) give (7,3.5,3).
            storedPosition[1] =
                storedPosition[0] + (storedPosition[2] - storedPosition[0]) *
                0.7f;
            storedPosition[1].z = 3f;

            // Kills the model's running tweens so the scale and path tweens below are the only
            // ones moving it.
            fish.fishModel.DOKill();
            Audio.Sound.PlayAsync("unittestingunderseafishing.seg/audio/sound/sfxcgcs156.ogg",
                Token);
            fish.fishModel.DOScale(0f, 0.8f).SetEase(Ease.Linear)
                .SetLink(fish.fishModel.gameObject);

            fish.fishModel.DOPath(storedPosition, 0.8f, PathType.CatmullRom, PathMode.Full3D)
                .SetLookAt(0.01f).OnComplete(() => { _duobaoWidget.RetrieveRope(); })
                .SetLink(fish.fishModel.gameObject).OnWaypointChange((i) =>
                {
                    // Waypoint 2 is the point above the bucket; the bucket is killed first, then
                    // pops to 1.2 over 0.1 s and settles back to 1 over 0.2 s.
                    if (i == 2)
                    {
                        _view.Bucket_Animator.transform.DOKill();
                        _view.Bucket_Animator.transform.DOScale(1.2f, 0.1f).SetEase(Ease.OutQuad)
                            .OnComplete(
                                () => { _view.Bucket_Animator.transform.DOScale(1f, 0.2f).SetEase(Ease.InQuad); });
                    }
                });

            yield return Coro.Wait(0.5f);
            App.Main.EffectManager.PlayHolders("水花特效", _view.BucketEffect);
            Audio.Sound.PlayAsync(
                "unittestingunderseafishing.seg/audio/sound/sfxcgcs155.ogg", Token);
            yield return Coro.Wait(0.5f);

            SendNotification("unittestingunderseafishingcmds_reset_fish", fish, true);

            yield return Coro.Wait(1f);
        }

        public async void PlayTalk()
        {
            // The two clips alternate after a random first choice. Example: with a first pick of
            // 1, the next index is (1 + 1) % 2 = 0.
            var talk = new[]
                {"unittestingunderseafishing.seg/audio/voice/vcs05002.ogg", "unittestingunderseafishing.seg/audio/voice/vcs05004.ogg"};
            int index;
            if (_lastPlayedIndex == -1) //如果是第一次随机选择
            {
                index = Random.Range(0, talk.Length);
            }
            else
            {
                index = (_lastPlayedIndex + 1) % talk.Length;
            }

            _lastPlayedIndex = index;

            var playClip = await Audio.Voice.PlayAsync(talk[index], Token);
            // If the clip does not load, the method returns at once. Otherwise the delay only
            // keeps the method alive for the clip's length, and SuppressCancellationThrow makes a
            // cancelled Token end it quietly.
            if (playClip != null)
            {
                var clipLength = playClip.Length;

                await UniTask.Delay(TimeSpan.FromSeconds(clipLength), false, PlayerLoopTiming.Update, Token)
                    .SuppressCancellationThrow();
            }
        }

        /// <summary>
        /// Uses Time.deltaTime, not its time parameter. After more than 5 idle seconds,
        /// StopTip(false, false) resets the timer and stops tipping without blocking clicks or
        /// stopping audio. The reminder voice and guide animation then play, and the character
        /// voice 1.5 s later turns tipping on again through the voice-end notice.
        /// </summary>
        private void OnUpdate(float time)
        {
            if (!_isAllowClick)
                return;

            if (_isTipping)
            {
                _guideTime += Time.deltaTime;
                if (_guideTime > 5)
                {
                    StopTip(false, false);
                    Audio.Voice.PlayAsync("unittestingunderseafishing.seg/audio/voice/vcs08003.ogg", Token);
                    ChineseCharacterUtility.StartCor(DelayedPlayGuideVoice(1.5f));
                    SendNotification("unittestingunderseafishingcmds_unit_testing_under_sea_fishing_guide_animation");
                }
            }
        }

        /// <summary>
        /// The defaults block clicks and stop all voice and character-voice audio, as a click
        /// needs; OnUpdate passes false twice to reset only the timer.
        /// </summary>
        private void StopTip(bool isSetClickFalse = true, bool isStopAudio = true)
        {
            _guideTime = 0;
            _isTipping = false;
            if (isSetClickFalse)
            {
                _isAllowClick = false;
            }

            if (isStopAudio)
            {
                Audio.Voice.StopAll();
                Audio.CharacterVoice.StopAll();
            }
        }


        protected override void ClickReturnButton()
        {
            // Stops tips and the frame loop before the base return, so OnUpdate cannot fire on a
            // scene that is closing.
            StopTip();
            if (_updateITimeHandler != null)
                SGlobal.CurrentScene?.Time?.Remove(_updateITimeHandler);


            base.ClickReturnButton();
        }
    }
}
