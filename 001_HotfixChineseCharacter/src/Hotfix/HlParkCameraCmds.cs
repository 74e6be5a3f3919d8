/*
 * String keys for the park camera: its entry key, dragging and drag end, limit updates, and
 * turning lock on or off. The hlparkcameracmds_ prefix keeps each value apart from the same-named
 * constants in HlHouseCameraCmds.
 */
namespace Hotfix
{

public static class HlParkCameraCmds
{
    public const string HL_PARK_CAMERA = "hlparkcameracmds_hl_park_camera";
    public const string CAMERA_DRAGING = "hlparkcameracmds_camera_draging";
    public const string CAMERA_DRAG_OVER = "hlparkcameracmds_camera_drag_over";
    public const string UPDATE_CAMERA_LIMIT = "hlparkcameracmds_update_camera_limit";
    public const string OPEN_CAMERA_LOCK_STATE = "hlparkcameracmds_open_camera_lock_state";
    public const string CLOSE_CAMERA_LOCK_STATE = "hlparkcameracmds_close_camera_lock_state";
}
}
