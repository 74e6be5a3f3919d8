/*
 * View for the image-box window: it holds the window's asset path, creates its mediator and finds
 * the two box objects that the mediator turns into frames.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x60a8{
	public class UI_Wnd_ImageBox0x60a8View : WindowView{
		
		public const string AB = "z_0x60a8.seg/prefab/ui_wnd_imagebox0x60a8.prefab";

		#region manual
		public GameObject ImageBox0 { get; private set; }
		public GameObject ImageBox1 { get; private set; }
		#endregion
		
		protected override void InitMediator()
		{
			UI_Wnd_ImageBox0x60a8Mediator med = new UI_Wnd_ImageBox0x60a8Mediator(this);
			this.InitViewMediator(med);
		}
		
		protected override void InitFinder(){
			// Found by name under the window root. The mediator's OnInitData reads both, so both
			// objects must exist in the prefab.
			ImageBox0 = FindObject("_ImageBox0", transform);
			ImageBox1 = FindObject("_ImageBox1", transform);
		}
		
	}
}
