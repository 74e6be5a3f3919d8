/*
 * Drag directions implicitly numbered Right = 0 through All = 6.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x95e8
{
    public enum DragDirection
    {
        Right, Left, Up, Down, Horizontal, Vertical, All
    }
}
