/*
 * String keys for the final fight. They cover scene setup, enemy and soldier UI, hits, the last
 * and final attacks, the enemy death callback, soldier revive begin and end, guidance and weapon
 * guidance, state preparation and entry, leaving the area, camera moves and switching soldiers on
 * or off. Most values are finalfightcmds_ followed by the constant name in lowercase; the
 * exceptions are marked below.
 */
namespace Hotfix
{

public static class FinalFightCmds
{
    public const string FINAL_FIGHT = "finalfightcmds_final_fight";
    public const string FINAL_FIGHT_INIT_GAME_SCENE = "finalfightcmds_final_fight_init_game_scene";
    public const string FINAL_FIGHT_LAST_ATTACK = "finalfightcmds_final_fight_last_attack";
    public const string FINAL_FIGHT_ENEMY_HIT_UI_PERFORM = "finalfightcmds_final_fight_enemy_hit_ui_perform";
    public const string FINAL_FIGHT_HIDE_OR_SHOW_UI = "finalfightcmds_final_fight_hide_or_show_ui";
    public const string FINAL_FIGHT_SOLDIER_HIT = "finalfightcmds_final_fight_soldier_hit";
    /// <summary>
    /// This value and the next end in uppercase UI. C# string equality is ordinal and
    /// case-sensitive by default, so a lowercased copy would be a different key.
    /// </summary>
    public const string FINAL_FIGHT_INIT_ENEMY_UI = "finalfightcmds_final_fight_init_enemy_UI";
    public const string FINAL_FIGHT_INIT_SOLDIER_UI = "finalfightcmds_final_fight_init_soldier_UI";
    public const string FINAL_FIGHT_FINAL_ATTACK = "finalfightcmds_final_fight_final_attack";
    public const string FINAL_FIGHT_ENEMY_DIE_CALL_BACK = "finalfightcmds_final_fight_enemy_die_call_back";
    public const string FINAL_FIGHT_SOLDIER_RELIVE_BEGIN = "finalfightcmds_final_fight_soldier_relive_begin";
    public const string FINAL_FIGHT_SOLDIER_RELIVE_END = "finalfightcmds_final_fight_soldier_relive_end";
    public const string FINAL_FIGHT_SOLDIER_HIT_END = "finalfightcmds_final_fight_soldier_hit_end";
    public const string FINAL_FIGHT_GUIDANCE = "finalfightcmds_final_fight_guidance";
    public const string FINAL_FIGHT_STOP_GUIDANCE = "finalfightcmds_final_fight_stop_guidance";
    public const string FINAL_FIGHT_WEAPON_GUIDANCE = "finalfightcmds_final_fight_weapon_guidance";
    public const string FINAL_FIGHT_STOP_WEAPON_GUIDANCE = "finalfightcmds_final_fight_stop_weapon_guidance";
    public const string FINAL_FIGHT_BEGIN_WEAPON_GUIDANCE = "finalfightcmds_final_fight_begin_weapon_guidance";
    public const string FINAL_FIGHT_END_WEAPON_GUIDANCE = "finalfightcmds_final_fight_end_weapon_guidance";
    /// <summary>
    /// This value and the next drop the word fight after final, so they do not read like their
    /// constant names.
    /// </summary>
    public const string FINAL_FIGHT_PREPARE_NEXT_STATE = "finalfightcmds_final_prepare_next_state";
    public const string FINAL_FIGHT_ENTER_NEXT_STATE = "finalfightcmds_final_enter_next_state";
    public const string FIRST_GUIDE_ENEMY_MOVE = "finalfightcmds_first_guide_enemy_move";
    public const string OUT_AREA = "finalfightcmds_out_area";
    public const string MOVE_CAMERA = "finalfightcmds_move_camera";
    /// <summary>
    /// This value and the next use solder in place of the constant name's soldier; search with the
    /// literal.
    /// </summary>
    public const string SET_SOLDIER_UNWORK = "finalfightcmds_set_solder_unwork";
    public const string SET_SOLDIER_WORK = "finalfightcmds_set_solder_work";
}
}
