/*
 * Chooses and loads the story map scene for a request. It falls back to the first map when no map
 * id is given, when the id is 1 or less, or when the disk is full. OnExecute fetches its proxies
 * once and keeps them. For a map above 1, it loads the scene at once when the segment proxy
 * returns no paths for it. Otherwise it opens a waiting UI, loads a segment catalog and shows a
 * download window that carries the map id and the enter-first flag. LoadOtherMap builds the scene
 * path from the map's segment name and uses LoadFirstMap as its failure fallback.
 */
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class LoadMapCmd : BaseCommand
    {
        NetworkStatusProxy _networkStatusProxy;
        GameProxy _gameProxy;
        SegmentProxy _segmentProxy;
        SegmentDownloadProxy _segmentDownloadProxy;
        NativeProtocolProxy _protocolProxy;

        AssetUtilityProxy _assetUtility;

        public override async void OnExecute(string name, object[] args)
        {
            // Proxies are looked up on the first call only and kept in fields for later calls.
            if (null == _assetUtility)
            {
                _assetUtility = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            }
            if (null == _networkStatusProxy)
            {
                _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            }
            if (null == _gameProxy)
            {
                _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            }
            if (null == _segmentProxy)
            {
                _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            }
            if (null == _segmentDownloadProxy)
            {
                _segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            }
            if (null == _protocolProxy)
            {
                _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            }

            if (null == args || args.Length == 0)
            {
                LoadFirstMap();
            }
            else
            {
                bool enterFirst = false;
                // args[0] must be a boxed int, and args[1], when present, a boxed bool; any other
                // type makes the cast throw.
                int mapId = (int)args[0];
                if (args.Length > 1)
                {
                    enterFirst = (bool)args[1];
                }
                // Called for every request that carries a map id, before any branch on that id.
                _protocolProxy.RemoveWelcomeActivity();
                if (mapId > 1)
                {
                    var segmentPaths = _segmentProxy.GetStoryMapSegment(mapId, false);
                    if (segmentPaths == null || segmentPaths.Length == 0)
                    {
                        // When the map is in the 学习中 state, the last entered checkpoint is cleared
                        // with null before the map is entered.
                        if (_gameProxy.GetMapLearnState(mapId) == MapState.学习中)
                        {
                            _gameProxy.SetLastEnterCheckpoint(null);
                        }
                        LoadOtherMap(mapId);
                        return;
                    }
                    // With no free disk space nothing is downloaded. The current map is reloaded
                    // if it returns no segment paths; otherwise, or when the current id is 1 or
                    // less, the first map is loaded.
                    if (XPI.Sys.Info.FreeDiskSpace <= 0)
                    {
                        if (_gameProxy.CurrentMapID <= 1)
                        {
                            LoadFirstMap();
                            return;
                        }
                        segmentPaths = _segmentProxy.GetStoryMapSegment(_gameProxy.CurrentMapID, false);
                        if (segmentPaths == null || segmentPaths.Length == 0)
                        {
                            LoadOtherMap(_gameProxy.CurrentMapID);
                        }
                        else
                        {
                            LoadFirstMap();
                        }
                        return;
                    }
                    SendNotification("appcmd_open_waiting_ui");
                    // A preinstalled build that still needs the "comaddition" segment gets the
                    // "preinstallloading" catalog and the full download window instead of the map
                    // download window.
                    if (ChineseCharacterUtility.IsPreinstall() && _segmentDownloadProxy.CheckNeedUpdateSegment("comaddition", false))
                    {
                        // SuppressCancellationThrow turns a cancelled load into a result instead
                        // of an exception, so the window is still shown after a cancelled catalog
                        // load.
                        await _assetUtility.LoadSegmentCatalog("preinstallloading").SuppressCancellationThrow();
                        await AppCore.UI.ShowAsync(UIs.FrmDownloadFull, mapId, enterFirst).SuppressCancellationThrow();
                        return;
                    }
                    await _assetUtility.LoadSegmentCatalog("comaddition").SuppressCancellationThrow();
                    await AppCore.UI.ShowAsync(UIs.FrmMapDownload, mapId, enterFirst).SuppressCancellationThrow();
                }
                else
                {
                    LoadFirstMap();
                }
            }
        }

        void LoadOtherMap(int id)
        {
            var newSegment = _segmentProxy.GetMapSegmentName(id);
            // A segment name "m2" gives the scene path "m2.seg/m2.unity".
            var scene = $"{newSegment}.seg/{newSegment}.unity";
            // When this scene is already the target, it is loaded without unloading the segment
            // catalog. Otherwise it is loaded with its segment, and a failed load falls back to
            // the first map.
            if (_assetUtility.TargetName.Equals(scene))
            {
                _assetUtility.LoadSceneNotUnloadSegmentCatalog(scene);
            }
            else
            {
                _assetUtility.LoadScene(scene, new string[] { newSegment }, ProjectID.Main, failAction: LoadFirstMap);
            }
        }

        void LoadFirstMap()
        {
            _assetUtility.LoadDefaultScene($"storymap01/storymap01.unity");
        }
    }
}
