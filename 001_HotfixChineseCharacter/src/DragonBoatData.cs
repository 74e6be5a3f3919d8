/*
 * Serializable counters and guide flags for the dragon boat game. The counters grow by one per
 * call, and each Complete method sets its flag to 1.
 */
using System;
using UnityEngine;
using App.Main;

namespace Hotfix.ChineseCharacter
{
    [Serializable]
    public class DragonBoatData
    {
        public int enterCount;
        public int finishCount;
        public int hasPaintGuide;
        public int hasPutSpriteGuide;
        public int hasDragDragonBoatGuide;

        public DragonBoatData()
        {
            finishCount = 0;
        }

        public void UpdateFinishCount()
        {
            finishCount += 1;
        }

        public void UpdateEnterCount()
        {
            enterCount += 1;
        }

        /// <summary>
        /// Returns 1 only if there was a finish count to clear; for example, finishCount 3 becomes
        /// 0 and returns 1, while 0 stays 0 and returns 0.
        /// </summary>
        public int ResetData()
        {
            if (finishCount > 0)
            {
                finishCount = 0;
                return 1;
            }
            return 0;
        }
        
        public void CompletePaintGuide()
        {
            hasPaintGuide = 1;
        }
        
        public void CompletePutSpriteGuide()
        {
            hasPutSpriteGuide = 1;
        }

        public void CompleteDragDragonBoatGuide()
        {
            hasDragDragonBoatGuide = 1;
        }
    }
}
