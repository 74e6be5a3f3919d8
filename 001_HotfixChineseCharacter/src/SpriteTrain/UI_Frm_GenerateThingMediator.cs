/*
 * UI mediator for the generate-thing frame. On data init it adds strawberry and pancake pens and
 * picks one at random as the current pen. It toggles the completion object on the COMPLETE_UI
 * notice, and disables the back button whenever the common panel is hidden.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
	public class UI_Frm_GenerateThingMediator : UI_Frm_SpriteTrainWriteBaseMediator
	{
		public new const string NAME = "UI_Frm_GenerateThingMediator";
		private readonly UI_Frm_GenerateThingView _view;

		public UI_Frm_GenerateThingMediator(object viewComponent) : base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Frm_GenerateThingView;
		}
		
		public override void OnInitData()
		{
			base.OnInitData();
			_penList.Add(GetPenData(PenType.草莓));
			_penList.Add(GetPenData(PenType.大饼));
			// Unity's integer Random.Range excludes the max, so with two pens the index is 0 or 1.
			_penTypeIndex = Random.Range(0, _penList.Count);
			CurrentPen = _penList[_penTypeIndex];
		}

		public override List<string> ListenNotices()
		{
			var notices = new List<string>
			{
				SpriteTrainGenerateThingCmds.COMPLETE_UI
			};
			notices.AddRange(base.ListenNotices());
			return notices;
		}

		public override void HandleNotices(string name, object[] args)
		{
			base.HandleNotices(name, args);
			switch (name)
			{
				case SpriteTrainGenerateThingCmds.COMPLETE_UI:
					_view.Complete_Object.SetActive((bool)args[0]);
					break;
			}
		}

		public override void HideCommonPanel()
		{
			base.HideCommonPanel();
			// The back button is made non-interactable after the base hides the panel.
			_backButton.SetButtonInteractable(false);
		}
	}
}
