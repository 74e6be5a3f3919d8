namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// 数字驾驶专注力cmds
    /// </summary>
    public static class UnitTestingDrivingBaseCmds
    {
        /// <summary>
        /// 答案正确
        /// </summary>
        public const string ANSWER_CORRECT = "unittestingdrivingbasecmds_answer_correct";

        /// <summary>
        /// 答案错误
        /// </summary>
        public const string ANSWER_WRONG = "unittestingdrivingbasecmds_answer_wrong";

        /// <summary>
        /// 加载语音信息
        /// </summary>
        public const string LOAD_CHARACTER_VOICE_INFO_CMD = "unittestingdrivingbasecmds_load_character_voice_info_cmd";

        /// <summary>
        /// 显示当前问题UI
        /// </summary>
        public const string SHOW_CURRENT_QUESTION_U_I = "unittestingdrivingbasecmds_show_current_question_u_i";

        /// <summary>
        /// 关闭当前问题UI
        /// </summary>
        public const string CLOSE_CURRENT_QUESTION_U_I = "unittestingdrivingbasecmds_close_current_question_u_i";

        /// <summary>
        /// 停止引导
        /// </summary>
        public const string STOP_GUIDE = "unittestingdrivingbasecmds_stop_guide";

        /// <summary>
        /// 播放正确音效
        /// </summary>
        public const string PLAY_CORRECT_EFFECT = "unittestingdrivingbasecmds_play_correct_effect";

        /// <summary>
        /// 播放错误音效
        /// </summary>
        public const string PLAY_ERROR_EFFECT = "unittestingdrivingbasecmds_play_error_effect";

        /// <summary>
        /// 播放闪光特效
        /// </summary>
        public const string PLAY_FLASH = "unittestingdrivingbasecmds_play_flash";

        /// <summary>
        /// 播放闪光特效-私有
        /// </summary>
        public const string PLAY_FLASH_PRIVATE = "unittestingdrivingbasecmds_play_flash_private";

        /// <summary>
        /// 场景准备OK
        /// </summary>
        public const string SCENE_READY = "unittestingdrivingbasecmds_scene_ready";

        /// <summary>
        /// 完成游戏通知
        /// </summary>
        public const string FINISH_GAME = "unittestingdrivingbasecmds_finish_game";

        /// <summary>
        /// 显示完成特效
        /// </summary>
        public const string SHOW_FINISH_EFFECT = "unittestingdrivingbasecmds_show_finish_effect";

        /// <summary>
        /// 隐藏完成特效
        /// </summary>
        public const string HIDE_FINISH_EFFECT = "unittestingdrivingbasecmds_hide_finish_effect";

        /// <summary>
        /// 显示路标
        /// </summary>
        public const string SHOW_WAY_BOX = "unittestingdrivingbasecmds_show_way_box";

        /// <summary>
        /// 隐藏路标
        /// </summary>
        public const string HIDE_WAY_BOX = "unittestingdrivingbasecmds_hide_way_box";

        /// <summary>
        /// 显示答案结束
        /// </summary>
        public const string ON_SHOW_ANSWER_FINISH = "unittestingdrivingbasecmds_on_show_answer_finish";

        /// <summary>
        /// 等待答案结束
        /// </summary>
        public const string ON_END_ANSWER = "unittestingdrivingbasecmds_on_end_answer";

        /// <summary>
        /// 显示UI特效
        /// </summary>
        public const string SHOW_UI_EFFECT = "unittestingdrivingbasecmds_show_ui_effect";

        /// <summary>
        /// 隐藏UI特效
        /// </summary>
        public const string HIDE_UI_EFFECT = "unittestingdrivingbasecmds_hide_ui_effect";

        /// <summary>
        /// 到达点判定
        /// </summary>
        public const string ARRIVE_POINT_JUDGE = "unittestingdrivingbasecmds_arrive_point_judge";
    }
}
