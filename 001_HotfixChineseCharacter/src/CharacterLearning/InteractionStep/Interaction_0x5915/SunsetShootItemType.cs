/*
 * Two shootable item kinds with explicit values, 白云 = 0 and 小鸟 = 1.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5915
{
    public enum SunsetShootItemType
    {
        白云=0,
        小鸟=1,
        
    }
}
