/*
 * View for the skip confirm dialog. InitFinder looks up the close, title, save and no-save
 * controls by child name. InitMediator creates a UI_Wnd_SkipConfirmWindowMediator for this view
 * and registers it through PureMVCUtil.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter.SkipTable
{
	public class UI_Wnd_SkipConfirmWindowView : WindowView
	{
		public const string AB = "skiptable.seg/prefab/ui_wnd_skipconfirmwindow.prefab";
		public Button Close_Button { get; private set; }
		public TMP_Text Title_Text { get; private set; }
		public Button Save_Button { get; private set; }
		public Button NoSave_Button { get; private set; }

		protected override void InitMediator()
		{
			var mediator = new UI_Wnd_SkipConfirmWindowMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		protected override void InitFinder()
		{
			Close_Button = FindObject("Close", transform).GetComponent<Button>();
			Title_Text = FindObject("课Title", transform).GetComponent<TMP_Text>();
			Save_Button = FindObject("保存按钮", transform).GetComponent<Button>();
			NoSave_Button = FindObject("不保存按钮", transform).GetComponent<Button>();
		}
	}
}
