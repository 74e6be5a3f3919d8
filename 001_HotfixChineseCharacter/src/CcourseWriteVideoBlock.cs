/*
 * Runs a course's writing-video step as a PureMVC block mediator, driven by notices rather than
 * direct calls. On registration it points the write proxy at the current entry course, then loads
 * the back button, the video window and, if allowed, the skip form, in that order, before
 * announcing that the scene is ready. Skip and back notices either end the video early or leave
 * the course. A video-end notice saves progress, grants a flower unless the video was skipped, and
 * shows the settlement window. The _isshowSkip flag is shared between ShowSkip and the video-start
 * notice.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter
{
    public class CcourseWriteVideoBlock : BlockMediator
    {
        public const string NAME = "CcourseWriteVideoBlock";

        UIProfile _characterSkipFrm;
        /// <summary>
        /// Handshake flag between ShowSkip finishing and the video-start notice: whichever of the
        /// two happens first sets it, and the second one sends appcmd_show_skip_button. This way
        /// the button appears only once both the skip form and the video are up.
        /// </summary>
        bool _isshowSkip;
        ConnectingCoursesWriteProxy _proxy;
        GameProxy _gameProxy;
        public CcourseWriteVideoBlock() : base(NAME, null)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new() { "appcmd_skip", "appcmd_back", "connectingcoursescmds_play_video_end", "connectingcoursescmds_play_video_start" };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_skip":
                    Skip();
                    break;
                case "appcmd_back":
                    Back();
                    break;
                case "connectingcoursescmds_play_video_end":
                    // Skip sends 1 as the argument, so a skipped video gives flower 0. Any other
                    // value, such as playing through to the end, gives flower 1.
                    int flower = (int)args[0] == 1 ? 0 : 1;
                    SaveData(flower);
                    // The skip form is closed before the settlement is shown, so it does not stay
                    // over the settlement window.
                    AppCore.UI.Close(_characterSkipFrm);
                    ShowSettlement().Forget();
                    break;
                case "connectingcoursescmds_play_video_start":
                    if (_isshowSkip)
                        SendNotification("appcmd_show_skip_button");
                    else
                        _isshowSkip = true;
                    break;
            }
        }

        void SaveData(int flower)
        {
            var storageProxy = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>(StorageCCoursesDataProxy.NAME);
            // Records that this course has reached the 写字専项Over step, then saves the word's flower
            // result.
            storageProxy.SetStudyCourseData(new StudyCourse(_proxy.curCourseId, new CStepInfo((int)CModuleEnum.写字专项Over, true)));
            storageProxy.SetWordData(_proxy.curStrokes, flower, true);

            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            // Finishes the entry lesson only on the first completion, so a repeat play does not
            // finish it again.
            if (!storageProxy.GetCourseFinish(gameProxy.curEntryCourseId))
                storageProxy.FinishLesson(gameProxy.curEntryCourseId, isSave: true);
        }

        async UniTaskVoid ShowSettlement()
        {
            await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME)
                .LoadSegmentCatalog("connectingcourses").SuppressCancellationThrow();

            var data = _proxy.GetCourseData();

            await AppCore.UI.ShowAsync(Hotfix.ChineseCharacter.Main.UIs.WndCcourseSettlement, "识字", data.SettlementText);
            // The video window is closed only after the settlement window has finished showing, so
            // the screen is never left empty between the two.
            AppCore.UI.Close(Main.UIs.WndCcourseVideo);
        }

        async UniTask LoadVideo()
        {
            var (isCanceled, isSuccess) = await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME)
                .LoadSegmentCatalog("connectingcourses").SuppressCancellationThrow();
            // The video catalog is loaded only after the shared catalog loads without being
            // cancelled. If either load fails or is cancelled, no video window is shown, but Init
            // still goes on.
            if (!isCanceled && isSuccess)
            {
                (isCanceled, isSuccess) = await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME)
                    .LoadSegmentCatalog("ccourseswritevideo").SuppressCancellationThrow();
                if (!isCanceled && isSuccess)
                {
                    AppCore.UI.Show(Hotfix.ChineseCharacter.Main.UIs.WndCcourseVideo, "ccourseswritevideo.seg", _proxy.GetCourseData().Poetryname);
                }
            }
        }

        bool CheckShowSkip()
        {
            var proxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
            // && binds tighter than ||, so Enable allows skipping on its own, while OnRepeat
            // allows it only when the course is being replayed.
            return proxy.LearningSkipState == (int)ESkipEnableState.Enable ||
                   proxy.LearningSkipState == (int)ESkipEnableState.OnRepeat && _gameProxy.RepeatPlay();
        }

        async UniTask ShowSkip()
        {
            // Uses the FrmSkip asset and settings but shows them under the Guide schema. The
            // profile is kept in a field so the video-end handler can close this same instance.
            _characterSkipFrm = new UIProfile
            {
                schema = UISchema.Guide,
                assetName = Main.UIs.FrmSkip.assetName,
                viewClass = Main.UIs.FrmSkip.viewClass,
                uiMaskType = Main.UIs.FrmSkip.uiMaskType,
                CanAndroidBack = Main.UIs.FrmSkip.CanAndroidBack,
                IsClosePopView = Main.UIs.FrmSkip.IsClosePopView
            };
            await AppCore.UI.ShowAsync(_characterSkipFrm, false);
            // The mediator may have been removed while the form was loading, so the pause-panel
            // notice is sent only if it still exists.
            if (!Destroyed)
                SendNotification("appcmd_update_pause_panel");

            if (_isshowSkip)
            {
                SendNotification("appcmd_show_skip_button");
            }
            else
            {
                _isshowSkip = true;
            }
        }

        void Skip()
        {
            SendNotification("connectingcoursescmds_play_video_end", 1);
        }

        async UniTask ShowBack()
        {
            var (isCanceled, isSuccess) = await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME).LoadSegmentCatalog("connectingcourses").SuppressCancellationThrow();
            if (!isCanceled && isSuccess)
            {
                // Both branches show the same back form; only the bool that tells the form this is
                // a repeat play differs.
                if (AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).RepeatPlay())
                {
                    await AppCore.UI.ShowAsync(Hotfix.ChineseCharacter.Main.UIs.FrmConnectingCoursesBack, false, true, SharjahEventProxy.SchoolChineseModule.写字专项);
                }
                else
                {
                    await AppCore.UI.ShowAsync(Hotfix.ChineseCharacter.Main.UIs.FrmConnectingCoursesBack, false, false, SharjahEventProxy.SchoolChineseModule.写字专项);
                }
            }
        }

        void Back()
        {
            // Reports that the course was exited before loading the connecting-course scene.
            AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME)
                .SendSchoolLevelOver(_gameProxy.curEntryCourseId, _gameProxy.curCourseType, SharjahEventProxy.FinishInfo.退出);
            AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).LoadConnectingCourseScene();
        }

        protected override void OnRegistered()
        {
            _proxy = AppCore.Facade.GetProxy<ConnectingCoursesWriteProxy>(ConnectingCoursesWriteProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _proxy.curCourseId = _gameProxy.curEntryCourseId;
            // The course's Poetryname is used as the stroke key that SaveData later writes word
            // data under.
            _proxy.curStrokes = _proxy.GetCourseData().Poetryname;
            Init().Forget();
        }

        async UniTaskVoid Init()
        {
            // Each step is awaited in turn, so the back button exists before the video, and the
            // ready signal is sent only after all steps.
            await ShowBack();
            await LoadVideo();
            if (CheckShowSkip()) await ShowSkip();

            AppCore.Caster.Send("ConnectingCoursesWriteScene.Ready");
        }

        protected override void OnRemoved()
        {
        }
    }
}
