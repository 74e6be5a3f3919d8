/*
 * Binds the download-full window prefab, whose asset path is in AB, to typed handles. InitFinder
 * looks up each child by path under this transform and caches both its GameObject and its
 * component. InitMediator builds UI_Frm_DownloadFullMediator for this view and registers it
 * through PureMVCUtil. The mediator reads ReturnBtn_Button, Fill_Image, Progress_TextMeshProUGUI
 * and Map through these handles, so a renamed child in the prefab must be matched by the path
 * here.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter
{
	public class UI_Frm_DownloadFullView : WindowView
	{
        public const string AB = "preinstallloading.seg/prefab/ui_frm_downloadfull.prefab";
        
        public GameObject LeftTop { get; private set; }
        public GameObject ReturnBtn { get; private set; }
        public Button ReturnBtn_Button { get; private set; }
        public GameObject Center { get; private set; }
        public GameObject Fill { get; private set; }
        public Image Fill_Image { get; private set; }
        public GameObject Progress { get; private set; }
        public TextMeshProUGUI Progress_TextMeshProUGUI { get; private set; }
        public GameObject Dian1 { get; private set; }
        public TextMeshProUGUI Dian1_TextMeshProUGUI { get; private set; }
        public GameObject Dian2 { get; private set; }
        public TextMeshProUGUI Dian2_TextMeshProUGUI { get; private set; }
        public GameObject Dian3 { get; private set; }
        public TextMeshProUGUI Dian3_TextMeshProUGUI { get; private set; }
        public GameObject Map { get; private set; }
        public Image Map_Image { get; private set; }

        /// <summary>
        /// Each view instance gets its own mediator, built with this view as its component.
        /// </summary>
        protected override void InitMediator()
        {
            var viewMediator = new UI_Frm_DownloadFullMediator(this);
            PureMVCUtil.InitViewMediator(this, viewMediator);
        }

        /// <summary>
        /// Paths are relative to this transform, and each GetComponent runs on the object found
        /// just before it, so a path and its component change together.
        /// </summary>
        protected override void InitFinder()
        {
            LeftTop = FindObject("_LeftTop", transform);
            ReturnBtn = FindObject("_LeftTop/ReturnBtn", transform);
            ReturnBtn_Button = ReturnBtn.GetComponent<Button>();
            Center = FindObject("_Center", transform);
            Fill = FindObject("_Center/进度条/Slider/FillArea/Fill", transform);
            Fill_Image = Fill.GetComponent<Image>();
            Progress = FindObject("_Center/进度条/progress", transform);
            Progress_TextMeshProUGUI = Progress.GetComponent<TextMeshProUGUI>();
            Dian1 = FindObject("_Center/进度条/文字提示/点1", transform);
            Dian1_TextMeshProUGUI = Dian1.GetComponent<TextMeshProUGUI>();
            Dian2 = FindObject("_Center/进度条/文字提示/点2", transform);
            Dian2_TextMeshProUGUI = Dian2.GetComponent<TextMeshProUGUI>();
            Dian3 = FindObject("_Center/进度条/文字提示/点3", transform);
            Dian3_TextMeshProUGUI = Dian3.GetComponent<TextMeshProUGUI>();
            Map = FindObject("_Center/Map", transform);
            Map_Image = Map.GetComponent<Image>();
        }
    }
}
