/*
 * Binds a help-content window to its prefab through a prefab asset path, publicly readable and
 * privately set handles to a scroll view, a text block, a single image, a pair of images and a
 * confirm button, and a mediator. InitFinder fills each handle by finding a child object under
 * this window's transform by hierarchy path, then reading the needed component from it.
 * InitMediator builds a UI_Wnd_HelpContentMediator around this view and passes both to
 * PureMVCUtil.
 */
using UnityEngine;
using PureMVC.Patterns;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.StoryMap{
public class UI_Wnd_HelpContentView : WindowView{

/// <summary>
/// Prefab asset path; its hierarchy must match the child paths used in InitFinder.
/// </summary>
public const string AB = "storymapuiaddition.seg/prefab/ui_wnd_helpcontent.prefab";

	public GameObject ScrollView{
		get;
		private set;
	}

	public UnityEngine.UI.ScrollRect ScrollView_ScrollRect{
		get;
		private set;
	}

	public GameObject Content{
		get;
		private set;
	}

	public UnityEngine.RectTransform Content_RectTransform{
		get;
		private set;
	}

	public GameObject Info{
		get;
		private set;
	}

	public TMPro.TextMeshProUGUI Info_TextMeshProUGUI{
		get;
		private set;
	}

	public UnityEngine.RectTransform Info_RectTransform{
		get;
		private set;
	}

	public UnityEngine.UI.ContentSizeFitter Info_ContentSizeFitter{
		get;
		private set;
	}

	public GameObject SingleTex{
		get;
		private set;
	}

	public UnityEngine.UI.RawImage SingleTex_RawImage{
		get;
		private set;
	}

	public UnityEngine.RectTransform SingleTex_RectTransform{
		get;
		private set;
	}

	public GameObject DoubleTex{
		get;
		private set;
	}

	public GameObject Tex01{
		get;
		private set;
	}

	public UnityEngine.UI.RawImage Tex01_RawImage{
		get;
		private set;
	}

	public GameObject Tex02{
		get;
		private set;
	}

	public UnityEngine.UI.RawImage Tex02_RawImage{
		get;
		private set;
	}

	public GameObject ConfirmInfo{
		get;
		private set;
	}

	public GameObject Confirm{
		get;
		private set;
	}

	public UnityEngine.UI.Button Confirm_Button{
		get;
		private set;
	}

	protected override void InitMediator(){
		var mediator = new UI_Wnd_HelpContentMediator(this);
		PureMVCUtil.InitViewMediator(this,mediator);
	}

	/// <summary>
	/// Each path is relative to this window's transform and mirrors the prefab's nesting, e.g.
	/// Tex01 sits under DoubleTex, which sits under Content, so renaming or moving a prefab node
	/// means editing the matching string here.
	/// </summary>
	protected override void InitFinder(){
		ScrollView = BaseView.FindObject("ScrollView", transform);
		ScrollView_ScrollRect = ScrollView.GetComponent<UnityEngine.UI.ScrollRect>();
		Content = BaseView.FindObject("ScrollView/Viewport/Content", transform);
		Content_RectTransform = Content.GetComponent<UnityEngine.RectTransform>();
		Info = BaseView.FindObject("ScrollView/Viewport/Content/Info", transform);
		Info_TextMeshProUGUI = Info.GetComponent<TMPro.TextMeshProUGUI>();
		Info_RectTransform = Info.GetComponent<UnityEngine.RectTransform>();
		Info_ContentSizeFitter = Info.GetComponent<UnityEngine.UI.ContentSizeFitter>();
		SingleTex = BaseView.FindObject("ScrollView/Viewport/Content/SingleTex", transform);
		SingleTex_RawImage = SingleTex.GetComponent<UnityEngine.UI.RawImage>();
		SingleTex_RectTransform = SingleTex.GetComponent<UnityEngine.RectTransform>();
		// DoubleTex gets only a GameObject handle; its two images are reached through Tex01 and
		// Tex02.
		DoubleTex = BaseView.FindObject("ScrollView/Viewport/Content/DoubleTex", transform);
		Tex01 = BaseView.FindObject("ScrollView/Viewport/Content/DoubleTex/Tex01", transform);
		Tex01_RawImage = Tex01.GetComponent<UnityEngine.UI.RawImage>();
		Tex02 = BaseView.FindObject("ScrollView/Viewport/Content/DoubleTex/Tex02", transform);
		Tex02_RawImage = Tex02.GetComponent<UnityEngine.UI.RawImage>();
		// ConfirmInfo is a child of Content inside the viewport, so the confirm button scrolls
		// along with the text and images.
		ConfirmInfo = BaseView.FindObject("ScrollView/Viewport/Content/ConfirmInfo", transform);
		Confirm = BaseView.FindObject("ScrollView/Viewport/Content/ConfirmInfo/Confirm", transform);
		Confirm_Button = Confirm.GetComponent<UnityEngine.UI.Button>();
		}
	}
}
