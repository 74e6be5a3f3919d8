/*
 * Spawns gold pickups under groups of point transforms, each group keyed by a string, and shows
 * them. The gold prefab loads asynchronously in PreInit at registration. INSTANCE requests that
 * arrive before the load finishes are queued in _unInstanceGoldDic, and SHOW requests for groups
 * without widgets are queued in _unShowDic. ResultAction replays both queues once the prefab is
 * present. _goldDic holds every known key, and its _widgets stays null until Instance builds them.
 */
using Hotfix;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;
using static Hotfix.VehicleWorld.MapItemProxy;
using System.Linq;

namespace Hotfix.VehicleWorld
{
    public class MapGoldInstanceBlock : BlockMediator
    {
        /// <summary>
        /// One gold group: its spawned widgets, the anchor transforms and the distribution type;
        /// being a struct, an entry is changed by storing a whole new value.
        /// </summary>
        public struct goldStruct
        {
            public List<GoldWidget> _widgets;
            public List<Transform> _transforms;
            public GoldDisType _disType;
        }
        public const string NAME = "MapGoldInstanceBlock";
        private ResManagerProxy _resProxy;
        /// <summary>
        /// The loaded gold prefab; null until PreInit's load completes, which is how INSTANCE
        /// decides between spawning and queuing.
        /// </summary>
        private IRes<GameObject> _goldIns;
        /// <summary>
        /// INSTANCE requests waiting for the prefab, emptied by ResultAction.
        /// </summary>
        private Dictionary<string, goldStruct> _unInstanceGoldDic;
        private Dictionary<string, goldStruct> _goldDic;
        /// <summary>
        /// Pending show type per key for groups not yet spawned; a later SHOW for the same key
        /// overwrites it.
        /// </summary>
        private  Dictionary<string, GoldShowType> _unShowDic;
        public MapGoldInstanceBlock() : base(NAME)
        {
        }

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
            var notices = new List<string>();
            notices.Add(MapGoldInstanceCmds.TRIGGER_ENTER);
            notices.Add(MapGoldInstanceCmds.INSTANCE);
            notices.Add(MapGoldInstanceCmds.SHOW);
            return notices;
        }
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case MapGoldInstanceCmds.TRIGGER_ENTER:
                    {
                        string key = (string)args[0];
                        GoldShowType goldShowType = (GoldShowType)args[1];
                        TriggerEnter(key, goldShowType);
                        break;
                    }
                case MapGoldInstanceCmds.INSTANCE:
                    string instanceKey = (string)args[0];
                    List<Transform> transforms = (List<Transform>)args[1];
                    GoldDisType disType = (GoldDisType)args[2];
                    // For a known key the transforms and type in this notice are ignored; existing
                    // widgets are rewound instead of being spawned again.
                    if (_goldDic.ContainsKey(instanceKey))
                    {
                        var widgets = _goldDic[instanceKey]._widgets;
                        // If the prefab has not loaded yet, _widgets is still null here and there is
                        // nothing to rewind.
                        if (widgets != null)
                        {
                            for (int i = 0; i < widgets.Count; i++)
                            {
                                widgets[i].Rewind();
                            }
                        }
                    }
                    else
                    {
                        // The key is stored before spawning so a SHOW arriving during the prefab
                        // load finds it and gets queued.
                        _goldDic.Add(instanceKey, new goldStruct() { _transforms = transforms, _disType = disType });
                        if (_goldIns != null)
                        {
                            Instance(instanceKey, transforms, disType);
                        }
                        else
                        {
                            _unInstanceGoldDic.Add(instanceKey, new goldStruct() { _transforms = transforms, _disType = disType });
                        }
                    }
                    break;
                
                case MapGoldInstanceCmds.SHOW:
                    string showKey = (string)args[0];
                    GoldShowType goldType = (GoldShowType)args[1];
                    // The key must already have come through INSTANCE, or the indexer throws.
                    // A second pending show for the same key replaces the first.
                    if(_goldDic[showKey]._widgets != null)//为空则属于尚未实例化，需要缓存
                    {
                        Show(showKey, goldType);
                    }
                    else
                    {
                        _unShowDic[showKey] = goldType;
                    }
                    break;
                default:break;
            }
        }
        private void TriggerEnter(string key,GoldShowType goldType)
        {
            // For the 依次冒 type, once the first widget is showing, the rest show with indices
            // counting from 1. The key must be spawned with at least one widget, or the [0] access
            // throws.
            if (goldType == GoldShowType.依次冒 && _goldDic[key]._widgets[0].isShow)
            {
                for (int i = 1; i < _goldDic[key]._widgets.Count; i++)
                {
                    _goldDic[key]._widgets[i].Show(goldType, i);
                }
            }
        }
        private void Instance(string key, List<Transform> pointTrans, GoldDisType disType)
        {
            List<GoldWidget> goldWidgets = new List<GoldWidget>();
            for (int i = 0; i < pointTrans.Count; i++)
            {
                // Each clone is parented under its own point transform, so a group of three points
                // yields three widgets.
                var goldIns = UnityEngine.Object.Instantiate(_goldIns.Result, pointTrans[i]);
                GoldWidget goldWidget = AddWidget<GoldWidget>(goldIns.transform);
                goldWidget.SetOri();
                goldWidget.SetInfo(key);
                goldWidget.SetDisType(disType);
                goldWidgets.Add(goldWidget);
            }
            // A new struct replaces the entry, filling _widgets; _disType is not set here, though
            // each widget already got it through SetDisType.
            _goldDic[key] = new goldStruct() { _transforms = pointTrans, _widgets = goldWidgets }; 
        }
        private void Show(string key, GoldShowType type)
        {
            // For 依次冒 only the first widget shows, with index -1, and the others follow through
            // TRIGGER_ENTER; any other type shows every widget with its list index.
            if (type == GoldShowType.依次冒)
            {
                _goldDic[key]._widgets[0].Show(type, -1);
            }
            else
            {
                List<GoldWidget> goldWidgets = _goldDic[key]._widgets;
                for (int i = 0; i < goldWidgets.Count; i++)
                {
                    goldWidgets[i].Show(type, i);
                }
            }
        }
        private void ResultAction()
        {
            List<string> keyList = _unInstanceGoldDic.Keys.ToList();
            for (int i = 0; i < keyList.Count; i++)
            {
                Instance(keyList[i], _unInstanceGoldDic[keyList[i]]._transforms, _unInstanceGoldDic[keyList[i]]._disType);
                // Pending shows are replayed only for keys that were also waiting to be spawned,
                // right after their widgets exist.
                if (_unShowDic.ContainsKey(keyList[i]))
                {
                    Show(keyList[i], _unShowDic[keyList[i]]);
                }
            }
            // Both pending maps are cleared once their entries have been replayed.
            _unInstanceGoldDic.Clear();
            _unShowDic.Clear();
        }
        async void PreInit()
        {
            if (_goldIns == null)
            {
                // The prefab is loaded resident, and only while _goldIns is still null, so it
                // loads once per registration.
                _goldIns = await _resProxy.mapResManager.LoadAsync<GameObject>("vehicleworld/prefab/gold/gold.prefab", releasePolicy: ReleasePolicy.Resident);
                // If the block was removed during the load, Destroyed skips the replay.
                if (_goldIns != null && !Destroyed)
                {
                    ResultAction();
                }
            }
        }
        protected override void OnRegistered()
        {
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>(ResManagerProxy.NAME);
            _goldDic = new Dictionary<string, goldStruct>();
            _unInstanceGoldDic = new Dictionary<string, goldStruct>();
            _unShowDic = new Dictionary<string, GoldShowType>();
            PreInit();
        }
        protected override void OnRemoved()
        {
            // Setting Destroyed lets a load still in flight finish without spawning into a removed
            // block.
            Destroyed = true;
            base.OnRemoved();

        }
    }
}
