/*
 * Adds to ZouGameControl a FindOutside method that takes an outer parent and leaves its body
 * empty.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8d70
{
    public partial class ZouGameControl
    {
        public void FindOutside(Transform outParent)
        {
        }
    }
}
