/*
 * Builds a model of a driving route from the children of a path holder. It reads this test's path
 * objects from SSimpleData and records every child up to the end point with its position,
 * transform and z angle normalised to ±180. It also collects the sibling indices of the
 * intermediate item points. The driver reads nextTargetPointIndex and nextHalfPointIndex and calls
 * OnArriveItemPoint at each item point to advance the target to the next item point, or to the end
 * once all are done.
 */
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class DrivingPathInfo
    {
        public List<PointInfos> pathPointsInfo;
        public int nextPointIndex;
        public int nextTargetPointIndex;  //下一个目标点
        public int nextHalfPointIndex; // 下一个半程点

        private Transform _pathHolder;
        private SSimpleData _simpleData;
        private int _endPointIndex;
        private int _startPointIndex;
        private List<int> _itemPointsIndexList; // 放道具路点索引集合
        private int _finishItemPointsCount; //已完成的放置道具路点数量

        public int StartPointIndex => _startPointIndex;
        public int EndPointIndex => _endPointIndex;
        public int FinishItemPointsCount => _finishItemPointsCount;

        public DrivingPathInfo(Transform pathHolder)
        {
            _pathHolder = pathHolder;
            _simpleData = pathHolder.GetComponentInChildren<SSimpleData>();
            Init();
        }
        public void OnArriveItemPoint()
        {
            var startIndex = nextTargetPointIndex;
            // The count is incremented first, so it then indexes the next item point rather than
            // the one just reached.
            _finishItemPointsCount++;
            if (_finishItemPointsCount < _itemPointsIndexList.Count)
            {
                nextTargetPointIndex = _itemPointsIndexList[_finishItemPointsCount];
            }
            else
            {
                nextTargetPointIndex = _endPointIndex;
            }

            // Integer division places this point a third of the way along, not halfway. For
            // example, start 10 and target 19 give 10 + 9/3 = 13.
            nextHalfPointIndex = startIndex + (nextTargetPointIndex - startIndex) / 3;
        }

        private void Init()
        {
            var index = AppCore.Facade
                .GetProxy<UnitTestingProxy>(UnitTestingProxy.NAME).TestCount;
            var pointIndex = 0;
            // The key combines the proxy's TestCount with point index 0.
            var path = (Object[]) _simpleData.GetValue($"Path_{index}_{pointIndex}");

            pathPointsInfo = new List<PointInfos>();
            _itemPointsIndexList = new List<int>();
            // The first path entry marks the start and the last marks the end, both taken as
            // sibling indices under the path holder.
            _startPointIndex = ((GameObject)path[0]).transform.GetSiblingIndex();
            _endPointIndex = ((GameObject)path[path.Length - 1]).transform.GetSiblingIndex();
            // The loop covers children 0 through the end index, including any before the start, so
            // a list index always equals a sibling index.
            for (int i = 0; i < _endPointIndex + 1; i++)
            {
                var point = _pathHolder.GetChild(i);
                var euler = point.eulerAngles;
                var eulerAngleZ = euler.z;
                // For example, an eulerAngles z of 350 is stored as -10.
                if (eulerAngleZ > 180)
                {
                    eulerAngleZ -= 360;
                }
                else if(eulerAngleZ < -180)
                {
                    eulerAngleZ += 360;
                }
                
                pathPointsInfo.Add(new PointInfos
                {
                    angle = new Vector3(euler.x, euler.y, eulerAngleZ),
                    pos = point.position,
                    transform = point
                });
            }
            
            
            // The first and last entries are skipped. With only two path entries the list stays
            // empty and the [0] access below throws ArgumentOutOfRangeException.
            for (int i = 1; i < path.Length - 1; i++)
            {
                var siblingIndex = ((GameObject)path[i]).transform.GetSiblingIndex();
                _itemPointsIndexList.Add(siblingIndex);
            }

            nextPointIndex = _startPointIndex + 1;
            nextTargetPointIndex = _itemPointsIndexList[0];
            
        }
        
    }
}
