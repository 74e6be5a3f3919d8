/*
 * Command names for screen adaptation of the scene camera and the UI, including change and
 * safe-area-change notifications.
 */
namespace Hotfix {
    public static class ScreenAdaptiveCmds {

        public const string ADAPT_SCENE_CAMERA = "screenadaptivecmds_adapt_scene_camera";

        public const string ADAPT_UI = "screenadaptivecmds_adapt_ui";

        public const string ADAPT_CHANGE_UI = "screenadaptivecmds_adapt_change_ui";

        public const string ADAPT_CHANGE = "screenadaptivecmds_adapt_change";

        public const string ADAPT_SAFE_AREA_CHANGED = "screenadaptivecmds_adapt_safe_area_changed";
    }
}
