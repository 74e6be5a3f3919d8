/*
 * Runs the living-room tea table furniture piece in the homeland scene, which starts in a broken,
 * locked state and becomes usable once its flower price is paid. InitFurniture builds three child
 * widgets for the cup, the tea set and the top flower, and registers the table with HouseProxy.
 * SetNormalState then rebuilds the sprite seats and the two plate areas from saved desk data. Food
 * widgets on the table live in one list per DeskArea, and their order sets each item's stacked
 * height. The drag callbacks, SetDeskBornPoint and SetNextPos share the scratch fields
 * _nextBornPoint and _nextFallLocalPos, so each caller must read them right after they are set.
 */
using System.Collections.Generic;
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using UnityEngine.Serialization;
using XPI;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseTeaTableWidget: HlHouseFurnitureBaseWidget
    {
        #region 变量
        /// <summary>
        /// 精灵座位的父物体
        /// </summary>
        private Transform[] _spriteSitParent;
        
        /// <summary>
        /// Holds the landing point for each seat, indexed like _spriteSitParent. A sprite that is
        /// forced off a seat is sent to this position, and the tool tip is placed there.
        /// </summary>
        private Transform[] _spriteFallPoint;

        /// <summary>
        /// Holds the two seat hit areas. They are created switched off in SetFlowerState and
        /// switched on in SetNormalState.
        /// </summary>
        private GameObject[] _sitBox;

        /// <summary>
        /// Goes up when a sprite takes an empty seat and down when a seated sprite is dragged away.
        /// Replacing a sprite on a taken seat leaves it unchanged.
        /// </summary>
        private int _currentSitCount;
        
        
        private GameProxy _gameProxy;
        private Transform _leftPoint;
        private Transform _rightPoint;
        /// <summary>
        /// Stores one list of food widgets per area, keyed only by 左边区域 and 右边区域. A widget's index
        /// in its list is its stacking order. The field stays null until SetNormalState first
        /// initializes it, which is why SetIsCanInteractive checks for null.
        /// </summary>
        private Dictionary<DeskArea, List<HlHouseDeskToolWidget>> _teaDeskAearToolDics;
        /// <summary>
        /// Scratch value that holds the parent transform for the next food placed. It is written by
        /// GenerateFoodFromData and SetDeskBornPoint and read straight afterwards.
        /// </summary>
        private Transform _nextBornPoint;
        /// <summary>
        /// Scratch value that holds the local landing position for the next food, as computed by
        /// SetNextPos.
        /// </summary>
        private Vector3 _nextFallLocalPos;

        private HlHouseTopFlowerWidget _topFlowerWidget;
        private HlHouseTeaSetWidget _teaSetWidget;
        private HlHouseTeaCupWidget _teaCupWidget;
        #endregion

        protected HlHouseTeaTableWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #region Init
        
        /// <summary>
        /// 初始化
        /// </summary>
        public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            _tag = BaseView.FindObject("标签", transform);
            AddTagInteractive();

            // The cup widget is created first because its world position is handed to the tea set,
            // and the tea set's pour callback in turn drives the cup.
            _teaCupWidget = AddWidget<HlHouseTeaCupWidget>(BaseView.FindObject("正常/汉字主版本-精灵之家-客厅-茶杯", transform).transform);
            _teaCupWidget.InitTeaCup();
            
            _teaSetWidget = AddWidget<HlHouseTeaSetWidget>(BaseView.FindObject("客厅_反馈道具_茶壶", transform).transform);
            _teaSetWidget.InitTeaSet(newShowUnlockTool,unlockTool,_teaCupWidget.transform.position, TeaPotPouringCupCallback);
            
            _topFlowerWidget = AddWidget<HlHouseTopFlowerWidget>(BaseView.FindObject("客厅_反馈道具_花花吊灯", transform).transform);
            _topFlowerWidget.SetTopFlowerPouringCallback(TopFlowerPour);

            // The child widgets are wired before the base initialization runs. Cancellation is
            // suppressed and disposal is checked afterwards, so a table destroyed during the await
            // skips registration.
            await base.InitFurniture(newShowUnlockTool,unlockTool).SuppressCancellationThrow();
            
            if (IsDisposed)
                return;
            
            HouseProxy.AddToolMissionFurniture(this);
            
            // This stored collider marks the table's detection zone. SetFlowerState switches its
            // GameObject off while the table is broken, and SetNormalState switches it back on.
            _checkBoxCollider = BaseView.FindObject("正常/检测区/客厅_家具_茶几检测区", transform).GetComponent<BoxCollider>();
            
            //记录茶几
            HouseProxy.teaTableWidget = this;
        }

        /// <summary>
        /// Called by the top flower widget when it pours. It forwards the effect type to the cup
        /// along with the fixed values 0.733 and 2.367, and it clears HouseProxy's top-flower
        /// pouring flag from the cup's completion callback.
        /// </summary>
        private void TopFlowerPour(TeaTableDrinkEffectType drinkEffectType)
        {
            _teaCupWidget.TopFlowerToCup(drinkEffectType, 0.733f, 2.367f, () =>
            {
                HouseProxy.UpdateTopFlowerPouring(false);
            });
        }

        /// <summary>
        /// Passed to the tea set as its pour callback. It lets the cup show the filled state, with
        /// or without the effect depending on isPlayEffect.
        /// </summary>
        public void TeaPotPouringCupCallback(bool isPlayEffect)
        {
            _teaCupWidget.SetTeaCup(isPlayEffect);
        }

        public void CompleteTeaCup(bool isAni)
        {
            _teaCupWidget.CompleteTeaCup(isAni);
        }

        /// <summary>
        /// 设置打开红花皿时状态 
        /// </summary>
        /// <param name="price"></param>
        protected override async UniTask SetFlowerState(int price)
        {
            // The base state is applied first. If the table was disposed during the await, the
            // seats and colliders below are never touched.
            await base.SetFlowerState(price).SuppressCancellationThrow();

            if (IsDisposed)
                return;    
            
            //精灵座位
            _sitBox = new GameObject[2];
            
            //关掉检测区 (检测家具是否被点击)
            BaseView.FindObject("正常/检测区/客厅_家具_茶几检测区", transform).SetActive(false);
            // The seat objects are looked up here so that SetNormalState can reuse them. When this
            // branch never ran, SetNormalState creates the array itself.
            _sitBox[0] = BaseView.FindObject("正常/检测区/坐检测区_客厅_家具_茶几_0_无进度条", transform);
            //座位默认关闭
            _sitBox[0].SetActive(false);
            _sitBox[1] = BaseView.FindObject("正常/检测区/坐检测区_客厅_家具_茶几_1_无进度条", transform);
            //座位默认关闭
            _sitBox[1].SetActive(false);
            
            //打开collider的脚本
            Collider collider = gameObject.GetComponent<Collider>();
            if (null != collider)
            {
                collider.enabled = true;
            }

            // The table becomes clickable while broken, because the click path in ClickUp is what
            // triggers the unlock check.
            SetInteractiveState(gameObject);
            //打开点击
            SetIsCanClick(true);
            
            // In the locked state the 正常 child is hidden and the 破损 child is shown.
            // ReduceFlowerCallBack swaps them back once the price is paid.
            BaseView.FindObject("正常", transform).SetActive(false);
            BaseView.FindObject("破损", transform).SetActive(true);
        }
        

        /// <summary>
        /// 更换颜色
        /// </summary>
        /// <param name="color"></param>
        protected override void ChangeColor(Color color)
        {
            base.ChangeColor(color);
            
            //获取材料球
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            // A MaterialPropertyBlock sets _Color on this one renderer without creating a new
            // material instance. Only the 破损 mesh is tinted here.
            block.SetColor("_Color", color);
            //设置颜色
            BaseView.FindObject("破损/汉字主版本-精灵之家-客厅-茶几破损",transform).GetComponent<MeshRenderer>().SetPropertyBlock(block);
        }

        /// <summary>
        /// 释放回调
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            
            //如果当前时未知道，解绑
            if (_isLock)
            {
                RemoveInteractiveState(gameObject);
            }
        }

        /// <summary>
        /// 鼠标按下
        /// </summary>
        /// <param name="data"></param>
        protected override void ClickDown(PointerEventData data)
        {
            // Presses are ignored while the table cannot be interacted with, so neither the sound
            // nor the scale feedback plays.
            if (!CheckIsCanInteractive())
            {
                return;
            }
            
            base.ClickDown(data);
            
            //播放点击音效
            Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            // Scales the table to 1.1 times its original scale over 0.125 seconds. SetLink ties
            // the tween's lifetime to the GameObject, so the tween is killed when the object is
            // destroyed.
            transform.DOScale(_oriScale * 1.1f, 0.125f).SetLink(gameObject);
        }
        
        /// <summary>
        /// 鼠标抬起
        /// </summary>
        /// <param name="data"></param>
        protected override void ClickUp(PointerEventData data)
        {
            // The method returns early when opb is false, before any base handling runs.
            if (!opb)
                return;
            
            base.ClickUp(data);
            
            // A release that CheckIsIgnoreClick rejects for this screen position does not attempt
            // the unlock.
            if (CheckIsIgnoreClick(data.position))
                return;
            
            //检查解锁
            CheckFlowerUnlock(true);
        }

        protected override void PlayFlowerEnough()
        {
            base.PlayFlowerEnough();
            
            
            // The title flower count is reduced by the table's price before the cost effect plays.
            AppCore.Facade.SendNotification("homelandcmds_reduce_flower_title_flower_count", _flowerTagBaseWight.price);
            
            //计算飞行特效需要的位置(花瓣按钮)
            Vector3 worldPos =
                _flowerTagBaseWight.MainCamera.WorldToScreenPoint(_flowerTagBaseWight.flowerBar.position +
                                                                   new Vector3(-0.16f, 0.05f, 0f));
            worldPos = AppCore.UI.UICamera.ScreenToWorldPoint(worldPos);
            worldPos.z = 0;

            AppCore.Facade.SendNotification("homelandcmds_play_cost_and_trail_effect", _flowerTagBaseWight.price, worldPos, "精灵之家道具", _flowerTagBaseWight);
            
            //设置10s不可交互
            SetUnInteractive();
        }

        /// <summary>
        /// Runs once the flower cost has been paid. It hides the flower bar, records the tool as
        /// unlocked in GameProxy, and plays the smoke effect 0.6 units below the table.
        /// </summary>
        protected override void ReduceFlowerCallBack()
        {
            base.ReduceFlowerCallBack();
            
            _flowerTagBaseWight.IsEnableFlowerBar(false);
            
            //解锁
            AppCore.Facade.GetProxy<GameProxy>().AddUnlockToolData(toolName, HlToolType.精灵之家道具, true, false, false);
            
            //烟雾效果
            ShowNewEffect(transform.position + Vector3.down * 0.6f, 2f);
            
            // After a 0.1-second timeout the visuals switch from broken to normal and
            // SetNormalState starts. That call is not awaited, so ReadTag runs before its
            // asynchronous part finishes.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,() =>
            {
                BaseView.FindObject("正常", transform).SetActive(true);
                BaseView.FindObject("破损", transform).SetActive(false);
                
                SetNormalState();
                ReadTag();
            },0.1f, true);
        }

        /// <summary>
        /// 设置正常状态
        /// </summary>
        public override async UniTask SetNormalState()
        {
            // The first pass builds seats, anchor points and the food lists from saved data. Later
            // calls only turn dragging back on for the food already on the table.
            if (IsNeedInitNormal())
            {
                _teaCupWidget.gameObject.SetActive(true);
                
                //精灵座位
                if (_sitBox == null)
                {
                    _sitBox = new GameObject[2];
                    _sitBox[0] = BaseView.FindObject("正常/检测区/坐检测区_客厅_家具_茶几_0_无进度条", transform);
                    _sitBox[1] = BaseView.FindObject("正常/检测区/坐检测区_客厅_家具_茶几_1_无进度条", transform);
                }
                _sitBox[0].SetActive(true);
                _sitBox[1].SetActive(true);
                
                //家具点击区域
                BaseView.FindObject("正常/检测区/客厅_家具_茶几检测区", transform).SetActive(true);
                
                _normalCheckObj = BaseView.FindObject("正常/检测区", transform);
                
                //精灵坐位
                _spriteSitParent = new Transform[2];
                _spriteSitParent[0] = BaseView.FindObject("正常/客厅_家具_茶几|精灵点位_0", transform).transform;
                _spriteSitParent[1] = BaseView.FindObject("正常/客厅_家具_茶几|精灵点位_1", transform).transform;
                
                //精灵落位
                _spriteFallPoint = new Transform[2];
                _spriteFallPoint[0] = BaseView.FindObject("正常/客厅_家具_茶几_落地点位_0", transform).transform;
                _spriteFallPoint[1] = BaseView.FindObject("正常/客厅_家具_茶几_落地点位_1", transform).transform;
                _leftPoint = BaseView.FindObject("正常/汉字主版本-精灵之家-客厅-茶几/盘子左节点", transform).transform;
                _rightPoint = BaseView.FindObject("正常/汉字主版本-精灵之家-客厅-茶几/盘子右节点", transform).transform;
                
                _gameProxy = AppCore.Facade.GetProxy<GameProxy>();
                _teaDeskAearToolDics = new Dictionary<DeskArea, List<HlHouseDeskToolWidget>>();
                _teaDeskAearToolDics.Add(DeskArea.左边区域,new List<HlHouseDeskToolWidget>());
                _teaDeskAearToolDics.Add(DeskArea.右边区域,new List<HlHouseDeskToolWidget>());
                
                //读取数据
                List<HouseDeskFoodData> datas = _gameProxy.HlGetTargetDeskToolDatas(toolName);
                // Each saved entry is checked before its food is loaded. An entry whose area has
                // no list, or whose food name fails CheckIsRightFinishFood, is removed from
                // GameProxy's saved data and skipped.
                for (int i = 0; i < datas.Count; i++)
                {
                    if (!_teaDeskAearToolDics.ContainsKey(datas[i].deskArea))
                    {
                        AppCore.Facade.GetProxy<GameProxy>().HlRemoveDeskTool(datas[i]);
                       Log.Info($"删除错误数据 成品菜数据{datas[i].foodName} ,{datas[i].belongTo}, {datas[i].putTime} , {datas[i].deskArea}",Color.green);
                        continue;
                    }
                    
                    if (!HouseProxy.CheckIsRightFinishFood(datas[i].foodName))
                    {
                        AppCore.Facade.GetProxy<GameProxy>().HlRemoveDeskTool(datas[i]);
                        Log.Info($"foodName不匹配  删除错误数据 成品菜数据{datas[i].foodName} ,{datas[i].belongTo}, {datas[i].putTime} , {datas[i].deskArea}",Color.green);
                        continue;

                    }
                    // Foods are generated one at a time on purpose, because SetNextPos stacks each
                    // food on top of the one before it in the same area. If the widget is disposed
                    // mid-loop, the rest of the method is abandoned.
                    await GenerateFoodFromData(datas[i]).SuppressCancellationThrow();
                    
                    if (IsDisposed)
                        return;    
                }
            }
            else
            {
                //开启所有道具拖拽
                for (DeskArea i = DeskArea.左边区域; i <= DeskArea.右边区域; i++)
                {
                    if (_teaDeskAearToolDics.ContainsKey(i))
                    {
                        for (int j = 0; j < _teaDeskAearToolDics[i].Count; j++)
                        {
                            _teaDeskAearToolDics[i][j].SetIsCanDrag(true);
                        }
                    }
                }
            }
            
            // The base normal state runs after the table's own setup. The tea pot is then reset to
            // white, clearing any tint left on it.
            await base.SetNormalState().SuppressCancellationThrow();
            if (IsDisposed)
                return;

            //茶壶恢复默认颜色
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            block.SetColor("_Color", new Color(1f, 1f,1f,1));
            //设置颜色
            BaseView.FindObject("客厅_反馈道具_茶壶/正常/汉字主版本-精灵之家-客厅-茶壶", transform).GetComponent<MeshRenderer>().SetPropertyBlock(block);
            _teaCupWidget.SetIsCanDrag(true);
            
            _topFlowerWidget.SetNormalState();
            _teaSetWidget.SetNormalState();

            // Only the first unlock makes the top flower pull its drink and clear _isLock. Later
            // normal-state refreshes skip this step.
            if (_isLock)
            {
                _topFlowerWidget.PullDrink();
                _isLock = false;
            }
        }
        #endregion

        #region 精灵
        /// <summary>
        /// 放置精灵
        /// </summary>
        public override void PutSprite(HlHouseSpriteWidget sprite, int posState)
        {
            base.PutSprite(sprite, posState);
            ReadToolName();
            
            // An empty seat adds to _currentSitCount. A taken seat keeps the count the same and
            // force-reverts the occupant, which is its first child, to that seat's landing point.
            if (_spriteSitParent[posState].childCount == 0)
            {
                _currentSitCount++;
            }
            else
            {
                //座位上已有精灵，强制放回
                AppCore.Facade.SendNotification("hlhousespritecmds_revert_sprite_by_force", _spriteSitParent[posState].GetChild(0).name, _spriteFallPoint[posState].position, false);
            }
            
            HouseProxy.SetToolTipPosByName(_spriteSitParent[posState].name, _spriteFallPoint[posState].position);
            // The sprite is parented under the seat and its local rotation, position and scale are
            // reset, so it sits exactly on the seat anchor.
            sprite.transform.SetParent(_spriteSitParent[posState]);
            sprite.transform.localEulerAngles = Vector3.zero;
            sprite.transform.localPosition = Vector3.zero;
            sprite.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// 拖走精灵
        /// </summary>
        public override void RevertSpriteByDrag(string spriteParentName)
        {
            base.RevertSpriteByDrag(spriteParentName);
            // The count drops only when a seat with the given name still holds a child. The loop
            // returns after the first match, so the count drops at most once per call.
            for (int i = 0; i < _spriteSitParent.Length; i++)
            {
                if (_spriteSitParent[i].childCount != 0 && _spriteSitParent[i].name == spriteParentName)
                {
                    _currentSitCount--;
                    return;
                }
            }
        }
        #endregion

        #region 成品菜
        /// <summary>
        /// 从数据读取
        /// </summary>
        /// <param name="data"></param>
        private async UniTask GenerateFoodFromData(HouseDeskFoodData data)
        {
            // The prefab path is built from the saved food name. If the load fails or the widget
            // is disposed meanwhile, nothing is spawned.
            var resLoader = await AppCore.Res.LoadAsync<GameObject>($"homelandspritehouse.seg/prefab/厨房/成品菜/{data.foodName}.prefab", Token);
            if (!resLoader.IsLoaded || IsDisposed)
                return;    
            
            Log.Info($"数据读取 初始化成品菜数据{data.foodName} ,{data.belongTo}, {data.putTime} , {data.deskArea}");
            
            // Only the two known areas select a parent. SetNormalState has already dropped entries
            // for any other area, so _nextBornPoint is set here.
            switch (data.deskArea)
            {
                case DeskArea.左边区域:
                    _nextBornPoint = _leftPoint;
                    break;
                case DeskArea.右边区域:
                    _nextBornPoint = _rightPoint;
                    break;
            }
            
            Transform newTransform = Object.Instantiate(resLoader.Result, _nextBornPoint).transform;
            // SetNextPos must run before the new widget is added to the list, so that it stacks
            // the food on the previous last item rather than on itself.
            SetNextPos(data.deskArea,data.foodName);
            _teaDeskAearToolDics[data.deskArea].Add(AddWidget<HlHouseDeskToolWidget>(newTransform).InitToolData(data));
            _teaDeskAearToolDics[data.deskArea][_teaDeskAearToolDics[data.deskArea].Count - 1].SetCallback(BeginDragCallback,EndDragCallback);
            _teaDeskAearToolDics[data.deskArea][_teaDeskAearToolDics[data.deskArea].Count-1].SetToolFallPos(_nextFallLocalPos);
            _teaDeskAearToolDics[data.deskArea][_teaDeskAearToolDics[data.deskArea].Count-1].SetIsCanDrag(true);
        }
        
        /// <summary>
        /// 从兑换处放食物
        /// </summary>
        public void ExchangeFoodToTeaTable(HouseDeskFoodData data)
        {
            // Takes the widget out of HouseProxy's drag holder and re-homes it on the table.
            // SetDeskBornPoint picks its area and landing spot, the widget is registered in the
            // list, and the data is saved before it animates to _nextFallLocalPos.
            HlHouseDeskToolWidget toolWidget = HouseProxy.RevertDeskToolInEndDrag(data);
            DeskArea area = SetDeskBornPoint(toolWidget);
            toolWidget.transform.SetParent(_nextBornPoint);

            toolWidget.ResetTool();
            
            toolWidget.CloseBoxCollider();
            toolWidget.Data.ResetData(toolName, area);

            toolWidget.SetCallback(BeginDragCallback, EndDragCallback);

            //拖拽管理
            _teaDeskAearToolDics[toolWidget.Data.deskArea].Add(toolWidget);
            
            //存储数据
            _gameProxy.HlAddDeskTool(toolWidget.Data);
            
            toolWidget.DragEndMoveBack(_nextFallLocalPos);
        }
        
        
        /// <summary>
        /// Finds the dragged food by reference equality on its data and hands its widget to
        /// HouseProxy. It removes the food from the saved data and from the area list, then closes
        /// the gap. If nothing matches, index stays 1000 and the repositioning loop does not run.
        /// </summary>
        private void BeginDragCallback(HouseDeskFoodData data)
        {
            bool isDragWan = false;
            int index = 1000;
            //查找index
            for (int i = 0; i < _teaDeskAearToolDics[data.deskArea].Count; i++)
            {
                if (_teaDeskAearToolDics[data.deskArea][i].Data == data)
                {
                    index = i;

                    HouseProxy.AddDeskToolInBeginDrag(_teaDeskAearToolDics[data.deskArea][index]);
                    
                    if (HouseProxy.CheckFoodIsContainWan(_teaDeskAearToolDics[data.deskArea][index].Data.foodName))
                    {
                        isDragWan = true;
                    }
                    
                    //存储数据
                   _gameProxy.HlRemoveDeskTool(_teaDeskAearToolDics[data.deskArea][index].Data);
                    
                    //数组移除
                    _teaDeskAearToolDics[data.deskArea].RemoveAt(index);
                    break;
                }
            }
            // The result of CheckFoodIsContainWan for the dragged item decides the height
            // reduction that SetAotoMoveNextPos applies to every later item.
            SetAotoMoveNextPos(data,index,isDragWan);
        }
        
        /// <summary>
        /// A successful drop disposes the dragged widget. A failed drop puts it back on the table
        /// through the same steps as ExchangeFoodToTeaTable: pick an area, reparent, reset,
        /// re-register the callbacks, save and animate back.
        /// </summary>
        private void EndDragCallback(bool isSuccess, HouseDeskFoodData data)
        {
            HlHouseDeskToolWidget toolWidget = HouseProxy.RevertDeskToolInEndDrag(data);
            if (toolWidget == null)
            {
                Log.Error($"EndDragCallback 报空 检查茶几");
            }
            
            
            if (isSuccess)
            {
                toolWidget.Dispose();
            }
            else
            {
                //放回去
                DeskArea area = SetDeskBornPoint(toolWidget);
                toolWidget.transform.SetParent(_nextBornPoint);

                toolWidget.ResetTool();
            
                toolWidget.CloseBoxCollider();
                toolWidget.Data.ResetData(toolName, area);

                toolWidget.SetCallback(BeginDragCallback, EndDragCallback);

                //拖拽管理
                _teaDeskAearToolDics[toolWidget.Data.deskArea].Add(toolWidget);
            
                //存储数据
                _gameProxy.HlAddDeskTool(toolWidget.Data);
            
                toolWidget.DragEndMoveBack( _nextFallLocalPos);
            }
        }
        
        /// <summary>
        /// 设置桌子的生成点位
        /// </summary>
        private DeskArea SetDeskBornPoint(HlHouseDeskToolWidget toolWidget)
        {
            // Defaults to the food's current area and parent. These defaults are kept when the two
            // distances are equal or when the preferred plate and the other plate both hold 15
            // children.
            DeskArea area = toolWidget.Data.deskArea;
            
            _nextBornPoint = toolWidget.transform.parent;
            float toolWidgetX = toolWidget.transform.position.x;
            float leftDistance = Mathf.Abs(toolWidgetX - _leftPoint.position.x);
            float rightDistance = Mathf.Abs(toolWidgetX - _rightPoint.position.x);
            
            // The plate nearer on the x axis is preferred, and a food falls over to the other
            // plate when the preferred one already has 15 children. For example, x = 0.2 with the
            // left point at 0 and the right point at 1 chooses the left plate unless it is full.
            if (leftDistance < rightDistance)
            {
                if (_leftPoint.childCount < 15)
                {
                    area = DeskArea.左边区域;
                    _nextBornPoint = _leftPoint;
                }
                else if (_rightPoint.childCount < 15)
                {
                    area = DeskArea.右边区域;
                    _nextBornPoint = _rightPoint;
                }
            }
            else if (rightDistance < leftDistance)
            {
                if (_rightPoint.childCount < 15)
                {
                    area = DeskArea.右边区域;
                    _nextBornPoint = _rightPoint;
                }
                else if (_leftPoint.childCount < 15)
                {
                    area = DeskArea.左边区域;
                    _nextBornPoint = _leftPoint;
                }
            }
            
            // The landing position is computed for the chosen area before the caller appends the
            // widget, so the food stacks on the current top item.
            SetNextPos(area,toolWidget.Data.foodName);

            return area;
        }

        /// <summary>
        /// 是否还有位置放食物
        /// </summary>
        /// <returns></returns>
        public bool CheckBornCount()
        {
            // Returns true while either plate has fewer than 15 children, the same cap that
            // SetDeskBornPoint uses.
            if (_leftPoint.childCount < 15 || _rightPoint.childCount < 15)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// 设置生成的下一个位置
        /// </summary>
        private void SetNextPos(DeskArea deskArea,string currentPutFoodName)
        {
            // Stacks by y on the last item's local position. An empty area gives zero. Over the
            // last item, a CheckFoodIsContainWan item plus another such item adds 0.1, a
            // CheckFoodIsContainWan item plus any other food adds 0.2, and any other last item
            // adds 0.05. For example, a last item at y 0.3 that passes the check, followed by a
            // food that fails it, gives 0.5.
            List<HlHouseDeskToolWidget> widgets = _teaDeskAearToolDics[deskArea];
            int count = widgets.Count;
            if (count == 0)
            {
                _nextFallLocalPos = Vector3.zero;
                return;
            }
            
            _nextFallLocalPos = widgets[count - 1].ToolLocalPos;

            //最后一个是否带碗
            if (HouseProxy.CheckFoodIsContainWan(widgets[count-1].Data.foodName))
            {
                //放的也带碗
                if (HouseProxy.CheckFoodIsContainWan(currentPutFoodName))
                {
                    _nextFallLocalPos.y += 0.1f;
                    
                    return;
                }
                
                //放的不带碗
                _nextFallLocalPos.y += 0.2f;

                return;
            }
            
            _nextFallLocalPos.y += 0.05f;
            
        }
        
        /// <summary>
        /// 手动 设置重生的目标
        /// </summary>
        /// <returns></returns>
        private void SetAotoMoveNextPos(HouseDeskFoodData data,int targetIndex,bool isDragWan)
        {
            // Lowers every item from the removed index onward by a single reduction, chosen on the
            // first iteration and then kept, because reduceValue is no longer zero afterwards.
            // Each shifted position is applied through SetToolFallPos with its second argument set
            // to true.
            Vector3 pos = Vector3.zero;
            List<HlHouseDeskToolWidget> widgets = _teaDeskAearToolDics[data.deskArea];

            int count = widgets.Count;
            
            float reduceValue = 0;

            for (int i = targetIndex; i < count; i++)
            {
                pos = widgets[i].ToolLocalPos;
                if (isDragWan)
                {
                    // When the dragged item passed CheckFoodIsContainWan, the reduction is 0.1 if
                    // the item now at the gap or the one below it passes the check, and 0.2
                    // otherwise.
                    if (reduceValue == 0)
                    {
                        if (HouseProxy.CheckFoodIsContainWan(widgets[i].Data.foodName))
                        {
                            reduceValue = 0.1f;
                        }
                        else if(i-1>=0&&HouseProxy.CheckFoodIsContainWan(widgets[i-1].Data.foodName))
                        {
                            reduceValue = 0.1f;
                        }
                        else
                        {
                            reduceValue = 0.2f;
                        }
                    }
                    pos.y -= reduceValue;
                }
                else
                {
                    if (reduceValue == 0)
                    {
                        // When the dragged item did not pass the check, the reduction is 0.15 only
                        // when the item now at the gap and the one below it both pass, and 0.05
                        // otherwise. For example, plain foods at y 0, 0.05 and 0.1 with the middle
                        // one dragged move the last one down to 0.05.
                        if (i - 1 >= 0 && HouseProxy.CheckFoodIsContainWan(widgets[i].Data.foodName) &&
                            HouseProxy.CheckFoodIsContainWan(widgets[i - 1].Data.foodName))
                        {
                            reduceValue = 0.15f;
                        }
                        else
                        {
                            reduceValue = 0.05f;
                        }
                    }
                    pos.y -= reduceValue;
                }
                
                widgets[i].SetToolFallPos(pos, true);
            }
        }
        #endregion


        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            // The food lists exist only after the first SetNormalState, so this null check lets
            // interactivity change while the table is still broken.
            if (_teaDeskAearToolDics != null)
            {
                for (DeskArea i = DeskArea.左边区域; i <= DeskArea.右边区域; i++)
                {
                    if (_teaDeskAearToolDics.ContainsKey(i))
                    {
                        for (int j = 0; j < _teaDeskAearToolDics[i].Count; j++)
                        {
                            _teaDeskAearToolDics[i][j].SetIsCanInteractive(isCanInteractive);
                        }
                    }
                }
            }
            
            _teaCupWidget.SetIsCanInteractive(isCanInteractive);
            _teaSetWidget.SetIsCanInteractive(isCanInteractive);
            // The top flower is switched with SetIsCanClick, while the food, cup and tea set are
            // switched with SetIsCanInteractive.
            _topFlowerWidget.SetIsCanClick(isCanInteractive);
        }

        /// <summary>
        /// The table's new-item display is handed to the tea set widget, and its return value is
        /// passed straight back.
        /// </summary>
        public override float ShowNew()
        {
            return _teaSetWidget.ShowNew();
        }
    }
}
