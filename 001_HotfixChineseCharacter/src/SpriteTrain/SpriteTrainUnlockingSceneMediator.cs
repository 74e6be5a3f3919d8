/*
 * Runs the unlocking writing drill. For each question, UpdateExam creates the target word, and
 * Process waits for the writing to finish before calling HasRespond. Process then plays a
 * completion effect at the current lock and runs SelectedRight or SelectedMistake. A right answer
 * activates the next of the view's three locks, and a wrong one can too under the rules below. The
 * flags _isWaitingAnswer, _isWaitingCreateWord and _isPlayingCompleteEffect are set true here and
 * polled every frame until something else clears them. After the last question, FinishProcess
 * zooms the camera toward the end shot and opens the cage animation.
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
    public class SpriteTrainUnlockingSceneMediator : SpriteTrainWriteBaseSceneMediator
    {
        public new const string NAME = "SpriteTrainUnlockingSceneMediator";
        private readonly SpriteTrainUnlockingSceneView _view;

        private readonly ILRuntime.Redstone.SScene _sscene;

        /// <summary>
        /// Index into the view's three-element Locks array. It advances only when a lock's parent
        /// is activated, so a question that is asked again keeps pointing at the same lock.
        /// </summary>
        private int _lockIndex = 0;//解锁的索引

        public SpriteTrainUnlockingSceneMediator(object viewComponent, ILRuntime.Redstone.SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as SpriteTrainUnlockingSceneView;
            _sscene = scene;
            _trainingType = TrainingItemType.Unlocking;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_Unlocking.transform, typeof(UI_Frm_UnlockingView), UIs.FrmUnlocking);
        }

        public override void HandleNotices(string name, params object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case SpriteTrainCommonCmds.PLAY_WORD_APPEAR_EFFECT:
                    EffectManager.PlayHolders(_view.WordAppearEffect.name, _view.WordAppearEffect);
                    break;
            }
        }

        public override void Init()
        {
            base.Init();
            SendNotification(AudioPlayManagerCmds.PLAY_BGM, "spritetraincommon.seg/audio/bgm/bgmcgszb01040.ogg", BgmAudioType.Training);
        }

        /// <summary>
        /// FinishExamCount is reset before the loop. This method never increments it, so the loop
        /// ends only when the proxy's count reaches QuestionCount.
        /// </summary>
        public override IEnumerator Process()
        {
            _spriteTrainCommonProxy.FinishExamCount = 0;
            while (_spriteTrainCommonProxy.FinishExamCount < QuestionCount)
            {
                yield return UpdateExam();

                // Polled once per frame. When _isFinishWriteProcess is set, the word's audio
                // finishes playing before HasRespond receives the right answer ID. The wait ends
                // only when _isWaitingAnswer turns false.
                _isWaitingAnswer = true;
                while (_isWaitingAnswer)
                {
                    yield return null;
                    if (_isFinishWriteProcess)
                    {
                        yield return PlayWordsAudioCoroutineID(_currentWord);

                        HasRespond(_spriteTrainCommonProxy.RightAnswerID);
                    }
                }

                SendNotification(SpriteTrainCommonCmds.SET_IS_WRITING_COMPLETE, true);

                CurLink = TrainingLinkType.PauseTraining;

                //写字板刷新特效
                EffectManager.HideHolders(_view.WordAppearEffect.name, _view.WordAppearEffect);

                // The completion effect receives the current lock's screen-pixel position,
                // converted by the main camera, and whether the answer was correct.
                SendNotification(SpriteTrainCommonCmds.PLAY_WRITE_COMPLETE_EFFECT, _view.MainCamera_Camera.WorldToScreenPoint(_view.Locks[_lockIndex].position), _isCorrect);

                // Feedback starts only after the completion effect clears
                // _isPlayingCompleteEffect.
                _isPlayingCompleteEffect = true;
                while (_isPlayingCompleteEffect)
                {
                    yield return null;
                }

                //正确
                if (_isCorrect)
                {
                    _view.Locks[_lockIndex].parent.gameObject.SetActive(true);

                    yield return SelectedRight();
                    _lockIndex++;
                }
                //错误
                else
                {
                    yield return SelectedMistake();

                    // With the three-wrong rule on, the lock's parent is activated only once
                    // _currentWrongCount reaches _errorValue. Below that, _lockIndex stays put.
                    // Example: with _errorValue 3, two wrong answers leave the lock unchanged, and
                    // the third activates it and plays the add effect.
                    if (_spriteTrainCommonProxy.IsWrong3Times)
                    {
                        if (_currentWrongCount >= _errorValue)
                        {
                            _view.Locks[_lockIndex].parent.gameObject.SetActive(true);
                            _lockIndex++;
                            yield return PlayAddEffect();
                        }
                    }
                    else
                    {
                        // Without that rule, a single wrong answer activates the lock and advances
                        // _lockIndex. Tip audio is stopped and blocked for the 0.5 s pause, and
                        // PROGRESS_UP is sent with false.
                        _isAllowPlayTip = false;
                        _audioWidget.StopTipAudio();
                        _view.Locks[_lockIndex].parent.gameObject.SetActive(true);
                        _lockIndex++;
                        SendNotification(SpriteTrainCommonCmds.PROGRESS_UP, false);
                        yield return Coro.Wait(0.5f);
                        _isAllowPlayTip = true;
                    }
                }
            }

            CurLink = TrainingLinkType.CompleteTraining;

            yield return FinishProcess();

            FinishCurrentItem();
        }

        /// <summary>
        /// The order is fixed: base setup, deleting the old word, a 0.2 s gap, the write prompt
        /// voice, then creating the right answer's WORD.
        /// </summary>
        protected override IEnumerator UpdateExam()
        {
            yield return base.UpdateExam();

            SendNotification(SpriteTrainCommonCmds.DELETE_WORD);

            yield return Coro.Wait(0.2f);

            yield return PlayWriteAudioVoice();

            SendNotification(SpriteTrainCommonCmds.CREATE_WORD, _spriteTrainCommonProxy.CurrentTestList[_spriteTrainCommonProxy.RightAnswerID].WORD);
            // Once the word exists, _isFinishWriteProcess is reset so that a completion left over
            // from the previous question cannot trigger HasRespond in Process.
            _isWaitingCreateWord = true;
            while (_isWaitingCreateWord)
                yield return null;

            _isFinishWriteProcess = false;
        }

        protected override IEnumerator SelectedRight()
        {
            _audioWidget.PlayWriteSuccessAudio();

            yield return base.SelectedRight();
            yield return PlaySpriteHappy();
            yield return PlayAddEffect();
            yield return Coro.Wait(0.2f);
        }

        protected override IEnumerator SelectedMistake()
        {
            yield return base.SelectedMistake();
            yield return PlaySpriteDespair();
        }

        /// <summary>
        /// The camera moves to the end camera's position while its orthographic size shrinks to 67
        /// percent, so a size of 5 becomes 3.35. Both tweens last 0.8 s and are linked to the
        /// camera object.
        /// </summary>
        protected override IEnumerator FinishProcess()
        {
            yield return base.FinishProcess();

            SendNotification(SpriteTrainCommonCmds.CLOSE_PANEL);

            _view.Panel.SetActive(false);
            _view.MainCamera_Camera.transform.DOLocalMove(_view.EndCamera_Transform.position, 0.8f).SetLink(_view.MainCamera_Camera.gameObject);
            // Any CameraScreenAdapter is destroyed before the size tween starts. The step is
            // skipped when none is attached.
            var cameraScreenAdapter = _view.MainCamera_Camera.gameObject.GetComponent<CameraScreenAdapter>();
            if (cameraScreenAdapter != null)
            {
                Object.Destroy(cameraScreenAdapter);
            }

            _view.MainCamera_Camera.DOOrthoSize(_view.MainCamera_Camera.orthographicSize * 0.67f, 0.8f).SetLink(_view.MainCamera_Camera.gameObject);
            yield return Coro.Wait(0.8f);

            // After the 0.8 s tween wait and a further 0.5 s, the cage sound plays and the
            // Animator gets its Open trigger. One second later the sprite's final happy animation
            // runs.
            yield return Coro.Wait(0.5f);
            Sound.PlayAsync("spritetrainunlocking.seg/audio/sound/sfxcgszb01067.ogg", Token, false);
            _view.CageAnima.SetTrigger("Open");
            yield return Coro.Wait(1);

            yield return PlaySpriteFinishHappy();
        }
    }
}
