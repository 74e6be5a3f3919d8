namespace Hotfix
{
/// <summary>
/// 哨面金山命令参数
/// </summary>
public static class GoldsMountainCmds
{
    /// <summary>
    /// 更新掉落序列
    /// </summary>
    public const string UPDATE_FALL_SEQ = "mapcmds_update_fall_seq";

    /// <summary>
    /// 实例黄金
    /// </summary>
    public const string INSTANCE_GOLD_MOUNTAIN = "goldsmountaincmds_instance_gold_mountain";
}
}
