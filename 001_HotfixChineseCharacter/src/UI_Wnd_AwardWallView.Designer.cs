using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter
{
	public class UI_Wnd_AwardWallView : WindowView
	{
		public const string AB = "awardencouragement.seg/prefab/ui_wnd_awardwall.prefab";
		public GameObject ScrollView { get; private set; }
		public ScrollRect ScrollView_ScrollRect { get; private set; }
		public GameObject Content { get; private set; }
		
		public GameObject SafeArea { get; private set; }
		public GameObject SwitchBaby { get; private set; }
		public Button SwitchBaby_Button { get; private set; }
		public GameObject BabyInfoEditor { get; private set; }
		public Button BabyInfoEditor_Button { get; private set; }
		public GameObject BackButton { get; private set; }
		public BackButtonWidget BackButton_Widget { get; private set; }
		public GameObject InformationEditingPop { get; private set; }
		public InformationEditingPopWidget InformationEditingPop_Widget { get; private set; }
		public GameObject AwardPanel { get; private set; }
		public Image AwardPanel_Image { get; private set; }
		public SafeAreaAdaptiveContainer AwardPanel_SafeAreaAdaptiveContainer { get; private set; }
		public GameObject AwardItems { get; private set; }
		public GameObject LastButton { get; private set; }
		public Button LastButton_Button { get; private set; }
		public GameObject NextButton { get; private set; }
		public Button NextButton_Button { get; private set; }
		public GameObject ShareButton { get; private set; }
		public ShareButtonWidget ShareButton_Widget { get; private set; }
		public GameObject SaveButton { get; private set; }
		public SaveButtonWidget SaveButton_Widget { get; private set; }
		public GameObject AudioSource { get; private set; }
		public AudioSource AudioSource_AudioSource { get; private set; }

		protected override void InitMediator()
		{
			UI_Wnd_AwardWallMediator mediator = new UI_Wnd_AwardWallMediator(this);
			BackButton_Widget = mediator.AddWidget<BackButtonWidget>(BackButton.transform);
			InformationEditingPop_Widget = mediator.AddWidget<InformationEditingPopWidget>(InformationEditingPop.transform);
			ShareButton_Widget = mediator.AddWidget<ShareButtonWidget>(ShareButton.transform);
			SaveButton_Widget = mediator.AddWidget<SaveButtonWidget>(SaveButton.transform);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			ScrollView = FindObject("ScrollView", transform);
			ScrollView_ScrollRect = ScrollView.GetComponent<ScrollRect>();
			Content = FindObject("ScrollView/Viewport/Content", transform);
			SafeArea = FindObject("SafeArea", transform);
			SwitchBaby = FindObject("SafeArea/切换宝宝", transform);
			SwitchBaby_Button = SwitchBaby.GetComponent<Button>();
			BabyInfoEditor = FindObject("SafeArea/宝宝信息按钮", transform);
			BabyInfoEditor_Button = BabyInfoEditor.GetComponent<Button>();
			BackButton = FindObject("BackButton", transform);
			InformationEditingPop = FindObject("InformationEditingPop", transform);
			AwardPanel = FindObject("AwardPanel", transform);
			AwardPanel_Image = AwardPanel.GetComponent<Image>();
			AwardPanel_SafeAreaAdaptiveContainer = AwardPanel.GetComponent<SafeAreaAdaptiveContainer>();
			AwardItems = FindObject("AwardPanel/AwardItems", transform);
			LastButton = FindObject("AwardPanel/Last/LastButton", transform);
			LastButton_Button = LastButton.GetComponent<Button>();
			NextButton = FindObject("AwardPanel/Next/NextButton", transform);
			NextButton_Button = NextButton.GetComponent<Button>();
			ShareButton = FindObject("AwardPanel/ShareButton", transform);
			SaveButton = FindObject("AwardPanel/SaveButton", transform);
			AudioSource = FindObject("AudioSource", transform);
			AudioSource_AudioSource = AudioSource.GetComponent<AudioSource>();
		}
	}
}
