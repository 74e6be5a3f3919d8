namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6708
{
    /// <summary>
    /// Unit factors for the step's timings, which are written in milliseconds.
    /// </summary>
    public static class ConstDefine
    {
        public const float MILLISECOND_TO_SECOND_FLOAT = 0.001f;
    }
}
