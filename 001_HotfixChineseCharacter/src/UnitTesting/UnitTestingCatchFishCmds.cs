/*
 * Command keys for the catch fish unit test, grouped by blank lines into question, word item,
 * voice, fish target, fish clicks, new fish, answer item, phrase voice, and icon and answer state.
 * Every value is "unittestingcatchfishcmds_" followed by the lower-case constant name.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public static class UnitTestingCatchFishCmds
    {
        public const string UNIT_TESTING_CATCH_FISH = "unittestingcatchfishcmds_unit_testing_catch_fish";
        
        public const string SHOW_QUESTION = "unittestingcatchfishcmds_show_question";
        public const string HIDE_QUESTION = "unittestingcatchfishcmds_hide_question";

        public const string SHOW_ITEM_WORD = "unittestingcatchfishcmds_show_item_word";
        public const string HIDE_ITEM_WORD = "unittestingcatchfishcmds_hide_item_word";
        public const string SHOW_RIGHT_ITEM_WORD = "unittestingcatchfishcmds_show_right_item_word";
        
        /// <summary>
        /// PLAY_CHARACTER_VOICE and CHARACTER_VOICE_END are separate keys, one for starting a voice
        /// and one for its end.
        /// </summary>
        public const string PLAY_CHARACTER_VOICE = "unittestingcatchfishcmds_play_character_voice";
        public const string CHARACTER_VOICE_END = "unittestingcatchfishcmds_character_voice_end";

        public const string FISH_GET_TARGET = "unittestingcatchfishcmds_fish_get_target";

        /// <summary>
        /// CLICK_FISH, SET_FISH_CLICK and RESET_FISH are three separate strings.
        /// </summary>
        public const string CLICK_FISH = "unittestingcatchfishcmds_click_fish";
        public const string SET_FISH_CLICK = "unittestingcatchfishcmds_set_fish_click";
        public const string RESET_FISH = "unittestingcatchfishcmds_reset_fish";

        public const string NEW_FISH = "unittestingcatchfishcmds_new_fish";
        public const string SQUID_ESCAPE = "unittestingcatchfishcmds_squid_escape";

        public const string RIGHT_FISH_ITEM = "unittestingcatchfishcmds_right_fish_item";

        public const string PLAY_PHARSE_VOICE = "unittestingcatchfishcmds_play_pharse_voice";

        public const string SHOW_FISH_ICON = "unittestingcatchfishcmds_show_fish_icon";
        /// <summary>
        /// SET_QUESTION_ANSWER_STATE and SET_ANSWER_RIGHT_OR_ERROR are two different keys.
        /// </summary>
        public const string SET_QUESTION_ANSWER_STATE = "unittestingcatchfishcmds_set_question_answer_state";
        public const string SET_ANSWER_RIGHT_OR_ERROR = "unittestingcatchfishcmds_set_answer_right_or_error";
    }
}
