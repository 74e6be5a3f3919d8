/*
 * String keys for the ice cream machine test game's events; each value is the lowercased class
 * name joined by an underscore to the event name. The class prefix keeps these keys apart from
 * keys in other command classes that share the same suffix.
 */
using UnityEngine;

namespace Hotfix
{
    public static class UnitTestingIceCreamMechineCmds
    {
       // 开始一轮选择
       public const string START_ROUND = "unittestingicecreammechinecmds_unit_testing_ice_cream_mechine_start_round";
       
       //开始测试
       public const string UNIT_TESTING_ICE_CREAM_MECHINE = "unittestingicecreammechinecmds_unit_testing_ice_cream_mechine";

       // 展示图片想想框
       public const string SHOW__ICE_CREAM_MECHINE_IMAGINE_BOX = "unittestingicecreammechinecmds_show_ice_cream_mechine_imagine_box";

       // 隐藏图片想想框
       public const string HIDE__ICE_CREAM_MECHINE_IMAGINE_BOX = "unittestingicecreammechinecmds_hide_ice_cream_mechine_imagine_box";

       //点击选项 
       public const string CLICK_OPTION = "unittestingicecreammechinecmds_click_option"; 

       //点击判定选项 
       public const string CLICK_JUDGE_OPTION = "unittestingicecreammechinecmds_click_judge_option"; 
       
       // 显示判定色卡
       public const string SHOW_JUGDGE_PANEL = "unittestingicecreammechinecmds_show_judge_panel";

       // 隐藏判定色卡
       public const string HIDE_JUGDGE_PANEL = "unittestingicecreammechinecmds_hide_judge_panel";

       /// <summary>
       /// Has the same play_character_voice suffix as a key in the undersea fishing class, but the
       /// class prefix makes each key distinct.
       /// </summary>
       public const string PLAY_CHARACTER_VOICE = "unittestingicecreammechinecmds_play_character_voice";
       
         public const string PLAY_PHARSE_VOICE = "unittestingicecreammechinecmds_play_pharse_voice";
         
         /// <summary>
         /// Differs from PLAY_PHARSE_VOICE only by its _only ending, so the two keys reach
         /// different listeners.
         /// </summary>
         public const string PLAY_PHARSE_VOICE_ONLY = "unittestingicecreammechinecmds_play_pharse_voice_only";
         
         public const string SET_QUESTION_ANSWER_STATE = "unittestingicecreammechinecmds_set_question_answer_state";
         
         public const string SET_ANSWER_RIGHT_OR_ERROR = "unittestingicecreammechinecmds_set_answer_right_or_error";
        
         public const string SET_DRAGTAIL_EFFECT = "unittestingicecreammechinecmds_set_dragtail_effect";
         
         //展示结算特效
         public const string SHOW_SETTLE_EFFECT = "unittestingicecreammechinecmds_show_settle_effect";
    }
}
