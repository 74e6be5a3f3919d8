/*
 * Runs the park barbecue grill: one meat and one vegetable source skewer are offered for dragging,
 * and dropped food is stacked into five lanes of four slots each, saved through GameProxy and
 * rebuilt from those saved records in SetNormalState. A drop goes to the nearest lane with a free
 * slot, or else to the lowest free level in any lane. When the grid has no room, the bottom item
 * of the target lane is deleted, the lane falls by one level and the new food takes the top slot.
 * A big fish fills one level across all five lanes because the same widget is stored in each
 * lane's array, so the removal and fall code treats it as a five-slot block. Lifting food off the
 * grill clears its slot and its saved record and lets the food above fall. The fire loop sound
 * plays only while at least one slot is occupied.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using XPI;
using static XPI.Aud;
using ILRuntime.Redstone;
using App.Main;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Grill furniture widget whose grid lives in _cookFoodDic and in GameProxy's saved bbq
    /// records; every placement, eviction and lift updates both so they stay matched.
    /// </summary>
    public class HlParkBuildingBbqWidget : HlParkBuildingBaseWidget
    {
        private GameProxy _gameProxy;

        /// <summary>
        /// Types still to be offered; each Generate call takes the front entry and removes it, and
        /// the list is rebuilt once it is empty.
        /// </summary>
        private List<BbqType> _meatPools; //可选的烤串肉
        private List<BbqType> _vegetablePools; //可选的烤串素
        /// <summary>
        /// Current draggable source skewers, replaced by a new widget after each successful drag.
        /// </summary>
        private HlParkBbqFoodWidget _meatFood;
        private HlParkBbqFoodWidget _vegetableFood;

        private HlParkBbqSeasoningWidget _honeySeasioning;
        private HlParkBbqSeasoningWidget _pepperSeasioning;

        private Transform _meatPoint;
        private Transform _vegetablePoint;

        private GameObject _foodPutEffect; //放置时候的特效

        private GameObject _normalFireEffect; //常规火势
        private GameObject _bigFireEffect; //大火（放调料时候）

        private GameObject _priceBar; //价格试管

        /// <summary>
        /// One anchor per lane, plus the 节点1五位 anchor that a big fish is parented to and saved
        /// under; 节点1五位 has no slot array in _cookFoodDic.
        /// </summary>
        private Dictionary<BbqAreaType, Transform> _cookFoodPointDic; //烤串放置点
        /// <summary>
        /// Per lane, an array of _maxCount slots; index 0 is the level that items fall toward, and
        /// a big fish is one widget referenced at the same index in all five lanes.
        /// </summary>
        private Dictionary<BbqAreaType, HlParkBbqCookFoodWidget[]> _cookFoodDic; //烤串存放

        /// <summary>
        /// Looping ambience started in SetNormalState.
        /// </summary>
        private IAudioPlaybackInfo _normalLoopInfo; //环境单声道

        /// <summary>
        /// A non-null handle doubles as the "fire loop is playing" flag used by PlayFireSound and
        /// StopFireSound.
        /// </summary>
        private IAudioPlaybackInfo _fireLoopInfo;

        /// <summary>
        /// Last pepper one-shot, kept so the next pepper use can stop it before playing again.
        /// </summary>
        private IAudioPlaybackInfo _specialInfo;

        /// <summary>
        /// Slots per lane; every lane array and every level loop uses it, giving a grid of 5 lanes
        /// by 4 levels (indices 0 to 3).
        /// </summary>
        private int _maxCount = 4;
        /// <summary>
        /// Shown on the price bar, passed to both source skewers and checked through
        /// HlCheckFlowerIsEnough.
        /// </summary>
        private int _foodPrice = 1;

        protected  HlParkBuildingBbqWidget(Transform transform) : base(transform)
        {
        }

        public override  async UniTask InitFurniture(ParkAreaType parkAreaType, bool isLock,bool isNewGet = false)
        {

            // The base call sets _isLock; SuppressCancellationThrow turns a cancellation into a
            // result, so the rest of the setup still runs.
            await base.InitFurniture(parkAreaType, isLock, isNewGet).SuppressCancellationThrow();

            // Only an unlocked grill registers with ParkProxy and gets its tag and collider; the
            // update hook below is added in both cases.
            if (!_isLock)
            {
                ParkProxy.buildingBbqWidget = this;
                ParkProxy.AddToolMissionFurniture(this);

                _tag = BaseView.FindObject("标签", transform);
                AddTagInteractive();

                _checkBoxCollider =BaseView.FindObject("汉字主版本-公园-烧烤区-烧烤架",transform).GetComponent<BoxCollider>();
            }
          
            // Removed again in OnDispose, so the debug keys work for the widget's whole lifetime.
            gameObject.HandleUpdateEvent(Update);
            
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleUpdateEvent(Update);
        }


        private void Update()
        {
            //按k键 打印烤串
            if (Input.GetKeyDown(KeyCode.K))
            {
                // Debug key K logs all 20 slots. The loops step the enum with ++ from 节点1 to 节点5
                // and index _cookFoodDic, which holds only those five keys.
                for (var areaType = BbqAreaType.节点1; areaType <= BbqAreaType.节点5; areaType++)
                {
                    for (int i = 0; i < _maxCount; i++)
                    {
                        // A big fish is logged once per lane because every lane's array references
                        // it.
                        if (_cookFoodDic[areaType][i] == null)
                        {
                            Log.Info($"BbqAreaType：{areaType} pointLevel：{i}  是空的哦",Color.red);
                        }
                        else
                        {
                            Log.Info($"BbqAreaType：{areaType} pointLevel：{i} 对象是:{_cookFoodDic[areaType][i].FoodData.foodName}", Color.green);
                        }
                    }
                }
            }

            // Debug key L deletes every saved bbq record from GameProxy; the widgets already on
            // the grill are left where they are.
            if (Input.GetKeyDown(KeyCode.L))
            {
                var foodDatas = _gameProxy.HlGetBbqFoodDatas();
                _gameProxy.HlRemoveBbqFoodDatas(foodDatas);
            }
        }

        public override async UniTask SetNormalState()
        {
            // Fetched first because GenerateCookFoodFromData and the Generate calls further down
            // read and write saved data through it.
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");


            //播放声音
            _normalLoopInfo = Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06019.ogg",
                new PlayOptions
                {
                    Loop = true,
                    SpacialSettings = new SpatialSettings
                    {
                        Target = BaseView.FindObject("3D音效节点", transform).transform,
                        SpatialBlend = 1f,
                        RollOffMode = AudioRolloffMode.Linear,
                        MinDistance = 1f,
                        MaxDistance = 6.2f
                    }
                });

            // The price bar shows _foodPrice; its tint is set afterward by CheckFlowerIsEnough.
            _priceBar = BaseView.FindObject("道具价格标签", transform);
            _priceBar.GetComponentInChildren<TMP_Text>().text = _foodPrice.ToString();
            _priceBar.SetActive(true);

            BaseView.FindObject("场景/汉字主版本-公园-烧烤区-烧烤架-影子遮罩", transform.parent.parent).SetActive(false);

            _foodPutEffect=BaseView.FindObject("烤串放入特效_Holder", transform);
            _normalFireEffect = BaseView.FindObject("汉字主版本-公园-烧烤区-烧烤架/烤炉热气效果_Holder", transform);
            // Both fire holders are shown here; PutSeasoning later restarts the big fire by
            // toggling it.
            EffectManager.ShowHolders(_normalFireEffect.name, _normalFireEffect);

            _bigFireEffect = BaseView.FindObject("汉字主版本-公园-烧烤区-烧烤架/烤炉火势变猛效果_Holder", transform);
            EffectManager.ShowHolders(_bigFireEffect.name, _bigFireEffect);

            // The store points must be set before GenerateMeats and GenerateVegetables, because
            // GetFoodPrefab finds the model templates under them and parents the source skewers to
            // them.
            _meatPoint= BaseView.FindObject("荤菜存放点", transform).transform;
            _vegetablePoint= BaseView.FindObject("素菜存放点", transform).transform;

            _honeySeasioning = AddWidget<HlParkBbqSeasoningWidget>(BaseView.FindObject("公园_烧烤区_蜂蜜", transform).transform);
            _honeySeasioning.SetSeasoningData(BbqSeasoningType.公园_烧烤区_蜂蜜);
            _pepperSeasioning = AddWidget<HlParkBbqSeasoningWidget>(BaseView.FindObject("公园_烧烤区_黑胡椒粉", transform).transform);
            _pepperSeasioning.SetSeasoningData(BbqSeasoningType.公园_烧烤区_黑胡椒粉);

            // Pools start empty, so the first Generate call builds and reorders them.
            _meatPools = new List<BbqType>();
            _vegetablePools = new List<BbqType>();
            GenerateMeats();
            GenerateVegetables();

            // Five lane anchors plus the 节点1五位 anchor used for the big fish.
            _cookFoodPointDic = new Dictionary<BbqAreaType, Transform>()
            {
                {BbqAreaType.节点1,BaseView.FindObject("烧烤放置区_烤串点1", transform).transform},
                {BbqAreaType.节点2,BaseView.FindObject("烧烤放置区_烤串点2", transform).transform},
                {BbqAreaType.节点3,BaseView.FindObject("烧烤放置区_烤串点3", transform).transform},
                {BbqAreaType.节点4,BaseView.FindObject("烧烤放置区_烤串点4", transform).transform},
                {BbqAreaType.节点5,BaseView.FindObject("烧烤放置区_烤串点5", transform).transform},
                {BbqAreaType.节点1五位,BaseView.FindObject("烧烤放置区_超大鱼点", transform).transform},
            };

            // Each lane gets _maxCount empty slots. This must exist before
            // GenerateCookFoodFromData fills it and before CheckIsCanPlayFireSound scans it.
            _cookFoodDic = new Dictionary<BbqAreaType, HlParkBbqCookFoodWidget[]>()
            {
                {BbqAreaType.节点1, new HlParkBbqCookFoodWidget[_maxCount]},
                {BbqAreaType.节点2, new HlParkBbqCookFoodWidget[_maxCount]},
                {BbqAreaType.节点3, new HlParkBbqCookFoodWidget[_maxCount]},
                {BbqAreaType.节点4, new HlParkBbqCookFoodWidget[_maxCount]},
                {BbqAreaType.节点5, new HlParkBbqCookFoodWidget[_maxCount]},
            };

            // Rebuild the grid from the saved records, then start the fire loop only if something
            // was placed.
            GenerateCookFoodFromData();
            CheckIsCanPlayFireSound();

            // Runs after both source skewers exist, so each gets its affordability state.
            CheckFlowerIsEnough();


            await base.SetNormalState().SuppressCancellationThrow();
        }

        public override void CheckFlowerIsEnough()
        {
            // The source skewers exist only after SetNormalState has run the Generate calls, hence
            // the null checks.
            if (_meatFood!=null)
            {
                _meatFood.CheckFlowerIsEnough(_foodPrice);
            }
            if (_vegetableFood!=null)
            {
                _vegetableFood.CheckFlowerIsEnough(_foodPrice);
            }
            
            //检查试管色
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            // The tint is set through a MaterialPropertyBlock, so only this renderer changes and
            // its shared material is not edited: full white when the player can pay _foodPrice,
            // grey (0.67) otherwise.
            if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCheckFlowerIsEnough(_foodPrice))
            {
                block.SetColor("_Color", new Color(1,1,1,1));
            }
            else
            {
                block.SetColor("_Color", new Color(0.67f,0.67f,0.67f,1));
            }
            BaseView.FindObject("道具价格标签",transform).GetComponent<MeshRenderer>().SetPropertyBlock(block);
            
        }
        #region 主逻辑
        /// <summary>
        /// 检查是否可以播放哪个火焰音效
        /// </summary>
        private void CheckIsCanPlayFireSound()
        {
            // Scanning stops at the first occupied slot. PlayFireSound ignores repeat calls, so
            // this check can run after every change to the grid.
            for (BbqAreaType areaType = BbqAreaType.节点1; areaType <= BbqAreaType.节点5; areaType++)
            {
                for (int pointIndex = 0; pointIndex < _maxCount; pointIndex++)
                {
                    if (_cookFoodDic[areaType][pointIndex]!=null)
                    {
                        PlayFireSound();
                        return;
                    }
                }
            }

            // Reached only when all 20 slots are empty.
            StopFireSound();
        }

        /// <summary>
        /// 播放火焰燃烧音效
        /// </summary>
        private void PlayFireSound()
        {
            // A live handle means the loop is already running, so a second loop is never stacked
            // on it.
            if (_fireLoopInfo!=null)
            {
                return;
            }

            //播放声音
            _fireLoopInfo = Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06020.ogg",
                new PlayOptions
                {
                    Loop = true,
                    SpacialSettings = new SpatialSettings
                    {
                        Target = BaseView.FindObject("3D音效节点", transform).transform,
                        SpatialBlend = 1f,
                        RollOffMode = AudioRolloffMode.Linear,
                        MinDistance = 1f,
                        MaxDistance = 6.2f
                    }
                });
        }

        /// <summary>
        /// 关闭火焰燃烧音效
        /// </summary>
        private void StopFireSound()
        {
            if (_fireLoopInfo==null)
            {
                return;
            }
                
            // Stop the loop and clear the handle so the next PlayFireSound starts a fresh loop.
            _fireLoopInfo.Stop(false, true);
            _fireLoopInfo = null;
        }
        #region 数据初始化相关

        /// <summary>
        /// Places saved records onto an empty grid in list order, each at the lowest free level of
        /// its lane, so the saved order decides the stacking. Example: five records for 节点2 fill
        /// levels 0 to 3, and the fifth finds no slot.
        /// </summary>
        private void GenerateCookFoodFromData()
        {
            List<ParkBbqFoodData> foodDatas = _gameProxy.HlGetBbqFoodDatas();
            List<ParkBbqFoodData> foodDatasTmp=new List<ParkBbqFoodData>();
            bool hasFind = false;
            for (int index = 0; index < foodDatas.Count; index++)
            {
                hasFind = false;
                Log.Info($"读取数据：{foodDatas[index].bbqType} : {foodDatas[index].bbqAreaType} : {foodDatas[index].bbqSeasoningTypes.Count}",Color.green);

                //特殊数据处理 五格
                if (foodDatas[index].bbqAreaType == BbqAreaType.节点1五位)
                {
                    for (int pointLevel = 0; pointLevel < _cookFoodDic[BbqAreaType.节点1].Length; pointLevel++)
                    {
                        if (_cookFoodDic[BbqAreaType.节点1][pointLevel] == null &&
                            _cookFoodDic[BbqAreaType.节点2][pointLevel] == null &&
                            _cookFoodDic[BbqAreaType.节点3][pointLevel] == null &&
                            _cookFoodDic[BbqAreaType.节点4][pointLevel] == null &&
                            _cookFoodDic[BbqAreaType.节点5][pointLevel] == null)
                        {
                            _cookFoodDic[BbqAreaType.节点1][pointLevel] = AddWidget<HlParkBbqCookFoodWidget>(
                                GetFoodPrefab(foodDatas[index].bbqType, _cookFoodPointDic[BbqAreaType.节点1五位]));
                            _cookFoodDic[BbqAreaType.节点1][pointLevel].SetCookFoodData(foodDatas[index]);
                            _cookFoodDic[BbqAreaType.节点1][pointLevel].SetInitMove(pointLevel);
                            // The chained assignment stores the same widget in lanes 节点2 to 节点5,
                            // so the fall, eviction and seasoning code sees the whole level as
                            // taken.
                            _cookFoodDic[BbqAreaType.节点2][pointLevel] =
                                _cookFoodDic[BbqAreaType.节点3][pointLevel] =
                                    _cookFoodDic[BbqAreaType.节点4][pointLevel] =
                                        _cookFoodDic[BbqAreaType.节点5][
                                            pointLevel] = _cookFoodDic[BbqAreaType.节点1][pointLevel];
                            hasFind = true;
                            break;
                        }
                    }
                }
                else
                {
                    // Other records use the lane stored in bbqAreaType directly and take its
                    // lowest null slot.
                    for (int pointLevel = 0; pointLevel < _cookFoodDic[foodDatas[index].bbqAreaType].Length; pointLevel++)
                    {
                        if (_cookFoodDic[foodDatas[index].bbqAreaType][pointLevel] == null)
                        {
                            _cookFoodDic[foodDatas[index].bbqAreaType][pointLevel] =
                       AddWidget<HlParkBbqCookFoodWidget>(GetFoodPrefab(foodDatas[index].bbqType,
                           _cookFoodPointDic[foodDatas[index].bbqAreaType]));
                            _cookFoodDic[foodDatas[index].bbqAreaType][pointLevel].SetCookFoodData(foodDatas[index]);
                            _cookFoodDic[foodDatas[index].bbqAreaType][pointLevel].SetInitMove(pointLevel);
                            hasFind = true;
                            break;
                        }
                    }
                }

                // A record with no free slot is queued for deletion, so the saved data matches
                // what is actually on the grid.
                if (!hasFind)
                {
                    Log.Info("未找到可防止节点 检查一下",Color.red);
                    //清除废弃数据
                    foodDatasTmp.Add(foodDatas[index]);
                }
            }

            // Deletion runs once after the loop rather than inside it, because foodDatas is still
            // being indexed by position during the loop.
            if (foodDatasTmp.Count>0)
            {
                Log.Info("清除废弃烤串节点咯"+foodDatasTmp.Count,Color.red);
                //清除废弃数据
                _gameProxy.HlRemoveBbqFoodDatas(foodDatasTmp);
            }
            
        }
        #endregion

        #region 食材处理
        private void GenerateMeats()
        {
            // Rebuilt only when all four meats have been handed out; OutOfOrder is applied to each
            // new list.
            if (_meatPools.Count==0)
            {
                _meatPools=new List<BbqType>()
                {
                    BbqType.公园_烧烤区_香肠串,
                    BbqType.公园_烧烤区_牛肉串,
                    BbqType.公园_烧烤区_鸡翅串,
                    BbqType.公园_烧烤区_鱿鱼串,
                };
                _meatPools.OutOfOrder();
            }
            
            // Takes the front entry: its model is cloned under _meatPoint, wrapped as a draggable
            // source priced at _foodPrice, then removed from the pool so it is not offered again
            // until the pool is rebuilt.
            _meatFood = AddWidget<HlParkBbqFoodWidget>(GetFoodPrefab(_meatPools[0]));
            _meatFood.SetFoodData(_foodPrice, _meatPools[0]);
            _meatPools.RemoveAt(0);
        }

        private void GenerateVegetables()
        {
            // Same cycle as GenerateMeats, but over the five vegetable types.
            if (_vegetablePools.Count==0)
            {
                _vegetablePools=new List<BbqType>()
                {
                    BbqType.公园_烧烤区_玉米串,
                    BbqType.公园_烧烤区_土豆串,
                    BbqType.公园_烧烤区_青椒串,
                    BbqType.公园_烧烤区_香菇串,
                    BbqType.公园_烧烤区_黄瓜串,
                };
                _vegetablePools.OutOfOrder();
            }

            _vegetableFood = AddWidget<HlParkBbqFoodWidget>(GetFoodPrefab(_vegetablePools[0]));
            _vegetableFood.SetFoodData(_foodPrice, _vegetablePools[0]);
            _vegetablePools.RemoveAt(0);
        }

        /// <summary>
        /// 食物模型预制体拿取
        /// </summary>
        /// <param name="bbqType"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        private Transform GetFoodPrefab(BbqType bbqType,Transform parent=null)
        {
            // These five vegetable types are looked up under _vegetablePoint. Every other type,
            // including each fish, is looked up under _meatPoint by its enum name.
            if (bbqType==BbqType.公园_烧烤区_玉米串 ||
                (bbqType==BbqType.公园_烧烤区_土豆串 )||
                (bbqType==BbqType.公园_烧烤区_青椒串 )||
                (bbqType==BbqType.公园_烧烤区_香菇串)||
                (bbqType==BbqType.公园_烧烤区_黄瓜串 ))
            {
                // With no parent the clone stays under its store point, which is the source-skewer
                // case; with a parent it goes straight under that transform.
                if (parent==null)
                {
                    return GameObject.Instantiate(BaseView.FindObject(bbqType.ToString(), _vegetablePoint), _vegetablePoint).transform;
                }

                return GameObject.Instantiate(BaseView.FindObject(bbqType.ToString(), _vegetablePoint), parent).transform;
            }
            
            if (parent==null)
            {
                return GameObject.Instantiate(BaseView.FindObject(bbqType.ToString(), _meatPoint), _meatPoint).transform;
            }

            return GameObject.Instantiate(BaseView.FindObject(bbqType.ToString(), _meatPoint), parent).transform;
        }
        #endregion

        #region 食物放置流程处理
        /// <summary>
        /// 将鱼放到中央烧烤架子上
        /// </summary>
        public void PutFishToCook(Transform food, BbqType bbqType,bool isSuccess,bool isForceInitNewFoodTrans = false)
        {
            // Placement for fish types. A big fish uses its own five-lane search; other fish use
            // the same rules as PutFoodToCook.
            Log.Info($"PutFishToCook 烧烤架放置食物：{bbqType}  isSuccess:{isSuccess}");

            // Swaps the dragged object for a fresh clone with the same local position, scale and
            // rotation, hides the original and carries on with the clone.
            if (isForceInitNewFoodTrans)
            {
                Transform foodTmp = GetFoodPrefab(bbqType, food.parent);
                foodTmp.localPosition = food.localPosition;
                foodTmp.localScale = food.localScale;
                foodTmp.localEulerAngles = food.localEulerAngles;
                food.gameObject.SetActive(false);
                food = foodTmp;
                foodTmp.gameObject.SetActive(true);
            }
            
            bool hasFind = false;
            BbqAreaType targetAreaType = BbqAreaType.节点1;
            int pointLevel = 0;

            // A big fish ignores the drop position and isSuccess. It takes the lowest level where
            // all five lanes are empty and is always recorded under 节点1.
            if (bbqType == BbqType.公园_烧烤区_超大鱼)
            {
                for (int index = 0; index < _maxCount; index++)
                {
                    //保证五格同时为空
                    if (_cookFoodDic[BbqAreaType.节点1][index]==null &&
                        _cookFoodDic[BbqAreaType.节点2][index]==null &&
                        _cookFoodDic[BbqAreaType.节点3][index]==null &&
                        _cookFoodDic[BbqAreaType.节点4][index]==null &&
                        _cookFoodDic[BbqAreaType.节点5][index]==null)
                    {
                        targetAreaType = BbqAreaType.节点1;
                        pointLevel = index;
                        hasFind = true;
                        break;
                    }
                }
            }
            else
            {
                if (isSuccess)
                {
                    // The nearest lane anchor wins. Because the starting distance is 100, a drop
                    // more than 100 units from every anchor leaves 节点1 chosen.
                    float cachedDistance = 100;
                    float currentDistance = 0;
                    for (var areaType = BbqAreaType.节点1; areaType <= BbqAreaType.节点5; areaType++)
                    {
                        currentDistance = Vector3.Distance(food.position, _cookFoodPointDic[areaType].position);
                        if (currentDistance < cachedDistance)
                        {
                            targetAreaType = areaType;
                            cachedDistance = currentDistance;
                        }
                    }

                    //优先找到指定节点
                    for (int index = 0; index < _cookFoodDic[targetAreaType].Length; index++)
                    {
                        if (_cookFoodDic[targetAreaType][index] == null)
                        {
                            pointLevel = index;
                            hasFind = true;
                            break;
                        }
                    }
                }

                //未找到else
                if (!hasFind)
                {
                    // Fallback search, level by level and lanes left to right, so the lowest free
                    // level anywhere wins. Example: if 节点1 level 0 is taken and 节点2 level 0 is
                    // empty, it picks 节点2 level 0. If every slot is taken, hasFind stays false.
                    for (int index = 0; index < _maxCount; index++)
                    {
                        for (var areaType = BbqAreaType.节点1; areaType <= BbqAreaType.节点5; areaType++)
                        {
                            if (_cookFoodDic[areaType][index] == null)
                            {
                                targetAreaType = areaType;
                                pointLevel = index;
                                hasFind = true;
                                break;
                            }
                        }

                        if (hasFind)
                        {
                            break;
                        }
                    }
                }
            }

            // When hasFind is false, targetAreaType is the lane SetCookFoodData evicts from: 节点1
            // for a big fish or a failed drop, otherwise the nearest lane.
            SetCookFoodData(food, bbqType, targetAreaType, pointLevel, hasFind);
        }

        /// <summary>
        /// 拖拽食物物体 成功生成新对象
        /// </summary>
        /// <param name="bbqType"></param>
        public void OnDragFoodSuccess(BbqType bbqType)
        {
            // Only the source that was dragged is regenerated; this vegetable test matches
            // GetFoodPrefab's list.
            if (bbqType == BbqType.公园_烧烤区_玉米串 ||
                (bbqType == BbqType.公园_烧烤区_土豆串) ||
                (bbqType == BbqType.公园_烧烤区_青椒串) ||
                (bbqType == BbqType.公园_烧烤区_香菇串) ||
                (bbqType == BbqType.公园_烧烤区_黄瓜串))
            {
                GenerateVegetables();
            }
            else
            {
                GenerateMeats();
            }
        }

        /// <summary>
        /// 把食物放到中央的烧烤架子上
        /// </summary>
        /// <param name="food"></param>
        public void PutFoodToCook(Transform food, BbqType bbqType, bool isSuccess)
        {
            bool hasFind = false;
            BbqAreaType targetAreaType = BbqAreaType.节点1;
            int pointLevel = 0;
            // When isSuccess is false the drop position is ignored and only the fallback search
            // below runs.
            if (isSuccess)
            {
                float cachedDistance = 100;
                float currentDistance = 0;
                for (var areaType = BbqAreaType.节点1; areaType <= BbqAreaType.节点5; areaType++)
                {
                    // Nearest-anchor choice, with the same starting distance of 100 as in
                    // PutFishToCook.
                    currentDistance = Vector3.Distance(food.position, _cookFoodPointDic[areaType].position);
                    if (currentDistance < cachedDistance)
                    {
                        targetAreaType = areaType;
                        cachedDistance = currentDistance;
                    }
                }

                //优先找到指定节点
                for (int index = 0; index < _cookFoodDic[targetAreaType].Length; index++)
                {
                    if (_cookFoodDic[targetAreaType][index] == null)
                    {
                        pointLevel = index;
                        hasFind = true;
                        break;
                    }
                }
            }

            //未找到else
            if (!hasFind)
            {
                // Lowest free level in any lane; if none is found the whole grid is full and
                // SetCookFoodData evicts from targetAreaType.
                for (int index = 0; index < _maxCount; index++)
                {
                    for (var areaType = BbqAreaType.节点1; areaType <= BbqAreaType.节点5; areaType++)
                    {
                        if (_cookFoodDic[areaType][index] == null)
                        {
                            targetAreaType = areaType;
                            pointLevel = index;
                            hasFind = true;
                            break;
                        }
                    }

                    if (hasFind)
                    {
                        break;
                    }
                }
            }

            // Slot choice and grid update are shared with PutFishToCook through SetCookFoodData.
            SetCookFoodData(food, bbqType, targetAreaType, pointLevel, hasFind);
        }
        
        /// <summary>
        /// 保存物体回调 用于false情况下返回原点
        /// 等同清空原点数据
        /// </summary>
        /// <param name="foodData"></param>
        /// <param name="pointLevel"></param>
        public void OnBeginDragCookFoodCallback(ParkBbqFoodData foodData, int pointLevel)
        {
            //清除本地数据
            _gameProxy.HlRemoveBbqFoodDatas(foodData);
            //添加拖拽中数据
            ParkProxy.AddDragingCookFood(foodData);
            // The saved record is removed and the food is registered as dragging before the grid
            // changes. moveCount is fixed at 1, so RemoveTargetFoodDic changes nothing and the
            // single-lane fall runs on the lane in foodData.bbqAreaType.
            int moveCount = 1;

            // The slot at pointLevel is cleared, then the food above in that lane falls into it.
            Log.Info($"foodAreaType:{foodData.bbqAreaType} pointLevel{pointLevel} 置空",Color.red);
            //清除目标集合数据
            _cookFoodDic[foodData.bbqAreaType][pointLevel] = null;
            RemoveTargetFoodDic(foodData.bbqAreaType, pointLevel, moveCount);
            //补漏操作
            SetFall(foodData.bbqAreaType, pointLevel, moveCount);

            // Stops the fire loop if this was the last food on the grill.
            CheckIsCanPlayFireSound();
        }

        /// <summary>
        /// 放置烤串数据
        /// </summary>
        /// <param name="food"></param>
        /// <param name="bbqType"></param>
        /// <param name="bbqAreaType"></param>
        /// <param name="pointLevel"></param>
        /// <param name="hasFind"></param>
        private void SetCookFoodData(Transform food, BbqType bbqType, BbqAreaType bbqAreaType, int pointLevel,
            bool hasFind)
        {
            //发送互动消息
            if (ParkProxy.CheckTargetMissionTypeSprite(toolName,false))
            {
                // The interactive message is sent on every placement, including ones that evict;
                // its flag follows CheckTargetMissionTypeSprite for toolName.
                ParkProxy.SendInteractive(toolName,true);
            }
            else
            {
                ParkProxy.SendInteractive(toolName,false);
            }
            
            //清除区域 然后下补漏
            //检查结果
            if (hasFind)
            {
                // A free slot was found, so the dropped object is wrapped as a grill widget in
                // that slot.
                _cookFoodDic[bbqAreaType][pointLevel] = AddWidget<HlParkBbqCookFoodWidget>(food);
            }
            else //顶位置 并清零
            {
                // No room: evict from bbqAreaType and reuse the returned top index. Both delete
                // methods return Length - 1, which is 3 with _maxCount 4.
                if (bbqType == BbqType.公园_烧烤区_超大鱼)
                {
                    pointLevel = DeleteFiveData(bbqAreaType);
                }
                else
                {
                    pointLevel = DeleteOneData(bbqAreaType);
                }

                _cookFoodDic[bbqAreaType][pointLevel] = AddWidget<HlParkBbqCookFoodWidget>(food);
            }

            BbqAreaType dragAreaType;

            // A big fish is parented and saved under 节点1五位, and its widget is copied into the
            // other four lanes at the same level.
            if (bbqType == BbqType.公园_烧烤区_超大鱼)
            {
                dragAreaType = BbqAreaType.节点1五位;
                for (BbqAreaType areaType = BbqAreaType.节点1; areaType <= BbqAreaType.节点5; areaType++)
                {
                    if (areaType != bbqAreaType)
                    {
                        _cookFoodDic[areaType][pointLevel] = _cookFoodDic[bbqAreaType][pointLevel];
                    }
                }
            }
            else
            {
                dragAreaType = bbqAreaType;
            }


            // Moves the object to layer 0 (Unity's Default layer) and reparents it under the lane
            // anchor, or under the 节点1五位 anchor for a big fish.
            food.ChangeLayer(0);
            food.SetParent(_cookFoodPointDic[dragAreaType]);

            // Reuses the record ParkProxy returns for this object's name and only updates its
            // area; when there is none, a new record is made. Either way the record is added to
            // GameProxy.
            var foodData = ParkProxy.GetTargetFoodData(food.name);

            if (foodData == null)
            {
                foodData = new ParkBbqFoodData(bbqType, dragAreaType);
            }
            else
            {
                foodData.bbqAreaType = dragAreaType;
            }

            _gameProxy.HlAddBbqFoodDatas(foodData);
            Log.Info($"新放置：{foodData.bbqType} bbqAreaType:{bbqAreaType} pointLevel: {pointLevel}");
            // Data and the put animation go through the slot at bbqAreaType, so a big fish gets
            // them once. A clone of the put effect is spawned under the food and handed over with
            // the level.
            _cookFoodDic[bbqAreaType][pointLevel].SetCookFoodData(foodData);
            _cookFoodDic[bbqAreaType][pointLevel].SetPutMove(pointLevel, GameObject.Instantiate(_foodPutEffect, food));
            // Starts the fire loop if this is the first food on the grill.
            CheckIsCanPlayFireSound();
        }

        /// <summary>
        /// 清除1格数据
        /// </summary>
        /// <param name="bbqAreaType"></param>
        private int DeleteOneData(BbqAreaType bbqAreaType)
        {
            Log.Info($"DeleteOneData bbqAreaType:{bbqAreaType}");
            // count becomes 5 when the lane's bottom item is a big fish, so its copies in the
            // other lanes are cleared and the five-lane fall runs.
            int count = 1;
            if (_cookFoodDic[bbqAreaType][0].FoodData.bbqType == BbqType.公园_烧烤区_超大鱼)
            {
                count = 5;
            }

            // Expects slot 0 to hold a widget. The saved record is removed before the widget is
            // disposed and its slot nulled.
            _gameProxy.HlRemoveBbqFoodDatas(_cookFoodDic[bbqAreaType][0].FoodData);
            
            _cookFoodDic[bbqAreaType][0].Dispose(true);
            _cookFoodDic[bbqAreaType][0] = null;

            RemoveTargetFoodDic(bbqAreaType, 0, count);

            SetFall(bbqAreaType, 0, count);
            // Returns the top index, which the fall has just freed. Example: lane [A,B,C,D] loses
            // A and becomes [B,C,D,null], so the new food goes to index 3.
            return _cookFoodDic[bbqAreaType].Length - 1;
        }

        /// <summary>
        /// 清除5个数据
        /// </summary>
        /// <param name="bbqAreaType"></param>
        private int DeleteFiveData(BbqAreaType bbqAreaType)
        {
            int count = 5;
            Log.Info($"DeleteFiveData bbqAreaType:{bbqAreaType}");
            // When the bottom of the given lane is the big fish it is removed; otherwise every
            // item on the bottom level is removed. Either way all lanes fall by one.
            if (_cookFoodDic[bbqAreaType][0].FoodData.bbqType == BbqType.公园_烧烤区_超大鱼)
            {
                _gameProxy.HlRemoveBbqFoodDatas(_cookFoodDic[bbqAreaType][0].FoodData);
                _cookFoodDic[bbqAreaType][0].Dispose(true);
                _cookFoodDic[bbqAreaType][0] = null;

                // Clears the fish's references in the other four lanes at level 0.
                RemoveTargetFoodDic(bbqAreaType, 0, count);
            }
            else
            {
                for (BbqAreaType areaType = BbqAreaType.节点1; areaType <= BbqAreaType.节点5; areaType++)
                {
                    if (_cookFoodDic[areaType][0] != null)
                    {
                        _gameProxy.HlRemoveBbqFoodDatas(_cookFoodDic[areaType][0].FoodData);
                        _cookFoodDic[areaType][0].Dispose(true);
                        _cookFoodDic[areaType][0] = null;
                    }
                }
            }

            // The five-lane fall from level 0 frees the top level in every lane, so index 3 is
            // returned for the new big fish.
            SetFall(bbqAreaType, 0, count);
            return _cookFoodDic[bbqAreaType].Length - 1;
        }
        #endregion
        #region 遍历方法
        /// <summary>
        /// Acts only when moveCount is 5. It nulls the given level in every lane except
        /// bbqAreaType, whose slot the caller has already cleared; with moveCount 1 it changes
        /// nothing.
        /// </summary>
        private void RemoveTargetFoodDic(BbqAreaType bbqAreaType, int pointLevel, int moveCount)
        {
            if (moveCount == 5)
            {
                for (BbqAreaType areaType = BbqAreaType.节点1; areaType <= BbqAreaType.节点5; areaType++)
                {
                    if (areaType != bbqAreaType)
                    {
                        _cookFoodDic[areaType][pointLevel] = null;
                    }
                }
            }
        }

        private void SetFall(BbqAreaType targetAreaType, int movePointLevel, int moveCount)
        {
            // Dispatches by block width; counts other than 1 and 5 do nothing.
            switch (moveCount)
            {
                case 1:
                    //常规遍历
                    SetFallOfOne(targetAreaType, movePointLevel);

                    break;
                case 5:
                    SetFallOfFive(targetAreaType, movePointLevel);

                    break;
            }
        }

        /// <summary>
        /// 补漏操作-1格
        /// </summary>
        /// <param name="targetAreaType"></param>
        /// <param name="movePointLevel"></param>
        private void SetFallOfOne(BbqAreaType targetAreaType, int movePointLevel)
        {
            // Shifts one lane down from movePointLevel. Example: [null,B,C,null] after A was
            // removed at 0 becomes [B,C,null,null], with SetFall(0) on B and SetFall(1) on C, and
            // the shift stops when it meets the empty slot at 3.
            for (int index = movePointLevel; index < (_cookFoodDic[targetAreaType].Length - 1); index++)
            {
                // An empty slot above ends the shift, because nothing higher in the lane can fall
                // further.
                if (_cookFoodDic[targetAreaType][index + 1] == null)
                {
                    Log.Info("SetFallOfOne 上面是空的 直接停止下落");
                    return;
                }
                else
                {
                    // A big fish above can drop only if the level below is empty in all five
                    // lanes; otherwise this lane's shift ends and the gap stays.
                    if (_cookFoodDic[targetAreaType][index+1].FoodData.bbqType==BbqType.公园_烧烤区_超大鱼)
                    {
                        //找一下左右是否有空的
                        int targetNull = 0;
                        for (var areaType = BbqAreaType.节点1; areaType <= BbqAreaType.节点5; areaType++)
                        {
                            if (_cookFoodDic[areaType][index]==null)
                            {
                                targetNull++;
                            }
                        }

                        if (targetNull==5)
                        {
                            Log.Info("SetFallOfOne 遇到五格 左右全为空 继续下落");
                            //5个全转移
                            for (var areaType = BbqAreaType.节点1; areaType <= BbqAreaType.节点5; areaType++)
                            {
                                _cookFoodDic[areaType][index] = _cookFoodDic[areaType][index + 1];
                                // SetFall is called only through the target lane's reference, so
                                // the shared fish widget is moved once.
                                if (targetAreaType==areaType)
                                {
                                    _cookFoodDic[areaType][index].SetFall(index);
                                }

                                _cookFoodDic[areaType][index + 1] = null;
                            }

                            // Everything above the fish now falls with the five-lane rules.
                            SetFallOfFive(targetAreaType, index + 1);
                            return;
                        }
                        else
                        {
                            Log.Info("SetFallOfOne 遇到五格 左右不全为空 直接跳出");
                            return;
                        }
                        
                        
                    }
                    // An ordinary item moves down one slot and is told its new level; the slot it
                    // left is cleared.
                    _cookFoodDic[targetAreaType][index] = _cookFoodDic[targetAreaType][index + 1];
                    if (_cookFoodDic[targetAreaType][index]!=null)
                    {
                        _cookFoodDic[targetAreaType][index].SetFall(index);
                    }

                    _cookFoodDic[targetAreaType][index + 1] = null;
                    
                }
            }
        }

        /// <summary>
        /// 补漏操作-5格
        /// </summary>
        /// <param name="targetAreaType"></param>
        /// <param name="movePointLevel"></param>
        private void SetFallOfFive(BbqAreaType targetAreaType, int movePointLevel)
        {
            // Level by level from movePointLevel upward, each lane copies the slot above into the
            // current slot and clears the slot above; an empty slot above simply copies a null
            // down.
            for (int index = movePointLevel; index < (_cookFoodDic[targetAreaType].Length - 1); index++)
            {
                for (var areaType = BbqAreaType.节点1; areaType <= BbqAreaType.节点5; areaType++)
                {
                    if (_cookFoodDic[areaType][index + 1] == null)
                    {
                        _cookFoodDic[areaType][index] = _cookFoodDic[areaType][index + 1];
                        
                    }
                    else
                    {
                        _cookFoodDic[areaType][index] = _cookFoodDic[areaType][index + 1];
                        // A big fish is referenced in every lane, so SetFall is called only from
                        // the target lane.
                        if (_cookFoodDic[areaType][index].FoodData.bbqType==BbqType.公园_烧烤区_超大鱼)
                        {
                            if (areaType==targetAreaType)
                            {
                                _cookFoodDic[areaType][index].SetFall(index);
                            }
                        }else if (_cookFoodDic[areaType][index + 1].FoodData.bbqType==BbqType.公园_烧烤区_红鱼 ||
                                  _cookFoodDic[areaType][index + 1].FoodData.bbqType==BbqType.公园_烧烤区_紫鱼 ||
                                  _cookFoodDic[areaType][index + 1].FoodData.bbqType==BbqType.公园_烧烤区_黄鱼)
                        {
                            // Red, purple and yellow fish are told to fall only from lanes 节点1 and
                            // 节点4; in the other lanes only the slot reference moves.
                            if (areaType==BbqAreaType.节点1 || areaType==BbqAreaType.节点4)
                            {
                                _cookFoodDic[areaType][index].SetFall(index);
                            }
                        }
                        else
                        {
                            // Any other food is moved to its new level.
                            _cookFoodDic[areaType][index].SetFall(index);
                        }
                        

                        // Clearing the slot above leaves it free for the next level's copy.
                        _cookFoodDic[areaType][index + 1] = null;
                    }

                    if (_cookFoodDic[areaType][index + 1] != null)
                    {
                        _cookFoodDic[areaType][index] = _cookFoodDic[areaType][index + 1];
                        _cookFoodDic[areaType][index + 1] = null;
                        if (_cookFoodDic[areaType][index].FoodData.bbqType==BbqType.公园_烧烤区_超大鱼)
                        {
                            if (areaType==targetAreaType && _cookFoodDic[areaType][index]!=null)
                            {
                                _cookFoodDic[areaType][index].SetFall(index);
                            }
                        }else if (_cookFoodDic[areaType][index + 1].FoodData.bbqType==BbqType.公园_烧烤区_红鱼 ||
                                  _cookFoodDic[areaType][index + 1].FoodData.bbqType==BbqType.公园_烧烤区_紫鱼 ||
                                  _cookFoodDic[areaType][index + 1].FoodData.bbqType==BbqType.公园_烧烤区_黄鱼)
                        {
                            if ((areaType==BbqAreaType.节点1 || areaType==BbqAreaType.节点4) && _cookFoodDic[areaType][index]!=null)
                            {
                                _cookFoodDic[areaType][index].SetFall(index);
                            }
                        }
                        else if(_cookFoodDic[areaType][index]!=null)
                        {
                            _cookFoodDic[areaType][index].SetFall(index);
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        #region 5种调料处理
        /// <summary>
        /// 执行放调料操作
        /// </summary>
        /// <param name="seasoningType"></param>
        public void PutSeasoning(BbqSeasoningType seasoningType)
        {
            //如果是黑胡椒播放特效和声音
            if (seasoningType==BbqSeasoningType.公园_烧烤区_黑胡椒粉)
            {
                // ?. because no pepper sound may have played yet; stopping the previous one keeps
                // a single pepper sound playing.
                _specialInfo?.Stop(false, true);
                _specialInfo = Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06022.ogg", false);
                // Deactivating and then activating the holder runs its enable again, so every
                // pepper use shows the big fire effect anew.
                _bigFireEffect.SetActive(false);
                _bigFireEffect.SetActive(true);
            }


            // Every occupied slot gets the seasoning. A big fish is referenced in all five lanes,
            // so it receives the call once per lane.
            for (var areaType = BbqAreaType.节点1; areaType <= BbqAreaType.节点5; areaType++)
            {
                for (int pointLevel = 0; pointLevel < _cookFoodDic[areaType].Length; pointLevel++)
                {
                    if (_cookFoodDic[areaType][pointLevel]!=null)
                    {
                        _cookFoodDic[areaType][pointLevel].PutSeasoning(seasoningType);
                    }
                }
            }
        }

        #endregion

        #region 通用方法
        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            // Passes the flag to the base widget, both source skewers and every food on the grill.
            base.SetIsCanInteractive(isCanInteractive);
            if (_meatFood != null)
            {
                _meatFood.SetIsCanInteractive(isCanInteractive);
            }

            if (_vegetableFood != null)
            {
                _vegetableFood.SetIsCanInteractive(isCanInteractive);
            }


            // _cookFoodDic stays null until SetNormalState assigns it, so this is safe to call
            // earlier; ContainsKey guards each lane lookup.
            if (_cookFoodDic != null)
            {
                for (var areaType = BbqAreaType.节点1; areaType <= BbqAreaType.节点5; areaType++)
                {
                    if (_cookFoodDic.ContainsKey(areaType))
                    {
                        for (int pointLevel = 0; pointLevel < _cookFoodDic[areaType].Length; pointLevel++)
                        {
                            if (_cookFoodDic[areaType][pointLevel] != null)
                            {
                                _cookFoodDic[areaType][pointLevel].SetIsCanInteractive(isCanInteractive);
                            }
                        }
                    }
                }
            }
        }
        public override float ShowNew()
        {
            // Checks for obstacles around a point offset from the grill, shows the new-item
            // effect, and after 0.1 s switches to the new state; the returned 0.6 goes to the
            // caller.
            CheckPutPosIsExsitObstacle(transform.position+new Vector3(0.17f,0,0.23f),1.6f);
            ShowNewEffect(transform.position, 2);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { SetNewState(); }, 0.1f, true);
            return 0.6f;
        }
        #endregion
    }
}
