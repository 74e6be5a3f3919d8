/*
 * Builds the vehicle choices for the change-car guide and judges a pick. GetOptions snapshots the
 * target tool and obstacle from GameProxy and fills _infoList in the same order as the ids it
 * returns; CheckOption and GetID index into that list, so GetOptions must run first and an index
 * refers to a position in its latest result.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;


namespace Hotfix.VehicleWorld
{
    public class GuideChangeCarProxy : BaseProxy
    {
        /// <summary>
        /// One option; index and id mirror the returned ids array, while price is never set in
        /// GetOptions and keeps its default 0.
        /// </summary>
        public class GuideChangeCarOptionInfo
        {
            public int    index;
            public string id;
            public LoadAssetsDataProxy.ToolType type;
            public int    price;
        }

        public const string NAME = "GuideChangeCarProxy";

        List<GuideChangeCarOptionInfo> _infoList;
        LoadAssetsDataProxy.ToolType        _targetType;
        MapItemProxy.ObstacleType _obstacleType;


        public GuideChangeCarProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        public string[] GetOptions()
        {
            _infoList = new List<GuideChangeCarOptionInfo>();

            GameProxy gp = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _targetType = gp.targeteToolType;
            _obstacleType = gp.targetObstacleType;
            string curId = gp.CurVehicleData.uniId;

            List<GameProxy.VehicleData> allVehicleList = new List<GameProxy.VehicleData>(gp.VehicleDataDic.Values);
            List<GameProxy.VehicleData> correctVehicleList = new List<GameProxy.VehicleData>();
            List<GameProxy.VehicleData> wrongVehicleList = new List<GameProxy.VehicleData>();

            // A vehicle whose tool equals the target is correct; any other vehicle except the
            // current one is a wrong candidate, so the current vehicle is offered only when its
            // tool fits.
            for(int i = 0; i < allVehicleList.Count; i++)
            {
                if(allVehicleList[i].tool == _targetType)
                {
                    correctVehicleList.Add(allVehicleList[i]);
                }
                else if(allVehicleList[i].uniId != curId)
                { 
                    wrongVehicleList.Add(allVehicleList[i]);
                }
            }

            // Falling back to the current vehicle guarantees one right option.
            if(correctVehicleList.Count == 0)
            {
                // 这个类型的工具数据丢失了
                correctVehicleList.Add(gp.CurVehicleData);
            }

            // Only the first correct vehicle is offered.
            List<GameProxy.VehicleData> vehicleList = new List<GameProxy.VehicleData> { correctVehicleList[0]};

            // 最多3个，1个正确2个错误
            int wrongCount = wrongVehicleList.Count > 2 ? 2 : wrongVehicleList.Count;
            // Takes the first two wrong candidates in dictionary order; e.g. five candidates give
            // three options, one gives two, none gives a single option.
            for (int i = 0; i < wrongCount; i++)
            {
                vehicleList.Add(wrongVehicleList[i]);
            }
            // 随机
            vehicleList = Utility.ToRandom(vehicleList);

            var ids = new string[vehicleList.Count];
            for (int i = 0; i < ids.Length; ++i)
            {
                ids[i] = vehicleList[i].uniId;
                _infoList.Add(new GuideChangeCarOptionInfo { index = i, id = vehicleList[i].uniId, type = vehicleList[i].tool});
            }

            return ids;
        }

        /// <summary>
        /// Returns the option's price for a right pick and -1 for a wrong one; for ObstacleType.宝箱
        /// any of three tool types counts, otherwise the tool must equal the target. index must lie
        /// within the latest GetOptions result.
        /// </summary>
        public int CheckOption(int index)
        {
            if(_obstacleType == MapItemProxy.ObstacleType.宝箱)
            {
                // 宝箱
                if (_infoList[index].type == LoadAssetsDataProxy.ToolType.大炮 || _infoList[index].type == LoadAssetsDataProxy.ToolType.挖掘臂 || _infoList[index].type == LoadAssetsDataProxy.ToolType.水枪)
                {
                    return _infoList[index].price;
                }
            }
            else if (_infoList[index].type == _targetType)
            {
                return _infoList[index].price;
            }
            return -1;
        }

        /// <summary>
        /// Vehicle id at that option position from the latest GetOptions call.
        /// </summary>
        public string GetID(int index)
        {
            return _infoList[index].id;
        }
    }
}
