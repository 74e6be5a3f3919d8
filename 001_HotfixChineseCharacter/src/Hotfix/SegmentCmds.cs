/*
 * Command names for a segment: sprite island display and its fly-out effect, a tips image, word
 * clip playback, stage progress and the background camera.
 */
namespace Hotfix {
    public static class SegmentCmds {

        public const string SHOW_SPRITE_ISLAND = "segmentcmds_show_sprite_island";

        public const string SHOW_SPRITE_ISLAND_FLY_OUT_EFFECT = "segmentcmds_show_sprite_island_fly_out_effect";

        /// <summary>
        /// This value and the next two start with opengiftcommoncmds_, not segmentcmds_, so they
        /// are matched under that prefix.
        /// </summary>
        public const string TIPS_IMAGE_BUTTON_SWITCH = "opengiftcommoncmds_tips_image_button_switch";

        public const string SET_TIPS_IMAGE_INFO = "opengiftcommoncmds_set_tips_image_info";

        public const string PLAY_WORD_CLIP = "opengiftcommoncmds_play_word_clip";
        
        public const string PROGRESS_UP = "segmentcmds_progress_up"; //阶段进度也加一
        
        public const string SET_BACKGROUND_CAMERA_ACTIVE = "segmentcmds_set_background_camera_active";
    }
}
