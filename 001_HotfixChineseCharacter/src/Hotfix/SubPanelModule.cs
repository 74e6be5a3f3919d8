/*
 * Builds the scrolling list of game or story items inside an existing panel. InitWithPanelType
 * must run first: it picks the child nodes, layout proxy and item prefabs for the panel type, and
 * passes the prefab widths to the layout proxy. InitCreatItem then asks that proxy for the total
 * length and for each item's size and position. It instantiates the matching prefab per index and
 * binds it to the config entry with the same index. The resulting item list feeds click routing,
 * download-state refresh, on-screen activation and icon loading.
 */
using System;
using System.Collections.Generic;
using Hotfix.Download;
using Hotfix.Download.UI;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix
{
	public class SubPanelModule : BlockMediator
	{
		public new const string NAME = "SubPanelModule";

		Transform _itemHolder;
		RectTransform _panelBG;
		GameDataProxy.PanelType _panelType;

		public Transform panelTransform => _itemHolder.parent;

		List<ItemObjBase> _itemObjBases;
		
		public List<ItemObjBase> ItemObjBases => _itemObjBases;

		SubPanelTypesettingProxyBase _typesettingProxy;
		
		GameObject _bigPrefab;
		GameObject _smallPrefab;
		
		public SubPanelModule() : base(NAME)
		{
			
		}
		
		/// <summary>
		/// This mediator registers no proxies, commands or notices of its own; it is driven by
		/// direct calls.
		/// </summary>
		public override List<IProxy> RegisterProxies()
		{
			return null;
		}

		public override Dictionary<string, Type> RegisterCommandTypes()
		{
			return null;
		}

		public override List<string> ListenNotices()
		{
			return null;
		}

		public override void HandleNotices(string name, object[] args)
		{
			
		}

		public override void OnRegister()
		{
			
		}
		
		protected override void OnRemoved()
		{
			
		}
		
		/// <summary>
		/// 添加到panel现有结构中，需要在初始化item前做一次判断
		/// </summary>
		/// <param name="panelType"></param>
		/// <param name="subpackagePanelTransform"></param>
		public void InitWithPanelType(GameDataProxy.PanelType panelType, Transform subpackagePanelTransform)
		{
			_panelType = panelType;
			_itemObjBases = new List<ItemObjBase>();
			switch (_panelType)
			{
				case GameDataProxy.PanelType.Game:
					_itemHolder = subpackagePanelTransform.Find("生活启蒙/Content");
					_panelBG = subpackagePanelTransform.Find("生活启蒙/底版").GetComponent<RectTransform>();
					_typesettingProxy = AppCore.Facade.GetProxy<GamePanelTypesettingProxy>(GamePanelTypesettingProxy.NAME);
					_bigPrefab = AppCore.Res.Load<GameObject>("main/prefab/ui/game/gamebigitem.prefab").Result;
					_smallPrefab = AppCore.Res.Load<GameObject>("main/prefab/ui/game/gamesmallitem.prefab").Result;
					break;
				case GameDataProxy.PanelType.Story:
					_itemHolder = subpackagePanelTransform.Find("互动故事/Content");
					_panelBG = subpackagePanelTransform.Find("互动故事/底版").GetComponent<RectTransform>();
					_typesettingProxy = AppCore.Facade.GetProxy<StoryPanelTypesettingProxy>(StoryPanelTypesettingProxy.NAME);
					_bigPrefab = AppCore.Res.Load<GameObject>("main/prefab/ui/story/storybigitem.prefab").Result;
					_smallPrefab = AppCore.Res.Load<GameObject>("main/prefab/ui/story/storysmallitem.prefab").Result;
					break;
			}

			// Widths are read from the prefab rects before any layout, because the proxy computes
			// column positions from them.
			_typesettingProxy.bigItemWidth = _bigPrefab.GetComponent<RectTransform>().rect.size.x;
			_typesettingProxy.smallItemWidth = _smallPrefab.GetComponent<RectTransform>().rect.size.x;
		}
		
		public void InitCreatItem(int count)
		{
			//排列item
			_typesettingProxy.Init(count);
			// Init is called before GetLength because the length depends on the column groups
			// built there.
			float length = _typesettingProxy.GetLength();
			//item父节点长度变更
			Vector2 parentSize = _itemHolder.GetComponent<RectTransform>().sizeDelta;
			// Content and background both take the computed length, so the scroll area and its
			// backdrop have the same width.
			_itemHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(length,parentSize.y);
			//panel背景大小变更
			Vector2 panelBgSize = _panelBG.GetComponent<RectTransform>().sizeDelta;
			_panelBG.GetComponent<RectTransform>().sizeDelta = new Vector2(length,panelBgSize.y);
			
			GameConfigProxy gameConfigProxy = AppCore.Facade.GetProxy<GameConfigProxy>(GameConfigProxy.NAME);
			StoryConfigProxy storyConfigProxy = AppCore.Facade.GetProxy<StoryConfigProxy>(StoryConfigProxy.NAME);
			
			//布置点击item后具体对应的子包ID
			for (int i = 0; i < count; i++)
			{
				ItemSize size = _typesettingProxy.GetItemSize(i);
				Vector2 pos = _typesettingProxy.GetPos(i);
				GameObject obj = null;
				// The size from the layout proxy decides the prefab. The panel type decides which
				// widget type wraps it and whether the ID comes from the game or story config,
				// both looked up by the same index i.
				if (size == ItemSize.Big)
				{
					obj = GameObject.Instantiate(_bigPrefab,_itemHolder);
					if (_panelType == GameDataProxy.PanelType.Game)
					{
						GameBigItemObj bigItemObj = AddWidget<GameBigItemObj>(obj.transform);
						string panelItemID = gameConfigProxy.GetGameConfig(i).PANELITEMID;
						bigItemObj.Init(panelItemID);
						_itemObjBases.Add(bigItemObj);
					}
					else if (_panelType == GameDataProxy.PanelType.Story)
					{
						StoryBigItemObj bigItemObj = AddWidget<StoryBigItemObj>(obj.transform);
						string id = storyConfigProxy.GetStoryConfig(i).ID;
						bigItemObj.Init(id);
						_itemObjBases.Add(bigItemObj);
					}
				}
				else if (size == ItemSize.Small)
				{
					obj = GameObject.Instantiate(_smallPrefab,_itemHolder);
					if (_panelType == GameDataProxy.PanelType.Game)
					{
						GameSmallItemObj smallItemObj = AddWidget<GameSmallItemObj>(obj.transform);
						string panelItemID = gameConfigProxy.GetGameConfig(i).PANELITEMID;
						smallItemObj.Init(panelItemID);
						_itemObjBases.Add(smallItemObj);
					}
					else if (_panelType == GameDataProxy.PanelType.Story)
					{
						StorySmallItemObj smallItemObj = AddWidget<StorySmallItemObj>(obj.transform);
						string id = storyConfigProxy.GetStoryConfig(i).ID;
						smallItemObj.Init(id);
						_itemObjBases.Add(smallItemObj);
					}
				}
				// Position is applied after instantiation, as an anchored position relative to the
				// content node.
				obj.GetComponent<RectTransform>().anchoredPosition = pos;
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			GameObject clickObj = eventData.rawPointerPress;
			if (clickObj != null)
			{
				ItemObjBase item = null;
				foreach (ItemObjBase itemObj in _itemObjBases)
				{
					// Only an exact match between the pressed object and an item's root object
					// counts, so a press on a child object finds nothing and the click is ignored.
					// If several items matched, the last would win.
					if (itemObj.gameObject == clickObj)
						item = itemObj;
				}
				if (item == null)
					return;
				item.OnClick();
			}
		}
		
		public void UpdateItemsDownloadState()
		{
			if (_itemObjBases == null) return;
			foreach (ItemObjBase item in _itemObjBases)
			{
				if(item == null) continue;
				item.UpdateDownloadedState();
			}
		}

		public void UpdateItemsActive()
		{
			if (_itemObjBases == null) return;
			foreach (ItemObjBase item in _itemObjBases)
			{
				if(item == null) continue;
				// Active state changes only when it differs from IsInScreen, so off-screen items
				// are deactivated and re-enabled as they scroll back into view.
				if (item.IsInScreen() && !item.gameObject.activeSelf)
				{
                    item.gameObject.SetActive(true);
				}
                else if (!item.IsInScreen() && item.gameObject.activeSelf)
                {
                    item.gameObject.SetActive(false);
                }
			}
		}
		
		public void AddIconInfos()
		{
			if (_itemObjBases.Count == 0) return;

			List<AniIconInfo> tableList = new List<AniIconInfo>();
			for (int i = 0; i < _itemObjBases.Count; i++)
			{
				var item = _itemObjBases[i];
				AniIconInfo aniIconInfo = new AniIconInfo();
				Image image = item.IconImage;
				// Icons whose object name already contains "IconLoaded" are skipped, so repeated
				// calls queue only the icons still pending.
				if (image.gameObject.name.Contains("IconLoaded")) continue;
				aniIconInfo.iconImage = image;
				aniIconInfo.iconLocalPath = PathManager.GetLocalIconPath(item.PanelItemID,item.PanelType,item.ItemSize);
				aniIconInfo.iconServePath = PathManager.GetServeIconPath(item.PanelItemID,item.PanelType,item.ItemSize);
				// aniIconInfo is declared inside the loop, so each lambda captures its own entry
				// rather than the last one.
				aniIconInfo.iconGetTargetUrl = (s,action) =>
				{
					XPIDownloadTool.GetUrl(action,aniIconInfo.iconServePath);
				};
				aniIconInfo.aniGetTargetUrl = (s,action) =>
				{
					XPIDownloadTool.GetUrl(action,aniIconInfo.aniServePath);
				};
				
				aniIconInfo.aniPrefabName = item.PanelItemID;
				tableList.Add(aniIconInfo);
			}

			XPI.Log.Info("添加icon加载个数："+tableList.Count);
			AniIconLoaderProxy aniIconLoaderProxy = AppCore.Facade.GetProxy<AniIconLoaderProxy>(AniIconLoaderProxy.NAME);
			// The callback shows the static icon image only when the animation failed to load. It
			// turns off the defaultIcon placeholder next to it in either case.
			aniIconLoaderProxy.AddWaitLoadIconList(tableList, (Image image,bool successLoadAni) =>
			{
				//成功加载spi动画的情况下，隐藏初始化加载icon img
				Transform defaultIcon = image.transform.parent.Find("defaultIcon");
				image.enabled = !successLoadAni;
				if (defaultIcon != null)
				{
					defaultIcon.GetComponent<Image>().enabled = false;
				}
			});
		}
	}
}
