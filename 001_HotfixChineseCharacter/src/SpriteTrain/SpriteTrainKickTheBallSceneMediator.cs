/*
 * Runs a kick-the-ball word training round: four ball widgets each show a candidate word, and a
 * click goes through OnConfirmItem to HasRespond, while the overridden SelectedRightStep and
 * SelectedMistake coroutines animate the result. A correct answer flies a ball along an eased
 * curve to one of the slots in a loaded prefab, or, when the answer counter equals 6, to the
 * sprite's play-ball target followed by a play animation. LoadBalls fills _ballsPos and
 * _ballPrefab without being awaited, and BallMoveToSpirit polls until both are set. When
 * _isShadowFollow is true, OnUpdate keeps the shadow under the sprite's head.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Patterns;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using UnityEngine.UI;
using TMPro;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.UnitTesting;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainKickTheBallSceneMediator : SpriteTrainLookBaseSceneMediator
    {
        /// <summary>
        /// The `new` modifier hides the base NAME, so the base constructor receives this mediator's
        /// own name.
        /// </summary>
        public new const string NAME = "SpriteTrainKickTheBallSceneMediator";
        private readonly SpriteTrainKickTheBallSceneView _view;
        private readonly SScene _sscene;
        /// <summary>
        /// Always sized to 4 in OnInitWidget, and indexed by child position under BallParent. The
        /// same index selects CurrentTestList entries and the word transforms in the pinyin notice.
        /// </summary>
        private TKickTheBallBallWidget[] _ballScripts;
        /// <summary>
        /// Index of the last accepted clicked ball. Every answer and animation coroutine reads it
        /// to know which ball to act on.
        /// </summary>
        private int _currentID;
        /// <summary>
        /// Real time of the last accepted click, used by OnConfirmItem to debounce clicks.
        /// </summary>
        private float _timeing;
        private Vector3 _ballOrigin;
        private Vector3 _ballTargetOrigin;
        private AnimationCurve _curve;
        private bool _isShadowFollow;
        /// <summary>
        /// Horizontal offsets from the shadow to the sprite's head, captured once in Init so the
        /// shadow keeps the same relative place while following.
        /// </summary>
        private float _offsetX;
        private float _offsetZ;
        private Vector3 _position;
        private Transform _ballsPos;
        private GameObject _ballPrefab;
        /// <summary>
        /// Counts correct-answer flights and selects slot child _hitBallTimer - 1, so the first
        /// flight goes to child 0.
        /// </summary>
        private int _hitBallTimer;
        /// <summary>
        /// Incremented by both SelectedMistake and SelectedRightStep. When it equals 6,
        /// BallMoveToSpirit takes the play-ball path.
        /// </summary>
        private int _answerTimer;
        /// <summary>
        /// Supplies cancellation tokens for LoadBalls and is disposed in OnRemoved.
        /// </summary>
        private TokenRing _tokenRing;

        public SpriteTrainKickTheBallSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as SpriteTrainKickTheBallSceneView;
            _sscene = scene;
            _trainingType = TrainingItemType.KickTheBall;
            _isPlayAddEffectInProcess = false;
        }

        public override System.Collections.Generic.List<string> ListenNotices()
        {
            var list = new System.Collections.Generic.List<string>
            {
                "spritetraincommoncmds_set_pinyin_button"
            };
            // Base notices are appended so the base HandleNotices still receives its own notices.
            list.AddRange(base.ListenNotices());
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "spritetraincommoncmds_set_pinyin_button":
                    // args[0] must be a Transform array with at least four entries, one per ball
                    // in the same order.
                    Transform[] words = args[0] as Transform[];
                    for (int i = 0; i < _ballScripts.Length; i++)
                    {
                        // Each ball takes the Button, TMP text and Image found on its word
                        // transform, and reports clicks to OnConfirmItem with its id.
                        _ballScripts[i].SetWord(words[i],
                            words[i].GetComponent<Button>(),
                            words[i].GetComponentInChildren<TMP_Text>(),
                            words[i].GetComponent<Image>());
                        _ballScripts[i].SetClickCallback(OnConfirmItem);
                    }

                    break;
            }
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_KickTheBall.transform, typeof(UI_Frm_KickTheBallView),
                Main.UIs.FrmKickTheBall);
        }

        public override void OnInitData()
        {
            base.OnInitData();
            _tokenRing = TokenRing.Create();
            _isLoadOtherDone = false;
            // World positions are captured before any animation moves them. PlayBall resets the
            // play ball to _ballOrigin on every run.
            _ballOrigin = _view.PlayBall_Transform.position;
            _ballTargetOrigin = _view.PlayBallTarget_Transform.position;
            // The curve is loaded only once. The fallback Constant(0,1,0) evaluates to 0
            // everywhere, so DoCurveMove would pass t = 0 until its final snap to endP.
            if (_curve == null)
            {
                _curve = AppCore.ComplexData == null
                    ? AnimationCurve.Constant(0f, 1f, 0f)
                    : AppCore.ComplexData.GetCurve("moveOutSine");
            }
        }

        public override void OnInitWidget()
        {
            base.OnInitWidget();
            // BallParent is expected to have four children. Each child fills the slot at its child
            // index, and later loops use all four entries.
            _ballScripts = new TKickTheBallBallWidget[4];
            for (int i = 0; i < _view.BallParent_Transform.childCount; i++)
            {
                _ballScripts[i] = AddWidget<TKickTheBallBallWidget>(_view.BallParent_Transform.GetChild(i));
            }

            // Started without awaiting. BallMoveToSpirit waits until both fields are assigned.
            LoadBalls().Forget();
        }

        private async UniTaskVoid LoadBalls()
        {
            var token = _tokenRing.GetToken(nameof(LoadBalls));
            var result = await AppCore.Res.LoadAsync<GameObject>(
                "spritetrainkicktheball.seg/prefab/ballspos.prefab", token);
            // Only an instance of the slots prefab is kept, because its children's positions are
            // the flight targets.
            _ballsPos = Object.Instantiate(result.Result).transform;
            result = await AppCore.Res.LoadAsync<GameObject>("spritetrainkicktheball.seg/prefab/ballitem.prefab",
                token);
            // The ball prefab is kept uninstantiated, and a copy is made for each correct flight.
            _ballPrefab = result.Result;
        }

        public override void Init()
        {
            base.Init();
            SendNotification("audioplaymanagercmds_play_bgm",
                new object[] { "spritetraincommon.seg/audio/bgm/bgmcgszb01001.ogg", BgmAudioType.Training });
            _offsetX = _spriteWidget.HeadTran.position.x - _view.Shadow_Transform.position.x;
            _offsetZ = _spriteWidget.HeadTran.position.z - _view.Shadow_Transform.position.z;
            // Keeps the shadow's y value, since OnUpdate overwrites only x and z.
            _position = _view.Shadow_Transform.position;
        }

        protected override void OnUpdate(float time)
        {
            base.OnUpdate(time);
            if (_isShadowFollow == false)
            {
                return;
            }

            // The rotation is reset every frame so that following the head never tilts the shadow.
            _view.Shadow_Transform.eulerAngles = _shadowOriAngle;
            _position.x = _spriteWidget.HeadTran.position.x - _offsetX;
            _position.z = _spriteWidget.HeadTran.position.z - _offsetZ;
            _view.Shadow_Transform.position = _position;
        }

        protected override IEnumerator UpdateExam()
        {
            yield return base.UpdateExam();
            // Balls stay locked while the opening voice and the word audio play.
            SetAllBallCanClick(false);

            while (_isPlayingBeginVoice)
            {
                yield return null;
            }

            var isForcePlayWord = true;
            // The completion callback clears the flag that the loop below polls.
            _audioWidget.ForcePlayWord(_currentWord, true, false, () => { isForcePlayWord = false; });
            while (isForcePlayWord)
            {
                yield return null;
            }

            for (int i = 0; i < _ballScripts.Length; i++)
            {
                // Ball i shows CurrentTestList[i], so a ball index can be compared directly with
                // RightAnswerID.
                _ballScripts[i].UpdateData(i, _spriteTrainCommonProxy.CurrentTestList[i].WORD);
            }

            yield return Coro.Wait(0.5f);
            SetAllBallCanClick(true);
        }

        protected override IEnumerator SelectedMistake()
        {
            // One answer is counted per mistake. The guide-complete branch below undoes it.
            _answerTimer++;
            SetAllBallCanClick(false);
            Audio.Voice.StopAll();
            // With IsWrong3Times, the ball shakes and error audio plays per wrong count. On the
            // third wrong answer, PlayErrorAudioFeedback waits for the guided click.
            if (_spriteTrainCommonProxy.IsWrong3Times)
            {
                _ballScripts[_currentID].DoShakeItem(null);
                yield return Coro.Wait(0.3f);
                yield return PlayErrorAudioFeedback();

                // SelectedRightStep increments _answerTimer again, so the decrement keeps one
                // count per answer: 2 becomes 3, then 2, then 3.
                if (CurLink == TrainingLinkType.GuideComplete)
                {
                    _answerTimer--;
                    yield return SelectedRightStep(false);
                }
                else
                {
                    yield return base.SelectedMistake();
                }
            }
            else
            {
                // Otherwise, tips are silenced and the wrong ball flashes. All balls except the
                // right one are hidden, and the voice and word are replayed before the base
                // mistake step runs.
                _isAllowPlayTip = false;
                _audioWidget.StopTipAudio();
                _ballScripts[_currentID].DoShakeItem(null);
                _ballScripts[_currentID].SetWrong();
                yield return Coro.Wait(0.5f);
                _ballScripts[_currentID].SetNormal();
                for (int i = 0; i < _ballScripts.Length; i++)
                {
                    if (i == _spriteTrainCommonProxy.RightAnswerID) continue;
                    _ballScripts[i].ShowOrHide(false);
                }

                _ballScripts[_spriteTrainCommonProxy.RightAnswerID].SetRight();
                StartCor("PlaySpriteDespair", PlaySpriteDespair());

                yield return _audioWidget.PlayVoiceCoroutineID(_audioWidget.GetThisVoicePath());
                yield return _audioWidget.ForcePlayWordCoroutineID(_currentWord, true, false, true);

                _ballScripts[_spriteTrainCommonProxy.RightAnswerID].SetNormal();
                _ballScripts[_spriteTrainCommonProxy.RightAnswerID].HideWordTran();

                yield return base.SelectedMistake();

                // Reports progress with false after the base mistake handling.
                SendNotification("spritetraincommoncmds_progress_up", new object[] { false });

                yield return Coro.Wait(0.5f);
                // Tip audio is allowed again only after the short pause.
                _isAllowPlayTip = true;
            }
        }

        protected override IEnumerator SelectedRightStep(bool isRight)
        {
            _answerTimer++;
            SetAllBallCanClick(false);
            for (int i = 0; i < _ballScripts.Length; i++)
            {
                if (i == _currentID)
                {
                    // The chosen word grows to 1.3x over 0.2 s, then shrinks back over 0.2 s.
                    // SetLink ties each tween to the word object's lifetime.
                    _ballScripts[_currentID].wordTran.DOScale(Vector3.one * 1.3f, 0.2f)
                        .SetLink(_ballScripts[_currentID].wordTran.gameObject)
                        .OnComplete(() =>
                        {
                            _ballScripts[_currentID].wordTran.DOScale(Vector3.one, 0.2f)
                                .SetLink(_ballScripts[_currentID].wordTran.gameObject);
                        });
                }
                else
                {
                    _ballScripts[i].HideWordTran();
                    _ballScripts[i].gameObject.SetActive(false);
                }
            }

            Audio.Voice.StopAll();
            yield return _audioWidget.ForcePlayWordCoroutineID(_currentWord, true, false, true);
            // Stops any scale tween still running when the word audio ends.
            _ballScripts[_currentID].wordTran.DOKill();
            _ballScripts[_currentID].HideWordTran();
            _audioWidget.PlayAnswerSuccessAudio();
            Audio.Sound.PlayAsync("spritetrainkicktheball.seg/audio/sound/sfxcgszb01031.ogg", Token);
            // The add effect runs in parallel and is not awaited.
            StartCor("PlayAddEffect", PlayAddEffect());

            // The ball flight and the follow-up animation finish before the base step advances.
            yield return BallMoveToSpirit();
            yield return base.SelectedRightStep(isRight);
        }

        protected override IEnumerator FinishProcess()
        {
            yield return base.FinishProcess();
            // Hides every ball before the finishing happy animation.
            for (int i = 0; i < _ballScripts.Length; i++)
            {
                _ballScripts[i].HideWordTran();
                _ballScripts[i].gameObject.SetActive(false);
            }

            yield return PlaySpriteFinishHappy();
        }

        #region 表现

        private IEnumerator BallMoveToSpirit()
        {
            // Polls every 0.1 s until LoadBalls has assigned both the slots instance and the
            // prefab.
            while (_ballsPos == null || _ballPrefab == null)
            {
                yield return Coro.Wait(0.1f);
            }

            _hitBallTimer++;
            SetAllBallCanClick(false);
            var isPlayHitBall = _answerTimer == 6;
            if (isPlayHitBall)
            {
                // On the play-ball path, the clicked ball itself flies to the target with its
                // shadow left hidden. PlayBall then scales it to zero.
                yield return BallToTargetPos(_ballScripts[_currentID].transform, _ballTargetOrigin, false);
            }
            else
            {
                // Otherwise a copy with the clicked ball's pose flies to a slot, and the original
                // is hidden by zero scale. For example, the third flight goes to child 2.
                var ball = Object.Instantiate(_ballPrefab);
                ball.transform.position = _ballScripts[_currentID].transform.position;
                ball.transform.localScale = _ballScripts[_currentID].transform.localScale;
                ball.transform.eulerAngles = _ballScripts[_currentID].transform.eulerAngles;
                _ballScripts[_currentID].transform.localScale = Vector3.zero;
                yield return BallToTargetPos(ball.transform, _ballsPos.GetChild(_hitBallTimer - 1).position, true);
            }


            if (isPlayHitBall)
            {
                yield return PlayBall();
            }
            else
            {
                yield return PlayHappy();
            }
        }

        private IEnumerator BallToTargetPos(Transform ball, Vector3 targetPos, bool isFinishShowShadow)
        {
            // Duration is the distance from the play ball to the clicked ball divided by 4, so 8
            // units takes 2 s. It uses the clicked ball even when a copy flies to a slot.
            var moveTime = Vector3.Magnitude(_view.PlayBall_Transform.position -
                                             _ballScripts[_currentID].transform.position) / 4f;
            Audio.Sound.PlayAsync("spritetrainkicktheball.seg/audio/sound/sfxcgszb01032.ogg", Token);
            _ballScripts[_currentID].shadow.SetActive(false);
            // Sets local scale to the play ball's world scale so the ball arrives at a matching
            // size.
            ball.DOScale(_view.PlayBall_Transform.lossyScale, moveTime);
            // The rotation completes in half the flight time.
            ball.DOLocalRotate(new Vector3(48.385f, 16.834f, 190.97f), moveTime * 0.5f);
            yield return DoCurveMove(ball, ball.position, targetPos, moveTime);
            // The shadow returns only for the slot-copy path.
            if (isFinishShowShadow)
            {
                _ballScripts[_currentID].shadow.SetActive(true);
            }
        }

        private IEnumerator PlayBall()
        {
            // Resets the ball to its captured origin, since a previous run's animation moved it.
            _view.PlayBall_Transform.position = _ballOrigin;
            _view.PlayBall_Transform.gameObject.SetActive(true);
            _ballScripts[_currentID].transform.localScale = Vector3.zero;
            _isShadowFollow = true;
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.PlayBall);

            var length = _spriteWidget.GetAnimationLength(SpriteAnimationType.训练_玩球);
            _spriteWidget.PlayAnimationSound(SpriteAnimationType.训练_玩球, _currentTrainSprite.ID);

            // Waits 5.52 s when the reported clip length is not positive.
            if (length > 0f)
            {
                yield return Coro.Wait(length);
            }
            else
            {
                yield return Coro.Wait(5.52f);
            }

            _isShadowFollow = false;
            _view.PlayBall_Transform.gameObject.SetActive(false);
        }

        private IEnumerator PlayHappy()
        {
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Happy2);
            var length = _spriteWidget.GetAnimationLength(SpriteAnimationType.通用_开心反馈2);
            _spriteWidget.PlayAnimationSound(SpriteAnimationType.通用_开心反馈2, _currentTrainSprite.ID);
            // No minimum here, so a zero length returns right away.
            yield return Coro.Wait(length);
        }

        private IEnumerator BallHitSprite()
        {
            // Target is 0.5 up and 0.5 back in z from the sprite parent. The flight speed is 6
            // units per second, so 3 units takes 0.5 s.
            var targetPos = _view.SpriteParent_Transform.position + new Vector3(0, 0.5f, -0.5f);
            var moveTime = Vector3.Magnitude(targetPos - _ballScripts[_currentID].transform.position) / 6f;
            _ballScripts[_currentID].shadow.SetActive(false);

            yield return DoCurveMove(_ballScripts[_currentID].transform, _ballScripts[_currentID].transform.position,
                targetPos, moveTime);
            _isShadowFollow = true;
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Faint);
            // After impact, the ball slides 3 units along -x over 1 s while the faint animation
            // plays.
            _ballScripts[_currentID].transform.DOMove(targetPos + new Vector3(-3, 0, 0), 1f)
                .SetLink(_ballScripts[_currentID].gameObject);
            Audio.Sound.PlayAsync("spritetrainkicktheball.seg/audio/sound/sfxcgszb01033.ogg", Token);

            var length = _spriteWidget.GetAnimationLength(SpriteAnimationType.训练_击晕);
            _spriteWidget.PlayAnimationSound(SpriteAnimationType.训练_击晕, _currentTrainSprite.ID);
            // Waits at least 1 s, even when the clip is shorter.
            if (length > 1f)
            {
                yield return Coro.Wait(length);
            }
            else
            {
                yield return Coro.Wait(1f);
            }

            _isShadowFollow = false;
            _ballScripts[_currentID].transform.localScale = Vector3.zero;
            _ballScripts[_currentID].shadow.SetActive(true);
        }

        /// <summary>
        /// Switches clickability of all four balls together with the cursor, so the cursor shows
        /// only while answers are accepted.
        /// </summary>
        public void SetAllBallCanClick(bool or)
        {
            for (int i = 0; i < _ballScripts.Length; i++)
            {
                _ballScripts[i].SetCanClick(or);
            }

            if (or)
            {
                ShowCursor();
            }
            else
            {
                HideCursor();
            }
        }

        private void OnConfirmItem(int id)
        {
            // Clicks within 0.5 s of the last accepted one are dropped without updating the
            // timestamp. A click at 10.0 is accepted, 10.3 is ignored, and 10.6 is accepted.
            if (Time.realtimeSinceStartup - _timeing < 0.5f) return;
            _timeing = Time.realtimeSinceStartup;
            _currentID = id;
            // Resets the tip audio loop timer so a tip does not fire right after an answer.
            _audioWidget.ResetPlayTipAudioLoopTime();
            HasRespond(id);
        }

        private IEnumerator PlayErrorAudioFeedback()
        {
            yield return null;
            _audioWidget.isPlayTipAudio = true;
            // Counts 1 and 2 play the matching error feedback. Any other count plays nothing and
            // leaves isPlayTipAudio set.
            switch (_currentWrongCount)
            {
                case 1:
                case 2:
                    yield return _audioWidget.PlayLookErrorAudioFeedback(_currentWrongCount);
                    _audioWidget.isPlayTipAudio = false;
                    break;
                case 3:
                    // On the third wrong answer, only the right ball is unlocked and a click guide
                    // is shown over it. The loop waits until CurLink leaves WaitGuideComplete.
                    CurLink = TrainingLinkType.WaitGuideComplete;
                    yield return _audioWidget.PlayLookErrorAudioFeedback(_currentWrongCount);
                    _ballScripts[_spriteTrainCommonProxy.RightAnswerID].SetCanClick(true);
                    ShowCursor();
                    // Converts the ball's world position to a screen point with the scene camera,
                    // then to world space with the UI camera with z zeroed. This places the guide
                    // over the ball in UI space.
                    var pos =
                        _view.MainCamera_Camera.WorldToScreenPoint(
                            _ballScripts[_spriteTrainCommonProxy.RightAnswerID].ballTran.position);
                    pos = AppCore.UI.UICamera.ScreenToWorldPoint(pos);
                    pos.z = 0;
                    SendNotification("appcmd_show_click_guide", pos);
                    while (CurLink == TrainingLinkType.WaitGuideComplete)
                    {
                        yield return null;
                    }

                    SendNotification("appcmd_hide_click_guide");
                    _audioWidget.isPlayTipAudio = false;
                    break;
            }
        }

        protected override void LoadOther()
        {
            base.LoadOther();
            // The loader is async void and not awaited, so completion is signalled only through
            // _isLoadOtherDone.
            LoadBallAnimation();
        }

        private async void LoadBallAnimation()
        {
            var tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            var newAnimatorOverrideController =
                new AnimatorOverrideController(_view.PlayBall_Animator.runtimeAnimatorController);
            // The clip path is built from the current sprite's type id and type name.
            var result = await AppCore.Res.LoadAsync<AnimationClip>(
                $"{tableDataProxy.GetSpriteTypeID(_currentTrainSprite.ID)}.seg/animation/{tableDataProxy.GetSpriteTypeName(_currentTrainSprite.ID)}_训练_玩球_dj.anim",
                Token);

            // Stops after the await if the mediator was destroyed meanwhile, before touching the
            // view.
            if (Destroyed) return;
            // On a failed load, the override controller keeps the original clips, and
            // _isLoadOtherDone is still set.
            if (result?.Result != null)
            {
                newAnimatorOverrideController["太一_训练_玩球_dj"] = result.Result;
            }

            // The override controller is assigned in either case.
            _view.PlayBall_Animator.runtimeAnimatorController = newAnimatorOverrideController;
            _isLoadOtherDone = true;
        }

        /// <summary>
        /// Each frame, elapsed/tweenTime is eased through _curve, and the proxy's DoCurve places
        /// the ball between the start and end points. A tweenTime of 0 skips the loop and snaps
        /// straight to the end.
        /// </summary>
        private IEnumerator DoCurveMove(Transform ball, Vector3 startP, Vector3 endP, float tweenTime)
        {
            var time = 0f;
            while (time < tweenTime)
            {
                var t = _curve.Evaluate(time / tweenTime);
                ball.position = _spriteTrainCommonProxy.DoCurve(startP, endP, new Vector3(0, 0.5f, 0), 0.5f, t);
                yield return null;
                // Time advances after the yield, so the first frame uses t from 0.
                time += Time.deltaTime;
            }

            // Snaps to the end point, since the last frame in the loop evaluates with progress
            // below 1.
            ball.position = endP;
        }

        #endregion

        protected override void OnRemoved()
        {
            base.OnRemoved();
            // The null-conditional covers removal before OnInitData has created the ring.
            _tokenRing?.Dispose();
        }
    }
}
