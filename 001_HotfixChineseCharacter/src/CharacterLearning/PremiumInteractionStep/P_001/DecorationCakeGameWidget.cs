/*
 * Runs a cake-decorating mini-game inside a premium character-learning step. Init opens the game
 * window under this widget's transform. Starting the step hides the progress bar, moves the
 * camera, switches the scene background off and sends the start notification. CommonFinish undoes
 * the background switch and the window.
 */
using Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    /// <summary>
    /// DecorationCakeGameView
    /// </summary>
    public class DecorationCakeGameWidget : InteractionPremiumBaseWidget
    {
        /// <summary>
        /// AB路径
        /// </summary>
        public const string AB = "p_001.seg/prefab/decorationcakegame.prefab";

        protected DecorationCakeGameWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Init()
        {
            base.Init();
            AppCore.UI.Show(UIs.WndDecorationCakeGame, transform);
        }
        public override void StartTimelineOrInteraction(bool isSkip = false)
        {
            AppCore.Facade.SendNotification("characterlearningpremiumcmds_hide_character_progress_bar");
            
            base.StartTimelineOrInteraction(isSkip);
            // CameraPoint is read after the base start has run, so the camera moves to the point
            // set for this step.
            AppCore.Facade.SendNotification("scenecameracmds_set_to_point", CameraPoint);
            AppCore.Facade.SendNotification("characterlearningpremiumcmds_scene_background_switch", false);
            // Passes this widget as the notification body, so the handler gets the current widget
            // instance.
            AppCore.Facade.SendNotification("decorationcakegameblock_start_game", this);
            
        }
        

        protected override void CommonFinish()
        {
            base.CommonFinish();
            // Turns the scene background back on after it was switched off when the game started.
            AppCore.Facade.SendNotification("characterlearningpremiumcmds_scene_background_switch", true);
            AppCore.UI.Close(UIs.WndDecorationCakeGame);
        }
    }
}
