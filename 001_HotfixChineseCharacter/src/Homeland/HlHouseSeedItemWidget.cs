/*
 * A seed bag on the planting cart that the player either drags onto planting spots or swipes to
 * scroll the cart. InitSeed finds the scene nodes, builds an optional flower price tag and enables
 * dragging. ClickDown, BeginDrag, OnDrag and ClickUp share the _isClicking, _isDraging and
 * _isOnPutDown flags to tell a press, an item drag and a scroll apart. While the bag is dragged, a
 * raycast reports planting points through a facade notification. PutDownSeed runs the planting: it
 * plays the effects, lowers the count, waits one second, then restores the bag or hides it once
 * the count is spent.
 */
using System;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using App.Main;
using static Hotfix.Audio;
using UnityEngine.Rendering;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// A seed bag item with two copies: a display model on the cart (_modelObj) and a separate drag
    /// copy (_dragTrans) that follows the pointer while planting.
    /// </summary>
    public class HlHouseSeedItemWidget : HlHouseSeedItemBaseWidget
    {
        private Transform _giftPoint;
        private Vector3 _giftOirLocalPos;
        /// <summary>
        /// Read by InitSeed to choose between showing the model and hiding the gift node.
        /// </summary>
        private bool _isNewGet = false;
        private int _price;
        private bool _isLock = false;
        private bool _isNotEnoughDrag = false;
        private bool _isDragItem = true;//是否是拖拽物品（区分滑动页面）
        private HLFlowerTagBaseWight _flowerTagBaseWight;
        private Transform _flowerParentBar;
        private GameObject _modelObj;
        /// <summary>
        /// Reusable hit buffer for the drag raycast; hits beyond its ten slots are dropped.
        /// </summary>
        private readonly RaycastHit[] _results = new RaycastHit[10];
        /// <summary>
        /// The four scroll callbacks are set by InitSeedDragEvent and used only when BeginDrag
        /// classifies the gesture as a scroll.
        /// </summary>
        private Action<PointerEventData> _onScrollBeginDrag;
        private Action<PointerEventData> _onScrollDrag;
        private Action<Vector2> _onTouchScrollDrag;
        private Action<PointerEventData> _onScrollEndDrag;

        private Transform _scatterEffectTf;
        private TextMeshPro _countTmp;
        private GameObject _seedCountObj;
        private GameObject _showObj;
        /// <summary>
        /// Invoked at the start of each item drag; set through SetBeginDragCallback.
        /// </summary>
        private Action _beginDragCallback;
        public int Price => _price;
        public bool IsNewGet => _isNewGet;

        protected HlHouseSeedItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _giftPoint = BaseView.FindObject("礼物盒节点", transform).transform;
            // The gift node's starting local position is stored once, at initialization.
            _giftOirLocalPos = _giftPoint.localPosition;
        }

        /// <summary>
        /// Assigns the seed data, locates the nodes and sets up the drag copy, then enables
        /// dragging. An early return leaves dragging disabled: a failed price-tag load, disposal
        /// during that load, or a locked seed.
        /// </summary>
        public override async UniTask InitSeed(string tName, HlHouseProxy.PlantingSeedType plantingSeedType, 
            ToolGetType getType, int price,int toolCount, bool isLock, bool isNew)
        {
            toolName = tName;
            _seedType = plantingSeedType;
            _getType = getType;
            _isNewGet = isNew;
            _price = price;
            _toolCount = toolCount;
            _isLock = isLock;
            // This must follow the assignment of _toolCount, because InitCountTmp formats that
            // value.
            InitCountTmp();
            _showObj = transform.Find("种子车展示").gameObject;
            _modelObj = transform.Find("种子车展示/模型种子袋").gameObject;
            _dragTrans = transform.Find("拖拽种子袋");
            SetDragLayer();
            // Keeps only the text after the last underscore of the tool name, so "x_y_z" becomes
            // "z_种子袋". Both the drag copy and the model are renamed to it.
            string[] nameParts = toolName.Split('_');
            var seedBagName = nameParts[nameParts.Length - 1] + "_种子袋";
            _dragTrans.name = seedBagName;
            _modelObj.name = seedBagName;
            // The drag copy stays hidden until SetDragState activates it.
            _dragTrans.gameObject.SetActive(false);
            _scatterEffectTf = GetTransform(_dragTrans.GetChild(0).GetChild(1), "BagSeedingEffect_Holder");
            _boxCollider = _dragTrans.GetComponent<BoxCollider>();
            _oriLocalPos = _dragTrans.localPosition;
            // The base scale is Vector3.one rather than the current scale. Tweens return to it,
            // and it is multiplied by _dragScale while the bag is held.
            _oriScale = Vector3.one;
            _dragTranAnim = _dragTrans.GetChild(0).GetComponent<Animator>();
            _dragTranAnim.enabled = false;
            // Seeds unlocked with red flowers get a price tag loaded at runtime. Every other seed
            // type goes through the lock and new checks instead.
            if (getType == ToolGetType.小红花解锁)
            {
                _flowerParentBar = transform.Find("价格标签");
                var res = await AppCore.Res.LoadAsync<GameObject>
                    ("homelandspritehouse.seg/prefab/二级价格标签.prefab", Token);
                // The widget may have been disposed during the await, so the tag is only built if
                // it is still alive.
                if (res.IsLoaded && IsDisposed == false)
                {
                    // The prefab is placed under the price-tag node, and its first child becomes
                    // the flower widget root.
                    var obj = UnityEngine.Object.Instantiate(res.Result,_flowerParentBar).transform.GetChild(0); 
                    _flowerTagBaseWight = AddWidget<HLFlowerTagBaseWight>(obj.transform);
                    obj.GetChild(0).GetComponent<SortingGroup>().enabled = false;
                    _flowerTagBaseWight.InitFlowerBar(obj,obj.GetChild(0).GetComponent<TMP_Text>(),price);
                    // When the widget asks for a reduction, the flower bar scale is reduced by
                    // 0.15.
                    _flowerTagBaseWight.reduceCallBack = () =>
                    {
                        _flowerTagBaseWight.ReduceFlowerBarScale(0.15f);
                    };
                    _flowerParentBar.gameObject.SetActive(true);
                }
                else
                {
                    return;
                }
            }
            else
            {
                // A locked seed hides its model and returns before dragging is enabled, so it can
                // never be dragged.
                if (_isLock)
                {
                    _modelObj.SetActive(false);
                    return;
                }

                if (_isNewGet)
                {
                    _modelObj.SetActive(true);
                }
                else
                {
                    _giftPoint.gameObject.SetActive(false);
                }
            }
            InitNormalData();
            // The top drag edge is placed 120 pixels below the screen height.
            _screenHeightMaxEdge =Screen.height-120;
            SetInputLimit(HouseLimitAreaType.花园种植限制区);
            // The drag plane faces along the camera's forward axis and passes one unit behind the
            // model along world forward. GetPosition projects pointer positions onto it.
            _dragPlane = new Plane(_mainCamera.transform.forward, _modelObj.transform.position - Vector3.forward);
            SetIsCanDrag(true);
        }

        /// <summary>
        /// Picks the label text and font size by digit count: above 99 shows "99+" at 2.5, 10–99
        /// uses 3.5, and 0–9 uses 4.5.
        /// </summary>
        private void InitCountTmp()
        {
            _seedCountObj = transform.Find("种子车展示/种子袋数量").gameObject;
            _countTmp = transform.Find("种子车展示/种子袋数量/Text (TMP)").GetComponent<TextMeshPro>();
            if (_toolCount > 99)
            {
                _countTmp.text = "99+";
                _countTmp.fontSize = 2.5f;
            }
            else if(_toolCount>9)
            {
                _countTmp.text = $"{_toolCount}";
                _countTmp.fontSize = 3.5f;
            }
            else
            {
                _countTmp.text = $"{_toolCount}";
                _countTmp.fontSize = 4.5f;
            }
        }

        /// <summary>
        /// Lowers the stored seed count in GameProxy and the local count by one, then refreshes the
        /// label. For example, 100 becomes 99 and is shown as "99" at size 3.5.
        /// </summary>
        private void UpdateCount()
        {
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            var enumByString = ChineseCharacterUtility.GetEnumByString<HlToolDes>(toolName);
            gameProxy.ReduceHlHouseSeedCountData(enumByString);
            _toolCount--;
            if (_toolCount > 99)
            {
                _countTmp.text = "99+";
                _countTmp.fontSize = 2.5f;
            }
            else if(_toolCount>9)
            {
                _countTmp.text = $"{_toolCount}";
                _countTmp.fontSize = 3.5f;
            }
            else if (_toolCount == 0)
            {
                AppCore.Facade.SendNotification("hlhouseplantingcmds_update_planting_car_option_position",this);
                _seedCountObj.SetActive(false);
                _modelObj.SetActive(false);
            }
            else
            {
                _countTmp.text = $"{_toolCount}";
                _countTmp.fontSize = 4.5f;
            }
        }

        /// <summary>
        /// 设置可拖动区域归位时回调
        /// </summary>
        /// <param name="onScrollBeginDrag"></param>
        /// <param name="onScrollDrag"></param>
        /// <param name="onTouchScrollDrag"></param>
        /// <param name="onScrollEndDrag"></param>
        public void InitSeedDragEvent(Action<PointerEventData> onScrollBeginDrag, Action<PointerEventData> onScrollDrag,
            Action<Vector2> onTouchScrollDrag, Action<PointerEventData> onScrollEndDrag)
        {
            _onScrollBeginDrag = onScrollBeginDrag;
            _onScrollDrag = onScrollDrag;
            _onTouchScrollDrag = onTouchScrollDrag;
            _onScrollEndDrag = onScrollEndDrag;
        }
        
        /// <summary>
        /// 改变自身颜色状态
        /// </summary>
        protected override void ChangeColor(Color color)
        {
            base.ChangeColor(color);
            // A new block replaces any per-renderer overrides, so only _Color is set on the bag
            // mesh and on the flower tag.
            var block = new MaterialPropertyBlock();
            block.SetColor("_Color", color);
            transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>().SetPropertyBlock(block);
            if (_flowerTagBaseWight != null)
            {
                _flowerTagBaseWight.transform.GetComponent<MeshRenderer>().SetPropertyBlock(block);
            }
        }

        protected override void ClickDown(PointerEventData data)
        {
            // A press is ignored while planting is in progress or while a previous press has not
            // been released.
            if (!CheckIsCanInteractive() || _isOnPutDown || _isClicking)
            {
                return;
            }
            StartInput();
            _isClicking = true;
            Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            _modelObj.transform.DOKill();
            // Press feedback: the cart model grows to the drag scale. DOKill stops any running
            // scale tween so two tweens never compete, and SetLink ties the tween's lifetime to
            // the object.
            _modelObj.transform.DOScale(_oriScale * _dragScale, 0.125f).SetLink(_modelObj);
        }

        protected override void BeginDrag(PointerEventData data)
        {
            if (!_isCanDrag || !_isClicking)
            {
                return;
            }
            // The first drag delta decides the mode. (3,2) gives a ratio of 1.5, an item drag;
            // (10,2) gives 5, a scroll. A zero y gives infinity (scroll), and a zero delta gives
            // NaN, which fails the comparison (scroll).
            _isDragItem = Mathf.Abs(data.delta.x) / Mathf.Abs(data.delta.y)<2.5f;
            if (_isDragItem)
            {
                _beginDragCallback?.Invoke();
                // Clearing _isClicking stops a second BeginDrag during the same press from
                // starting again.
                _isClicking = false;
                CheckShowOrHideModel();
                _isDraging = true;
                SetDragState();
            }
            else
            {
                // A scroll also sets _isDraging, so the OnDrag overloads forward movement to the
                // scroll callbacks.
                _isDraging = true;
                _modelObj.transform.DOKill();
                _modelObj.transform.DOScale(_oriScale, 0.125f).SetLink(_modelObj);
                _onScrollBeginDrag?.Invoke(data);
            }
        }

        protected override void OnDrag(PointerEventData data)
        {
            if (!_isCanDrag || !_isDraging)
            {
                return;
            }
            if (_isDragItem)
            {
                OnDragAction(data.position);
            }
            else
            {
                _onScrollDrag?.Invoke(data);
            }
        }

        /// <summary>
        /// For touches, the touch delta is forwarded to the scroll callback instead of the event
        /// data.
        /// </summary>
        protected override void OnDrag(Touch touch)
        {
            if (!_isCanDrag || !_isDraging)
            {
                return;
            }

            if (_isDragItem)
            {
                OnDragAction(touch.position);
            }
            else
            {
                _onTouchScrollDrag?.Invoke(touch.deltaPosition);
            }
        }

        /// <summary>
        /// Moves the drag copy onto the drag plane and reports the first planting point hit.
        /// </summary>
        protected override void OnDragAction(Vector3 pos)
        {
            if (!_isDraging)
            {
                return;
            }
            // During a put-down the bag is tweening to the soil, so the pointer no longer moves
            // it.
            if (!_isOnPutDown)
            {
                Vector3 currentWorldPoint = GetPosition(pos);
                // Keeps the bag's world x at or above 35.5.
                if (currentWorldPoint.x < 35.5f)
                {
                    currentWorldPoint.x = 35.5f;
                }
                _dragTrans.position = currentWorldPoint;
            }
            var p = pos;
            // The ray is 500 units long. RaycastNonAlloc does not sort its hits, so the first
            // matching collider in buffer order wins, which is not necessarily the nearest.
            var count = Physics.RaycastNonAlloc(_mainCamera.ScreenPointToRay(p), _results, 500);
            for (int i = 0; i < count; i++)
            {
                var tf = _results[i].collider.transform;
                // Only colliders whose names contain "种植点" count, and none while a put-down is
                // running, so one hit triggers at most one planting.
                if (tf.name.Contains("种植点")&&_isOnPutDown==false)
                {
                    AppCore.Facade.SendNotification("hlhouseplantingcmds_hit_planting_soil", tf, _seedType,this);
                    break;
                }
            }
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isCanDrag)
            {
                return;
            }

            // Input is ended on every release before the mode-specific clean-up.
            EndInput();
            if (_isDragItem)
            {
                XPI.Log.Info($"====ClickUp==={transform.name}===={_isOnPutDown}==={_isDraging}");
                // If planting is in progress, the release leaves the state as it is; PutDownSeed
                // restores it once its delay ends.
                if (_isOnPutDown == false)
                {
                    if (_isDraging)
                    {
                        _isDraging = false;
                        RemoveDragState(false);
                    }
                    else
                    {
                        // A press that never became a drag only shrinks the cart model back to its
                        // base scale.
                        _modelObj.transform.DOKill();
                        _modelObj.transform.DOScale(_oriScale, 0.125f).SetLink(_modelObj);
                    }  
                }
            }
            else
            {
                XPI.Log.Info("========归位：="+transform.name+"===ClickUp");
                _modelObj.transform.DOKill();
                _modelObj.transform.DOScale(_oriScale, 0.25f).SetLink(_modelObj);
                _onScrollEndDrag?.Invoke(data);
            }

            // Both flags are reset on every release that passes the _isCanDrag check.
            _isClicking = false;
            _isDraging = false;
        }

        /// <summary>
        /// 种子进入种植点
        /// </summary>
        /// <param name="hitTf"></param>
        public override async void PutDownSeed(Transform hitTf, GameObject groundEffect)
        {
            // This flag blocks new presses and further planting notifications until the one-second
            // delay below has passed.
            _isOnPutDown = true;
            HouseProxy.SendInteractive("玩耍区_家具_种植区", false);
            
            if (_getType == ToolGetType.小红花解锁)
            {
                if (_flowerTagBaseWight != null)
                {
                    AppCore.Facade.SendNotification("homelandcmds_reduce_flower_title_flower_count",_price);
                    var wPos =_flowerTagBaseWight.transform.GetChild(0).position;
                    // The tag's world y is kept at or above 0.09 before it is converted.
                    if (wPos.y < 0.09f)
                    {
                        wPos = new Vector3(wPos.x,0.09f,wPos.z);
                    }

                    // The world point is projected to the screen with the scene camera, then back
                    // into UI world space with the UI camera. Its z is then flattened for the
                    // cost-and-trail effect.
                    var screenPos = _mainCamera.WorldToScreenPoint(wPos);
                    var uiPos = AppCore.UI.UICamera.ScreenToWorldPoint(screenPos);
                    uiPos.z = 0;
                    AppCore.Facade.SendNotification("homelandcmds_play_cost_and_trail_effect", _price, uiPos, "精灵之家二级道具",
                        _flowerTagBaseWight, false);
                    
                }
            }
            _dragTrans.DOKill();
            _dragTrans.DOMove(hitTf.position, 0.25f).SetLink(_dragTrans.gameObject);
            SetAnimBool("Scatter");
            Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01085.ogg", true);
            // Hiding and then showing each holder restarts its effect from the beginning.
            EffectManager.HideHolders("BagSeedingEffect_Holder",_scatterEffectTf.gameObject);
            EffectManager.ShowHolders("BagSeedingEffect_Holder",_scatterEffectTf.gameObject);
            EffectManager.HideHolders("BagSeedingGroundEffect_Holder", groundEffect.gameObject);
            EffectManager.ShowHolders("BagSeedingGroundEffect_Holder", groundEffect.gameObject);
            // The scatter particles use a transform inside the ground effect as their collision
            // plane. The collision module is a handle, so SetPlane writes through to the particle
            // system. This needs both effects to have children.
            if (_scatterEffectTf.childCount > 0 && groundEffect.transform.childCount>0)
            {
                var v1 = _scatterEffectTf.transform.GetChild(0);
                var v2 = groundEffect.transform.GetChild(0).GetChild(2);
                var col = v1.GetChild(0).GetComponent<ParticleSystem>().collision;
                col.SetPlane(0,v2.transform);
            }
            // The count drops right away, before the delay, so a bag that empties hides its model
            // during the scatter.
            UpdateCount();
            // A cancelled delay does not throw. The disposal check that follows stops work on a
            // destroyed widget.
            await UniTask.DelaySeconds(1f).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            _isOnPutDown = false;
            var soundPlay = Sound.GetInfo("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01085.ogg");
            if (soundPlay.IsPlaying)
            {
                soundPlay.Stop(false, true);
            }
            // For the last seed, the drag is torn down, a release is simulated with fresh event
            // data, and the whole item is deactivated.
            if (_toolCount <= 0)
            {
                RemoveDragState(true);
                ClickUp( new PointerEventData(EventSystem.current));
                gameObject.SetActive(false);
            }
            else
            {
                // If the player is still holding the bag, it returns to the flow animation and the
                // scatter stops, ready for another planting spot. Otherwise the bag returns to the
                // cart.
                if (_isDraging)
                {
                    SetAnimBool("Flow");
                    EffectManager.StopIdentities(_scatterEffectTf.GetComponent<EffectHolder>().Address,_scatterEffectTf.gameObject);
                }
                else
                {
                    RemoveDragState(true);
                }
            }
        }

        /// <summary>
        /// 设置拖拽状态
        /// </summary>
        protected override void SetDragState()
        {
            _dragTrans.gameObject.SetActive(true);
            _modelObj.transform.DOKill();
            _modelObj.transform.DOScale(_oriScale, 0.125f).SetLink(_modelObj);
            ReadToolName(toolName);
            SetAnimBool("PickUp");
            _dragTrans.DOKill();
            // Pending tweens are stopped, and the drag copy jumps straight to the enlarged drag
            // scale.
            _dragTrans.localScale = _oriScale * _dragScale;
            // Registers an edge callback under this input's name; RemoveDragState unregisters it.
            HouseProxy.SetSceneObjDragEdgeCallback(_inputControl.InputName, InEdgeCallback, false);
        }

        /// <summary>
        /// 移除拖拽状态
        /// </summary>
        protected override void RemoveDragState(bool isSuccess=false)
        {
            HouseProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName, true);
            // The collider is switched off while the drag copy is reset and on again afterwards,
            // so it always ends enabled, even after IsShowHide disabled it.
            _boxCollider.enabled = false;
            EffectManager.StopIdentities(_scatterEffectTf.GetComponent<EffectHolder>().Address,_scatterEffectTf.gameObject);
            ShowModel();
            _boxCollider.enabled = true;
        }

        /// <summary>
        /// Looks up the price tag here because InitSeed sets it only for flower-unlocked seeds.
        /// InitSeed must already have assigned _showObj and _boxCollider.
        /// </summary>
        public void IsShowHide(bool isShow)
        {
            if (_flowerParentBar == null)
            {
                _flowerParentBar = transform.Find("价格标签");
            }
            _flowerParentBar?.gameObject.SetActive(isShow);
            _showObj.SetActive(isShow);
            _boxCollider.enabled = isShow;
        }

        /// <summary>
        /// 显示模型
        /// </summary>
        private void ShowModel()
        {
            var countTf = _seedCountObj.transform;
            countTf.DOKill();
            SetAnimBool("Idle");
            _dragTrans.DOKill();
            // The drag copy is hidden by scaling it to zero rather than deactivating it.
            _dragTrans.localScale = Vector3.zero;
            // The pop-in runs only when the count marker was hidden, either by
            // CheckShowOrHideModel for the last bag or by UpdateCount at zero. Both the marker and
            // the model grow from zero with an OutBack ease.
            if (_seedCountObj.activeSelf == false)
            {
                _seedCountObj.SetActive(true);
                _modelObj.SetActive(true);
                var tempScale = countTf.localScale;
                countTf.localScale = Vector3.zero;
                _modelObj.transform.localScale = Vector3.zero;
                countTf.DOScale(tempScale,0.125f).SetEase(Ease.OutBack).SetLink(_seedCountObj);
                _modelObj.transform.DOScale(_oriScale, 0.125f).SetEase(Ease.OutBack).SetLink(_modelObj);
            }
            EffectManager.HideHolders("BagSeedingEffect_Holder",_scatterEffectTf.gameObject);
        }
        
        private void CheckShowOrHideModel()
        {
            _seedCountObj.transform.DOKill();
            _modelObj.transform.DOKill();
            // The bag being lifted is counted as taken. With a count of 1, the cart model and
            // marker hide during the drag; with 2 or more they stay visible.
            if (_toolCount-1>0)
            {
                _seedCountObj.SetActive(true);
                _modelObj.SetActive(true);
            }
            else
            {
                _seedCountObj.SetActive(false);
                _modelObj.SetActive(false);
            }
        }

        public void SetBeginDragCallback(Action beginDragCallback)
        {
            _beginDragCallback = beginDragCallback;
        }
    }
}
