/*
 * Hides map objects while the car is inside an area trigger and shows them again when it leaves.
 * When the map reports its triggers instantiated, each trigger child gets a
 * HideTargetTriggerWidget, and a coroutine scans the given roots for transforms whose names list
 * trigger names after '|' separators. Enter and exit notices for the car become hide and show
 * commands that carry the trigger name. The hide command also receives this block and the hide
 * material, and the block answers name lookups through SearchTriggerTargets.
 */
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using PureMVC.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix
{
    public class EnterAreaHideTargetsBlock : BlockMediator
    {
        public new const string NAME = "EnterAreaHideTargetsBlock";

        List<Transform> _targetList;

        /// <summary>
        /// Stays null until LoadHideMat finishes, so a hide sent before then carries a null
        /// material.
        /// </summary>
        Material _hideMat;

        /// <summary>
        /// Handle of the scan coroutine, used by OnRemoved to stop it.
        /// </summary>
        CoroutineID _getTargetCor;

        ResManagerProxy _resProxy;

        bool _isRemoved;

        public EnterAreaHideTargetsBlock() : base(NAME, null)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> proxies = new List<IProxy>();
            proxies.Add(new AreaTriggerHideTargetProxy());
            return proxies;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            Dictionary<string, Type> cmds = new Dictionary<string, Type>();
            cmds.Add("enterareahidetargetscmds_hide_trigger_targets", typeof(Hotfix.HideTriggerTargetsCmd));
            cmds.Add("enterareahidetargetscmds_show_trigger_targets", typeof(Hotfix.ShowTriggerTargetsCmd));
            return cmds;
        }

        public override List<string> ListenNotices()
        {
            List<string> datas = new List<string>();
            datas.Add("mapcmds_enteri_trigers_instantiated");
            datas.Add("enterareahidetargetscmds_enter_trigger");
            datas.Add("enterareahidetargetscmds_exit_trigger");
            return datas;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "mapcmds_enteri_trigers_instantiated":
                    InitTriggers(args[0] as Transform, args[1] as Transform[]);
                    break;
                case "enterareahidetargetscmds_enter_trigger":
                    // Only a sender named Car causes hiding, and args[1] is the trigger name that
                    // is passed on.
                    if ((args[0] as string).Equals("Car"))
                    {
                        SendNotification("enterareahidetargetscmds_hide_trigger_targets", args[1] as string, this, _hideMat);
                    }
                    break;
                case "enterareahidetargetscmds_exit_trigger":
                    if ((args[0] as string).Equals("Car"))
                    {
                        SendNotification("enterareahidetargetscmds_show_trigger_targets", args[1] as string);
                    }
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _isRemoved = false;
            _targetList = new List<Transform>();
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
            LoadHideMat();
        }

        async void LoadHideMat()
        {
            IRes<Material> hideMat = await _resProxy.mapResManager.LoadAsync<Material>("vehicleworld/material/hidemat.mat", releasePolicy: ReleasePolicy.Manual);

            // The await can resume after the block has been removed, and this check stops the
            // material from being kept in that case.
            if (_isRemoved)
            {
                return;
            }

            _hideMat = hideMat.Result;
        }

        protected override void OnRemoved()
        {
            _isRemoved = true;
            if (_getTargetCor != null)
            {
                SGlobal.CurrentScene.GetOrCreateArea("MapArea").Coroutine.Remove(_getTargetCor);
            }
        }

        void InitTriggers(Transform triggersParent, Transform[] searchTargets)
        {
            for (int i = 0; i < triggersParent.childCount; i++)
            {
                AddWidget<HideTargetTriggerWidget>(triggersParent.GetChild(i));
            }
            var scene = SGlobal.CurrentScene.GetArea("MapArea");
            _getTargetCor = scene.Coroutine.Add(scene, GetTargets(searchTargets));
        }

        IEnumerator GetTargets(Transform[] searchTargets)
        {
            for (int i = 0; i < searchTargets.Length; i++)
            {
                // Collects the root and its descendants first, then waits 0.2 s before examining
                // them.
                Transform[] tl = searchTargets[i].GetComponentsInChildren<Transform>();

                yield return Coro.Wait(0.2f);

                for (int j = 0; j < tl.Length; j++)
                {
                    // A name with at least one '|' lists the triggers it belongs to. For example,
                    // "Rock|A" splits into two parts and is kept, but "Rock" is not.
                    if (tl[j].name.Split('|').Length > 1)
                    {

                        _targetList.Add(tl[j]);
                    }
                    // Waiting 0.1 s per transform spreads the scan over time. A root with 50
                    // transforms takes about 5.2 s, so lookups made during the scan see only what
                    // has been found so far.
                    yield return Coro.Wait(0.1f);
                }
            }
        }

        /// <summary>
        /// Returns every scanned transform whose name lists triggerName in a segment after the
        /// first. For "Tree|A|B", "A" and "B" match but "Tree" does not. Each transform is added at
        /// most once, and an empty list means nothing matched.
        /// </summary>
        public List<Transform> SearchTriggerTargets(string triggerName)
        {
            List<Transform> targets = new List<Transform>();
            for (int i = 0; i < _targetList.Count; i++)
            {
                string[] triggers = _targetList[i].name.Split('|');
                for (int j = 1; j < triggers.Length; j++)
                {
                    if (triggers[j].Equals(triggerName))
                    {
                        targets.Add(_targetList[i]);
                        break;
                    }
                }
            }
            return targets;
        }
    }
}
