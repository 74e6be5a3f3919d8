/*
 * Binds the operation-demo prefab's nodes to typed properties for UI_Wnd_ArCardOprationMediator.
 * InitMediator creates that mediator around this view and links the two through PureMVCUtil.
 * InitFinder resolves each node by its path under the window's transform and caches its
 * components. The mediator then toggles, resizes and drives these objects.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

namespace Hotfix.ChineseCharacter.ArCard
{
/// <summary>
/// 扫描汉字卡片-操作演示界面
/// </summary>
public class UI_Wnd_ArCardOprationView : WindowView
{
	/// <summary>
	/// AB路径
	/// </summary>
	public const string AB = "arcard.seg/prefab/ui_wnd_arcardopration.prefab";
	/// <summary>
	/// The mediator activates one of the two default images depending on the bool passed as window
	/// data.
	/// </summary>
	public GameObject Default1 { get; private set; }
	public Image Default1_Image { get; private set; }
	public GameObject Default2 { get; private set; }
	public Image Default2_Image { get; private set; }
	/// <summary>
	/// FullBack is shown only in full view, and its button leads back to window view.
	/// </summary>
	public GameObject FullBack { get; private set; }
	public Button FullBack_Button { get; private set; }
	public GameObject WindBack { get; private set; }
	public Image WindBack_Image { get; private set; }
	public GameObject LoadingView { get; private set; }
	public Image LoadingView_Image { get; private set; }
	public GameObject NetLoadingView { get; private set; }
	public Image NetLoadingView_Image { get; private set; }
	/// <summary>
	/// The mediator resizes and recentres View_RectTransform for full view and restores its
	/// original size and position afterwards.
	/// </summary>
	public GameObject View { get; private set; }
	public Button View_Button { get; private set; }
	public RectTransform View_RectTransform { get; private set; }
	/// <summary>
	/// The AVPro surface and player share this object. The mediator enables the surface when
	/// playback starts and deactivates the object on close.
	/// </summary>
	public GameObject DisplayUGUI { get; private set; }
	public RenderHeads.Media.AVProVideo.DisplayUGUI DisplayUGUI_DisplayUGUI { get; private set; }
	public RenderHeads.Media.AVProVideo.MediaPlayer DisplayUGUI_MediaPlayer { get; private set; }
	public GameObject Content { get; private set; }
	public GameObject Close { get; private set; }
	public Button Close_Button { get; private set; }

		
	protected override void InitMediator()
	{
		UI_Wnd_ArCardOprationMediator mediator = new UI_Wnd_ArCardOprationMediator(this);
		PureMVCUtil.InitViewMediator(this,mediator);
	}
			
	protected override void InitFinder()
	{
		this.Default1 = BaseView.FindObject("Default1",transform);
		this.Default1_Image = this.Default1.GetComponent<Image>();
		this.Default2 = BaseView.FindObject("Default2",transform);
		this.Default2_Image = this.Default2.GetComponent<Image>();
		// The video-related nodes are grouped under VideoContent, while the close button sits
		// under Content.
		this.FullBack = BaseView.FindObject("VideoContent/FullBack",transform);
		this.FullBack_Button = this.FullBack.GetComponent<Button>();
		this.WindBack = BaseView.FindObject("VideoContent/WindBack",transform);
		this.WindBack_Image = this.WindBack.GetComponent<Image>();
		this.LoadingView = BaseView.FindObject("VideoContent/LoadingView",transform);
		this.LoadingView_Image = this.LoadingView.GetComponent<Image>();
		// NetLoadingView is a child of LoadingView, so hiding LoadingView also hides the flipping
		// icon.
		this.NetLoadingView = BaseView.FindObject("VideoContent/LoadingView/NetLoadingView",transform);
		this.NetLoadingView_Image = this.NetLoadingView.GetComponent<Image>();
		this.View = BaseView.FindObject("VideoContent/View",transform);
		this.View_Button = this.View.GetComponent<Button>();
		this.View_RectTransform = this.View.GetComponent<RectTransform>();
		this.DisplayUGUI = BaseView.FindObject("VideoContent/View/DisplayUGUI",transform);
		this.DisplayUGUI_DisplayUGUI = this.DisplayUGUI.GetComponent<RenderHeads.Media.AVProVideo.DisplayUGUI>();
		this.DisplayUGUI_MediaPlayer = this.DisplayUGUI.GetComponent<RenderHeads.Media.AVProVideo.MediaPlayer>();
		// Content is deactivated in full view, which hides the close button until the window
		// returns to window view.
		this.Content = BaseView.FindObject("Content",transform);
		this.Close = BaseView.FindObject("Content/关闭",transform);
		this.Close_Button = this.Close.GetComponent<Button>();
	}
}
}
