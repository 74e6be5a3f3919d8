/*
 * String keys for the exam soldier part: setup, appearance, health bar setup and hits, and showing
 * or hiding its UI.
 */
namespace Hotfix
{

public static class ExamSoldierPartCmds
{
    public const string INIT_SOLDIER = "examsoldierpartcmds_init_soldier";
    public const string SOLDIER_APPEAR = "examsoldierpartcmds_soldier_appear";
    public const string INIT_SOLDIER_BLOOD_UI = "examsoldierpartcmds_init_soldier_blood_ui";
    public const string HIT_SOLDIER_BLOOD_UI = "examsoldierpartcmds_hit_soldier_blood_ui";
    public const string SOLDIER_UI_HIDE_OR_SHOW = "examsoldierpartcmds_soldier_ui_hide_or_show";
}
}
