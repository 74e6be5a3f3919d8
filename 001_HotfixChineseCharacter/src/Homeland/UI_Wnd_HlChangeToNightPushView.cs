/*
 * Binds the night window prefab to typed handles and creates its mediator. InitFinder looks up
 * each child by path under the root and caches the components the mediator drives: mask image,
 * back button, progress bar and icon transforms, time text and music source. InitMediator builds
 * the mediator, attaches the back-button widget, then hands both to PureMVCUtil.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Hotfix.ChineseCharacter.Homeland
{
	/// <summary>
	/// UI视图：UI_Wnd_HlChangeToNightPush
	/// </summary>
	public class UI_Wnd_HlChangeToNightPushView : WindowView
	{
		/// <summary>
		/// Asset path of the prefab this view binds to.
		/// </summary>
		public const string AB = "homeland.seg/prefab/ui_wnd_hlchangetonightpush.prefab";
		public GameObject Mask { get; private set; }
		public Image Mask_Image { get; private set; }
		public GameObject BackButton { get; private set; }
		public BackButtonWidget BackButton_Widget { get; private set; }
		public GameObject ScenePoint { get; private set; }
		public GameObject MoveProgress { get; private set; }
		public Image MoveProgress_Image { get; private set; }
		public RectTransform MoveProgress_RectTransform { get; private set; }
		public GameObject MoveIcon { get; private set; }
		public Image MoveIcon_Image { get; private set; }
		public RectTransform MoveIcon_RectTransform { get; private set; }
		public GameObject NightTime { get; private set; }
		public TMPro.TextMeshProUGUI NightTime_TextMeshProUGUI { get; private set; }
		public GameObject BgmSource { get; private set; }
		public AudioSource BgmSource_AudioSource { get; private set; }

		protected override void InitMediator()
		{
			var mediator_0 = new UI_Wnd_HlChangeToNightPushMediator(this);
			// Reads BackButton, so InitFinder must already have run. The widget is assigned before
			// InitViewMediator, and the mediator's OnInitData reads BackButton_Widget.
			BackButton_Widget = mediator_0.AddWidget<BackButtonWidget>(BackButton.transform);
			PureMVCUtil.InitViewMediator(this, mediator_0);
		}

		protected override void InitFinder()
		{
			Mask = FindObject("Mask", gameObject.transform);
			Mask_Image = Mask.GetComponent<UnityEngine.UI.Image>();
			BackButton = FindObject("BackButton", gameObject.transform);
			ScenePoint = FindObject("画面", gameObject.transform);
			MoveProgress = FindObject("进度/进度条", gameObject.transform);
			MoveProgress_Image = MoveProgress.GetComponent<UnityEngine.UI.Image>();
			MoveProgress_RectTransform = MoveProgress.GetComponent<UnityEngine.RectTransform>();
			MoveIcon = FindObject("进度/当前进度", gameObject.transform);
			MoveIcon_Image = MoveIcon.GetComponent<UnityEngine.UI.Image>();
			MoveIcon_RectTransform = MoveIcon.GetComponent<UnityEngine.RectTransform>();
			// The time text is a child of the progress icon, so it moves with the icon.
			NightTime = FindObject("进度/当前进度/时间/Text (TMP)", gameObject.transform);
			NightTime_TextMeshProUGUI = NightTime.GetComponent<TMPro.TextMeshProUGUI>();
			BgmSource = FindObject("BgmSource", gameObject.transform);
			BgmSource_AudioSource = BgmSource.GetComponent<UnityEngine.AudioSource>();
		}
	}
}
