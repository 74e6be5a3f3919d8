/*
 * Serializable record of one grilled food: its kind, its grill area type, the seasonings added and
 * the time it was put down. The two-argument constructor stamps putTime and then builds foodName
 * from the kind's name followed by that time. The parameterless constructor only creates the
 * seasoning list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    [System.Serializable]
    public class ParkBbqFoodData
    {
        //食物名字
        public string foodName;

        //宝宝烤的食物种类
        public BbqType bbqType;

        //宝宝烤的食物坐标类型
        public BbqAreaType bbqAreaType;

        //调味品
        public List<BbqSeasoningType> bbqSeasoningTypes;

        //放置时间
        public int putTime;

        public ParkBbqFoodData()
        {
            bbqSeasoningTypes = new List<BbqSeasoningType>();
        }

        public ParkBbqFoodData(BbqType type, BbqAreaType areaType)
        {
            bbqType = type;
            bbqAreaType = areaType;
            bbqSeasoningTypes = new List<BbqSeasoningType>();
            UpdateTime();
            // The order matters: putTime must be set before the name is built, since the name ends
            // with it.
            foodName = string.Format("{0}{1}", bbqType, putTime);
        }
       
        /// <summary>
        /// Adds a seasoning at most once; a repeated type is ignored, so list order is first-added
        /// order.
        /// </summary>
        public void SetSeasoningTypes(BbqSeasoningType seasoningType)
        {
            if (bbqSeasoningTypes.Contains(seasoningType))
            {
                return;
            }
            bbqSeasoningTypes.Add(seasoningType);
        }

        public void UpdateTime()
        {
            putTime = ChineseCharacterUtility.ConvertDateTimeInt(System.DateTime.Now);
        }

        /// <summary>
        /// Does not assign foodName. It returns the name for the current bbqType and putTime, so
        /// after a later UpdateTime the result differs from foodName.
        /// </summary>
        public string SetName()
        {
            return bbqType.ToString() + putTime.ToString();
        }
    }
}
