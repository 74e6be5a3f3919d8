/*
 * Holds the string identifiers for five groups of homeland commands, one static class per group: a
 * scene tool card, a sprite house, a super market, a swimming game and a wardrobe. Every member is
 * a public const string, so the compiler copies each value into any assembly that references it.
 * Changing a value therefore reaches a caller only after that caller is rebuilt. The classes keep
 * no state and need no call order. Only the string value exists at runtime, so two constants can
 * be told apart only by their text, never by their class or member name.
 */
using XPI;

namespace Hotfix
{
    /// <summary>
    /// Values here start with homelandscenetoolcardcmds_; the first constant's value is that prefix
    /// followed by the group name itself.
    /// </summary>
    public static class HomelandSceneToolCardCmds
    {
        public const string HOMELAND_SCENE_TOOL_CARD = "homelandscenetoolcardcmds_homeland_scene_tool_card";

        public const string SHOW_SCENE_TOOL = "homelandscenetoolcardcmds_show_scene_tool";

        public const string CLOSE_QUESTION_PANEL_BY_CLOSE_BUTTON = "homelandscenetoolcardcmds_close_question_paenl_by_close_button";

        public const string FINISH_QUESTION_CARD = "homelandscenetoolcardcmds_finish_question_card";
    }
    
    /// <summary>
    /// Four members use the shorter homelandcmds_ prefix: FORCE_STOP_FURNITURE_INTERACTIVE,
    /// OPEN_FURNITURE_INTERACTIVE, SHOW_CLICK_MASK and HIDE_CLICK_MASK. The rest use
    /// homelandspritehousecmds_.
    /// </summary>
    public static class HomelandSpriteHouseCmds
    {
        public const string HOMELAND_SPRITE_HOUSE = "homelandspritehousecmds_homeland_sprite_house";
        
        /// <summary>
        /// HomelandSuperMarketCmds has a member with the same name but a different value, so the
        /// two strings never compare equal.
        /// </summary>
        public const string FORCE_STOP_FURNITURE_INTERACTIVE = "homelandcmds_force_stop_furniture_interactive";

        public const string OPEN_FURNITURE_INTERACTIVE = "homelandcmds_open_furniture_interactive";

        /// <summary>
        /// Differs from HomelandSuperMarketCmds.SHOW_CLICK_MASK only in its prefix, so comparing
        /// the two with == gives false.
        /// </summary>
        public const string SHOW_CLICK_MASK = "homelandcmds_show_click_mask";

        public const string HIDE_CLICK_MASK = "homelandcmds_hide_click_mask";

        public const string INIT_RUBBISH_DATA = "homelandspritehousecmds_init_rubbish_data";
        
        public const string FINISH_MISSION = "homelandspritehousecmds_finish_mission";

        public const string FINISH_FRIDGE_TOOL_MISSION = "homelandspritehousecmds_finish_fridge_tool_mission";
        
        public const string ENDDRAG_SPRITE_BEWTEEN_WALL = "homelandspritehousecmds_enddrag__sprite_between_wall";
        
        /// <summary>
        /// This is one of three separate values for the begin, move and end of a sprite drag
        /// between walls; ENDDRAG_SPRITE_BEWTEEN_WALL and DRAG_SPRITE_BEWTEEN_WALL are the other
        /// two.
        /// </summary>
        public const string BEGIN_DRAG_SPRITE_BEWTEEN_WALL = "homelandspritehousecmds_begin_drag_sprite_between_wall";
        
        public const string DRAG_SPRITE_BEWTEEN_WALL = "homelandspritehousecmds_drag_sprite_between_wall";

        public const string SHOW_COOK_BOOK = "homelandspritehousecmds_show_cook_book";
        
        public const string DRAG_ITEM_CHANGE_WALL_LAYER = "homelandspritehousecmds_drag_item_change_wall_layer";
        
        public const string CHECK_FURNITURE_IS_CAN_UNLOCK = "homelandspritehousecmds_check_furniture_is_can_unlock";

        /// <summary>
        /// HomelandWardrobeCmds also has SHOW_SUBTITLE and HIDE_SUBTITLE, but under its own prefix,
        /// so the values are not interchangeable.
        /// </summary>
        public const string SHOW_SUBTITLE = "homelandspritehousecmds_show_subtitle";

        public const string HIDE_SUBTITLE = "homelandspritehousecmds_hide_subtitle";
    }

    /// <summary>
    /// Every value here uses the homelandsupermarketcmds_ prefix, so none collides with the sprite
    /// house members that share its member names.
    /// </summary>
    public static class HomelandSuperMarketCmds
    {
        public const string HOMELAND_SUPER_MARKET = "homelandsupermarketcmds_homeland_super_market";

        public const string SHOW_CLICK_MASK = "homelandsupermarketcmds_show_click_mask";

        public const string HIDE_CLICK_MASK = "homelandsupermarketcmds_hide_click_mask";

        public const string SHOW_OUT_SIDE_SHOPPING_BAG = "homelandsupermarketcmds_show_out_side_shopping_bag";

        public const string AUTO_ENTER_CANDY_ROOM = "homelandsupermarketcmds_auto_enter_candy_room";

        public const string FORCE_STOP_FURNITURE_INTERACTIVE = "homelandsupermarketcmds_force_stop_furniture_interactive";

        public const string OPEN_FURNITURE_INTERACTIVE = "homelandsupermarketcmds_open_furniture_interactive";
    }

    /// <summary>
    /// Every value uses the homelandswimminggamecmds_ prefix. Member names that also appear in
    /// HomelandWardrobeCmds still map to different text.
    /// </summary>
    public static class HomelandSwimmingGameCmds
    {
        public const string START_PREPARE_STAGE = "homelandswimminggamecmds_start_prepare_stage";

        public const string CLICK_MASK_SWITCH = "homelandswimminggamecmds_click_mask_switch";

        public const string PUT_SPRITE_SUCCESS_SCENE = "homelandswimminggamecmds_put_sprite_success_scene";
        
        public const string RESET_SPRITE_TO_UI_BAR_SCENE = "homelandswimminggamecmds_reset_sprite_to_ui_bar_scene";

        public const string COMPLETE_PREPARE_STAGE = "homelandswimminggamecmds_complete_prepare_stage";

        public const string START_GAME_STAGE = "homelandswimminggamecmds_start_game_stage";

        /// <summary>
        /// The runtime text ends in set_is_in_drag_guide_state; the member name is not part of the
        /// value.
        /// </summary>
        public const string SET_IS_IN_DRAG_GUIDE_PAUSE = "homelandswimminggamecmds_set_is_in_drag_guide_state";

        public const string RE_START_GAME_STAGE = "homelandswimminggamecmds_re_start_game_stage";
        
        public const string RE_START_GAME_DURING_MASK = "homelandswimminggamecmds_re_start_game_during_mask";

        public const string GENERATE_TOOL = "homelandswimminggamecmds_generate_tool";

        public const string HIDE_TOOL = "homelandswimminggamecmds_hide_tool";

        public const string ENTER_QUESTION = "homelandswimminggamecmds_enter_question";

        public const string SHOW_QUESTION_PANEL = "homelandswimminggamecmds_show_question_panel";

        public const string HIDE_QUESTION_PANEL = "homelandswimminggamecmds_hide_question_panel";

        public const string EXIT_QUESTION = "homelandswimminggamecmds_exit_question";

        public const string START_SETTLEMENT_SCNNE = "homelandswimminggamecmds_start_settlement_scene";

        public const string START_SETTLEMENT_UI = "homelandswimminggamecmds_start_settlement_ui";

        public const string SEND_SPRITE_UI = "homelandswimminggamecmds_send_sprite_ui";

        public const string SHOW_CHEAT_BACK_PANEL = "homelandswimminggamecmds_show_cheat_back_panel";

        public const string CLOSE_SCENE = "homelandswimminggamecmds_close_scene";
    }
    
    /// <summary>
    /// PUT_SPRITE_SUCCESS_SCENE, CLICK_MASK_SWITCH, SHOW_SUBTITLE and HIDE_SUBTITLE share their
    /// names with members of other homeland classes. Each one here has its own
    /// homelandwardrobecmds_ value.
    /// </summary>
    public static class HomelandWardrobeCmds
    {
        public const string PUT_SPRITE_SUCCESS_SCENE = "homelandwardrobecmds_put_sprite_success_scene";
        
        public const string SET_DECAL_SPRITE = "homelandwardrobecmds_set_decal_sprite";

        public const string DO_DECAL = "homelandwardrobecmds_do_decal";
        
        public const string REMOVE_STICKER = "homelandwardrobecmds_remove_sticker";
        
        public const string SPAWN_DECORATIVE = "homelandwardrobecmds_spawn_decorative";
        
        public const string CHANGE_TO_SPRITE_VIEW = "homelandwardrobecmds_change_to_sprite_view";
        
        public const string CHANGE_TO_DECORATIVE_VIEW = "homelandwardrobecmds_change_to_decorative_view";
        
        public const string CHANGE_TO_SPRITE_ANIMATION = "homelandwardrobecmds_change_to_sprite_animation";
        
        public const string SAVE_STICKER_TEXTURE = "homelandwardrobecmds_save_sticker_texture";
        
        public const string DECORATIVE_GUIDE_SWITCH = "homelandwardrobecmds_decorative_guide_switch";

        /// <summary>
        /// The value contains an uppercase ET. C# string == is ordinal and case-sensitive, so an
        /// all-lowercase spelling would not equal it.
        /// </summary>
        public const string SET_SCROLL_RECT_RATE = "homelandwardrobecmds_sET_scroll_rect_rate";

        public const string CHANGE_DECORATIVE_LABEL = "homelandwardrobecmds_change_decorative_label";

        public const string CLICK_MASK_SWITCH = "homelandwardrobecmds_click_mask_switch";

        public const string SHOW_SUBTITLE = "homelandwardrobecmds_show_subtitle";

        public const string HIDE_SUBTITLE = "homelandwardrobecmds_hide_subtitle";

        public const string CHANGE_SCENE_MASK = "homelandwardrobecmds_change_scene_mask";
        
        public const string CHANGE_DECAL_MODULE = "homelandwardrobecmds_change_decal_module";
        
        public const string SET_S00_HAIR_ACTIVE = "homelandwardrobecmds_set_s00_hair_active";
        
        public const string SET_IDLE_MESH = "homelandwardrobecmds_set_idle_mesh";
    }
}
