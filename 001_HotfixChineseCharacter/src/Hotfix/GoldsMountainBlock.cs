/*
 * Places gold group prefabs under map anchors on request and passes falling checks on to gold
 * group widgets. INSTANCE_GOLD_MOUNTAIN carries a key and a list of anchor transforms; each
 * anchor's name chooses the prefab. Each instance that loads is tagged with the key and kept in
 * _goldGroupWidgets. UPDATE_FALL_SEQ carries one widget whose CheckFallingState is run.
 */
using System.Collections.Generic;
using PureMVC.Patterns.Facade;
using static XPI.Res;
using UnityEngine;
namespace Hotfix
{
    public class GoldsMountainBlock : BlockMediator
    {
        public const string NAME = "GoldsMountainBlock";
        private List<GoldGroupWidget> _goldGroupWidgets;
        private ResManagerProxy _resProxy;

        public GoldsMountainBlock() : base(NAME)
        {

        }

        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>{ 
                GoldsMountainCmds.UPDATE_FALL_SEQ,
                GoldsMountainCmds.INSTANCE_GOLD_MOUNTAIN,
            };
        }

        public override void HandleNotices(string name, params object[] args)
        {
            if(name == GoldsMountainCmds.UPDATE_FALL_SEQ)
            {
                // args[0] must be the GoldGroupWidget whose falling state is to be checked.
                var gold = args[0] as GoldGroupWidget;
                gold.CheckFallingState();
            }
            else if(name == GoldsMountainCmds.INSTANCE_GOLD_MOUNTAIN)
            {
                // args[0] is the key string and args[1] the list of anchor transforms.
                var list = args[1] as List<Transform>;
                for (var i = 0; i < list.Count; i++)
                {
                    // An anchor named "x_8" gives 8; a name with no underscore keeps the default
                    // 4, and a non-numeric suffix makes int.Parse throw.
                    var items = list[i].name.Split('_');
                    var num = 4;
                    if (items.Length > 1)
                    {
                        num = int.Parse(items[1]);
                    }
                    InitGoldMountains(args[0] as string, list[i], num);
                }
            }
        }

        private async void InitGoldMountains(string key, Transform parentTrans, int num)
        {
            var path = "vehicleworld/prefab/goldgroup/goldgroup.prefab";
            // Any count other than 4, not just 8, selects the goldgroup8 prefab.
            if (num != 4)
            {
                path = "vehicleworld/prefab/goldgroup/goldgroup8.prefab";
            }
            var handle = await _resProxy.mapResManager.LoadAsync<GameObject>(path, releasePolicy: ReleasePolicy.AfterSceneClose);
            // Skips instantiation when the block was removed while the prefab loaded.
            if (null != handle && !Destroyed)
            {
                var obj = GameObject.Instantiate(handle.Result, parentTrans);
                var w = AddWidget<GoldGroupWidget>(obj.transform);
                w.SetKey(key);
                _goldGroupWidgets.Add(w);
            }
        }

        protected override void OnRegistered()
        {
            // The list is created here, so instances can only be tracked after registration.
            _goldGroupWidgets = new List<GoldGroupWidget>();
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>(ResManagerProxy.NAME);
        }

        protected override void OnRemoved()
        {
            // Marks the block destroyed so any InitGoldMountains still awaiting a load stops
            // before instantiating.
            Destroyed = true;
            base.OnRemoved();
        }
    }
}
