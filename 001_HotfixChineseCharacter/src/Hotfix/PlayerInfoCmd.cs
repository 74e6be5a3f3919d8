/*
 * Five const string identifiers for showing, hiding, requesting and accepting a player info
 * widget, and for moving a flower. All use the _segmentcmds_ prefix shared with
 * LessonInfoTitleCmd.
 */
using XPI;

namespace Hotfix
{
    public static class PlayerInfoCmd
    {
        public const string SHOW_PLAYER_INFO = "_segmentcmds_show_player_info";
        
        public const string HIDE_PLAYER_INFO = "_segmentcmds_hide_player_info";
        
        public const string REQUEST_PLAYER_INFO_WIDGET = "_segmentcmds_request_player_info_widget";

        public const string ACCEPT_PLAYER_INFO_WIDGET = "_segmentcmds_accept_player_info_widget";

        public const string MOVE_FLOWER = "_segmentcmds_move_flower";
        

    }
}
