namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    ///加入框内容 - 通讯字符串
    /// </summary>
    public static class CharacterLearningJoinPartCmds
    {
        //开场动画播放
        public const string PLAY_OPENING = "characterlearningjoinpartcmds_play_opening";
        //开场动画播放完成
        public const string OPENING_FINISH = "characterlearningjoinpartcmds_opening_finish";
        //播放第一模块的单元结算动画
        public const string PLAY_CHARACTER_SETTLEMENT = "characterlearningjoinpartcmds_play_character_settlement";
        //播放第一模块的单元结算动画完成
        public const string CHARACTER_SETTLEMENT_FINISH = "characterlearningjoinpartcmds_character_settlement_finish";
        //播放第一模块的单元结算到正片的使用大动画
        public const string PLAY_SETTLEMENT_TO_CHARACTER_USING = "characterlearningjoinpartcmds_play_settlement_to_character_using";
        //播放第一模块的单元结算到正片的使用大动画完成
        public const string PLAY_SETTLEMENT_TO_CHARACTER_USING_FINISH = "characterlearningjoinpartcmds_play_settlement_to_character_using_finish";
        //播放整个汉字的结算动画
        public const string PLAY_FINAL_SETTLEMENT = "characterlearningjoinpartcmds_play_final_settlement";
        //播放整个汉字的结算动画完成
        public const string FINAL_SETTLEMENT_FINISH = "characterlearningjoinpartcmds_final_settlement_finish";
        //播放生字亮相动画
        public const string PLAY_SHOW_CHARACTER = "characterlearningjoinpartcmds_play_show_character";
        //播放生字亮相动画完成
        public const string SHOW_CHARACTER_FINISH = "characterlearningjoinpartcmds_show_character_finish";
        //播放词语句子进入结算动画
        public const string PLAY_TERM_SETTLEMENT = "characterlearningjoinpartcmds_play_term_settlement";
        //播放词语句子进入结算动画完成
        public const string TERM_SETTLEMENT_FINISH = "characterlearningjoinpartcmds_term_settlement_finish";
        //播放词语句子亮相动画
        public const string PLAY_SHOW_TERM = "characterlearningjoinpartcmds_play_show_term";
        //播放词语句子亮相动画完成
        public const string SHOW_TERM_FINISH = "characterlearningjoinpartcmds_show_term_finish";
        //播放最后大讲义结束时的大动画
        public const string PLAY_CHARACTER_USING_SETTLEMENT = "characterlearningjoinpartcmds_play_character_using_settlement";
        //播放最后大讲义结束时的大动画完成
        public const string CHARACTER_USING_SETTLEMENT_FINISH = "characterlearningjoinpartcmds_character_using_settlement_finish";
        //当加入框部分准备好了
        public const string JOIN_PART_READY = "characterlearningjoinpartcmds_join_part_ready";
        //当宣导结束进入主体生字学习
        public const string JOIN_PART_SHOWED = "characterlearningjoinpartcmds_join_part_showed";
        //大讲义隐藏
        public const string JOIN_PART_HIDE = "characterlearningjoinpartcmds_join_part_hide";
    }
}
