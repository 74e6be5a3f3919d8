/*
 * Strokes implicitly numbered in declaration order, from 点 = 0 to 短横 = 7.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5df1
{
    public enum StrokeForJi
    {
        点,横钩,卧钩,捺,竖折弯钩,竖,竖弯钩,短横
    }
}
