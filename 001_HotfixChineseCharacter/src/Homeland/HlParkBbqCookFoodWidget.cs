/*
 * Controls one food item on the park barbecue grill. Initialize builds a table of seasoning
 * overlay objects, so it must run before SetCookFoodData. SetCookFoodData applies a food record
 * and must run before SetInitMove or SetPutMove, which read that record and place the item at a
 * stacked slot. Once placed, the item starts a coroutine that raises a material's _Transitions
 * value until the food counts as cooked. Pressing the item reports the drag start to
 * ParkProxy.buildingBbqWidget. Releasing it either feeds it to a park sprite found by raycasts or
 * hands it back to the grill through PutFishToCook or PutFoodToCook, and every release path that
 * acts ends in Dispose(false).
 */
namespace Hotfix.ChineseCharacter.Homeland
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using DG.Tweening;
    using XPI;
    using ILRuntime.Redstone;
    using static ILRuntime.Redstone.ILRSCoroutine;

    public class HlParkBbqCookFoodWidget : HlParkToolBaseWidget
    {
        /// <summary>
        /// Record for this item; PutSeasoning appends to its seasoning list, and the same object is
        /// passed to the bbq widget and to ParkProxy.RemoveDragingCookFood.
        /// </summary>
        private ParkBbqFoodData _foodData;
        public ParkBbqFoodData FoodData { get { return _foodData; } }
        /// <summary>
        /// Stack slot on the grill; the local y position is level times _interval, so level 3 gives
        /// 0.45.
        /// </summary>
        private int _currentPointLevel;
        private Vector3 _currentLocalPos;
        private Vector3 _dragLocalAngle;
        private float _interval = 0.15f;
        /// <summary>
        /// Supplied by SetPutMove, activated when the put tween finishes, and destroyed as soon as
        /// the item is pressed.
        /// </summary>
        private GameObject _putFoodEffect;
        private Vector3 _oriLocalAngle = Vector3.zero;
        private Action<string> _onBeginDragCallback;
        /// <summary>
        /// Owner handle passed with every coroutine added to the scene coroutine list; created in
        /// Initialize before any coroutine can start.
        /// </summary>
        protected ISObject _refObj;

        protected HlParkBbqCookFoodWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _refObj = new SObjectInternal();
            InitNormalData();
            SetInputLimit(LimitAreaType.烧烤区);

            // Child 0 is skipped, so each seasoning array has childCount - 1 slots; with 5
            // children, children 1 to 4 fill slots 0 to 3.
            int seasoningTypeCount = this.transform.childCount;
            int efIndex = 0;
            _seasoningDic = new Dictionary<BbqSeasoningType, GameObject[]>();
            // Walks the seasoning enum from 蜂蜜 to 黑胡椒粉 inclusive, so the enum values in that
            // range must stay contiguous. Each type takes the child at index efIndex under every
            // skewer-piece child.
            for (BbqSeasoningType type = BbqSeasoningType.公园_烧烤区_蜂蜜; type <= BbqSeasoningType.公园_烧烤区_黑胡椒粉; type++)
            {
                _seasoningDic.Add(type, new GameObject[seasoningTypeCount - 1]);
                for (int i = 1; i < seasoningTypeCount; i++)
                {
                    // The scan stops at the first child named with 烤串放入特效, so that child and any
                    // after it get no entry.
                    if (transform.GetChild(i).name.Contains("烤串放入特效"))
                    {
                        Log.Info("读到了烤串放入特效++++跳出", Color.red);
                        break;
                    }

                    // Each skewer-piece child must order its own children in the same order as the
                    // seasoning enum values.
                    _seasoningDic[type][i - 1] = this.transform.GetChild(i).GetChild(efIndex).gameObject;
                }
                efIndex++;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Removing the cook coroutine stops it from writing to the material after the widget
            // is gone.
            if (_cookCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_cookCor);
            }

            if (_refObj != null)
            {
                this._refObj.Dispose();
            }
        }

        public void SetCookFoodData(ParkBbqFoodData data)
        {
            _foodData = data;

            // The three coloured fish types get a turned rest pose and a z scale of 0.9; every
            // other type, including 超大鱼, uses identity rotation and unit scale.
            if (_foodData.bbqType == BbqType.公园_烧烤区_红鱼 || _foodData.bbqType == BbqType.公园_烧烤区_黄鱼 || _foodData.bbqType == BbqType.公园_烧烤区_紫鱼)
            {
                _oriScale = new Vector3(1f, 1f, 0.9f);
                _oriLocalAngle = new Vector3(0f, 90f, 0f);
                _dragLocalAngle = new Vector3(40, 90, 45);
            }
            else
            {
                _oriScale = Vector3.one;
                _oriLocalAngle = Vector3.zero;
                _dragLocalAngle = _oriLocalAngle;
            }
            _dragOffset = new Vector3(-0.1f, 0.1f, 0);
            this.transform.name = _foodData.foodName;
            // The input control is renamed to match the transform name.
            _inputControl.ResetInputName(_foodData.foodName);
            // x and z stay zero; only y is set later from the slot level.
            _currentLocalPos = Vector3.zero;

            // Seasonings already on the record appear at once without a fade; types missing from
            // the table are skipped.
            for (int i = 0; i < data.bbqSeasoningTypes.Count; i++)
            {
                if (_seasoningDic.ContainsKey(data.bbqSeasoningTypes[i]))
                {
                    ShowSeasoning(data.bbqSeasoningTypes[i]);
                }
            }
        }

        /// <summary>
        /// Snaps to the slot with no tween, for example level 2 gives y = 0.3, then enables
        /// dragging and starts cooking immediately.
        /// </summary>
        public void SetInitMove(int pointLevel)
        {
            _currentPointLevel = pointLevel;
            _currentLocalPos.y = pointLevel * _interval;
            this.transform.localScale = _oriScale;
            this.transform.localEulerAngles = _oriLocalAngle;
            this.transform.localPosition = _currentLocalPos;
            this.gameObject.SetActive(true);

            SetIsCanDrag(true);
            Log.Info($"数据初始化 位置： bbqType{_foodData.bbqType} bbqAreaType{_foodData.bbqAreaType}  pointLevel{pointLevel}", Color.green);
            StartCook();
        }

        /// <summary>
        /// Animates into the slot over 0.25 s; dragging and cooking start only in OnComplete, so
        /// the item cannot be grabbed mid-tween.
        /// </summary>
        public void SetPutMove(int pointLevel, GameObject putEffect)
        {
            _putFoodEffect = putEffect;
            App.Main.EffectManager.ShowHolders(_putFoodEffect.name, _putFoodEffect);
            // Scale is forced to one here, so a fish placed by this path ends unflattened.
            _oriScale = Vector3.one;
            _currentPointLevel = pointLevel;
            _currentLocalPos.y = pointLevel * _interval;
            // DOKill(true) completes running tweens so their end values are applied before the new
            // tweens start from them.
            transform.DOKill(true);//防止旋转动画没做完
            transform.DOScale(_oriScale, 0.25f).SetLink(this.gameObject);
            transform.DOLocalRotate(_oriLocalAngle, 0.25f).SetLink(this.gameObject);
            transform.DOLocalMove(_currentLocalPos, 0.25f).SetLink(this.gameObject).OnComplete(() =>
            {
                _putFoodEffect.SetActive(true);
                SetIsCanDrag(true);
                StartCook();
            });
        }

        private Dictionary<BbqSeasoningType, GameObject[]> _seasoningDic;
        private bool _hasCook;
        private CoroutineID _cookCor;
        private void StartCook()
        {
            _cookCor = SGlobal.CurrentScene.Coroutine.Add(_refObj, Cook());
        }

        /// <summary>
        /// Uses the honey overlays' parents to reach the skewer-piece renderers, because every
        /// seasoning array has the same length and parent set.
        /// </summary>
        private IEnumerator Cook()
        {
            var meshs = new MeshRenderer[_seasoningDic[BbqSeasoningType.公园_烧烤区_蜂蜜].Length];
            Material mat = null;
            for (int i = 0; i < meshs.Length; i++)
            {
                meshs[i] = this._seasoningDic[BbqSeasoningType.公园_烧烤区_蜂蜜][i].transform.parent.GetComponent<MeshRenderer>();
                if (mat == null)
                {
                    // All pieces share one new copy of the first material, so a single SetFloat
                    // updates every piece together.
                    mat = new Material(meshs[i].material);
                }
                meshs[i].material = mat;
            }

            var count = 1f;
            var currentValue = mat.GetFloat("_Transitions");
            // Starting from 0, _Transitions grows by 0.05 every 0.1 s, which takes about 20 steps
            // or 2 seconds; _hasCook is then sent to sprites when the item is fed.
            while (currentValue < count)
            {
                yield return Coro.Wait(0.1f);
                currentValue = currentValue + 0.05f;
                mat.SetFloat("_Transitions", currentValue);//遍历加材质发光就要卡
            }
            _hasCook = true;
        }

        private CoroutineID _seasoningShowCor;
        /// <summary>
        /// Moves to a new slot level over 0.125 s and leaves cooking untouched.
        /// </summary>
        public void SetFall(int pointLevel)
        {
            _currentPointLevel = pointLevel;
            _currentLocalPos.y = pointLevel * _interval;
            transform.DOKill(true);//防止旋转动画没做完
            transform.DOLocalMove(_currentLocalPos, 0.125f).SetLink(this.gameObject);
        }
        public void PutSeasoning(BbqSeasoningType seasoningType)
        {
            // Duplicates are ignored; a new seasoning fades in and is appended to the record.
            if (_foodData.bbqSeasoningTypes.Contains(seasoningType)) return;
            ShowSeasoning(seasoningType, true);
            _foodData.SetSeasoningTypes(seasoningType);
        }

        private void ShowSeasoning(BbqSeasoningType seasoningType, bool isFade = false)
        {
            // A fading reveal runs as a coroutine; otherwise every overlay for the type is enabled
            // at once.
            if (isFade)
            {
                _seasoningShowCor = SGlobal.CurrentScene.Coroutine.Add(_refObj, ShowSeasoningInFade(seasoningType));
            }
            else
            {
                for (int i = 0; i < _seasoningDic[seasoningType].Length; i++)
                {
                    _seasoningDic[seasoningType][i].SetActive(true);
                }
            }
        }

        /// <summary>
        /// Gives the overlays one shared material copy with alpha 0, enables them, then raises
        /// alpha by 0.2 every 0.1 s, taking about five steps or 0.5 s.
        /// </summary>
        private IEnumerator ShowSeasoningInFade(BbqSeasoningType seasoningType)
        {
            var meshs = new MeshRenderer[_seasoningDic[seasoningType].Length];
            Material mat = null;
            var currentValue = 0f;
            var color = new Color(1, 1, 1, 0);
            for (int i = 0; i < meshs.Length; i++)
            {
                meshs[i] = this._seasoningDic[seasoningType][i].GetComponent<MeshRenderer>();
                if (mat == null)
                {
                    mat = new Material(meshs[i].material);
                    mat.SetColor("_Color", color);
                }
                meshs[i].material = mat;
                meshs[i].gameObject.SetActive(true);
            }
            while (currentValue < 1f)
            {
                yield return Coro.Wait(0.1f);
                currentValue = currentValue + 0.2f;
                color.a = currentValue;
                mat.SetColor("_Color", color);
            }
        }

        protected override void ClickDown(UnityEngine.EventSystems.PointerEventData data)
        {
            if (!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            // _isClicking gates ClickUp and BeginDrag, so both do nothing without a prior accepted
            // ClickDown.
            _isClicking = true;
            // All four fish types read one shared fish tool name; other foods read their own type
            // name.
            if (_foodData.bbqType == BbqType.公园_烧烤区_红鱼
                   || _foodData.bbqType == BbqType.公园_烧烤区_黄鱼
                   || _foodData.bbqType == BbqType.公园_烧烤区_紫鱼
                   || _foodData.bbqType == BbqType.公园_烧烤区_超大鱼)
            {
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadToolName(HlToolDes.公园_普通钓鱼_鱼.ToString(), HlBuildingType.公园,false);
            }
            else
            {
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadToolName(_foodData.bbqType.ToString(), HlBuildingType.公园,false);
            }


            SetDragState();
            this.transform.DOKill(true);//防止旋转动画没做完
            this.transform.DOLocalRotate(_dragLocalAngle, 0.125f).SetLink(this.gameObject);
            // The bbq widget receives the record and the slot level the item is leaving.
            ParkProxy.buildingBbqWidget.OnBeginDragCookFoodCallback(_foodData, _currentPointLevel);

            if (_putFoodEffect != null)
            {
                GameObject.Destroy(_putFoodEffect);
            }
        }

        /// <summary>
        /// Runs only for a press that never became a drag, because BeginDrag clears _isClicking;
        /// the item goes straight back to the grill.
        /// </summary>
        protected override void ClickUp(UnityEngine.EventSystems.PointerEventData data)
        {
            if (!_isClicking) return;
            base.ClickUp(data);
            _isClicking = false;
            RemoveDragState(false);
            // Types at or after 红鱼 in BbqType take the fish path, so fish entries must keep that
            // enum order.
            if (_foodData.bbqType >= BbqType.公园_烧烤区_红鱼)
            {
                ParkProxy.buildingBbqWidget.PutFishToCook(this.transform, _foodData.bbqType, true);
            }
            else
            {
                ParkProxy.buildingBbqWidget.PutFoodToCook(this.transform, _foodData.bbqType, true);
            }

            Dispose(false);
        }

        /// <summary>
        /// Converts an accepted click into a drag.
        /// </summary>
        protected override void BeginDrag(UnityEngine.EventSystems.PointerEventData data)
        {
            if (!CheckIsCanInteractive() || !_isClicking) return;
            _isClicking = false;
            _isDraging = true;
        }

        /// <summary>
        /// Drop checks run in order: sprite under the pointer, grill under the pointer, sprite
        /// under the stick node, sprite under any child, and finally a put-back with false instead
        /// of true.
        /// </summary>
        protected override void EndDrag(UnityEngine.EventSystems.PointerEventData data)
        {
            if (_isDraging)
            {
                RemoveDragState(false);
                _isDraging = false;
                // A successful CheckInputPos has already disposed the item.
                if (CheckInputPos(data.position)) return;
                _ray = _mainCamera.ScreenPointToRay(data.position);
                _hits = Physics.RaycastAll(_ray);
                for (int i = 0; i < _hits.Length; i++)
                {
                    // The grill is matched by exact object name, not by Contains.
                    if (_hits[i].transform.name.Equals("汉字主版本-公园-烧烤区-烧烤架"))
                    {
                        Log.Info($"检测到目标对象{_hits[i].transform.name} 当前放置食物：{_foodData.bbqType}");
                        if (_foodData.bbqType >= BbqType.公园_烧烤区_红鱼)
                        {
                            ParkProxy.buildingBbqWidget.PutFishToCook(this.transform, _foodData.bbqType, true);
                        }
                        else
                        {
                            ParkProxy.buildingBbqWidget.PutFoodToCook(this.transform, _foodData.bbqType, true);
                        }

                        Dispose(false);
                        return;
                    }
                }

                if (CheckStick()) return;
                if (CheckChild()) return;
                if (_foodData.bbqType >= BbqType.公园_烧烤区_红鱼)
                {
                    ParkProxy.buildingBbqWidget.PutFishToCook(this.transform, _foodData.bbqType, false);
                }
                else
                {
                    ParkProxy.buildingBbqWidget.PutFoodToCook(this.transform, _foodData.bbqType, false);
                }

                Dispose(false);
            }
        }

        /// <summary>
        /// Feeds the item to the first hit sprite that is neither eating nor in a kite, passing
        /// _hasCook, removes it from ParkProxy's dragging list, and disposes it; returning true
        /// tells EndDrag to stop.
        /// </summary>
        private bool CheckInputPos(Vector3 pos)
        {
            _ray = _mainCamera.ScreenPointToRay(pos);
            _hits = Physics.RaycastAll(_ray);
            for (int i = 0; i < _hits.Length; i++)
            {
                if (_hits[i].transform.name.Contains("场景精灵检测") && !ParkProxy.CheckIsSpriteEat(_hits[i].transform.name) && !ParkProxy.CheckIsSpriteInKite(_hits[i].transform.name))
                {
                    Log.Info($"检测到目标对象{_hits[i].transform.name} 当前放置食物：{_foodData.bbqType}");
                    AppCore.Facade.SendNotification(HlParkSpriteCmds.PUT_FOOD_TO_SPRITE, _hits[i].transform.name, _dragTrans, _foodData.bbqType.ToString(), _hasCook);
                    ParkProxy.RemoveDragingCookFood(_foodData);
                    Dispose(false);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Casts from the screen position of the stick's detection node, so a drop counts when the
        /// stick, not the pointer, is over a sprite; that node must exist under this transform.
        /// </summary>
        private bool CheckStick()//检测竹签
        {
            string objName = "";
            Vector3 point = this.transform.position;
            point = ParkProxy.mainCamera.WorldToScreenPoint(BaseView.FindObject("汉字主版本-公园-烧烤-竹签/检测节点", this.transform).transform.position);
            _ray = _mainCamera.ScreenPointToRay(point);
            _hits = Physics.RaycastAll(_ray);
            for (int i = 0; i < _hits.Length; i++)
            {
                objName = _hits[i].transform.name;
                if (objName.Contains("场景精灵检测") && !ParkProxy.CheckIsSpriteEat(objName) && !ParkProxy.CheckIsSpriteInKite(objName))
                {
                    Log.Info($"CheckStick 检测到目标对象{_hits[i].transform.name} 当前放置食物：{_foodData.bbqType}");
                    AppCore.Facade.SendNotification(HlParkSpriteCmds.PUT_FOOD_TO_SPRITE, objName, _dragTrans, _foodData.bbqType.ToString(), _hasCook);
                    ParkProxy.RemoveDragingCookFood(_foodData);
                    Dispose(false);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Casts one ray per direct child; the first child whose ray hits an available sprite wins
        /// and feeding stops there.
        /// </summary>
        private bool CheckChild()//检测鱼
        {
            string objName = "";
            Vector3 point = this.transform.position;
            for (int i = 0; i < this.transform.childCount; i++)
            {
                point = ParkProxy.mainCamera.WorldToScreenPoint(this.transform.GetChild(i).position);
                _ray = _mainCamera.ScreenPointToRay(point);
                _hits = Physics.RaycastAll(_ray);
                for (int j = 0; j < _hits.Length; j++)
                {
                    objName = _hits[j].transform.name;
                    if (objName.Contains("场景精灵检测") && !ParkProxy.CheckIsSpriteEat(objName) && !ParkProxy.CheckIsSpriteInKite(objName))
                    {
                        Log.Info($"CheckChild 检测到目标对象{_hits[j].transform.name} 当前放置食物：{_foodData.bbqType}");
                        AppCore.Facade.SendNotification(HlParkSpriteCmds.PUT_FOOD_TO_SPRITE, objName, _dragTrans, _foodData.bbqType.ToString(), _hasCook);
                        ParkProxy.RemoveDragingCookFood(_foodData);
                        Dispose(false);
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
