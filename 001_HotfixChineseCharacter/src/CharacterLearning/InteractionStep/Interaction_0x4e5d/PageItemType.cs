namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e5d
{
    /// <summary>
    /// The page items of this interaction, by their sibling index under PageItems.
    /// </summary>
    public enum PageItemType
    {
        提示,
        回退
    }
}
