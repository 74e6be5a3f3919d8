/*********************工具自动生成（此文件为viewui创建，切勿修改）**********************
 * 类注释：下载绿色按钮底部提示Widget类
*******************************************************************/
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter.Homeland
{
    public partial class HlDownloadButtonTipWidget : BaseWidget
    {
		/// <summary>
		/// These references are filled only in InitFinder and stay null until it has run.
		/// </summary>
		public GameObject Downloading { get; private set; }
		public Image Downloading_Image { get; private set; }
		public GameObject DownloadingProgress { get; private set; }
		public Image DownloadingProgress_Image { get; private set; }
		public GameObject DownloadingIcon { get; private set; }
		public Image DownloadingIcon_Image { get; private set; }
		public GameObject FillText { get; private set; }
		public TextMeshProUGUI FillText_TextMeshProUGUI { get; private set; }
		public GameObject CompleteDownload { get; private set; }
		public Image CompleteDownload_Image { get; private set; }
		public GameObject WaitDownload { get; private set; }
		public Image WaitDownload_Image { get; private set; }

        protected HlDownloadButtonTipWidget(Transform transform) : base(transform) { }
        /// <summary>
        /// Each child is looked up by a path relative to this widget's transform. The paths follow
        /// the prefab hierarchy: DownloadingProgress sits under Downloading, and both
        /// DownloadingIcon and FillText sit under DownloadingProgress. CompleteDownload and
        /// WaitDownload are direct children.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
			// Each GameObject is found first and then used to fetch its component, so the
			// component properties depend on the object lookups above them.
			Downloading = BaseView.FindObject("Downloading",transform);
			Downloading_Image = Downloading.GetComponent<Image>();
			// This Image is the one whose fillAmount the tip widget drives as the progress bar.
			DownloadingProgress = BaseView.FindObject("Downloading/DownloadingProgress",transform);
			DownloadingProgress_Image = DownloadingProgress.GetComponent<Image>();
			DownloadingIcon = BaseView.FindObject("Downloading/DownloadingProgress/DownloadingIcon",transform);
			DownloadingIcon_Image = DownloadingIcon.GetComponent<Image>();
			// FillText carries the percentage label that SetFillValue writes.
			FillText = BaseView.FindObject("Downloading/DownloadingProgress/FillText",transform);
			FillText_TextMeshProUGUI = FillText.GetComponent<TextMeshProUGUI>();
			CompleteDownload = BaseView.FindObject("CompleteDownload",transform);
			CompleteDownload_Image = CompleteDownload.GetComponent<Image>();
			WaitDownload = BaseView.FindObject("WaitDownload",transform);
			WaitDownload_Image = WaitDownload.GetComponent<Image>();
        }
    }
}
