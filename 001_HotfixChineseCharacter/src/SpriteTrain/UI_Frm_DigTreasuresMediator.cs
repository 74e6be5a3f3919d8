/*
 * Mediator for the dig-treasures UI frame, built on the sprite-train look mediator. Once the look
 * button has loaded, it collects the view's option children and sends their transforms out as
 * pinyin buttons. It then runs the base UI loading and, on TV devices, registers the options with
 * the remote-controller manifest. Notices bind or unbind these option buttons or pick one at
 * random as the default. Dispose preparation removes the buttons and the manifest.
 */
using ILRuntime.Redstone;
using UnityEngine;
using System.Collections.Generic;
using XPI;
using Hotfix.ChineseCharacter.Main;
using Cysharp.Threading.Tasks;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// render:Mediator
    /// </summary>
    public class UI_Frm_DigTreasuresMediator : UI_Frm_SpriteTrainLookBaseMediator
    {
	    public new const string NAME = "UI_Frm_DigTreasuresMediator";

	    private readonly UI_Frm_DigTreasuresView _view;

	    /// <summary>
	    /// Option button objects. This stays null unless BindTVButton ran on a TV, and then the
	    /// bind and unbind helpers do nothing.
	    /// </summary>
	    private GameObject[] _buttons;

	    public UI_Frm_DigTreasuresMediator(object viewComponent) :  base(NAME, viewComponent)
	    {
		    // The as cast gives null if the component is some other type.
		    _view = viewComponent as UI_Frm_DigTreasuresView;
	    }

	    public override List<string> ListenNotices()
	    {
		    List<string> notices = new List<string>();
		    
		    // These three notices are placed before the base notices, and HandleNotices lets the
		    // base act first.
		    notices.Add(SpriteTrainCommonCmds.SET_DEFAULT_BUTTON);
		    notices.Add(SpriteTrainCommonCmds.BIND_ITEM_BUTTON);
		    notices.Add("spritetraincommoncmds_un_bind_item_button");
		    
		    notices.AddRange(base.ListenNotices());

		    return notices;
	    }

	    public override void HandleNotices(string name, object[] args)
	    {
		    base.HandleNotices(name, args);

		    switch (name)
		    {
			    case SpriteTrainCommonCmds.SET_DEFAULT_BUTTON:
			    {
				    SetDefaultButton();
				    break;
			    }
			    case SpriteTrainCommonCmds.BIND_ITEM_BUTTON:
			    {
				    BindItemButton();
				    break;
			    }
			    case "spritetraincommoncmds_un_bind_item_button":
			    {
				    UnBindItemButton();
				    break;
			    }
		    }
	    }

	    /// <summary>
	    /// async void: the option buttons are collected only after the look button has finished
	    /// loading, and a cancellation ends the setup without throwing.
	    /// </summary>
	    protected override async void LoadOtherUI()
	    {
		    // SuppressCancellationThrow returns true when the load was cancelled, and the setup
		    // stops there.
		    if (await LoadLookButton().SuppressCancellationThrow())
		    {
			    return;
		    }
		    Transform itemTran = _view.transform.Find("选项");
		    // Both arrays are sized by the child count and filled in child order, so index i in
		    // each refers to the same option.
		    GameObject[] itemButtons = new GameObject[itemTran.childCount];
		    UnityEngine.Transform[] tempTrans = new UnityEngine.Transform[itemTran.childCount];
		    for (int i = 0; i < itemTran.childCount; i++)
		    {
			    itemButtons[i] = itemTran.GetChild(i).gameObject;
			    tempTrans[i] = itemTran.GetChild(i);
		    }
		    SendNotification(SpriteTrainCommonCmds.SET_PINYIN_BUTTON, new object[] { tempTrans });
		   	// Base loading runs after the pinyin buttons are sent and before the TV binding.
		   	base.LoadOtherUI();
			BindTVButton(itemButtons);
	    }

	    #region 遥控器

	    public override void OnPrepareDispose()
	    {
		    base.OnPrepareDispose();
		    // TV buttons are unbound after the base has prepared for disposal.
		    UnBindTVButton();
	    }
	    
	    private void BindTVButton(GameObject[] buttons)
	    {
			// On non-TV devices the method returns before _buttons is stored.
			if (!_commonProxy.isTV)
			{
				return;
			}
			_buttons = buttons;
		    SendNotification(TVRemoteControllerCmds.ADD_MANIFEST,_commonProxy.tvName);
		    // The buttons are added after the manifest exists. Group 0 then gets cycle navigation,
		    // wrap-around and a navigation dot.
		    BindItemButton();
		    SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE,_commonProxy.tvName,0,RemoteControlNavigation.Mode.Cycle);
		    SendNotification(TVRemoteControllerCmds.SET_WRAP_AROUND,_commonProxy.tvName,0,true);
		    SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_DOT,_commonProxy.tvName,0,true);
		    
	    }

	    private void BindItemButton()
	    {
		    if (_buttons != null)
		    {
			    SendNotification(TVRemoteControllerCmds.ADD_BUTTONS,_commonProxy.tvName,_buttons);
		    }
	    }
	    
	    private void SetDefaultButton()
	    {
		    // Random.Range with int arguments leaves out its maximum, so any index from 0 to
		    // Length-1 can be picked. For example, four buttons give an index from 0 to 3.
		    ChineseCharacterUtility.SetTVDefault(_commonProxy.tvName,_buttons[Random.Range(0, _buttons.Length)]);
	    }
	    
	    private void UnBindItemButton()
	    {
		    if (_buttons != null)
		    {
			    SendNotification(TVRemoteControllerCmds.REMOVE_BUTTONS,_commonProxy.tvName,_buttons);
		    }
	    }

	    private void UnBindTVButton()
	    {
			// Reverses BindTVButton: the buttons are removed first, then the manifest.
			if (!_commonProxy.isTV)
			{
				return;
			}
		    UnBindItemButton();
		    SendNotification(TVRemoteControllerCmds.REMOVE_MANIFEST,_commonProxy.tvName);
	    }

	    #endregion
	    
    }
}
