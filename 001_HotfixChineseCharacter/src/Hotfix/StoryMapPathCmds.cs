/*
 * Command names for the story map path: clicking a checkpoint or a boss, checkpoint download
 * completion, the selected word board, a cheat effect, and a television cursor.
 */
namespace Hotfix {
    public static class StoryMapPathCmds {

        public const string CLICK_CHECKPOINT = "storymappathcmds_click_checkpoint";

        public const string CLICK_BOSS = "storymappathcmds_click_boss";
        
        /// <summary>
        /// From here on, values use the storymapcmds_ prefix instead of storymappathcmds_, so they
        /// are matched under that text.
        /// </summary>
        public const string CHECKPOINT_DOWNLOAD_DONE = "storymapcmds_checkpoint_download_done";

        public const string SHOW_SELECTED_WORD_BOARD = "storymapcmds_show_selected_word_board";
        
        //作弊展示转盘特效
        public const string CHEAT_SHOW_SPRITE_BOX_EFFECT = "storymapcmds_cheat_show_sprite_box_effect";

        //展示电视的光标过渡动画
        public const string SHOW_TELEVISION_CURSOR = "storymapcmds_show_television_cursor";
    }
}
