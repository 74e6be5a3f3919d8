/*
 * Adds a public FindOutside method taking a parent transform; its body does no work.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
    public partial class PutFlowerInVaseControl
    {
        public void FindOutside(Transform outParent)
        {
            
        }
    }
}
