/*
 * Runs the guide-finger window, which answers two notices. The show notice converts scene-world
 * points into UI space and loops the finger along them. The hide notice kills the finger's tweens,
 * hides it and closes the window. The point array passed in is overwritten in place.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x60a8{
    public class UI_Wnd_Guidefinger0x60a8Mediator : ViewMediator
    {
		public new const string NAME = "UI_Wnd_Guidefinger0x60a8Mediator";
		
		private readonly UI_Wnd_Guidefinger0x60a8View _view;

		public UI_Wnd_Guidefinger0x60a8Mediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_Guidefinger0x60a8View;
        }
        
        #region Notification Handle
        public override List<string> ListenNotices()
        {
	        return new List<string>
	        {
		        "interaction_0x60a8cmds_show_guidefinger",
		        "interaction_0x60a8cmds_hide_guidefinger",
	        };
        }
        
        public override void HandleNotices(string name, object[] args)
        {
	        switch (name)
	        {
		        case "interaction_0x60a8cmds_show_guidefinger":
			        // args[0] must be a Vector3[], or the cast throws.
			        ShowGuide((Vector3[])args[0]);
			        break;
		        case "interaction_0x60a8cmds_hide_guidefinger":
			        // Kills by target, which matches the SetTarget call on the looping sequence,
			        // so the endless loop stops here.
			        DOTween.Kill(_view.Finger);
			        _view.Finger.SetActive(false);
			        AppCore.UI.Close(UIs.WndGuidefinger0x60a8);
			        break;
	        }
        }
        #endregion

        private void ShowGuide(Vector3[] wps)
        {
	        var cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
	        var dis = 0f;
	        for (var i = 0; i < wps.Length; i++)
	        {
		        // Each point goes from world to screen through the scene camera, then from screen
		        // to world through the UI camera. The caller's array is changed.
		        wps[i] = AppCore.UI.uiCamera.ScreenToWorldPoint(cam.WorldToScreenPoint(wps[i]));
		        // Every point gets the finger's current z, so the path stays in the finger's plane
		        // and the length below ignores depth.
		        wps[i].z = _view.Finger.transform.position.z;
		        if (i > 0)
		        {
			        // Sums the segment lengths: (0,0), (300,0), (300,400) gives 300 + 400 = 700, a
			        // 3.33 s pass. A single point gives 0 and so a zero duration; an empty array
			        // throws at wps[0].
			        dis += (wps[i] - wps[i - 1]).magnitude;
		        }
	        }

	        // The finger is placed at the path start before it is activated, so it first appears
	        // there.
	        _view.Finger.transform.position = wps[0];
	        _view.Finger.SetActive(true);
	        // Duration is path length over 210 units per second, so a 420-unit path takes 2 s.
	        // Each loop ends with a 0.2 s pause. It loops forever until the hide notice kills
	        // the tweens targeting the finger.
	        DOTween.Sequence().SetLink(_view.Finger)
		        .Append(_view.Finger.transform.DOPath(wps, dis / 210f, PathType.Linear, PathMode.Full3D, 10)
			        .SetEase(Ease.Linear)
			        .SetLink(_view.Finger))
		        .AppendInterval(0.2f)
		        .SetTarget(_view.Finger)
		        .SetLoops(-1);

        }
        
        #region override functions
		public override void OnInitData()
        {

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
