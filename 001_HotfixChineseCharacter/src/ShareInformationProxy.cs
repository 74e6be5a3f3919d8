/*
 * Keeps the state of the current share session and works out what reward, if any, sharing can
 * grant. InitShare loads the share config for a type, refreshes the account, chooses the reward
 * config id and module, and asks whether that reward can still be claimed. The last two steps may
 * send network requests whose callbacks fill a per-account cache of reward types and set
 * IsCanGetReward. Most getters fall back to null, 0 or false while no config is loaded. Reset ends
 * a session but keeps the reward-type cache, which only CheckAccount clears, when the account
 * changes.
 */
using System.Collections.Generic;
using Babybus.Uno;
using App.Main;
using XPI;
using UnityEngine;
using Hotfix.ChineseCharacter.Main;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter
{
    public class ShareInformationProxy : BaseProxy
    {
        public new const string NAME = "ShareInformationProxy";

        public ShareType shareType;
        public string sharePicturePath;
        public bool isShared;
        public int currentLessonIndex = -1;

        private int _rewardID;
        private string _rewardModule;
        private ShareConfig _shareConfig;
        /// <summary>
        /// Maps a key from GetShareRewardTypeKey to the reward type the server reported, or to
        /// 奖励获取不到 after a failed request. It is built in OnRegistered and cleared when the account
        /// id changes.
        /// </summary>
        private Dictionary<string, ShareRewardType> _shareRewardTypeDic;
        private string _account;
        private StorageAccountDataProxy _storageAccountDataProxy;

        public bool IsInShare
        {
            get { return shareType != ShareType.无; }
        }

        /// <summary>
        /// True from sending the claimability request until either of its callbacks runs.
        /// </summary>
        public bool IsRequestingCanGetReward { get; private set; }

        /// <summary>
        /// 是否可以领取
        /// </summary>
        public bool IsCanGetReward { get; private set; }

        public bool IsSharing { get; private set; }

        public ShareInformationProxy() : base(NAME) { }
        protected override void OnRegistered()
        {
            _shareRewardTypeDic = new Dictionary<string, ShareRewardType>();
        }

        protected override void OnRemoved() { }

/// <summary>
/// 初始化分享
/// </summary>
public bool InitShare(ShareType type)
    {
        // On a null config nothing is changed and false is returned. The three calls run in this
        // order because GetShareRewardType needs the account proxy that CheckAccount fetches, and
        // CheckCanGetReward needs the id and module that GetShareRewardType sets.
        ShareConfig config = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).GetShareConfig(type);

        if (config != null)
        {
            shareType = type;
            _shareConfig = config;
            CheckAccount();
            GetShareRewardType();
            CheckCanGetReward();

            return true;
        }
        else
        {
            return false;
        }
    }

        private void CheckAccount()
        {
            if (_storageAccountDataProxy == null)
            {
                _storageAccountDataProxy = AppCore.Facade.GetProxy<StorageAccountDataProxy>(StorageAccountDataProxy.NAME);
            }

            string currentAccount = _storageAccountDataProxy.AccountId.ToString();
            // A first call or a changed account id drops the cached reward types, so one account's
            // results are not shown for another.
            if (StringExtention.IsNullOrEmpty(_account) || !_account.Equals(currentAccount))
            {
                _account = currentAccount;
                _shareRewardTypeDic.Clear();
            }
        }

        public int GetPictureType()
        {
            if (_shareConfig != null)
            {
                return _shareConfig.PictureType;
            }

            return 1;
        }

        /// <summary>
        /// 获取分享奖励类型
        /// </summary>
        private void GetShareRewardType()
        {
            // Both first-charge types use the first-pay reward and 续费 uses the renewal reward. Any
            // other type depends on the account: a VIP whose GetVipDate() is at most 7, or an
            // expired VIP, gets renewal. A VIP above 7 gets none, a non-VIP gets first-pay, and a
            // logged-out device gets none.
            if (shareType == ShareType.首充小朋友 || shareType == ShareType.首充家长)
            {
                _rewardID = _shareConfig.FirstReward;
                _rewardModule = "firstpay";
            }else if (shareType == ShareType.续费)
            {
                _rewardID = _shareConfig.RenewalReward;
                _rewardModule = "renewal";
            }else  if (CheckIsLogin())
            {
                if (_storageAccountDataProxy.IsVip())
                {
                    if(_storageAccountDataProxy.GetVipDate() <= 7)
                    {
                        _rewardID = _shareConfig.RenewalReward;
                        _rewardModule = "renewal";
                    }
                    else
                    {
                        _rewardID = 0;
                    }
                }else if (_storageAccountDataProxy.IsVipExpiry())
                {
                    _rewardID = _shareConfig.RenewalReward;
                    _rewardModule = "renewal";
                }
                else
                {
                    _rewardID = _shareConfig.FirstReward;
                    _rewardModule = "firstpay";
                }
            }else
            {
                _rewardID = 0;
            }

            // No reward so far, or a configured reward of 0, falls back to the plain share reward.
            // For example, a VIP with 30 from GetVipDate() ends here with RewardConfig and
            // normalshare.
            if(_rewardID == 0)
            {
                _rewardID = _shareConfig.RewardConfig;
                _rewardModule = "normalshare";
            }

            string shareKey = GetShareRewardTypeKey();
            // A request is sent only while the key has no entry, and a stored failure counts as an
            // entry. A zero id is cached as 无 without any request.
            if (!_shareRewardTypeDic.ContainsKey(shareKey))
            {
                if (_rewardID == 0)
                {
                    _shareRewardTypeDic.Add(shareKey, ShareRewardType.无);
                }
                else
                {
                    RequestShareRewardDetail();
                }
            }
        }

        /// <summary>
        /// 请求分享的
        /// </summary>
        private void RequestShareRewardDetail()
        {
            GetShareRewardDetailRequest message = new GetShareRewardDetailRequest
            {
                rewardConfigID = _rewardID.ToString(),
            };

            AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME).SendGameMessage(
                message, GetShareShareRewardDetailResult, GetFailMessage);
        }

        private void GetShareShareRewardDetailResult(BBJsonObject bbJsonObject)
        {
            ShareRewardDetailResult result = new ShareRewardDetailResult(bbJsonObject);

            // The key comes from shareType at the moment the reply arrives. A late success
            // replaces any earlier entry, such as a stored failure.
            string shareType = GetShareRewardTypeKey();
            if (_shareRewardTypeDic.ContainsKey(shareType))
            {
                Log.Info("重复添加了shareType, 可能之前失败过", Color.cyan);
                _shareRewardTypeDic.Remove(shareType);
            }

            // 　0:无 1:优惠券 2:vip天数 3:奖励金
            switch (result.RewardType)
            {
                case 0:
                    _shareRewardTypeDic.Add(shareType, ShareRewardType.无);
                    break;
                case 1:
                    _shareRewardTypeDic.Add(shareType, ShareRewardType.优惠券);
                    break;
                case 2:
                    _shareRewardTypeDic.Add(shareType, ShareRewardType.vip天数);
                    break;
                case 3:
                    _shareRewardTypeDic.Add(shareType, ShareRewardType.奖励金);
                    break;
                default:
                    _shareRewardTypeDic.Add(shareType, ShareRewardType.无);
                    break;
            }
        }

        private void GetFailMessage(string code, string msg)
        {
            Log.Info("------获取分享奖励结果失败: " + code + " ------ " + msg + " ----", Color.cyan);

            string shareType = GetShareRewardTypeKey();
            if (_shareRewardTypeDic.ContainsKey(shareType))
            {
                // UI中，播放动画时，无网络导致失败，之后可以重新赋值
                Log.Info("------已包含奖励, 不重置 ----", Color.cyan);
                return;
            }

            // This is recorded only when no entry exists, so GetRewardType reports 奖励获取不到 and a
            // later reply can still overwrite it.
            _shareRewardTypeDic.Add(shareType, ShareRewardType.奖励获取不到);
        }

        private string GetShareRewardTypeKey()
        {
            // Both first-charge types map to the key 首充付费, so they share one cache entry.
            string shareT = shareType.ToString();
            if (shareType == ShareType.首充家长 || shareType == ShareType.首充小朋友)
            {
                shareT = "首充付费";
            }

            return shareT;
        }

        public void Reset()
        {
            // Unlike StopShare, this also clears the config, reward id, module and both reward
            // flags. It keeps the reward-type cache and the account.
            shareType = ShareType.无;
            sharePicturePath = null;
            isShared = false;

            SetShareState(false);
            currentLessonIndex = -1;

            _shareConfig = null;
            _rewardID = 0;
            _rewardModule = null;

            IsRequestingCanGetReward = false;
            IsCanGetReward = false;
        }

        public void StopShare()
        {
            // Only the type and sharing flag are cleared; the config and reward id stay, so
            // getters still return the previous session's values.
            shareType = ShareType.无;
            SetShareState(false);
        }

        public void SetShareState(bool isInShering)
        {
            IsSharing = isInShering;
        }

        #region 获取分享数据

        //图片地址
        public string GetPictureUrl()
        {
            if (_shareConfig == null)
            {
                return null;
            }

            // Picks one configured picture URL at random, since Unity's integer Random.Range
            // excludes its upper bound; the list needs at least one entry.
            int index = Random.Range(0, _shareConfig.SharePicUrls.Count);

            return _shareConfig.SharePicUrls[index];
        }

        public string GetRewardModule()
        {
            return _rewardModule;
        }

        public int GetRewardID()
        {
            if (_shareConfig == null)
            {
                return 0;
            }

            return _rewardID;
        }

        public string GetShareButtonUrl()
        {
            if (_shareConfig == null)
            {
                return null;
            }

            return _shareConfig.ShareButtonPicUrl;
        }

        public string GetShareButtonVideoUrl()
        {
            if (_shareConfig == null)
            {
                return null;
            }
            return _shareConfig.ButtonVideoUrl;
        }

        /// <summary>
        /// The pop-up type is not used; this returns the same URL as the parameterless overload.
        /// </summary>
        public string GetShareButtonUrl(PopUpType type)
        {
            if (_shareConfig == null)
            {
                return null;
            }
            return _shareConfig.ShareButtonPicUrl;
        }

        public string GetShareButtonVideoUrl(PopUpType type)
        {
            if (_shareConfig == null)
            {
                return null;
            }

            return _shareConfig.ButtonVideoUrl;
        }

        public string GetNarrationAudioUrl()
        {
            if (_shareConfig == null)
            {
                return null;
            }

            return _shareConfig.NarrationAudio;
        }
        public string GetShareLink()
        {
            if (_shareConfig == null)
            {
                return null;
            }

            return _shareConfig.H5LinkUrl;
        }

        public PushPopConfig GetPushPopConfig()
        {
            if (_shareConfig != null)
            {
                return _shareConfig.PushPopConfig;
            }

            return null;
        }

        #endregion

        /// <summary>
        /// 是否有奖励
        /// </summary>
       public bool CheckHasReward()
        {
            // True only with a loaded config and a positive reward id.
            return GetRewardID() > 0;
        }
        public ShareRewardType GetRewardType()
        {
            // No config or a zero id gives 无. Otherwise this returns the cached type for the key,
            // or 奖励获取不到 while no reply or failure has been stored yet.
            if (_shareConfig == null)
            {
                return ShareRewardType.无;
            }
            else if (_rewardID == 0)
            {
                return ShareRewardType.无;
            }
            else
            {
                string shareType = GetShareRewardTypeKey();
                if (_shareRewardTypeDic.ContainsKey(shareType))
                {
                    return _shareRewardTypeDic[shareType];
                }
                else
                {
                    Log.Info("------获取分享奖励结果无数据--------", Color.cyan);
                    return ShareRewardType.奖励获取不到;
                }
            }
        }

        /// <summary>
        /// 分享二次弹窗
        /// </summary>
        public bool IsShowSharePushPop()
        {
            if (_shareConfig == null)
            {
                return false;
            }
            // With a config loaded, PushPopConfig must be non-null; the pop-up shows only when its
            // picture URL is set.
            return !StringExtention.IsNullOrEmpty(_shareConfig.PushPopConfig.PicUrl);
        }
        
        public bool IsGetRewardDetail()
        {
            string shareType = GetShareRewardTypeKey();
            // Becomes true once a reply, a failure or the 无 shortcut has stored an entry for the
            // current key.
            return _shareRewardTypeDic.ContainsKey(shareType);
        }

        /// <summary>
        /// 客户端判断领取奖励
        /// </summary>
        public bool IsGetReward()
        {
            Log.Info("IsGetReward: " + _rewardModule, Color.red);
            ShareRewardGetData shareRewardGetData = AppCore.Facade.GetProxy<StroageKeyProxy>(StroageKeyProxy.NAME).ShareRewardGetData;
            // Checks the local claim record by module: first-pay claims are looked up under 首充小朋友
            // and renewal claims under 续费, and normalshare always gives false. It needs
            // _rewardModule and the account proxy, which InitShare sets before CheckCanGetReward
            // calls this.
            if (_rewardModule.Contains("firstpay"))
            {
                return shareRewardGetData.IsAccountGetReward(_storageAccountDataProxy.AccountId.ToString(), ShareType.首充小朋友);
            }
            else if (_rewardModule.Contains("renewal"))
            {
                return shareRewardGetData.IsAccountGetReward(_storageAccountDataProxy.AccountId.ToString(), ShareType.续费);
            }

            return false;
        }

        public void AddReward()
        {
            StroageKeyProxy stroageKeyProxy = AppCore.Facade.GetProxy<StroageKeyProxy>(StroageKeyProxy.NAME);
            // Records the claim under the current shareType for the current account and saves it
            // at once.
            stroageKeyProxy.ShareRewardGetData.AddAccountReward(_storageAccountDataProxy.AccountId.ToString(), shareType);
            stroageKeyProxy.SaveShareRewardGetData();
        }

        /// <summary>
        /// 是否登录设备
        /// </summary>
        public bool CheckIsLogin()
        {
            if (AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).IsLoginAccount())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 是否有孩子在使用
        /// </summary>
        public bool CheckIsLoginBaBy()
        {
            if (AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).IsLoginBaby())
            {
                return true;
            }

            return false;
        }

        public bool CheckIsShowingShareWindow()
        {
            // True if either the share result window or the share pop-up is showing.
            return AppCore.UI.IsShowing(UIs.WndShareResult) || AppCore.UI.IsShowing(UIs.WndSharePushPop);
        }

        /// <summary>
        /// 检查是否可以获取奖励
        /// </summary>
        public void CheckCanGetReward()
        {
            // A logged-out device is treated as able to claim without asking the server.
            if (!CheckIsLogin())
            {
                IsCanGetReward = true;
                return;
            }

            if (_rewardID == 0)
            {
                IsCanGetReward = false;
            }
            else
            {
                if (IsGetReward())
                {
                    // 已经领取过了, 就不再去请求了
                    Log.Info("----本地数据判断已经领取过奖励---", Color.cyan);
                    IsCanGetReward = false;
                }
                else
                {
                    // Until a callback runs, IsCanGetReward keeps its previous value and
                    // IsRequestingCanGetReward stays true.
                    RequestTryShareRewards();
                }
            }
        }

        private void RequestTryShareRewards()
        {
            IsRequestingCanGetReward = true;
            GetTryShareRewardsRequest message = new GetTryShareRewardsRequest
            {
                moduleType = GetRewardModule(),
                rewardConfigID = GetRewardID().ToString(),
            };

            AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME).SendGameMessage(
                message, GetTryShareRewardsResult, GetTryShareRewardsResultFailMessage);
        }

        private void GetTryShareRewardsResult(BBJsonObject bbJsonObject)
        {
            IsRequestingCanGetReward = false;
            Log.Info("----成功: 可以获取奖励----", Color.cyan);
            IsCanGetReward = true;
        }

        private void GetTryShareRewardsResultFailMessage(string code, string msg)
        {
            IsRequestingCanGetReward = false;
            Log.Info("----失败: 是否可以获取奖励----" + code + " : " + msg, Color.cyan);

            // Error_Received is written to the local claim record through AddReward. Any failure
            // leaves IsCanGetReward false.
            if (code == "Error_Received")
            {
                Log.Info("----已经领取过奖励, 添加到本地数据中---", Color.cyan);
                AddReward();
            }

            IsCanGetReward = false;
        }
    }
}
