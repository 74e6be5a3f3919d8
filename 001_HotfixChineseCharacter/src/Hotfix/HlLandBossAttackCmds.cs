/*
 * String keys for the land boss defence and attack. Blank lines group them in this order: defence
 * setup, start and guide, then entering or continuing a defence question. Next come pre-success,
 * success and fail results and defence completion, then a scene effect, attack setup and start,
 * and attack question show, answer, complete and continue after a fail. The last groups are attack
 * completion, success and fail performances, stopping building effects and completing the attack
 * performance.
 */
namespace Hotfix
{

public static class HlLandBossAttackCmds
{
    public const string INIT_DEFENCE = "hllandbossattackcmds_init_defence";
    public const string START_DEFENCE = "hllandbossattackcmds_start_defence";
    public const string START_DEFENCE_GUIDE = "hllandbossattackcmds_start_defence_guide";

    public const string ENTER_DEFENCE_QUESTION = "hllandbossattackcmds_enter_defence_question";
    public const string CONTINUE_DEFENCE_QUESTION = "hllandbossattackcmds_continue_defence_question";

    /// <summary>
    /// PRE_DEFENCE_QUESTION_SUCCESS and DEFENCE_QUESTION_SUCCESS hold different strings, and the
    /// second is a trailing part of the first.
    /// </summary>
    public const string PRE_DEFENCE_QUESTION_SUCCESS = "hllandbossattackcmds_pre_defence_question_success";
    public const string DEFENCE_QUESTION_SUCCESS = "hllandbossattackcmds_defence_question_success";
    public const string DEFENCE_QUESTION_FAIL = "hllandbossattackcmds_defence_question_fail";

    public const string COMPLETE_DEFENCE = "hllandbossattackcmds_complete_defence";

    public const string ATTACK_SCENE_EFFECT = "hllandbossattackcmds_attack_scene_effect";

    public const string INIT_ATTACK = "hllandbossattackcmds_init_attack";
    public const string START_ATTACK = "hllandbossattackcmds_start_attack";

    public const string SHOW_ATTACK_QUESTION = "hllandbossattackcmds_show_attack_question";
    public const string ANSWER_ATTACK_QUESTION = "hllandbossattackcmds_answer_attack_question";
    public const string COMPLETE_ATTACK_QUESTION = "hllandbossattackcmds_complete_attack_question";
    public const string CONTINUE_ANSWER_AFTER_FAIL = "hllandbossattackcmds_continue_answer_after_fail";

    public const string COMPLETE_ATTACK = "hllandbossattackcmds_complete_attack";

    public const string ATTACK_SUCCESS_PERFORM = "hllandbossattackcmds_attack_success_perform";
    /// <summary>
    /// The value ends in after_stack rather than the constant's after_attack; search with the
    /// literal.
    /// </summary>
    public const string PLAY_SPRITE_HAPPY_AFTER_ATTACK = "hllandbossattackcmds_play_sprite_happy_after_stack";

    /// <summary>
    /// Break and repair are two separate fail-performance keys.
    /// </summary>
    public const string ATTACK_FAIL_PERFORM_BREAK = "hllandbossattackcmds_attack_fail_perform_break";
    public const string ATTACK_FAIL_PERFORM_REPAIR = "hllandbossattackcmds_attack_fail_perform_repair";
    public const string STOP_BUILDING_EFFECT = "hllandbossattackcmds_stop_building_effect";

    public const string COMPLETE_ATTACK_PERFORM = "hllandbossattackcmds_complete_attack_perform";
}
}
