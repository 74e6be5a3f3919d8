namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 剧情过关视频类型
    /// </summary>
    public enum EnterStoryVideoType
    {
        /// <summary>
        /// 播放课视频
        /// </summary>
        课程,

        /// <summary>
        /// 播放开场动画视频
        /// </summary>
        开场动画,

        /// <summary>
        /// 播放结束动画视频
        /// </summary>
        结束动画
    }
}
