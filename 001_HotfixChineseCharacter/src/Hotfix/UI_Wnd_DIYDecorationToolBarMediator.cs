/*
 * Drives the decoration toolbar of the DIY workshop, where three type buttons switch between
 * brush, stamp and decal items in a horizontal scroll list. InitUI loads a gray material, selects
 * the brush type silently and slides the bar up. After that, ItemShowAndReady plays any unlock
 * animation, and InitItemIntraction gives each item its press and release handlers. Every type
 * switch reuses one pooled item list, growing it through CreateItems and hiding any surplus
 * entries. The proxy's isOneFinger flag blocks type switching from a click until the new items are
 * ready, and the two unlock flags keep scrolling off while an unlock show runs.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using static Hotfix.Audio;
using Babybus.Evo.Product;
using Babybus.Evo.Product.Ads;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;
using Coro = ILRuntime.Redstone.Coro;
using CoroutineID = ILRuntime.Redstone.ILRSCoroutine.CoroutineID;
using Task = System.Threading.Tasks.Task;
using static Hotfix.VehicleWorld.DIYDecorationToolBarProxy;
using static Hotfix.VehicleWorld.LoadAssetsDataProxy;

namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_DIYDecorationToolBarMediator : ViewMediator
    {
		public const string NAME = "UI_Wnd_DIYDecorationToolBarMediator";
		private readonly UI_Wnd_DIYDecorationToolBarView _view;
        private DIYWorkshopProxy _workshopProxy;
        private EventStatisticsProxy _eventStatisticsProxy;
        private ResManagerProxy _resProxy;
        private DIYDecorationTypeBtnWidget[] _typeButtons;
        /// <summary>
        /// Anchored Y of the bar at rest, read once in OnInitData. The bar's shown position is this
        /// value plus 400, and its hidden position is this value.
        /// </summary>
        private float _originPosY;
        public Material grayMat;
        private DIYDecorationToolBarProxy _decorationProxy;
        /// <summary>
        /// Starts as Spray, which none of the three buttons uses, so the first
        /// TypeButtonOnClick(Brush) from InitUI gets past the same-type check.
        /// </summary>
        private DecorationType _decorationType = DecorationType.Spray;
        /// <summary>
        /// Pooled widgets shared by all three types. The pool only grows, and entries past the
        /// current type's count are deactivated.
        /// </summary>
        private List<DIYDecorationItemWidget> _items = new List<DIYDecorationItemWidget>();
        /// <summary>
        /// Holds one collider name per type, either ShellCollider or WheelCollider.
        /// CheckIsHitTarget reads only index 0, so a type switch must fill the list before any drop
        /// is tested.
        /// </summary>
        private List<string> _checkHitStrList = new List<string>();
        private SArea _area;
        private CoroutineID _coroutineID;
        /// <summary>
        /// Holds the most recent ItemShowAndReady coroutine, so that OnRemoved can remove it from
        /// the area.
        /// </summary>
        private CoroutineID _showCoroutineID;
        /// <summary>
        /// This flag and isPlayUnlockMapProp are the two unlock-show flags. While either is true,
        /// GetIsNotUnlockPerform returns false and the scroll list stays disabled.
        /// </summary>
        public bool isPlayUnLockCoinProp;
        public bool isPlayUnlockMapProp;
        private string _avoidKey;
        private RectTransform _rect;
        /// <summary>
        /// A type switch calls UnselectStatus on this item before the list is rebuilt.
        /// </summary>
        public DIYDecorationItemWidget curSelectedItem;
        public UI_Wnd_DIYDecorationToolBarMediator(object viewComponent)
			: base(NAME, viewComponent)
		{
			// The cast uses as, so a component of another type leaves _view null.
			_view = viewComponent as UI_Wnd_DIYDecorationToolBarView;
        }
		protected override void OnRegistered()
		{
		}

		/// <summary>
		/// Undoes InitUI: the banner ad hidden there is shown again at the top position. Coroutines
		/// started in _area are removed, so they don't run on after the mediator is removed.
		/// </summary>
		protected override void OnRemoved()
		{
			BannerAD.Show(ADPosition.上);
			if (_coroutineID != null)
			{
				_area.Coroutine.Remove(_coroutineID);
            }

            if (_showCoroutineID != null)
            {
                _area.Coroutine.Remove(_showCoroutineID);
            }
        }


		/// <summary>
		/// These names must match the case labels in HandleNotices.
		/// </summary>
		public override List<string> ListenNotices()
		{
			var notes = new List<string>();
			notes.Add("diyworkshopcmds_change_to_next_area");
			notes.Add("appcmd_show_coin_spend_effect");
			return notes;
		}

		public override void HandleNotices(string name, object[] args)
		{ 
			switch (name)
			{
				// Moving to the next area slides the bar back down to its resting Y.
				case "diyworkshopcmds_change_to_next_area":
					SetShowScrollBar(false);
                    break;
                // Each item re-evaluates its gray look after a coin spend.
                case "appcmd_show_coin_spend_effect":
					for (int i = 0; i < _items.Count; i++)
					{
						_items[i].ResetGray();
					}
                    break;
			}
		}

        /// <summary>
        /// Caches the rect, the DIYWorkShopArea area (created if absent) and four proxies. InitUI
        /// and the tweens use these fields. _originPosY is read here, before any tween moves the
        /// bar.
        /// </summary>
        public override void OnInitData()
        {
            _rect = _view.transform as RectTransform;
            _area = SGlobal.CurrentScene.GetOrCreateArea("DIYWorkShopArea");
            _workshopProxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>(nameof(DIYWorkshopProxy));
            _eventStatisticsProxy = AppCore.Facade.GetProxy<EventStatisticsProxy>(nameof(EventStatisticsProxy));
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>(nameof(ResManagerProxy));
            _decorationProxy = AppCore.Facade.GetProxy<DIYDecorationToolBarProxy>(nameof(DIYDecorationToolBarProxy));
            _originPosY = _rect.anchoredPosition.y;
        }

        public override void OnInitWidget()
        {
            InitUI();
        }

        /// <summary>
        /// Destroyed is checked after the await because the mediator may be removed while the
        /// material loads. Order matters here: buttons get their types before BindTypeButton and
        /// the first click. The item show coroutine starts only once the slide-in tween completes.
        /// </summary>
        private async void InitUI()
        {
	        BannerAD.Hide();
	        await LoadUIGrayMat();
	        if (Destroyed) return;
	        // The index order fixes each button's type: Paint is Brush, Stamp is Stamp and Decal
	        // is Decal.
	        _typeButtons = new[] { _view.PaintBtn_Widget, _view.StampBtn_Widget, _view.DecalBtn_Widget };
	        _typeButtons[0].SetButtonType(DecorationType.Brush);
	        _typeButtons[1].SetButtonType(DecorationType.Stamp);
	        _typeButtons[2].SetButtonType(DecorationType.Decal);
	        BindTypeButton();
	        // Selects brush without the click sound, voice or first-click statistic, and builds
	        // the items before the bar slides in.
	        TypeButtonOnClick(_typeButtons[0].ButtonType, false);
	        SetShowScrollBar(true, () =>
	        {
		        var isNeedShow = GetIsNeedShow();
		        _showCoroutineID = _area.Coroutine.Add(_area, ItemShowAndReady(isNeedShow));
	        });
        }

        /// <summary>
        /// Picks the unlock list by vehicle type: a Background vehicle checks brush unlocks, and
        /// any other type checks stamp unlocks. Returns true when that list is not empty.
        /// </summary>
        private bool GetIsNeedShow()
        {
	        bool isNeedShow = false;
	        if (_workshopProxy.CurrentDiyVehicle.type == DiyVehicleType.Background)
	        {
		        isNeedShow = SaveDataProxy.GetNeedShowUnlockList<BrushType>().Count > 0;
	        }
	        else
	        {
		        isNeedShow = SaveDataProxy.GetNeedShowUnlockList<StampType>().Count > 0;
	        }

	        return isNeedShow;
        }
        
        /// <summary>
        /// If the load returns null or the mediator is gone, grayMat stays as it was. Otherwise
        /// grayMat is a new Material copied from the loaded one, so changes to it leave the shared
        /// asset alone.
        /// </summary>
        public async Task LoadUIGrayMat()
        {
	        var path = "vehicleworld/ui/diyworkspace/material/uigray.mat";
	        IRes<Material> loadMat = await _resProxy.diyResManager.LoadAsync<Material>(path);
	        if (!Destroyed && loadMat != null)
		        grayMat = new Material(loadMat.Result);
        }
        
        private void BindTypeButton()
        {
	        
	        for (int i = 0; i < _typeButtons.Length; i++)
	        {
		        _typeButtons[i].SetClickCallback(TypeButtonOnClick);
	        }
        }

        /// <summary>
        /// DOKill first stops any running tween on the rect, so a show and a hide can't overlap.
        /// Both moves take 0.5 s with OutBack easing. The callback runs only on completion, so a
        /// tween killed by a later call never fires its callback.
        /// </summary>
        private void SetShowScrollBar(bool isShow, TweenCallback callback = null)
        {
	        _rect.DOKill();
	        if (isShow)
	        {
		        Sound.Play("vehicleworld/audio/sound/diy/sfxs6903017.ogg");
		        _rect.DOAnchorPos3DY(_originPosY + 400, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
		        {
			        callback?.Invoke();
		        });
	        }
	        else
	        {
		        _rect.DOAnchorPos3DY(_originPosY, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
		        {
			        callback?.Invoke();
		        });
	        }
        }
        
        /// <summary>
        /// Does nothing while that key is already playing, so repeated clicks don't restart the
        /// line.
        /// </summary>
        private static void PlayVoiceAudio(string key)
        {
	        var playbackInfo = Voice.GetInfo(key);
	        if(playbackInfo == null || !playbackInfo.IsPlaying)
		        Voice.Play(key);
        }
        
        /// <summary>
        /// The click is ignored when its type is already selected or while isOneFinger is set.
        /// Otherwise it takes the lock and disables scrolling, and InitItemIntraction releases both
        /// once the new items are ready. Steps in order: restyle the buttons, drop the current
        /// selection, set the hit collider, send statistics, rebuild items, then start
        /// ItemShowAndReady.
        /// </summary>
        private async void TypeButtonOnClick(DecorationType buttonType, bool isPlayAudio = true)
        {
	        if(_decorationType == buttonType) return;
	        if(_decorationProxy.isOneFinger) return;
	        _decorationProxy.isOneFinger = true;
	        _view.Items_ScrollRect.enabled = false;
	        _decorationType = buttonType;
	        var isNeedShowItem = false;
	        for (int i = 0; i < _typeButtons.Length; i++)
	        {
		        if (_typeButtons[i].ButtonType == buttonType)
		        {
			        _typeButtons[i].SelectedStatus();
		        }
		        else
		        {
			        _typeButtons[i].UnselectedStatus();
		        }
	        }

	        if (isPlayAudio)
	        {
		        Sound.Play("vehicleworld/audio/sound/diy/sfxs6903004.ogg");
	        }
	        
	        curSelectedItem?.UnselectStatus();
	        // The step button is turned off while the items change, and InitItemIntraction turns
	        // it back on.
	        SendNotification("diyworkshopcmds_set_click_step_button", false);
	        switch (buttonType)
	        {
		        case DecorationType.Brush:
			        _checkHitStrList.Clear();
			        _checkHitStrList.Add("ShellCollider");
			        if (isPlayAudio)
			        {
				        // The voice and first-click statistic come only with a real click; the
				        // enter-part statistic is sent either way.
				        _avoidKey = "$voice/vs6902009.ogg";
				        PlayVoiceAudio(_avoidKey);
				        _eventStatisticsProxy.SendCollectIsFirstClickType("车壳");
			        }
			        _eventStatisticsProxy.SendCollectEnterDecorationPart(DecorationType.Brush);
			        isNeedShowItem = SaveDataProxy.GetNeedShowUnlockList<BrushType>().Count > 0;
			        await InitPaintItems();
			        
			        break;
		        case DecorationType.Stamp:
			        _checkHitStrList.Clear();
			        _checkHitStrList.Add("WheelCollider");
			        if (isPlayAudio)
			        {
				        _avoidKey = "$voice/vs6902010.ogg";
				        PlayVoiceAudio(_avoidKey);
				        _eventStatisticsProxy.SendCollectIsFirstClickType("车轮");
			        }
			        _eventStatisticsProxy.SendCollectEnterDecorationPart(DecorationType.Stamp);
			        isNeedShowItem = SaveDataProxy.GetNeedShowUnlockList<StampType>().Count > 0;
			        await InitStampItems();
			        break;
		        // Decal drops are tested against the same WheelCollider, and use the same voice,
		        // as stamps.
		        case DecorationType.Decal:
			        _checkHitStrList.Clear();
			        _checkHitStrList.Add("WheelCollider");
			        if (isPlayAudio)
			        {
				        _avoidKey = "$voice/vs6902010.ogg";
				        PlayVoiceAudio(_avoidKey);
				        _eventStatisticsProxy.SendCollectIsFirstClickType("车轮");
			        }
			        _eventStatisticsProxy.SendCollectEnterDecorationPart(DecorationType.Decal);
			        isNeedShowItem = SaveDataProxy.GetNeedShowUnlockList<DecalType>().Count > 0;
			        await InitDecalItems();
			        break;
	        }

	        // The awaits above may outlive the mediator, so the method stops before touching items
	        // or starting a coroutine.
	        if (Destroyed) return;
	        for (int i = 0; i < _items.Count; i++)
	        {
		        _items[i].SetIconSiblingBack();
	        }
	        
	        SendNotification("appcmd_hide_guide");
	        // The coroutine is tied to _area, so OnRemoved can remove it by id.
	        _showCoroutineID = _area.Coroutine.Add(_area, ItemShowAndReady(isNeedShowItem));

	        AppCore.Facade.SendNotification("diydecorationcmds_begin_operate");
	        AppCore.Facade.SendNotification("diydecorationcmds_end_operate");
        }

        /// <summary>
        /// With pending unlocks, it marks the map unlock show and plays UnlockPropShow on every
        /// item. It then waits 0.1 s, enables input, and clears the flag 1.5 s later, so scrolling
        /// can return 1.6 s after start. Scrolling follows GetIsNotUnlockPerform both before and
        /// after. Without pending unlocks, input is enabled at once.
        /// </summary>
        IEnumerator ItemShowAndReady(bool isNeedShowItem)
        {
	        if (isNeedShowItem)
	        {
		        isPlayUnlockMapProp = true;
		        if (GetIsNotUnlockPerform())
		        {
			        _view.Items_ScrollRect.enabled = true;
		        }
		        else
		        {
			        _view.Items_ScrollRect.enabled = false;
		        }
		        

		        for (int i = 0; i < _items.Count; i++)
		        {
			        _items[i].UnlockPropShow();
		        }
		        yield return Coro.Wait(0.1f);
		        
		        InitItemIntraction();
		        yield return Coro.Wait(1.5f);
		        isPlayUnlockMapProp = false;
		        if (GetIsNotUnlockPerform())
		        {
			        _view.Items_ScrollRect.enabled = true;
		        }
		        else
		        {
			        _view.Items_ScrollRect.enabled = false;
		        }
	        }
	        else
	        {
		        InitItemIntraction();
	        }
        }
        
        /// <summary>
        /// Releases the isOneFinger lock taken in TypeButtonOnClick, and enables scrolling unless
        /// an unlock show is playing. Then it attaches this mediator and the ItemDown/ItemUp
        /// handlers to every pooled item, hidden ones included.
        /// </summary>
        private void InitItemIntraction()
        {
	        _decorationProxy.isOneFinger = false;
	        if (GetIsNotUnlockPerform())
	        {
		        _view.Items_ScrollRect.enabled = true;
	        }
	        

	        for (int i = 0; i < _items.Count; i++)
	        {
		        _items[i].SetMediator(_view, this);
		        _items[i].SetHandleEvent(ItemDown, ItemUp);
	        }

	        SendNotification("diyvehiclecmds_judge_show_step_btn");
	        SendNotification("diyworkshopcmds_set_click_step_button", true);
        }

        /// <summary>
        /// True only when neither the coin unlock show nor the map unlock show is playing.
        /// </summary>
        public bool GetIsNotUnlockPerform()
        {
	        return !isPlayUnLockCoinProp && !isPlayUnlockMapProp;
        }

        /// <summary>
        /// The pool is sized from the BrushType names without None, but InitPaint fills only as
        /// many items as the show-order list holds and hides the rest. After a 1 ms delay the list
        /// scrolls back to its left end, and then the items are broadcast for this prop type.
        /// </summary>
        private async Task InitPaintItems()
        {
            await CreateItems(Utility.GetEnumTypeNamesWithoutNone<BrushType>().Count);
            await InitPaint();
            await Task.Delay(1);
            if (!Destroyed)
	            _view.Items_ScrollRect.horizontalNormalizedPosition = 0f;
            SendNotification("diydecorationcmds_init_items", MapItemProxy.AllPropType.刷子, _items);
        }

        /// <summary>
        /// Keeps only stamps listed in gameUseStampType, in show order, and sizes the pool to that
        /// count. For example, 8 ordered stamps with 5 in use give 5 shown items.
        /// </summary>
        private async Task InitStampItems()
        {
	        var mapItemProxy = AppCore.Facade.GetProxy<MapItemProxy>(nameof(MapItemProxy));
	        var orderList = _workshopProxy.GetPropShowOrder<StampType>(MapItemProxy.AllPropType.印章);
	        List<DIYWorkshopProxy.UIItemData<StampType>> useList = new List<DIYWorkshopProxy.UIItemData<StampType>>();
	        for (int i = 0; i < orderList.Count; i++)
	        {
		        if(mapItemProxy.gameUseStampType.Contains(orderList[i].type))
			        useList.Add(orderList[i]);
	        }
            await CreateItems(useList.Count);
            await InitStamp(useList);
            await Task.Delay(1);
            if (!Destroyed)
	            _view.Items_ScrollRect.horizontalNormalizedPosition = 0f;
	        SendNotification("diydecorationcmds_init_items", MapItemProxy.AllPropType.印章, _items);
        }

        private async Task InitDecalItems()
        {
            await CreateItems(Utility.GetEnumTypeNamesWithoutNone<DecalType>().Count);
            await InitDecal();
            await Task.Delay(1);
            if (!Destroyed)
	            _view.Items_ScrollRect.horizontalNormalizedPosition = 0f;
            SendNotification("diydecorationcmds_init_items", MapItemProxy.AllPropType.贴纸, _items);
        }

        /// <summary>
        /// Items past the end of the brush list are deactivated. The rest load their look in
        /// parallel, and Task.WhenAll waits for all of them.
        /// </summary>
        private async Task InitPaint()
        {
	        var brushes = _workshopProxy.GetPropShowOrder<BrushType>(MapItemProxy.AllPropType.刷子);
            List<Task> showTasks = new List<Task>();
	        for (int i = 0; i < _items.Count; i++)
	        {
		        if (i < brushes.Count)
		        {
			        showTasks.Add(_items[i].ShowPaint(brushes[i].type, brushes[i].isUnlock, brushes[i].cost, grayMat));
			        _items[i].SetPropType(MapItemProxy.AllPropType.刷子);
		        }
		        else
		        {
			        _items[i].gameObject.SetActive(false);
		        }
	        }
            await Task.WhenAll(showTasks);
        }

        private async Task InitStamp(List<DIYWorkshopProxy.UIItemData<StampType>> stamps)
        {
	        List<Task> showTasks = new List<Task>();
	        for (int i = 0; i < _items.Count; i++)
	        {
		        if (i < stamps.Count)
		        {
			        showTasks.Add(_items[i].ShowStamp(stamps[i].type, stamps[i].isUnlock, stamps[i].cost, grayMat));
			        _items[i].SetPropType(MapItemProxy.AllPropType.印章);
		        }
		        else
		        {
			        _items[i].gameObject.SetActive(false);
		        }
	        }
	        await Task.WhenAll(showTasks);
        }

        private async Task InitDecal()
        {
	        var displayDecalData = _workshopProxy
		        .GetPropShowOrder<DecalType>(MapItemProxy.AllPropType.贴纸);
            List<Task> showTasks = new List<Task>();
            for (int i = 0; i < _items.Count; i++)
            {
	            if (i < displayDecalData.Count)
	            {
		            showTasks.Add(_items[i].ShowDecal
			            (displayDecalData[i].type, displayDecalData[i].isUnlock, displayDecalData[i].cost, grayMat));
		            _items[i].SetPropType(MapItemProxy.AllPropType.贴纸);
	            }
	            else
	            {
		            _items[i].gameObject.SetActive(false);
	            }
            }
            await Task.WhenAll(showTasks);
        }
        
        /// <summary>
        /// Grows the pool to length but never shrinks it. With 6 items and a length of 9, offset is
        /// 3, so three copies are added under Content. A length of 4 gives an offset of -2 and
        /// nothing changes. New copies start inactive.
        /// </summary>
        private async Task CreateItems(int length)
        {
	        if (_items == null)
	        {
		        _items = new List<DIYDecorationItemWidget>();
	        }
	        int offset = length - _items.Count;
	        GameObject item = await LoadItemPrefab();
	        if (!Destroyed && offset > 0 && null != item)
	        {
		        for (int i = 0; i < offset; i++)
		        {
			        GameObject go = UnityEngine.Object.Instantiate(item, _view.Content.transform);
			        go.SetActive(false);
			        DIYDecorationItemWidget widget = this.AddWidget<DIYDecorationItemWidget>(go.transform);
			        _items.Add(widget);
		        }
	        }
        }

        /// <summary>
        /// Returns null when the load result is null, and CreateItems then creates nothing.
        /// </summary>
        private async Task<GameObject> LoadItemPrefab()
        {
	        IRes<GameObject> loadItemPrefab = await _resProxy.diyResManager.LoadAsync<GameObject>("vehicleworld/prefab/diyworkshop/decoration/diydecorationitem.prefab");
	        return loadItemPrefab?.Result;
        }
        
        /// <summary>
        /// Only an available item is selected, enlarged and given a sound. The audio-tip cancel
        /// notice is sent on every press.
        /// </summary>
        public void ItemDown(DIYDecorationItemWidget itemWidget)
        {
	        // 仅在可用情况下使用
	        if (itemWidget.GetIsAvailable())
	        {
		        SelectStatus(itemWidget);
		        itemWidget.ShowBigIcon(true);
		        Sound.Play("vehicleworld/audio/sound/common/sfxs6900006.ogg");
	        }
	        AppCore.Facade.SendNotification("audioplaycmds_cancel_audio_tip_invoke", false);
        }

        /// <summary>
        /// An active icon is treated as a tap: all big icons shrink, and a locked item that wasn't
        /// dragged asks to be unlocked. An inactive icon is treated as a drop: a hit on the current
        /// collider is logged and sets isChangeShell, and the icon is shown again either way.
        /// </summary>
        public void ItemUp(Vector2 screenPos, DIYDecorationItemWidget itemWidget)
        {
	        if (itemWidget.Icon.activeSelf)
	        {
		        for (int i = 0; i < _items.Count; i++)
		        {
			        _items[i].ShowBigIcon(false);
		        }

		        if (!itemWidget.isUnlock &&  !itemWidget.isDrag)
			        itemWidget.JudgeShowUnlock();
	        }
	        else
	        {
		        if (CheckIsHitTarget(screenPos))
		        {
			        _eventStatisticsProxy.SendCollectChangeItem(_decorationType);
			        AppCore.Facade.SendNotification("audioplaycmds_cancel_audio_tip_invoke", false);
			        _workshopProxy.isChangeShell = true;
		        }
		        itemWidget.IconShow(true, false);
	        }

	        SendNotification("diyvehiclecmds_judge_show_step_btn");
        }
        
        /// <summary>
        /// Tests only the first collider name, and each type switch leaves exactly one name in the
        /// list.
        /// </summary>
        private bool CheckIsHitTarget(Vector2 screenPos)
        {
	        return Utility.IsPointerHitObj(screenPos, _checkHitStrList[0]);
        }
        
        /// <summary>
        /// Compares by reference, so only the passed widget is selected and every other item is
        /// unselected. A null or empty list does nothing.
        /// </summary>
        private void SelectStatus(DIYDecorationItemWidget itemWidget)
        {
	        if (_items == null || _items.Count == 0)
	        {
		        return;
	        }
	        
	        for (int i = 0; i < _items.Count; i++)
	        {
		        if (_items[i] != itemWidget)
		        {
			        _items[i].UnselectStatus();
		        }
		        else
		        {
			        _items[i].SelectStatus();
		        }
	        }
        }
        
    }
}
