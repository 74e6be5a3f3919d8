/*
 * Runs the award wall window. On registration it loads a prefab and builds one wall widget per
 * award, placing them in turn into the content's row transforms. Each widget is marked as
 * displayable, waiting on the extra content segment, or not yet reached. Clicking a displayable
 * award opens a detail panel that swaps between two item widgets, so next and previous can slide
 * one out while the other slides in. Clicking a pending award starts a segment download whose
 * callbacks update every pending widget. Flags such as _isAwardReady, _isDownloading,
 * _isDownloadReady and _isShowingAwardPanel decide which of these paths may run, and notices about
 * permissions, sharing, saving, baby switching and logout become network requests or further
 * notifications.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using App.Main;
using Babybus.Uno;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using Babybus.Evo.Product;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter
{

public class UI_Wnd_AwardWallMediator : ViewMediator
{
	public const string NAME = "UI_Wnd_AwardWallMediator";

	private readonly UI_Wnd_AwardWallView _view;

	/// <summary>
	/// Same channel name that OnInitData uses to register the native permission handler and
	/// OnRemoved uses to unregister it.
	/// </summary>
	public const string NATIVE_COMMON_CALLBACK = "CommonCallback";

	/// <summary>
	/// Wall widgets in wall order, assigned by ShowAwards once its prefab load returns. Array index
	/// j is also written to each widget's index and picks its row as j % childCount.
	/// </summary>
	private AwardOnWallWidget[] _awards;

	/// <summary>
	/// Realtime of the last accepted change-baby or logout click. Clicks less than 0.5 s after it
	/// are ignored, and both click handlers share it.
	/// </summary>
	private float _clickTime;

	private GameProxy _gameProxy;

	private ConfigProxy _configProxy;

	private AudioPlayManagerProxy _audioPlayManagerProxy;

	/// <summary>
	/// Index into _awards of the award shown in the detail panel. Next and previous move it,
	/// FocusOnIndex scrolls the wall to it, and save and share read the award at it.
	/// </summary>
	private int _showAwardIndex;

	/// <summary>
	/// Content anchored position captured after every wall widget is built. FocusOnIndex changes
	/// only its x, so the original y is kept.
	/// </summary>
	private Vector2 _scrollContentAp;

	/// <summary>
	/// Segment names handed to the network check, size query and download. Set only when ShowAwards
	/// finds the extra segment still needs an update.
	/// </summary>
	private string[] _segments;

	private SharjahEventProxy _sharjahEventProxy;

	private StorageBabyInfoProxy _babyInfoProxy;

	private AwardEncouragementProxy _encouragementProxy;

	/// <summary>
	/// Realtime at download start, used to report elapsed whole seconds when the download ends.
	/// </summary>
	private float _startDownloadTimer;

	/// <summary>
	/// True from DownloadAwards until AwardDownloadDone, so TryDownloadAwards cannot start a second
	/// download.
	/// </summary>
	private bool _isDownloading;

	/// <summary>
	/// True when the extra segment needs no update. Displayable awards get their own index as the
	/// code, and pending ones get -1.
	/// </summary>
	private bool _isDownloadReady;

	/// <summary>
	/// Ensures the safe-area adaptation notices in OnShowed are sent only on the first show.
	/// </summary>
	private bool _isAdaptUI;

	/// <summary>
	/// Play options shared by the prompt voices, created in OnRegistered with PlayPolicy.OnlyOnce.
	/// </summary>
	private PlayOptions _noGetAudioPlayOption;

	/// <summary>
	/// True while the detail panel is open. ShowAward uses it to choose between sliding to another
	/// item and opening the panel fresh.
	/// </summary>
	private bool _isShowingAwardPanel;

	/// <summary>
	/// Item widgets, one per child of AwardItems. ShowAward only uses indices 0 and 1 and
	/// alternates between them.
	/// </summary>
	private AwardItemWidget[] _showingAwardItems;

	private int _currentShowingAwardItemIndex;

	/// <summary>
	/// True during the 0.5 s slide between items. Next and previous clicks are dropped until it
	/// clears.
	/// </summary>
	private bool _isSwitchingAwardItem;

	/// <summary>
	/// Set at the end of ShowAwards. ClickAward ignores clicks on the wall until then.
	/// </summary>
	private bool _isAwardReady;

	private SegmentDownloadWidget _downloadWidget;

	/// <summary>
	/// True once the background clip is loaded and assigned to the view's AudioSource.
	/// </summary>
	private bool _isBgmReady;

	/// <summary>
	/// True from OnShowed until Hide. It stops PlayBgm from starting after a late load, and stops
	/// network callbacks from acting on a hidden window.
	/// </summary>
	private bool _isShowing;

	private EditorBabyInfoWidget _editorBabyInfo;

	/// <summary>
	/// Created for each spoken count sequence. CancelToken cancels and disposes it, and that ends
	/// the pending waits in PlayNeddLearnVoice.
	/// </summary>
	private CancellationTokenSource _cancellationTokenSource;

	/// <summary>
	/// True while a spoken count sequence runs, so repeat clicks on the same kind of award do not
	/// restart it.
	/// </summary>
	private bool _isPlayVoice;

	public UI_Wnd_AwardWallMediator(object viewComponent)
		: base("UI_Wnd_AwardWallMediator", viewComponent)
	{
		// The `as` cast gives null for any other component type, and nearly every member below
		// dereferences _view.
		_view = viewComponent as UI_Wnd_AwardWallView;
	}

	public override List<string> ListenNotices()
	{
		// Only these notice names are delivered to HandleNotices.
		return new List<string>
		{
			"awardwallcmds_head_click_login_out", 
			"awardwallcmds_head_click_change_baby", 
			"awardwallcmds_download_verify", 
			"appcmd_exit_parent_center", 
			"parentcenterpagecmds_refresh_user_head", 
			"shareinformationcmds_show_share", 
			"shareinformationcmds_hide_share", 
			"awardwallcmds_download_certificate_image", 
			"appcmd_application_request_permission_result", 
			"awardwallcmds_open_system_setting_view", 
			"awardwallcmds_cancel_system_setting_view", 
			"shareinformationcmds_image_ready"
		};
	}

	/// <summary>
	/// The certificate, permission, settings and share-image cases act only while the detail panel
	/// is active, because they work on the award at _showAwardIndex.
	/// </summary>
	public override void HandleNotices(string name, object[] args)
	{
		switch (name)
		{
		case "awardwallcmds_head_click_login_out":
			CheckLoginOut();
			break;
		case "awardwallcmds_head_click_change_baby":
			CheckChangeBaby();
			break;
		case "awardwallcmds_download_verify":
			DownloadAwards();
			break;
		case "appcmd_exit_parent_center":
			// Baby names are refreshed only when the first argument is false.
			if (!(bool)args[0])
			{
				RefreshBabyName();
			}
			break;
		case "parentcenterpagecmds_refresh_user_head":
			// Null-conditional, because _editorBabyInfo exists only after OnInitWidget has run.
			_editorBabyInfo?.RefreshHead(args[0].ToString());
			break;
		case "awardwallcmds_download_certificate_image":
			if (_view.AwardPanel.activeSelf)
			{
				DownlaodCertificate();
			}
			break;
		case "appcmd_application_request_permission_result":
			if (!_view.AwardPanel.activeSelf)
			{
				break;
			}
			// When permission is granted, the save notice is sent again. It comes back through
			// this switch and reaches DownlaodCertificate.
			if ((bool)args[0])
			{
				AppCore.Facade.SendNotification("awardwallcmds_download_certificate_image");
			}
			break;
		case "awardwallcmds_open_system_setting_view":
			if (_view.AwardPanel.activeSelf)
			{
				// On iOS the photo library permission is requested with the callback name
				// "IOSPermissionResult", the name registered in OnInitData. Other platforms
				// request write-external permission.
				if (XPI.Sys.Info.IsIOSPlatform)
				{
					AppCore.Facade.SendNotification("appcmd_application_request_permission", AppCore.Facade.GetProxy<PermissionProxy>("PermissionProxy").photolibaryPermission, true, false, "IOSPermissionResult");
				}
				else
				{
					AppCore.Facade.SendNotification("appcmd_application_request_permission", AppCore.Facade.GetProxy<PermissionProxy>("PermissionProxy").writeExternalPermission, true);
				}
			}
			break;
		case "awardwallcmds_cancel_system_setting_view":
			if (_view.AwardPanel.activeSelf)
			{
				AppCore.Facade.SendNotification("appcmd_skip_show_toast", "保存相册权限未开启，无法保存奖状");
			}
			break;
		case "shareinformationcmds_image_ready":
			if (_view.AwardPanel.activeSelf)
			{
				AppCore.Facade.SendNotification("shareinformationcmds_share_information", LoginSource.奖状);
			}
			break;
		}
	}

	/// <summary>
	/// Resolves the proxies this mediator uses. It registers a global AwardEncouragementProxy first
	/// if none exists, so the lookup that follows has one to find.
	/// </summary>
	public override void OnInitData()
	{
		_gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
		_configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
		_sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
		_audioPlayManagerProxy = AppCore.Facade.GetProxy<AudioPlayManagerProxy>("AudioPlayManagerProxy");
		_babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
		if (AppCore.Facade.GetProxy<AwardEncouragementProxy>("AwardEncouragementProxy") == null)
		{
			AppCore.Facade.RegisterGlobalProxy(new AwardEncouragementProxy());
			_encouragementProxy = AppCore.Facade.GetProxy<AwardEncouragementProxy>("AwardEncouragementProxy");
		}
		else
		{
			_encouragementProxy = AppCore.Facade.GetProxy<AwardEncouragementProxy>("AwardEncouragementProxy");
		}
		// On a foreign channel the save and share buttons are hidden.
		if (ChineseCharacterUtility.IsForeignChannel())
		{
			_view.SaveButton.SetActive(false);
			_view.ShareButton.SetActive(false);
		}
		// The handler stays registered until OnRemoved removes it with the same channel, name and
		// delegate.
		NativeCallbackInterface.RegisterHandler("CommonCallback", "IOSPermissionResult", IOSPerMissionResult);
	}

	/// <summary>
	/// The native payload is a JSON string inside jsonObj and is parsed a second time to read the
	/// boolean "data". A true value resends the save notice. A false value opens permission
	/// settings only if "jumpToSetting" was already true, and the flag is then set to true either
	/// way. So the first denial only records the flag, and a later denial opens settings.
	/// </summary>
	private void IOSPerMissionResult(BBJsonObject jsonObj)
	{
		if (jsonObj == null)
		{
			return;
		}
		string text = jsonObj.AsString();
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		BBJsonObject bBJsonObject = BBJson.Deserialize(text, (BBJsonOptions)null);
		if (bBJsonObject != null && bBJsonObject.AsDictionary().TryGetValue("data", out var value))
		{
			if (value.AsBool())
			{
				AppCore.Facade.SendNotification("awardwallcmds_download_certificate_image");
			}
			else if (AppCore.DataSave.BoolValue["jumpToSetting"])
			{
				SendNotification("permissioncheckcmds_open_permission_set");
			}
			AppCore.DataSave.BoolValue["jumpToSetting"] = true;
		}
	}

	/// <summary>
	/// Parents the baby info editor widget under the editing pop-up.
	/// </summary>
	public override void OnInitWidget()
	{
		_editorBabyInfo = AddWidget<EditorBabyInfoWidget>(_view.InformationEditingPop.transform);
	}

	/// <summary>
	/// Wires the buttons and sets up the switch-baby control. It is hidden when logged out or when
	/// exactly one baby exists; a null babyInfos makes `?.Length == 1` false, so the listener is
	/// added. Non-phone accounts that do not have exactly one baby get the button moved to x =
	/// -131.
	/// </summary>
	protected override void OnRegistered()
	{
		_downloadWidget = AddWidget<SegmentDownloadWidget>(_view.transform);
		_view.BackButton_Widget.SetClickCallBack(OnClickCloseBtn);
		_view.LastButton_Button.onClick.AddListener(OnClickLast);
		_view.NextButton_Button.onClick.AddListener(OnClickNext);
		_view.BabyInfoEditor_Button.onClick.AddListener(OnClickEditorInfo);
		if (_gameProxy.IsLoginAccount())
		{
			if (_gameProxy.BabyInfo.babyInfos?.Length == 1)
			{
				_view.SwitchBaby.SetActive(false);
			}
			else
			{
				_view.SwitchBaby_Button.onClick.AddListener(OnClickChangeBaby);
			}
			if (_gameProxy.AccountData.IsNonPhone && _gameProxy.BabyInfo.babyInfos?.Length != 1)
			{
				RectTransform component = _view.SwitchBaby.GetComponent<RectTransform>();
				Vector2 anchoredPosition = component.anchoredPosition;
				anchoredPosition.x = -131f;
				component.anchoredPosition = anchoredPosition;
			}
		}
		else
		{
			_view.SwitchBaby.SetActive(false);
		}
		_noGetAudioPlayOption = new PlayOptions
		{
			PlayPolicy = PlayPolicy.OnlyOnce
		};
		// ShowAwards is async void and is not awaited, so InitShowAwardPanel may run before the
		// wall widgets exist.
		ShowAwards();
		InitShowAwardPanel();
	}

	/// <summary>
	/// Sends the offline-timer start notice and removes the button listeners. Unity's overloaded
	/// null check guards the view's destroyed GameObject.
	/// </summary>
	protected override void OnRemoved()
	{
		SendNotification("appcmd_start_offline_timer");
		if (null != _view.gameObject)
		{
			_view.SwitchBaby_Button.onClick.RemoveAllListeners();
			_view.LastButton_Button.onClick.RemoveAllListeners();
			_view.NextButton_Button.onClick.RemoveAllListeners();
			_view.BabyInfoEditor_Button.onClick.RemoveAllListeners();
		}
		// Disposes the TV binding here, whereas Hide only unbinds it with isDispose false.
		_view.BackButton_Widget.UnBindTVButton(isDispose: true);
		NativeCallbackInterface.UnRegisterHandler("CommonCallback", "IOSPermissionResult", IOSPerMissionResult);
	}

	/// <summary>
	/// Runs on every show. It hides the guide, pauses the offline timer, stops the voice channels,
	/// plays the entry voice and music, and refreshes baby status.
	/// </summary>
	public override void OnShowed()
	{
		base.OnShowed();
		SendNotification("appcmd_hide_guide");
		_isShowing = true;
		// The four safe-area containers are adapted on the first show only.
		if (!_isAdaptUI)
		{
			AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", _view.ScrollView.GetComponent<SafeAreaAdaptiveContainer>());
			AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", _view.BackButton.GetComponent<SafeAreaAdaptiveContainer>());
			AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", _view.SafeArea.GetComponent<SafeAreaAdaptiveContainer>());
			AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", _view.AwardPanel.GetComponent<SafeAreaAdaptiveContainer>());
			_isAdaptUI = true;
		}
		SendNotification("storymapcmds_on_enter_award_wall");
		SendNotification("storymapcmds_hide_map_activity");
		SendNotification("appcmd_pause_offline_timer");
		Audio.Voice.StopAll();
		Audio.CharacterVoice.StopAll();
		Audio.Voice.PlayAsync("awardencouragement.seg/audio/voice/vdt00104.ogg", Token).Forget();
		PlayBgm();
		CheckRefreshBabyStatusInfo();
		if (ChineseCharacterUtility.IsOpenBackButton())
		{
			_view.BackButton_Widget.BindTVButton();
		}
	}

	/// <summary>
	/// The first call loads and assigns the clip. If the window is hidden while the load runs, it
	/// returns with the clip stopped. Later calls skip the load. Playback is skipped when the
	/// parent mute setting for MapScene is on, but the global music pause notice is sent either
	/// way.
	/// </summary>
	private async void PlayBgm()
	{
		if (!_isBgmReady)
		{
			IRes<AudioClip> res = await AppCore.Res.LoadAsync<AudioClip>("awardencouragement.seg/audio/bgm/bgmcgdt01048.ogg", Token);
			if (Destroyed || !res.IsLoaded)
			{
				return;
			}
			_view.AudioSource_AudioSource.clip = res.Result;
			_view.AudioSource_AudioSource.Stop();
			_isBgmReady = true;
			if (!_isShowing)
			{
				return;
			}
		}
		if (_audioPlayManagerProxy.ParentConfigIsMute(BgmAudioType.MapScene))
		{
			_view.AudioSource_AudioSource.Stop();
		}
		else
		{
			_view.AudioSource_AudioSource.Play();
		}
		SendNotification("audioplaymanagercmds_pause_bgm");
	}

	/// <summary>
	/// Stops the clip only if it was loaded, and always sends the unpause notice that balances the
	/// pause sent in PlayBgm.
	/// </summary>
	private void StopBgm()
	{
		if (_isBgmReady)
		{
			_view.AudioSource_AudioSource.Stop();
		}
		SendNotification("audioplaymanagercmds_unpause_bgm");
	}

	/// <summary>
	/// Builds the wall. It computes maxGetIndex, the highest award index reached, sizes the widget
	/// array, checks the extra segment, then creates one widget per frame. When done it records the
	/// scroll position, marks the wall ready and seeds the share data with the first award.
	/// </summary>
	private async void ShowAwards()
	{
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		Transform content = _view.Content.transform;
		int childCount = content.childCount;
		Transform[] rows = new Transform[childCount];
		// Copies the content's children; each is a row that receives widgets in turn.
		for (int i = 0; i < childCount; i++)
		{
			rows[i] = _view.Content.transform.GetChild(i);
		}
		IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("awardencouragement.seg/prefab/awardonwall.prefab", Token);
		if (Destroyed || res == null || !res.IsLoaded)
		{
			return;
		}
		GameObject result = res.Result;
		StorageCommonDataProxy storageCommonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
		// Example when not all lessons are finished: ConvertToChapter returns 3, and IsLockMap(1)
		// is true, so number becomes 2 and maxGetIndex ends as 1.
		int maxGetIndex = 0;
		if (_gameProxy.IsAllFinishLearn())
		{
			maxGetIndex = _configProxy.maxChapter;
		}
		else
		{
			int lessonId = storageCommonDataProxy.CurrentLessonId;
			if (!_gameProxy.CheckIsFinishedBeforeTesting(lessonId))
			{
				// A lesson whose pre-test step is not finished counts as not reached, so the
				// previous lesson is used.
				lessonId--;
			}
			int number = _configProxy.ConvertToChapter(lessonId);
			if (number > 1 && AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy").IsLockMap(number - 2))
			{
				number--;
			}
			// Clamps to at least 1, so maxGetIndex is never below 0 on this path.
			if (number < 1)
			{
				number = 1;
			}
			maxGetIndex = number - 1;
		}
		int firstRowOffset = 0;
		int awardCount = _configProxy.maxChapter + 1;
		// With the certificate shown, the wall gains one more award at index 1. maxGetIndex rises
		// by one to skip past that award. The first row widens by 2 × 330 = 660, and its widgets
		// shift left by 330.
		if (AppCore.Facade.GetProxy<StorageCCoursesDataProxy>("StorageCCoursesDataProxy").DisplayCertificate)
		{
			content.GetComponent<RectTransform>().SetWidth(14660f);
			awardCount = _configProxy.maxChapter + 2;
			maxGetIndex++;
			firstRowOffset = 330;
			rows[0].GetComponent<RectTransform>().sizeDelta += new Vector2(firstRowOffset * 2, 0f);
		}
		_awards = new AwardOnWallWidget[awardCount];
		// The extra segment check decides whether awards below maxGetIndex open at once or first
		// need a download.
		_isDownloadReady = !AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy").CheckNeedUpdateSegment("awardencouragementextra");
		if (_isDownloadReady)
		{
			// LoadAwardExtraCatalog has already hidden the window on failure, so building stops
			// here.
			if (!(await LoadAwardExtraCatalog()) || Destroyed)
			{
				return;
			}
		}
		else
		{
			_segments = new string[1] { "awardencouragementextra" };
		}
		for (int j = 0; j < awardCount; j++)
		{
			// Widgets are spread across the rows in turn. With two rows, even j goes to the first
			// row and odd j to the second.
			_awards[j] = AddWidget<AwardOnWallWidget>(UnityEngine.Object.Instantiate(result, rows[j % childCount]).transform);
			InitAward(_awards[j], j, storageCommonDataProxy, maxGetIndex);
			// First-row widgets sit at (j / 2) * 660 minus the extra leading offset; for example,
			// j = 4 with firstRowOffset = 330 gives 2 * 660 - 330 = 990. Second-row widgets use (j - 1) / 2,
			// so j = 5 lands at 1320.
			if (j % childCount == 0)
			{
				_awards[j].SetXOffset(j / 2 * 660 - firstRowOffset);
			}
			else
			{
				_awards[j].SetXOffset((j - 1) / 2 * 660);
			}
			_awards[j].SetClickCallback(ClickAward);
			_awards[j].index = j;
			// Creates one widget per frame, and stops if the mediator is destroyed in between.
			await UniTask.DelayFrame(1);
			if (Destroyed)
			{
				return;
			}
		}
		// Captured only after every widget is built.
		_scrollContentAp = _view.ScrollView_ScrollRect.content.anchoredPosition;
		_isAwardReady = true;
		XPI.Log.Info("初始化时长: " + (Time.realtimeSinceStartup - realtimeSinceStartup), Color.green);
		// Seeds the encouragement proxy with the first award. ClickShareBtn and
		// DownlaodCertificate later replace it with the award being viewed.
		_encouragementProxy.AwardInfo = _awards[0].AwardInfo;
		ShareConfig shareConfig = AppCore.Facade.GetProxy<GameProxy>("GameProxy").GetShareConfig(ShareType.奖状);
		if (shareConfig != null)
		{
			SendNotification("shareinformationcmds_init_share_with_sprite", ShareType.奖状, _awards[0].AwardSprite);
			AppCore.Facade.GetProxy<ShareInformationProxy>("ShareInformationProxy").InitShare(ShareType.奖状);
			_view.ShareButton_Widget.ResetButtonClicked();
			_view.ShareButton_Widget.InitButton(LoginSource.奖状, ClickShareBtn);
		}
	}

	/// <summary>
	/// Picks the state code passed to award.InitAward: the award's own index when displayable, -1
	/// when the extra segment is missing, and -2 when not reached. Elsewhere Type is compared
	/// against these same values (&gt;= 0, -1, &lt; -1). Index 0 depends only on CurrentLessonId
	/// &gt; 1 and ignores download status. The certificate at index 1 ignores maxGetIndex. Any
	/// other index above maxGetIndex gets -2; for example, with maxGetIndex 3, index 4 gets -2.
	/// </summary>
	private void InitAward(AwardOnWallWidget award, int type, StorageCommonDataProxy commonDataProxy, int maxGetIndex)
	{
		award.progressId = maxGetIndex;
		award.index = type;
		if (type == 0)
		{
			if (commonDataProxy.CurrentLessonId > 1)
			{
				award.InitAward(0, GetAwardInfo(0, commonDataProxy));
			}
			else
			{
				award.InitAward(-2, null);
			}
		}
		else if (type == 1 && AppCore.Facade.GetProxy<StorageCCoursesDataProxy>("StorageCCoursesDataProxy").DisplayCertificate)
		{
			if (_isDownloadReady)
			{
				award.InitAward(type, GetAwardInfo(type, commonDataProxy));
			}
			else
			{
				award.InitAward(-1, GetAwardInfo(type, commonDataProxy));
			}
		}
		else if (type > maxGetIndex)
		{
			award.InitAward(-2, null);
		}
		else if (_isDownloadReady)
		{
			award.InitAward(type, GetAwardInfo(type, commonDataProxy));
		}
		else
		{
			award.InitAward(-1, GetAwardInfo(type, commonDataProxy));
		}
	}

	/// <summary>
	/// Fills type, info and baby name from config. The date is set only when storage reports one
	/// for this award, and is otherwise left at its default.
	/// </summary>
	private AwardInfo GetAwardInfo(int type, StorageCommonDataProxy commonDataProxy)
	{
		AwardInfo awardInfo = new AwardInfo
		{
			type = type,
			info = _configProxy.GetAwardInfo(type),
			babyName = _configProxy.GetAwardBabyName()
		};
		var (hasDate, dateTime) = commonDataProxy.GetAwardDate(type);
		if (hasDate)
		{
			awardInfo.date = ChineseCharacterUtility.ConvertDataTimeToString(dateTime);
		}
		return awardInfo;
	}

	/// <summary>
	/// Creates item widgets for the AwardItems children and wires close, previous and next.
	/// ShowAward uses indices 0 and 1.
	/// </summary>
	private void InitShowAwardPanel()
	{
		Transform transform = _view.AwardItems.transform;
		_showingAwardItems = new AwardItemWidget[transform.childCount];
		for (int i = 0; i < _showingAwardItems.Length; i++)
		{
			_showingAwardItems[i] = AddWidget<AwardItemWidget>(transform.GetChild(i));
			_showingAwardItems[i].SetCallbacks(OnClickCloseShowAward, OnClickLast, OnClickNext);
		}
	}

	/// <summary>
	/// Displayable awards (Type &gt;= 0) open the panel. Type -1 starts the download flow. Awards
	/// that show progress speak either a fixed prompt or the count of characters still to learn.
	/// Any other award speaks the generic locked prompt. These voices use the mediator's Token, not
	/// _cancellationTokenSource.
	/// </summary>
	private void ClickAward(AwardOnWallWidget awardOnWallWidget)
	{
		if (!_isAwardReady)
		{
			return;
		}
		if (awardOnWallWidget.Type >= 0)
		{
			CancelToken();
			_showAwardIndex = awardOnWallWidget.index;
			ShowAward();
			Audio.Sound.PlayAsync("awardencouragement.seg/audio/sound/sfxcgdt01045.ogg", Token).Forget();
		}
		else if (awardOnWallWidget.Type == -1)
		{
			TryDownloadAwards();
		}
		else if (awardOnWallWidget.IsShowProgress)
		{
			// A count of zero picks one of two prompts by whether CurrentLessonId is above 1.
			if (awardOnWallWidget.NeedLearnWord == 0)
			{
				if (AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").CurrentLessonId > 1)
				{
					Audio.Voice.PlayAsync("awardencouragement.seg/audio/voice/vdt00124.ogg", _noGetAudioPlayOption, Token).Forget();
				}
				else
				{
					Audio.Voice.PlayAsync("awardencouragement.seg/audio/voice/vdt00125.ogg", _noGetAudioPlayOption, Token).Forget();
				}
			}
			else if (!_isPlayVoice)
			{
				// Any earlier sequence is cancelled, and a fresh source is created before the
				// sequence reads its Token.
				CancelToken();
				_cancellationTokenSource = new CancellationTokenSource();
				PlayNeddLearnVoice(awardOnWallWidget.NeedLearnWord).Forget();
				XPI.Log.Info("还要学习" + awardOnWallWidget.NeedLearnWord + "个汉字", Color.yellow);
			}
		}
		else
		{
			CancelToken();
			Audio.Voice.PlayAsync("awardencouragement.seg/audio/voice/vdt00103.ogg", _noGetAudioPlayOption, Token).Forget();
		}
	}

	/// <summary>
	/// Resets _isPlayVoice even when no source exists. Cancelling makes each pending delay in
	/// PlayNeddLearnVoice report cancellation, so the sequence returns.
	/// </summary>
	private void CancelToken()
	{
		_isPlayVoice = false;
		if (_cancellationTokenSource != null)
		{
			_cancellationTokenSource.Cancel();
			_cancellationTokenSource.Dispose();
			_cancellationTokenSource = null;
		}
	}

	/// <summary>
	/// Moves the index forward even onto an award that cannot be displayed. In that case the panel
	/// closes, the wall scrolls to that award, and the locked prompt plays only for Type below -1.
	/// </summary>
	private void OnClickNext()
	{
		if (_isSwitchingAwardItem)
		{
			return;
		}
		// Stops at the last award; there is no wrap-around.
		if (_showAwardIndex + 1 < _awards.Length)
		{
			_showAwardIndex++;
			if (_awards[_showAwardIndex].Type >= 0)
			{
				// With dir = -1 the current item moves to x = -2000 and the new one enters from x
				// = 2000 toward 0.
				ShowAward(-1);
			}
			else
			{
				OnClickCloseShowAward();
				if (_awards[_showAwardIndex].Type < -1)
				{
					Audio.Voice.PlayAsync("awardencouragement.seg/audio/voice/vdt00103.ogg", _noGetAudioPlayOption, Token).Forget();
				}
			}
			Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01001.ogg", Token).Forget();
		}
	}

	/// <summary>
	/// Mirror of OnClickNext. It stops at index 0, and dir = 1 slides the current item out to the
	/// right.
	/// </summary>
	private void OnClickLast()
	{
		if (_isSwitchingAwardItem)
		{
			return;
		}
		if (_showAwardIndex - 1 >= 0)
		{
			_showAwardIndex--;
			if (_awards[_showAwardIndex].Type >= 0)
			{
				ShowAward(1);
			}
			else
			{
				OnClickCloseShowAward();
				if (_awards[_showAwardIndex].Type < -1)
				{
					Audio.Voice.PlayAsync("awardencouragement.seg/audio/voice/vdt00103.ogg", _noGetAudioPlayOption, Token).Forget();
				}
			}
			Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01001.ogg", Token).Forget();
		}
	}

	/// <summary>
	/// Shows Last or Next according to the index: index 0 hides Last, and the final index hides
	/// Next. An open panel slides between the two item widgets. A closed panel opens on item 0 with
	/// item 1 hidden and not interactable. The award title voice plays in both cases.
	/// </summary>
	private async void ShowAward(int dir = 0)
	{
		if (_showAwardIndex == 0)
		{
			_view.LastButton.SetActive(value: false);
			_view.NextButton.SetActive(value: true);
		}
		else if (_showAwardIndex >= _awards.Length - 1)
		{
			_view.LastButton.SetActive(value: true);
			_view.NextButton.SetActive(value: false);
		}
		else
		{
			_view.LastButton.SetActive(value: true);
			_view.NextButton.SetActive(value: true);
		}
		if (_isShowingAwardPanel)
		{
			_isSwitchingAwardItem = true;
			int currentShowingAwardItemIndex = _currentShowingAwardItemIndex;
			// Alternates between items 0 and 1; the item that was visible is kept in the local for
			// sliding out.
			_currentShowingAwardItemIndex = (_currentShowingAwardItemIndex + 1) % 2;
			_showingAwardItems[currentShowingAwardItemIndex].MoveToPositionX(2000 * dir, 0.5f);
			_showingAwardItems[_currentShowingAwardItemIndex].InitAward(_awards[_showAwardIndex].AwardInfo, _awards[_showAwardIndex].AwardSprite);
			_showingAwardItems[_currentShowingAwardItemIndex].SetPositionX(-2000 * dir);
			_showingAwardItems[_currentShowingAwardItemIndex].MoveToPositionX(0f, 0.5f);
			_showingAwardItems[_currentShowingAwardItemIndex].Show();
			Audio.Sound.PlayAsync("awardencouragement.seg/audio/sound/sfxcgdt01046.ogg", Token).Forget();
			// The wait matches the 0.5 s moves. Only after it is the old item hidden and switching
			// allowed again.
			await UniTask.DelaySeconds(0.5f);
			_showingAwardItems[currentShowingAwardItemIndex].Hide();
			_showingAwardItems[_currentShowingAwardItemIndex].SetInteractable(isInteractable: true);
			_isSwitchingAwardItem = false;
		}
		else
		{
			_currentShowingAwardItemIndex = 0;
			_showingAwardItems[_currentShowingAwardItemIndex].InitAward(_awards[_showAwardIndex].AwardInfo, _awards[_showAwardIndex].AwardSprite);
			_showingAwardItems[_currentShowingAwardItemIndex].SetPositionX(0f);
			_showingAwardItems[_currentShowingAwardItemIndex].SetInteractable(isInteractable: true);
			_showingAwardItems[_currentShowingAwardItemIndex].Show();
			_showingAwardItems[1].Hide();
			_showingAwardItems[1].SetInteractable(isInteractable: false);
			_view.AwardPanel.SetActive(value: true);
			_isShowingAwardPanel = true;
			_isSwitchingAwardItem = false;
		}
		Audio.Voice.PlayAsync(_configProxy.GetAwardTitleAudioKey(_awards[_showAwardIndex].AwardInfo.type), Token).Forget();
	}

	/// <summary>
	/// Closes the panel and scrolls the wall so the award last viewed is in view.
	/// </summary>
	private void OnClickCloseShowAward()
	{
		_view.AwardPanel.SetActive(value: false);
		_isShowingAwardPanel = false;
		FocusOnIndex();
		Audio.Sound.PlayAsync("awardencouragement.seg/audio/sound/sfxcgdt01047.ogg", Token).Forget();
	}

	/// <summary>
	/// The first two indices scroll to the start, and the last two scroll to the end (x = -(content
	/// width - viewport width)). Any other index scrolls to -(index / 2 - 1) × 660; for example,
	/// both 6 and 7 give -(3 - 1) × 660 = -1320, so the two awards in one column share a position.
	/// </summary>
	private void FocusOnIndex()
	{
		if (_showAwardIndex >= 0 && _showAwardIndex < _awards.Length)
		{
			if (_showAwardIndex < 2)
			{
				_scrollContentAp.x = 0f;
			}
			else if (_showAwardIndex >= _awards.Length - 2)
			{
				_scrollContentAp.x = 0f - (_view.ScrollView_ScrollRect.content.rect.width - _view.ScrollView_ScrollRect.viewport.rect.width);
			}
			else
			{
				_scrollContentAp.x = -(_showAwardIndex / 2 - 1) * 660;
			}
			_view.ScrollView_ScrollRect.content.anchoredPosition = _scrollContentAp;
		}
	}

	/// <summary>
	/// Checks segment status again first. If the segment was updated elsewhere, pending widgets are
	/// finished directly. Otherwise a network check runs: it returns true to download at once, or
	/// falls back to OpenNetVerification. A confirmed verification sends
	/// "awardwallcmds_download_verify", which reaches DownloadAwards through HandleNotices.
	/// </summary>
	private void TryDownloadAwards()
	{
		if (!_isDownloading && !_isDownloadReady)
		{
			_isDownloadReady = !AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy").CheckNeedUpdateSegment("awardencouragementextra");
			if (_isDownloadReady)
			{
				ShowDownloadAwards();
			}
			else if (AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy").DownloadNetworkCheck(_segments, OpenNetVerification))
			{
				DownloadAwards();
			}
		}
	}

	/// <summary>
	/// Passes the total segment size together with the notice name that the verification dialog
	/// sends back.
	/// </summary>
	private void OpenNetVerification()
	{
		long totalSize = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy").GetSegmentSize(_segments.ToArray());
		AppCore.Facade.SendNotification("appcmd_open_download_verification", "awardwallcmds_download_verify", totalSize);
	}

	/// <summary>
	/// Marks pending widgets and wires the start, progress and done callbacks before requesting the
	/// download, so no callback is missed.
	/// </summary>
	private void DownloadAwards()
	{
		_isDownloading = true;
		for (int i = 0; i < _awards.Length; i++)
		{
			if (_awards[i].Type == -1)
			{
				_awards[i].ShowDownloadingMark();
			}
		}
		_downloadWidget.Init(_segments, AwardDownloadStart, AwardDownloading, AwardDownloadDone);
		SendNotification("segmentdownloadmanagecmds_download_segment", _segments);
	}

	private void AwardDownloadStart()
	{
		for (int i = 0; i < _awards.Length; i++)
		{
			if (_awards[i].Type == -1)
			{
				_awards[i].OnStartDownload();
			}
		}
		// Start time for the duration reported in AwardDownloadDone.
		_startDownloadTimer = Time.realtimeSinceStartup;
		_sharjahEventProxy.SendStartDownload(SharjahEventProxy.DownloadModule.奖状, SharjahEventProxy.DownloadTimingType.手动下载);
	}

	private void AwardDownloading(float progress)
	{
		for (int i = 0; i < _awards.Length; i++)
		{
			if (_awards[i].Type == -1)
			{
				_awards[i].OnDownloading(progress);
			}
		}
	}

	/// <summary>
	/// Clears _isDownloading and reports the elapsed time truncated to whole seconds; for example,
	/// 12.8 s becomes 12. On success the pending widgets are finished and the catalog is loaded. On
	/// failure they return to the download mark, a toast shows the error tip and the tip audio
	/// stops.
	/// </summary>
	private void AwardDownloadDone(Exception exception)
	{
		_isDownloading = false;
		int downloadSeconds = (int)(Time.realtimeSinceStartup - _startDownloadTimer);
		if (exception == null)
		{
			for (int i = 0; i < _awards.Length; i++)
			{
				if (_awards[i].Type == -1)
				{
					_awards[i].OnDownloadDone();
				}
			}
			AppCore.Facade.SendNotification("storymapcmds_checkpoint_download_done", this);
			_sharjahEventProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.奖状, SharjahEventProxy.DownloadTimingType.手动下载, SharjahEventProxy.DownloadResult.成功, downloadSeconds);
			ShowDownloadAwards();
		}
		else
		{
			for (int j = 0; j < _awards.Length; j++)
			{
				if (_awards[j].Type == -1)
				{
					_awards[j].ShowDownloadMark();
				}
			}
			_sharjahEventProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.奖状, SharjahEventProxy.DownloadTimingType.手动下载, SharjahEventProxy.DownloadResult.失败, downloadSeconds, exception.Message);
			AppCore.Facade.SendNotification("appcmd_skip_show_toast", ChineseCharacterUtility.GetDownloadExTip(exception));
			AppCore.Facade.SendNotification("segmentdownloadmanagecmds_stop_tip_audio");
		}
	}

	/// <summary>
	/// Loads the extra segment's catalog, hides the window on failure, and returns the result so
	/// callers stop.
	/// </summary>
	private async UniTask<bool> LoadAwardExtraCatalog()
	{
		bool isLoaded = await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSegmentCatalog("awardencouragementextra");
		if (!isLoaded)
		{
			Hide();
			XPI.Log.Error("奖状功能附加片段catalog加载失败, 强制关闭面板");
		}
		return isLoaded;
	}

	/// <summary>
	/// After the catalog loads, finishes each widget still at -1, one per frame, and stops if the
	/// mediator is destroyed.
	/// </summary>
	private async void ShowDownloadAwards()
	{
		bool isCatalogLoaded = await LoadAwardExtraCatalog();
		if (isCatalogLoaded)
		{
			for (int i = 0; i < _awards.Length; i++)
			{
				if (_awards[i].Type == -1)
				{
					_awards[i].OnDownloadDone();
					await UniTask.DelayFrame(1);
					if (Destroyed)
					{
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Only displayable awards (Type &gt;= 0) get the new baby name.
	/// </summary>
	private void RefreshBabyName()
	{
		string awardBabyName = _configProxy.GetAwardBabyName();
		for (int i = 0; i < _awards.Length; i++)
		{
			if (_awards[i].Type >= 0)
			{
				_awards[i].RefreshBabyName(awardBabyName);
			}
		}
	}

	/// <summary>
	/// Undoes OnShowed. It cancels sharing, stops voices, hides the window and restores the map and
	/// offline timer. It also stops the music, cancels any spoken count and unbinds the TV button
	/// without disposing it.
	/// </summary>
	private void Hide()
	{
		_view.ShareButton_Widget.Cancel();
		Audio.Voice.StopAll();
		AppCore.UI.Hide(UIs.WndAwardWall);
		SendNotification("storymapcmds_on_exit_award_wall");
		SendNotification("storymapcmds_show_map_activity");
		SendNotification("appcmd_start_offline_timer");
		SendNotification("storymapcmds_refresh_user_head");
		_isShowing = false;
		StopBgm();
		CancelToken();
		_view.BackButton_Widget.UnBindTVButton(isDispose: false);
	}

	/// <summary>
	/// Back closes the detail panel first, and the window only when no panel is open.
	/// </summary>
	private void OnClickCloseBtn()
	{
		if (_view.AwardPanel.activeSelf)
		{
			OnClickCloseShowAward();
		}
		else
		{
			Hide();
		}
	}

	/// <summary>
	/// For example, with _clickTime at 10.0, a click at 10.3 is ignored and _clickTime stays at
	/// 10.0. An accepted click opens verification, which returns the change-baby notice to
	/// CheckChangeBaby.
	/// </summary>
	private void OnClickChangeBaby()
	{
		CancelToken();
		if (!(Time.realtimeSinceStartup - _clickTime < 0.5f))
		{
			_clickTime = Time.realtimeSinceStartup;
			SendNotification("appcmd_open_verification", "awardwallcmds_head_click_change_baby");
		}
	}

	/// <summary>
	/// Requires a network connection. It shows a waiting UI and sends an offline request for the
	/// chosen baby; the success and failure callbacks continue the switch.
	/// </summary>
	private void CheckChangeBaby()
	{
		CancelToken();
		if (!AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy").CheckNetworkConnected())
		{
			SendNotification("appcmd_show_simple_tip", SimpleTipType.无网络提示);
			return;
		}
		SendNotification("appcmd_open_waiting_ui", "正在获取数据...", true);
		int chooseBabyId = _gameProxy.ChooseBabyId;
		OfflineBabyRequest offlineBabyRequest = new OfflineBabyRequest();
		offlineBabyRequest.babyID = chooseBabyId.ToString();
		OfflineBabyRequest request = offlineBabyRequest;
		AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy").SendGameMessage(request, ChangeBabyOfflineSuccess, ChangeBabyOfflineFail);
	}

	/// <summary>
	/// Acts only if the window is still shown and not destroyed. It stops the heartbeat, marks
	/// manual login in progress and asks for the fast baby switch.
	/// </summary>
	private void ChangeBabyOfflineSuccess(BBJsonObject jsonObject)
	{
		if (_isShowing && !Destroyed)
		{
			AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy").StopHeartBeat();
			_gameProxy.loginState = LoginState.手动登录中;
			SendNotification("nativeloginmanagercmds_fast_change_baby_info");
		}
	}

	/// <summary>
	/// Shows the failure toast only for a logged-in account, and always closes the waiting UI while
	/// the window is shown.
	/// </summary>
	private void ChangeBabyOfflineFail(string code, string msg)
	{
		if (_isShowing && !Destroyed)
		{
			if (_gameProxy.IsLoginAccount())
			{
				SendNotification("appcmd_skip_show_toast", "切换宝宝失败 " + code + " " + msg);
			}
			AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
		}
	}

	/// <summary>
	/// Uses the same 0.5 s debounce and shared _clickTime as OnClickChangeBaby, but opens the
	/// logout verification.
	/// </summary>
	private void OnClickLoginOut()
	{
		CancelToken();
		if (!(Time.realtimeSinceStartup - _clickTime < 0.5f))
		{
			_clickTime = Time.realtimeSinceStartup;
			SendNotification("appcmd_open_verification", "awardwallcmds_head_click_login_out");
		}
	}

	/// <summary>
	/// With no network or no chosen baby (id &lt;= 0) the account is cleared at once. Otherwise an
	/// offline request is sent first, and both its success and its failure clear the account.
	/// </summary>
	private void CheckLoginOut()
	{
		if (!AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy").CheckNetworkConnected() || _gameProxy.ChooseBabyId <= 0)
		{
			ClearAccount();
			return;
		}
		SendNotification("appcmd_open_waiting_ui", "正在清理缓存...", true);
		OfflineBabyRequest offlineBabyRequest = new OfflineBabyRequest();
		offlineBabyRequest.babyID = _gameProxy.ChooseBabyId.ToString();
		OfflineBabyRequest request = offlineBabyRequest;
		AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy").SendGameMessage(request, OfflineSuccess, OfflineFail);
	}

	/// <summary>
	/// Logs the logout event if that proxy exists, logs out, and asks for logout handling and a
	/// scene refresh.
	/// </summary>
	private void ClearAccount()
	{
		AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginNativeLogout("奖状墙-退出登录");
		_gameProxy.LoginOut(true);
		SendNotification("appcmd_login_logout");
		SendNotification("appcmd_need_refresh_scene");
	}

	/// <summary>
	/// Hides the shop mall while the editor is open; EditorBabyInfoAction shows it again.
	/// </summary>
	private void OnClickEditorInfo()
	{
		CancelToken();
		AppCore.Facade.SendNotification("parentcenterpagecmds_hide_shop_mall");
		_editorBabyInfo.Show(AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy"), null, EditorBabyInfoAction);
	}

	/// <summary>
	/// Writes gender, birthday and nickname to the local proxy before sending the save request. The
	/// success toast and name refresh in SaveBabyInfo run only when the server call succeeds.
	/// </summary>
	private void EditorBabyInfoAction(int gender, string birthday, string nickName, int year)
	{
		AppCore.Facade.SendNotification("parentcenterpagecmds_show_shop_mall");
		_babyInfoProxy.SetGender(gender);
		_babyInfoProxy.SetBirthday(birthday, year);
		_babyInfoProxy.SetNickName(nickName);
		SaveBabyInfoRequest saveBabyInfoRequest = new SaveBabyInfoRequest();
		saveBabyInfoRequest.babyID = _babyInfoProxy.BabyId;
		saveBabyInfoRequest.gender = gender;
		saveBabyInfoRequest.birthday = birthday;
		saveBabyInfoRequest.nickName = nickName;
		SaveBabyInfoRequest request = saveBabyInfoRequest;
		AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy").SendGameMessage(request, SaveBabyInfo);
	}

	private void SaveBabyInfo(BBJsonObject jsonObject)
	{
		AppCore.Facade.SendNotification("appcmd_skip_show_toast", "更新宝宝信息成功");
		RefreshBabyName();
	}

	private void OfflineSuccess(BBJsonObject bbJsonObject)
	{
		ClearAccount();
		SendNotification("appcmd_close_waiting_ui");
	}

	private void OfflineFail(string code, string msg)
	{
		ClearAccount();
		SendNotification("appcmd_close_waiting_ui");
	}

	/// <summary>
	/// Saves only when the viewed award has a sprite, and puts its info in the encouragement proxy
	/// first for the save widget.
	/// </summary>
	private void DownlaodCertificate()
	{
		XPI.Log.Info("下载奖状", Color.yellow);
		if (_awards[_showAwardIndex].AwardSprite != null)
		{
			_encouragementProxy.AwardInfo = _awards[_showAwardIndex].AwardInfo;
			_view.SaveButton_Widget.InitImageDate(_awards[_showAwardIndex].AwardSprite).Forget();
		}
	}

	/// <summary>
	/// Puts the viewed award's info and sprite into the share flow.
	/// </summary>
	private void ClickShareBtn()
	{
		_encouragementProxy.AwardInfo = _awards[_showAwardIndex].AwardInfo;
		SendNotification("shareinformationcmds_init_share_with_sprite", ShareType.奖状, _awards[_showAwardIndex].AwardSprite);
	}

	/// <summary>
	/// Speaks a count in clips that each wait their own length: an opening clip, a tens clip, a
	/// units clip, then a closing clip. Only the last two decimal digits are read; for example, 23
	/// gives tens 2 and units 3, and 123 gives the same. A zero digit skips its clip, so 20 plays
	/// no units clip. Cancellation or destruction ends the sequence early.
	/// </summary>
	private async UniTask PlayNeddLearnVoice(int number)
	{
		_isPlayVoice = true;
		int unitsNum = number % 10;
		int tensNum = number / 10 % 10;
		float length = Audio.Voice.Play("awardencouragement.seg/audio/voice/vdt00107.ogg", _noGetAudioPlayOption).Length;
		if ((await UniTask.DelaySeconds(length, ignoreTimeScale: false, PlayerLoopTiming.Update, _cancellationTokenSource.Token).SuppressCancellationThrow()) || Destroyed)
		{
			return;
		}
		if (tensNum > 0)
		{
			length = Audio.Voice.Play(TensVoice(tensNum), _noGetAudioPlayOption).Length;
			if ((await UniTask.DelaySeconds(length, ignoreTimeScale: false, PlayerLoopTiming.Update, _cancellationTokenSource.Token).SuppressCancellationThrow()) || Destroyed)
			{
				return;
			}
		}
		if (unitsNum > 0)
		{
			// A number of exactly 2 uses its own clip instead of VoiceId(2).
			if (tensNum == 0 && unitsNum == 2)
			{
				length = Audio.Voice.Play("awardencouragement.seg/audio/voice/vdt00126.ogg", _noGetAudioPlayOption).Length;
			}
			else
			{
				length = Audio.Voice.Play(VoiceId(unitsNum), _noGetAudioPlayOption).Length;
			}
			if ((await UniTask.DelaySeconds(length, ignoreTimeScale: false, PlayerLoopTiming.Update, _cancellationTokenSource.Token).SuppressCancellationThrow()) || Destroyed)
			{
				return;
			}
		}
		length = Audio.Voice.Play("awardencouragement.seg/audio/voice/vdt00123.ogg", _noGetAudioPlayOption).Length;
		if ((await UniTask.DelaySeconds(length, ignoreTimeScale: false, PlayerLoopTiming.Update, _cancellationTokenSource.Token).SuppressCancellationThrow()) || Destroyed)
		{
			return;
		}
		// Cleared only when the whole sequence finishes, so a click during playback does not
		// restart it.
		_isPlayVoice = false;
	}

	/// <summary>
	/// Maps units 1–9 to clips and anything else to null. PlayNeddLearnVoice calls it only for
	/// units 1–9.
	/// </summary>
	private string VoiceId(int num)
	{
		return num switch
		{
			1 => "awardencouragement.seg/audio/voice/vdt00108.ogg", 
			2 => "awardencouragement.seg/audio/voice/vdt00109.ogg", 
			3 => "awardencouragement.seg/audio/voice/vdt00110.ogg", 
			4 => "awardencouragement.seg/audio/voice/vdt00111.ogg", 
			5 => "awardencouragement.seg/audio/voice/vdt00112.ogg", 
			6 => "awardencouragement.seg/audio/voice/vdt00113.ogg", 
			7 => "awardencouragement.seg/audio/voice/vdt00114.ogg", 
			8 => "awardencouragement.seg/audio/voice/vdt00115.ogg", 
			9 => "awardencouragement.seg/audio/voice/vdt00116.ogg", 
			_ => null, 
		};
	}

	/// <summary>
	/// Maps tens 1–6 to clips and anything else to null.
	/// </summary>
	private string TensVoice(int num)
	{
		return num switch
		{
			1 => "awardencouragement.seg/audio/voice/vdt00117.ogg", 
			2 => "awardencouragement.seg/audio/voice/vdt00118.ogg", 
			3 => "awardencouragement.seg/audio/voice/vdt00119.ogg", 
			4 => "awardencouragement.seg/audio/voice/vdt00120.ogg", 
			5 => "awardencouragement.seg/audio/voice/vdt00121.ogg", 
			6 => "awardencouragement.seg/audio/voice/vdt00122.ogg", 
			_ => null, 
		};
	}

	/// <summary>
	/// Runs only when the network status is non-zero. It refreshes user info for a logged-in
	/// account, and requests baby info when a baby is set and its avatar or nickname status flag is
	/// true.
	/// </summary>
	private void CheckRefreshBabyStatusInfo()
	{
		if (AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy").CurrentStatus != 0)
		{
			if (_gameProxy.IsLoginAccount())
			{
				AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy").RefreshUserInfo();
			}
			if (_babyInfoProxy.BabyId != 0 && (_babyInfoProxy.AvatarStatus || _babyInfoProxy.NickNameStatus))
			{
				GetSimpleBabyRequest getSimpleBabyRequest = new GetSimpleBabyRequest();
				getSimpleBabyRequest.babyID = _babyInfoProxy.BabyId.ToString();
				GetSimpleBabyRequest request = getSimpleBabyRequest;
				AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy").SendGameMessage(request, GetSimpleBabyInfoSuccess);
			}
		}
	}

	/// <summary>
	/// Ignores results after destruction, and otherwise passes the parsed baby info to the proxy.
	/// </summary>
	private void GetSimpleBabyInfoSuccess(BBJsonObject bbJsonObject)
	{
		if (!Destroyed)
		{
			SimpleBabyInfoResult baby = new SimpleBabyInfoResult(bbJsonObject);
			_babyInfoProxy?.UpdateStatus(baby);
		}
	}
}
}
