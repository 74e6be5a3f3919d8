/*
 * Shows one tool in the crafting bar as a 3D item that can be dragged. Init loads the tool prefab
 * for its ToolType and wraps it in a DragItemBaseWidget. SetDrag must come after Init, because it
 * sets up that widget and the item's collider. An unlocked item being moved ends with a raycast
 * that reports whether it landed on something. Drags that don't move the item, and every drag once
 * it is locked, go to the outer callbacks from SetDragCallback, which the widget's own UGUI drag
 * events and an app pause also reach. ChangeIsLockMat swaps the item to a gray material or
 * restores the saved one.
 */
using System;
using System.Threading.Tasks;
using static Hotfix.Audio;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using static XPI.Res;

namespace Hotfix.VehicleWorld
{
    public class DIYCraftingItemWidget : BaseWidget
    {
        public const string AB = "vehicleworld/prefab/diyworkshop/crafting/diycraftingitem.prefab";

        private LoadAssetsDataProxy.ToolType _type;

        private GameObject _item;

        /// <summary>
        /// Kept so that OnDispose can unregister the same set of handlers it registered.
        /// </summary>
        private UGUIEventHandleData[] _data;

        private bool _isDragItem = false;

        private Vector2 _dragScale;
        private Vector3 _dragTemp;

        private Action<PointerEventData> _beginDragCallback;
        private Action<PointerEventData> _dragCallback;
        private Action<PointerEventData> _endDragCallback;

        private DragItemBaseWidget _dragItemBaseWidget;

        /// <summary>
        /// Set only by SetLockState and never cleared in this class. While it is true, drags are
        /// passed on to the outer callbacks instead of moving the tool.
        /// </summary>
        private bool _isLock = false;
        /// <summary>
        /// These two record that an unlock delay registered a cancellation token with the workshop
        /// proxy, so that OnDispose can release that token.
        /// </summary>
        private bool _isBeginTask = false;
        /// <summary>
        /// Materials saved before graying: _oriMat for the skinned renderer and _oriMrMat for the
        /// plain mesh renderer.
        /// </summary>
        private Material _oriMat;
        private Material _oriMrMat;

        /// <summary>
        /// _outSideBox is the collider on this widget's own object. _inSideBox sits on the tool
        /// item, and SetDrag adds it if the prefab has none.
        /// </summary>
        private BoxCollider _outSideBox;
        private BoxCollider _inSideBox;
        private int _tokenNum;

        private DIYWorkshopProxy _workshopProxy = null;
        private ResManagerProxy _resProxy = null;
        /// <summary>
        /// Set when a drag on a locked item is passed on as a move, so that the end handler sends
        /// the matching end event only once.
        /// </summary>
        private bool _isMoveBar;


        /// <summary>
        /// Handlers are registered here and removed in OnDispose using the same _data array.
        /// </summary>
        protected override void Initialize()
        {
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>(nameof(ResManagerProxy));
            _data = new[]
            {
                new UGUIEventHandleData(UGUIEventName.BeginDrag, OnBeginDrag),
                new UGUIEventHandleData(UGUIEventName.Drag, OnDrag),
                new UGUIEventHandleData(UGUIEventName.EndDrag, OnEndDrag),
            };
            gameObject.HandleUGUIEvents(_data);
            gameObject.HandleApplicationPauseEvent(OnAppPause);
            _workshopProxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>(nameof(DIYWorkshopProxy));
            _outSideBox = gameObject.GetComponent<BoxCollider>();
        }


        /// <summary>
        /// Releases the workshop token only if ChangeIsLockMat reached its unlock delay.
        /// </summary>
        protected override void OnDispose()
        {
            gameObject.UnHandleUGUIEvents(_data);
            gameObject.UnHandleApplicationPauseEvent(OnAppPause);
            if (null != _dragItemBaseWidget)
            {
                RemoveWidget(_dragItemBaseWidget);
            }


            if (_isBeginTask)
            {
                _workshopProxy.TokenDispose(_tokenNum);
            }
        }

        /// <summary>
        /// With ToolType.None nothing is loaded and _item stays null. SetDrag and ChangeIsLockMat
        /// rely on _item, so they are meant only for items with a tool type other than None.
        /// </summary>
        public async Task Init(LoadAssetsDataProxy.ToolType type, Vector2 dragScale)
        {
            _dragScale = dragScale;
            _type = type;
            if (type != LoadAssetsDataProxy.ToolType.None)
            {
                _item = await LoadItem(type);
                _dragItemBaseWidget = this.AddWidget<DragItemBaseWidget>(_item.transform);
            }
        }

        /// <summary>
        /// The drag scale starts at 0.85 and changes by tool type, for example 1.4 for 大炮 and 0.9
        /// for 警笛; the result is passed to InitDrag.
        /// </summary>
        public void SetDrag(Camera cam, Action<LoadAssetsDataProxy.ToolType> downCallBack,
            Action<LoadAssetsDataProxy.ToolType, bool> endDragCallBack, Action<bool> hintCallBack)
        {
            var scale = 0.85f;
            switch (_type)
            {
                case LoadAssetsDataProxy.ToolType.吸尘器:
                    scale = 1f;
                    break;
                case LoadAssetsDataProxy.ToolType.大炮:
                    scale = 1.4f;
                    break;
                case LoadAssetsDataProxy.ToolType.挖掘臂:
                    scale = 1.3f;
                    break;
                case LoadAssetsDataProxy.ToolType.水枪:
                    scale = 1.2f;
                    break;
                case LoadAssetsDataProxy.ToolType.警笛:
                    scale = 0.9f;
                    break;
            }

            _dragItemBaseWidget.InitDrag(cam, scale);
            // Press callback: shows the item at 1.2 times size. Only an unlocked tool changes
            // layer, plays a sound and reports downCallBack. The begin and end operate
            // notifications surround every press, whether the tool is locked or not.
            _dragItemBaseWidget.SetCallbacks(data =>
                {
                    AppCore.Facade.SendNotification("diyworkshopcmds_set_click_step_button", false);
                    _dragItemBaseWidget.transform.localScale = Vector3.one * 1.2f;
                    if (!_isLock)
                    {
                        Utility.ChangeLayer(data.transform, 8);

                        Sound.Play("vehicleworld/audio/sound/common/sfxs6900006.ogg");
                        downCallBack?.Invoke(_type);
                    }

                    AppCore.Facade.SendNotification("diydecorationcmds_begin_operate");
                },
                data =>
                {
                    // In position-update mode an unlocked tool just follows the pointer. A locked
                    // tool is switched out of that mode, hintCallBack gets false, and the drag is
                    // passed on as a begin. Drags that don't move the item are passed on straight
                    // away.
                    if (data.dragEvent.UpdatePositionState)
                    {
                        if (_isLock)
                        {
                            hintCallBack?.Invoke(false);
                            data.dragEvent.SetUpdatePositionState(false);
                            OnBeginDrag(data.dragEvent.PointerEventData);
                        }
                    }
                    else
                    {
                        OnBeginDrag(data.dragEvent.PointerEventData);
                    }
                },
                data =>
                {
                    // Only drags that don't move the item reach the outer drag callback. For
                    // unlocked items this also restores layer 23 on the root and layer 30 on its
                    // first child, and _isMoveBar is set.
                    if (!data.dragEvent.UpdatePositionState)
                    {
                        if (!_isLock)
                        {
                            Utility.ChangeLayer(data.transform, 23);
                            Utility.ChangeLayer(data.transform.GetChild(0), 30);
                        }

                        _isMoveBar = true;
                        OnDrag(data.dragEvent.PointerEventData);
                    }
                },
                data =>
                {
                    AppCore.Facade.SendNotification("diyworkshopcmds_set_click_step_button", true);
                    // Unlocked: an item that was moved reports whether the drop hit anything,
                    // while a passed-on drag reports false and closes the outer drag. Locked: an
                    // end is passed on only if a drag was passed on earlier, and
                    // hintCallBack(true) always fires.
                    if (!_isLock)
                    {
                        Utility.ChangeLayer(data.transform, 23);
                        Utility.ChangeLayer(data.transform.GetChild(0), 30);
                        if (data.dragEvent.UpdatePositionState)
                        {
                            //drag
                            var ray = cam.ScreenPointToRay(Input.mousePosition);
                            // A one-slot buffer is enough because only whether something was hit
                            // matters. The ray from the current mouse position is cast 10 units
                            // with layer mask 1024, which is bit 10, so only colliders on layer 10
                            // count.
                            var hit = new RaycastHit[1];
                            var intersectLength =
                                Physics.RaycastNonAlloc(ray, hit, 10, 1024);
                            endDragCallBack?.Invoke(_type, intersectLength > 0);
                        }
                        else
                        {
                            endDragCallBack?.Invoke(_type, false);
                            OnEndDrag(data.dragEvent.PointerEventData);
                        }
                    }
                    else
                    {
                        if (_isMoveBar)
                        {
                            OnEndDrag(data.dragEvent.PointerEventData);
                            _isMoveBar = false;
                        }

                        hintCallBack?.Invoke(true);
                    }

                    AppCore.Facade.SendNotification("diydecorationcmds_end_operate");
                });

            // Reuses the prefab's collider if it has one and adds one otherwise. Either way the
            // collider is resized to a 0.4 cube in the item's local space.
            var boxCollider = _item.GetComponent<BoxCollider>();
            if (null != boxCollider)
            {
                _inSideBox = boxCollider;
            }
            else
            {
                _inSideBox = _item.AddComponent<BoxCollider>();
            }

            _inSideBox.size = Vector3.one * 0.4f;
        }

        /// <summary>
        /// Returns null if loading failed or if the widget was disposed while waiting.
        /// </summary>
        private async Task<Material> LoadMat()
        {
            var resMat =
                await _resProxy.diyResManager.LoadAsync<Material>(
                    "vehicleworld/material/diy/graymat.mat", releasePolicy: ReleasePolicy.Never);
            return resMat != null && !IsDisposed ? resMat.Result : null;
        }

        /// <summary>
        /// For None, or any type not listed, path stays empty. The copy is created under this
        /// widget's transform only if loading returned a result and the widget is still alive;
        /// otherwise the method returns null.
        /// </summary>
        private async Task<GameObject> LoadItem(LoadAssetsDataProxy.ToolType type)
        {
            var path = string.Empty;
            switch (type)
            {
                case LoadAssetsDataProxy.ToolType.None:
                    break;
                case LoadAssetsDataProxy.ToolType.警笛:
                    path = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/uitool01.prefab";
                    break;
                case LoadAssetsDataProxy.ToolType.挖掘臂:
                    path = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/uitool02.prefab";
                    break;
                case LoadAssetsDataProxy.ToolType.水枪:
                    path = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/uitool03.prefab";
                    break;
                case LoadAssetsDataProxy.ToolType.吸尘器:
                    path = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/uitool04.prefab";
                    break;
                case LoadAssetsDataProxy.ToolType.大炮:
                    path = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/uitool05.prefab";
                    break;
            }

            var iRes = await _resProxy.diyResManager.LoadAsync<GameObject>(path,
                releasePolicy: ReleasePolicy.Never);
            GameObject obj = null;
            if (iRes != null && !IsDisposed)
            {
                obj = UnityEngine.Object.Instantiate(iRes.Result, transform);
            }

            return obj;
        }

        /// <summary>
        /// This is async void, so callers can't await it and learn it has finished only through
        /// callBack. callBack runs after the material swap, which follows a 0.06 s delay when
        /// unlocking. Locking loads the gray material and clones it; unlocking spawns the unlock
        /// effect instead.
        /// </summary>
        public async void ChangeIsLockMat(bool isLock, Action callBack)
        {
            Material mat = null;
            if (isLock)
            {
                var resMat = await LoadMat();
                mat = new Material(resMat);
            }
            else
            {
                var resEffect =
                    await _resProxy.diyResManager.LoadAsync<GameObject>(
                        "vehicleworld/effect/工具栏道具解锁特效02.prefab", releasePolicy: ReleasePolicy.Never);
                if (resEffect != null && !IsDisposed)
                {
                    UnityEngine.Object.Instantiate(resEffect.Result, transform);
                }
            }

            // These renderer lookups depend on each tool prefab's child layout. 大炮 has both a
            // skinned renderer (child 0/0) and a mesh renderer (child 0/2), while 警笛 has only a
            // mesh renderer on child 0.
            SkinnedMeshRenderer skmr = null;
            MeshRenderer mr = null;
            switch (this._type)
            {
                case LoadAssetsDataProxy.ToolType.警笛:
                    mr = _item.transform.GetChild(0).GetComponent<MeshRenderer>();
                    break;
                case LoadAssetsDataProxy.ToolType.挖掘臂:
                    skmr = _item.transform.GetChild(0).GetChild(1).GetComponent<SkinnedMeshRenderer>();
                    break;
                case LoadAssetsDataProxy.ToolType.水枪:
                    skmr = _item.transform.GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>();
                    break;
                case LoadAssetsDataProxy.ToolType.吸尘器:
                    skmr = _item.transform.GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>();
                    break;
                case LoadAssetsDataProxy.ToolType.大炮:
                    skmr = _item.transform.GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>();
                    mr = _item.transform.GetChild(0).GetChild(2).GetComponent<MeshRenderer>();
                    break;
            }

            // The current material is saved on every lock. On unlock it is saved only if nothing
            // was saved before.
            if (null != skmr && (isLock || null == _oriMat))
            {
                // Original materials are kept per renderer, so the cannon restores each one.
                _oriMat = skmr.materials[0];
            }

            if (null != mr && (isLock || null == _oriMrMat))
            {
                _oriMrMat = mr.materials[0];
            }

            // Each gray copy takes the texture of the renderer it is put on. When both renderers
            // exist, the mesh renderer gets its own second copy, so one texture doesn't overwrite
            // the other in a shared material.
            if (isLock)
            {
                if (null != skmr)
                {
                    mat.SetTexture("_MainTex", skmr.materials[0].GetTexture("_MainTex"));
                    skmr.materials = new[] {mat};
                }

                if (null != mr)
                {
                    mat = null != skmr ? new Material(mat) : mat;
                    mat.SetTexture("_MainTex", mr.materials[0].GetTexture("_MainTex"));
                    mr.materials = new[] {mat};
                }
            }
            else
            {
                // The delay is registered with the workshop proxy so it can be cancelled.
                // Cancelling makes the await throw, so the original materials are not restored and
                // callBack is not invoked.
                var (tokenSource, tokenIndex) = _workshopProxy.AddCancellationTokenSource();
                _tokenNum = tokenIndex;
                _isBeginTask = true;
                await Task.Delay(TimeSpan.FromSeconds(0.06f), tokenSource.Token);
                if (null != skmr)
                {
                    skmr.materials = new[] {_oriMat};
                }

                if (null != mr)
                {
                    mr.materials = new[] {_oriMrMat};
                }
            }

            callBack?.Invoke();
        }

        /// <summary>
        /// Only locks the item. The class has no way to unlock it, so _isLock stays true for the
        /// rest of the widget's life.
        /// </summary>
        public void SetLockState()
        {
            _isLock = true;
        }

        /// <summary>
        /// These callbacks receive the drags passed on from SetDrag's callbacks and the raw UGUI
        /// events registered in Initialize.
        /// </summary>
        public void SetDragCallback(Action<PointerEventData> beginDrag, Action<PointerEventData> drag,
            Action<PointerEventData> endDrag)
        {
            this._beginDragCallback = beginDrag;
            this._dragCallback = drag;
            this._endDragCallback = endDrag;
        }

        private void OnBeginDrag(PointerEventData eventData)
        {
            _beginDragCallback?.Invoke(eventData);
        }

        private void OnDrag(PointerEventData eventData)
        {
            _dragCallback?.Invoke(eventData);
        }

        private void OnEndDrag(PointerEventData eventData)
        {
            _endDragCallback?.Invoke(eventData);
        }

        /// <summary>
        /// On pause, an end-drag with a new PointerEventData is sent so that a drag in progress
        /// isn't left open. isPause arrives boxed and must be a bool.
        /// </summary>
        private void OnAppPause(object isPause)
        {
            if ((bool) isPause) //application is pause
            {
                OnEndDrag(new PointerEventData(EventSystem.current));
            }
        }

        /// <summary>
        /// The null checks cover a prefab without its own collider and calls made before SetDrag
        /// created _inSideBox.
        /// </summary>
        public void SetAllBoxEnable(bool isEnable)
        {
            if (null != _outSideBox)
            {
                _outSideBox.enabled = isEnable;
            }

            if (null != _inSideBox)
            {
                _inSideBox.enabled = isEnable;
            }
        }

        protected DIYCraftingItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
