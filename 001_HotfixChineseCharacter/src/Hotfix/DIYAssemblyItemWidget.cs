/*
 * Drives one entry in the vehicle-assembly parts list: it shows a car shell, truck shell or wheel
 * sprite with its locked, priced or unlocked look, and turns touches into a list scroll, a drag of
 * the icon out of the list, or a coin purchase. A ShowCarShell, ShowTruckShell or ShowWheel call
 * feeds LoadAndSetItem, which loads the sprite, picks a UIItemState for SetState and may start the
 * one-time unlock animation. Input runs OnDown, OnBeginDrag, OnDrag and then OnUp, sharing the
 * isDown, isDrag and _isDragItem flags. The proxy's isOneFinger flag lets only one item take a
 * press at a time, and the mediator's GetIsNotUnlockPerform decides whether the scroll rect may
 * move.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static XPI.Aud;
using static XPI.Res;

namespace Hotfix.VehicleWorld
{
    public class DIYAssemblyItemWidget : BaseWidget
    {
        public GameObject UnSelectBg { get; private set; }
        public Image UnSelectBg_Image { get; private set; }
        public GameObject SelectBg { get; private set; }
        public GameObject LockedBg { get; private set; }
        public GameObject Icon { get; private set; }
        public Image Icon_Image { get; private set; }
        public GameObject CostBar { get; private set; }
        public Image CostBar_Image { get; private set; }
        public GameObject Coin { get; private set; }
        public Image Coin_Image { get; private set; }
        public GameObject Cost { get; private set; }
        public TextMeshProUGUI Cost_TextMeshProUGUI { get; private set; }
        public GameObject LockBar { get; private set; }
        public GameObject LockObj { get; private set; }
        public Image LockObj_Image { get; private set; }
        public Image LockBar_Image { get; private set; }
        public Animator Item_Animator { get; private set; }
        public GameObject MapUnlockEffect { get; private set; }
        public GameObject BuyUnlockEffect { get; private set; }

        private UI_Wnd_DIYAssemblyVehicleView _view;
        private UI_Wnd_DIYAssemblyVehicleMediator _mediator;
        /// <summary>
        /// Rest scale of the icon; LoadAndSetItem overwrites the 0.8 default with the icon's real
        /// localScale.x once the sprite is sized, and the 1.2x enlargements use this value (0.96
        /// with the default).
        /// </summary>
        private float _oriIconScale = 0.8f;
        private ScrollRect _scrollRect;
        private Action<PointerEventData> _onBeginDragCallback;
        private Action<PointerEventData> _onDragCallback;
        private Action<PointerEventData> _onEndDragCallback;
        private Action<DIYAssemblyItemWidget> _itemDownEvent;
        private Action<Vector2, DIYAssemblyItemWidget> _itemUpEvent;
        /// <summary>
        /// Chosen once per gesture in OnBeginDrag: true means the icon is pulled out of the list,
        /// false means the gesture scrolls the list.
        /// </summary>
        private bool _isDragItem;
        /// <summary>
        /// The Icon's RectTransform; it moves to the view's IconCanvas while dragged and
        /// DragTFHideMathod puts it back under this item.
        /// </summary>
        public RectTransform dragTF;
        /// <summary>
        /// Integer value of the shell or wheel enum. SetPropType and UnlockPropMethod cast it back
        /// to the enum that matches _propType, so it must be set first.
        /// </summary>
        public int typeNum;
        public bool isUnlock;
        /// <summary>
        /// Coin price; 0 means the item cannot be bought with coins, and ShowCoinPropUnlock also
        /// resets it to 0 after a purchase.
        /// </summary>
        private int _price;
        private Vector3 _oriIconVec;
        public const string AB = "vehicleworld/prefab/diyworkshop/assembly/diyassemblyitem.prefab";
        private Vector2 _offsetVec;
        private Vector2 _offset = new Vector2(-25, 25); //物体拖动时的生成位置偏移量,该偏移的参考资料分辨率为1366*768

        private Vector2 _baseScreen = new Vector2(1366, 768);

        //用于判断拉取资源显示时，是否需要显示解锁动画
        public bool isNeedShow;
        private MapItemProxy.AllPropType _propType;
        private LoadAssetsDataProxy _loadAssetsDataProxy;
        private ResManagerProxy _resProxy;
        private GameProxy _gameProxy;
        private DIYAssemblyProxy _assemblyProxy;
        private SArea _area;
        /// <summary>
        /// Handle of the 0.3 s press timer; OnDown replaces it, while OnUp and OnDispose remove it.
        /// </summary>
        private ITimeHandler _coroutine;
        private ILRSCoroutine.CoroutineID _showCor;
        private ILRSCoroutine.CoroutineID _showCoinUnlockCor;
        public bool isDown;
        public bool isDrag;
        public bool isBlink;
        /// <summary>
        /// True only after an unlocked icon actually started following the pointer; OnDrag moves
        /// the icon only when it is set, and DragTFHideMathod reads it to pick the return
        /// animation.
        /// </summary>
        public bool isDragNotClick;
        /// <summary>
        /// Set while a drag is forwarded to the scroll rect; JudgeShowUnlock returns early while it
        /// is set, so scrolling past a locked item never buys it.
        /// </summary>
        private bool _isDraggingScroll;
        private Material _grayMat;
        /// <summary>
        /// Icon local position taken in Initialize; DragTFHideMathod uses it to put the icon back
        /// after a drag.
        /// </summary>
        private Vector3 _iconIniPos;

        protected DIYAssemblyItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Child paths are relative to this item, except 锁, which is looked up under LockBar;
            // each GetComponent call relies on the named object being found.
            UnSelectBg = BaseView.FindObject("UnSelectBg", transform);
            UnSelectBg_Image = UnSelectBg.GetComponent<Image>();
            SelectBg = BaseView.FindObject("SelectBg", transform);
            LockedBg = BaseView.FindObject("LockedBg", transform);
            Icon = BaseView.FindObject("Icon", transform);
            Icon_Image = Icon.GetComponent<Image>();
            CostBar = BaseView.FindObject("金币栏", transform);
            CostBar_Image = CostBar.GetComponent<Image>();
            Coin = BaseView.FindObject("金币栏/金币", transform);
            Coin_Image = Coin.GetComponent<Image>();
            Cost = BaseView.FindObject("金币栏/Cost", transform);
            Cost_TextMeshProUGUI = Cost.GetComponent<TextMeshProUGUI>();
            LockBar = BaseView.FindObject("解锁栏", transform);
            LockBar_Image = LockBar.GetComponent<Image>();
            LockObj = BaseView.FindObject("锁", LockBar.transform);
            LockObj_Image = LockObj.GetComponent<Image>();
            Item_Animator = transform.GetComponent<Animator>();
            MapUnlockEffect = BaseView.FindObject("道具解锁特效01", transform);
            BuyUnlockEffect = BaseView.FindObject("道具解锁特效02", transform);
        }

        protected override void Initialize()
        {
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>(nameof(ResManagerProxy));
            _loadAssetsDataProxy = AppCore.Facade.GetProxy<LoadAssetsDataProxy>(nameof(LoadAssetsDataProxy));
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            _assemblyProxy = AppCore.Facade.GetProxy<DIYAssemblyProxy>(nameof(DIYAssemblyProxy));
            _area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");
            // Position updating is turned off for the gesture, so the item stays in place and
            // OnDrag moves only dragTF.
            gameObject.OnDrag2D(AppCore.UI.uiCanvas, OnDown, OnDrag, OnUp).OnBeginDrag(OnBeginDrag)
                .SetUpdatePositionState(false);
            dragTF = Icon.transform as RectTransform;
            _iconIniPos = Icon.transform.localPosition;
            // Scales the drag offset from the 1366x768 reference to the current screen; on a
            // 2732x1536 screen (-25, 25) becomes (-50, 50) pixels.
            _offsetVec = new Vector2(_offset.x * Screen.width / _baseScreen.x,
                _offset.y * Screen.height / _baseScreen.y);
        }

        protected override void OnDispose()
        {
            // Stops icon tweens and removes the pending timer and both coroutines from the area,
            // so none of them run against a disposed widget.
            if (Icon)
            {
                Icon.transform.DOKill();
            }

            if (_coroutine != null)
            {
                _area.Time.Remove(_coroutine);
            }

            if (_showCor != null)
            {
                _area.Coroutine.Remove(_showCor);
            }

            if (_showCoinUnlockCor != null)
            {
                _area.Coroutine.Remove(_showCoinUnlockCor);
            }
        }

        /// <summary>
        /// 设置拖动、点击物体的回调
        /// </summary>
        public void SetHandleEvent(Action<DIYAssemblyItemWidget> itemDown, Action<Vector2, DIYAssemblyItemWidget> itemUp)
        {
            _itemDownEvent = itemDown;
            _itemUpEvent = itemUp;
        }

        #region 组件拖动响应事件

        private void OnDown(DragEvent2D dragEvent)
        {
            // An item with no scroll rect ignores presses entirely.
            if (!_scrollRect)
            {
                return;
            }

            // A second finger pressing while another item holds the flag only freezes the scroll
            // rect and takes no further part: isDown stays false, so the later OnBeginDrag and
            // OnUp for this press return at once.
            if (_assemblyProxy.isOneFinger)
            {
                _scrollRect.enabled = false;
                return;
            }

            _assemblyProxy.isOneFinger = true;

            AppCore.Facade.SendNotification("diyworkshopcmds_set_click_step_button", false);
            isDown = true;
            isDragNotClick = false;
            _itemDownEvent?.Invoke(this);
            // The old timer is removed before a new one is added, so at most one blink timeout is
            // pending per item.
            if (_coroutine != null)
            {
                _area.Time.Remove(_coroutine);
                _coroutine = null;
            }

            _coroutine = _area.Time.AddTimeout(_area, () =>
            {
                // Blink starts only if, 0.3 s later, the item is still held, unlocked and not
                // being dragged; a quick tap never blinks.
                if (isDown && isUnlock && !isDrag)
                {
                    isBlink = true;
                    AppCore.Facade.SendNotification("diyassemblycmds_load_select_item_blink", typeNum, _propType);
                }
            }, 0.3f, true);
            // Pairs with the end_operate notification that OnUp sends.
            AppCore.Facade.SendNotification("diydecorationcmds_begin_operate");
        }

        private void OnBeginDrag(DragEvent2D dragEvent)
        {
            if (!isDown)
            {
                return;
            }

            isDrag = true;
            // Ratio of horizontal to vertical motion in the first drag step. Delta (10, 5) gives
            // 2.0, so the icon is dragged; (30, 5) gives 6.0, so the list scrolls. A delta with dy
            // 0 gives infinity, and one with both parts 0 gives NaN; both fail the test, so the
            // list scrolls.
            _isDragItem = Mathf.Abs(dragEvent.PointerEventData.delta.x) /
                          Mathf.Abs(dragEvent.PointerEventData.delta.y) < 2.5f;
            ShowBigIcon(false);
            if (!_isDragItem)
            {
                // The scroll drag is forwarded only while no unlock performance is running;
                // otherwise the gesture does nothing but cancel a blink.
                if (_mediator.GetIsNotUnlockPerform())
                {
                    _isDraggingScroll = true;
                    _onBeginDragCallback?.Invoke(dragEvent.PointerEventData);
                }

                if (isBlink)
                {
                    AppCore.Facade.SendNotification("diyassemblycmds_stop_select_item_blink");
                    isBlink = false;
                }
            }
            else
            {
                // A locked item first tries a coin purchase; a successful purchase sets isUnlock
                // at once, so the same gesture goes on to drag the icon.
                if (!isUnlock)
                {
                    JudgeShowUnlock();
                }

                // Still locked (no coin price, too few coins, or off-screen), so the drag is
                // dropped; isDragNotClick stays false and OnDrag will not move the icon.
                if (!isUnlock)
                {
                    return;
                }

                isBlink = true;
                AppCore.Facade.SendNotification("diyassemblycmds_load_select_item_blink", typeNum, _propType);
                // Reparenting to the view's IconCanvas lets the icon leave the list's area; any
                // running tween is killed before the 1.2x grow.
                dragTF.SetParent(_view.IconCanvas.transform);
                dragTF.DOKill();
                dragTF.DOScale(_oriIconScale * 1.2f, 0.2f);
                isDragNotClick = true;
            }
        }

        private void OnDrag(DragEvent2D dragEvent)
        {
            if (!isDrag)
            {
                return;
            }

            // Scroll drags are passed on only while no unlock performance runs, the same check
            // OnBeginDrag used.
            if (!_isDragItem)
            {
                if (_mediator.GetIsNotUnlockPerform())
                {
                    _onDragCallback?.Invoke(dragEvent.PointerEventData);
                }
            }
            else
            {
                if (isDragNotClick)
                {
                    // Follows the pointer shifted by the screen-scaled offset; local z is
                    // flattened afterwards so the icon stays in the canvas plane.
                    dragTF.position = GetDragItemPos(dragEvent.PointerEventData.position + _offsetVec);
                    dragTF.SetLocalZ(0);
                }
            }
        }

        private void OnUp(DragEvent2D dragEvent)
        {
            // Releases with no accepted press are ignored, which covers the second-finger case
            // from OnDown.
            if (!isDown && !isDrag)
            {
                return;
            }

            isDrag = false;
            isDown = false;
            if (!_isDragItem)
            {
                if (_mediator.GetIsNotUnlockPerform())
                {
                    _onEndDragCallback?.Invoke(dragEvent.PointerEventData);
                }
            }

            // The up callback gets the release screen position and this item for every accepted
            // press, whether it was a tap, a scroll or an icon drag.
            _itemUpEvent?.Invoke(dragEvent.PointerEventData.position, this);
            if (_coroutine != null)
            {
                _area.Time.Remove(_coroutine);
                _coroutine = null;
            }

            // Releasing the one-finger flag lets the next press on any item be accepted.
            _assemblyProxy.isOneFinger = false;
            // The scroll rect is turned back on, and the scroll flag cleared, only when no unlock
            // performance is running.
            if (_mediator.GetIsNotUnlockPerform())
            {
                if (!_scrollRect.enabled)
                {
                    _scrollRect.enabled = true;
                }

                _isDraggingScroll = false;
            }

            AppCore.Facade.SendNotification("diyworkshopcmds_set_click_step_button", true);
            AppCore.Facade.SendNotification("diydecorationcmds_end_operate");
        }

        #endregion


        /// <summary>
        /// 判断物体是否需要解锁
        /// </summary>
        public void JudgeShowUnlock()
        {
            // Off-screen items (see IsVisible) and items scrolled past never react.
            if (_isDraggingScroll || !IsVisible())
            {
                return;
            }

            //代指该道具可以用金币解锁,且不是先免费显示后付费的
            if (_price != 0)
            {
                //满足金币数量,进行解锁
                if (_price <= _gameProxy.coinNum)
                {
                    // Purchase path: the mediator flag marks a running coin unlock, the scroll
                    // rect is set from the mediator's check, and the item counts as unlocked
                    // before ShowCoinPropUnlock deducts coins and saves.
                    _mediator.isPlayUnLockCoinProp = true;
                    if (_mediator.GetIsNotUnlockPerform())
                    {
                        _scrollRect.enabled = true;
                    }
                    else
                    {
                        _scrollRect.enabled = false;
                    }

                    isUnlock = true;
                    _showCoinUnlockCor = _area.Coroutine.Add(_area, ShowCoinPropUnlock());
                }
                //金币不足
                else
                {
                    // Too few coins: sound and voice play, the icon's rotation and scale are reset
                    // and any tween is killed before the shake, so repeated presses start from the
                    // rest pose.
                    Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903029.ogg");
                    Audio.Voice.Play("$voice/vs6902020.ogg");
                    //震动效果
                    Icon.transform.localEulerAngles = Vector3.zero;
                    Icon.transform.localScale = Vector3.one * _oriIconScale;
                    Icon.transform.DOKill();
                    Utility.UIShake(Icon.transform, null);
                }
            }
            else
            {
                // No coin price: the same shake with a different voice line; there is no way to
                // buy the item here.
                Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903029.ogg");
                Icon.transform.DOKill();
                Icon.transform.localEulerAngles = Vector3.zero;
                Icon.transform.localScale = Vector3.one * _oriIconScale;
                Utility.UIShake(Icon.transform, null);
                Audio.Voice.Play("$voice/vs6902019.ogg");
            }
        }

        /// <summary>
        /// 传屏幕中转换过的位置信息,获得实际生成的外部图标位置
        /// </summary>
        public Vector3 GetDragItemPos(Vector3 screenPosition)
        {
            // An overlay canvas uses screen pixels as world positions, so the point is only
            // pixel-adjusted. Otherwise the point goes through the canvas camera, with z taken
            // from the Vector2-to-Vector3 conversion, which is 0.
            if (AppCore.UI.uiCanvas.renderMode == RenderMode.ScreenSpaceOverlay)
            {
                return RectTransformUtility.PixelAdjustPoint(screenPosition, this.transform,
                    AppCore.UI.uiCanvas);
            }
            else
            {
                return AppCore.UI.uiCanvas.worldCamera.ScreenToWorldPoint(screenPosition);
            }
        }

        /// <summary>
        /// 获得拖出的物体的类型
        /// </summary>
        public MapItemProxy.AllPropType GetPropType()
        {
            return _propType;
        }

        /// <summary>
        /// 设置当前不同类型的物体
        /// </summary>
        public void SetPropType(MapItemProxy.AllPropType type)
        {
            // For the three part types the save data is asked whether an unlock animation is still
            // pending, using the current typeNum; other types leave isNeedShow as it was.
            _propType = type;
            switch (type)
            {
                case MapItemProxy.AllPropType.小汽车车壳:
                    isNeedShow = SaveDataProxy.IsNeedShowUnlock((LoadAssetsDataProxy.CarShellType)typeNum);
                    break;
                case MapItemProxy.AllPropType.卡车车壳:
                    isNeedShow = SaveDataProxy.IsNeedShowUnlock((LoadAssetsDataProxy.TruckShellType)typeNum);
                    break;
                case MapItemProxy.AllPropType.车轮:
                    isNeedShow = SaveDataProxy.IsNeedShowUnlock((LoadAssetsDataProxy.WheelType)typeNum);
                    break;
            }
        }

        public void DragTFHideMathod(bool isSnap)
        {
            dragTF.DOKill();
            // With a snap, or when the icon never left the list, it is reparented and placed back
            // at once and scales in from zero only if it had been dragged out. Otherwise it tweens
            // back for 0.2 s and is reparented when the tween completes.
            if (isSnap || !isDragNotClick)
            {
                dragTF.SetParent(transform);
                dragTF.localPosition = _iconIniPos;
                IconShow(true, false, isDragNotClick);
            }
            else
            {
                // Target is this item's world position plus the stored local icon offset.
                Vector3 afterMoveVec = transform.position + _iconIniPos;
                dragTF.DOMove(afterMoveVec, 0.2f).OnComplete(() =>
                {
                    dragTF.SetParent(transform);
                    // ShowBigIcon kills the scale tween IconShow just started, then tweens to rest
                    // scale and restores the stored local position.
                    IconShow(true);
                    ShowBigIcon(false);
                });
            }
        }

        /// <summary>
        /// 将icon通过动画显示或隐藏出来 隐藏时会从自身缩放至0 显示时会从Zero缩放归自身大小
        /// </summary>
        public void IconShow(bool isShow, bool isSnap = true, bool isFromZero = true)
        {
            // Snap mode sets the active state directly and tweens toward rest scale, so hiding
            // deactivates the icon. Non-snap keeps it active and animates over 0.2 s: showing
            // starts from zero when isFromZero is set, and hiding shrinks from full rest scale to
            // 0.
            if (isSnap)
            {
                Icon.SetActive(isShow);
                Icon.transform.DOScale(_oriIconScale, 0.2f);
            }
            else
            {
                Icon.SetActive(true);
                Icon.transform.DOKill();
                if (isShow)
                {
                    if (isFromZero)
                    {
                        Icon.transform.localScale = Vector3.zero;
                    }

                    Icon.transform.DOScale(_oriIconScale, 0.2f);
                }
                else
                {
                    Icon.transform.localScale = _oriIconScale * Vector3.one;
                    Icon.transform.DOScale(0, 0.2f);
                }
            }
        }

        /// <summary>
        /// icon放大还原
        /// </summary>
        public void ShowBigIcon(bool isBig)
        {
            // Enlarges to 1.2x rest scale and shifts the icon by -50 along local z; false restores
            // rest scale and the stored position.
            Icon.transform.DOKill();
            if (isBig)
            {
                Icon.transform.DOScale(_oriIconScale * 1.2f, 0.2f);
                Icon.transform.localPosition = _oriIconVec + Vector3.forward * -50;
            }
            else
            {
                Icon.transform.DOScale(_oriIconScale, 0.2f);
                Icon.transform.localPosition = _oriIconVec;
            }
        }

        public async Task ShowCarShell(LoadAssetsDataProxy.CarShellType type, bool isUnlock, int cost,
            Material grayMat)
        {
            // typeNum is set before the await, so a SetPropType call made while the sprite loads
            // already sees the right value.
            typeNum = (int)type;
            var path = _loadAssetsDataProxy.GetUICarShellAssetsName(type);
            await LoadAndSetItem(isUnlock, cost, path, grayMat);
            if (IsDisposed)
            {
                return;
            }

            // Nothing more is touched once the widget has been disposed during the load.
            UnselectStatus();
        }

        public async Task ShowTruckShell(LoadAssetsDataProxy.TruckShellType type, bool isUnlock, int cost,
            Material grayMat)
        {
            typeNum = (int)type;
            var path = _loadAssetsDataProxy.GetUITruckShellAssetsName(type);
            await LoadAndSetItem(isUnlock, cost, path, grayMat);
            if (IsDisposed)
            {
                return;
            }

            UnselectStatus();
        }

        /// <summary>
        /// Unlike the shell variants, this one does not reset the selection backgrounds after
        /// loading.
        /// </summary>
        public async Task ShowWheel(LoadAssetsDataProxy.WheelType type, bool isUnlock, int cost, Material grayMat)
        {
            typeNum = (int)type;
            var path = _loadAssetsDataProxy.GetUIWheelAssetsName(type);
            await LoadAndSetItem(isUnlock, cost, path, grayMat);
        }

        private async Task LoadAndSetItem(bool isUnlock, int cost, string path, Material grayMat)
        {
            _price = cost;
            this.isUnlock = isUnlock;
            _grayMat = grayMat;
            await LoadImage(path);
            if (!IsDisposed)
            {
                gameObject.SetActive(true);
                // Locked items, and items waiting for their unlock animation, show the price; with
                // no price the animator is stopped and the lock icon shrinks to 0.85 scale.
                if (!isUnlock || isNeedShow)
                {
                    if (_price != 0)
                    {
                        SetCost(_price);
                    }
                    else
                    {
                        Item_Animator.enabled = false;
                        LockObj.transform.localScale = Vector3.one * 0.85f;
                    }
                }

                // 得到店铺UI的状态，并显示UI
                var state = DIYWorkshopProxy.UIItemState.未解锁;

                // Worked cases: locked with price 0 gives 未解锁; price 50 with 30 coins gives 金币不足;
                // price 50 with 80 coins gives 金币足够未购买; unlocked with price 0 gives 已解锁. A pending
                // animation forces 未解锁 first so UnlockPropMethod can animate the change.
                if ((!isUnlock && _price == 0) || isNeedShow)
                {
                    state = DIYWorkshopProxy.UIItemState.未解锁;
                }
                else if (_price > _gameProxy.coinNum)
                {
                    state = DIYWorkshopProxy.UIItemState.金币不足;
                }
                else if (_price != 0)
                {
                    state = DIYWorkshopProxy.UIItemState.金币足够未购买;
                }
                else if (isUnlock)
                {
                    state = DIYWorkshopProxy.UIItemState.已解锁;
                }

                SetState(state);
                // Read after SetNativeSize, so the rest scale and position match the loaded
                // sprite.
                _oriIconScale = Icon.transform.localScale.x;
                _oriIconVec = Icon.transform.localPosition;
            }

            // Runs even if the widget was disposed; UnlockPropMethod clears the saved flag before
            // its own disposal check, so the pending animation is used up either way.
            UnlockPropShow();
        }

        private async Task LoadImage(string path)
        {
            var resObj = await _resProxy.diyResManager.LoadAsync<Sprite>(path);
            // A null result or a disposal during the await leaves the sprite unchanged.
            if (resObj != null && !IsDisposed)
            {
                Icon_Image.sprite = resObj.Result;
                Icon_Image.SetNativeSize();
            }
        }

        public void SetIconSiblingBack()
        {
            // Moves the Icon to just after LockedBg in sibling order, so it draws above LockedBg
            // and below the later siblings.
            Icon.transform.SetSiblingIndex(LockedBg.transform.GetSiblingIndex() + 1);
        }

        private void SetCost(int cost)
        {
            Cost_TextMeshProUGUI.text = cost.ToString();
        }

        private void SetState(DIYWorkshopProxy.UIItemState state)
        {
            // Locked states dim the icon and bars through alpha. 金币不足重新上锁 works like 金币不足 but
            // leaves LockBar as it is, and 已解锁 and 已购买 look the same.
            switch (state)
            {
                case DIYWorkshopProxy.UIItemState.未解锁:
                    LockedBg.SetActive(true);
                    LockBar.SetActive(true);
                    CostBar.SetActive(false);
                    Icon_Image.color = new Color(1f, 1f, 1f, 0.7058824f);
                    LockBar_Image.color = new Color(1f, 1f, 1f, 0.7058824f);
                    LockObj_Image.color = new Color(1f, 1f, 1f, 0.5882353f);
                    break;
                case DIYWorkshopProxy.UIItemState.金币不足:
                    LockedBg.SetActive(true);
                    LockBar.SetActive(false);
                    CostBar.SetActive(true);
                    Icon_Image.color = new Color(1f, 1f, 1f, 0.7058824f);
                    CostBar_Image.color = new Color(1f, 1f, 1f, 0.78431374f);
                    Coin_Image.color = new Color(1f, 1f, 1f, 0.5882353f);
                    Cost_TextMeshProUGUI.color = new Color(1f, 1f, 1f, 0.5882353f);
                    break;
                case DIYWorkshopProxy.UIItemState.金币足够未购买:
                    LockedBg.SetActive(false);
                    CostBar.SetActive(true);
                    LockBar.SetActive(false);
                    Icon_Image.color = Color.white;
                    CostBar_Image.color = Color.white;
                    Coin_Image.color = Color.white;
                    Cost_TextMeshProUGUI.color = Color.white;
                    break;
                case DIYWorkshopProxy.UIItemState.已解锁:
                case DIYWorkshopProxy.UIItemState.已购买:
                    LockedBg.SetActive(false);
                    LockBar.SetActive(false);
                    CostBar.SetActive(false);
                    Icon_Image.color = Color.white;
                    break;
                case DIYWorkshopProxy.UIItemState.金币不足重新上锁:
                    LockedBg.SetActive(true);
                    CostBar.SetActive(true);
                    Icon_Image.color = new Color(1f, 1f, 1f, 0.7058824f);
                    CostBar_Image.color = new Color(1f, 1f, 1f, 0.78431374f);
                    Coin_Image.color = new Color(1f, 1f, 1f, 0.5882353f);
                    Cost_TextMeshProUGUI.color = new Color(1f, 1f, 1f, 0.5882353f);
                    break;
            }
        }

        IEnumerator ShowCoinPropUnlock()
        {
            // The save and the coin deduction happen at the start, before any wait, so the
            // purchase holds even if the coroutine is later removed.
            SaveDataProxy.UnlockPriceProp(_propType, typeNum);
            // Screen position of the cost bar's first child, where the coin-spend effect is shown.
            var costPos = AppCore.UI.uiCamera.WorldToScreenPoint(CostBar.transform.GetChild(0).position);
            AppCore.Facade.SendNotification("appcmd_minus_coin", _price);
            AppCore.Facade.SendNotification("appcmd_show_coin_spend_effect", costPos);
            // Setting the price to 0 makes ResetGray skip this item and lets GetIsAvailable rely
            // on isUnlock.
            _price = 0;
            SetState(DIYWorkshopProxy.UIItemState.已购买);
            yield return Coro.Wait(0.5f);
            BuyUnlockEffect.SetActive(true);
            // After 0.5 s the mediator's coin-unlock flag is cleared and the scroll rect is set
            // again; the effect is hidden 1 s later, 1.5 s in total.
            _mediator.isPlayUnLockCoinProp = false;
            if (_mediator.GetIsNotUnlockPerform())
            {
                _scrollRect.enabled = true;
            }
            else
            {
                _scrollRect.enabled = false;
            }

            yield return Coro.Wait(1f);
            BuyUnlockEffect.SetActive(false);
        }

        public void ResetGray()
        {
            // Dims again any priced item the player can no longer afford; bought and free items
            // have price 0 and are never affected.
            if (_price > _gameProxy.coinNum)
            {
                SetState(DIYWorkshopProxy.UIItemState.金币不足重新上锁);
            }
        }

        /// <summary>
        /// 判断是否需要解锁过渡动画
        /// </summary>
        public void UnlockPropShow()
        {
            if (!isNeedShow)
            {
                return;
            }

            // The handle is kept so OnDispose can remove the coroutine.
            _showCor = _area.Coroutine.Add(_area,  UnlockPropMethod());
        }

        private IEnumerator UnlockPropMethod()
        {
            // The flags are cleared first, so the animation plays at most once per item even if it
            // is cut short.
            isNeedShow = false;
            //移除动画播放标志
            switch (_propType)
            {
                case MapItemProxy.AllPropType.小汽车车壳:
                    SaveDataProxy.RemoveNeedShowUnlockProp((LoadAssetsDataProxy.CarShellType)typeNum);
                    break;
                case MapItemProxy.AllPropType.卡车车壳:
                    SaveDataProxy.RemoveNeedShowUnlockProp((LoadAssetsDataProxy.TruckShellType)typeNum);
                    break;
                case MapItemProxy.AllPropType.车轮:
                    SaveDataProxy.RemoveNeedShowUnlockProp((LoadAssetsDataProxy.WheelType)typeNum);
                    break;
            }

            if (IsDisposed)
            {
                yield break;
            }

            //播放解锁动画
            if (IsVisible())
            {
                Item_Animator.enabled = true;
                Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903028.ogg", new PlayOptions { MaxNumAllowed = 1 });

                Item_Animator.SetTrigger("Play");
                yield return Coro.Wait(0.8f);
                MapUnlockEffect.SetActive(true);
                SetState(DIYWorkshopProxy.UIItemState.已解锁);
                yield return Coro.Wait(0.1f);
                Item_Animator.enabled = false;
                yield return Coro.Wait(2f);
                MapUnlockEffect.SetActive(false);
            }
            else
            {
                SetState(DIYWorkshopProxy.UIItemState.已解锁);
                Item_Animator.enabled = false;
            }
        }

        /// <summary>
        /// 判断物体是否在可视范围内
        /// </summary>
        private bool IsVisible()
        {
            // Horizontal distance of the item from the centre, found by adding the item's and its
            // parent's local x and comparing the sum with half the grandparent's width. Example:
            // item x 600, parent x -300 gives 300, and a 800-wide grandparent gives a half-width
            // of 400, so the item counts as visible.
            var dist = Math.Abs((transform as RectTransform).localPosition.x +
                                (transform.parent as RectTransform).localPosition.x);
            var halfWidth = (transform.parent.parent as RectTransform).sizeDelta.x / 2;
            return dist < halfWidth;
        }

        public bool GetIsAvailable()
        {
            // A locked item with price 0 is never available; a priced item is available only while
            // the coins cover it.
            return isUnlock || (_price > 0 && _price <= _gameProxy.coinNum);
        }

        public void UnselectStatus()
        {
            UnSelectBg.SetActive(true);
            SelectBg.SetActive(false);
            
        }

        public void SelectStatus()
        {
            UnSelectBg.SetActive(false);
            SelectBg.SetActive(true);
            // Selecting records this item in the mediator, but UnselectStatus does not clear that
            // record.
            _mediator.curSelectedItem = this;
        }
    }
}
