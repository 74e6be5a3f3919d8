/*
 * Runs the avoid-the-bears review game. AddWidget sets the game type, starts the BGM and builds
 * the boss, player, bear and prop widgets, then starts an intro coroutine that ends by enabling
 * drag and the guide finger. After that, notifications drive each round: SPAWN_PROP places a prop
 * away from the bears, and SHOW_QUEST stops the bears and records the prop type. A right
 * QUESTION_ANSWER throws the prop, and after the hit CheckFinish either shows the settlement or
 * spawns the next bear and restarts the guide. _isInGuide and _guideTween decide when the finger
 * appears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.InformationSave;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class OldWordReviewAvoidBearsSceneMediator : OldWordReviewBaseMediator
    {
        public new const string NAME = "OldWordReviewAvoidBearsSceneMediator";
        private const string BgmAddress = "oldwordreviewavoidbears.seg/audio/bgmcgfx01058.ogg";
        private readonly OldWordReviewAvoidBearsSceneView _view;
        private readonly SScene _sscene;

        private AB_PlayerWidget _playerWidget;
        private AB_BossWidget _bossWidget;
        private AB_BearMainWidget _bearMainWidget;
        private AB_PropWidget _propWidget;

        /// <summary>
        /// Set from SHOW_QUEST. DoAttack uses it to pick the voice line and the throw object whose
        /// name equals the enum's ToString().
        /// </summary>
        private PropType _propType;
        private Tween _guideTween;
        /// <summary>
        /// Once true, StartGuide shows the finger at once instead of waiting 5 seconds. StopGuide
        /// clears it.
        /// </summary>
        private bool _isInGuide;
        /// <summary>
        /// Filled from the ThrowProps children and matched by name in GetThrowProps.
        /// </summary>
        private GameObject[] _throwProps;

        public OldWordReviewAvoidBearsSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as OldWordReviewAvoidBearsSceneView;
            _sscene = scene;
        }

        public override List<string> ListenNotices()
        {
            List<string> notices = base.ListenNotices();
            notices.Add(OldWordReviewCmds.GUIDE_SWITCH);
            notices.Add(OldWordReviewCmds.FINGER_SWITCH);
            notices.Add(OldWordReviewCmds.QUESTION_ANSWER);
            notices.Add(OldWordReviewCmds.SHOW_QUEST);
            notices.Add(OldWordReviewAvoidBearsCmds.HIDE_PROP);
            notices.Add(OldWordReviewAvoidBearsCmds.SPAWN_PROP);
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case OldWordReviewCmds.GUIDE_SWITCH:
                {
                    // args[0] must be a boxed bool, or this cast throws.
                    bool isShow = (bool)args[0];
                    if (isShow)
                        StartGuide();
                    else
                        StopGuide();
                    break;
                }
                case OldWordReviewCmds.FINGER_SWITCH:
                {
                    bool isShow = (bool)args[0];
                    if (isShow)
                        ShowFinger();
                    else
                        HideFinger();
                    break;
                }
                case OldWordReviewAvoidBearsCmds.HIDE_PROP:
                {
                    _propWidget.DoHideProp();
                    break;
                }
                case OldWordReviewAvoidBearsCmds.SPAWN_PROP:
                {
                    // The prop widget reads the z of the first two bear positions to keep props
                    // off the bear tracks.
                    _propWidget.SpawnProp(_bearMainWidget.GetBearPositions());
                    break;
                }
                case OldWordReviewCmds.QUESTION_ANSWER:
                {
                    CheckAnswer((bool)args[0]);
                    break;
                }
                case OldWordReviewCmds.SHOW_QUEST:
                {
                    StopGuide();
                    // args[0] must be a boxed PropType.
                    _propType = (PropType)args[0];
                    _bearMainWidget.StopMove();
                    _playerWidget.SetQuestionState(true);
                    _propWidget.HideProp();
                    // CheckAnswer later sends 1 with the same 0.5 second argument after a right
                    // answer, so the two calls pair up.
                    AppCore.Facade.SendNotification(AudioPlayManagerCmds.SET_BGM_VOLUME, 0.6f, 0.5f);
                    break;
                }
            }
        }

        protected override async UniTask AddWidget()
        {
            _oldWordReviewProxy.SetGameType(OldWordGameType.躲避小熊);
            SendNotification(AudioPlayManagerCmds.PLAY_BGM, BgmAddress, BgmAudioType.None);
            SendNotification(OldWordReviewCmds.LOAD_QUESTION_PANEL);
            //加载widget界面
            _bossWidget = AddWidget<AB_BossWidget>(_view.Boss.transform);
            _playerWidget = AddWidget<AB_PlayerWidget>(_view.Player.transform);
            _playerWidget.Init(_mainCamera, _view.DragObj);
            _bearMainWidget = AddWidget<AB_BearMainWidget>(_view.BearGroup.transform);
            _bearMainWidget.Init(_playerWidget.transform, _view.SpurtPoints.transform);
            _propWidget = AddWidget<AB_PropWidget>(_view.Props.transform);
            // The prop widget uses the player's transform to keep each spawn more than one unit
            // from the player.
            _propWidget.Init(_playerWidget.transform, _view.SpawnPoints.transform);
            InitThrowProps();
            // Start comes last because StartCor uses every widget built above.
            Start();
        }

        protected override async UniTask MainUILoaded()
        {
            await AppCore.UI.ShowAsync(Hotfix.ChineseCharacter.Main.UIs.FrmOldWordReviewAvoidBears).SuppressCancellationThrow();
            // If the mediator was destroyed during the first await, the guide window and the panel
            // notice are skipped.
            if (Destroyed) return;
            await AppCore.UI.ShowAsync(Hotfix.ChineseCharacter.Main.UIs.WndGuide).SuppressCancellationThrow();
            //隐藏问题面板右边的按钮
            SendNotification(OldWordReviewCmds.LOAD_QUESTION_PANEL, 1);
        }

        /// <summary>
        /// 初始化投掷道具
        /// </summary>
        private void InitThrowProps()
        {
            Transform trans = _view.ThrowProps.transform;
            var count = trans.childCount;
            _throwProps = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                _throwProps[i] = trans.GetChild(i).gameObject;
            }

            // Only the trail effect address of the first throw prop is preloaded. ThrowProps needs
            // at least one child, with a first child holding a "道具拖尾特效" object that has an
            // EffectHolder.
            EffectManager.PreloadIdentityAsync(_throwProps[0].transform.GetChild(0).Find("道具拖尾特效").GetComponent<EffectHolder>().Address, Token);
        }

        protected override List<string> GetAllAudioAddress()
        {
            List<string> audios = base.GetAllAudioAddress();
            audios.Add(BgmAddress);
            audios.AddRange(R.Main.OldWordReview.oldwordreviewavoidbears_seg.audio.voice.all);
            audios.AddRange(R.Main.OldWordReview.oldwordreviewavoidbears_seg.audio.sound.all);
            return audios;
        }

        private void Start()
        {
            // With no current scene, the null-conditional skips the call, so the intro never runs.
            SGlobal.CurrentScene?.Coroutine.Add(_refSObject, StartCor());
        }

        private IEnumerator StartCor()
        {
            //播放人物走入到画面的动画
            _playerWidget.WalkIn(_view.WalkInPath.transform);
            yield return Coro.Wait(0.5f);

            //Boss 飞进画面
            _bossWidget.DoFlyIn();
            yield return Coro.Wait(0.3f);

            //播放 boss 阴影
            _bossWidget.ShowShadow();
            yield return Coro.Wait(1.5f);

            //boss 开始讲话
            var talkTime = _bossWidget.DoTalk();
            yield return Coro.Wait(2.6f);
            //想念幻影
            Audio.Sound.Play(R.Main.OldWordReview.oldwordreviewavoidbears_seg.audio.sound.sfxcgfx01072_ogg);
            // The two waits add up to talkTime. For example, a talkTime of 4 gives 2.6 plus 1.4,
            // so the sound plays 2.6s into the talk.
            yield return Coro.Wait(talkTime - 2.6f);
            //播放人物闲置的动画
            _playerWidget.DoIdle();
            _bearMainWidget.FirstSpawnBear();

            _bossWidget.DoFlyOut();
            yield return Coro.Wait(1f);

            //相机移动
            var trans = _cameraTf.GetTransformInformation("互动镜头");
            _cameraTf.DOMove(trans.position, 0.5f).SetLink(_cameraTf.gameObject);
            _cameraTf.DORotate(trans.eulerAngles, 0.5f).SetLink(_cameraTf.gameObject);

            yield return Coro.Wait(0.5f);
            // The flag has to be set first, or ShowFinger returns early. Even then the finger
            // appears only if a prop exists.
            _isInGuide = true;
            ShowFinger();
            _playerWidget.DragSwitch(true);
            var clip = Audio.Voice.Play(R.Main.OldWordReview.oldwordreviewavoidbears_seg.audio.voice.vfx13003_ogg);
            yield return Coro.Wait(clip.Length);
            _bossWidget.gameObject.SetActive(false);
        }

        private void CheckAnswer(bool isRight)
        {
            // A wrong answer does nothing here. The bears stay stopped and the BGM volume set by
            // SHOW_QUEST stays.
            if (isRight)
            {
                DoAttack();
                AppCore.Facade.SendNotification(AudioPlayManagerCmds.SET_BGM_VOLUME, 1f, 0.5f);
            }
        }

        private void CheckFinish()
        {
            _oldWordReviewProxy.AddCompleteCount();
            // The count is increased first, so the round just finished counts toward the finish
            // check.
            if (_oldWordReviewProxy.CheckFinish())
            {
                _playerWidget.DoHappy();
                var clip = Audio.Voice.Play(R.Main.OldWordReview.oldwordreviewavoidbears_seg.audio.voice.vfx13004_ogg);
                // The settlement waits for the voice clip's length plus 0.25s.
                DOTween.Sequence().AppendInterval(clip.Length + 0.25f).AppendCallback(ShowSettlement).SetLink(_view.gameObject);
            }
            else
            {
                _playerWidget.SetQuestionState(false);
                _bearMainWidget.SpawnBear();
                // Setting _isNeedGuide lets the StartGuide call below get past its first check.
                _isNeedGuide = true;
                StartGuide();
            }
        }

        public void DoAttack()
        {
            _bearMainWidget.DoKeepRun();
            // Returns null if no ThrowProps child has the prop type's name, and that null is
            // passed on to the player and bear widgets.
            var propObjs = GetThrowProps(_propType.ToString());
            switch (_propType)
            {
                case PropType.红辣椒:
                    Audio.Sound.Play(R.Main.OldWordReview.oldwordreviewavoidbears_seg.audio.voice.vfx13007_ogg);
                    break;
                case PropType.绿辣椒:
                    Audio.Sound.Play(R.Main.OldWordReview.oldwordreviewavoidbears_seg.audio.voice.vfx13008_ogg);
                    break;
                case PropType.闪电:
                    Audio.Sound.Play(R.Main.OldWordReview.oldwordreviewavoidbears_seg.audio.voice.vfx13009_ogg);
                    break;
                case PropType.锤子:
                    Audio.Sound.Play(R.Main.OldWordReview.oldwordreviewavoidbears_seg.audio.voice.vfx13010_ogg);
                    break;
            }

            // The player's DoAttack returns a duration used as the delay before DoHit. CheckFinish
            // is passed as the callback that ends the round.
            DOTween.Sequence().AppendInterval(_playerWidget.DoAttack(propObjs, _bearMainWidget.GetBearTf())).AppendCallback(() =>
            {
                _bearMainWidget.DoHit(propObjs, _propType, CheckFinish);
            }).SetLink(_view.gameObject).SetLink(_playerWidget.gameObject);
        }

        private GameObject[] GetThrowProps(string name)
        {
            for (int i = 0; i < _throwProps.Length; i++)
            {
                var trans = _throwProps[i].transform;
                if (trans.name.Equals(name))
                {
                    // The matching throw prop must have at least two children; their game objects
                    // are returned as a pair.
                    return new[] { trans.GetChild(0).gameObject, trans.GetChild(1).gameObject };
                }
            }

            return null;
        }


        protected override void StartGuide()
        {
            if (!_isNeedGuide) return;
            // Kill(false) stops any pending 5-second delay without running its callback, so only
            // one timer exists at a time.
            if (_guideTween != null) _guideTween.Kill(false);
            //如果显示过引导，则直接显示
            if (_isInGuide)
            {
                ShowFinger();
                return;
            }

            // The first finger after a StopGuide appears only after 5 seconds without it being
            // stopped again.
            _guideTween = DOTween.Sequence().AppendInterval(5).AppendCallback(() =>
            {
                _isInGuide = true;
                ShowFinger();
            }).SetLink(_view.gameObject);
        }

        private void ShowFinger()
        {
            if (!_isInGuide) return;
            //显示引导手指
            var pos = _propWidget.GetPropPos();
            // Zero means there is no current prop, or the last spawn found no fitting point.
            if (pos == Vector3.zero) return;
            //电视上不播放引导
            if (ChineseCharacterUtility.IsTV()) return;
            AppCore.Facade.SendNotification(AppCmd.SHOW_CLICK_GUIDE, WordToUIPosition(pos));
        }

        private void HideFinger()
        {
            AppCore.Facade.SendNotification(AppCmd.HIDE_GUIDE);
        }

        protected override void StopGuide()
        {
            if (_guideTween != null) _guideTween.Kill(false);
            //隐藏手指
            HideFinger();
            // Clearing the flag makes the next StartGuide wait 5 seconds again.
            _isInGuide = false;
        }
    }
}
