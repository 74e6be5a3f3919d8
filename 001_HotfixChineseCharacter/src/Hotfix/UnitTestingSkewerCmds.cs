/*
 * Event keys for the skewer test game: imagine box display, character and judge-tip voices, phrase
 * completeness, guide tips, the reading character and answer state.
 */
using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// Every value starts with the lowercased class name and an underscore; listeners match on the
    /// value, so STOP_OR_START_GUIDE_TIPS arrives as stop_guide_tips.
    /// </summary>
    public static class UnitTestingSkewerCmds
    {
        //显示思考框
        public const string SHOW_IMAGINE_BOX = "unittestingskewercmds_show_imagine_box";
        
        //隐藏思考框
        public const string HIDE_IMAGINE_BOX = "unittestingskewercmds_hide_imagine_box";
        
        //刷新思考卡位置
        public const string TIPS_IMAGINE_BOX = "unittestingskewercmds_tips_imagine_box";
        
        //播放角色喇叭声音
        public const string PLAY_CHARACTER_VOICE = "unittestingskewercmds_play_chaacter_voice";
        
        //烤串中更新组词句完整度
        public const string SHOW_COMPLETE_PHARSE = "unittestingskewercmds_show_complete_pharse";
        
        //串串引导提示
        public const string STOP_OR_START_GUIDE_TIPS = "unittestingskewercmds_stop_guide_tips";

        //设置当前朗读的角色
        public const string SET_CURRENT_READ_CHARACTER = "unittestingskewercmds_set_current_read_character";
        
        //设置题目回答状态
        public const string SET_QUEST_ANSWER_STATE = "unittestingskewercmds_set_quest_answer_state";
        
        //判题语音英语提示
        public const string PLAY_JUDGE_TIPS_VOICE = "unittestingskewercmds_play_judge_tips_voice";
     
    }
}
