/*
 * Starts the switch into the writing-course scene. OnExecute caches three proxies and fires an
 * async routine that loads the segment catalog and then the loading prefab. The routine wires both
 * into a CcourseWriteLoadAnimation and asks AssetUtilityProxy to load the scene with the current
 * entry course's write segments. The timeout callback and LoadResult both send the player to the
 * storymap01 scene.
 */
using Cysharp.Threading.Tasks;
using static XPI.Sys;
using static XPI.Res;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class CcourseWriteLoadingCmd : BaseCommand
    {
        private AssetUtilityProxy _assetUtilityProxy;
        private SegmentProxy _segmentProxy;
        private GameProxy _gameProxy;
        private CcourseWriteLoadAnimation _animation;

        public override void OnExecute(string name, object[] args)
        {
            _assetUtilityProxy ??= AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME);
            _segmentProxy ??= AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
            _gameProxy ??= AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            GetUnLockLoadingAnimation();
        }

        private void LoadFailAction()
        {
            AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME).LoadDefaultScene("storymap01/storymap01.unity");
        }

        private async void GetUnLockLoadingAnimation()
        {
            var (isCanceled, isSuccess) = await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME)
                .LoadSegmentCatalog("connectingcourseswrite", ProjectID.Main).SuppressCancellationThrow();
            // A cancelled or failed catalog load ends here with nothing shown: no prefab, no
            // animation and no scene load.
            if (isCanceled || !isSuccess)
                return;
            var prefab = await AppCore.Res.LoadAsync<GameObject>(
                "connectingcourseswrite.seg/prefab/__ccoursewriteloading.prefab", default, ReleasePolicy.Unreferenced);
            _animation = new CcourseWriteLoadAnimation();
            _animation.res = prefab.Result;
            _animation.SetFailCallback(LoadFailAction);
            // The fail callback is set before LoadScene, because the animation's timeout poll
            // starts once its loading phase begins.
            _assetUtilityProxy.LoadScene("connectingcourseswrite.seg/connectingcourseswrite.unity",
                _segmentProxy.GetWriteCoursesSegment(_gameProxy.curEntryCourseId, false)
                    .ToArray(), ProjectID.Main, null, LoadResult, _animation);
        }

        private void LoadResult()
        {
            _assetUtilityProxy.LoadDefaultScene("storymap01/storymap01.unity");
        }
    }
}
