/*
 * Caches the customer-center window's UI nodes and attaches its mediator. InitFinder looks up each
 * child by its path under the window's root transform. It stores the GameObject together with the
 * component the rest of the code uses, in properties that only this class can set. InitMediator
 * then builds the mediator, adds a VideoButtonWidget to the VideoButton node, and registers the
 * mediator through PureMVCUtil. It reads VideoButton.transform, so InitFinder must have assigned
 * VideoButton before InitMediator runs.
 */
namespace Hotfix.ChineseCharacter.StoryMap
{
	public partial class UI_Frm_CustomerCenterView : WindowView
	{
		/// <summary>
		/// Asset path of the prefab this view is built from; it must stay in step with the bundle
		/// layout, because the path is a literal string.
		/// </summary>
		public const string AB = "storymapuiaddition.seg/prefab/ui_frm_customercenter.prefab";

#region find object
		///<summary>客服中心种类</summary>
		public UnityEngine.GameObject Activity
		{
			get;
			private set;
		}
		///<summary>活动客服,活动卡片</summary>
		public UnityEngine.UI.Button Activity_Button
		{
			get;
			private set;
		}
		///<summary>活动客服，作品推荐</summary>
		public UnityEngine.UI.RawImage Activity_RawImage
		{
			get;
			private set;
		}
		///<summary>客服中心种类/VideoButton</summary>
		public UnityEngine.GameObject VideoButton
		{
			get;
			private set;
		}
		// Returns the widget /VideoButton/VideoButtonWidget initialized from prefab.
		public VideoButtonWidget VideoButton_Widget
		{
			get;
			private set;
		}
		///<summary>自助服务分类</summary>
		public UnityEngine.GameObject AutoService
		{
			get;
			private set;
		}
		///<summary>自助服务分类,分类按钮</summary>
		public UnityEngine.UI.Image AutoService_Image
		{
			get;
			private set;
		}
		///<summary>自助服务分类/ScrollView</summary>
		public UnityEngine.GameObject ScrollView
		{
			get;
			private set;
		}
		///<summary>自助服务分类/ScrollView</summary>
		public UnityEngine.UI.ScrollRect ScrollView_ScrollRect
		{
			get;
			private set;
		}
		///<summary>自助服务分类/ScrollView/Viewport/ASContent</summary>
		public UnityEngine.GameObject ASContent
		{
			get;
			private set;
		}
		///<summary>自助服务分类/ScrollView/Viewport/ASContent</summary>
		public UnityEngine.RectTransform ASContent_RectTransform
		{
			get;
			private set;
		}
		///<summary>问题处理分类</summary>
		public UnityEngine.GameObject Question
		{
			get;
			private set;
		}
		///<summary>问题处理分类</summary>
		public UnityEngine.RectTransform Question_RectTransform
		{
			get;
			private set;
		}
		///<summary>问题处理分类/在线客服/ServiceOnline</summary>
		public UnityEngine.GameObject ServiceOnline
		{
			get;
			private set;
		}
		///<summary>问题处理分类/在线客服/ServiceOnline</summary>
		public UnityEngine.UI.Button ServiceOnline_Button
		{
			get;
			private set;
		}
		///<summary>问题处理分类/在线客服/ServiceOnline/MsgTip</summary>
		public UnityEngine.GameObject MsgTip
		{
			get;
			private set;
		}
		///<summary>问题处理分类/在线客服/ServiceOnline/MsgTip</summary>
		public UnityEngine.UI.Image MsgTip_Image
		{
			get;
			private set;
		}
		///<summary>问题处理分类/在线客服/ServiceOnline/MsgTip/Count</summary>
		public UnityEngine.GameObject Count
		{
			get;
			private set;
		}
		///<summary>问题处理分类/在线客服/ServiceOnline/MsgTip/Count</summary>
		public UnityEngine.UI.Text Count_Text
		{
			get;
			private set;
		}
		///<summary>问题处理分类/在线客服/OtherWay</summary>
		public UnityEngine.GameObject OtherWay
		{
			get;
			private set;
		}
		///<summary>问题处理分类/在线客服/OtherWay</summary>
		public UnityEngine.UI.Button OtherWay_Button
		{
			get;
			private set;
		}
		///<summary>问题处理分类/在线客服/OtherWay/Info</summary>
		public UnityEngine.GameObject OtherWayInfo
		{
			get;
			private set;
		}
		///<summary>问题处理分类/在线客服/OtherWay/Info</summary>
		public TMPro.TextMeshProUGUI OtherWayInfo_TextMeshProUGUI
		{
			get;
			private set;
		}
		///<summary>问题处理分类/帮助中心/菜单/Viewport/MContent</summary>
		public UnityEngine.GameObject MContent
		{
			get;
			private set;
		}
		///<summary>问题处理分类/帮助中心/菜单/Viewport/MContent</summary>
		public UnityEngine.RectTransform MContent_RectTransform
		{
			get;
			private set;
		}
		///<summary>问题处理分类/帮助中心/内容/Viewport/CContent</summary>
		public UnityEngine.GameObject CContent
		{
			get;
			private set;
		}
		///<summary>问题处理分类/帮助中心/内容/Viewport/CContent</summary>
		public UnityEngine.RectTransform CContent_RectTransform
		{
			get;
			private set;
		}
		///<summary>用户反馈分类</summary>
		public UnityEngine.GameObject Userback
		{
			get;
			private set;
		}
		///<summary>用户反馈分类</summary>
		public UnityEngine.RectTransform Userback_RectTransform
		{
			get;
			private set;
		}
		///<summary>用户反馈分类/帮助中心/Feedback</summary>
		public UnityEngine.GameObject Feedback
		{
			get;
			private set;
		}
		///<summary>用户反馈分类/帮助中心/Feedback</summary>
		public UnityEngine.UI.Button Feedback_Button
		{
			get;
			private set;
		}
		///<summary>用户反馈分类/帮助中心/Mail</summary>
		public UnityEngine.GameObject Mail
		{
			get;
			private set;
		}
		///<summary>用户反馈分类/帮助中心/Mail</summary>
		public TMPro.TextMeshProUGUI Mail_TextMeshProUGUI
		{
			get;
			private set;
		}
#endregion

		/// <summary>
		/// 绑定逻辑脚本
		/// </summary>
		protected override void InitMediator()
		{
			// The mediator is created before the widget because AddWidget is called on the
			// mediator, which ties the widget to it.
			UI_Frm_CustomerCenterMediator _mediator = new UI_Frm_CustomerCenterMediator(this);
			// Uses VideoButton, which InitFinder assigns; if this runs before InitFinder,
			// VideoButton is not yet set here.
			VideoButton_Widget = _mediator.AddWidget<VideoButtonWidget>(VideoButton.transform);
			// Registration comes last, after the widget is attached, so the mediator is registered
			// with its widget already added.
			PureMVCUtil.InitViewMediator(this, _mediator);
		}

		/// <summary>
		/// 查找对象，对其赋值
		/// </summary>
		protected override void InitFinder()
		{
			// Every path is relative to this window's transform and must match the prefab
			// hierarchy exactly, including the Chinese node names. Renaming or moving a node in
			// the prefab means changing the string here.
			Activity = BaseView.FindObject("SafeArea/RightTop/Activity", transform);
			// Unity's GetComponent returns null when the node has no such component. A prefab
			// change that removes one leaves the property null, with no error raised at this line.
			Activity_Button = Activity.GetComponent<UnityEngine.UI.Button>();
			Activity_RawImage = Activity.GetComponent<UnityEngine.UI.RawImage>();
			VideoButton = BaseView.FindObject("SafeArea/RightTop/VideoButton", transform);
			// The Center sections are looked up one level at a time (section, then nested paths),
			// so each deeper path repeats its parent's segment.
			AutoService = BaseView.FindObject("Center/自助服务", transform);
			AutoService_Image = AutoService.GetComponent<UnityEngine.UI.Image>();
			ScrollView = BaseView.FindObject("Center/自助服务/ScrollView", transform);
			ScrollView_ScrollRect = ScrollView.GetComponent<UnityEngine.UI.ScrollRect>();
			ASContent = BaseView.FindObject("Center/自助服务/ScrollView/Viewport/ASContent", transform);
			ASContent_RectTransform = ASContent.GetComponent<UnityEngine.RectTransform>();
			Question = BaseView.FindObject("Center/问题处理", transform);
			Question_RectTransform = Question.GetComponent<UnityEngine.RectTransform>();
			ServiceOnline = BaseView.FindObject("Center/问题处理/在线客服/ServiceOnline", transform);
			ServiceOnline_Button = ServiceOnline.GetComponent<UnityEngine.UI.Button>();
			MsgTip = BaseView.FindObject("Center/问题处理/在线客服/ServiceOnline/MsgTip", transform);
			MsgTip_Image = MsgTip.GetComponent<UnityEngine.UI.Image>();
			Count = BaseView.FindObject("Center/问题处理/在线客服/ServiceOnline/MsgTip/Count", transform);
			Count_Text = Count.GetComponent<UnityEngine.UI.Text>();
			OtherWay = BaseView.FindObject("Center/问题处理/在线客服/OtherWay", transform);
			OtherWay_Button = OtherWay.GetComponent<UnityEngine.UI.Button>();
			OtherWayInfo = BaseView.FindObject("Center/问题处理/在线客服/OtherWay/Info", transform);
			OtherWayInfo_TextMeshProUGUI = OtherWayInfo.GetComponent<TMPro.TextMeshProUGUI>();
			MContent = BaseView.FindObject("Center/问题处理/帮助中心/菜单/Viewport/MContent", transform);
			MContent_RectTransform = MContent.GetComponent<UnityEngine.RectTransform>();
			CContent = BaseView.FindObject("Center/问题处理/帮助中心/内容/Viewport/CContent", transform);
			CContent_RectTransform = CContent.GetComponent<UnityEngine.RectTransform>();
			Userback = BaseView.FindObject("Center/用户反馈", transform);
			Userback_RectTransform = Userback.GetComponent<UnityEngine.RectTransform>();
			Feedback = BaseView.FindObject("Center/用户反馈/帮助中心/Feedback", transform);
			Feedback_Button = Feedback.GetComponent<UnityEngine.UI.Button>();
			Mail = BaseView.FindObject("Center/用户反馈/帮助中心/Mail", transform);
			Mail_TextMeshProUGUI = Mail.GetComponent<TMPro.TextMeshProUGUI>();
		}
	}
}
