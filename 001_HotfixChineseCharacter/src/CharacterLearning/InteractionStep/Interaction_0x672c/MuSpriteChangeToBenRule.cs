/*
 * Holds three plain public values: an interval, a duration and a target count.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672c
{
    public class MuSpriteChangeToBenRule
    {
        public float interval;
        public float duration;
        public int targetCount;
    }
}
