/*
 * Command names for story map popups: opening settings and a renew UI, checking map UI additions
 * and the head icon, and downloading additions.
 */
namespace Hotfix {
    public static class StoryMapPopupCmds {

        public const string OPEN_SET = "storymappopupcmds_open_set";

        public const string OPEN_RENEW_UI = "storymappopupcmds_open_renew_ui";

        public const string CHECK_MAP_UI_ADDITION = "storymappopupcmds_check_map_ui_addition";
        
        public const string CHECK_MAP_UI_HEADICON = "storymappopupcmds_check_map_ui_headicon";

        /// <summary>
        /// Starting the download and finishing it are separate commands.
        /// </summary>
        public const string DOWNLOAD_MAP_UI_ADDITION = "storymappopupcmds_download_map_ui_addition";

        public const string DOWNLOAD_MAP_UI_ADDITION_FINISH = "storymappopupcmds_download_map_ui_addition_finish";

    }
}
