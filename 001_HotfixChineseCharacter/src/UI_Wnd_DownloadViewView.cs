// ReSharper disable InconsistentNaming

using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// View of the segmented download window, loaded from the prefab at AB. The mediator switches
    /// between the StarDownload progress panel and the WaitDownload panel and drives the progress
    /// bar and labels found here.
    /// </summary>
    public class UI_Wnd_DownloadViewView : WindowView
    {
        public const string AB = "_com/prefab/ui_wnd_downloadview.prefab";
        public GameObject StarDownload { get; private set; }
        public GameObject Tip { get; private set; }
        public TextMeshProUGUI Tip_TextMeshProUGUI { get; private set; }
        public GameObject Slider { get; private set; }
        public Image Slider_Image { get; private set; }
        public GameObject Progress { get; private set; }
        public TextMeshProUGUI Progress_TextMeshProUGUI { get; private set; }

        public GameObject WaitDownload { get; private set; }
        public GameObject WaitTip { get; private set; }
        public TextMeshProUGUI WaitTip_TextMeshProUGUI { get; private set; }
        public GameObject ConfirmBtn { get; private set; }
        public Button ConfirmBtn_Button { get; private set; }
        public GameObject CancelBtn { get; private set; }
        public Button CancelBtn_Button { get; private set; }


        /// <summary>
        /// No widget is attached here; the mediator adds its SegmentDownloadWidget itself in
        /// OnInitWidget.
        /// </summary>
        protected override void InitMediator()
        {
            UI_Wnd_DownloadViewMediator mediator = new UI_Wnd_DownloadViewMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// Paths are nested under the root and must match the prefab's hierarchy. Each GetComponent
        /// reads from the object found just before it.
        /// </summary>
        protected override void InitFinder()
        {
            StarDownload = FindObject("开始下载", transform);
            Tip = FindObject("开始下载/Tip", transform);
            Tip_TextMeshProUGUI = Tip.GetComponent<TextMeshProUGUI>();
            Slider = FindObject("开始下载/进度条/slider", transform);
            // The mediator sets this Image's fillAmount as the progress bar, between 0 and 0.99.
            Slider_Image = Slider.GetComponent<Image>();
            Progress = FindObject("开始下载/progress", transform);
            Progress_TextMeshProUGUI = Progress.GetComponent<TextMeshProUGUI>();
            WaitDownload = FindObject("等待下载", transform);
            WaitTip = FindObject("等待下载/WaitTip", transform);
            WaitTip_TextMeshProUGUI = WaitTip.GetComponent<TextMeshProUGUI>();
            ConfirmBtn = FindObject("确定按钮", transform);
            ConfirmBtn_Button = ConfirmBtn.GetComponent<Button>();
            // The GameObject is exposed as well as the Button because the mediator moves its
            // transform and registers it as a TV remote button.
            CancelBtn = FindObject("取消按钮", transform);
            CancelBtn_Button = CancelBtn.GetComponent<Button>();
        }
    }
}
