/*
 * Drives a fridge item that is dragged out as copies. Its model under child 2 stays in the fridge,
 * and each successful drop clones it and hands the clone to a sprite, the rubbish, the pot or the
 * juicer. Items of get type 小红花解锁 are checked with HlCheckFlowerIsEnough on press, drag and
 * release, and a successful drop charges their price and plays the cost effect. InitFinder must
 * have found the price label before InitToolData runs, and InitToolData must run before any input,
 * since it sets _dragTrans, the food type and the rest position. Guide mode, entered through
 * SetGuideState, sends the next drop to the pot and then stops interaction.
 */
namespace Hotfix.ChineseCharacter.Homeland {
    using ILRuntime.Redstone;
    using DG.Tweening;
    using System;
    using TMPro;
    using UnityEngine;
    using UnityEngine.EventSystems;


    public class HlHouseFridgeToolWidget : HlHouseToolBaseWidget {
        /// <summary>
        /// Source of _foodType and the name given to both the object and the model in InitToolData.
        /// </summary>
        public string toolName;
        public FridgeFoodType FoodType => _foodType;
        public int Price => _price;
        FridgeFoodType _foodType;
        ToolGetType _getType;
        HLFlowerTagBaseWight _flowerTagBaseWight;
        int _price;
        bool _isLock;

        /// <summary>
        /// Set when a drag starts without enough flowers, so EndDrag can close the camera lock that
        /// BeginDrag opened.
        /// </summary>
        bool _isNotEnoughDrag;
        bool _isInGuideState;
        Action _completeGuideCallback;

        Transform _priceTextPoint;


        /// <summary>
        /// _foodType is parsed from tName by GetEnumByString, so tName must match a FridgeFoodType
        /// name. A new, unlocked, non-priced item starts with its model hidden at full scale until
        /// ShowNew; other unlocked items pop in from scale zero over 0.125s.
        /// </summary>
        public void InitToolData(string tName, ToolGetType getType, int price, bool isLock, bool isNew, bool isHolidayTool = false) {
            toolName = tName;
            _foodType = ChineseCharacterUtility.GetEnumByString<FridgeFoodType>(toolName);
            _getType = getType;
            _isLock = isLock;
            _price = price;
            _isHolidayTool = isHolidayTool;

            // The model is the third child; ChangeColor walks the same child 2 path.
            _dragTrans = transform.GetChild(2);
            if (getType == ToolGetType.小红花解锁) {
                _dragTrans.localScale = Vector3.zero;
                _dragTrans.DOScale(1f, 0.125f).SetEase(Ease.OutBack).SetLink(_dragTrans.gameObject);
                // The flower tag sits two levels under the price label node, and its first child
                // holds the price text.
                Transform target = _priceTextPoint.transform.GetChild(0).GetChild(0);
                _flowerTagBaseWight = this.AddWidget<HLFlowerTagBaseWight>(target);
                _flowerTagBaseWight.InitFlowerBar(target, target.GetChild(0).GetComponent<TMP_Text>(), price);
                _flowerTagBaseWight.reduceCallBack = () => {
                    _flowerTagBaseWight.ReduceFlowerBarScale();
                };
                _priceTextPoint.gameObject.SetActive(true);
                HouseProxy.AddToolMissionFurniture(null, this);
            }
            else {
                if (isLock) {
                    // A locked non-flower tool is hidden; its _dragTrans localPosition is still
                    // read further down.
                    gameObject.SetActive(false);
                }
                else {
                    if (isNew) {
                        _dragTrans.gameObject.SetActive(false);
                        _dragTrans.localScale = Vector3.one;
                    }
                    else {
                        _dragTrans.localScale = Vector3.zero;
                        _dragTrans.DOScale(1f, 0.125f).SetEase(Ease.OutBack).SetLink(_dragTrans.gameObject);
                    }
                }
            }


            gameObject.name = toolName;
            if (_dragTrans != null) {
                _dragTrans.name = toolName;
            }
            InitNormalData();
            SetInputLimit(HouseLimitAreaType.厨房客厅限制区);
            // _oriLocalPos keeps the rest position so a failed flower click can snap the model back.
            _oriLocalPos = _dragTrans.localPosition;
            // Rest scale is one; ClickDown grows the model to 1.2 times this when flowers are
            // short, and ClickUp and BeginDrag shrink it back.
            _oriScale = Vector3.one;
            CheckFlowerIsEnough(_price);
        }


        /// <summary>
        /// A MaterialPropertyBlock recolors each renderer without changing its shared material.
        /// Eggs and chillies are built from several child meshes under child 2/0/0, so each child
        /// gets the block; other foods have one renderer on that node. The flower tag is tinted too
        /// when it exists.
        /// </summary>
        protected override void ChangeColor(Color color) {
            base.ChangeColor(color);
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            block.SetColor("_Color", color);
            switch (_foodType) {
                case FridgeFoodType.厨房_冰箱_蛋: {
                    Transform eggTrans = transform.GetChild(2).GetChild(0).GetChild(0);
                    for (int i = 0; i < eggTrans.childCount; i++) {
                        eggTrans.GetChild(i).GetComponent<MeshRenderer>().SetPropertyBlock(block);
                    }
                    break;
                }
                case FridgeFoodType.厨房_冰箱_辣椒: {
                    Transform chilliTrans = transform.GetChild(2).GetChild(0).GetChild(0);
                    for (int i = 0; i < chilliTrans.childCount; i++) {
                        chilliTrans.GetChild(i).GetComponent<MeshRenderer>().SetPropertyBlock(block);
                    }
                    break;
                }
                default: {
                    transform.GetChild(2).GetChild(0).GetChild(0).GetComponent<MeshRenderer>().SetPropertyBlock(block);
                    break;
                }
            }
            if (_flowerTagBaseWight != null) {
                _flowerTagBaseWight.transform.GetComponent<MeshRenderer>().SetPropertyBlock(block);
            }
        }

        protected override void BeginDrag(PointerEventData data) {
            if (!CheckIsCanInteractive()) {
                return;
            }

            if (_getType == ToolGetType.小红花解锁) {
                // Without enough flowers the press is cancelled and the enlargement from ClickDown
                // shrinks back. The drag never starts, so _isDraging stays false.
                if (!AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy)).HlCheckFlowerIsEnough(_price)) {
                    _isClicking = false;
                    _dragTrans.DOKill();
                    _dragTrans.DOScale(_oriScale, 0.125f).SetLink(_dragTrans.gameObject);
                    AppCore.Facade.GetProxy<HomelandProxy>(nameof(HomelandProxy)).ReadFlowerNotEnoughTool(true);
                    _isNotEnoughDrag = true;
                    // Opens the camera lock; EndDrag sends the matching close, with the same text,
                    // when it sees _isNotEnoughDrag.
                    AppCore.Facade.SendNotification("hlhousecameracmds_open_camera_lock_state", $"冰箱道具{_dragTrans.name} NotEnoughDrag BeginDrag");
                    return;
                }
            }
            else if (_isLock) {
                _isClicking = false;
                return;
            }



            // If ClickDown already entered drag state, only its flag is cleared here.
            if (!_isClicking) {
                SetDragState();
            }
            else {
                _isClicking = false;
            }
            // The guide callback fires when the drag starts, not when it ends.
            if (_isInGuideState) {
                _completeGuideCallback?.Invoke();
            }
            ReadToolName(toolName);
            _isDraging = true;
        }

        protected override void EndDrag(PointerEventData data) {
            // Handled before the _isDraging check, because a drag refused for lack of flowers
            // never set _isDraging.
            if (_isNotEnoughDrag) {
                _isNotEnoughDrag = false;
                AppCore.Facade.SendNotification("hlhousecameracmds_close_camera_lock_state", $"冰箱道具{_dragTrans.name} NotEnoughDrag BeginDrag");
            }
            if (_isDraging) {
                _isDraging = false;

                // Guide drops skip the raycast and always put a copy in the pot;
                // CompleteGuideState clears the guide callback and _isCanInteractive first.
                if (_isInGuideState) {
                    CompleteGuideState();
                    // The copy is made under the model at zero offset so it sits exactly where the
                    // model was dropped. It is then moved to the model's parent, keeping its world
                    // position, so it stays put when RemoveDragState resets the model.
                    Transform moveTool = UnityEngine.Object.Instantiate(_dragTrans.gameObject, _dragTrans).transform;
                    moveTool.localPosition = Vector3.zero;
                    moveTool.localScale = Vector3.one;
                    moveTool.name = Time.time.ToString();
                    moveTool.SetParent(_dragTrans.parent);
                    HouseProxy.potWidget.PutFoodToPot(_foodType, moveTool);
                    RemoveDragState(true);
                    return;
                }
                _ray = _mainCamera.ScreenPointToRay(data.position);
                _hits = Physics.RaycastAll(_ray);

                // Sprites are searched in a loop of their own first, so a free sprite anywhere
                // among the hits wins over the rubbish, pot or juicer, whatever order RaycastAll
                // returns.
                for (int i = 0; i < _hits.Length; i++) {
                    if (_hits[i].transform.name.Contains("场景精灵检测") && !HouseProxy.CheckIsSpriteEat(_hits[i].transform.name) && !HouseProxy.CheckIsSpriteInBalloon(_hits[i].transform.name)) {
                        XPI.Log.Info($"检测到目标对象{_hits[i].transform.name} 当前放置食物：{toolName}");
                        Transform instanceTransform = UnityEngine.Object.Instantiate(_dragTrans.gameObject, _dragTrans).transform;
                        instanceTransform.localPosition = Vector3.zero;
                        instanceTransform.localScale = Vector3.one;
                        instanceTransform.name = Time.time.ToString();
                        instanceTransform.SetParent(_dragTrans.parent);
                        AppCore.Facade.SendNotification("hlhousespritecmds_put_food_to_sprite", _hits[i].transform.name, instanceTransform, toolName, false);
                        RemoveDragState(true);
                        // Each successful drop reports an interaction with "厨房_家具_冰箱".
                        HouseProxy.SendInteractive("厨房_家具_冰箱", false);
                        return;
                    }
                }
                for (int i = 0; i < _hits.Length; i++) {
                    if (_hits[i].transform.name == HouseProxy.rubbishWidget.RubbishName) {
                        Transform instanceTransform = UnityEngine.Object.Instantiate(_dragTrans.gameObject, _dragTrans).transform;
                        instanceTransform.localPosition = Vector3.zero;
                        instanceTransform.localScale = Vector3.one;
                        instanceTransform.name = toolName + Time.time;
                        instanceTransform.SetParent(_dragTrans.parent);
                        RemoveDragState(true);
                        HouseProxy.rubbishWidget.PutRubbish(instanceTransform);
                        HouseProxy.SendInteractive("厨房_家具_冰箱", false);
                        return;
                    }
                    // The pot accepts food only while IsPotCooking is false, and the juicer only
                    // while IsJuicering is false. These names must match exactly, unlike the
                    // Contains check for sprites. Only the pot drop sends the fridge tool mission
                    // notification.
                    if (!HouseProxy.IsPotCooking && _hits[i].transform.name == "厨房_家具_锅检测区") {
                        Transform instanceTransform = UnityEngine.Object.Instantiate(_dragTrans.gameObject, _dragTrans).transform;
                        instanceTransform.localPosition = Vector3.zero;
                        instanceTransform.localScale = Vector3.one;
                        instanceTransform.name = toolName + Time.time;
                        instanceTransform.SetParent(_dragTrans.parent);
                        RemoveDragState(true);

                        AppCore.Facade.SendNotification("homelandspritehousecmds_finish_fridge_tool_mission", _foodType);
                        HouseProxy.potWidget.PutFoodToPot(_foodType, instanceTransform);
                        HouseProxy.SendInteractive("厨房_家具_冰箱", false);
                        return;
                    }
                    if (!HouseProxy.IsJuicering && _hits[i].transform.name == "厨房_家具_榨汁机检测区") {
                        Transform instanceTransform = UnityEngine.Object.Instantiate(_dragTrans.gameObject, _dragTrans).transform;
                        instanceTransform.localPosition = Vector3.zero;
                        instanceTransform.localScale = Vector3.one;
                        instanceTransform.name = toolName + Time.time;
                        instanceTransform.SetParent(_dragTrans.parent);
                        RemoveDragState(true);
                        HouseProxy.juicerWidget.PutFood(_foodType, instanceTransform);
                        HouseProxy.SendInteractive("厨房_家具_冰箱", false);
                        return;
                    }
                }
                // No target matched, so the model is sent back without charging flowers.
                RemoveDragState(false);
            }
            else {
                // A release without an accepted drag falls through to the base handling.
                base.EndDrag(data);
            }
        }

        protected override void ClickDown(PointerEventData data) {
            if (!CheckIsCanInteractive()) {
                return;
            }
            _isClicking = true;

            // Priced items enter drag state only with enough flowers; otherwise the model grows to
            // 1.2 times as feedback.
            if (_getType == ToolGetType.小红花解锁) {
                if (AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy)).HlCheckFlowerIsEnough(_price)) {
                    SetDragState();
                }
                else {
                    _dragTrans.DOKill();
                    _dragTrans.DOScale(_oriScale * 1.2f, 0.125f).SetLink(_dragTrans.gameObject);
                }
                return;
            }
            // A locked item keeps _isClicking set, so ClickUp clears it and returns.
            if (_isLock) {
                return;
            }
            SetDragState();
        }

        protected override void ClickUp(PointerEventData data) {
            if (!_isClicking) {
                return;
            }
            _isClicking = false;

            if (_getType == ToolGetType.小红花解锁) {
                if (AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy)).HlCheckFlowerIsEnough(_price)) {
                    RemoveDragState(false);
                }
                else {
                    _dragTrans.DOKill();
                    _dragTrans.DOScale(_oriScale, 0.125f).SetLink(_dragTrans.gameObject);
                    // Snaps the model to the rest position saved in InitToolData.
                    _dragTrans.localPosition = _oriLocalPos;
                    AppCore.Facade.GetProxy<HomelandProxy>(nameof(HomelandProxy)).ReadFlowerNotEnoughTool(true);
                }
                return;
            }
            if (_isLock) {
                return;
            }
            RemoveDragState(false);
        }

        /// <summary>
        /// On success the model in the fridge is reset to the origin at scale zero and grows back
        /// over 0.25s; priced items are charged first. On failure the collider stays closed while
        /// the model moves back over _removeTime, and it is reopened, with the flower check, on
        /// arrival.
        /// </summary>
        protected override void RemoveDragState(bool isSuccess) {
            base.RemoveDragState(isSuccess);
            if (isSuccess) {
                if (_getType == ToolGetType.小红花解锁) {
                    AppCore.Facade.SendNotification("homelandcmds_reduce_flower_title_flower_count", _price);
                    Vector3 priceWordPos = transform.GetChild(0).position;
                    // The label position is held at a height of at least 0.09, so a label at y
                    // 0.05 is used as if at 0.09.
                    if (priceWordPos.y < 0.09f) {
                        priceWordPos = new Vector3(priceWordPos.x, 0.09f, priceWordPos.z);
                    }
                    // The world point is projected to the screen with the scene camera and then
                    // into the UI camera's world at z 0, so the cost effect starts over the price
                    // label.
                    Vector3 comePos = _mainCamera.WorldToScreenPoint(priceWordPos);
                    comePos = AppCore.UI.UICamera.ScreenToWorldPoint(comePos);
                    comePos.z = 0;
                    XPI.Log.Warning($"==冰箱==花位置：==={priceWordPos}======");
                    AppCore.Facade.SendNotification("homelandcmds_play_cost_and_trail_effect", _price, comePos, "精灵之家二级道具", _flowerTagBaseWight, false);

                }
                _dragTrans.localPosition = Vector3.zero;
                _dragTrans.localScale = Vector3.zero;
                CheckFlowerIsEnough(_price);
                _dragTrans.DOScale(1, 0.25f).SetLink(_dragTrans.gameObject);
            }
            else {
                CloseBoxCollider();
                _dragTrans.localScale = Vector3.one;
                _dragTrans.DOLocalMove(Vector3.zero, _removeTime).SetLink(_dragTrans.gameObject).OnComplete(() => {
                    OpenBoxCollider();
                    CheckFlowerIsEnough(_price);
                });
            }
        }

        public void SetToolPriceIsShow(bool isShow) {
            transform.GetChild(0).gameObject.SetActive(isShow);
        }

        public void ShowNewEffect() {
            // The effect is placed 0.2 below the item. An index of -1 means none was shown, so
            // there is nothing to hide; otherwise it is hidden after 1.5s on the current scene's
            // timer.
            int index = AppCore.Facade.GetProxy<HlHouseProxy>(nameof(HlHouseProxy)).ShowNewUnlockEffect(transform.position + Vector3.down * 0.2f, 1);
            if(index == -1) {
                return;
            }
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => {
                AppCore.Facade.GetProxy<HlHouseProxy>(nameof(HlHouseProxy)).HideNewUnlockEffect(index);
            }, 1.5f);
        }

        public void ShowNew() {
            _dragTrans.gameObject.SetActive(true);
        }

        /// <summary>
        /// Returns the model's world position at the moment guide mode starts.
        /// </summary>
        public Vector3 SetGuideState(Action completeCallback) {
            _completeGuideCallback = completeCallback;
            _isInGuideState = true;
            return _dragTrans.position;
        }

        public void CompleteGuideState() {
            _isInGuideState = false;
            _isCanInteractive = false;
            _completeGuideCallback = null;
        }

        protected HlHouseFridgeToolWidget(Transform transform) : base(transform) {
        }

        /// <summary>
        /// The priced branch of InitToolData reads _priceTextPoint, so this lookup must run before
        /// it.
        /// </summary>
        protected override void InitFinder() {
            base.InitFinder();
            _priceTextPoint = BaseView.FindObject("二级价格标签节点", transform).transform;
        }
    }
}
