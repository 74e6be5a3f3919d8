/*
 * String keys for the exam enemy part: setup, entrance, health bar setup and hits, and showing or
 * hiding its UI.
 */
namespace Hotfix
{

public static class ExamEnemyPartCmds
{
    public const string INIT_ENEMY = "examenemypartcmds_init_enemy";
    public const string ENEMY_ENTER = "examenemypartcmds_enemy_enter";
    public const string INIT_ENEMY_BLOOD_UI = "examenemypartcmds_init_enemy_blood_ui";
    public const string ENEMY_UI_HIDE_OR_SHOW = "examenemypartcmds_enemy_ui_hide_or_show";
    public const string HIT_ENEMY_BLOOD_UI = "examenemypartcmds_hit_enemy_blood_ui";
}
}
