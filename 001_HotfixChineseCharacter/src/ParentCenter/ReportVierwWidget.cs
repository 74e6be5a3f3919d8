/*
 * Shows the parent-center learning report. It has four sub-panels: the profile, membership badge
 * and study figures for a logged-in baby; a login prompt; a baby-info prompt when only the account
 * is logged in; and a failure panel. Entering calls LoadData, which either requests report data
 * over the network or redraws from the cached result. The network callbacks store the result and
 * redraw through RefreshView, ViewState, SetBabyInfo and SetStudyData. The fields _isNeedRefrshed
 * and _lastBabyId decide whether the next entry refetches. The shared waiting UI is opened before
 * a request and closed on each path that ends one.
 */
using System;
using System.Runtime.CompilerServices;
using App.Main;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class ReportVierwWidget : ParentCenterViewBaseWidget
    {
        private StorageAccountDataProxy _accountDataProxy;
        private StorageBabyInfoProxy    _babyInfoProxy;
        private StorageCommonDataProxy  _commonDataProxy;
        private NetworkMessageProxy     _networkMessageProxy;
        private NetworkStatusProxy      _networkStatusProxy;
        private ResourceUtilityProxy _resourceUtility;
        private ComUtilityPorxy      _utilityPorxy;
        private StroageKeyProxy      _keyProxy;
        private GameProxy            _gameProxy;

        /// <summary>
        /// Last parsed report. It is reused without a new request while the refresh flag is false
        /// and the baby id has not changed.
        /// </summary>
        private BabyLearnedDataResult _dataResult;
        /// <summary>
        /// Set on Exit and on failure, and cleared only after a successful response, so leaving the
        /// page or a failed load makes the next LoadData request again.
        /// </summary>
        private bool                  _isNeedRefrshed;
        /// <summary>
        /// Baby id of the last request, recorded when the request is sent rather than when it
        /// succeeds; a different current id makes LoadData refetch.
        /// </summary>
        private int                   _lastBabyId;
        public const string AB = "parentcenter.seg/prefab/reportvierw.prefab";
        #region Override

        /// <summary>
        /// Resolves each proxy by its registered name and wires the login button, so the Finder
        /// properties must already be set when this runs.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            
            _resourceUtility     = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _accountDataProxy    = AppCore.Facade.GetProxy<StorageAccountDataProxy>("StorageAccountDataProxy");
            _commonDataProxy     = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            _babyInfoProxy       = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
            _networkStatusProxy  = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");

            _utilityPorxy = AppCore.Facade.GetProxy<ComUtilityPorxy>("ComUtilityPorxy");
            _keyProxy     = AppCore.Facade.GetProxy<StroageKeyProxy>("StroageKeyProxy");
            _gameProxy    = AppCore.Facade.GetProxy<GameProxy>("GameProxy");

            Login_Button.onClick.AddListener(OnClickLoginBtn);

            BindTvButtons();
        }

        private void OnClickLoginBtn()
        {
            // Sends the open-login command with this page's LoginSource value converted to a
            // string.
            AppCore.Facade.SendNotification("appcmd_open_login", LoginSource.家长中心学习报告.ToString());
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Removes the login listener added in Initialize.
            Login_Button.onClick.RemoveAllListeners();
        }

        protected override void Exit()
        {
            base.Exit();
            // Marks the data stale so the next Enter requests a fresh report even for the same
            // baby.
            _isNeedRefrshed = true;
        }

        protected override void Enter()
        {
            base.Enter();
            // LoadData hides or picks the sub-panels before the root object becomes visible.
            LoadData();
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Example: after Exit the flag is true, so with a logged-in baby the waiting UI opens, a
        /// request is sent and the method returns, leaving the redraw to SendSuccess or SendFail.
        /// With the flag false and the same baby id, it redraws straight from _dataResult. Without
        /// a logged-in baby it always falls through to RefreshView.
        /// </summary>
        protected override void LoadData()
        {
            if (_isNeedRefrshed || _babyInfoProxy.BabyId != _lastBabyId)
            {
                if (_gameProxy.IsLoginBaby())
                {
                    AppCore.Facade.SendNotification("appcmd_open_waiting_ui", "正在获取学习数据...", true);
                    GetReportData();
                    // Stored before the response arrives; on failure SendFail still sets the
                    // refresh flag, so the next entry retries for this baby.
                    _lastBabyId = _babyInfoProxy.BabyId;
                    return;
                }
            }

            RefreshView();
        }

        protected override void RefreshView()
        {
            base.RefreshView();
            //如果已登录账号但是没有登录宝宝
            if (_gameProxy.IsLoginAccount() && !_gameProxy.IsLoginBaby())
            {
                //提示需要先完善宝宝信息
                GetBabyInfo.SetActive(true);
                FailView.SetActive(false);
                LoginView.SetActive(false);
                NotLoginView.SetActive(false);
                // This branch draws no report, so it closes the waiting UI itself.
                AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            }
            else
            {
                ViewState(_gameProxy.IsLoginBaby());
            }
        }
        
        /// <summary>
        /// isLogin means a baby is logged in. Exactly one of LoginView and NotLoginView is shown,
        /// and the failure and baby-info panels are always hidden.
        /// </summary>
        private void ViewState(bool isLogin)
        {
            FailView.SetActive(false);
            GetBabyInfo.SetActive(false);

            LoginView.SetActive(isLogin);
            NotLoginView.SetActive(!isLogin);
            if (!isLogin)
            {
                AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
                return;
            }

            //异常情况 静态词典无资源的情况下
            if (_dataResult == null)
            {
                // An empty result lets SetStudyData read its fields instead of reading through a
                // null reference.
                _dataResult = new BabyLearnedDataResult();
            }

            SetBabyInfo();
            SetStudyData();

            // Closing here ends the waiting UI on the successful-request path.
            AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
        }

        private void SetStudyData()
        {
            // The count is wrapped in rich-text size and bold tags and shown over the fixed total
            // 1440; for example, 35 learned words renders as "35/1440" with the 35 enlarged. This
            // count comes from local common data, not from _dataResult.
            LearnedWord_TextMeshProUGUI.text = $"<size=120><b>{_commonDataProxy.GetLearnedWordsCount()}</b></size>/1440";

            LearnedDay_TextMeshProUGUI.text =
                $"<size=120><b>{_dataResult.LearnedDaysNum}</b></size>天";

            NewWord_TextMeshProUGUI.text =
                $"<size=120><b>{_dataResult.TodayLearnedNum}</b></size>个";
            LearnedTime_TextMeshProUGUI.text =
                $"<size=120><b>{_keyProxy.TodayLearnedTime.GetTime()}</b></size>分钟";
            // SaveTodayLearnedTime is called after the value is shown, so every render of the
            // report also triggers a save.
            _keyProxy.SaveTodayLearnedTime();
        }

        /// <summary>
        /// Hides all five membership badges so that SetBabyInfo can turn exactly one back on.
        /// </summary>
        private void ResetState()
        {
            VIP.SetActive(false);
            Normal.SetActive(false);
            OverVip.SetActive(false);
            ProductOver.SetActive(false);
            ProductVIP.SetActive(false);
        }

        private void SetBabyInfo()
        {
            ResetState();

            // Badge precedence is super VIP, then product VIP, then overdue VIP, then product
            // expiry, otherwise Normal. For example, an account that is both overdue and
            // product-expired shows only OverVip.
            if (_accountDataProxy.IsSuperVip)
            {
                VIP.SetActive(true);
            }
            else if (_accountDataProxy.GetProductVipState())
            {
                ProductVIP.SetActive(true);
            }
            else if (_accountDataProxy.IsOverdueVip)
            {
                OverVip.SetActive(true);
            }
            else
            {
                if (_accountDataProxy.IsProductExpiry)
                {
                    ProductOver.SetActive(true);
                }
                else
                {
                    Normal.SetActive(true);
                }
            }

            // Gender 1 shows the boy tip and 2 the girl tip; any other value hides both.
            BoyTip.SetActive(_babyInfoProxy.Gender == 1);
            GirlTip.SetActive(_babyInfoProxy.Gender == 2);
            NickName_TextMeshProUGUI.text = _utilityPorxy.ConvertNickName(_babyInfoProxy.NickName, _babyInfoProxy.NickNameStatus, true, 3, 24);
            Age_TextMeshProUGUI.text      = _babyInfoProxy.CalAge();
            VerifyObj.SetActive(_babyInfoProxy.AvatarStatus);
            // The offline badge reflects the status at draw time; ChangeNetConnect updates it
            // afterwards.
            OfflineObj.SetActive(_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected);
            LoadAvatar(_babyInfoProxy.Avatar);
        }

        public override void ChangeNetConnect(bool isConnect)
        {
            // Network changes are ignored while the logged-in panel is hidden.
            if (!LoginView.activeSelf) return;
            OfflineObj.SetActive(!isConnect);
        }

        /// <summary>
        /// Fire-and-forget load. With SuppressCancellationThrow, the first tuple element is true
        /// when the load was cancelled. The widget can be disposed during the await, so that is
        /// checked before touching the image, and a null sprite leaves the current head icon in
        /// place.
        /// </summary>
        private async void LoadAvatar(string avatar)
        {
            //暂时可以这么获取远程头像
            var (isError,sprite) = await _resourceUtility.LoadAvatar(avatar).SuppressCancellationThrow();
            if(IsDisposed||isError||sprite==null)return;
            HeadIcon_Image.sprite = sprite;
        }

        #endregion

        #region 学习报告

        //获取学习报告
        private void GetReportData()
        {
            // All three panels are hidden while loading, so only the waiting UI shows until a
            // callback picks one.
            FailView.SetActive(false);
            LoginView.SetActive(false);
            NotLoginView.SetActive(false);
            //幼儿园后端在没有网络的情况下也会有返回 这里必须做判断 避免在没有网络时还在那
            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                // Handled as a failure without sending anything, using empty code and message;
                // SendFail shows the failure panel and keeps the data marked stale.
                SendFail("", "");
            }
            else
            {
                BabyLearnedDataRequest request = new BabyLearnedDataRequest();
                request.babyID = _babyInfoProxy.BabyId.ToString();
                // The baby id is sent as a string; the result arrives later through SendSuccess or
                // SendFail.
                _networkMessageProxy.SendGameMessage(request, SendSuccess, SendFail);
            }
        }

        private void SendSuccess(BBJsonObject jsonObject)
        {
            // The response can arrive after disposal, so this returns before touching any UI.
            if(IsDisposed)return;
            AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            _dataResult = new BabyLearnedDataResult(jsonObject);
            RefreshView();
            // Cleared after the redraw, so only a completed success stops the next entry from
            // refetching.
            _isNeedRefrshed = false;
        }

        private void SendFail(string code, string msg)
        {
            if(IsDisposed)return;
            AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            // The cached _dataResult is left unchanged, and the flag makes the next Enter retry.
            _isNeedRefrshed = true;
            FailView.SetActive(true);
        }

        #endregion

        private void BindTvButtons()
        {
            // On TV the not-logged-in button object is hidden, so Login_Button cannot be pressed
            // there.
            if (!ChineseCharacterUtility.IsTV())return;
            ButtonObj.SetActive(false);
        }

        #region Finder

        public GameObject LoginView { get; private set; }
        public GameObject GirlTip { get; private set; }
        public GameObject BoyTip { get; private set; }
        public GameObject NickName { get; private set; }
        public TextMeshProUGUI NickName_TextMeshProUGUI { get; private set; }
        public GameObject Age { get; private set; }
        public TextMeshProUGUI Age_TextMeshProUGUI { get; private set; }
        public GameObject HeadIcon { get; private set; }
        public Image HeadIcon_Image { get; private set; }
        public GameObject VerifyObj { get; private set; }
        public GameObject OfflineObj { get; private set; }
        public GameObject Normal { get; private set; }
        public GameObject OverVip { get; private set; }
        public GameObject VIP { get; private set; }
        public GameObject ProductOver { get; private set; }
        public GameObject ProductVIP { get; private set; }
        public GameObject LearnedDay { get; private set; }
        public TextMeshProUGUI LearnedDay_TextMeshProUGUI { get; private set; }
        public GameObject LearnedWord { get; private set; }
        public TextMeshProUGUI LearnedWord_TextMeshProUGUI { get; private set; }
        public GameObject LearnedTime { get; private set; }
        public TextMeshProUGUI LearnedTime_TextMeshProUGUI { get; private set; }
        public GameObject NewWord { get; private set; }
        public TextMeshProUGUI NewWord_TextMeshProUGUI { get; private set; }
        public GameObject NotLoginView { get; private set; }
        public GameObject ButtonObj { get; private set; }
        public Button Login_Button { get; private set; }
        public GameObject FailView { get; private set; }
        public GameObject GetBabyInfo { get; private set; }
        public GetBabyInfoWidget GetBabyInfo_Widget { get; private set; }

        protected ReportVierwWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Finds each view by its hierarchy path under this transform and caches the needed
        /// components; GetBabyInfo also gets its own child widget.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            LoginView                   = BaseView.FindObject("已登录", transform);
            GirlTip                     = BaseView.FindObject("已登录/宝宝信息/性别女", transform);
            BoyTip                      = BaseView.FindObject("已登录/宝宝信息/性别男", transform);
            NickName                    = BaseView.FindObject("已登录/宝宝信息/姓名", transform);
            NickName_TextMeshProUGUI    = NickName.GetComponent<TextMeshProUGUI>();
            Age                         = BaseView.FindObject("已登录/宝宝信息/年龄灰底大/年龄", transform);
            Age_TextMeshProUGUI         = Age.GetComponent<TextMeshProUGUI>();
            HeadIcon                    = BaseView.FindObject("已登录/宝宝信息/头像/头像框Mask/头像", transform);
            HeadIcon_Image              = HeadIcon.GetComponent<Image>();
            VerifyObj                   = BaseView.FindObject("已登录/宝宝信息/头像/头像框Mask/审核状态", transform);
            OfflineObj                  = BaseView.FindObject("已登录/宝宝信息/头像/头像框Mask/离线状态", transform);
            Normal                      = BaseView.FindObject("已登录/宝宝信息/未开通", transform);
            OverVip                     = BaseView.FindObject("已登录/宝宝信息/已过期", transform);
            VIP                         = BaseView.FindObject("已登录/宝宝信息/VIP", transform);
            ProductOver                 = BaseView.FindObject("已登录/宝宝信息/专属过期", transform);
            ProductVIP                  = BaseView.FindObject("已登录/宝宝信息/专属VIP", transform);
            LearnedDay                  = BaseView.FindObject("已登录/学习情况/学习天数/天数", transform);
            LearnedDay_TextMeshProUGUI  = LearnedDay.GetComponent<TextMeshProUGUI>();
            LearnedWord                 = BaseView.FindObject("已登录/学习情况/已学汉字/字数", transform);
            LearnedWord_TextMeshProUGUI = LearnedWord.GetComponent<TextMeshProUGUI>();
            LearnedTime                 = BaseView.FindObject("已登录/学习情况/今日学习时长/时长", transform);
            LearnedTime_TextMeshProUGUI = LearnedTime.GetComponent<TextMeshProUGUI>();
            NewWord                     = BaseView.FindObject("已登录/学习情况/学习生字/个数", transform);
            NewWord_TextMeshProUGUI     = NewWord.GetComponent<TextMeshProUGUI>();
            NotLoginView                = BaseView.FindObject("未登录", transform);
            ButtonObj                   = BaseView.FindObject("未登录/Button", transform);
            Login_Button                = ButtonObj.GetComponent<Button>();
            FailView                    = BaseView.FindObject("无报告", transform);
            GetBabyInfo                 = BaseView.FindObject("GetBabyInfo", transform);
            GetBabyInfo_Widget          = AddWidget<GetBabyInfoWidget>(GetBabyInfo.transform);
        }

        #endregion
    }
}
