/*
 * Mediator for the 0503 frame view that keeps the view it is given, cast to
 * UI_Frm_FengHuang0503View.
 */
using Hotfix.ChineseCharacter;

namespace Hotfix.ChineseCharacter.History
{
	public class UI_Frm_FengHuang0503Mediator : UI_Frm_HsGameBaseMediator
	{
		public new const string NAME = "UI_Frm_FengHuang0503Mediator";
		private readonly UI_Frm_FengHuang0503View _view;
		
		public UI_Frm_FengHuang0503Mediator(object viewComponent):base(viewComponent)
		{
			// The cast gives null when another component type is passed.
			_view = viewComponent as UI_Frm_FengHuang0503View;
		}
	}
}
