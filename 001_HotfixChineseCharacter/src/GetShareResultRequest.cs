/*
 * Describes a GET request to User/GainShareRewards that claims the reward tied to a share,
 * identified by module type and reward config ID.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::领取分享内容奖励
    ///</summary> 
    public class GetShareResultRequest : HttpServerRequestBase
    {
        public string moduleType;
        public string rewardConfigID;
        
        public override int ID => ("GetShareResultRequest").GetHashCode();
        
        public override string Path => "User/GainShareRewards";

        public override bool Get => true;

        /// <summary>
        /// Both strings are sent without checks under PascalCase keys, in a dictionary that is new
        /// on each read.
        /// </summary>
        public override Dictionary<string, string> Query
        {
            get
            {
                var dic = new Dictionary<string, string>();
                dic.Add("ModuleType", moduleType);
                dic.Add("RewardConfigID", rewardConfigID);
                return dic;
            }
        }
    }
}
