/*
 * Drives a draggable food item on a desk in the home scene. It is picked up by a press or a drag
 * and follows the pointer; on release a raycast decides whether it goes to a scene sprite, the
 * rubbish, the pot or the tea table, and CheckFoodDis picks by distance when nothing is hit.
 * InitToolData must run first, since it sets _dragTrans, which every handler and the move helpers
 * use. Owners learn of pickups and some outcomes through the callbacks given to SetCallback. They
 * place the item with SetToolFallPos or DragEndMoveBack, which also set ToolLocalPos, the spot
 * ClickUp snaps back to. In guide mode every drop goes to the guide sprite.
 */
namespace Hotfix.ChineseCharacter.Homeland {
    using ILRuntime.Redstone;
    using DG.Tweening;
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using XPI;


    public class HlHouseDeskToolWidget : HlHouseToolBaseWidget {
        public HouseDeskFoodData Data { get; private set; }
        public Vector3 ToolLocalPos { get; private set; }

        /// <summary>
        /// Both callbacks are optional; each invoke uses ?. so an unset callback is skipped.
        /// </summary>
        Action<HouseDeskFoodData> _beginDragCallback;
        Action<bool, HouseDeskFoodData> _endDragCallback;
        /// <summary>
        /// When set, a drop always goes to the guide sprite and the start of a drag sends the
        /// hide-guide notification.
        /// </summary>
        bool _isGuideState;

        /// <summary>
        /// Entering or leaving guide mode both turn the hanging sprite off.
        /// </summary>
        public void SetGuideState(bool isGuideState) {
            _isGuideState = isGuideState;
            SetIsNeedHangingSprite(false);
        }

        /// <summary>
        /// Returns this so setup can be chained. putTime is appended to the object name on every
        /// call, so items placed at different times get distinct names, and a second call appends
        /// again.
        /// </summary>
        public HlHouseDeskToolWidget InitToolData(HouseDeskFoodData data) {
            Data = data;
            _dragTrans = transform;
            _dragTrans.name += data.putTime.ToString();
            InitNormalData();
            SetInputLimit(HouseLimitAreaType.厨房客厅限制区);
            _dragOffset = new Vector3(-0.1f, 0.1f, 0);
            return this;
        }

        public void SetCallback(Action<HouseDeskFoodData> beginDragCallback, Action<bool, HouseDeskFoodData> endDragCallback) {
            _beginDragCallback = beginDragCallback;
            _endDragCallback = endDragCallback;
        }

        protected override void BeginDrag(PointerEventData data) {
            if (!CheckIsCanInteractive()) {
                return;
            }

            // Names containing "特殊食物" go to ReadToolName. Any other name goes to the proxy's
            // finished-food reader, except the 糊掉的食物 enum name, which is read by neither.
            if (Data.foodName.Contains("特殊食物")) {
                ReadToolName(Data.foodName);
            }
            else if (!Data.foodName.Equals(FinishFoodType.糊掉的食物.ToString())) {
                AppCore.Facade.GetProxy<HomelandProxy>(nameof(HomelandProxy)).ReadHouseFinishFoodName(Data.foodName);
            }

            // If ClickDown already entered drag state and set _isClicking, only that flag is
            // cleared here; a drag with no prior press enters drag state now.
            if (!_isClicking) {
                SetDragState();
            }
            else {
                _isClicking = false;
            }
            _isDraging = true;

            _beginDragCallback?.Invoke(Data);

            if (_isGuideState) {
                AppCore.Facade.SendNotification("appcmd_hide_guide");
            }
        }

        protected override void OnDrag(PointerEventData data) {
            // Moves only after BeginDrag has passed its checks, and _isCanDrag can still hold the
            // item in place.
            if (_isDraging) {
                if (!_isCanDrag) {
                    return;
                }

                _dragTrans.position = GetPosition(data.position);
            }
        }

        protected override void EndDrag(PointerEventData data) {
            if (_isDraging) {
                _isDraging = false;
                // RaycastAll returns every collider under the release point, not sorted by
                // distance, so the first hit in array order that matches a rule wins.
                _ray = _mainCamera.ScreenPointToRay(data.position);
                _hits = Physics.RaycastAll(_ray);

                bool isSuccess = false;

                // Guide drops ignore the raycast hits and do not invoke _endDragCallback.
                if (_isGuideState) {
                    HouseProxy.CurrentGuideSprite.FeedFoodInGuide(transform, Data.foodName);
                    _dragTrans.localScale = Vector3.one;
                    HouseProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName, true);
                    isSuccess = true;
                    EndInput();
                    HouseProxy.potWidget.SetIsCanInteractive(false);
                    return;
                }

                for (int i = 0; i < _hits.Length; i++) {
                    // A sprite target must be neither eating nor in a balloon. Within this method,
                    // only this branch reports to _endDragCallback, and always with success.
                    if (_hits[i].transform.name.Contains("场景精灵检测") && !HouseProxy.CheckIsSpriteEat(_hits[i].transform.name) && !HouseProxy.CheckIsSpriteInBalloon(_hits[i].transform.name)) {
                        XPI.Log.Info($"检测到目标对象{_hits[i].transform.name} 当前放置食物：{Data.foodName}");
                        AppCore.Facade.SendNotification("hlhousespritecmds_put_cook_food_to_sprite", _hits[i].transform.name, transform, Data.foodName, Data.foodIngredients);
                        _dragTrans.localScale = Vector3.one;
                        HouseProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName, true);
                        isSuccess = true;
                        EndInput();
                        _endDragCallback?.Invoke(isSuccess, Data);
                        return;
                    }
                    if (_hits[i].transform.name == HouseProxy.rubbishWidget.RubbishName) {
                        XPI.Log.Info($"检测到目标对象{_hits[i].transform.name} 扔进垃圾桶：{Data.foodName}");
                        _dragTrans.localScale = Vector3.one;
                        HouseProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName, true);
                        isSuccess = true;
                        EndInput();
                        HouseProxy.rubbishWidget.PutRubbish(transform);
                        return;
                    }
                    // Food whose belongTo is already the pot is not moved to the pot again, and
                    // the pot must pass CheckBornCount; otherwise the loop goes on to the next
                    // hit.
                    if (_hits[i].transform.name.Contains("灶台桌子检测区") && Data.belongTo != "厨房_家具_锅" && HouseProxy.potWidget.CheckBornCount()) {
                        XPI.Log.Info("食材放到锅桌子上咯");
                        HouseProxy.potWidget.ExchangeFoodToPot(Data);
                        return;
                    }
                    if (_hits[i].transform.name.Contains("客厅_家具_茶几检测区") && Data.belongTo != "客厅_家具_茶几" && HouseProxy.teaTableWidget.CheckBornCount()) {
                        XPI.Log.Info("食材放到茶几桌子上咯");
                        HouseProxy.teaTableWidget.ExchangeFoodToTeaTable(Data);
                        return;
                    }
                }
                // Reached only when no hit matched any rule.
                CheckFoodDis();
            }
        }

        /// <summary>
        /// Chooses the nearer of pot and tea table. Example: 2.0 from the pot and 1.5 from the tea
        /// table, so the pot is farther and the tea table is tried; equal distances go to the pot.
        /// A locked tea table sends the food straight to the failure callback, and a target that
        /// fails CheckBornCount also fails instead of trying the other one.
        /// </summary>
        void CheckFoodDis() {
            if (HouseProxy.teaTableWidget.IsLock) {
                XPI.Log.Info("茶几锁了 直接放锅");
                _endDragCallback?.Invoke(false, Data);
                return;
            }
            if (Vector3.Distance(transform.position, HouseProxy.potWidget.transform.position) > Vector3.Distance(transform.position, HouseProxy.teaTableWidget.transform.position)) {
                XPI.Log.Info("距离茶几更近 判断是否满足放茶几条件");
                if (HouseProxy.teaTableWidget.CheckBornCount()) {
                    XPI.Log.Info("满足放茶几条件");
                    HouseProxy.teaTableWidget.ExchangeFoodToTeaTable(Data);
                }
                else {
                    XPI.Log.Info("不满足放茶几条件 执行失败回调");
                    _endDragCallback?.Invoke(false, Data);
                }
            }
            else {
                XPI.Log.Info("距离锅更近 判断是否满足放锅条件");
                if (HouseProxy.potWidget.CheckBornCount()) {
                    XPI.Log.Info("满足放锅条件");
                    HouseProxy.potWidget.ExchangeFoodToPot(Data);
                }
                else {
                    XPI.Log.Info("不满足放锅条件 执行失败回调");
                    _endDragCallback?.Invoke(false, Data);
                }
            }
        }
        protected override void ClickDown(PointerEventData data) {
            if (!CheckIsCanInteractive()) {
                return;
            }
            _isClicking = true;
            SetDragState();
        }

        protected override void ClickUp(PointerEventData data) {
            if (!_isClicking) {
                return;
            }
            _isClicking = false;

            // A press released without a drag puts the item back at ToolLocalPos, the last spot
            // set by SetToolFallPos or DragEndMoveBack.
            RemoveDragState(false);
            _dragTrans.localPosition = ToolLocalPos;
        }

        public void ResetTool() {
            RemoveDragState(false);
        }

        /// <summary>
        /// Every exit from drag state ends at scale one, whatever the base cleanup left.
        /// </summary>
        protected override void RemoveDragState(bool isSuccess) {
            base.RemoveDragState(isSuccess);
            _dragTrans.localScale = Vector3.one;
        }

        /// <summary>
        /// 设置道具到指定地方
        /// </summary>
        public void SetToolFallPos(Vector3 targetLocalPos, bool hasAnima = true) {
            if (_dragTrans == null) {
                return;
            }
            // Kills any running tween first so a new target does not race an old move. SetLink
            // ties the tween to the object, so it is killed if the object is destroyed.
            _dragTrans.DOKill();
            ToolLocalPos = targetLocalPos;
            if (hasAnima) {
                _dragTrans.DOLocalMove(ToolLocalPos, 0.125f).SetLink(_dragTrans.gameObject);
            }
            else {
                _dragTrans.localPosition = ToolLocalPos;
            }
        }

        public void DragEndMoveBack(Vector3 targetLocalPos) {
            if (_dragTrans == null) {
                return;
            }
            _dragTrans.DOKill();
            ToolLocalPos = targetLocalPos;
            // The collider is reopened by a sequence of the same RemoveTime length, so it becomes
            // hittable just as the move back ends.
            _dragTrans.DOLocalMove(ToolLocalPos, RemoveTime).SetLink(_dragTrans.gameObject);
            DOTween.Sequence().AppendInterval(RemoveTime).AppendCallback(OpenBoxCollider).SetLink(gameObject);
        }

        protected HlHouseDeskToolWidget(Transform transform) : base(transform) {
        }
    }
}
