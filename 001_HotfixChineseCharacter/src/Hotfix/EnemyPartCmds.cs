/*
 * String keys for an enemy part. They cover setup and first show, stopping and resuming movement,
 * a guide flag, screaming, water and wood defence hits, idle and broken defence.
 */
namespace Hotfix
{

public static class EnemyPartCmds
{
    /// <summary>
    /// ExamEnemyPartCmds has a constant of the same name, but its value carries a different prefix,
    /// so the two never match.
    /// </summary>
    public const string INIT_ENEMY = "enemypartcmds_init_enemy";
    public const string ENEMY_INIT_SHOW = "enemypartcmds_enemy_init_show";
    public const string ENEMY_STOP_MOVE = "enemypartcmds_enemy_stop_move";
    public const string ENEMY_CONTINUE_MOVE = "enemypartcmds_enemy_continue_move";
    public const string ENEMY_SET_IS_GUIDE = "enemypartcmds_enemy_set_is_guide";
    public const string ENEMY_SHOW_SCREAM = "enemypartcmds_enemy_show_scream";
    public const string WATER_DEFENSE_BE_HIT = "enemypartcmds_water_defense_be_hit";
    public const string WOOD_DEFENSE_BE_HIT = "enemypartcmds_wood_defense_be_hit";
    public const string PLAY_IDLE = "enemypartcmds_play_idle";
    public const string BROKEN_DEFENSE = "enemypartcmds_broken_defense";
}
}
