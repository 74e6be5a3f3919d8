namespace Hotfix
{
/// <summary>
///  地图相关相机参数名
/// </summary>
public static class CamerasCmds
{
    /// <summary>
    ///  替换地图相机提供的交互相机
    /// </summary>
    public const string CHANGE_OVER_CAM = "camerascmds_change_over_cam";
    
    /// <summary>
    ///  锁定地图相机位置到车辆上
    /// </summary>
    public const string LOCKCAMERAPOS = "camerascmds_lock_camera_pos";
    
    /// <summary>
    ///  解锁地图相机位置
    /// </summary>
    public const string UNLOCKCAMERAPOS = "camerascmds_unlock_camera_pos";

    /// <summary>
    ///  设置地图相机阻尼时长
    /// </summary>
    public const string SET_CAM_BLEND_TIME = "camerascmds_set_cam_blend_time";

    /// <summary>
    ///  地图相机震动
    /// </summary>
    public const string SHAKE_CAMERA = "camerascmds_shake_camera";
    
    /// <summary>
    ///  开启道具箱相机
    /// </summary>
    public const string ENABLE_PROP_CAM = "camerascmds_enable_prop_cam";

    /// <summary>
    ///  取消道具箱相机
    /// </summary>
    public const string DISABLE_PROP_CAM = "camerascmds_disable_prop_cam";
    
    /// <summary>
    ///  开启第九关相机
    /// </summary>
    public const string ENABLE_LAYER_NINE_CAM = "camerascmds_enable_layer_nine_cam";

    /// <summary>
    ///  取消开启第九关相机
    /// </summary>
    public const string DISABLE_LAYER_NINE_CAM = "camerascmds_disable_layer_nine_cam";

    /// <summary>
    ///  开启开始镜头相机
    /// </summary>
    public const string ENABLE_START_CAM = "camerascmds_enable_start_cam";

    /// <summary>
    ///  取消开始镜头相机
    /// </summary>
    public const string DISABLE_START_CAM = "camerascmds_disable_start_cam";
    
    /// <summary>
    ///  开启解锁区域轨迹特写相机
    /// </summary>
    public const string ENABLE_UNLOCKAREA_CAM = "camerascmds_enable_unlockarea_cam"; 
    
    /// <summary>
    ///  取消解锁区域轨迹特写相机
    /// </summary>
    public const string DISABLE_UNLOCAAREA_CAM = "camerascmds_disable_unlockarea_cam"; 
    
    /// <summary>
    ///  开启创意工坊地图中用车辆旋转值捡黄金相机
    /// </summary>
    public const string ROTATE_Y_VALUE = "camerascmds_rotate_y_value"; 
    
    /// <summary>
    ///  进障碍物相机
    /// </summary>
    public const string ENTER_OBSTACLE = "camerascmds_enter_obstacle"; 
    
    /// <summary>
    ///  退出障碍物相机
    /// </summary>
    public const string EXIT_OBSTACLE = "camerascmds_exit_obstacle"; 
    
    /// <summary>
    ///  开启解锁道具相机
    /// </summary>
    public const string SHOW_GET_PROP_CAM = "camerascmds_show_get_prop_cam";
}
}
