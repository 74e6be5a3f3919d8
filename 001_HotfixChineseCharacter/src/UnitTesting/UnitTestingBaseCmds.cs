/*
 * Shared command keys for unit testing games: answer panel loading, show and hide stages, question
 * end, return button, audio and content info loads, finish and stop, AR scan, TV button, and error
 * and correct voices. Most values are "unittestingbasecmds_" followed by the lower-case constant
 * name.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public static class UnitTestingBaseCmds
    {
        public const string LOAD_ANS_PANEL = "unittestingbasecmds_load_ans_panel";
        public const string SHOW_UNIT_TEST = "unittestingbasecmds_show_unit_test";
        /// <summary>
        /// BEFORE_SHOW_UNIT_TEST, SHOW_UNIT_TEST and AFTER_SHOW_UNIT_TEST are three distinct keys,
        /// as are HIDE_UNIT_TEST and AFTER_HIDE_UNIT_TEST.
        /// </summary>
        public const string BEFORE_SHOW_UNIT_TEST = "unittestingbasecmds_before_show_unit_test";
        public const string AFTER_SHOW_UNIT_TEST = "unittestingbasecmds_after_show_unit_test";
        public const string HIDE_UNIT_TEST = "unittestingbasecmds_hide_unit_test";
        public const string AFTER_HIDE_UNIT_TEST = "unittestingbasecmds_after_hide_unit_test";
        public const string END_QUESTION_CALLBACK = "unittestingbasecmds_end_question_callback";
        /// <summary>
        /// The value spells onclick as one word, unlike the constant name, so refer to the constant
        /// instead of rebuilding the string from the name.
        /// </summary>
        public const string ON_CLICK_RETURN_BUTTON = "unittestingbasecmds_onclick_return_button";
        public const string LOAD_ALL_AUDIO_CLIP = "unittestingbasecmds_load_all_audio_clip";
        public const string ON_UI_LOADED = "unittestingbasecmds_on_ui_loaded";
        public const string FINISH_GAME = "unittestingbasecmds_finish_game";
        public const string STOP_GAME = "unittestingbasecmds_stop_game";
        public const string AR_SCAN_RESULT = "unittestingbasecmds_ar_scan_result";
        public const string OPEN_AR_SCAN_RESULT = "unittestingbasecmds_open_ar_scan_result";
        public const string ON_PRESS_TV_BUTTON = "unittestingbasecmds_on_press_tv_button";
        /// <summary>
        /// Six LOAD INFO keys follow, one for each voice, image, judge or sentence content kind,
        /// and each is a separate string.
        /// </summary>
        public const string LOAD_TERM_VOICE_INFO = "unittestingbasecmds_load_term_voice_info";
        public const string LOAD_CHARACTER_VOICE_INFO = "unittestingbasecmds_load_character_voice_info";
        public const string LOAD_CHARACTER_IMAGE_INFO = "unittestingbasecmds_load_character_image_info";
        public const string LOAD_TERM_IMAGE_INFO = "unittestingbasecmds_load_term_image_info";
        public const string LOAD_CHARACTER_VOICE_JUDGE_INFO = "unittestingbasecmds_load_character_voice_judge_info";
        public const string LOAD_SENTENCE_VOICE_INFO = "unittestingbasecmds_load_sentence_voice_info";

        /// <summary>
        /// The error and correct voice keys form a pair with distinct values.
        /// </summary>
        public const string PLAY_ERROR_VOICE = "unittestingbasecmds_play_error_voice";
        public const string PLAY_CORRECT_VOICE = "unittestingbasecmds_play_correct_voice";

    }
}
