/*
 * Runs the archery round of sprite training. Each target board shows a candidate word, and the
 * child clicks one; the sprite turns toward that board and fires a glowing ball at it.
 * OnInitWidget wraps each child of ArcheryParent as a target widget whose click reports its child
 * index to OnTargetClick. UpdateExam resets the boards, waits for the question voice and the
 * forced word playback, then writes one test word onto each board. OnTargetClick locks every
 * board, stores the choice in _currentID and passes it to HasRespond; the SelectedRightStep and
 * SelectedMistake overrides read _currentID to play the feedback. On TV builds the boards are also
 * registered with the remote-controller system, and OnRemoved disposes the token ring that
 * supplies the rotate-back cancellation token.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using System.Collections;
using Hotfix.ChineseCharacter.UnitTesting;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainArcherySceneMediator : SpriteTrainListenBaseSceneMediator
    {
        /// <summary>
        /// The new modifier hides the base NAME, so this mediator is registered under its own name.
        /// </summary>
        public new const string NAME = "SpriteTrainArcherySceneMediator";

        private readonly SpriteTrainArcherySceneView _view;
        private readonly SScene _sscene;

        /// <summary>
        /// Index of the board last clicked, set in OnTargetClick and read by the attack and
        /// feedback coroutines.
        /// </summary>
        private int _currentID;

        /// <summary>
        /// Sprite's starting local rotation, captured in OnInitData; both turn durations are
        /// measured against it, and the sprite rotates back to it after a right answer.
        /// </summary>
        private Vector3 _spiritOldEuler;
        private AnimationCurve _curve;
        /// <summary>
        /// Seconds for a full 360-degree turn: a 90-degree difference gives 90/360*1 = 0.25 s to
        /// rotate back, and the attack turn takes half of that.
        /// </summary>
        private readonly float _rotateSpeed = 1f;


        private TAncheryTargetWidget[] _targetScripts;
        /// <summary>
        /// Supplies the token for the async rotate-back in SelectedRightStep; created in OnInitData
        /// and disposed in OnRemoved.
        /// </summary>
        private TokenRing _tokenRing;

        /// <summary>
        /// Board objects registered as remote-control buttons; stays null unless BindTVButton got
        /// past its TV check, which is why the item bind and unbind methods test it.
        /// </summary>
        private GameObject[] _buttons;


        public SpriteTrainArcherySceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as SpriteTrainArcherySceneView;
            _sscene = scene;
            _trainingType = TrainingItemType.Archery;
            _isPlayAddEffectInProcess = false;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_Archery.transform, typeof(UI_Frm_ArcheryView), UIs.FrmArchery);
        }

        public override void OnInitData()
        {
            base.OnInitData();

            _isShadowParentNull = true;
            _spiritOldEuler = _view.SpriteParent_Transform.localEulerAngles;

            // The curve is loaded once per mediator; without AppCore.ComplexData it falls back to
            // a curve that is 0 across 0..1.
            if (_curve == null)
            {
                if (AppCore.ComplexData != null)
                {
                    _curve = AppCore.ComplexData.GetCurve("archeryTarget");
                }
                else
                {
                    _curve = AnimationCurve.Constant(0f, 1f, 0f);
                }
            }

            _tokenRing = TokenRing.Create();
        }


        public override void OnInitWidget()
        {
            base.OnInitWidget();
            // The array has four slots; each child's index becomes both its slot and the id passed
            // back through OnTargetClick.
            _targetScripts = new TAncheryTargetWidget[4];
            for (int i = 0; i < _view.ArcheryParent_Transform.childCount; i++)
            {
                _targetScripts[i] = AddWidget<TAncheryTargetWidget>(_view.ArcheryParent_Transform.GetChild(i));
                _targetScripts[i].Init(i, OnTargetClick);
            }
        }

        public override void Init()
        {
            base.Init();

            _view.BallTailEffect.SetActive(true);
            _view.BallTailEndEffect.SetActive(true);
            SendNotification("audioplaymanagercmds_play_bgm",
                "spritetraincommon.seg/audio/bgm/bgmcgszb01001.ogg", BgmAudioType.Training);
        }


        protected override IEnumerator UpdateExam()
        {
            //1. 初始化小精灵与牌子
            yield return base.UpdateExam();

            //2. 摆放牌子
            for (int i = 0; i < _targetScripts.Length; i++)
            {
                // A board whose scale is zero is restored to full size and its shadow is shown
                // again, so boards hidden in the previous question reappear.
                _targetScripts[i].SetCrowDefaultState();
                if (_targetScripts[i].targetTran.localScale == Vector3.zero)
                {
                    _targetScripts[i].targetTran.localScale = Vector3.one;
                    _targetScripts[i].shandowObject.SetActive(true);
                }
            }

            //3. 播放题目声音
            while (_isPlayingBeginVoice)
            {
                yield return null;
            }

            // The boards get their words only after the opening voice finishes and the forced word
            // playback calls back to clear this flag.
            var isForcePlayWord = true;
            _audioWidget.ForcePlayWord(_currentWord, true, false, () => { isForcePlayWord = false; });
            while (isForcePlayWord)
            {
                yield return null;
            }

            for (int i = 0; i < _targetScripts.Length; i++)
            {
                // Board i shows entry i of CurrentTestList, one board per frame; the list must
                // hold at least as many entries as there are boards.
                _targetScripts[i].UpdateData(_spriteTrainCommonProxy.CurrentTestList[i].WORD);
                yield return null;
            }

            // The cursor appears only after every board has its word.
            ShowCursor();
        }

        protected override IEnumerator SelectedMistake()
        {
            // Shakes the wrongly chosen word; SetLink kills the tween together with its
            // GameObject.
            _targetScripts[_currentID].wordTran.DOShakePosition(.5f, new Vector3(.1f, 0), 20).SetLink(_targetScripts[_currentID].wordTran.gameObject);
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01010.ogg", Token);

            // After the third wrong try, the error feedback points at the right board. Before
            // that, the wrong mark flashes, every other board is hidden and the right answer is
            // explained.
            if (_spriteTrainCommonProxy.IsWrong3Times)
            {
                // The callback makes only the right board clickable again.
                yield return PlayErrorAudioFeedback(_targetScripts[_spriteTrainCommonProxy.RightAnswerID].wordTran.position,
                    () => { _targetScripts[_spriteTrainCommonProxy.RightAnswerID].SetTargetCanClick(true); });

                // In the GuideComplete link, the success sequence runs with isRight false. In
                // other links, the words are hidden, the sprite despairs and the base mistake
                // handling follows.
                if (CurLink == TrainingLinkType.GuideComplete)
                {
                    yield return SelectedRightStep(false);
                }
                else
                {
                    for (int i = 0; i < _targetScripts.Length; i++)
                    {
                        _targetScripts[i].HideWord();
                    }
                    yield return PlaySpriteDespair();

                    yield return base.SelectedMistake();
                }
            }
            else
            {
                // Tips stay off while the answer is explained and are turned back on at the very
                // end.
                _isAllowPlayTip = false;
                _audioWidget.StopTipAudio();
                _targetScripts[_currentID].wrongObj.SetActive(true);
                yield return Coro.Wait(.5f);
                _targetScripts[_currentID].wrongObj.SetActive(false);

                for (int i = 0; i < _targetScripts.Length; i++)
                {
                    if (i != _spriteTrainCommonProxy.RightAnswerID)
                    {
                        _targetScripts[i].Hide();
                    }
                }
                _targetScripts[_spriteTrainCommonProxy.RightAnswerID].rightObj.SetActive(true);
                // The despair animation runs alongside the voice and word playback instead of
                // delaying them.
                StartCor(nameof(PlaySpriteDespair), PlaySpriteDespair());
                yield return _audioWidget.PlayVoiceCoroutineID(_audioWidget.GetThisVoicePath());
                yield return _audioWidget.ForcePlayWordCoroutineID(_currentWord);
                yield return Coro.Wait(1f);

                _targetScripts[_spriteTrainCommonProxy.RightAnswerID].rightObj.SetActive(false);
                _targetScripts[_spriteTrainCommonProxy.RightAnswerID].Hide();

                yield return base.SelectedMistake();
                // The progress notice with false is sent only after the base mistake handling has
                // finished.
                SendNotification("spritetraincommoncmds_progress_up", false);
                _isAllowPlayTip = true;
            }
        }

        protected override IEnumerator SelectedRightStep(bool isRight)
        {
            // Pops the chosen word to 1.3 times its scale over 0.2 s, then back; a scale of 1 goes
            // 1 → 1.3 → 1.
            var origin = _targetScripts[_currentID].wordTran.localScale;
            _targetScripts[_currentID].wordTran.DOScale(origin * 1.3f, .2f).OnComplete(() =>
            {
                _targetScripts[_currentID].wordTran.DOScale(origin, .2f).SetLink(_targetScripts[_currentID].wordTran.gameObject);
            }).SetLink(_targetScripts[_currentID].wordTran.gameObject);

            // The handle of the success voice is kept so the coroutine can end only once
            // Audio.Voice.GetInfo no longer finds it.
            var feedback = _audioWidget.PlayAnswerSuccessAudio();
            yield return SpriteAttackTarget();
            yield return Coro.Wait(0.1f);
            StartCor(nameof(PlayAddEffect), PlayAddEffect());
            _targetScripts[_currentID].BeingAttack();
            _targetScripts[_currentID].HideWord();
            // The two waits give 0.3 s in total between the hit and hiding the chosen board.
            yield return Coro.Wait(.1f);
            yield return Coro.Wait(0.2f);
            _targetScripts[_currentID].Hide();
            // The other boards are hidden one per frame.
            for (int i = 0; i < _targetScripts.Length; i++)
            {
                if (i != _currentID)
                {
                    _targetScripts[i].Hide();
                }

                yield return null;
            }

            yield return _audioWidget.ForcePlayWordCoroutineID(_currentWord);
            // The sprite turns back only after the magic phase ends.
            while (_isInMagic)
            {
                yield return null;
            }

            // With an old yaw of 0 and a current yaw of 120, this gives 120/360*1 ≈ 0.33 s.
            var rotateTime = Mathf.Abs(_spiritOldEuler.y - _view.SpriteParent_Transform.localEulerAngles.y) / 360f * _rotateSpeed;

            // Turns the sprite back linearly while it walks. After rotateTime it switches to Idle,
            // unless Happy2 is already playing, so a happy reaction is not cut off.
            async UniTaskVoid RotateBack()
            {
                var token = _tokenRing.GetToken("ReturnBack");
                _view.SpriteParent_Transform.DORotate(_spiritOldEuler, rotateTime).SetEase(Ease.Linear).SetLink(_view.SpriteParent_Transform.gameObject);
                _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
                await UniTask.DelaySeconds(rotateTime, cancellationToken: token);
                //没有小精灵开心动作
                if (_spriteWidget.CurrentSpiritAnimation != AnimationTrigger.Happy2)
                {
                    _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
                }
            }

            // Fire-and-forget, so the base right-step handling runs while the sprite is still
            // turning back.
            RotateBack().Forget();
            yield return base.SelectedRightStep(isRight);
            while (Audio.Voice.GetInfo(feedback) != null)
            {
                yield return Coro.Wait(.1f);
            }
        }

        protected override IEnumerator FinishProcess()
        {
            yield return base.FinishProcess();

            yield return PlaySpriteFinishHappy();
        }

        private void OnTargetClick(int id)
        {
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb00001.ogg", Token);

            // Every board is disabled first, so no second click can register while this answer is
            // handled.
            for (int i = 0; i < _targetScripts.Length; i++)
            {
                _targetScripts[i].SetTargetCanClick(false);
            }

            _currentID = id;
            SendNotification("spritetraincommoncmds_close_panel");
            HasRespond(id);
            HideCursor();
        }

        //小精灵攻击目标
        private IEnumerator SpriteAttackTarget()
        {
            var angles = _spriteTrainCommonProxy.CalculateAnglesBetweenTwoPoint(
                _view.SpriteParent_Transform.position, _targetScripts[_currentID].transform.position);

            // Half the return rate and measured from the starting yaw: a target at 90 with an old
            // yaw of 0 gives 90/360*1*0.5 = 0.125 s.
            var rotateTime = Mathf.Abs(angles - _spiritOldEuler.y) / 360f * _rotateSpeed * .5f;


            _view.SpriteParent_Transform.DORotate(new Vector3(0, angles), rotateTime).SetEase(Ease.Linear).SetLink(
                _view.SpriteParent_Transform.gameObject);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            yield return Coro.Wait(rotateTime);
            // The ball starts 0.8 units above the sprite's head. The cast sound and magic
            // animation start with it, and the ball waits 0.5 s before flying.
            _view.BallTailEffect.transform.position = _spriteWidget.HeadTran.position + new Vector3(0f, 0.8f, 0f);
            App.Main.EffectManager.PlayHolders(_view.BallTailEffect.name, _view.BallTailEffect);
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb01004.ogg", Token);
            PlaySpriteMagic();
            yield return Coro.Wait(.5f);


            // Converts the board's local yaw from degrees to radians.
            var offsetEuler = _targetScripts[_currentID].transform.localEulerAngles.y / 180f * Mathf.PI;

            // The landing point sits in front of the board's face: a yaw of 0 gives an offset of
            // (0, 0.37, -0.5), and a yaw of 90 gives about (-0.2, 0.37, 0).
            var targetPos = _targetScripts[_currentID].transform.position +
                            new Vector3(-.5f * Mathf.Sin(offsetEuler) / 2.5f, .37f, -0.5f * Mathf.Cos(Mathf.Abs(offsetEuler)));

            // The ball flies for 0.3 s; then the tail effect is hidden and the end effect plays at
            // the landing point.
            _view.BallTailEffect.transform.DOMove(targetPos, .3f).SetLink(_view.BallTailEffect);
            yield return Coro.Wait(.3f);
            _view.BallTailEndEffect.transform.position = targetPos;
            App.Main.EffectManager.HideHolders(_view.BallTailEffect.name, _view.BallTailEffect);
            App.Main.EffectManager.PlayHolders(_view.BallTailEndEffect.name, _view.BallTailEndEffect);
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            // _tokenRing exists only once OnInitData has run, hence the null check.
            _tokenRing?.Dispose();
        }

        protected override void BindTVButton()
        {
            if (!_spriteTrainCommonProxy.isTV) return;
            base.BindTVButton();
            SendNotification("tvremotecontrollercmds_add_manifest", _spriteTrainCommonProxy.tvName);

            // Each board's target object becomes a button, with its word object as the anchor.
            _buttons = new GameObject[_targetScripts.Length];

            var itemConfig = _view.ArcheryParent_Transform.gameObject.AddComponent<Babybus.Evo.RemoteControl.RemoteControlItemConfig>();

            for (int i = 0; i < _targetScripts.Length; i++)
            {
                _buttons[i] = _targetScripts[i].targetTran.gameObject;
                var info = new Babybus.Evo.RemoteControl.RemoteControlItemConfigInfo() {
                    item = _buttons[i],
                    anchor = _targetScripts[i].wordTran.gameObject,
                };
                itemConfig.configs.Add(info);
            }



            SendNotification("tvremotecontrollercmds_add_item_config", _spriteTrainCommonProxy.tvName, itemConfig);
            // Switches the manifest to custom navigation with wrap-around, both set through index
            // 0.
            SendNotification("tvremotecontrollercmds_set_navigation_mode", _spriteTrainCommonProxy.tvName, 0, Babybus.Evo.RemoteControl.RemoteControlNavigation.Mode.自定义);
            SendNotification("tvremotecontrollercmds_set_warp_around", _spriteTrainCommonProxy.tvName, 0, true);
        }

        protected override void BindItemButton()
        {
            base.BindItemButton();
            if (_buttons != null)
            {
                SendNotification("tvremotecontrollercmds_add_buttons", _spriteTrainCommonProxy.tvName, _buttons);
            }
        }

        protected override void SetDefaultButton()
        {
            base.SetDefaultButton();
            // Focus starts on a randomly picked board.
            ChineseCharacterUtility.SetTVDefault(_spriteTrainCommonProxy.tvName,
                _targetScripts[Random.Range(0, _targetScripts.Length)].targetTran.gameObject);
        }

        protected override void UnBindItemButton()
        {
            base.UnBindItemButton();
            if (_buttons != null)
            {
                SendNotification("tvremotecontrollercmds_remove_buttons", _spriteTrainCommonProxy.tvName, _buttons);
            }
        }

        protected override void UnBindTVButton()
        {
            if (!_spriteTrainCommonProxy.isTV) return;
            base.UnBindTVButton();
            // Item buttons are removed before the item config and manifest, the reverse of the
            // order in which they were added.
            UnBindItemButton();
            SendNotification("tvremotecontrollercmds_remove_item_config", _spriteTrainCommonProxy.tvName); 
            SendNotification("tvremotecontrollercmds_remove_manifest", _spriteTrainCommonProxy.tvName);
        }
    }
}
