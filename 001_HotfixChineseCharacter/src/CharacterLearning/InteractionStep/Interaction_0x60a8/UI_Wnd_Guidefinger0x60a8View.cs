/*
 * View for the guide-finger window: it holds the window's asset path, creates its mediator and
 * finds the finger object and its Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x60a8{
	public class UI_Wnd_Guidefinger0x60a8View : WindowView{
		
		public const string AB = "z_0x60a8.seg/prefab/ui_wnd_guidefinger0x60a8.prefab";

		#region manual
		public GameObject Finger { get; private set; }
		public Image Finger_Image { get; private set; }
		#endregion
		
		protected override void InitMediator()
		{
			UI_Wnd_Guidefinger0x60a8Mediator med = new UI_Wnd_Guidefinger0x60a8Mediator(this);
			this.InitViewMediator(med);
		}
		
		protected override void InitFinder(){
			// Looked up by name under the window root. Finger_Image comes from this object, so it
			// must carry an Image component.
			Finger = FindObject("_finger", transform);
			Finger_Image = Finger.GetComponent<Image>();
		}
		
	}
}
