/*
 * Collects the signed-in user's account, membership and account-binding state, either copied from
 * a LoginResult or parsed from a server JSON dictionary. Two membership tiers are tracked side by
 * side, super VIP and product VIP, and each has start and end timestamps, an expiry flag and a
 * type code. Both construction paths adjust the super VIP type after reading it. The login path
 * downgrades an expired free membership, and the JSON path may upgrade a non-member on a foreign
 * channel from a proxy's IsMember answer. Most JSON keys are optional, so absent keys leave
 * properties at their defaults.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 用户数据
    /// </summary>
    public class NativeUserDataResult : IServerResult
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public int AccountId { get; private set; }

        /// <summary>
        /// 否有设置密码 0无密码 1有密码
        /// </summary>
        public int IsPassword { get; private set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string Phone { get; private set; }

        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email { get; private set; }

        /// <summary>
        /// 域名
        /// </summary>
        public string Domain { get; private set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public long SuperVipStartTime { get; private set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public long SuperVipEndTime { get; private set; }

        /// <summary>
        /// 是否过期 1过期 0未过期
        /// </summary>
        public int SuperVipExpiry { get; private set; }

        /// <summary>
        /// 0: 非会员 1: 免费会员 2:付费会员
        /// </summary>
        public int SuperVipType { get; private set; }

        /// <summary>
        /// 产品会员 开始时间
        /// </summary>
        public long ProductVipStartTime { get; private set; }

        /// <summary>
        /// 产品会员 结束时间
        /// </summary>
        public long ProductVipEndTime { get; private set; }

        /// <summary>
        /// 是否过期 1过期 0未过期
        /// </summary>
        public int ProductVipExpiry { get; private set; }

        /// <summary>
        /// 0: 非会员 1: 免费会员 2:付费会员
        /// </summary>
        public int ProductVipType { get; private set; }

        /// <summary>
        /// true:邮箱登陆 false: 手机号登陆
        /// </summary>
        public bool IsEmailLogin { get; private set; }

        /// <summary>
        /// 是否是游客登陆
        /// </summary>
        public bool IsGuestAccount { get; private set; }

        /// <summary>
        /// 当前app标识
        /// </summary>
        public string IdApp { get; private set; }

        /// <summary>
        /// 0：未订阅 1：已订阅
        /// </summary>
        public int IsSubscribe { get; private set; }

        /// <summary>
        /// 是否永久会员 0-否 1-是
        /// </summary>
        public int IsForeverMember { get; private set; }

        /// <summary>
        /// 是否展示产品会员入口 true-展示 false-隐藏
        /// </summary>
        public bool DisplayProductVipEnable { get; private set; }
        
        /// <summary>
        /// 是否绑定华为账号
        /// </summary>
        public bool IsBindHuaWei { get; private set; }

        /// <summary>
        /// 是否绑定荣耀账号
        /// </summary>
        public bool IsBindHonor { get; private set; }

        /// <summary>
        /// 是否绑定联想账号
        /// </summary>
        public bool IsBindLenovo { get; private set; }

        /// <summary>
        /// 是否绑定小米账号
        /// </summary>
        public bool IsBindXiaoMi { get; private set; }
        
        /// <summary>
        /// Copies the login fields, then checks a free super VIP against the clock. The end time is
        /// divided by 1000 before it is compared with GetCurrentDateTimeInt. For example, an end of
        /// 1700000000000 becomes 1700000000, and a current value of 1700000500 drops the type to
        /// none and sets SuperVipExpiry to 1. Other types are kept as given, with SuperVipExpiry
        /// left at 0.
        /// </summary>
        public NativeUserDataResult(LoginResult result)
        {
            AccountId = result.AccountID;
            Phone = result.Phone;
            IsPassword = result.IsPassword;
            SuperVipStartTime = result.VipStartTime;
            SuperVipEndTime = result.VipEndTime;
            SuperVipType = result.VipType;
            if (SuperVipType == (int)ChineseCharacterConst.PROTOCOL_VIP_TYPE.PROTOCOL_VIP_TYPE_FREE)
            {
                var currentDateTimeInt = ChineseCharacterUtility.GetCurrentDateTimeInt();
                if ((SuperVipEndTime / 1000) < currentDateTimeInt)
                {
                    SuperVipType = (int)ChineseCharacterConst.PROTOCOL_VIP_TYPE.PROTOCOL_VIP_NONE;
                    SuperVipExpiry = 1;
                }
            }
            // Fields the login result does not carry are filled with fixed literals. Domain, the
            // product VIP fields, the login flags, subscription, forever-member and binding flags
            // stay at their defaults.
            IdApp = "YOUR_APP_ID";
            DisplayProductVipEnable = true;
            Email = "service@mail.example";
        }

        /// <summary>
        /// Leaves every property at its default of zero, false or null.
        /// </summary>
        public NativeUserDataResult()
        {
        }
        
        public NativeUserDataResult(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }
        
        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            // The input is used as a dictionary directly. There is none of the null or JSON-string
            // handling done by the other parsers here.
            var dataDic = jsonObject.AsDictionary();
            // Both spellings of the account ID key are accepted. accountId wins when both are
            // present.
            if (dataDic.ContainsKey("accountId"))
            {
                AccountId = dataDic["accountId"].AsInt();
            }
            else if (dataDic.ContainsKey("accountID"))
            {
                AccountId = dataDic["accountID"].AsInt();
            }

            if (dataDic.ContainsKey("isPassword"))
            {
                IsPassword = dataDic["isPassword"].AsInt();
            }

            // IsGuestAccount and AccountId must be read before Phone. For a guest, Phone shows a
            // fixed label followed by the account ID in place of any number, so AccountId 12345
            // yields the label plus 12345.
            if (dataDic.ContainsKey("isGuestAccount"))
            {
                IsGuestAccount = dataDic["isGuestAccount"].AsBool();
            }

            if (dataDic.ContainsKey("phone"))
            {
                Phone = IsGuestAccount ? "游客ID：" + AccountId : dataDic["phone"].AsString();
            }
            else
            {
                // When phone is absent, the guest label is used even for accounts that are not
                // guests.
                Phone = "游客ID：" + AccountId;
            }

            if (dataDic.ContainsKey("email"))
            {
                Email = dataDic["email"].AsString();;
            }

            if (dataDic.ContainsKey("domain"))
            {
                Domain = dataDic["domain"].AsString();
            }

            if (dataDic.ContainsKey("isEmailLogin"))
            {
                IsEmailLogin = dataDic["isEmailLogin"].AsBool();
            }

            // For the four super VIP fields, the superVip-prefixed key takes priority and the
            // unprefixed vip key is the fallback.
            if (dataDic.ContainsKey("superVipStartTime"))
            {
                // Timestamps are read through To(typeof(long)) and a cast rather than AsInt, so
                // values beyond the int range are kept.
                SuperVipStartTime = (long)dataDic["superVipStartTime"].To(typeof(long));
            }
            else if (dataDic.ContainsKey("vipStartTime"))
            {
                SuperVipStartTime = (long)dataDic["vipStartTime"].To(typeof(long));
            }

            if (dataDic.ContainsKey("superVipEndTime"))
            {
                SuperVipEndTime = (long)dataDic["superVipEndTime"].To(typeof(long));
            }
            else if (dataDic.ContainsKey("vipEndTime"))
            {
                SuperVipEndTime = (long)dataDic["vipEndTime"].To(typeof(long));
            }

            if (dataDic.ContainsKey("superVipExpiry"))
            {
                SuperVipExpiry = dataDic["superVipExpiry"].AsInt();
            }
            else if (dataDic.ContainsKey("vipExpiry"))
            {
                SuperVipExpiry = dataDic["vipExpiry"].AsInt();
            }

            if (dataDic.ContainsKey("superVipType"))
            {
                SuperVipType = dataDic["superVipType"].AsInt();
            }
            else if (dataDic.ContainsKey("vipType"))
            {
                SuperVipType = dataDic["vipType"].AsInt();
            }

            // This runs after the super VIP type is settled. On a foreign channel, a non-member
            // type becomes the free type when NativeProtocolProxy reports membership, and
            // otherwise stays none. Other types are not changed here, and no end-time check like
            // the login constructor's is made.
            if (SuperVipType == (int)ChineseCharacterConst.PROTOCOL_VIP_TYPE.PROTOCOL_VIP_NONE && ChineseCharacterUtility.IsForeignChannel())
            {
                SuperVipType = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy").IsMember() ? (int)ChineseCharacterConst.PROTOCOL_VIP_TYPE.PROTOCOL_VIP_TYPE_FREE : (int)ChineseCharacterConst.PROTOCOL_VIP_TYPE.PROTOCOL_VIP_NONE;
            }

            // The product VIP fields have no fallback keys.
            if (dataDic.ContainsKey("productVipStartTime"))
            {
                ProductVipStartTime = (long)dataDic["productVipStartTime"].To(typeof(long));
            }

            if (dataDic.ContainsKey("productVipEndTime"))
            {
                ProductVipEndTime = (long)dataDic["productVipEndTime"].To(typeof(long));
            }

            if (dataDic.ContainsKey("productVipExpiry"))
            {
                ProductVipExpiry = dataDic["productVipExpiry"].AsInt();
            }

            if (dataDic.ContainsKey("productVipType"))
            {
                ProductVipType = dataDic["productVipType"].AsInt();
            }

            if (dataDic.ContainsKey("idApp"))
            {
                IdApp = dataDic["idApp"].AsString();
            }

            if (dataDic.ContainsKey("isSubscribe"))
            {
                IsSubscribe = dataDic["isSubscribe"].AsInt();
            }

            if (dataDic.ContainsKey("isForeverMember"))
            {
                IsForeverMember = dataDic["isForeverMember"].AsInt();
            }

            if (dataDic.ContainsKey("displayProductVipEnable"))
            {
                DisplayProductVipEnable = dataDic["displayProductVipEnable"].AsBool();
            }

            // This binding flag is read from isBindHms, a key whose name differs from the property
            // name.
            if (dataDic.ContainsKey("isBindHms"))
            {
                IsBindHuaWei = dataDic["isBindHms"].AsBool();
            }

            if (dataDic.ContainsKey("isBindHonor"))
            {
                IsBindHonor = dataDic["isBindHonor"].AsBool();
            }

            if (dataDic.ContainsKey("isBindLenovo"))
            {
                IsBindLenovo = dataDic["isBindLenovo"].AsBool();
            }

            if (dataDic.ContainsKey("isBindXiaoMi"))
            {
                IsBindXiaoMi = dataDic["isBindXiaoMi"].AsBool();
            }
        }
    }
}
