/*
 * Runs the gift-box reading exercise: for each question it resets the box, shows the right
 * answer's pinyin and word, plays the word's audio, checks network and microphone permission, then
 * waits for the voice recognition answer. After each answer it plays the recorded voice, flies a
 * light-ball effect from the sprite's head to the box, and then opens the box and throws a prop,
 * or runs the wrong-answer animation. `_propIndex` cycles through the children of
 * `PropParent_Transform` across rounds. `_isOpenCube` links `PlayBoxOpen` to the next
 * `PlayBoxDefaultState`, so a box opened in one round goes back to Idle at the start of the next.
 */
using System.Collections;
using App.Main;
using ILRuntime.Redstone;
using Hotfix.ChineseCharacter.Main;
using DG.Tweening;
using static Hotfix.Audio;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainOpenGitSceneMediator : SpriteTrainReadBaseSceneMediator
    {
        /// <summary>
        /// Hides the base `NAME`; this value is the mediator name passed to the base constructor.
        /// </summary>
        public new const string NAME = "SpriteTrainOpenGitSceneMediator";
        
        private readonly SpriteTrainOpenGitSceneView _view;
        private readonly SScene _sscene = null;

        //出卡顺序
        private int _propIndex = 0;
        //是否播放过开卡
        private bool _isOpenCube = false;

        /// <summary>
        /// `viewComponent` must be a `SpriteTrainOpenGitSceneView`, because `as` yields null
        /// otherwise and every later `_view` access would throw.
        /// </summary>
        public SpriteTrainOpenGitSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as SpriteTrainOpenGitSceneView;
            _sscene = scene;
            _trainingType = TrainingItemType.OpenGit;
        }

        
        /// <summary>
        /// Base initialisation runs first, then the three effect objects are enabled and the
        /// training background music is requested through a notification.
        /// </summary>
        public override void Init()
        {
            base.Init();
            _view.OpenEffect.SetActive(true);
            _view.BallTailEffect.SetActive(true);
            _view.BallTailEndEffect.SetActive(true);
            SendNotification("audioplaymanagercmds_play_bgm", "spritetraincommon.seg/audio/bgm/bgmcgszb01040.ogg", BgmAudioType.Training);
        }
        
        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_OpenGit.transform, typeof(UI_Frm_OpenGitView), UIs.FrmOpenGit);
        }

        /// <summary>
        /// The box is reset before the base picks the next question, so the previous round's open
        /// state and answer shapes never show on the new word. The text is read from
        /// `CurrentTestList[RightAnswerID]`, so the base must have set both for this round. The
        /// word scale is reset to one to undo any squash left by `PlayWordScale`.
        /// </summary>
        protected override IEnumerator UpdateExam()
        {
            PlayBoxDefaultState();
            yield return base.UpdateExam();
            Sound.PlayAsync("_segment/audio/sound/sfxcgszb01003.ogg", Token);
            App.Main.EffectManager.PlayHolders(_view.WordAppearEffect.name, _view.WordAppearEffect);
            _view.Pinyin_Text.text = _spriteTrainCommonProxy.CurrentTestList[_spriteTrainCommonProxy.RightAnswerID].Pinyin;
            _view.Word_Text.text = _spriteTrainCommonProxy.CurrentTestList[_spriteTrainCommonProxy.RightAnswerID].WORD;
            _view.WordParent_Transform.localScale = Vector3.one;

            yield return Coro.Wait(0.6f);
        }
        
        public override IEnumerator Process()
        {
            // The flag is cleared only by the voice callback; if that callback never fires,
            // `Process` stays in the wait loop below.
            bool isPlayStartReadVoice = true;
            _audioWidget.PlayVoiceAsync(_audioWidget.GetStartReadVoicePath(), 0, () =>
            {
                isPlayStartReadVoice = false;
            });
            while (isPlayStartReadVoice)
            {
                yield return null;
            }
            
            //完成次数
            _spriteTrainCommonProxy.FinishExamCount = 0;

            // The loop ends only when `FinishExamCount` reaches `QuestionCount`; nothing in this
            // method increments it, so it must advance inside the answer handling called below.
            while (_spriteTrainCommonProxy.FinishExamCount < QuestionCount)
            {
                yield return UpdateExam();
                //开始回答
                _isWaitingAnswer = true;

                // After a wrong answer the word audio is not replayed for the retry.
                if (!_isLastError)
                {
                    yield return PlayWordsAudioCoroutineID(_currentWord, true);
                }
                
                yield return Coro.Wait(1f);
                yield return CheckNetwork();
                yield return CheckMicrophonePermission();
                // Recognition is started only after the network and permission checks; the loop
                // below then polls `_isWaitingAnswer` until something else clears it.
                RecognizerVoice();

                while (_isWaitingAnswer)
                {
                    yield return null;
                }

                SendNotification("spritetraincommoncmds_microphone_hide");
                SendNotification("spritetraincommoncmds_close_panel");

                if (_isCorrect)
                {
                    Sound.PlayAsync("_com/audio/sound/sfxcgty01002.ogg", Token);
                    yield return SelectedRight();
                }
                else
                {
                    Sound.PlayAsync("_com/audio/sound/sfxcgty01003.ogg", Token);
                    yield return SelectedMistake();
                }

                // The ball starts 0.8 units above the sprite's head. After 0.8 s it tweens over
                // 0.4 s to the box target, pulled 0.5 units back in z, and the following 0.4 s
                // wait matches that tween before the end effect swaps in.
                _view.BallTailEffect.transform.position = _spriteWidget.HeadTran.position + new Vector3(0, 0.8f, 0);
                App.Main.EffectManager.PlayHolders(_view.BallTailEffect.name, _view.BallTailEffect);
                PlaySpriteMagic();
                Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb01004.ogg", Token);
                yield return Coro.Wait(0.8f);
                _view.BallTailEffect.transform.DOMove(_view.EffectTarget_Transform.position + new Vector3(0, 0, -0.5f), 0.4f).SetLink(_view.BallTailEffect);
                yield return Coro.Wait(0.4f);
                App.Main.EffectManager.HideHolders(_view.BallTailEffect.name, _view.BallTailEffect);
                App.Main.EffectManager.PlayHolders(_view.BallTailEndEffect.name, _view.BallTailEndEffect);
                // The box animation runs only after the ball has landed, using the result decided
                // above.
                yield return SelectedAction(_isCorrect);
            }
            
            yield return FinishProcess();
            FinishCurrentItem();
        }
        
        /// <summary>
        /// `SelectedRight` clears `_isLastError` so the next round replays the word audio. For
        /// `_isC006` it only sets the right-answer shape. Otherwise it shows the speaker and pauses
        /// the music, plays the learner's recording, and restores both afterwards.
        /// </summary>
        protected override IEnumerator SelectedRight()
        {
            yield return base.SelectedRight();
            _isLastError = false;
            if (_isC006)
            {
                SetCubeAnswerValue(1, 1);
                yield break;
            }
            else
            {
                // The speaker and recording playback are skipped only when running in the editor
                // with `isCheat` on; in every other case they run.
                if (!XPI.Sys.Info.IsEditor || !_spriteTrainCommonProxy.isCheat)
                {
                    SendNotification("spritetraincommoncmds_read_speaker_show");
                    SendNotification("audioplaymanagercmds_pause_bgm");
                    yield return Coro.Wait(0.3f);
                }
                SetCubeAnswerValue(1, 1);
                if (!XPI.Sys.Info.IsEditor || !_spriteTrainCommonProxy.isCheat)
                {
                    // The 1.5 s default is the wait used when no recording clip comes back.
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
                    // Waits for the recording callback, then waits for the clip's length, so the
                    // speaker stays up exactly as long as the recording plays.
                    while (isWait)
                    {
                        yield return null;
                    }
                    yield return Coro.Wait(voiceTime);
                    
                    SendNotification("spritetraincommoncmds_read_speaker_hide");
                    SendNotification("audioplaymanagercmds_unpause_bgm");
                    yield return Coro.Wait(0.1f);
                    // A streak of exactly 3 or 6 likes shows the continuous-likes panel and holds
                    // 1.5 s for it; other counts show nothing.
                    if (_proxy.continueLikesNum == 3 || _proxy.continueLikesNum == 6)
                    {
                        AppCore.Facade.SendNotification("settlementcmds_show_continuous_likes", _proxy.continueLikesNum);
                        yield return Coro.Wait(1.5f);
                    }
                } 
            }
        }

        /// <summary>
        /// Plays the outcome on the box. On a right answer it opens the box and throws a prop along
        /// a curve to the end point. On a wrong answer it squashes the word and ramps in the wrong
        /// shape, then runs the despair or error feedback.
        /// </summary>
        IEnumerator SelectedAction(bool isRight)
        {
            if (isRight)
            {
                _audioWidget.PlayAnswerSuccessAudio();
                PlayBoxOpen();
                yield return Coro.Wait(1.2f);

                //抛物线
                int oldPropIndex = _propIndex;
                // Example with three props: index 0 throws child 0 and moves to 1; index 2 throws
                // child 2 and wraps to 0.
                _propIndex++;
                if (_propIndex >= _view.PropParent_Transform.childCount)
                {
                    _propIndex = 0;
                }
                
                var prop = _view.PropParent_Transform.GetChild(oldPropIndex);
                prop.gameObject.SetActive(true);
                Vector3 propOldPos = prop.localPosition;
                var startPos = prop.position;
                var endPos = _view.PropEndPoint_Transform.position;
                Sound.PlayAsync("spritetrainopengit.seg/audio/sound/sfxcgszb01085.ogg", Token);

                var moveTime = 1f;
                var loopTime = 0f;
                // The position is sampled after `loopTime` grows, so the curve parameter `loopTime
                // / moveTime` runs over about one second and its last sample is at 1 or just past
                // it.
                while (loopTime < moveTime)
                {
                    loopTime += Time.deltaTime;
                    yield return null;
                    prop.position = _spriteTrainCommonProxy.DoCurve(startPos,endPos, new Vector3(0,1,0), 0.5f, loopTime / moveTime);
                }
                
                Vector3 scale = prop.localScale;
                // Squash on landing: x goes to 115% and y to 85% over 0.1 s, then the prop scales
                // back to its original size over 0.1 s.
                prop.DOScaleX(scale.x * 1.15f, 0.1f).SetLink(prop.gameObject).SetLink(prop.gameObject);
                prop.DOScaleY(scale.y * 0.85f, 0.1f).SetLink(prop.gameObject).SetLink(prop.gameObject).OnComplete(() =>
                {
                    prop.DOScale(scale, 0.1f).SetLink(prop.gameObject);
                });
                yield return PlayAddEffect();

                // After the last question the prop stays at the end point; otherwise it is hidden
                // and put back in its slot for reuse.
                if (_spriteTrainCommonProxy.FinishExamCount != QuestionCount)
                {
                    prop.gameObject.SetActive(false);
                    prop.localPosition = propOldPos;
                }
            }
            else
            {
                float waitTime = 0.5f;
                // The word squash runs in parallel with a ramp of the wrong shape's weight over
                // 0.5 s: waitTime 0.5 gives 0, 0.25 gives 0.5, and near 0 gives about 1.
                StartCor("PlayWordScale", PlayWordScale(waitTime));

                while (waitTime >= 0)
                {
                    SetCubeAnswerValue(0, 1 - waitTime / 0.5f);
                    waitTime -= Time.deltaTime;
                    yield return null;
                }

                yield return Coro.Wait(0.41f);
                //失败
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
                    // Tip audio is blocked and stopped while the despair animation plays, then
                    // allowed again after the progress notification.
                    _isAllowPlayTip = false;
                    _audioWidget.StopTipAudio();
                    yield return PlaySpriteDespair();
                    SendNotification("spritetraincommoncmds_progress_up", false);
                    _isAllowPlayTip = true;
                }
            }
        }
        
        /// <summary>
        /// Mirrors `SelectedRight` with the wrong-answer shape, but it shows no likes panel and
        /// does not touch `_isLastError`.
        /// </summary>
        protected override IEnumerator SelectedMistake()
        {
            yield return base.SelectedMistake();
            if (_isC006)
            {
                SetCubeAnswerValue(0, 1);
                yield break;
            }
            else
            {
                if (!XPI.Sys.Info.IsEditor || !_spriteTrainCommonProxy.isCheat)
                {
                    SendNotification("spritetraincommoncmds_read_speaker_show");
                    SendNotification("audioplaymanagercmds_pause_bgm");
                    yield return Coro.Wait(0.3f);
                }
                SetCubeAnswerValue(0, 1);
                if (!XPI.Sys.Info.IsEditor || !_spriteTrainCommonProxy.isCheat)
                {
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
                    SendNotification("spritetraincommoncmds_read_speaker_hide");
                    SendNotification("audioplaymanagercmds_unpause_bgm");
                    yield return Coro.Wait(0.1f);
                }
            }
        }
        
        /// <summary>
        /// The base finish runs first, then the happy animation; `Process` calls
        /// `FinishCurrentItem` only after both.
        /// </summary>
        protected override IEnumerator FinishProcess()
        {
            yield return base.FinishProcess();
            yield return PlaySpriteFinishHappy();
        }

        /// <summary>
        /// `time` scales three phases of 15%, 35% and 40% of it. With 0.5, the word goes to 0.98 in
        /// 0.075 s, to 1.03 in 0.175 s, and back to 1 in 0.2 s.
        /// </summary>
        IEnumerator PlayWordScale(float time)
        {
            _view.WordParent_Transform.DOScaleY(0.98f, 0.15f * time).SetLink(_view.WordParent_Transform.gameObject);
            yield return Coro.Wait(0.15f * time);
            _view.WordParent_Transform.DOScaleY(1.03f, 0.35f * time).SetLink(_view.WordParent_Transform.gameObject);
            yield return Coro.Wait(0.35f * time);
            _view.WordParent_Transform.DOScaleY(1f, 0.4f * time).SetLink(_view.WordParent_Transform.gameObject);
        }
        
        void PlayBoxOpen()
        {
            // Marks the box as open so the next round's reset sends the Idle trigger.
            _isOpenCube = true;
            Sound.PlayAsync("spritetrainopengit.seg/audio/sound/sfxcgszb01084.ogg", Token);
            _view.Gift_Animator.SetTrigger("Open");
            App.Main.EffectManager.PlayHolders(_view.OpenEffect.name, _view.OpenEffect);
        }
        
        void PlayBoxDefaultState()
        {
            SetCubeAnswerValue(0, 0);
            SetCubeAnswerValue(1, 0);
            // The Idle trigger and its sound fire only when a question has already finished and
            // the box was opened, so the first round and rounds after wrong answers skip them.
            if (_spriteTrainCommonProxy.FinishExamCount > 0 && _isOpenCube)
            {
                _isOpenCube = false;
                _view.Gift_Animator.SetTrigger("Idle");
                Sound.PlayAsync("spritetrainopengit.seg/audio/sound/sfxcgszb01086.ogg", Token);
                
            }
            App.Main.EffectManager.HideHolders(_view.OpenEffect.name, _view.OpenEffect);
            App.Main.EffectManager.HideHolders(_view.WordAppearEffect.name, _view.WordAppearEffect);
        }
        
        /// <summary>
        /// 设置礼物盒表情
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void SetCubeAnswerValue(int index, float value)
        {
            // Index 0 is the wrong-answer shape and index 1 the right-answer shape; a 0–1 value is
            // scaled to the 0–100 blend-shape weight.
            _view.Gift_SkinnedMeshRenderer.SetBlendShapeWeight(index, value * 100);
        }
    }
}
