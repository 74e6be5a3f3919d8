/*
 * Holds references into the showing window's prefab, whose path is AB, and creates the window's
 * mediator. InitFinder resolves every object by its child path under the window root and reads
 * each component from the object found just before it. The groups cover video loading, load
 * failure and the check-network state with its refresh button. They also cover the video view, the
 * default and configured frames, and the start button. Back and the entry under SafeArea complete
 * the set. The start button and that entry each hold a RawImage child and a DisplayUGUI child with
 * its MediaPlayer.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RenderHeads.Media.AVProVideo;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class UI_Wnd_ArCardShowingView : WindowView
    {
        /// <summary>
        /// Asset path of this window's prefab inside the arcard.seg segment.
        /// </summary>
        public const string AB = "arcard.seg/prefab/ui_wnd_arcardshowing.prefab";

        /// <summary>
        /// Every property has a private setter and is assigned only in InitFinder, so they all stay
        /// null until it has run.
        /// </summary>
        public GameObject NetLoading { get; private set; }

        public GameObject NetLoadingView { get; private set; }

        public Image NetLoadingView_Image { get; private set; }

        public GameObject LoadFail { get; private set; }

        public GameObject ErrorInfo { get; private set; }

        public TextMeshProUGUI ErrorInfo_TextMeshProUGUI { get; private set; }

        public GameObject DisNetwork { get; private set; }

        public GameObject NetworkError { get; private set; }

        public TextMeshProUGUI NetworkError_TextMeshProUGUI { get; private set; }

        public GameObject RefreshBtn { get; private set; }

        public Button RefreshBtn_Button { get; private set; }

        public GameObject VideoView { get; private set; }

        public Button VideoView_Button { get; private set; }

        public GameObject ContentDisplayUGUI { get; private set; }

        /// <summary>
        /// The DisplayUGUI draws the video of the MediaPlayer found on the same GameObject.
        /// </summary>
        public DisplayUGUI ContentDisplayUGUI_DisplayUGUI { get; private set; }

        public MediaPlayer ContentDisplayUGUI_MediaPlayer { get; private set; }

        public GameObject DefaultFrame { get; private set; }

        public Image DefaultFrame_Image { get; private set; }

        public GameObject ConfigFrame { get; private set; }

        public Button ConfigFrame_Button { get; private set; }

        public RawImage ConfigFrame_RawImage { get; private set; }

        public GameObject StartBtn { get; private set; }

        public Button StartBtn_Button { get; private set; }

        public GameObject DefaultBtn { get; private set; }

        public Image DefaultBtn_Image { get; private set; }

        public GameObject BtnConfigImg { get; private set; }

        public RawImage BtnConfigImg_RawImage { get; private set; }

        public GameObject BtnDisplay { get; private set; }

        public DisplayUGUI BtnDisplay_DisplayUGUI { get; private set; }

        public MediaPlayer BtnDisplay_MediaPlayer { get; private set; }

        public GameObject Back { get; private set; }

        public Button Back_Button { get; private set; }

        public GameObject ActiveBtn { get; private set; }

        public Button ActiveBtn_Button { get; private set; }

        public GameObject ActiviteImg { get; private set; }

        public RawImage ActiviteImg_RawImage { get; private set; }

        public GameObject ActDisplay { get; private set; }

        public DisplayUGUI ActDisplay_DisplayUGUI { get; private set; }

        public MediaPlayer ActDisplay_MediaPlayer { get; private set; }

        /// <summary>
        /// Builds the mediator with this view as its component and hands both to
        /// PureMVCUtil.InitViewMediator.
        /// </summary>
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_ArCardShowingMediator(this);

            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// Paths are relative to this window's root and must match the prefab hierarchy exactly,
        /// including the Chinese segment names. A wrong path leaves the following GetComponent
        /// without an object.
        /// </summary>
        protected override void InitFinder()
        {
            // Loading, failure and check-network states all sit under the 视频 node.
            NetLoading = BaseView.FindObject("视频/网络加载", transform);
            NetLoadingView = BaseView.FindObject("视频/网络加载/NetLoadingView", transform);
            NetLoadingView_Image = NetLoadingView.GetComponent<Image>();
            LoadFail = BaseView.FindObject("视频/加载失败", transform);
            ErrorInfo = BaseView.FindObject("视频/加载失败/ErrorInfo", transform);
            ErrorInfo_TextMeshProUGUI = ErrorInfo.GetComponent<TextMeshProUGUI>();
            DisNetwork = BaseView.FindObject("视频/检查网络", transform);
            NetworkError = BaseView.FindObject("视频/检查网络/NetworkError", transform);
            NetworkError_TextMeshProUGUI = NetworkError.GetComponent<TextMeshProUGUI>();
            RefreshBtn = BaseView.FindObject("视频/检查网络/RefreshBtn", transform);
            RefreshBtn_Button = RefreshBtn.GetComponent<Button>();
            // VideoView works as a Button and is also the parent of the content display.
            VideoView = BaseView.FindObject("视频/VideoView", transform);
            VideoView_Button = VideoView.GetComponent<Button>();
            ContentDisplayUGUI = BaseView.FindObject("视频/VideoView/ContentDisplayUGUI", transform);
            ContentDisplayUGUI_DisplayUGUI = ContentDisplayUGUI.GetComponent<DisplayUGUI>();
            ContentDisplayUGUI_MediaPlayer = ContentDisplayUGUI.GetComponent<MediaPlayer>();
            // The default and configured frames sit at the root, outside 视频.
            DefaultFrame = BaseView.FindObject("默认视频框", transform);
            DefaultFrame_Image = DefaultFrame.GetComponent<Image>();
            ConfigFrame = BaseView.FindObject("ConfigFrame", transform);
            ConfigFrame_Button = ConfigFrame.GetComponent<Button>();
            ConfigFrame_RawImage = ConfigFrame.GetComponent<RawImage>();
            // The start button's three children are a default Image, a RawImage and a video
            // display.
            StartBtn = BaseView.FindObject("开始按钮", transform);
            StartBtn_Button = StartBtn.GetComponent<Button>();
            DefaultBtn = BaseView.FindObject("开始按钮/默认按钮", transform);
            DefaultBtn_Image = DefaultBtn.GetComponent<Image>();
            BtnConfigImg = BaseView.FindObject("开始按钮/BtnConfigImg", transform);
            BtnConfigImg_RawImage = BtnConfigImg.GetComponent<RawImage>();
            BtnDisplay = BaseView.FindObject("开始按钮/BtnDisplay", transform);
            BtnDisplay_DisplayUGUI = BtnDisplay.GetComponent<DisplayUGUI>();
            BtnDisplay_MediaPlayer = BtnDisplay.GetComponent<MediaPlayer>();
            // The back button and the entry button sit under SafeArea.
            Back = BaseView.FindObject("SafeArea/返回键", transform);
            Back_Button = Back.GetComponent<Button>();
            ActiveBtn = BaseView.FindObject("SafeArea/商城入口", transform);
            ActiveBtn_Button = ActiveBtn.GetComponent<Button>();
            ActiviteImg = BaseView.FindObject("SafeArea/商城入口/ActiviteImg", transform);
            ActiviteImg_RawImage = ActiviteImg.GetComponent<RawImage>();
            ActDisplay = BaseView.FindObject("SafeArea/商城入口/ActDisplay", transform);
            ActDisplay_DisplayUGUI = ActDisplay.GetComponent<DisplayUGUI>();
            ActDisplay_MediaPlayer = ActDisplay.GetComponent<MediaPlayer>();
        }
    }
}
