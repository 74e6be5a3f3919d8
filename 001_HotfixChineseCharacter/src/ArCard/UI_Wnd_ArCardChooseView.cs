/*
 * Binds the AR card choose screen's prefab to typed properties so that its mediator can reach
 * buttons, animators, the progress bar, the unlock effect and the shop-entry video without
 * searching the hierarchy again. InitMediator builds a UI_Wnd_ArCardChooseMediator around this
 * view and hands both to PureMVCUtil. InitFinder resolves every node by its path under this
 * window's transform and caches the components each node needs. Every property is filled only
 * there, so the mediator should not read any of them before InitFinder has run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using TMPro;

namespace Hotfix.ChineseCharacter.ArCard
{
/// <summary>
/// 扫描汉字卡片-选择界面
/// </summary>
public class UI_Wnd_ArCardChooseView : WindowView
{
	/// <summary>
	/// AB路径
	/// </summary>
	public const string AB = "arcard.seg/prefab/ui_wnd_arcardchoose.prefab";
	/// <summary>
	/// Each property has a private setter and is assigned only in InitFinder, so to the mediator it
	/// is read-only.
	/// </summary>
	public GameObject LearnCharacter { get; private set; }
	public Button LearnCharacter_Button { get; private set; }
	public Animator LearnCharacter_Animator { get; private set; }
	public GameObject LearnEffectParent { get; private set; }
	public GameObject ReviewCharacter { get; private set; }
	public Button ReviewCharacter_Button { get; private set; }
	public Animator ReviewCharacter_Animator { get; private set; }
	public GameObject ReviewEffectParent { get; private set; }
	public GameObject ProgressParent { get; private set; }
	public Image ProgressParent_Image { get; private set; }
	/// <summary>
	/// Jin_du_tiao caches both its Image and its RectTransform, so code can change the bar's fill
	/// or its size from the same node.
	/// </summary>
	public GameObject Jin_du_tiao { get; private set; }
	public Image Jin_du_tiao_Image { get; private set; }
	public RectTransform Jin_du_tiao_RectTransform { get; private set; }
	public GameObject Pos { get; private set; }
	public GameObject Progress { get; private set; }
	public GameObject Refresh_Holder { get; private set; }
	public GameObject Gift { get; private set; }
	public Image Gift_Image { get; private set; }
	public Animator Gift_Animator { get; private set; }
	public GameObject Introduce { get; private set; }
	public Button Introduce_Button { get; private set; }
	public GameObject Recommend { get; private set; }
	public Button Recommend_Button { get; private set; }
	public GameObject ActiviteImg { get; private set; }
	public RawImage ActiviteImg_RawImage { get; private set; }
	public GameObject ActDisplay { get; private set; }
	/// <summary>
	/// The AVPro DisplayUGUI and MediaPlayer are both taken from the single ActDisplay object, so
	/// the player and the surface that shows it stay paired.
	/// </summary>
	public RenderHeads.Media.AVProVideo.DisplayUGUI ActDisplay_DisplayUGUI { get; private set; }
	public RenderHeads.Media.AVProVideo.MediaPlayer ActDisplay_MediaPlayer { get; private set; }
	public GameObject UnlockTool { get; private set; }
	public Image UnlockTool_Image { get; private set; }
	public GameObject Icon { get; private set; }
	public Image Icon_Image { get; private set; }
	public GameObject Tuowei_Holder { get; private set; }
	public GameObject Show_Holder { get; private set; }
	public GameObject Boom_Holder { get; private set; }
	public GameObject Back { get; private set; }
	public Button Back_Button { get; private set; }

		
	/// <summary>
	/// The mediator receives this view in its constructor, and PureMVCUtil.InitViewMediator then
	/// links the two.
	/// </summary>
	protected override void InitMediator()
	{
		UI_Wnd_ArCardChooseMediator mediator = new UI_Wnd_ArCardChooseMediator(this);
		PureMVCUtil.InitViewMediator(this,mediator);
	}
			
	protected override void InitFinder()
	{
		// Each path is a slash-separated hierarchy path relative to this window's transform. If a
		// node in the prefab is renamed or moved, the string here has to change with it.
		this.LearnCharacter = BaseView.FindObject("学习汉字",transform);
		this.LearnCharacter_Button = this.LearnCharacter.GetComponent<Button>();
		this.LearnCharacter_Animator = this.LearnCharacter.GetComponent<Animator>();
		// The effect parent is looked up under the learn button's own path, so it moves and hides
		// along with that button.
		this.LearnEffectParent = BaseView.FindObject("学习汉字/完成特效",transform);
		this.ReviewCharacter = BaseView.FindObject("复习汉字",transform);
		this.ReviewCharacter_Button = this.ReviewCharacter.GetComponent<Button>();
		this.ReviewCharacter_Animator = this.ReviewCharacter.GetComponent<Animator>();
		this.ReviewEffectParent = BaseView.FindObject("复习汉字/完成特效",transform);
		this.ProgressParent = BaseView.FindObject("进度条区域",transform);
		this.ProgressParent_Image = this.ProgressParent.GetComponent<Image>();
		// The bar image sits under a Mask node, which clips it to the bar's frame.
		this.Jin_du_tiao = BaseView.FindObject("进度条区域/进度条/常规进度条/Mask/进度条",transform);
		this.Jin_du_tiao_Image = this.Jin_du_tiao.GetComponent<Image>();
		this.Jin_du_tiao_RectTransform = this.Jin_du_tiao.GetComponent<RectTransform>();
		// Pos is a child of the bar image, so it follows any change made to the bar's
		// RectTransform.
		this.Pos = BaseView.FindObject("进度条区域/进度条/常规进度条/Mask/进度条/pos",transform);
		this.Progress = BaseView.FindObject("进度条区域/进度条/格子进度条",transform);
		// Holder objects such as this one are kept only as GameObjects, with no component lookup.
		// They serve as parents for effects.
		this.Refresh_Holder = BaseView.FindObject("进度条区域/进度条/图标底/刷新特效_Holder",transform);
		this.Gift = BaseView.FindObject("进度条区域/进度条/图标底/图标",transform);
		this.Gift_Image = this.Gift.GetComponent<Image>();
		this.Gift_Animator = this.Gift.GetComponent<Animator>();
		// The unlock group's icon, trail and feedback holders all sit under UnlockTool, so hiding
		// that node hides all of them.
		this.UnlockTool = BaseView.FindObject("UnlockTool",transform);
		this.UnlockTool_Image = this.UnlockTool.GetComponent<Image>();
		this.Icon = BaseView.FindObject("UnlockTool/Icon",transform);
		this.Icon_Image = this.Icon.GetComponent<Image>();
		this.Tuowei_Holder = BaseView.FindObject("UnlockTool/Icon/通用UI拖尾01_Holder",transform);
		this.Show_Holder = BaseView.FindObject("UnlockTool/通用展示效果01_UI层_Holder",transform);
		this.Boom_Holder = BaseView.FindObject("UnlockTool/反馈特效_Holder",transform);
		// The back button is under SafeArea, while the introduce and shop entries are under
		// SafeArea2.
		this.Back = BaseView.FindObject("SafeArea/返回键",transform);
		this.Back_Button = this.Back.GetComponent<Button>();
		this.Introduce = BaseView.FindObject("SafeArea2/简介入口",transform);
		this.Introduce_Button = this.Introduce.GetComponent<Button>();
		this.Recommend = BaseView.FindObject("SafeArea2/商城入口",transform);
		this.Recommend_Button = this.Recommend.GetComponent<Button>();
		// The static image and the video display both live under the shop entry button, so either
		// can fill the same slot.
		this.ActiviteImg = BaseView.FindObject("SafeArea2/商城入口/ActiviteImg",transform);
		this.ActiviteImg_RawImage = this.ActiviteImg.GetComponent<RawImage>();
		this.ActDisplay = BaseView.FindObject("SafeArea2/商城入口/ActDisplay",transform);
		this.ActDisplay_DisplayUGUI = this.ActDisplay.GetComponent<RenderHeads.Media.AVProVideo.DisplayUGUI>();
		this.ActDisplay_MediaPlayer = this.ActDisplay.GetComponent<RenderHeads.Media.AVProVideo.MediaPlayer>();
	}
}
}
