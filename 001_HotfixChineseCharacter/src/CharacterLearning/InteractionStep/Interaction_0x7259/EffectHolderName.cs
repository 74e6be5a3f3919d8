namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7259
{
    /// <summary>
    /// Names of the effect holders that EffectManager shows, plays and hides under a root.
    /// </summary>
    public static class EffectHolderName
    {
        public const string 通用放置提示 = "通用放置提示";
    }
}
