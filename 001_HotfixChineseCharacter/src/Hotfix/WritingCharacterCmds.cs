/*
 * Event keys for character writing. They cover stroke start and completion, switching the writing
 * type and its button, hiding the pen and playing feedback for general, free and plain writing,
 * auto-writing, saving radical textures and finishing a radical.
 */
namespace Hotfix
{
    /// <summary>
    /// Values are the lowercased class prefix plus an event name; the CHANGE_WRITING_TYPE value
    /// spells writting, so code that retypes the string instead of using the constant would not
    /// match it.
    /// </summary>
    public static class WritingCharacterCmds
    {
            //跳出应用
            public const string STOP_OPEN_PROLOGUE = "writingcharactercmds_stop_open_prologue";   
        
            // 一个笔顺开始写
            public const string CHARACTER_STROKEN_START = "writingcharactercmds_character_stroken_start";

            // 笔触完成，进行下一个
            public const string WRITING_TRUE_CALL_BACK = "writingcharactercmds_writing_true_call_back";

            // 切换
            public const string CHANGE_WRITING_TYPE = "writingcharactercmds_change_writting_type";

            // 显示或隐藏切换按钮
            public const string IS_SHOW_WRITE_TYPE_BUTTON = "writingcharactercmds_is_show_write_type_button";

            public const string GENERAL_WRITING_HIDE_PEN = "writingcharactercmds_general_writing_hide_pen";

            // 反馈界面开始播放
            public const string GENERAL_AUTO_PLAY_FEED_BACK = "writingcharactercmds_general_auto_play_feed_back";

            // 字拼写完成
            public const string GENERAL_AUTO_WRITE_WORD_FINISH = "writingcharactercmds_general_auto_write_word_finish";

            
            // 自由书写（不限格）隐藏笔
            public const string FREE_WRITING_HIDE_PEN = "writingcharactercmds_free_writing_hide_pen";

            /// <summary>
            /// Three hide-pen keys exist, general, free and this plain one, each a separate string.
            /// </summary>
            public const string WRITING_HIDE_PEN = "writingcharactercmds_writing_hide_pen";

            // 反馈界面开始播放
            public const string AUTO_PLAY_FEED_BACK = "writingcharactercmds_auto_play_feed_back";

            public const string AUTO_WRITE_WORD_FINISH = "writingcharactercmds_auto_write_word_finish";
            
            // 字拼写完成
            public const string AUTO_WRITE_ALL = "writingcharactercmds_auto_write_all";
    
            // 保存带偏旁非格子状态字的tex到字典中
            public const string FREE_SAVE_WRITE_WORD_TEX = "writingcharactercmds_free_save_write_word_tex";

            // 写完一个偏旁
            public const string WRITE_COMPLETE_RADICAL = "writingcharactercmds_write_complete_radical";


    
    }
}
