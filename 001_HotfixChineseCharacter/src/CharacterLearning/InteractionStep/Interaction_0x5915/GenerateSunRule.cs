/*
 * A plain settings holder with defaults of target count 3, interval 1.2 and speed 1, and no
 * behavior.
 */
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5915
{
    public class GenerateSunRule
    {
        public int targetCount = 3;
        public float interval = 1.2f;
        public float speed = 1f;

        public GenerateSunRule()
        {
        }
    }
}
