/*
 * View for the frame window prefab at AB. It finds the think-box frame, the box and the photo
 * holder by path, and registers a new mediator for itself through PureMVCUtil.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6765
{
	public class UI_Wnd_Frame0x6765View : WindowView
	{
		public const string AB = "z_0x6765.seg/prefab/ui_wnd_frame0x6765.prefab";

		public GameObject ThinkBoxFrame { get; private set; }
		public GameObject ThinkBox { get; private set; }
		public GameObject PhotoPic { get; private set; }
		
		protected override void InitMediator()
		{
			var mediator = new UI_Wnd_Frame0x6765Mediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}
		protected override void InitFinder()
		{
			ThinkBoxFrame = BaseView.FindObject("_ThinkBoxFrame", transform);
			ThinkBox = BaseView.FindObject("_ThinkBoxFrame/_ThinkBox", transform);
			PhotoPic = BaseView.FindObject("_ThinkBoxFrame/_ThinkBox/_PhotoPic", transform);
		}
	}
}
