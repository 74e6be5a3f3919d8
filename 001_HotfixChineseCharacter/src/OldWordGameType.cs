namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 旧字复习玩法 (saved in the review history; 打稻草人 is an older game that comes before the
    /// four current ones, which StorageExtensionDataProxy draws from 跳沙地 on)
    /// </summary>
    public enum OldWordGameType
    {
        打稻草人,
        跳沙地,
        救小滴答,
        爬梯踩怪,
        躲避小熊,
    }
}
