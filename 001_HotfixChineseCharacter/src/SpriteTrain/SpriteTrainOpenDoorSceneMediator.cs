/*
 * Runs the open-door reading round: the sprite faces a wall of doors, and for each question the
 * current door shows a character with its pinyin, the child's spoken answer is recognised, and the
 * door opens. Process drives the round as one coroutine, calling UpdateExam, the answer wait,
 * SelectedRight or SelectedMistake, SpriteThrowBall and SelectedAction in that order for each
 * question, then FinishProcess. All of these share _itemCurrentIndex, which picks the door and
 * only advances right after a door's OpenRightDoor. Process relies on the doors built in
 * OnInitWidget and on the home facing saved in Init.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Babybus.Evo.Caching;
using Babybus.Evo.DrawMask;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.AI;
using XPI;
using static XPI.Scene;
using static XPI.Sys;
using Hotfix.ChineseCharacter.Main;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainOpenDoorSceneMediator : SpriteTrainReadBaseSceneMediator
    {
        public const string NAME = "SpriteTrainOpenDoorSceneMediator";

        private readonly SpriteTrainOpenDoorSceneView _view;
        private readonly SScene _sscene;
        /// <summary>
        /// Offset of the word label inside the current door, applied after UpdateExam reparents the
        /// label to that door.
        /// </summary>
        private readonly Vector3 _wordParentLocalPos = new(-0.01f, -2.05f,-0.89f);
        private readonly Vector3 _effectLocalPos = new(0.02f, 5.09f,1.05f);
        private readonly Vector3 _effectLocalScale = new(1.36f, 1.42f,1.36f);
        /// <summary>
        /// Multiplies every turn duration: a turn takes |angle difference| / 360 * _rotateSpeed
        /// seconds, so at 1 a quarter turn (90°) takes 0.25 s, and a larger value makes turns
        /// slower.
        /// </summary>
        private readonly float _rotateSpeed = 1;

        //门
        private TOpenDoorWidget[] _doors;
        //路径
        private Transform[] _path;
        
        /// <summary>
        /// Facing the sprite had when Init ran; after each throw the sprite turns back to it.
        /// </summary>
        private Vector3 _spiritOldEuler;
        
        /// <summary>
        /// Index into _doors for the current question; reset to 0 in Init and increased only after
        /// that door's OpenRightDoor.
        /// </summary>
        private int _itemCurrentIndex;
        public SpriteTrainOpenDoorSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as SpriteTrainOpenDoorSceneView;
            _sscene = scene;
            // Tags this round as the OpenDoor training item for the base mediator.
            _trainingType = TrainingItemType.OpenDoor;
        }

        public override void ManualBindUI()
        {
            // Binds the UI_Frm_OpenDoor frame found by the view to UI_Frm_OpenDoorView under the
            // FrmOpenDoor id.
            UIManager.BindUI(_view.UI_Frm_OpenDoor.transform,typeof(UI_Frm_OpenDoorView),UIs.FrmOpenDoor);
        }

        public override void OnInitWidget()
        {
            base.OnInitWidget();
            // GameObject.Find only returns active objects; if 城墙 or Path is absent, reading
            // .transform on the null result throws and no widgets are built.
            var doorParentTran = GameObject.Find("城墙").transform;
            // One door widget per child of the wall, in hierarchy order, which is also the order
            // the questions use them in.
            _doors = new TOpenDoorWidget[doorParentTran.childCount];
            for (int i = 0; i < doorParentTran.childCount; i++)
            {
                _doors[i] = AddWidget<TOpenDoorWidget>(doorParentTran.GetChild(i));
            }
            var pathParentTran = GameObject.Find("Path").transform;
            // The Path children become the waypoints FinishProcess runs through, in hierarchy
            // order.
            _path = new Transform[pathParentTran.childCount];
            for (int i = 0; i < pathParentTran.childCount; i++)
            {
                _path[i] = pathParentTran.GetChild(i);
            }
        }

        public override void Init()
        {
            base.Init();
            _itemCurrentIndex = 0;
            // Saved before any turn, so every later rotation has a fixed home facing.
            _spiritOldEuler = _view.SpriteParent_Transform.eulerAngles;
            _view.BallTailEffect.SetActive(true);
            _view.BallTailEndEffect.SetActive(true);
            SendNotification("audioplaymanagercmds_play_bgm", "spritetraincommon.seg/audio/bgm/bgmcgszb01056.ogg",
                BgmAudioType.Training);
        }

        protected override IEnumerator UpdateExam()
        {
            yield return base.UpdateExam();
            // Resets the current door's buttons to idle and moves the word label onto that door
            // before the texts are filled.
            _doors[_itemCurrentIndex].SetIdleButton();
            _view.WordParent_Transform.SetParent(_doors[_itemCurrentIndex].doorTran);
            _view.WordParent_Transform.localPosition = _wordParentLocalPos;
            // Both texts come from the CurrentTestList entry at RightAnswerID, which is the answer
            // the child must read aloud.
            _view.Pinyin_Text.text = _spriteTrainCommonProxy.CurrentTestList[_spriteTrainCommonProxy.RightAnswerID].Pinyin;
            _view.Word_Text.text = _spriteTrainCommonProxy.CurrentTestList[_spriteTrainCommonProxy.RightAnswerID].WORD;
            // Scale 7 shows the label; later steps hide it by setting the scale to zero rather
            // than deactivating it.
            _view.WordParent_Transform.localScale = Vector3.one*7;
            yield return Coro.Wait(0.6f);
        }

        public override IEnumerator Process()
        {
            // The voice callback clears this flag, and the loop below polls it once per frame, so
            // no question starts before the intro voice ends.
            bool isPlayStartReadVoice = true;
            _audioWidget.PlayVoiceAsync(_audioWidget.GetStartReadVoicePath(), 0, () =>
            {
                isPlayStartReadVoice = false;
            });
            while (isPlayStartReadVoice)
            {
                yield return null;
            }
            // The counter is reset here, and the loop runs until it reaches QuestionCount.
            _spriteTrainCommonProxy.FinishExamCount = 0;
            while (_spriteTrainCommonProxy.FinishExamCount < QuestionCount)
            {
                yield return  UpdateExam();
                _isWaitingAnswer = true;
                
                // While _isLastError is set, the word audio is not replayed and the question goes
                // straight to the wait and recognition.
                if (!_isLastError)
                {
                    yield return PlayWordsAudioCoroutineID(_currentWord); 
                }
                yield return Coro.Wait(1);
                // The network and microphone permission are checked again before recognition on
                // every question.
                yield return CheckNetwork();
                yield return CheckMicrophonePermission();
                RecognizerVoice();
                // Waits frame by frame until _isWaitingAnswer turns false; _isCorrect then holds
                // the result.
                while (_isWaitingAnswer)
                {
                    yield return null;
                }
                SendNotification("spritetraincommoncmds_microphone_hide");
                SendNotification("spritetraincommoncmds_close_panel");
                // Right and wrong answers each get their own sound and feedback, but the throw and
                // the door sequence run in both cases.
                if (_isCorrect)
                {
                    Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01002.ogg", Token, false);
                    yield return SelectedRight();
                }
                else
                {
                    Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01003.ogg", Token, false);
                    yield return SelectedMistake();
                }
                yield return SpriteThrowBall();
                yield return SelectedAction(_isCorrect);
            }

            // After the last question the sprite runs the path, and only then is the item
            // finished.
            yield return FinishProcess();
            FinishCurrentItem();
        }

        /// <summary>
        /// Marks the door right. With _isC006 that is all it does; otherwise, unless running in the
        /// editor with cheat on, it shows the speaker, pauses the BGM, replays the recorded answer
        /// and then restores both.
        /// </summary>
        protected override IEnumerator SelectedRight()
        {
            yield return base.SelectedRight();
            _isLastError = false;
            if (_isC006)
            {
                _doors[_itemCurrentIndex].SetRightButton();
            }
            else
            {
                if (!Info.IsEditor || !_spriteTrainCommonProxy.isCheat)
                {
                    SendNotification("spritetraincommoncmds_read_speaker_show");
                    SendNotification("audioplaymanagercmds_pause_bgm");
                    yield return Coro.Wait(0.3f);
                }
                _doors[_itemCurrentIndex].SetRightButton();
                if (!Info.IsEditor || !_spriteTrainCommonProxy.isCheat)
                {
                    // A wait of 1.5 s is used when no recording comes back; a returned clip
                    // replaces it with the clip's length, so a 2.2 s clip keeps the speaker up for
                    // 2.2 s.
                    float voiceTime = 1.5f;
                    bool isWait = true;
                    GetCurrentAsrRecord(clip =>
                    {
                        if (clip != null)
                        {
                            voiceTime = clip.length;
                            _view.ClipSource.clip = clip;
                            _view.ClipSource.volume = 1;
                            _view.ClipSource.Play();
                        }

                        isWait = false;
                    });
                    // GetCurrentAsrRecord answers through a callback, so this polls until that
                    // callback has run.
                    while (isWait)
                    {
                        yield return null;
                    }
                    yield return Coro.Wait(voiceTime);
                    SendNotification("spritetraincommoncmds_read_speaker_hide");
                    SendNotification("audioplaymanagercmds_unpause_bgm");
                    yield return Coro.Wait(0.3f);
                    // Continuous-like feedback is shown only when the count is exactly 3 or 6.
                    if (_proxy.continueLikesNum == 3 || _proxy.continueLikesNum == 6)
                    {
                        AppCore.Facade.SendNotification("settlementcmds_show_continuous_likes",_proxy.continueLikesNum);
                        yield return Coro.Wait(1.5f);
                    }
                }
                
            }
            // Waits for any running magic so the next steps do not overlap it.
            while (_isInMagic)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Turns the sprite back to its home facing and resolves the door. For a right answer the
        /// word hides and the right door opens as the turn ends, then the index moves on. The
        /// wrong-answer cases follow in the branches below.
        /// </summary>
        IEnumerator SelectedAction(bool isRight)
        {
            if (isRight)
            {
                // Example: home y 0 and current y 90 give 90 / 360 * 1 = 0.25 s, and the wait
                // below uses the same value so the next step starts when the turn ends.
                float times = Mathf.Abs(_spiritOldEuler.y - _view.SpriteParent_Transform.localEulerAngles.y) /
                              360 * _rotateSpeed;
                _view.SpriteParent_Transform.DORotate(_spiritOldEuler, times).SetEase(Ease.Linear)
                    .SetLink(_view.SpriteParent_Transform.gameObject).OnComplete(() =>
                    {
                        //隐藏字
                        _view.WordParent_Transform.localScale = Vector3.zero;
                        //正确的门打开
                        _doors[_itemCurrentIndex].OpenRightDoor();
                    });
                yield return Coro.Wait(times);
                _audioWidget.PlayAnswerSuccessAudio();
                yield return PlayAddEffect();
                yield return Coro.Wait(1);
                // Moves to the next door only after this one has opened.
                _itemCurrentIndex++;
            }
            else
            {
                float times = Mathf.Abs(_spiritOldEuler.y - _view.SpriteParent_Transform.localEulerAngles.y) /
                              360 * _rotateSpeed;
                _view.SpriteParent_Transform.DORotate(_spiritOldEuler, times).SetEase(Ease.Linear)
                    .SetLink(_view.SpriteParent_Transform.gameObject);
                _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
                yield return Coro.Wait(times);

                _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
                _view.WordParent_Transform.localScale = Vector3.zero;

                // In this case the door opens halfway and the sprite despairs. The item ends only
                // once _currentWrongCount reaches _errorValue; otherwise the index stays put and
                // the same door is asked again on the next loop.
                if (_spriteTrainCommonProxy.IsWrong3Times)
                {
                    // 精灵伤心
                    _doors[_itemCurrentIndex].OpenWrongDoor();
                    // Started as its own coroutine so the error audio plays at the same time
                    // instead of after it.
                    StartCor("PlaySpriteDespair",PlaySpriteDespair());
                    yield return PlayErrorAudioFeedback();
                    if (_currentWrongCount >= _errorValue)
                    {
                        // Brings the word back at scale 7 before the extra throw, then hides it
                        // again once the sprite has turned home.
                        _view.WordParent_Transform.localScale = Vector3.one*7;
                        yield return SpriteThrowBall();
                        while (_isInMagic)
                        {
                            yield return null;
                        }
                        //正确的门打开
                        float turnTime = Mathf.Abs(_spiritOldEuler.y - _view.SpriteParent_Transform.localEulerAngles.y) /
                                      360 * _rotateSpeed;
                        _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
                        _view.SpriteParent_Transform.DORotate(_spiritOldEuler, turnTime).SetEase(Ease.Linear)
                            .SetLink(_view.SpriteParent_Transform.gameObject);
                        yield return Coro.Wait(turnTime);
                        _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
                        //隐藏字
                        _view.WordParent_Transform.localScale = Vector3.zero;
                        _doors[_itemCurrentIndex].OpenRightDoor();
                        _itemCurrentIndex++;
                        yield return PlayAddEffect();
                    }
                }
                else
                {
                    // Any other wrong answer: tips are paused, the door half-opens and the despair
                    // plays to its end, then the right door opens anyway. The index and the
                    // progress move on with a false result, and tips are re-enabled at the end.
                    _isAllowPlayTip = false;
                    _audioWidget.StopTipAudio();
                    _view.WordParent_Transform.localScale = Vector3.zero;
                    yield return _doors[_itemCurrentIndex].OpenWrongDoor();
                    yield return PlaySpriteDespair();
                    _doors[_itemCurrentIndex].OpenRightDoor();
                    _itemCurrentIndex++; 
                    SendNotification("spritetraincommoncmds_progress_up", false);
                    _isAllowPlayTip = true;
                }
            }
        }

        /// <summary>
        /// Follows the same flow as SelectedRight, but shows the wrong button and gives no like
        /// feedback.
        /// </summary>
        protected override IEnumerator SelectedMistake()
        {
            yield return base.SelectedMistake();
            if (_isC006)
            {
                _doors[_itemCurrentIndex].SetWrongButton();
            }
            else
            {
                if (!Info.IsEditor || !_spriteTrainCommonProxy.isCheat)
                {
                    SendNotification("spritetraincommoncmds_read_speaker_show");
                    SendNotification("audioplaymanagercmds_pause_bgm");
                    yield return Coro.Wait(0.3f);
                } 
                _doors[_itemCurrentIndex].SetWrongButton();
                if (!Info.IsEditor || !_spriteTrainCommonProxy.isCheat)
                {
                    float voiceTime = 1.5f;
                    bool isWait = true;
                    GetCurrentAsrRecord(clip =>
                    {
                        if (clip != null)
                        {
                            voiceTime = clip.length;
                            _view.ClipSource.clip = clip;
                            _view.ClipSource.volume = 1;
                            _view.ClipSource.Play();
                        }

                        isWait = false;
                    });
                    while (isWait)
                    {
                        yield return null;
                    }
                    yield return Coro.Wait(voiceTime);
                    SendNotification("spritetraincommoncmds_read_speaker_hide");
                    SendNotification("audioplaymanagercmds_unpause_bgm");
                    yield return Coro.Wait(0.3f);
                } 
            }
            while (_isInMagic)
            {
                yield return null;
            }
        }

        /// <summary>
        /// After the base finish, the sprite runs from its current position through every Path
        /// point on a Catmull-Rom curve in 2.5 s, facing along the path. It then turns to y 180 and
        /// plays the happy animation.
        /// </summary>
        protected override IEnumerator FinishProcess()
        {
            yield return base.FinishProcess();
            float times = 2.5f;
            List<Vector3> path = new List<Vector3>();
            // The path starts at the sprite's current position, followed by each Path child in
            // order.
            path.Add(_view.SpriteParent_Transform.position);
            for (var i = 0; i < _path.Length; i++)
            {
                path.Add(_path[i].position);
            }

            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Run);
            _view.SpriteParent_Transform.DOPath(path.ToArray(), times, PathType.CatmullRom).SetLookAt(0.01f).SetEase(Ease.Linear).SetLink(_view.SpriteParent_Transform.gameObject);
            yield return Coro.Wait(times);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            // Example: y 90 gives |180 - 90| / 360 * 1 = 0.25 s.
            float turnTime = Mathf.Abs(180 - _view.SpriteParent_Transform.localEulerAngles.y) / 360f * _rotateSpeed;
            _view.SpriteParent_Transform.DORotate(new Vector3(0, 180, 0), turnTime).SetEase(Ease.Linear).SetLink(_view.SpriteParent_Transform.gameObject);
            yield return Coro.Wait(turnTime);
            yield return PlaySpriteFinishHappy();
        }
        
        /// <summary>
        /// Turns the sprite toward the effect target and launches the tail effect from 0.5 units
        /// above its head together with the magic. After 0.8 s the ball moves onto the target in
        /// 0.4 s and is swapped for the end effect.
        /// </summary>
        IEnumerator SpriteThrowBall()
        {
            float angleToTargetY =  _spriteTrainCommonProxy.CalculateAnglesBetweenTwoPoint(_view.SpriteParent_Transform.position,
                _view.EffectTarget_Transform.position);
            // Measured from the home facing, not the current one; for example, home 0 and target
            // 45 give 45 / 360 = 0.125 s.
            float times = Mathf.Abs(angleToTargetY - _spiritOldEuler.y) / 360 * _rotateSpeed;
            _view.SpriteParent_Transform
                .DORotate(new Vector3(0,angleToTargetY,0), times)
                .SetEase(Ease.Linear)
                .SetLink(_view.SpriteParent_Transform.gameObject);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            yield return Coro.Wait(times);
            _view.BallTailEffect.transform.position = _spriteWidget.HeadTran.position + new Vector3(0, 0.5f, 0);
            App.Main.EffectManager.PlayHolders(_view.BallTailEffect.name, _view.BallTailEffect);
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb01004.ogg", Token, false);
            PlaySpriteMagic();
            yield return Coro.Wait(0.8f);
            // The 0.4 s wait that follows matches this move, so the end effect starts when the
            // ball arrives.
            _view.BallTailEffect.transform.DOMove(_view.EffectTarget_Transform.position, 0.4f).SetLink(_view.BallTailEffect.gameObject);
            yield return Coro.Wait(0.4f);
            App.Main.EffectManager.HideHolders(_view.BallTailEffect.name, _view.BallTailEffect);
            App.Main.EffectManager.PlayHolders(_view.BallTailEndEffect.name, _view.BallTailEndEffect);
        }
    }
}
