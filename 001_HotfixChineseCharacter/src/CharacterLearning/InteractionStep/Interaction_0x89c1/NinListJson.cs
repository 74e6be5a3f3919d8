/*
 * Holds three Vector3 point arrays, one field for each map index 0 to 2.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x89c1
{
    public partial class NinListJson
    {
        public Vector3[] map0;
        public Vector3[] map1;
        public Vector3[] map2;
    }
}
