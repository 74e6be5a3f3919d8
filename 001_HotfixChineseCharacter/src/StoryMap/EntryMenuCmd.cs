/*
 * Holds notification names for the entry menu. StoryMapUIEntryManageBlock sends them when it
 * registers, slides the corner UI in or out, kills its tweens and leaves the parent center.
 * Listeners match on these exact string values.
 */
namespace Hotfix.ChineseCharacter.StoryMap
{
    public class EntryMenuCmd
    {
        public const string INIT_ENTRY_MENU_BUTTON = "entrycmds_init_entry_menu_button";
        
        public const string SET_RIGHT_DOWN_BUTTON = "entrycmds_set_right_down_button";
        
        public const string EXIT_PARENT = "entrycmds_exit_parent";
        
        public const string MOVE_IN = "entrycmds_move_in";
        
        public const string MOVE_OUT = "entrycmds_move_out";
        
        public const string KILL_MOVE_TWEEN = "entrycmds_kill_move_tween";
        
        public const string BRIDGE_CMD_ENTRY_BUTTON = "entrycmds_bridge_entry_button";
        
        public const string CHANGE_WINDOWS = "entrycmds_change_windows";
        
        public const string CHANGE_DEFAULT = "entrycmds_change_default";
    }
}
