/*
 * Handles the pause and skip buttons. The pause button toggles a single _isPaused flag. Pausing
 * stops both Unity's time scale and the scene's time scale, pauses audio and the timeline, shows a
 * mask and moves the camera under the UI. Unpausing reverses these steps. The skip button sends
 * two skip notices and keeps no state of its own.
 */
using System.Collections.Generic;
using PureMVC.Patterns;
using UnityEngine;
using XPI;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class UI_Frm_SkipAndPauseMediator : ViewMediator
    {
        public new const string NAME = "UI_Frm_SkipAndPauseMediator";
        private readonly UI_Frm_SkipAndPauseView _view;
        private bool _isPaused;

        public UI_Frm_SkipAndPauseMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_SkipAndPauseView;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {

        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            // The listeners are added once, at registration, and nothing removes them in
            // OnRemoved.
            _view.LeftTop_Button.onClick.AddListener(PauseClicked);
            _view.RightTop_Button.onClick.AddListener(SkipClicked);
        }
        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// Each click flips between paused and running; the branch is chosen from the state before
        /// the click.
        /// </summary>
        private void PauseClicked()
        {
            if (_isPaused)
            {
                Time.timeScale = 1.0f;
                SGlobal.CurrentScene.Time.TimeScale = 1.0f;
                SendNotification("audioplaymanagercmds_unpause_audio");
                SendNotification("premiuminteractionstepcmds_unpause_timeline");
                _view.Mask.SetActive(false);
                SendNotification("scenecameracmds_set_up_ui_camera_up_ui");
            }
            else
            {
                // Both time scales are set, so anything driven by Unity time and anything driven
                // by scene time stop together.
                Time.timeScale = 0;
                SGlobal.CurrentScene.Time.TimeScale = 0;
                SendNotification("audioplaymanagercmds_pause_audio");
                SendNotification("premiuminteractionstepcmds_pause_timeline");
                _view.Mask.SetActive(true);
                // Moves the window to the last sibling, so the mask and buttons draw above their
                // siblings while paused; unpausing does not move it back.
                _view.transform.SetAsLastSibling();
                SendNotification("scenecameracmds_set_up_ui_camera_under_ui");
            }
            
            // Flipped only after the branch has run, so the next click takes the opposite branch.
            _isPaused = !_isPaused;
        }

        private void SkipClicked()
        {
            // Both skip notices are always sent, for the regular learning flow and the premium
            // one.
            SendNotification("characterlearningcmds_skip_learning");
            SendNotification("characterlearningpremiumcmds_skip_learning");
        }
    }
}
