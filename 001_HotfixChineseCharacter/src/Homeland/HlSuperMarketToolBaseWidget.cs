/*
 * Handles a draggable supermarket item, either goods or a coin (_isCoin), which behaves
 * differently on the shop floor and at the cashier (_isInCashier). At the cashier, goods dropped
 * while the proxy allows scanning get their price and tag from the table keyed by the GameObject
 * name and go to the cashier checkout; coins simply return. On the shop floor, an item dropped on
 * a wheelbarrow that is neither full nor outside is added to it, shows a name pop, and resumes
 * sprite movement. Otherwise it returns, and goods hide their render object. _isCoin must be set
 * before InitTool, and SetInCashier needs InitTool to have run because it uses the camera and drag
 * plane.
 */
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.Table;
using Hotfix.ChineseCharacter.Table;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using static XPI.Aud;
using App.Main;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketToolBaseWidget : HlToolBaseWidget
    {
        protected HlSuperMarketProxy _superMarketProxy;
        private bool _isInCashier;
        private string _toolName;
        /// <summary>
        /// Read during InitNormalData to choose the render object and drag offset, so it must be
        /// set before InitTool.
        /// </summary>
        public bool _isCoin;
        private System.Action _downCallBack;
        /// <summary>
        /// Receives this widget and whether the shop-floor drop succeeded; it is not called on the
        /// cashier path.
        /// </summary>
        private System.Action<HlSuperMarketToolBaseWidget,bool> _upCallBack;
        protected GameObject _toolRenderObj;
        /// <summary>
        /// World Euler angles captured at init and handed to the cashier checkout.
        /// </summary>
        private Vector3 _oriEuler;
        private GameObject _shadow;
        /// <summary>
        /// Set by InitTool; not read in this class.
        /// </summary>
        public bool hasInit;

        protected HlSuperMarketToolBaseWidget(Transform transform) : base(transform)
        {
        }

        public string ToolName
        {
            get { return _toolName; }
        }

        public BoxCollider BoxCollider
        {
            get { return _boxCollider; }
        }

        public void InitTool()
        {
            hasInit = true;
            // A zero duration makes the return move in RemoveDragState instant.
            _removeTime = 0;
            InitNormalData();
        }

        protected override void InitNormalData()
        {
            // The GameObject name serves as the tool name, the input name and the table key in
            // Finder.Get.
            _toolName = transform.name;
            _oriEuler = transform.eulerAngles;
            base.InitNormalData();
            _superMarketProxy = AppCore.Facade.GetProxy<HlSuperMarketProxy>("HlSuperMarketProxy");
            _mainCamera = _superMarketProxy.mainCamera;
            _dragPlane = new Plane(_mainCamera.transform.forward, transform.position);
            // Coins keep _toolRenderObj null; every use of it is guarded by !_isCoin.
            if (!_isCoin)
            {
                _toolRenderObj = transform.GetChild(0).gameObject;
            }

            // Taken only once, and only when a grandchild exists. Without one, _shadow stays null
            // and ShowShadow and HideShadow do nothing.
            if (null == _shadow && transform.childCount > 0 && transform.GetChild(0).childCount >0 )
            {
                _shadow = transform.GetChild(0).GetChild(0).gameObject;
            }
            _inputControl = new HlSuperMarketInputControl();
            _inputControl.SetInputCallback(_toolName, null, OnDrag, null, ForceEndInputCallback);
            // Goods are held offset from the pointer by (-0.2, 0.2), coins exactly at it;
            // SetInCashier later switches goods to (-0.1, 0.1).
            _dragOffset = new Vector3(-0.2f, 0.2f);
            if (_isCoin)
            {
                _dragOffset = new Vector3(0.0f, 0.0f);
            }
        }

        /// <summary>
        /// Refuses input only when the proxy is at its input limit and this tool's input is not
        /// already among the active ones, so a tool already holding input can continue.
        /// </summary>
        protected override bool CheckCurrentAllInput()
        {
            if (_superMarketProxy.CheckIsMaxInput() && !_superMarketProxy.CheckIsContainTargetInput(_inputControl.InputName))
            {
                XPI.Log.Info($"{transform.name} CheckIsMaxInput：{_superMarketProxy.CheckIsMaxInput()}  CheckIsContainTargetInput：{_superMarketProxy.CheckIsContainTargetInput(_inputControl.InputName)}", Color.magenta);
                return false;
            }

            return true;
        }

        protected override void SetDragEdgCallback()
        {
            base.SetDragEdgCallback();
            _superMarketProxy.SetSceneObjDragEdgeCallback(_inputControl.InputName, InEdgeCallback, false);
        }

        protected override void RemoveDragEdgCallback()
        {
            base.RemoveDragEdgCallback();
            _superMarketProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName, true);
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }

            _isClicking = true;
            DragOrDown(data);
        }


        protected override void BeginDrag(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }

            // Set before the early return. When a drag follows a press, DragOrDown has already run
            // from ClickDown.
            _isDraging = true;
            if (_isClicking)
            {
                _isClicking = false;
                return;
            }

            DragOrDown(data);
        }


        protected override void OnDragAction(Vector3 pos)
        {
            if (_isDraging)
            {
                transform.position = GetPosition(pos);
            }
        }

        protected override void EndDrag(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }

            if (_isDraging)
            {
                // UpOrEndDrag runs while _isDraging is still true, and the flag is cleared
                // afterwards.
                UpOrEndDrag(data);
                _isDraging = false;
            }
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }

            if (_isClicking)
            {
                // _isClicking is cleared only after UpOrEndDrag, which reads it to recognise a
                // tap.
                UpOrEndDrag(data);
                _isClicking = false;
            }
        }

        /// <summary>
        /// 释放
        /// </summary>
        /// <param name="data"></param>
        private void UpOrEndDrag(PointerEventData data)
        {
            // The name is read on a tap only, not at the end of a drag, and never for coins, at
            // the cashier, or during the first guide.
            if (_isClicking && !_isCoin && !_isInCashier && !_superMarketProxy.isFirstInGuide)
            {
                _superMarketProxy.ReadToolName(_toolName);
            }

            if (_isInCashier)
            {
                // Item1 says whether the scan region was hit; for goods it is passed on to
                // CheckOutShow.
                var result = _superMarketProxy.IsHitSomething("扫描区域");
                if (!_isCoin)
                {
                    // Passing true skips the return-to-origin move in this class's
                    // RemoveDragState, even if the scan region was missed.
                    RemoveDragState(true);
                    //判断是否能结账
                    if (_superMarketProxy.isCanScan)
                    {
                        if (_superMarketProxy.isFirstInGuide)
                        {
                            _superMarketProxy.isInGuide = false;
                        }

                        // Dragging is disabled once checkout starts.
                        SetIsCanDrag(false);
                        int tmpValue = Finder.Get<HlSuperMarketTool>(_toolName).VirtualPrice;
                        string tag = Finder.Get<HlSuperMarketTool>(_toolName).Tag;
                        _superMarketProxy._cashierWidget.UpdatePriceAndName(tag, tmpValue);
                        AppCore.Facade.SendNotification("hlsupermarketspritecmds_remove_tool_in_wheel_barrow");
                        _superMarketProxy._cashierWidget.CheckOutShow(this, result.Item1, _oriEuler);
                    }

                    // Starts the cashier guide when the current cashier sprite still has goods,
                    // unless this is the first guide.
                    if (_superMarketProxy.CurrentCashierSprite.IsHasGoods() && !_superMarketProxy.isFirstInGuide)
                    {
                        AppCore.Facade.SendNotification("hlsupermarketspritecmds_begin_cashier_part_guide");
                    }
                }
                else
                {
                    // Coins at the cashier always go back to their origin.
                    RemoveDragState(false);
                }
            }
            else
            {
                //手推车交互
                var result = _superMarketProxy.IsHitSomething("WheelBarrowAndSprite");
                // If the pointer ray missed, a second ray is cast through the tool's own screen
                // position, which differs from the pointer by the drag offset.
                if (!result.Item1)
                {
                    //没有命中购物车时，用道具的屏幕坐标再检测一次
                    Vector3 worldToScreenPoint = _superMarketProxy.mainCamera.WorldToScreenPoint(transform.position);
                    result = _superMarketProxy.RayIsHitSomething("WheelBarrowAndSprite", worldToScreenPoint);
                }

                var goodsState = false;
                var isFull = false;
                if (result.Item1)
                {
                    // A full barrow fails at once; a barrow with room still fails if it counts as
                    // outside.
                    isFull = _superMarketProxy.CheckWheelBarrowIsFullGoods(result.Item2.name);
                    goodsState = !isFull;
                    if (goodsState)
                    {
                        goodsState = !_superMarketProxy.CheckWheelBarrowIsOutSide(result.Item2.name);
                    }
                }

                // Success needs a hit, a barrow that is not full and a barrow that is not outside.
                // For example, a hit on a barrow that is not full but is outside gives goodsState
                // false, and the item returns.
                RemoveDragState(result.Item1 && goodsState);
                if (result.Item1 && goodsState)
                {
                    //如果成功把指引关闭
                    if (_superMarketProxy.isFirstInGuide)
                    {
                        _superMarketProxy.isInGuide = false;
                        _superMarketProxy.fruitFurniture.SetGuideToolCanBeDrag(false);
                    }

                    SetIsCanDrag(false);
                    // With the collider off, a placed tool cannot be picked up again.
                    _boxCollider.enabled = false;
                    // Takes the second underscore-separated part of the hit name, so A_2 gives 2.
                    var index = result.Item2.name.Split("_")[1].ToInt();
                    //获取对应的精灵
                    WheelBarrowAndSpriteWidget sprite =
                        _superMarketProxy.GetTargetSprite(result.Item2.transform.transform.name);
                    // The pop appears 0.2 left of and 0.1 below the sprite's ShowToolPoint.
                    _superMarketProxy.ShowToolPop(_toolName,
                        sprite.ShowToolPoint.transform.position - new Vector3(0.2f, 0.1f), true, true);
                    AppCore.Facade.SendNotification("hlsupermarketspritecmds_add_tool_in_wheel_barrow", index, this);
                    AppCore.Facade.SendNotification("hlsupermarketspritecmds_continue_sprite_move",
                        result.Item2.transform.transform.name);
                    // _isInCashier is always false in this branch, so only the guide flag decides.
                    if (!_isInCashier && !_superMarketProxy.isFirstInGuide)
                    {
                        _superMarketProxy.ReadToolName(_toolName);
                    }
                }
                else
                {
                    if (_superMarketProxy.isFirstInGuide)
                    {
                        _superMarketProxy.isInGuideDrag = false;
                    }

                    AppCore.Facade.SendNotification("hlsupermarketspritecmds_continue_sprite_move");
                    // Goods hide the render object that DragOrDown showed at press.
                    if (!_isCoin)
                    {
                        _toolRenderObj.SetActive(false);
                    }

                    if (isFull)
                    {
                        // Played without awaiting, ducking other audio, and cancelled through
                        // Token.
                        Audio.Voice.PlayAsync("homelandsupermarket.seg/audio/voice/vjld07095.ogg", new PlayOptions {PlayPolicy = PlayPolicy.DuckOthers}, Token).AsUniTaskVoid();
                    }
                }

                _upCallBack?.Invoke(this,result.Item1&&goodsState);
            }
        }

        protected override void OnDrag(Touch touch)
        {
            if (_isDraging)
            {
                OnDragAction(touch.position);
            }
        }

        protected override void OnDrag(PointerEventData data)
        {
            if (_isDraging)
            {
                OnDragAction(data.position);
            }
        }


        /// <summary>
        /// Snaps the item to the pointer at once. At the cashier, goods highlight the scan part and
        /// stop the cashier guide outside the first guide. On the floor, goods show their render
        /// object, call the down callback and pause sprites. Every path then enters drag state and
        /// hides the shadow.
        /// </summary>
        private void DragOrDown(PointerEventData data)
        {
            if (_superMarketProxy.isFirstInGuide)
            {
                _superMarketProxy.isInGuideDrag = true;
            }

            transform.position = GetPosition(data.position);
            if (_isInCashier)
            {
                if (!_isCoin)
                {
                    _superMarketProxy._cashierWidget.ChangeScanPartColor(true);
                    if (!_superMarketProxy.isFirstInGuide)
                    {
                        AppCore.Facade.SendNotification("hlsupermarketspritecmds_stop_cashier_part_guide");
                    }
                }
            }
            else if (!_isCoin)
            {
                _toolRenderObj.SetActive(true);
                _downCallBack?.Invoke();
                AppCore.Facade.SendNotification("hlsupermarketspritecmds_pause_sprite_move");
            }

            SetDragState();
            HideShadow();
        }

        /// <summary>
        /// On failure, the item keeps its enlarged drag scale (_oriScale * _dragScale) while it
        /// moves back over _removeTime.
        /// </summary>
        protected override void RemoveDragState(bool isSuccess)
        {
            base.RemoveDragState(isSuccess);
            if (!isSuccess)
            {
                _dragTrans.localScale = _oriScale * _dragScale;
                _dragTrans.DOLocalMove(_oriLocalPos, _removeTime).SetLink(_dragTrans.gameObject);
            }
        }

        public void SetClickCallBack(System.Action downCallBack, System.Action<HlSuperMarketToolBaseWidget,bool> upCallBack)
        {
            _downCallBack = downCallBack;
            _upCallBack = upCallBack;
        }

        /// <summary>
        /// Passing false changes only the flag; the drag plane and offset stay as the cashier set
        /// them.
        /// </summary>
        public void SetInCashier(bool isInCashier)
        {
            _isInCashier = isInCashier;
            if (isInCashier)
            {
                _dragOffset = new Vector3(-0.1f, 0.1f);
                // Moves the drag plane to the current cashier sprite's depth, keeping it
                // perpendicular to the camera.
                _dragPlane.SetNormalAndPosition(_mainCamera.transform.forward,
                    _superMarketProxy.CurrentCashierSprite.transform.position);
            }
        }

        public void ShowShadow()
        {
            if (null != _shadow)
            {
                // Layer 0 is Unity's Default layer; the shadow is moved there before it is shown.
                _shadow.transform.ChangeLayer(0);
                _shadow.SetActive(true);
            }
        }

        public void HideShadow()
        {
            if (null != _shadow)
            {
                _shadow.SetActive(false);
            }
        }

        public void ForceEndInput()
        {
            _inputControl.ForceEndInput();
        }
    }
}
