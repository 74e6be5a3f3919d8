/*
 * Defines string keys for the challenge-tower game. The keys cover question guides and the
 * question flow with right and wrong callbacks, climbing floors and moving, and rebirth through
 * flowers, sharing or a fast path. They also cover fail and end settlement, a change-question
 * counter with a lock switch, a turntable, NPC placement and reactions, boss health bars and
 * effects, and mask switches. The class holds only const strings and keeps no state.
 */
namespace Hotfix
{
    /// <summary>
    /// Forty-six of the 54 values start with homelandchallengetowercmds_. Eight start with
    /// homelandcmds_, the prefix HomelandCmds uses: START_QUESTION_GUIDE, STOP_QUESTION_GUIDE,
    /// RESET_ALL_SPRITE_TO_UI_BAR, REBORN_ALL_SPRITE, DO_HIT_SPRITE, DO_HIT_NPC, UPDATE_NPC_INFO
    /// and NPC_HP_BAR_SWITCH. None of these equals a HomelandCmds value. A new key with that prefix
    /// must also differ from every HomelandCmds value, or the two classes would share a message.
    /// </summary>
    public static class HomelandChallengeTowerCmds
    {
        /// <summary>
        /// The question-guide values also contain reset_ (homelandcmds_reset_start_question_guide
        /// and homelandcmds_reset_stop_question_guide), which the field names do not show.
        /// </summary>
        public const string START_QUESTION_GUIDE = "homelandcmds_reset_start_question_guide";
        public const string STOP_QUESTION_GUIDE = "homelandcmds_reset_stop_question_guide";
        public const string START_GAME = "homelandchallengetowercmds_start_game";
        /// <summary>
        /// SHOW_CHOOSE_SPRITE_BAR and the _END key after it have different values, one for showing
        /// the sprite-choice bar and one for its end.
        /// </summary>
        public const string SHOW_CHOOSE_SPRITE_BAR = "homelandchallengetowercmds_show_choose_sprite_bar";
        public const string SHOW_CHOOSE_SPRITE_BAR_END = "homelandchallengetowercmds_show_choose_sprite_bar_end";
        /// <summary>
        /// The two boss keys are named for showing the boss and for its happy action.
        /// </summary>
        public const string SHOW_BOSS = "homelandchallengetowercmds_show_boss";
        public const string DO_BOSS_HAPPY = "homelandchallengetowercmds_do_boss_happy";

        public const string START_QUESTION_PROGRESS = "homelandchallengetowercmds_start_question_progress";       
        /// <summary>
        /// FINISH_QUESTION is followed by separate keys named for the right-answer and wrong-answer
        /// callbacks.
        /// </summary>
        public const string FINISH_QUESTION = "homelandchallengetowercmds_finish_question";
        public const string FINISH_RIGHT_CALLBACK = "homelandchallengetowercmds_finish_right_callback";
        public const string FINISH_WRONG_CALLBACK = "homelandchallengetowercmds_finish_wrong_callback";
        /// <summary>
        /// There are three separate hide keys, named for the question panel, the gift box and all
        /// questions.
        /// </summary>
        public const string HIDE_QUESTION_PANEL = "homelandchallengetowercmds_hide_question_panel";
        public const string HIDE_GIFT_BOX = "homelandchallengetowercmds_hide_gift_box";
        public const string HIDE_ALL_QUESTION = "homelandchallengetowercmds_hide_all_question";

        public const string DO_UP_FLOOR = "homelandchallengetowercmds_do_up_floor";
        public const string DO_MOVE_STATE = "homelandchallengetowercmds_do_move_state";
        public const string GENERATE_QUESTION = "homelandchallengetowercmds_generate_question";
        public const string SHOW_PROMPTER_BUTTON = "homelandchallengetowercmds_show_prompter_button";

        /// <summary>
        /// The flower and share reborn keys hold values ending in reborn_contiune_game, so a search
        /// for continue in the strings will not find them.
        /// </summary>
        public const string FLOWER_REBORN_CONTINUE_GAME = "homelandchallengetowercmds_flower_reborn_contiune_game";
        public const string SHARE_REBORN_CONTINUE_GAME = "homelandchallengetowercmds_share_reborn_contiune_game";
        /// <summary>
        /// Fail-path keys: the fail animation, fail settlement, the end settlement panel, a fast
        /// reborn, a notice that settlement was shown, and hiding a wrong option.
        /// </summary>
        public const string DO_QUESTION_FAIL_ANIMATION = "homelandchallengetowercmds_do_question_fail_animation";
        public const string FAIL_SETTLEMENT = "homelandchallengetowercmds_fail_settlement";
        public const string SHOW_END_SETTLEMENT_PANEL = "homelandchallengetowercmds_show_end_settlement_panel";
        public const string FAST_REBORN = "homelandchallengetowercmds_fast_reborn";
        public const string SETTLEMENT_SHOWED = "homelandchallengetowercmds_settlement_showed";
        public const string HIDE_WRONG_OPTION = "homelandchallengetowercmds_hide_wrong_option";
        /// <summary>
        /// 增加换题次数
        /// </summary>
        public const string ADD_CHANGE_QUESTION_COUNT = "homelandchallengetowercmds_add_change_question_count";
        /// <summary>
        /// 设置增加循环次数开关
        /// </summary>
        public const string CHANGE_QUESTION_LOCK_SWITCH = "homelandchallengetowercmds_change_question_lock_switch";
        /// <summary>
        /// Follows the change-question count and lock-switch keys; its value is the class prefix
        /// plus the lower-case field name.
        /// </summary>
        public const string GET_NEW_CHANGE_QUESTION = "homelandchallengetowercmds_get_new_change_question";
        /// <summary>
        /// 开始转盘 
        /// </summary>
        public const string START_TURNTABLE = "homelandchallengetowercmds_start_turntable";
        /// <summary>
        /// 角色和怪物移动到最顶层
        /// </summary>
        public const string FLOOR_TO_TOP = "homelandchallengetowercmds_floor_to_top";
        /// <summary>
        /// 转盘完成
        /// </summary>
        public const string COMPLETE_TURNTABLE = "homelandchallengetowercmds_complete_turntable";

        /// <summary>
        /// 开启作弊模式
        /// </summary>
        public const string CHEAT = "homelandchallengetowercmds_cheat";
        /// <summary>
        /// 转盘后的新楼层
        /// </summary>
        public const string START_NEXT_FLOOR_AFTER_TURNTABLE = "homelandchallengetowercmds_start_next_floor_after_turntable";
        /// <summary>
        /// 放下npc
        /// </summary>
        public const string PUT_SPRITE_IN_INIT = "homelandchallengetowercmds_put_sprite_in_init";
        /// <summary>
        /// 放下NPC成功
        /// </summary>
        public const string PUT_SPRITE_SUCCESS_SCENE = "homelandchallengetowercmds_put_sprite_success_scene";
        /// <summary>
        /// 生成的NPC返回按钮
        /// </summary>
        public const string RESET_SPRITE_TO_UI_BAR_SCENE = "homelandchallengetowercmds_reset_sprite_to_ui_bar_scene";
        /// <summary>
        /// 生成npc完成
        /// </summary>
        public const string FINISH_SPAWN_SPRITE = "homelandchallengetowercmds_finish_spawn_sprite";
        /// <summary>
        /// 播放对应npc开心动作
        /// </summary>
        public const string SPRITE_PLAY_HAPPY = "homelandchallengetowercmds_sprite_play_happy";
        /// <summary>
        /// 播放对应npc正确反应动作
        /// </summary>
        public const string PLAY_SPRITE_RIGHT_REACTION = "homelandchallengetowercmds_play_sprite_right_recation";
        /// <summary>
        /// 重置所有npc到uibar中
        /// </summary>
        public const string RESET_ALL_SPRITE_TO_UI_BAR = "homelandcmds_reset_all_sprite_to_ui_bar";
        /// <summary>
        /// 复活所有npc
        /// </summary>
        public const string REBORN_ALL_SPRITE = "homelandcmds_reborn_all_sprite";
        /// <summary>
        /// 点击到了角色
        /// </summary>
        public const string DO_HIT_SPRITE = "homelandcmds_do_hit_sprite";
        /// <summary>
        /// 点击到了npc
        /// </summary>
        public const string DO_HIT_NPC = "homelandcmds_do_hit_npc";
        /// <summary>
        /// 修改NPC信息（现在用于boss受到攻击）
        /// </summary>
        public const string UPDATE_NPC_INFO = "homelandcmds_update_npc_info";
        /// <summary>
        /// npc血条开关
        /// </summary>
        public const string NPC_HP_BAR_SWITCH = "homelandcmds_npc_hp_bar_switch";
        /// <summary>
        /// 开始播放角色复活动画
        /// </summary>
        public const string START_REBORN_SHOW = "homelandchallengetowercmds_start_reborn_show";
        /// <summary>
        /// A separate key from FINISH_SPAWN_SPRITE above; the values use the nouns npc and sprite.
        /// </summary>
        public const string SPAWN_NPC = "homelandchallengetowercmds_spawn_npc";
        /// <summary>
        /// 更新Boss血条信息
        /// </summary>
        public const string UPDATE_BOSS_BAR = "homelandchallengetowercmds_update_boss_bar";
        /// <summary>
        /// 隐藏Boss血条
        /// </summary>
        public const string HIDE_BOSS_BAR = "homelandchallengetowercmds_hide_boss_bar";
        /// <summary>
        /// Boss effect key grouped with UPDATE_BOSS_BAR and HIDE_BOSS_BAR; its value is the class
        /// prefix plus the lower-case field name.
        /// </summary>
        public const string SHOW_BOSS_FLY_UI_BAR_EFFECT = "homelandchallengetowercmds_show_boss_fly_ui_bar_effect";
        /// <summary>
        /// 展示game over特效
        /// </summary>
        public const string SHOW_FINISH_EFFECT = "homelandchallengetowercmds_show_finish_effect";

        /// <summary>
        /// 黑色遮罩开关
        /// </summary>
        public const string BLACK_MASK_SWITCH = "homelandchallengetowercmds_black_mask_switch";
        /// <summary>
        /// 点击遮罩开关
        /// </summary>
        public const string SPRITE_CLICK_MASK_SWITCH = "homelandchallengetowercmds_sprite_clickmask_switch";
        
    }
}
