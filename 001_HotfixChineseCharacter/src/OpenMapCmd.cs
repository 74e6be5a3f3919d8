/*
 * Loads a story map scene. It caches its proxies, takes the map id from GameProxy (the current
 * map, or GetLastMap with the bool in args[0]), and sends ids of 1 or less to the default first
 * map. For higher ids, LoadMap steps down to the nearest map whose segment list is empty, and
 * SwitchMap builds that map's scene path from its segment name and loads it.
 */
using Babybus.Evo.AssetToolkit;
using Babybus.Evo.ScriptEngine;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class OpenMapCmd : BaseCommand
    {
        private NetworkStatusProxy _networkStatusProxy;
        private GameProxy _gameProxy;
        private SegmentProxy _segmentProxy;
        private SegmentDownloadProxy _segmentDownloadProxy;
        protected AssetUtilityProxy _assetUtility;

        public override void OnExecute(string name, object[] args)
        {
            if (_assetUtility == null)
                _assetUtility = AppCore.Facade.GetProxy<AssetUtilityProxy>();
            if (_networkStatusProxy == null)
                _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>();
            if (_gameProxy == null)
                _gameProxy = AppCore.Facade.GetProxy<GameProxy>();
            if (_segmentProxy == null)
                _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>();
            if (_segmentDownloadProxy == null)
                _segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>();
            
            Log.Info(_gameProxy.CurrentMapID, Color.cyan);
            var id = _gameProxy.CurrentMapID;
            if (args != null && args.Length > 0)
            {
                Log.Info((bool)args[0], Color.cyan);
                // args[0] must be a boxed bool when any argument is given.
                id = _gameProxy.GetLastMap((bool)args[0]);
            }
            
            if (id <= 1)
                LoadFirstMap();
            else
                LoadMap(id);
        }

        private void LoadFirstMap()
        {
            _assetUtility.LoadDefaultScene("storymap01/storymap01.unity");
        }

        private void SwitchMap(string segName)
        {
            // A segment name abc gives the path "abc.seg/abc.unity".
            var path = $"{segName}.seg/{segName}.unity";
            // If that scene is already the target, it reloads without unloading the segment
            // catalog; otherwise it loads with the segment, also passing LoadFirstMap as the final
            // argument.
            if (_assetUtility.TargetName.Equals(path))
                _assetUtility.LoadSceneNotUnloadSegmentCatalog(path);
            else
                _assetUtility.LoadScene(path, new[] { segName }, ProjectID.Main,null,LoadFirstMap);
        }

        private void LoadMap(int id)
        {
            // Example: id 4 with segments listed for maps 4 and 3 but none for 2 steps down to 2
            // and loads map 2; if every map down to 1 lists segments, id reaches 1 and the first
            // map loads.
            var seg = _segmentProxy.GetStoryMapSegment(id, true);
            if (seg != null && seg.Length > 0)
            {
                while (id != 1)
                {
                    id--;
                    seg = _segmentProxy.GetStoryMapSegment(id, true);
                    if (seg == null || seg.Length == 0)
                        break;
                }
            }

            if (id <= 1)
                LoadFirstMap();
            else
                SwitchMap(_segmentProxy.GetMapSegmentName(id));
        }
    }
}
