/*
 * Dispatches planting notices to a shared planting area widget delivered by the
 * get_planting_area_widget notice, and through it to its soil, seed bar, water injector and car
 * widgets. Planting, cutting and manuring arrive with a soil Transform and are applied to the
 * first soil widget whose transform matches it; if none matches, nothing happens. Most handlers
 * log in red and return when the area widget has not arrived yet, while the download-tower calls
 * use null-conditional access and quietly do nothing. Fruit repositioning gathers the fruit
 * transforms from all soils and steps the nearby ones along z.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 家园 下载塔 中介
    /// </summary>
    public class HlHousePlantingBlock : BlockMediator
    {
        public new const string NAME = "HlHousePlantingBlock";

        /// <summary>
        /// Null until the get_planting_area_widget notice sets it; the handlers below depend on it.
        /// </summary>
        private HlHousePlantingAreaWidget _plantingAreaWidget;
        
        private HlHouseProxy _houseProxy;

        private string[] _downloadSegments;
        
        public HlHousePlantingBlock() : base(NAME) { }
        
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("hlhouseplantingcmds_get_planting_area_widget");  // 拿到下载塔公共插件
            list.Add("hlhouseplantingcmds_hit_planting_soil"); // 点击泥土位置
            list.Add("hlhouseplantingcmds_update_planting_car_option_position"); // 排序
            list.Add("hlhouseplantingcmds_click_water_injector"); // 点击灌溉按钮
            list.Add("hlhouseplantingcmds_scissor_cut_plant");  // 剪刀修剪
            list.Add("hlhouseplantingcmds_manure_growing_plant"); // 施肥促生长
            list.Add("hlhouseplantingcmds_get_fruit");  // 获取果实
            list.Add("hlhouseplantingcmds_update_fruits_pos"); //移动果实
            list.Add("hlhouseplantingcmds_auto_water_planting");  // 自动灌溉
            list.Add("hlhouseplantingcmds_start_download_tower"); // 打开下载栏
            list.Add("hlhouseplantingcmds_fail_open_click"); // 自动灌溉失败后打开栏
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "hlhouseplantingcmds_get_planting_area_widget":
                    // A direct cast, unlike an as cast: a wrong type throws rather than storing
                    // null.
                    _plantingAreaWidget = (HlHousePlantingAreaWidget) args[0];
                    break;
                case "hlhouseplantingcmds_hit_planting_soil":
                    var soilTf = (Transform) args[0];
                    // args[1] and args[2] carry the seed type and the seed item used on the
                    // matched soil.
                    GetSoilWidget(soilTf, (HlHouseProxy.PlantingSeedType) args[1], (HlHouseSeedItemBaseWidget) args[2]);
                    break;
                case "hlhouseplantingcmds_update_planting_car_option_position":
                    UpdateBarOptionPosition((HlHouseSeedItemWidget) args[0]);
                    break;
                case "hlhouseplantingcmds_click_water_injector":
                    AllPlantGrowingUp();
                    break;
                case "hlhouseplantingcmds_scissor_cut_plant":
                    ScssiorCutPlant((Transform) args[0], (HlHouseScissorToolWidget) args[1]);
                    break;
                case "hlhouseplantingcmds_manure_growing_plant":
                    ManuregrowingPlant((Transform) args[0], (HlHouseManureToolWidget) args[1]);
                    break;
                case "hlhouseplantingcmds_get_fruit":
                    // The soil widget itself is sent, so fruit picking needs no transform search.
                    RemovePlant((HlHouseSoilItemWidget) args[0]);
                    break;
                case "hlhouseplantingcmds_update_fruits_pos":
                    UpdateFruitsPos((HlHouseFruitItemWidget) args[0]);
                    break;
                case "hlhouseplantingcmds_auto_water_planting":
                    WaterPlanting();
                    break;
                case "hlhouseplantingcmds_start_download_tower":
                    StartDownLoadTower();
                    break;
                case "hlhouseplantingcmds_fail_open_click":
                    FailOpenClick();
                    break;
            }
        }

        #region 下载塔操作

        /// <summary>
        /// 开始移动从施坐标播放到上坐标位置
        /// </summary>
        private void StartDownLoadTower()
        {
            // Both ?. steps make this a no-op, with no log, when either the area widget or its car
            // widget is missing.
            _plantingAreaWidget?.plantingCarWidget?.StartDownLoadTower();
        }

        /// <summary>
        /// 强制打开下载栏
        /// </summary>
        private void FailOpenClick()
        {
            _plantingAreaWidget?.plantingCarWidget?.FailOpenClick();
        }

        /// <summary>
        /// 拔出植物
        /// </summary>
        private void RemovePlant(HlHouseSoilItemWidget soilItemWidget)
        {
            soilItemWidget.RemovePlant();
        }

        /// <summary>
        /// 全体植物结果
        /// </summary>
        private void AllPlantGrowingUp()
        {
            if (_plantingAreaWidget == null)
            {
                XPI.Log.Info("PlantingAreaWidget = null，检查", Color.red);
                return;
            }
            
            // Passes false to GrowingUpMethod for every soil widget in the area.
            foreach (var widget in _plantingAreaWidget.GetAllSoilWidget())
            {
                widget.GrowingUpMethod(false);
            }
        }

        /// <summary>
        /// 重新拍好种子顺序
        /// </summary>
        /// <param name="item"></param>
        private void UpdateBarOptionPosition(HlHouseSeedItemWidget item)
        {
            if (_plantingAreaWidget == null)
            {
                XPI.Log.Info("PlantingAreaWidget = null，检查", Color.red);
                return;
            }
            // Only a missing area widget is logged; a missing car widget is skipped silently.
            _plantingAreaWidget.plantingCarWidget?.UpdateBarOptionPosition(item);
        }
        
        /// <summary>
        /// 自动灌溉
        /// </summary>
        private void WaterPlanting()
        {
            if (_plantingAreaWidget == null)
            {
                XPI.Log.Info("PlantingAreaWidget = null，检查", Color.red);
                return;
            }
            _plantingAreaWidget.waterInjectorWidget.ReadyAutoWaterPlanting();
        }

        /// <summary>
        /// 生成一个植物在指定位置下
        /// </summary>
        public void GetSoilWidget(Transform soilTf, HlHouseProxy.PlantingSeedType seedType, HlHouseSeedItemBaseWidget seedItemWidget)
        {
            if (_plantingAreaWidget == null)
            {
                XPI.Log.Info("PlantingAreaWidget = null，检查", Color.red);
                return;
            }

            // Linear search by Transform reference; the first match gets the seed and the method
            // returns, so later soils are not visited.
            var allSoilItems = _plantingAreaWidget.GetAllSoilWidget();
            for (int i = 0; i < allSoilItems.Length; i++)
            {
                if (allSoilItems[i].transform == soilTf)
                {
                    allSoilItems[i].SetStartPlanting(seedType, seedItemWidget);
                    return;
                }
            }
        }
        

        /// <summary>
        /// 剪刀修剪植物
        /// </summary>
        private void ScssiorCutPlant(Transform soilTf, HlHouseScissorToolWidget scissorToolWidget)
        {
            if (_plantingAreaWidget == null)
            {
                XPI.Log.Info("PlantingAreaWidget = null，检查", Color.red);
                return;
            }
            
            // Same transform search as GetSoilWidget, applying the scissor to the matched soil.
            var allSoilItems = _plantingAreaWidget.GetAllSoilWidget();
            for (int i = 0; i < allSoilItems.Length; i++)
            {
                if (allSoilItems[i].transform == soilTf)
                {
                    allSoilItems[i].CutPlant(scissorToolWidget);
                    return;
                }
            }
        }

        /// <summary>
        /// 施肥促生长
        /// </summary>
        private void ManuregrowingPlant(Transform soilTf, HlHouseManureToolWidget manureToolWidget)
        {
            if (_plantingAreaWidget == null)
            {
                XPI.Log.Info("PlantingAreaWidget = null，检查", Color.red);
                return;
            }

            // Same transform search, applying manure to the matched soil.
            var allSoilItems = _plantingAreaWidget.GetAllSoilWidget();
            for (int i = 0; i < allSoilItems.Length; i++)
            {
                if (allSoilItems[i].transform == soilTf)
                {
                    allSoilItems[i].ManurePlant(manureToolWidget);
                    return;
                }
            }
        }

        /// <summary>
        /// Steps other fruits along z when they overlap the given fruit on x; the given fruit
        /// itself is skipped by comparing transforms.
        /// </summary>
        public void UpdateFruitsPos(HlHouseFruitItemWidget tf)
        {
            if (_plantingAreaWidget == null)
            {
                XPI.Log.Info("PlantingAreaWidget = null，检查", Color.red);
                return;
            }

            var allSoilItems = _plantingAreaWidget.GetAllSoilWidget();

            // Soils that return null add nothing to the list.
            List<Transform> tfs = new List<Transform>();
            for (int i = 0; i < allSoilItems.Length; i++)
            {
                var lists = allSoilItems[i].GetFruitsTransform();
                if (lists != null)
                    tfs.AddRange(lists);
            }
            
            // Half-width of the fruit being moved, added to each other fruit's radius to form the
            // overlap threshold.
            float selfWidth = tf.GetFruitR();

            // Each qualifying fruit moves 0.01 along +z per call.
            Vector3 changePos = new Vector3(0, 0, 0.01f);
            for (int i = 0; i < tfs.Count; i++)
            {
                if (tfs[i] != tf.transform)
                {
                    //特殊, 不能搞
                    float radiu = 0;
                    // Names containing 蘑菇 take the BoxCollider on the fruit object itself; other
                    // fruits take the first BoxCollider found by GetComponentInChildren, which
                    // also searches the object itself.
                    if (tfs[i].name.Contains("蘑菇"))
                    {
                        radiu = tfs[i].transform.GetComponent<BoxCollider>().size.x / 2;
                    }
                    else
                    {
                       radiu = tfs[i].transform.GetComponentInChildren<BoxCollider>().size.x / 2;
                    }
                    var addChangePos = tfs[i].position + changePos;
                    float distance = Mathf.Abs(addChangePos.x - tf.transform.position.x);
                    // A fruit moves only if its stepped z is still at most -0.02 and its x gap is
                    // under radiu + selfWidth. Example: radiu 0.3, selfWidth 0.2, gap 0.4 < 0.5, z
                    // -0.05 becomes -0.04, so it moves; from z -0.025 the stepped -0.015 fails, so
                    // it stays.
                    if ( addChangePos.z <= - 0.02f && distance < (radiu + selfWidth))
                    {
                        tfs[i].position = addChangePos;
                    }
                }
            }
        }

        #endregion
        
        protected override void OnRegistered()
        {
            // Looks up HlHouseProxy by its registered name.
            _houseProxy = AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy");
        }

        protected override void OnRemoved()
        {
            
        }
    }
}
