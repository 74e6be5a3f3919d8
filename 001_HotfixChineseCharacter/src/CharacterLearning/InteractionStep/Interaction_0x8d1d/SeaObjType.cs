/*
 * Sea object kinds implicitly numbered Shellfish = 0, Starfish = 1, Crab = 2.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8d1d
{
    //海鲜的类型
    public enum SeaObjType
    {
        Shellfish,
        Starfish,
        Crab,
    }
}
