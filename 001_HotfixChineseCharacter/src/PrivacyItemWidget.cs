/*
 * Shows one row of the privacy center list, with its number and a title chosen by its
 * PrivacyCenterType, and handles clicks on the row or its Enter button. InitFinder finds the child
 * objects, and Initialize gets the proxies and connects both buttons to the same handler. Init
 * must then be called with the row number and type before a click does anything useful. Most types
 * open a native page, but the report entry shows a message tip, and the personal information list
 * first requires a logged-in account.
 */
using Cysharp.Threading.Tasks;
using UnityEngine.UI;
using Babybus.Uno;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class PrivacyItemWidget : BaseWidget
    {
        public Button Self_Button { get; private set; }
        public GameObject Index { get; private set; }
        public TextMeshProUGUI Index_TextMeshProUGUI { get; private set; }
        public GameObject Title { get; private set; }
        public TextMeshProUGUI Title_TextMeshProUGUI { get; private set; }
        public GameObject Enter { get; private set; }
        public Button Enter_Button { get; private set; }
        private NativeProtocolProxy _nativeProtocolProxy;
        private GameProxy _gameProxy;
        private PrivacyCenterType _type;
        public const string AB = "_com#accountcenter/prefab/account/privacyitem.prefab";

        protected override void Initialize()
        {
            base.Initialize();
            _nativeProtocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            Self_Button.onClick.AddListener(OnClick);
            Enter_Button.onClick.AddListener(OnClick);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            Self_Button.onClick.RemoveAllListeners();
            Enter_Button.onClick.RemoveAllListeners();
        }

        public void Init(int index, PrivacyCenterType type)
        {
            _type = type;
            Index_TextMeshProUGUI.text = index.ToString();
            // APP备案号 reads its number from the native proxy, 视听备案号 uses fixed text, and every
            // other type shows its enum name as the title.
            if (_type == PrivacyCenterType.APP备案号)
            {
                Title_TextMeshProUGUI.text = "APP备案号：" + _nativeProtocolProxy.GetRecordNumber();
            }
            else if (_type == PrivacyCenterType.视听备案号)
            {
                Title_TextMeshProUGUI.text = "视听备案号：" + "【2024】B5969";
            }
            else
            {
                Title_TextMeshProUGUI.text = _type.ToString();
            }
        }

        protected PrivacyItemWidget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            Self_Button = transform.GetComponent<Button>();
            Index = FindObject("Index", transform);
            Index_TextMeshProUGUI = Index.GetComponent<TextMeshProUGUI>();
            Title = FindObject("Title", transform);
            Title_TextMeshProUGUI = Title.GetComponent<TextMeshProUGUI>();
            Enter = FindObject("Enter", transform);
            Enter_Button = Enter.GetComponent<Button>();
        }

        private void OnClick()
        {
            // A type without a case does nothing on click: 视听备案号 has no case, and APP备案号 opens its
            // web page only when not on TV.
            switch (_type)
            {
                case PrivacyCenterType.隐私政策:
                    _nativeProtocolProxy.ShowPrivacyPolicy();
                    break;
                case PrivacyCenterType.用户协议:
                    _nativeProtocolProxy.ShowUserAgreement();
                    break;
                case PrivacyCenterType.儿童隐私保护指引:
                    _nativeProtocolProxy.ShowChildrenPrivacy();
                    break;
                case PrivacyCenterType.举报联系方式:
                    OnClickShowReport();
                    break;
                case PrivacyCenterType.个人信息收集清单:
                    OnClickShowPersonInfoList();
                    break;
                case PrivacyCenterType.第三方信息共享清单:
                    _nativeProtocolProxy.ShowThirdInfoList();
                    break;
                case PrivacyCenterType.个性化推荐管理:
                    _nativeProtocolProxy.ShowPersonalizedRecommend();
                    break;
                case PrivacyCenterType.APP备案号:
                {
                    if (!ChineseCharacterUtility.IsTV())
                        _nativeProtocolProxy.OpenRecordNumberWeb();
                }
                    break;
            }
        }

        private void OnClickShowPersonInfoList()
        {
            // Without a logged-in account, the login window is opened with the account-center
            // source instead of the list.
            if (_gameProxy.IsLoginAccount())
            {
                _nativeProtocolProxy.ShowPersonInfoList();
            }
            else
            {
                AppCore.Facade.SendNotification("appcmd_open_login", LoginSource.家长中心账户中心.ToString());
            }
        }

        private void OnClickShowReport()
        {
            // Shows the report text in a message tip with a confirm button.
            AppCore.Facade.SendNotification("appcmd_show_message_tip", "", GetReportString(), "", true, "确定", 42f);
        }

        private string GetReportString()
        {
            // The default text is built from the service phone number and fixed contact lines, and
            // it is used only when no custom question matches.
            string report = $"举报电话: {_nativeProtocolProxy.GetServiceTel()}\n举报邮箱: service@toyland.example\n其他举报方式: http://cn.toyland.example";
            var custom = Finder.All<CustomQuestion>();
            for (int i = 0; i < custom.Count; i++)
            {
                // The first CustomQuestion whose question equals the report entry name replaces
                // the default text entirely.
                if (custom[i].Question == "举报联系方式")
                {
                    report = custom[i].Answer;
                    break;
                }
            }

            
            // A custom answer may contain the servicephone placeholder, which is replaced with the
            // current service number; if an answer contains servicephone twice, both occurrences
            // are replaced.
            if(report.Contains("servicephone"))
            {
                report = report.Replace("servicephone", _nativeProtocolProxy.GetServiceTel());
            }

            return report;
        }
    }
}
