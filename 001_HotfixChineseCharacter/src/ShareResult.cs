/*
 * Parses a share reward response into a reward type and a single reward string whose source key
 * depends on that type. Null, non-dictionary and null-dictionary inputs are logged and leave both
 * properties at their defaults.
 */
using Babybus.Uno;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class ShareResult : IServerResult
    {
        /// <summary>
        /// 奖励类型 1-共享会员体验卡 2-会员体验开通 3-专享好友 none-保底
        /// </summary>
        public int RewardType { get; private set; }
        /// <summary>
        /// 奖励信息
        /// </summary>
        public string RewardInfo { get; private set; }
        
        public ShareResult(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }
        
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null || !jsonObject.IsDictionary)
            {
                Log.Info($"----奖励请求空 0----", Color.cyan);
                return;
            }
            
            var data = jsonObject.AsDictionary();
            if (data == null)
            {
                Log.Info($"----奖励请求空 1----", Color.cyan);
                return;
            }
            
            
            // RewardType is read before rewardInfo because the switch below picks its key from it.
            // If rewardType is absent, the type stays 0.
            if (data.ContainsKey("rewardType"))
            {
                RewardType = data["rewardType"].AsInt();
            }
            
            if (data.ContainsKey("rewardInfo"))
            {
                var rewardInfo = data["rewardInfo"].AsDictionary();
                // Voucher reads voucherTitle, VIP reads vipEndDate and FriendReward reads
                // pointErCodeUrl. Any other type leaves RewardInfo null, but the log line below
                // still runs.
                switch (RewardType)
                {
                    case (int)ChineseCharacterConst.RewardType.Voucher: //卡券标题
                        RewardInfo = rewardInfo["voucherTitle"].AsString();
                        break;
                    case (int)ChineseCharacterConst.RewardType.VIP: //会员体验结束时间
                        RewardInfo = rewardInfo["vipEndDate"].AsString();
                        break;
                    case (int)ChineseCharacterConst.RewardType.FriendReward: //专享好友创建成功，返回二维码链接
                        RewardInfo = rewardInfo["pointErCodeUrl"].AsString();
                        break;        
                }
                
                Log.Info($"------奖励信息: {RewardInfo} ------", Color.cyan);
                return;
            }
            
            // Reached only when rewardInfo is absent, in which case RewardInfo stays null.
            Log.Info($"----RewardInfo----", Color.cyan);
        }
    }
}
