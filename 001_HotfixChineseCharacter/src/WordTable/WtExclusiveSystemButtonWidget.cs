/*
 * Drives the button that opens the wrong-word review exercise. A click passes three guards: the
 * download overlay must be hidden, a click-time check must pass, and the user must be a VIP.
 * EnterSystemStep then draws six words and question types and works out the segments they need. If
 * those segments need updating, a network check either starts the download or opens a
 * size-confirmation dialog. Otherwise the exercise opens at once. _segments is shared state: set
 * in EnterSystemStep, consumed by the download paths, and cleared when a download finishes.
 * _downloadTime timestamps the start so completion reports can include the elapsed time.
 */
using System;
using static Hotfix.Audio;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.WordTable
{
	public class WtExclusiveSystemButtonWidget : BaseWidget
	{
		private WordTableProxy _proxy;
		private WordTableCommonProxy _commonProxy;
		private SegmentDownloadProxy _downloadProxy;
		private SharjahEventProxy _sharjahProxy;
		private NetworkStatusProxy _networkStatusProxy;
		private AnimationCurve _clickCurve;
		private SegmentDownloadWidget _downloadWidget;
		private Material _downloadMaterial;
		private string[] _segments;
		private int _value;
		/// <summary>
		/// Start timestamp taken in StartDownload. Success and failure reports subtract it from the
		/// current time.
		/// </summary>
		private int _downloadTime;
		private GameProxy _gameProxy;
        
		public Button button;
		private GameObject _downloadObj;
		private Image _fillImage;

		protected override void Initialize()
		{
			button.onClick.AddListener(OnClickSystemButton);
			_proxy = AppCore.Facade.GetProxy<WordTableProxy>("WordTableProxy");
			_commonProxy = AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy");
			_sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
			_networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
			_gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
			
			_downloadWidget = AddWidget<SegmentDownloadWidget>(transform);
			if (AppCore.ComplexData != null)
			{
				_clickCurve = AppCore.ComplexData.GetCurve(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").clickCurve);
			}
			else
			{
				// Without ComplexData, a flat curve of value 0 over 0..1 stands in for the
				// configured click curve.
				_clickCurve = AnimationCurve.Constant(0, 1, 0);
			}
		}

		protected override void OnDispose()
		{
			// Closing the mask here covers the case where EnterExercise returns early after
			// disposal without closing it.
			if (gameObject == null)
			{
				return;
			}
			button.onClick.RemoveAllListeners();
			AppCore.Facade.SendNotification("appcmd_close_mask_ui");
		}

		private void OnClickSystemButton()
		{
			// A visible download overlay means a download is in progress, so further clicks are
			// ignored.
			if (_downloadObj.activeSelf)
			{
				return;
			}
            // The click is dropped unless the proxy's IsInClickTime check passes with 0.2.
            if (!_proxy.IsInClickTime(0.2f))
            {
                return;
            }
            Voice.StopAll();
            // Non-VIP users get the VIP window, tagged with this entry's member source, instead of
            // the exercise.
            if (!_gameProxy.IsVip())
            {
              AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.识字表_错字复习);
              return;
            }
            EnterSystemStep();  
        }

        public void StopDownload()
		{
			if (!_downloadObj.activeSelf)
			{
				return;
			}
			_downloadObj.SetActive(false);
			if (_segments != null)
			{
				_downloadWidget?.ClearCallback();
			}
		}

		private void EnterSystemStep()
		{
			// Six words and six question types are drawn into the common proxy. The next line
			// reads them back to collect the segments to download.
			_commonProxy.DrawSystemWord(6);
			_commonProxy.DrawSystemQuestionType(6);
			var list = _proxy.GetExclusiveExerciseSegs(_commonProxy.exclusiveExerciseItemType, _commonProxy.exclusiveExerciseWords, true);
			_segments = list.ToArray();
			_downloadProxy ??= AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
			if (_downloadProxy.CheckNeedUpdateSegmentAll(list))
			{
				// If DownloadNetworkCheck returns true, the download starts now. Otherwise the
				// lambda opens a verification dialog showing the total segment size.
				if (_networkStatusProxy.DownloadNetworkCheck(_segments, () =>
				    {
					    long totalSize = _downloadProxy.GetSegmentSize(_segments);
					    AppCore.Facade.SendNotification("appcmd_open_download_verification", "wordtablecmds_download_system_button_verify", totalSize);
				    }))
				{
					StartDownload();
				}
			}
			else
			{
				EnterExercise().Forget();
			}
		}

		public void StartDownload()
		{
			// In the preinstall case the global proxy downloads and no overlay is shown.
			// StopDownload is passed as the stop callback.
			if (ChineseCharacterUtility.IsPreinstall())
			{
				AppCore.Facade.GetProxy<GlobalEventProxy>("GlobalEventProxy").DownloadSegment(_segments, OnFinishDownload, () =>
				{
					EnterExercise().Forget();
				}, StopDownload);
			}
			else
			{
				NormalStartDownload();
			}
			
			// The timestamp and start event are recorded after either path has started.
			_downloadTime = ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime());
			_sharjahProxy.SendStartDownload(SharjahEventProxy.DownloadModule.识字表,
				SharjahEventProxy.DownloadTimingType.手动下载);
		}

		private void NormalStartDownload()
		{
			// The fill is reset before the overlay appears, so a previous download's progress is
			// not shown.
			SetFillValue(0);
			_downloadObj.SetActive(true);
			_downloadWidget.Init(_segments, OnDownloadStart, SetFillValue, OnFinishDownload, () =>
			{
				EnterExercise().Forget();
			});
			AppCore.Facade.SendNotification("segmentdownloadmanagecmds_download_segment", _segments);
		}

		private async void OnDownloadStart()
		{
			var res = await AppCore.Res.LoadAsync<Material>("_com#storymap/material/下载遮罩.mat", Token);
			if (IsDisposed || !res.IsLoaded)
			{
				return;
			}
			// The loaded material is copied, so changing _FillAmount affects only this button. The
			// load result is dropped if the widget was disposed while loading.
			_downloadMaterial = new Material(res.Result);
			_fillImage.material = _downloadMaterial;
		}

		private void OnDownloadProgress(float progress)
		{
			if (_downloadMaterial == null)
			{
				return;
			}
			// Progress maps to a fill of (1 - progress) × 1.2, so 0 gives 1.2, 0.5 gives 0.6 and 1
			// gives 0. Calls that arrive before the material loads are ignored.
			_downloadMaterial.SetFloat("_FillAmount", (1f - progress) * 1.2f);
		}

		private void SetFillValue(float value)
		{
			OnDownloadProgress(value);
		}

		private void OnFinishDownload(Exception exception)
		{
			//如果在非预下载状态下,不重置界面,否则会出现在第一页收集获取的情况
			if (!ChineseCharacterUtility.IsPreinstall() && !_downloadObj.activeSelf)
			{
				return;
			}
			if (exception == null)
			{
				DownloadSuccess();
			}
			else
			{
				DownloadFail(exception);
			}
			// After either outcome, the overlay hides and the segments are cleared, so the next
			// click recomputes them.
			_downloadObj.SetActive(false);
			_segments = null;
		}

		private async Cysharp.Threading.Tasks.UniTaskVoid EnterExercise()
		{
			AppCore.Facade.SendNotification("appcmd_open_mask_ui");
			// The mask blocks input for the length of the voice clip before the exercise
			// notification is sent.
			await Cysharp.Threading.Tasks.UniTask.DelaySeconds(Audio.Voice.Play("wordtable.seg/audio/voice/vszb00005.ogg").Length);
			if (IsDisposed)
			{
				return;
			}
			AppCore.Facade.SendNotification("appcmd_close_mask_ui");
			AppCore.Facade.SendNotification("wordtablecmds_enter_exclusive_exercise", TrainingReviewType.识字表错字复习);
		}

		private void DownloadSuccess()
		{
			_sharjahProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.识字表,
				SharjahEventProxy.DownloadTimingType.手动下载, SharjahEventProxy.DownloadResult.成功,
				ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime()) -
				_downloadTime);
		}

		private void DownloadFail(Exception exception)
		{
			// With no network, a generic toast is shown. Otherwise the tip audio stops, an
			// exception-specific toast is shown if one exists, and the message is logged.
			if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
			{
				AppCore.Facade.SendNotification("appcmd_skip_show_toast", AppCore.GetText("100003"));
			}
			else
			{
				AppCore.Facade.SendNotification("segmentdownloadmanagecmds_stop_tip_audio");
				var tip = ChineseCharacterUtility.GetDownloadExTip(exception);
				if (tip != null)
				{
					AppCore.Facade.SendNotification("appcmd_skip_show_toast", tip);
				}
				Log.Error(exception.Message);
			}
			// The failure report carries the exception message along with the elapsed time.
			_sharjahProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.识字表,
				SharjahEventProxy.DownloadTimingType.手动下载, SharjahEventProxy.DownloadResult.失败,
				ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime()) -
				_downloadTime, exception.Message);
		}

		protected WtExclusiveSystemButtonWidget(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			button = transform.GetComponent<Button>();
			_downloadObj = BaseView.FindObject("下载", transform);
			_fillImage = _downloadObj.GetComponent<Image>();
		}
	}
}
