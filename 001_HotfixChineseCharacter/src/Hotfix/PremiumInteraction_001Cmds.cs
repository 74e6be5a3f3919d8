namespace Hotfix {
    /// <summary>
    /// Name of the message that reports the timeline of this interaction has finished playing.
    /// </summary>
    public static class PremiumInteraction_001Cmds {
        // 时间轴播完
        // 操作目标：timeline = 时间轴
        // 交互动词：完成 = complete
        public const string TIME_LINE_COMPLETE = "premiuminteraction_001cmds_time_line_complete";
    }
}
