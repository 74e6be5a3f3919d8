namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8282
{
    /// <summary>
    /// Asset bundle keys of the step's widgets.
    /// </summary>
    public static class AppAssetAB
    {
        public const string ChineseCharacterLrAB = "z_0x8282.seg/prefab/interaction_0x8282.prefab";
    }
}
