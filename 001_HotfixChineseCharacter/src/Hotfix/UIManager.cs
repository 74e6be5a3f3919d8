/*
 * Manages the Unity UI views under a single root object. On construction it finds the canvas,
 * camera, background image and one container per ViewLayer. To show a view it either reactivates
 * an instance cached by view type or loads a prefab, synchronously or asynchronously, then
 * instantiates it under its layer, creates the view class and adds a mask object. Three
 * collections are shared across calls: the cache keyed by view type, per-layer lists of
 * instantiated profiles, and a stack of HeapUp views used by back handling and popup hiding.
 * Closing removes the cache entry first, then destroys or hides the view according to its close
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Common;
using Cysharp.Threading.Tasks;
using PureMVC.Patterns.Mediator;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix
{
    public class UIManager
    {
        /// <summary>
        /// Ordered stack of profiles whose attach mode is HeapUp, excluding "UI_Win_Finger"; the
        /// last element is the top. DoShow never pushes a duplicate. CloseTopView,
        /// ClosePopViewNoMask and the popup hiding in DoShow and Hide all read it.
        /// </summary>
        private List<UIProfile> _viewStack = new List<UIProfile>();

        //缓存的UI
        private Dictionary<Type, UIProfile> _viewCaches = new Dictionary<Type, UIProfile>();

        /// <summary>
        /// Maps each integer ViewLayer value to the container found in Initialize. Layers without a
        /// container have no entry, and AddMaskLayer, AddView and AddToViewCaches check for that.
        /// </summary>
        private Dictionary<int, Transform> _layerTrans = new Dictionary<int, Transform>();

        /// <summary>
        /// Per-layer list of profiles in the order they were added. Initialize creates a list for
        /// every layer index, but profiles are added only for layers that have a container. AddView
        /// reads the last entry in Replace mode.
        /// </summary>
        private Dictionary<int, List<UIProfile>> _layerStack = new Dictionary<int, List<UIProfile>>();

        /// <summary>
        /// The root must already contain a Canvas, a Camera, a "Background_RT" child with a
        /// RawImage and a "Container" child holding the layer objects. The root is renamed before
        /// Initialize runs.
        /// </summary>
        public UIManager(GameObject uiRoot, string sceneName)
        {
            UIRoot = uiRoot;
            UIRoot.name = "UI_Root";
            SceneName = sceneName;
            Initialize();
        }

        //UI状态
        private bool _isGuideStatus = false;
        public GameObject UIRoot { get; }
        public string SceneName { get; }
        public Canvas UICanvas { get; private set; }

        /// <summary>
        /// The lower-case members are obsolete aliases that return the same values as the matching
        /// PascalCase properties.
        /// </summary>
        [Obsolete("Please use UICanvas instead")]
        public Canvas uiCanvas => UICanvas;

        public Camera UICamera { get; private set; }

        [Obsolete("Please use UICamera instead")]
        public Camera uiCamera => UICamera;

        public RawImage BackgroundRT { get; private set; }

        [Obsolete("Please use BackgroundRT instead")]
        public RawImage backgroundRT => BackgroundRT;

        [Obsolete("Please use UIRoot instead")]
        public GameObject uiRoot => UIRoot;

        [Obsolete("Please use SceneName instead")]
        public string sceneName => SceneName;

        private void Initialize()
        {
            XPI.Log.Info("UIManager InitUIRoot: " + Time.realtimeSinceStartup);
            UICanvas = UIRoot.GetComponent<Canvas>();
            UICamera = UIRoot.GetComponentInChildren<Camera>(true);
            // Transform.Find returns null when the child is absent, so a root without
            // "Background_RT" fails here.
            BackgroundRT = UIRoot.transform.Find("Background_RT").GetComponent<RawImage>();
            var layers = Enum.GetValues(typeof(ViewLayer));
            // The loop index serves as the layer value, so this relies on ViewLayer values running
            // from 0 to count-1. Each layer is looked up as "Container/<name>"; a missing one is
            // logged, and its lists still exist.
            for (int i = 0; i < layers.Length; i++)
            {
                _layerStack[i] = new List<UIProfile>();
                var layerName = Enum.GetName(typeof(ViewLayer), i);
                var layer = UIRoot.transform.Find("Container/" + layerName);
                if (layer != null)
                {
                    _layerTrans.Add(i, layer);
                }
                else
                {
                    XPI.Log.Error("Can not find view layer: " + layerName);
                }
            }

            // 根据dpi设置拖拽阈值
            var dragThreshold = (int)Mathf.Ceil(Screen.dpi / 10f);
            // The threshold is dpi divided by 10, rounded up; for example, 326 dpi gives 32.6, so
            // 33 pixels. An EventSystem must be current at this point.
            EventSystem.current.pixelDragThreshold = dragThreshold;

            // Runs after the drag threshold has been set.
            RemoveEventSystem();
        }

        /// <summary>
        /// 移除场景里的EventSystem
        /// </summary>
        private void RemoveEventSystem()
        {
            // "/EventSystem" matches only a root-level object. When the scene already has one, the
            // copy under the UI root is destroyed immediately so that one EventSystem remains in
            // the same frame.
            if (GameObject.Find("/EventSystem"))
            {
                Transform eventSystem = UIRoot.transform.Find("EventSystem");
                if (eventSystem != null)
                {
                    UnityEngine.Object.DestroyImmediate(eventSystem.gameObject);
                }
            }
        }

        /// <summary>
        /// While this flag is true, DoShow and ClosePopViewNoMask leave open popups alone.
        /// </summary>
        public void SetGuideStatus(bool isGuide)
        {
            _isGuideStatus = isGuide;
        }

        /// <summary>
        /// Tries to reuse a cached instance first. Otherwise it loads synchronously through
        /// AppCore.Res, which the four-argument LoadView passes on.
        /// </summary>
        public void Show(UIProfile uiProfile, params object[] data)
        {
            if (DoShow(uiProfile, data))
                return;

            LoadView(uiProfile.assetName, uiProfile, uiProfile.viewClass, data);
        }

        /// <summary>
        /// Same as Show, but the prefab comes from the given resource manager.
        /// </summary>
        public void Show(UIProfile uiProfile, IResourceManager manager, params object[] data)
        {
            if (DoShow(uiProfile, data))
                return;

            LoadView(uiProfile.assetName, uiProfile, uiProfile.viewClass, manager, data);
        }

        /// <summary>
        /// The await finishes at once for a cached view, or after the prefab is loaded and
        /// instantiated.
        /// </summary>
        public async UniTask ShowAsync(UIProfile uiProfile, params object[] data)
        {
            if (DoShow(uiProfile, data))
                return;

            await LoadViewAsync(uiProfile.assetName, uiProfile, uiProfile.viewClass, data);
        }

        public async UniTask ShowAsync(UIProfile uiProfile, IResourceManager manager, params object[] data)
        {
            if (DoShow(uiProfile, data))
                return;

            await LoadViewAsync(uiProfile.assetName, uiProfile, uiProfile.viewClass, manager, data);
        }

        /// <summary>
        /// Returns true only when a cached profile with a live uiObj is shown again. When the type
        /// is cached but still loading (uiObj null), this returns false and the Load call then
        /// stops at its cache check, so no second load starts. Popup closing, popup hiding and the
        /// stack push happen even when this returns false.
        /// </summary>
        private bool DoShow(UIProfile uiProfile, params object[] data)
        {
            // 引导时弹出界面不关闭已经存在的浮窗
            if (!_isGuideStatus && uiProfile.uiMaskType != UIMaskType.None)
            {
                // Outside guide mode, any masked view first closes the open popups that are
                // flagged to close.
                ClosePopViewNoMask(uiProfile);
            }

            Type viewCShapeName = uiProfile.viewClass;
            var viewAssetName = uiProfile.assetName;

            XPI.Log.Info($"Show UI: {viewCShapeName} {viewAssetName}");
            if (_viewStack.Count > 0)
            {
                // Opening a window that is not already stacked deactivates the stacked popups and
                // their masks, skipping popups with no binder and popups already closing. They
                // stay on the stack, and Hide on a window turns them back on.
                if (!_viewStack.Contains(uiProfile) && uiProfile.schema.attachLayer == ViewLayer.WindowLayer)
                {
                    for (int i = _viewStack.Count - 1; i >= 0; i--)
                    {
                        if (_viewStack[i].schema.attachLayer == ViewLayer.PopupLayer
                            && _viewStack[i].binder != null
                            && !_viewStack[i].IsAniCloseing)
                        {
                            if (_viewStack[i].uiObj != null)
                            {
                                _viewStack[i].uiObj.SetActive(false);
                            }

                            if (_viewStack[i].maskObj != null)
                            {
                                _viewStack[i].maskObj.SetActive(false);
                            }
                        }
                    }
                }
            }

            // Uses a reference search, so a profile that is shown again keeps its original stack
            // position.
            if (CheckNeedStackUI(uiProfile))
            {
                bool isFind = false;
                for (int i = 0, L = _viewStack.Count; i < L; ++i)
                {
                    if (_viewStack[i] == uiProfile)
                    {
                        isFind = true;
                        break;
                    }
                }

                if (!isFind)
                {
                    _viewStack.Add(uiProfile);
                }
            }

            if (_viewCaches.TryGetValue(viewCShapeName, out var info))
            {
                if (info?.uiObj != null)
                {
                    // The active state is read before activation. A mask is then added only when
                    // the view was hidden; an already open view just gets the new data and another
                    // OnShowed.
                    var hasOpen = info.uiObj.activeSelf;
                    if (info.maskObj != null)
                    {
                        // The mask is moved to the end first and the view after it, so the view
                        // renders above its mask.
                        info.maskObj.transform.SetAsLastSibling();
                    }

                    info.uiObj.SetActive(true);
                    info.uiObj.transform.SetAsLastSibling();
                    info.view.data = data;
                    info.view?.mediator?.OnShowed();

                    var hasCreateMask = false;
                    if (!hasOpen)
                    {
                        AddMaskLayer(info);
                        hasCreateMask = true;
                    }

                    // 引导界面必须得有遮罩
                    if (!hasCreateMask && info.assetName == "UI_Win_Guide")
                    {
                        // For "UI_Win_Guide" this runs even when the view was already open. With
                        // an existing maskObj, AddMaskLayer only reactivates it, so a hidden guide
                        // mask comes back.
                        AddMaskLayer(info);
                    }

                    // Applied again at the end so the view is last in its layer after the mediator
                    // and mask work above.
                    info.uiObj.transform.SetAsLastSibling();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Deactivates the view and its mask without destroying them or touching the caches or
        /// stacks. Hiding a window reactivates every stacked popup with an object, including popups
        /// that DoShow did not hide, and calls OnShowed on each.
        /// </summary>
        public void Hide(UIProfile uiInfo)
        {
            if (_viewStack.Count > 0)
            {
                if (uiInfo.schema.attachLayer == ViewLayer.WindowLayer)
                {
                    for (int i = _viewStack.Count - 1; i >= 0; --i)
                    {
                        if (_viewStack[i].schema.attachLayer == ViewLayer.PopupLayer && _viewStack[i].uiObj != null)
                        {
                            _viewStack[i].uiObj.SetActive(true);
                            _viewStack[i].view?.mediator?.OnShowed();
                        }
                    }
                }
            }

            if (uiInfo.uiObj != null)
            {
                uiInfo.uiObj.SetActive(false);
            }

            if (uiInfo.maskObj != null)
            {
                uiInfo.maskObj.SetActive(false);
            }

            ShowLastMask();
        }

        /// <summary>
        /// The cache entry is removed first. If the view is still loading, this makes
        /// OnLoadViewAsset drop the loaded prefab, and the profile's references are cleared here.
        /// An instantiated view goes to OnCloseView with closeForced set, so Hide-mode views are
        /// destroyed as well.
        /// </summary>
        public void Close(UIProfile uiInfo)
        {
            if (uiInfo == null)
            {
                return;
            }

            Type viewCShapeName = uiInfo.viewClass;
            if (_viewCaches.ContainsKey(viewCShapeName))
            {
                _viewCaches.Remove(viewCShapeName);
            }

            if (uiInfo.uiObj == null)
            {
                // 界面关闭，将mediator移除
                if (uiInfo.view != null)
                {
                    PureMVCUtil.RemoveViewMediator(uiInfo.view);
                    uiInfo.view.mediator = null;
                }

                uiInfo.view = null;
                uiInfo.uiObj = null;
                uiInfo.binder = null;
                return;
            }

            XPI.Log.Info("Close UI " + uiInfo.assetName);
            OnCloseView(uiInfo, true);
        }

        /// <summary>
        /// True only for an instantiated view whose mediator is registered with AppCore.Facade or
        /// whose binder is set.
        /// </summary>
        public bool Exists(UIProfile uiInfo)
        {
            if (uiInfo == null || uiInfo.uiObj == null)
            {
                return false;
            }

            var exits = (uiInfo.view?.mediator != null && AppCore.Facade.HasMediator(uiInfo.view.mediator.MediatorName));
            return exits || uiInfo.binder != null;
        }

        [Obsolete("use Exists instead")]
        public bool IsExit(UIProfile uiInfo)
        {
            return Exists(uiInfo);
        }

        /// <summary>
        /// A null mediator or a blank mediator name gives false.
        /// </summary>
        public bool Exists(ViewMediator mediator)
        {
            if (mediator == null || string.IsNullOrWhiteSpace(mediator.MediatorName))
            {
                return false;
            }

            return AppCore.Facade.HasMediator(mediator.MediatorName);
        }

        [Obsolete("use Exists instead")]
        public bool IsExit(ViewMediator mediator)
        {
            return Exists(mediator);
        }

        /// <summary>
        /// Uses activeInHierarchy, so a view under an inactive parent counts as not showing.
        /// </summary>
        public bool IsShowing(UIProfile uiInfo)
        {
            return Exists(uiInfo) && uiInfo.uiObj.activeInHierarchy;
        }

        public void CloseAll()
        {
            // The profiles are copied, without duplicates, into a separate list first, because
            // Close removes entries from the layer lists while they would otherwise be iterated.
            var allViews = new List<UIProfile>();
            foreach (var layer in _layerStack)
            {
                foreach (var item in layer.Value)
                {
                    if (allViews.Contains(item))
                    {
                        continue;
                    }

                    allViews.Add(item);
                }
            }

            for (int i = 0; i < allViews.Count; i++)
            {
                Close(allViews[i]);
                // Close leaves a profile on _viewStack when its uiObj is already null, so the
                // profile is also removed here.
                if (_viewStack.Contains(allViews[i]))
                {
                    _viewStack.Remove(allViews[i]);
                }
            }
        }

        /// <summary>
        /// Compares by reference against the cached profiles, so it also counts a view that is
        /// still loading.
        /// </summary>
        public bool HasViewInCaches(UIProfile uiInfo)
        {
            return _viewCaches.Values.Any(i => i == uiInfo);
        }

        /// <summary>
        /// Falls back to the root's RectTransform when the layer has no container. The as cast
        /// yields null if the container is not a RectTransform.
        /// </summary>
        public RectTransform GetLayerTransform(ViewLayer viewLayer)
        {
            if (_layerTrans.TryGetValue((int)viewLayer, out var trans))
            {
                return trans as RectTransform;
            }

            return UIRoot.transform as RectTransform;
        }

        /// <summary>
        /// 关闭栈顶的UI
        /// </summary>
        /// <returns>true:关闭了界面 false:没有关闭任何界面</returns>
        public bool CloseTopView()
        {
            // Only the top of the stack is checked. If that view disallows back, or its binder's
            // OnKeyboardBack returns true, the press counts as handled without closing anything.
            // Window, popup and toast views are closed; views on other layers give false.
            if (_viewStack.Count > 0)
            {
                UIProfile uiProfile = _viewStack[_viewStack.Count - 1];
                if (!uiProfile.CanAndroidBack || (uiProfile.view?.binder != null && uiProfile.view.binder.OnKeyboardBack()))
                {
                    return true;
                }

                if (uiProfile.schema.attachLayer == ViewLayer.WindowLayer ||
                    uiProfile.schema.attachLayer == ViewLayer.PopupLayer ||
                    uiProfile.schema.attachLayer == ViewLayer.ToastLayer)
                {
                    Close(uiProfile);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// An existing mask is reactivated. Otherwise a new RectTransform object named
        /// "&lt;ViewClass&gt;_Mask" is created in the view's layer at the view's sibling index,
        /// which pushes the view one place up so the mask lies directly beneath it. This needs
        /// binder to be set. When the layer has no container, no mask is made and maskObj stays
        /// null.
        /// </summary>
        private void AddMaskLayer(UIProfile uiInfo)
        {
            if (uiInfo.uiMaskType == UIMaskType.None)
            {
                return;
            }

            if (uiInfo.maskObj != null)
            {
                uiInfo.maskObj.SetActive(true);
                return;
            }

            var layerType = (int)uiInfo.schema.attachLayer;
            var _go = new GameObject(uiInfo.viewClass.Name + "_Mask", typeof(RectTransform));
            if (_go != null)
            {
                if (_layerTrans.TryGetValue(layerType, out var parent))
                {
                    _go.layer = LayerMask.NameToLayer("UI");
                    _go.transform.localScale = Vector3.one;
                    _go.transform.SetParent(parent);
                    _go.transform.SetSiblingIndex(uiInfo.binder.transform.GetSiblingIndex());

                    var rt = _go.GetComponent<RectTransform>();
                    rt.anchoredPosition = Vector3.zero;
                    rt.anchorMax = Vector2.one;
                    rt.anchorMin = Vector2.zero;
                    // With stretch anchors, a sizeDelta of 80 by 80 makes the mask reach 40 units
                    // past each edge of the layer.
                    rt.sizeDelta = new Vector2(80, 80);

                    var type = uiInfo.uiMaskType;
                    // OnlyShow and TouchClose draw a black overlay at alpha 0.823, and TouchClose
                    // also closes the view on click.
                    if (type == UIMaskType.OnlyShow || type == UIMaskType.TouchClose)
                    {
                        var image = _go.AddComponent<Image>();
                        image.sprite = null;
                        image.color = new Color(0f, 0f, 0f, 0.823f);

                        if (type == UIMaskType.TouchClose)
                        {
                            var btn = _go.AddComponent<Button>();
                            // The closure captures the profile, so a click runs the full Close,
                            // which also destroys this mask.
                            btn.onClick.AddListener(() => Close(uiInfo));
                        }
                    }
                    else if (type == UIMaskType.TouchCloseAlpha || type == UIMaskType.NoMaskNoTouch)
                    {
                        // These two types get an Empty4Raycast with a CanvasRenderer and no Image.
                        // Only NoMaskNoTouch gets a click-to-close button, with no transition.
                        _go.AddComponent<Empty4Raycast>();
                        _go.AddComponent<CanvasRenderer>();

                        if (type == UIMaskType.NoMaskNoTouch)
                        {
                            var btn = _go.AddComponent<Button>();
                            btn.onClick.AddListener(() => Close(uiInfo));
                            btn.transition = Selectable.Transition.None;
                        }
                    }

                    uiInfo.maskObj = _go;
                }
            }
        }

        /// <summary>
        /// The same test decides both the push in DoShow and the pop in OnCloseView, which keeps
        /// the two in step.
        /// </summary>
        private static bool CheckNeedStackUI(UIProfile uiInfo)
        {
            if (uiInfo.schema.attachMode != UIAttachMode.HeapUp)
                return false;
            if (uiInfo.assetName == "UI_Win_Finger")
                return false;
            return true;
        }

        /// <summary>
        /// 同步加载窗口
        /// </summary>
        private void LoadView(string assetName, UIProfile uiInfo, Type typeName, object[] data)
        {
            LoadView(assetName, uiInfo, typeName, AppCore.Res, data);
        }

        /// <summary>
        /// 同步加载窗口
        /// </summary>
        private void LoadView(string assetName, UIProfile uiInfo, Type typeName, IResourceManager manager, object[] data)
        {
            // No loading happens once the hotfix status has reached Disposing or beyond.
            if (HotfixStartup.Status >= HotfixStatus.Disposing)
            {
                XPI.Log.Error("热更程序集已卸载");
                return;
            }

            XPI.Log.Info("同步加载UI: " + assetName);
            // 加载中先缓存暂停加载
            if (_viewCaches.ContainsKey(typeName))
            {
                XPI.Log.Info("已经加载了界面了" + typeName);
                return;
            }

            // The entry is added before loading and marks the load as in progress. A second Show
            // of the same type stops at the check above, and a Close during the load removes the
            // entry. On failure the entry is removed so a later Show can retry. Because the key is
            // the view type, two profiles that share a view class cannot both be loaded.
            _viewCaches.Add(typeName, uiInfo);
            var res = manager.Load<GameObject>(assetName);
            if (!res.IsLoaded)
            {
                XPI.Log.Error("Load UI Prefab failed: " + assetName);
                _viewCaches.Remove(typeName);
                return;
            }

            OnLoadViewAsset(res.Result, uiInfo, typeName, data);
        }

        /// <summary>
        /// 异步加载窗口
        /// </summary>
        private async UniTask LoadViewAsync(string assetName, UIProfile uiInfo, Type typeName, object[] data)
        {
            await LoadViewAsync(assetName, uiInfo, typeName, AppCore.Res, data);
        }

        /// <summary>
        /// 异步加载窗口
        /// </summary>
        private async UniTask LoadViewAsync(string assetName, UIProfile uiInfo, Type typeName, IResourceManager manager, object[] data)
        {
            if (HotfixStartup.Status >= HotfixStatus.Disposing)
            {
                XPI.Log.Error("热更程序集已卸载");
                return;
            }

            XPI.Log.Info("异步加载UI: " + assetName);

            // 加载中先缓存暂停加载
            if (_viewCaches.ContainsKey(typeName))
            {
                XPI.Log.Info("已经加载了界面了" + typeName);
                return;
            }

            _viewCaches.Add(typeName, uiInfo);
            // A null loader is treated the same as a failed load.
            var loader = await manager.LoadAsync<GameObject>(assetName, AppCore.Token)
                .AsUniTask();
            if (loader == null || !loader.IsLoaded)
            {
                XPI.Log.Error("Load UI Prefab failed: " + assetName);
                _viewCaches.Remove(typeName);
                return;
            }

            OnLoadViewAsset(loader.Result, uiInfo, typeName, data);
        }

        /// <summary>
        /// If the cache entry is gone, Close ran during loading and the prefab is not instantiated.
        /// The view class must derive from WindowView and have a parameterless constructor. uiObj
        /// and binder are set before AddView, which reads uiObj and may delete the previous top
        /// view in Replace mode; view is assigned afterwards. Setup, OnShowed, the mask and the
        /// sibling order all come before OnInitCompleted.
        /// </summary>
        private void OnLoadViewAsset(GameObject gameObject, UIProfile uiInfo, Type typeName, object[] data)
        {
            if (!_viewCaches.ContainsKey(typeName))
            {
                XPI.Log.Info($"界面已经被提前关闭了: {typeName}");
                return;
            }

            var layerType = (int)uiInfo.schema.attachLayer;
            // When the layer has no container, parent stays null and Instantiate places the object
            // at the scene root.
            _layerTrans.TryGetValue(layerType, out var parent);
            var uiObj = UnityEngine.Object.Instantiate(gameObject, parent);

            var view = Activator.CreateInstance(uiInfo.viewClass) as WindowView;
            view.gameObject = uiObj;
            view.transform = uiObj.transform;
            view.binder = uiObj.GetComponent<ViewBinder>() ?? uiObj.AddComponent<ViewBinder>();
            uiInfo.uiObj = uiObj;
            uiInfo.binder = view.binder;

            AddView(uiInfo);

            uiInfo.view = view;
            view.data = data;
            view.Setup();
            view.mediator?.OnShowed();
            AddMaskLayer(uiInfo);

            ShowLastMask();

            uiInfo.uiObj.transform.SetAsLastSibling();
            view.mediator?.OnInitCompleted();
        }

        /// <summary>
        /// Wraps an object that already exists in the scene instead of loading a prefab. When a
        /// profile is given, it is registered through AppCore.UI so that Close and CloseAll can
        /// find it. No mask or stack entry is created.
        /// </summary>
        public static void BindUI(Transform transform, Type type, UIProfile uiInfo = null)
        {
            var uiObj = transform.gameObject;
            var view = Activator.CreateInstance(type) as WindowView;
            view.gameObject = uiObj;
            view.transform = transform;
            view.binder = uiObj.GetComponent<ViewBinder>() ?? uiObj.AddComponent<ViewBinder>();
            if (uiInfo != null)
            {
                uiInfo.uiObj = uiObj;
                uiInfo.binder = view.binder;
                uiInfo.view = view;
                AppCore.UI?.AddToViewCaches(type, uiInfo);
            }

            view.Setup();
            view.mediator?.OnShowed();
        }

        /// <summary>
        /// Dictionary.Add throws if the type is already cached, so a type can be bound only while
        /// no view of it is open.
        /// </summary>
        private void AddToViewCaches(Type type, UIProfile uiInfo)
        {
            var layerType = (int)uiInfo.schema.attachLayer;
            if (_layerTrans.TryGetValue(layerType, out _))
            {
                _layerStack[layerType].Add(uiInfo);
            }

            _viewCaches.Add(type, uiInfo);
        }

        /// <summary>
        /// Records the object's size, scale and position before the layer bookkeeping and writes
        /// them back afterwards, so the instance keeps its prefab layout values.
        /// </summary>
        private void AddView(UIProfile uiInfo)
        {
            Vector2 rtSize = Vector2.zero;
            Vector3 scale;
            Vector3 position;

            RectTransform rt = uiInfo.uiObj.GetComponent<RectTransform>();
            if (rt != null)
            {
                rtSize = rt.sizeDelta;
                scale = rt.localScale;
                position = rt.anchoredPosition;
            }
            else
            {
                scale = uiInfo.uiObj.transform.localScale;
                position = uiInfo.uiObj.transform.localPosition;
            }

            var layerType = (int)uiInfo.schema.attachLayer;
            // In Replace mode, the last profile in the same layer, if instantiated, is destroyed
            // before the new one is recorded. For example, opening window B while window A is the
            // latest in WindowLayer destroys A.
            if (uiInfo.schema.attachMode == UIAttachMode.Replace)
            {
                if (_layerStack.TryGetValue(layerType, out var views) && views.Count > 0)
                {
                    if (views[views.Count - 1] is UIProfile existUI)
                    {
                        if (existUI.uiObj != null)
                        {
                            DeleteView(existUI);
                        }
                    }
                }
            }

            if (_layerTrans.ContainsKey(layerType))
            {
                _layerStack[layerType].Add(uiInfo);
            }

            if (rt != null)
            {
                rt.sizeDelta = rtSize;
                rt.localScale = scale;
                rt.anchoredPosition = position;
            }
            else
            {
                uiInfo.uiObj.transform.localScale = scale;
                uiInfo.uiObj.transform.localPosition = position;
            }
        }

        /// <summary>
        /// Tears the view down in order: the cache entry, the first matching layer entry, the mask,
        /// PrepareDestoryViewObject before the object is destroyed, then the mediator, then the
        /// references. Unity's Destroy takes effect at the end of the frame. _viewStack is left for
        /// callers to update.
        /// </summary>
        private void DeleteView(UIProfile uiInfo)
        {
            if (uiInfo == null)
            {
                return;
            }

            Type viewCShapeName = uiInfo.viewClass;
            if (_viewCaches.ContainsKey(viewCShapeName))
            {
                _viewCaches.Remove(viewCShapeName);
            }

            var layerType = (int)uiInfo.schema.attachLayer;
            if (_layerStack.TryGetValue(layerType, out var viewInfos))
            {
                for (int i = 0; i < viewInfos.Count; i++)
                {
                    if (viewInfos[i] == uiInfo)
                    {
                        viewInfos.RemoveAt(i);
                        break;
                    }
                }
            }
            else
            {
                XPI.Log.Error($"移除界面错误{layerType}, {_layerStack[layerType].Count}");
            }

            if (uiInfo.maskObj != null)
            {
                UnityEngine.Object.Destroy(uiInfo.maskObj);
                uiInfo.maskObj = null;
            }

            if (uiInfo.uiObj != null)
            {
                if (uiInfo.view != null)
                {
                    PureMVCUtil.PrepareDestoryViewObject(uiInfo.view);
                }

                UnityEngine.Object.Destroy(uiInfo.uiObj);
                XPI.Log.Info("销毁界面:" + uiInfo.assetName);
            }

            if (uiInfo.view != null)
            {
                PureMVCUtil.RemoveViewMediator(uiInfo.view);
                uiInfo.view.mediator = null;
            }

            uiInfo.view = null;
            uiInfo.uiObj = null;
            uiInfo.binder = null;
        }

        /// <summary>
        /// PopSelf and the default close mode destroy the view. Hide mode destroys it only when
        /// forced and otherwise just deactivates it and its mask; any other mode leaves the object
        /// as is. A stackable view is then removed from _viewStack. The early return for a null
        /// uiObj leaves any stack entry in place.
        /// </summary>
        private void OnCloseView(UIProfile uiInfo, bool closeForced = false)
        {
            if (uiInfo == null || uiInfo.uiObj == null)
            {
                return;
            }

            if (uiInfo.schema.closeMode == UICloseMode.PopSelf || uiInfo.schema.closeMode == default)
            {
                DeleteView(uiInfo);
            }
            else if (uiInfo.schema.closeMode == UICloseMode.Hide)
            {
                if (closeForced)
                {
                    DeleteView(uiInfo);
                }
                else
                {
                    if (uiInfo.uiObj != null)
                    {
                        uiInfo.uiObj.SetActive(false);
                    }

                    if (uiInfo.maskObj != null)
                    {
                        uiInfo.maskObj.SetActive(false);
                    }
                }
            }

            if (CheckNeedStackUI(uiInfo))
            {
                for (int i = 0, L = _viewStack.Count; i < L; ++i)
                {
                    if (_viewStack[i] == uiInfo)
                    {
                        _viewStack.RemoveAt(i);
                        break;
                    }
                }
            }

            ShowLastMask();
        }

        private void ShowLastMask()
        {
        }

        /// <summary>
        /// Skipped in guide mode and when the "UI_Pop_TextTip" popup is the one opening. Otherwise
        /// it closes active stacked popups flagged IsClosePopView.
        /// </summary>
        private void ClosePopViewNoMask(UIProfile openInfo = null)
        {
            if (_isGuideStatus)
            {
                return;
            }

            if (openInfo != null && openInfo.schema.attachLayer == ViewLayer.PopupLayer &&
                openInfo.assetName.Equals("UI_Pop_TextTip"))
            {
                return;
            }

            // Walks from the top down so that Close removing the current entry does not shift
            // entries not yet visited.
            for (int i = _viewStack.Count - 1; i >= 0; i--)
            {
                var uiInfo = _viewStack[i];
                if (uiInfo.uiObj != null
                    && uiInfo.uiObj.activeSelf
                    && uiInfo.schema.attachLayer == ViewLayer.PopupLayer
                    && uiInfo.IsClosePopView)
                {
                    Close(uiInfo);
                }
            }
        }
    }
}
