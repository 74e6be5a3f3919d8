/*
 * Binds the renewal window's prefab children and their components to properties that only this
 * class can set, so a mediator can read and drive them. InitMediator creates a
 * UI_Wnd_RenewVipMediator and registers it through PureMVCUtil.InitViewMediator. It then finds the
 * ShareButton and VideoPop children and attaches ShareButtonWidget and VideoPopWidget to them
 * through that mediator. InitFinder resolves every other object by path. Objects under
 * DefaultBoard are searched from that board, and the rest are searched from the window root.
 */
namespace Hotfix.ChineseCharacter.StoryMap
{
    using PureMVC.Patterns.Facade;
    using UnityEngine;
    using UnityEngine.UI;
    using global::XPI;
    using TMPro;
    using DG.Tweening;

    public class UI_Wnd_RenewVipView : WindowView
    {
        /// <summary>
        /// Path of the prefab this window is built from. It must follow the asset if the prefab is
        /// renamed or moved.
        /// </summary>
        public const string AB = "storymapuiaddition.seg/prefab/ui_wnd_renewvip.prefab";
        /// <summary>
        /// Most members come in pairs: a GameObject, and a component fetched from it in InitFinder.
        /// </summary>
        public GameObject LearnedWord { get; private set; }
		public Text LearnedWord_Text {get;private set;}
		public GameObject Percent { get; private set; }
		public Text Percent_Text {get;private set;}
		public GameObject TipInfo { get; private set; }
		public TextMeshProUGUI TipInfo_Text {get;private set;}
		public GameObject Title { get; private set; }
		public TextMeshProUGUI Title_Text {get;private set;}
		public GameObject FiveStar { get; private set; }
		public SkinnedMeshRenderer FiveStar_SkinnedMeshRenderer {get;private set;}
		public GameObject Close { get; private set; }
		public Button Close_Button {get;private set;}
		public GameObject DefaultConfirm { get; private set; }
		/// <summary>
		/// Holds the shared parent of DefaultConfirm and Confirm. No component is fetched for it.
		/// </summary>
		public GameObject ButtonScale { get; private set; }
		public Button DefaultConfirm_Button {get;private set;}
		public GameObject Confirm { get; private set; }
		public Button Confirm_Button {get;private set;}
		/// <summary>
		/// Assigned in InitMediator rather than InitFinder, because the share widget is attached to
		/// it there.
		/// </summary>
		public GameObject ShareButton { get; private set; }
		public GameObject ShareContent { get; private set; }
		public GameObject Start1 { get; private set; }
		public Image Start1_Image {get;private set;}
		public GameObject ShareContentText { get; private set; }
		public TextMeshProUGUI ShareContentText_TextMeshProUGUI {get;private set;}
		public GameObject DefaultBoard { get; private set; }
		public Button DefaultBoard_Button {get;private set;}
		public GameObject DefaultView { get; private set; }
		public GameObject ConfigView { get; private set; }
		public RawImage ConfigView_RawImage {get;private set;}
		/// <summary>
		/// Both widgets are created by the mediator in InitMediator, not looked up in InitFinder.
		/// </summary>
		public VideoPopWidget VideoPopWidget { get; private set; }
		/// <summary>
		/// These two keep only the Button component and have no GameObject property.
		/// </summary>
		public Button NorLoginBtn { get; private set; }
		public Button Mask_Button { get; private set; }
		public ShareButtonWidget ShareButtonWidget { get; private set; }
		protected override void InitMediator()
        {
            UI_Wnd_RenewVipMediator mediator = new UI_Wnd_RenewVipMediator(this);
            // The mediator is registered first, and only then are widgets added through it.
            PureMVCUtil.InitViewMediator(this, mediator);
            ShareButton = FindObject("ShareButton",transform);
            this.ShareButtonWidget = mediator.AddWidget<ShareButtonWidget>(ShareButton.transform);
            this.VideoPopWidget = mediator.AddWidget<VideoPopWidget>(FindObject("VideoPop",transform).transform);
        }
		protected override void InitFinder()
        {
			DefaultBoard = FindObject("DefaultBoard",transform);
            DefaultBoard_Button = DefaultBoard.GetComponent<Button>();
			// Caching the board's transform makes the following lookups search beneath
			// DefaultBoard instead of the whole window.
			var _DefaultBoard_Transform = DefaultBoard.transform;
			
            // Path segments must match the prefab's child names exactly, so renaming a child in
            // the prefab breaks this lookup.
            LearnedWord = FindObject("左侧面板/Words",_DefaultBoard_Transform);
            LearnedWord_Text = LearnedWord.GetComponent<Text>();
			Percent = FindObject("左侧面板/Percent",_DefaultBoard_Transform);
            Percent_Text = Percent.GetComponent<Text>();
			TipInfo = FindObject("左侧面板/太棒了",_DefaultBoard_Transform);
            TipInfo_Text = TipInfo.GetComponent<TextMeshProUGUI>();
			// DefaultView and ConfigView are sibling children of the board. Only ConfigView has a
			// component fetched, a RawImage.
			DefaultView = FindObject("默认续费底板",_DefaultBoard_Transform);
			ConfigView = FindObject("ConfigView",_DefaultBoard_Transform);
            ConfigView_RawImage = ConfigView.GetComponent<RawImage>();
			Title = FindObject("Title",_DefaultBoard_Transform);
            Title_Text = Title.GetComponent<TextMeshProUGUI>();
			FiveStar = FindObject("左侧面板/五边形",_DefaultBoard_Transform);
            FiveStar_SkinnedMeshRenderer = FiveStar.GetComponent<SkinnedMeshRenderer>();
			// From here on, lookups start at the window root, because these objects sit outside
			// DefaultBoard.
			Close = FindObject("SafeArea/关闭",transform);
            Close_Button = Close.GetComponent<Button>();
			ButtonScale = FindObject("确定按钮", transform);
			// DefaultConfirm and Confirm are two buttons under the same parent that ButtonScale
			// holds.
			DefaultConfirm = FindObject("确定按钮/DefaultButton",transform);
            DefaultConfirm_Button = DefaultConfirm.GetComponent<Button>();
			Confirm = FindObject("确定按钮/Button",transform);
            Confirm_Button = Confirm.GetComponent<Button>();
			ShareContent = FindObject("ShareContent",transform);
			Start1 = FindObject("ShareContent/start1",transform);
            Start1_Image = Start1.GetComponent<Image>();
			ShareContentText = FindObject("ShareContent/ShareContentText",transform);
            ShareContentText_TextMeshProUGUI = ShareContentText.GetComponent<TextMeshProUGUI>();
			// The Button is read straight from the found object, so no GameObject reference is
			// kept.
			NorLoginBtn = FindObject("SafeArea/登录",transform).GetComponent<Button>();
			Mask_Button = FindObject("mask",transform).GetComponent<Button>();
		}
    }
}
