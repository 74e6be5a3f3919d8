/*
 * Shows and hides a looping guide finger in response to two notifications. On SHOW_GUIDE_FINGER it
 * stops earlier finger tweens, maps scene positions onto the UI plane and moves the finger along
 * them endlessly. On HIDE_GUIDE_FINGER it kills that sequence, hides the finger and closes the
 * window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;
using static Hotfix.AppCore;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x89c1
{
//  Package:Interaction_0x89c1 
    public partial class UI_Wnd_Guidefinger0x89c1Mediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_Guidefinger0x89c1Mediator";

        private readonly UI_Wnd_Guidefinger0x89c1View _view;
    
        public UI_Wnd_Guidefinger0x89c1Mediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_Guidefinger0x89c1View;
        }

        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add(Interaction_0x89c1Cmds.SHOW_GUIDE_FINGER);
            notices.Add(Interaction_0x89c1Cmds.HIDE_GUIDE_FINGER);
            return notices;
        }

        Sequence _fingerPath;
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case Interaction_0x89c1Cmds.SHOW_GUIDE_FINGER:
                    // The two kills clear tweens on the transform and the looping sequence, which
                    // targets the finger object, so paths never stack.
                    _view.Finger.transform.DOKill();
                    DOTween.Kill(_view.Finger);
                    ShowGuide((Vector3[])args[0]);
                    break;
                case Interaction_0x89c1Cmds.HIDE_GUIDE_FINGER:
                    _fingerPath.Kill();
                    _view.Finger.SetActive(false);
                    UI.Close(UIs.WndGuidefinger0x89c1);
                    break;
            }
        }
        
        /// <summary>
        /// Each point goes from the scene camera to screen space to the UI camera, then takes the
        /// finger's z so the path stays flat. The caller's array is overwritten in place, and at
        /// least one point is required because wps[0] is read.
        /// </summary>
        void ShowGuide(Vector3[] wps)
        {
            SceneCameraProxy cp = Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            Camera fc = cp.SceneCamera;
            float fl = 0;
            for (int i = 0; i < wps.Length; i++)
            {
                wps[i] = UI.uiCamera.ScreenToWorldPoint(fc.WorldToScreenPoint(wps[i]));
                wps[i].z = _view.Finger.transform.position.z;
                if (i > 0) fl += (wps[i] - wps[i - 1]).magnitude;
            }

            _view.Finger.transform.position = wps[0];
            _view.Finger.SetActive(true);
            // The duration is path length divided by 210 units per second, so a length of 420
            // gives 2 s. After each pass it waits 0.2 s and repeats endlessly.
            _fingerPath = DOTween.Sequence().Append(_view.Finger.transform.DOPath(wps, fl / 210, PathType.Linear, PathMode.Full3D).SetEase(Ease.Linear).SetLink(_view.Finger))
                .AppendInterval(0.2f).SetLoops(-1).SetTarget(_view.Finger);
        }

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
    }

}
