namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 课外拓展模块 (the numbers of the server's extracurricular config, as BabyInfo reads them)
    /// </summary>
    public enum ExtracurricularType
    {
        History = 1,
        Poem = 2,
        Story = 3,
    }
}
