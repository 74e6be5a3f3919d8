/*
 * Binds this window's child objects, found by hierarchy paths under its own transform, to typed
 * component properties, and pairs the window with a PureMVC mediator. InitFinder resolves each
 * node with FindObject and caches its Button, Image or TextMeshProUGUI components, which the
 * mediator can then wire up. InitMediator builds the mediator around this view and registers both
 * through PureMVCUtil.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using PureMVC.Interfaces;
using System.Runtime.CompilerServices;

using TMPro;

namespace Hotfix.ChineseCharacter.ParentCenter
{
public class UI_Wnd_LocalCustomView:WindowView
{
	public const string AB = "storymapuiaddition.seg/prefab/ui_wnd_localcustom.prefab";

    /// <summary>
    /// 记录/QQ/二维码
    /// </summary>
	public GameObject QqCode {get; private set; }
	public Button QqCode_Button {get; private set; }
	public Image QqCode_Image {get; private set; }
    /// <summary>
    /// 记录/QQ/QQ
    /// </summary>
	public GameObject QQ {get; private set; }
	public Button QQ_Button {get; private set; }
	public TextMeshProUGUI QQ_TextMeshProUGUI {get; private set; }
    /// <summary>
    /// 记录/微信/二维码
    /// </summary>
	public GameObject WeChatCode {get; private set; }
	public Image WeChatCode_Image {get; private set; }
    /// <summary>
    /// 记录/客服热线框/电话
    /// </summary>
	public GameObject Phone {get; private set; }
	public Button Phone_Button {get; private set; }
	public TextMeshProUGUI Phone_TextMeshProUGUI {get; private set; }
    /// <summary>
    /// 取消
    /// </summary>
	public GameObject Close {get; private set; }
	public Button Close_Button {get; private set; }
	protected override void InitMediator()
	{
		// The mediator receives the view in its constructor, so the two are linked before
		// registration.
		var m = new UI_Wnd_LocalCustomMediator(this);
 		PureMVCUtil.InitViewMediator(this,m);
	}
	protected override void InitFinder()
	{
        // Unity's GetComponent returns null when a node lacks the component, so a changed prefab
        // fails later when that property is used, not here.
        QqCode = FindObject("记录/QQ/二维码",transform);
		QqCode_Button = QqCode.GetComponent<Button>();
		QqCode_Image = QqCode.GetComponent<Image>();

        QQ = FindObject("记录/QQ/QQ",transform);
		QQ_Button = QQ.GetComponent<Button>();
		QQ_TextMeshProUGUI = QQ.GetComponent<TextMeshProUGUI>();

        // The WeChat code node gets only an Image, unlike the QQ code, which also gets a Button.
        WeChatCode = FindObject("记录/微信/二维码",transform);

		WeChatCode_Image = WeChatCode.GetComponent<Image>();

        Phone = FindObject("记录/客服热线框/电话",transform);
		Phone_Button = Phone.GetComponent<Button>();
		Phone_TextMeshProUGUI = Phone.GetComponent<TextMeshProUGUI>();

        // The path is relative to the window root, not under the same parent as the other nodes.
        Close = FindObject("取消",transform);
		Close_Button = Close.GetComponent<Button>();
	}
}
}
