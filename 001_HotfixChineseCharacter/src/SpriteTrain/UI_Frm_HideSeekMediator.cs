/*
 * UI mediator for the hide-and-seek frame. SET_ITEM_WORD pairs each item widget with the matching
 * child under the "工具" node and hands it that child's button, text and image. On TV builds the
 * same children are also registered with the TV remote controller. Later notices add, remove or
 * focus those buttons, and disposal unregisters them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
	public class UI_Frm_HideSeekMediator : UI_Frm_SpriteTrainListenBaseMediator
	{
		public new const string NAME = "UI_Frm_HideSeekMediator";
		private readonly UI_Frm_HideSeekView _view;
		/// <summary>
		/// Assigned only on TV in BindTVButton; otherwise it stays null and the bind/unbind helpers
		/// do nothing.
		/// </summary>
		private GameObject[] _buttons;

		public UI_Frm_HideSeekMediator(object viewComponent) : base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Frm_HideSeekView;
		}

		public override List<string> ListenNotices()
		{
			List<string> notices = new List<string>()
			{
				SpriteTrainHideSeekCmds.SET_ITEM_WORD,
				SpriteTrainCommonCmds.SET_DEFAULT_BUTTON,
				SpriteTrainCommonCmds.BIND_ITEM_BUTTON,
				SpriteTrainCommonCmds.UN_BIND_ITEM_BUTTON,
			};
			notices.AddRange(base.ListenNotices());
			return notices;
		}

		public override void HandleNotices(string name, object[] args)
		{
			base.HandleNotices(name, args);
			switch (name)
			{
				case SpriteTrainHideSeekCmds.SET_ITEM_WORD:
					OnSetItemWord(args[0] as THideSeekItemWidget[]);
					break;
				case SpriteTrainCommonCmds.SET_DEFAULT_BUTTON:
					SetDefaultButton();
					break;
				case SpriteTrainCommonCmds.BIND_ITEM_BUTTON:
					BindItemButton();
					break;
				case SpriteTrainCommonCmds.UN_BIND_ITEM_BUTTON:
					UnBindItemButton();
					break;
			}
		}

		private void OnSetItemWord(THideSeekItemWidget[] items)
		{
			// Child i is paired with items[i], so the node needs at least items.Length children.
			Transform itemsTran = _view.transform.Find("工具");
			Transform child;
			List<GameObject> buttonList = new List<GameObject>();
			for (int i = 0; i < items.Length; i++)
			{
				child = itemsTran.GetChild(i);
				buttonList.Add(child.gameObject);
				items[i].SetWord(child, child.GetComponent<UnityEngine.UI.Button>(), child.GetComponentInChildren<TMPro.TMP_Text>(), child.GetComponent<UnityEngine.UI.Image>());
			}
			
			BindTVButton(buttonList.ToArray());
		}

		public override void OnPrepareDispose()
		{
			base.OnPrepareDispose();
			UnBindTVButton();
		}

		private void BindTVButton(GameObject[] buttons)
		{
			// Off TV it returns before storing the buttons, so no manifest or buttons are
			// registered.
			if (!_commonProxy.isTV)
				return;
			_buttons = buttons;
			SendNotification(TVRemoteControllerCmds.ADD_MANIFEST, _commonProxy.tvName);
			BindItemButton();
		}

		private void BindItemButton()
		{
			if (_buttons != null)
			{
				SendNotification(TVRemoteControllerCmds.ADD_BUTTONS, _commonProxy.tvName, _buttons);
			}
		}

		private void SetDefaultButton()
		{
			// Chooses the default focus uniformly among the bound buttons; with 4 buttons the
			// index is 0 to 3.
			ChineseCharacterUtility.SetTVDefault(_commonProxy.tvName, _buttons[Random.Range(0, _buttons.Length)]);
		}

		private void UnBindItemButton()
		{
			if (_buttons != null)
			{
				SendNotification(TVRemoteControllerCmds.REMOVE_BUTTONS, _commonProxy.tvName, _buttons);
			}
		}

		private void UnBindTVButton()
		{
			if (!_commonProxy.isTV)
				return;
			// Buttons are removed before the manifest that owns them.
			UnBindItemButton();
			SendNotification(TVRemoteControllerCmds.REMOVE_MANIFEST, _commonProxy.tvName);
		}
	}
}
