/*
 * Defines the string identifiers for the interaction step. They cover a common option bar, a
 * scroll option bar, a confirm button, the loading and lifecycle of an interaction, an interaction
 * character, book page flipping and several progress bars. The single static class holds only
 * public const strings, each prefixed interactionstepcmds_, so it has no state and no call order.
 * Constants are copied into referencing assemblies at compile time, so an edited value reaches a
 * caller only once that caller is rebuilt. Member names pair up as show/hide, down/drag/up and
 * start/stop, but nothing here enforces those pairings.
 */
using XPI;

namespace Hotfix
{
    /// <summary>
    /// Several values here are a leading part of other values, for example hide_common_option
    /// inside hide_common_option_bar. Only an exact comparison keeps such pairs apart; a StartsWith
    /// test would match both.
    /// </summary>
    public static class InteractionStepCmds
    {
        /// <summary>
        /// Differs from HIDE_COMMON_OPTION_BAR only by the missing _bar suffix, so the two are easy
        /// to confuse but never equal.
        /// </summary>
        public const string HIDE_COMMON_OPTION = "interactionstepcmds_hide_common_option";

        public const string SHOW_COMMON_OPTION_BAR = "interactionstepcmds_show_common_option_bar";

        public const string SHOW_ALL_COMMON_OPTIONS = "interactionstepcmds_show_all_common_options";

        public const string HIDE_COMMON_OPTION_BAR = "interactionstepcmds_hide_common_option_bar";

        public const string SET_COMMON_OPTION_BAR = "interactionstepcmds_set_common_option_bar";

        public const string SHOW_COMMON_BAR_ACTION = "interactionstepcmds_show_common_bar_action";

        /// <summary>
        /// DOWN, DRAG and UP are three distinct values, named for the phases of a pointer press on
        /// a common option item. The scroll group below has its own set with an extra BEGIN_DRAG.
        /// </summary>
        public const string DOWN_COMMON_OPTION_ITEM = "interactionstepcmds_down_common_option_item";

        public const string DRAG_COMMON_OPTION_ITEM = "interactionstepcmds_drag_common_option_item";

        public const string UP_COMMON_OPTION_ITEM = "interactionstepcmds_up_common_option_item";

        public const string MANUAL_OPTION_BACK = "interactionstepcmds_manual_option_back";

        public const string HINT_COMMON_OPTION_ONCE = "interactionstepcmds_hint_common_option_once";

        public const string START_HINT_COMMON_OPTION = "interactionstepcmds_start_hint_common_option";

        public const string STOP_HINT_COMMON_OPTION = "interactionstepcmds_stop_hint_common_option";

        public const string SHAKE_COMMON_OPTION = "interactionstepcmds_shake_common_option";

        public const string SHAKE_COMMON_OPTION_END = "interactionstepcmds_shake_common_option_end";

        public const string COMMON_OPTION_MOVE_BACK = "interactionstepcmds_common_option_move_back";

        /// <summary>
        /// The plural DISABLE/ENABLE_COMMON_OPTIONS and the singular DISABLE/ENABLE_COMMON_OPTION
        /// are four separate values that differ by a trailing s. Each singular value is a leading
        /// part of its plural one.
        /// </summary>
        public const string DISABLE_COMMON_OPTIONS = "interactionstepcmds_disable_common_options";

        public const string ENABLE_COMMON_OPTIONS = "interactionstepcmds_enable_common_options";

        public const string DISABLE_COMMON_OPTION = "interactionstepcmds_disable_common_option";

        public const string ENABLE_COMMON_OPTION = "interactionstepcmds_enable_common_option";

        public const string COMMON_OPTION_BACK_ACTION = "interactionstepcmds_common_option_back_action";

        public const string COMMON_OPTION_HINTED = "interactionstepcmds_common_option_hinted";

        public const string SET_OUT_COMMON_OPTION_BAR = "interactionstepcmds_set_out_common_option_bar";
        
        /// <summary>
        /// Scroll option bar identifiers start here. They mirror the common option bar names but
        /// carry scroll in the text, so a common bar value never equals a scroll bar value.
        /// </summary>
        public const string SHOW_SCROLL_OPTION_BAR = "interactionstepcmds_show_scroll_option_bar";

        public const string HIDE_SCROLL_OPTION_BAR = "interactionstepcmds_hide_scroll_option_bar";
        
        public const string SHOW_SCROLL_BAR_ACTION = "interactionstepcmds_show_scroll_bar_action";

        public const string DOWN_SCROLL_OPTION_ITEM = "interactionstepcmds_down_scroll_option_item";

        public const string BEGIN_DRAG_SCROLL_OPTION_ITEM = "interactionstepcmds_begin_drag_scroll_option_item";
        
        public const string DRAG_SCROLL_OPTION_ITEM = "interactionstepcmds_drag_scroll_option_item";

        public const string UP_SCROLL_OPTION_ITEM = "interactionstepcmds_up_scroll_option_item";

        /// <summary>
        /// BEGIN_DRAG_SCROLL_BAR and END_DRAG_SCROLL_BAR form a pair for the bar itself, separate
        /// from the item drag values above.
        /// </summary>
        public const string BEGIN_DRAG_SCROLL_BAR = "interactionstepcmds_begin_drag_scroll_bar";

        public const string END_DRAG_SCROLL_BAR = "interactionstepcmds_end_drag_scroll_bar";
        
        public const string HINT_SCROLL_OPTION_ONCE = "interactionstepcmds_hint_scroll_option_once";

        public const string START_HINT_SCROLL_OPTION = "interactionstepcmds_start_hint_scroll_option";

        public const string STOP_HINT_SCROLL_OPTION = "interactionstepcmds_stop_hint_scroll_option";
        
        public const string SHOW_SCROLL_OPTION_LIMIT_X = "interactionstepcmds_show_scroll_option_limit_x";

        public const string SET_SCROLL_OPTION_CAN_DRAG = "interactionstepcmds_set_scroll_option_can_drag";

        /// <summary>
        /// The confirm button uses five values: show, hide, hint, stop hint and clicked. None
        /// shares text with the option bar groups.
        /// </summary>
        public const string SHOW_CONFIRM_BUTTON = "interactionstepcmds_show_confirm_button";

        public const string HIDE_CONFIRM_BUTTON = "interactionstepcmds_hide_confirm_button";
        
        public const string HINT_CONFIRM_BUTTON = "interactionstepcmds_hint_confirm_button";

        public const string STOP_HINT_CONFIRM_BUTTON = "interactionstepcmds_stop_hint_confirm_button";
        
        public const string CONFIRM_BUTTON_CLICKED = "interactionstepcmds_confirm_button_clicked";

        public const string START_SCREEN_EVENT = "interactionstepcmds_start_screen_event";

        /// <summary>
        /// LearnStepCmds has a member with the same name, but the prefixes differ, so the two
        /// values never compare equal.
        /// </summary>
        public const string SET_DATA_AND_PREPARE_LOADING = "interactionstepcmds_set_data_and_prepare_loading";

        /// <summary>
        /// The lifecycle names run from ALL_INTERACTION_LOADED through SET_CURRENT_INTERACTION, the
        /// ready values, START_INTERACTION, INTERACTION_FINISH and INTERACTION_COMPLETE. The class
        /// itself imposes no order on them.
        /// </summary>
        public const string ALL_INTERACTION_LOADED = "interactionstepcmds_all_interaction_loaded";

        public const string SET_CURRENT_INTERACTION = "interactionstepcmds_set_current_interaction";

        public const string GET_INTERACTION_READY = "interactionstepcmds_get_interaction_ready";

        public const string PAGE_ITEMS_CONFIGURATION_COMPLETE = "interactionstepcmds_page_items_configuration_complete";

        public const string INTERACTION_READY = "interactionstepcmds_interaction_ready";

        public const string READY_INTERACTION_PAGE_TEX = "interactionstepcmds_ready_interaction_page_tex";

        public const string INTERACTION_ENVIRONMENT_READY = "interactionstepcmds_interaction_environment_ready";

        public const string START_INTERACTION = "interactionstepcmds_start_interaction";

        public const string INTERACTION_FINISH = "interactionstepcmds_interaction_finish";

        public const string INTERACTION_COMPLETE = "interactionstepcmds_interaction_complete";

        public const string SKIP_INTERACTION = "interactionstepcmds_skip_interaction";
        public const string REMOVE_CURRENT_INTERACTION = "interactionstepcmds_remove_current_interaction";

        public const string SET_INTERACTION_CHARACTER = "interactionstepcmds_set_interaction_character";
        
        public const string HIDE_INTERACTION_CHARACTER = "interactionstepcmds_hide_interaction_character";

        public const string INTERACTION_CHARACTER_MOVE_TO_SIDE = "interactionstepcmds_interaction_character_move_to_side";

        public const string INTERACTION_CHARACTER_SET_PISITION = "interactionstepcmds_interaction_character_set_position";

        public const string INTERACTION_CHARACTER_FEEDBACK = "interactionstepcmds_interaction_character_feedback";

        public const string PLAY_INTERACTION_CHARACTER = "interactionstepcmds_play_interaction_character";

        public const string LOAD_INTERACTION_BOOK_PAGE = "interactionstepcmds_load_interaction_book_page";

        public const string FLIP_BOOK_FORWARD = "interactionstepcmds_flip_book_forward";

        public const string FLIP_BOOK_BACKWARD = "interactionstepcmds_flip_book_backward";

        /// <summary>
        /// This value is a leading part of both FLIP_BOOK_FORWARD and FLIP_BOOK_BACKWARD, so only
        /// an exact comparison tells it apart.
        /// </summary>
        public const string FLIP_BOOK = "interactionstepcmds_flip_book";

        /// <summary>
        /// In the progress bar group, show_progress_bar and hide_progress_bar are leading parts of
        /// their reaction effect counterparts. init_progress_bar is a leading part of the icon,
        /// text and reaction effect values.
        /// </summary>
        public const string BACK_PROGRESS_BAR = "interactionstepcmds_back_progress_bar";

        public const string INIT_PROGRESS_BAR = "interactionstepcmds_init_progress_bar";

        public const string INIT_PROGRESS_BAR_ICON = "interactionstepcmds_init_progress_bar_icon";

        public const string INIT_PROGRESS_BAR_TEXT = "interactionstepcmds_init_progress_bar_text";

        public const string SHOW_PROGRESS_BAR = "interactionstepcmds_show_progress_bar";

        public const string HIDE_PROGRESS_BAR = "interactionstepcmds_hide_progress_bar";

        public const string UPPRECENT_PROGRESS_BAR = "interactionstepcmds_upprecent_progress_bar";

        public const string CHANGE_BAR_VERTICLE = "interactionstepcmds_change_bar_verticle";

        /// <summary>
        /// The cursor progress bar has five values: init, show, hide, percent update and update by
        /// proxy. All are distinct from the plain progress bar ones.
        /// </summary>
        public const string INIT_CURSOR_PROGRESS_BAR = "interactionstepcmds_init_cursor_progress_bar";

        public const string SHOW_CURSOR_PROGRESS_BAR = "interactionstepcmds_show_cursor_progress_bar";

        public const string HIDE_CURSOR_PROGRESS_BAR = "interactionstepcmds_hide_cursor_progress_bar";

        public const string UPPRECENT_CURSOR_PROGRESS_BAR = "interactionstepcmds_upprecent_cursor_progress_bar";

        public const string UPDATE_CURSOR_PROGRESS_BAR_BY_PROXY = "interactionstepcmds_update_cursor_progress_bar_by_proxy";

        public const string FINISH_INIT_COMMON_BAR = "interactionstepcmds_finish_init_common_bar";

        public const string AFTER_PROGRESS_UP = "interactionstepcmds_after_progress_up";

        public const string SET_PROGRESS_TEXTURE = "interactionstepcmds_set_progress_texture";

        public const string SET_ICON_BACKGROUND_TEXTURE = "interactionstepcmds_set_icon_background_texture";

        public const string SHOW_PROGRESS_BAR_REACTION_EFFECT = "interactionstepcmds_show_progress_bar_reaction_effect";

        public const string HIDE_PROGRESS_BAR_REACTION_EFFECT = "interactionstepcmds_hide_progress_bar_reaction_effect";

        public const string INIT_PROGRESS_BAR_REACTION_EFFECT = "interactionstepcmds_init_progress_bar_reaction_effect";

        public const string SET_HINT_TRANSFORM = "interactionstepcmds_set_hint_transform";

        /// <summary>
        /// The progress-without-icon group has four values: init, show, upgrade and hide. Each is
        /// independent of the other progress bar groups.
        /// </summary>
        public const string INIT_NORMAL_PROGRESS_WITHOUT_ICON = "interactionstepcmds_init_normal_progress_without_icon";

        public const string SHOW_NORMAL_PROGRESS_WITHOUT_ICON = "interactionstepcmds_show_normal_progress_without_icon";

        public const string UPGRADE_NORMAL_PROGRESS_WITHOUT_ICON = "interactionstepcmds_upgrade_normal_progress_without_icon";

        public const string HIDE_NORMAL_PROGRESS_WITHOUT_ICON = "interactionstepcmds_hide_normal_progress_without_icon";
    }
}
