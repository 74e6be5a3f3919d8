/*
 * Holds the settings for one cake: how many floors follow from a stroke count, whether that count
 * hit its cap, and which flavors to use. SetCakeData must run first; it clears the cap flag,
 * derives the floor count, then takes the given flavors or fills in random distinct ones when none
 * are given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class MakeCakeData
    {
        public List<FlavorType> flavorList;
        public int cakeFloorNum;

        /// <summary>
        /// Set true only by GetCakeFloorNum when the derived floor count is above three and gets
        /// clamped; SetCakeData resets it before each derivation.
        /// </summary>
        public bool hasStrawbwary;

        public void SetCakeData(int strokeCount,List<FlavorType>  list)
        {
            hasStrawbwary = false;
            cakeFloorNum = GetCakeFloorNum(strokeCount);

            flavorList = list;

            // With no flavors given, draws cakeFloorNum distinct random enum values so the
            // interaction can still run; the result is null if the enum has fewer values than
            // floors.
            if (flavorList == null || flavorList.Count == 0)
            {
                XPI.Log.Info($"====互动里设置口味，保证互动可执行==");
                flavorList = MultiRangeEnum<FlavorType>(cakeFloorNum);
            }
        }

        /// <summary>
        /// One floor per six strokes, rounded up, capped at three: 7 strokes give 1 + 1 = 2 floors;
        /// 19 strokes give 4, clamped to 3 with the flag set; 0 strokes give 0 floors.
        /// </summary>
        private int GetCakeFloorNum(int strokeCount)
        {
            int floorNum = strokeCount / 6;

            if (strokeCount % 6 > 0)
            {
                floorNum += 1;
            }

            if (floorNum > 3)
            {
                floorNum = 3;
                hasStrawbwary = true;
            }

            return floorNum;
        }

        
        
        /// <summary>
        ///     随机多个
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="count">随机数量</param>
        /// <returns></returns>
        public List<T> MultiRangeEnum<T>(int count)
        {
            var typeSource = new List<T>(System.Enum.GetValues(typeof(T)) as T[]);

            if (typeSource.Count < count)
            {
                //没有那么多可用元素
                return null;
            }

            var newSource = new List<T>();

            for (var index = 0; index < count; index++)
            {
                // Random.Range with int bounds excludes the upper bound, so the index is always
                // valid; removing each pick keeps the results distinct.
                var result = typeSource[UnityEngine.Random.Range(0, typeSource.Count)];

                newSource.Add(result);
                typeSource.Remove(result);
            }

            return newSource;
        }
    }
}
