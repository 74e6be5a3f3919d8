//Prefab(原预制体) Path_Ref:_com#accountcenter/prefab/noresourceview.prefab

using System;
using Hotfix.ChineseCharacter.Download;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using Cysharp.Threading.Tasks;
using XPI;

namespace Hotfix.ChineseCharacter
{
	/// <summary>
	/// Shown when the parent center's resource segments are missing. Enter runs Init, which checks
	/// the network and disk space, runs the download network check and starts a segment download;
	/// progress and the result come back through SegmentDownloadWidget callbacks. _isDownloading
	/// blocks a second start and lets OnDownloadFinish ignore results that arrive after the view is
	/// left, while OnDisable clears the callbacks and the flag. Failures show the fail panel with
	/// the error message, and the retry button resets the flag and runs Init again.
	/// </summary>
	public class NoResourceViewWidget : ParentCenterViewBaseWidget
	{
		public GameObject Downloading { get; private set; }
		public GameObject Slider { get; private set; }
		public Slider Slider_Slider { get; private set; }
		public GameObject DownloadFail { get; private set; }
		public GameObject FailTip { get; private set; }
		public TextMeshProUGUI FailTip_TextMeshProUGUI { get; private set; }
		public GameObject Tip { get; private set; }
		public Button Tip_Button { get; private set; }
		public const string AB = "_com#accountcenter/prefab/noresourceview.prefab";
		
		private SegmentDownloadProxy _downloadProxy;
		private NetworkStatusProxy _networkStatusProxy;
		private SegmentProxy _segmentProxy;
		/// <summary>
		/// Set at the start of Init. It is cleared when the download finishes, the view is disabled
		/// or a retry starts, and also after a failure on TV.
		/// </summary>
		private bool _isDownloading;
		private SegmentDownloadWidget _downloadWidget;

		protected override void Initialize()
		{
			base.Initialize();
			_downloadWidget = AddWidget<SegmentDownloadWidget>(transform);
			_downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
			_networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
			_segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
			Tip_Button.onClick.AddListener(OnClickRetry);
			
			// On TV the retry button is hidden.
			if(ChineseCharacterUtility.IsTV())
				Tip.SetActive(false);
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			Tip_Button.onClick.RemoveAllListeners();
		}

		protected override void Enter()
		{
			base.Enter();
			Init();
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			
			if (_isDownloading)
			{
				_downloadWidget?.ClearCallback();
			}

			_isDownloading = false;
		}

		private void Init()
		{
			// Closes the waiting UI that OnClickRetry opens, before any early return.
			AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
			if (_isDownloading)
				return;
			_isDownloading = true;
			
			if (!_networkStatusProxy.CheckNetworkConnected())
			{
				OnDownloadFail(new Exception("网络连接失败"));
				return;
			}
			
			// Only a free space of zero or less counts as too little here; the segment size is not
			// compared.
			if (Sys.Info.FreeDiskSpace <= 0)
			{
				OnDownloadFail(new Exception("磁盘空间不足"));
				return;
			}
			
			// If the check returns true, the download starts at once; otherwise
			// DownloadVerification is handed over as the check's callback.
			if (_networkStatusProxy.DownloadNetworkCheck(_segmentProxy.GetParentCenterSegs().ToArray(), DownloadVerification))
				DownloadResource();
		}

		private void DownloadVerification()
		{
			// The fail panel is shown first, then the verification notification is sent with the
			// total size of the parent center segments.
			OnDownloadFail(new Exception("取消"));
			long size = _downloadProxy.GetSegmentSize(_segmentProxy.GetParentCenterSegs().ToArray());
			AppCore.Facade.SendNotification("appcmd_open_download_verification", "parentcenterpagecmds_parentcenter_download_check", size);
		}

		public void DownloadResource()
		{
			DownloadFail.SetActive(false);
			Downloading.SetActive(true);
			
			string[] segs = _segmentProxy.GetParentCenterSegs().ToArray();
			// Only the progress and finish callbacks are passed here; the download itself is
			// started by the notification below, using the same segment array.
			_downloadWidget?.Init(segs, null,OnDownloadProgress,OnDownloadFinish,null);
			AppCore.Facade.SendNotification("segmentdownloadmanagecmds_download_segment_with_tip", segs, false);
		}

		private void OnDownloadProgress(float progress)
		{
			// Progress is clamped to 0.99 so the bar never reads full before the finish callback
			// arrives.
			if(progress >= 1)
				progress = 0.99f;
			Slider_Slider.value = progress;
		}

		private void OnDownloadFinish(Exception ex)
		{
			//离开该页面了就不需要显示下载完成的弹框
			if (IsDisposed || !_isDownloading)
			{
				return;
			}
	
			_isDownloading = false;
			if (ex == null)
			{
				OnDownloadSuccess();
			}
			else
			{
				OnDownloadFail(ex);
			}
		}

		private void OnDownloadSuccess()
		{
			AppCore.Facade.SendNotification("parentcenterpagecmds_parentcenter_download_finish");
		}

		private void OnDownloadFail(Exception ex)
		{
			FailTip_TextMeshProUGUI.text = $"资源下载失败\n错误码：{ex.Message}";
			DownloadFail.SetActive(true);
			Downloading.SetActive(false);
			// On other devices _isDownloading stays true after a failure, so Init runs again only
			// after the retry button resets the flag or the view is disabled.
			if (ChineseCharacterUtility.IsTV())
			{
				_isDownloading = false;
			}
		}
		
		
		/// <summary>
		/// 点击重试处理
		/// 1. 发生下载失败时，点击重试按钮会执行该方法
		/// </summary>
		private async void OnClickRetry()
		{
			if (!_networkStatusProxy.CheckNetworkConnected())
			{
				// 1.1 网络处理
				AppCore.Facade.SendNotification("appcmd_skip_show_toast", AppCore.GetText("100005"));
				return;
			}
			// 1.2 添加过渡动画
			AppCore.Facade.SendNotification("appcmd_open_waiting_ui");
			// The 500 ms delay has cancellation suppressed, so a cancelled delay does not throw
			// out of this async void method.
			await UniTask.Delay(500).SuppressCancellationThrow();
			
			// 1.3 重试
			_isDownloading = false;
			Init();
		}

		protected NoResourceViewWidget(Transform transform) : base(transform)
		{
		}
		
		protected override void InitFinder()
		{
			base.InitFinder();
			Downloading = FindObject("Downloading", transform);
			Slider = FindObject("Downloading/Slider", transform);
			Slider_Slider = Slider.GetComponent<Slider>();
			DownloadFail = FindObject("DownloadFail", transform);
			FailTip = FindObject("DownloadFail/FailTip", transform);
			FailTip_TextMeshProUGUI = FailTip.GetComponent<TextMeshProUGUI>();
			Tip = FindObject("DownloadFail/Tip", transform);
			Tip_Button = Tip.GetComponent<Button>();
		}
	}
}
