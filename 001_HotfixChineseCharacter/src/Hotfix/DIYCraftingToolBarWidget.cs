/*
 * Builds a horizontal bar of tool items in the 3D workshop scene and slides it on and off screen.
 * Init loads two materials and one item prefab, then creates an item widget for each shown tool
 * type at evenly spaced local X positions, with a light or dark material by lock state. It also
 * records each item's lock state and screen position in _toolItemList. DisplayTools slides the bar
 * in, re-enables input, refreshes screen positions and plays pending unlock effects. Dragging any
 * item moves the whole bar along world Z, and releasing springs it back to local Z 0. Init must
 * finish before SetInputIsLock or SetItemsDrag, since both walk _items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Babybus.Uno;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using static XPI.Res;
using UnityEngine;
using XPI;
using UnityEngine.EventSystems;
namespace Hotfix.VehicleWorld
{
    public class DIYCraftingToolBarWidget : BaseWidget
    {
        private List<DIYCraftingItemWidget> _items;
        private Camera _mainCamera;
        private float _limitedPos;
        public GameObject ItemParent { get; private set; }
        private Vector2 _dragScale;
        public float Length { get; private set; }
        private ToolItemUIInfoProxy _infoProxy;
        private List<DIYWorkshopProxy.ToolItemInfo> _toolItemList;
        /// <summary>
        /// Local X gap between neighbouring items; CalculateDragProperty also subtracts four of
        /// these gaps from the visible width.
        /// </summary>
        private readonly float _itemSpacing = 0.68265f;
        private Tween _backT, _moveT;
        private CoroutineID _showUnlockCor;
        private IRes<Material> _darkLightMatRes, _lightMatRes;
        public SimpleEvent updateItemInfo = new SimpleEvent();
        private float _iniPosX, _tarPosX;
        private float _dragMoveLimit;
        private ResManagerProxy _resProxy;
        private float _halfWidth, _screenLeftWorldPosZ;
        private Vector3 _dragTemp;


        public const string AB = "vehicleworld/prefab/diyworkshop/crafting/diycraftingtoolbar.prefab";

        protected DIYCraftingToolBarWidget(Transform transform) : base(transform) { }

        protected override void Initialize()
        {
            base.Initialize();
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ItemParent = BaseView.FindObject("ToolBar", transform);
        }

        /// <summary>
        /// async void, so callers cannot await it. The bar stays hidden until DisplayTools, and the
        /// drag scale is measured from where ItemParent sits at this moment.
        /// </summary>
        public async void Init(Camera camera)
        {

            _mainCamera = camera;
            _limitedPos = 0;
            _dragScale = CalculateDragScale(camera, ItemParent.transform);
            ItemParent.SetActive(false);
            _infoProxy = AppCore.Facade.GetProxy<ToolItemUIInfoProxy>("ToolItemUIInfoProxy");
            // Must finish before InitItems, which reads the Result of both material resources
            // while styling the items.
            await LoadLightMat();
            await InitItems();
        }

        /// <summary>
        /// The flag goes unchanged to every item's SetAllBoxEnable; DisplayTools passes false while
        /// the bar slides in and true once it has arrived.
        /// </summary>
        public void SetInputIsLock(bool isLock)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].SetAllBoxEnable(isLock);
            }
        }

        public void SetItemsDrag(Action<LoadAssetsDataProxy.ToolType> itemDownCallback,
            Action<LoadAssetsDataProxy.ToolType, bool> itemEndDragCallBack, Action<bool> hintVoiceCallBack)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].SetDrag(_mainCamera, itemDownCallback, itemEndDragCallBack, hintVoiceCallBack);
            }
            // Hands the info proxy the list built by InitItems, in the same order as _items.
            _infoProxy.SetItemsInfo(_toolItemList);
        }



        /// <summary>
        /// Projects the left and right screen edges, at 140.7/968 of the screen height and 1.9
        /// units in front of the camera, and takes their world Z span. It subtracts four item gaps
        /// and halves the rest. Example: a span of 4.0 gives (4.0 - 2.7306) / 2 = 0.6347 and a
        /// limit of 0.3; a span of 2.0 gives -0.3653 and a limit of 0.6653.
        /// </summary>
        private void CalculateDragProperty()
        {
            var leftPos = _mainCamera.ScreenToWorldPoint(new Vector3(0, Screen.height * 140.7f / 968, 1.9f));
            var rightPos = _mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height * 140.7f / 968, 1.9f));
            float distance = rightPos.z - leftPos.z - _itemSpacing * 4;
            _limitedPos = distance / 2;
            if (_limitedPos < 0)
            {
                _dragMoveLimit = -_limitedPos + 0.3f;
            }
            else
            {
                _dragMoveLimit = 0.3f;
            }

        }

        /// <summary>
        /// Only locked entries get a fresh screen position; unlocked entries keep the one from
        /// InitItems. Index i matches _items[i] because InitItems builds both lists in the same
        /// loop order.
        /// </summary>
        private void UpdateItemScreenPos()
        {
            for (int i = 0; i < _toolItemList.Count; i++)
            {
                if (_toolItemList[i].lockInfo == (int)DIYWorkshopProxy.ToolItemLockInfo.NotUnLock)
                {
                    _toolItemList[i].screenPos = _mainCamera.WorldToScreenPoint(_items[i].transform.position);
                }

            }

            updateItemInfo?.Trigger();
        }


        private async Task InitItems()
        {
            _items = new List<DIYCraftingItemWidget>();
            var allTypes = Enum.GetValues(typeof(LoadAssetsDataProxy.ToolType));
            // Makes one slot per enum value minus two, centred on 0. position[i] is indexed in
            // itemList order, so itemList must not be longer than this array.
            float[] position = CalculatePosition(allTypes.Length - 2);
            Length = position.Length;
            var workShopProxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>("DIYWorkshopProxy");
            var itemList = workShopProxy
                .GetPropShowOrder<LoadAssetsDataProxy.ToolType>(MapItemProxy.AllPropType.工具);
            // Removes only the first CarRepairInstrument entry; breaking straight away also avoids
            // skipping the entry that shifts down into index i.
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i].type == LoadAssetsDataProxy.ToolType.CarRepairInstrument)
                {
                    itemList.RemoveAt(i);
                    break;
                }
            }


            //预制件只创建一遍方便加快速度
            var prefab = await LoadItem();

            for (int i = 0; i < itemList.Count; i++)
            {
                // Each item is awaited in turn, so _items keeps the order of itemList.
                _items.Add(await CreateItem(prefab, itemList[i].type, position[i]));
            }

            _toolItemList = new List<DIYWorkshopProxy.ToolItemInfo>();

            // Index i refers to the same tool in itemList, _items and _toolItemList. Unlocked
            // tools become UseAble, hidden, with the light material. Locked tools become
            // NotUnLock, shown, with the lock state and the dark material. Both kinds get the bar
            // drag callbacks, so any item can scroll the bar.
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i].isUnlock)
                {
                    _toolItemList.Add(new DIYWorkshopProxy.ToolItemInfo
                    {
                        lockInfo = (int)DIYWorkshopProxy.ToolItemLockInfo.UseAble,
                        screenPos = _mainCamera.WorldToScreenPoint(_items[i].transform.position),
                        isHide = true,
                    });
                    _items[i].SetDragCallback(BeginDragBar, DragBar, EndDragBar);
                    if (null != _lightMatRes.Result)
                    {
                        // Replaces the materials on the item's first grandchild renderer with a
                        // new Material, so each item has its own instance rather than the shared
                        // cached asset.
                        _items[i].transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().materials = new[]
                        {
                            new Material(_lightMatRes.Result)
                        };
                    }
                }
                else
                {
                    _toolItemList.Add(new DIYWorkshopProxy.ToolItemInfo
                    {
                        lockInfo = (int)DIYWorkshopProxy.ToolItemLockInfo.NotUnLock,
                        screenPos = _mainCamera.WorldToScreenPoint(_items[i].transform.position),
                        isHide = false,
                    });
                    _items[i].SetLockState();
                    _items[i].ChangeIsLockMat(true, null);
                    _items[i].SetDragCallback(BeginDragBar, DragBar, EndDragBar);
                    if (null != _darkLightMatRes.Result)
                    {
                        _items[i].transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().materials =
                            new[]
                            {
                                new Material(_darkLightMatRes.Result)
                            };
                    }
                }
            }
        }

        /// <summary>
        /// Reads the pending-unlock count N and clears the saved list. It then sends an effect
        /// notification at the screen position of the first N items by index, waits 0.5 s, and
        /// switches those N items to the unlocked material, passing callBack to each. With no
        /// pending entries, callBack runs at once.
        /// </summary>
        private IEnumerator ShowUnLockEffect(Action callBack)
        {

            List<LoadAssetsDataProxy.ToolType> unlockList = SaveDataProxy.GetNeedShowUnlockList<LoadAssetsDataProxy.ToolType>();

            int changeLockStateNum = unlockList.Count;
            if (changeLockStateNum > 0)
            {

                SaveDataProxy.RemoveNeedShowUnlockProp<LoadAssetsDataProxy.ToolType>();

                for (int i = 0; i < changeLockStateNum; i++)
                {
                    AppCore.Facade.SendNotification("diyworkshopcmds_show_crafting_unlock_effect", _mainCamera.WorldToScreenPoint(_items[i].transform.position));
                }


                yield return Coro.Wait(0.5f);

                for (int i = 0; i < changeLockStateNum; i++)
                {
                    _items[i].ChangeIsLockMat(false, callBack);
                }
            }
            else
            {
                callBack?.Invoke();
            }



        }



        /// <summary>
        /// Centres length slots on 0. Even example, length 4: num = 2, so the factors are -1.5,
        /// -0.5, 0.5 and 1.5, giving about -1.024, -0.341, 0.341 and 1.024. Odd example, length 5:
        /// the factors are -2 to 2, with the middle item at 0. A length of 0 returns an empty
        /// array.
        /// </summary>
        private float[] CalculatePosition(int length)
        {
            float[] value = new float[length];
            int num = length / 2;
            if (length % 2 == 0)
            {
                for (int i = 0; i < value.Length; i++)
                {
                    value[i] = (i + 0.5f - num) * _itemSpacing;
                }
            }
            else
            {
                for (int i = 0; i < value.Length; i++)
                {
                    value[i] = (i - num) * _itemSpacing;
                }
            }
            return value;

        }

        private Vector2 CalculateDragScale(Camera camera, Transform target)
        {
            //计算相机可视高度，根据可视高度，计算世界单位与屏幕像素单位1:1对应的系数
            float angle = camera.fieldOfView * 0.5f * Mathf.Deg2Rad;
            // Distance is measured along world X only. Example: FOV 60° at distance 5 gives a
            // height of 2 * tan 30° * 5 ≈ 5.774; at 1080 px tall that is about 0.00535 units per
            // pixel. The x factor is the same when aspect equals width / height.
            float dist = Mathf.Abs(target.position.x - camera.transform.position.x);
            float height = Mathf.Tan(angle) * dist * 2.0f;
            return new Vector2(height * camera.aspect / Screen.width, height / Screen.height);

        }

        /// <summary>
        /// The first path fills _darkLightMatRes and the second fills _lightMatRes. InitItems
        /// relies on this pairing.
        /// </summary>
        private async Task<Material> LoadLightMat()
        {
            _darkLightMatRes =
                await _resProxy.diyResManager.LoadAsync<Material>("vehicleworld/material/diy/tool/灯01.mat", releasePolicy: ReleasePolicy.Cached);

            _lightMatRes = await _resProxy.diyResManager.LoadAsync<Material>(
                "vehicleworld/material/diy/tool/灯02.mat", releasePolicy: ReleasePolicy.Cached);


            if (_darkLightMatRes != null && _lightMatRes != null && !IsDisposed)
            {
                return _darkLightMatRes.Result;
            }
            return null;
        }

        private async Task<GameObject> LoadItem()
        {
            var itemRes =
                await _resProxy.diyResManager.LoadAsync<GameObject>("vehicleworld/prefab/diyworkshop/crafting/diycraftingitem.prefab",
                    releasePolicy: ReleasePolicy.Cached);
            // Returns null if the widget was disposed while the prefab was loading.
            if (itemRes != null && !IsDisposed && null != itemRes)
            {
                return itemRes.Result;
            }
            return null;
        }

        private async Task<DIYCraftingItemWidget> CreateItem(GameObject prefab, LoadAssetsDataProxy.ToolType type,
            float posX)
        {
            // Parented under ItemParent, so the item moves with the bar; only local X differs
            // between items.
            var obj = UnityEngine.Object.Instantiate(prefab, ItemParent.transform);

            obj.transform.localPosition = new Vector3(posX, 0, 0);

            var widget = AddWidget<DIYCraftingItemWidget>(obj.transform);
            await widget.Init(type, _dragScale);
            return widget;

        }

        /// <summary>
        /// Drag limits are recomputed on every call. The bar is placed level with a point at
        /// mid-screen, 0.0854 of the screen height and 3.083 units deep, starting 3 units along X
        /// from it and sliding to it. Those world coordinates are assigned as a local position.
        /// </summary>
        public void DisplayTools(Action callBack)
        {
            CalculateDragProperty();
            ItemParent.SetActive(true);
            var centerPos = _mainCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2f, Screen.height * 0.0854f, 3.083f));
            _iniPosX = centerPos.x + 3f;
            _tarPosX = centerPos.x;
            ItemParent.transform.localPosition = new Vector3(_iniPosX, centerPos.y, centerPos.z);

            SetInputIsLock(false);
            InOutScreen(false, () =>
            {
                SetInputIsLock(true);
                UpdateItemScreenPos();
                var area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");
                // Removes any earlier unlock coroutine before starting a new one, so repeated
                // calls never run two at once.
                if (null != _showUnlockCor)
                {
                    area.Coroutine.Remove(_showUnlockCor);
                    _showUnlockCor = null;
                }
                _showUnlockCor = area.Coroutine.Add(area, ShowUnLockEffect(callBack));
            });
        }

        private void BeginDragBar(PointerEventData eventData)
        {
            // Stops the spring-back tween so it does not fight the finger, then takes the current
            // position as the drag base.
            _backT?.Kill();
            _dragTemp = ItemParent.transform.position;
        }

        private void DragBar(PointerEventData eventData)
        {
            UpdateItemScreenPos();
            // The horizontal pointer delta in pixels times the world-per-pixel factor moves the
            // bar along world Z. Example: 20 px × 0.00535 ≈ 0.107 units.
            _dragTemp.z += eventData.delta.x * _dragScale.x;
            ItemParent.transform.position = _dragTemp;
        }

        private void EndDragBar(PointerEventData eventData)
        {
            // Springs back to local Z 0 over 0.5 s with an overshoot, and refreshes screen
            // positions on every tween update.
            _backT = ItemParent.transform.DOLocalMoveZ(0, 0.5f).SetEase(Ease.OutBack).OnUpdate(UpdateItemScreenPos);
        }

        public void InOutScreen(bool isOut, Action callBack)
        {
            // _iniPosX and _tarPosX are set by DisplayTools, which must run before this is used to
            // slide out.
            float targetPosX = isOut ? _iniPosX : _tarPosX;
            var ease = isOut ? Ease.InBack : Ease.OutBack;
            // Kills any running move on the bar first, so an in-slide and an out-slide never
            // overlap.
            ItemParent.transform.DOKill();

            if (!isOut)
            {
                Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903018.ogg");
                ItemParent.SetActive(true);
            }
            else
            {
                AppCore.UI.Hide(UIs.WndToolItemInfo);
            }
            _moveT = ItemParent.transform.DOLocalMoveX(targetPosX, 0.5f).SetEase(ease).OnComplete(() =>
            {
                if (isOut)
                {
                    ItemParent.SetActive(false);
                }
                else
                {
                    AppCore.UI.Show(UIs.WndToolItemInfo);
                    SetInputIsLock(true);
                }

                // The callback is deferred through WaitCallBack, so it waits until InitItems has
                // built _toolItemList.
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, WaitCallBack(callBack));


            });
        }

        /// <summary>
        /// Waits one frame, then 0.1 s at a time while the items are not built yet, so the callback
        /// does not come before InitItems has finished.
        /// </summary>
        private IEnumerator WaitCallBack(Action callBack)
        {
            yield return null;
            while (_toolItemList == null)
            {
                yield return Coro.Wait(0.1f);

            }
            callBack?.Invoke();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Both tweens target ItemParent's transform and are stopped so they do not run after
            // disposal.
            _backT?.Kill();
            _moveT?.Kill();
        }

    }
}
