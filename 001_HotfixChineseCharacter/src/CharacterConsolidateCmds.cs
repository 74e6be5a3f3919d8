/*
 * Holds the event key sent when the gift reward screen closes.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public static class CharacterConsolidateCmds
    {
        //礼物奖励界面关闭
        public const string EX_REWARD_FINISH = "characterConsolidateCmds_ex_reward_finish";
    }
}
