// ReSharper disable once CheckNamespace
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x957f
{

    /// <summary>
    /// Six colours with explicit values 0 to 5, in declaration order.
    /// </summary>
    public enum LongJeanType
    {
        蓝色 = 0,
        蓝绿色 = 1,
        深绿 = 2,
        浅绿 = 3,
        橙色 = 4,
        红色 = 5
    }
}
