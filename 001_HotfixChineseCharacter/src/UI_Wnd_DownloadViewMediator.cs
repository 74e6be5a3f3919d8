/*
 * Runs the segmented download window. The segment names come from the view's data[0]; the window
 * waits for the confirm button, then swaps its waiting panel for a progress panel. It registers a
 * SegmentDownloadWidget with progress and finish callbacks and sends the download notice. Reported
 * progress is split so the first 80 percent is shown as downloading and the rest as unzipping.
 * Success, failure and cancel all pass through Hide, which removes the TV remote and escape
 * handlers added on show and shows the cursor again.
 */
using System;
using Babybus.Uno;
using Hotfix.ChineseCharacter.Download;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_DownloadViewMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_DownloadViewMediator";
        private readonly UI_Wnd_DownloadViewView _view;

        private SegmentDownloadProxy _downloadProxy;
        /// <summary>
        /// Set anew on each showing; it is null when data is missing or data[0] is not a string
        /// array.
        /// </summary>
        private string[] _segments;
        private bool _isShow;
        /// <summary>
        /// Total segment size divided by 1024 twice, shown with an M suffix in the download label.
        /// </summary>
        private float _segmentSize;
        private float _tempProgress;
        /// <summary>
        /// Progress currently shown, kept between 0 and 0.99. It is reset on each showing and also
        /// decides whether cancel stops the download.
        /// </summary>
        private float _curProgress;
        /// <summary>
        /// The cancel button's prefab position, captured once in OnInitWidget. OnShowed restores
        /// it, and confirm moves the button to x 0 at the same y and z.
        /// </summary>
        private Vector3 _originPos;
        private SegmentDownloadWidget _downloadWidget;

        /// <summary>
        /// TV press/release latches; CloseTvManifest resets both so each showing gets one cursor
        /// restore.
        /// </summary>
        private bool _isCheckSetDefault;
        private bool _isSetDefault;

        public UI_Wnd_DownloadViewMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_DownloadViewView;
        }

        public override System.Collections.Generic.List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        public override void OnInitData()
        {
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
        }

        public override void OnInitWidget()
        {
            _downloadWidget = this.AddWidget<SegmentDownloadWidget>(_view.transform);
            // Captured before any showing can move the button, so OnShowed always has the prefab
            // position to restore.
            _originPos = _view.CancelBtn.transform.localPosition;
        }

        protected override void OnRegistered()
        {
            _view.CancelBtn_Button.onClick.AddListener(OnClickClose);
            _view.ConfirmBtn_Button.onClick.AddListener(OnClickConfirmBtn);
        }

        protected override void OnRemoved()
        {
            _view.CancelBtn_Button.onClick.RemoveAllListeners();
            _view.ConfirmBtn_Button.onClick.RemoveAllListeners();
            // The show-time TV and escape handlers are removed here too, in case the mediator is
            // removed without Hide running.
            CloseTvManifest();
        }

        private void OnClickConfirmBtn()
        {
            // Without current sub-app data, a toast is shown and the window stays on the waiting
            // panel with confirm visible.
            if (!App.Main.SubAppDataService.Current.HasData)
            {
                SendNotification("appcmd_skip_show_toast", "网络异常，请稍候再试");
                return;
            }
            Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
            _view.ConfirmBtn.SetActive(false);
            _view.CancelBtn.transform.localPosition = new Vector3(0, _originPos.y, _originPos.z);
            _view.WaitDownload.SetActive(false);
            _view.StarDownload.SetActive(true);
            StartDownload();
        }

        public override void OnShowed()
        {
            base.OnShowed();
            _isShow = true;
            _segments = null;
            _curProgress = 0;

            SendNotification("appcmd_hide_guide");
            SendNotification("storymapcmds_hide_map_activity");
            // The null-conditional comparison is false when data is null, so _segments stays null
            // and StartDownload will hide the window.
            if (_view.data?.Length > 0)
            {
                _segments = _view.data[0] as string[];
            }
            _view.StarDownload.SetActive(false);
            _view.WaitDownload.SetActive(true);
            _view.ConfirmBtn.SetActive(true);
            _view.CancelBtn.transform.localPosition = _originPos;
            //开启TV遥控
            OpenTvManifest();
        }

        //开始下载
        private void StartDownload()
        {
            // With no segments, an error is logged and the window is hidden; no widget is set up
            // and no notice is sent.
            if ( _segments == null || _segments.Length == 0)
            {
                XPI.Log.Error("bblog 都没有需要下载的片段");
                Hide();
                return;
            }
            // For example, 52,428,800 becomes 50, shown as 50.00M. The widget gets its callbacks
            // before the download notice is sent.
            _segmentSize = _downloadProxy.GetSegmentSize(_segments) * 1f / 1024 / 1024;
            _downloadWidget.Init(_segments, null, OnDownloadProgress, OnDownloadFinish);
            AppCore.Facade.SendNotification("segmentdownloadmanagecmds_download_segment_with_tip", _segments, false);
        }

        //执行进度
        private void OnDownloadProgress(float progress)
        {
            // _curProgress tracks the highest value seen. If the incoming value drops below it,
            // the shown value becomes _tempProgress + progress × 0.1; with _tempProgress at 0, a
            // drop from 0.6 to 0.3 gives 0.03.
            if (progress > _curProgress)
            {
                _curProgress = progress;
            }
            if (_curProgress < _tempProgress || progress < _curProgress)
            {
                _curProgress = _tempProgress + progress * 0.1f;
            }

            if (_curProgress >= 1f)
            {
                _curProgress = 0.99f;
            }
            // Up to 0.8 is shown as downloading, scaled by 1.2, so 0.5 shows 0.6 of the size.
            // Above 0.8 is shown as unzipping, scaled by (p − 0.8) × 5, so 0.9 shows 50%.
            if (_curProgress > 0.8f)
            {
                SetUnzipProgress((_curProgress - 0.8f) * 5);
            }
            else
            {
                SetAssetProgress(_curProgress * 1.2f);
            }
        }

        private void SetUnzipProgress(float progress)
        {
            if (progress >= 1)
            {
                progress = 0.99f;
            }
            _view.Slider_Image.fillAmount = progress;
            _view.Tip_TextMeshProUGUI.text = "资源正在解压中......";
            // The "00" format rounds to at least two digits, so 0.5 shows "50%/100%". The 0.99 cap
            // keeps the label at 99% until the window closes.
            _view.Progress_TextMeshProUGUI.text = string.Format("{0:00}%/100%", progress * 100);
        }

        private void SetAssetProgress(float progress)
        {
            if (progress >= 1)
            {
                progress = 0.99f;
            }
            _view.Slider_Image.fillAmount = progress;
            _view.Tip_TextMeshProUGUI.text = "资源正在下载中......";
            // The downloaded amount is the fraction times the total. For example, 0.6 of 50 shows
            // "30.00M/50.00M".
            var size = progress * _segmentSize;
            _view.Progress_TextMeshProUGUI.text = string.Format("{0:F2}M/{1:F2}M", size, _segmentSize);
        }

        //收到下载完成
        private void OnDownloadFinish(Exception ex)
        {
            // A finish that arrives after the mediator is destroyed or the window is hidden, for
            // example after a cancel, is ignored, so no finish notice follows a cancel.
            if (Destroyed || !_isShow)
            {
                return;
            }
            if (ex == null)
            {
                DownloadSuccess();
            }
            else
            {
                DownloadFail(ex);
            }
        }

        //下载成功
        private void DownloadSuccess()
        {
            // Success and failure send the same global notice; the argument is null on success and
            // the exception on failure.
            SendNotification("globaleventhandlecmds_global_download_segment_finish", null);
            if (_isShow)
            {
                Hide();
            }
        }

        //下载失败，发出提示
        private void DownloadFail(Exception ex)
        {
            SendNotification("globaleventhandlecmds_global_download_segment_finish", ex);
            Hide();
        }

        //取消下载
        private void OnClickClose()
        {
            // Only acts while showing. The cancel-download notice is sent only while still in the
            // download phase, below 0.8, on preinstall builds. Clearing the widget callbacks
            // before hiding keeps later progress or finish calls from reaching this mediator.
            if (!_isShow)
            {
                return;
            }

            if (_curProgress < 0.8f && ChineseCharacterUtility.IsPreinstall())
            {
                SendNotification("segmentdownloadmanagecmds_cancel_download");
            }
            _downloadWidget?.ClearCallback();
            Hide();
            SendNotification("globaleventhandlecmds_global_download_segment_cancel");
            // Shows again the map activity that OnShowed hid.
            SendNotification("storymapcmds_show_map_activity");
        }

        private void Hide()
        {
            // _isShow is cleared first so a repeated close or a late finish returns early.
            _isShow = false;
            AppCore.UI.Hide(Main.UIs.WndDownloadView);
            CloseTvManifest();
            //按钮隐藏后再显示鼠标，防TV机鼠标指针显示又消失问题
            Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = true;
        }


        #region TV机点击按钮相关
        //绑定TV机上的按钮
        private void BindTvButtons()
        {
            // Adds the manifest under NAME with the confirm and cancel buttons; this runs on each
            // TV showing through OpenTvManifest.
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            SendNotification("tvremotecontrollercmds_add_manifest", NAME);
            SendNotification("tvremotecontrollercmds_add_button", NAME, _view.ConfirmBtn, _view.CancelBtn);
        }
        
        //开启TV遥控
        private void OpenTvManifest()
        {
            // Each registration here has a counterpart in CloseTvManifest under the same
            // condition: TV for the manifest and button handlers, and TV or back button for
            // escape.
            if (ChineseCharacterUtility.IsTV())
            {
                BindTvButtons();
                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandleRelease", OnReleaseTVButton);
            }

            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        //关闭TV遥控Manifest
        private void CloseTvManifest()
        {
            // Runs from both Hide and OnRemoved, so it can run twice for one showing.
            if (ChineseCharacterUtility.IsTV())
            {
                //清理TV机上按钮
                SendNotification("tvremotecontrollercmds_remove_manifest", NAME);
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseTVButton);

                _isSetDefault = false;
                _isCheckSetDefault = false;
            }

            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private bool OnPressEscape()
        {
            // Escape cancels the same way as the cancel button, and the true return is fixed.
            OnClickClose();
            return true;
        }

        /// <summary>
        /// 按下TV机按钮
        /// </summary>
        private void OnPressTVButton(object buttonObject)
        {
            //判断当前遥控清单是否为本界面
            if (Babybus.Evo.RemoteControl.RemoteControlManager.CurrentManifest.key != NAME)
            {
                return;
            }
            // Only the first press on this window's manifest sets the latch; later presses do
            // nothing until CloseTvManifest resets it.
            if (_isCheckSetDefault)
            {
                return;
            }
            _isCheckSetDefault = true;
        }
       
        /// <summary>
        /// 释放TV机按钮
        /// </summary>
        private void OnReleaseTVButton(object buttonObject)
        {
            //判断当前遥控清单是否为本界面
            if (Babybus.Evo.RemoteControl.RemoteControlManager.CurrentManifest.key != NAME)
            {
                return;
            }
            // The first release after a press shows the cursor again. _isSetDefault keeps this to
            // once per showing.
            if (!_isCheckSetDefault ) 
            {
                return;
            }
            if (_isSetDefault)
            {
                return;
            }
            _isSetDefault = true;
            Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = true;
        }
        #endregion
    }
}
