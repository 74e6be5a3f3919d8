/*
 * Runs the catch-fish unit test scene as a PureMVC mediator. Loading the window and the character
 * leads to StartGame, and StartGame plays the boat intro. StartQuestion then loops: each question
 * waits for a fish click, or for an AR scan result, which OnClickFish turns into two parallel
 * coroutines. One coroutine handles the voice and the other the catch, and the catch coroutine
 * calls StartQuestion again. Once _finishCount reaches the proxy's TestCount, EndProcess plays the
 * settlement and calls FinishGame. Shared flags (_isAllowClick, _isTipping, _isPlayingWordOnFish)
 * link the frame loop, notification handlers and coroutines, and the character-voice-end notice is
 * what releases the coroutines' wait loops.
 */
using System;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using PureMVC.Interfaces;
using static ILRuntime.Redstone.ILRSCoroutine;
using App.Main;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingCatchFishSceneMediator : UnitTestingBaseMediator
    {
        public const string NAME = "UnitTestingCatchFishSceneMediator";

        private readonly UnitTestingCatchFishSceneView _view;
        private readonly SScene _sscene;

        private UtCfDuobaoWidget _duobaoWidget;
        private UtCfXiaodidaWidget _xiaodidaWidget;

        /// <summary>
        /// Answered-question counter compared against TestCount. Outside AR it rises on every
        /// accepted click, right or wrong; in AR it rises only on a correct scan.
        /// </summary>
        private int _finishCount;
        /// <summary>
        /// Set by any single correct answer and never cleared, so EndProcess shows the success
        /// ending if at least one answer was right.
        /// </summary>
        private bool _hasSucceeded;

        /// <summary>
        /// While true and clicks are allowed, OnUpdate accumulates _guideTime and replays the
        /// character voice after five seconds of inactivity.
        /// </summary>
        private bool _isTipping;
        private bool _isAllowClick;
        private bool _isPlayingWordOnFish;
        /// <summary>
        /// Flipped on every correct catch and cleared on a wrong one. CatchFishOnRight reads it
        /// before the flip, so the extra reactions play on the 2nd, 4th, … consecutive correct
        /// catch.
        /// </summary>
        private bool _isNextPlayRight;
        private float _guideTime;

        private ITimeHandler _updateITimeHandler;
        private UtCfFishBaseWidget _rightFishItem;  // AR模式下鱼缸会放正确答案的鱼
        /// <summary>
        /// Only the most recently started coroutines are tracked; starting a new one overwrites the
        /// ID, so RemoveEvent can stop only the latest pair.
        /// </summary>
        private CoroutineID _coroutineVoiceID;
        private CoroutineID _coroutineID;

        public UnitTestingCatchFishSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as UnitTestingCatchFishSceneView;
            _sscene = scene;
        }
        
        public override List<IProxy> RegisterProxies()
        {
            base.RegisterProxies();
            // Adds this scene's proxy to the list the base call filled; the base keeps and returns
            // the same list.
            _iProxy.Add(new UnitTestingCatchFishProxy());
            return _iProxy;
        }

        public override void OnInitWidget()
        {
            base.OnInitWidget();
            // The fishing widget must exist before the intro runs, because StartProcess calls
            // TalkAndHold on it.
            _duobaoWidget = AddWidget<UtCfDuobaoWidget>(_view.DuoBao.transform);
            _duobaoWidget.waterEffect = _view.LineWaterEffect;

            if (_isAR)
            {
                // In AR mode questions come through the AR question panel, so the word camera is
                // turned off here.
                AppCore.UI.Show(UIs.WndQuestionPanelAR);
                _view.WordCamera.gameObject.SetActive(false);
                return;
            }
        }

        protected override void OnRegistered()
        {
            base.OnRegistered();
            // Registers the fish block on the view; the notifications it handles (show/hide item
            // word, reset fish, play voices) are sent from the steps below.
            RegisterBlock<UtCfFishBlock>(_view);

            // Background music type is None when the entrance type is 大地图 and Training otherwise.
            SendNotification("audioplaymanagercmds_play_bgm",
                "unittestingcatchfish.seg/audio/bgm/bgmcgcs098.ogg",
                _unitTestingProxy.EntranceType == EntranceType.大地图 ? BgmAudioType.None : BgmAudioType.Training);
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            RemoveEvent();
        }

        protected override void StopGame()
        {
            if (_isAR)
            {
                AppCore.UI?.Hide(UIs.WndQuestionPanelAR);
            }

            AppCore.UI?.Hide(UIs.WndUnitCatchFish);
            RemoveEvent();
        }

        /// <summary>
        /// Stops the tracked coroutines and the frame loop. The null-conditional calls let it run
        /// after the current scene or its services are gone, and it is called from both OnRemoved
        /// and StopGame.
        /// </summary>
        private void RemoveEvent()
        {
            if (_coroutineID != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_coroutineID);
            }

            if (_coroutineVoiceID != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_coroutineVoiceID);
            }

            if (_updateITimeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_updateITimeHandler);
            }
        }

        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("unittestingcatchfishcmds_character_voice_end");
            _listenNotices.Add("unittestingcatchfishcmds_click_fish");
            _listenNotices.Add("unittestingcatchfishcmds_right_fish_item"); // AR模式下鱼缸放正确答案的鱼
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            
            switch (name)
            {
                // The end of a character voice either restarts the idle-tip timer (only while
                // clicks are allowed) or, by clearing _isPlayingWordOnFish, ends the wait loops in
                // the click coroutines.
                case "unittestingcatchfishcmds_character_voice_end":
                    if (_isAllowClick)
                    {
                        _isTipping = true;
                        _guideTime = 0;
                    }
                    _isPlayingWordOnFish = false;
                    break;
                case "unittestingcatchfishcmds_click_fish":
                    OnClickFish((UtCfFishBaseWidget)args[0]);
                    break;
                case "unittestingcatchfishcmds_right_fish_item":
                    // Stored for ArScanResult, which passes this fish to OnClickFish when the
                    // scanned word matches.
                    _rightFishItem = (UtCfFishBaseWidget)args[0];
                    break;
            }
        }

        protected override void ClickReturnButton()
        {
            // Clears the tip state and click permission and stops voices before leaving, so no
            // replay is triggered during the return.
            StopTip();
            
            if (_updateITimeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_updateITimeHandler);
            }

            base.ClickReturnButton();
        }

        private void StartGame()
        {
            // Announces readiness to other listeners before the intro coroutine starts; its ID
            // goes into _coroutineID so RemoveEvent can stop it.
            AppCore.Caster.Send("UnitTestingCatchFishScene.Ready", null);
            _coroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, StartProcess());
        }

        private IEnumerator StartProcess()
        {
            // Both objects are looked up by name in the loaded scene; a missing one makes
            // .transform throw and stops the coroutine.
            Transform boatTran = GameObject.Find("船").transform;
            Transform tra = GameObject.Find("船入场位置").transform;
            // The move takes 0.8 s and the rotation runs from 0.4 s to 0.6 s, so the 0.8 s wait
            // below covers both before the sway loop starts.
            boatTran.DOMove(tra.position, 0.8f).SetLink(boatTran.gameObject);
            boatTran.DORotate(tra.eulerAngles, 0.2f).SetDelay(0.4f).SetLink(boatTran.gameObject);
            yield return Coro.Wait(0.8f);
            Vector3 rotation = boatTran.localEulerAngles; //设置初始的欧拉角
            bool isStart = true;
            // Endless sway: the outer sequence restarts forever. Each 0.8 s rotate tween yoyos
            // twice (1.6 s), and the inserted roll, pitch and small backward drift tweens overlap
            // it from time 0 and 0.8. SetLink kills it with the boat object.
            DOTween.Sequence()
                .Append(boatTran.DOBlendableLocalRotateBy(Vector3.up * 1, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear)
                    .OnUpdate(() =>
                    {
                        // 执行第二条动画的时候，欧拉角度会改变，后面计算欧拉角的时候读的时候按第一条动画取反会导致操作的欧拉角偏移
                        // 所以执行第二条的时候，需要把欧拉角重置初始的欧拉角，不然就会产生物体上下浮动的动画
                        if (!isStart)
                        {
                            return;
                        }

                        isStart = false;
                        if (boatTran != null)
                        {
                            boatTran.localEulerAngles = rotation;
                        }
                    }).OnComplete(() =>
                    {
                        isStart = true;
                    })).Append(boatTran.DOBlendableLocalRotateBy(Vector3.up * -1, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                .Insert(0, boatTran.DOBlendableLocalRotateBy(Vector3.forward * 1, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                .Insert(0.8f, boatTran.DOBlendableLocalRotateBy(Vector3.forward * 1, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                .Insert(0, boatTran.DOBlendableLocalRotateBy(Vector3.right * 1, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                .Insert(0.8f, boatTran.DOBlendableLocalRotateBy(Vector3.right * 1, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                .Insert(0, boatTran.DOBlendableLocalMoveBy(Vector3.forward * -0.01f, 1.6f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                .SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).OnStart(() =>
                {
                }).SetLink(boatTran.gameObject);
            // _xiaodidaWidget is set in LoadTaiyi, which LoadObj awaits before StartGame. If
            // loading returned early, LoadObj does not call StartGame.
            yield return Coro.Wait(_xiaodidaWidget.PlayHungry());

            yield return _duobaoWidget.TalkAndHold();

            // AR模式无需鱼缸动画
            if (!_isAR)
            {
                // The frame loop only drives the idle-tip timer, which AR mode does not use.
                _updateITimeHandler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnUpdate);
            }

            StartQuestion();
        }

        /// <summary>
        /// Starts the next question or, once TestCount is reached, the ending. For example, with
        /// TestCount 3, the fourth call goes to EndProcess.
        /// </summary>
        private void StartQuestion()
        {
            if (_finishCount >= _unitTestingProxy.TestCount)
            {
                // Hides all item words before the settlement camera move.
                SendNotification("unittestingcatchfishcmds_hide_item_word", true);
                _coroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, EndProcess(_hasSucceeded));
                return;
            }

            if (_isAR)
            {
                OpenARScanResult();
            }
            else
            {
                SendNotification("unittestingcatchfishcmds_show_question", true);
                // Lowers the background music while the question is shown; OnClickFish restores it
                // with 1f.
                AppCore.Facade.SendNotification("audioplaymanagercmds_set_bgm_volume", 0.6f, 0.5f);
            }

            SendNotification("unittestingcatchfishcmds_show_item_word");
            // Clicks open only after a 0.5 s delay, so a click in the first half second of a new
            // question is ignored by OnClickFish outside AR.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _isAllowClick = true;
            }, 0.5f);
        }

        /// <summary>
        /// Settlement sequence: it stops voices and the frame loop, then moves and zooms the main
        /// camera over 0.5 s. It next plays the success or failure reaction and ends with
        /// FinishGame(false).
        /// </summary>
        private IEnumerator EndProcess(bool isSuccess)
        {
            Audio.Voice.StopAll();
            Audio.CharacterVoice.StopAll();

            if (_updateITimeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_updateITimeHandler);
            }
            
            Transform tra = GameObject.Find("结算相机位置").transform;
            _view.MainCamera_Transform.DOMove(tra.position, 0.5f).SetLink(_view.MainCamera_Transform.gameObject);

            Babybus.Evo.ScreenAdapter.CameraScreenAdapter sceneMaskAdaptation = _view.MainCamera_Transform.gameObject.GetComponent<Babybus.Evo.ScreenAdapter.CameraScreenAdapter>();
            // The CameraScreenAdapter component is destroyed before the field-of-view tween
            // starts.
            if (sceneMaskAdaptation != null) GameObject.Destroy(sceneMaskAdaptation);

            _view.MainCamera_Camera.DOFieldOfView(10, 0.5f).SetLink(_view.MainCamera_Transform.gameObject);
            yield return Coro.Wait(0.5f);
            if (isSuccess)
            {
                _xiaodidaWidget.eatingEffect.SetActive(true);
                SendNotification("segmentunittestingcmds_show_finish_effect");
                // When IsDrawCard returns true, the eating and talk sequence (about 8.3 s of
                // waits) is replaced by a 1 s wait.
                if (!IsDrawCard())
                {
                    _duobaoWidget.PlayHappy();
                    _xiaodidaWidget.PlayHappy();
                    _view.Bucket_Animator.SetTrigger("Eat");
                    yield return Coro.Wait(4.7f);
                    _xiaodidaWidget.PlayTalk();
                    Audio.Voice.PlayAsync("unittestingcatchfish.seg/audio/voice/vcs05006.ogg", Token);
                    yield return Coro.Wait(3.6f);
                }
                else
                {
                    yield return Coro.Wait(1);
                }
            }
            else
            {
                _duobaoWidget.PlaySad();
                _xiaodidaWidget.PlaySad();
                Audio.Voice.PlayAsync("unittestingcatchfish.seg/audio/voice/vcs05005.ogg", Token);
                yield return Coro.Wait(3);
            }
            FinishGame(false);
        }

        /// <summary>
        /// Frame-loop callback; it ignores its time argument and uses Time.deltaTime.
        /// </summary>
        private void OnUpdate(float time)
        {
            if (!_isAllowClick)
                return;
            if (_isTipping)
            {
                _guideTime += Time.deltaTime;
                // After more than 5 s, the timer resets and _isTipping turns false, but clicks
                // stay allowed and audio keeps playing. The voice-end notice then turns tipping
                // back on, so the prompt repeats about every 5 s plus the voice length.
                if (_guideTime > 5)
                {
                    StopTip(false, false);
                    SendNotification("unittestingcatchfishcmds_play_character_voice");
                }
            }
        }

        /// <summary>
        /// Defaults clear click permission and stop all voices; OnUpdate's replay passes false for
        /// both so the question stays answerable.
        /// </summary>
        private void StopTip(bool isSetClickFalse = true, bool isStopAudio = true)
        {
            _guideTime = 0;
            _isTipping = false;
            if (isSetClickFalse)
            {
                _isAllowClick = false;
            }
            if(isStopAudio)
            {
                Audio.Voice.StopAll();
                Audio.CharacterVoice.StopAll();
            }
        }

        /// <summary>
        /// Single entry for answers. In AR a non-null fish means correct (ArScanResult passes
        /// _rightFishItem only on a word match); outside AR the fish's word is compared to the
        /// proxy's current word.
        /// </summary>
        private void OnClickFish(UtCfFishBaseWidget fish, string word = null)
        {

            // Restores the music volume lowered in StartQuestion.
            AppCore.Facade.SendNotification("audioplaymanagercmds_set_bgm_volume", 1f, 0.5f);

            // AR模式更新逻辑
            if (_isAR)
            {
                if (fish != null)
                {
                    StopTip();
                    _hasSucceeded = true; // AR模式逻辑无需判断lbu.GetCurrentWord
                    _finishCount++;
                    SendNotification("arquestionadditioncmds_hide_question");
                    SendNotification("arquestionadditioncmds_show_question_result", word, true);

                    // The result stays visible for 1 s before the voice and catch coroutines
                    // start.
                    DOTween.Sequence().AppendInterval(1).AppendCallback(() =>
                    {
                        SendNotification("arquestionadditioncmds_hide_question_result");
                        _coroutineVoiceID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ClickFishPlayVoiceIEnumerator(true));
                        _coroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ClickFishIEnumerator(true, fish));
                    }).SetLink(_view.gameObject);

                    // Checked right away with the already incremented count, so the scan UI hides
                    // as soon as the last correct scan is handled.
                    if (_finishCount >= _unitTestingProxy.TestCount)
                    {
                        SendNotification("arquestionadditioncmds_hide_scan");
                    }

                    return;
                }

                // A wrong scan records a wrong answer with false, resets the streak and reopens
                // the scan after 1 s; _finishCount is not raised, so the same question is asked
                // again.
                _unitTestingProxy.AddAnswerData(AnswerResultType.答错, false);
                _unitTestingProxy.StreakOfCorrectAnswers = 0;
                _duobaoWidget.PlayWrong();
                SendNotification("arquestionadditioncmds_show_question_result", word, false);
                DOTween.Sequence().AppendInterval(1).AppendCallback(OpenARScanResult).SetLink(_view.gameObject);
            }
            else
            {
                // StopTip below clears _isAllowClick, so further clicks are ignored until
                // StartQuestion's 0.5 s timeout enables them again.
                if (!_isAllowClick)
                {
                    return;
                }
                StopTip();
                bool isRight = fish.Word == _unitTestingProxy.GetCurrentWord();
                if (isRight)
                {
                    _hasSucceeded = true;
                }
                _finishCount++;

                fish.WordTranDoScale(isRight);
                // Both coroutines run in parallel; the voice one only sends notifications, while
                // the catch one ends by calling StartQuestion.
                _coroutineVoiceID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ClickFishPlayVoiceIEnumerator(isRight));
                _coroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ClickFishIEnumerator(isRight, fish));
            }
        }

        /// <summary>
        /// On a correct answer, it waits until the voice-end notice clears _isPlayingWordOnFish
        /// before hiding the question and words; on a wrong answer it hides them at once.
        /// </summary>
        private IEnumerator ClickFishPlayVoiceIEnumerator(bool isRight)
        {
            if (isRight)
            {
                _isPlayingWordOnFish = true;
                SendNotification("unittestingcatchfishcmds_play_pharse_voice");
                SendNotification("unittestingcatchfishcmds_set_question_answer_state");
                SendNotification("unittestingcatchfishcmds_play_character_voice");
                while (_isPlayingWordOnFish)
                {
                    yield return null;
                }
            }

            SendNotification("unittestingcatchfishcmds_hide_question");
            SendNotification("unittestingcatchfishcmds_hide_item_word", isRight);
        }

        /// <summary>
        /// Catch animation and scoring for one clicked fish, then the next question. The turn
        /// toward the pole is capped at 0.6 s, and any remaining time is waited out so this phase
        /// always lasts about 0.6 s; for example, facing after 0.2 s adds a 0.4 s wait.
        /// </summary>
        private IEnumerator ClickFishIEnumerator(bool isRight, UtCfFishBaseWidget fish)
        {
            _duobaoWidget.PlayShuaiAnimation();
            float time = 0.6f;
            fish.StopSwimming();
            while (!fish.LookAtPole(_duobaoWidget.lineEnd.position) && time > 0)
            {
                yield return null;
                time -= Time.deltaTime;
            }

            if (time > 0)
            {
                yield return Coro.Wait(time);
            }

            // Detaching the model lets it move in world space, independent of its swimming parent.
            fish.fishModel.SetParent(null);
            
            yield return _duobaoWidget.Shuai(fish.fishModel.position);
            fish.PlayStruggleAnimation();
            if (isRight)
            {
                _duobaoWidget.TakeBackQuick();
                yield return CatchFishOnRight(fish);
                SendNotification("segmentunittestingcmds_update_progress_bar", true, true);
                Audio.Sound.Play("unittestingcommon.seg/audio/sound/sfxcgcs004.ogg");
                float waitTime = 0.5f;
                _unitTestingProxy.StreakOfCorrectAnswers += 1;
                // Every third consecutive correct answer (3, 6) shows the continuous-likes effect
                // and lengthens the wait from 0.5 s to 1.8 s; reaching 6 resets the streak, so the
                // next milestone is 3 again.
                if (_unitTestingProxy.StreakOfCorrectAnswers > 0 && _unitTestingProxy.StreakOfCorrectAnswers % 3 == 0)
                {
                    SendNotification("settlementcmds_show_continuous_likes", _unitTestingProxy.StreakOfCorrectAnswers);
                    waitTime = 1.8f;
                    if(_unitTestingProxy.StreakOfCorrectAnswers >= 6)
                    {
                        _unitTestingProxy.StreakOfCorrectAnswers = 0;
                    }
                }
                yield return Coro.Wait(waitTime);
                _unitTestingProxy.AddAnswerData(AnswerResultType.答对);
                _isNextPlayRight = !_isNextPlayRight;
            }
            else
            {
                _unitTestingProxy.StreakOfCorrectAnswers = 0;
                _duobaoWidget.TakeBackLine();
                yield return CatchFishOnWrong(fish);
                SendNotification("unittestingcatchfishcmds_play_pharse_voice");
                SendNotification("unittestingcatchfishcmds_set_question_answer_state");
                
                float waitTime = 1;
                // The question type sets the wrong-answer timing: 听音辫字判断 waits 1.7 s and sends its
                // own voice requests, while other types play a fixed voice and wait 1 s.
                AnswerQuestionType ty = _unitTestingProxy.GetCurrentQuest();
                if (ty == AnswerQuestionType.听音辫字判断)
                {
                    waitTime = 1.7f;
                    SendNotification("unittestingcatchfishcmds_set_answer_right_or_error", false);
                    SendNotification("unittestingcatchfishcmds_play_character_voice", false);
                }
                else
                {
                    Audio.Voice.PlayAsync("unittestingcommon.seg/audio/voice/vfx02007.ogg", Token);
                }
                yield return Coro.Wait(waitTime);
                SendNotification("unittestingcatchfishcmds_show_right_item_word");
                // Set just before waiting, so the wait ends at the next character-voice-end
                // notice.
                _isPlayingWordOnFish = true;
                if (ty != AnswerQuestionType.听音辫字判断) // 听音辨字需等两个人说完才能算结束
                {
                    SendNotification("unittestingcatchfishcmds_play_character_voice");
                }

                while (_isPlayingWordOnFish)
                {
                    yield return null;
                }

                SendNotification("segmentunittestingcmds_update_progress_bar", false);
                // The second argument is true outside AR and false in AR.
                _unitTestingProxy.AddAnswerData(AnswerResultType.答错, !_isAR);
                _isNextPlayRight = false;
            }

            StartQuestion();
        }

        /// <summary>
        /// Pulls a correct fish into the bucket. The line end is reparented to the fish so it
        /// follows. A 3 s tween toward the halfway point to catchPos runs for only 1 s and is then
        /// killed by DOKill, and a 0.8 s CatmullRom path carries the fish into the bucket.
        /// </summary>
        private IEnumerator CatchFishOnRight(UtCfFishBaseWidget fish)
        {
            if (!_view.BucketEffect.activeSelf)
            {
                _view.BucketEffect.SetActive(true);
            }
            _duobaoWidget.lineEnd.SetParent(fish.fishModel);
            Tween fishTween = fish.fishModel.DOPath(new Vector3[]
            {
                fish.fishModel.position,
                (_duobaoWidget.catchPos.position - fish.fishModel.position) * 0.5f + fish.fishModel.position
            }, 3.0f).SetLookAt(0.01f).SetLink(fish.fishModel.gameObject).SetEase(Ease.Linear);
            yield return Coro.Wait(1);

            Vector3[] waypoints = new Vector3[4];
            waypoints[0] = fish.fishModel.position;
            // The second waypoint lies 70% of the way to a point 0.5 units above the bucket along
            // its up axis, with z forced to 5.
            waypoints[1] = (waypoints[0] + (_view.Bucket_Animator.transform.position + _view.Bucket_Animator.transform.up * 0.5f - waypoints[0]) * 0.7f);
            waypoints[1].z = 5;
            waypoints[2] = _view.Bucket_Animator.transform.position + _view.Bucket_Animator.transform.up * 0.5f;
            waypoints[3] = _view.Bucket_Animator.transform.position;

            var time = Time.realtimeSinceStartup;
            fish.fishModel.DOKill(false);
            
            var fishTween2 = fish.fishModel.DOPath(waypoints, 0.8f, PathType.CatmullRom)
                .SetLookAt(0.01f).SetLink(fish.fishModel.gameObject);
            
            fishTween2.OnWaypointChange(delegate (int i)
            {
                if (i == 1)
                {
                    // Shrinking and line retraction take whatever is left of the 0.8 s path; for
                    // example, reaching waypoint 1 after 0.5 s gives t = 0.3.
                    float t = 0.8f - (Time.realtimeSinceStartup - time);
                    fish.fishModel.DOScale(0, t).SetEase(Ease.Linear).SetLink(fish.fishModel.gameObject);
                    _duobaoWidget.LineEndToStart(t);
                }
            });

            // The 0.6 s and 0.2 s waits add up to the 0.8 s path, so the fish is returned only
            // after the path ends.
            yield return Coro.Wait(0.6f);
            App.Main.EffectManager.PlayHolders(_view.BucketEffect.name, _view.BucketEffect);
            Audio.Sound.Play("unittestingcatchfish.seg/audio/sound/sfxcgcs100.ogg");
            yield return Coro.Wait(0.2f);

            // 当前被点击鱼归还
            SendNotification("unittestingcatchfishcmds_reset_fish", fish, true);

            // Uses the flag's value from before this answer's toggle in ClickFishIEnumerator. The
            // character's talk waits for its callback unless this was the last question, which
            // gets a fixed 1.6 s pause.
            if (_isNextPlayRight)
            {
                _duobaoWidget.PlayRight();
                if (_finishCount < _unitTestingProxy.TestCount)
                {
                    bool IsPlay = true;
                    _xiaodidaWidget.PlayTalk(()=> { IsPlay = false; });
                    while (IsPlay)
                    {
                        yield return null;
                    }
                    _xiaodidaWidget.PlayIdle();
                }
                else
                {
                    yield return Coro.Wait(1.6f);
                }
            }


        }

        private IEnumerator CatchFishOnWrong(UtCfFishBaseWidget fish)
        {
            yield return fish.Escape(_duobaoWidget);
            // 错误鱼归还
            SendNotification("unittestingcatchfishcmds_reset_fish", fish, true);
            // UtCfGlobeFishWidget fish skip the fishing widget's wrong animation.
            if (!(fish is UtCfGlobeFishWidget))
            {
                _duobaoWidget.PlayWrong();
            }
        }

        /// <summary>
        /// Turns a scanned word into a click: a match passes the stored right fish, anything else
        /// passes null, which OnClickFish treats as wrong.
        /// </summary>
        protected override void ArScanResult(string word)
        {
            if (_unitTestingProxy.GetCurrentWord().Equals(word))
            {
                OnClickFish(_rightFishItem, word);
            }
            else
            {
                OnClickFish(null, word);
            }
        }

        protected override void UILoaded()
        {
            base.UILoaded();
            // Starts the async load without awaiting; UILoaded returns before the game starts.
            LoadObj();
        }

        /// <summary>
        /// Loading the window and the character must finish before StartGame, because StartProcess
        /// uses _xiaodidaWidget. Cancellation is suppressed, and StartGame runs only when the
        /// mediator is alive and the character widget was created.
        /// </summary>
        async void LoadObj()
        {
            await AppCore.UI.ShowAsync(UIs.WndUnitCatchFish).SuppressCancellationThrow();
            await LoadTaiyi().SuppressCancellationThrow();
            if (Destroyed || _xiaodidaWidget == null) return;
            StartGame();
        }

        /// <summary>
        /// Loads and sets up the character. It instantiates the configured prefab under XiaodidaPos
        /// on layer 11 with a reset local transform and creates the widget. It then builds an
        /// override controller that replaces two clips when they load. Each await is followed by a
        /// Destroyed check.
        /// </summary>
        async UniTask LoadTaiyi()
        {
            (bool, GameObject) upup = await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").LoadSpriteDefaultPrefab(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").taiyi).SuppressCancellationThrow();
            GameObject gameObject = upup.Item2;
            if (Destroyed) return;
            if (gameObject == null) return;
            GameObject xiaodidaObj = UnityEngine.Object.Instantiate(gameObject, _view.XiaodidaPos_Transform);
            xiaodidaObj.SetLayer(11);
            xiaodidaObj.transform.localPosition = Vector3.zero;
            xiaodidaObj.transform.localEulerAngles = Vector3.zero;
            xiaodidaObj.transform.localScale = Vector3.one;
            // The widget is set before the animator loads, so if a later step returns early,
            // LoadObj still starts the game, and the prefab keeps its own controller.
            _xiaodidaWidget = AddWidget<UtCfXiaodidaWidget>(xiaodidaObj.transform);
            // Expects a child named EatingEffect under XiaodidaPos; EndProcess activates it on
            // success.
            _xiaodidaWidget.SetEatingEffect(_view.XiaodidaPos_Transform.Find("EatingEffect").gameObject);
            IRes<RuntimeAnimatorController> IResRuntimeAnimatorController = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("unittestingcatchfish.seg/animator/xiaodida.controller", Token);
            if (Destroyed) return;
            if (IResRuntimeAnimatorController == null) return;
            AnimatorOverrideController animatorOverrideController = new AnimatorOverrideController(IResRuntimeAnimatorController.Result);
            IRes<AnimationClip> taiyiIdleAnimationClipRes = await AppCore.Res.LoadAsync<AnimationClip>(AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").GetSpriteIdlePath(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").taiyi), Token);
            if (Destroyed) return;
            // Each clip replaces its slot only if it loaded; a missing clip leaves the base
            // controller's clip in place.
            if (taiyiIdleAnimationClipRes?.Result != null)
                animatorOverrideController["太一_通用_待机"] = taiyiIdleAnimationClipRes.Result;
            IRes<AnimationClip> taiyiTalkAnimationClipRes = await AppCore.Res.LoadAsync<AnimationClip>("t01.seg/animation/太一_恢复精灵_说话.anim", Token);
            if (Destroyed) return;
            if (taiyiTalkAnimationClipRes?.Result != null)
                animatorOverrideController["太一_恢复精灵_说话"] = taiyiTalkAnimationClipRes.Result;
            xiaodidaObj.GetComponent<Animator>().runtimeAnimatorController = animatorOverrideController;
        }
    }
}
