/*
 * String keys for the park kite machine. They cover getting its widget, a failed get, the button
 * click, generating and removing kites, dragging a sprite to a kite, checking kite positions,
 * seating a flying sprite and moving kites or updating their position.
 */
namespace Hotfix
{

public static class HlParkKiteMachineCmds
{
    /// <summary>
    /// The value spells machine differently from the constant name.
    /// </summary>
    public const string GET_KITE_MATHINE_WIDGET = "hlparkkitemachinecmds_get_kite_machine_widget";
    public const string FAIL_GET_KITE = "hlparkkitemachinecmds_fail_get_kite";
    public const string CLICK_KITE_BTN = "hlparkkitemachinecmds_click_kite_btn";

    public const string GENERATE_KITE = "hlparkkitemachinecmds_generate_kite";
    public const string DRAG_SPRITE_TO_KITE = "hlparkkitemachinecmds_drag_sprite_to_kite";
    public const string REMOVE_KITE = "hlparkkitemachinecmds_remove_kite";
    /// <summary>
    /// The value keeps the mixed-case putKitesPos, and default C# string equality is
    /// case-sensitive, so a lowercased copy would not match.
    /// </summary>
    public const string CHECK_KITES_IN_PUTKITESPOS = "hlparkkitemachinecmds_check_kites_in_putKitesPos";

    public const string SET_FLY_SPRITE_IN_KITE = "hlparkkitemachinecmds_set_fly_sprite_in_kite";
    public const string KITES_MOVE = "hlparkkitemachinecmds_kites_move";
    public const string UPDATE_FLY_KITE_POS = "hlparkkitemachinecmds_update_fly_kite_pos";
}
}
