/*
 * Coordinates the character-using flow by notifications alone. It tracks readiness, start, skip
 * permission and whether the join part is on screen, and uses these to decide when skip and back
 * buttons appear. When the join part reports ready, CheckReady broadcasts READY to the scene,
 * shows a skip warning for a new lesson, then starts learning and offers skip if allowed.
 * Completion runs through the using settlement and then either ends directly for the word-table
 * origin or plays a final settlement first. Ending stops the BGM and returns to the word table or
 * opens the exercise.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterUsingManagerJoinBlock : SceneManagerBaseJoinBlock
    {
        public const string NAME = "CharacterUsingManagerJoinBlock";

        #region Variables


        private CharacterUsingManagerProxy _usingManagerProxy;

        private UIProfile _characterSkipFrm;

        #endregion

        public CharacterUsingManagerJoinBlock() : base(NAME)
        {
        }

        #region OverRide
        /// <summary>
        /// Registers no proxies or commands itself; the scene mediator registers the proxy and the
        /// skip command this block relies on.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            var notices = new List<string>()
            {
                "appcmd_skip",
                "appcmd_back",
                "appcmd_click_pause_button",
                "appcmd_click_continue_button",
                "appcmd_offline_tip_showed",
                "appcmd_offline_tip_hide",
                "characterusingmanagercmds_finish_character_using",
                "characterlearningjoinpartcmds_join_part_ready",
                "characterlearningjoinpartcmds_join_part_showed",
                "characterlearningjoinpartcmds_join_part_hide",
                "characterlearningjoinpartcmds_character_using_settlement_finish",
                "characterlearningjoinpartcmds_final_settlement_finish",
            };

            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_skip":
                    ClickSkip();
                    break;
                case "appcmd_back":
                    Back();
                    break;
                case "appcmd_click_pause_button":
                case "appcmd_offline_tip_showed":
                    // Pausing or showing the offline tip moves the UI camera below the UI;
                    // continuing or hiding the tip reverses it.
                    SendNotification("scenecameracmds_set_up_ui_camera_under_ui");
                    break;
                case "appcmd_click_continue_button":
                case "appcmd_offline_tip_hide":
                    SendNotification("scenecameracmds_set_up_ui_camera_up_ui");
                    break;
                case "characterusingmanagercmds_finish_character_using":
                    // Forwards the finish arguments unchanged to the settlement notice.
                    SendNotification("characterlearningjoinpartcmds_play_character_using_settlement", args);
                    break;
                case "characterlearningjoinpartcmds_join_part_ready":
                    _isJoinPartReady = true;
                    CheckReady();
                    break;
                case "characterlearningjoinpartcmds_join_part_showed":

                    _isJoinPartShowing = true;

                    // The skip button is hidden only if it was earlier shown, and join_part_hide
                    // restores it under the same flag.
                    if (_isCanSkip)
                    {
                        SendNotification("appcmd_hide_skip_button");
                    }

                    // The argument passed with the notice is whether learning has not yet started.
                    SendNotification("appcmd_hide_back_button", !_isStartLearning);

                    break;

                case "characterlearningjoinpartcmds_join_part_hide":

                    _isJoinPartShowing = false;

                    if (_isCanSkip)
                    {
                        SendNotification("appcmd_show_skip_button");
                    }

                    if (_isStartLearning)
                    {
                        SendNotification("appcmd_show_back_button");
                    }

                    break;

                case "characterlearningjoinpartcmds_character_using_settlement_finish":

                    // Word-table sessions skip the final settlement and end after one frame; other
                    // sessions end when the final settlement reports finish.
                    if (_usingManagerProxy.IsFromWordTable)
                    {
                        WaitToEnd();
                    }
                    else
                    {
                        SendNotification("characterlearningjoinpartcmds_play_final_settlement");
                    }

                    break;
                case "characterlearningjoinpartcmds_final_settlement_finish":
                    CharacterUsingEnd();
                    break;
            }
        }
        #endregion


        #region + Normal method +

        private async void WaitToEnd()
        {
            // Ends one frame later, and does nothing if the block was destroyed during that wait.
            await UniTask.DelayFrame(1).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            CharacterUsingEnd();
        }

        protected override void ClickSkip()
        {
            SendNotification("characterusingmanagercmds_skip_character_using");
        }

        private void CheckReady()
        {
            if (!_isJoinPartReady)
            {
                return;
            }

            // The scene has auto-ready off and waits for this broadcast, so without a
            // join_part_ready notice it never becomes ready.
            AppCore.Caster.Send(CharacterUsingManagerScene.READY);

            if (CheckIsNewLessen())
            {
                AppCore.UI.ShowAsync(Main.UIs.WndSkipWarning).AsVoid();
            }

            CheckStart();
        }

        private void CheckStart()
        {
            CharacterUsingStart();
            CheckShowSkip();
        }

        private bool CheckIsNewLessen()
        {
            // A lesson counts as new when its index reaches the current lesson id, e.g. index 5
            // with current id 5 gives true and shows the skip warning.
            return _usingManagerProxy.CurLessonIndex >= _commonDataProxy.CurrentLessonId;
        }

        /// <summary>
        /// Back goes to the same place the session came from: the word table or the map.
        /// </summary>
        protected override void Back()
        {
            if (_usingManagerProxy.IsFromWordTable)
            {
                AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy").BackToWordTable();
            }
            else
            {
                SendNotification("appcmd_open_map");
            }
        }

        private bool _isCanSkip;
        private bool _isStartLearning;
        private bool _isJoinPartShowing;
        private bool _isJoinPartReady;

        private void CheckShowSkip()
        {
            // The flag is recorded even while the join part covers the screen, so join_part_hide
            // can show the button later.
            if (_usingManagerProxy.CheckIsCanSkip())
            {
                if (!_isJoinPartShowing)
                {
                    SendNotification("appcmd_show_skip_button");
                }

                _isCanSkip = true;
            }
        }

        #endregion

        protected override void OnRegistered()
        {
            // The proxy comes from the scene mediator's RegisterProxies and is read here before
            // the base registration runs.
            _usingManagerProxy = AppCore.Facade.GetProxy<CharacterUsingManagerProxy>("CharacterUsingManagerProxy");
            base.OnRegistered();
        }

        private void CharacterUsingStart()
        {
            _isStartLearning = true;
            // Sets the started flag that the join-part show and hide handlers use when toggling
            // the back button.
            SendNotification("appcmd_show_back_button");
        }

        private void CharacterUsingEnd()
        {
            SendNotification("audioplaymanagercmds_stop_bgm");
            if (_usingManagerProxy.IsFromWordTable)
            {
                AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy").BackToWordTable();
            }
            else
            {
                // Passes the lesson index so the exercise opens for the same lesson.
                SendNotification("appcmd_open_exercise", _usingManagerProxy.CurLessonIndex);
            }
        }

        protected override void OnRemoved()
        {

        }
    }
}
