/*
 * Moves the player on from an unlocked map: it flags the unlock entry, asks for game data to be
 * sent, then either opens the map or loads the next region scene with an unlock animation. Proxies
 * are cached in fields on the first run. The animation object is built once from a prefab loaded
 * asynchronously, then reused with an updated mapID on later calls.
 */
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Main;
using System;
using UnityEngine;
using static XPI.Res;
using static XPI.Scene;
using Babybus.Evo.Product.Analytics;

namespace Hotfix.ChineseCharacter
{
    public class UnlockMapLoadingCmd:BaseCommand
    {
        private AssetUtilityProxy _assetUtilityProxy;
        private SegmentProxy _segmentProxy;
        private GameProxy _gameProxy;
        private ConfigProxy _configProxy;
        private UnlockMapAnimation _instance;
        public override void OnExecute(string name, object[] args)
        {
            _assetUtilityProxy = _assetUtilityProxy ?? AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            _segmentProxy = _segmentProxy ?? AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            _gameProxy = _gameProxy ?? AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _configProxy = _configProxy ?? AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            ShowUnlockMapLoading((int)args[0]);
        }
        bool _isNeedAnimation = true;
        void ShowUnlockMapLoading(int mapId)
        {
            _gameProxy.isUnlockMapEnter = true;
            SendNotification("nativeloginmanagercmds_check_send_game_data");
            // When mapId is at or beyond maxChapter there is no next map to load, so the map UI is
            // opened instead.
            if(mapId >= _configProxy.maxChapter)//已经达到最大关卡
            {
                AppCore.Facade.SendNotification("appcmd_open_map");
                return;
            }
            if(!_isNeedAnimation)
            {
                AppCore.Facade.SendNotification("appcmd_open_map");
                return;
            }
            if(_instance == null)
            {
                GetUnLockLoadingAnimation(mapId);
                return;
            }
            _instance.mapID = mapId;
            // The scene loaded is for the following map; for example, mapId 3 loads the region of
            // map 4.
            LoadNextMap(mapId + 1, _instance);
        }

        private async void GetUnLockLoadingAnimation(int mapId)
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("unlockingmaploading.seg/prefab/__unlockmaploading__.prefab",releasePolicy:ReleasePolicy.DelayOrForceUnloadOnSceneSwitch);
            _instance = new UnlockMapAnimation();
            _instance.res = res.Result;
            _instance.mapID = mapId;
            LoadNextMap(mapId + 1, _instance);
        }

        void LoadNextMap( int mapId,XPI.Scene.ISwitchSceneAnimation animation)
        {
            // Map 1 or below loads the default story map scene without the animation.
            if (mapId <= 1)
            {
                _assetUtilityProxy.LoadDefaultScene("storymap01/storymap01.unity");
            }
            else
            {
                string regionName = _segmentProxy.GetMapSegmentName(mapId);
                // The scene path follows the segment naming, so region "abc" gives
                // "abc.seg/abc.unity".
                string regionScene = regionName + ".seg/" + regionName + ".unity";

                //如果是处在这个地图的专属关卡过渡，则先关闭专属关卡，显示地图
                if (_assetUtilityProxy.TargetName.Equals(regionScene))
                {
                    _assetUtilityProxy.LoadSceneNotUnloadSegmentCatalog(regionScene);
                    return;
                }

                _assetUtilityProxy.LoadScene(regionScene, new string[]
                {
                    regionName
                }, ProjectID.Main, null, LoadResult,animation);
            }
        }

        /// <summary>
        /// This is passed to LoadScene as a callback; when it runs, it loads the default story map
        /// scene.
        /// </summary>
        private void LoadResult()
        {
            _assetUtilityProxy.LoadDefaultScene("storymap01/storymap01.unity");
        }
    }
}
