/*
 * Counters and flags for the swimming game. enterTime starts at -1, the Complete methods set their
 * flags to 1, and ResetData changes nothing and returns 0.
 */
using UnityEngine;
using App.Main;

namespace Hotfix.ChineseCharacter
{
    public class SwimmingGameData
    {
        public int enterCount;
        public int finishCount;
        public int hasPutSpriteGuide;
        public int hasDragGameGuide;
        public long enterTime;

        public int getToolToday;
        public int hasShowNextToolPanel;

        public SwimmingGameData()
        {
            enterTime = -1;
            finishCount = 0;
            getToolToday = 0;
            hasShowNextToolPanel = 0;
        }

        public void UpdateFinishCount()
        {
            finishCount += 1;
        }

        public void UpdateEnterCount()
        {
            enterCount += 1;
        }

        public int ResetData()
        {
            return 0;
        }

        public void CompletePutSpriteGuide()
        {
            hasPutSpriteGuide = 1;
        }

        public void CompleteDragDragonBoatGuide()
        {
            hasDragGameGuide = 1;
        }
        
        public void CompleteHasShowNextToolPanel()
        {
            hasShowNextToolPanel = 1;
        }
    }
}
