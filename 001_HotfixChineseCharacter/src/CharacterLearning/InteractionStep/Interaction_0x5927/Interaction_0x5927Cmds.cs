/*
 * Size and colour enums for this interaction: elves have four sizes, and macarons have three
 * colours and three sizes, all numbered from 0.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5927
{
    public enum ElfSizeType
    {
        Small    = 0,
        
        Center   = 1,
        
        Big       = 2,

        Huge       = 3,
    }

    public enum MacaronColorType
    {
        Green = 0,
        Red = 1,
        Blue = 2,
        
    }

    public enum MacoronsSizeType
    {
        Small = 0,
        Center = 1,
        Big = 2,
        
    }
}
