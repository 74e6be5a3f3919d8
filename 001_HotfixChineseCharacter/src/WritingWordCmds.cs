namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Message ids for the writing screen; each string must stay distinct from every other id.
    /// </summary>
    public static class WritingWordCmds
    {
        /// <summary>
        /// 开始单个汉字的书写
        /// </summary>
        public const string WRITING_WORD = "writingwordcmds_writing_word";
        /// <summary>
        /// 在书写界面加载完成后，发送给书写界面刷新书写数据
        /// </summary>
        public const string LOAD_READY = "writingwordcmds_load_ready";

        /// <summary>
        /// 复制transform信息
        /// </summary>
        public const string SET_PEN = "writingwordcmds_set_pen";
        /// <summary>
        /// 当有copytransform的笔画的设置，开始书写
        /// </summary>
        public const string START_WRITE = "writingwordcmds_start_write";
        /// <summary>
        /// 当除第一笔之外的笔画书写完成
        /// </summary>
        public const string FINISH_STROKE = "writingwordcmds_finish_stroke";
        /// <summary>
        /// 当有前置笔画时每画完一笔
        /// </summary>
        public const string DRAW_STROKE = "writingwordcmds_draw_stroke";
    }
}
