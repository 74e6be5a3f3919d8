/*
 * Holds challenge-tower state: a first-game flag, the boss's HP and index, the completed floor and
 * two lists of sprite names. CheckData repairs a loaded instance back to the constructor's
 * defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Main;
using Hotfix.ChineseCharacter.Table;

namespace Hotfix.ChineseCharacter
{
    public class ChallengeTowerData
    {
        public int isFirstTowerGame;
        public int towerBossHp;
        public int towerBossIndex;
        public int towerCompleteFloor;
        public List<string> showSprites;
        public List<string> deadSprites;
        
        public ChallengeTowerData()
        {
            isFirstTowerGame = 0;
            towerBossHp = 0;
            towerBossIndex = 0;
            towerCompleteFloor = 1;
            showSprites = new List<string>();
            deadSprites = new List<string>();
        }

        /// <summary>
        /// Recreates any null list and turns a completed floor of 0 into 1, so 1 is the lowest
        /// floor after the check.
        /// </summary>
        public void CheckData()
        {
            if (showSprites == null)
            {
                showSprites = new List<string>();
            }

            if (deadSprites == null)
            {
                deadSprites = new List<string>();
            }

            if (towerCompleteFloor == 0)
            {
                towerCompleteFloor = 1;
            }
        }
    }
}
