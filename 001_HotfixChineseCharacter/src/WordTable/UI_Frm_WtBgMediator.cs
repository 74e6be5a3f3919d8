/*
 * Mediator for the word-table background window, which holds the skip, optional-review, print-card
 * and wrong-word buttons. OnInitData caches the two proxies, and OnRegistered attaches the card
 * and wrong-word widgets and the click listeners. HandleNotices then reacts to word-table notices:
 * it raises the skip button above other windows for a tip, toggles the button area when the 跳字表
 * page opens or closes, and binds TV remote buttons when the game begins. Both click handlers
 * first check _proxy.IsCanClickOnTV and report to _sharjahProxy. Buttons bound for the TV remote
 * are unbound again in OnPrepareDispose.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System;
using Babybus.CodingTools;

using Babybus.Evo.ScriptEngine;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.WordTable
{
	public class UI_Frm_WtBgMediator : ViewMediator
	{    
	    public const string NAME = "UI_Frm_WtBgMediator";
	    private readonly UI_Frm_WtBgView _view;
	    private WtCardActivityWidget _cardActivityWidget;
	    private WtExclusiveSystemButtonWidget _wtExclusiveSystemButtonWidget;
	    private WordTableProxy _proxy;
	    private SharjahEventProxy _sharjahProxy;
	    
	    public UI_Frm_WtBgMediator(object viewComponent) : base(NAME, viewComponent)
	    {
			// Uses an `as` cast, so _view is null if the component is not a UI_Frm_WtBgView. Every
			// later member dereferences it.
			_view = viewComponent as UI_Frm_WtBgView;
		}
		
		public override void OnInitData()
		{
			// The click handlers, BindTVButton and UnBindTVButton all dereference these proxies,
			// so this must run before any of them.
			_proxy = AppCore.Facade.GetProxy<WordTableProxy>("WordTableProxy");
			_sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
		}

		protected override void OnRegistered()
		{
			// BindTVButton, UnBindTVButton and OnReleaseTVButton read IconButton from this widget,
			// so they depend on this registration having run.
			_cardActivityWidget = AddWidget<WtCardActivityWidget>(_view.Card.transform);
			_wtExclusiveSystemButtonWidget = AddWidget<WtExclusiveSystemButtonWidget>(_view.Wrongword.transform);
			_view.Skip_Button.onClick.AddListener(OnClickSkipButton);
			_view.Optional_Button.onClick.AddListener(OnclickOptional);
		}
	    
	    protected override void OnRemoved()
		{
			// RemoveAllListeners clears every listener on these buttons, not only the two added in
			// OnRegistered.
			_view.Skip_Button.onClick.RemoveAllListeners();
			_view.Optional_Button.onClick.RemoveAllListeners();
		}
	    
		public override List<string> ListenNotices()
		{
			// HandleNotices has a branch for each of these six names and for no others.
			List<string> notices = new List<string>();
			notices.Add("wordtablecmds_show_skip_tip");
			notices.Add("wordtablecmds_show_skip_table");
			notices.Add("wordtablecmds_close_skip_tip");
			notices.Add("wordtablecmds_close_page");
			notices.Add("wordtablecmds_show_page");
			notices.Add("wordtablecmds_game_begin");
			return notices;
		}

		public override void HandleNotices(string name, object[] args)
		{
			if (name == "wordtablecmds_game_begin")
			{
				BindTVButton();
				// Hands the top-right container to other listeners after the TV buttons are bound.
				SendNotification("wordtablecmds_send_right_buttons", _view.Right.transform);
				return;
			}
			
			if (name == "wordtablecmds_show_skip_tip")
			{
				// An override-sorting Canvas on the skip button draws it in "Window Layer" at
				// order 1, above the surrounding UI. The added GraphicRaycaster lets it keep
				// taking clicks there while the tip is shown.
				Canvas canvas = _view.Skip_Button.gameObject.AddComponent<Canvas>();
				canvas.overrideSorting = true;
				canvas.sortingLayerName = "Window Layer";
				canvas.sortingOrder = 1;
				_view.Skip_Button.gameObject.AddComponent<GraphicRaycaster>();
				
				// args[0] must be a GameObject with a child named "Image". The offset is scaled by
				// the UI root scale: at localScale.x 0.01, the image lands 0.55 left of and 0.8
				// below the skip button.
				GameObject obj = (args[0] as GameObject).transform.Find("Image").gameObject;
				obj.SetActive(true);
				obj.transform.position = _view.Skip_Button.transform.position - new Vector3(55, 80, 0) * AppCore.UI.UIRoot.transform.localScale.x;
				return;
			}
			
			if (name == "wordtablecmds_show_skip_table")
			{
				// Turns the request into a show_page notice for 跳字表, the same notice the show_page
				// branch below handles.
				SendNotification("wordtablecmds_show_page", WordTableProxy.WordTablePageType.跳字表);
				return;
			}
			
			if (name == "wordtablecmds_close_skip_tip")
			{
				// GraphicRaycaster requires a Canvas on the same object, so it is destroyed before
				// the Canvas. The null checks let this notice arrive without a preceding
				// show_skip_tip.
				GraphicRaycaster raycaster = _view.Skip_Button.gameObject.GetComponent<GraphicRaycaster>();
				if (raycaster != null)
				{
					UnityEngine.Object.Destroy(raycaster);
				}
				Canvas canvas = _view.Skip_Button.gameObject.GetComponent<Canvas>();
				if (canvas != null)
				{
					UnityEngine.Object.Destroy(canvas);
				}
				return;
			}
			
			if (name == "wordtablecmds_close_page")
			{
				// args[0] must be a boxed WordTablePageType. Only 跳字表 hides ButtonArea, and other
				// page types pass through untouched.
				WordTableProxy.WordTablePageType pageType = (WordTableProxy.WordTablePageType) args[0];
				if (pageType == WordTableProxy.WordTablePageType.跳字表)
				{
					_view.ButtonArea.SetActive(false);
				}
				return;
			}
			
			if (name == "wordtablecmds_show_page")
			{
				WordTableProxy.WordTablePageType pageType = (WordTableProxy.WordTablePageType) args[0];
				if (pageType == WordTableProxy.WordTablePageType.跳字表)
				{
					_view.ButtonArea.SetActive(true);
				}
				return;
			}
		}
		
		//点击自选
		private void OnclickOptional()
		{
			// The order matters: report the click, reset the common word-table data and autoWord,
			// play the voice tied to this mediator's Token, then open 自选复习 before closing 字表.
			if (!_proxy.IsCanClickOnTV())
			{
				return;
			}
			_sharjahProxy.SendChineseTable(SharjahEventProxy.ChineseTableModule.自选复习);
			AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy").ResetData(false);
			// This is the same proxy key as _proxy.
			AppCore.Facade.GetProxy<WordTableProxy>("WordTableProxy").autoWord = null;
			Audio.Voice.PlayAsync("wordtable.seg/audio/voice/vfx09002.ogg", this.Token);
			SendNotification("wordtablecmds_show_page", WordTableProxy.WordTablePageType.自选复习);
			SendNotification("wordtablecmds_close_page", WordTableProxy.WordTablePageType.字表);
		}
		
		//点击跳字
		private void OnClickSkipButton()
		{
			if (!_proxy.IsCanClickOnTV())
				return;
			
			// The click is reported before the TV check, so TV clicks are counted even though they
			// go no further.
			_sharjahProxy.SendChineseTable(SharjahEventProxy.ChineseTableModule.跳字);
			
			// 客户端 TV环境 不支持跳字
			if (_proxy.isTV)
			{
				AppCore.Facade.SendNotification("appcmd_tv_not_support_tip");
				return;
			}
			
			StorageGuideDataProxy guideDataProxy = AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy");
			// Until HasShowSkipTip is true, a click stops here after being reported.
			if( !guideDataProxy.HasShowSkipTip )
				return;

			SendNotification("wordtablecmds_click_skip");
			AppCore.Facade.GetProxy<WordTableProxy>("WordTableProxy").autoWord = null;
            // Passes the show_skip_table notice name as the argument of the verification request.
            AppCore.Facade.SendNotification("appcmd_open_verification", "wordtablecmds_show_skip_table");
		}
		
		public override void OnPrepareDispose()
		{
			base.OnPrepareDispose();

			// The base cleanup runs first, then the TV buttons are unbound, and only when
			// _proxy.isTV is true.
			UnBindTVButton();
		}
		
		private void BindTVButton()
	    {
		    if (!_proxy.isTV)
				return;
			
		    // The skip button and the card widget's icon button join the remote-control list under
		    // _proxy.tvName, and cursor auto-rotation at the edge is enabled.
		    SendNotification("tvremotecontrollercmds_add_button", _proxy.tvName, 0, _view.Skip_Button.gameObject);
			SendNotification("tvremotecontrollercmds_add_button", _proxy.tvName, 0, _cardActivityWidget.IconButton.gameObject);
		    SendNotification("tvremotecontrollercmds_set_member_auto_rotate_cursor_at_edge", _proxy.tvName, 0, true);
		    RemoteControlManager.Caster.Add("HandleRelease", new Action<object>(OnReleaseTVButton));
	    }
	    
	    private void UnBindTVButton()
	    {
		    if (!_proxy.isTV)
				return;
			
	        // Buttons are removed only while a list manifest still exists for tvName. The
	        // HandleRelease handler is removed either way, using a delegate built from the same
	        // method and instance as in BindTVButton.
	        var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(_proxy.tvName);
	        if (manifest != null)
	        {
		        SendNotification("tvremotecontrollercmds_remove_button", _proxy.tvName, 0, _view.Skip_Button.gameObject);
		        SendNotification("tvremotecontrollercmds_remove_button", _proxy.tvName, 0, _cardActivityWidget.IconButton.gameObject);
	        }
	        RemoteControlManager.Caster.Remove("HandleRelease", new Action<object>(OnReleaseTVButton));
	    }

	    private void OnReleaseTVButton(object buttonObject)
	    {
		    // buttonObject must be a RemoteControlButton value. Pressing Ok while the cursor is on
		    // either bound button sends tv_choose_all_type, and every other press or item is
		    // ignored.
		    var manifest = RemoteControlManager.CurrentManifest;
		    if ((RemoteControlButton)buttonObject == RemoteControlButton.Ok && manifest.CurrentItem != null)
		    {
			    if (manifest.CurrentItem == _view.Skip_Button.gameObject || manifest.CurrentItem == _cardActivityWidget.IconButton.gameObject)
				    SendNotification("wordtablecmds_tv_choose_all_type");
		    }
	    }
    }//class
}
