/*
 * Shows the baby's profile: avatar, gender mark, nickname, age, learned character count, offline
 * mark and avatar review mark. Data comes from proxies fetched in Initialize and is drawn only in
 * Refresh, through ShowBabyInfo. The avatar loads asynchronously and is applied later.
 * NetworkConnected updates the offline mark between refreshes, and Show and Hide switch the whole
 * widget while recording the state in IsHide.
 */
using Cysharp.Threading.Tasks;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class SettingViewUserInfoWidget : SetItemBaseWidget
    {
        public GameObject AvatarObj { get; private set; }
		public Image Avatar_Image { get; private set; }
		public GameObject NickNameObj { get; private set; }
		public TextMeshProUGUI NickName_Text { get; private set; }
		public GameObject AgeObj { get; private set; }
		public TextMeshProUGUI Age_Text { get; private set; }
		public GameObject LearnedObj { get; private set; }
		public TextMeshProUGUI Learned_Text { get; private set; }
		public GameObject BoyObj { get; private set; }
		public GameObject GirlObj { get; private set; }
		public GameObject VerifyObj { get; private set; }
		public GameObject OfflineObj { get; private set; }

        private StorageBabyInfoProxy _babyInfoProxy;
        private ComUtilityPorxy _utilityPorxy;
        private ResourceUtilityProxy _resourceUtility;
        private StorageCommonDataProxy _commonDataProxy;
        private NetworkStatusProxy _networkStatusProxy;

        private bool _isHide;

        /// <summary>
        /// Reflects only Show and Hide calls, not activation changes made elsewhere.
        /// </summary>
        public bool IsHide => _isHide;

        protected SettingViewUserInfoWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            AvatarObj = BaseView.FindObject("头像Mask/头像", transform);
            Avatar_Image = AvatarObj.GetComponent<Image>();
            NickNameObj = BaseView.FindObject("昵称", transform);
            NickName_Text = NickNameObj.GetComponent<TextMeshProUGUI>();
            AgeObj = BaseView.FindObject("年龄", transform);
            Age_Text = AgeObj.GetComponent<TextMeshProUGUI>();
            LearnedObj = BaseView.FindObject("已学字数", transform);
            Learned_Text = LearnedObj.GetComponent<TextMeshProUGUI>();
            BoyObj = BaseView.FindObject("男", transform);
            GirlObj = BaseView.FindObject("女", transform);
            VerifyObj = BaseView.FindObject("头像Mask/审核状态", transform);
            OfflineObj = BaseView.FindObject("头像Mask/离线状态", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(nameof(StorageBabyInfoProxy));
            _utilityPorxy = AppCore.Facade.GetProxy<ComUtilityPorxy>(nameof(ComUtilityPorxy));
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy));
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(nameof(StorageCommonDataProxy));
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(nameof(NetworkStatusProxy));
        }

        /// <summary>
        /// 刷新
        /// </summary>
        protected override void Refresh()
        {
            base.Refresh();
            ShowBabyInfo();
        }

        /// <summary>
        /// 显示宝贝的信息
        /// </summary>
        private void ShowBabyInfo()
        {
            // With no baby id nothing is redrawn, so the widgets keep their previous content.
            if (_babyInfoProxy.BabyId == 0)
            {
                return;
            }

            //显示头像
            LoadHead(_babyInfoProxy.Avatar);
            //男还是女
            BoyObj.SetActive(_babyInfoProxy.Gender == 1);
            GirlObj.SetActive(_babyInfoProxy.Gender == 2);
            //显示昵称
            NickName_Text.text = _utilityPorxy.ConvertNickName(_babyInfoProxy.NickName, _babyInfoProxy.NickNameStatus, true, 4, 24);
            //显示年龄
            Age_Text.text = _babyInfoProxy.CalAge();
            //已经学了多少个字
            Learned_Text.text = $"已学习<color=#DF7E00>{_commonDataProxy.GetLearnedWordsCount()}</color>字";
            //显示是否在线
            OfflineObj.SetActive(_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected);
            //显示是否审核过
            VerifyObj.SetActive(_babyInfoProxy.AvatarStatus);
        }

        /// <summary>
        /// 加载头像
        /// </summary>
        private async void LoadHead(string avatar)
        {
            // SuppressCancellationThrow turns a cancelled load into isError being true instead of
            // an exception. This matters in an async void method, where a thrown exception would
            // not reach a caller.
            var (isError, sprite) = await _resourceUtility.LoadAvatar(avatar).SuppressCancellationThrow();
            // The widget may be disposed while loading. In that case, or on an error or a null
            // sprite, the old sprite stays.
            if (IsDisposed || isError || sprite == null)
            {
                return;
            }

            Avatar_Image.sprite = sprite;
        }

        /// <summary>
        /// 是否连接网络
        /// </summary>
        public void NetworkConnected(bool isConnect)
        {
            // Lets a network status change update the mark without a full refresh; the mark shows
            // when not connected.
            OfflineObj?.SetActive(!isConnect);
        }

        /// <summary>
        /// 显示
        /// </summary>
        public void Show()
        {
            _isHide = false;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide()
        {
            _isHide = true;
            gameObject.SetActive(false);
        }
    }
}
