/*
 * Command names shared by the sprite training exercises. They cover UI loading and updates,
 * progress, answer feedback, reports, sentence and word-group panels, and word and tip audio. They
 * also cover pinyin, speaker and microphone visibility, permission requests, the writing process
 * and its effects, creating and deleting words, changing pens, binding item buttons, and
 * settlement when learning is limited. Every value begins with spritetraincommoncmds_, so none of
 * them can collide with another class's commands that use their own prefix.
 */
namespace Hotfix {
    public static class SpriteTrainCommonCmds {
        
        /// <summary>
        /// Uses the class's own name as a command, separate from the more specific commands below.
        /// </summary>
        public const string SPRITE_TRAIN_COMMON_CMD = "spritetraincommoncmds_sprite_train_common_cmd";

        public const string FINISH_LOAD_UI = "spritetraincommoncmds_finish_load_ui";

        public const string PROGRESS_UP = "spritetraincommoncmds_progress_up";

        public const string PLAY_PROGRESS_TAIL = "spritetraincommoncmds_play_progress_tail";

        public const string PLAY_FINISHED_EFFECT = "spritetraincommoncmds_play_finished_effect";

        /// <summary>
        /// ANSWER_RIGHT_UI and ANSWER_WRONG_UI are different strings, so right and wrong feedback
        /// can be handled separately.
        /// </summary>
        public const string ANSWER_RIGHT_UI = "spritetraincommoncmds_answer_right_ui";

        public const string ANSWER_WRONG_UI = "spritetraincommoncmds_answer_wrong_ui";

        public const string UPDATE_UI = "spritetraincommoncmds_update_ui";

        public const string SHOW_REPORT = "spritetraincommoncmds_show_report";

        public const string PLAY_AUDIO_ICON = "spritetraincommoncmds_play_audio_icon";

        public const string CLOSE_SENTENCE_PANEL = "spritetraincommoncmds_close_sentence_panel";

        public const string CLOSE_PANEL = "spritetraincommoncmds_close_panel";

        public const string FLY_WORD_GROUP_PANEL = "spritetraincommoncmds_fly_word_group_panel";

        /// <summary>
        /// The sure button has a click command, an interactable toggle, and a hide and show pair,
        /// each with its own string.
        /// </summary>
        public const string CLICK_SENTENCE_SURE_BUTTON = "spritetraincommoncmds_click_sentence_sure_button";

        public const string SENTENCE_SURE_BUTTON_INTERACTABLE = "spritetraincommoncmds_sentence_sure_button_interactable";

        public const string HIDE_SENTENCE_SURE_BUTTON = "spritetraincommoncmds_hide_sentence_sure_button";

        public const string SHOW_SENTENCE_SURE_BUTTON = "spritetraincommoncmds_show_sentence_sure_button";

        public const string PLAY_WORD_AUDIO = "spritetraincommoncmds_play_word_audio";

        /// <summary>
        /// This reset is separate from PLAY_WORD_AUDIO and SPECIAL_PLAY_WORD_AUDIO, so playing
        /// audio does not trigger it.
        /// </summary>
        public const string RESET_PLAY_TIP_AUDIO_LOOP_TIME = "spritetraincommoncmds_reset_play_tip_audio_loop_time";

        /// <summary>
        /// The value reads specila_play_word_audio, so any sender or handler written by hand must
        /// use that exact text.
        /// </summary>
        public const string SPECIAL_PLAY_WORD_AUDIO = "spritetraincommoncmds_specila_play_word_audio";
        
        public const string SET_PINYIN_BUTTON = "spritetraincommoncmds_set_pinyin_button";
        
        /// <summary>
        /// The speaker and the microphone each have their own show and hide pair.
        /// </summary>
        public const string READ_SPEAKER_SHOW = "spritetraincommoncmds_read_speaker_show";
        
        public const string READ_SPEAKER_HIDE = "spritetraincommoncmds_read_speaker_hide";
        
        public const string MICROPHONE_SHOW = "spritetraincommoncmds_microphone_show";
        
        public const string MICROPHONE_HIDE = "spritetraincommoncmds_microphone_hide";
        // auto perssion
        public const string AUTO_SEND_REQUEST_PERMISSION = "spritetraincommoncmds_auto_send_permission";
        
        /// <summary>
        /// Three writing flags follow, SET_IS_WRITING, SET_SYSTEM_IS_WRITING and
        /// SET_IS_WRITING_COMPLETE, and each one is its own command.
        /// </summary>
        public const string SET_IS_WRITING = "spritetraincommoncmds_set_is_writing";
        
        public const string SET_SYSTEM_IS_WRITING = "spritetraincommoncmds_set_system_is_writing";
        
        public const string SET_IS_WRITING_COMPLETE = "spritetraincommoncmds_set_is_writing_complete";
        
        /// <summary>
        /// WRITE_END and FINISH_WRITE_PROCESS are different strings, so ending a write and
        /// finishing the whole write process are separate commands.
        /// </summary>
        public const string WRITE_END = "spritetraincommoncmds_write_end";
        
        public const string FINISH_WRITE_PROCESS = "spritetraincommoncmds_finish_write_process";
        
        public const string PLAY_WORD_APPEAR_EFFECT = "spritetraincommoncmds_play_word_appear_effect";
        
        /// <summary>
        /// Pairs with WRITE_COMPLETE_EFFECT_END below, which is a separate string for the end of
        /// that effect.
        /// </summary>
        public const string PLAY_WRITE_COMPLETE_EFFECT = "spritetraincommoncmds_play_write_complete_effect";
        
        public const string WRITE_COMPLETE_EFFECT_END = "spritetraincommoncmds_write_complete_effect_end";
        
        public const string DELETE_WORD = "spritetraincommoncmds_delete_word";
        
        public const string CHANGE_PEN = "spritetraincommoncmds_change_pen";
        
        /// <summary>
        /// CREATE_WORD has its own completion command, FINISH_CREATE_WORD.
        /// </summary>
        public const string CREATE_WORD = "spritetraincommoncmds_create_word";
        
        public const string FINISH_CREATE_WORD = "spritetraincommoncmds_finish_create_word";
        
        public const string SET_DEFAULT_BUTTON = "spritetraincommoncmds_set_default_button";
        
        /// <summary>
        /// Paired with UN_BIND_ITEM_BUTTON.
        /// </summary>
        public const string BIND_ITEM_BUTTON = "spritetraincommoncmds_bind_item_button";
        
        public const string UN_BIND_ITEM_BUTTON = "spritetraincommoncmds_un_bind_item_button";
        public const string SHOW_SETTLEMENT_ON_LIMIT_LEARN = "spritetraincommoncmds_show_settlement_on_limit_learn";
    }
}
