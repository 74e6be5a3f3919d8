/*
 * Drives one entry in the decoration toolbar's scrolling list. It loads the entry's sprite, shows
 * a lock, price or unlocked look, and decides for each touch whether a drag pulls the prop out of
 * the list or scrolls the list. The Show methods set typeNum, the price and the unlock flag, load
 * the icon, and then pick a state. The input handlers share the proxy's isOneFinger flag, so only
 * one entry owns a touch at a time. Coin purchases and pending-unlock replays run as coroutines on
 * the workshop area, and OnDispose removes their handles.
 */
using System;
using DG.Tweening;
using Babybus.Evo.Gestures;
using System.Collections;
using System.Threading.Tasks;
using static XPI.Res;
using UnityEngine;
using UnityEngine.UI;
using ILRuntime.Redstone;
using TMPro;

namespace Hotfix.VehicleWorld
{
    public class DIYDecorationItemWidget: BaseWidget
    {
        private UI_Wnd_DIYDecorationToolBarView _view;
        private Hotfix.VehicleWorld.UI_Wnd_DIYDecorationToolBarMediator _mediator;
        private ScrollRect _scrollRect;
        
        /// <summary>
        /// The begin and drag callbacks fire only when an unlocked entry is dragged as an item,
        /// while the end callback fires on every handled release.
        /// </summary>
        private Action<DIYDecorationItemWidget> _onBeginDragCallback;
        private Action<DIYDecorationItemWidget> _onDragCallback;
        private Action<DIYDecorationItemWidget> _onEndDragCallback;
        
        /// <summary>
        /// The down event fires on each press that claims the touch, and the up event also receives
        /// the release screen position.
        /// </summary>
        private Action<DIYDecorationItemWidget> _itemDownEvent;
        private Action<Vector2, DIYDecorationItemWidget> _itemUpEvent;
        
        /// <summary>
        /// True when the current drag began mostly vertically, so the prop is dragged. False means
        /// the gesture is passed on to the scroll rect.
        /// </summary>
        private bool _isDragItem = false;
        
        /// <summary>
        /// Base icon scale used for resets and tweens. LoadAndSetItem replaces this default with
        /// the icon's actual scale after loading.
        /// </summary>
        private float _oriIconScale = 0.8f;

        public int typeNum;
        public bool isUnlock;
        /// <summary>
        /// Coin price of the entry. A value of 0 means it cannot be bought with coins, and the
        /// price is zeroed after a coin purchase.
        /// </summary>
        private int _price = 0;
        private Vector3 _oriIconVec;
        private MapItemProxy.AllPropType _propType;
        
        private LoadAssetsDataProxy _loadAssetsDataProxy;
        private ResManagerProxy _resProxy;
        private GameProxy _gameProxy;
        private DIYDecorationToolBarProxy _decorationProxy;
        
        private SArea _area = null;
        private ITimeHandler _coroutine = null;
        /// <summary>
        /// Area coroutine handles for the pending-unlock and coin-unlock sequences, removed in
        /// OnDispose.
        /// </summary>
        private ILRSCoroutine.CoroutineID _showCor;
        private ILRSCoroutine.CoroutineID _showCoinUnlockCor;
        
        /// <summary>
        /// Set from saved data in SetPropType. While true the entry is drawn locked, until
        /// UnlockPropShow plays the unlock and clears it.
        /// </summary>
        private bool _isNeedShow = false;
        
        public const string AB = "vehicleworld/prefab/diyworkshop/decoration/diydecorationitem.prefab";
        
        private Vector2 _offsetVec;
        
        /// <summary>
        /// Base offset in pixels for a 1366x768 reference screen, which Initialize scales per axis
        /// into _offsetVec.
        /// </summary>
        private readonly Vector2 _offset = new Vector2(-25, 25);
        private readonly Vector2 _baseScreen = new Vector2(1366, 768);

        public bool isDown;
        public bool isDrag;
        
        /// <summary>
        /// Set while the current gesture scrolls the list, and JudgeShowUnlock ignores presses
        /// during it.
        /// </summary>
        private bool _isDraggingScroll = false;
        private Material _grayMat;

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

        protected DIYDecorationItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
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
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
            _loadAssetsDataProxy = AppCore.Facade.GetProxy<LoadAssetsDataProxy>("LoadAssetsDataProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _decorationProxy = AppCore.Facade.GetProxy<DIYDecorationToolBarProxy>("DIYDecorationToolBarProxy");
            _area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");
            // Registers the touch handlers on the UI canvas. Position updating is turned off, so
            // the entry itself does not follow the finger and only the handlers react.
            this.gameObject.OnDrag2D(AppCore.UI.uiCanvas, OnDown, OnDrag, OnUp).OnBeginDrag(OnBeginDrag).SetUpdatePositionState(false);
            // Scales the offset per axis by screen size. For example, on a 2732x1536 screen the
            // (-25, 25) offset becomes (-50, 50).
            _offsetVec = new Vector2(_offset.x * Screen.width / _baseScreen.x, _offset.y * Screen.height / _baseScreen.y);
        }

        protected override void OnDispose()
        {
            // Stops running tweens and removes the area timer and coroutines, so none of them
            // touch this entry after disposal.
            if (this.Icon)
            {
                this.Icon.transform.DOKill();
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

        public void SetMediator(UI_Wnd_DIYDecorationToolBarView view, Hotfix.VehicleWorld.UI_Wnd_DIYDecorationToolBarMediator mediator)
        {
            _view = view;
            _mediator = mediator;
            _scrollRect = view.Items_ScrollRect;
        }
        
        public void SetDragCallBack(Action<DIYDecorationItemWidget> beginDrag, Action<DIYDecorationItemWidget> drag, Action<DIYDecorationItemWidget> endDrag)
        {
            _onBeginDragCallback = beginDrag;
            _onDragCallback = drag;
            _onEndDragCallback = endDrag;
        }

        public void SetHandleEvent(Action<DIYDecorationItemWidget> itemDown, Action<Vector2, DIYDecorationItemWidget> itemUp)
        {
            _itemDownEvent = itemDown;
            _itemUpEvent = itemUp;
        }
        
        private void OnDown(DragEvent2D dragEvent)
        {
            // Until SetMediator supplies a scroll rect, the entry ignores touches.
            if (!_scrollRect)
            {
                return;
            }
            // Another entry already owns a touch, so this extra finger only freezes the list.
            // isDown stays false, which makes its OnUp return early too.
            if (_decorationProxy.isOneFinger)
            {
                _scrollRect.enabled = false;
                return;
            }
            // Claims the shared one-finger flag, which OnUp releases.
            _decorationProxy.isOneFinger = true;
            isDown = true;
            _itemDownEvent?.Invoke(this);
            // A new press cancels any pending area timer.
            if (_coroutine != null)
            {
                _area.Time.Remove(_coroutine);
                _coroutine = null;
            }

            // Pairs with the end-operate notification sent in OnUp.
            AppCore.Facade.SendNotification("diydecorationcmds_begin_operate");
        }

        private void OnBeginDrag(DragEvent2D dragEvent)
        {
            if (!isDown)
            {
                return;
            }
            
            isDrag = true;
            // The ratio of horizontal to vertical movement picks the gesture. Delta (3, 4) gives
            // 0.75, which is below 2.5, so the prop is dragged; delta (10, 2) gives 5, so the list
            // scrolls. With zero vertical movement the ratio is infinite or NaN, so the list
            // scrolls.
            _isDragItem = Mathf.Abs(dragEvent.PointerEventData.delta.x) / Mathf.Abs(dragEvent.PointerEventData.delta.y) < 2.5f;
            ShowBigIcon(false);
            if (!_isDragItem)
            {
                // The list is driven only while the mediator reports that no unlock performance is
                // running.
                if (_mediator.GetIsNotUnlockPerform())
                {
                    _isDraggingScroll = true;
                    _view.Items_ScrollRect.OnBeginDrag(dragEvent.PointerEventData);
                }
                return;
            }

            // A locked entry first tries a coin purchase. If that succeeds, isUnlock becomes true
            // and the drag continues below.
            if (!isUnlock)
            {
                JudgeShowUnlock();
            }
            
            // Step buttons stay disabled for the whole drag, and OnUp turns them back on.
            AppCore.Facade.SendNotification("diyworkshopcmds_set_click_step_button", false);
            
            if (!isUnlock)
            {
                return;
            }
            
            // Hides the list icon at once while the begin-drag callback takes over the drag.
            IconShow(false);
            
            _onBeginDragCallback?.Invoke(this);
        }
        
        private void OnDrag(DragEvent2D dragEvent)
        {
            // Only drags that passed OnBeginDrag after a claimed press are handled.
            if (!isDrag)
            {
                return;
            }

            if (!_isDragItem)
            {
                if (_mediator.GetIsNotUnlockPerform())
                {
                    _view.Items_ScrollRect.OnDrag(dragEvent.PointerEventData);
                }
                return;
            }

            _onDragCallback?.Invoke(this);
        }
        
        private void OnUp(DragEvent2D dragEvent)
        {
            // A press that never claimed the touch, such as a second finger, is ignored here.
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
                    _view.Items_ScrollRect.OnEndDrag(dragEvent.PointerEventData);
                }
            }
            
            // The up event receives the release screen position before the end-drag callback runs.
            _itemUpEvent?.Invoke(dragEvent.PointerEventData.position, this);
            _onEndDragCallback?.Invoke(this);

            if (_coroutine != null)
            {
                _area.Time.Remove(_coroutine);
                _coroutine = null;
            }

            // Releases the one-finger claim so the next press can be handled.
            _decorationProxy.isOneFinger = false;
            
            // The list is re-enabled only when no unlock performance is running; otherwise it
            // keeps its current state.
            if (_mediator.GetIsNotUnlockPerform())
            {
                _scrollRect.enabled = true;
                _isDraggingScroll = false;
            }
            AppCore.Facade.SendNotification("diydecorationcmds_end_operate");
            AppCore.Facade.SendNotification("diyworkshopcmds_set_click_step_button", true);
        }

        /// <summary>
        /// 最后检测是否显示金币解锁
        /// </summary>
        public void JudgeShowUnlock()
        {
            // Presses during list scrolling, or on entries scrolled outside the viewport, do
            // nothing.
            if (_isDraggingScroll || !IsVisible())
            {
                return;
            }
            
            // A locked entry with price 0 cannot be bought. Its tween is stopped, its pose reset
            // to the base scale, and it shakes with a sound and a voice line.
            if (_price == 0)
            {
                Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903029.ogg");
                Icon.transform.DOKill();
                Icon.transform.localEulerAngles = Vector3.zero;
                Icon.transform.localScale = Vector3.one * _oriIconScale;
                Utility.UIShake(Icon.transform, null);
                Audio.Voice.Play("$voice/vs6902019.ogg");
                return;
            }
            
            // Not enough coins, for example price 30 with 20 coins. The icon gets the same reset
            // and shake, but with a different voice line.
            if (_price > _gameProxy.coinNum)
            {
                Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903029.ogg");
                Audio.Voice.Play("$voice/vs6902020.ogg");
                Icon.transform.localEulerAngles = Vector3.zero;
                Icon.transform.localScale = Vector3.one * _oriIconScale;
                Icon.transform.DOKill();
                Utility.UIShake(Icon.transform, null);
                return;
            }
            
            // Purchase path. The mediator flag marks a coin unlock in progress before the scroll
            // state is chosen. isUnlock is set at once, so the calling drag can continue while the
            // coroutine plays.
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
        
        /// <summary>
        /// 是否显示在范围内
        /// </summary>
        private bool IsVisible()
        {
            // Adds the entry's x to its parent's x and compares the absolute sum with half the
            // grandparent's width. For example, item 300 and parent -100 give 200, which is inside
            // a 600-wide grandparent whose half is 300.
            var sum = Math.Abs(((transform as RectTransform).localPosition.x +
                                (transform.parent as RectTransform).localPosition.x));
            var half = (transform.parent.parent as RectTransform).sizeDelta.x / 2;

            return sum < half;
        }
        
        /// <summary>
        /// 获取ui坐标
        /// </summary>
        public Vector3 GetScreenPos()
        {
            return AppCore.UI.uiCanvas.worldCamera.WorldToScreenPoint(transform.position);
        }

        /// <summary>
        /// 获取拖拽道具的位置
        /// </summary>
        public Vector3 GetDragItemPos(Vector3 screenPosition)
        {
            Vector3 worldPosition;
            // An overlay canvas does not use its camera, so the point is only pixel-snapped. A
            // camera canvas converts through the world camera, where screenPosition.z sets the
            // depth.
            if (AppCore.UI.uiCanvas.renderMode == RenderMode.ScreenSpaceOverlay)
            {
                worldPosition = RectTransformUtility.PixelAdjustPoint(screenPosition, transform,AppCore.UI.uiCanvas);
            }
            else
            {
                worldPosition = AppCore.UI.uiCanvas.worldCamera.ScreenToWorldPoint(screenPosition);
            }
            return worldPosition;
        }

        /// <summary>
        /// 获取道具类型
        /// </summary>
        public MapItemProxy.AllPropType GetPropType()
        {
            return _propType;
        }

        public void SetPropType(MapItemProxy.AllPropType type)
        {
            _propType = type;
            // Reads the pending-unlock flag for the saved type cast from typeNum, so typeNum must
            // already be set. Other prop types leave _isNeedShow unchanged.
            switch (type)
            {
                case MapItemProxy.AllPropType.刷子:
                    _isNeedShow = SaveDataProxy.IsNeedShowUnlock<LoadAssetsDataProxy.BrushType>((LoadAssetsDataProxy.BrushType)typeNum);
                    break;
                case MapItemProxy.AllPropType.印章:
                    _isNeedShow = SaveDataProxy.IsNeedShowUnlock<LoadAssetsDataProxy.StampType>((LoadAssetsDataProxy.StampType)typeNum);
                    break;
                case MapItemProxy.AllPropType.贴纸:
                    _isNeedShow = SaveDataProxy.IsNeedShowUnlock<LoadAssetsDataProxy.DecalType>((LoadAssetsDataProxy.DecalType)typeNum);
                    break;
            }
        }

        public void IconShow(bool isShow, bool isSnap = true)
        {
            // Snap mode switches the icon on or off immediately at its base scale.
            if (isSnap)
            {
                Icon.SetActive(isShow);
                Icon.transform.localScale = Vector3.one * _oriIconScale;
                return;
            }
            
            // Animated mode keeps the icon active and tweens its scale over 0.2 s, from 0 up when
            // showing or down to 0 when hiding.
            Icon.SetActive(true);
            var iconTrans = Icon.transform;
            iconTrans.DOKill();

            if (isShow)
            {
                iconTrans.localScale = Vector3.zero;
                iconTrans.DOScale(_oriIconScale, 0.2f);
            }
            else
            {
                iconTrans.localScale = _oriIconScale * Vector3.one;
                iconTrans.DOScale(0, 0.2f);
            }
        }
        
        public void ShowBigIcon(bool isBig)
        {
            var iconTrans = Icon.transform;
            iconTrans.DOKill();
            // Grows the icon to 1.2 times its base scale and moves it 50 units toward the camera,
            // or returns it. Position changes instantly while scale animates.
            if (isBig)
            {
                iconTrans.DOScale(_oriIconScale * 1.2f, 0.2f);
                iconTrans.localPosition = _oriIconVec + Vector3.forward * -50;
                return;
            }
            iconTrans.DOScale(_oriIconScale, 0.2f);
            iconTrans.localPosition = _oriIconVec;
        }

        public async Task ShowPaint(LoadAssetsDataProxy.BrushType type, bool isUnlock, int cost, Material grayMat)
        {
            typeNum = (int)type;
            var path = _loadAssetsDataProxy.GetUIBrushAssetName(type);
            // A loaded brush entry starts unselected, unless it was disposed while loading.
            await LoadAndSetItem(isUnlock, cost, path, grayMat);
            if (!this.IsDisposed)
            {
                UnselectStatus();
            }
        }

        public async Task ShowStamp(LoadAssetsDataProxy.StampType type, bool isUnlock, int cost, Material grayMat)
        {
            typeNum = (int)type;
            var path = _loadAssetsDataProxy.GetUIStampAssetName(type);
            await LoadAndSetItem(isUnlock, cost, path, grayMat);
        }

        public async Task ShowDecal(LoadAssetsDataProxy.DecalType type, bool isUnlock, int cost, Material grayMat)
        {
            typeNum = (int)type;
            var path = _loadAssetsDataProxy.GetUIDecalAssetName(type);
            await LoadAndSetItem(isUnlock, cost, path, grayMat);
        }

        private async Task LoadAndSetItem(bool isUnlock, int cost, string path, Material grayMat)
        {
            // Price, lock flag and material are stored before the await, so other members already
            // see them while the sprite loads.
            _price = cost;
            this.isUnlock = isUnlock;
            this._grayMat = grayMat;
            await LoadImage(path);
            // The widget may be disposed while the sprite loads, in which case nothing further is
            // touched.
            if (this.IsDisposed)
            {
                return;
            }

            this.gameObject.SetActive(true);
            // Locked or pending entries show their price. With price 0 they instead freeze the
            // animator and shrink the lock to 0.85.
            if (!isUnlock || _isNeedShow)
            {
                if (_price != 0)
                {
                    SetCost(_price);
                }
                else
                {
                    this.Item_Animator.enabled = false;
                    this.LockObj.transform.localScale = Vector3.one * 0.85f;
                }
            }

            // State is chosen in this order. Locked without a price, or a pending unlock, gives
            // 未解锁; a price above the coins gives 金币不足; any other non-zero price gives 金币足够未购买; an
            // unlocked free entry gives 已解锁. For example, locked with price 30 and 20 coins gives
            // 金币不足.
            var state = DIYWorkshopProxy.UIItemState.未解锁;
            if ((!isUnlock && _price == 0) || _isNeedShow)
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
            // Base scale and position are captured after loading and state setup, and IconShow,
            // ShowBigIcon and the shake resets return to them.
            _oriIconScale = Icon.transform.localScale.x;
            _oriIconVec = Icon.transform.localPosition;
        }

        private async Task LoadImage(string path)
        {
            var texture = await _resProxy.diyResManager.LoadAsync<Sprite>(path);

            // A null load result leaves the previous sprite in place.
            if (texture == null)
            {
                return;
            }
            
            if (this.IsDisposed)
            {
                return;
            }
            this.Icon_Image.sprite = texture.Result;
            // Resizes the image to the sprite's pixel size.
            this.Icon_Image.SetNativeSize();
        }

        public void SetIconSiblingBack()
        {
            // Places the icon right after LockedBg among its siblings, so it draws above that
            // background.
            this.Icon.transform.SetSiblingIndex(LockedBg.transform.GetSiblingIndex() + 1);
        }

        private void SetCost(int cost)
        {
            this.Cost_TextMeshProUGUI.text = cost.ToString();
        }

        private void SetState(DIYWorkshopProxy.UIItemState state)
        {
            switch (state)
            {
                case DIYWorkshopProxy.UIItemState.未解锁:
                    LockedBg.SetActive(true);
                    LockBar.SetActive(true);
                    CostBar.SetActive(false);
                    // An alpha of 180/255, about 0.71, dims the locked icon.
                    this.Icon_Image.color = new Color(1, 1, 1, 180.0f / 255);
                    this.LockBar_Image.color = new Color(1, 1, 1, 180.0f / 255);
                    this.LockObj_Image.color = new Color(1, 1, 1, 150.0f / 255);
                    break;
                case DIYWorkshopProxy.UIItemState.金币不足:
                    LockedBg.SetActive(true);
                    LockBar.SetActive(false);
                    CostBar.SetActive(true);
                    this.Icon_Image.color = new Color(1, 1, 1, 180.0f / 255);
                    this.CostBar_Image.color = new Color(1, 1, 1, 200.0f / 255);
                    this.Coin_Image.color = new Color(1, 1, 1, 150.0f / 255);
                    this.Cost_TextMeshProUGUI.color = new Color(1, 1, 1, 150.0f / 255);
                    break;
                case DIYWorkshopProxy.UIItemState.金币足够未购买:
                    LockedBg.SetActive(false);
                    CostBar.SetActive(true);
                    LockBar.SetActive(false);
                    this.Icon_Image.color = Color.white;
                    this.CostBar_Image.color = Color.white;
                    this.Coin_Image.color = Color.white;
                    this.Cost_TextMeshProUGUI.color = Color.white;
                    break;
                case DIYWorkshopProxy.UIItemState.已购买:
                case DIYWorkshopProxy.UIItemState.已解锁:
                    LockedBg.SetActive(false);
                    LockBar.SetActive(false);
                    CostBar.SetActive(false);
                    this.Icon_Image.color = Color.white;
                    break;
                // Re-lock look used after coins run out; LockBar is left as it was.
                case DIYWorkshopProxy.UIItemState.金币不足重新上锁:
                    LockedBg.SetActive(true);
                    CostBar.SetActive(true);
                    this.Icon_Image.color = new Color(1, 1, 1, 180.0f / 255);
                    this.CostBar_Image.color = new Color(1, 1, 1, 200.0f / 255);
                    this.Coin_Image.color = new Color(1, 1, 1, 150.0f / 255);
                    this.Cost_TextMeshProUGUI.color = new Color(1, 1, 1, 150.0f / 255);
                    break;
            }
        }

        public void ResetGray()
        {
            // Only re-dims entries whose price now exceeds the coins. A price of 0, including
            // after a purchase, never does.
            if (_price > _gameProxy.coinNum)
            {
                SetState(DIYWorkshopProxy.UIItemState.金币不足重新上锁);
            }
        }

        private IEnumerator ShowCoinPropUnlock()
        {
            // Saves the unlock first. It then takes the coin icon's screen position for the spend
            // effect, before SetState hides the cost bar.
            SaveDataProxy.UnlockPriceProp(_propType, typeNum);
            var coinPos = CostBar.transform.GetChild(0).position;
            var uiPos = AppCore.UI.uiCamera.WorldToScreenPoint(coinPos);

            AppCore.Facade.SendNotification("appcmd_minus_coin", _price);
            AppCore.Facade.SendNotification("appcmd_show_coin_spend_effect", uiPos);
            // Zeroing the price stops ResetGray and GetIsAvailable from treating the bought entry
            // as still costing coins.
            _price = 0;
            SetState(DIYWorkshopProxy.UIItemState.已购买);
            
            yield return Coro.Wait(0.5f);
            
            BuyUnlockEffect.SetActive(true);
            
            // 0.5 s into the effect, clears the mediator's coin-unlock flag and sets list
            // scrolling from the mediator's check.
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

        public void UnlockPropShow()
        {
            // Plays only once, because UnlockPropMethod clears both the flag and the saved pending
            // entry.
            if (!_isNeedShow)
            {
                return;
            }
            _showCor = _area.Coroutine.Add(_area, UnlockPropMethod());
        }

        private IEnumerator UnlockPropMethod()
        {
            _isNeedShow = false;
            switch (_propType)
            {
                case MapItemProxy.AllPropType.刷子:
                    SaveDataProxy.RemoveNeedShowUnlockProp<LoadAssetsDataProxy.BrushType>((LoadAssetsDataProxy.BrushType)typeNum);
                    break;
                case MapItemProxy.AllPropType.印章:
                    SaveDataProxy.RemoveNeedShowUnlockProp<LoadAssetsDataProxy.StampType>((LoadAssetsDataProxy.StampType)typeNum);
                    break;
                case MapItemProxy.AllPropType.贴纸:
                    SaveDataProxy.RemoveNeedShowUnlockProp<LoadAssetsDataProxy.DecalType>((LoadAssetsDataProxy.DecalType)typeNum);
                    break;
            }

            // Visible entries play the animator trigger and effect, with at most one instance of
            // the sound. Entries outside the viewport switch to unlocked at once.
            if (IsVisible())
            {
                this.Item_Animator.enabled = true;
                Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903028.ogg", new XPI.Aud.PlayOptions
                {
                    MaxNumAllowed = 1
                });
                Item_Animator.SetTrigger("Play");
                yield return Coro.Wait(0.8f);
                SetState(DIYWorkshopProxy.UIItemState.已解锁);
                MapUnlockEffect.SetActive(true);
                yield return Coro.Wait(0.1f);
                this.Item_Animator.enabled = false;
                yield return Coro.Wait(2f);
                MapUnlockEffect.SetActive(false);
            }
            else
            {
                SetState(DIYWorkshopProxy.UIItemState.已解锁);
                this.Item_Animator.enabled = false;
            }
        }

        public bool GetIsAvailable()
        {
            // Available when unlocked, or when a positive price is affordable. Price 30 with 30
            // coins is available; a locked entry with price 0 is not.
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
            // Records this entry as the mediator's current selection; nothing here deselects the
            // previous one.
            _mediator.curSelectedItem = this;
        }
    }
}
