/*
 * Three juice kinds where Tpye1 is 0, Tpye2 is 1 and Tpye3 is 2.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public enum WriteJuiceType 
    {
        Tpye1,
        Tpye2,
        Tpye3,
    }
}
