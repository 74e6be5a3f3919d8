/*
 * Keeps the signed-in account's user data in memory, saves the latest copy under the
 * "LastAccountData" key, and turns the raw flag and timestamp fields into VIP checks and a count
 * of days left. UserData is created lazily, so every read-only property and check works before any
 * data arrives and then reports the defaults of a new NativeUserDataResult. UpdateAccountData and
 * LoadLastAccountData replace the cache. Clear resets it and, by default, also deletes the saved
 * copy. On registration the save encryption key is built from the AccountId cached at that moment.
 */
using App.Main;
using Hotfix.ChineseCharacter;
using UnityEngine;
using XPI;
using XPI.Impl.Save;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 账户缓存接口类型
    /// </summary>
    public class StorageAccountDataProxy : BaseProxy
    {
        public const string NAME = "StorageAccountDataProxy";

        /// <summary>
        /// Cached account record. It is replaced as a whole by UpdateAccountData,
        /// LoadLastAccountData and Clear, and is never changed field by field here.
        /// </summary>
        private NativeUserDataResult _nativeUserData;
        public NativeUserDataResult UserData 
        {
            // Creates an empty record on first read, so callers never see null even before any
            // account data is loaded.
            get 
            {
                if (_nativeUserData == null)
                {
                    _nativeUserData = new NativeUserDataResult();
                }
                return _nativeUserData;
            }
        }

        /// <summary>
        /// 获取账户 id
        /// </summary>
        public int AccountId { get => UserData.AccountId; }

        /// <summary>
        /// 账户手机号
        /// </summary>
        public string Phone { get => UserData.Phone; }

        /// <summary>
        /// 账户邮箱
        /// </summary>
        public string Email { get => UserData.Email; }

        /// <summary>
        /// 账户域名
        /// </summary>
        public string Domain { get => UserData.Domain; }

        /// <summary>
        /// 是否是邮箱登录
        /// </summary>
        public bool IsEmailLogin { get => UserData.IsEmailLogin; }

        /// <summary>
        /// 是否是超级会员
        /// </summary>
        public bool IsSuperVip { get => UserData.SuperVipType == 1 && UserData.SuperVipExpiry == 0; }

        /// <summary>
        /// 是否是产品会员
        /// </summary>
        public bool IsProductVip { get => UserData.ProductVipType == 1 && UserData.ProductVipExpiry == 0; }

        /// <summary>
        /// 是否设置支付密码（1未设置 2 设置）
        /// </summary>
        public bool IsPassword { get => UserData.IsPassword == 1; }

        /// <summary>
        /// Vip 是否已过期（满足这个条件的用户续费需要替换账号Id）
        /// </summary>
        public bool IsOverdueVip { get => UserData.SuperVipExpiry == 1; }

        /// <summary>
        /// ProductVip 是否已过期（满足这个条件的有效期内新会员直接覆盖）
        /// </summary>
        public bool IsProductExpiry { get => UserData.ProductVipExpiry == 1; }
        /// <summary>
        /// 游客误触，用户是否没有绑定手机
        /// </summary>
        public bool IsNonPhone { get => UserData.IsGuestAccount; }

        /// <summary>
        /// 获取 Vip 开始时间
        /// </summary>
        public long VipStartTime { get => UserData.SuperVipStartTime; }

        /// <summary>
        /// 获取 Vip 结束时间
        /// </summary>
        public long VipEndTime { get => UserData.SuperVipEndTime; }
        /// <summary>
        /// 获取 ProductVip 开始时间
        /// </summary>
        public long ProductVipStartTime { get => UserData.ProductVipStartTime; }

        /// <summary>
        /// 获取 ProductVip 结束时间
        /// </summary>
        public long ProductVipEndTime { get => UserData.ProductVipEndTime; }

        /// <summary>
        /// 获取 idApp
        /// </summary>
        public string IdApp { get => UserData.IdApp; }

        /// <summary>
        /// 是否订阅
        /// </summary>
        public bool IsSubscribe { get => UserData.IsSubscribe == 1; }

        /// <summary>
        /// 是否是永久会员
        /// </summary>
        public bool IsForeverVip { get => UserData.IsForeverMember == 1; }

        /// <summary>
        /// 是否启用 产品VIP
        /// </summary>
        public bool IsEnableProductVip { get => UserData.DisplayProductVipEnable; }


        public StorageAccountDataProxy() : base(NAME)
        {
        }

        /// <summary>
        /// The encryption provider must be installed before the save layer is used for this
        /// account. It is set once at registration, from whatever AccountId is cached at that time.
        /// </summary>
        protected override void OnRegistered()
        {
            SetAESEncryption();
        }

        protected override void OnRemoved()
        {

        }

        public void SetAESEncryption ()
        {
            Log.Info($"bblog 设置加密账号: {AccountId}", Color.red);
            // The key is the account id as a decimal string. UpdateAccountData does not call this,
            // so the key follows a new account only if this method is called again.
            Save.SetEncryptionProvider(new AESEncryptionProvider(null, AccountId.ToString()));
        }

        public void UpdateAccountData (NativeUserDataResult data)
        {
            // Replaces the in-memory cache and saves the same object under "LastAccountData", so
            // LoadLastAccountData can restore it on a later run.
            _nativeUserData = data;
            AppCore.DataSave.TValue(typeof(NativeUserDataResult))["LastAccountData"] = data;
        }
        public void LoadLastAccountData()
        {
            // If the key is missing or the stored value is not a NativeUserDataResult, the cast
            // yields null and an empty record is used instead.
            _nativeUserData = AppCore.DataSave.TValue(typeof(NativeUserDataResult))["LastAccountData"] as NativeUserDataResult ?? new NativeUserDataResult();
        }

        public void Clear(bool isExitAccount = true)
        {
            _nativeUserData = new NativeUserDataResult();
            // With isExitAccount set to false, only the in-memory cache is reset and the saved
            // copy stays for the next LoadLastAccountData.
            if (isExitAccount)
            {
                AppCore.DataSave.Delete("LastAccountData");
            }
        }

        /// <summary>
        /// 判断是否是Vip
        /// </summary>
        /// <returns></returns>
        public bool IsVip()
        {
            // True when either the super VIP flags are active or GetProductVipState holds, so a
            // forever member counts as VIP even without super VIP.
            return IsSuperVip || GetProductVipState();
        }

        /// <summary>
        /// 判断会员是否已过期
        /// </summary>
        /// <returns></returns>
        public bool IsVipExpiry()
        {
            // Reports expiry only when the super VIP flag says expired and there is no active
            // product VIP to cover it.
            return IsOverdueVip && !GetProductVipState();
        }

        /// <summary>
        /// session 到期时 productVip  的提示判断
        /// </summary>
        /// <returns></returns>
        public bool ProductVipExpiry()
        {
            // True only when the product expiry flag is 1 and neither a forever membership nor an
            // active product VIP is present.
            return !IsForeverVip && !IsProductVip && IsProductExpiry;
        }

        /// <summary>
        /// 获取 productVip 的状态
        /// </summary>
        /// <returns></returns>
        public bool GetProductVipState()
        {
            // Forever membership wins outright. Otherwise the product type must be 1 and the
            // product expiry flag must be 0.
            return IsForeverVip || ( IsProductVip && !IsProductExpiry );
        }

        public int GetVipDate()
        {
            // 999 is the value reported for memberships with no end, namely subscriptions and
            // forever members.
            if ( IsSubscribe || IsForeverVip)
            {
                return 999;
            }
            int superDate = GetSurperVipDate();
            int productVipDate = GetProductVipDate();
            // Returns the larger of the two counts, e.g. super 3 and product 10 gives 10. If they
            // are equal, the product count is returned, which is the same number.
            if (superDate > productVipDate)
            {
                return superDate;
            }
            else
            {
                return productVipDate;
            }
        }


        /// <summary>
        /// 获取有效期天数
        /// </summary>
        /// <returns>0 过期，大于0 有效</returns>
        private int GetSurperVipDate()
        {
            if (IsSubscribe || IsForeverVip)
            {
                return 999;
            }

            //赋值时间戳为0
            if (VipEndTime <= 0)
            {
                return 0;
            }

            // Timestamps are converted with the shared utility and compared with its current time,
            // so both sides use the same clock source.
            System.DateTime endDateTime = ChineseCharacterUtility.ConvertTimeStampToDataTime(VipEndTime);
            // For an end time that is not yet past, the result is the whole days remaining plus
            // one. For example, 1 day 5 hours left gives Days = 1 and returns 2, and 3 hours left
            // returns 1, so an unexpired membership never shows 0.
            System.DateTime currentTime = ChineseCharacterUtility.GetCurrentTime();
            //先判断是否过期，如果已过期显示过期文案
            if (endDateTime < currentTime)
            {
                //已过期返回 0
                return 0;
            }
            //返回天数
            return (endDateTime.Subtract(currentTime).Days + 1);
        }

        private int GetProductVipDate()
        {
            // Unlike the super VIP count, a subscription alone does not give 999 here. Only a
            // forever membership does.
            if (IsForeverVip)
            {
                return 999;
            }
            //赋值时间戳为0
            if (ProductVipEndTime <= 0)
            {
                // A zero or negative end timestamp means there is no product VIP end time, and it
                // is reported as 0 days.
                return 0;
            }

            System.DateTime endDateTime = ChineseCharacterUtility.ConvertTimeStampToDataTime(ProductVipEndTime);
            System.DateTime currentTime = ChineseCharacterUtility.GetCurrentTime();
            //先判断是否过期，如果已过期显示过期文案
            if (endDateTime < currentTime)
            {
                //已过期返回 0
                return 0;
            }
            //返回天数
            return (endDateTime.Subtract(currentTime).Days + 1);
        }
    }
}
