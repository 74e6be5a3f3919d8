/*
 * Defines the string keys for supermarket camera messages. They cover a general key for scene
 * objects, paired open and close keys for the lock that stops camera dragging, limit updates, drag
 * progress and completion, entering and leaving the cashier view and the cash part, finishing the
 * move outside, and repositioning the camera.
 */
namespace Hotfix
{
    /// <summary>
    /// Ten of the twelve values start with hlsupermarketcameracmds_. CAMERA_DRAGING and
    /// CAMERA_DRAG_OVER instead hold hlhousecameracmds_camera_draging and
    /// hlhousecameracmds_camera_drag_over, so any code matching those two must use exactly these
    /// strings and not the supermarket prefix.
    /// </summary>
    public static class HlSuperMarketCameraCmds
    {
        /// <summary>
        /// 相机(用于场景中对象直接发送消息)
        /// </summary>
        public const string HL_SUPER_MARKET_CAMERA = "hlsupermarketcameracmds_hl_super_market_camera";
        /// <summary>
        /// 开启镜头锁状态(此时不能拖动镜头)
        /// </summary>
        public const string OPEN_CAMERA_LOCK_STATE = "hlsupermarketcameracmds_open_camera_lock_state";
        /// <summary>
        /// 关闭镜头锁状态
        /// </summary>
        public const string CLOSE_CAMERA_LOCK_STATE = "hlsupermarketcameracmds_close_camera_lock_state";
        /// <summary>
        /// 更新相机约束
        /// </summary>
        public const string UPDATE_CAMERA_LIMIT = "hlsupermarketcameracmds_update_camera_limit";
        /// <summary>
        /// 相机被拖动中
        /// </summary>
        public const string CAMERA_DRAGING = "hlhousecameracmds_camera_draging";
        /// <summary>
        /// 相机被拖动完成
        /// </summary>
        public const string CAMERA_DRAG_OVER = "hlhousecameracmds_camera_drag_over";
        /// <summary>
        /// 进入收银台镜头
        /// </summary>
        public const string ENTER_CASHIER_CAMERA = "hlsupermarketcameracmds_enter_cashier_camera";
        /// <summary>
        /// 退出收银台镜头
        /// </summary>
        public const string EXIT_CASHIER_CAMERA = "hlsupermarketcameracmds_exit_cashier_camera";
        /// <summary>
        /// 镜头移动到外面移动完成
        /// </summary>
        public const string MOVE_OUT_SIDE_FINISH = "hlsupermarketcameracmds_move_out_side_finish";
        /// <summary>
        /// 重新定位镜头位置
        /// </summary>
        public const string RESET_CAMERA_POS = "hlsupermarketcameracmds_reset_camera_pos";
        /// <summary>
        /// 进入收银台
        /// </summary>
        public const string ENTER_CASH_PART = "hlsupermarketcameracmds_enter_cash_part";
        /// <summary>
        /// 退出收银台
        /// </summary>
        public const string EXIT_CASH_PART = "hlsupermarketcameracmds_exit_cash_part";
    }
}
