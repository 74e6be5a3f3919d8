/*
 * One history tile for a single checkpoint. A free tile (checkpoint 1, or any tile for a VIP user)
 * shows the normal state and sets ParentDownloadState.下载完成. Any other tile shows the no-pay
 * overlay and stays at None, which blocks clicks. The progress and completion methods take a
 * checkpoint and act only when it matches, so a caller can send them to every tile. Selection and
 * clicks are ignored while a download is waiting or running.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
	public class HistoryItemWidget : BaseWidget
	{
		public Button Item_Button { get; private set; }
		
		public GameObject TitleObj { get; private set; }
		public TextMeshProUGUI Title_Text { get; private set; }
		public RectTransform Title_Rect { get; private set; }
		
		public GameObject SelectedObj { get; private set; }
		public GameObject DownloadObj { get; private set; }
		public GameObject NoPayObj { get; private set; }
		
		private ItemPressWidget _downloadWidget;

		private Action<HistoryItemWidget> _onClickCallback;
		private GameProxy _gameProxy;

		private int _checkpoint;
		public int Checkpoint => _checkpoint;
		
		private bool _isChoose;
		public bool IsChoose => _isChoose;

		private ParentDownloadState _downloadState;

		/// <summary>
		/// The flag is set in Init and RefreshItem and reused by ReInit, so a VIP change takes
		/// effect only after one of the first two runs.
		/// </summary>
		public bool isFreeItem;

		protected HistoryItemWidget(Transform trans) : base(trans)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			
			_downloadWidget = AddWidget<ItemPressWidget>(DownloadObj.transform);

			Item_Button.onClick.AddListener(OnClickItem);
		}

		protected override void OnDispose()
		{
			base.OnDispose();

			Item_Button.onClick.RemoveAllListeners();
		}

		protected override void InitFinder()
		{
			base.InitFinder();

			Item_Button = transform.GetComponent<Button>();
			
			TitleObj = BaseView.FindObject("标题/Title", transform);
			Title_Text = TitleObj.GetComponent<TextMeshProUGUI>();
			Title_Rect = TitleObj.GetComponent<RectTransform>();
			
			SelectedObj = BaseView.FindObject("normalTip/选中", transform);
			DownloadObj = BaseView.FindObject("noDownload", transform);
			NoPayObj = BaseView.FindObject("noPay", transform);
		}

		public void Init(int checkpoint, GameProxy gameData, bool choose = false)
		{
			_checkpoint = checkpoint;
			_gameProxy = gameData;
			_downloadState = ParentDownloadState.None;
			
			_downloadWidget.Reset();
			_isChoose = choose;
			// Example: for a non-VIP user, checkpoint 1 is free and checkpoint 6 is not.
			isFreeItem = checkpoint == 1 || _gameProxy.IsVip();
			if (isFreeItem)
			{
				ShowNormalState();
			}
			else
			{
				ShowNoPayState();
			}
			this.gameObject.SetActive(true);
		}
		
		/// <summary>
		/// This follows the same rule as the course tile. A partial reset affects only a selected
		/// tile that is not waiting or downloading, and a full reset affects every tile.
		/// </summary>
		public void ReInit(bool total = true)
		{
			if (!total)
			{
				if (_downloadState == ParentDownloadState.下载中 || _downloadState == ParentDownloadState.等待下载 || !_isChoose)
				{
					return;
				}
			}
			_downloadState = ParentDownloadState.None;
			_downloadWidget.Reset();
			_isChoose = false;
			
			if (isFreeItem)
			{
				ShowNormalState();
			}
			else
			{
				ShowNoPayState();
			}
		}

		/// <summary>
		/// Unlike ReInit, this always resets the tile and works out isFreeItem again from the
		/// current VIP state.
		/// </summary>
		public void RefreshItem()
		{
			_downloadState = ParentDownloadState.None;
			_downloadWidget.Reset();
			_isChoose = false;
			isFreeItem = _checkpoint == 1 || _gameProxy.IsVip();
			if (isFreeItem)
			{
				ShowNormalState();
			}
			else
			{
				ShowNoPayState();
			}
		}

		public void HideItem()
		{
			gameObject.SetActive(false);
		}
		
		public void SetOnClickCallback(Action<HistoryItemWidget> callback)
		{
			_onClickCallback = callback;
		}
		
		public void Selected(bool select)
		{
			// Requests are ignored while a download is queued or running. The page's _sList may
			// still change for this tile.
			if (_downloadState == ParentDownloadState.下载中 || _downloadState == ParentDownloadState.等待下载)
			{
				return;
			}
			_isChoose = select;
			SelectedObj.SetActive(select);
		}
		
		private void ShowNoPayState()
		{
			ChangePayState(true);

			_downloadWidget.InitHistory(_checkpoint, false, false);
		}

		private void ChangePayState(bool pay)
		{
			NoPayObj.SetActive(pay);
		}

		private void ShowNormalState()
		{
			ChangePayState(false);
			SelectedObj.SetActive(false);
			_downloadState = ParentDownloadState.下载完成;

			_downloadWidget.InitHistory(_checkpoint, false, true);

			if (_downloadState == ParentDownloadState.未下载)
			{
				UpdateState();
			}
		}

		/// <summary>
		/// This sets the waiting state regardless of the current state and does not clear
		/// _isChoose. UpdateWaitDownloadState does both differently.
		/// </summary>
		public void UpdateState()
		{
			_downloadState = ParentDownloadState.等待下载;
			_downloadWidget.UpdateWaitDownloadState();

			SelectedObj.SetActive(false);
		}

		public void UpdateWaitDownloadState()
		{
			SelectedObj.SetActive(false);
			_isChoose = false;
			if (_downloadState==ParentDownloadState.未下载)
			{
				_downloadState = ParentDownloadState.等待下载;
				_downloadWidget.UpdateWaitDownloadState();
			}
		}
		
		public void UpdateOLDownloadPress(int checkpoint, float value)
		{
			// The checkpoint filter lets one broadcast reach every tile while only the matching
			// tile updates.
			if (_checkpoint == checkpoint)
			{
				_downloadWidget.UpdateDownloadPress(value);
				_downloadState = ParentDownloadState.下载中;
			}
		}

		public void OLDownloadComplete(int checkpoint, bool suc)
		{
			if (_checkpoint == checkpoint)
			{
				if (suc)
				{
					_downloadWidget.DownloadComplete();
					_downloadState = ParentDownloadState.下载完成;
				}
				else
				{
					// On failure, a full ReInit restores the tile to the normal or no-pay state
					// from its cached free status.
					ReInit();
				}
			}
		}

		private void OnClickItem()
		{
			// A None state (the no-pay display) or a non-free tile without a logged-in account
			// only logs an error. No callback runs.
			if (_downloadState == ParentDownloadState.None || (!isFreeItem && !_gameProxy.IsLoginAccount()))
			{
				XPI.Log.Error("bblog 提示开通vip");
				return;
			}

			if (_downloadState == ParentDownloadState.下载中 || _downloadState == ParentDownloadState.等待下载)
			{
				return;
			}

			_onClickCallback?.Invoke(this);
		}
	}
}
