/*
 * Describes a GET request to DataConfig/GetRewardDetail that looks up what a reward configuration
 * contains.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::获取可领奖励的内容内容详情
    ///</summary> 
    public class GetShareRewardDetailRequest : HttpServerRequestBase
    {
        public string rewardConfigID;
        
        public override int ID => ("GetShareRewardDetailRequest").GetHashCode();
        
        public override string Path => "DataConfig/GetRewardDetail";

        public override bool Get => true;

        public override Dictionary<string, string> Query
        {
            get
            {
                var dic = new Dictionary<string, string>();
                // The single RewardConfigID entry takes rewardConfigID unchanged, including when
                // it is null, and is rebuilt on every read.
                dic.Add("RewardConfigID", rewardConfigID);
                return dic;
            }
        }
    }
}
