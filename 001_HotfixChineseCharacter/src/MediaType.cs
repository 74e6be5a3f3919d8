namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 媒体配置类别
    /// </summary>
    public enum MediaType
    {
        奇妙汉字,
    }
}
