/*
 * String keys for house sprites. They cover placement callbacks, first setup of scene sprites and
 * the UI sprite bar, bar guides, pausing and resuming movement, colliders, layers and finding a
 * target sprite widget. They also cover forced removal and movement, dance, paint and a chui feng
 * state, giving fruit, food, cooked food, juice, tea or bubbles, bubble cleaning, placing sprites
 * from UI, destroying and reverting sprites, and tool hanging. Each value starts with
 * hlhousespritecmds_.
 */
namespace Hotfix
{

public static class HlHouseSpriteCmds
{
    public const string PUT_SUCCESS_CALLBACK = "hlhousespritecmds_put_success_callback";
    public const string FIRST_INIT_SCENE_SPRITE = "hlhousespritecmds_first_init_scene_sprite";
    public const string FIRST_INIT_UI_SPRITE_BAR = "hlhousespritecmds_first_init_ui_sprite_bar";
    public const string SHOW_SPRITE_BAR_GUIDE = "hlhousespritecmds_show_sprite_bar_guide";
    public const string PAUSE_SPRITE_MOVE = "hlhousespritecmds_pause_sprite_move";
    public const string CONTINUE_SPRITE_MOVE = "hlhousespritecmds_continue_sprite_move";
    public const string SET_SPRITE_COLLIDER = "hlhousespritecmds_set_sprite_collider";
    public const string CHANGE_SPRITE_LAYER = "hlhousespritecmds_change_sprite_layer";
    public const string FIND_TARGET_SPRITE_WIDGET = "hlhousespritecmds_find_target_sprite_widget";
    /// <summary>
    /// The forced-removal key and the forced-move key below are separate strings, as are the drag
    /// and force revert keys further down.
    /// </summary>
    public const string FORCE_REMOVE_SPRITE_IN_FURNITURE_WITH_BAR = "hlhousespritecmds_force_remove_sprite_in_furniture_with_bar";
    public const string FORCE_SPRITE_MOVE_TO_TARGET_POINT = "hlhousespritecmds_force_sprite_move_to_target_point";
    /// <summary>
    /// The value ends in set_chui_feng_state, not the constant's _sprite ending.
    /// </summary>
    public const string SET_CHUI_FENG_SPRITE = "hlhousespritecmds_set_chui_feng_state";
    public const string SET_SPRITE_TO_DANCE = "hlhousespritecmds_set_sprite_to_dance";
    /// <summary>
    /// The value ends in paint, which differs from the constant name's last word.
    /// </summary>
    public const string SET_SPRITE_TO_PAIND = "hlhousespritecmds_set_sprite_to_paint";
    public const string PUT_PLANT_FRUIT_TO_SPRITE = "hlhousespritecmds_put_plant_fruit_to_sprite";
    public const string PUT_FOOD_TO_SPRITE = "hlhousespritecmds_put_food_to_sprite";
    public const string PUT_COOK_FOOD_TO_SPRITE = "hlhousespritecmds_put_cook_food_to_sprite";
    public const string PUT_JUICE_TO_SPRITE = "hlhousespritecmds_put_juice_to_sprite";
    public const string PUT_TEA_CUP_TO_SPRITE = "hlhousespritecmds_put_tea_cup_to_sprite";
    public const string PUT_BUBBLE_TO_SPRITE = "hlhousespritecmds_put_bubble_to_sprite";
    public const string CHECK_ENTER_BUBBLE_STATE = "hlhousespritecmds_check_enter_bubble_state";
    /// <summary>
    /// Getting the bubble clean tool and its _FINISH counterpart are distinct strings; the first is
    /// a leading part of the second, so only exact matching separates them.
    /// </summary>
    public const string GET_BUBBLE_CLEAN_TOOL = "hlhousespritecmds_get_bubble_clean_tool";
    public const string GET_BUBBLE_CLEAN_TOOL_FINISH = "hlhousespritecmds_get_bubble_clean_tool_finish";
    public const string SPRITE_OUT_BUBBLE = "hlhousespritecmds_sprite_out_bubble";
    /// <summary>
    /// Placing a sprite from UI into the scene and into its sit area are two different keys.
    /// </summary>
    public const string PUT_SPRITE_TO_SCENE_FROM_UI = "hlhousespritecmds_put_sprite_to_scene_from_ui";
    public const string PUT_SPRITE_TO_SCENE_SIT_AREA_FROM_UI = "hlhousespritecmds_put_sprite_to_scene_sit_area_from_ui";
    public const string DESTROY_TARGET_SCENE_SPRITE = "hlhousespritecmds_destroy_target_scene_sprite";
    public const string SET_SPRITE_IN_FURNITURE_STATE = "hlhousespritecmds_set_sprite_in_furniture_state";
    public const string REVERT_SPRITE_BY_DRAG = "hlhousespritecmds_revert_sprite_by_drag";
    public const string REVERT_SPRITE_BY_FORCE = "hlhousespritecmds_revert_sprite_by_force";
    public const string MOVE_SPRITE_BY_FORCE_JUDGE_LIMIT = "hlhousespritecmds_move_sprite_by_force_judge_limit";

    /// <summary>
    /// Entering and exiting the tool hanging state sit in their own group after a blank line.
    /// </summary>
    public const string ENTER_TOOL_HANGING_STATE = "hlhousespritecmds_enter_tool_hanging_state";
    public const string EXIT_TOOL_HANGING_STATE = "hlhousespritecmds_exit_tool_hanging_state";
}
}
