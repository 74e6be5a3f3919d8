/*
 * Starts a wrong-word review for one table. A click builds the exercise through
 * WordTableCommonProxy, collects the segments it needs, and then either enters the review at once
 * or downloads those segments first. When segments are missing, the click stops if there is no
 * network or too little free disk space; otherwise NetworkStatusProxy's check may open a size
 * verification instead of starting the download. StartDownload sets _isDownloading and opens the
 * map download UI with the stored segments. OnFinishMapDownloadView then enters the review only
 * while that flag is still set, and OnHideMapDownloadView clears it. Init must supply the
 * TableInfo before the button is clicked.
 */
using System;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.WordTable
{
    public class WtTableWrongReviewWidget: BaseWidget
    {
        private Button _button;

        /// <summary>
        /// Segments needed by the last click's exercise; they live in a field because the
        /// verification callback and StartDownload read them after OnClickWrongButton has returned.
        /// </summary>
        private string[] _segments;
        
        private WordTableProxy _proxy;

        private TableInfo _info;
        
        /// <summary>
        /// Set by StartDownload; it blocks further clicks and marks that a finished download should
        /// lead straight into the review.
        /// </summary>
        private bool _isDownloading;
        
        protected WtTableWrongReviewWidget(UnityEngine.Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            _button = BaseView.FindObject("Button", transform).GetComponent<Button>();
        }

        protected override void Initialize()
        {
            _proxy = AppCore.Facade.GetProxy<WordTableProxy>("WordTableProxy");
            // Relies on _button having been found by InitFinder.
            _button.onClick.AddListener(OnClickWrongButton);
        }

        protected override void OnDispose()
        {
            _button.onClick.RemoveAllListeners();
        }

        public void Init(TableInfo tableInfo)
        {
            _info = tableInfo;
        }
        
        private void OnClickWrongButton()
        {
            // Ignores clicks while a download started from this widget is still pending.
            if (_isDownloading) return;
            var proxy = AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy");
            // Resets the shared exercise data, then draws the current grade's wrong words from
            // this table and the question types; the 6 is passed to both calls as given.
            proxy.ResetData(false);
            proxy.DrawWrongRevieWords(_proxy.currentGrade, _info.gradeWord.wrongWords, 6);
            proxy.DrawSystemQuestionType(6);
            // Segments come from what the two draw calls just put in exclusiveExerciseItemType and
            // exclusiveExerciseWords, so this step must follow them.
            var exclusiveExerciseSegs = _proxy.GetExclusiveExerciseSegs(proxy.exclusiveExerciseItemType, proxy.exclusiveExerciseWords);
            _segments = exclusiveExerciseSegs.ToArray();
            var segmentDownloadProxy = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.Download.SegmentDownloadProxy>("SegmentDownloadProxy");
            // If any segment needs an update the click takes the download path; otherwise the
            // review starts immediately.
            var needDownload = segmentDownloadProxy.CheckNeedUpdateSegmentAll(exclusiveExerciseSegs);
            if (needDownload)
            {
                var networkProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
                switch (networkProxy.CurrentStatus)
                {
                    case NetworkStatusProxy.NetworkStatus.Disconnected:
                        AppCore.Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.无网络提示);
                        return;
                    default:
                        // Free disk space at or below 5 shows the space tip and aborts before any
                        // network download check.
                        if (XPI.Sys.Info.FreeDiskSpace <= 5)
                        {
                            AppCore.Facade.SendNotification("appcmd_show_simple_tip",SimpleTipType.设备空间不足,true,false);
                            return;
                        }
                        // DownloadNetworkCheck decides whether to download right away. The
                        // callback it receives sends a verification notification with the total
                        // segment size, and it reads _segments when it runs, not when it is
                        // created. Only a true result starts the download here.
                        if (networkProxy.DownloadNetworkCheck(_segments, () =>
                            {
                                var allSizes = segmentDownloadProxy.GetSegmentSize(_segments);
                                AppCore.Facade.SendNotification("appcmd_open_download_verification", "wordtablecmds_download_wrong_verify", allSizes);
                            }))
                        {
                            StartDownload();
                        }
                        break;
                }
            }
            else
            {
                EnterWrongReview();
            }
        }

        /// <summary>
        /// 开始下载
        /// </summary>
        public async void StartDownload()
        {
            // Set before the first await, so repeat clicks are rejected during the catalog load.
            _isDownloading = true;
            AppCore.Facade.SendNotification("appcmd_open_waiting_ui");
            // The cancellation result is discarded, and the map download UI opens either way.
            var tr = await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy")
                .LoadSegmentCatalog("comaddition")
                .SuppressCancellationThrow();
            await AppCore.UI.ShowAsync(UIs.FrmMapDownload, AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").ConvertToChapter(1), false,_segments, SharjahEventProxy.DownloadModule.识字表);
        }

        /// <summary>
        /// 开始练习
        /// </summary>
        private async void EnterWrongReview()
        {
            var proxy = AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy");
            // The mask opened here is closed only by the callback passed to
            // WordTableBeginExercise.
            AppCore.Facade.SendNotification("appcmd_open_mask_ui");
            //如果游戏练习没有完成的时候，更改后退到识字表界面的标识。
            AppCore.Facade.SendNotification("wordtablecmds_save_table_state");
            proxy.isBackFromSpite = true;
            // Waits one frame after the mask and save notifications are sent; a cancelled delay is
            // swallowed and the exercise still begins.
            await UniTask.DelayFrame(1).SuppressCancellationThrow();
            proxy.WordTableBeginExercise(TrainingReviewType.识字表错字复习,() =>
            {
                AppCore.Facade.SendNotification("appcmd_close_mask_ui");
            });
        }

        public void OnHideMapDownloadView()
        {
            _isDownloading = false;
        }

        public void OnFinishMapDownloadView()
        {
            // Only a download started by this widget leads into the review; if
            // OnHideMapDownloadView has already cleared the flag, finishing does nothing.
            if (_isDownloading)
            {
                EnterWrongReview();
                _isDownloading = false;
            }
        }
    }
}
