/*
 * Mediator for the image-box window, which shows a gift inside one of two fantasy frames.
 * OnInitData builds both frames on the view's ImageBox0 and ImageBox1 with the UI camera. The show
 * notice places a frame at a screen position, puts the gift in it and makes the gift's first child
 * visible on layer 5. The hide notice hides the frame at the given index. frames is null until
 * OnInitData runs, and an index must be 0 or 1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x60a8{
    public class UI_Wnd_ImageBox0x60a8Mediator : ViewMediator
    {
		public new const string NAME = "UI_Wnd_ImageBox0x60a8Mediator";
		
		private readonly UI_Wnd_ImageBox0x60a8View _view;
        public FantasyFrame[] frames;
		
		public UI_Wnd_ImageBox0x60a8Mediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ImageBox0x60a8View;
        }
        
        #region Notification Handle
        public override List<string> ListenNotices()
        {
	        return new List<string>
	        {
		        "interaction_0x60a8cmds_show_image",
		        "interaction_0x60a8cmds_hide_image",
	        };
        }
        
        public override void HandleNotices(string name, object[] args)
        {
	        switch (name)
	        {
		        case "interaction_0x60a8cmds_show_image":
			        // Expects args in the order int frame index, Vector3 screen position,
			        // GameObject gift.
			        ShowFantacyFrame((int)args[0], (Vector3)args[1], (GameObject)args[2]);
			        break;
		        case "interaction_0x60a8cmds_hide_image":
			        // Only the frame is hidden; the gift's first child stays active and on layer
			        // 5.
			        frames[(int) args[0]].Hide();
			        break;
	        }
        }
        #endregion

        void ShowFantacyFrame(int index, Vector3 screenPos, GameObject gift)
        {
	        var f = frames[index];
	        f.SetScreenPos(screenPos);
	        f.SetItem(gift, false);
	        // Both frames use the same fixed item offset and a zero second vector.
	        f.SetItemPos(new Vector3(-0.12f, 0.46f, 0.3f), Vector3.zero);
	        // The gift needs at least one child, or GetChild(0) throws. Layer 5 is Unity's
	        // built-in UI layer, which puts the child on the UI camera's layer.
	        gift.transform.GetChild(0).gameObject.SetActive(true);
	        gift.transform.GetChild(0).ChangeLayer(5);
	        f.Show();

        }
        
        #region override functions
		public override void OnInitData()
        {
	        // Index 0 maps to ImageBox0 and index 1 to ImageBox1. Any other index passed to the
	        // notices is out of range.
	        frames = new FantasyFrame[2];
	        frames[0] = AddWidget<FantasyFrame>(_view.ImageBox0.transform);
	        frames[0].UiCam = AppCore.UI.uiCamera;
	        frames[1] = AddWidget<FantasyFrame>(_view.ImageBox1.transform);
	        frames[1].UiCam = AppCore.UI.uiCamera;
        }

        public override void OnInitWidget()
        {

        }

        protected override void OnRegistered()
        {
	        
        }

        protected override void OnRemoved()
        {

        }
		#endregion
    }
}
