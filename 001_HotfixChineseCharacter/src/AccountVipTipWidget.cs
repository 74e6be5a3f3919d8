/*
 * Draws an account card that shows a super VIP panel, a product VIP panel, both of them, or a
 * single not-VIP panel, based on a StorageAccountDataProxy. Initialize wires every purchase and
 * renew button to one of two handlers. Both handlers open the member center and differ only in
 * their fourth argument. On Android foreign channels, Initialize also clones a button to act as an
 * account bind button. Show first calls ReSet to hide every state object and restore the default
 * positions, then turns on only the panels that fit. When a single panel remains, HideHalfVip
 * moves it to the centre. Icons load asynchronously, so a sprite can change after Show returns.
 */
using System;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public partial class AccountVipTipWidget : BaseWidget
    {
        /// <summary>
        /// Fetched once in Initialize and used only by the two member-center click handlers.
        /// </summary>
        private GameProxy _gameProxy;
        /// <summary>
        /// The prefab's own icon, captured before any LoadImage call so that ShowProductVip can put
        /// it back when product VIP is not active.
        /// </summary>
        private Sprite _defaultProductVipIcon;
        private Button _googleBindBtn;
        /// <summary>
        /// realtimeSinceStartup of the last accepted bind click; it is 0 until the first click, so
        /// that click passes once 0.5 s have run since startup.
        /// </summary>
        private float _lastClickTime;


        protected override void Initialize()
        {
            base.Initialize();
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            
            // Product panel buttons go to the product handler; all super VIP buttons and a click
            // anywhere on the not-VIP root go to the super VIP handler.
            ForeverOpen_Button.onClick.AddListener(OnClickProductVipBtn);
            ProductContinue_Button.onClick.AddListener(OnClickProductVipBtn);
            NoVipOpen_Button.onClick.AddListener(OnClickSuperVipBtn);
            ExpiryContinue_Button.onClick.AddListener(OnClickSuperVipBtn);
            VipContinue_Button.onClick.AddListener(OnClickSuperVipBtn);
            OpenVip_Button.onClick.AddListener(OnClickSuperVipBtn);
            RootNotVipObj.OnClick(OnClickSuperVipBtn);
            // SvipEnter is clickable only on TV; on other platforms it is hidden and never gets a
            // listener.
            if (ChineseCharacterUtility.IsTV())
            {
                SvipEnter_Button.onClick.AddListener(OnClickSuperVipBtn);
            }
            else
            {
                SvipEnter.SetActive(false);
            }

            // Must run before Show, because ShowProductVip may replace this sprite.
            _defaultProductVipIcon = ProductVip_Image.sprite;

            BindTvButtons();

            // The steps below run only on Android in a foreign channel; otherwise _googleBindBtn
            // stays null, which OnDispose checks.
            if (!XPI.Sys.Info.IsAndroidPlatform || !ChineseCharacterUtility.IsForeignChannel())
                return;

            // The clone copies VipContinue_Button's object and its components under the widget
            // root. It is activated explicitly because the source may be hidden by ReSet. It is
            // placed at x 240, and its label is set through a TextMeshProUGUI on the clone's own
            // GameObject.
            _googleBindBtn = UnityEngine.Object.Instantiate(VipContinue_Button, transform);
            _googleBindBtn.gameObject.SetActive(true);
            _googleBindBtn.name = "谷歌绑定";
            _googleBindBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(240, 0);
            _googleBindBtn.GetComponent<TextMeshProUGUI>().text = "绑 定>>";
            _googleBindBtn.onClick.AddListener(OnClickGoogleBindBtn);
        }

        private void BindTvButtons()
        {
            if (!ChineseCharacterUtility.IsTV())
                return;

            // Adds SvipEnter to the remote-control manifest named UI_Wnd_ParentCenterMediator so
            // the remote can focus it, passing 1 as the extra argument.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", "UI_Wnd_ParentCenterMediator", 1,
                SvipEnter);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ForeverOpen_Button.onClick.RemoveAllListeners();
            ProductContinue_Button.onClick.RemoveAllListeners();
            NoVipOpen_Button.onClick.RemoveAllListeners();
            ExpiryContinue_Button.onClick.RemoveAllListeners();
            VipContinue_Button.onClick.RemoveAllListeners();
            OpenVip_Button.onClick.RemoveAllListeners();
            SvipEnter_Button.onClick.RemoveAllListeners();
            // The bind button exists only when Initialize created it on Android foreign channels.
            if (_googleBindBtn != null)
            {
                _googleBindBtn.onClick.RemoveAllListeners();
            }
        }

        /// <summary>
        /// Chooses panels from the expiry flags. Example: VIP expired and product expired gives
        /// both panels with the midline. VIP active, not super, gives only the product panel,
        /// centred. No VIP and no expiry gives only RootNotVipObj.
        /// </summary>
        public void Show(StorageAccountDataProxy accountInfo)
        {
            //默认先key所有
            ReSet();

            // The first branch covers any VIP expiry, or a product expiry while the account is not
            // a super VIP.
            if (accountInfo.IsVipExpiry() || (accountInfo.ProductVipExpiry() && !accountInfo.IsSuperVip))
            {
                if (accountInfo.IsVipExpiry())
                {
                    // If both have expired, both panels are shown with the divider; if only VIP
                    // has expired, the super panel is shown alone, centred.
                    if (accountInfo.ProductVipExpiry())
                    {
                        ShowBabybusVip(accountInfo);
                        MidLineObj.SetActive(true);
                        ShowProductVip(accountInfo);
                    }
                    else
                    {
                        ShowBabybusVip(accountInfo);
                        HideHalfVip(true);
                    }
                }
                else
                {
                    // Only the product has expired and the account is not a super VIP, so the
                    // product panel is shown alone.
                    ShowProductVip(accountInfo);
                    HideHalfVip(false);
                }
            }
            else
            {
                // No expiry case applies here, so IsVip decides between the panels and the not-VIP
                // root.
                if (accountInfo.IsVip())
                {
                    if (accountInfo.IsSuperVip)
                    {
                        // A super VIP with an active product VIP gets both panels; otherwise the
                        // super panel is shown alone, centred.
                        if (accountInfo.GetProductVipState())
                        {
                            ShowBabybusVip(accountInfo);
                            MidLineObj.SetActive(true);
                            ShowProductVip(accountInfo);
                        }
                        else
                        {
                            ShowBabybusVip(accountInfo);
                            HideHalfVip(true);
                        }
                    }
                    else
                    {
                        ShowProductVip(accountInfo);
                        HideHalfVip(false);
                    }
                }
                else
                {
                    //显示开通超级会员的界面
                    ShowRootNotVip();
                }
            }
        }

        /// <summary>
        /// 只剩一半vip或只剩一半专属vip，剩下一半移到中间
        /// </summary>
        /// <param name="isHideProduct"></param>
        private void HideHalfVip(bool isHideProduct)
        {
            // true centres the super panel and false centres the product panel, moving it from its
            // ReSet default x of -160 or 160 to 0; the other panel is already inactive.
            if (isHideProduct)
            {
                SuperVip_Rect.anchoredPosition = Vector2.zero;
            }
            else
            {
                ProductVip_Rect.anchoredPosition = Vector2.zero;
            }
        }

        private void ShowRootNotVip()
        {
            RootNotVipObj.SetActive(true);
        }

        private void ShowProductVip(StorageAccountDataProxy accountInfo)
        {
            ProductVipObj.SetActive(true);
            // An active product VIP shows ForeverObj and the product icon. Otherwise exactly one
            // of NotProductObj and ExpiryProductObj is shown, chosen by IsProductExpiry.
            if (accountInfo.GetProductVipState())
            {
                //专属vip
                ForeverObj.SetActive(true);
                ExpiryProductObj.SetActive(false);
                NotProductObj.SetActive(false);
                LoadImage(ProductVip_Image, "_com#accountcenter/ui/vip/汉字vip.png");
                if (accountInfo.IsForeverVip)
                {
                    ProductName_Text.text = "汉字永久VIP";
                    ProductDate_Text.text = "已开通";
                }
                else
                {
                    ProductName_Text.text = "星果汉字VIP";
                    // The end timestamp is converted and formatted as year.month.day with
                    // two-digit month and day, so 5 March renders as year.03.05.
                    var endTime = ChineseCharacterUtility.ConvertTimeStampToDataTime(accountInfo.ProductVipEndTime);
                    ProductDate_Text.text =
                        $"{endTime.Year}.{endTime.Month:00}.{endTime.Day:00} 到期";
                }
            }
            else
            {
                ForeverObj.SetActive(false);
                NotProductObj.SetActive(!accountInfo.IsProductExpiry);
                ExpiryProductObj.SetActive(accountInfo.IsProductExpiry);
                // Restores the default sprite, because an earlier Show may have loaded the product
                // icon into this image.
                ProductVip_Image.sprite = _defaultProductVipIcon;
            }
        }

        private void ShowBabybusVip(StorageAccountDataProxy accountInfo)
        {
            SuperVipObj.SetActive(true);
            // A super VIP gets the coloured icon and the dated VipObj. Others get the grey icon
            // and ExpiryVipObj if overdue, or NoVipObj if not.
            if (accountInfo.IsSuperVip)
            {
                LoadImage(SuperVip_Image, "_com#accountcenter/ui/vip/svip.png");
                VipObj.SetActive(true);
                CalVipTime(accountInfo);
            }
            else
            {
                LoadImage(SuperVip_Image, "_com#accountcenter/ui/vip/svip-gray.png");
                if (accountInfo.IsOverdueVip)
                    ExpiryVipObj.SetActive(true);
                else
                {
                    NoVipObj.SetActive(true);
                }
            }
        }

        /// <summary>
        /// 计算剩余多少天，先展示剩余天数才显示续费
        /// </summary>
        /// <param name="accountInfo"></param>
        private void CalVipTime(StorageAccountDataProxy accountInfo)
        {
            // GetVipDate returns the remaining days, which decides below whether a date is shown
            // and whether renewal is offered.
            var time = accountInfo.GetVipDate(); //还有多少天到期

            // With no days left (0 or fewer) the date text is hidden and the renew button stays
            // off from ReSet.
            if (time <= 0)
            {
                VipDate_Text.gameObject.SetActive(false);
            }
            else
            {
                var endTime = ChineseCharacterUtility.ConvertTimeStampToDataTime(accountInfo.VipEndTime);
                VipDate_Text.gameObject.SetActive(true);
                // Example: 8 days left shows only the end date. 3 days left shows the
                // soon-to-expire text, lifts the date from y -50 to -37, and turns on the renew
                // button.
                if (time > 7)
                {
                    VipDate_Text.text =
                        $"{endTime.Year}.{endTime.Month:00}.{endTime.Day:00} 到期";
                }
                else
                {
                    VipDate_Text.text =
                        $"{endTime.Year}.{endTime.Month:00}.{endTime.Day:00} 即将到期";
                    VipDate_Rect.anchoredPosition = new Vector2(0, -37);
                    VipContinueObj.SetActive(true);
                }
            }
        }

        /// <summary>
        /// async void, so callers cannot await or observe failures. The sprite is set whenever the
        /// load finishes, using the widget's Token, and a null result leaves the image unchanged.
        /// </summary>
        private async void LoadImage(Image targetImage, string path)
        {
            var spriteRes = await AppCore.Res.LoadAsync<Sprite>(path, Token);

            if (spriteRes != null) targetImage.sprite = spriteRes.Result;
        }

        /// <summary>
        /// Show depends on this reset, because its branches only turn objects on. The reset
        /// restores the date to y -50 and the panels to x -160 and 160.
        /// </summary>
        private void ReSet()
        {
            //直接全部key了
            NoVipObj.SetActive(false);
            ExpiryVipObj.SetActive(false);
            VipObj.SetActive(false);
            VipContinueObj.SetActive(false);

            ProductVipObj.SetActive(false);
            SuperVipObj.SetActive(false);
            MidLineObj.SetActive(false);
            RootNotVipObj.SetActive(false);

            VipDate_Rect.anchoredPosition = new Vector2(0, -50);
            SuperVip_Rect.anchoredPosition = new Vector2(-160, 0);
            ProductVip_Rect.anchoredPosition = new Vector2(160, 0);
        }

        private void OnClickSuperVipBtn()
        {
            // Sets the parent-center state to Create before opening the member center; the product
            // handler below differs only in passing 1 instead of 0.
            AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy").GameParentCenterState((int)ParentCenterState.Create);
            _gameProxy.ToMemberCenter(MemberSource.家长中心_账户中心.ToString(), "VIP内容", "家长中心账户中心", 0,"家长中心内入口");
        }

        private void OnClickProductVipBtn()
        {
            AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy").GameParentCenterState((int)ParentCenterState.Create);
            _gameProxy.ToMemberCenter(MemberSource.家长中心_账户中心.ToString(), "VIP内容", "家长中心账户中心", 1,"家长中心内入口");
        }
        
        private void OnClickGoogleBindBtn()
        {
            // 添加防抖，移动端已经调用过绑定方法未关闭页面，立马调用对其他账号绑定，可能会导致得不到消息而卡住
            if (Time.realtimeSinceStartup - _lastClickTime < 0.5f)
            {
                return;
            }

            _lastClickTime = Time.realtimeSinceStartup;
            AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy").SyncAccount();
        }
    }


    #region 自动化工具生成

    public partial class AccountVipTipWidget
    {
        public GameObject ProductVipObj { get; private set; } //["开通Vip"]专属
        public GameObject SuperVipObj { get; private set; } //["开通Vip"]svip
        public GameObject MidLineObj { get; private set; } //未开通svip时在专属vip和超级vip中间的虚线

        public RectTransform SuperVip_Rect { get; private set; } //开通超级的Rect，需要根据情况移动位置

        public RectTransform ProductVip_Rect { get; private set; } //开通产品超级的Rect，需要根据情况移动位置

        public GameObject ForeverObj { get; private set; } //[ProductVip]专属永久

        public GameObject ExpiryProductObj { get; private set; } //[ProductVip]专属过期

        public GameObject NotProductObj { get; private set; } //[ProductVip]未开通专属vip，按钮：立即开通

        /// <summary>
        /// Found as 立即开通 under NotProductObj, not under ForeverObj.
        /// </summary>
        public Button ForeverOpen_Button { get; private set; }

        public Button ProductContinue_Button { get; private set; }

        public TextMeshProUGUI ProductName_Text { get; private set; } //[Forever] 专属Vip名称

        public TextMeshProUGUI ProductDate_Text { get; private set; } //[Forever] xx.xx.xx到期/已开通专属vip

        public GameObject NoVipObj { get; private set; } //[SuperVip]未开通vip，按钮：立即开通

        public GameObject ExpiryVipObj { get; private set; } //[SuperVip]剩余一级vip，按钮：续费(一级vip完全过期显示在这，不会出现任何日期)

        public GameObject VipObj { get; private set; } //[SuperVip]已开通超级VIP,上方有vip时间，按钮：续费

        public Button NoVipOpen_Button { get; private set; }

        public Button ExpiryContinue_Button { get; private set; }

        /// <summary>
        /// The renew button under VipObj; CalVipTime turns it on only when 1 to 7 days remain.
        /// </summary>
        public GameObject VipContinueObj { get; private set; }

        public Button VipContinue_Button { get; private set; }

        public TextMeshProUGUI VipDate_Text { get; private set; } //[SuperVip]xx.xx.xx 即将到期/xx.xx.xx 到期

        public RectTransform VipDate_Rect { get; private set; } //vip时间的Rect，剩余时间在续费上方，根据时间是否需要切换位置

        public Image SuperVip_Image { get; private set; } //展示超级vip，灰色和可用的图片

        public Image ProductVip_Image { get; private set; } //展示专属vip，灰色和可用的图片

        public GameObject RootNotVipObj { get; private set; } //直接是非vip，整体关闭

        public GameObject OpenVipObj { get; private set; }

        public Button OpenVip_Button { get; private set; }

        public GameObject SvipEnter { get; private set; }

        public Button SvipEnter_Button { get; private set; }
        #endregion

        protected AccountVipTipWidget(Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// Each lookup is scoped to a parent found earlier, so the order matters. The same child
        /// names, such as 超级vip and 已过期, resolve to different objects under different parents.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            #region 自动化工具生成

            var trans = transform;
            ProductVipObj = FindObject("专属vip", trans);
            SuperVipObj = FindObject("超级vip", trans);
            MidLineObj = FindObject("虚线", trans);
            SuperVip_Rect = SuperVipObj.GetComponent<RectTransform>();
            ProductVip_Rect = ProductVipObj.GetComponent<RectTransform>();
            ForeverObj = FindObject("专属", ProductVipObj.transform);
            ExpiryProductObj = FindObject("过期", ProductVipObj.transform);
            NotProductObj = FindObject("非专属", ProductVipObj.transform);
            var ForeverOpen = FindObject("立即开通", NotProductObj.transform);
            ForeverOpen_Button = ForeverOpen.GetComponent<Button>();
            var ProductContinue = FindObject("立即续费", ExpiryProductObj.transform);
            ProductContinue_Button = ProductContinue.GetComponent<Button>();
            var ProductName = FindObject("超级vip", ForeverObj.transform);
            ProductName_Text = ProductName.GetComponent<TextMeshProUGUI>();
            var ProductDate = FindObject("已过期", ForeverObj.transform);
            ProductDate_Text = ProductDate.GetComponent<TextMeshProUGUI>();
            NoVipObj = FindObject("非超级vip", SuperVipObj.transform);
            ExpiryVipObj = FindObject("过期vip", SuperVipObj.transform);
            VipObj = FindObject("超级vip", SuperVipObj.transform);
            var NoVipOpen = FindObject("立即开通", NoVipObj.transform);
            NoVipOpen_Button = NoVipOpen.GetComponent<Button>();
            var ExpiryContinue = FindObject("立即续费", ExpiryVipObj.transform);
            ExpiryContinue_Button = ExpiryContinue.GetComponent<Button>();
            VipContinueObj = FindObject("立即续费", VipObj.transform);
            VipContinue_Button = VipContinueObj.GetComponent<Button>();
            var VipDate = FindObject("已过期", VipObj.transform);
            VipDate_Text = VipDate.GetComponent<TextMeshProUGUI>();
            VipDate_Rect = VipDate.GetComponent<RectTransform>();
            var SuperVip = FindObject("vip标识/vip", SuperVipObj.transform);
            SuperVip_Image = SuperVip.GetComponent<Image>();
            var ProductVip = FindObject("vip标识/vip", ProductVipObj.transform);
            ProductVip_Image = ProductVip.GetComponent<Image>();
            RootNotVipObj = FindObject("非vip", trans);
            OpenVipObj = FindObject("开通Vip", RootNotVipObj.transform);
            OpenVip_Button = OpenVipObj.GetComponent<Button>();
            SvipEnter = FindObject("SvipEnter", trans);
            SvipEnter_Button = SvipEnter.GetComponent<Button>();
            #endregion
        }
    }
}
