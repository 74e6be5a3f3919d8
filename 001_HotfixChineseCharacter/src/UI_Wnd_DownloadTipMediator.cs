/*
 * Shows a progress dialog while a list of resource segments downloads, then sends an optional
 * notice. OnShowed reads the segment array and the success notice from the window's data, gives
 * callbacks to a SegmentDownloadWidget and sends the download request. Progress updates the slider
 * and percent text, and the finish callback hides the window on success or failure. _isShow marks
 * an open showing, so callbacks after Hide or close are ignored.
 */
using System;
using App.Main;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
using Hotfix.ChineseCharacter.Download;

namespace Hotfix.ChineseCharacter
{
	/// <summary>
	/// 下载提示框
	/// </summary>
	public class UI_Wnd_DownloadTipMediator : ViewMediator
	{
		public new const string NAME = "UI_Wnd_DownloadTipMediator";
		
		private readonly UI_Wnd_DownloadTipView _view;
		/// <summary>
		/// 下载管理
		/// </summary>
		private SegmentDownloadProxy _downloadProxy;

		/// <summary>
		/// 需要下载的资源
		/// </summary>
		private string[] _segments;
		/// <summary>
		/// 是否正在下载
		/// </summary>
		private bool _isShow;
		/// <summary>
		/// 下载成功执行的命令
		/// </summary>
		private string _successCmd;

		private SegmentDownloadWidget _downloadWidget;
		
		public UI_Wnd_DownloadTipMediator(object viewComponent) : base(NAME, viewComponent)
		{
			_view = (viewComponent as UI_Wnd_DownloadTipView)!;
		}
		
		public override System.Collections.Generic.List<string> ListenNotices()
		{
			// Returns null, so no notices reach the empty HandleNotices.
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
		}

		protected override void OnRegistered()
		{
			_view.Close_Button.onClick.AddListener(OnClickClose);
			// The download widget is attached once, on the view's root, and reused by every
			// showing.
			_downloadWidget = AddWidget<SegmentDownloadWidget>(_view.transform);
		}
		
		protected override void OnRemoved()
		{
			_view.Close_Button.onClick.RemoveAllListeners();
			if (ChineseCharacterUtility.IsOpenBackButton())
				EscapeHandler.UnRegisterHandler(OnPressEscape);
		}

		public override void OnShowed()
		{
			base.OnShowed();
			
			_isShow = true;
			_successCmd = "";
			_segments = null;
			
			SendNotification("appcmd_hide_guide");

			// data[0] must be a string[]; any other type yields null, and StartDownload then
			// closes the window. data[1], when present, becomes the notice sent on success.
			if (_view.data is { Length: > 0 })
			{
				_segments = _view.data[0] as string[];
			}

			if (_view.data?.Length > 1)
			{
				_successCmd = _view.data[1].ToString();
			}
			
			if (ChineseCharacterUtility.IsOpenBackButton())
				EscapeHandler.RegisterHandler(OnPressEscape);
			StartDownload();
		}

		private void StartDownload()
		{
			if (_segments == null || _segments.Length == 0)
			{
				Log.Error("bblog 都没有需要下载的片段");
				Hide();
				return;
			}
			
			// The widget gets its progress and finish callbacks before the download notice is
			// sent.
			_downloadWidget?.Init(_segments, null, OnDownloadProgress, OnDownloadFinish);
			
			AppCore.Facade.SendNotification("segmentdownloadmanagecmds_download_segment_with_tip", new object[]{_segments, false});
		}
		
		private void OnDownloadProgress(float progress)
		{
			// Capped at 0.99 so the display never reaches 100 before the finish callback. Example:
			// 1.0 shows 99, and 0.456 shows 46 because f0 rounds.
			if (progress >= 1)
				progress = 0.99f;
			
			_view.Slider_Slider.value = progress;
			_view.Percent_TextMeshProUGUI.text = (progress * 100).ToString("f0");
		}
		
		private void OnDownloadFinish(Exception ex)
		{
			// Ignores a finish that arrives after the window was destroyed or already hidden.
			if (Destroyed || !_isShow)
				return;
			
			if (ex == null)
			{
				DownloadSuccess();
				return;
			}
			DownloadFail(ex);
		}
		
		private void DownloadSuccess()
		{
			if (!string.IsNullOrEmpty(_successCmd))
			{
				// Sent before hiding, because Hide clears _successCmd.
				SendNotification(_successCmd);
			}

			if (_isShow)
			{
				Hide();
			}
		}
		
		private void DownloadFail(Exception ex)
		{
			var message = ChineseCharacterUtility.GetDownloadExTip(ex);
			// GetDownloadExTip may return null; no toast is shown then.
			if(message != null)
			    AppCore.Facade.SendNotification("appcmd_skip_show_toast", message);
			Hide();
		}
		
		private void OnClickClose()
		{
			if (!_isShow) return;
			// ClearCallback runs on the widget before hiding. _isShow turning false also stops
			// OnDownloadFinish from acting.
			_downloadWidget?.ClearCallback();
			Hide();
		}
		
		private void Hide()
		{
			_isShow = false;
			_successCmd = "";
			AppCore.UI.Hide(Main.UIs.WndDownloadTip);
			
			// Removes the back-key handler registered in OnShowed; OnRemoved removes it as well.
			if (ChineseCharacterUtility.IsOpenBackButton())
				EscapeHandler.UnRegisterHandler(OnPressEscape);
		}

		private bool OnPressEscape()
		{
			OnClickClose();
			return true;
		}
	}
}
