/*
 * Lists share sources; 无 sits in the middle at value 8, so the default value is 首充小朋友.
 */
namespace Hotfix.ChineseCharacter
{
    public enum ShareType
    {
        首充小朋友,
        首充家长,
        续费,
        新字巩固,
        学习报告,
        汉字复习,
        挑战塔复活,
        挑战塔结算,
        无,
        新字测试,
        旧字复习,
        阶段复习,
        自选复习,
        专项练习,
        AR字卡,
        奖状,
        随堂练习,
        学习计划
    }
}
