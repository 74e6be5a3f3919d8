/*
 * Lets the user pick a child's avatar, either from a grid of built-in heads or from a cropped
 * photo out of the album, and then saves it. OnShowed builds the head widgets once, reads its show
 * arguments from _view.data, highlights the current avatar and opens TV-remote and back-key
 * handling. The close button and the album callback both lead to ChooseHead and then ModifyAvatar:
 * ids starting with "@" are saved directly, and any other value is uploaded as a file, with the
 * result coming back in UploadFileCallback. _isShow gates the input handlers from the end of
 * OnShowed until Hide, and OpenManifest must be balanced by CloseManifest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Aud;
using Cysharp.Threading.Tasks;
using Babybus.CodingTools;
using Babybus.Evo.Caching;
using Babybus.Evo.RemoteControl;
using Babybus.Uno;
using Babybus.Evo.Product;
using Hotfix.ChineseCharacter.Main;

using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter
{
	public class UI_Wnd_HeadSelectMediator : ViewMediator
	{
		/// <summary>
		/// Hides the base NAME; it is used as this mediator's name and as the TV remote manifest
		/// key.
		/// </summary>
		public new const string NAME = "UI_Wnd_HeadSelectMediator";
		//交互逻辑

		private readonly UI_Wnd_HeadSelectView _view;
		/// <summary>
		/// Built once by InitHeads and kept across later shows.
		/// </summary>
		private List<DefaultHeadWidget> _headWidgets;
		/// <summary>
		/// Widget currently highlighted; it is reset at each show and updated by RefreshHeadItem
		/// and OnClickHeadItem.
		/// </summary>
		private DefaultHeadWidget _lastItem;
		/// <summary>
		/// Used to throttle the camera button to one press per second.
		/// </summary>
		private float _lastOnClickTime;
		
		/// <summary>
		/// Head id tapped during this show; empty means nothing was picked. After a successful
		/// upload it holds the uploaded url.
		/// </summary>
		private string _currentId;
		/// <summary>
		/// Avatar in effect when the window opened: the passed default for a new baby, otherwise
		/// the stored avatar.
		/// </summary>
		private string _lastAvatar;
		private bool _isShow;
		private bool _isInit;
		/// <summary>
		/// Notification name taken from data[1]; SendCallback raises it with _currentId after a
		/// save.
		/// </summary>
		private string _cmd;

		private float _clickTime;
		/// <summary>
		/// Taken from data[0]; when true, a built-in head is only reported through _cmd and is not
		/// written to storage or the server.
		/// </summary>
		private bool _isCreateNewBaby;
		private StorageBabyInfoProxy _babyInfoProxy;
		private NativeProtocolProxy _protocolProxy;
		private NetworkMessageProxy _networkMessageProxy;
		private NetworkStatusProxy _networkStatusProxy;
		private ComUtilityPorxy _utilityPorxy;
		private IAudioPlaybackInfo _audioInfo;
		/// <summary>
		/// Manifest key recorded on a remote press and checked on release.
		/// </summary>
		private string _currentManifestKey;

		/// <summary>
		/// Passed to both UploadFile and CheckUploadFileCallback so the callback can be matched to
		/// this upload.
		/// </summary>
		private readonly string _callbackKey = "hz_avatar_key";
		public UI_Wnd_HeadSelectMediator(object viewComponent) : base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Wnd_HeadSelectView;
		}

		public override List<string> ListenNotices()
		{
			return new List<string>(){ "appcmd_application_request_permission_result" };
		}

		public override void HandleNotices(string name, object[] args)
		{
			// args[0] must be a bool; it answers the permission request sent by
			// OnClickSelectPhotoBtn.
			if (name == "appcmd_application_request_permission_result") RequestPermissionResult((bool)args[0]);
		}

		public override void OnInitData()
		{
			_babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
			_protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
			_networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
			_networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
			_utilityPorxy = AppCore.Facade.GetProxy<ComUtilityPorxy>("ComUtilityPorxy");
		}
		
		public override void OnInitWidget()
		{
			_view.Close_Button.onClick.AddListener(OnClickCloseBtn);
			_view.CameraBtn_Button.onClick.AddListener(OnClickSelectPhotoBtn);
			// The native crop result arrives here as a string; see OpenAlbumCallback.
			NativeCallbackInterface.RegisterHandler("IMAGE_CROP_CALLBACK_CROP", OpenAlbumCallback);
			NativeCallbackInterface.RegisterHandler("UploadFileCallback", UploadFileCallback);

			// On TV, focus moves with the remote, so vertical scrolling is turned off.
			if (ChineseCharacterUtility.IsTV()) _view.ScrollView_ScrollRect.vertical = false;
		}

		protected override void OnRegistered()
		{
			BindTV();
		}

		protected override void OnRemoved()
		{
			_view.Close_Button.onClick.RemoveAllListeners();
			_view.CameraBtn_Button.onClick.RemoveAllListeners();
			NativeCallbackInterface.UnRegisterHandler("IMAGE_CROP_CALLBACK_CROP", OpenAlbumCallback);
			NativeCallbackInterface.UnRegisterHandler("UploadFileCallback", UploadFileCallback);
			// Unregisters the escape and remote handlers so they do not outlive the mediator.
			CloseManifest();
		}

		public override async void OnShowed()
		{
			base.OnShowed();
			SendNotification("appcmd_hide_guide");
			
			string _defaultAvtar = "";
			
			// Cancellation of Token ends the await quietly instead of throwing, so Destroyed must
			// be checked right after.
			await InitHeads().SuppressCancellationThrow();
			if (Destroyed) return;
			
			_cmd = "";
			
			_isCreateNewBaby = false;
			// The camera button stays hidden unless show data is passed and this is not
			// preinstall, TV, foreign channel or a new baby.
			_view.CameraBtn.SetActive(false);
			if (_view.data != null && _view.data.Length > 0)
			{
				// Expected layout: [0] new-baby flag (cast throws if not a bool), [1] callback
				// command, [2] default avatar for a new baby.
				_isCreateNewBaby = (bool)_view.data[0];
				if (ChineseCharacterUtility.IsPreinstall() || ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsForeignChannel() || _isCreateNewBaby)
				{
					_view.CameraBtn.SetActive(false);
				}
				else
				{
					_view.CameraBtn.SetActive(true);
				}
				if (_view.data.Length > 1) _cmd = _view.data[1].ToString();
				if (_isCreateNewBaby && _view.data.Length > 2) _defaultAvtar = _view.data[2].ToString();
			}

			
			// Example: data = {true, "cmd", "@3"} gives _lastAvatar "@3"; data = {false} uses the
			// stored avatar.
			_lastAvatar = _isCreateNewBaby? _defaultAvtar : _babyInfoProxy.Avatar;
			_lastItem = null;
			_currentId = "";
			RefreshHeadItem();
			RefreshSelectedItem();
			_isShow = true;
			// The playback handle is kept so that Hide can stop the voice.
			_audioInfo = await Audio.Voice.PlayAsync("_com/audio/voice/vdt00033.ogg", Token);
			if (Destroyed) return;
			// The remote and escape handlers are only opened if the mediator is still alive after
			// the voice call returns.
			OpenManifest();
		}

		private void RefreshHeadItem()
		{
			if (_headWidgets == null) return;
			for (int i = 0; i < _headWidgets.Count; i++)
			{
				// If several widgets match, the last match becomes _lastItem.
				if (_headWidgets[i].IsSelectedHead(_lastAvatar))
				{
					_headWidgets[i].SetSelected(true);
					_lastItem = _headWidgets[i];
				}
				else
				{
					_headWidgets[i].SetSelected(false);
				}
			}
		}

		private async void RefreshSelectedItem()
		{
			// The success flag is not checked; whatever sprite comes back is shown.
			var (success, sprite) = await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").LoadAvatar(_lastAvatar).SuppressCancellationThrow();
			if (Destroyed) return;
			SetSelectedHeadIcon(sprite);
		}

		private void SetSelectedHeadIcon(Sprite sprite)
		{
			_view.Tou_xiang_Image.sprite = sprite;
		}

		private async UniTask InitHeads()
		{
			// _isInit is only set after a successful prefab load, so a failed load is retried at
			// the next show.
			if (_isInit) return;
			var task = AppCore.Res.LoadAsync<GameObject>("parentcenter.seg/prefab/defaulthead.prefab", Token);
			var res = await task;
			if (Destroyed || res == null || !res.IsLoaded) return;
			_isInit = true;
			_headWidgets = new List<DefaultHeadWidget>();
			// One widget per built-in head icon, with 1-based indices passed to InitData.
			var list = R.Main._com.ui.headicon.all;
			List<GameObject> btns = new List<GameObject>();
			for (int i = 0; i < list.Length; i++)
			{
				DefaultHeadWidget head = CreateHead(res.Result, i + 1);
				_headWidgets.Add(head);
				btns.Add(head.gameObject);
				// On TV the loop stops after i = 11, so at most 12 heads are created.
				if (ChineseCharacterUtility.IsTV() && i >= 11) break;
			}

			// The rest is TV-only: heads become button group 1 with automatic navigation, and the
			// close button is group 0 from BindTV.
			if (!ChineseCharacterUtility.IsTV()) return;
			SendNotification("tvremotecontrollercmds_add_buttons", NAME, 1, btns.ToArray());
			SendNotification("tvremotecontrollercmds_set_navigation_mode", NAME, 2, RemoteControlNavigation.Mode.Automatic);
		}

		private DefaultHeadWidget CreateHead(GameObject obj, int index)
		{
			var clone = UnityEngine.Object.Instantiate(obj, _view.Content.transform);
			DefaultHeadWidget head = this.AddWidget<DefaultHeadWidget>(clone.transform);
			head.InitData(index, OnClickHeadItem);
			return head;
		}

		private void OnClickHeadItem(DefaultHeadWidget item)
		{
			if (!_isShow) return;
			// A tap only records and previews the choice; nothing is saved until the window
			// closes.
			_currentId = item.id;
			item.SetSelected(true);
			SetSelectedHeadIcon(item.IconSprite);
			if (_lastItem != null && _lastItem != item)
			{
				_lastItem.SetSelected(false);
			}

			_lastItem = item;
		}

		private void OnClickSelectPhotoBtn()
		{
			// Example: a press at 10.4 s after one at 10.0 s is ignored.
			if (!_isShow || Time.realtimeSinceStartup - _lastOnClickTime < 1) return;
			_lastOnClickTime = Time.realtimeSinceStartup;
			// With 50 or less free space in Sys.Info's units, only a tip is shown.
			if (Sys.Info.FreeDiskSpace <= 50)
			{
				AppCore.Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.设备空间不足);
				return;
			}

			// iOS opens the album at once; elsewhere storage permission is requested first, and
			// the answer arrives via HandleNotices.
			if (Sys.Info.IsIOSPlatform)
			{
				_protocolProxy.OpenAlbum();
				return;
			}

			var permissionProxy = AppCore.Facade.GetProxy<PermissionProxy>("PermissionProxy");
			if (permissionProxy == null) return;
			AppCore.Facade.SendNotification("appcmd_application_request_permission", permissionProxy.readExternalPermission, true);
		}

		private void RequestPermissionResult(bool hasPermission)
		{
			if (!_isShow) return;
			if (hasPermission)
			{
				_protocolProxy.OpenAlbum();
			}
			else
			{
				SendNotification("appcmd_skip_show_toast", "没有存储权限，请授权后重试！");
			}
		}

		private void OpenAlbumCallback(BBJsonObject jsonObject)
		{
			if (!_isShow) return;
			string result = jsonObject.AsString();
			// "0" and "1" show error toasts and "-1" does nothing. Any other value is taken as the
			// cropped image path and saved right away.
			switch (result)
			{
				case "0":
					SendNotification("appcmd_skip_show_toast", "未授权");
					break;
				case "1":
					SendNotification("appcmd_skip_show_toast", "文件丢失");
					break;
				case "-1":
					break;
				default:
					CloseManifest();
					ChooseHead(result);
					break;
			}
		}

		private void OnClickCloseBtn()
		{
			// Example: with _lastAvatar "@2", tapping "@2" again or nothing just hides, while
			// tapping "@5" saves it.
			if (String.IsNullOrEmpty(_currentId) || _currentId == _lastAvatar)
			{
				Hide();
			}
			else
			{
				ChooseHead(_currentId);
			}

			// This runs on both branches. ChooseHead hides the window even when ModifyAvatar
			// stopped early for lack of network.
			CloseManifest();
		}

		void Hide()
		{
			_isShow = false;
			AppCore.UI.Hide(UIs.WndHeadSelect);
			// Stops the prompt voice if it is still held.
			_audioInfo?.Stop(false, true);
		}
		
		private void ChooseHead(string result)
		{
			if (Destroyed) return;
			Log.Info(result, Color.green);
			ModifyAvatar(result);
			Hide();
		}

		private void SendCallback()
		{
			if (!String.IsNullOrEmpty(_cmd))
			{
				// Sends _currentId rather than the saved value; UploadFileSuccess sets it to the
				// url before calling.
				SendNotification(_cmd, _currentId);
			}
		}

		private void ModifyAvatar(string avatar)
		{
			// Without network only a tip is shown and nothing is saved.
			if (!_networkStatusProxy.CheckNetworkConnected())
			{
				SendNotification("appcmd_show_simple_tip", SimpleTipType.无网络提示);
				return;
			}

			// A "@" prefix marks a built-in head. It is stored with AvatarStatus false and sent to
			// the server, except for a new baby.
			if (avatar.StartsWith("@"))
			{
				if (!_isCreateNewBaby)
				{
					_babyInfoProxy.SetAvatar(avatar);
					_babyInfoProxy.AvatarStatus = false;
					SendAvatar(avatar);
				}

				SendCallback();
			}
			else
			{
				// Any other value is uploaded as a PNG under "hz_avatar"; the waiting UI is closed
				// by UploadFileSuccess or UploadFileFail.
				AppCore.Facade.SendNotification("appcmd_open_waiting_ui");
				
				var avatarFile = new Dictionary<string, object>();
				avatarFile["filePath"] = avatar;
				avatarFile["mediaType"] = "image/png";
				var uploadFiles = new Dictionary<string, object>();
				uploadFiles["hz_avatar"] = avatarFile;
				_protocolProxy.UploadFile(uploadFiles, _callbackKey);
			}
		}

		private void SendAvatar(string avatar)
		{
			SaveAvatarRequest msg = new SaveAvatarRequest();
			msg.babyID = _babyInfoProxy.BabyId;
			msg.avatar = avatar;
			// The server reply goes to SaveAvatar, which only shows a success toast.
			_networkMessageProxy.SendGameMessage(msg, SaveAvatar, null); 
		}

		private void SaveAvatar(BBJsonObject jsonObject)
		{
			SendNotification("appcmd_skip_show_toast", "更新宝宝信息成功");
		}

		private void UploadFileCallback(BBJsonObject jsonObject)
		{
			Log.Info("bblog + UploadFileCallback:" + jsonObject?.AsString());
			// The payload may arrive as a JSON string; it is reparsed into a dictionary before the
			// check.
			if (jsonObject != null && !jsonObject.IsDictionary) jsonObject = BBJson.Deserialize(jsonObject.AsString());
			var result = _utilityPorxy.CheckUploadFileCallback(jsonObject, _callbackKey);
			// When check is false the callback is dropped; a passing check with no data counts as
			// failure.
			if (!result.check) return;
			if (result.bBJsonObject == null) 
			{
				UploadFileFail();
				return;
			}
			
			UploadFileSuccess(result.bBJsonObject);
		}

		private async void UploadFileSuccess(BBJsonObject bJsonObject)
		{
			if (bJsonObject != null)
			{
				// Expected shape is {"hz_avatar": {"url": ..., "isSuccess": true}}; anything else
				// falls through to UploadFileFail. AvatarStatus true marks an uploaded url.
				BBJsonObject jsonObject = BBJson.Deserialize(bJsonObject.AsString());
				if (jsonObject != null && jsonObject.IsDictionary)
				{
					var dic = jsonObject.AsDictionary();
					if (dic != null && dic.ContainsKey("hz_avatar"))
					{
						var hz_avatar_dic = dic["hz_avatar"].AsDictionary();
						if (hz_avatar_dic != null && hz_avatar_dic.ContainsKey("url") && hz_avatar_dic.ContainsKey("isSuccess") && hz_avatar_dic["isSuccess"].AsBool()) {
							string url = hz_avatar_dic["url"].AsString();
							_babyInfoProxy.SetAvatar(url);
							_babyInfoProxy.AvatarStatus = true;
							SendAvatar(url);
							_currentId = url;
							SendCallback();
							AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
							return;
						};
					}
				}
			}
			
			UploadFileFail();
		}

		private void UploadFileFail()
		{
			AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
			SendNotification("appcmd_skip_show_toast", "上传头像失败，请检查网络重新设置");
		}

		private void BindTV()
		{
			if (!ChineseCharacterUtility.IsTV()) return;
			SendNotification("tvremotecontrollercmds_add_manifest", NAME);
			// The close button is put in button group 0 of this window's manifest.
			SendNotification("tvremotecontrollercmds_add_button", NAME, 0, _view.Close);
		}
		
		private void OpenManifest()
		{
			if (ChineseCharacterUtility.IsTV())
			{
				SendNotification("tvremotecontrollercmds_open_manifest", NAME);
				// Remote focus starts on the first head when any exist.
				if (_headWidgets?.Count > 0) SendNotification("tvremotecontrollercmds_set_default_item", NAME, _headWidgets[0].gameObject);
				RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
				RemoteControlManager.Caster.Add("HandleRelease", OnReleaseTVButton);
			}

			if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
			{
				App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
			}
		}
		
		private void CloseManifest()
		{
			if (ChineseCharacterUtility.IsTV())
			{
				SendNotification("tvremotecontrollercmds_close_manifest", NAME);
				RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
				RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseTVButton);
			}
			
			if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
			{
				App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
			}
		}
		
		private bool OnPressEscape()
		{
			// Always consumes the key. On TV, the remote's return button closes the window through
			// OnReleaseTVButton instead.
			if (!ChineseCharacterUtility.IsTV() && ChineseCharacterUtility.IsOpenBackButton()) OnClickCloseBtn();
			return true;
		}
		
		private void OnPressTVButton(object buttonObject) 
		{
			// Records which manifest was active when the press began.
			_currentManifestKey = RemoteControlManager.CurrentManifest.key;
		}

		private void OnReleaseTVButton(object buttonObject) 
		{
			// A release only acts if its press began while this window's manifest was current, and
			// the key is cleared either way.
			if (_currentManifestKey != NAME)
			{
				_currentManifestKey = null;
				return;
			}

			_currentManifestKey = null;
			if ((RemoteControlButton)buttonObject == RemoteControlButton.Return) OnClickCloseBtn();
		}
	}
}
