/*
 * Runs the vehicle assembly tray. It slides the tool bar into view, lets the player switch between
 * the 车壳 and 轮子 categories, fills a reusable list of item widgets in the workshop proxy's show
 * order, and turns a drag or tap on an item into install or uninstall notifications. Before the
 * shell guide is complete, a guide coroutine binds the buttons only after its intro sounds. Each
 * category switch holds the assembly proxy's isOneFinger flag until InitItemIntraction hooks up
 * the items. Coroutines run in the "DIYWorkShopArea" area and are removed in OnRemoved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Babybus.Evo.Product;
using Babybus.Evo.Product.Ads;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_DIYAssemblyVehicleMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_DIYAssemblyVehicleMediator";
        private readonly UI_Wnd_DIYAssemblyVehicleView _view;
        private DIYWorkshopProxy _workshopProxy;
        private EventStatisticsProxy _eventStatisticsProxy;
        private ResManagerProxy _resProxy;
        /// <summary>
        /// Reused across categories: CreateItems only ever adds to this list, and slots a category
        /// does not need are hidden rather than removed.
        /// </summary>
        private List<DIYAssemblyItemWidget> _items;
        private DIYAssemblyTypeButtonWidget[] _typeButtons;
        /// <summary>
        /// Resting anchored Y of the window; SetShowScrollBar moves to this value plus 400 to show
        /// the bar and back to it to hide.
        /// </summary>
        private float _originPosY;
        private bool _isCompleteInstallShellGuide;
        /// <summary>
        /// Refreshed from the current vehicle by SetInitInstall; PlayTipVoice only prompts for a
        /// part that is not installed.
        /// </summary>
        private bool _isInstallShell;
        private bool _isInstallWheel;
        /// <summary>
        /// Starts as None, so the first real category click is never rejected by the same-type
        /// check in TypeButtonOnClick.
        /// </summary>
        private DIYAssemblyProxy.AssemblyItemType _assemblyType = DIYAssemblyProxy.AssemblyItemType.None;
        public Material grayMat;
        private DIYAssemblyProxy _assemblyProxy;
        private SArea _area;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _coroutineID;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _showCoroutineID;
        /// <summary>
        /// While either this flag or isPlayUnlockMapProp is true, GetIsNotUnlockPerform returns
        /// false and the item list is not made scrollable.
        /// </summary>
        public bool isPlayUnLockCoinProp;
        public bool isPlayUnlockMapProp;
        /// <summary>
        /// Voice key of the latest category announcement; WaitToPlayTipVoice holds the tip back
        /// while this voice is still playing.
        /// </summary>
        private string _avoidKey;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _waitToPlayTipVoice;
        /// <summary>
        /// Shell and wheel as they were before a blink preview, so UnChangeSelectItem can send them
        /// back; -1 and None mean nothing installed, as in SetInitInstall.
        /// </summary>
        private object _lastShellIndex = -1;
        private LoadAssetsDataProxy.WheelType _lastWheelType = LoadAssetsDataProxy.WheelType.None;
        private RectTransform _rect;
        /// <summary>
        /// Collider names a dropped item must hit; TypeButtonOnClick clears and refills it per
        /// category, and CheckIsHitTarget reads only the first entry.
        /// </summary>
        private List<string> _checkHitStrList = new List<string>();
        public DIYAssemblyItemWidget curSelectedItem;

        public UI_Wnd_DIYAssemblyVehicleMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The `as` cast leaves _view null if the component is not this view type.
            _view = viewComponent as UI_Wnd_DIYAssemblyVehicleView;
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
            // Shows again the banner that InitUI hid when the window opened.
            BannerAD.Show(ADPosition.Right);
            if (null!=_view.ToolScrollBar_RectTransform)
            {
                _view.ToolScrollBar_RectTransform.DOKill(false);
            }
            if (null!=_view.ItemMenu_RectTransform)
            {
                _view.ItemMenu_RectTransform.DOKill(false);
            }
            // Only handles that were started are removed; a window that never finished InitUI may
            // have neither.
            if (_coroutineID!=null)
            {
                _area.Coroutine.Remove(_coroutineID);
            }

            if (_showCoroutineID!=null)
            {
                _area.Coroutine.Remove(_showCoroutineID);
            }
            // Cancels any tip voice that is still queued so it does not play after the window
            // closes.
            AppCore.Facade.SendNotification(AudioPlayCmds.CANCEL_AUDIO_TIP_INVOKE, true);
        }

        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add(DIYAssemblyCmds.SET_SHOW_ASSEMBLY_UI);
            notices.Add(DIYAssemblyCmds.LOAD_SELECT_ITEM_BLINK);
            notices.Add(DIYAssemblyCmds.STOP_SELECT_ITEM_BLINK);
            notices.Add(AppCmd.SHOW_COIN_SPEND_EFFECT);
          

            return notices;
        }

        /// <summary>
        /// Argument layout per notice: SET_SHOW_ASSEMBLY_UI carries a bool, and
        /// LOAD_SELECT_ITEM_BLINK an int index and then an AllPropType.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case DIYAssemblyCmds.SET_SHOW_ASSEMBLY_UI:
                    SetShowScrollBar((bool)args[0]);
                    break;
                case DIYAssemblyCmds.LOAD_SELECT_ITEM_BLINK:
                    LoadSelectItemAndBlink((int)args[0], (MapItemProxy.AllPropType)args[1]);
                    break;
                case DIYAssemblyCmds.STOP_SELECT_ITEM_BLINK:
                    UnChangeSelectItem();
                    break;
                case AppCmd.SHOW_COIN_SPEND_EFFECT: 
                    // After a coin spend, every pooled item refreshes its gray look, including
                    // hidden ones.
                    for (int i = 0; i < _items.Count; i++)
                    {
                        _items[i].ResetGray();
                    }
                    break;
            }
        }

        public override void OnInitData()
        {
            _rect = _view.transform as RectTransform;
            _area = SGlobal.CurrentScene.GetOrCreateArea("DIYWorkShopArea");
            _workshopProxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>(DIYWorkshopProxy.NAME);
            _eventStatisticsProxy = AppCore.Facade.GetProxy<EventStatisticsProxy>(EventStatisticsProxy.NAME);
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>(ResManagerProxy.NAME);
            _assemblyProxy = AppCore.Facade.GetProxy<DIYAssemblyProxy>(DIYAssemblyProxy.NAME);
            // Taken once, so every later show or hide animation is measured from the same base.
            _originPosY = _rect.anchoredPosition.y;
            _isCompleteInstallShellGuide = SaveDataProxy.GetCompleteInstallShellGuide();
        }

        public override void OnInitWidget()
        {
            InitUI();
        }

        /// <summary>
        /// async void: the gray material is loaded first because every item display receives
        /// grayMat, and the method stops if the window was destroyed during that load.
        /// </summary>
        private async void InitUI()
        {
            BannerAD.Hide();
            await LoadUIGrayMat();
            if (Destroyed)
                return;
            // Index 0 is the shell button, so the direct path below opens the shell category
            // first.
            _typeButtons = new[] {_view.ShellButton_Widget, _view.WheelButton_Widget};
            _view.ShellButton_Widget.SetButtonType(DIYAssemblyProxy.AssemblyItemType.车壳);
            _view.WheelButton_Widget.SetButtonType(DIYAssemblyProxy.AssemblyItemType.轮子);
            if (_isCompleteInstallShellGuide)
            {
                BindTypeButton();
                // false skips the click sound and the category voice on the automatic first
                // selection.
                TypeButtonOnClick(_typeButtons[0].ButtonType, false);
                // Item interaction starts only once the slide-up tween has finished.
                SetShowScrollBar(true,
                    () =>
                    {
                        var isNeedShow = GetIsNeedShow();
                        _showCoroutineID = _area.Coroutine.Add(_area, ItemShowAndReady(isNeedShow));
                    });
            }
            else
            {
                //未进行引导
                _coroutineID = _area.Coroutine.Add(_area, ShowGuideBtn());
            }
        }

        /// <summary>
        /// 判断是否需要解锁动画,需要过滤掉开车动画播放的道具
        /// </summary>
        /// <returns></returns>
        private bool GetIsNeedShow()
        {
            // Any vehicle type other than 小汽车 is checked against the TruckShellType list here.
            var isNeedShow = false;
            if (_workshopProxy.CurrentDiyVehicle.type == LoadAssetsDataProxy.VehicleType.小汽车)
                //小汽车只需要判断所有车壳中是否有道具为解锁
                isNeedShow = SaveDataProxy.GetNeedShowUnlockList<LoadAssetsDataProxy.CarShellType>().Count > 0;
            else
                //卡车只需要判断所有车壳中是否有道具为解锁
                isNeedShow = SaveDataProxy.GetNeedShowUnlockList<LoadAssetsDataProxy.TruckShellType>().Count > 0;

            return isNeedShow;
        }

        public void SetInitInstall()
        {
            if (Destroyed)
                return;
            // A wheel of None or a shell of -1 means that part is not installed.
            if (_workshopProxy.CurrentDiyVehicle.wheel != LoadAssetsDataProxy.WheelType.None)
                _isInstallWheel = true;
            else
                _isInstallWheel = false;
            if (_workshopProxy.CurrentDiyVehicle.shell != -1)
                _isInstallShell = true;
            else
                _isInstallShell = false;
        }

        /// <summary>
        /// Copies the loaded material into a new instance; grayMat stays null if the load returns
        /// null or the window was destroyed.
        /// </summary>
        public async Task LoadUIGrayMat()
        {
            var path = "vehicleworld/ui/diyworkspace/material/uigray.mat";
            var mat = await _resProxy.diyResManager.LoadAsync<Material>(path);
            if (!Destroyed && mat != null)
            {
                grayMat = new Material(mat.Result);
            }
        }

        private void BindTypeButton()
        {
            for (var i = 0; i < _typeButtons.Length; i++)
            {
                // Both buttons call TypeButtonOnClick with their own type and an audio flag.
                _typeButtons[i]
                    .SetClickCallback(
                        new Action<DIYAssemblyProxy.AssemblyItemType, bool>(TypeButtonOnClick));
            }
        }

        /// <summary>
        /// Any running tween on the window is killed first, so a quick show then hide does not
        /// leave two tweens fighting; callback runs when the 0.5 s move ends. Example: origin -300
        /// gives a shown Y of 100.
        /// </summary>
        private void SetShowScrollBar(bool isShow, TweenCallback callback = null)
        {
            _rect.DOKill(false);
            if (isShow)
            {
                Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903017.ogg");
                _rect.DOAnchorPos3DY(_originPosY + 400f, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    callback?.Invoke();
                });
            }
            else
                _rect.DOAnchorPos3DY(_originPosY, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    callback?.Invoke();
                });
        }
        

        /// <summary>
        /// Hides the wheel button until the shell guide is done, then plays two sounds after 0.5 s
        /// and 0.37 s, and after 0.15 s more binds the buttons and points the click guide at the
        /// shell button. Taps during this roughly 1 s intro do nothing because the buttons are not
        /// bound yet.
        /// </summary>
        private IEnumerator ShowGuideBtn()
        {
            _view.WheelButton.SetActive(false);
            _view.ShellButton_Widget.UnselectedStatus();
            SetShowScrollBar(true);
            yield return Coro.Wait(0.5f);
            Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903054.ogg");
            yield return Coro.Wait(0.37f);
            Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903005.ogg");
            yield return Coro.Wait(0.15f);
            if (Destroyed)
                yield break;
            BindTypeButton();
            // Aims 60 world units above the button, converted to a screen point through the UI
            // camera.
            var screenPos =
                (Vector3) RectTransformUtility.WorldToScreenPoint(AppCore.UI.uiCamera,
                    _view.ShellButton.transform.position + Vector3.up * 60);
            SendNotification(AppCmd.SHOW_CLICK_GUIDE, screenPos);
        }

        /// <summary>
        /// Skips the call if this voice key is already playing, so repeated clicks do not restart
        /// it.
        /// </summary>
        private static void PlayVoiceAudio(string key)
        {
            var audio = Audio.Voice.GetInfo(key);
            if (audio == null || !audio.IsPlaying)
            {
                Audio.Voice.Play(key);
            }
        }

        /// <summary>
        /// Saves the finished shell guide, reveals the wheel button and moves the click guide onto
        /// it.
        /// </summary>
        private void SetCompleteInstallShellGuide()
        {
            _isCompleteInstallShellGuide = true;
            SaveDataProxy.SetCompleteInstallShellGuide(_isCompleteInstallShellGuide);
            Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903005.ogg");
            _view.WheelButton.SetActive(true);
            var screenPos =
                (Vector3) RectTransformUtility.WorldToScreenPoint(AppCore.UI.uiCamera,
                    _view.WheelButton.transform.position + Vector3.up * 60);
            SendNotification(AppCmd.SHOW_CLICK_GUIDE, screenPos);
        }

        /// <summary>
        /// async void. Repeat clicks on the current type, None, or any click while isOneFinger is
        /// set are ignored; the flag stays set until ItemShowAndReady reaches InitItemIntraction.
        /// _assemblyType is set before the await, so clicking the same type again during loading
        /// also returns early.
        /// </summary>
        private async void TypeButtonOnClick(DIYAssemblyProxy.AssemblyItemType buttonType, bool isPlayAudio = true)
        {
            if (_assemblyType == buttonType ||
                buttonType == DIYAssemblyProxy.AssemblyItemType.None)
            {
                return;
            }

            if (_assemblyProxy.isOneFinger)
                return;
            _assemblyProxy.isOneFinger = true;
            StopWaittoPlayTipVoice();
            // Scrolling stays off while the tray is rebuilt; ItemShowAndReady or
            // InitItemIntraction turns it back on.
            _view.Items_ScrollRect.enabled = false;
            SetInitInstall();
            _assemblyType = buttonType;
            var isNeedShowItem = false;
            for (var i = 0; i < _typeButtons.Length; i++)
            {
                if (_typeButtons[i].ButtonType == buttonType)
                    _typeButtons[i].SelectedStatus();
                else
                    _typeButtons[i].UnselectedStatus();
            }

            if (isPlayAudio) Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903004.ogg");
            // The previous category's selection is cleared before the tray is refilled.
            curSelectedItem?.UnselectStatus();
            // The step button is disabled here and enabled again in InitItemIntraction.
            SendNotification(DIYWorkshopCmds.SET_CLICK_STEP_BUTTON, false);
            switch (buttonType)
            {
                case DIYAssemblyProxy.AssemblyItemType.车壳:
                    _checkHitStrList.Clear();
                    _checkHitStrList.Add("ShellCollider");
                    if (isPlayAudio)
                    {
                        // Stored before playing, so WaitToPlayTipVoice can wait for exactly this
                        // announcement.
                        _avoidKey = "$voice/vs6902009.ogg";

                        PlayVoiceAudio("$voice/vs6902009.ogg");
                        _eventStatisticsProxy.SendCollectIsFirstClickType("车壳");
                    }

                    _eventStatisticsProxy.SendCollectEnterIShellPart();
                    // Awaited, like the wheel branch, so the unlock check below runs against a
                    // filled shell tray.
                    await InitShellItems(_workshopProxy.CurrentDiyVehicle.type);

                    // Vehicle types other than 小汽车 and 卡车 leave isNeedShowItem false.
                    if (_workshopProxy.CurrentDiyVehicle.type == LoadAssetsDataProxy.VehicleType.小汽车)
                        isNeedShowItem = SaveDataProxy.GetNeedShowUnlockList<LoadAssetsDataProxy.CarShellType>().Count>0;
                    else if (_workshopProxy.CurrentDiyVehicle.type == LoadAssetsDataProxy.VehicleType.卡车)
                        isNeedShowItem = SaveDataProxy.GetNeedShowUnlockList<LoadAssetsDataProxy.TruckShellType>().Count>0;
                    break;
                case DIYAssemblyProxy.AssemblyItemType.轮子:
                    _checkHitStrList.Clear();
                    _checkHitStrList.Add("WheelCollider");
                    if (isPlayAudio)
                    {
                        _avoidKey = "$voice/vs6902010.ogg";

                        PlayVoiceAudio("$voice/vs6902010.ogg");
                        _eventStatisticsProxy.SendCollectIsFirstClickType("车轮");
                    }

                    _eventStatisticsProxy.SendCollectEnterIWheelPart();
                    // Awaited, like the shell branch, so the code below runs against a filled
                    // wheel tray.
                    await InitWheelItems();
                    isNeedShowItem = SaveDataProxy.GetNeedShowUnlockList<LoadAssetsDataProxy.WheelType>().Count>0;
                    break;
            }

            // _items is only assigned inside CreateItems, which both branches await above.
            for (int i = 0; i < _items.Count; i++)
            {

                // Runs on every pooled item, hidden ones included.
                _items[i].SetIconSiblingBack();
            }
            // Sends BEGIN_OPERATE and END_OPERATE back to back once the tray is filled.
            SendNotification(AppCmd.HIDE_GUIDE);
            _showCoroutineID = _area.Coroutine.Add(_area, ItemShowAndReady(isNeedShowItem));
            AppCore.Facade.SendNotification(DIYDecorationCmds.BEGIN_OPERATE); 
            AppCore.Facade.SendNotification(DIYDecorationCmds.END_OPERATE);
        }

        /// <summary>
        /// When unlock animations are pending, the flag is raised and item interaction starts after
        /// 0.1 s; the flag drops 1.5 s later, so scrolling can resume about 1.6 s in unless a coin
        /// unlock is still running. With nothing to show, interaction starts at once.
        /// </summary>
        private IEnumerator ItemShowAndReady(bool isNeedShowItem)
        {
            if (isNeedShowItem)
            {
                isPlayUnlockMapProp = true; //=true 不需要解锁动画
                if (GetIsNotUnlockPerform())
                    _view.Items_ScrollRect.enabled = true;
                else
                    _view.Items_ScrollRect.enabled = false;
                yield return Coro.Wait(0.1f);
                InitItemIntraction(); //只过滤没有播放动画的道具
                yield return Coro.Wait(1.5f);
                isPlayUnlockMapProp = false; //=false 需要解锁动画
                if (GetIsNotUnlockPerform())
                    _view.Items_ScrollRect.enabled = true;
                else
                    _view.Items_ScrollRect.enabled = false;
            }
            else
                InitItemIntraction();
        }

        private void InitItemIntraction()
        {
            // Releases the lock taken in TypeButtonOnClick, letting another category click
            // through.
            _assemblyProxy.isOneFinger = false;
            if (GetIsNotUnlockPerform())
                _view.Items_ScrollRect.enabled = true;

            for (var i = 0; i < _items.Count; i++)
            {
                // Callbacks are set on every pooled item, including slots hidden for this
                // category.
                _items[i].SetDragCallback(_view, this);
                _items[i].SetHandleEvent(ItemDown, ItemUp);
            }

            // Stopping first keeps at most one tip-wait coroutine alive.
            StopWaittoPlayTipVoice();
            _waitToPlayTipVoice = _area.Coroutine.Add(_area, WaitToPlayTipVoice());
            if (SaveDataProxy.GetCompleteInstallWheelGuide())
                SendNotification(DIYVehicleCmds.JUDGE_SHOW_STEP_BTN);
            SendNotification(DIYWorkshopCmds.SET_CLICK_STEP_BUTTON, true);
        }
        
        /// <summary>
        /// Polls every 0.1 s on the audio object captured at start while it still has the
        /// announcement key and is playing, then asks for the tip with no delay.
        /// </summary>
        private IEnumerator WaitToPlayTipVoice()
        {
            var info = Audio.Voice.CurrentAudio;
            if (info != null && info.Key == _avoidKey && info.IsPlaying)
            {
                do
                {
                    yield return Coro.Wait(0.1f);
                }
                while (info != null && info.Key == _avoidKey && info.IsPlaying);
                PlayTipVoice(0);
                yield break;
            }

            PlayTipVoice(0);
      
        }

        /// <summary>
        /// Removes the pending tip-wait coroutine, if one was ever started.
        /// </summary>
        private void StopWaittoPlayTipVoice()
        {
            if (_waitToPlayTipVoice != null)
            {
                _area.Coroutine.Remove(_waitToPlayTipVoice);
            }
        }

        /// <summary>
        /// Rechecks what is installed, then queues the prompt only for the open category when its
        /// part is missing. startTime is 0 after the announcement and 5 after a missed drop or a
        /// tap.
        /// </summary>
        private void PlayTipVoice(float startTime = 5)
        {
            SetInitInstall();
            if (!_isInstallWheel && _assemblyType == DIYAssemblyProxy.AssemblyItemType.轮子) 
                SendNotification(AudioPlayCmds.AUDIO_TIP_INVOKE, "$voice/vs6902032.ogg", startTime, 5f, true);
            if (!_isInstallShell && _assemblyType == DIYAssemblyProxy.AssemblyItemType.车壳) 
                SendNotification(AudioPlayCmds.AUDIO_TIP_INVOKE, "$voice/vs6902031.ogg", startTime, 5f, true);
        }

        public bool GetIsNotUnlockPerform()
        {
            return !isPlayUnLockCoinProp && !isPlayUnlockMapProp;
        }

        #region 初始化道具

        /// <summary>
        /// Both vehicle types get room for every car shell plus every truck shell, since InitShell
        /// lays out both lists; other types create no items. After a 1 ms delay the list scrolls
        /// back to its left edge.
        /// </summary>
        private async Task InitShellItems(LoadAssetsDataProxy.VehicleType type)
        {
            switch (type)
            {
                case LoadAssetsDataProxy.VehicleType.小汽车:
                case LoadAssetsDataProxy.VehicleType.卡车:
                    await CreateItems(Enum.GetValues(typeof(LoadAssetsDataProxy.CarShellType)).Length +
                                      Enum.GetValues(typeof(LoadAssetsDataProxy.TruckShellType)).Length);
                    await InitShell();
                    break;
            }

            await Task.Delay(1);
            if (!Destroyed)
            {
                _view.Items_ScrollRect.horizontalNormalizedPosition = 0f;
            }
        }

        private async Task InitWheelItems()
        {
            // Capacity is the number of wheel types, not counting None.
            await CreateItems(Utility.GetEnumTypeNamesWithoutNone<LoadAssetsDataProxy.WheelType>().Count);
            await InitCarWheel();
            await Task.Delay(1);
            if (!Destroyed)
            {
                _view.Items_ScrollRect.horizontalNormalizedPosition = 0f;
            } 
        }

        private async Task InitShell()
        {
            // Car shells take the first slots, truck shells the next, and the rest are hidden.
            // Example: 3 car and 2 truck entries with 6 items give slots 0–2 car, 3–4 truck, 5
            // hidden.
            var carShellOrderData =
                _workshopProxy.GetPropShowOrder<LoadAssetsDataProxy.CarShellType>(MapItemProxy.AllPropType
                    .小汽车车壳);
            var truckShellOrderData =
                _workshopProxy.GetPropShowOrder<LoadAssetsDataProxy.TruckShellType>(MapItemProxy.AllPropType
                    .卡车车壳);

            var showShellList = new List<Task>();
            for (var i = 0; i < _items.Count; i++)
            {
                if (i < carShellOrderData.Count)
                {
                    showShellList.Add(_items[i]
                        .ShowCarShell(carShellOrderData[i].type, carShellOrderData[i].isUnlock,
                            carShellOrderData[i].cost, grayMat));
                    _items[i].SetPropType(MapItemProxy.AllPropType.小汽车车壳);
                }
                else if (i < carShellOrderData.Count + truckShellOrderData.Count)
                {
                    var index = i - carShellOrderData.Count;
                    showShellList.Add(
                        _items[i].ShowTruckShell(truckShellOrderData[index].type, truckShellOrderData[index].isUnlock,
                            truckShellOrderData[index].cost, grayMat));
                    _items[i].SetPropType(MapItemProxy.AllPropType.卡车车壳);
                    // Truck shells marked isNeedShow move to the front of the layout.
                    if(_items[i].isNeedShow)
                        _items[i].transform.SetSiblingIndex(0);
                }
                else
                    _items[i].gameObject.SetActive(false);
            }

            // All shell widgets load at once, and the method finishes when every one has.
            await Task.WhenAll(showShellList);
        }

        /// <summary>
        /// Fills the first slots in wheel show order and hides the rest, waiting on all loads
        /// together.
        /// </summary>
        private async Task InitCarWheel()
        {
            var wheelOrderData =
                _workshopProxy.GetPropShowOrder<LoadAssetsDataProxy.WheelType>(MapItemProxy.AllPropType.车轮);
            var showWheelList = new List<Task>();
            for (var i = 0; i < _items.Count; i++)
            {
                if (i < wheelOrderData.Count)
                {
                    showWheelList.Add(_items[i].ShowWheel(wheelOrderData[i].type, wheelOrderData[i].isUnlock,
                        wheelOrderData[i].cost, grayMat));
                    _items[i].SetPropType(MapItemProxy.AllPropType.车轮);
                }
                else
                    _items[i].gameObject.SetActive(false);
            }

            await Task.WhenAll(showWheelList);
        }

        // 初始创建数组
        private async Task CreateItems(int length)
        {
            if (_items == null)
                _items = new List<DIYAssemblyItemWidget>();

            // 实例化新增的prefab
            var offset = length - _items.Count;
            // The prefab is loaded even when no new item is needed.
            var prefab = await LoadItemPrefab();
            if (!Destroyed && offset > 0 && null != prefab)
            {
                for (var i = 0; i < offset; i++)
                {
                    var go = GameObject.Instantiate(prefab, _view.ItemParent.transform);
                    go.SetActive(false);
                    var assemblyItemWidget = AddWidget<DIYAssemblyItemWidget>(go.transform);
                    _items.Add(assemblyItemWidget);
                }
            }
        }

        private async Task<GameObject> LoadItemPrefab()
        {
            var handle = await _resProxy.diyResManager
                .LoadAsync<GameObject>("vehicleworld/prefab/diyworkshop/assembly/diyassemblyitem.prefab");
            // A null handle gives null, which CreateItems treats as nothing to instantiate.
            return handle?.Result;
        }

        #endregion

        #region 交互

        public void ItemDown(DIYAssemblyItemWidget itemWidget)
        {
            // Only available items get selected, enlarged and silence the pending tip, but the tip
            // cancel below is sent for every press.
            if (itemWidget.GetIsAvailable())
            {
                SelectStatus(itemWidget);
                itemWidget.ShowBigIcon(true);
                Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900006.ogg");
                StopWaittoPlayTipVoice();
            }
            
            AppCore.Facade.SendNotification(AudioPlayCmds.CANCEL_AUDIO_TIP_INVOKE, false);
        }

        /// <summary>
        /// A drag that lands on the category collider installs the part and can finish the shell
        /// guide; a drag that misses reverts the preview. A tap may start the unlock animation and
        /// clears a blinking preview.
        /// </summary>
        public void ItemUp(Vector2 screenPos, DIYAssemblyItemWidget itemWidget)
        {
            if (itemWidget.isDragNotClick)
            {
                if (CheckIsHitTarget(screenPos))
                {
                    //碰撞到指定物体安装选中道具并取消闪光
                    itemWidget.DragTFHideMathod(true);
                    itemWidget.isBlink = false;
                    ChangeSelectItem(itemWidget.GetPropType());
                    if (!SaveDataProxy.GetCompleteInstallShellGuide())
                        SetCompleteInstallShellGuide();
                    _eventStatisticsProxy.SendCollectChangeItem(_assemblyType);
                    StopWaittoPlayTipVoice();
                    AppCore.Facade.SendNotification(AudioPlayCmds.CANCEL_AUDIO_TIP_INVOKE, false);
                    _workshopProxy.isChangeShell = true;
                }
                else
                {
                    //没有碰撞到指定物体取消闪光，背包不显示
                    itemWidget.DragTFHideMathod(false);
                    UnChangeSelectItem();
                    itemWidget.isBlink = false;
                    PlayTipVoice(5f);
                }   
            }
            else
            {
                //没有拖动视为点击效果，播放闪耀动画并安装选中道具,对于未解锁道具会直接放到车壳上，如果当前已经放置，会取消松手道具的闪耀动画
                itemWidget.ShowBigIcon(false);
                if (!itemWidget.isUnlock&&!itemWidget.isDrag)//如果是点击播放解锁动画
                    itemWidget.JudgeShowUnlock();
                if (itemWidget.isBlink)
                {
                    UnChangeSelectItem();
                    itemWidget.isBlink = false;
                }
                PlayTipVoice(5);
            }

            // Both the drag and tap paths end by asking whether the step button should show.
            SendNotification(DIYVehicleCmds.JUDGE_SHOW_STEP_BTN);
        }

        /// <summary>
        /// Stores the installed part before sending the preview, so UnChangeSelectItem can put it
        /// back; outside 车壳 and 轮子 nothing happens.
        /// </summary>
        private void LoadSelectItemAndBlink(int index, MapItemProxy.AllPropType type)
        {
            switch (_assemblyType)
            {
                default:
                    break;
                case DIYAssemblyProxy.AssemblyItemType.车壳:
                    _lastShellIndex = _workshopProxy.CurrentDiyVehicle.shell;
                    SendNotification(DIYAssemblyCmds.CHANGE_AND_BLINK_SHELL, type, index);
                    break;
                case DIYAssemblyProxy.AssemblyItemType.轮子:
                    _lastWheelType = _workshopProxy.CurrentDiyVehicle.wheel;
                    SendNotification(DIYAssemblyCmds.CHANGE_AND_BLINK_WHEEL, index);
                    break;
            }
        }

        /// <summary>
        /// Tests the pointer against the first collider name set for the open category.
        /// </summary>
        private bool CheckIsHitTarget(Vector2 screenPos)
        {
            return Utility.IsPointerHitObj(screenPos, _checkHitStrList[0]);
        }

        /// <summary>
        /// Only 车壳 passes propType along; the wheel install carries no argument.
        /// </summary>
        private void ChangeSelectItem(MapItemProxy.AllPropType propType)
        {
            switch (_assemblyType)
            {
                default:
                    break;
                case DIYAssemblyProxy.AssemblyItemType.车壳:
                    Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903006.ogg");
                    SendNotification(DIYVehicleCmds.INSTALL_SELECT_SHELL, propType);
                    break;
                case DIYAssemblyProxy.AssemblyItemType.轮子:
                    Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903007.ogg");
                    SendNotification(DIYVehicleCmds.INSTALL_SELECT_WHEEL);
                    break;
            }
        }

        /// <summary>
        /// Restores the part saved by LoadSelectItemAndBlink for the open category.
        /// </summary>
        private void UnChangeSelectItem()
        {
            switch (_assemblyType)
            {
                default:
                    break;
                case DIYAssemblyProxy.AssemblyItemType.车壳:
                    SendNotification(DIYVehicleCmds.UNINSTALL_SELECT_SHELL, _lastShellIndex);
                    break;
                case DIYAssemblyProxy.AssemblyItemType.轮子:
                    SendNotification(DIYVehicleCmds.UNINSTALL_SELECT_WHEEL, _lastWheelType);
                    break;
            }
        }
        

        private void SelectStatus(DIYAssemblyItemWidget itemWidget)
        {
            // With an empty or missing pool, nothing is selected.
            if (null == _items || _items.Count == 0) return;
            curSelectedItem?.UnselectStatus();
            itemWidget.SelectStatus();
        }

        #endregion
    }
}
