/*
 * Shows or hides numbered land pieces as the car drives over matching check boxes. When the land
 * is instantiated, its children are indexed by name. When the check boxes are instantiated, they
 * get trigger callbacks. The map-ready notice hides every land piece and resets the counts.
 * Trigger enter and exit share one key scheme and one count per key, so a piece stays visible
 * while counted colliders are inside its box and hides when the count drops to zero.
 */
namespace Hotfix
{
    //--------------------------#AUTO_CODE_HEAD#-------------------------

    using PureMVC.Interfaces;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    //--------------------------#AUTO_CODE_HEAD#-------------------------

    /// <summary>
    /// 陆地区域显示逻辑
    /// </summary>
    public class SplitAreaDisplayBlock : BlockMediator
    {
        public SplitAreaDisplayBlock() : base(NAME)
        {
        }
        /// <summary>
        /// Only Land exists, so GetSplitPart has a single branch.
        /// </summary>
        private enum SplitType
        {
            Land = 0,
        }
        public const string NAME = "SplitAreaDisplayBlock";
        /// <summary>
        /// Keyed by the name of the land container's parent followed by the numeric child name, for
        /// example parent "Area" and child "3" give "Area3"; the trigger handlers build the same
        /// key from a check box's grandparent name plus its own name, so the two hierarchies must
        /// be named alike for a box to find its piece.
        /// </summary>
        private Dictionary<string, GameObject> _landDic = new Dictionary<string, GameObject>();
        /// <summary>
        /// Counts how many car colliders are currently inside each check box, using the same keys
        /// as _landDic.
        /// </summary>
        private Dictionary<string, int> _enterDic = new Dictionary<string, int>();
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
            List<string> list = new List<string>()
            {
                "mapcmds_land_instantiated",
                "mapcmds_checkboxes_instantiated",
                "mapcmds_map_ready",
            };
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {

            switch (name)
            {
                case "mapcmds_land_instantiated":
                    // Payloads that are not a Transform are ignored, here and for the check boxes
                    // below.
                    if (null != args[0] as Transform)
                    {
                        GetSplitPart(args[0] as Transform, SplitType.Land);
                    }
                    break;
                case "mapcmds_checkboxes_instantiated":
                    if (null != args[0] as Transform)
                    {
                        InitCheckBoxes(args[0] as Transform);
                    }
                    break;
                case "mapcmds_map_ready":
                    SetAllActive();
                    break;
            }
        }
        private void OnTriggerEnter(object obj, ColliderWidget colWidget)
        {
            // Only colliders whose name contains "Car" are counted; anything else passing through
            // the box is ignored.
            if (((Collider)obj).name.Contains("Car") == false) { return; }
            string name = colWidget.transform.parent.parent.name + colWidget.transform.name;
            if (_landDic.ContainsKey(name))
            {
                // The piece is shown on every enter, even if it is already visible; a key with no
                // land piece skips this but is still counted.
                _landDic[name].SetActive(true);
            }
            if (_enterDic.ContainsKey(name))
            {
                _enterDic[name]++;
            }
            else
            {
                _enterDic.Add(name, 1);
            }

        }
        private void OnTriggerExit(object obj, ColliderWidget colWidget)
        {
            if (((Collider)obj).name.Contains("Car") == false) { return; }
            string name = colWidget.transform.parent.parent.name + colWidget.transform.name;
            // Exits for keys that were never entered are ignored; hiding happens only when the
            // count reaches exactly zero, so with two car colliders inside, the piece stays shown
            // after the first one leaves.
            if (_enterDic.ContainsKey(name))
            {
                _enterDic[name]--;
                if (_enterDic[name] == 0)
                {
                    if (_landDic.ContainsKey(name))
                    {
                        _landDic[name].SetActive(false);
                    }
                }
            }

        }
        private void InitCheckBoxes(Transform parentTrans)
        {
            List<Transform> trans = Utility.GetChildrenTransforms(parentTrans);
            for (int i = 0; i < trans.Count; i++)
            {
                // Each child gets a collider widget wired to the shared enter and exit handlers,
                // then is activated so its trigger starts reporting.
                AddWidget<ColliderWidget>(trans[i]).SetTriggerEventCallBack(OnTriggerEnter, OnTriggerExit);
                trans[i].gameObject.SetActive(true);
            }
        }
        private void GetSplitPart(Transform parentTrans, SplitType type)
        {
            switch (type)
            {
                case SplitType.Land:
                    InitDic(_landDic, parentTrans);
                    break;

            }
        }
        private void InitDic(Dictionary<string, GameObject> dic, Transform parentTrans)
        {
            int num;
            List<Transform> trans = Utility.GetChildrenTransforms(parentTrans);
            for (int i = 0; i < trans.Count; i++)
            {
                // Only children with an integer name are indexed; others are dropped from the
                // local list, and i is stepped back so the element shifted into slot i is not
                // skipped.
                if (int.TryParse(trans[i].name, out num))
                {
                    string name = parentTrans.parent.name + num;
                    // Add needs each key to be new; indexing the same container twice throws
                    // ArgumentException.
                    dic.Add(name, trans[i].gameObject);
                }
                else
                {
                    trans.RemoveAt(i);
                    i--;
                }

            }

        }
        private void SetAllActive()
        {
            // Despite the method name, every land piece is hidden here, and the loop runs over a
            // copied key list.
            if (_landDic.Count > 0)
            {
                var landKeys = Utility.ToList(_landDic.Keys);
                for (int i = 0; i < landKeys.Count; i++)
                {
                    _landDic[landKeys[i]].SetActive(false);
                }
                SendNotification("movecarcmds_set_car_collider", false);
                // Counts are cleared between switching the car collider off and back on, so
                // counting restarts from zero once the collider is active again.
                _enterDic.Clear();
                SendNotification("movecarcmds_set_car_collider", true);
            }

        }
        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {

        }

    }
}
