/*
 * Runs the premium write panel for one lesson step. It loads the combined writing widget for the
 * current character, flies a pen into place, and lets the child trace strokes or has them
 * auto-written. It then hands over to a read step or plays a closing show. Notifications enter
 * through HandleNotices and branch into the show, write and read paths, and stroke feedback counts
 * toward the character's stroke total, whose end picks the next branch. Delays are mostly DOTween
 * tweens or dummy timers linked to view objects, and ResetAll stops effects, sounds and tweens to
 * return the view to idle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.UI;
using static XPI.Res;
using Sys = XPI.Sys;
using Aud = XPI.Aud;
using Log = XPI.Log;
using Res = XPI.Res;
using Snd = XPI.Aud;
using XPI;
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
    /// <summary>
    /// Sits between the write panel view and the lesson proxies. It reads the characters, write
    /// index and voice path from the step proxy and reports progress back through notifications.
    /// </summary>
    public class UI_Wnd_PremiumCommonWritePanelMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_PremiumCommonWritePanelMediator";

        /// <summary>
        /// Cast from the constructor argument with as, so it is null when a different view type is
        /// passed.
        /// </summary>
        private readonly UI_Wnd_PremiumCommonWritePanelView _view;

        /// <summary>
        /// Index into _characters of the one character written in this panel; the others are only
        /// displayed.
        /// </summary>
        private int _writeIndex = 0;
        private List<string> _characters;
        private PremiumInteractionStepProxy _stepProxy;
        /// <summary>
        /// Voice clip played with the magic animation; when it is null or empty, no voice is
        /// played, paused or stopped.
        /// </summary>
        private string _audioPath = null;
        /// <summary>
        /// Panel picked by SetPanel to match the number of characters; it is later moved, shrunk,
        /// spun and hidden.
        /// </summary>
        private Transform _curUsePanel = null;
        /// <summary>
        /// Index of _curUsePanel within _panels, used to pick its end position in
        /// UsePanelMoveToLeft.
        /// </summary>
        private int _curWritePanelIndex;

        private List<PremiumWriteCharacterItemWidget> _characterItems;

        /// <summary>
        /// Colour applied when writing completes or is skipped; 58/255, 139/255 and 223/255 are
        /// roughly 0.23, 0.55 and 0.87.
        /// </summary>
        private Color _completeColor = new Color(58 / 255f, 139 / 255f, 223 / 255f, 1f);

        /// <summary>
        /// Pen landing spot. StartPerformance replaces it with the first stroke point, turned into
        /// world space, once a stroke-start notice has supplied the word transform.
        /// </summary>
        private Vector3 _penChangeToWritePos = new Vector3(-105, 0, -500);
        private Vector3 _oriTaiyiPos, _oriPenPos, _oriPenRotate;

        private Transform[] _panels;
        /// <summary>
        /// The origin positions are world positions captured once, while the end positions are
        /// anchored positions; both are indexed 0 to 2 for one to three characters.
        /// </summary>
        private Vector3[] _panelsOriginPos, _panelsEndPos;
        private float[] _panelsEndScale;
        private WritingCombineWidget _writeCombineW;
        private Transform _wordTf;
        private Vector3 _startPos;
        /// <summary>
        /// Both counters are compared in WriteFeedBack. The total is raised from 0 to 1 after
        /// loading, so one feedback call can finish a character with no strokes listed.
        /// </summary>
        private int _totalStrokeCount;
        private int _currentStrokeCount;

        public StorageBabyInfoProxy BabyInfoProxy => AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");

        public UI_Wnd_PremiumCommonWritePanelMediator(object viewComponent) : base(UI_Wnd_PremiumCommonWritePanelMediator.NAME, viewComponent) { _view = viewComponent as UI_Wnd_PremiumCommonWritePanelView; }

        /// <summary>
        /// A name only has an effect if HandleNotices has a matching case for it. The second group
        /// of names is raised by the writing widget side.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var loc1 = new List<string>();
            loc1.Add("premiuminteractionstepcmds_pause_write_panel_sound");
            loc1.Add("premiuminteractionstepcmds_unpause_write_panel_sound");
            loc1.Add("premiuminteractionbasecmds_show_write_panel");
            loc1.Add("premiuminteractionbasecmds_direct_show_write_panel");
            loc1.Add("premiuminteractionbasecmds_skip_premium_write_step");
            loc1.Add("premiuminteractionbasecmds_finish_read_step");
            loc1.Add("premiuminteractionbasecmds_skip_premium_read_step");
            loc1.Add("premiuminteractionbasecmds_play_taiyi_speak");
            loc1.Add("premiuminteractionbasecmds_play_taiyi_idle");
            loc1.Add("premiuminteractionbasecmds_show_read_energy");
            loc1.Add("premiuminteractionbasecmds_shine_character");
            #region 写字
            loc1.Add("writingcharactercmds_free_save_write_word_tex");
            loc1.Add("writingcharactercmds_change_writting_type");
            loc1.Add("writingcharactercmds_character_stroken_start");
            loc1.Add("writingcharactercmds_auto_play_feed_back");
            loc1.Add("writingcharactercmds_writing_hide_pen");
            loc1.Add("writingcharactercmds_auto_write_all");
            #endregion
            return loc1;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                #region 整体
                case "premiuminteractionstepcmds_pause_write_panel_sound": PauseSound(); break;
                case "premiuminteractionstepcmds_unpause_write_panel_sound": UnpauseSound(); break;
                // args[0] must be a boxed float: the delay in seconds before the pen appears.
                case "premiuminteractionbasecmds_show_write_panel": PerformanceShowPanel((float)args[0]); break;
                case "premiuminteractionbasecmds_direct_show_write_panel": DirectShowPanel(); break;
                case "premiuminteractionbasecmds_skip_premium_write_step": DirectMoveToReadStep(); break;
                // Taiyi glides back to its stored position in 0.3 s, so the closing show starts
                // from its resting spot.
                case "premiuminteractionbasecmds_finish_read_step": _view.Taiyi.transform.DOLocalMove(_oriTaiyiPos, 0.3f).SetLink(_view.Taiyi).OnComplete(ShowReadStepOverShow); break;
                // Skipping the read step reports completion with true, while the normal ending in
                // HideBgShow reports false.
                case "premiuminteractionbasecmds_skip_premium_read_step": SendNotification("premiuminteractionbasecmds_premium_write_read_complete", true); break;
                case "premiuminteractionbasecmds_play_taiyi_speak": PlaySpriteAnimator("PlaySpeak"); break;
                case "premiuminteractionbasecmds_play_taiyi_idle": PlaySpriteAnimator("Idle"); break;
                case "premiuminteractionbasecmds_show_read_energy"://,播放喇叭能量，注入字卡
                    PlayShowReadEnergy((Transform)args[0]);
                    break;
                #endregion

                case "premiuminteractionbasecmds_shine_character":
                    // Null-conditional because this notice can arrive before the writing widget
                    // has loaded.
                    _writeCombineW?.ShowShineCharacter(new Color(0.95f, 0.31f, 0.31f, 1f));
                    break;

                #region 写字
                case "writingcharactercmds_character_stroken_start":
                    // args[1] holds the stroke's points and only its first point is kept as the
                    // pen's landing spot. args[0] is the transform that these points are relative
                    // to.
                    Vector3[] pth = (Vector3[])args[1];
                    SetCharacterData((Transform)args[0], pth[0]);
                    break;
                case "writingcharactercmds_free_save_write_word_tex":
                    // Saving the written texture only happens in the free writing style.
                    if (BabyInfoProxy.WriteStyle == (int)WritingType.Free) _writeCombineW.SaveWordTexMethod();
                    break;
                case "writingcharactercmds_change_writting_type":
                    if (_stepProxy.IsShowPremiumWritePanel && _writeCombineW != null) _writeCombineW.ChangeWriteType();
                    break;
                case "writingcharactercmds_auto_play_feed_back":
                case "writingcharactercmds_writing_hide_pen":
                    // Both notices count one finished stroke. Without a position argument, the pen
                    // reappears at the write panel's position.
                    if (args.Length != 0) WriteFeedBack((Vector3)args[0]); else WriteFeedBack(_view.WritePanel.transform.position);
                    break;
                case "writingcharactercmds_auto_write_all":
                    // Auto-write is only restarted while the panel is shown and the current
                    // character is not a skipped one. It writes everything only when the lesson
                    // has no write practice.
                    if (_writeCombineW != null && _stepProxy.IsShowPremiumWritePanel && !_lProxy.IsSkipCharacter(_characters[_writeIndex])) ResetWrite(!_lProxy.LearningHasWrite());
                    break;
                #endregion
            }
        }
        /// <summary>
        /// Handles recorded by PauseSound, so that UnpauseSound resumes just the clips that were
        /// playing at pause time.
        /// </summary>
        private List<Aud.IAudioPlaybackInfo> _soundList;
        private List<Aud.IAudioPlaybackInfo> _voiceList;
        /// <summary>
        /// Checks one sound clip and the magic voice and pauses each one only if it is playing.
        /// Each list is cleared first, so every pause replaces the previous record.
        /// </summary>
        private void PauseSound()
        {
            if (_soundList == null) _soundList = new List<Aud.IAudioPlaybackInfo>();
            _soundList.Clear();
            Aud.IAudioPlaybackInfo lSoundInfo = Audio.Sound.GetInfo("premiuminteractionstep.seg/audio/sound/sfxhzjq05092.ogg");
            if (lSoundInfo != null && lSoundInfo.IsPlaying)
            {
                _soundList.Add(lSoundInfo);
                lSoundInfo.Pause();
            }

            if (_voiceList == null) _voiceList = new List<Aud.IAudioPlaybackInfo>();
            _voiceList.Clear();
            if (!_audioPath.IsNullOrEmpty())
            {
                lSoundInfo = Audio.Voice.GetInfo(_audioPath);
                if (lSoundInfo != null && lSoundInfo.IsPlaying)
                {
                    _voiceList.Add(lSoundInfo);
                    lSoundInfo.Pause();
                }
            }

        }

        /// <summary>
        /// Resumes by calling Play on each recorded handle; a clip that was not playing at pause
        /// time was never recorded and stays silent.
        /// </summary>
        private void UnpauseSound()
        {
            if (_soundList != null && _soundList.Count > 0)
            {
                for (int i = 0; i < _soundList.Count; i++)
                {
                    _soundList[i].Play();
                }
            }
            if (_voiceList != null && _voiceList.Count > 0)
            {
                for (int i = 0; i < _voiceList.Count; i++)
                {
                    _voiceList[i].Play();
                }
            }
        }

        private CharacterLearningPremiumProxy _lProxy;
        private Hotfix.ChineseCharacter.Table.WordLibrary _wordLibrary;

        private SharjahEventProxy _sharjahEventProxy;
        private PremiumReadStepWidget _premiumReadStepWidget;
        /// <summary>
        /// Set by SetCanWrite when the character is auto-written because it is skipped or missing
        /// from the lesson list. WriteFeedBack and DirectMoveToReadStep then shine and pronounce
        /// the character instead of running the read step show.
        /// </summary>
        private bool _isAutoReadCharacter = false;
        #region 获取表现

        /// <summary>
        /// Stores each panel's starting world position so SetPanel can put it back each round. The
        /// end positions and scales feed UsePanelMoveToLeft.
        /// </summary>
        public override void OnInitData()
        {
            _panels = new Transform[] { _view.OneWordPanel.transform, _view.TwoWordPanel.transform, _view.ThreeWordPanel.transform };
            _panelsOriginPos = new Vector3[3];
            for (int i = 0; i < _panels.Length; i++) _panelsOriginPos[i] = _panels[i].position;
            // The first entry gives only x and y, so its z is 0 like the others.
            _panelsEndPos = new Vector3[] { new Vector3(-225, -105), new Vector3(-220, -16, 0), new Vector3(-230, -16, 0) };
            _panelsEndScale = new float[] { 1, 0.9f, 0.8f };
        }

        public override void OnInitWidget()
        {
        }

        /// <summary>
        /// This is async void. The view stays hidden while InitPanel loads, and the loading flag is
        /// cleared only if the mediator survived the awaits. OnRemoved clears the flag otherwise.
        /// </summary>
        protected override async void OnRegistered()
        {
            _premiumReadStepWidget = AddWidget<PremiumReadStepWidget>(_view.ReadPanel.transform);
            // The read step widget is added and registered before any loading, so read-step
            // notices have a target from the start.
            RegisterBlock<PremiumReadStepBlock>(_premiumReadStepWidget);

            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            _lProxy = AppCore.Facade.GetProxy<CharacterLearningPremiumProxy>("CharacterLearningPremiumProxy");
            _stepProxy = AppCore.Facade.GetProxy<PremiumInteractionStepProxy>("PremiumInteractionProxy");
            _characterItems = new List<PremiumWriteCharacterItemWidget>();
            _pathPoints = new Vector3[3];
            // Pen and Taiyi poses are captured before any animation runs, so SetPanel, PenHideShow
            // and TaiyiPlayMagic can return to them.
            _oriPenRotate = _view.Pen.transform.localEulerAngles;
            _oriPenPos = _view.Pen.transform.localPosition;
            _oriTaiyiPos = _view.Taiyi.transform.localPosition;
            _view.gameObject.SetActive(false);
            await InitPanel();
            if (!Destroyed)
            {
                _stepProxy.IsLoadingWriteCharacter = false;
            }
        }

        /// <summary>
        /// Clears the loading flag and stops the clips that may still be playing, so nothing keeps
        /// sounding after the panel is gone.
        /// </summary>
        protected override void OnRemoved()
        {
            _stepProxy.IsLoadingWriteCharacter = false;
            Aud.IAudioPlaybackInfo lSoundInfo = Audio.Sound.GetInfo("premiuminteractionstep.seg/audio/sound/sfxhzjq05092.ogg");
            if (lSoundInfo != null && lSoundInfo.IsPlaying) lSoundInfo.Stop(false, true);
            if (!_audioPath.IsNullOrEmpty())
            {
                lSoundInfo = Audio.Voice.GetInfo(_audioPath);
                if (lSoundInfo != null && lSoundInfo.IsPlaying) lSoundInfo.Stop(false, true);
            }
        }

        /// <summary>
        /// Removes the previous writing widget, if one exists, before a new one is made.
        /// </summary>
        private void DestroyLastWriteCharacterObj()
        {
            if (_writeCombineW != null)
            {
                RemoveWidget(_writeCombineW, true);
                _writeCombineW = null;
            }
        }
        /// <summary>
        /// Order matters here. ResetAll clears leftovers first, and the proxy values must be read
        /// before SetPanel picks a panel and creates items. The writing widget is parented to the
        /// item at _writeIndex, so AddCombineWritePanel must come after SetPanel.
        /// </summary>
        private async UniTask InitPanel()
        {
            ResetAll();
            _characters = _stepProxy.GetWriteCharacter();
            _writeIndex = _stepProxy.GetWriteIndex();
            _audioPath = _stepProxy.GetSpritePlayMagicVoice();
            DestroyLastWriteCharacterObj();
            SetPanel();
            XPI.Log.Info($"初始化写字面板==显示字数：{_characters.Count},写第{_writeIndex}字===字：{_characters[_writeIndex]}", Color.cyan);
            await AddCombineWritePanel();

            // ReadyForCombineWrite needs the widget that AddCombineWritePanel created, so it is
            // skipped once the mediator is destroyed.
            if (!Destroyed) await ReadyForCombineWrite();
        }
        #region 获取外部表现

        /// <summary>
        /// Only stores the values; StartPerformance reads them later to place the pen.
        /// </summary>
        public void SetCharacterData(Transform wordWidgetTf, Vector3 startPos)
        {
            _wordTf = wordWidgetTf;
            _startPos = startPos;
        }
        #endregion

        /// <summary>
        /// Shows the view at once. If loading is unfinished, it skips the pen performance entirely,
        /// unlike DirectShowPanel, which waits.
        /// </summary>
        private void PerformanceShowPanel(float penShowTime)
        {
            _view.gameObject.SetActive(true);
            if (_stepProxy.IsLoadingWriteCharacter)
            {
                XPI.Log.Info($"DirectShowPanel===写字互动 还没加载完成...", Color.cyan);
                return;
            }
            StartPerformance(penShowTime);
        }

        /// <summary>
        /// Shows the panel without the pen animation: the background snaps on and writing starts.
        /// </summary>
        private async void DirectShowPanel()
        {
            _view.gameObject.SetActive(true);
            XPI.Log.Info($"直接写字面板显示========{_stepProxy.IsLoadingWriteCharacter} ===", Color.cyan);
            // This waits, frame by frame, for loading to finish. If the mediator is removed
            // meanwhile, the background and writing are left alone.
            await UniTask.WaitWhile(() => _stepProxy.IsLoadingWriteCharacter, cancellationToken: Token).SuppressCancellationThrow();
            if (Destroyed) return;
            IsShowBg(true, true);
            SetCanWrite();
        }

        /// <summary>
        /// The timeline starts after penShowTime. The pen grows for 0.5 s, then over 0.7 s it flies
        /// along a curve to the stroke start while turning upright and shrinking to half size.
        /// Timers at 1 s show the background, at 1.2 s enable writing, and at 1.5 s (general style)
        /// or 1.2 s (free style) play the transform effect.
        /// </summary>
        private async void StartPerformance(float penShowTime)
        {
            if (_wordTf != null)
            {
                _penChangeToWritePos = _wordTf.TransformPoint(_startPos);
                XPI.Log.Info($"===获取笔刷位置========{_startPos}====={_penChangeToWritePos}=======", Color.cyan);
            }
            XPI.Log.Info($"写字面板显示========{_characters[_writeIndex]}", Color.cyan);
            await UniTask.DelaySeconds(penShowTime).SuppressCancellationThrow();
            if (!Destroyed)
            {
                // Nothing is animated unless the step proxy still reports the write panel as shown
                // after the delay.
                if (_stepProxy.IsShowPremiumWritePanel)
                {
                    Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty029.ogg");
                    _view.EffectPlayer.Play("变成笔特效");
                    _view.Pen_Model.SetActive(true);
                    _view.Pen.transform.localScale = Vector3.zero;
                    _view.Pen.transform.localEulerAngles = new Vector3(0, 0, -180f);
                    _pathPoints[0] = _view.Pen.transform.localPosition;
                    _pathPoints[2] = _penChangeToWritePos;
                    // The path is kept in the pen's own z plane, so the curve only bends in x and
                    // y.
                    _pathPoints[2].z = _pathPoints[0].z;
                    // The middle point is lifted to arch the path. For example, a start at (0,0)
                    // and an end at (200,-100) give (100,-50) plus 150 up, which is (100,100).
                    _pathPoints[1] = (_pathPoints[0] + (_pathPoints[2] - _pathPoints[0]) / 2) + Vector3.up * 150;
                    _view.EffectPlayer.Play("笔拖尾特效");
                    _view.Pen.transform.DOKill();
                    _view.Pen.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetLink(_view.Pen).OnComplete(() => { Audio.Sound.Play("premiuminteractionstep.seg/audio/sound/sfxhzjq05089.ogg"); });
                    _view.Pen.transform.DOLocalRotate(Vector3.zero, 0.6f).SetDelay(0.5f).SetLink(_view.Pen);
                    _view.Pen.transform.DOScale(0.5f, 0.4f).SetDelay(0.5f).SetEase(Ease.InOutBack).SetLink(_view.Pen);
                    _view.Pen.transform.DOLocalPath(_pathPoints, 0.7f, PathType.CatmullRom).SetDelay(0.5f).SetEase(Ease.Linear).SetLink(_view.Pen).OnComplete(() =>
                    {
                        _view.Pen_Model.SetActive(false);
                        _view.PenUI.transform.localPosition = _pathPoints[2];
                        if (BabyInfoProxy.WriteStyle == (int)WritingType.General)
                        {
                            // The UI pen is tied to the widget's pen for the current style; in the
                            // free style it follows that pen's first child.
                            ResetPenUI(_view.PenUI.transform, _writeCombineW.cPenWidget.GeneralPen.transform);
                        }
                        else
                        {
                            ResetPenUI(_view.PenUI.transform, _writeCombineW.cPenWidget.FreePen.transform.GetChild(0));
                        }
                        _view.PenUI.SetActive(true);
                    });
                    // Dummy 0-to-1 tweens serve as timers. Linking them to the pen kills them if
                    // the pen object is destroyed first.
                    DOTween.To(() => 0, x => { }, 1, 1.2f).OnComplete(() => { SetCanWrite(); }).SetLink(_view.Pen);
                    DOTween.To(() => 0, x => { }, 1, BabyInfoProxy.WriteStyle == (int)WritingType.General ? 1.5f : 1.2f).OnComplete(() => { _view.EffectPlayer.Play("笔变身特效"); Audio.Sound.Play("premiuminteractionstep.seg/audio/sound/sfxhzjq05091.ogg"); }).SetLink(_view.Pen);
                    DOTween.To(() => 0, x => { }, 1, 1f).OnComplete(() => { IsShowBg(true); }).SetLink(_view.Pen);
                }
            }
        }

        /// <summary>
        /// Reuses or adds a ParentConstraint on the UI pen. It rebuilds it with one full-weight
        /// source and zero offsets, so the UI pen follows the target's position and rotation
        /// exactly. The constraint is switched off while it is being edited.
        /// </summary>
        private void ResetPenUI(Transform penTransform, Transform targetTf)
        {
            var parent = penTransform.GetOrAddComponent<ParentConstraint>();
            parent.constraintActive = false;
            // Sources are removed from the last index down, so the remaining indices stay valid
            // during removal.
            for (var i = parent.sourceCount - 1; i >= 0; i--)
                parent.RemoveSource(i);
            parent.AddSource(new ConstraintSource
            {
                sourceTransform = targetTf,
                weight = 1
            });

            parent.SetTranslationOffset(0, Vector3.zero);
            parent.SetRotationOffset(0, Vector3.zero);

            parent.constraintActive = true;
            parent.enabled = true;
        }

        /// <summary>
        /// Toggles the background image and its effect. isSnap sets the alpha at once; otherwise
        /// the image fades over 0.3 s. Any running fade is killed first, so a new call overrides
        /// it.
        /// </summary>
        private void IsShowBg(bool isShow, bool isSnap = false)
        {
            _view.Bg.SetActive(isShow);
            _view.Bg_Image.DOKill();
            if (isShow)
            {
                // Showing also asks the audio manager to fade in the writing background music. Low
                // performance devices skip the background effect.
                AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm", "premiuminteractionstep.seg/audio/bgmhzjq05014.ogg", BgmAudioType.None, 0.5f, 1f, true);
                if (Sys.Perf.Overall != Sys.PerfLevel.Low) _view.EffectPlayer.Play("写字背景特效一套");
                if (isSnap)
                {
                    _view.Bg_Image.color = new Color(1, 1, 1, 1);
                    return;
                }
                _view.Bg_Image.color = new Color(1, 1, 1, 0);
                _view.Bg_Image.DOFade(1, 0.3f).SetLink(_view.Bg);
            }
            else
            {
                if (_view.transform.Find("写字背景特效一套")) _view.EffectPlayer.Hide("写字背景特效一套");
                if (isSnap)
                {
                    _view.Bg_Image.color = new Color(1, 1, 1, 0);
                    return;
                }
                _view.Bg_Image.color = new Color(1, 1, 1, 1);
                // When hiding, the background object is deactivated only after the fade ends, so
                // the fade stays visible.
                _view.Bg_Image.DOFade(0, 0.3f).SetLink(_view.Bg).OnComplete(() => _view.Bg.SetActive(false));
            }
        }

        /// <summary>
        /// Resets all three panels and activates the one whose index is the character count minus
        /// one. For example, two characters use TwoWordPanel at index 1. With more than three
        /// characters it returns early and creates no items.
        /// </summary>
        private void SetPanel()
        {
            int count = _panels.Length;
            if (_characters.Count > count)
            {
                XPI.Log.Info("输入的字多于3个字", Color.red);
                return;
            }
            for (int i = 0; i < count; i++)
            {
                _panels[i].gameObject.SetActive(false);
                _panels[i].DOKill();
                _panels[i].position = _panelsOriginPos[i];
                _panels[i].localEulerAngles = Vector3.zero;
                _panels[i].localScale = Vector3.one;
                if (i == _characters.Count - 1)
                {
                    _curWritePanelIndex = i;
                    _curUsePanel = _panels[i];
                    _curUsePanel.gameObject.SetActive(true);
                }
            }
            _characterItems.Clear();
            for (int i = 0; i < _characters.Count; i++)
            {
                // Child 0 of each panel is not an item slot; items sit at children 1 to N in
                // character order.
                PremiumWriteCharacterItemWidget writeCharacterItem = AddWidget<PremiumWriteCharacterItemWidget>(_curUsePanel.GetChild(i + 1));
                _characterItems.Add(writeCharacterItem);
                // Only the item at _writeIndex is shown in its writing state.
                writeCharacterItem.Show(i == _writeIndex);
            }
            _view.Pen_Model.SetActive(false);
            _view.Taiyi_Animator.gameObject.SetActive(false);
            _view.Taiyi.transform.localScale = Vector3.one;
            _view.Taiyi.transform.localPosition = _oriTaiyiPos;
            _view.Pen.transform.localPosition = _oriPenPos;
        }
        private async UniTask AddCombineWritePanel()
        {
            // Loading uses the mediator's Token, so removal cancels it.
            XPI.Res.IRes<GameObject> lWritingCombineObj = await AppCore.Res.LoadAsync<GameObject>("_segment#writing/prefab/writingcombine.prefab", Token);

            if (Destroyed || lWritingCombineObj.Result == null) return;

            // The prefab instance is parented under the current character's item, so it moves and
            // scales with that item's panel.
            GameObject writingCombine = UnityEngine.Object.Instantiate(lWritingCombineObj.Result, _characterItems[_writeIndex].transform);

            writingCombine.transform.localPosition = _stepProxy.WritingCombineLocalPos;
            _writeCombineW = AddWidget<WritingCombineWidget>(writingCombine.transform);

            // Cancellation is swallowed here, and the destroyed checks inside SetCombineParameter
            // stop further work.
            await SetCombineParameter().SuppressCancellationThrow();          
        }

        private Vector3[] _pathPoints;
        private async UniTask SetCombineParameter()
        {

            // The three sprites load together. Item2 of the suppressed result holds them in
            // request order: start, end and free start.
            XPI.Res.IRes<Sprite>[] lSprites =
                (await UniTask.WhenAll(
                    AppCore.Res.LoadAsync<Sprite>("premiuminteractionstep.seg/ui/start.png", Token).AsUniTask(true),
                    AppCore.Res.LoadAsync<Sprite>("premiuminteractionstep.seg/ui/end.png", Token).AsUniTask(true),
                    AppCore.Res.LoadAsync<Sprite>("premiuminteractionstep.seg/ui/start_free.png", Token).AsUniTask(true)
                    ).SuppressCancellationThrow()).Item2;

            if(Destroyed) return;

            Sprite[] lSpriteStart = new Sprite[1] { lSprites[0].Result };
            Sprite[] lSpriteEnd = new Sprite[1] { lSprites[1].Result };

            Color[] lWordLineColors = new Color[1];
            lWordLineColors[0] = new Color(73 / 255f, 155 / 255f, 230 / 255f);

            // There is one line colour, so the index is always 0; lesson 5, for example, gives
            // (5-1) % 1 = 0.
            int lWordLineColorIndex = (_lProxy.CurLessonIndex - 1) % lWordLineColors.Length;

            IRes<Material> lMat1 = await AppCore.Res.LoadAsync<Material>("_com/material/writingmat/写字笔刷.mat", Token);
            IRes<Material> lMat2 = await AppCore.Res.LoadAsync<Material>("_com/material/writingmat/写字笔刷 1.mat", Token);
            if(Destroyed) return;
            IRes<Texture2D> lBrushtexture = await AppCore.Res.LoadAsync<Texture2D>("_com/ui/writingui/笔刷.png", Token);
            if(Destroyed) return;
            // InitWritingParameter runs before SetWriteUseParameter, and both get the same start,
            // end and colour arrays.
            _writeCombineW.InitWritingParameter(lSpriteStart, lSpriteEnd, lWordLineColors, lMat1.Result, lMat2.Result, lBrushtexture.Result, lWordLineColorIndex);
            // Lets the widget accept auto-written strokes, and waits 0.35 s before each next
            // stroke is prepared.
            _writeCombineW.isReceiveAutoWriteStroke = true;
            _writeCombineW.delayInitNextStrokeTime = 0.35f;
            _writeCombineW.SetWriteUseParameter(lWordLineColors, lSpriteStart, lSpriteEnd, lSprites[2].Result, _completeColor);
        }

        private async UniTask ReadyForCombineWrite()
        {
            // Every item gets its character and pinyin, but only the written character's stroke
            // count becomes the target.
            for (int i = 0; i < _characterItems.Count; i++)
            {
                string lWord = _characters[i];
                _wordLibrary = Finder.Get<Hotfix.ChineseCharacter.Table.WordLibrary>(lWord);
                _characterItems[i].SetInitWord(lWord, _wordLibrary.Pinyin);
                if (i == _writeIndex)
                {
                    _totalStrokeCount = _wordLibrary.StrokesCount;
                }                
            }
            // After the widget loads the word, the strokes are tinted a light blue (202, 229, 247
            // over 255), and the stroke count restarts at zero.
            await _writeCombineW.UpdateWord(_characters[_writeIndex]).SuppressCancellationThrow();
            if (Destroyed ) return;
            _writeCombineW.ResetStrokesColor(new Color(202 / 255f, 229 / 255f, 247 / 255f, 1));
            // A stroke count of 0 becomes 1, so the first feedback call completes the character.
            _totalStrokeCount = _totalStrokeCount == 0 ? 1 : _totalStrokeCount;
            _currentStrokeCount = 0;
        }

        /// <summary>
        /// Enables writing, then decides whether the widget writes every stroke by itself. It does
        /// so for a character that is missing from the lesson list (word-table lessons) or marked
        /// skipped (other lessons), or for any character when the lesson has no write practice.
        /// </summary>
        public void SetCanWrite()
        {
            if (_writeCombineW != null)
            {
                _writeCombineW.isCanWriting = true;
                var lCurWriteWord = _characters[_writeIndex];
                _isAutoReadCharacter = false;
                if (_lProxy.IsFromWordTable)
                {
                    if (!_lProxy.Characters.Contains(lCurWriteWord))
                    {
                        _isAutoReadCharacter = true;
                        ResetWrite(true);
                        return;
                    }
                    ResetWrite(!_lProxy.LearningHasWrite());
                }
                else
                {
                    if (_lProxy.IsSkipCharacter(lCurWriteWord))
                    {
                        _isAutoReadCharacter = true;
                        ResetWrite(true);
                        return;
                    }
                    ResetWrite(!_lProxy.LearningHasWrite());
                }
            }
        }
        /// <summary>
        /// Sets auto-write mode before InitNextStroke, because the widget reads IsAllAutoWrite when
        /// it prepares a stroke.
        /// </summary>
        private void ResetWrite(bool isAutoWrite = false)
        {
            _writeCombineW.IsAllAutoWrite = isAutoWrite;
            XPI.Log.Info($"=======是否全自动写：{_writeCombineW.IsAllAutoWrite}==========", Color.cyan);
            _writeCombineW.InitNextStroke();
        }
        /// <summary>
        /// Each call counts one stroke. For an 8-stroke character, the eighth call triggers
        /// completion. It then records practice when the lesson has writing, and either opens the
        /// read step or plays the closing show.
        /// </summary>
        public void WriteFeedBack(Vector3 penPos)
        {
            _currentStrokeCount += 1;
            if (_currentStrokeCount >= _totalStrokeCount)
            {
                // Practice is only counted, and the texture save requested, for characters that
                // were really hand-written.
                if (_lProxy.LearningHasWrite() && !_lProxy.IsSkipCharacter(_characters[_writeIndex]))
                {
                    AppCore.Facade.SendNotification("characterlearningpremiumcmds_add_exercise_count", new object[] { new List<string> { _characters[_writeIndex] } });
                    AppCore.Facade.SendNotification("writingcharactercmds_free_save_write_word_tex");
                }
                // With reading, an auto-read character gets the short shine-and-pronounce path.
                // Otherwise the pen flies to Taiyi and the read step is announced.
                if (_lProxy.LearningHasRead())
                {
                    _stepProxy.ShowReadStep();
                    if (_isAutoReadCharacter)
                    {
                        SkipCharacterReadShow(penPos);
                    }
                    else
                    {
                        _view.Taiyi.transform.DOKill();
                        // Taiyi is placed 420 units above its rest spot. TaiyiShow only scales it,
                        // so it stays raised until the finish-read notice moves it back.
                        _view.Taiyi.transform.localPosition = _oriTaiyiPos + new Vector3(0, 420, 0);
                        PenHideShow(penPos, () =>
                        {
                            TaiyiShow(() => { ReadStepShow(false); }, true);
                        });
                    }
                }
                else
                {
                    // Without a read step, the closing music starts and the magic show, panel spin
                    // and background hide run right after the pen reaches Taiyi.
                    AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm", "premiuminteractionstep.seg/audio/bgmhzjq05015.ogg", BgmAudioType.None, 0f, 0f, false);
                    PenHideShow(penPos, () =>
                    {
                        TaiyiShow(TaiyiPlayMagic);
                        UsePanelWaitAndRotate();
                        HideBgShow();
                    });
                }
            }
        }

        /// <summary>
        /// Shines and pronounces the character at once; one second later the pen flies off and the
        /// closing show plays.
        /// </summary>
        private void SkipCharacterReadShow(Vector3 penPos)
        {
            SendNotification("premiuminteractionbasecmds_shine_character");
            SendNotification("premiuminteractionstepcmds_play_charater_pronounciation", _characters[_writeIndex]);
            DOTween.To(() => 0, x => { }, 1, 1).OnComplete(() =>
            {
                AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm", "premiuminteractionstep.seg/audio/bgmhzjq05015.ogg", BgmAudioType.None, 0f, 0f, false);
                PenHideShow(penPos, () =>
                {
                    TaiyiShow(TaiyiPlayMagic);
                    UsePanelWaitAndRotate();
                    HideBgShow();
                });
            }).SetLink(_view.gameObject);
        }
        /// <summary>
        /// The pen pops in at penPos in 0.25 s, then over 0.3 s flies in a near-straight line to
        /// Taiyi while rotating back to its stored angle. The panel slides left at the same time,
        /// and callBack runs when the rotation ends.
        /// </summary>
        private void PenHideShow(Vector3 penPos, TweenCallback callBack)
        {
            _view.Pen_Model.SetActive(true);
            _view.Pen.transform.DOKill();
            _view.Pen.transform.position = penPos;
            _view.Pen.transform.localScale = Vector3.zero;
            _view.Pen.transform.DOScale(1, 0.25f).SetEase(Ease.InQuint).SetLink(_view.Pen).OnComplete(() =>
            {
                UsePanelMoveToLeft();
                _pathPoints[0] = _view.Pen.transform.position;
                _pathPoints[2] = _view.Taiyi.transform.position;
                // The lift here is only 2 units because these are world positions, unlike the 150
                // local units in StartPerformance.
                _pathPoints[1] = (_pathPoints[0] + (_pathPoints[2] - _pathPoints[0]) / 2) + Vector3.up * 2;
                _view.Pen.transform.DOPath(_pathPoints, 0.3f, PathType.Linear).SetEase(Ease.Linear).SetLink(_view.Pen);
                _view.Pen.transform.DOLocalRotate(_oriPenRotate, 0.3f).SetEase(Ease.InQuad).SetLink(_view.Pen).OnComplete(() =>
                {
                    _view.Pen_Model.SetActive(false);
                    callBack?.Invoke();
                });
            });
        }

        /// <summary>
        /// Used when writing is skipped. The widget is marked complete, the pen is stopped and
        /// hidden, and the read step is opened without waiting for strokes.
        /// </summary>
        private void DirectMoveToReadStep()
        {
            _writeCombineW?.SetSkipCompleteWrite(_completeColor);
            _view.Pen.transform.DOKill();
            _view.Pen_Model.SetActive(false);
            _stepProxy.ShowReadStep();
            if (_isAutoReadCharacter)
            {
                // The auto-read case uses the same shine-then-close flow as SkipCharacterReadShow,
                // timed at 0.5 s and 1.5 s, with the pen starting from the write panel.
                DOTween.To(() => 0, x => { }, 1, 0.5f).OnComplete(() =>
                {
                    SendNotification("premiuminteractionbasecmds_shine_character");
                    SendNotification("premiuminteractionstepcmds_play_charater_pronounciation", _characters[_writeIndex]);
                }).SetLink(_view.gameObject);
                DOTween.To(() => 0, x => { }, 1, 1.5f).OnComplete(() =>
                {
                    AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm", "premiuminteractionstep.seg/audio/bgmhzjq05015.ogg", BgmAudioType.None, 0f, 0f, false);
                    PenHideShow(_view.WritePanel.transform.position, () =>
                    {
                        TaiyiShow(TaiyiPlayMagic);
                        UsePanelWaitAndRotate();
                        HideBgShow();
                    });

                }).SetLink(_view.gameObject);
            }
            else
            {
                _view.Taiyi.transform.DOKill();
                _view.Taiyi.transform.localPosition = _oriTaiyiPos + new Vector3(0, 420, 0);
                // Passing true reports the write step as skipped, and the panel snaps left instead
                // of sliding.
                TaiyiShow(() => { ReadStepShow(true); }, true);
                UsePanelMoveToLeft(true);
            }
        }

        /// <summary>
        /// Closing show after reading. It uses a 3.3 s wait instead of 3.5 s, so the panel vanishes
        /// at 4.8 s, just before HideBgShow fires at 5 s.
        /// </summary>
        private void ShowReadStepOverShow()
        {
            TaiyiPlayMagic();
            UsePanelWaitAndRotate(3.3f);
            HideBgShow();
        }
        private Sequence _sequence;
        /// <summary>
        /// After waitTime, the panel shrinks to 0.2 over 1.2 s and spins 360 degrees every 0.7 s
        /// without end. It is hidden 1.5 s later; with the default, that happens at 5 s, the same
        /// moment HideBgShow fires.
        /// </summary>
        private void UsePanelWaitAndRotate(float waitTime = 3.5f)
        {
            _sequence = DOTween.Sequence();
            _sequence.AppendInterval(waitTime).AppendCallback(() =>
            {
                if (_curUsePanel != null)
                {
                    if (_view.ReadPanel.transform.Find("注入字卡特效").childCount > 0) EffectPlayer.Hide("注入字卡特效");
                    _curUsePanel.DOScale(0.2f, 1.2f).SetEase(Ease.Linear).SetLink(_curUsePanel.gameObject);
                    _curUsePanel.DOLocalRotate(new Vector3(0, 0, 360), 0.7f, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear).SetLink(_curUsePanel.gameObject);
                }
            }).AppendInterval(1.5f).AppendCallback(() =>
            {
                _curUsePanel.gameObject.SetActive(false);
            }).SetLink(_curUsePanel.gameObject);
        }

        /// <summary>
        /// Plays the appear sound and effect, restores full colour, and scales Taiyi from 0 to 1 in
        /// 0.15 s before running callback. The extra magic sound is left out when the read step
        /// follows.
        /// </summary>
        private void TaiyiShow(TweenCallback callback, bool isShowReadStep = false)
        {
            Audio.Sound.Play("premiuminteractionstep.seg/audio/sound/sfxhzjq05088.ogg");
            if (!isShowReadStep) Audio.Sound.Play("premiuminteractionstep.seg/audio/sound/sfxhzjq05092.ogg");
            _view.EffectPlayer.Play("小滴答变身特效");
            _view.Taiyi_Animator.gameObject.SetActive(true);
            _view.Taiyi_Render.material.SetColor("_Color", Color.white);
            _view.Taiyi.transform.DOKill();
            _view.Taiyi.transform.localScale = Vector3.zero;
            _view.Taiyi.transform.DOScale(1, 0.15f).SetLink(_view.Taiyi).OnComplete(callback);
        }
        /// <summary>
        /// Returns Taiyi to rest, starts the magic animation, the voice and the effects, and adds a
        /// sound at 1.1 s.
        /// </summary>
        private void TaiyiPlayMagic()
        {
            _view.Taiyi.transform.localPosition = _oriTaiyiPos;
            PlaySpriteAnimator("PlayMagic");
            if (!_audioPath.IsNullOrEmpty()) Audio.Voice.Play(_audioPath);
            _view.EffectPlayer.Play("小滴答施法特效");
            _view.EffectPlayer.Play("背景流星特效");
            DOTween.To(() => 0, x => { }, 1, 1.1f).OnComplete(() =>
            {
                Audio.Sound.Play("premiuminteractionstep.seg/audio/sound/sfxhzjq04046.ogg");
            }).SetLink(_view.gameObject);
            // After 4 s, the sprite fades to 60 % opacity over 0.5 s, and then its animator object
            // is hidden.
            _view.Taiyi_Render.material.DOFade(0.6f, 0.5f).SetDelay(4).OnComplete(() => { _view.Taiyi_Animator.gameObject.SetActive(false); }).SetLink(_view.Taiyi_Render.gameObject);
        }

        /// <summary>
        /// Reports the write step as skipped or finished, counts and reports entering the next read
        /// step, then passes the character to the read step widget.
        /// </summary>
        private void ReadStepShow(bool isSkip)
        {
            if (isSkip)
            {
                // The two-digit suffix is the write show count plus one, so a count of 0 gives 01.
                _sharjahEventProxy.SendLearnStoryOver(_lProxy.CurLessonIndex, $"写字{_stepProxy.writePanelShowNum + 1:D2}", SharjahEventProxy.FinishInfo.跳过);
            }
            else
            {
                _sharjahEventProxy.SendLearnStoryOver(_lProxy.CurLessonIndex, $"写字{_stepProxy.writePanelShowNum + 1:D2}", SharjahEventProxy.FinishInfo.完成);
            }
            // The count is increased before it is used, so the first read step reports 01.
            _stepProxy.readPanelShowNum += 1;
            _sharjahEventProxy.SendLearnStoryEnter(_lProxy.CurLessonIndex, $"跟读{_stepProxy.readPanelShowNum:D2}");
            SendNotification("premiuminteractionbasecmds_update_read_step", _characters[_writeIndex]);
        }
        /// <summary>
        /// Changes the current item's background, then moves the panel to its end anchor and scales
        /// it. isSnap sets both at once; otherwise they tween over 0.25 s.
        /// </summary>
        private void UsePanelMoveToLeft(bool isSnap = false)
        {
            RectTransform curUseTf = _curUsePanel.GetComponent<RectTransform>();
            _characterItems[_writeIndex].ChangeBg(isSnap);
            XPI.Log.Info($"===={_curUsePanel == null}======{curUseTf == null}======={_curWritePanelIndex}", Color.red);
            if (curUseTf)
            {
                if (isSnap)
                {
                    curUseTf.anchoredPosition3D = _panelsEndPos[_curWritePanelIndex];
                    curUseTf.localScale = _panelsEndScale[_writeIndex] * Vector3.one;
                }
                else
                {
                    curUseTf.DOAnchorPos3D(_panelsEndPos[_curWritePanelIndex], 0.25f).SetLink(_curUsePanel.gameObject);
                    curUseTf.DOScale(_panelsEndScale[_writeIndex], 0.25f).SetLink(_curUsePanel.gameObject);
                }
            }
        }
        /// <summary>
        /// At t seconds, it hides the background, re-enables the background effect's animator, and
        /// reports completion with false. At t + 0.7 s, it runs ResetAll, after the 0.3 s fade has
        /// ended.
        /// </summary>
        private void HideBgShow(float t = 5)
        {
            DOTween.To(() => 0, x => { }, 1, t).OnComplete(() =>
            {                
                IsShowBg(false);
                var lEffect = _view.transform.Find("写字背景特效一套");
                if (lEffect) lEffect.GetComponent<Animator>().enabled = true;
                SendNotification("premiuminteractionbasecmds_premium_write_read_complete", false);
            }).SetLink(_view.gameObject);
            DOTween.To(() => 0, x => { }, 1, t + 0.7f).OnComplete(ResetAll).SetLink(_view.gameObject);
        }

        /// <summary>
        /// Flies the energy ball from pathTf through each of its descendants to the current panel,
        /// in 1 s. It swells from 200 to 250 and shrinks to 100 along the way, and the card effect
        /// starts at 0.98 s, just before arrival.
        /// </summary>
        private void PlayShowReadEnergy(Transform pathTf)
        {
            _view.EnergyBallEffect.transform.position = pathTf.position;
            EffectPlayer.Play("喇叭能量特效");
            // GetComponentsInChildren includes pathTf itself as the first entry, so the path
            // starts at the launch point.
            var path = pathTf.GetComponentsInChildren<Transform>();
            var pathList = new Vector3[path.Length + 1];
            for (int i = 0; i < path.Length; i++)
            {
                pathList[i] = path[i].position;
            }
            // One slot is added beyond the transforms so the last point is the current panel.
            pathList[path.Length] = _curUsePanel.position;

            Audio.Sound.Play("premiuminteractionstep.seg/audio/sound/sfxhzjq04045.ogg");
            _view.EnergyBallEffect.transform.localScale = Vector3.one * 200;
            _view.EnergyBallEffect.transform.DOScale(250, 0.35f).SetLink(_view.EnergyBallEffect);
            _view.EnergyBallEffect.transform.DOScale(100, 0.45f).SetDelay(0.35f).SetLink(_view.EnergyBallEffect);
            _view.EnergyBallEffect.transform.DOPath(pathList, 1, PathType.CatmullRom, PathMode.Full3D).SetLink(_view.EnergyBallEffect).OnComplete(() =>
            {
                EffectPlayer.Hide("喇叭能量特效");
                _view.CardShineEffect.transform.position = _curUsePanel.transform.position;
            });

              
            DOTween.To(() => 0, x => { }, 1, 0.98f).OnComplete(() =>
            {
                EffectPlayer.Play("注入字卡特效");
            }).SetLink(_view.gameObject);
        }

        #endregion

        #region 逻辑实现

        /// <summary>
        /// Returns the view to idle: hides every named effect that is present, stops this panel's
        /// sounds and voice, kills its tweens and sequence, hides the pen, Taiyi and current panel,
        /// and snaps the background off. InitPanel and HideBgShow both call it.
        /// </summary>
        public void ResetAll()
        {
            var tf = _view.transform.Find("变成笔特效");
            if (tf.childCount > 0) _view.EffectPlayer.Hide("变成笔特效");
            tf = _view.transform.Find("背景流星特效");
            if (tf) _view.EffectPlayer.Hide("背景流星特效");
            tf = _view.Taiyi.transform.Find("小滴答施法特效");
            if (tf) _view.EffectPlayer.Hide("小滴答施法特效");
            if (_view.Taiyi.transform.Find("小滴答变身特效").childCount > 0) _view.EffectPlayer.Hide("小滴答变身特效");
            tf = _view.PenUI.transform.Find("笔变身特效");
            if (tf) _view.EffectPlayer.Hide("笔变身特效");
            tf = _view.Pen.transform.Find("笔拖尾特效");
            if (tf) _view.EffectPlayer.Hide("笔拖尾特效");
            tf = _view.transform.Find("写字背景特效一套");
            if (tf)
            {
                _view.EffectPlayer.Hide("写字背景特效一套");
                // The background effect's animator is turned off and its children re-enabled, so
                // the next show starts from the first frame; HideBgShow turns the animator back
                // on.
                tf.GetComponent<Animator>().enabled = false;
                for (int i = 0; i < tf.childCount; i++)
                {
                    tf.GetChild(i).gameObject.SetActive(true);
                }
            }
            tf = _view.ReadPanel.transform.Find("喇叭能量特效");
            if (tf.childCount > 0) EffectPlayer.Hide("喇叭能量特效");
            tf = _view.ReadPanel.transform.Find("注入字卡特效");
            if (tf.childCount > 0) EffectPlayer.Hide("注入字卡特效");

            Aud.IAudioPlaybackInfo lSoundInfo = Audio.Sound.GetInfo("premiuminteractionstep.seg/audio/sound/sfxhzjq05088.ogg");
            if (lSoundInfo != null && lSoundInfo.IsPlaying) lSoundInfo.Stop(false, true);

            lSoundInfo = Audio.Sound.GetInfo("premiuminteractionstep.seg/audio/sound/sfxhzjq05092.ogg");
            if (lSoundInfo != null && lSoundInfo.IsPlaying) lSoundInfo.Stop(false, true);

            lSoundInfo = Audio.Sound.GetInfo("premiuminteractionstep.seg/audio/sound/sfxhzjq04045.ogg");
            if (lSoundInfo != null && lSoundInfo.IsPlaying) lSoundInfo.Stop(false, true);

            lSoundInfo = Audio.Sound.GetInfo("premiuminteractionstep.seg/audio/sound/sfxhzjq04046.ogg");
            if (lSoundInfo != null && lSoundInfo.IsPlaying) lSoundInfo.Stop(false, true);

            if (!_audioPath.IsNullOrEmpty())
            {
                lSoundInfo = Audio.Voice.GetInfo(_audioPath);
                if (lSoundInfo != null && lSoundInfo.IsPlaying) lSoundInfo.Stop(false, true);
            }
            // Killing the sequence stops any pending panel hide from UsePanelWaitAndRotate.
            _sequence?.Kill(false);
            _view.transform.DOKill();
            _view.Pen.transform.DOKill();
            _view.Taiyi.transform.DOKill();
            if (null != _curUsePanel)
            {
                _curUsePanel.DOKill();
                _curUsePanel.gameObject.SetActive(false);
            }
            _view.Pen_Model.SetActive(false);
            _view.Taiyi_Animator.gameObject.SetActive(false);
            _view.Taiyi_Render.material.DOKill();
            _view.Taiyi_Render.material.SetColor("_Color", Color.white);
            IsShowBg(false, true);
        }
        /// <summary>
        /// Clears all three animator flags and then sets the named one. The named flag ends up as
        /// the only one of the three that is true; a name outside these three leaves all three
        /// false.
        /// </summary>
        public void PlaySpriteAnimator(string name)
        {
            _view.Taiyi_Animator.SetBool("PlayMagic", false);
            _view.Taiyi_Animator.SetBool("Idle", false);
            _view.Taiyi_Animator.SetBool("PlaySpeak", false);
            _view.Taiyi_Animator.SetBool(name, true);
        }
        #endregion
    }
}
