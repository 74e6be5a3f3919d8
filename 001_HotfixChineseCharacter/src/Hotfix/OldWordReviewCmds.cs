using XPI;

namespace Hotfix
{
    /// <summary>
    /// The guide, finger and listen-button keys are on/off switches. START_GUIDE and STOP_GUIDE are
    /// separate keys, not one toggle.
    /// </summary>
    public static class OldWordReviewCmds
    {
        /// <summary>
        /// 进度提升
        /// </summary>
        public const string PROGRESS_UP = "oldWordreviewcmds_progress_up";

        /// <summary>
        /// 初始化进度条
        /// </summary>
        public const string INIT_PROGRESS = "oldWordreviewcmds_init_progress";

        /// <summary>
        /// 发送攻略成功或失败
        /// </summary>
        public const string QUESTION_ANSWER = "oldWordreviewcmds_question_answer";

        /// <summary>
        /// 展示单词问题UI
        /// </summary>
        public const string SHOW_QUEST = "oldWordreviewcmds_show_quest";

        /// <summary>
        /// 关闭单词攻略UI
        /// </summary>
        public const string HIDE_QUEST = "oldWordreviewcmds_hide_quest";
        
        /// <summary>
        /// 流程结束特效
        /// </summary>
        public const string FINISH_EFFECT = "oldWordreviewcmds_finish_effect";

        /// <summary>
        /// 场景渐入渐出
        /// </summary>
        public const string MASK_IN_OUT = "oldWordreviewcmds_mask_in_out";

        /// <summary>
        /// 设置ui摆放
        /// </summary>
        public const string SET_OBJECT_TO_UI = "oldWordreviewcmds_set_object_to_ui";

        /// <summary>
        /// 听写按钮
        /// </summary>
        public const string LOAD_LISTEN_BUTTON = "oldWordreviewcmds_load_listen_button";

        /// <summary>
        /// 单词攻略界面
        /// </summary>
        public const string LOAD_QUESTION_PANEL = "oldWordreviewcmds_load_question_panel";

        /// <summary>
        /// 听写按键开关
        /// </summary>
        public const string LISTEN_BUTTON_SWITCH = "oldWordreviewcmds_listen_button_switch";

        /// <summary>
        /// 指引开关
        /// </summary>
        public const string GUIDE_SWITCH = "oldWordreviewcmds_guide_switch";
        
        /// <summary>
        /// 指头开关
        /// </summary>
        public const string FINGER_SWITCH = "oldWordreviewcmds_finger_switch";
        
        /// <summary>
        /// 提示语音
        /// </summary>
        public const string PLAY_TITLE_VIOCE = "oldWordreviewcmds_play_title_voice";
        
        /// <summary>
        /// 提示语音
        /// </summary>
        public const string STOP_TITLE_VIOCE = "oldWordreviewcmds_stop_title_voice";

        /// <summary>
        /// 关掉指引
        /// </summary>
        public const string STOP_GUIDE = "oldWordreviewcmds_stop_guide";

        /// <summary>
        /// 开始指引
        /// </summary>
        public const string START_GUIDE = "oldWordreviewcmds_start_guide";
    }
}
