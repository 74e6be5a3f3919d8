namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    /// <summary>
    /// Book pages this lesson inserts (loaded by member name, as P001BookPageName's are). The
    /// lesson's prefabs use none, so there is no member.
    /// </summary>
    public enum P002BookPageName
    {
    }
}
