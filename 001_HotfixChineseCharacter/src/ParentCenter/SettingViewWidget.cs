/*
 * Builds and refreshes the parent-center settings page. InitFinder looks up the scroll view, its
 * content rectangle, one GameObject per settings row, the baby-info panel and an optional QR-code
 * panel. Initialize reads those objects, wraps each row in its widget, calls InitItem on it and
 * collects it in _setItems. Rows hidden for the channel are left out, and the content height
 * shrinks to match. RefreshView shows one of three states and clears proxy data when the baby
 * changes. The public Save methods pass results from other dialogs to the matching row widget.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class SettingViewWidget : ParentCenterViewBaseWidget
    {
        /// <summary>
        /// Rows that RefreshView refreshes, in insertion order; only rows actually created are
        /// added, so rows hidden for a channel are never refreshed.
        /// </summary>
        private List<SetItemBaseWidget> _setItems;

        private ParentCenterProxy _parentCenterProxy;
        private StorageBabyInfoProxy _babyInfoProxy;
        private GameProxy _gameProxy;
        private NativeProtocolProxy _protocolProxy;

        private SettingViewUserInfoWidget _userInfoWidget;
        private NightSetWidget _nightSetWidget;
        private DurationWidget _durationWidget;
        private HomelandTimeSetWidget _homelandTimeSetWidget;
        private SkipWordWidget _skipWordWidget;
        private VerificationSelectedWidget _verificationSelectedWidget;
        /// <summary>
        /// Starts at 0, so the first RefreshView with any non-zero baby id also clears the proxy
        /// data.
        /// </summary>
        private int _lastBabyId;
        public GameObject ScrollView { get; private set; }
        public ScrollRect ScrollView_ScrollRect { get; private set; }
        public GameObject Content { get; private set; }
        public RectTransform Content_RectTransform { get; private set; }
        public GameObject UserInfoObj { get; private set; }
        public GameObject SkipWordObj { get; private set; }
        public GameObject SpeedObj { get; private set; }
        public GameObject TeachSkipObj { get; private set; }
        public GameObject LinkObj { get; private set; }
        public GameObject AsrObj { get; private set; }
        public GameObject WriteStyleObj { get; private set; }
        public GameObject AfterClassObj { get; private set; }
        public GameObject DurationObj { get; private set; }
        public GameObject NightSetObj { get; private set; }
        public GameObject BgmObj { get; private set; }
        public GameObject FlowObj { get; private set; }
        public GameObject VerStateObj { get; private set; }
        public GameObject GetBabyInfo { get; private set; }
        public GameObject EyeProtectionObj { get; private set; }

        public GameObject QrCodeView { get; private set; }
        public GameObject Phone { get; private set; }
        public TMPro.TextMeshProUGUI Phone_Text { get; private set; }
        public GameObject HomelandDurationObj { get; private set; }
        public GetBabyInfoWidget GetBabyInfo_Widget { get; private set; }

        public const string AB = "parentcenter.seg/prefab/settingview.prefab";

        protected SettingViewWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ScrollView = BaseView.FindObject("ScrollView", transform);
            ScrollView_ScrollRect = ScrollView.GetComponent<ScrollRect>();
            Content = BaseView.FindObject("ScrollView/Viewport/Content", transform);
            Content_RectTransform = Content.GetComponent<RectTransform>();
            UserInfoObj = BaseView.FindObject("ScrollView/Viewport/Content/用户信息", transform);
            SkipWordObj = BaseView.FindObject("ScrollView/Viewport/Content/跳字设置", transform);
            SpeedObj = BaseView.FindObject("ScrollView/Viewport/Content/学习进度", transform);
            TeachSkipObj = BaseView.FindObject("ScrollView/Viewport/Content/教学跳过", transform);
            LinkObj = BaseView.FindObject("ScrollView/Viewport/Content/学习环节", transform);
            AsrObj = BaseView.FindObject("ScrollView/Viewport/Content/跟读测评", transform);
            WriteStyleObj = BaseView.FindObject("ScrollView/Viewport/Content/写字设置", transform);
            AfterClassObj = BaseView.FindObject("ScrollView/Viewport/Content/课外拓展", transform);
            DurationObj = BaseView.FindObject("ScrollView/Viewport/Content/使用时长", transform);
            NightSetObj = BaseView.FindObject("ScrollView/Viewport/Content/夜间休息", transform);
            BgmObj = BaseView.FindObject("ScrollView/Viewport/Content/背景音乐", transform);
            FlowObj = BaseView.FindObject("ScrollView/Viewport/Content/流量保护", transform);
            VerStateObj = BaseView.FindObject("ScrollView/Viewport/Content/家长验证", transform);
            HomelandDurationObj = BaseView.FindObject("ScrollView/Viewport/Content/精灵岛", transform);
            EyeProtectionObj = BaseView.FindObject("ScrollView/Viewport/Content/护眼模式", transform);
            GetBabyInfo = BaseView.FindObject("GetBabyInfo", transform);
            GetBabyInfo_Widget = AddWidget<GetBabyInfoWidget>(GetBabyInfo.transform);
            // The QR panel may be absent; returning here leaves Phone and Phone_Text null, and
            // RefreshView checks QrCodeView before touching them.
            QrCodeView = BaseView.FindObject("QrCode", transform);
            if (QrCodeView == null)
            {
                return;
            }

            Phone = BaseView.FindObject("QrCode/Tip/电话底板/Phone", transform);
            Phone_Text = Phone.GetComponent<TMPro.TextMeshProUGUI>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _parentCenterProxy = AppCore.Facade.GetProxy<ParentCenterProxy>("ParentCenterProxy");
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            // Each row follows the same steps: create the widget on its object, give it its
            // SetItemType, then add it to _setItems.
            _setItems = new List<SetItemBaseWidget>();
            _userInfoWidget = AddWidget<SettingViewUserInfoWidget>(UserInfoObj.transform);
            _setItems.Add(_userInfoWidget);
            _skipWordWidget = AddWidget<SkipWordWidget>(SkipWordObj.transform);
            _skipWordWidget.InitItem(SetItemType.跳字设置);
            _setItems.Add(_skipWordWidget);
            var speedWidget = AddWidget<LearnSpeedWidget>(SpeedObj.transform);
            speedWidget.InitItem(SetItemType.学习速度);
            _setItems.Add(speedWidget);
            // On a foreign channel the duration row is deactivated and the content loses its 165
            // height so no gap remains; _durationWidget stays null, which SaveDurationSet handles
            // with a null check.
            if (ChineseCharacterUtility.IsForeignChannel())
            {
                DurationObj.SetActive(false);
                Content_RectTransform.sizeDelta -= new Vector2(0, 165);
            }
            else
            {
                _durationWidget = AddWidget<DurationWidget>(DurationObj.transform);
                _durationWidget.InitItem(SetItemType.使用时长);
                _setItems.Add(_durationWidget);
            }

            var teachSkipWidget = AddWidget<TeachSkipWidget>(TeachSkipObj.transform);
            teachSkipWidget.InitItem(SetItemType.学习跳过);
            _setItems.Add(teachSkipWidget);
            var linkWidget = AddWidget<SetLinkWidget>(LinkObj.transform);
            linkWidget.InitItem(SetItemType.学习环节);
            _setItems.Add(linkWidget);

            // The follow-read row is hidden on preinstall or foreign channels. A foreign channel
            // therefore removes 165 + 165 + 290 = 620 from the content height across the three
            // hidden rows.
            if (ChineseCharacterUtility.IsPreinstall() || ChineseCharacterUtility.IsForeignChannel())
            {
                AsrObj.SetActive(false);
                Content_RectTransform.sizeDelta -= new Vector2(0, 165);
            }
            else
            {
                var asrWidget = AddWidget<SetAsrWidget>(AsrObj.transform);
                asrWidget.InitItem(SetItemType.跟读评测);
                _setItems.Add(asrWidget);
            }

            var writeStyleWidget = AddWidget<WriteStyleWidget>(WriteStyleObj.transform);
            writeStyleWidget.InitItem(SetItemType.写字设置);
            _setItems.Add(writeStyleWidget);
            var afterClassWidget = AddWidget<AfterClassWidget>(AfterClassObj.transform);
            afterClassWidget.InitItem(SetItemType.课外拓展);
            _setItems.Add(afterClassWidget);
            // The night row is 290 tall, taller than the 165 rows; when it is hidden,
            // _nightSetWidget stays null.
            if (ChineseCharacterUtility.IsForeignChannel())
            {
                NightSetObj.SetActive(false);
                Content_RectTransform.sizeDelta -= new Vector2(0, 290);
            }
            else
            {
                _nightSetWidget = AddWidget<NightSetWidget>(NightSetObj.transform);
                _nightSetWidget.InitItem(SetItemType.夜间休息);
                _setItems.Add(_nightSetWidget);
            }

            var bgmWidget = AddWidget<BgmSetWidget>(BgmObj.transform);
            bgmWidget.InitItem(SetItemType.背景音乐);
            _setItems.Add(bgmWidget);
            var flowWidget = AddWidget<FlowSetWidget>(FlowObj.transform);
            flowWidget.InitItem(SetItemType.流量保护);
            _setItems.Add(flowWidget);
            _verificationSelectedWidget = AddWidget<VerificationSelectedWidget>(VerStateObj.transform);
            _verificationSelectedWidget.InitItem(SetItemType.家长验证);
            _setItems.Add(_verificationSelectedWidget);
            _homelandTimeSetWidget = AddWidget<HomelandTimeSetWidget>(HomelandDurationObj.transform);
            _homelandTimeSetWidget.InitItem(SetItemType.精灵岛);
            _setItems.Add(_homelandTimeSetWidget);

            var eyeProtectionWidget = AddWidget<EyeProtectionWidget>(EyeProtectionObj.transform);
            eyeProtectionWidget.InitItem(SetItemType.护眼模式);
            _setItems.Add(eyeProtectionWidget);
        }

        /// <summary>
        /// The page is refreshed first, so the skip-word row holds current data before its popup
        /// opens.
        /// </summary>
        protected override void Enter()
        {
            base.Enter();
            RefreshView();

            //跳转自动弹出跳字设置
            if (_parentCenterProxy.openPage == ParentCenterPages.跳字设置)
            {
                // openPage is reset before the popup opens, so a single request opens it only once
                // and later entries show the plain page.
                _parentCenterProxy.openPage = ParentCenterPages.None;
                _skipWordWidget.OpenSkipWord();
            }
        }

        /// <summary>
        /// On TV the page shows only the QR panel with the service phone number, or nothing if the
        /// panel is missing; the row widgets are not refreshed and the baby id is not checked
        /// there.
        /// </summary>
        protected override void RefreshView()
        {
            base.RefreshView();
            if (ChineseCharacterUtility.IsTV())
            {
                ScrollView.SetActive(false);
                if (QrCodeView == null)
                {
                    return;
                }

                QrCodeView.SetActive(true);
                Phone_Text.text = _protocolProxy.GetServiceTel();
                return;
            }

            //如果登录账户，没登录小孩，显示获取小孩界面
            if (_gameProxy.IsLoginAccount() && !_gameProxy.IsLoginBaby())
            {
                ScrollView.SetActive(false);
                GetBabyInfo.SetActive(true);
                return;
            }

            ScrollView.SetActive(true);
            GetBabyInfo.SetActive(false);

            // Past the check above, this is false only when neither an account nor a baby is
            // logged in, which hides the user-info row.
            var isShow = _gameProxy.IsLoginBaby();
            ShowUserInfoItem(isShow);
            var babyId = _babyInfoProxy.BabyId;
            // A different baby clears the cached proxy data before the loop below, so each row
            // refreshes from fresh state and not from the previous baby's settings.
            if (_lastBabyId != babyId)
            {
                _lastBabyId = babyId;
                //切换小孩时，清空数据
                _parentCenterProxy.Clear();
            }
            for (var i = 0; i < _setItems.Count; i++)
            {
                _setItems[i].RefreshView();
            }
        }

        /// <summary>
        /// Loaded data is shown by running the full RefreshView again.
        /// </summary>
        protected override void LoadData()
        {
            base.LoadData();
            RefreshView();
        }

        /// <summary>
        /// Each time the page is disabled the list scrolls back to the top and the current baby
        /// settings are sent through the proxy.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            Content_RectTransform.anchoredPosition = Vector2.zero;
            _parentCenterProxy.SendBabySettingConfig();
        }

        /// <summary>
        /// The content height changes by 180 only on an actual state change. For example, two hide
        /// calls in a row shrink it once, because the second sees IsHide and returns; a later show
        /// adds the 180 back.
        /// </summary>
        private void ShowUserInfoItem(bool isShow)
        {
            if (isShow == false)
            {
                if (_userInfoWidget.IsHide)
                {
                    return;
                }

                Content_RectTransform.sizeDelta -= new Vector2(0, 180);
                _userInfoWidget.Hide();
            }
            else
            {
                if (!_userInfoWidget.IsHide)
                {
                    return;
                }

                Content_RectTransform.sizeDelta += new Vector2(0, 180);
                _userInfoWidget.Show();
            }
        }

        public override void ChangeNetConnect(bool isConnect)
        {
            // The null check covers calls that arrive before Initialize has created the widget.
            _userInfoWidget?.NetworkConnected(isConnect);
        }

        public void SaveNightSet()
        {
            _nightSetWidget.ChangeTime();
        }

        public void SaveDurationSet()
        {
            _durationWidget?.ChangeDuration();
        }

        public void SaveHlDurationSet()
        {
            _homelandTimeSetWidget.ChangeDuration();
        }

        public void SaveVerifyPasswordSuccess(string password)
        {
            _verificationSelectedWidget.SaveVerPasswordConfig(password);
        }

        public void SaveVerifyPasswordFail()
        {
            _verificationSelectedWidget.SetVerPasswordFail();
        }

        /// <summary>
        /// The skip-word row is refreshed only when the closing table reports changes.
        /// </summary>
        public void CloseSkipTable(bool isRefresh)
        {
            if (isRefresh)
            {
                _skipWordWidget.RefreshView();
            }
        }
    }
}
