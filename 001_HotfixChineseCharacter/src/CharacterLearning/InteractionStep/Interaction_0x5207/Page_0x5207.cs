namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5207
{
    /// <summary>
    /// The page items of this interaction.
    /// </summary>
    public static class Page_0x5207
    {
        /// <summary>
        /// The belt background frames, by their sibling index under PageItems.
        /// </summary>
        public enum 传送带背景
        {
            绿框,
            粉红框,
            橙框,
            黄框,
            紫框,
            桃红框,
            橙框0,
            蓝框,
            橙框1
        }
    }
}
