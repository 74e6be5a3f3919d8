/*
 * Runs the zither reading drill. Each question shows the word and may play its audio. Network and
 * microphone permission are then checked, and speech recognition starts; _isCorrect then picks
 * SelectedRight or SelectedMistake. Both outcomes can replay the recorded clip. The sprite then
 * turns toward EffectTarget, throws the ball-tail effect and turns back to the yaw saved in Init.
 * A right answer plays the zither's Play animation and right effect, while a wrong one shakes the
 * zither. After the last question, FinishProcess hides the zither and zooms the camera in.
 */
using System.Collections;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using static Hotfix.AppCore;
using App.Main;
using DG.Tweening;
using static Hotfix.Audio;
using Babybus.Evo.ScreenAdapter;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainZitherSceneMediator : SpriteTrainReadBaseSceneMediator
    {
        public new const string NAME = "SpriteTrainZitherSceneMediator";
        private readonly SpriteTrainZitherSceneView _view;

        private readonly ILRuntime.Redstone.SScene _sscene;

        /// <summary>
        /// The sprite parent's world rotation, captured in Init before any turn. Every turn back
        /// after a throw ends at this value.
        /// </summary>
        private Vector3 _spiritOldEuler;
        /// <summary>
        /// Scales turn durations as degrees / 360 * _rotateSpeed, so at 1 a 90° turn takes 0.25 s.
        /// </summary>
        private readonly float _rotateSpeed = 1;

        private readonly Vector3 _endPos = new Vector3(-0.3f, 0.8f, -10f);

        public SpriteTrainZitherSceneMediator(object viewComponent, ILRuntime.Redstone.SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as SpriteTrainZitherSceneView;
            _sscene = scene;
            _trainingType = TrainingItemType.Zither;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_Zither.transform, typeof(UI_Frm_ZitherView), UIs.FrmZither);
        }

        public override void OnInitData()
        {
            base.OnInitData();
            _isShadowParentNull = true;
        }

        public override void Init()
        {
            base.Init();
            _spiritOldEuler = _view.SpriteParent_Transform.eulerAngles;

            // All four effect objects are activated once here. Later steps play and hide them
            // through EffectManager.
            _view.RightEffectObj.SetActive(true);
            _view.WrongEffect.SetActive(true);
            _view.BallTailEffect.SetActive(true);
            _view.BallTailEndEffect.SetActive(true);

            SendNotification(AudioPlayManagerCmds.PLAY_BGM, "spritetraincommon.seg/audio/bgm/bgmcgszb01040.ogg", BgmAudioType.Training);
        }

        /// <summary>
        /// The start-read voice plays first, and the coroutine waits each frame until its
        /// completion callback clears the local flag.
        /// </summary>
        public override IEnumerator Process()
        {
            bool isPlayStartReadVoice = true;
            _audioWidget.PlayVoiceAsync(_audioWidget.GetStartReadVoicePath(), 0, () =>
            {
                isPlayStartReadVoice = false;
            });

            while (isPlayStartReadVoice)
            {
                yield return null;
            }

            _spriteTrainCommonProxy.FinishExamCount = 0;
            while (_spriteTrainCommonProxy.FinishExamCount < QuestionCount)
            {
                yield return UpdateExam();

                _isWaitingAnswer = true;

                // While _isLastError is set, the word audio is not replayed. SelectedRight clears
                // the flag.
                if (!_isLastError) yield return PlayWordsAudioCoroutineID(_currentWord);

                yield return Coro.Wait(1);

                // Network, then microphone permission, are awaited before RecognizerVoice starts.
                // The loop then waits each frame for _isWaitingAnswer to be cleared.
                yield return CheckNetwork();

                yield return CheckMicrophonePermission();

                RecognizerVoice();
                while (_isWaitingAnswer)
                {
                    yield return null;
                }

                SendNotification(SpriteTrainCommonCmds.MICROPHONE_HIDE);

                SendNotification(SpriteTrainCommonCmds.CLOSE_PANEL);

                if (_isCorrect)
                {
                    yield return SelectedRight();
                }
                else
                {
                    yield return SelectedMistake();
                }
            }

            yield return FinishProcess();

            FinishCurrentItem();
        }

        protected override IEnumerator SelectedRight()
        {
            _isLastError = false;

            // The recording replay is skipped only in the editor with the proxy's cheat on, or
            // when _isC006 is set.
            if (!XPI.Sys.Info.IsEditor || !_spriteTrainCommonProxy.isCheat)
            {
                if (!_isC006)
                {
                    SendNotification(SpriteTrainCommonCmds.READ_SPEAKER_SHOW);
                    SendNotification(AudioPlayManagerCmds.PAUSE_BGM);

                    yield return Coro.Wait(0.3f);

                    // voiceTime stays at 1.5 s if the clip is null; otherwise it becomes the
                    // clip's length, so a 2.3 s clip keeps the speaker shown for 2.3 s. The
                    // callback clears isWait in both cases.
                    float voiceTime = 1.5f;
                    bool isWait = true;
                    GetCurrentAsrRecord((clip) =>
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

                    SendNotification(SpriteTrainCommonCmds.READ_SPEAKER_HIDE);
                    SendNotification(AudioPlayManagerCmds.UNPAUSE_BGM);

                    yield return Coro.Wait(0.3f);

                    // A continuous-likes notice is sent only when continueLikesNum is exactly 3 or
                    // 6, followed by a 1.5 s pause.
                    if (_proxy.continueLikesNum == 3 || _proxy.continueLikesNum == 6)
                    {
                        Facade.SendNotification("settlementcmds_show_continuous_likes", _proxy.continueLikesNum);
                        yield return Coro.Wait(1.5f);
                    }
                }
            }

            yield return base.SelectedRight();

            yield return SpriteThrowBall();

            //古筝动画播放，播放音乐，播放特效

            _view.Zither_Animator.SetTrigger("Play");
            Sound.PlayAsync("spritetrainzither.seg/audio/sound/sfxcgszb01088.ogg", Token, false);

            EffectManager.PlayHolders(_view.RightEffectObj.name, _view.RightEffectObj);

            yield return Coro.Wait(2);

            EffectManager.HideHolders(_view.RightEffectObj.name, _view.RightEffectObj);

            // The turn back waits until _isInMagic clears.
            while (_isInMagic)
            {
                yield return null;
            }

            // Example: saved y 0 and current local y 90 give 90 / 360 * 1 = 0.25 s of linear
            // rotation while walking.
            float time = Mathf.Abs(_spiritOldEuler.y - _view.SpriteParent_Transform.localEulerAngles.y) / 360 * _rotateSpeed;
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            _view.SpriteParent_Transform.DORotate(_spiritOldEuler, time).SetEase(Ease.Linear).SetLink(_view.SpriteParent_Transform.gameObject);

            yield return Coro.Wait(time);

            // The happy animation plays only while questions remain. On the last question the
            // sprite idles before the success audio and add effect.
            if (_spriteTrainCommonProxy.FinishExamCount < QuestionCount)
            {
                yield return PlaySpriteHappy();
            }
            else
            {
                _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
            }

            _audioWidget.PlayAnswerSuccessAudio();

            yield return PlayAddEffect();

            yield return Coro.Wait(1f);
        }

        /// <summary>
        /// Unlike SelectedRight, the base mistake handling runs before the replay and the throw.
        /// </summary>
        protected override IEnumerator SelectedMistake()
        {
            yield return base.SelectedMistake();

            if (!XPI.Sys.Info.IsEditor || !_spriteTrainCommonProxy.isCheat)
            {
                if (!_isC006)
                {
                    SendNotification(SpriteTrainCommonCmds.READ_SPEAKER_SHOW);
                    SendNotification(AudioPlayManagerCmds.PAUSE_BGM);

                    yield return Coro.Wait(0.3f);

                    float voiceTime = 1.5f;
                    bool isWait = true;
                    GetCurrentAsrRecord((clip) =>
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

                    SendNotification(SpriteTrainCommonCmds.READ_SPEAKER_HIDE);
                    SendNotification(AudioPlayManagerCmds.UNPAUSE_BGM);

                    yield return Coro.Wait(0.3f);
                }
            }

            // After the throw, the zither shakes along x by 0.1 for 0.5 s with vibrato 90, while
            // the wrong sound and effect play.
            yield return SpriteThrowBall();

            //古筝抖动，播放音乐，播放特效
            _view.Zither_Animator.transform.DOShakePosition(0.5f, new Vector3(0.1f, 0, 0), 90).SetEase(Ease.Linear)
            .SetLink(_view.Zither_Animator.gameObject);
            Sound.PlayAsync("spritetrainzither.seg/audio/sound/sfxcgszb01089.ogg", Token, false);
            EffectManager.PlayHolders(_view.WrongEffect.name, _view.WrongEffect);
            yield return Coro.Wait(0.5f);

            while (_isInMagic)
            {
                yield return null;
            }

            //精灵旋转回来
            float time = Mathf.Abs(_spiritOldEuler.y - _view.SpriteParent_Transform.localEulerAngles.y) / 360 * _rotateSpeed;
            _view.SpriteParent_Transform.DORotate(_spiritOldEuler, time).SetLink(_view.SpriteParent_Transform.gameObject);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            yield return Coro.Wait(time);

            // With the three-wrong rule on, the despair animation runs alongside through StartCor
            // while the error audio is awaited. The add effect plays only once _currentWrongCount
            // reaches _errorValue.
            if (_spriteTrainCommonProxy.IsWrong3Times)
            {
                StartCor("PlaySpriteDespair", PlaySpriteDespair());
                yield return PlayErrorAudioFeedback();
                if (_currentWrongCount >= _errorValue)
                {
                    yield return PlayAddEffect();
                }
            }
            else
            {
                // Otherwise tips are blocked and tip audio stopped while the despair animation
                // plays to its end, then PROGRESS_UP is sent with false.
                _isAllowPlayTip = false;
                _audioWidget.StopTipAudio();

                yield return PlaySpriteDespair();
                SendNotification(SpriteTrainCommonCmds.PROGRESS_UP, false);
                _isAllowPlayTip = true;
            }
        }

        /// <summary>
        /// The camera moves to _endPos and its orthographic size drops to 80 percent, so 5 becomes
        /// 4, both over 0.5 s. Any CameraScreenAdapter is destroyed before the size tween.
        /// </summary>
        protected override IEnumerator FinishProcess()
        {
            yield return base.FinishProcess();
            _view.Zither_Animator.gameObject.SetActive(false);

            _view.MainCamera_Camera.transform.DOLocalMove(_endPos, 0.5f).SetLink(_view.MainCamera_Camera.gameObject);
            var cameraScreenAdapter = _view.MainCamera_Camera.gameObject.GetComponent<CameraScreenAdapter>();
            if (cameraScreenAdapter != null)
            {
                Object.Destroy(cameraScreenAdapter);
            }

            _view.MainCamera_Camera.DOOrthoSize(_view.MainCamera_Camera.orthographicSize * 0.8f, 0.5f).SetLink(_view.MainCamera_Camera.gameObject);

            yield return PlaySpriteFinishHappy();
        }

        /// <summary>
        /// The angle toward EffectTarget comes from the proxy. rTime is measured from the saved
        /// yaw, not the current one: a target of 270 against a saved 0 gives 0.75 s.
        /// </summary>
        private IEnumerator SpriteThrowBall()
        {
            float endEuler = _spriteTrainCommonProxy.CalculateAnglesBetweenTwoPoint(_view.SpriteParent_Transform.position, _view.EffectTarget_Transform.position);
            float rTime = Mathf.Abs(endEuler - _spiritOldEuler.y) / 360 * _rotateSpeed;
            _view.SpriteParent_Transform.DORotate(new Vector3(0, endEuler, 0), rTime).SetEase(Ease.Linear).SetLink(_view.SpriteParent_Transform.gameObject);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);

            yield return Coro.Wait(rTime);

            // The ball effect starts 0.6 units above the sprite's head and plays during the 0.8 s
            // magic. It then moves to the target in 0.4 s, where it is hidden and the end effect
            // plays.
            _view.BallTailEffect.transform.position = _spriteWidget.HeadTran.position + new Vector3(0, 0.6f, 0);
            EffectManager.PlayHolders(_view.BallTailEffect.name, _view.BallTailEffect);

            PlaySpriteMagic();
            Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb01004.ogg", Token, false);
            yield return Coro.Wait(0.8f);

            _view.BallTailEffect.transform.DOMove(_view.EffectTarget_Transform.position, 0.4f).SetLink(_view.BallTailEffect);

            yield return Coro.Wait(0.4f);

            EffectManager.HideHolders(_view.BallTailEffect.name, _view.BallTailEffect);
            EffectManager.PlayHolders(_view.BallTailEndEffect.name, _view.BallTailEndEffect);
        }
    }
}
