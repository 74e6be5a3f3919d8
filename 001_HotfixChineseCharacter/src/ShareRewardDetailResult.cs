/*
 * Reads only the reward type from a share reward detail response. It applies the same input checks
 * and log messages as ShareResult.
 */
using Babybus.Uno;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class ShareRewardDetailResult : IServerResult
    {
        /// <summary>
        /// 奖励类型 1-共享会员体验卡 2-会员体验开通 3-专享好友 none-保底
        /// </summary>
        public int RewardType { get; private set; }

        public ShareRewardDetailResult(BBJsonObject jsonObject)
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
            
            
            // When rewardType is absent, RewardType stays at 0 and the method returns without
            // logging.
            if (data.ContainsKey("rewardType"))
            {
                RewardType = data["rewardType"].AsInt();
            }
        }
    }
}
