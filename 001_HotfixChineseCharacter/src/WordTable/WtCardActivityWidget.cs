/*
 * Drives an icon button that opens a word-card link taken from remote configuration. Initialize
 * resolves the proxies, wires the click handler and starts Show. Show keeps the icon hidden unless
 * audit state is off, the config yields both an icon URL and a link, the network is connected and
 * the sprite loads. GetWordCardConfig fills the _iconUrl and _link fields that Show and the click
 * path both read. A click stops voice audio and logs the event, then exits early on TV, an iOS
 * empty link or a non-VIP user before clearing the auto-play word and opening the link.
 */
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.WordTable
{
    public class WtCardActivityWidget : BaseWidget
    {
        private NativeProtocolProxy _protocolProxy;
        private ResourceUtilityProxy _resourceUtility;
        private SharjahEventProxy _sharjahEvent;
        private GameProxy _gameProxy;

        private string _iconUrl;
        private string _link;


        public Image IconImage { get; private set; }
        public Button IconButton { get; private set; }

        protected WtCardActivityWidget(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _sharjahEvent = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");


            // Relies on InitFinder having already assigned IconButton from this transform.
            IconButton.onClick.AddListener(OnClickIconBtn);
                
            Show();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            IconImage = transform.GetComponent<Image>();
            IconButton = transform.GetComponent<Button>();
        }

        protected override void OnDispose()
        {
            // Skips cleanup when the underlying GameObject is already gone.
            if (gameObject == null) return;
            IconButton.onClick.RemoveAllListeners();
            
        }

        /// <summary>
        /// Hiding the icon first means every early return leaves it hidden; it becomes visible only
        /// once a sprite has loaded. As async void, nothing awaits it.
        /// </summary>
        private async void Show()
        {
            gameObject.SetActive(false);

            if(_protocolProxy.GetAuditState()) return;

            // 未获取数据 | 没打开 | 数据为空
            if (!GetWordCardConfig() || string.IsNullOrEmpty(_iconUrl) || string.IsNullOrEmpty(_link)) return;

            // 未联网
            if (!AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy").CheckNetworkConnected()) return;

            var iconSprite = await _resourceUtility.LoadServerSprite(_iconUrl, Token);
            // The widget can be disposed while the sprite loads. Returning here avoids touching a
            // disposed image.
            if (IsDisposed) return;
            if (iconSprite != null)
            {
                IconImage.sprite = iconSprite;
                gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 获取下载识字卡云配置数据
        /// </summary>
        /// <returns></returns>
        private bool GetWordCardConfig()
        {
            // In the editor the remote config is not read; fixed values are assigned and success
            // is reported.
            if (Application.isEditor)
            {
                _iconUrl = "https://cdn.example/AppConfig/CardIcon/28c9fcabc3c449bba68d8649e045bef8.png";
                _link = "kidsapp://util/openWebView";
                return true;
            }

            var appWordCardConfig = _protocolProxy.GetGlobalConfig("appWordCardConfig");

            // Any exception while parsing or reading the keys is logged and turned into false, so
            // Show just keeps the icon hidden.
            try
            {
                if (appWordCardConfig == null) return false;
                var json = Babybus.Uno.BBJson.Deserialize(appWordCardConfig.AsString());

                // 配置格式不正确
                if (json == null || !json.IsDictionary) return false;

                var jsonDic = json.AsDictionary();
                _iconUrl = jsonDic["cardIcon"].AsString();
                _link = jsonDic["cardLink"].AsString();
                return true;
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
                return false;
            }
        }

        private void OnClickIconBtn()
        {
            Audio.Voice.StopAll();

            _sharjahEvent.SendChineseTable(SharjahEventProxy.ChineseTableModule.打印字卡);

            // 先判断 TV设备并且版本内不支持跳转WebView ，与批量下载不同，批量下载能跳转至不支持TV的下载页
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("appcmd_tv_not_support_tip");
                return;
            }

            // 点击事件，链接是空壳则当做控制台处理
            if (XPI.Sys.Info.IsIOSPlatform && _link.StartsWith("kidsapp://util/empty"))
            {
                _protocolProxy.OpenProtocol("kidsapp://debug/openDebugToolPanel");
                return;
            }

            // !bVip 不是会员打开提示
            if (!_gameProxy.IsVip())
            {
                AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.识字表_打印);
                return;
            }

            // 清除自播
            var wordTableProxy = AppCore.Facade.GetProxy<WordTableProxy>(WordTableProxy.NAME);
            if (wordTableProxy != null)
            {
                // The auto-play word is cleared only on the path that actually opens the link; the
                // earlier exits leave it as it was.
                wordTableProxy.autoWord = null;
            }

            // 识字表下载字卡
            EnterDownloadView();
        }

        /// <summary>
        /// 识字表下载字卡 不判断会员
        /// </summary>
        public void EnterDownloadView()
        {
            // Opens _link exactly as configured, without the VIP, TV or platform checks that the
            // click path applies first.
            _protocolProxy.OpenProtocol(_link);
        }
    }
}
