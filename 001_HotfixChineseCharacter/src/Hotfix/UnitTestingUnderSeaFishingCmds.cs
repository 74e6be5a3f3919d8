/*
 * Event keys for the undersea fishing test game, a matching game with questions on the left and
 * fish carrying words on the right. The keys drive showing and hiding words, fish spawning and
 * resets, clicks, voices, answer state and the settle effect.
 */
using UnityEngine;

namespace Hotfix
{
    public static class UnitTestingUnderSeaFishingCmds
    {
       //开始测试连线游戏
       public const string UNIT_TESTING_UNDER_SEA_FISHING = "unittestingunderseafishingcmds_unit_testing_under_sea_fishing";
     
       //新字练习玩法播放引导动画命令
       public const string UNIT_TESTING_UNDER_SEA_GUIDEANIMATION = "unittestingunderseafishingcmds_unit_testing_under_sea_fishing_guide_animation";
        
       //让所有鱼游走
       public const string UNIT_TESTING_UNDER_SEA_MAKE_FISH_SWIM_AWAY = "unittestingunderseafishingcmds_unit_testing_under_sea_fishing_make_fish_swim_away";
    
       //显示左边题目
       public const string SHOW_QUESTION = "unittestingunderseafishingcmds_show_question";
        
       //隐藏左边题目
       public const string HIDE_QUESTION = "unittestingunderseafishingcmds_hide_question";

       //显示右边鱼上的字
       public const string SHOW_ITEM_WORD = "unittestingunderseafishingcmds_show_item_word";

       //隐藏右边鱼上的字
       public const string HIDE_ITEM_WORD = "unittestingunderseafishingcmds_hide_item_word";
        
       //显示右边鱼上的字（答对的）
       public const string SHOW_RIGHT_ITEM_WORD = "unittestingunderseafishingcmds_show_right_item_word";
       
       //播放喇叭语音
        public const string PLAY_CHARACTER_VOICE = "unittestingunderseafishingcmds_play_character_voice";
        /// <summary>
        /// Pairs with PLAY_CHARACTER_VOICE above; of the command classes here, only this one has an
        /// end key for the voice.
        /// </summary>
        public const string CHARACTER_VOICE_END = "unittestingunderseafishingcmds_character_voice_end";
        public const string FISH_GET_TARGET = "unittestingunderseafishingcmds_fish_get_target";
        public const string CLICK_FISH = "unittestingunderseafishingcmds_click_fish";
        public const string SET_FISH_CLICK = "unittestingunderseafishingcmds_set_fish_click";
        public const string RESET_FISH = "unittestingunderseafishingcmds_reset_fish";
        public const string NEW_FISH = "unittestingunderseafishingcmds_new_fish";
        public const string SQUID_ESCAPE = "unittestingunderseafishingcmds_squid_escape";
        public const string RIGHT_FISH_ITEM = "unittestingunderseafishingcmds_right_fish_item";
        /// <summary>
        /// Shares its suffix with the ice cream machine's PLAY_PHARSE_VOICE; only the class prefix
        /// separates the two keys.
        /// </summary>
        public const string PLAY_PHARSE_VOICE = "unittestingunderseafishingcmds_play_pharse_voice";
      
        
        //展示鱼图标
        public const string SHOW_FISH_ICON = "unittestingunderseafishingcmds_show_fish_icon";
        
        //设置题目回答状态
        public const string SET_QUESTION_ANSWER_STATE = "unittestingunderseafishingcmds_set_question_answer_state";
        /// <summary>
        /// Shares its suffix with the ice cream machine key of the same name, and the prefix keeps
        /// them apart; the settle-effect key below has the value set_settle_effect even though its
        /// constant is SHOW_SETTLE_EFFECT.
        /// </summary>
        public const string SET_ANSWER_RIGHT_OR_ERROR = "unittestingunderseafishingcmds_set_answer_right_or_error";
        //展示结算特效
        public const string SHOW_SETTLE_EFFECT = "unittestingunderseafishingcmds_set_settle_effect";
    }
}
