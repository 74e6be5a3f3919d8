/*
 * Lists pouring links, with Null as zero for no link.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51fa
{
    public enum LinkType
    {
        Null,
        倒牛奶,
        倒果酱,
        倒糖果,
    }
}
