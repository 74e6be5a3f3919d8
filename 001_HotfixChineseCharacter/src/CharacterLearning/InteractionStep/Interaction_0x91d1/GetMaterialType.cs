/*
 * Material kinds: Gold = 0, Bomb = 1, Battery = 2.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91d1
{
    public enum GetMaterialType
    {
        Gold = 0,
        
        Bomb = 1,
        
        Battery = 2
    }
}
