/*
 * Command names for the sprite-recovery flow: mask switching, a thought bubble, a question board
 * with its looping voice, finishing a question and placing the board. Each constant is a
 * compile-time string, so anything that sends or handles one of these commands must use the same
 * exact text.
 */
namespace Hotfix {
    public static class RecoverSpriteCmds {
        //画面地图mask切换
        public const string START_MERGE_PAPER = "recoverspritecmds_start_merge_paper";
        //贴图画面mask切换
        public const string START_APPLY_GLUE = "recoverspritecmds_start_apply_glue";
        
        /// <summary>
        /// Only the string value is matched, so renaming the field is harmless, but editing the
        /// text breaks any pairing with it.
        /// </summary>
        public const string START_TEST = "recoverspritecmds_test";

        //展示气泡
        public const string SHOW_IMAGINE_BOX = "recoverspritecmds_show_imagine_box";

        //隐藏气泡
        public const string HIDE_IMAGINE_BOX = "recoverspritecmds_hide_imagine_box";

        //mask切换
        public const string MASK_SWITCH = "recoverspritecmds_mask_switch";

        //展示问题
        public const string SHOW_QUEST_BOARD = "recoverspritecmds_show_quest_board";

        //隐藏问题
        public const string HIDE_QUEST_BOARD = "recoverspritecmds_hide_quest_board";
        
        //循环播放对应问题语音
        public const string PLAY_CURRENT_QUEST_VOICE = "recoverspritecmds_play_current_quest_voice";
        
        //完成题目
        public const string SHOW_FINISH_QUEST = "recoverspritecmds_show_finish_quest";
        
        //设置问题Panel的坐标。
        public const string SET_QUEST_BOARD_POS = "recoverspritecmds_set_quest_board_pos";
    }
}
