/*
 * Command names for scene camera control: placing or moving the camera to a point, to the original
 * point or to the origin, shaking it, switching the main, prop and up-UI cameras on and off, a
 * mask, ordering the up-UI camera against the UI, and following a target.
 */
namespace Hotfix {
    public static class SceneCameraCmds {

        /// <summary>
        /// SET_ and MOVE_ variants exist as separate strings for a given point and for the original
        /// point, but the zero point has only a MOVE_ command.
        /// </summary>
        public const string SET_TO_POINT = "scenecameracmds_set_to_point";

        //设置视角点和方向
        public const string SET_TO_POS_AND_ROTATION = "scenecameracmds_set_to_pos_and_rotation";

        public const string MOVE_TO_POINT = "scenecameracmds_move_to_point";

        public const string SHACK_CAMERA = "scenecameracmds_shack_camera";

        public const string ENABLE_MAIN_CAMERA = "scenecameracmds_enable_main_camera";

        public const string DISABLE_MAIN_CAMERA = "scenecameracmds_disable_main_camera";

        public const string ENABLE_PROP_CAMERA = "scenecameracmds_enable_prop_camera";

        public const string DISABLE_PROP_CAMERA = "scenecameracmds_disable_prop_camera";

        public const string ENABLE_UP_UI_CAMERA = "scenecameracmds_enable_up_ui_camera";

        public const string DISABLE_UP_UI_CAMERA = "scenecameracmds_disable_up_ui_camera";

        public const string SHOW_MASK = "scenecameracmds_show_mask";

        public const string HIDE_MASK = "scenecameracmds_hide_mask";

        public const string MOVE_TO_ORI_POINT = "scenecameracmds_move_to_ori_point";

        public const string SET_TO_ORI_POINT = "scenecameracmds_set_to_ori_point";

        //移动到原点
        public const string MOVE_TO_ZERO_POINT = "scenecameracmds_move_to_zero_point";

        /// <summary>
        /// Paired with SET_UP_UI_CAMEAR_UP_UI; the two strings set opposite orders of the up-UI
        /// camera relative to the UI.
        /// </summary>
        public const string SET_UP_UI_CAMEAR_UNDER_UI = "scenecameracmds_set_up_ui_camera_under_ui";

        public const string SET_UP_UI_CAMEAR_UP_UI = "scenecameracmds_set_up_ui_camera_up_ui";

        /// <summary>
        /// Paired with CANCEL_FOLLOW_SOMETHING, the command that ends the follow.
        /// </summary>
        public const string SET_FOLLOW_SOMETHING = "scenecameracmds_set_follow_something";

        public const string CANCEL_FOLLOW_SOMETHING = "scenecameracmds_cancel_follow_something";
    }
}
