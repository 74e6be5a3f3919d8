/*
 * Lists the animation states of F, with None declared last.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ed6
{
    /// <summary>
    /// F的状态设置
    /// </summary>
    public enum FAniState
    {
        蹲下,
        蹲下待机,
        站立待机,
        None
    }
}
