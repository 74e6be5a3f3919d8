/*
 * Scene-switch animation that shows a clone of the res prefab while the scene changes and destroys
 * that clone once the target scene is complete; the two middle phases do nothing.
 */
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter
{
    public class PreinstallLoadingAnimation : ISwitchSceneAnimation
    {
        private PreinstallLoadingView _view;
        public GameObject res;

        public async Task CurrentToLoadingPhase()
        {
            await Task.CompletedTask;
            
            // res must be set before this phase runs, because the view clones it here.
            _view = new PreinstallLoadingView(res);
        }

        public Task LoadingPhaseComplete()
        {
            return Task.CompletedTask;
        }

        public Task LoadingToTargetPhase()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// CurrentToLoadingPhase must have run first, or _view is null at this point.
        /// </summary>
        public Task TargetPhaseComplete()
        {
            _view.Dispose();
            _view = null;
            return Task.CompletedTask;
        }
    }
}
