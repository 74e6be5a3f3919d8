/*
 * Runs the compare-size game step. Starting the timeline or interaction runs the base start, sends
 * a notification that moves the scene camera to CameraPoint, then shows the option-bar window and
 * passes this widget to it. FinishGame starts a coroutine on RefSObject that waits 1.2 seconds and
 * then calls Finish. CommonFinish and OnDispose both close the option bar if it is still showing,
 * then call the base.
 */
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class CompareSizeGameWidget : InteractionPremiumBaseWidget
    {
        public const string AB = "p_001.seg/prefab/comparesizegame.prefab";
        public override void StartTimelineOrInteraction(bool isSkip = false)
        {
            base.StartTimelineOrInteraction(isSkip);
            AppCore.Facade.SendNotification("scenecameracmds_set_to_point", CameraPoint);
            StartGame();
        }

        /// <summary>
        /// Because this is async void, StartTimelineOrInteraction returns before the window has
        /// finished showing.
        /// </summary>
        async void StartGame()
        {
            await AppCore.UI.ShowAsync(UIs.WndCompareSizeOptionBar, this);
        }

        protected override void CommonFinish()
        {
            if (AppCore.UI.IsShowing(UIs.WndCompareSizeOptionBar))
            {
                AppCore.UI.Close(UIs.WndCompareSizeOptionBar);
            }
            base.CommonFinish();
        }

        public void FinishGame()
        {
            Hotfix.ChineseCharacter.ChineseCharacterUtility.StartCor(RefSObject, FinishNext());
        }

        IEnumerator FinishNext()
        {
            yield return Coro.Wait(1.2f);
            Finish();
        }

        protected override void OnDispose()
        {
            // The null check on AppCore.UI lets disposal run when the UI service is no longer set.
            if (AppCore.UI != null && AppCore.UI.IsShowing(UIs.WndCompareSizeOptionBar))
            {
                AppCore.UI.Close(UIs.WndCompareSizeOptionBar);
            }

            base.OnDispose();
        }

        protected CompareSizeGameWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
