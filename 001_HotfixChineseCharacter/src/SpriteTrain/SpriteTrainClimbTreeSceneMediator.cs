/*
 * Runs the climb-tree writing training. For each of QuestionCount questions it loads an exam,
 * waits for the word to be written, plays the completion effect and then makes the sprite jump to
 * the next entry of the view's SpritePos. _currentIndex counts jumps and picks both the sprite
 * target and, in UpdateExam, the camera stop. Process and UpdateExam poll flags such as
 * _isWaitingAnswer, _isPlayingCompleteEffect and _isWaitingCreateWord, which they set and then
 * wait for other handlers to clear. After the last question, the camera zooms to the end shot and
 * the sprite plays its happy finish.
 */
using App.Main;
using ILRuntime.Redstone;
using UnityEngine;
using Hotfix.ChineseCharacter.Main;
using System.Collections;
using Random = UnityEngine.Random;
using Types = System.Collections.Generic.Dictionary<string, object>;
using DG.Tweening;
using Babybus.Evo.ScreenAdapter;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainClimbTreeSceneMediator : SpriteTrainWriteBaseSceneMediator
    {
		#region Constants
        public const string NAME = nameof(SpriteTrainClimbTreeSceneMediator);
		#endregion Constants

		#region Fields
        private readonly SpriteTrainClimbTreeSceneView _view = null;
        private readonly SScene _sscene;
        /// <summary>
        /// Scales turning time: time is the turn angle as a fraction of 360 degrees times this
        /// value, so at 1 a 90-degree turn takes 0.25 s.
        /// </summary>
        private readonly float _rotateSpeed = 1f;
		#endregion Fields

        #region Properties
        #endregion Properties
        /// <summary>
        /// Facing captured in Init; after each jump the sprite turns back to it.
        /// </summary>
        private Vector3 _spiritOldEuler = default;

        /// <summary>
        /// 精灵当前跳跃次数
        /// </summary>
        private int _currentIndex = 0;

        /// <summary>
        /// 跳跃的动画曲线
        /// </summary>
        public AnimationCurve _jumpCurve;
		#region Constructors
        public SpriteTrainClimbTreeSceneMediator(object viewComponent,SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as SpriteTrainClimbTreeSceneView;
            _sscene = scene;
            _trainingType = TrainingItemType.ClimbTree;
        }
        #endregion Constructors

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_ClimbTree.transform, typeof(UI_Frm_ClimbTreeView), UIs.FrmClimbTree);
        }

        #region Overrides


        public override void OnInitData()
        {
            base.OnInitData();
            _isShadowParentNull = true;

            // The curve is loaded only when it is not already set. Without ComplexData, it falls
            // back to AnimationCurve.Constant(0,1,0), which is 0 over the whole 0 to 1 range.
            if(_jumpCurve == null)
            {
                if(AppCore.ComplexData != null)
                {
                    _jumpCurve = AppCore.ComplexData.GetCurve("climbTreeJump");
                }
                else
                {
                    _jumpCurve = AnimationCurve.Constant(0,1,0);
                }
            }
        }

        /// <summary>
        /// 场景初始化方法
        /// </summary>
        public override void Init()
        {
            base.Init();
            // Stores the starting facing before any jump, so SpriteJump can turn back to it.
            _spiritOldEuler = _view.SpriteParent_Transform.eulerAngles;
            //播放BGM
            SendNotification("audioplaymanagercmds_play_bgm", "spritetraincommon.seg/audio/bgm/bgmcgszb01040.ogg", BgmAudioType.Training);
        }

        /// <summary>
        /// 根据关注的Notification名字做对应的处理
        /// </summary>
        /// <param name="name"></param>
        /// <param name="args"></param>
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            // The base handles the shared notices first; only the word-appear effect is handled
            // here.
            switch (name)
            {
                case SpriteTrainCommonCmds.PLAY_WORD_APPEAR_EFFECT:
                    EffectManager.PlayHolders(_view.WordAppearEffect.name, _view.WordAppearEffect);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 训练流程
        /// </summary>
        public override IEnumerator Process()
        {
            // Process itself never increments FinishExamCount, so the loop ends only when another
            // step raises it to QuestionCount.
            _spriteTrainCommonProxy.FinishExamCount = 0;

            while (_spriteTrainCommonProxy.FinishExamCount < QuestionCount)
            {
                ///加载进度条，切换判定模式
                yield return UpdateExam();
                ///选择正确答案
                _isWaitingAnswer = true;
                // Checked once per frame. When writing has finished, the word audio plays and
                // HasRespond receives the right-answer id, so a finished write is reported as that
                // answer; the loop repeats until _isWaitingAnswer is cleared.
                while (_isWaitingAnswer)
                {
                    yield return null;

                    if (_isFinishWriteProcess)
                    {
                        yield return PlayWordsAudioCoroutineID(_currentWord, true, false);

                        HasRespond(_spriteTrainCommonProxy.RightAnswerID);
                    }
                }

                SendNotification(SpriteTrainCommonCmds.SET_IS_WRITING_COMPLETE, true);

                CurLink = TrainingLinkType.PauseTraining;
                //隐藏闪光点特效父物体
                EffectManager.HideHolders(_view.WordAppearEffect.name, _view.WordAppearEffect);
                // The completion effect is placed at the sprite's screen position, projected
                // through the main camera.
                SendNotification(SpriteTrainCommonCmds.PLAY_WRITE_COMPLETE_EFFECT, _view.MainCamera_Camera.WorldToScreenPoint(_view.SpriteParent_Transform.position), _isCorrect);

                _isPlayingCompleteEffect = true;

                ///等待书写完成特效播完
                while (_isPlayingCompleteEffect)
                {
                    yield return null;
                }

                //选择是否正确，精灵跳跃
                if (_isCorrect)
                {
                    yield return SelectedRight();

                    _currentIndex += 1;
                }
                else
                {
                    yield return SelectedMistake();
                    
                    if(_spriteTrainCommonProxy.IsWrong3Times)
                    {
                        ///答错3次，重写
                        if (_currentWrongCount >= _errorValue)
                        {
                            yield return SpriteJump();

                            _currentIndex += 1;

                            yield return PlayAddEffect();
                        }
                    }
                    else
                    {
                        // Tip audio is stopped before the jump. PROGRESS_UP is sent with false so
                        // no progress cell lights for this miss.
                        _isAllowPlayTip = false;
                        _audioWidget.StopTipAudio();
                        yield return SpriteJump();
                        _currentIndex += 1;

                        //不需要亮格子
                        SendNotification(SpriteTrainCommonCmds.PROGRESS_UP, false);
                        yield return Coro.Wait(0.5f);

                        _isAllowPlayTip = false;
                    }                   
                }
            }

            CurLink = TrainingLinkType.CompleteTraining;

            ///最后处理
            yield return FinishProcess();
            
            FinishCurrentItem();
        }

        protected override IEnumerator UpdateExam()
        {
            // The camera moves only after the first question, while _currentIndex is below
            // CameraPos.Length, and only if the last answer was right, the wrong limit was hit or
            // the three-wrong mode is off. It is evaluated before base.UpdateExam, so it uses the
            // flags as the previous question left them. For example, at _currentIndex 3 with three
            // stops, it only waits 0.2 s.
            bool isCameraMove = ((_isAnswerRight || _currentWrongCount >= _errorValue) && _spriteTrainCommonProxy.FinishExamCount > 0 && _currentIndex < _view.CameraPos.Length) ||
                (!_spriteTrainCommonProxy.IsWrong3Times && _spriteTrainCommonProxy.FinishExamCount > 0 && _currentIndex < _view.CameraPos.Length);
            yield return base.UpdateExam();
            SendNotification(SpriteTrainCommonCmds.DELETE_WORD);
            if (isCameraMove)
            {
               // The 0.8 s tween matches the 0.8 s wait below. SetLink ties the tween to the
               // camera object's lifetime.
               _view.MainCamera_Camera.transform.DOMove(_view.CameraPos[_currentIndex].position, 0.8f).SetLink(_view.MainCamera_Camera.gameObject);
               Sound.PlayAsync("spritetrainclimbtree.seg/audio/sound/sfxcgszb01071.ogg", Token);
               yield return Coro.Wait(0.8f);
            }
            else
            {
                yield return Coro.Wait(0.2f);
            }

            yield return PlayWriteAudioVoice();

            // The word for the right answer is created and the coroutine waits until creation is
            // reported. _isFinishWriteProcess is then reset, so the answer loop waits for this new
            // word.
            SendNotification(SpriteTrainCommonCmds.CREATE_WORD, _spriteTrainCommonProxy.CurrentTestList[_spriteTrainCommonProxy.RightAnswerID].WORD);

            _isWaitingCreateWord = true;
            while (_isWaitingCreateWord)
            {
                yield return null;
            }
            _isFinishWriteProcess = false;
            
        }

        protected override IEnumerator SelectedRight()
        {
            _audioWidget.PlayWriteSuccessAudio();
            yield return base.SelectedRight();            

            yield return SpriteJump();

            // After the last question, the sprite goes idle instead of staying in the jump cycle.
            if(_spriteTrainCommonProxy.FinishExamCount>=QuestionCount)
            {
                _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
            }
            

            yield return PlayAddEffect();

            yield return Coro.Wait(0.2f);
        }

        protected override IEnumerator SelectedMistake()
        {
            yield return base.SelectedMistake();
            yield return PlaySpriteDespair();
        }

        protected override IEnumerator FinishProcess()
        {
            yield return base.FinishProcess();
            SendNotification(SpriteTrainCommonCmds.CLOSE_PANEL);
            _view.Panel.SetActive(false);
            // The camera moves toward the end shot. The CameraScreenAdapter, if present, is
            // destroyed before the orthographic size shrinks to 58% over 0.8 s; for example, 5
            // becomes 2.9.
            _view.MainCamera_Camera.transform.DOLocalMove(_view.EndCamera_Transform.position, 0.8f).SetLink(_view.MainCamera_Camera.gameObject);
            var adapter = _view.MainCamera_Camera.gameObject.GetComponent<CameraScreenAdapter>();
            if (adapter != null)
            {
                GameObject.Destroy(adapter);
            }
            _view.MainCamera_Camera.DOOrthoSize(_view.MainCamera_Camera.orthographicSize*0.58f, 0.8f).SetLink(_view.MainCamera_Camera.gameObject);
            yield return Coro.Wait(0.8f);
            yield return PlaySpriteFinishHappy();
        }

        /// <summary>
        /// 精灵跳跃动作
        /// </summary>
        /// <returns></returns>
        private IEnumerator SpriteJump()
        {       
            // The target is the next SpritePos entry offset by Vector3.forward. The turn time
            // comes from the difference between this angle and the stored starting facing.
            float angle = _spriteTrainCommonProxy.CalculateAnglesBetweenTwoPoint(_view.SpriteParent_Transform.position, _view.SpritePos[_currentIndex].position + Vector3.forward);

            // Example: with angle 90 and a starting y of 0, the result is 90 / 360 × 1 = 0.25 s.
            float rotateTime = Mathf.Abs(angle - _spiritOldEuler.y) / 360 * _rotateSpeed;

            _view.SpriteParent_Transform.DORotate(new Vector3(0, angle, 0), rotateTime).SetEase(Ease.Linear).SetLink(_view.SpriteParent_Transform.gameObject);

            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);

            yield return Coro.Wait(rotateTime);

            Sound.PlayAsync("spritetrainclimbtree.seg/audio/sound/sfxcgszb01069.ogg",Token);

            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Jump);

            float animationTime = _spriteWidget.GetAnimationLength(SpriteAnimationType.训练_跳跃_1预备);

            // The move starts halfway through the take-off clip, so the lift-off shows before the
            // body travels.
            yield return Coro.Wait(animationTime * 0.5f);

            HideSpriteShadow();

            // The 0.8 s flight is eased by _jumpCurve and matched by the 0.8 s wait.
            _view.SpriteParent_Transform.DOMove(_view.SpritePos[_currentIndex].position, 0.8f).SetEase(_jumpCurve).SetLink(_view.SpriteParent_Transform.gameObject);
            yield return Coro.Wait(0.8f);

            // After landing, the shadow is reparented to the sprite at a fixed local offset, then
            // shown again.
            _view.Shadow_Transform.SetParent(_view.SpriteParent_Transform);
            _view.Shadow_Transform.localPosition = new Vector3(0.02f, 0, 0.363f);

            ShowSpriteShadow();

            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.JumpOver);

            animationTime = _spriteWidget.GetAnimationLength(SpriteAnimationType.训练_跳跃_3降落);

            Sound.PlayAsync("spritetrainclimbtree.seg/audio/sound/sfxcgszb01070.ogg", Token);

            yield return Coro.Wait(animationTime);

            // The turn back uses the gap between the stored facing and the current local y, at the
            // same 360-degree rate.
            rotateTime = Mathf.Abs(_spiritOldEuler.y-_view.SpriteParent_Transform.localEulerAngles.y) / 360 * _rotateSpeed;
            
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            
            _view.SpriteParent_Transform.DORotate(_spiritOldEuler, rotateTime).SetEase(Ease.Linear).SetLink(_view.SpriteParent_Transform.gameObject);

            yield return Coro.Wait(rotateTime);

            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
        }
        #endregion
    }
}
