/*
 * Holds message keys for screen input: keys that register listeners for press, release and 2D
 * drag, TV-only variants of the press and release registrations, and keys sent when a press,
 * release, 2D press, 2D drag or 2D drag end is triggered.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning {
    public static class ScreenDownCmds
    {
        /// <summary>
        /// 按下和起来的监听
        /// </summary>
        public const string REGISTER_DOWN_SCREEN_EVENT = "screendowncmds_register_down_screen_event";
        /// <summary>
        /// Release counterpart of REGISTER_DOWN_SCREEN_EVENT.
        /// </summary>
        public const string REGISTER_UP_SCREEN_EVENT = "screendowncmds_register_up_screen_event";
        public const string REGISTER_DRAG_SCREEN_EVENT_2D = "screendowncmds_register_drag_screen_event_2d";
        //仅适用于TV的监听模式
        public const string REGISTER_DOWN_SCREEN_EVENT_TV_ENTER = "screendowncmds_register_down_screen_event_tv_enter";
        /// <summary>
        /// Release counterpart of the TV-only press registration above.
        /// </summary>
        public const string REGISTER_UP_SCREEN_EVENT_TV_ENTER = "screendowncmds_register_up_screen_event_tv_enter";
        /// <summary>
        /// 按下和起来发送的句柄
        /// </summary>
        public const string DOWN_SCREEN_EVENT_TRIGGERED = "screendowncmds_down_screen_event_triggered";
        public const string UP_SCREEN_EVENT_TRIGGERED = "screendowncmds_up_screen_event_triggered";

        /// <summary>
        /// 2D counterpart of DOWN_SCREEN_EVENT_TRIGGERED.
        /// </summary>
        public const string DOWN_SCREEN_EVENT_2D_TRIGGERED = "screendowncmds_down_screen_event_2d_triggered";

        public const string DRAG_SCREEN_EVENT_2D_TRIGGERED = "screendowncmds_drag_screen_event_2d_triggered";
        /// <summary>
        /// Sent when a 2D drag ends, after the drag keys above.
        /// </summary>
        public const string ENDDRAG_SCREEN_EVENT_2D_TRIGGERED = "screendowncmds_enddrag_screen_event_2d_triggered";
    }
}
