/*
 * Runs the loading screen during a scene switch. Entering the loading phase kills all tweens,
 * shows a bottom banner, resets gravity, loads the loading prefab from an asset bundle and wraps
 * it in a LoadingView. The view is removed when the target phase completes, or, when the temp flag
 * reports a subpackage video, when the "video_start_play" event fires.
 */
using DG.Tweening;
using System.Threading.Tasks;
using UnityEngine;
using XPI;
using static XPI.Scene;

namespace CrossLoading
{
    public class LoadingAnimation : ISwitchSceneAnimation
    {
        bool _subpackageHasVideo;
        LoadingView _view;
      
        public async Task CurrentToLoadingPhase()
        {
            DOTween.KillAll();
            Log.Info("进入Loading");

            Babybus.Evo.Product.Ads.BannerAD.Show(Babybus.Evo.Product.ADPosition.Bottom);
            Physics.gravity = new Vector3(0, -9.81f, 0);

            _subpackageHasVideo= TempData.GetBool("subpackageHasVideo");
            if (_subpackageHasVideo)
            {
                Cast.Default.Add("video_start_play", OnVideoStartPlay);
            }

            GameObject prefab = await Babybus.Evo.AssetToolkit.AssetBundleManager.LoadAssetAsync<GameObject>("__Loading__", "assets.ab");
            _view = new LoadingView(prefab);

        }

        public Task LoadingPhaseComplete()
        {
            Log.Warning("Loading LoadingPhaseComplete");
            return Task.CompletedTask;
        }

        public Task LoadingToTargetPhase()
        {
            Log.Warning("Loading LoadingToTargetPhase");
            return Task.CompletedTask;
        }

        public Task TargetPhaseComplete()
        {
            Log.Warning("Loading TargetPhaseComplete：_subpackageHasVideo " + _subpackageHasVideo);
            // With a video pending the view stays on screen here, covering the gap until playback
            // starts.
            if (!_subpackageHasVideo)
            {
                _view.Dispose();
                _view = null;
            }
            return Task.CompletedTask;
        }

        void OnVideoStartPlay()
        {
            _view.Dispose();
            _view = null;
             // Unregistering keeps a later video event from calling Dispose on the already cleared
             // view.
             Cast.Default.Remove("video_start_play");
        }
    }
}
