/*
 * Turns a stroke count into a number of juice cups (one to three) and a random list of distinct
 * juice types, one per cup. SetDrinkData has to run before cupNum or drinkTypes are read, and it
 * sets cupNum first because SetDrinkeType reads it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = System.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class MakeDrinkData//制作果汁的数据
    {
        /// <summary>
        /// 杯子数
        /// </summary>
        public int cupNum;

        /// <summary>
        /// 果汁的种类
        /// </summary>
        public List<WriteJuiceType> drinkTypes;
        

        public void SetDrinkData(int strokeCount)
        {
            cupNum = GetDrinkCupNum(strokeCount);
            SetDrinkeType();
        }

        /// <summary>
        /// 根据笔画数获取杯子数
        /// </summary>
        private int GetDrinkCupNum(int strokeCount)
        {
            int num = 1;
            // Thresholds: up to 7 strokes (zero and negatives included) give 1 cup, 8 to 14 give
            // 2, and 15 or more give 3. For example, 10 strokes gives 2 cups.
            if (strokeCount <= 7)
            {
                num = 1;
            }
            else if (strokeCount > 7 && strokeCount <= 14)
            {
                num = 2;
            }
            else
            {
                num = 3;
            }

            return num;
        }

        private void SetDrinkeType()
        {
            // cupNum is a public field, so it may have been set elsewhere; when it is zero or
            // less, drinkTypes is left as it was.
            if (cupNum <= 0)
            {
                return;
            }

            drinkTypes = MultiRangeEnum<WriteJuiceType>(cupNum);
        }

        public List<T> MultiRangeEnum<T>(int count)
        {
            List<T> GroupList = new List<T>((T[])Enum.GetValues(typeof(T)));

            // Asking for more values than the enum has returns null, so drinkTypes can end up
            // null.
            if (GroupList.Count < count)
            {
                return null;
            }

            List<T> tempList = new List<T>();

            for (int i = 0; i < count; i++)
            {
                // Picks without replacement: the integer Random.Range excludes its upper bound,
                // and removing the pick keeps every returned value distinct.
                T randomGroup = GroupList[UnityEngine.Random.Range(0, GroupList.Count)];
                tempList.Add(randomGroup);
                GroupList.Remove(randomGroup);
            }

            return tempList;
        }
    }
}
