/*
 * Runs the poetry lesson scene. OnInitWidget copies GameProxy's current course id into the poetry
 * proxy and caches the poem name and settlement text. It then loads the "connectingcourses" and
 * "connectingcoursespoetry" segment catalogs and shows the video window, followed by the back
 * button and, when the skip setting allows it, the skip frame. A video-end notice can come from
 * playback or from Skip. It stores poetry progress, finishes the lesson, closes the skip frame and
 * shows settlement. The video-start notice and ShowSkip share _isshowSkip: the first of them only
 * sets it, and later ones send appcmd_show_skip_button.
 */
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class ConnectingCoursesPoetrySceneMediator : SceneMediator
    {
        public const string NAME = "ConnectingCoursesPoetrySceneMediator";

        private readonly ConnectingCoursesPoetrySceneView _view;
        private readonly SScene _sscene;

        /// <summary>
        /// Set in OnInitWidget. The video-end handler and ShowSettlement read its poetryname,
        /// curCourseId and settlementText, so they depend on OnInitWidget having run first.
        /// </summary>
        private ConnectingCoursesPoetryProxy _proxy;
        /// <summary>
        /// Built and shown in ShowSkip. It is kept so the video-end handler can close that same
        /// profile instance.
        /// </summary>
        private UIProfile _characterSkipFrm;
        /// <summary>
        /// Starts false, so whichever of video start or ShowSkip runs first only flips it to true
        /// without requesting the skip button.
        /// </summary>
        private bool _isshowSkip = false;

        public ConnectingCoursesPoetrySceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as ConnectingCoursesPoetrySceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_ScreenMask.transform, typeof(UI_Frm_ScreenMaskView), UIs.FrmScreenMask);
        }

        /// <summary>
        /// OnInitWidget fetches ConnectingCoursesPoetryProxy by name from the facade, so it must be
        /// registered here.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> proxies = new List<IProxy>();
            {
                proxies.Add(new ConnectingCoursesProxy());
                proxies.Add(new ConnectingCoursesPoetryProxy());
            }
            return proxies;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                "connectingcoursescmds_play_video_start",
                "connectingcoursescmds_play_video_end",
                "appcmd_skip",
                "appcmd_back",
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "connectingcoursescmds_play_video_end":
                    var storage = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>("StorageCCoursesDataProxy");
                    // Skip sends args[0] = 1, which stores 0. Any other value, for example 0 from
                    // normal playback, stores 1.
                    storage.SetPoetryCoursesData(new PoetryCourse(_proxy.poetryname, _proxy.curCourseId, (int)args[0] == 1 ? 0 : 1));
                    storage.FinishLesson(AppCore.Facade.GetProxy<GameProxy>("GameProxy").curEntryCourseId, true);      // 结束课程

                    // The skip frame is closed before settlement is shown, so it cannot remain
                    // over the settlement window.
                    AppCore.UI.Close(_characterSkipFrm);
                    ShowSettlement().Forget();
                    break;

                case "appcmd_skip":
                    Skip();
                    break;

                case "appcmd_back":
                    Back();
                    break;

                case "connectingcoursescmds_play_video_start":
                    if (_isshowSkip)
                    {
                        SendNotification("appcmd_show_skip_button");
                    }
                    _isshowSkip = true;
                    break;
            }
        }

        public override void OnInitData() 
        {
            // Time scale is forced to 1 here and again in OnRemove, so a paused value from
            // elsewhere does not carry into or out of this scene.
            Time.timeScale = 1.0F;
        }

        public override void OnInitWidget()
        {
            _proxy = AppCore.Facade.GetProxy<ConnectingCoursesPoetryProxy>("ConnectingCoursesPoetryProxy");

            _proxy.curCourseId = AppCore.Facade.GetProxy<GameProxy>("GameProxy").curEntryCourseId;
            // Cached now because the video window, the progress record and the settlement window
            // all read these proxy fields later.
            _proxy.poetryname = _proxy.GetCourseData().Poetryname;
            _proxy.settlementText = _proxy.GetCourseData().SettlementText;
            // Started without awaiting, so OnInitWidget returns while catalogs and windows load.
            Load().Forget();    
        }
        
        /// <summary>
        /// Back and skip are shown after LoadVideo finishes, even when it gave up because a catalog
        /// load was canceled or returned false.
        /// </summary>
        private async UniTask Load()
        {
            await LoadVideo();

            ShowBack().Forget();

            if (CheckShowSkip())
            {
                ShowSkip().Forget();
            }
        }

        async UniTaskVoid ShowSettlement()
        {
            // The catalog result is ignored and cancellation is suppressed, so settlement is
            // attempted either way.
            await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSegmentCatalog("connectingcourses").SuppressCancellationThrow();
            await AppCore.UI.ShowAsync(UIs.WndCcourseSettlement, "古诗", _proxy.settlementText);

            // The video window is closed only after the settlement window has finished showing.
            AppCore.UI.Close(UIs.WndCcourseVideo);
        }

        private async UniTask LoadVideo()
        {
            var (isCanceled, has) = await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSegmentCatalog("connectingcourses").SuppressCancellationThrow();
            // Both catalogs must load uncanceled and report true. If either fails, no video window
            // is shown and the method simply returns.
            if(!isCanceled && has)
            {
                var (isCanceled2, has2) = await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSegmentCatalog("connectingcoursespoetry").SuppressCancellationThrow();
                if (!isCanceled2 && has2)
                {
                    await AppCore.UI.ShowAsync(UIs.WndCcourseVideo, "connectingcoursespoetry.seg", _proxy.poetryname);
                }
            }
        }

        private bool CheckShowSkip()
        {
            var sbip = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            // State 0 always allows skip. State 1 allows it only when GameProxy reports a repeat
            // play. Any other state, for example 2, never shows the skip frame.
            return sbip.LearningSkipState == 0 || (sbip.LearningSkipState == 1 && AppCore.Facade.GetProxy<GameProxy>("GameProxy").RepeatPlay());
        }

        async UniTask ShowSkip()
        {
            var ufme = UIs.FrmSkip;
            // A copy of the standard skip frame profile with its schema switched to Guide; every
            // other listed setting comes from UIs.FrmSkip.
            _characterSkipFrm = new UIProfile()
            {
                schema = UISchema.Guide,
                assetName = ufme.assetName,
                viewClass = ufme.viewClass,
                uiMaskType = ufme.uiMaskType,
                CanAndroidBack = ufme.CanAndroidBack,
                IsClosePopView = ufme.IsClosePopView
            };
            await AppCore.UI.ShowAsync(_characterSkipFrm, false);

            // The mediator may have been removed while the frame was loading, so the pause panel
            // update is sent only if it still exists.
            if (!Destroyed)
            {
                SendNotification("appcmd_update_pause_panel");
            }

            if (_isshowSkip)
            {
                SendNotification("appcmd_show_skip_button");
            }
            _isshowSkip = true;
        }

        private void Skip()
        {
            // Routes skipping through the same video-end handling as normal playback, tagged with
            // 1.
            SendNotification("connectingcoursescmds_play_video_end", 1);
        }

        async UniTask ShowBack()
        {
            var (isCanceled, has) = await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSegmentCatalog("connectingcourses").SuppressCancellationThrow();
            // The back button needs the "connectingcourses" catalog; on cancellation or a false
            // result nothing is shown.
            if (isCanceled || !has)
            {
                return;
            }
            if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").RepeatPlay())
            {
                // On a repeat play the back frame is shown with an extra true argument.
                await AppCore.UI.ShowAsync(UIs.FrmConnectingCoursesBack, false, true);
            }    
            else
            {
                await AppCore.UI.ShowAsync(UIs.FrmConnectingCoursesBack, false);
            }
        }

        private void Back()
        {
            //返回
            AppCore.Facade.GetProxy<GameProxy>("GameProxy").LoadConnectingCourseScene();
            // After the scene load is requested, an exit event is reported for the current course.
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendSchoolLevelOver(
                AppCore.Facade.GetProxy<GameProxy>("GameProxy").curEntryCourseId,
                SchoolLevelModule.古诗,
                SharjahEventProxy.FinishInfo.退出);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            Time.timeScale = 1.0F;
        }
    }
}
