/*
 * String keys for the house camera: its entry key, dragging and drag end, limit updates, and
 * turning lock on or off. HlParkCameraCmds uses the same constant names, but the
 * hlhousecameracmds_ prefix keeps every value different.
 */
namespace Hotfix
{

public static class HlHouseCameraCmds
{
    public const string HL_HOUSE_CAMERA = "hlhousecameracmds_hl_house_camera";
    public const string CAMERA_DRAGING = "hlhousecameracmds_camera_draging";
    public const string CAMERA_DRAG_OVER = "hlhousecameracmds_camera_drag_over";
    public const string UPDATE_CAMERA_LIMIT = "hlhousecameracmds_update_camera_limit";
    public const string OPEN_CAMERA_LOCK_STATE = "hlhousecameracmds_open_camera_lock_state";
    public const string CLOSE_CAMERA_LOCK_STATE = "hlhousecameracmds_close_camera_lock_state";
}
}
