/*
 * Command names for the skip table: skipping, opening a search mask, refreshing, exiting or
 * closing the table, closing the stage, playing a word, and a slidable word view with its close.
 */
namespace Hotfix {
    public static class SkipTableCmds {

        public const string SKIP_TABLE = "skiptablecmds_skip_table";

        public const string OPEN_SEARCH_MASK = "skiptablecmds_open_search_mask";

        public const string REFRESH_TABLE = "skiptablecmds_refresh_table";

        public const string EXIT_TABLE = "skiptablecmds_exit_table";

        public const string CLOSE_TABLE = "skiptablecmds_close_table";

        public const string CLOSE_STAGE = "skiptablecmds_close_stage";

        public const string PLAY_WORD = "skiptablecmds_play_word";
        
        /// <summary>
        /// Pairs with CLOSE_SLIDABLE below.
        /// </summary>
        public const string SLIDABLE_WORD = "skiptablecmds_slidable_word";
        
        public const string CLOSE_SLIDABLE = "skiptablecmds_close_slidable";
        
    }
}
