/*
 * Defines string keys for question panels, each prefixed homelandquestioncmds_. One returns to a
 * question from a pop_link, and one per place creates that place's panel: the sprite house, the
 * park and the supermarket.
 */
namespace Hotfix
{
    public static class HomelandQuestionCmds
    {
        /// <summary>
        /// 点击pop_link返回题目问答
        /// </summary>
        public const string CLICK_POP_TO_QUESTION = "homelandquestioncmds_click_pop_to_question";


        /// <summary>
        /// 生成题目面板(精灵小屋)
        /// </summary>
        public const string CREATE_SPRITE_HOUSE_QUESTION_PANEL = "homelandquestioncmds_create_sprite_house_question_panel";
        /// <summary>
        /// 生成题目面板(公园)
        /// </summary>
        public const string CREATE_PARK_QUESTION_PANEL = "homelandquestioncmds_create_park_question_panel";
        /// <summary>
        /// 生成题目面板(超市)
        /// </summary>
        public const string CREATE_SUPER_MARKET_QUESTION_PANEL = "homelandquestioncmds_create_super_market_question_panel";
    }
}
