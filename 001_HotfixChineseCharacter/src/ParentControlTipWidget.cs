/*
 * Shows a parent-control notice that is either a fixed default board or a server-configured board
 * with icon, text and an optional link. Show stores two caller callbacks and reads the notice
 * config: a hardcoded sample in the editor, the global "noticeConfig" otherwise. It then picks a
 * board. ShowServerBoard formats the text, starts an icon load that is not awaited, and for links
 * without the native scheme parses the target scene into _openScene. Button clicks route to the
 * stored callbacks or to the native protocol, so Show must run before either button is clicked.
 */
using App.Main;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Scene;


namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 家长控制提示
    /// </summary>
    public class ParentControlTipWidget : BaseWidget
    {
        private NativeProtocolProxy _protocolProxy = null;
        private SharjahEventProxy _sharjahEvent = null;
        private ResourceUtilityProxy _resourceUtility = null;

        private Action _onClickDefaultAction = null;
        private Action<string> _onClickOpenSceneAction = null;

        /// <summary>
        /// Set on every Show call and read again by the server-board click handler.
        /// </summary>
        private NoticeConfig _noticeConfig = null;
        /// <summary>
        /// Scene name taken from the link's InternalAppScene key by AnalysisConfig. It keeps its
        /// previous value, initially null, when the link uses the native scheme or fails to parse.
        /// </summary>
        private string _openScene = null;

        public const string AB = "welcome/prefab/parentcontroltip.prefab";

        public GameObject DefaultBoard { get; private set; }
        public Button DefaultBoard_Button { get; private set; }
        public GameObject ServerBoard { get; private set; }
        public Button ServerBoard_Button { get; private set; }
        public GameObject Icon { get; private set; }
        public Image Icon_Image { get; private set; }
        public GameObject Info { get; private set; }
        public TextMeshProUGUI Info_TextMeshProUGUI { get; private set; }

        protected ParentControlTipWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Children are resolved by path under this widget's transform. The icon and text lookups
        /// use paths inside the online-board object, so renaming that object breaks three lookups.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            DefaultBoard = BaseView.FindObject("默认公告", transform);
            DefaultBoard_Button = DefaultBoard.GetComponent<Button>();
            ServerBoard = BaseView.FindObject("线上公告", transform);
            ServerBoard_Button = ServerBoard.GetComponent<Button>();
            Icon = BaseView.FindObject("线上公告/喇叭", transform);
            Icon_Image = Icon.GetComponent<Image>();
            Info = BaseView.FindObject("线上公告/Info", transform);
            Info_TextMeshProUGUI = Info.GetComponent<TextMeshProUGUI>();
        }

        #region 生命周期
        protected override void Initialize()
        {
            base.Initialize();

            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _sharjahEvent = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");

            DefaultBoard_Button.onClick.AddListener(OnClickDefaultBtn);
            ServerBoard_Button.onClick.AddListener(OnClickServerBtn);
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            DefaultBoard_Button.onClick.RemoveAllListeners();
            ServerBoard_Button.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// 获取配置信息
        /// </summary>
        /// <returns></returns>
        private NoticeConfig GetNoticeConfig()
        {
            // In the editor a fixed sample config is returned. Its link carries the internal-scene
            // prefix plus a JSON body, so the AnalysisConfig path runs without the native layer.
            if (Application.isEditor)
            {
                return new NoticeConfig()
                {
                    NoticeContent = "识字表上新跳字表功能啦!抢先体验这是一个测试的文档啊长度",
                    NoticeIcon = "https://files.example/notice/icon.png",
                    NoticeLink = "?Client=OpenChineseAppScene&Type=internal{\"InternalAppScene\":\"training\",\"JsonUrlTemplateID\":242}"
                };
            }
            // On device a missing global entry yields a default NoticeConfig. If its content is
            // null or empty, Show falls back to the default board.
            BBJsonObject json = _protocolProxy.GetGlobalConfig("noticeConfig");
            if (json != null)
            {
                return new NoticeConfig(json);
            }
            return new NoticeConfig();
        }

        /// <summary>
        /// 展示
        /// </summary>
        public void Show(Action defaultAction, Action<string> openSceneAction)
        {
            // Callbacks are stored before any board is shown because the button handlers read them
            // later.
            _onClickDefaultAction = defaultAction;
            _onClickOpenSceneAction = openSceneAction;
            _noticeConfig = GetNoticeConfig();
            if (_noticeConfig == null || string.IsNullOrEmpty(_noticeConfig.NoticeContent))
            {
                ShowDefaultBoard();
                return;
            }
            ShowServerBoard();
        }

        /// <summary>
        /// 展示默认框
        /// </summary>
        private void ShowDefaultBoard()
        {
            DefaultBoard.SetActive(true);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 服务端下发的配置
        /// </summary>
        private void ShowServerBoard()
        {
            // The icon load runs in the background, so the board first appears with whatever
            // sprite the prefab holds.
            if (!string.IsNullOrEmpty(_noticeConfig.NoticeIcon))
            {
                LoadIcon(_noticeConfig.NoticeIcon);
            }
            bool canJump;
            // Without a link the board button is made non-interactive. canJump then skips both the
            // member event and the link parsing below.
            if (string.IsNullOrEmpty(_noticeConfig.NoticeLink))
            {
                ServerBoard_Button.interactable = false;
                canJump = false;
            }
            else
            {
                canJump = true;
            }
            //自动换行
            string content;
            // Length rules for the notice text. More than 16 characters is cut to the first 16, so
            // a 20-character notice keeps 16 and drops 4. Fewer than 11 puts the orange underlined
            // link text on its own line. 11 to 16 characters appends it inline.
            if (_noticeConfig.NoticeContent?.Length > 16)
            {
                content = _noticeConfig.NoticeContent.Substring(0, 16) + "<color=#FE9500><u><b>前往设置>></b></u></color>";
            }
            else if (_noticeConfig.NoticeContent?.Length < 11) 
            {
                content = _noticeConfig.NoticeContent + "\n<color=#FE9500><u><b>前往设置>></b></u></color>";
            }
            else
            {
                content = _noticeConfig.NoticeContent + "<color=#FE9500><u><b>前往设置>></b></u></color>";
            }
            Info_TextMeshProUGUI.text = content;

            ServerBoard.SetActive(true);
            gameObject.SetActive(true);
            if (!canJump)
            {
                return;
            }
            // Links with the native scheme prefix fire a member-show event when the board appears
            // and open through the native protocol on click. Any other link is treated as an
            // in-app scene.
            if (_noticeConfig.NoticeLink.StartsWith("babybus://"))
            {
                _sharjahEvent.SendShowMember(MemberSource.欢迎界面_公告栏);
                return;
            }

            AnalysisConfig();
        }

        /// <summary>
        /// 解析配置表
        /// </summary>
        private void AnalysisConfig()
        {
            // Strips the fixed query prefix and parses the rest as JSON. With the editor sample
            // this leaves {"InternalAppScene":"training",...} and sets _openScene to "training".
            BBJsonObject jsonData = BBJson.Deserialize(_noticeConfig.NoticeLink.Replace("?Client=OpenChineseAppScene&Type=internal", ""));
            if (jsonData == null || !jsonData.IsDictionary)
            {
                return; 
            }
            var dicData = jsonData.AsDictionary();
            if (dicData == null || !dicData.ContainsKey("InternalAppScene"))
            {
                return;
            }
            _openScene = dicData["InternalAppScene"].AsString();
        }

        /// <summary>
        /// 加载icon
        /// </summary>
        private async void LoadIcon(string serverPath)
        {
            // SuppressCancellationThrow turns cancellation of Token into a result tuple instead of
            // an exception. Item2 is the sprite, null on cancellation or when nothing loaded.
            var result = await _resourceUtility.LoadServerSprite(serverPath, Token).SuppressCancellationThrow();
            if (result.Item2 == null)
            {
                return;
            }
            // The widget may have been disposed while the load was pending, so the sprite is only
            // assigned to a live Image.
            if (IsDisposed)
            {
                return;
            }
            Icon_Image.sprite = result.Item2;
        }
        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 默认框点击事件
        /// </summary>
        private void OnClickDefaultBtn()
        {
            _onClickDefaultAction?.Invoke();
        }

        /// <summary>
        /// 线上下发框点击
        /// </summary>
        private void OnClickServerBtn()
        {
            // Uses the same link test as ShowServerBoard, so a click follows the branch prepared
            // when the board was shown.
            if (string.IsNullOrEmpty(_noticeConfig.NoticeLink))
                return;
            if (_noticeConfig.NoticeLink.StartsWith("babybus://"))
            {
                OpenWebView();
                return;
            }
            OpenScene();
        }

        /// <summary>
        /// 打开webView
        /// </summary>
        private void OpenWebView()
        {
            _protocolProxy.OpenProtocol(_noticeConfig.NoticeLink);
        }

        /// <summary>
        /// 打开场景
        /// </summary>
        private void OpenScene()
        {
            _onClickOpenSceneAction?.Invoke(_openScene);
        }
        #endregion
    }
}
