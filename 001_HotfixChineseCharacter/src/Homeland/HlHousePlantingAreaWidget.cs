/*
 * Manages a planting-area furniture piece: a seed car, three soil plots that hold fruit restored
 * from saved data, and three planting tools. InitFurniture moves the shadow mask out of this
 * object, runs the base setup and then stops if the widget was disposed or is locked. Otherwise it
 * registers the seed car with the house proxy, builds the soil widgets, rebuilds every saved fruit
 * on its plot and announces itself by notification. SetNormalState later creates the tool and car
 * widgets and hides the mask, so code that touches the tools must allow them to still be null.
 */
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using System;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHousePlantingAreaWidget : HlHouseFurnitureBaseWidget
    {
        /// <summary>
        /// Tool widgets stay null until SetNormalState runs, which is why SetIsCanInteractive uses
        /// null-conditional calls on them.
        /// </summary>
        public HlHouseWaterInjectorWidget waterInjectorWidget = null;
        public HlHouseScissorWidget scissorWidget = null;
        public HlHouseManureWidget manureWidget = null;
        public HlHousePlantingCarWidget plantingCarWidget = null;
        
        HlHouseSoilItemWidget[] _soilWidgets = null;
        GameProxy _gameProxy;
        
        System.Random _random = null;

        /// <summary>
        /// Reparented to this object's parent during InitFurniture, so activating or deactivating
        /// this object does not change it; only explicit SetActive calls here do.
        /// </summary>
        GameObject _shadowMask = null;

        protected HlHousePlantingAreaWidget(Transform transform) : base(transform)
        {
        }

        public override async UniTask InitFurniture(List<string> newShowUnlockTool,List<string> unlockTool)
        {
            // Set before base.InitFurniture runs, so the base setup works with the seed car's tool
            // name.
            ResetToolName(FurnitureType.种植区_新家具_种子车.ToString());
            _shadowMask = BaseView.FindObject("影子遮罩", transform);
            _shadowMask.transform.SetParent(transform.parent);
            
            await base.InitFurniture(newShowUnlockTool,unlockTool);

            // The await above can outlive the widget; continuing would touch destroyed objects.
            if (IsDisposed)
                return;

            if (_isLock)
            {
                // A locked area keeps the mask visible and returns early, so no soil or fruit
                // widgets are created and _soilWidgets stays null.
                _shadowMask.SetActive(true);
                return;
            }

            if (_isNewGet)
            {
                _shadowMask.SetActive(true);
            }

            InitCarData();
            
            
            // The array is sized for three plots, one slot per child of the soil container, in
            // child order; GetSoilPlantPos relies on indices 0, 1 and 2.
            _soilWidgets = new HlHouseSoilItemWidget[3];

            Transform soilTfs = BaseView.FindObject("土地块", transform).transform;
            for (int i = 0; i < soilTfs.childCount;i++)
            {
                _soilWidgets[i] = AddWidget<HlHouseSoilItemWidget>(soilTfs.GetChild(i));
                _soilWidgets[i].InitSoil();
            }

            // Saved fruit are rebuilt only after the soil widgets exist, because GetSoilPlantPos
            // reads _soilWidgets.
            List<HouseSpriteFruitData> datas = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetFruitDatas();

            if (datas != null && datas.Count > 0)
            {
                for (int i = 0;i < datas.Count;i++)
                {
                    Transform tf = GetSoilPlantPos(datas[i].soilName);
                    GenerateLocalStorageFruit(datas[i], tf);
                }
            }
            // Sent last so receivers get a fully initialised widget with its soil plots in place.
            AppCore.Facade.SendNotification("hlhouseplantingcmds_get_planting_area_widget", this);

        }

        /// <summary>
        /// Runs only for unlocked areas; the two seed tools are saved only when the area was newly
        /// obtained.
        /// </summary>
        private void  InitCarData()
        {
            if (_isNewGet)
            {
                HlGameProxy.HlSaveTowerTool(HlToolDes.种植区_种子道具_玉米, false, 1,false);
                HlGameProxy.HlSaveTowerTool(HlToolDes.种植区_种子道具_蘑菇, true, 1, false);
            }
            _tag = BaseView.FindObject("种植区_新家具_种子车/标签", transform);
            AddTagInteractive();
            _normalCheckObj = BaseView.FindObject("种植区_新家具_种子车/正常/检测区", transform);
            _checkBoxCollider = BaseView.FindObject("种植区_新家具_种子车", transform).GetComponent<BoxCollider>();
            HouseProxy.AddToolMissionFurniture(this, null);
            HouseProxy.plantingAreaWidget = this;
        }
        
        /// <summary>
        /// Overridden so the base tower-state setup does not run for this furniture; it just
        /// completes.
        /// </summary>
        protected override async UniTask SetTowerState()
        {
            await UniTask.CompletedTask.SuppressCancellationThrow();
        }
        
        public override async UniTask SetNormalState()
        {            
            BaseView.FindObject("地形填空区", transform).SetActive(true);
            BaseView.FindObject("其他建筑", transform).SetActive(true);

            waterInjectorWidget = AddWidget<HlHouseWaterInjectorWidget>(BaseView.FindObject("种植区_种植道具_浇水壶", transform).transform);
            // The three tool InitFurniture calls are not awaited, so they may still be running
            // when this method returns; only the seed car is awaited.
            waterInjectorWidget.InitFurniture(_newShowUnlockTool, _unlockTool);

            scissorWidget = AddWidget<HlHouseScissorWidget>(BaseView.FindObject("种植区_种植道具_剪刀", transform).transform);
            scissorWidget.InitFurniture(_newShowUnlockTool, _unlockTool);

            manureWidget = AddWidget<HlHouseManureWidget>(BaseView.FindObject("种植区_种植道具_肥料", transform).transform);
            manureWidget.InitFurniture(_newShowUnlockTool, _unlockTool);

            plantingCarWidget = AddWidget<HlHousePlantingCarWidget>(BaseView.FindObject("种植区_新家具_种子车", transform).transform);
            plantingCarWidget.InitCarData(toolName, _newShowUnlockTool);
            await plantingCarWidget.SetNormalState(_isNewGet).SuppressCancellationThrow();

            // The mask comes off only after the car has reached its normal state.
            _shadowMask.SetActive(false);
            gameObject.SetActive(true);
        }
        
        /// <summary>
        /// Two exact names map to plots 0 and 1; any other name, including null, falls back to plot
        /// 2.
        /// </summary>
        Transform GetSoilPlantPos(string name)
        {
            switch (name)
            {
                case "种植点1":
                    return _soilWidgets[0].GetFruitsParents();
                case "种植点2":
                    return _soilWidgets[1].GetFruitsParents();                
                default:
                    return _soilWidgets[2].GetFruitsParents();
            }
        }

        public HlHouseSoilItemWidget[] GetAllSoilWidget()
        {
            return _soilWidgets;
        }
        
        /// <summary>
        /// Recreates a saved fruit under the given plot and wraps it in a fruit item widget.
        /// Mushrooms are instantiated directly under the plot, other defined seed types get an
        /// empty holder object that carries the saved transform, and undefined seed types create
        /// nothing.
        /// </summary>
        public async void GenerateLocalStorageFruit(HouseSpriteFruitData data, Transform parent)
        {
            //蘑菇
            if (data.seedType == HlHouseProxy.PlantingSeedType.MushRoom)
            {
                string packPath = HouseProxy.FruitPathName(data.seedType, data.isBig);
                var (isCanceled, resourceHandle) = await AppCore.Res.LoadAsync<GameObject>(packPath, Token)
                            .AsUniTask().SuppressCancellationThrow();
                        
                // Disposal check after the load, before anything is instantiated.
                if (IsDisposed)
                    return;
                
                var fruit = GameObject.Instantiate(resourceHandle.Result, parent);
               
                // An unnamed mushroom takes the prefab name plus the current fruit counter, and
                // the counter is then advanced; here the generated name is not written back to
                // data.
                if (string.IsNullOrEmpty(data.fruitName))
                {
                    fruit.name = fruit.name + _gameProxy.GetFruitNum().ToString();
                    _gameProxy.AddFruitNum();
                }
                else
                    fruit.name = data.fruitName;
              
                fruit.transform.eulerAngles = data.fruitEulerAngles;
                fruit.transform.localScale = data.fruitScale;
                fruit.transform.position = data.fruitPos;

                if (!data.isPickOff)
                {
                    // A fruit that was not picked off is replaced into the ground at a clamped,
                    // randomised position instead of its saved position.
                    fruit.transform.position = GetInGroundPos(fruit.transform);
                }
                
                if (!data.isBig)
                {     
                    fruit.transform.localScale = Vector3.one * HouseProxy.bigMushroom;
                }
                
                AddWidget<HlHouseFruitItemWidget>(fruit.transform).StorageFruitInit(data, null);
            }            
            else if(Enum.IsDefined(typeof(HlHouseProxy.PlantingSeedType), data.seedType))
            {                
                if (string.IsNullOrEmpty(data.fruitName))
                {
                    // Unlike the mushroom branch, the generated name is stored in data, so the
                    // holder and the model below share it.
                    data.fruitName = string.Format("果实{0}", data.seedType) + _gameProxy.GetFruitNum().ToString();
                    _gameProxy.AddFruitNum();
                }
                
                // The holder is created and positioned before the await, so it exists under the
                // plot even while the model is still loading.
                GameObject parentFruit = new GameObject(data.fruitName);
                parentFruit.transform.SetParent(parent);
                parentFruit.transform.eulerAngles = data.fruitEulerAngles;
                // Seed types at or above LiuLianHuaFruit discard the saved rotation and align with
                // the plot.
                if(data.seedType >= HlHouseProxy.PlantingSeedType.LiuLianHuaFruit)
                    parentFruit.transform.localEulerAngles = Vector3.zero;
                parentFruit.transform.localScale = data.fruitScale;
                parentFruit.transform.position = data.fruitPos;
                
                if (!data.isPickOff)
                {
                    parentFruit.transform.position = GetInGroundPos(parentFruit.transform);
                }
                
                string packPath = HouseProxy.FruitPathName(data.seedType,data.isBig);
                var (isCanceled, resourceHandle) = await AppCore.Res.LoadAsync<GameObject>(packPath, Token).AsUniTask()
                            .SuppressCancellationThrow();
                if (IsDisposed)
                    return;
                
                var fruit = GameObject.Instantiate(resourceHandle.Result, parentFruit.transform);
               
                fruit.name = parentFruit.name;
                fruit.transform.localPosition = Vector3.zero;
                // The model sits at the holder's origin at unit scale, turned 180 degrees about Y;
                // the saved transform lives only on the holder.
                fruit.transform.localEulerAngles = new Vector3(0,180,0);
                fruit.transform.localScale = Vector3.one;
                AddWidget<HlHouseFruitItemWidget>(parentFruit.transform).StorageFruitInit(data,fruit);
            }
        }
        
        /// <summary>
        /// The random generator is created on first use and reused. Next(-6, -2) returns -6 to -3,
        /// so the randomised component is one of -0.6, -0.5, -0.4 or -0.3. x is clamped to the
        /// range 35 to 40: for example 33.2 becomes 35 and 41 becomes 40. The middle component is
        /// always 0.
        /// </summary>
        private Vector3 GetInGroundPos(Transform tf)
        {
            if (_random == null)
            {
                _random = new System.Random();
            }
            float y = _random.Next(-6, -2) * 0.1f;
            float z = 0f;
            float x = tf.position.x;
            
            if (x <= 35)
                x = 35;
            else if (x >= 40)
                x = 40;
            Vector3 vector = new Vector3(x, z, y);
            return vector;
        }
        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            // Forwarded to each child tool widget that exists.
            plantingCarWidget?.SetIsCanInteractive(isCanInteractive);
            waterInjectorWidget?.SetIsCanInteractive(isCanInteractive);
            scissorWidget?.SetIsCanInteractive(isCanInteractive);
            manureWidget?.SetIsCanInteractive(isCanInteractive);
        }
        
        public override Vector3 GetFurniturePos()
        {
            // The area reports the seed car's position as its own.
            return BaseView.FindObject("种植区_新家具_种子车", transform).transform.position;
        }

        public override float ShowNew()
        {
            //种子车
            if (_isNewGet)
            {
                // Newly obtained: a burst effect appears 1.45 units below the seed car, and
                // SetNewState runs after a 0.1 timeout; the caller gets 0.8 as the duration.
                ShowNewEffect(BaseView.FindObject("种植区_新家具_种子车", transform).transform.position + Vector3.down * 1.45f, 5f);
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, ()=>
                {
                    SetNewState();
                }, 0.1f, true);
                return 0.8f;
            }
            else
            {
                // Otherwise new tools are staggered 0.6 apart in the order scissor, then manure.
                // With both new, the delays are 0 and 0.6 and the return is 1.2; with none new,
                // the return is 0.
                float t = 0;
                if (scissorWidget.IsNewGet)
                {
                    scissorWidget.ShowNewWithDelay(t * 0.6f);
                    t++;
                }

                if (manureWidget.IsNewGet)
                {
                    manureWidget.ShowNewWithDelay(t * 0.6f);
                    t++;
                }
                return t * 0.6f;
            }
        }
    }
}
