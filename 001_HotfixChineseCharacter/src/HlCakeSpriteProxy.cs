/*
 * Keeps round settings for the cake game. SetRandomWanType draws bowl types from a bag of nine
 * that refills only when empty, so each entry comes out once per cycle. AddLevelCount steps a
 * level counter that wraps from 17 back to 0, and RefreshTargetLevelData turns it into a cake
 * count and difficulty. Two plain data classes for settlement and candy levels sit alongside.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class HlCakeSpriteProxy : BaseProxy
    {
        public const string NAME = "HlCakeSpriteProxy";

        public Camera mainCamera;
        public bool hasFirstEnter = true;
        public HlToolDes currentSceneCakeType;
        public HlWanType currentSceneWanType;

        private int _currentLevelCount = 0;
        public int currentCakeCount = 0;
        public HlCakeLevelType currentCakeLevelType;
        private List<HlWanType> _stackSceneWanType = new List<HlWanType>();

        public HlCakeSpriteProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        public void SetRandomWanType()
        {
            if (_stackSceneWanType.Count == 0)
            {
                // Each bowl size lists its blue variant twice and its orange variant once, so blue
                // is drawn twice as often per cycle.
                _stackSceneWanType = new List<HlWanType>()
                {
                    HlWanType.蛋糕店_碗3_蓝色,
                    HlWanType.蛋糕店_碗3_橙色,
                    HlWanType.蛋糕店_碗3_蓝色,
                    HlWanType.蛋糕店_碗4_蓝色,
                    HlWanType.蛋糕店_碗4_橙色,
                    HlWanType.蛋糕店_碗4_蓝色,
                    HlWanType.蛋糕店_碗5_蓝色,
                    HlWanType.蛋糕店_碗5_橙色,
                    HlWanType.蛋糕店_碗5_蓝色,
                };
            }

            // Random.Range with ints excludes the upper bound, so any index of the remaining list
            // can be chosen; Remove then drops one matching entry.
            currentSceneWanType = _stackSceneWanType[Random.Range(0, _stackSceneWanType.Count)];
            _stackSceneWanType.Remove(currentSceneWanType);
        }

        public void AddLevelCount()
        {
            _currentLevelCount++;
            // The counter runs 0 to 17; at 17 the next call resets it to 0, so the difficulty ramp
            // repeats every 18 levels.
            if (_currentLevelCount > 17)
            {
                _currentLevelCount = 0;
            }

            RefreshTargetLevelData();
        }

        public void RefreshTargetLevelData()
        {
            // Bands: 0-4 gives one cake 简单, 5-8 two 简单, 9-13 two 中等, 14-17 three 中等. Until this
            // runs, currentCakeCount stays 0.
            if (_currentLevelCount <= 4)
            {
                currentCakeCount = 1;
                currentCakeLevelType = HlCakeLevelType.简单;
            }
            else if (_currentLevelCount <= 8)
            {
                currentCakeCount = 2;
                currentCakeLevelType = HlCakeLevelType.简单;
            }
            else if (_currentLevelCount <= 13)
            {
                currentCakeCount = 2;
                currentCakeLevelType = HlCakeLevelType.中等;
            }
            else
            {
                currentCakeCount = 3;
                currentCakeLevelType = HlCakeLevelType.中等;
            }
        }
    }

    public class CakeSettlementData
    {
        public int enterCount = 0;
        public int outCount = 0;
        public List<Transform> moveCake;
    }

    public class HlCandyLevelData
    {
        public int[] fallCandyRounds;
        public float[] fallCandyIntervals;
        public float fallObstacleInterval;
        public float goToCandyRate;
        public float goToPlayerRate;
        public float targetTime;
        public HlCandyLollipopLevelType levelType = HlCandyLollipopLevelType.简单;

        public HlCandyLevelData()
        {
            fallCandyRounds = new int[3];
            fallCandyIntervals = new float[3];
        }
    }
}
