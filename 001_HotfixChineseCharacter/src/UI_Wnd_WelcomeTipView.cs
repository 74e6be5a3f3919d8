/*
 * Creates the welcome tip window's mediator with this view; InitFinder finds no children, so the
 * view exposes only its asset path.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
	//UI_Wnd_WelcomeTipView.prefab
	//UI_Wnd_WelcomeTipView
	public class UI_Wnd_WelcomeTipView : WindowView
	{
		//Cell Private
		public const string AB = "welcome/prefab/ui_wnd_welcometip.prefab";

		//Finder {variableDelaration}

		protected override void InitMediator()
		{
			UI_Wnd_WelcomeTipMediator mediator = new UI_Wnd_WelcomeTipMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}

		//Decorator
		protected override void InitFinder()
		{
		}
		//Finder}

		//Generate End

	}
}
