/*
 * Runs the end-of-checkpoint window for character consolidation. It fills up to six character
 * widgets from a notice, plays a timed reveal with audio and tweens, and may open an extra reward
 * window and wait for it. It then returns to the map on its own, or through the back and report
 * buttons. HandleNotices starts the ShowCompleteEffect coroutine, whose handle OnRemoved and
 * ShowLearningReport stop. On TV the checkpoint save is done once at finish or exit, guarded by
 * the shared _isFinish flag; elsewhere it is done in OnInitData. _isShowLessonReport stops the
 * automatic return once the lesson report has been opened.
 */
using System;
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using static Hotfix.Audio;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.StoryCombat;
using Hotfix.ChineseCharacter.StoryMap;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_CharacterConsolidateMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_CharacterConsolidateMediator";

        private readonly UI_Wnd_CharacterConsolidateView _view;
        private ConfigProxy _configProxy;
        private ILRSCoroutine.CoroutineID _showCoroutine;
        /// <summary>
        /// Widgets for the first six children of the Characters object, created in OnInitData and
        /// hidden until the show sequence scales them in.
        /// </summary>
        public CompleteCharacterItemWidget[] _characterItems;

        /// <summary>
        /// Wave resting positions recorded in OnInitData; ShowCompleteEffect tweens the waves back
        /// to them.
        /// </summary>
        private Vector3 _topWavePos;
        private Vector3 _bottomWavePos;

        private CheckpointGameType _checkpointGameType;
        /// <summary>
        /// Number of characters received in the end-panel notice; only that many widgets are
        /// initialised and shown.
        /// </summary>
        private int _characterLength;

        /// <summary>
        /// Set once the lesson report opens, so FinishBack no longer sends the player back to the
        /// map.
        /// </summary>
        private bool _isShowLessonReport;
        /// <summary>
        /// True while the extra reward window is up; EX_REWARD_FINISH clears it, which ends the
        /// wait loop in ShowCompleteEffect.
        /// </summary>
        private bool _isShowEx;
        /// <summary>
        /// Shared by FinishBack and SaveOnTVIfPending, so the TV-only save runs at most once and
        /// FinishBack runs its body once.
        /// </summary>
        private bool _isFinish;

        public UI_Wnd_CharacterConsolidateMediator(object viewComponent)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_CharacterConsolidateView;
        }

        public override System.Collections.Generic.List<string> ListenNotices()
        {
            return new System.Collections.Generic.List<string>()
            {
                "appcmd_on_close_parent",
                "storymapcmds_lesson_report_enter_parent",
                SegmentSettlementCmds.IS_SHOW_END_PANEL,
                AppCmd.BACK,
                CharacterConsolidateCmds.EX_REWARD_FINISH,
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_on_close_parent":
                    ShowLearningReport();
                    break;
                case "storymapcmds_lesson_report_enter_parent":
                    AppCore.UI.Hide(Main.UIs.FrmBack);
                    break;
                case AppCmd.BACK:
                    BackMap();
                    break;
                case SegmentSettlementCmds.IS_SHOW_END_PANEL:
                    // args[0] holds the characters and args[1] whether every answer was right; at
                    // most six strings are expected, one per widget.
                    var strings = (string[])args[0];
                    _characterLength = strings.Length;
                    for (var i = 0; i < _characterLength; i++)
                    {
                        _characterItems[i].Init(strings[i]);
                    }

                    _showCoroutine = ChineseCharacterUtility.StartCor(ShowCompleteEffect((bool) args[1]));
                    break;
                case CharacterConsolidateCmds.EX_REWARD_FINISH:
                    _isShowEx = false;
                    break;
            }
        }

        public override void OnInitData()
        {
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _characterItems = new CompleteCharacterItemWidget[6];
            for (var i = 0; i < _characterItems.Length; i++)
            {
                // Widget i wraps child i of Characters, so Characters needs at least six children.
                _characterItems[i] = AddWidget<CompleteCharacterItemWidget>(_view.Characters.transform.GetChild(i));
                _characterItems[i].IsShow(false);
            }

            _topWavePos = _view.TopWaveTran.anchoredPosition3D;
            _bottomWavePos = _view.BottomWaveTran.anchoredPosition3D;

            if (_configProxy.IsHideReportButton)
            {
                _view.LearnButton.SetActive(false);
            }

            _view.LearnButton_Button.onClick.AddListener(ShowLearningReport);

            // On TV the save is deferred until the sequence ends or the window is left, rather
            // than when the window opens.
            if (!ChineseCharacterUtility.IsTV())
            {
                SaveData();
            }
        }

        public override void OnInitWidget()
        {
            // Pushes the waves 300 units out, up and down, so the show sequence can slide them
            // back in to their recorded positions.
            _view.TopWaveTran.anchoredPosition3D += new Vector3(0,300,0);
            _view.BottomWaveTran.anchoredPosition3D += new Vector3(0,-300,0);
        }

        protected override void OnRemoved()
        {
            // Stops the show sequence so it does not touch the view or navigate after removal.
            if (_showCoroutine != null)
            {
                ChineseCharacterUtility.RemoveCor(_showCoroutine);
                _showCoroutine = null;
            }
        }

        private IEnumerator ShowCompleteEffect(bool isAllRight)
        {
            var hasGift = false;
            // Checkpoint ids of 2 or below never get a gift; above that, a gift exists only when
            // reward data is found and its ExRewardId is non-empty.
            int currentId = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).CurrentCheckpointId;
            if (currentId <= 2)
            {
                hasGift = false;
            }
            else
            {
                var courseRewardData = AppCore.Facade.GetProxy<CourseRewardProxy>(CourseRewardProxy.NAME)
                    .GetCourseRewardData(currentId);
                if (courseRewardData == null){
                    hasGift = false;
                }else  if (!string.IsNullOrEmpty(courseRewardData.ExRewardId)){
                    hasGift = true;
                }
            }

            _view.LearnButton.SetActive(false);
            Sound.PlayAsync("_com/audio/sound/sfxcgty01025.ogg", Token);
            // Three voice cases: all right with a gift, all right without one, or not all right.
            // The gift branch later reads the length of the clip played here.
            if (isAllRight)
            {
                if (hasGift)
                {
                    Voice.PlayAsync("characterconsolidate.seg/audio/voice/vhzty00022.ogg", Token);
                }else{
                    Voice.PlayAsync("_com/audio/voice/vhzty00014.ogg", Token);
                }
            }
            else
            {
                Voice.PlayAsync("_com/audio/voice/vhzty00008.ogg", Token);
            }


            // Both waves start sliding back after 0.2s and arrive 0.3s later; SetLink kills each
            // tween if its GameObject is destroyed.
            _view.TopWaveTran.DOAnchorPos3D(_topWavePos, 0.3f)
                .SetDelay(0.2f)
                .SetLink(_view.TopWaveTran.gameObject);
            _view.BottomWaveTran.DOAnchorPos3D(_bottomWavePos, 0.3f)
                .SetDelay(0.2f)
                .SetLink(_view.BottomWaveTran.gameObject);


            yield return Coro.Wait(1f);

            _view.RDuobao.SetActive(true);

            // Pulse from scale 639 up to 840 in 0.2s linearly, then back to 639 in 0.1s, so it
            // settles well before the 0.7s wait ends.
            _view.RDuobao.transform.localScale = new Vector3(639f, 639f, 639f);
            DOTween.Sequence().SetLink(_view.RDuobao)
                .Append(_view.RDuobao.transform.DOScale(new Vector3(840f, 840f, 840f), 0.2f)
                    .SetEase(Ease.Linear)
                    .SetLink(_view.RDuobao))
                .Append(_view.RDuobao.transform.DOScale(new Vector3(639f, 639f, 639f), 0.1f)
                    .SetEase(Ease.OutFlash)
                    .SetLink(_view.RDuobao))
                .SetLink(_view.RDuobao);


            yield return Coro.Wait(0.7f);
            _view.RDuobao.GetComponent<Animator>().SetTrigger("Play");
            
            // The complete image slides to x 0, and 0.2s later the tip image slides to x -20; the
            // 0.4s wait lets both land before the characters appear.
            _view.CompleteTran.DOAnchorPos3DX(0, 0.3f)
                .SetEase(Ease.OutQuart)
                .SetLink(_view.CompleteTran.gameObject);
            _view.TipImageTran.DOAnchorPos3DX(-20, 0.3f)
                .SetEase(Ease.OutQuart)
                .SetDelay(0.2f)
                .SetLink(_view.TipImageTran.gameObject);
            yield return Coro.Wait(0.4f);


            for (var i = 0; i < _characterLength; i++)
            {
                _characterItems[i].ShowByScale();
            }

            if (hasGift)
            {
                var info = isAllRight
                    ? Voice.GetInfo("characterconsolidate.seg/audio/voice/vhzty00022.ogg")
                    : Voice.GetInfo("_com/audio/voice/vhzty00008.ogg");
                if (info != null)
                {
                    // Subtracts the 1 + 0.7 + 0.4 seconds already waited since the voice started,
                    // so the reward opens near the clip's end. A 5s clip gives 2.9s; a 3s clip
                    // gives 0.9s, which falls back to the 1.5s minimum.
                    var t = info.Length - 1f - 0.7f - 0.4f;
                    if (t > 1.5f)
                    {
                        yield return Coro.Wait(t);
                    }
                    else
                    {
                        yield return Coro.Wait(1.5f);
                    }
                }
                else
                {
                    yield return Coro.Wait(1.5f);
                }
                _isShowEx =true;
                try
                {
                    // If ShowAsync throws at the call, the flag is cleared so the loop below does
                    // not spin forever.
                    AppCore.UI.ShowAsync(Main.UIs.WndExReward,new object[]{currentId});
                }
                catch 
                {
                    _isShowEx = false;
                }
                // Polls each frame until EX_REWARD_FINISH clears the flag.
                while (_isShowEx) {
                    yield return null;
                }

            }
            

            _view.BackButton.gameObject.SetActive(true);
            // Back becomes usable only after the reward step, so the player cannot leave
            // mid-sequence.
            _view.BackButton_Button.onClick.AddListener(BackMap);

            if (!_configProxy.IsHideReportButton)
            {
                _view.LearnButton.SetActive(true);
            }

            SendNotification("screenadaptivecmds_adapt_ui",
                new object[] { _view.SafeAreaAdaptiveContainer });


            // After 3.3s the window returns on its own, unless the report was opened.
            yield return Coro.Wait(3.3f);
            FinishBack();
        }

        /// <summary>
        /// Reports the sprite checkpoint as finished only when the checkpoint type name contains
        /// "打精灵" and the combat proxy is not in test mode.
        /// </summary>
        private void SaveData()
        {
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            if (gameProxy.Config.GetCheckpointGameType(gameProxy.CurrentCheckpointId).ToString().Contains("打精灵")
                && !AppCore.Facade.GetProxy<StoryCombatProxy>(StoryCombatProxy.NAME).IsTest)
            {
                gameProxy.SpriteGameCheckpointFinish(AppCore.Facade.GetProxy<StoryCombatProxy>(StoryCombatProxy.NAME)
                    .SpriteId, 5, null);
            }
        }

        private async void FinishBack()
        {
            // On TV this is where the deferred save happens. If BackMap or the report already set
            // _isFinish on TV, this returns at once.
            if (_isFinish) return;
            _isFinish = true;
            if (ChineseCharacterUtility.IsTV())
            {
                SaveData();
            }

            // Cancellation returns without throwing, so the Destroyed check below is what stops
            // work on a removed window.
            await UniTask.Delay(100, cancellationToken: Token).SuppressCancellationThrow();


            if(Destroyed) return;
            if (!_isShowLessonReport)
            {
                BackMap();
            }
        }

        private void SaveOnTVIfPending()
        {
            // Non-TV saves already ran in OnInitData, so only TV needs this. Setting _isFinish
            // also blocks a later FinishBack.
            if (_isFinish || !ChineseCharacterUtility.IsTV()) return;
            _isFinish = true;
            SaveData();
        }

        private void BackMap()
        {
            SaveOnTVIfPending();
            // Clearing listeners keeps a second tap from sending OPEN_MAP again.
            _view.BackButton_Button.onClick.RemoveAllListeners();
            _view.LearnButton_Button.onClick.RemoveAllListeners();
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            // For checkpoint types whose name contains "开礼物", this window and FrmOpenGift are
            // closed before the map opens; other types only send OPEN_MAP.
            if (gameProxy.Config.GetCheckpointGameType(gameProxy.CurrentCheckpointId).ToString().Contains("开礼物"))
            {
                AppCore.UI.Close(Main.UIs.WndCharacterConsolidate);
                AppCore.UI.Close(Main.UIs.FrmOpenGift);
                SendNotification(AppCmd.OPEN_MAP);
                return;
            }
            SendNotification(AppCmd.OPEN_MAP);
        }

        private async void ShowLearningReport()
        {
            var segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(SegmentDownloadProxy.NAME);
            string arName = "storymapuiaddition";
            // If the segment still needs an update, nothing happens.
            if (segmentDownloadProxy.CheckNeedUpdateSegment(arName))
            {
                return;
            }

            await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME)
                .LoadSegmentCatalog(arName, ProjectID.Main);
            // The window may have been removed during the catalog load.
            if (Destroyed) return;

            _view.RDuobao.gameObject.SetActive(true);

            // Stops the show sequence so its timed FinishBack cannot navigate away under the
            // report.
            ChineseCharacterUtility.RemoveCor(_showCoroutine);
            SaveOnTVIfPending();
            _isShowLessonReport = true;
            if (!AppCore.UI.IsShowing(Main.UIs.FrmBack))
            {
                AppCore.UI.ShowAsync(Main.UIs.FrmBack);
            }

            var lesson = new LessonUIInfo();
            lesson.SetBaseInfo(AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).CurrentCheckpointId);

            // An existing report window is refreshed through a notice; otherwise it is opened with
            // the lesson and three flags.
            if (AppCore.UI.Exists(Main.UIs.WndLessonReport))
            {
                AppCore.Facade.SendNotification(StoryMapCmds.OPEN_LESSON_REPORT, lesson);
            }
            else
            {
                await AppCore.UI.ShowAsync(Main.UIs.WndLessonReport, new object[] { lesson, false, true, false });
                if(Destroyed) return;
            }

            // RDuobao is turned on before loading and off again once the report has been notified
            // or shown.
            _view.RDuobao.gameObject.SetActive(false);
        }
    }
}
