/*
 * Lists ski obstacle kinds, and declares a delegate that maps a UnityEngine Transform to its
 * ObstacleForSkiItem.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x524d
{
    public enum ObstacleForSkiType
    {
        Rock,
        LittleStone,
        Bush,
        Snow,
        Moon
    }
    public delegate ObstacleForSkiItem GetItemByTrnsformAction(Transform trans);
}
