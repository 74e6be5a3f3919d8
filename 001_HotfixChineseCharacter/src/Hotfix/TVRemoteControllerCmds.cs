/*
 * Command names for TV remote-control navigation. They register buttons one at a time or in
 * groups, and manage manifests that can be added, removed, opened, closed or cleared. They also
 * set default and cursor-default items, item configs, navigation mode, wrap-around, navigation
 * dots, cursor rotation at edges, and the cursor lock. Every add command has a matching remove
 * command.
 */
namespace Hotfix{
    //遥控器相关指令
    public static class TVRemoteControllerCmds{
        

        // 遥控器船舶按钮
        public const string ADD_BUTTON = "tvremotecontrollercmds_add_button";
        
        /// <summary>
        /// Counterpart of ADD_BUTTON.
        /// </summary>
        public const string REMOVE_BUTTON = "tvremotecontrollercmds_remove_button";
        
        public const string ADD_BUTTONS = "tvremotecontrollercmds_add_buttons";
        
        public const string REMOVE_BUTTONS = "tvremotecontrollercmds_remove_buttons";

        // 存放在遥控器上的清单
        public const string ADD_MANIFEST = "tvremotecontrollercmds_add_manifest";
        
        public const string REMOVE_MANIFEST = "tvremotecontrollercmds_remove_manifest";
        
        public const string OPEN_MANIFEST = "tvremotecontrollercmds_open_manifest";
        
        public const string CLOSE_MANIFEST = "tvremotecontrollercmds_close_manifest";
        
        /// <summary>
        /// Clearing is separate from REMOVE_MANIFEST and CLOSE_MANIFEST, and each of the three has
        /// its own string.
        /// </summary>
        public const string CLEAR_MANIFEST = "tvremotecontrollercmds_clear_manifest";
        
        public const string SET_DEFAULT_ITEM = "tvremotecontrollercmds_set_default_item";
        
        /// <summary>
        /// A distinct string from SET_DEFAULT_ITEM.
        /// </summary>
        public const string SET_CURSOR_DEFAULT_ITEM = "tvremotecontrollercmds_set_cursor_default_item";
        
        // 遥控器节点移动到指定的物体上
        public const string ADD_ITEM_CONFIG = "tvremotecontrollercmds_add_item_config";
        
        public const string REMOVE_ITEM_CONFIG = "tvremotecontrollercmds_remove_item_config";
        
        public const string SET_NAVIGATION_MODE = "tvremotecontrollercmds_set_navigation_mode";
        
        /// <summary>
        /// The value spells warp_around while the field reads WRAP; only the value is matched.
        /// </summary>
        public const string SET_WRAP_AROUND = "tvremotecontrollercmds_set_warp_around";
        
        public const string SET_NAVIGATION_DOT = "tvremotecontrollercmds_set_navigation_dot";

        public const string SET_MEMBER_AUTO_ROTATE_CURSOR_AT_EDGE = "tvremotecontrollercmds_set_member_auto_rotate_cursor_at_edge";

        //设置光标的旋转
        public const string SET_CURSOR_LOCK_CONFIG = "tvremotecontrollercmds_set_cursor_lock_config";
        
    }

}
