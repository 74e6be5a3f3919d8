/*
 * Holds shared state for the driving scene: widgets, route, speeds, a token ring and a saved guide
 * flag. The token ring is created on registration and disposed on removal, and commands take
 * cancellation tokens from it. Speed getters switch to the rush speed once the route's next target
 * is the end point. SetNextRandomItem draws item types from a bag without repeats and refills the
 * bag when it empties.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;
using static XPI.Save;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingDrivingProxy : BaseProxy
    {
        public const string NAME = "UnitTestingDrivingProxy";
        
        public IMapInfo mapInfo;
        public CarWidget carWidget;
        public DriveXiaoDiDaWidget driveXiaoDiDaWidget;
        public DrivingPathInfo drivingPathInfo;
        public Animator[] sceneAnimators;
        public float moveSpeed;
        public TokenRing tokenRing;

        public DriveItemType testItemType; // 用于测试的进程类型,在编辑器的inspector窗口修改
        public DriveItemType NextItemType { get; private set; }

        /// <summary>
        /// The normal and item speeds are equal, so the only speed change is the 150 rush on the
        /// last stretch.
        /// </summary>
        private readonly float _normalMoveSpeed = 100f;
        private readonly float _itemMoveSpeed = 100f;
        private readonly float _lastRushSpeed = 150f;

        public float rotationSpeed = 30f;

        private IRegion _save;
        private List<DriveItemType> _driveItemTypes;

        public UnitTestingDrivingProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            tokenRing = TokenRing.Create();
            // The save region is keyed by the sub-app ID plus "_Driving", so each sub-app keeps
            // its own guide flag.
            _save = XPI.Save.Regions[AppCore.SubAppID + "_Driving"];
        }

        public bool GetHasGuided()
        {
            return _save.BoolValue["HasGuided"];
        }

        public void SetHasGuided()
        {
            _save.BoolValue["HasGuided"] = true;
        }

        public float GetNormalMoveSpeed()
        {
            // The rush speed applies once the final item point is done and the target becomes the
            // end point.
            if (drivingPathInfo.nextTargetPointIndex == drivingPathInfo.EndPointIndex)
            {
                return _lastRushSpeed;
            }

            return _normalMoveSpeed;
        }

        public float GetItemMoveSpeed()
        {
            if (drivingPathInfo.nextTargetPointIndex == drivingPathInfo.EndPointIndex)
            {
                return _lastRushSpeed;
            }

            return _itemMoveSpeed;
        }

        public void SetNextRandomItem()
        {
            // A non-Null test type set in the inspector always wins and leaves the bag untouched.
            if (testItemType != DriveItemType.Null)
            {
                NextItemType = testItemType;
                return;
            }
            // The bag is refilled only when it is missing or empty, so every type is drawn once
            // before any repeats.
            if (_driveItemTypes == null || _driveItemTypes.Count == 0)
            {
                _driveItemTypes = new List<DriveItemType>();
                var array = System.Enum.GetValues(typeof(DriveItemType));

                // Values are the integers 1 to Length-1 cast to DriveItemType, so value 0 is never
                // added.
                for (int i = 1; i < array.Length; i++)
                {
                    DriveItemType value = (DriveItemType)i;

                    // 禁用火箭进程
                    if (Sys.Perf.Overall == Sys.PerfLevel.Low && value == DriveItemType.Rocket)
                    {
                        continue;
                    }

                    _driveItemTypes.Add(value);
                }
            }

            // The upper bound is exclusive. With four types the index is 0 to 3, and after removal
            // the next draw chooses from three.
            int randomIndex = Random.Range(0, _driveItemTypes.Count);
            var result = _driveItemTypes[randomIndex];
            _driveItemTypes.RemoveAt(randomIndex);
            NextItemType = result;
        }

        protected override void OnRemoved()
        {
            tokenRing?.Dispose();
        }
    }
}
