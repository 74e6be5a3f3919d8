namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// Strictness of the read-aloud evaluation, saved as the baby's ReadingLevel: 0 loose,
    /// 1 standard, 2 strict (the values ReadEvaluationSettingWidget.SetChooseType and the parent
    /// center's SetAsrWidget toggles use).
    /// </summary>
    public enum AsrLevel
    {
        Loose = 0,
        Standard = 1,
        Strict = 2
    }
}
