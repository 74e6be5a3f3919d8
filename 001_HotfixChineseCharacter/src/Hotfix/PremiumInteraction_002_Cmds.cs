/*
 * Holds one command-name string constant, matched by its exact text wherever it is sent or
 * handled.
 */
namespace Hotfix {
    public static class PremiumInteraction_002_Cmds {
        // 珍藏唤醒互动
        // 操作目标：premium_interaction 珍藏唤醒互动
        // 交互动词：002_互动
        public const string PREMIUM_INTERACTION_002_ = "premiuminteraction_002_cmds_premium_interaction_002_";
    }
}
