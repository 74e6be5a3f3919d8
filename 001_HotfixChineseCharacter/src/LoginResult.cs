/*
 * Copies a login reply into account fields: account id, phone number, password flag, VIP type, and
 * VIP start and end times.
 */
using Babybus.Uno;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 登录返回结果
    /// </summary>
    public class LoginResult : IServerResult
    {
        /// <summary>
        /// 账户ID
        /// </summary>
        public int AccountID { get; set; }

        /// <summary>
        /// 账号
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 是否有密码
        /// </summary>
        public int IsPassword { get; set; }

        /// <summary>
        /// vip类型
        /// </summary>
        public int VipType { get; set; }

        /// <summary>
        /// Vip开始时间
        /// </summary>
        public long VipStartTime { get; set; }

        /// <summary>
        /// Vip结束时间
        /// </summary>
        public long VipEndTime { get; set; }
        
        public LoginResult(BBJsonObject jsonObject)
        {
            this.Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            IDictionary<string, BBJsonObject> dict = jsonObject.AsDictionary();
            // Keys here are PascalCase, unlike the camelCase keys in the other results, and all
            // six are read without presence checks.
            this.AccountID = dict["AccountID"].AsInt();
            this.Phone = dict["Phone"].AsString();
            this.IsPassword = dict["IsPassword"].AsInt();
            this.VipType = dict["VipType"].AsInt();
            // Both VIP times are converted with To(typeof(long)) and then cast, the same route
            // BabyInfo uses for serverTime.
            this.VipStartTime = (long)dict["VipStartTime"].To(typeof(long));
            this.VipEndTime = (long)dict["VipEndTime"].To(typeof(long));
        }
    }
}
