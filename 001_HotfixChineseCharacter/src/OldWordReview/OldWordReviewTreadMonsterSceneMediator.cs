/*
 * Runs the "tread monster" old-word review scene. It loads the UI, builds player, boss and option
 * widgets, then plays an intro coroutine that leads into the first question. Each correct answer,
 * from a tap or an AR scan, starts an attack coroutine. That coroutine either ends the round with
 * the settlement or plays the boss counterattack, switches the backdrop and shows the next
 * question. Wrong answers replay prompts, and can make the boss fire. A guide tween and TV remote
 * button bindings are rebuilt with every question and torn down on answers and on dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using Babybus.CodingTools;
using Babybus.Evo.InformationSave;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using static XPI.Aud;
using Object = System.Object;

namespace Hotfix.ChineseCharacter.OldWordReview {
    public class OldWordReviewTreadMonsterSceneMediator : OldWordReviewBaseMediator {
        public new const string NAME = "OldWordReviewTreadMonsterSceneMediator";

        /// <summary>
        /// Cast with `as`, so this is null if the view component is of another type.
        /// </summary>
        private readonly OldWordReviewTreadMonsterSceneView _view;
        private readonly SScene                             _sscene;

        private TM_PlayerWidget   _playerWidget;
        private TM_BossWidget     _bossWidget;
        private TM_OptionItemWidget[] _itemWidgets;
        /// <summary>
        /// Maps each ItemGroup child GameObject to its widget, so code can address options by fixed
        /// child position even after _itemWidgets has been reordered.
        /// </summary>
        private Dictionary<GameObject, TM_OptionItemWidget> _optionItemWidgetsDic;
        /// <summary>
        /// The single live guide sequence; StartGuide kills it before making a new one, so two
        /// guide loops never run at once.
        /// </summary>
        private Tween                 _guideTween;
        /// <summary>
        /// Set on the first StartGuide call; after that, every guide uses the shorter repeating
        /// sequence.
        /// </summary>
        private bool                  _isFirstGuideEd;
        /// <summary>
        /// Index of the active backdrop in _view.SceneObjs, cycled by ChangeScene.
        /// </summary>
        private int                   _sceneIndex;
        /// <summary>
        /// The first child's bind button, captured before any reordering, so it stays the TV
        /// remote's default focus whatever order the options are in.
        /// </summary>
        private GameObject            _defaultObj;

        private StorageGuideDataProxy _storageGuideDataProxy;

        /// <summary>
        /// Sequence that replays the word clip after the wrong-answer voice; it is killed on any
        /// new answer so stale replays never overlap.
        /// </summary>
        private Tween _wrongTween;

        public OldWordReviewTreadMonsterSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent) {
            _view   = viewComponent as OldWordReviewTreadMonsterSceneView;
            _sscene = scene;
        }

        public override List<string> ListenNotices() {
            var list = base.ListenNotices();
            list.Add(OldWordReviewTreadMonsterCmds.FIRE_MOVE);
            list.Add(OldWordReviewCmds.QUESTION_ANSWER);
            list.Add(OldWordReviewCmds.STOP_GUIDE);
            list.Add(OldWordReviewCmds.START_GUIDE);
            return list;
        }

        /// <summary>
        /// QUESTION_ANSWER carries the correctness flag in args[0] and the chosen option widget in
        /// args[1].
        /// </summary>
        public override void HandleNotices(string name, object[] args) {
            base.HandleNotices(name, args);
            switch (name) {
                case OldWordReviewTreadMonsterCmds.FIRE_MOVE:
                    _playerWidget.FireMove();
                    break;
                case OldWordReviewCmds.QUESTION_ANSWER:
                    CheckAnswer((bool)args[0], (TM_OptionItemWidget)args[1]);
                    break;
                case OldWordReviewCmds.STOP_GUIDE:
                    StopGuide();
                    break;
                case OldWordReviewCmds.START_GUIDE:
                    StartGuide();
                    break;
            }
        }

        /// <summary>
        /// Destroyed is re-checked after each await because the mediator can be disposed while a
        /// panel is still loading; AR shows the question panel, while non-AR shows the guide and
        /// then asks for the listen button.
        /// </summary>
        protected override async UniTask MainUILoaded() {
            await UI.ShowAsync(UIs.FrmOldWordReviewTreadMonster).SuppressCancellationThrow();
            if (Destroyed) return;
            if (_isAR) {
                await UI.ShowAsync(UIs.WndQuestionPanelAR).SuppressCancellationThrow();
            }
            else {
                await UI.ShowAsync(UIs.WndGuide).SuppressCancellationThrow();
                if (Destroyed) return;
                SendNotification(OldWordReviewCmds.LOAD_LISTEN_BUTTON);
            }
        }

        /// <summary>
        /// The player character is awaited before the option widgets are built, and Start runs
        /// last, because the intro coroutine needs both the player and _itemWidgets[0].
        /// </summary>
        protected override async UniTask AddWidget() {
            _oldWordReviewProxy.SetGameType(OldWordGameType.爬梯踩怪);
            SendNotification(AudioPlayManagerCmds.PLAY_BGM, "oldwordreviewtreadmonster.seg/audio/bgmcgfx01059.ogg", BgmAudioType.None);
            _bossWidget   = AddWidget<TM_BossWidget>(_view.Boss.transform);
            _playerWidget = AddWidget<TM_PlayerWidget>(_view.Player.transform);
            await _playerWidget.CreateCharacter();

            var tf   = _view.ItemGroup.transform;
            var num  = tf.childCount;
            _itemWidgets           = new TM_OptionItemWidget[num];
            _optionItemWidgetsDic = new Dictionary<GameObject, TM_OptionItemWidget>();
            // One widget per ItemGroup child in hierarchy order, so slot i and child i match until
            // OutOfOrder is called.
            for (var i = 0; i < num; i++) {
                var widget = AddWidget<TM_OptionItemWidget>(tf.GetChild(i));
                widget.Init(i, _isAR);
                _itemWidgets[i] = widget;
                _optionItemWidgetsDic.Add(tf.GetChild(i).gameObject, widget);
            }
            _defaultObj = _itemWidgets[0].GetBindButton();

            Start();
        }

        /// <summary>
        /// Adds the BGM and every voice and sound clip listed for this scene's segment to the base
        /// audio list.
        /// </summary>
        protected override List<string> GetAllAudioAddress() {
            var list = base.GetAllAudioAddress();
            list.Add("oldwordreviewtreadmonster.seg/audio/bgmcgfx01059.ogg");
            list.AddRange(R.Main.OldWordReview.oldwordreviewtreadmonster_seg.audio.voice.all);
            list.AddRange(R.Main.OldWordReview.oldwordreviewtreadmonster_seg.audio.sound.all);
            return list;
        }

        /// <summary>
        /// The intro coroutine is tied to _refSObject; if there is no current scene, nothing
        /// starts.
        /// </summary>
        private void Start() {
            SGlobal.CurrentScene?.Coroutine.Add(_refSObject, StartCor());
        }

        /// <summary>
        /// Lowers the BGM to 0.6 over 0.5 s, and CheckAnswer restores it to 1 on a correct answer.
        /// In AR the correct word goes on slot 0 and the scan opens at once. Otherwise the options
        /// are filled only inside the callback handed over with LISTEN_BUTTON_SWITCH.
        /// </summary>
        private async void ShowQuestion() {
            AppCore.Facade.SendNotification(AudioPlayManagerCmds.SET_BGM_VOLUME, 0.6f, 0.5f);
            if (_isAR) {
                string word = _oldWordReviewProxy.GetCurrentWord();
                // On the first question slot 0 is still the first child, the ladder StartCor
                // already walked the player to. Later questions pass the array to OutOfOrder
                // first, so slot 0 can be a different child.
                if (_oldWordReviewProxy.CompleteCount > 0) {
                    _itemWidgets.OutOfOrder();
                }

                _itemWidgets[0].Show(word, true);
                SendNotification(ArQuestionAdditionCmds.SHOW_QUESTION,
                    _oldWordReviewProxy.GetCurrentQuestionType(), _oldWordReviewProxy.GetCurrentWordData(),
                    WordToUIPosition(_itemWidgets[0].GetARShowPoint()));
                OpenARScanResult();
            }
            else {
                SendNotification(OldWordReviewCmds.LISTEN_BUTTON_SWITCH, true, (Action)(() => {
                    string word = _oldWordReviewProxy.GetCurrentWord();
                    // Judgement mode uses only children 0 and 2 by position, through the
                    // dictionary, and needs more than two children. The option list is refilled
                    // from the unit words when it holds fewer than two entries.
                    if (_oldWordReviewProxy.GetCurrentQuestionType() == AnswerQuestionType.听音辫字判断) {
                        if (_view.ItemGroup.transform.childCount > 2) {
                            if (_oldWordReviewProxy.wordsOptionList.Count < 2) {
                                _oldWordReviewProxy.wordsOptionList = _oldWordReviewProxy.GetUnitWords();
                            }

                            // If the first listed option equals the current word, the correct word
                            // goes on child 2 and the fixed distractor on child 0; otherwise the
                            // other way round.
                            if (_oldWordReviewProxy.wordsOptionList[0] == word) {
                                _optionItemWidgetsDic[_view.ItemGroup.transform.GetChild(0).gameObject].Show("弊", false);
                                _optionItemWidgetsDic[_view.ItemGroup.transform.GetChild(2).gameObject].Show(word, true);
                            }
                            else {
                                _optionItemWidgetsDic[_view.ItemGroup.transform.GetChild(0).gameObject].Show(word, true);
                                _optionItemWidgetsDic[_view.ItemGroup.transform.GetChild(2).gameObject].Show("弊", false);
                            }

                            // Arguments per child: child 0 gets (false, true, false), child 1 gets
                            // (false, false, true) and child 2 gets (false, true, true).
                            for (var i = 0; i < _view.ItemGroup.transform.childCount; i++) {
                                _optionItemWidgetsDic[_view.ItemGroup.transform.GetChild(i).gameObject].ShowText(false, i != 1, i != 0).Forget();
                            }
                        }
                    }
                    else {
                        if (_oldWordReviewProxy.CompleteCount > 0) {
                            _itemWidgets.OutOfOrder();
                        }

                        // Slot 0 always holds the correct word, and the click guide points at
                        // _itemWidgets[0]. Distractors fill slots 1 to Length-1 from words[i-1],
                        // so at most five widgets can be filled from the four words requested.
                        _itemWidgets[0].Show(word, true);

                        List<string> words = _oldWordReviewProxy.GetRandomErrorWords(4, false);
                        for (var i = 1; i < _itemWidgets.Length; i++) {
                            _itemWidgets[i].Show(words[i - 1], false);
                        }

                        QuestShowVoiceSwitch(true);
                    }

                    // Guide and TV bindings are rebuilt only once the options are shown, after the
                    // listen button callback runs.
                    StartGuide();
                    BindTVButton();
                }));
            }
        }

        private void QuestShowVoiceSwitch(bool enable) {
            if (enable) {
                _oldWordReviewProxy.PlayCurrentWordClip();
            }
        }

        /// <summary>
        /// Skipped in AR. The first run waits 1 s, plays the prompt voice unless the question is
        /// 听音辫字判断, waits 2.05 s, shows the click guide and replays the word, waits 1 s, then calls
        /// itself. That second call sees _isFirstGuideEd set and starts an endless 5 s + 1 s loop.
        /// </summary>
        protected override void StartGuide() {
            if (_isAR) return;
            StopGuide();
            if (!_isFirstGuideEd) {
                _isFirstGuideEd = true;
                _guideTween = DOTween.Sequence()
                                     .AppendInterval(1f)
                                     .AppendCallback(() => {
                                          if (_oldWordReviewProxy.GetCurrentQuestionType() != AnswerQuestionType.听音辫字判断) {
                                              Audio.Voice.Play("oldwordreviewtreadmonster.seg/audio/voice/vfx12005.ogg");
                                          }
                                      })
                                     .AppendInterval(2.05f)
                                     .AppendCallback(() => {
                                          // The click hint is shown only until the proxy records
                                          // the player as guided, and never on TV, where the
                                          // remote cursor is used instead.
                                          if (!_oldWordReviewProxy.CheckIsGuided() && !ChineseCharacterUtility.IsTV()) {
                                              SendNotification(AppCmd.SHOW_CLICK_GUIDE, WordToUIPosition(_itemWidgets[0].transform.position));
                                          }

                                          _oldWordReviewProxy.PlayCurrentWordClip();
                                      })
                                     .AppendInterval(1f)
                                     .OnComplete(StartGuide)
                                     .SetLink(_view.gameObject);
            }
            else {
                _guideTween = DOTween.Sequence()
                                     .AppendInterval(5f)
                                     .AppendCallback(() => {
                                          if (!_oldWordReviewProxy.CheckIsGuided() && !ChineseCharacterUtility.IsTV()) {
                                              SendNotification(AppCmd.SHOW_CLICK_GUIDE, WordToUIPosition(_itemWidgets[0].transform.position));
                                          }

                                          _oldWordReviewProxy.PlayCurrentWordClip();
                                      })
                                     .AppendInterval(1f)
                                     .SetLoops(-1)
                                     .SetLink(_view.gameObject);
            }
        }

        /// <summary>
        /// Stops the pending guide tween and the prompt voice, and hides the click guide once the
        /// player counts as guided.
        /// </summary>
        protected override void StopGuide() {
            if (_isAR) return;
            _guideTween?.Kill();
            Audio.Voice.GetInfo("oldwordreviewtreadmonster.seg/audio/voice/vfx12005.ogg")?.Stop();
            if (_oldWordReviewProxy.CheckIsGuided()) {
                SendNotification(AppCmd.HIDE_GUIDE);
            }
        }

        private void HideQuestion() {
            for (int i = 0; i < _itemWidgets.Length; i++) {
                _itemWidgets[i].Hide();
            }
        }

        /// <summary>
        /// Intro: the player enters and reacts, the boss gets up and talks, the camera eases over 1
        /// s to the stored "开始" transform, and the player walks to slot 0's ladder. Only then is
        /// the first question shown.
        /// </summary>
        private IEnumerator StartCor() {
            Audio.Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01094.ogg");
            yield return _playerWidget.DoMoveIn().Wait();
            _playerWidget.DoShock();
            yield return _bossWidget.DoGeUp().Wait();
            yield return _bossWidget.DoTalk().Wait();
            _bossWidget.DoDile();
            var info = _cameraTf.GetTransformInformation("开始");
            _cameraTf.DOMove(info.position, 1f).SetLink(_cameraTf.gameObject);
            _cameraTf.DORotate(info.eulerAngles, 1).SetLink(_cameraTf.gameObject);
            yield return _playerWidget.DoMoveToPoint(_itemWidgets[0].LadderPoint).Wait();
            _playerWidget.DoIdle();
            ShowQuestion();
        }

        /// <summary>
        /// An AR scan that matches the current word counts as a correct answer on slot 0; any other
        /// scan is wrong, with no widget.
        /// </summary>
        protected override void ArScanResult(string word) {
            if (word.Equals(_oldWordReviewProxy.GetCurrentWord())) {
                CheckAnswer(true, _itemWidgets[0], word);
            }
            else {
                CheckAnswer(false, default, word);
            }
        }

        /// <summary>
        /// The correct path restores the BGM, removes the remote buttons and clears the prompts. It
        /// then runs AttackBoss with the chosen widget, which decides between the next question and
        /// the settlement.
        /// </summary>
        private void CheckAnswer(bool isRight, TM_OptionItemWidget item, string word = null) {
            if (isRight) {
                AppCore.Facade.SendNotification(AudioPlayManagerCmds.SET_BGM_VOLUME, 1f, 0.5f);
                UnbindTVButton();
                if (_isAR) {
                    SendNotification(ArQuestionAdditionCmds.HIDE_QUESTION);
                    SendNotification(ArQuestionAdditionCmds.SHOW_QUESTION_RESULT, word, true);
                    DOTween.Sequence().AppendInterval(1f).AppendCallback(() => {
                        SendNotification(ArQuestionAdditionCmds.HIDE_QUESTION_RESULT);
                    }).SetLink(_view.gameObject);
                }
                else {
                    SendNotification(OldWordReviewCmds.LISTEN_BUTTON_SWITCH, false);
                    _oldWordReviewProxy.SetIsGuided();
                    // The tips image switch uses a 1.4 s delay when the question type name
                    // contains "词", and 0.1 s otherwise.
                    _oldWordReviewProxy.TipsImageSwitch(false, _oldWordReviewProxy.GetCurrentQuestionType().ToString().Contains("词") ? 1.4f : 0.1f);
                    _wrongTween?.Kill();
                    StopGuide();
                    QuestShowVoiceSwitch(false);
                    // The clip is stopped before being played, so the word is heard once from the
                    // start after a correct answer.
                    _oldWordReviewProxy.StopCurrentWordClip();
                    _oldWordReviewProxy.PlayCurrentWordClip();
                    HideQuestion();
                }

                SGlobal.CurrentScene?.Coroutine.Add(_refSObject, AttackBoss(item));
            }
            else {
                // Only the wrongly chosen button is removed from the TV remote, so focus cannot
                // land on it again while the other options stay selectable.
                if (item != default) {
                    UnbindTVButton(item.GetBindButton());
                }

                // The boss fires on a wrong answer only after at least one correct answer; during
                // the first question it stays idle.
                if (_oldWordReviewProxy.CompleteCount > 0)
                    _bossWidget.DoFire();
                
                if (_isAR) {
                    SendNotification(ArQuestionAdditionCmds.SHOW_QUESTION_RESULT, word, false);
                    // In AR the scan reopens 1 s after the wrong result is shown.
                    DOTween.Sequence().AppendInterval(1f).AppendCallback(OpenARScanResult).SetLink(_view.gameObject);
                }
                else {
                    _wrongTween?.Kill();
                    _oldWordReviewProxy.StopCurrentWordClip();
                    // Waits the length of the wrong-answer voice before replaying the word, so the
                    // two clips do not overlap.
                    _wrongTween = DOTween.Sequence()
                                         .AppendInterval(Audio.Voice.Play("oldwordreviewcommon.seg/audio/voice/vjld00015.ogg").Length)
                                         .AppendCallback(() => {
                                              _oldWordReviewProxy.PlayCurrentWordClip();
                                          })
                                         .SetLink(_view.gameObject);
                    _oldWordReviewProxy.TipsImageSwitch(true, 0.1f);
                    StartGuide();
                }
                
                // Reported on every wrong answer, in both AR and non-AR.
                _oldWordReviewProxy.CurrentWordAnswerError();
            }
        }

        private void LadderPackUp() {
            for (int i = 0; i < _itemWidgets.Length; i++) {
                _itemWidgets[i].LadderPackUp();
            }
        }

        /// <summary>
        /// index is the completion count before this answer, so the first correct answer has index
        /// 0. In that case the player is already on that ladder and the walk is skipped; later
        /// answers lay the chosen ladder down and wait for the running player to reach it.
        /// </summary>
        private IEnumerator AttackBoss(TM_OptionItemWidget item) {
            _playerWidget.RunAroundSpeedUp();
            int         index = _oldWordReviewProxy.CompleteCount;
            _oldWordReviewProxy.AddCompleteCount();
            if (_oldWordReviewProxy.CheckFinish()) {
                // The scan is hidden right after the last answer is counted, before the long
                // attack animation.
                SendNotification(ArQuestionAdditionCmds.HIDE_SCAN);
            }

            var waitTime = 0.02f.Wait();
            if (index > 0) {
                item.LadderLayDown();
                yield return 0.5f.Wait();
                var point = item.LadderPoint;
                // Polls every 0.02 s until the player is within a squared distance of 3 (about
                // 1.73 units) of the ladder, then finishes the approach in 0.3 s.
                while ((_playerWidget.transform.position - point).sqrMagnitude > 3) {
                    yield return waitTime;
                }

                yield return _playerWidget.DoMoveToPoint(point, 0.3f).Wait();
                _bossWidget.StopFollow();
            }

            // The timings 1.43 s and 0.43 s split the climb so that every ladder is packed up
            // mid-climb, before the attack shot.
            _bossWidget.DoJump(_playerWidget.transform.position);
            _playerWidget.DoClimb();
            yield return 1.43f.Wait();
            LadderPackUp();
            yield return 0.43f.Wait();
            yield return _playerWidget.DoAttack(_bossWidget.GetHeadPos()).Wait();
            yield return _playerWidget.BulletMove(_bossWidget.GetHeadPos()).Wait();
            yield return _bossWidget.GetHit().Wait();
            // Last answer: victory voice, boss death, vertigo effect and a 4-loop camera shake.
            // The coroutine waits the voice length minus the 1.83 s already waited, so the
            // settlement shows when the voice ends.
            if (_oldWordReviewProxy.CheckFinish()) {
                AppCore.Facade.SendNotification(OldWordReviewTreadMonsterCmds.HIDE_HP_BAR);
                float time = Audio.Voice.Play("oldwordreviewtreadmonster.seg/audio/voice/vfx12004.ogg").Length;
                _playerWidget.DoHappy();
                _bossWidget.DoDie();
                yield return 1.83f.Wait();
                _bossWidget.PlayVertigoEffect(true);
                _mainCamera.DOShakePosition(0.1f, new Vector3(0.1f, 0.1f, 0.1f) * 1.5f, 10, 90, true)
                          .SetLoops(4, LoopType.Yoyo)
                          .SetEase(Ease.Linear)
                          .SetLink(_mainCamera.gameObject);
                Audio.Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01069.ogg");
                yield return (time - 1.83f).Wait();
                ShowSettlement();
            }
            else {
                // The player's position is captured once, so the boss attack and bullet both aim
                // where the player stood when the attack began.
                var playerTf = _playerWidget.transform;
                Vector3 playerBagPos = playerTf.position;
                yield return _bossWidget.Attack(playerBagPos).Wait();
                yield return _bossWidget.BulletSpawn().Wait();
                _playerWidget.DoAvoid();
                yield return _bossWidget.BulletMove(playerBagPos).Wait();

                GameObject fireObj = _view.SceneFireEffect;
                // The fire sound handle is kept so it can be stopped right before the backdrop
                // switch.
                var info = Audio.Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01107.ogg", true);
                EffectManager.ShowHolders(fireObj.name, fireObj);
                _bossWidget.DoAngry(_oldWordReviewProxy.CompleteCount);
                yield return 0.25f.Wait();
                // A fixed world landing point for the jump down from the ladder.
                yield return _playerWidget.DoJumpGround(new Vector3(7.35f, 0, 3.9f)).Wait();
                _playerWidget.DoMoveRight();
                _bossWidget.PlayBigJumpUp();
                yield return 0.8f.Wait();
                _bossWidget.DoBigJumpUp();
                yield return 0.25f.Wait();
                _playerWidget.MoveWaitPos();
                _bossWidget.DoBigJumpDown();
                info?.Stop();
                // The backdrop changes while the boss lands. The camera is snapped to x = -0.5 and
                // slid back to 0 over 0.5 s, then shaken and snapped to 0 again, so the shake
                // leaves no offset.
                ChangeScene();
                _mainCamera.transform.DOMoveX(-0.5f, 0).SetLink(_mainCamera.gameObject);
                _mainCamera.transform.DOMoveX(0, 0.5f).SetLink(_mainCamera.gameObject);

                yield return 0.5f.Wait();
                _mainCamera.DOShakePosition(0.1f, new Vector3(0.1f, 0.1f, 0.1f) * 1.5f, 10, 90, true)
                          .SetLoops(4, LoopType.Yoyo)
                          .SetEase(Ease.Linear)
                          .SetLink(_mainCamera.gameObject);
                yield return 0.4f.Wait();
                _mainCamera.transform.DOMoveX(0, 0).SetLink(_mainCamera.gameObject);

                // The player runs the path of the ladder just used. Boss HP is set from the
                // updated completion count, and the boss follows the player until the next correct
                // answer calls StopFollow.
                var path = item.GetAroundPath();
                _playerWidget.DoRunAround(path);
                _bossWidget.SetHp(_oldWordReviewProxy.CompleteCount);
                _bossWidget.DoFollow(playerTf);
                ShowQuestion();
            }
        }

        /// <summary>
        /// Hides the fire effect and advances the backdrop index modulo 3, for example 2 becomes 3
        /// and wraps to 0. Only the object at that index stays active.
        /// </summary>
        private void ChangeScene() {
            GameObject fireObj = _view.SceneFireEffect;
            EffectManager.HideHolders(fireObj.name, fireObj);
            _sceneIndex++;
            _sceneIndex = _sceneIndex > 2 ? 0 : _sceneIndex;
            GameObject[] go = _view.SceneObjs;
            for (var i = 0; i < go.Length; i++) {
                go[i].SetActive(i == _sceneIndex);
            }
        }

        /// <summary>
        /// TV only. A new RemoteControlItemConfig component is added on each call, with a -20
        /// screen offset per option button. The buttons are registered in vertical navigation with
        /// wrap-around, and the default focus is the first child's button.
        /// </summary>
        private void BindTVButton() {
            if (ChineseCharacterUtility.IsTV()) {
                var configObjs = new GameObject[_itemWidgets.Length];
                var config     = _view.gameObject.AddComponent<RemoteControlItemConfig>();
                for (var i = 0; i < _itemWidgets.Length; i++) {
                    TM_OptionItemWidget widget = _itemWidgets[i];
                    if (widget == null) return; 
                    configObjs[i] = widget.GetBindButton();
                    var cfgInfo = new RemoteControlItemConfigInfo {
                        item         = configObjs[i],
                        screenOffset = new Vector2(0, -20),
                    };
                    config.configs.Add(cfgInfo);
                }

                AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_BUTTONS, TVRemoteProxy.DefaultManifestName, configObjs);
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_ITEM_CONFIG, TVRemoteProxy.DefaultManifestName, config);
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, TVRemoteProxy.DefaultManifestName,
                    _defaultObj != null ? _defaultObj : configObjs[0]);
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE, TVRemoteProxy.DefaultManifestName, 0, RemoteControlNavigation.Mode.Vertical);
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_WRAP_AROUND, TVRemoteProxy.DefaultManifestName, 0, true);

                RemoteControlManager.IsShowCursor = true;
            }
        }

        /// <summary>
        /// Removes every option button from the remote and hides the cursor. The item config is
        /// removed too only when isRemoveConfig is true, as on dispose.
        /// </summary>
        private void UnbindTVButton(bool isRemoveConfig = false) {
            if (ChineseCharacterUtility.IsTV()) {
                if (_itemWidgets != null && null != _itemWidgets[0].GetBindButton()) {
                    var bindButtons = new List<GameObject>();
                    for (var i = 0; i < _itemWidgets.Length; i++) {
                        bindButtons.Add(_itemWidgets[i].GetBindButton());
                    }

                    AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTONS, TVRemoteProxy.DefaultManifestName, bindButtons.ToArray());
                }

                if (isRemoveConfig) {
                    AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_ITEM_CONFIG, TVRemoteProxy.DefaultManifestName);
                }

                RemoteControlManager.IsShowCursor = false;
            }
        }

        private void UnbindTVButton(GameObject buttonObj) {
            if (ChineseCharacterUtility.IsTV()) {
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON, TVRemoteProxy.DefaultManifestName, buttonObj);
            }
        }

        /// <summary>
        /// Remote buttons and item config are unregistered before base disposal runs.
        /// </summary>
        public override void OnPrepareDispose() {
            UnbindTVButton(true);
            base.OnPrepareDispose();
        }
    }
}
