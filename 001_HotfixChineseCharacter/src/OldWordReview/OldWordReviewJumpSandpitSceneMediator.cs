/*
 * Runs the jump-sandpit review round. AddWidget sets the game type, starts the background music,
 * creates the three widgets and starts an intro coroutine, which ends by spawning the first words.
 * A question-answer notice carries a bool and the tapped tile into CheckAnswer. A right answer
 * jumps the character, raises progress, moves the camera on and spawns the next words or finishes;
 * a wrong answer breaks the tile, replays the word and re-enables the tiles. A looping guide tween
 * replays prompts while the player waits. _tween and _guideTween are killed on removal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.InformationSave;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class OldWordReviewJumpSandpitSceneMediator : OldWordReviewBaseMediator
    {
        public new const string NAME = "OldWordReviewJumpSandpitSceneMediator";


        protected override async UniTask AddWidget()
        {
            _oldWordReviewProxy.SetGameType(OldWordGameType.跳沙地);
            SendNotification("audioplaymanagercmds_play_bgm", "oldwordreviewjumpsandpit.seg/audio/bgmcgfx01023.ogg", BgmAudioType.None);
            
            
            _jsDiDaWidget = AddWidget<JS_DiDaWidget>(_view.Tai_yi.transform);
            _jsDuoBaoWidget = AddWidget<JS_DuoBaoWidget>(_view.Duo_bao.transform);
            _landCtrlWidget = AddWidget<JS_LandCtrlWidget>(_view.LandCtrl.transform);
            // Init must run before Start, because the intro coroutine ends by calling SpawnWord on
            // this widget.
            _landCtrlWidget.Init();
            Start();
            
        }

        protected override async UniTask MainUILoaded()
        {
            SendNotification("oldWordreviewcmds_init_progress");
            SendNotification("oldWordreviewcmds_load_listen_button");
        }

        protected override List<string> GetAllAudioAddress()
        {
            // The base list is extended with this scene's music and every voice and sound clip in
            // its segment.
            List<string> audios = base.GetAllAudioAddress();
            audios.Add("oldwordreviewjumpsandpit.seg/audio/bgmcgfx01023.ogg");
            audios.AddRange(R.Main.OldWordReview.oldwordreviewjumpsandpit_seg.audio.voice.all);
            audios.AddRange(R.Main.OldWordReview.oldwordreviewjumpsandpit_seg.audio.sound.all);
            return audios;
        }


        protected override void PlayWordVoice()
        {
            // The guide loop restarts before the word voice plays, so its 5 s idle timer counts
            // from this moment.
            StartGuide();
            base.PlayWordVoice();
        }

        private void Start()
        {
            // The coroutine is tied to _refSObject; if there is no current scene, the
            // null-conditional means the intro never runs.
            SGlobal.CurrentScene?.Coroutine.Add(_refSObject, StartCor());
        }

        /// <summary>
        /// Timing: sound pairs play at 0 s, 1.266 s and 2.0 s, then 1.8 s more. After that come the
        /// talk duration returned by DoTalk, 1.2 s, and the warm-up voice length plus 0.25 s. Only
        /// then do the guide, first words and movement start.
        /// </summary>
        private IEnumerator StartCor()
        {
            _view.Timeline.SetActive(true);
            Sound.Play("oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01023.ogg");
            Sound.Play("oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01056.ogg");
            yield return Coro.Wait(1.266f);
            Sound.Play("oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01023.ogg");
            Sound.Play("oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01056.ogg");
            yield return Coro.Wait(0.734f);
            Sound.Play("oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01023.ogg");
            Sound.Play("oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01056.ogg");
            yield return Coro.Wait(1.8f);
            yield return Coro.Wait(_jsDiDaWidget.DoTalk());
            Sound.Play("oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01026.ogg");
            yield return Coro.Wait(1.2f);
            _jsDuoBaoWidget.DoWarmUp();
            yield return Coro.Wait(Voice.Play("oldwordreviewjumpsandpit.seg/audio/voice/vfx10002.ogg").Length + 0.25f);
            StartGuide();
            _view.Timeline.SetActive(false);
            _lastPosition = _jsDuoBaoWidget.transform.position;
            _landCtrlWidget.SpawnWord();
            _jsDiDaWidget.DoMoveRight();
        }

        private void MoveCamera()
        {
            // The move is relative to the current local Z, so each call advances the camera 2.10
            // units; three correct answers add 6.3.
            _cameraTf.DOLocalMoveZ(_cameraTf.localPosition.z + 2.10f, 0.5f).SetLink(_cameraTf.gameObject);
        }

        private void CheckAnswer(bool isRight, JS_LandItemWidget landItem)
        {
            // Stopping the guide first keeps a prompt from playing over the jump or error
            // feedback.
            StopGuide();
            Vector3 landPosition = landItem.transform.position;
            landPosition.z -= 0.1f;
            // Only a right answer jumps. DoJump's return value becomes the delay before the first
            // callback, and the target sits 0.1 units nearer on Z than the tile.
            float delay = isRight ? _jsDuoBaoWidget.DoJump(landPosition, 0.7f) : 0;
            if (isRight)
            {
                AppCore.Facade.SendNotification("audioplaymanagercmds_set_bgm_volume", new object[] { 1f, 0.5f });
                Sound.Play("oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01031.ogg");
                _lastPosition = landPosition;
                _tween = DOTween.Sequence().AppendInterval(delay).AppendCallback(() =>
                {
                    SendNotification("oldWordreviewcmds_progress_up", WordToUIPosition(landItem.transform.position));
                    _oldWordReviewProxy.TipsImageSwitch(false);
                    SendNotification("oldWordreviewcmds_listen_button_switch", false);
                    // CompleteCount is read before AddCompleteCount runs later in this sequence,
                    // so it counts the words finished before this one.
                    int count = _oldWordReviewProxy.CompleteCount;
                    switch (count)
                    {
                        case 0 :
                        case 2 :
                        case 4 :
                            if (_oldWordReviewProxy.AnswerRightCount != 3)
                            {
                                // _rightVoiceCount starts at 0, so the first praise uses vfx10004,
                                // the next vfx10003, and so on alternately. Praise plays only at
                                // counts 0, 2 and 4, and not when AnswerRightCount is 3.
                                Voice.Play(_rightVoiceCount % 2 == 1
                                    ? ("oldwordreviewjumpsandpit.seg/audio/voice/vfx10003.ogg")
                                    : ("oldwordreviewjumpsandpit.seg/audio/voice/vfx10004.ogg"));
                                _rightVoiceCount++;
                            }
                            break;
                    }
                    _jsDuoBaoWidget.DoRight(landItem.index, count);
                    _landCtrlWidget.HideOther(landItem);
                }).AppendInterval(2.0f).AppendCallback(() =>
                {
                    // This runs 2 s after the jump delay; the finish check follows 0.5 s later,
                    // once the camera move has had its 0.5 s.
                    _oldWordReviewProxy.AddCompleteCount();
                    MoveCamera();
                }).AppendInterval(0.5f).AppendCallback(() =>
                {
                    if (_oldWordReviewProxy.CheckFinish())
                    {
                        Finish();
                    }
                    else
                    {
                        StartGuide();
                        _landCtrlWidget.SpawnWord();
                    }
                }).SetLink(_landCtrlWidget.gameObject);
            }
            else
            {
                Sound.Play("oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01032.ogg");
                _oldWordReviewProxy.CurrentWordAnswerError();
                // Wrong-answer timeline: at once the character reacts, the tile breaks and the
                // error voice plays. At 1.5 s the tips image shows, at 2.5 s the word replays, and
                // at 3 s the tiles are re-enabled and the guide restarts.
                _tween = DOTween.Sequence().AppendCallback(() =>
                {
                    _jsDuoBaoWidget.DoError();
                    _landCtrlWidget.DoBroken(landItem);
                    Voice.Play("oldwordreviewjumpsandpit.seg/audio/voice/vfx10005.ogg");
                }).AppendInterval(1.5f).AppendCallback(() =>
                {
                    _oldWordReviewProxy.TipsImageSwitch(true);
                }).AppendInterval(1).AppendCallback(() =>
                {
                    _oldWordReviewProxy.PlayCurrentWordClip();
                }).AppendInterval(0.5f).AppendCallback(() =>
                {
                    _landCtrlWidget.CenterCtrl(false);
                    StartGuide();
                }).SetLink(_landCtrlWidget.gameObject);
            }
        
        }
        

        protected override void StartGuide()
        {
            // Stopping first keeps two guide loops from running at once; it also means the guide
            // is stopped even when _isNeedGuide is false.
            StopGuide();
            if (!_isNeedGuide) return;
            _currentType = _oldWordReviewProxy.GetCurrentQuestionType();
            // The prompt is vfx10008 when the question type's name contains 词, otherwise vfx10007.
            // It is stopped at once, so this call only measures its length.
            IAudioPlaybackInfo playbackInfo = Voice.Play(_currentType.ToString().Contains("词") ? ("oldwordreviewjumpsandpit.seg/audio/voice/vfx10008.ogg") : ("oldwordreviewjumpsandpit.seg/audio/voice/vfx10007.ogg"));
            playbackInfo.Stop(false, true);
            float wait = playbackInfo.Length;
            wait += 0.1f;
            // Each cycle waits 5 s and repeats the prompt, except for the 听音辫字判断 type. It then
            // waits the prompt length plus 0.1 s and plays the word. A 2 s prompt gives a 7.1 s
            // cycle, and SetLoops(-1) repeats it until killed.
            _guideTween = DOTween.Sequence().AppendInterval(5.0f).AppendCallback(() =>
            {
                if (_currentType != AnswerQuestionType.听音辫字判断)
                {
                    Voice.Play(_currentType.ToString().Contains("词") ? ("oldwordreviewjumpsandpit.seg/audio/voice/vfx10008.ogg") : ("oldwordreviewjumpsandpit.seg/audio/voice/vfx10007.ogg"));
                }
               
            }).AppendInterval(wait).AppendCallback(() =>
            {
                _oldWordReviewProxy.PlayCurrentWordClip();
            }).SetLoops(-1).SetLink(_view.gameObject);
        }

        protected override void StopGuide()
        {
            _guideTween?.Kill();
            
            // The prompt chosen from _currentType, as recorded by the last StartGuide, is the one
            // stopped here.
            var playbackInfo = Voice.GetInfo(_currentType.ToString().Contains("词") ? ("oldwordreviewjumpsandpit.seg/audio/voice/vfx10008.ogg") : ("oldwordreviewjumpsandpit.seg/audio/voice/vfx10007.ogg"));
            if (playbackInfo != null)
            {
                playbackInfo.Stop(false, true);
            }

        }   
        
        protected override void OnRemoved()
        {
            base.OnRemoved();
            _tween?.Kill();
            _guideTween?.Kill();
        }

        private void Finish()
        {
            StopGuide();
            SGlobal.CurrentScene?.Coroutine.Add(_refSObject, FinishCor());
        }

        private IEnumerator FinishCor()
        {
            // The camera moves and turns to the "终点" transform info over 1 s while the character
            // jumps to the end point.
            TransformInfo.Information infoCamera = _cameraTf.GetTransformInformation("终点");
            _cameraTf.DOMove(infoCamera.position, 1f).SetLink(_cameraTf.gameObject);
            _cameraTf.DORotate(infoCamera.eulerAngles, 1f).SetLink(_cameraTf.gameObject);
            _jsDuoBaoWidget.DoJumpEndPoint();
            _jsDiDaWidget.LookCamera();
            yield return Coro.Wait(0.4f);
            // Music drops to 0 at 0.4 s and returns to 1 at 1.43 s, as the celebration and finish
            // effect start.
            SendNotification("audioplaymanagercmds_set_bgm_volume", 0f, 0.5f);
            yield return Coro.Wait(0.6f);
            _jsDuoBaoWidget.DoTurnBack();
            yield return Coro.Wait(0.43f);
            _jsDuoBaoWidget.DoHappy();
            _jsDiDaWidget.DoHappy();
            SendNotification("oldWordreviewcmds_finish_effect");
            SendNotification("audioplaymanagercmds_set_bgm_volume", 1f, 0f);
            yield return Coro.Wait(Voice.Play("oldwordreviewjumpsandpit.seg/audio/voice/vfx10006.ogg").Length);
            yield return Coro.Wait(0.5f);
            _jsDuoBaoWidget.DoIdle();
            _jsDiDaWidget.DoIdle();
            yield return Coro.Wait(0.5f);
            ShowSettlement();
        }

        public OldWordReviewJumpSandpitSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            // The as-cast leaves _view null if the view component is a different type.
            _view = viewComponent as OldWordReviewJumpSandpitSceneView;
            _sscene = scene;
        }

        public override List<string> ListenNotices()
        {
            List<string> notices = base.ListenNotices();
            notices.Add("oldWordreviewcmds_question_answer");
            notices.Add("oldWordreviewcmds_stop_guide");
            notices.Add("oldWordreviewcmds_start_guide");
            notices.Add("oldWordreviewcmds_show_quest");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "oldWordreviewcmds_question_answer":
                    // The payload must be a bool followed by the tapped tile; any other types make
                    // these casts throw.
                    CheckAnswer((bool)args[0], (JS_LandItemWidget)args[1]);
                    break;
                case "oldWordreviewcmds_stop_guide":
                    StopGuide();
                    break;
                case "oldWordreviewcmds_start_guide":
                    StartGuide();
                    break;
                case "oldWordreviewcmds_show_quest":
                    AppCore.Facade.SendNotification("audioplaymanagercmds_set_bgm_volume", new object[] { 0.6f, 0.5f });
                    break;
            }
        }

        private readonly OldWordReviewJumpSandpitSceneView _view;
        private readonly SScene _sscene;

        /// <summary>
        /// Created in AddWidget and used by the intro, answer and finish sequences.
        /// </summary>
        private JS_DiDaWidget _jsDiDaWidget;
        private JS_DuoBaoWidget _jsDuoBaoWidget;
        private JS_LandCtrlWidget _landCtrlWidget;
        private Vector3 _lastPosition;
        private Tween _guideTween;
        /// <summary>
        /// Counts praise voices played, so their choice alternates between two clips.
        /// </summary>
        private int _rightVoiceCount = 0;
        private AnswerQuestionType _currentType;
        /// <summary>
        /// Holds only the latest answer sequence; OnRemoved kills that one.
        /// </summary>
        private Tween _tween;
    }
    
}
