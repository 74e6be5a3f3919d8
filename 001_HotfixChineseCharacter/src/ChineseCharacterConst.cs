namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Numbers of the account server's protocol, compared with the ints of its replies.
    /// </summary>
    public static class ChineseCharacterConst
    {
        /// <summary>
        /// The member type of a login or user-data reply (superVipType / vipType). 1 is the one
        /// that counts as a member (StorageAccountDataProxy.IsSuperVip: SuperVipType == 1 and not
        /// expired); a free membership is checked against its end time before it is kept.
        /// </summary>
        public enum PROTOCOL_VIP_TYPE
        {
            PROTOCOL_VIP_NONE = 0,
            PROTOCOL_VIP_TYPE_FREE = 1,
        }

        /// <summary>
        /// The reward kind of a share reply, as the server numbers it: 0 none, 1 voucher
        /// (优惠券), 2 member days (vip天数), 3 friend reward (奖励金).
        /// </summary>
        public enum RewardType
        {
            None = 0,
            Voucher = 1,
            VIP = 2,
            FriendReward = 3,
        }
    }
}
