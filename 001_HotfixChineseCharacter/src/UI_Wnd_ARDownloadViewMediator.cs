/*
 * Shows a panel of downloadable cards for one album and hands the chosen media id back to the rest
 * of the app. OnInitWidget reads the album id, name, module type and optional current media id
 * from the view data. It then loads two prefabs and builds the audio, picture-book or video menu,
 * one card per album entry, spread over several frames. Cards report clicks, download-button
 * presses, download starts and completions through callbacks. The mediator keeps the selected card
 * in _lastItemWidget and the in-flight downloads in _downloadingPool. A card click, or the last
 * pending download finishing successfully, ends in EnterItem, which hides the panel and broadcasts
 * the id.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.AgeReading;
using UnityEngine;
using UnityEngine.UI;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter
{
	public class UI_Wnd_ARDownloadViewMediator : ViewMediator
	{
		public const string NAME = "UI_Wnd_ARDownloadViewMediator";

		readonly UI_Wnd_ARDownloadViewView _view;

		private AgeReadingProxy _ageReadingProxy;

		private AgeReadingCommonProxy _ageReadingCommonProxy;

		private AgeReadingProxy.PlayModuleType _type;

		private GameObject _prefabItem;

		private GameObject _downloadItem;

		/// <summary>
		/// Cards in creation order, filled by the three menu builders and searched by GetItem and
		/// RefreshItem.
		/// </summary>
		private List<ArDownloadItemBaseWidget> _itemList = new List<ArDownloadItemBaseWidget>();

		private string _albumID;

		private string _albumName;

		/// <summary>
		/// Stays false until the first OnShowed, so the first show skips RefreshItem while the
		/// initial load is still building the cards.
		/// </summary>
		private bool _isSecondEnter;

		/// <summary>
		/// True only between OnShowed and a close or enter; PlayNextAudio and DownloadComplete
		/// ignore their input while it is false.
		/// </summary>
		private bool _isShow;

		private string _curMediaId;

		/// <summary>
		/// The card currently marked as chosen; it is deselected before another card takes its
		/// place.
		/// </summary>
		private ArDownloadItemBaseWidget _lastItemWidget;

		private float _lastClickTimer;

		/// <summary>
		/// Last download widget whose button was pressed; the net-flow verify notice starts its
		/// download.
		/// </summary>
		private ARDownloadWidget _curClickDownloadWidget;

		/// <summary>
		/// Widgets that reported a started download, each at most once; cleared on every show and
		/// close.
		/// </summary>
		private List<ARDownloadWidget> _downloadingPool = new List<ARDownloadWidget>();

		public UI_Wnd_ARDownloadViewMediator(object viewComponent) :
				base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Wnd_ARDownloadViewView;
		}

		public override List<string> ListenNotices()
		{
			var result = new List<string>();
			result.Add("agereadingcmds_download_item_netflow_verify");
			result.Add("agereadingcmds_play_audio_item");
			return result;
		}

		public override void HandleNotices(string name, object[] args)
		{
			switch (name)
			{
				case "agereadingcmds_download_item_netflow_verify":
					// If no download button has been pressed yet, the field is null and the notice
					// does nothing.
					_curClickDownloadWidget?.StartDownload();
					break;
				case "agereadingcmds_play_audio_item":
					PlayNextAudio(args[0].ToString());
					break;
			}
		}

		public override void OnInitData()
		{
			_ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
			_ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy");
		}

		public override void OnInitWidget()
		{
			// Cells are 310 high, the same height the menu builders use to size the content.
			_view.Content.GetComponent<GridLayoutGroup>().cellSize = new Vector2(360, 310);

			// Expected data layout: [0] album id, [1] optional album name, [2] module type, [3]
			// optional current media id; index 2 is read unconditionally, so at least three
			// entries are needed.
			_albumID = _view.data[0].ToString();
			_albumName = _view.data.Length > 1 ? _view.data[1]?.ToString() : "";
			_type = (AgeReadingProxy.PlayModuleType)_view.data[2];
			_curMediaId = _view.data.Length > 3 ? _view.data[3].ToString() : "";

			// LoadItems is async void, so initialisation returns at its first await while the
			// cards keep building in later frames.
			LoadItems();
		}

		protected override void OnRegistered()
		{
			_view.Close_Button.onClick.AddListener(OnClickClose);
			_view.Mask_Button.onClick.AddListener(OnClickClose);
		}

		protected override void OnRemoved()
		{
			_view.Close_Button.onClick.RemoveAllListeners();
			_view.Mask_Button.onClick.RemoveAllListeners();
			// Unregisters only under the same condition under which OnShowed registered the
			// handler.
			if (ChineseCharacterUtility.IsOpenBackButton())
			{
				App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
			}
		}

		private void OnClickClose()
		{
			_isShow = false;
			Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
			AppCore.UI.Hide(Main.UIs.WndARDownloadView);
			SendNotification("agereadingcmds_close_download_view");
			// Emptying the pool makes any completion that arrives after closing fail the Contains
			// check in DownloadComplete.
			_downloadingPool.Clear();
			if (ChineseCharacterUtility.IsOpenBackButton())
			{
				App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
			}
		}

		private  bool OnPressEscape()
		{
			OnClickClose();
			return true;
		}

		public override void OnShowed()
		{
			base.OnShowed();
			Adaptive();

			// Read again on every show so that RefreshItem highlights the card for the current
			// data.
			_curMediaId = _view.data.Length > 3 ? _view.data[3].ToString() : "";
			Audio.Sound.Play("agereading.seg/audio/sound/sfxcgtz01014.ogg");

			if (_isSecondEnter)
			{
				RefreshItem();
			}
			else
			{
				_isSecondEnter = true;
			}

			_isShow = true;
			_downloadingPool.Clear();

			if (ChineseCharacterUtility.IsOpenBackButton())
			{
				App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
			}
		}

		private void Adaptive()
		{
			// Sends the safe-area container found on the parent of ContentView to the
			// screen-adaptation handler.
			SendNotification("screenadaptivecmds_adapt_ui", _view.ContentView.transform.parent.GetComponent<SafeAreaAdaptiveContainer>());
		}

		/// <summary>
		/// Refreshes every card and chooses the one whose id equals _curMediaId; if none matches,
		/// all are deselected and _lastItemWidget keeps its old card.
		/// </summary>
		private void RefreshItem()
		{
			for (int i = 0; i < _itemList.Count; i++)
			{
				_itemList[i].Refresh();
				if (_itemList[i].MediaID == _curMediaId)
				{
					_itemList[i].SetChooseState(true);
					_lastItemWidget = _itemList[i];
				}
				else
				{
					_itemList[i].SetChooseState(false);
				}
			}
		}

		private void PlayNextAudio(string audioId)
		{
			// Ignores the notice while hidden or when the id is already chosen.
			if (_isShow == false || _lastItemWidget?.MediaID == audioId)
			{
				return;
			}

			if (_lastItemWidget != null)
			{
				_lastItemWidget.SetChooseState(false);
			}

			// The previous card is already deselected here, so an unknown id leaves no card
			// chosen.
			var item = GetItem(audioId);
			if (item == null)
			{
				return;
			}

			_lastItemWidget = item;
			_lastItemWidget.SetChooseState(true);
			_lastItemWidget.Refresh();
		}

		/// <summary>
		/// Linear search that returns the first card with the id, or null.
		/// </summary>
		private ArDownloadItemBaseWidget GetItem(string id)
		{
			for (int i = 0; i < _itemList.Count; i++)
			{
				if (_itemList[i].MediaID == id)
				{
					return _itemList[i];
				}
			}

			return null;
		}

		//加载小卡片
		private async void LoadItems()
		{
			// Prefabs are cached in fields; if a load fails or the mediator is destroyed
			// meanwhile, the field stays null and the next call tries again.
			if (_prefabItem == null)
			{
				var res = await AppCore.Res.LoadAsync<GameObject>(GetItemPath(), Token);
				if (!Destroyed && res.IsLoaded)
				{
					_prefabItem = res.Result;
				}
			}

			if (_downloadItem == null)
			{
				var res = await AppCore.Res.LoadAsync<GameObject>("agereading.seg/prefab/download/ardownload.prefab", Token);
				if (!Destroyed && res.IsLoaded)
				{
					_downloadItem = res.Result;
				}
			}

			// Any other module type builds no menu.
			switch (_type)
			{
				case AgeReadingProxy.PlayModuleType.音频:
					CreateAudioMenu();
					break;
				case AgeReadingProxy.PlayModuleType.绘本:
					CreatePicBookMenu();
					break;
				case AgeReadingProxy.PlayModuleType.视频:
					CreateVideoMenu();
					break;
			}
		}

		//创建音频菜单
		private async void CreateAudioMenu()
		{
			var serverAlbum = _ageReadingCommonProxy.GetAudioAlbumInfo(_albumID);
			Texture2D coverTexture2D = null;
			// Album covers are fetched only on devices rated High or better.
			if (XPI.Sys.Perf.Overall >= XPI.Sys.PerfLevel.High)
			{
				if (_ageReadingProxy.CheckIsNeedCover(_albumID))
				{
					var url = _ageReadingProxy.GetAlbumCoverPath(_albumID);
					// When the album has no cover path, the first track's cover URL is used,
					// provided the album has tracks.
					if (url == string.Empty && serverAlbum.albumAudioData.Length>0)
					{
						url = serverAlbum.albumAudioData[0].GetCoverUrl();
					}

					if (url != string.Empty)
					{
						var (success, texture2D) = await _ageReadingProxy.ageReadingCommonProxy.LoadServerTexture(url,
								$"ArDownload_{url}")
							.SuppressCancellationThrow();
						if (Destroyed) return;
						if (!success && texture2D != null)
						{
							coverTexture2D = texture2D;
						}
					}
				}
			}

			// Batching trace: for i 0 to 8 the else branch runs and count reaches 9; at i = 9
			// count is 10, so the loop waits 50 ms and resets. From then on it waits after every
			// third card (i = 12, 15, …), on top of the one-frame yield inside CreateItem.
			var count = 0;
			for (int i = 0; i < serverAlbum.albumAudioData.Length; i++)
			{
				count++;
				var mediaData = serverAlbum.albumAudioData[i];
				var item = await CreateItem();
				// Stops building if the mediator is destroyed or no widget was made; the content
				// is still sized for the cards built so far.
				if (Destroyed || item == null) break;
				var isSelect = mediaData.audioID == _curMediaId;
				item.InitAudio(mediaData.audioName, mediaData.audioID, _albumID, _albumName, mediaData.GetCoverUrl(),
					mediaData.audioName,
					mediaData.CheckIsNeedVip() && _ageReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_albumID),
					isSelect, _downloadItem,
					OnClickItem, OnClickDownloadWidget, StartDownload, DownloadComplete, coverTexture2D);
				if (isSelect)
				{
					_lastItemWidget = item;
				}

				_itemList.Add(item);
				if (i > 8 && count >= 3)
				{
					await UniTask.Delay(50, false, PlayerLoopTiming.Update);
					if (Destroyed) break;
					count = 0;
				}
				else
				{
					await UniTask.CompletedTask;
					if (Destroyed) break;
				}
			}

			// Three cards per row at 340 units each, 310 cell plus 30. For example, 7 cards give
			// ceil(7/3) = 3 rows and a height of 1020, and vertical scrolling turns on only above
			// three rows.
			var rowCount = Mathf.CeilToInt(_itemList.Count / 3f);
			_view.Content_RectTransform.sizeDelta = new Vector2(0, rowCount * (310 + 30));
			_view.ScrollView_ScrollRect.vertical = rowCount > 3;
		}

		//创建绘本菜单
		private async void CreatePicBookMenu()
		{
			var serverAlbum = _ageReadingCommonProxy.GetAudioAlbumInfo(_albumID);
			int count = 0;
			for (int i = 0; i < serverAlbum.albumAudioData.Length; i++)
			{
				count++;
				var mediaData = serverAlbum.albumAudioData[i];
				var item = await CreateItem();
				if (Destroyed || item == null) break;
				var isSelect = mediaData.audioID == _curMediaId;
				item.InitPicBook(mediaData.audioName, mediaData.audioID, _albumID, mediaData.GetCoverUrl(),
					mediaData.audioName,
					mediaData.CheckIsNeedVip() && _ageReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_albumID),
					isSelect, _downloadItem,
					OnClickItem, OnClickDownloadWidget, StartDownload, DownloadComplete);
				if (isSelect)
				{
					_lastItemWidget = item;
				}

				_itemList.Add(item);
				if (i > 8 && count >= 3)
				{
					await UniTask.Delay(50, false, PlayerLoopTiming.Update);
					if (Destroyed) break;
					count = 0;
				}
				else
				{
					await UniTask.CompletedTask;
					if (Destroyed) break;
				}
			}

			var rowCount = Mathf.CeilToInt(_itemList.Count / 3f);
			_view.Content_RectTransform.sizeDelta = new Vector2(0, rowCount * (310 + 30));
			_view.ScrollView_ScrollRect.vertical = rowCount > 3;
		}

		/// <summary>
		/// Choosing a card moves the highlight and immediately enters that item.
		/// </summary>
		private void OnClickItem(ArDownloadItemBaseWidget item)
		{
			if (_lastItemWidget != null)
			{
				_lastItemWidget.SetChooseState(false);
			}

			item.SetChooseState(true);
			_lastItemWidget = item;
			EnterItem(item.MediaID);
		}

		//创建视频菜单
		async void CreateVideoMenu()
		{
			var serverAlbum = _ageReadingCommonProxy.GetAlbumMediaInfo(_albumID);
			int count = 0;
			for (int i = 0; i < serverAlbum.albumMediaData.Length; i++)
			{
				count++;
				var mediaData = serverAlbum.albumMediaData[i];
				var item = await CreateItem();
				if (Destroyed || item == null) break;
				var isSelect = mediaData.mediaID == _curMediaId;
				item.InitOther(mediaData.name, mediaData.mediaID, mediaData.coverUrl, mediaData.name,
					mediaData.CheckIsNeedVip() && _ageReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_albumID),
					isSelect, _downloadItem,
					OnClickItem, OnClickDownloadWidget, StartDownload, DownloadComplete);

				if (isSelect)
				{
					_lastItemWidget = item;
				}

				_itemList.Add(item);
				if (i > 8 && count >= 3)
				{
					await UniTask.Delay(50, false, PlayerLoopTiming.Update);
					if (Destroyed) break;
					count = 0;
				}
				else
				{
					await UniTask.CompletedTask;
					if (Destroyed) break;
				}
			}

			var rowCount = Mathf.CeilToInt(_itemList.Count / 3f);
			_view.Content_RectTransform.sizeDelta = new Vector2(0, rowCount * (310 + 30));
			_view.ScrollView_ScrollRect.vertical = rowCount > 3;
		}

		/// <summary>
		/// Waits one Update frame, instantiates the card prefab under ContentView and registers it
		/// as a widget of this mediator.
		/// </summary>
		private async UniTask<ArDownloadItemBaseWidget> CreateItem()
		{
			await UniTask.Yield(PlayerLoopTiming.Update);
			return AddWidget<ArDownloadItemBaseWidget>(UnityEngine.Object.Instantiate(_prefabItem, _view.ContentView.transform).transform);
		}

		/// <summary>
		/// Every type except the first two, video included, uses the "other" card prefab.
		/// </summary>
		private string GetItemPath()
		{
			switch (_type)
			{
				case AgeReadingProxy.PlayModuleType.音频:
					return "agereading.seg/prefab/maincontentitem_normal_audio.prefab";
				case AgeReadingProxy.PlayModuleType.绘本:
					return "agereading.seg/prefab/maincontentitem_normal_picturebook.prefab";
				default:
					return "agereading.seg/prefab/maincontentitem_normal_other.prefab";
			}
		}

		private void OnClickDownloadWidget(ARDownloadWidget widget)
		{
			_curClickDownloadWidget = widget;
		}

		//开始下载
		private void StartDownload(ARDownloadWidget widget)
		{
			// The Contains check keeps the pool free of duplicates when a start is reported twice.
			if (_downloadingPool.Contains(widget) == false)
			{
				_downloadingPool.Add(widget);
			}
		}

		//下载完成
		private void DownloadComplete(ARDownloadWidget widget, bool isSuc)
		{
			// Enters only once no download is pending and the last one succeeded. With A and B in
			// the pool: A succeeds and B remains, so nothing happens; B then succeeds, the pool is
			// empty, and B's id is entered. If B fails instead, nothing is entered.
			if (_isShow == false)
			{
				return;
			}

			if (_downloadingPool.Contains(widget) == false)
			{
				return;
			}

			var id = widget.MediaID;
			_downloadingPool.Remove(widget);

			if (isSuc && _downloadingPool.Count == 0)
			{
				EnterItem(id);
			}
		}

		/// <summary>
		/// _isShow is cleared first, so completions or audio notices arriving after this call are
		/// ignored; the id is then broadcast through the facade.
		/// </summary>
		private void EnterItem(string id)
		{
			_isShow = false;
			SendNotification("agereadingcmds_close_download_view");
			AppCore.UI.Hide(Main.UIs.WndARDownloadView);
			AppCore.Facade.SendNotification("agereadingcmds_onclick_download_item", id);
			if (ChineseCharacterUtility.IsOpenBackButton())
			{
				App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
			}
		}
	}
}
